/*
 * Wraps an absence reason entity for editing in a list, exposing its id, name and a deletion flag,
 * and sets IsDirty when a name or deletion change is accepted by the base setter; the starting
 * dirty state comes from the constructor.
 */
using System;
using Zenmezo.DataAccess.Entities;
using Cyterix.Wpf.Mvvm.ViewModels;

namespace Zenmezo.Dialogs.Options
{
    public class AbsenceReasonItemViewModel : EntityViewModelBase<AbsenceReason>
    {
        public AbsenceReasonItemViewModel(AbsenceReason entity, bool isDirty = false) : base(entity)
        {
            IsDirty = isDirty;
        }

        public Guid Id => Entity.Id;

        public string Name
        {
            get => Entity.Name;
            set
            {
                if (EntitySet(value, nameof(Name)))
                {
                    IsDirty = true;
                }
            }
        }

        public bool IsDeleted
        {
            // Unlike Name, which is stored on the entity itself, the deletion flag lives only in
            // the view model's own property storage.
            get => Get<bool>(nameof(IsDeleted));
            set
            {
                if (Set(value, nameof(IsDeleted)))
                {
                    IsDirty = true;
                }
            }
        }

        public bool IsDirty
        {
            get => Get<bool>(nameof(IsDirty));
            set => Set(value, nameof(IsDirty));
        }
    }
}
