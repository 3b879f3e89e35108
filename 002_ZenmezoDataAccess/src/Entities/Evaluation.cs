namespace Zenmezo.DataAccess.Entities;

/// <summary>
/// Green is the first member, so an unset Evaluation reads as Green.
/// </summary>
public enum Evaluation
{
    Green,
    LightGreen,
    White,
    LightRed,
    Red,

    /// <summary>Filter value only: notes without an evaluation also pass.</summary>
    WithEvaluation,
}
