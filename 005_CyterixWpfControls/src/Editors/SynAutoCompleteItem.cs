/*
 * Holds one autocomplete entry's display name and highlighted flag, each stored through the
 * inherited SetProperty helper instead of a plain field assignment.
 */
using Cyterix.Wpf.Mvvm;

namespace Cyterix.Wpf.Controls.Editors
{
    public class SynAutoCompleteItem : BindableBase
    {
        private string _Name;
        
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        private bool _IsHighlighted;

        public bool IsHighlighted
        {
            get { return _IsHighlighted; }
            set { SetProperty(ref _IsHighlighted, value); }
        }
    }
}
