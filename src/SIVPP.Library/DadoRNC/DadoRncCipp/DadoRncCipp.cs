/*
 * Fetches one read-only record by Id through the SIVPP_DadosRncCipp_Get stored procedure, together
 * with its list of nonconformity rows. Get passes a Criteria to DataPortal.Fetch, which calls
 * DataPortal_Fetch. The procedure's output is read as two result sets on one reader. The first set
 * must hold the record row, and the second holds the rows consumed by
 * DadoRncCippNaoConformidadeList.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    [Serializable()]
    public class DadoRncCipp : ReadOnlyBase<DadoRncCipp>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private DadoRncCippNaoConformidadeList _dadosNaoConforme;
        public DadoRncCippNaoConformidadeList DadosNaoConforme
        {
            get { return _dadosNaoConforme; }
        }

        /// <summary>
        /// CSLA uses this value as the object's identity for equality.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        private DadoRncCipp()
        { /* require use of factory methods */ }

        public static DadoRncCipp Get(Guid id)
        {
            return DataPortal.Fetch<DadoRncCipp>(new Criteria(id));
        }

        [Serializable()]
        private class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(Criteria criteria)
        {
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
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_DadosRncCipp_Get";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // An empty first result set means no record exists for that Id.
                        // RowNotFoundException is thrown and no object is returned.
                        if (!dr.Read())
                            throw new RowNotFoundException();
                        try
                        {
                            // Id is taken from the row, not from the criteria. It is the only
                            // column read from the first result set.
                            _id = dr.GetGuid("Id");
                        }
                        catch (Exception ex)
                        {
                            throw new DataReaderException(ex);
                        }

                        // NextResult must run before the list is built, because the list reads
                        // rows from the reader's current result set until Read returns false. An
                        // empty second set yields an empty list.
                        dr.NextResult();
                        _dadosNaoConforme = DadoRncCippNaoConformidadeList.Get(dr);
                    }
                }
            }
        }

        #endregion
    }
}
