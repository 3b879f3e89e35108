/*
 * Holds one named number in a mark scale output list, optionally marked as a trend, with a checked
 * state that notifies bindings.
 */
using DevExpress.Mvvm;

namespace Zenmezo.Common
{
    public class MarkScaleOutputItem : BindableBase
    {
        public MarkScaleOutputItem(string name, double value, bool isTrend = false)
        {
            Name = name;
            Value = value;
            IsTrend = isTrend;
        }

        public string Name { get; set; }

        public double Value { get; set; }

        public bool IsTrend { get; set; }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Notifies only on a real change; Name, Value and IsTrend raise no change events.
                if (_isChecked == value)
                    return;
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }
    }
}
