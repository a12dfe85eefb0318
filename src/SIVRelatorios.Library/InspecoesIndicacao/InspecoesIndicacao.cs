/*
 * Builds a read-only report of inspections grouped by referral (indicação) for a date range and
 * report type. Rows come from a SivWin view and, when the SIVPP integration flag is on, from a
 * SivPP view. The private constructor does all the work. It builds SQL filter fragments and loads
 * each source. ObterItensSivWin and ObterItensSivPP then append every row to one item list, share
 * a running sequence counter and accumulate overall, open and cancelled totals plus per-referrer
 * totalizers. After both sources are read, the totalizers are sorted by captured value and each
 * gets its share of the open total, and the result can be exported as a DataSet or an XML schema.
 */
using System;
using Csla;
using System.Collections.Generic;
using System.Data;
using SIVRelatorios.Library.Enums;
using System.Linq;

namespace SIVRelatorios.Library.InspecoesIndicacao
{
    /// <summary>
    /// CSLA read-only object whose state is filled once in the constructor; no property has a
    /// setter, so the values only change while the constructor runs.
    /// </summary>
    [Serializable()]
    public class InspecoesIndicacao : ReadOnlyBase<InspecoesIndicacao>
    {
        /// <summary>
        /// Constante para formatar a variável como MOEDA no formato de string
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";

        #region Atributos

        private string _indicacaoNome = String.Empty;
        private int _totalInspecoes;
        /// <summary>
        /// Receives rows from both sources in load order, SivWin rows first; each item is built
        /// with the next _sequencial value.
        /// </summary>
        private List<ItensInspecoesIndicacao> _inspecoesIndicacaoItens = new List<ItensInspecoesIndicacao>();
        /// <summary>
        /// These defaults are always replaced by the constructor's arguments.
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;
        private string _indicacao = String.Empty;
        private string _nomeItl = String.Empty;

        /// <summary>
        /// Set to the count of every item in _inspecoesIndicacaoItens, cancelled ones included,
        /// once both sources are loaded.
        /// </summary>
        private int _numeroTotalAbertas;
        /// <summary>
        /// Rows with a zero ValorServico add nothing either way, so ValorTotal always equals
        /// ValorTotalAbertos plus ValorTotalCanceladas; the gross total can differ from its two
        /// parts when such a row carries a gross value.
        /// </summary>
        private decimal _valorTotal;
        private decimal _valorBrutoTotal;
        private decimal _valorTotalAbertos;
        private decimal _valorBrutoTotalAbertos;
        private decimal _valorTotalCanceladas;
        private decimal _valorBrutoTotalCanceladas;
        private int _qtdCanceladas;

        /// <summary>
        /// Sum of every totalizer's PercentualDecimal on a 0 to 100 scale; it falls short of 100 by
        /// the share of open rows named "ND", since those count in the divisor but in no totalizer.
        /// </summary>
        private decimal _percentualTotalPorIndicacao;

        /// <summary>
        /// Replaced at the end of the constructor by a copy sorted by descending ValorCaptacao.
        /// </summary>
        private TotalizadorIndicacaoList _totalizadorIndicacaoList = TotalizadorIndicacaoList.NewTotalizadorIndicacaoList();

        /// <summary>
        /// Stays null when the report type does not query that source, and for SivPP also when the
        /// integration flag is off; readers of these properties must allow null.
        /// </summary>
        private Views.InspecoesIndicacao.InspecoesIndicacaoSivPPViewListInfo _inspecoesIndicacaoSivPP;
        private Views.InspecoesIndicacao.InspecoesIndicacaoSivWinViewListInfo _inspecoesIndicacaoSivWin;

        /// <summary>
        /// Shared by both loaders and pre-incremented, so the first item gets 1 and SivPP items
        /// continue after the last SivWin number.
        /// </summary>
        private int _sequencial;

        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;

        #endregion

        #region Propriedades

        public string IndicacaoNome
        {
            get { return _indicacaoNome; }
        }

        public List<ItensInspecoesIndicacao> InspecoesIndicacaoItens
        {
            get { return _inspecoesIndicacaoItens; }
        }

        public DateTime DataInicial
        {
            get { return _dataInicial; }
        }

        /// <summary>
        /// The "/" in this custom format is replaced by the current culture's date separator.
        /// </summary>
        public string DataInicialString
        {
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }

        public DateTime DataFinal
        {
            get { return _dataFinal; }
        }

        public string DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }

        public string Indicacao
        {
            get { return _indicacao; }
        }

        public int TotalInspecoes
        {
            get { return _totalInspecoes; }
        }

