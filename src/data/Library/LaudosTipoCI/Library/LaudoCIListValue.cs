/*
 * Loads a read-only list of CI type ids and names from the GetTabelaTipoCIListValue stored
 * procedure. Get goes through the CSLA DataPortal to DataPortal_Fetch with a FilterCriteria. The
 * one-argument Get adds an entry with key "0" and the given text in front of the rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Laudos.LaudosCI
{
    [Serializable]
    public class LaudoCIListValue : Csla.NameValueListBase<string, string>
    {
        #region [ Construtores ]

        private LaudoCIListValue()
        { }

        #endregion

        #region [ Métodos/Funções ]

        public static LaudoCIListValue Get()
        {
            return DataPortal.Fetch<LaudoCIListValue>(new FilterCriteria());
        }

        public static LaudoCIListValue Get(string initialValue)
        {
            return DataPortal.Fetch<LaudoCIListValue>(new FilterCriteria(initialValue));
        }

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// True only through the constructor that takes a value, so the parameterless Get
            /// returns just the database rows.
            /// </summary>
            public bool InitialValueEnabled = false;
            public string InitialValue = String.Empty;

            public FilterCriteria(string initialValue)
            {
                this.InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            public FilterCriteria()
            { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events stay off and IsReadOnly is lifted only while rows are added; both are
            // set back after loading.
            RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaTipoCIListValue";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;

                        if (criteria.InitialValueEnabled)
                            Add(new NameValuePair("0", criteria.InitialValue));

                        // Keys are the integer TipoCSVId written as text, e.g. 7 becomes "7".
                        while (dr.Read())
                            Add(new NameValuePair(dr.GetInt32("TipoCSVId").ToString(), dr.GetString("Nome")));

                        IsReadOnly = true;
                    }
                }
            }

            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
