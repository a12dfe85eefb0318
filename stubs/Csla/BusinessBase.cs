// Stand-in for CSLA .NET, written from how src/ calls it.
using System;
using Csla.Validation;

namespace Csla
{
    /// <summary>
    /// Editable root or child business object.
    /// </summary>
    [Serializable()]
    public abstract class BusinessBase<T> : Core.BusinessBase where T : BusinessBase<T>
    {
        protected abstract object GetIdValue();

        /// <summary>
        /// Inserts, updates or deletes the object as its state asks, through the data portal.
        /// </summary>
        public virtual T Save()
        {
            if (!IsValid && !IsDeleted)
                throw new ValidationException("O objeto não é válido e não pode ser salvo.");
            if (!IsDirty)
                return (T)this;
            return DataPortal.Update<T>((T)this);
        }
    }

    /// <summary>
    /// Editable list of child business objects; removed children wait in <see cref="DeletedList"/>.
    /// </summary>
    [Serializable()]
    public abstract class BusinessListBase<T, C> : System.ComponentModel.BindingList<C>
        where T : BusinessListBase<T, C>
        where C : Core.BusinessBase
    {
        private System.Collections.Generic.List<C> _deletedList = new System.Collections.Generic.List<C>();

        protected System.Collections.Generic.List<C> DeletedList
        {
            get { return _deletedList; }
        }

        /// <summary>
        /// Marks the list as part of its parent object, which saves it; the stand-in keeps no other state for it.
        /// </summary>
        protected void MarkAsChild()
        {
        }

        public bool IsDirty
        {
            get
            {
                if (_deletedList.Count > 0)
                    return true;
                foreach (C item in this)
                    if (item.IsDirty)
                        return true;
                return false;
            }
        }

        public bool IsValid
        {
            get
            {
                foreach (C item in this)
                    if (!item.IsValid)
                        return false;
                return true;
            }
        }

        protected override void RemoveItem(int index)
        {
            C child = this[index];
            child.DeleteChild();
            _deletedList.Add(child);
            base.RemoveItem(index);
        }
    }

    /// <summary>
    /// Raised when an object that breaks its rules is saved.
    /// </summary>
    [Serializable()]
    public class ValidationException : Exception
    {
        public ValidationException(string message)
            : base(message)
        {
        }
    }
}
