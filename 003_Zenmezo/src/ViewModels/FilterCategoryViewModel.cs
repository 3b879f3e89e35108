/*
 * Holds one filter category's display name and selection flag for data binding. Each setter
 * ignores an unchanged value; otherwise it stores the value and raises a change notification for
 * that property.
 */
namespace Zenmezo.ViewModels
{
    using GalaSoft.MvvmLight;

    public class FilterCategoryViewModel : ViewModelBase
    {
        #region Public Properties

        private string _Name;
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // Returning early on an equal value keeps bindings from receiving change
                // notifications when nothing changed.
                if (_Name == value) return;
                _Name = value;
                RaisePropertyChanged(() => this.Name);
            }
        }

        private bool _IsSelected = false;
        public bool IsSelected
        {
            get
            {
                return this._IsSelected;
            }
            set
            {
                if (_IsSelected == value) return;
                _IsSelected = value;
                RaisePropertyChanged(() => this.IsSelected);
            }
        }

        #endregion
    }
}
