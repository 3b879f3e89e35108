/*
 * Wraps one LanguageType, reading its display name and culture code from that enum member's
 * attributes once at construction; IsSelected is the only mutable state.
 */
namespace Zenmezo.Localization.Models
{
    using Zenmezo.Extensions;
    using Zenmezo.Localization.Attributes;
    using Zenmezo.Localization.Enums;

    public class Language
    {
        private readonly LanguageType _LanguageType;
        private readonly string _Culture;
        private readonly string _Name;
        private bool _IsSelected;

        public Language(LanguageType type)
        {
            this._LanguageType = type;
            this._Name = type.GetAttributeValue<Zenmezo.Attributes.NameAttribute, string>();
            this._Culture = type.GetAttributeValue<CultureCodeAttribute, string>();
        }

        public LanguageType Type => this._LanguageType;
        public string Culture => this._Culture;
        public string Name => this._Name;
        public bool IsSelected { get => _IsSelected; set => _IsSelected = value; }

        /// <summary>
        /// Equality compares hash codes, which come only from Type, so two instances of the same
        /// language are equal whatever their IsSelected.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Language lang) && (lang.GetHashCode()==GetHashCode());
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
