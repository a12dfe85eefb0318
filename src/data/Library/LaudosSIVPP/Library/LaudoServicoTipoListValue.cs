/*
 * Loads a read-only list of service ids and descriptions from the
 * RelatoriosSiv_SIVPP_Servicos_GetListValue stored procedure, narrowed by a service type. Each Get
 * goes through the CSLA DataPortal to DataPortal_Fetch with a FilterCriteria. Both Gets put an
 * entry with key "0" and the given text before the rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Laudos.LaudosSIVPP
{
    [Serializable]
    public class LaudoServicoTipoListValue : Csla.NameValueListBase<string, string>
    {
        #region [ Construtores ]

        private LaudoServicoTipoListValue()
        { }

        #endregion

        #region [ Métodos/Funções ]

        public static LaudoServicoTipoListValue Get(string initialValue, string tipoServico)
        {
            return DataPortal.Fetch<LaudoServicoTipoListValue>(new FilterCriteria(initialValue, tipoServico));
        }

        public static LaudoServicoTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<LaudoServicoTipoListValue>(new FilterCriteria(initialValue));
        }

        [Serializable()]
        private class FilterCriteria
        {
            public bool InitialValueEnabled = false;
            public string TipoServico;
            public string InitialValue = String.Empty;

            public FilterCriteria(string initialValue)
            {
                this.InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            /// <summary>
            /// Both constructors set InitialValueEnabled, so this list always starts with the "0"
            /// entry; only this one sets TipoServico.
            /// </summary>
            public FilterCriteria(string initialValue, string tipoServico)
            {
                this.InitialValueEnabled = true;
                this.InitialValue = initialValue;
                this.TipoServico = tipoServico;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events stay off and IsReadOnly is lifted only while entries are added; both
            // are set back once the reader is done.
            RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "RelatoriosSiv_SIVPP_Servicos_GetListValue";

                    // Sent as given; through the one-argument Get, TipoServico is still null here.
                    cm.Parameters.AddWithValue("@TipoServico", criteria.TipoServico);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;

                        if (criteria.InitialValueEnabled)
                            Add(new NameValuePair("0", criteria.InitialValue));

                        // Keys are Guid ids written as strings, so they never equal the "0" key of
                        // the leading entry.
                        while (dr.Read())
                            Add(new NameValuePair(dr.GetGuid("Id").ToString(), dr.GetString("Descricao")));

                        IsReadOnly = true;
                    }
                }
            }

            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
