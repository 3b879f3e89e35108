using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Absences.Base;

namespace Zenmezo.Events.Absences
{
    /// <summary>
    /// Sent when a filter control of an absence view has changed the view's filter.
    /// </summary>
    public class AbsencesFilterUpdatedEvent
    {
        public AbsencesFilterUpdatedEvent(IAbsencesViewModel sender) : this(sender?.FilterCriteria, sender)
        {
        }

        public AbsencesFilterUpdatedEvent(AbsenceFilterCriteria filterCriteria, IAbsencesViewModel sender)
        {
            FilterCriteria = filterCriteria;
            Sender = sender;
        }

        public static AbsencesFilterUpdatedEvent Create(AbsenceFilterCriteria filterCriteria, IAbsencesViewModel sender)
            => new AbsencesFilterUpdatedEvent(filterCriteria, sender);

        public AbsenceFilterCriteria FilterCriteria { get; }

        public IAbsencesViewModel Sender { get; }

        /// <summary>
        /// True when the sending view shows the same course as the given one.
        /// </summary>
        public bool IsSameCourse(AbsencesViewModelBase viewModel)
            => (Sender as AbsencesViewModelBase)?.Course == viewModel.Course;
    }
}
