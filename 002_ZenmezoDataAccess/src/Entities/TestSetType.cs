namespace Zenmezo.DataAccess.Entities;

/// <summary>
/// The type of <see cref="TestSet"/>.
/// </summary>
public enum TestSetType
{
    /// <summary>
    /// Default value.
    /// A value was left untouched or undefined and will be translated to its technical name (Single, Group, ...)
    /// </summary>
    NotDefined,

    /// <summary>
    /// Set is completed by a single pupil only - used to determine one-2-one lessons.
    /// </summary>
    Single,

    /// <summary>
    /// Set is completed a group of students - not a full course but from a subscription.
    /// </summary>
    Group,

    /// <summary>
    /// Set is completed by all pupils attending a course - defined by a subscription.
    /// </summary>
    Course
}
