/*
 * Filter entry holding a display name, an optional Period and a checked flag. Only IsChecked
 * raises change notification, and only when its value actually differs, so bindings update on a
 * real toggle; changes to Name or Period are not announced.
 */
using DevExpress.Mvvm;

namespace Zenmezo.ViewModels.Marks
{
    /// <summary>
    /// 年级过滤项目数据源
    /// </summary>
    public class YearFilterItem:BindableBase
    {
        private string _name;
        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int? _period;
        /// <summary>
        /// 时段
        /// </summary>
        public int? Period
        {
            get { return _period; }
            set { _period = value; }
        }

        private bool _isChecked;
        /// <summary>
        /// 是否被选中状态，未被选中的项目将被过滤掉。
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }
    }
}
