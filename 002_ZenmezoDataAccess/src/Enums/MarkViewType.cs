namespace Zenmezo.DataAccess.Enums;

/// <summary>
/// The type of visualisation for a <see cref="MarkScale"/>.
/// </summary>
public enum MarkViewType
{
    /// <summary>
    /// Default value.
    /// A value was left untouched or undefined.
    /// </summary>
    Unknown,
    
    /// <summary>
    /// Number scale.
    /// </summary>
    Score,

    /// <summary>
    /// Number scale with percentages.
    /// </summary>
    Percentage,
}
