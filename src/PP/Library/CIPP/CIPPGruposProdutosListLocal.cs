/*
 * Holds the group entries of one CIPP record and is marked as a child, so it is loaded and saved
 * through its parent. Get reads every remaining row of a SafeDataReader into an item. Update first
 * deletes removed items, then inserts or updates each remaining item, using one open connection.
 * Assign and Remove work by group text, and Assign adds only groups that are not yet present.
 */
using System;
using System.Data.SqlClient;
using Csla;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.CIPP
{
    [Serializable]
    public class CIPPGruposProdutosListLocal : BusinessListBase<CIPPGruposProdutosListLocal, CIPPGruposProdutosChildLocal>
    {
        #region Factory Methods

        internal static CIPPGruposProdutosListLocal New()
        {
            return new CIPPGruposProdutosListLocal();
        }
        internal static CIPPGruposProdutosListLocal Get(Csla.Data.SafeDataReader dr)
        {
            return new CIPPGruposProdutosListLocal(dr);
        }

        private CIPPGruposProdutosListLocal()
        {
            MarkAsChild();
        }

        private CIPPGruposProdutosListLocal(Csla.Data.SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }
        #endregion

        #region Data Access

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            // List-change events are off during the bulk load so listeners do not get one event
            // per row; they are turned back on afterwards.
            RaiseListChangedEvents = false;
            while (dr.Read())
                Add(CIPPGruposProdutosChildLocal.Get(dr));
            RaiseListChangedEvents = true;
        }

        internal void Update(SqlConnection cn, CIPPLocal parent)
        {
            // Deletes run before inserts and updates, and clearing DeletedList stops a later save
            // from deleting the same rows again. Each item decides by IsNew whether it is inserted
            // or updated.
            RaiseListChangedEvents = false;
            foreach (CIPPGruposProdutosChildLocal item in DeletedList)
                item.DeleteSelf(cn);
            DeletedList.Clear();
            foreach (CIPPGruposProdutosChildLocal item in this)
            {
                if (item.IsNew)
                    item.Insert(cn, parent);
                else
                    item.Update(cn, parent);
            }
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison with each item's Grupo.
        /// </summary>
        public Boolean Contains(String grupo)
        {
            foreach (CIPPGruposProdutosChildLocal item in this)
                if (item.Grupo == grupo)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns the first item whose Grupo equals the text, or null when none does.
        /// </summary>
        public CIPPGruposProdutosChildLocal GetBy(String grupo)
        {
            foreach (CIPPGruposProdutosChildLocal item in this)
                if (item.Grupo.Equals(grupo))
                    return item;
            return null;
        }

        /// <summary>
        /// An existing group is left unchanged: Assign("A", 1) followed by Assign("A", 2) keeps
        /// ordem 1.
        /// </summary>
        public void Assign(String grupo, int ordem)
        {
            if (!Contains(grupo))
            {
                CIPPGruposProdutosChildLocal agcl = CIPPGruposProdutosChildLocal.New(grupo, ordem);
                Add(agcl);
            }
        }

        /// <summary>
        /// Does nothing when the group is absent; otherwise it calls the base Remove(item)
        /// overload.
        /// </summary>
        public void Remove(String grupo)
        {
            CIPPGruposProdutosChildLocal agcl = GetBy(grupo);
            if (agcl != null)
                Remove(agcl);
        }
        #endregion
    }
}