        public string NomeItl
        {
            get { return  _nomeItl; }
        }

        public int NumeroTotalAbertas
        {
            get { return _numeroTotalAbertas; }
        }

        public decimal ValorTotal
        {
            get { return _valorTotal; }
        }

        public string ValorTotalString
        {
            get { return String.Format(FORMATAR_MOEDA, _valorTotal); }
        }

        public decimal ValorBrutoTotal
        {
            get { return _valorBrutoTotal; }
        }

        public string ValorBrutoTotalString
        {
            get { return String.Format(FORMATAR_MOEDA, _valorBrutoTotal); }
        }

        public decimal ValorTotalAbertos
        {
            get { return _valorTotalAbertos; }
        }

        public string ValorTotalAbertosString
        {
            get { return String.Format(FORMATAR_MOEDA, _valorTotalAbertos); }
        }

        public decimal ValorBrutoTotalAbertos
        {
            get { return _valorBrutoTotalAbertos; }
        }

        public string ValorBrutoTotalAbertosString
        {
            get { return String.Format(FORMATAR_MOEDA, _valorBrutoTotalAbertos); }
        }

        public decimal ValorTotalCanceladas
        {
            get { return _valorTotalCanceladas; }
        }

        public string ValorTotalCanceladasString
        {
            get { return String.Format(FORMATAR_MOEDA, _valorTotalCanceladas); }
        }

        public decimal ValorBrutoTotalCanceladas
        {
            get { return _valorBrutoTotalCanceladas; }
        }

        public string ValorBrutoTotalCanceladasString
        {
            get { return String.Format(FORMATAR_MOEDA, _valorBrutoTotalCanceladas); }
        }

        public int QtdCanceladas
        {
            get { return _qtdCanceladas; }
        }

        public decimal PercentualTotalPorIndicacao
        {
            get { return _percentualTotalPorIndicacao; }
        }

        public String PercentualTotalPorIndicacaoString
        {
            // The field holds a 0 to 100 value while the "P" format multiplies by 100, so a
            // positive value is divided by 100 first: 87.5 becomes 0.875 and prints as roughly
            // 87.50 %. Otherwise the value is formatted unchanged.
            get { return (_percentualTotalPorIndicacao > 0 ? _percentualTotalPorIndicacao/100 : _percentualTotalPorIndicacao).ToString("P"); }
        }

        public Views.InspecoesIndicacao.InspecoesIndicacaoSivPPViewListInfo InspecoesIndicacaoSivPP
        {
            get { return _inspecoesIndicacaoSivPP; }
        }

        public Views.InspecoesIndicacao.InspecoesIndicacaoSivWinViewListInfo InspecoesIndicacaoItensSivWin
        {
            get { return _inspecoesIndicacaoSivWin; }
        }

        /// <summary>
        /// XmlIgnore keeps this list out of XmlSerializer output; GetDataSetRepresentation still
        /// adds it as its own table.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TotalizadorIndicacaoList TotalizadorIndicacao
        {
            get { return _totalizadorIndicacaoList; }
        }

