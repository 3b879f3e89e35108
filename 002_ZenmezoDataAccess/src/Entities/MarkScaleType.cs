/*
 * Six kinds of mark scale; an unset value defaults to Manual.
 */
namespace Zenmezo.DataAccess.Entities;

public enum MarkScaleType
{
    Manual,
    Score,
    Fault,
    Certification,
    ModernState,
    StateSchoolForGymnasiumLevel
}
