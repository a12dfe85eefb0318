/*
 * Builds a read-only report of the inspections done in a date range, totalled several ways. The
 * private constructor stores the filters and calls ObterItens. ObterItens first loads the period's
 * inspections through a filter text. It then loads a list that starts 30 days earlier and hands it
 * to SetProperties on the period list, so these two loads must run in that order. A single pass
 * over the period list then counts each inspection into four totalizers: time by portaria, by
 * inspector, by return status and by inspection status. Percentages are set only after the pass,
 * once the total is known.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using SIVRelatorios.Library.DataAccess;
using SIVRelatorios.Library.Exceptions;
using SIV.Library.Parametros;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIVRelatorios.Library.Views.InspecoesRealizadas;
using SIV.Library;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.InspecoesRealizadas
{
    /// <summary>
    /// Read-only CSLA object; the shown code only reads from the database and never writes back.
    /// </summary>
    [Serializable()]
    public class InspecoesRealizadas : ReadOnlyBase<InspecoesRealizadas>
    {
        #region Business Methods

        /// <summary>
        /// The only constructor overwrites both dates, so the queries never see these defaults.
        /// </summary>
        private DateTime _dataInicial=DateTime.MinValue;
        private DateTime _dataFinal=DateTime.MaxValue;
        private int _totalInspecoes;
        private int _status;
        private string _nomeItl = string.Empty;
        /// <summary>
        /// Null until ObterInspecoesRealizadas assigns the query result; the 30-day load and the
        /// totalling loop both dereference it, so they must run after it.
        /// </summary>
        private InspecoesRealizadasViewList _inspecoesRealizadasItens;
        /// <summary>
        /// Field initializers run before the constructor body, so all four totalizers exist, empty,
        /// when ObterItens starts adding to them. Only _totalizadorInspecoesList is replaced during
        /// the loop, by the reordered copy that Ordena returns.
        /// </summary>
        private TotalizadorTempoList _totalizadorTempoList = TotalizadorTempoList.NewTotalizadorTempoList();
        private TotalizadorInspecoesList _totalizadorInspecoesList = TotalizadorInspecoesList.NewTotalizadorInspecoesList();
        private TotalizadorInspetorList _totalizadorInspetorList = TotalizadorInspetorList.NewTotalizadorInspetorList();
        private TotalizadorStatusList _totalizadorStatusList = TotalizadorStatusList.NewTotalizadorStatusList();
        private EnumTipoRelatorio _tipoRelatorio;

        public DateTime DataInicial
        {
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }

        /// <summary>
        /// Gives a two-digit day, a two-digit month and a four-digit year; the '/' in the pattern
        /// is replaced by the current culture's date separator.
        /// </summary>
        public string DataInicialString
        {
            get
            {
                return _dataInicial.ToString("dd/MM/yyyy");
            }
        }

        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        public string DataFinalString
        {
            get
            {
                return _dataFinal.ToString("dd/MM/yyyy");
            }
        }

        public int TotalInspecoes
        {
            get
            {
                return _totalInspecoes;
            }
            set
            {
                _totalInspecoes = value;
            }
        }

        public int Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        public string NomeItl
        {
            get
            {
                return _nomeItl;
            }
            set
            {
                _nomeItl = value;
            }
        }

        public InspecoesRealizadasViewList InspecoesRealizadasItens
        {
            get
            {
                return _inspecoesRealizadasItens;
            }
        }

        public TotalizadorTempoList TotalizadorTempo
        {
            get
            {
                return _totalizadorTempoList;
            }
        }
        public TotalizadorInspecoesList TotalizadorInspecoes
        {
            get
            {
                return _totalizadorInspecoesList;
            }
        }
        public TotalizadorInspetorList TotalizadorInspetor
        {
            get
            {
                return _totalizadorInspetorList;
            }
        }
        public TotalizadorStatusList TotalizadorStatus
        {
            get
            {
                return _totalizadorStatusList;
            }
        }

        /// <summary>
        /// The inspection count serves as the identity value; it stays 0 until ObterItens assigns
        /// it after the loop.
        /// </summary>
        protected override object GetIdValue()
        {
            return _totalInspecoes;
        }

        public EnumTipoRelatorio TipoRelatorio
        {
            get
            {
                return _tipoRelatorio;
            }
            set
            {
                _tipoRelatorio = value;
            }
        }
        #endregion

        #region Authorization Rules

        /// <summary>
        /// Checks the current CSLA principal for the "InspecoesGet" role; GetInspecoesRealizadas
        /// does not call this, so a caller has to check before building the report.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("InspecoesGet");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Runs both queries and all totalling in the caller's process, through the constructor,
        /// without the DataPortal; the returned object is already complete.
        /// </summary>
        public static InspecoesRealizadas GetInspecoesRealizadas(DateTime dataInicial, DateTime dataFinal, int status, EnumTipoRelatorio tipoRelatorio)
        {
            return new InspecoesRealizadas(dataInicial, dataFinal, status, tipoRelatorio);
        }

        #endregion

        #region Contructor

        private InspecoesRealizadas(DateTime dataInicial, DateTime dataFinal, int status, EnumTipoRelatorio tipoRelatorio)
        {
            // The filters must be in fields before ObterItens, because both query builders read
            // _status, _tipoRelatorio and the dates from them.
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            _status = status;
            _tipoRelatorio = tipoRelatorio;
            this.ObterItens();
        }

        private void ObterItens()
        {
            //carrega inspecoes do período
            this.ObterInspecoesRealizadas();
            //carrega inspecoes dos últimos 30 dias para retorno
            this.ObterInspecoesRealizacasUltimos30Dias();

            // This value never changes: it is the starting quantity given to each newly created
            // totalizer, so a new entry already counts the inspection that created it.
            Int32 contador = 1;
            foreach (InspecoesRealizadasViewChild inspecao in _inspecoesRealizadasItens)
            {
                TotalizadorTempoChild totalizadorTempo = null;
                String portaria = inspecao.PortariaInmetro;
                String tipo = string.Format("{0} {1}", inspecao.PortariaInmetro, inspecao.TipoCsv);
                string status = inspecao.StatusRetorno;

                //todos os tipo de csv das normas 203/2002 e 49/2010 devem aparecer separados
                if (!portaria.Equals("203/2002") && !portaria.Equals("49/2010"))
                {
                    totalizadorTempo = _totalizadorTempoList.GetBy(portaria);
                }
                else
                {
                    totalizadorTempo = _totalizadorTempoList.GetBy(tipo);
                }

                // First inspection for this key: Qtde starts at 1. A "Nova" return also starts the
                // entry with its time in ticks and QtdeNovas at 1. Any other return starts with
                // zero time and QtdeNovas at 0. A first "Nova" row is counted in QtdeNovas here
                // even when its TempoGasto is zero.
                if (totalizadorTempo == null)
                {
                    //todos os tipo de csv das normas 203/2002 e 49/2010 devem aparecer separados
                    if (portaria.Equals("203/2002") || portaria.Equals("49/2010"))
                    {
                        if (status.Equals("Nova"))
                        {
                            totalizadorTempo = TotalizadorTempoChild.NewTotalizadortempoChild(tipo, contador, inspecao.TempoGasto.Ticks);
                            totalizadorTempo.QtdeNovas++;
                        }
                        else
                        {
                            totalizadorTempo = TotalizadorTempoChild.NewTotalizadortempoChild(tipo, contador, 0);
                        }

                        _totalizadorTempoList.Add(totalizadorTempo);
                    }
                    else
                    {
                        if (status.Equals("Nova"))
                        {
                            totalizadorTempo = TotalizadorTempoChild.NewTotalizadortempoChild(portaria, contador, inspecao.TempoGasto.Ticks);
                            totalizadorTempo.QtdeNovas++;
                        }
                        else
                        {
                            totalizadorTempo = TotalizadorTempoChild.NewTotalizadortempoChild(portaria, contador, 0);
                        }

                        _totalizadorTempoList.Add(totalizadorTempo);
                    }
                }
                else
                {
                    // For later rows Qtde always grows, but time and QtdeNovas grow only for
                    // "Nova" rows with a non-zero TempoGasto, so TempoMedio averages over those.
                    // Example: "Nova" rows of 10 and 20 minutes give QtdeNovas 2, TempoTotal of 30
                    // minutes in ticks, and a TempoMedio of 15 minutes.
                    totalizadorTempo.Qtde++;
                    if (status.Equals("Nova") && inspecao.TempoGasto != TimeSpan.Zero)
                    {
                        totalizadorTempo.QtdeNovas++;
                        totalizadorTempo.TempoTotal += inspecao.TempoGasto.Ticks;
                    }
                }

                TotalizadorInspetorChild totalizadorInspetor = null;
                // An inspection counts toward an inspector only when the name is non-empty and
                // StatusInspecao is not "Cancelada". All others go to QtdeNaoVinculada, which
                // later shrinks the base for inspector percentages.
                if (inspecao.Inspetor != "" && inspecao.StatusInspecao != "Cancelada") {
                    totalizadorInspetor = _totalizadorInspetorList.GetBy(inspecao.Inspetor);
                    if (totalizadorInspetor == null)
                    {
                        totalizadorInspetor = TotalizadorInspetorChild.NewTotalizadorInspetorChild(inspecao.Inspetor, contador);
                        _totalizadorInspetorList.Add(totalizadorInspetor);
                    }
                    else
                    {
                        totalizadorInspetor.Qtde++;
                    }
                }
                else
                {
                    _totalizadorInspetorList.QtdeNaoVinculada++;
                }

                // Grouped by the exact, case-sensitive StatusRetorno text.
                TotalizadorInspecoesChild totalizadorInspecao = _totalizadorInspecoesList.GetBy(inspecao.StatusRetorno);
                if (totalizadorInspecao == null)
                {
                    totalizadorInspecao = TotalizadorInspecoesChild.NewTotalizadorInspecoesChild(inspecao.StatusRetorno, contador);
                    _totalizadorInspecoesList.Add(totalizadorInspecao);
                }
                else
                {
                    totalizadorInspecao.Qtde++;
                }
                // After every row the list is rebuilt in the order "Nova", "Retorno Mesmo Dia",
                // "Retorno Outro Dia". An entry created for any other StatusRetorno is dropped by
                // this same call, so it never reaches the final list.
                _totalizadorInspecoesList = _totalizadorInspecoesList.Ordena();

                // Grouped by StatusInspecao, including "Cancelada" rows, which the inspector
                // totals skip.
                TotalizadorStatusChild totalizadorStatus = _totalizadorStatusList.GetBy(inspecao.StatusInspecao);
                if (totalizadorStatus == null)
                {
                    totalizadorStatus = TotalizadorStatusChild.NewTotalizadorStatusChild(inspecao.StatusInspecao, contador);
                    _totalizadorStatusList.Add(totalizadorStatus);
                }
                else
                {
                    totalizadorStatus.Qtde++;
                }
            }
            // The shared percentage base is the count of the period list as it stands after both
            // loads.
            _totalInspecoes = _inspecoesRealizadasItens.Count;

            foreach (TotalizadorStatusChild item in _totalizadorStatusList)
            {
                item.SetPercentual(_totalInspecoes);
            }
            foreach (TotalizadorInspecoesChild item in _totalizadorInspecoesList)
            {
                item.SetPercentual(_totalInspecoes);
            }
            foreach (TotalizadorInspetorChild item in _totalizadorInspetorList)
            {
                // Inspector shares use only linked inspections as the base. Example: 10
                // inspections, 2 unlinked, and an inspector with 4 give 4 * 100 / 8 = 50. If every
                // inspection is unlinked the base is 0, and each percentage stays 0 because
                // SetPercentual swallows the division error.
                item.SetPercentual(_totalInspecoes - _totalizadorInspetorList.QtdeNaoVinculada);
            }

            // The report's unit name comes from the organizational unit whose id is held by
            // ParametrosOperacionais.Instance.
            UnidadeOrganizacional unidade = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = unidade.NomeRazaoSocial;
        }

        private void ObterInspecoesRealizadas()
        {
            String sqlStatus = string.Empty;
            // A _status of 0 leaves StatusInspecoes unfiltered, so sqlStatus stays empty and the
            // format slot {2} adds nothing.
            if (_status != 0)
            {
                //Alterado por causa da inspeções do SISCSV que ficam como status 7 depois que geram resultado
                if(_tipoRelatorio == EnumTipoRelatorio.SISCSV && _status == 2)
                {
                    sqlStatus = string.Format("AND (StatusInspecoes = {0} OR StatusInspecoes = 7)", _status);
                }
                else
                {
                sqlStatus = string.Format("AND StatusInspecoes = {0}", _status.ToString());
            }
            }
            // This is a bare condition with no WHERE keyword; rows with Status 2 are kept only
            // when SituacaoVeiculo is 1.
            String commandText = " DataHoraInicio Between '{0}' and '{1}' AND (Status <> 2 OR (Status = 2 AND SituacaoVeiculo = 1)) {2}";
            // Dates use the sortable "s" pattern. The end is one second before the day after
            // _dataFinal, so a _dataFinal at midnight includes that whole day up to 23:59:59. A
            // _dataFinal that carries a time shifts the end by that time.
            commandText = String.Format(commandText, _dataInicial.ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s"), sqlStatus);

            // Maps the report type to a TipoServico condition. CI mixes SR and LD rows but
            // excludes some CSV type names. Any type without a case falls to the default, which
            // only excludes LA and SA.
            switch (_tipoRelatorio)
            {
                case EnumTipoRelatorio.LaudoGeral:
                    commandText += " AND TipoServico = 'LG'";
                    break;
                case EnumTipoRelatorio.Denatran:
                    commandText += " AND TipoServico = 'LD'";
                    break;
                case EnumTipoRelatorio.SISCSV:
                    commandText += " AND TipoServico = 'SR'";
                    break;
                case EnumTipoRelatorio.LaudoOnline:
                    commandText += " AND TipoServico = 'LS'";
                    break;
                case EnumTipoRelatorio.CI:
                    commandText += @"AND ((TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO') OR (TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL'))";
                    break;
                default:
                    commandText += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }

            // Rows come back ordered by service number and then start time, and the totalling loop
            // walks them in that order.
            commandText += " ORDER BY ServicoNumero, DataHoraInicio";
            _inspecoesRealizadasItens = InspecoesRealizadasViewList.GetInspecoesRealizadasViewList(commandText);
        }

        /// <summary>
        /// Obtem as inspeções realizadas dos últimos 30 dias para usar como retorno
        /// </summary>
        private void ObterInspecoesRealizacasUltimos30Dias()
        {
            // Same conditions as the period query, minus the status filter, with the start moved
            // back 30 days. Example: a _dataInicial at midnight opens the window exactly 30 days
            // earlier, while the end stays at the last second of _dataFinal.
            String commandText = " DataHoraInicio Between '{0}' and '{1}' AND (Status <> 2 OR (Status = 2 AND SituacaoVeiculo = 1))";
            commandText = String.Format(commandText, _dataInicial.AddDays(-30).ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s"));
            
            // This switch has no SISCSV case, so a SISCSV report falls to the default LA/SA
            // exclusion here rather than selecting SR.
            switch (_tipoRelatorio)
            {
                case EnumTipoRelatorio.LaudoGeral:
                    commandText += " AND TipoServico = 'LG'";
                    break;
                case EnumTipoRelatorio.Denatran:
                    commandText += " AND TipoServico = 'LD'";
                    break;
                case EnumTipoRelatorio.LaudoOnline:
                    commandText += " AND TipoServico = 'LS'";
                    break;
                case EnumTipoRelatorio.CI:
                    commandText += @"AND ((TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO') OR (TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL'))";
                    break;
                default:
                    commandText += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }

            commandText += " ORDER BY ServicoNumero, DataHoraInicio";
            InspecoesRealizadasViewList inspecoesRealizacasUltimos30DiasService = InspecoesRealizadasViewList.GetInspecoesRealizadasViewList(commandText);
            // InspecoesRealizadasItens is null until ObterInspecoesRealizadas has run, which is
            // why ObterItens calls that method first.
            this.InspecoesRealizadasItens.SetProperties(inspecoesRealizacasUltimos30DiasService);
        }

        /// <summary>
        /// Returns the same TipoServico fragments as the 30-day query's switch, with no SISCSV
        /// case. The default fragment has no leading space, so it must be appended after text that
        /// ends in a space.
        /// </summary>
        private string DefinirSqlTipoRelatorio(EnumTipoRelatorio tipoRelatorio)
        {
            String sqlComplementor = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorio.LaudoGeral:
                    sqlComplementor += " AND TipoServico = 'LG'";
                    break;
                case EnumTipoRelatorio.Denatran:
                    sqlComplementor += " AND TipoServico = 'LD'";
                    break;
                case EnumTipoRelatorio.LaudoOnline:
                    sqlComplementor += " AND TipoServico = 'LS'";
                    break;
                case EnumTipoRelatorio.CI:
                    sqlComplementor += @"AND ((TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO') OR (TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL'))";
                    break;
                default:
                    sqlComplementor += "AND (TipoServico <> 'LA' AND TipoServico <> 'SA')";
                    break;
            }

            return sqlComplementor;
        }
        #endregion
    }
}
