namespace Zenmezo.Events.Absences
{
    /// <summary>
    /// Carries no data; its type alone signals that the absence reasons changed.
    /// </summary>
    public class AbsenceReasonsChangedEvent
    {
    }
}
