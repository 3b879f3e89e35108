/*
 * Two absence categories, Daily and Partly; an unset value defaults to Daily.
 */
namespace Zenmezo.DataAccess.Enums;

public enum AbsenceCategory
{
    Daily,
    Partly
}
