// Stand-in for CSLA .NET, written from how src/ calls it.
using System;
using System.Runtime.CompilerServices;
using Csla.Validation;

namespace Csla.Core
{
    /// <summary>
    /// Editable business object: keeps its new/dirty/deleted state and runs its validation rules.
    /// </summary>
    [Serializable()]
    public abstract class BusinessBase
    {
        private bool _isNew = true;
        private bool _isDirty = true;
        private bool _isDeleted;
        [NonSerialized()]
        private ValidationRules _validationRules;

        protected BusinessBase()
        {
            AddInstanceBusinessRules();
            AddBusinessRules();
        }

        protected ValidationRules ValidationRules
        {
            get
            {
                if (_validationRules == null)
                    _validationRules = new ValidationRules(this);
                return _validationRules;
            }
        }

        protected virtual void AddBusinessRules()
        {
        }

        protected virtual void AddInstanceBusinessRules()
        {
        }

        public bool IsNew
        {
            get { return _isNew; }
        }

        public virtual bool IsDirty
        {
            get { return _isDirty; }
        }

        public bool IsDeleted
        {
            get { return _isDeleted; }
        }

        public virtual bool IsValid
        {
            get { return ValidationRules.IsValid; }
        }

        public virtual bool IsSavable
        {
            get { return IsDirty && IsValid; }
        }

        public BrokenRulesCollection BrokenRulesCollection
        {
            get { return ValidationRules.GetBrokenRules(); }
        }

        protected void MarkNew()
        {
            _isNew = true;
            _isDeleted = false;
            MarkDirty();
        }

        protected void MarkOld()
        {
            _isNew = false;
            MarkClean();
        }

        private void MarkDirty()
        {
            _isDirty = true;
        }

        private void MarkClean()
        {
            _isDirty = false;
        }

        private void MarkDeleted()
        {
            _isDeleted = true;
            MarkDirty();
        }

        internal void DeleteChild()
        {
            MarkDeleted();
        }

        internal void SetState(bool isNew, bool isDirty, bool isDeleted)
        {
            _isNew = isNew;
            _isDirty = isDirty;
            _isDeleted = isDeleted;
        }

        /// <summary>
        /// Marks the object dirty and checks the rules of the property.
        /// </summary>
        protected void PropertyHasChanged([CallerMemberName] string propertyName = "")
        {
            // This stub checks the rules and sets the dirty flag but raises no PropertyChanged
            // event, whereas CSLA .NET's PropertyHasChanged also raises PropertyChanged for the
            // property.
            ValidationRules.CheckRules(propertyName);
            MarkDirty();
        }

        /// <summary>
        /// Accepts the edits made so far; the stand-in keeps no undo copies, so the edits stand as made.
        /// </summary>
        public void ApplyEdit()
        {
        }

        /// <summary>
        /// Marks the object deleted without any check, whereas CSLA .NET throws
        /// NotSupportedException when Delete is called on a child object; this stub does not track
        /// child status.
        /// </summary>
        public virtual void Delete()
        {
            MarkDeleted();
        }

        protected virtual void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        protected virtual void DataPortal_Insert()
        {
            throw new NotSupportedException("DataPortal_Insert não suportado pelo objeto.");
        }

        protected virtual void DataPortal_Update()
        {
            throw new NotSupportedException("DataPortal_Update não suportado pelo objeto.");
        }

        protected virtual void DataPortal_DeleteSelf()
        {
            throw new NotSupportedException("DataPortal_DeleteSelf não suportado pelo objeto.");
        }

        internal void Insert() { DataPortal_Insert(); }
        internal void Update() { DataPortal_Update(); }
        internal void DeleteSelf() { DataPortal_DeleteSelf(); }
    }
}
