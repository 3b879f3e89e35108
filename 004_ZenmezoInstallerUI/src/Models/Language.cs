using Zenmezo.Installer.UI.Attributes;
using Zenmezo.Installer.UI.Enums;
using Cyterix.Wpf.Mvvm.Extensions;

namespace Zenmezo.Installer.UI.Models;

/// <summary>
/// One LanguageType with the name and culture code its attributes give.
/// </summary>
public class Language
{
    public Language(LanguageType type)
    {
        Type = type;
    }

    public LanguageType Type { get; }

    public string Name => Type.GetValue<NameAttribute, string>();

    /// <summary>
    /// The culture code, such as "de-DE".
    /// </summary>
    public string Culture => Type.GetValue<CultureCodeAtribute, string>();

    /// <summary>
    /// The number of the LanguageType as text, as LocalizationService saves and reads it back.
    /// </summary>
    public string Code => ((int)Type).ToString();
}
