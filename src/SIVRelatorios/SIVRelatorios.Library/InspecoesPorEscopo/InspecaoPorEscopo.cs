/*
 * Builds an inspection report grouped by ordinance description and CSV type, for a date range, an
 * optional status and a report type. The private constructor, reached only through Get, does all
 * the work at once. DefinirSqlTipoRelatorio turns the report type into a SQL fragment,
 * ExecutarConnsulta loads matching view rows into _itens, AgruparItens folds them into
 * _itensAgrupados, and CalcularPercentual fills each group's percentages. The groups are then
 * sorted and the inspection unit's name is loaded. Apart from TipoRelatorio, every property is
 * read-only, so a different query means calling Get again.
 */
using System;
using System.Collections.Generic;

using Csla;

using SIVRelatorios.Library.Views.InspecoesPorEscopo;

using Otimiza.Csla;

namespace SIVRelatorios.Library.InspecoesPorEscopo
{
    /// <summary>
    /// Plain class rather than a CSLA business object: it has no data portal methods and runs its
    /// queries directly in the constructor.
    /// </summary>
    public class InspecaoPorEscopo
    {
        #region Métodos de Autorização

        /// <summary>
        /// Determina se o usuário possui permissão para obter o objeto
        /// </summary>
        /// <returns></returns>
        public static bool CanGetObject()
        {
            // Checks the role against the current CSLA user principal; Get and the constructor
            // perform no role check themselves.
            return ApplicationContext.User.IsInRole("InspecoesGet");
        }

        #endregion

        #region Campos

        /// <summary>
        /// These defaults are overwritten by the constructor, which is the only way to create an
        /// instance.
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;
        private int _statusInspecao = 0;
        private InspecaoPorEscopoViewListInfo _itens = null;
        private string _nomeItl = string.Empty;
        /// <summary>
        /// Filled by AgruparItens with one entry per distinct pair of PortariaDescricao and
        /// TipoCsvLaudoProjeto values.
        /// </summary>
        private List<InspecaoPorEscopoChildInfo> _itensAgrupados = null;
        private List<string> _listaPortarias = new List<string>();

        #endregion

        #region Propriedades

        public DateTime DataInicial
        {
            get
            {
                return _dataInicial;
            }
        }

        public string DataInicialString
        {
            get
            {
                // The custom format fixes the day/month/year order, but "/" in a .NET format
                // string is the culture's date separator, so the separator can vary with the
                // current culture.
                return _dataInicial.ToString("dd/MM/yyyy");
            }
        }

        public DateTime DataFinal
        {
            get
            {
                return _dataFinal;
            }
        }

        public string DataFinalString
        {
            get
            {
                return _dataFinal.ToString("dd/MM/yyyy");
            }
        }

        public string NomeItl
        {
            get
            {
                return _nomeItl;
            }
        }

        /// <summary>
        /// código do status da inspeção como constante (Aprovada = 1; Reprovada = 2; Cancelada = 3; Vencida =4; array com todos = 0)
        /// </summary>
        public int StatusInspecao
        {
            get
            {
                return _statusInspecao;
            }
        }

        public List<InspecaoPorEscopoChildInfo> ItensAgrupados
        {
            get
            {
                return _itensAgrupados;
            }
        }

        /// <summary>
        /// Counts the raw inspection rows, not the grouped lines in ItensAgrupados; the null check
        /// covers the field's default value.
        /// </summary>
        public int TotalInspecoes
        {
            get
            {
                if (_itens != null)
                    return _itens.Count;

                else
                    return 0;
            }
        }



        private SIVRelatorios.Library.Enums.EnumTipoRelatorio _tipoRelatorio;
        public SIVRelatorios.Library.Enums.EnumTipoRelatorio TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }
        #endregion

        #region Factory methods

