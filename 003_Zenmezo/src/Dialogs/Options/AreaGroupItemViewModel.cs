/*
 * Exposes an area group's name, abbreviation and weight for binding, and writes each change
 * straight to the wrapped item.
 */
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Dialogs.Options
{
    public class AreaGroupItemViewModel : ItemViewModelBase<AreaGroupItemViewModel, AreaGroup>
    {
        public Subject Subject { get; set; }

        public string Name
        {
            get => Item.Name;
            set
            {
                // Assigning an equal value returns early, so it neither notifies nor marks the row
                // dirty; a real change goes through the base RaisePropertyChanged, which also sets
                // IsDirty.
                if (Item.Name == value) return;
                Item.Name = value;
                RaisePropertyChanged(()=>Name);
            }
        }

        public string Abbreviation
        {
            get => Item.Abbreviation;
            set
            {
                if (Item.Abbreviation == value) return;
                Item.Abbreviation = value;
                RaisePropertyChanged(()=>Abbreviation);
            }
        }

        public int Weight
        {
            get => Item.Weight;
            set
            {
                if (Item.Weight == value) return;
                Item.Weight = value;
                RaisePropertyChanged(() => Weight);
            }
        }
    }
}
