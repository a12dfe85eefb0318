/*
 * Reads cancelled CI certificates from the RelatoriosSiv_SivWin_CiCancelados_View view.
 * CICanceladoViewList.GetPorPeriodo builds WHERE text for a date range and sends it in a
 * FilterCriteria through DataPortal.Fetch to DataPortal_Fetch, which opens a connection.
 * ExecuteFetch then appends the text to the SELECT and adds one CICanceladoViewChild per row. Each
 * child copies the certificate number, emission time, cancelled flag and reason from its row and
 * exposes them read-only, with the number as its identity.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoCancelado.CI
{
    public class CICanceladoViewChild : ReadOnlyBase<CICanceladoViewChild>
    {
        #region Variaveis
        private String _numeroCI = string.Empty;
        /// <summary>
        /// DateTime.MinValue is overwritten on fetch, and SafeDataReader also returns it when the
        /// column is null.
        /// </summary>
        private DateTime _dataEmissão = DateTime.MinValue;
        private Boolean _cancelado = false;
        private String _canceladoMotivo = string.Empty;
        #endregion

        #region Propriedades
        public String NumeroCI
        {
            get { return _numeroCI; }
        }

        public DateTime DataEmissão
        {
            get { return _dataEmissão; }
        }

        public Boolean Cancelado
        {
            get { return _cancelado; }
        }

        /// <summary>
        /// Turns the flag into the Portuguese "Sim" or "Não" for display.
        /// </summary>
        public String CanceladoString
        {
            get 
            {
                if (this._cancelado)
                {
                    return "Sim";
                }
                else
                {
                    return "Não";
                }
            }
        }

        public String CanceladoMotivo
        {
            get { return _canceladoMotivo; }
        }
        #endregion

        #region ValoresPadrao
        /// <summary>
        /// The certificate number is the identity value the base class uses for equality.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroCI;
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// The list calls this once per row, while the reader is positioned on that row.
        /// </summary>
        internal static CICanceladoViewChild GetCIViewChild(SafeDataReader dr)
        {
            return new CICanceladoViewChild(dr);
        }

        private CICanceladoViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // The number is read as an integer and stored as text, so 1050 becomes "1050".
            _numeroCI = dr.GetInt32("CINumero").ToString();
            _dataEmissão = dr.GetDateTime("EmitidoDataHora");
            // SafeDataReader yields false for a null flag and an empty string for a null reason.
            _cancelado = dr.GetBoolean("Cancelado");
            _canceladoMotivo = dr.GetString("CanceladoMotivo");
        } 
        #endregion
    }

    /// <summary>
    /// List of NumeroCI objects.
    /// </summary>
    [Serializable()]
    public class CICanceladoViewList : ReadOnlyListBase<CICanceladoViewList, CICanceladoViewChild>
    {
        #region Factory Methods

        private CICanceladoViewList() { }

        private static CICanceladoViewList GetCICanceladoViewList(String filter)
        {
            return Csla.DataPortal.Fetch<CICanceladoViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Método de seleção
        /// </summary> 
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Rows can only be added while the list is unlocked. Notifications stay off until
            // loading ends, and then the list is locked again.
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

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String sql = "SELECT * FROM RelatoriosSiv_SivWin_CiCancelados_View";

            // Only an exact empty string leaves out WHERE. Otherwise the whole filter, including
            // its ORDER BY, follows it.
            if (criteria.Filter != string.Empty)
            {
                sql += " WHERE " + criteria.Filter;
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;

                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(CICanceladoViewChild.GetCIViewChild(dr));
                    }
                }
            }
        }

        /// <summary>
        /// Seleciona todos os Relatorios do Fiscal.
        /// </summary>
        /// <param name="dataInicial">Data inicial.</param>
        /// <param name="dataFinal">Data atual.</param>
        /// <returns>Retorna lista de certificados emitidos.</returns>
        public static CICanceladoViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // The "s" format gives yyyy-MM-ddTHH:mm:ss, which SQL Server reads the same under any
            // language setting.
            String dataInicialString = dataInicial.ToString("s");
            String dataFinalString = dataFinal.ToString("s");

            // Keeps services other than LA and SA that were emitted within the range, ends
            // included, and whose Cancelado bit matches 'true', which SQL Server converts to 1.
            // Results are ordered by certificate number.
            return GetCICanceladoViewList(String.Format("(TipoServico <> 'LA' AND TipoServico <> 'SA') AND EmitidoDataHora Between '{0}' and '{1}' and Cancelado = 'true' ORDER BY {2}", dataInicialString, dataFinalString, "CINumero"));
        }

        #endregion

        #region Nested Classes

        [Serializable()]
        private class FilterCriteria
        {
            public String Filter = string.Empty;
            public FilterCriteria(String filter)
            {
                Filter = filter;
            }
        }

        #endregion

    }
}
