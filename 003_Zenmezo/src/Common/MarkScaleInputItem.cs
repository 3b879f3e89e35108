/*
 * Holds one named number in a mark scale input list, with a checked state that notifies bindings.
 */
using DevExpress.Mvvm;

namespace Zenmezo.Common
{
    public class MarkScaleInputItem : BindableBase
    {
        public MarkScaleInputItem(string name, double value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public double Value { get; set; }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // PropertyChanged is raised only on a real change; Name and Value raise none.
                if (_isChecked == value)
                    return;
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }
    }
}