        public static InspecaoPorEscopo Get(DateTime dataInicial, DateTime dataFinal, int statusInspecao, SIVRelatorios.Library.Enums.EnumTipoRelatorio tipoRelatorio)
        {
            return new InspecaoPorEscopo(dataInicial, dataFinal, statusInspecao, tipoRelatorio);
        }


        private InspecaoPorEscopo(DateTime dataInicial, DateTime dataFinal, int statusInspecao, SIVRelatorios.Library.Enums.EnumTipoRelatorio tipoRelatorio)
        {
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            _statusInspecao = statusInspecao;
            _tipoRelatorio = tipoRelatorio;

            // The fragment always starts with AND, so ExecutarConnsulta can append it straight
            // after the date condition.
            string strNumSerproLO = DefinirSqlTipoRelatorio(_tipoRelatorio);

            ObterItens(strNumSerproLO);
        }

        /// <summary>
        /// The order of steps matters. Grouping reads the _itens set by the query, percentages need
        /// the totals counted during grouping, and the descending sort by PortariaLaudoDescricao
        /// needs _itensAgrupados to exist.
        /// </summary>
        private void ObterItens(string sqlTipoServico)
        {
            //Executar query
            ExecutarConnsulta(sqlTipoServico);


            //Agrupar itens para o relatório.
            AgruparItens();

            //Calcular os percentuais
            CalcularPercentual();

            //Ordenar pelo tipo de csv.
            _itensAgrupados.Sort(delegate(InspecaoPorEscopoChildInfo item, InspecaoPorEscopoChildInfo item2) { return item2.PortariaLaudoDescricao.CompareTo(item.PortariaLaudoDescricao); });

            // Loads the unit configured in the operational parameters so its name can appear on
            // the report; this lookup does not depend on the inspection rows.
            PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional itl = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = itl.NomeRazaoSocial;
        }

        private void ExecutarConnsulta(string sqlTipoServico)
        {
            // The end bound is moved to the last second of dataFinal's day: a dataFinal at
            // 00:00:00 becomes 23:59:59 of the same day, so BETWEEN covers the whole final day.
            // The "s" format writes sortable yyyy-MM-ddTHH:mm:ss text. A dataFinal on
            // DateTime.MaxValue's last day makes AddDays throw.
            string commandTextWhere = string.Format(" AberturaDataHora BETWEEN '{0}' AND '{1}' {2} ",
                                                   _dataInicial.ToString("s"),
                                                   _dataFinal.AddDays(1).AddSeconds(-1).ToString("s"),
                                                   sqlTipoServico
                                                   );

            // A status of 0, or any non-positive value, keeps all statuses; the appended text
            // relies on the trailing space left by the format above.
            if (_statusInspecao > 0)
                commandTextWhere += string.Format("and StatusInspecao = {0}", _statusInspecao.ToString());

            _itens = InspecaoPorEscopoViewListInfo.Get(commandTextWhere);
        }

