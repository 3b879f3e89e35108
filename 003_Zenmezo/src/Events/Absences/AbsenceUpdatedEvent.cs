using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels.Absences.Base;

namespace Zenmezo.Events.Absences
{
    /// <summary>
    /// Sent after an absence has been updated; Sender is the view that updated it.
    /// </summary>
    public class AbsenceUpdatedEvent
    {
        public AbsenceUpdatedEvent(AbsenceItemViewModel absenceItemViewModel, IAbsencesViewModel sender)
        {
            AbsenceItemViewModel = absenceItemViewModel;
            Sender = sender;
        }

        public AbsenceItemViewModel AbsenceItemViewModel { get; }

        public IAbsencesViewModel Sender { get; }

        public bool IsOwnEvent(IAbsencesViewModel viewModel) => ReferenceEquals(Sender, viewModel);
    }
}
