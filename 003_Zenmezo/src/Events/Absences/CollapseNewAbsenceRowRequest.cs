namespace Zenmezo.Events.Absences
{
    /// <summary>
    /// Carries no data; asks every absence view to collapse its new-absence row.
    /// </summary>
    public class CollapseNewAbsenceRowRequest
    {
    }
}
