/*
 * Builds a read-only CSLA report of non-conformity items found in inspection services over a date
 * range, filtered by report type and an optional report name. All the work happens in the private
 * constructor, which queries the SivWin view list and, when SIV-PP integration is enabled, the
 * CIPP and CIV view lists. Each source feeds the same two accumulators: the flat item list and the
 * per-description totalizer list. Once all sources are read, the items are sorted by service
 * number and numbered, and the totalizers are reordered by quantity and given their percentages of
 * the item count.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using SIVRelatorios.Library.Enums;
using SIV.Library.Parametros;
using SIV.Library.Servicos;
using SIV.Library.Servicos.CI;
using SIV.Library.Certificados;
using Otimiza.Csla;
using SIVRelatorios.Library.Views.ItensNaoConformidades;
using System.Linq;
using SIVRelatorios.Library.ItensNaoConformidade;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIV.Library.GrupoUnidadesOrganizacionais;

namespace SIVRelatorios.Library.ItensNaoConformidades
{
    [Serializable]
    public class ItensNaoConformidades : ReadOnlyBase<ItensNaoConformidades>
    {
        #region Variáveis

        /// <summary>
        /// Both date defaults are replaced by the constructor. A dataFinal of DateTime.MaxValue
        /// would make the later AddDays(1) calls throw ArgumentOutOfRangeException.
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;
        private int _totalNaoConformidades;
        private string _nomeItl = string.Empty;

        /// <summary>
        /// Flat list of report rows, built from all three sources. The constructor replaces it with
        /// a sorted copy before numbering.
        /// </summary>
        List<SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades> _itens = new List<SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades>();
        private ItensNaoConformidadesSivWinViewList _itensNaoConformidades;
        /// <summary>
        /// One totalizer per non-conformity description, shared by the three ObterItens methods.
        /// Those methods create or increment entries in it.
        /// </summary>
        private TotalizadorPorNaoConformidadeList _totalizadorPorNaoConformidadeList = TotalizadorPorNaoConformidadeList.NewTotalizadorPorNaoConformidadeList();
        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;
        private string _nomeLaudo;
        #endregion

        #region Propriedades

        public DateTime DataInicial
        {
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }

        public string DataInicialString
        {
            // In a custom format string, "/" is the current culture's date separator, so the
            // output follows the thread culture.
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }

        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        public string DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }

        public int TotalNaoConformidades
        {
            get { return _totalNaoConformidades; }
            set { _totalNaoConformidades = value; }
        }

        public string NomeItl
        {
            get { return _nomeItl; }
            set { _nomeItl = value; }
        }

        public ItensNaoConformidadesSivWinViewList NaoConformidadesItens
        {
            get { return _itensNaoConformidades; }
        } 

        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }

        public string NomeLaudo
        {
            get { return _nomeLaudo; }
            set { _nomeLaudo = value; }
        }

        public List<SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades> Itens
        {
            get { return _itens; }
        }

        public TotalizadorPorNaoConformidadeList TotalizadorPorNaoConformidadeList
        {
            get { return _totalizadorPorNaoConformidadeList; }
            set { _totalizadorPorNaoConformidadeList = value; }
        }

        #endregion

        #region Comportamentos Padrões

        /// <summary>
        /// The CSLA identity is the item count. Two reports with the same total therefore share an
        /// id value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _totalNaoConformidades;
        }

        public static bool CanGetObject()
        {
            // Checks the CSLA application principal for the ItensNaoConfGet role.
            return ApplicationContext.User.IsInRole("ItensNaoConfGet");
        }

        /// <summary>
        /// Runs every query synchronously inside the constructor, so the returned object is already
        /// fully populated.
        /// </summary>
        public static ItensNaoConformidades GetItensNaoConformidades(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio, string nomeLaudo)
        {
            return new ItensNaoConformidades(dataInicial, dataFinal, tipoRelatorio, nomeLaudo);
        }

        private ItensNaoConformidades(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio, string nomeLaudo)
        {
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            _tipoRelatorio = tipoRelatorio;
            _nomeLaudo = nomeLaudo;

            // _nomeItl comes from the organizational unit configured in the operational
            // parameters, not from any argument.
            UnidadeOrganizacional itl = UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = itl.NomeRazaoSocial;
            
            #region Captura os Itens Sivwin
            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV))
            {
                string whereSql = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);
                // The upper bound is moved one day forward so that the query's end lies past the
                // chosen final date. For example, a final date of 31/03 is passed as 01/04.
                ItensNaoConformidadesSivWinViewList sivWinItens = ItensNaoConformidadesSivWinViewList.GetPorPeriodo( _dataInicial, _dataFinal.AddDays(1), whereSql );   
                ObterItensSivWin(sivWinItens);
            }
            #endregion 

            #region Captura os Itens SivPP

            //Verifica se tem o Habilitada a Intregação com o SIV-PP
            if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
            {
                //Monta a Consulta para os Itens Nao Conformes do SIV-PP
                string whereSql = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);

                if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro))
                {
                    SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIPP.CIPPNaoConformeViewList cippItens = SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIPP.CIPPNaoConformeViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1.0), whereSql);
                    ObterItensCIPP(cippItens);
                }
                if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro))
                {
                    SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIV.CIVNaoConformeViewList civItens = SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIV.CIVNaoConformeViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1.0), whereSql);
                    ObterItensCIV(civItens);
                }
            }

            #endregion

            // Sorting happens only after all sources are merged. OrderBy is stable, so items
            // sharing a ServicoNumero keep their insertion order: SivWin first, then CIPP, then
            // CIV.
            _itens = _itens.OrderBy(x => x.ServicoNumero).ToList();           
            // The total counts item rows, not totalizer entries. It is the denominator used for
            // every percentage below.
            _totalNaoConformidades = _itens.Count;
            // Sequencial runs from 1 to the item count in the sorted order. For example, three
            // items get 1, 2 and 3.
            int seq = 1;
            foreach (var i in _itens)
            {
                i.Sequencial = seq++;
            }

            // The list is copied into ascending order of Quantidade, then cleared and refilled.
            // This reorders it in place while keeping the same list instance exposed by the
            // property.
            var negProd = _totalizadorPorNaoConformidadeList.OrderBy(x => x.Quantidade).ToList();
            _totalizadorPorNaoConformidadeList.Clear();

            foreach (TotalizadorPorNaoConformidadeChild i in negProd)
            {
                _totalizadorPorNaoConformidadeList.Add(i);
            }

            // Percentages are set after all counting is finished, because each one depends on the
            // final _totalNaoConformidades.
            foreach (var i in _totalizadorPorNaoConformidadeList)
            {
                i.SetPercentual(_totalNaoConformidades);
            }
        }
        #endregion

        #region Metododos Anexos

        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string sql = string.Empty;
            switch (tipoRelatorio)
            {
                // Example: LaudoGeral with the name O'BRIEN produces " AND ServicoTipo = 'LG' AND
                // TipoLaudoNome LIKE 'O''BRIEN'".
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    if (_nomeLaudo.Equals("TODOS"))
                        sql += "AND ServicoTipo = 'LG' ";
                    else
                        sql += string.Format(" AND ServicoTipo = 'LG' AND TipoLaudoNome LIKE '{0}'", _nomeLaudo.Replace("'", "''"));
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    if (_nomeLaudo.Equals("TODOS"))
                        sql += "AND ServicoTipo = 'LD'";
                    else
                        sql += string.Format(" AND ServicoTipo = 'LD' AND TipoCsvNome LIKE '{0}'", _nomeLaudo.Replace("'", "''"));
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    if (_nomeLaudo.Equals("TODOS"))
                        sql += "AND ServicoTipo = 'SR'";
                    else
                        sql += string.Format(" AND ServicoTipo = 'SR' AND TipoCsvSerproNome LIKE '{0}'", _nomeLaudo.Replace("'", "''"));
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    if (_nomeLaudo.Equals("TODOS"))
                        sql += "AND ServicoTipo = 'LS' ";
                    else
                        sql += string.Format(" AND ServicoTipo = 'LS' AND ProjetoSisLitIdentificacao LIKE '{0}' ", _nomeLaudo.Replace("'", "''"));
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Inmetro ignores _nomeLaudo. It takes LD and SR services but excludes the
                    // ANTT and MERCOSUL names, and for SR it also excludes BASCULANTE PERIÓDICO.
                    sql += " AND ((ServicoTipo = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (ServicoTipo = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    if (_nomeLaudo.Equals("TODOS"))
                        sql += "AND ((ServicoTipo = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO') OR (ServicoTipo = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL'))";
                    else
                        sql += string.Format("AND ((ServicoTipo = 'LD' AND TipoCsvNome LIKE '{0}') OR (ServicoTipo = 'SR' AND TipoCsvSerproNome LIKE '{0}'))", _nomeLaudo.Replace("'", "''"));
                    break;
                // CVC and CPSV both select ServicoTipo CD and are told apart only by
                // CertificadoTipo. Neither reads _nomeLaudo.
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    sql += "AND ServicoTipo = 'CD' AND CertificadoTipo = 'CVC'";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    sql += "AND ServicoTipo = 'CD' AND CertificadoTipo = 'CPSV'";
                    break;
                default:
                    sql += "AND (ServicoTipo <> 'LA' AND ServicoTipo <> 'SA')";
                    break;
            }
            return sql;

        }

        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string sql = string.Empty;
            switch (tipoRelatorio)
            {                                
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    sql += " AND (ServicoTipo = 'CIV' or ServicoTipo = 'CIPP')";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    if (_nomeLaudo.Equals("TODOS"))
                        sql += "AND ServicoTipo = 'CIV'";
                    else
                        sql += string.Format("AND ServicoTipo = 'CIV' AND ServicoDescricao = '{0}'", _nomeLaudo.Replace("'", "''"));
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    if (_nomeLaudo.Equals("TODOS"))
                        sql += "AND ServicoTipo = 'CIPP'";
                    else
                        sql += string.Format("AND ServicoTipo = 'CIPP' AND ServicoDescricao = '{0}'", _nomeLaudo.Replace("'", "''"));
                    break;
            }
            return sql;

        }
        /// <summary>
        /// Walks the items one service number at a time, adding one report row per view row. For
        /// each row it either creates the totalizer for its description or increments the existing
        /// one.
        /// </summary>
        private void ObterItensSivWin(ItensNaoConformidadesSivWinViewList sivWinItens)
        {
            // The distinct service numbers keep the order of first appearance. Each number
            // triggers a full scan of the list, so rows end up grouped by service before the
            // constructor's final sort.
            var servicos = sivWinItens.Select(x => x.ServicoNumero).Distinct();
            foreach (var s in servicos)
            {
                var servicoNumero = s;

                foreach (var sivWinItem in sivWinItens.Where(sivWinItem => sivWinItem.ServicoNumero.Equals(servicoNumero)))
                {

                    SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades novoItem = new SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades(sivWinItem);
                    _itens.Add(novoItem);

                    TotalizadorPorNaoConformidadeChild totalizador = null;
                    // The totalizer is looked up by description only, so rows with the same
                    // description share one entry even when their codes differ. The code, group
                    // and element come from the first row seen.
                    totalizador = _totalizadorPorNaoConformidadeList.GetBy(sivWinItem.Descricao);
                    if (totalizador == null)
                    {
                        totalizador = TotalizadorPorNaoConformidadeChild.NewTotalizadorNaoConformidade(sivWinItem.Descricao);
                        totalizador.CodigoNaoConformidade = sivWinItem.NaoConformidadeCodigo;
                        totalizador.DecricaoGrupo = sivWinItem.GrupoDescricao;
                        totalizador.DescricaoElemento = sivWinItem.ElementoDescricao;
                        _totalizadorPorNaoConformidadeList.Add(totalizador);
                    }
                    else
                    {
                        // Only repeat occurrences are incremented here. The count of a new entry
                        // is whatever NewTotalizadorNaoConformidade sets.
                        totalizador.Quantidade++;
                    }
                }

            }
        }

        /// <summary>
        /// Same grouping and counting as ObterItensSivWin, keyed on NumeroOrdemServico. CIPP rows
        /// carry no group or element, so those fields are filled with "-".
        /// </summary>
        private void ObterItensCIPP(SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIPP.CIPPNaoConformeViewList cippItens)
        {
            var servicos = cippItens.Select(x => x.NumeroOrdemServico).Distinct();
            foreach (var s in servicos)
            {
                var servicoNumero = s;

                foreach (var cippNaoConforme in cippItens.Where(cippNaoConforme => cippNaoConforme.NumeroOrdemServico.Equals(servicoNumero)))
                {

                    SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades novoItem = new SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades(cippNaoConforme);
                    _itens.Add(novoItem);

                    TotalizadorPorNaoConformidadeChild totalizador = null;
                    totalizador = _totalizadorPorNaoConformidadeList.GetBy(cippNaoConforme.Descricao);
                    if (totalizador == null)
                    {
                        totalizador = TotalizadorPorNaoConformidadeChild.NewTotalizadorNaoConformidade(cippNaoConforme.Descricao);
                        // An empty Item becomes "-" so the code column is never blank. A null Item
                        // would throw here instead.
                        if (!cippNaoConforme.Item.Equals(string.Empty))
                        {
                            totalizador.CodigoNaoConformidade = cippNaoConforme.Item;
                        }
                        else
                        {
                            totalizador.CodigoNaoConformidade = "-";
                        }
                        totalizador.DecricaoGrupo = "-";
                        totalizador.DescricaoElemento = "-";
                        _totalizadorPorNaoConformidadeList.Add(totalizador);
                    }
                    else
                    {
                        totalizador.Quantidade++;
                    }
                }

            }
        }

        /// <summary>
        /// Same logic as ObterItensCIPP applied to CIV rows. It writes into the same item and
        /// totalizer lists, so a description found in both CIPP and CIV rows is counted in a single
        /// totalizer.
        /// </summary>
        private void ObterItensCIV(SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIV.CIVNaoConformeViewList civItens)
        {
            var servicos = civItens.Select(x => x.NumeroOrdemServico).Distinct();
            foreach (var s in servicos)
            {
                var servicoNumero = s;

                foreach (var civNaoConforme in civItens.Where(civNaoConforme => civNaoConforme.NumeroOrdemServico.Equals(servicoNumero)))
                {

                    SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades novoItem = new SIVRelatorios.Library.ItensNaoConformidade.ItensItensNaoConformidades(civNaoConforme);
                    _itens.Add(novoItem);

                    TotalizadorPorNaoConformidadeChild totalizador = null;
                    totalizador = _totalizadorPorNaoConformidadeList.GetBy(civNaoConforme.Descricao);
                    if (totalizador == null)
                    {
                        totalizador = TotalizadorPorNaoConformidadeChild.NewTotalizadorNaoConformidade(civNaoConforme.Descricao);
                        // As with CIPP, an empty Item becomes "-" and a null Item would throw.
                        if (!civNaoConforme.Item.Equals(string.Empty))
                        {
                            totalizador.CodigoNaoConformidade = civNaoConforme.Item;
                        }
                        else
                        {
                            totalizador.CodigoNaoConformidade = "-";
                        }
                        totalizador.DecricaoGrupo = "-";
                        totalizador.DescricaoElemento = "-";
                        _totalizadorPorNaoConformidadeList.Add(totalizador);
                    }
                    else
                    {
                        totalizador.Quantidade++;
                    }
                }

            }
        }

        #endregion

    }
}