        #region IdValue
        protected override object GetIdValue()
        {
            // Returns the item count set at the end of the constructor.
            return _numeroTotalAbertas;
        }
        #endregion
        #endregion

        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get
            {
                return _tipoRelatorio;
            }
        }

        public string TipoRelatorioString
        {
            get
            {
                return SIVRelatorios.Library.Enums.TipoRelatorioSivWinSIVPP.ObterTipoRelatorioString(_tipoRelatorio);
            }
        }

        #region Autorizacao

        /// <summary>
        /// Checks the current CSLA principal for the role; GetInspecoesIndicacao does not consult
        /// it, so any check must happen before calling the factory.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("InspecoesIndicacaoGet");
        }

        #endregion
    

        #region FactoryMethods
        /// <summary>
        /// Both constructors are private, so code outside the class obtains instances only through
        /// GetInspecoesIndicacao.
        /// </summary>
        private InspecoesIndicacao()
        {

        }

        /// <summary>
        /// Each call reloads the sources and returns a new object with its own totals.
        /// </summary>
        public static InspecoesIndicacao GetInspecoesIndicacao(DateTime DataInicial, DateTime DataFinal, string Indicacao, String IndicacaoNome, EnumTipoRelatorioSivWinSIVPP TipoRelatorio)
        {
            return new InspecoesIndicacao(DataInicial, DataFinal, Indicacao, IndicacaoNome, TipoRelatorio);
        }

        private InspecoesIndicacao(DateTime DataInicial, DateTime DataFinal, string Indicacao, String IndicacaoNome, EnumTipoRelatorioSivWinSIVPP TipoRelatorio)
        {
            //Propriedades de inicializacao
            var uo = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            // The ITL name comes from the organizational unit whose id is held in the operational
            // parameters, independent of the arguments.
            _nomeItl = uo.NomeRazaoSocial;
            _dataInicial = DataInicial;
            _dataFinal = DataFinal;
            _indicacao = Indicacao;
            _indicacaoNome = IndicacaoNome;
         
            _tipoRelatorio = TipoRelatorio;
            // Called after _indicacao is assigned, because DefinirSqlIndicacao reads the field;
            // the same fragment is passed to both sources.
            string _sqlfiltroIndicacao = DefinirSqlIndicacao(); 

            //Busca as informacoes no banco de dados
            if (_tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS)
                    || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran)
                    || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral)
                    || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline)
                    || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI)
                    || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro)
                    || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV)
                    || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC)
                    || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV))
            {
                string tipoServico = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);

                // The upper bound passed is one day after DataFinal, while DataFinalString still
                // shows DataFinal itself.
                _inspecoesIndicacaoSivWin = SIVRelatorios.Library.Views.InspecoesIndicacao.InspecoesIndicacaoSivWinViewListInfo.GetPorPeriodoTipoIndicacao(
                                                             _dataInicial,
                                                            _dataFinal.AddDays(1),
                                                             tipoServico,
                                                             _sqlfiltroIndicacao);

                // Must follow the assignment above, as ObterItensSivWin enumerates
                // _inspecoesIndicacaoSivWin.
                ObterItensSivWin();
            }



            if (_tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro)
                || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS)
                || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral)
                || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV)
                || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP)
                || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao))
            {

                // With the flag off nothing from SivPP enters items or totals, so CIV, CIPP and
                // Descontaminacao, which reach only this block, give a report with no items.
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    string tipoServico = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);
                    // Unlike the SivWin call, the referral filter comes before the service type
                    // filter here.
                    _inspecoesIndicacaoSivPP = SIVRelatorios.Library.Views.InspecoesIndicacao.InspecoesIndicacaoSivPPViewListInfo.GetPorPeriodo(
                                                                                                                                                    _dataInicial,
                                                                                                                                                    _dataFinal.AddDays(1),
                                                                                                                                                    _sqlfiltroIndicacao,
                                                                                                                                                    tipoServico
                                                                                                                                                    );

                    ObterItensSivPP();
                }

            }

            // Sorting happens only after both sources are merged, so the order covers referrers
            // from both; the sorted entries are copied into a new list from the factory, which
            // replaces the field.
            List<TotalizadorIndicacaoChild> ltotalizador = _totalizadorIndicacaoList.OrderByDescending(i => i.ValorCaptacao).ToList();
            _totalizadorIndicacaoList = TotalizadorIndicacaoList.NewTotalizadorIndicacaoList();
            _totalizadorIndicacaoList.AddRange(ltotalizador);

            // Counts all items, cancelled ones included.
            _numeroTotalAbertas = _inspecoesIndicacaoItens.Count;

            // Percentages need the final _valorTotalAbertos, so this loop must stay after both
            // loaders; an entry with ValorCaptacao 250 against an open total of 1000 gets 25,
            // which is added to _percentualTotalPorIndicacao.
            foreach (var totalizador in _totalizadorIndicacaoList)
            {
                totalizador.SetPercentual(_valorTotalAbertos);
                _percentualTotalPorIndicacao += totalizador.PercentualDecimal;
            }

        }

        /// <summary>
        /// Turns every SivWin row into an item regardless of status, then adds its values to the
        /// totals and, for open rows not named "ND", to the totalizer for its NomeRazaoSocial.
        /// </summary>
        private void ObterItensSivWin()
        {
      
            foreach (var f in _inspecoesIndicacaoSivWin)
            {
                _inspecoesIndicacaoItens.Add(new ItensInspecoesIndicacao(f, ++_sequencial));
                // A zero ValorServico adds nothing to _valorTotal anyway; the check only keeps
                // that row's gross value out of _valorBrutoTotal.
                if (f.ValorServico != decimal.Zero)
                {
                    _valorTotal += f.ValorServico;
                    _valorBrutoTotal += f.ValorBrutoServico;
                }

                // Each row lands in exactly one pair: cancelled or open.
                if (f.Cancelado)
                {
                    _qtdCanceladas++;
                    _valorTotalCanceladas += f.ValorServico;
                    _valorBrutoTotalCanceladas += f.ValorBrutoServico;
                }
                else
                {
                    _valorTotalAbertos += f.ValorServico;
                    _valorBrutoTotalAbertos += f.ValorBrutoServico;
                }

                // Looked up by exact, case-sensitive name before the filter below; the result is
                // used only for rows that pass it.
                var t = _totalizadorIndicacaoList.GetBy(f.NomeRazaoSocial);

                // Rows named "ND" and cancelled rows never create or update a totalizer, yet open
                // "ND" rows still count in _valorTotalAbertos, the divisor for percentages.
                if (f.NomeRazaoSocial != "ND" && !f.Cancelado)
                {
                    if (t == null)
                    {
                        // Passing qtde 0 yields Qtde 1, because the child's counter starts at 1
                        // and its constructor adds to it. Two open rows for one name with values
                        // 100 and 50 end as Qtde 2 and ValorCaptacao 150.
                        t = TotalizadorIndicacaoChild.NewTotalizadorIndicacaoChild(f.NomeRazaoSocial, 0,
                                                                                   f.ValorServico, f.ValorBrutoServico);
                        _totalizadorIndicacaoList.Add(t);
                    }
                    else
                    {
                        t.Qtde++;
                        t.ValorCaptacao += f.ValorServico;
                        t.ValorBrutoCaptacao += f.ValorBrutoServico;
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the SivWin steps for SivPP rows on the same sequence, totals and totalizer list,
        /// so a referrer found in both sources ends with one merged entry.
        /// </summary>
        private void ObterItensSivPP()
        {

            foreach (var f in _inspecoesIndicacaoSivPP)
            {
                
                _inspecoesIndicacaoItens.Add(new ItensInspecoesIndicacao(f, ++_sequencial));
                if (f.ValorServico != decimal.Zero)
                {
                    _valorTotal += f.ValorServico;
                    _valorBrutoTotal += f.ValorBrutoServico;
                }

                if (f.Cancelado)
                {
                    _qtdCanceladas++;
                    _valorTotalCanceladas += f.ValorServico;
                    _valorBrutoTotalCanceladas += f.ValorBrutoServico;
                }
                else
                {
                    _valorTotalAbertos += f.ValorServico;
                    _valorBrutoTotalAbertos += f.ValorBrutoServico;
                }

                var t = _totalizadorIndicacaoList.GetBy(f.NomeRazaoSocial);

                if (f.NomeRazaoSocial != "ND" && !f.Cancelado)
                {
                    if (t == null)
                    {
                        t = TotalizadorIndicacaoChild.NewTotalizadorIndicacaoChild(f.NomeRazaoSocial, 0,
                                                                                   f.ValorServico, f.ValorBrutoServico);
                        _totalizadorIndicacaoList.Add(t);
                    }
                    else
                    {
                        t.Qtde++;
                        t.ValorCaptacao += f.ValorServico;
                        t.ValorBrutoCaptacao += f.ValorBrutoServico;
                    }
                }
            }
        }

        /// <summary>
        /// Gera a sql por tipo de relatorio SivWin
        /// </summary>
        /// <param name="tipoRelatorio"></param>
        /// <returns></returns>
        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string tipoServico = String.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    tipoServico += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    tipoServico += " AND TipoServico = 'LD'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    tipoServico += " AND TipoServico = 'SR'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    tipoServico += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    tipoServico += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') " +
                                   "OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    tipoServico += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') " +
                                   "OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    tipoServico += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    tipoServico += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'  ";
                    break;
                default:
                    tipoServico += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }
            return tipoServico;
        }

        /// <summary>
        /// Gera a sql por tipo de relatorio SivPP
        /// </summary>
        /// <param name="tipoRelatorio"></param>
        /// <returns></returns>
        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string tipoServico = String.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    tipoServico += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    tipoServico += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    tipoServico += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    tipoServico += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    tipoServico += " AND TipoServico = 'CIPP' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:                    
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
            }
            return tipoServico;
        }

        private string DefinirSqlIndicacao()
        {
            string _sqlfiltroIndicacao = String.Empty;
            if (!_indicacao.Equals("TODOS"))
            {
                _sqlfiltroIndicacao = String.Format("IndicacaoId = '{0}' AND ", _indicacao.Replace("'", "''"));
            }

            return _sqlfiltroIndicacao;
        }


        #endregion

        #region LocalDataSet
        /// <summary>
        /// Builds a DataSet with three tables: "InspecoesIndicacao" from this object,
        /// "ListaServicos" from the item list and "TotalizadorIndicacao" from the sorted
        /// totalizers.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();
            DataSet ds = new DataSet("InspecoesIndicacaoDataSet");
            adapter.Fill(ds, "InspecoesIndicacao", this);
            adapter.Fill(ds, "ListaServicos", this.InspecoesIndicacaoItens);
            adapter.Fill(ds, "TotalizadorIndicacao", this.TotalizadorIndicacao);

            return ds;
        }

        /// <summary>
        /// Deletes any existing file at fileName first, then writes the schema of a freshly built
        /// DataSet and returns that DataSet for further use.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
            DataSet ds = GetDataSetRepresentation();

            ds.WriteXmlSchema(fileName);
            return ds;
        }
        #endregion

        

    }


    /// <summary>
    /// Totalizer for one referrer: count and net and gross captured values of its open rows, plus
    /// its share of the open total.
    /// </summary>
    [Serializable]
    public class TotalizadorIndicacaoChild
    {
        string _nome = string.Empty;
        /// <summary>
        /// Starts at 1 so the row that creates an entry is already counted; the constructor adds
        /// qtde on top.
        /// </summary>
        int _qtde = 1;
        decimal _valorCaptacao;
        decimal _valorBrutoCaptacao;
        decimal _percentual;

        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        public int Qtde
        {
            get { return _qtde; }
            set { _qtde = value; }
        }

        public decimal ValorCaptacao
        {
            get { return _valorCaptacao; }
            set { _valorCaptacao = value; }
        }

        public decimal ValorBrutoCaptacao
        {
            get { return _valorBrutoCaptacao; }
            set { _valorBrutoCaptacao = value; }
        }

        public string ValorCaptacaoString
        {
            get { return string.Format("{0:C}" ,_valorCaptacao); }
        }

        public string ValorBrutoCaptacaoString
        {
            get { return string.Format("{0:C}", _valorBrutoCaptacao); }
        }

        public decimal PercentualDecimal
        {
            get { return _percentual; }
        }

        public string Percentual
        {
            // "##.##" drops the leading zero below 1, so "0" is prepended: 0.5 formats as ".5" and
            // becomes "0.5", zero formats as empty and becomes "0", and 12.3 stays "12.3"; the
            // decimal separator follows the current culture.
            get { return _percentual.CompareTo(1) >= 0 ? _percentual.ToString("##.##") : "0" + _percentual.ToString("##.##"); }
        }

        private TotalizadorIndicacaoChild(string nome, int qtde, decimal valor, decimal valorBruto)
        {
            _nome = nome;
            _qtde += qtde;
            _valorCaptacao += valor;
            _valorBrutoCaptacao += valorBruto;
        }

        /// <summary>
        /// Computes 100 × ValorCaptacao / valorTotal, so 300 of 1200 gives 25. A zero valorTotal
        /// makes decimal division throw DivideByZeroException, which is caught and leaves the
        /// previous percentage, 0 for a new entry.
        /// </summary>
        public void SetPercentual(decimal valorTotal)
        {
            try
            {
                _percentual = ((100 * _valorCaptacao) / valorTotal);
            }
            catch { 
            }
            
        }

        public static TotalizadorIndicacaoChild NewTotalizadorIndicacaoChild(string nome, int qtde, decimal valor, decimal valorBruto)
        {
            return new TotalizadorIndicacaoChild(nome, qtde, valor, valorBruto);
        }
    }

    /// <summary>
    /// Instances come only from the internal NewTotalizadorIndicacaoList, so only this assembly
    /// creates them; entries are read and added through the inherited List members.
    /// </summary>
    public class TotalizadorIndicacaoList : List<TotalizadorIndicacaoChild>
    {

        private List<TotalizadorIndicacaoChild> _itens = new List<TotalizadorIndicacaoChild>();

        public List<TotalizadorIndicacaoChild> Itens
        {
            get { return _itens; }
        }

        private TotalizadorIndicacaoList()
        {

        }

        internal static TotalizadorIndicacaoList NewTotalizadorIndicacaoList()
        {
            return new TotalizadorIndicacaoList();
        }

        /// <summary>
        /// Linear, case-sensitive scan by Nome; this overload takes a name, unlike List.Contains,
        /// which takes an entry.
        /// </summary>
        public bool Contains(string nomeIndicador)
        {
            foreach (var item in this)
            {
                if (item.Nome.Equals(nomeIndicador))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first entry whose Nome equals the argument exactly, or null. It is a linear
        /// scan, so each loaded row costs one pass over the current entries.
        /// </summary>
        public TotalizadorIndicacaoChild GetBy(string nomeIndicador)
        {
            foreach (TotalizadorIndicacaoChild item in this)
            {
                if (item.Nome.Equals(nomeIndicador))
                {
                    return item;
                }
            }

            return null;
        }
    }

}
