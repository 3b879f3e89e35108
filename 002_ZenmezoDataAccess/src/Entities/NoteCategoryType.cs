/*
 * Three fixed note categories plus DefinedByUser; unset values default to ForgotHomework.
 */
namespace Zenmezo.DataAccess.Entities;

public enum NoteCategoryType
{
    ForgotHomework,
    Absence,
    Praise,
    DefinedByUser
}
