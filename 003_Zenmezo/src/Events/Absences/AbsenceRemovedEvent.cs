using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels.Absences.Base;

namespace Zenmezo.Events.Absences
{
    /// <summary>
    /// Sent after an absence has been deleted; Sender is the view that deleted it.
    /// </summary>
    public class AbsenceRemovedEvent
    {
        public AbsenceRemovedEvent(Absence absence, IAbsencesViewModel sender)
        {
            Absence = absence;
            Sender = sender;
        }

        public Absence Absence { get; }

        public IAbsencesViewModel Sender { get; }
    }
}
