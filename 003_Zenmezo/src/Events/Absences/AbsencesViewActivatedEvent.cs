namespace Zenmezo.Events.Absences
{
    /// <summary>
    /// Carries no data; its type alone signals that the absences tab was activated.
    /// </summary>
    public class AbsencesViewActivatedEvent
    {
    }
}
