/*
 * Three gender values; an unset value defaults to Female, listed first.
 */
namespace Zenmezo.DataAccess.Entities;

public enum Gender
{
    Female,
    Male,
    Neutral
}
