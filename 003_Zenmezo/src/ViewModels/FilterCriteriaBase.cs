/*
 * Holds the shared filter state (pupil, course, a date range and a selected interval item) and
 * raises PropertyChanged so bound views can refresh. Only the date and interval setters notify,
 * and each first compares against the stored value, so assigning an unchanged value raises
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Zenmezo.Views.FilterControls;

namespace Zenmezo.ViewModels
{
    public class FilterCriteriaBase : INotifyPropertyChanged, IFilterCriteria
    {
        public virtual event PropertyChangedEventHandler PropertyChanged;

        [Localizable(false)]
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName][NotNull]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Properties

        /// <summary>
        /// PupilId and CourseId are plain auto-properties and raise no change notification.
        /// </summary>
        public Guid? PupilId { get; set; }
        public Guid? CourseId { get; set; }

        private DateTime? _fromDate;

        public DateTime? FromDate
        {
            get => _fromDate;
            set
            {
                // Nullable Equals treats two nulls as equal, so clearing an already empty date
                // stays silent.
                if (value.Equals(_fromDate)) return;
                _fromDate = value;

                OnPropertyChanged();
            }
        }

        private DateTime? _toDate;

        public DateTime? ToDate
        {
            get => _toDate;
            set
            {
                if (value.Equals(_toDate)) return;
                _toDate = value;

                OnPropertyChanged();
            }
        }

        private DateRangeIntervalItem _dateRangeIntervalItem;

        public DateRangeIntervalItem DateRangeIntervalItem
        {
            get => _dateRangeIntervalItem;
            set
            {
                // The static Equals copes with null on either side and otherwise defers to the
                // item type's Equals.
                if (Equals(value, _dateRangeIntervalItem)) return;
                _dateRangeIntervalItem = value;

                OnPropertyChanged();
            }
        }

        #endregion
    }
}
