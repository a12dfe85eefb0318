/*
 * Shared base for the numbering-control records. A subclass names its stored-procedure prefix
 * through Procedimento, and this class fetches and updates one record by Id using that prefix plus
 * _Get or _Update. Fetch passes a Criteria to the data portal, which runs DataPortal_Fetch on a
 * new T. Saving a changed, fetched object later reaches DataPortal_Update. Estado is turned into a
 * database code and back through StatusControleListValue, so both directions depend on that list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Controle
{
    /// <summary>
    /// Controle de numeração (CIPP, filme, lacre): o estado de um número e quem o usou, lidos e gravados
    /// pelos procedimentos &lt;Procedimento&gt;_Get e &lt;Procedimento&gt;_Update.
    /// </summary>
    [Serializable()]
    public abstract class ControleBase<T> : BusinessBase<T> where T : ControleBase<T>
    {
        #region Business Methods

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private StatusControleEnum _estado = StatusControleEnum.Aberto;
        public StatusControleEnum Estado
        {
            get { return _estado; }
            set
            {
                // Only a real change marks the object dirty and raises PropertyChanged; setting
                // the same state again leaves IsDirty as it was.
                if (!_estado.Equals(value))
                {
                    _estado = value;
                    PropertyHasChanged("Estado");
                }
            }
        }

        private string _motivo = string.Empty;
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                // Null becomes an empty string, so the Equals call below cannot fail on null and
                // Motivo is never held as null.
                if (value == null) value = string.Empty;
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }

        private Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
        public Guid SIVPP_ResponsaveisInspecaoId
        {
            get { return _sIVPP_ResponsaveisInspecaoId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoId");
                }
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Prefix of the stored procedures. For example, "SIVPP_ControleCIPP" in ControleCIPP gives
        /// SIVPP_ControleCIPP_Get and SIVPP_ControleCIPP_Update.
        /// </summary>
        protected abstract string Procedimento { get; }

        /// <summary>
        /// Protected so each subclass exposes its own typed Get. The data portal creates the T
        /// instance and calls DataPortal_Fetch on it.
        /// </summary>
        protected static T Fetch(Guid id)
        {
            return DataPortal.Fetch<T>(new Criteria(id));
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
                    cm.CommandText = Procedimento + "_Get";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // An Id with no row raises RowNotFoundException instead of returning an
                        // object with empty fields.
                        if (!dr.Read())
                            throw new RowNotFoundException();
                        _id = dr.GetGuid("Id");
                        // Estado arrives as a string and is converted by
                        // StatusControleListValue.GetEnum. DataPortal_Update sends it back through
                        // GetCodigo, so the two must stay inverse to each other.
                        _estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
                        _motivo = dr.GetString("Motivo");
                        _sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
                    }
                }
            }
        }

        protected override void DataPortal_Update()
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
                    cm.CommandText = Procedimento + "_Update";
                    // All four fields are sent on each update, changed or not.
                    cm.Parameters.AddWithValue("@Id", _id);
                    cm.Parameters.AddWithValue("@Estado", StatusControleListValue.GetCodigo(_estado));
                    cm.Parameters.AddWithValue("@Motivo", _motivo);
                    cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
                    cm.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
