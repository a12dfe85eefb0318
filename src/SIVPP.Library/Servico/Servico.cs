/*
 * Loads one read-only service by its id through the CSLA data portal. Get wraps the id in a
 * Criteria, and the portal calls DataPortal_Fetch, which runs the stored procedure
 * SIVPP_Servicos_Get. The first result set gives the service row, and the second gives the
 * inspection documents, which ServicoDocumentoInspecaoList reads into Normas. Nothing changes the
 * fields after the fetch.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class Servico : ReadOnlyBase<Servico>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get { return _descricao; }
        }

        private string _procedimentos = string.Empty;
        public string Procedimentos
        {
            get { return _procedimentos; }
        }

        private string _instrucoesTrabalho = string.Empty;
        public string InstrucoesTrabalho
        {
            get { return _instrucoesTrabalho; }
        }

        /// <summary>
        /// Stays null until DataPortal_Fetch has read the second result set.
        /// </summary>
        private ServicoDocumentoInspecaoList _normas;
        public ServicoDocumentoInspecaoList Normas
        {
            get { return _normas; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from Get; the data portal creates the object and then
        /// fills it in DataPortal_Fetch.
        /// </summary>
        private Servico()
        { /* require use of factory methods */ }

        public static Servico Get(Guid id)
        {
            return DataPortal.Fetch<Servico>(new Criteria(id));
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

        /// <summary>
        /// The data portal picks this method because its parameter has the Criteria type that Get
        /// passes. The connection is its own and closes when the using block ends, also when an
        /// exception is thrown.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                // A failed Open is rethrown as DatabaseConnectionException, which gets the
                // connection as well as the cause.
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
                    cm.CommandText = "SIVPP_Servicos_Get";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // An unknown id gives RowNotFoundException before any field or Normas is
                        // set.
                        if (!dr.Read())
                            throw new RowNotFoundException();
                        // SafeDataReader gives an empty string or Guid.Empty for null columns; any
                        // other read error, such as an absent column, is wrapped in
                        // DataReaderException.
                        try
                        {
                            _id = dr.GetGuid("Id");
                            _descricao = dr.GetString("Descricao");
                            _procedimentos = dr.GetString("Procedimentos");
                            _instrucoesTrabalho = dr.GetString("InstrucoesTrabalho");
                        }
                        catch (Exception ex)
                        {
                            throw new DataReaderException(ex);
                        }

                        // Moves to the second result set; the list then reads every row of it, so
                        // the procedure must return the documents after the service row.
                        dr.NextResult();
                        _normas = ServicoDocumentoInspecaoList.Get(dr);
                    }
                }
            }
        }

        #endregion
    }
}
