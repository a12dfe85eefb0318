/*
 * Loads the SIVPP report rows into a read-only CSLA list by running a SELECT over one of four
 * database views and creating a child object per row. The public helpers compose a WHERE fragment
 * and call the private factories. Those go through DataPortal.Fetch into DataPortal_Fetch, which
 * opens a connection and lets ExecuteFetch pick the view from the contact type and append the
 * filter. GetValorByParcelas reuses this same path to total the receipt amounts of one service
 * order.
 */
using System;
using System.Collections.Generic;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using SIVRelatorios.Library;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorContato
{
    [Serializable()]
    public class FechamentoCaixaPorContatoSIVPPViewList : ReadOnlyListBase<FechamentoCaixaPorContatoSIVPPViewList, FechamentoCaixaPorContatoSIVPPViewChild>
    {
        #region Factory Methods

        private FechamentoCaixaPorContatoSIVPPViewList()
        { /* require use of factory methods */ }

        private static FechamentoCaixaPorContatoSIVPPViewList GetFechamentoCaixaPorContatoSIVPPViewList(string filter)
        {
            // Without a contact type the criteria carry EnumTipoContato.NA, which ExecuteFetch
            // maps to the contratante view.
            return DataPortal.Fetch<FechamentoCaixaPorContatoSIVPPViewList>(new FilterCriteria(filter, EnumTipoContato.NA));
        }

        private static FechamentoCaixaPorContatoSIVPPViewList GetFechamentoCaixaPorContatoSIVPPViewList(string filter, EnumTipoContato tipoContato)
        {
            return DataPortal.Fetch<FechamentoCaixaPorContatoSIVPPViewList>(new FilterCriteria(filter, tipoContato));
        }

        #endregion
        
        #region Data Access

        /// <summary>
        /// Carries the raw WHERE text and the contact type through the data portal; it is
        /// serializable so it can travel with the fetch request.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public EnumTipoContato TipoContato = EnumTipoContato.NA;
            public FilterCriteria(string filter, EnumTipoContato tipoContato)
            {
                this.Filter = filter;
                this.TipoContato = tipoContato;
            }
        }
        
       
        /// <summary>
        /// Loads a FechamentoCaixaPorContatoSIVPPViewList collection.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // turn off list management
            RaiseListChangedEvents = false;
            // disable object authorization
            IsReadOnly = false;
            // fetch list
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                // IsReadOnly is lowered before this call because a CSLA read-only list refuses Add
                // while the flag is set. It is restored afterwards, together with change events.
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }

            // enable object authorization
            IsReadOnly = true;

            // turn on list management
            RaiseListChangedEvents = true;
        }
       
        /// <summary>
        /// Loads all FechamentoCaixaPorContatoSIVPPViewList collection items.
        /// </summary>
        /// <param name="cn">The SqlConnection.</param>
        /// <param name="criteria">The criterio do filter.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string commandText = string.Empty;
            // Condutor, Proprietario and Indicacao each select their own view, while NA and any
            // other value fall through to the contratante view. The trailing space in each text
            // keeps the appended WHERE apart from the view name.
            if (criteria.TipoContato.Equals(EnumTipoContato.Condutor))
            {
                commandText = "SELECT DISTINCT * FROM RelatoriosSiv_SIVPP_FechamentoCaixaPorCondutor_View ";
            }
            else if (criteria.TipoContato.Equals(EnumTipoContato.Proprietario))
            {
                commandText = "SELECT DISTINCT * FROM RelatoriosSiv_SIVPP_FechamentoCaixaPorProprietario_View ";
            }
            else if (criteria.TipoContato.Equals(EnumTipoContato.Indicacao))
            {
                commandText = "SELECT DISTINCT * FROM RelatoriosSiv_SIVPP_FechamentoCaixaPorIndicacao_View ";
            }
            else
            {
                commandText = "SELECT DISTINCT * FROM RelatoriosSiv_SIVPP_FechamentoCaixaPorContratante_View ";
            }

            // An empty filter selects the whole view. Otherwise the filter is appended verbatim,
            // so it must be a valid condition, optionally followed by ORDER BY.
            if (criteria.Filter != string.Empty)
            {
                commandText += "WHERE " + criteria.Filter;
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = commandText;
                // Rows are added in the order the query returns them, each built while the reader
                // sits on it.
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(FechamentoCaixaPorContatoSIVPPViewChild.GetFechamentoCaixaPorContatoSIVPPViewChild(dr));
                    }
                }
            }
        }
        #endregion

        #region Herança - Sobrescritos

        #endregion

        #region Métodos auxiliares

        /// <summary>
        /// Carrega os serviços.
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        /// <returns></returns>
        public static FechamentoCaixaPorContatoSIVPPViewList GetTodasPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal,
            string tipoRelatorio, EnumTipoContato tipoContato)
        {
            // The "s" format writes the dates as yyyy-MM-ddTHH:mm:ss for the SQL literals.
            // tipoRelatorio is placed between the date range and ORDER BY, so it must be empty or
            // begin with a connector such as AND. The whole string becomes the WHERE clause.
            return GetFechamentoCaixaPorContatoSIVPPViewList(
                string.Format(" AberturaDataHora between '{0}' and '{1}' {2} ORDER BY NumeroOrdemServico ASC, TipoServico, FormaPagamento", 
                    dataInicial.ToString("s"), dataFinal.ToString("s"), tipoRelatorio), tipoContato);
        }

        public static void GetValorByParcelas(
            string numeroOS, out decimal valorLiquido, out decimal valorBruto)
        {
            List<string> parcelas = new List<string>();
            // Both totals start at zero, so an order with no rows yields 0 for each.
            valorLiquido = valorBruto = decimal.Zero;
            // Single quotes in the number are doubled so it stays one SQL string literal, and null
            // becomes an empty string. NA sends the query to the contratante view.
            FechamentoCaixaPorContatoSIVPPViewList lista = 
                FechamentoCaixaPorContatoSIVPPViewList.GetFechamentoCaixaPorContatoSIVPPViewList(
                string.Format("NumeroOrdemServico = '{0}'", (numeroOS ?? string.Empty).Replace("'", "''")), EnumTipoContato.NA);

            // Each distinct Referencia is counted once, using the first row seen. Rows "Parcela
            // 1/2" 50, "Parcela 1/2" 50 and "Parcela 2/2" 50 give a gross total of 100, not 150.
            foreach (FechamentoCaixaPorContatoSIVPPViewChild item in lista)
            {
                if (!parcelas.Contains(item.Referencia))
                {
                    valorBruto += item.ValorBrutoRecebimento;
                    valorLiquido += item.ValorLiquidoRecebimento;
                    parcelas.Add(item.Referencia);
                }
            }
        }
        #endregion
    }
}
