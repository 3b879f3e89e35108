/*
 * Three absence units, Day, Session and Time; unset values default to Day.
 */
namespace Zenmezo.DataAccess.Enums;

public enum AbsenceUnit
{
    Day,
    Session,
    Time,
}
