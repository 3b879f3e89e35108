namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries the absences that a new absence entered for the same time replaced.
    /// </summary>
    public class OverridedAbsences
    {
        public object Absences { get; set; }
    }
}
