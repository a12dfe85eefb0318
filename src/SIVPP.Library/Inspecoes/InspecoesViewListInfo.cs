/*
 * Loads a read-only list of InspecoesViewChildInfo rows from dbo.SIVPP_Inspecoes_View through the
 * CSLA data portal. The public factories build a FilterCriteria, and DataPortal.Fetch hands it to
 * DataPortal_Fetch. That method assembles a SELECT from the criteria and adds one child per row
 * returned. The Try factories ask for the single row with the latest AberturaDataHora and report
 * failures through a Mensagem instead of throwing, while Get lets exceptions propagate.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.Inspecoes
{
    [Serializable()]
    public class InspecoesViewListInfo : ReadOnlyListBase<InspecoesViewListInfo, InspecoesViewChildInfo>
    {
        #region Factory Methods

        /// <summary>
        /// Obtém a última inspeção (a de abertura mais recente) do item da ordem de serviço.
        /// </summary>
        public static Mensagem TryObterUltimaInspecao(Guid ordemServicoItemId, out InspecoesViewListInfo lista)
        {
            return TryObterUltima(FilterParser.Format("SIVPP_OrdemServicoItemId = '{0}'", ordemServicoItemId), out lista);
        }

        /// <summary>
        /// Obtém a última inspeção (a de abertura mais recente) da ordem de serviço.
        /// </summary>
        public static Mensagem TryObterUltimaInspecaoByOsId(Guid ordemServicoId, out InspecoesViewListInfo lista)
        {
            return TryObterUltima(FilterParser.Format("SIVPP_OrdemServicoId = '{0}'", ordemServicoId), out lista);
        }

        private static Mensagem TryObterUltima(string filter, out InspecoesViewListInfo lista)
        {
            Mensagem msg = new Mensagem();
            lista = null;
            try
            {
                // Top 1 with AberturaDataHora DESC yields SQL such as SELECT TOP 1 * FROM
                // dbo.SIVPP_Inspecoes_View WITH (NOLOCK) WHERE filter ORDER BY AberturaDataHora
                // DESC. With no matching row the list is empty, not null; on an exception lista
                // stays null and the error is recorded in msg.
                lista = DataPortal.Fetch<InspecoesViewListInfo>(new FilterCriteria(filter, "AberturaDataHora DESC", 1));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Uses no sort order and no row limit, so rows come back in whatever order the database
        /// returns; an empty filter selects every row of the view.
        /// </summary>
        public static InspecoesViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static InspecoesViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<InspecoesViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        private InspecoesViewListInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            /// <summary>
            /// Zero, the value left by the two-argument constructor, means no TOP clause is
            /// emitted.
            /// </summary>
            public int Top = 0;

            public FilterCriteria(string filter, string sortOrder)
            {
                Filter = filter;
                SortOrder = sortOrder;
            }

            public FilterCriteria(string filter, string sortOrder, int top)
                : this(filter, sortOrder)
            {
                Top = top;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is read-only once built, so both switches are turned off here to allow Add
            // and to suppress a change event per row, then restored after the reader loop.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    // Filter and SortOrder are concatenated verbatim after WHERE and ORDER BY.
                    // NOLOCK reads without taking shared locks, so uncommitted rows can appear.
                    cm.CommandText = (criteria.Top > 0 ? "SELECT TOP " + criteria.Top + " *" : "SELECT *") + " FROM dbo.SIVPP_Inspecoes_View WITH (NOLOCK)";
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(InspecoesViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
