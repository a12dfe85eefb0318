/*
 * Loads rows of dbo.SIVPP_OrdensServicoItens_View as a read-only list of
 * OrdemServicoItemViewChildInfo and sums their values. Each public factory builds a WHERE fragment
 * and an optional sort column. It packs them in FilterCriteria and calls DataPortal.Fetch, which
 * runs DataPortal_Fetch. That method appends the fragments to a fixed SELECT, adds one child per
 * row and then locks the list. Totalizador works only on items already loaded.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using SIVPP.Library.Listas;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
    [Serializable()]
    public class OrdemServicoItemViewListInfo : ReadOnlyListBase<OrdemServicoItemViewListInfo, OrdemServicoItemViewChildInfo>
    {
        #region Factory Methods

        public static OrdemServicoItemViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id));
        }

        public static OrdemServicoItemViewListInfo GetByOrdemServicoId(Guid ordemServicoId)
        {
            // The items of one order come back sorted by the view's Ordem column.
            return Get(FilterParser.Format("SIVPP_OrdensServicoId = '{0}'", ordemServicoId), "Ordem");
        }

        public static OrdemServicoItemViewListInfo GetByOrdemServicoId(Guid ordemServicoId, TipoServicoInmetroEnum tipoServico)
        {
            // The enum is matched by its member name, because ToString yields the name, so the
            // view's TipoServico column must hold that same text.
            return Get(FilterParser.Format("SIVPP_OrdensServicoId = '{0}' AND TipoServico = '{1}'", ordemServicoId, tipoServico.ToString()), "Ordem");
        }

        private static OrdemServicoItemViewListInfo Get(string filter)
        {
            // An empty sort order adds no ORDER BY clause, so GetById returns rows in whatever
            // order the server produces.
            return Get(filter, string.Empty);
        }

        private static OrdemServicoItemViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<OrdemServicoItemViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        private OrdemServicoItemViewListInfo()
        { /* require use of factory methods */ }

        /// <summary>
        /// Soma dos valores dos itens que não foram cancelados.
        /// </summary>
        public OrdemServicoItemTotalizador Totalizador
        {
            // A new totalizer is built on every read, so the result is not cached. Cancelled items
            // are skipped. Example: two items with Valor/Desconto/Liquido of 100/10/90 and
            // 50/0/50, the second cancelled, give 100, 10 and 90. ValorLiquido sums the items' own
            // net values; it is not computed as total minus discount.
            get
            {
                OrdemServicoItemTotalizador totalizador = new OrdemServicoItemTotalizador();
                foreach (OrdemServicoItemViewChildInfo item in this)
                {
                    if (item.Situacao == StatusOrdemServicoItemEnum.Cancelado)
                        continue;
                    totalizador.ValorTotal += item.Valor;
                    totalizador.ValorDesconto += item.ValorDesconto;
                    totalizador.ValorLiquido += item.ValorLiquido;
                }
                return totalizador;
            }
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder)
            {
                Filter = filter;
                SortOrder = sortOrder;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are switched off so that adding rows raises no notification per row.
            // IsReadOnly must be false because a read-only list refuses Add. Both settings are
            // restored after loading.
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
                    // A failure to open is reported as a DatabaseConnectionException built from
                    // the connection and the cause.
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    // The NOLOCK hint makes SQL Server read without shared locks, so the query
                    // does not wait on writers and can see uncommitted rows.
                    cm.CommandText = "SELECT * FROM dbo.SIVPP_OrdensServicoItens_View WITH (NOLOCK)";
                    // Filter and sort text are appended as given. An empty string leaves that
                    // clause out entirely.
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(OrdemServicoItemViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
