/*
 * Base for option list rows that each wrap one item, tracking deletion and unsaved edits, with a
 * factory that can be passed as a method group.
 */
using DevExpress.Mvvm;

namespace Zenmezo.Dialogs.Options
{
    public class ItemViewModelBase<TItemViewModel, TItem> : BindableBase where TItemViewModel : class, new()
    {
        public TItem Item { get; set; }

        /// <summary>
        /// The wrapped entity under the name the subject rows use.
        /// </summary>
        public TItem Model { get => Item; set => Item = value; }

        private bool _isDeleted;
        public bool IsDeleted
        {
            get => _isDeleted;
            set
            {
                _isDeleted = value;
                // Any assignment, even of the same value, marks the row dirty.
                IsDirty = true;
            }
        }

        private bool _isDirty;

        public bool IsDirty
        {
            get => _isDirty;
            // Plain field, so changing it raises no change notification.
            set => _isDirty = value;
        }

        public static TItemViewModel CreateInstance(TItem item)
        {
            var viewModel = new TItemViewModel();
            // Item is set only when the created type derives from this base; otherwise the
            // instance comes back without its item.
            if (viewModel is ItemViewModelBase<TItemViewModel, TItem> baseViewModel)
            {
                baseViewModel.Item = item;
            }

            return viewModel;
        }

        protected new void RaisePropertyChanged<TProp>(System.Linq.Expressions.Expression<System.Func<TProp>> propertyExpression)
        {
            base.RaisePropertyChanged(propertyExpression);
            // Hides the base method so that each notifying setter in a derived row also marks the
            // row dirty; RaiseSilentPropertyChanged notifies without doing so.
            IsDirty = true;
        }

        protected void RaiseSilentPropertyChanged<TProp>(System.Linq.Expressions.Expression<System.Func<TProp>> propertyExpression)
        {
            base.RaisePropertyChanged(propertyExpression);
        }
    }
}
