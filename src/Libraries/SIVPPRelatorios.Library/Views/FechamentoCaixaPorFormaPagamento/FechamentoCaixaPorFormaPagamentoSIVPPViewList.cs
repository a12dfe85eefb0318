/*
 * Loads the cash-closing rows from RelatoriosSiv_SIVPP_FechamentoCaixaPorFormaPagamento_View for
 * an opening-date range. GetSomenteComRecebimentoPorPeriodoTipo and GetTodasPorPeriodoTipo build
 * the condition text with ORDER BY. The private factory passes that text to DataPortal.Fetch in
 * FilterCriteria. DataPortal_Fetch opens the connection, and ExecuteFetch adds one child per
 * distinct row. The list itself is read-only once loaded, but its children are BusinessBase
 * objects whose setters can still be called.
 */
using System;
using System.Data.SqlClient;
using Csla;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento
{
    [Serializable()]
    public class FechamentoCaixaPorFormaPagamentoSIVPPViewList :
        ReadOnlyListBase<FechamentoCaixaPorFormaPagamentoSIVPPViewList, FechamentoCaixaPorFormaPagamentoSIVPPViewChild>
    {
        #region Construtor

        private FechamentoCaixaPorFormaPagamentoSIVPPViewList()
        { }

        #endregion

        #region Métodos Factory

        private static FechamentoCaixaPorFormaPagamentoSIVPPViewList GetFechamentoCaixaPorFormaPagamentoSIVPPViewList(string filter)
        {
            return DataPortal.Fetch<FechamentoCaixaPorFormaPagamentoSIVPPViewList>(new FilterCriteria(filter));
        }
        #endregion


        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Allows Add and suppresses change notifications during loading; read-only mode and
            // notifications are switched back on after the connection is disposed.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // DISTINCT drops rows identical in every column. The base text ends with a space, so
            // "WHERE " can be joined directly.
            var sql = "SELECT DISTINCT * FROM RelatoriosSiv_SIVPP_FechamentoCaixaPorFormaPagamento_View ";
            if (criteria.Filter != string.Empty)
            {
                sql += "WHERE " + criteria.Filter;
            }


            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;
                using (var dr = new Csla.Data.SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(FechamentoCaixaPorFormaPagamentoSIVPPViewChild.GetFechamentoCaixaPorFormaPagamentoSIVPPViewChild(dr));
                    }
                }
            }
        }
        #endregion

        #region Relatório por período e tipo

        /// <summary>
        /// Método para obter a lista de Itens
        /// SELECT * FROM RelatoriosSiv_SIVPP_FechamentoCaixaPorFormaPagamento_View
        /// </summary>
        /// <returns></returns>
        public static FechamentoCaixaPorFormaPagamentoSIVPPViewList GetSomenteComRecebimentoPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string tipoRelatorio )
        {
            // Keeps only rows with a positive net received amount inside the opening-date range.
            // tipoRelatorio is pasted as-is between the range and ORDER BY, so it must be empty or
            // a complete condition that starts with a connector such as AND.
            return GetFechamentoCaixaPorFormaPagamentoSIVPPViewList(string.Format(
                " (ValorLiquidoRecebimento IS NOT NULL AND ValorLiquidoRecebimento > 0) AND AberturaDataHora between '{0}' and '{1}' {2} ORDER BY NumeroOrdemServico ASC, TipoServico, FormaPagamento",
                dataInicial.ToString("s"), dataFinal.ToString("s"), tipoRelatorio));
        }

        public static FechamentoCaixaPorFormaPagamentoSIVPPViewList GetTodasPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string tipoRelatorio)
        {
            // Uses the same range, extra fragment and sort as the method above, without the
            // received-amount condition, so orders with nothing received are included.
            return GetFechamentoCaixaPorFormaPagamentoSIVPPViewList(string.Format(
                " AberturaDataHora between '{0}' and '{1}' {2} ORDER BY NumeroOrdemServico ASC, TipoServico, FormaPagamento",
                dataInicial.ToString("s"), dataFinal.ToString("s"), tipoRelatorio));
        }
        #endregion # Relatório por período e tipo
    }
}
