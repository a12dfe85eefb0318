/*
 * Builds a read-only report of service records for a date range, picking its data sources from a
 * state string and a specific-type string. The private constructor does all the work. It resolves
 * the organizational unit's name and widens the end date to the last second of that day. It then
 * queries one or two view lists and merges their rows into one item list, summing service and
 * invoice totals along the way. Each Obter method skips rows whose order number is already listed,
 * in some cases only when the service type also matches, so an order returned twice is counted
 * once. Callers use GetART and then read only the computed values.
 */
namespace SIVRelatorios.Library.ART
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using SIVRelatorios.Library.Enums;
    using SIVRelatorios.Library.Views.ART;

    [Serializable]
    public class ART : Csla.ReadOnlyBase<ART>
    {
        #region Constants

        /// <summary>
        /// The C specifier uses the current culture's currency format, so 1234.5 renders with that
        /// culture's symbol, separators and two decimals.
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";        

        #endregion        

        #region Fields

        private string _nomeItl = string.Empty;

        private DateTime _dataInicial;

        private DateTime _dataFinal;

        private decimal _valorTotalServico;

        private decimal _valorTotalNotaFiscal;

        /// <summary>
        /// Set only in the branch for states other than EspiritoSanto and Parana, where it holds
        /// the raw row count including skipped duplicates; otherwise it keeps its default of zero.
        /// </summary>
        private decimal _quantidadeTotal;

        private EnumTipoRelatorioART _tipoRelatorio = EnumTipoRelatorioART.TODOS;

        /// <summary>
        /// Filled only by the Obter methods during construction; the getter returns this same list
        /// instance, not a copy.
        /// </summary>
        private List<ItensART> _itensARTList = new List<ItensART>();

        /// <summary>
        /// Compared in the constructor against "EspiritoSanto" and "Parana", and passed to ItensART
        /// in the general branch.
        /// </summary>
        string _tipoEstado = string.Empty;

        #endregion

        #region Propriedades

        public string NomeItl
        {
            get { return _nomeItl; }
        }

        /// <summary>
        /// Data Inicial da consulta
        /// </summary>
        public DateTime DataInicial
        {
            get { return _dataInicial; }
        }

        /// <summary>
        /// Data Inicial da consulta em formato string
        /// </summary>
        public string DataInicialString
        {
            // Day and month have two digits and the year four, joined by slashes, regardless of
            // culture.
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Data Final da consulta
        /// </summary>
        public DateTime DataFinal
        {
            get { return _dataFinal; }
        }

        /// <summary>
        /// Data Final da consulta em formato string
        /// </summary>
        public string DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Valor Total de ART baseado na consulta efetuada
        /// </summary>
        public decimal ValorTotalServico
        {
            get { return _valorTotalServico; }
        }

        /// <summary>
        /// Valor Total de ART baseado na consulta efetuada em formato string
        /// </summary>
        public string ValorTotalServicoString
        {
            get { return string.Format(FORMATAR_MOEDA, this._valorTotalServico); }
        }

        /// <summary>
        /// Valor Total de ART da nota fiscal baseado na consulta efetuada
        /// </summary>
        public decimal ValorTotalNotaFiscal
        {
            get { return _valorTotalNotaFiscal; }
        }

        /// <summary>
        /// Valor Total de ART da nota fiscal baseado na consulta efetuada em formato string
        /// </summary>
        public string ValorTotalNotaFiscalString
        {
            get { return string.Format(FORMATAR_MOEDA, this._valorTotalNotaFiscal); }
        }

        /// <summary>
        /// Quantidade total de registros da consulta
        /// </summary>
        public decimal QuantidadeTotal
        {
            get { return _quantidadeTotal; }
        }

        /// <summary>
        /// Tipo do relatório
        /// </summary>
        public EnumTipoRelatorioART TipoRelatorio
        {
            get { return _tipoRelatorio; }
        }

        /// <summary>
        /// Lista de Itens de ART
        /// </summary>
        public List<ItensART> ItensARTList
        {
            get { return _itensARTList; }
        }

        public string TipoEstado
        {
            get { return _tipoEstado; }
        }

        #endregion        
     
        #region Construtor

        /// <summary>
        /// Runs every query up front, so a built instance already holds its final totals and items.
        /// </summary>
        private ART(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioART tipoRelatorio, string tipoEstado, string tipoRelatorioEspecifico)
        {
            this._dataInicial = dataInicial;
            this._dataFinal = dataFinal;

            this._tipoRelatorio = tipoRelatorio;

            // The unit's id comes from the operational parameters singleton, not from the
            // arguments; the loaded unit also feeds ItensART in the general branch.
            var unidadeOrganizacional = PrincipalLibrary.
                UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            this._nomeItl = unidadeOrganizacional.NomeRazaoSocial;
            this._tipoEstado = tipoEstado;

            // The fragment is computed for every state but used only in the final else branch.
            var sqltipoServico = DefinirSqlTipoRelatorio(this._tipoRelatorio);

            // string.Equals is ordinal and case-sensitive, so the state must match exactly; a null
            // tipoEstado throws here.
            if (_tipoEstado.Equals("EspiritoSanto"))
            {
                // Any value outside the four listed skips the SivWin query entirely, and a null
                // tipoRelatorioEspecifico throws.
                if(tipoRelatorioEspecifico.Equals("TODOS") || tipoRelatorioEspecifico.Equals("SEGURANÇA VEICULAR") || tipoRelatorioEspecifico.Equals("DER") || tipoRelatorioEspecifico.Equals("SISCSV"))
                {
                    var sqlTipoEspecifico = ObterSqlTipoESSivWin(tipoRelatorioEspecifico);
                    // For a final date at midnight, AddDays(1).AddSeconds(-1) yields 23:59:59 of
                    // that same day, so the whole last day is included.
                    ART_ES_ViewListInfo artViewListInfo = ART_ES_ViewListInfo.GetPorPeriodoTipo(this._dataInicial, this._dataFinal.AddDays(1).AddSeconds(-1),sqlTipoEspecifico);

                    ObterItensART_ES_Sivwin(artViewListInfo);
                }


                // The SIVPP source is queried only when integration is enabled. Because it runs
                // after the SivWin block, its rows are checked against items already added.
                if (SIVRelatorios.Library.RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    if (tipoRelatorioEspecifico.Equals("TODOS") || tipoRelatorioEspecifico.Equals("CIV") || tipoRelatorioEspecifico.Equals("CIPP"))
                    {
                        var sqlTipoEspecifico = ObterSqlTipoEspecificoSivPP(tipoRelatorioEspecifico);
                        ART_ES_SIVPP_ViewListInfo artViewListInfo = ART_ES_SIVPP_ViewListInfo.GetPorPeriodoTipo(this._dataInicial, this._dataFinal.AddDays(1).AddSeconds(-1), sqlTipoEspecifico);

                        ObterItensART_ES_Sivpp(artViewListInfo);
                    }
                }
            }
            else if (_tipoEstado.Equals("Parana"))
            {
                if (tipoRelatorioEspecifico.Equals("TODOS") || tipoRelatorioEspecifico.Equals("DENATRAN") || tipoRelatorioEspecifico.Equals("SISCSV"))
                {
                    // Unlike the other sources, this view receives the raw type string instead of
                    // an SQL fragment.
                    var artPR_SivWinViewListInfo = ART_PR_ViewListInfo.GetPorPeriodo(this._dataInicial, this._dataFinal.AddDays(1).AddSeconds(-1), tipoRelatorioEspecifico);

                    ObterItensART_PR_SivWin(artPR_SivWinViewListInfo);
                }

                if (SIVRelatorios.Library.RelatorioSIVParametros.PossuiIntegracaoSIVPP )
                {
                    if (tipoRelatorioEspecifico.Equals("TODOS") || tipoRelatorioEspecifico.Equals("CIV") || tipoRelatorioEspecifico.Equals("CIPP"))
                    {
                        var sqlTipoEspecifico = ObterSqlTipoEspecificoSivPP(tipoRelatorioEspecifico);
                        // Uses the dataFinal parameter instead of the field, which holds the same
                        // value after assignment above.
                        var artPR_SivPP_ViewListInfo = ART_PR_SIVPP_ViewListInfo.GetPorPeriodoTipo(this._dataInicial, dataFinal.AddDays(1).AddSeconds(-1), sqlTipoEspecifico);

                        ObterItensART_PR_SivPP(artPR_SivPP_ViewListInfo);
                    }
                }
            }
            else
            {
                // For TipoRelatorio values without a case in DefinirSqlTipoRelatorio, the fragment
                // is empty and no type filter is applied.
                var artViewListInfo = ARTViewListInfo.GetPorPeriodoTipo(this._dataInicial, this._dataFinal.AddDays(1).AddSeconds(-1), sqltipoServico);

                ObterItensART(artViewListInfo, unidadeOrganizacional);

                // Counts rows from the view, not the deduplicated items, so duplicates still raise
                // this number.
                this._quantidadeTotal = artViewListInfo.Count;
            }
        }

        #endregion

        #region Métodos privados  

        /// <summary>
        /// Each call returns a new object, so the id never equals the id of another instance.
        /// </summary>
        protected override object GetIdValue()
        {
            return new Object();
        }

        public static bool CanGetObject()
        {
            // Checks the current CSLA user for the "ARTGet" role; GetART does not call this
            // itself.
            return Csla.ApplicationContext.User.IsInRole("ARTGet");
        }

        public static ART GetART(DateTime dataInicial,DateTime dataFinal,EnumTipoRelatorioART tipoRelatorio, string tipoEstado, string tipoRelatorioEspecifico)
        {
            return new ART(dataInicial, dataFinal, tipoRelatorio, tipoEstado, tipoRelatorioEspecifico);
        }

        /// <summary>
        /// Adds only the service value; the invoice total is not touched for this source.
        /// </summary>
        private void ObterItensART_PR_SivPP(ART_PR_SIVPP_ViewListInfo art_PR_SivPP_ViewListInfo)
        {
            foreach (ART_PR_SIVPP_ViewChildInfo item in art_PR_SivPP_ViewListInfo)
            {
                // Skips a row typed CIV with an empty NumeroCIV, or typed CIPP with an empty
                // NumeroCIPP. A CIPP row with no NumeroCIV passes the first test, because its type
                // is not CIV.
                if ((!string.IsNullOrEmpty(item.NumeroCIV) || !item.TipoServico.Equals("CIV")) && (!string.IsNullOrEmpty(item.NumeroCIPP) || !item.TipoServico.Equals("CIPP")))
                {
                    // Matches on order number and service type together, so one order can appear
                    // once per type. The Where/Count scan over the whole list makes the merge
                    // quadratic in row count.
                    if (this._itensARTList.Where(itemART => itemART.NumeroOrdemServico.Equals(item.NumeroOrdemServico) && itemART.TipoServico.Equals(item.TipoServico)).Count() == 0)
                    {
                        ItensART itensART = new ItensART(item);
                        this._itensARTList.Add(itensART);
                        this._valorTotalServico += itensART.ValorServico;
                    }
                }
            }
        }

        private void ObterItensART_PR_SivWin(ART_PR_ViewListInfo art_PR_SIVWIN_ViewListInfo)
        {
            foreach (ART_PR_ViewChildInfo item in art_PR_SIVWIN_ViewListInfo)
            {
                // Deduplicates by order number alone, comparing against the row's number converted
                // with ToString.
                if (this._itensARTList.Where(itemART => itemART.NumeroOrdemServico.Equals(item.NumeroOrdemServico.ToString())).Count() == 0)
                {
                    ItensART itensART = new ItensART(item);
                    this._itensARTList.Add(itensART);
                    this._valorTotalServico += itensART.ValorServico;
                    // Only this method and ObterItensART add to the invoice total.
                    this._valorTotalNotaFiscal += itensART.ValorNotaFiscal;
                }
            }
        }

        /// <summary>
        /// Has no empty-number filter, unlike the Parana SIVPP variant; it deduplicates by order
        /// and type.
        /// </summary>
        private void ObterItensART_ES_Sivpp(ART_ES_SIVPP_ViewListInfo art_ES_SIVPP_ViewListInfo)
        {
            foreach (ART_ES_SIVPP_ViewChildInfo item in art_ES_SIVPP_ViewListInfo)
            {
                if (this._itensARTList.Where(itemART => itemART.NumeroOrdemServico.Equals(item.NumeroOrdemServico) && itemART.TipoServico.Equals(item.TipoServico)).Count() == 0)
                {
                    ItensART itensART = new ItensART(item);
                    this._itensARTList.Add(itensART);
                    this._valorTotalServico += itensART.ValorServico;
                }
            }
        }

        private void ObterItensART_ES_Sivwin(ART_ES_ViewListInfo art_ES_ViewListInfo)
        {
            foreach (ART_ES_ViewChildInfo item in art_ES_ViewListInfo)
            {
                // Same order-plus-type rule as the SIVPP methods, so in the ES branch the SivWin
                // and SIVPP rows are checked against each other.
                if (this._itensARTList.Where(itemART => itemART.NumeroOrdemServico.Equals(item.NumeroOrdemServico) && itemART.TipoServico.Equals(item.TipoServico)).Count() == 0)
                {
                    ItensART itensART = new ItensART(item);
                    this._itensARTList.Add(itensART);
                    this._valorTotalServico += itensART.ValorServico;
                }
            }
        }   

        /// <summary>
        /// Deduplicates by order number only, and builds each item with the state and unit, which
        /// ItensART receives here alone.
        /// </summary>
        private void ObterItensART(ARTViewListInfo artViewListInfo, PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional unidadeOrganizacional)
        {
            foreach (ARTViewChildInfo item in artViewListInfo)
            {
                if (this._itensARTList.Where(itemART => itemART.NumeroOrdemServico.Equals(item.NumeroOrdemServico)).Count() == 0)
                {
                    ItensART itensART = new ItensART(item, _tipoEstado, unidadeOrganizacional);
                    this._itensARTList.Add(itensART);
                    this._valorTotalServico += itensART.ValorServico;
                    this._valorTotalNotaFiscal += itensART.ValorNotaFiscal;
                }
            }
        }

        #endregion      

        #region Métodos auxiliares

        /// <summary>
        /// Returns a fragment starting with " AND ", meant to be appended to an existing condition;
        /// enum values without a case return an empty string.
        /// </summary>
        private string DefinirSqlTipoRelatorio(EnumTipoRelatorioART tipoRelatorio)
        {
            string sqlTipoServico = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioART.LaudoGeral: 
                    sqlTipoServico += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioART.Denatran: 
                    sqlTipoServico += " AND TipoServico = 'LD'  ";
                    break;
                case EnumTipoRelatorioART.LaudoOnline: 
                    sqlTipoServico += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioART.SISCSV: 
                    sqlTipoServico += " AND TipoServico = 'SR'  ";
                    break;
            }

            return sqlTipoServico;
        }

        /// <summary>
        /// Fragments end with "AND", so they go in front of the view's own conditions; an unmatched
        /// type returns an empty string.
        /// </summary>
        private string ObterSqlTipoESSivWin(string tipo)
        {
            string sqlTipoEspecifico = string.Empty;
            
            switch (tipo)
            {
                case "TODOS":
                    // The LIKE '%DER%' pattern matches any subgroup description that contains DER
                    // anywhere.
                    sqlTipoEspecifico = "(TipoServico = 'LD' OR TipoServico = 'SR' OR (TipoServico = 'LG' AND LaudoSubGrupoDescricao like '%DER%')) AND";
                    break;

                case "SEGURANÇA VEICULAR":
                    sqlTipoEspecifico = "(TipoServico = 'LD') AND";
                    break;

                case "DER":
                    sqlTipoEspecifico = "(TipoServico = 'LG' AND LaudoSubGrupoDescricao like '%DER%') AND";
                    break;
                case "SISCSV":
                    sqlTipoEspecifico = "(TipoServico = 'SR') AND";
                    break;              
            }

            return sqlTipoEspecifico;
        }

        private string ObterSqlTipoEspecificoSivPP(string tipo)
        {
            string sqlTipoEspecifico = string.Empty;
            
            switch (tipo)
            {
                case "TODOS":
                    sqlTipoEspecifico = "(TipoServico = 'CIV' OR TipoServico = 'CIPP')  AND";
                    break;
                case "CIV":
                    sqlTipoEspecifico = "(TipoServico = 'CIV') AND";
                    break;
                case "CIPP":
                    sqlTipoEspecifico = "(TipoServico = 'CIPP') AND";
                    break;
            }

            return sqlTipoEspecifico;
        }
        #endregion
    }
}
