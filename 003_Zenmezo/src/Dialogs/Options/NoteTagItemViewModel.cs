/*
 * Wraps a NoteTag entity for editing in a grid row and tracks whether the row must be saved or has
 * been marked deleted. Name edits write straight through to the wrapped entity. Changes to Name or
 * IsDeleted set the dirty flag and raise a change notification, but only when the value really
 * changes.
 */
using System.Xml.Serialization;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Dialogs.Options
{
    /// <summary>
    /// view model of a item in a grid.
    /// </summary>
    public class NoteTagItemViewModel : BindableBase
    {

        #region dependent data
        private readonly NoteTag noteTag;
        private bool isDeleted;
        private bool isDirty;
        #endregion

        #region constructors
        public NoteTagItemViewModel()
        {
                noteTag = new NoteTag();
            // A newly created tag has never been stored, so it counts as needing a save from the
            // start.
            isDirty = true;
        }
        public NoteTagItemViewModel(NoteTag noteTag)
        {
            // Wrapping an existing entity leaves isDirty false until Name or IsDeleted changes;
            // noteTag must not be null, since Name reads its members directly.
            this.noteTag = noteTag;
        }
        #endregion

        #region properties
        #region noteTag-properties
        public NoteTag NoteTag
        {
            get
            {
                return noteTag;
            }
        }
        
        public string Name
        {
            get
            {
                return noteTag.Name;
            }
            set
            {
                // Assigning the same value returns early, so neither the dirty flag nor a
                // notification fires.
                if (noteTag.Name == value) { return; }
                noteTag.Name = value;
                isDirty = true;
                RaisePropertyChanged(() => Name);
            }
        }

        #endregion

        #region flow managment-properties
        /// <summary>
        /// true if the item has to be saved
        /// </summary>
        public bool IsDirty
        {
            // There is no setter, so nothing in this class clears the flag once it is set.
            get
            {
                return isDirty;
            }
        }

        /// <summary>
        /// true if the item was deleted
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return isDeleted;
            }
            set
            {
                if (isDeleted == value) { return; }
                isDeleted = value;
                // Marking or unmarking deletion also counts as a pending change.
                isDirty = true;
                RaisePropertyChanged(() => IsDeleted);
            }
        }
        #endregion
        #endregion

    }
}
