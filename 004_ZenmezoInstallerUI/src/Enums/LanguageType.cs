// ReSharper disable once CheckNamespace

using Zenmezo.Installer.UI.Attributes;

namespace Zenmezo.Installer.UI.Enums
{
    /// <summary>
    /// Members carry explicit numeric codes 1031 and 1033 rather than 0 and 1, and attributes
    /// supply a display name and culture code.
    /// </summary>
    public enum LanguageType
    {
        [Name("German")]
        [CultureCodeAtribute("de-DE")]
        German = 1031,
        
        [Name("English")]
        [CultureCodeAtribute("en-GB")]
        English = 1033,
    }
}
