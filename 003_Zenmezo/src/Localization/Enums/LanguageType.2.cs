/*
 * Supported UI languages, each tagged with a display name and culture code.
 */
using Zenmezo.Attributes;
using Zenmezo.Localization.Attributes;

namespace Zenmezo.Localization.Enums
{
    public enum LanguageType
    {
        [Name("English")]
        [CultureCode("en-US")]
        English,

        /// <summary>
        /// Attribute order differs from English but has no effect on the value.
        /// </summary>
        [CultureCode("de-DE")]
        [Name("German")]
        German
    }
}
