/*
 * Enumerates the four ways an absence can be selected, by duration and excuse.
 */
namespace Zenmezo.Enums
{
    public enum AbsenceSelectionType
    {
        DailyExcused,
        DailyNotExcused,
        PartlyExcused,
        PartlyNotExcused
    }
}
