/*
 * Loads a read-only CSLA list of TeleMarketingMalaDiretaSIVPPViewChild rows from the
 * RelatoriosSiv_SIVPP_TelemarketingMalaDireta_View view. Get wraps a caller-supplied SQL fragment
 * in FilterCriteria and sends it through DataPortal.Fetch, which invokes DataPortal_Fetch.
 * DataPortal_Fetch opens a connection, unlocks the list, and lets ExecuteFetch append the fragment
 * to the SELECT and add one child per row before the list is locked again.
 * GetPorPeriodoTipoServico builds such a fragment for a due-date range and keeps only the latest
 * completed row per chassis.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using LaudoCIVCIPP = SIVRelatorios.Library.Laudos.LaudoCIVCIPP;

namespace SIVRelatorios.Library.Views.TeleMarketingMalaDireta
{
	/// <summary>
	/// TeleMarketingMalaDiretaSIVPPViewList (read only list).<br/>
	/// This is a generated <see cref="TeleMarketingMalaDiretaSIVPPViewList"/> business object.
	/// </summary>
	public class TeleMarketingMalaDiretaSIVPPViewList : ReadOnlyListBase<TeleMarketingMalaDiretaSIVPPViewList, TeleMarketingMalaDiretaSIVPPViewChild>
	{
		#region Constructor

        private TeleMarketingMalaDiretaSIVPPViewList() { /* require use of factory method */ }

		#endregion

        #region FilterCriteria

        /// <summary>
        /// Carries the SQL text that ExecuteFetch appends verbatim after the view name.
        /// </summary>
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The fragment follows the FROM clause, so it may add an alias, a WHERE clause and an
        /// ORDER BY clause.
        /// </summary>
        public static TeleMarketingMalaDiretaSIVPPViewList Get(string filter)
		{
            return DataPortal.Fetch<TeleMarketingMalaDiretaSIVPPViewList>(new FilterCriteria(filter));
		}

		#endregion

		#region Data Access

		// called by server-side DataPortal
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
            // Change events and the read-only flag are switched off because ReadOnlyListBase
            // refuses Add while IsReadOnly is true. Both are restored after the connection is
            // disposed.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.Connection))
			{
				cn.Open();
                ExecuteFetch(cn, criteria);
			}
			IsReadOnly = true;
            this.RaiseListChangedEvents = true;
		}

        private void ExecuteFetch(SqlConnection cn, TeleMarketingMalaDiretaSIVPPViewList.FilterCriteria criteria)
		{
            
            // A null filter passes the conditional as null, which string.Format renders as empty
            // text, so both null and empty load the whole view. DISTINCT drops rows that are
            // identical in every column.
            var query = 
                  string.Format("SELECT DISTINCT * FROM RelatoriosSiv_SIVPP_TelemarketingMalaDireta_View {0}",
                              (criteria.Filter != string.Empty ? criteria.Filter : string.Empty));


			using (var cmd = cn.CreateCommand())
			{
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = query;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
					{
                        this.Add(TeleMarketingMalaDiretaSIVPPViewChild.Get(dr));
					}
				}
			}
		}
        public static TeleMarketingMalaDiretaSIVPPViewList GetPorPeriodoTipoServico(DateTime dataInicial, DateTime dataFinal, LaudoCIVCIPP.LaudoTipoEnum tipoServico, string servico, string contatoId)
		{
            var campoData = string.Empty;
            // Chooses the due-date column that matches the laudo type; any other enum value leaves
            // campoData empty.
            if (tipoServico == LaudoCIVCIPP.LaudoTipoEnum.CIV)
                campoData = "DataVencimentoCIV";
            else if (tipoServico == LaudoCIVCIPP.LaudoTipoEnum.CIPP)
                campoData = "DataVencimentoCIPP";
            else if (tipoServico == LaudoCIVCIPP.LaudoTipoEnum.OUTROS)
                campoData = "DataVencimentoOUTROS";

            // The range runs from dataInicial to dataFinal plus one day in sortable ISO form, and
            // BETWEEN is inclusive, so the whole end day counts. For example, a dataFinal at
            // midnight of the 31st becomes midnight of the 1st. The enum name fills TipoServico
            // and servico has its quotes doubled. In {5}Id, contatoId is joined to the suffix Id
            // to form the name of the compared column. NOT EXISTS drops a row when another
            // qualifying row with the same chassis has a later ConclusaoDataHora.
            return Get(
                                string.Format(" AS vTMMD " + 
                                    "WHERE vTMMD.{0} BETWEEN '{1}' AND '{2}' " +
                                    "AND vTMMD.TipoServico = '{3}' " +
                                    "AND vTMMD.ServicoId = '{4}' " +
                                    "AND vTMMD.Aprovado = 'True' " +
                                    "AND vTMMD.SituacaoOrdemServico = 'C' " +
                                    "AND vTMMD.ContatoId = {5}Id " +
                                    "AND NOT EXISTS " +
                                    "( " +
                                        "SELECT * " +
                                        "FROM RelatoriosSiv_SIVPP_TelemarketingMalaDireta_View AS subTMMD " +
                                        "WHERE subTMMD.{0} BETWEEN '{1}' AND '{2}' " +
                                        "AND subTMMD.ConclusaoDataHora > vTMMD.ConclusaoDataHora " +
                                        "AND subTMMD.Aprovado = 'True' " +
                                        "AND subTMMD.SituacaoOrdemServico = 'C' " +
                                        "AND subTMMD.TipoServico = '{3}'  " +
                                        "AND subTMMD.ServicoId = '{4}' " +
                                        "AND subTMMD.ContatoId = {5}Id " +
                                        " AND vTMMD.Chassi = subTMMD.Chassi" +
                                    ") ORDER BY vTMMD.{0}, NomeRazaoSocial",
                                    campoData,
                                    dataInicial.ToString("s"),
                                    dataFinal.AddDays(1).ToString("s"),
                                    tipoServico,
                                    (servico == null ? null : servico.Replace("'", "''")),
                                    contatoId));

        }

		#endregion
	}
}
