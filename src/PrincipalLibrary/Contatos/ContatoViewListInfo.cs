/*
 * Read-only list of Contato objects for one Id. GetById sends the Guid through the CSLA data
 * portal to DataPortal_Fetch, which queries Principal_Contatos with the Id as a SQL parameter and
 * adds a Contato for every returned row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVRelatorios.Library;

namespace PrincipalLibrary.Contatos
{
    /// <summary>
    /// Lista somente leitura de <see cref="Contato"/>.
    /// </summary>
    [Serializable()]
    public class ContatoViewListInfo : ReadOnlyListBase<ContatoViewListInfo, Contato>
    {
        #region Factory Methods

        private ContatoViewListInfo()
        { /* require use of factory methods */ }

        public static ContatoViewListInfo GetById(Guid id)
        {
            return DataPortal.Fetch<ContatoViewListInfo>(new Criteria(id));
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The list is unlocked with notifications off so Add works during the load, then
            // locked again after the connection closes.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown as DatabaseConnectionException built from the
                    // connection and the original error.
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    // No match leaves the list empty rather than throwing; callers must check
                    // Count before reading the first item.
                    cm.CommandText = "SELECT * FROM Principal_Contatos WHERE Id = @Id";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(Contato.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