        /// <summary>
        /// Groups by linear search over the groups built so far, so each row costs one pass over
        /// the existing groups. Groups keep the order in which their key first appears, and Equals
        /// is applied to both key values.
        /// </summary>
        private void AgruparItens()
        {
            List<InspecaoPorEscopoChildInfo> itensAgrupados = new List<InspecaoPorEscopoChildInfo>();

            bool criteriosExistentes = false;
            foreach (InspecaoPorEscopoViewChildInfo item in _itens)
            {
                criteriosExistentes = false;

                foreach (InspecaoPorEscopoChildInfo itemAgrupado in itensAgrupados)
                {
                    if (item.PortariaDescricao.Equals(itemAgrupado.PortariaLaudoDescricao) &&
                        item.TipoCsvLaudoProjeto.Equals(itemAgrupado.CSVLaudoProjeto))
                    {
                        criteriosExistentes = true;

                        // A status outside 1 to 4 increments no counter but still counts toward
                        // Total, so the four counters can add up to less than Total.
                        switch (item.StatusInspecao)
                        {
                            case 1:
                                itemAgrupado.Aprovadas++;
                                break;
                            case 2:
                                itemAgrupado.Reprovadas++;
                                break;
                            case 3:
                                itemAgrupado.Canceladas++;
                                break;
                            case 4:
                                itemAgrupado.Vencidas++;
                                break;
                        }
                        itemAgrupado.Total++;
                        // Stops at the first matching group; the flag set above then prevents a
                        // new group being created for this row.
                        break;
                    }
                }
                if (criteriosExistentes == false)
                {
                    // The first row with a new key starts a group with Total 1 and at most one
                    // status counter at 1.
                    InspecaoPorEscopoChildInfo novoItemAgrupado = new InspecaoPorEscopoChildInfo();

                    novoItemAgrupado.PortariaLaudoDescricao = item.PortariaDescricao;
                    novoItemAgrupado.CSVLaudoProjeto = item.TipoCsvLaudoProjeto;
                    switch (item.StatusInspecao)
                    {
                        case 1:
                            novoItemAgrupado.Aprovadas++;
                            break;
                        case 2:
                            novoItemAgrupado.Reprovadas++;
                            break;
                        case 3:
                            novoItemAgrupado.Canceladas++;
                            break;
                        case 4:
                            novoItemAgrupado.Vencidas++;
                            break;
                    }
                    novoItemAgrupado.Total++;

                    itensAgrupados.Add(novoItemAgrupado);
                }
            }
            // Assigned only after the loop, so _itensAgrupados never holds a partly built list.
            _itensAgrupados = itensAgrupados;
        }

        private void CalcularPercentual()
        {
            // With no rows there are no groups. With rows, every group has a Total of at least 1,
            // so the divisions below never divide by zero.
            if (_itens.Count == 0)
                return;
            foreach (InspecaoPorEscopoChildInfo ieca in _itensAgrupados)
            {
                // Decimal arithmetic keeps fractions: a group with 3 approved and 1 rejected out
                // of 4 gets 75 and 25. Nothing is rounded here.
                ieca.PercentualAprovadas = (((decimal)100) * ((decimal)ieca.Aprovadas)) / ((decimal)ieca.Total);
                ieca.PercentualReprovadas = (((decimal)100) * ((decimal)ieca.Reprovadas)) / ((decimal)ieca.Total);
                ieca.PercentualCanceladas = (((decimal)100) * ((decimal)ieca.Canceladas)) / ((decimal)ieca.Total);
                ieca.PercentualVencidas = (((decimal)100) * ((decimal)ieca.Vencidas)) / ((decimal)ieca.Total);
            }
        }

        /// <summary>
        /// Maps the report type to a TipoServico condition. Any type not listed falls to the
        /// default, which excludes the 'LA' and 'SA' codes instead of selecting a single code.
        /// </summary>
        private string DefinirSqlTipoRelatorio(SIVRelatorios.Library.Enums.EnumTipoRelatorio tipoRelatorio)
        {
            string sqlTipoServico = string.Empty;

            switch (tipoRelatorio)
            {
                case SIVRelatorios.Library.Enums.EnumTipoRelatorio.LaudoGeral:
                    sqlTipoServico += " AND TipoServico = 'LG' ";
                    break;

                case SIVRelatorios.Library.Enums.EnumTipoRelatorio.Denatran:
                    sqlTipoServico += " AND TipoServico = 'LD'  ";
                    break;

                case SIVRelatorios.Library.Enums.EnumTipoRelatorio.SISCSV:
                    sqlTipoServico += " AND TipoServico = 'SR'  ";
                    break;

                case SIVRelatorios.Library.Enums.EnumTipoRelatorio.LaudoOnline:
                    sqlTipoServico += " AND TipoServico = 'LS'  ";
                    break;

                default:
                    sqlTipoServico += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA')";
                    break;
            }
            return sqlTipoServico;
        }

        #endregion
    }
}
