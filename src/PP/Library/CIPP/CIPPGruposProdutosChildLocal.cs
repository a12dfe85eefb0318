/*
 * Represents one group entry of a CIPP record: a group name and its order, keyed by a Guid. An
 * instance is built either through New, as an unsaved item whose rules are checked at once, or
 * through Get from one SafeDataReader row, where it is marked as existing, validated and has
 * StoreFields called last. The owning list saves it by calling Insert, Update or DeleteSelf with
 * an open SqlConnection. Each of these runs one stored procedure whose parameters come from the
 * fields, with the parent's Id as the owner key.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.CIPP
{
    [Serializable]
    public class CIPPGruposProdutosChildLocal : HistoricoBusinessBase<CIPPGruposProdutosChildLocal>
    {
        #region Atributos de Negócio

        /// <summary>
        /// A new Guid is generated at construction so an unsaved item already has the key that
        /// Insert sends; FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = System.Guid.NewGuid();
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Read-only, and only FetchObject assigns it; inserts and updates send parent.Id instead,
        /// so for a new item this stays Guid.Empty.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_CIPPId
        {
            get { return _sIVPP_CIPPId; }
        }
        private Guid _sIVPP_CIPPId = System.Guid.Empty;

        private string _grupo = string.Empty;
        public string Grupo
        {
            get
            {
                return _grupo;
            }
            // Null becomes empty and spaces are trimmed, so " A " is stored as "A". Notification
            // runs only when the trimmed text differs, so assigning the same value does not mark
            // the object dirty.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_grupo.Equals(value))
                {
                    _grupo = value;
                    PropertyHasChanged("Grupo");
                }
            }
        }

        private int _ordem;
        public int Ordem
        {
            get
            {
                return _ordem;
            }
            // As with Grupo, PropertyHasChanged runs only on a real change.
            set
            {
                if (!_ordem.Equals(value))
                {
                    _ordem = value;
                    PropertyHasChanged("Ordem");
                }
            }
        }

        #endregion

        #region Métodos de Estado

        /// <summary>
        /// Supplies the Guid that CSLA uses as this object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validação

        private void AddCustomRules()
        {
            // Regras de validação customizadas.
        }

        private void AddCommonRules()
        {
            
            // An empty Grupo breaks the required rule, and 51 or more characters break the
            // 50-character limit.
            ValidationRules.AddRule(CommonRules.StringRequired, "Grupo", "O campo 'Grupo' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Grupo", 50));
        
        }

        /// <summary>
        /// Common rules are registered before any custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so items are created only by code in this assembly, such as the list's Assign.
        /// </summary>
        internal static CIPPGruposProdutosChildLocal New(string grupo, int ordem)
        {
            return new CIPPGruposProdutosChildLocal(grupo, ordem);
        }

        internal static CIPPGruposProdutosChildLocal Get(SafeDataReader dr)
        {
            return new CIPPGruposProdutosChildLocal(dr);
        }

        /// <summary>
        /// Fields are assigned directly, without going through the Grupo setter, so no trimming or
        /// null replacement happens here. CheckRules runs so broken rules are known before the item
        /// is saved.
        /// </summary>
        private CIPPGruposProdutosChildLocal(string grupo, int ordem)
        {
            _grupo = grupo;
            _ordem = ordem;
            /* Force Validation Rules */
            ValidationRules.CheckRules();
        }

        private CIPPGruposProdutosChildLocal(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Order matters: MarkOld makes later saves go through Update rather than Insert, and
        /// StoreFields runs after every value is loaded.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);  
            MarkOld();
            ValidationRules.CheckRules();
            FetchChildren(dr);
            StoreFields();
        
        }

        /// <summary>
        /// Any read failure, for example a missing column, is wrapped in a DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_CIPPId = dr.GetGuid("SIVPP_CIPPId");
                _grupo = dr.GetString("Grupo");
                _ordem = dr.GetInt32("Ordem");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
        
        #region FetchChildren

        private void FetchChildren(SafeDataReader dr)
        {
            
        }

        #endregion FetchChildren
        #region Insert

        /// <summary>
        /// Clean items are skipped. MarkOld after the insert means the next save of this item runs
        /// the update procedure.
        /// </summary>
        internal void Insert(SqlConnection cn, CIPPLocal parent)
        {
            if (!IsDirty)
                return;
            ExecuteInsert(cn, parent);
            MarkOld();
            UpdateChildren(cn);
        }

        private void ExecuteInsert(SqlConnection cn, CIPPLocal parent)
        {
            // salva os dados do objecto na base de dados.
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPPGruposProdutosPerigosos_Add";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The owner key comes from the parent argument, not from _sIVPP_CIPPId, so new items are
        /// linked to the parent being saved.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm, CIPPLocal parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);       
            cm.Parameters.AddWithValue("@SIVPP_CIPPId", parent.Id);       
            cm.Parameters.AddWithValue("@Grupo", _grupo);       
            cm.Parameters.AddWithValue("@Ordem", _ordem);       
        }

        #endregion Insert

        #region Update

        /// <summary>
        /// Only dirty items reach the database; NotifyUpdated follows the write and MarkOld.
        /// </summary>
        internal void Update(SqlConnection cn, CIPPLocal parent)
        {
            if (!IsDirty)
                return;
            // se foi alterado, faz o update
            if (IsDirty)
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }
            UpdateChildren(cn);
            NotifyUpdated();
        }

        private void ExecuteUpdate(SqlConnection cn, CIPPLocal parent)
        {
            // atualiza os dados do objecto na base de dados.
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPPGruposProdutosPerigosos_Update";
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm, CIPPLocal parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);       
            cm.Parameters.AddWithValue("@SIVPP_CIPPId", parent.Id);       
            cm.Parameters.AddWithValue("@Grupo", _grupo);       
            cm.Parameters.AddWithValue("@Ordem", _ordem);       
        }

        #endregion Update

        #region UpdateChildren

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion UpdateChildren

        #region DeleteSelf

        /// <summary>
        /// A new object was never stored, so there is no row to delete. MarkNew afterwards means
        /// that, if the object is saved again, it goes through Insert.
        /// </summary>
        internal void DeleteSelf(SqlConnection cn)
        {
            if (!IsDirty)
                return;
            // se este objecto é novo não precisa ser apagado
            if (IsNew)
                return;

            ExecuteDelete(cn);

            MarkNew();
            NotifyDeleted();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            // The row is identified by Id alone; no parent key is passed.
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPPGruposProdutosPerigosos_Delete";
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
        }

        #endregion DeleteSelf

        #endregion Data Access

    }
}
