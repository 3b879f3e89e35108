using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Events.Absences
{
    /// <summary>
    /// Sent after a new absence has been stored.
    /// </summary>
    public class AbsenceCreatedEvent
    {
        public AbsenceCreatedEvent(Absence absence)
        {
            Absence = absence;
        }

        public Absence Absence { get; }
    }
}
