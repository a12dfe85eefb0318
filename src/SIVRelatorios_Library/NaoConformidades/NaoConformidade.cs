/*
 * Builds, in a single constructor call, a non-conformity report for a date range and report type,
 * together with its summary counts. The constructor first reads the ITL name from the operational
 * organizational unit. It then loads rows from the CIV and CIPP views when SIVPP integration is on
 * and the type allows it, and from the SivWin view with a service-type filter. Each row becomes an
 * ItensNaoConformidade with a sequence number that carries on across all sources. The same row
 * also adds one to three running tallies: per non-conformity, per non-conformity plus additional
 * description, and per inspector. Once every row is loaded, the total count is fixed and each
 * tally's percentage is computed against it.
 */
using System;
using System.Collections.Generic;
using Otimiza.Csla;
using Views = SIVRelatorios.Library.Views.NaoConformidades;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.NaoConformidades
{
    /// <summary>
    /// A read-only business object whose whole state is computed in its private constructor.
    /// GetNaoConformidade is the only way to create one.
    /// </summary>
    [Serializable]
    public class NaoConformidade : Csla.ReadOnlyBase<NaoConformidade>
    {

        private string _nomeITL = string.Empty;
        private DateTime _dataInicial;
        private DateTime _dataFinal;
        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;
        /// <summary>
        /// Items appear in loading order: CIV rows first, then CIPP, then SivWin.
        /// </summary>
        private List<ItensNaoConformidade> _itensNaoConformidade = new List<ItensNaoConformidade>();
        private Int32 _quantidadeTotal;
        /// <summary>
        /// The three totalizer lists start empty and are filled only by the Calcular helpers while
        /// rows are read.
        /// </summary>
        private TotalizadorNaoConformidadeList _totalizadorNaoConformidadeList = TotalizadorNaoConformidadeList.NewTotalizadorNaoConformidadeList();
        private TotalizadorNaoConformidadeDescricaoAdicionalList _totalizadorNaoConformidadeDescricaoAdicionalList = TotalizadorNaoConformidadeDescricaoAdicionalList .NewTotalizadorNaoConformidadeDescricaoAdicionalList();
        private TotalizadorNaoConformidadePorInspetorList _totalizadorNaoConformidadePorInspetorList = TotalizadorNaoConformidadePorInspetorList.NewTotalizadorNaoConformidadePorInspetorList();
        /// <summary>
        /// A shared counter that starts at 1 and goes up once per row in all three loaders. If CIV
        /// yields 3 rows and CIPP yields 2, CIPP items get 4 and 5 and the first SivWin item gets
        /// 6.
        /// </summary>
        private int _sequencial = 1;

        public DateTime DataInicial
        {
            get
            {
                return _dataInicial;
            }
        }
        
        public DateTime DataFinal
        {
            get
            {
                return _dataFinal;
            }
        }

        public string NomeITL
        {
            get
            {
                return _nomeITL;
            }
        }

        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get
            {
                return _tipoRelatorio;
            }
        }

        public List<ItensNaoConformidade> ItensNaoConformidade
        {
            get
            {
                return _itensNaoConformidade;
            }
        }

        public Int32 QuantidadeTotal
        {
            get
            {
                return _quantidadeTotal;
            }
        }

        public TotalizadorNaoConformidadeList TotalizadorNaoConformidadeList
        {
            get
            {
                return _totalizadorNaoConformidadeList;
            }
        }

        public TotalizadorNaoConformidadeDescricaoAdicionalList TotalizadorNaoConformidadeDescricaoAdicionalList
        {
            get
            {
                return _totalizadorNaoConformidadeDescricaoAdicionalList;
            }
        }

        public TotalizadorNaoConformidadePorInspetorList TotalizadorNaoConformidadePorInspetorList
        {
            get
            {
                return _totalizadorNaoConformidadePorInspetorList;
            }
        }

        /// <summary>
        /// Returns null, so this object has no identity value to compare or look up by.
        /// </summary>
        protected override object GetIdValue()
        {
            return null;
        }

        /// <summary>
        /// Reports whether the current CSLA user holds the role "NaoConfGet". GetNaoConformidade
        /// does not call this method.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("NaoConfGet");
        }

        /// <summary>
        /// Runs all data loading and totaling at once through the private constructor. The returned
        /// object is complete and has no later fetch step.
        /// </summary>
        public static NaoConformidade GetNaoConformidade(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorioSivWinSIVPP)
        {
            return new NaoConformidade(dataInicial, dataFinal, tipoRelatorioSivWinSIVPP);
        }
        
        private NaoConformidade(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorioSivWinSIVPP)
        {
            _tipoRelatorio = tipoRelatorioSivWinSIVPP;
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;

            // The report header name is the legal name of the organizational unit set in the
            // operational parameters, looked up once per report.
            var unidadeOrganizacional = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeITL = unidadeOrganizacional.NomeRazaoSocial;

            if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
            {
                if (tipoRelatorioSivWinSIVPP.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) || tipoRelatorioSivWinSIVPP.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) || tipoRelatorioSivWinSIVPP.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS))
                {
                    // The upper bound passed is one day after DataFinal. For example, a DataFinal
                    // of 31/01 is queried with 01/02.
                    Views::NaoConformidadeCIVViewList _naoConformidadeCIVViewList = Views::NaoConformidadeCIVViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
                    ObterItensNaoConformidadeCIV(_naoConformidadeCIVViewList);
                }
            }

            // CIPP loading follows the same rule with CIPP in place of CIV, and it runs after CIV
            // so that CIPP sequence numbers continue from CIV's.
            if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
            {
                if (tipoRelatorioSivWinSIVPP.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) || tipoRelatorioSivWinSIVPP.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) || tipoRelatorioSivWinSIVPP.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS))
                {
                    Views::NaoConformidadeCIPPViewList _naoConformidadeCIPPViewList = Views::NaoConformidadeCIPPViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
                    ObterItensNaoConformidadeCIPP(_naoConformidadeCIPPViewList);
                }
            }

            if(!tipoRelatorioSivWinSIVPP.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) && !tipoRelatorioSivWinSIVPP.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP))
            {
                string filtro = MontarFiltroSivWin(tipoRelatorioSivWinSIVPP);
                Views::NaoConformidadeSivWinViewList _naoConformidadeSivWinViewList = Views::NaoConformidadeSivWinViewList.Get(_dataInicial, _dataFinal.AddDays(1), filtro);
                ObterItensNaoConformidadeSivWin(_naoConformidadeSivWinViewList);
            }

            // The total must be counted after all three loaders have run and before the
            // percentages are computed. Otherwise the percentages would be taken against a partial
            // count.
            _quantidadeTotal = _itensNaoConformidade.Count;
            CalcularPercentualTotalizadores();
        }

        /// <summary>
        /// Maps the report type to a condition fragment that always begins with " AND ".
        /// LaudoGeral, Denatran, SISCSV and LaudoOnline each select a single TipoServico code.
        /// </summary>
        private string MontarFiltroSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string filtro = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    filtro += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    filtro += " AND TipoServico = 'LD'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    filtro += " AND TipoServico = 'SR'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    filtro += " AND TipoServico = 'LS'  ";
                    break;
                // Inmetro and CI produce the same fragment. It keeps LD rows whose TipoCsvNome is
                // neither ANTT nor MERCOSUL, plus SR rows whose TipoCsvSerproNome is none of ANTT,
                // MERCOSUL or BASCULANTE PERIÓDICO.
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    filtro += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    filtro += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    filtro += " AND TipoServico = 'CD' and CertificadoTipo = 'CVC'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    filtro += " AND TipoServico = 'CD' and CertificadoTipo = 'CPSV'  ";
                    break;
                default:
                    filtro += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }
            return filtro;
        }
        
        /// <summary>
        /// For each CIV row, stores a report item and updates all three tallies. The CIPP and
        /// SivWin loaders below do the same for their own row types.
        /// </summary>
        private void ObterItensNaoConformidadeCIV(Views::NaoConformidadeCIVViewList _naoConformidadeCIVItem)
        {
            foreach (Views::NaoConformidadeCIVViewChild naoConformidadeCIV in _naoConformidadeCIVItem)
            {
                // The post-increment hands the current number to this item and then moves the
                // shared counter forward for the next row.
                ItensNaoConformidade itemNaoConformidade = new ItensNaoConformidade(naoConformidadeCIV, _sequencial++);
                this._itensNaoConformidade.Add(itemNaoConformidade);

                // The tallies use the raw view values, not the item's copies. An empty inspector
                // name is therefore tallied under that empty value, while the item itself shows
                // "-".
                CalcularTotalizadorNaoConformidade(naoConformidadeCIV.NaoConformidade);
                CalcularTotalizadorNaoConformidadeDescricaoAdicional(naoConformidadeCIV.NaoConformidade, naoConformidadeCIV.DescricaoAdicional);
                CalcularTotalizadorPorInspetor(naoConformidadeCIV.NomeInspetor);
            }
        }

        private void ObterItensNaoConformidadeCIPP(Views::NaoConformidadeCIPPViewList _naoConformidadeCIPPItem)
        {
            foreach (Views::NaoConformidadeCIPPViewChild naoConformidadeCIPP in _naoConformidadeCIPPItem)
            {
                ItensNaoConformidade itemNaoConformidade = new ItensNaoConformidade(naoConformidadeCIPP, _sequencial++);
                this._itensNaoConformidade.Add(itemNaoConformidade);

                CalcularTotalizadorNaoConformidade(naoConformidadeCIPP.NaoConformidade);
                CalcularTotalizadorNaoConformidadeDescricaoAdicional(naoConformidadeCIPP.NaoConformidade, naoConformidadeCIPP.DescricaoAdicional);
                CalcularTotalizadorPorInspetor(naoConformidadeCIPP.NomeInspetor);
            }
        }

        private void ObterItensNaoConformidadeSivWin(Views::NaoConformidadeSivWinViewList _naoConformidadeSivWinItem)
        {
            foreach (Views::NaoConformidadeSivWinViewChild naoConformidadeSivWin in _naoConformidadeSivWinItem)
            {
                ItensNaoConformidade itemNaoConformidade = new ItensNaoConformidade(naoConformidadeSivWin, _sequencial++);
                this._itensNaoConformidade.Add(itemNaoConformidade);

                CalcularTotalizadorNaoConformidade(naoConformidadeSivWin.NaoConformidade);
                CalcularTotalizadorNaoConformidadeDescricaoAdicional(naoConformidadeSivWin.NaoConformidade, naoConformidadeSivWin.DescricaoAdicional);
                CalcularTotalizadorPorInspetor(naoConformidadeSivWin.NomeInspetor);
            }
        }

        /// <summary>
        /// Gives every tally in the three lists its share of QuantidadeTotal. When the total is 0,
        /// the lists are empty, because tallies are created only from rows.
        /// </summary>
        private void CalcularPercentualTotalizadores()
        {
            foreach (TotalizadorNaoConformidadeChild totalizador in _totalizadorNaoConformidadeList)
            {
                totalizador.SetPercentual(_quantidadeTotal);
            }

            foreach (TotalizadorNaoConformidadeDescricaoAdicionalChild totalizador in _totalizadorNaoConformidadeDescricaoAdicionalList)
            {
                totalizador.SetPercentual(_quantidadeTotal);
            }

            foreach (TotalizadorNaoConformidadePorInspetorChild totalizador in _totalizadorNaoConformidadePorInspetorList)
            {
                totalizador.SetPercentual(_quantidadeTotal);
            }
        }

        /// <summary>
        /// Looks up the tally for this non-conformity and either creates it or adds one to it. For
        /// rows "A", "B", "A", the result is A=2 and B=1.
        /// </summary>
        private void CalcularTotalizadorNaoConformidade(string naoConformidade)
        {
            TotalizadorNaoConformidadeChild totNaoConformidade = null;

            totNaoConformidade = _totalizadorNaoConformidadeList.GetBy(naoConformidade);
            if (totNaoConformidade == null)
            {
                // A new tally is created with 0 extra. Because its counter starts at 1, the first
                // occurrence already counts as one.
                totNaoConformidade = TotalizadorNaoConformidadeChild.NewTotalizadorNaoConformidadeChild(naoConformidade, 0);
                _totalizadorNaoConformidadeList.Add(totNaoConformidade);
            }
            else
            {
                totNaoConformidade.Quantidade++;
            }
        }

        private void CalcularTotalizadorNaoConformidadeDescricaoAdicional(string naoConformidade, string descricaoAdicional)
        {
            TotalizadorNaoConformidadeDescricaoAdicionalChild totNaoConformidadeDescricaoAdicional = null;

            // The lookup key joins the two texts with " - ", so "Pneu" and "Gasto" give "Pneu -
            // Gasto". The new tally still receives the two parts separately.
            string naoConformidadeDescricaoAdicional = string.Format("{0} - {1}", naoConformidade, descricaoAdicional);

            totNaoConformidadeDescricaoAdicional = _totalizadorNaoConformidadeDescricaoAdicionalList.GetBy(naoConformidadeDescricaoAdicional);
            if (totNaoConformidadeDescricaoAdicional == null)
            {
                totNaoConformidadeDescricaoAdicional = TotalizadorNaoConformidadeDescricaoAdicionalChild.NewTotalizadorNaoConformidadeDescricaoAdicionalChild(naoConformidade, descricaoAdicional, 0);
                _totalizadorNaoConformidadeDescricaoAdicionalList.Add(totNaoConformidadeDescricaoAdicional);
            }
            else
            {
                totNaoConformidadeDescricaoAdicional.Quantidade++;
            }
        }

        /// <summary>
        /// Counts rows per inspector name, using the same create-at-1-or-increment rule as the
        /// other tallies.
        /// </summary>
        private void CalcularTotalizadorPorInspetor(string nomeInspetor)
        {
            TotalizadorNaoConformidadePorInspetorChild totNaoConformidadePorInspetor = null;

            totNaoConformidadePorInspetor = _totalizadorNaoConformidadePorInspetorList.GetBy(nomeInspetor);
            if (totNaoConformidadePorInspetor == null)
            {
                totNaoConformidadePorInspetor = TotalizadorNaoConformidadePorInspetorChild.NewTotalizadorNaoConformidadePorInspetorChild(nomeInspetor, 0);
                _totalizadorNaoConformidadePorInspetorList.Add(totNaoConformidadePorInspetor);
            }
            else
            {
                totNaoConformidadePorInspetor.Quantidade++;
            }
        }

    }



    /// <summary>
    /// A per-non-conformity tally. Its counter begins at 1, and Quantidade has a public setter,
    /// which the report's counting uses to add further occurrences.
    /// </summary>
    [Serializable]
    public class TotalizadorNaoConformidadeChild
    {
        private string _naoConformidade = string.Empty;
        /// <summary>
        /// The starting value of 1 is what lets a newly created tally represent its first
        /// occurrence.
        /// </summary>
        private int _quantidade = 1;
        private decimal _percentual = 0;

        public string NaoConformidade
        {
            get{ return _naoConformidade;}
        }
       
        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        public decimal Percentual
        {
            get { return _percentual; }
        }

        /// <summary>
        /// The "P" format multiplies by 100 and applies the current culture. For example, 0.6667
        /// shows as about 66.67 %.
        /// </summary>
        public string PercentualString
        {
            get { return _percentual.ToString("P"); }
        }

        /// <summary>
        /// The quantidade argument is added on top of the starting 1. Passing 0, as the report
        /// does, leaves the counter at 1.
        /// </summary>
        private TotalizadorNaoConformidadeChild( string naoConformidade, int quantidade)
        {
                _naoConformidade = naoConformidade;
                _quantidade += quantidade;
        }

        public static TotalizadorNaoConformidadeChild NewTotalizadorNaoConformidadeChild(string naoConformidade, int quantidade)
        {
            return new TotalizadorNaoConformidadeChild(naoConformidade, quantidade);
        }

        /// <summary>
        /// Sets the share as a fraction, quantity divided by total. With 2 of 3 rows the result is
        /// about 0.6667. A total of 0 leaves the previous value, which starts at 0.
        /// </summary>
        public void SetPercentual(int quantidadeTotal)
        {
            if (quantidadeTotal != 0)
            {
                _percentual = (decimal)_quantidade / (decimal)quantidadeTotal;
            }
        }
    }
}
