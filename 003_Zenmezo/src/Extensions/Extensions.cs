namespace Zenmezo.Extensions
{
    using System;
    using Cyterix.Wpf.Mvvm.Attributes;
    using Cyterix.Wpf.Mvvm.Extensions;
    using Zenmezo.Localization.Enums;
    using Zenmezo.Localization.Models;

    public static class Extensions
    {
        /// <summary>
        /// The value of the TAttribute attribute on this enum member; default when it has none.
        /// </summary>
        public static TValue GetAttributeValue<TAttribute, TValue>(this Enum value) where TAttribute : AttributeBase
        {
            return value.GetValue<TAttribute, TValue>();
        }

        /// <summary>
        /// Null for a value that LanguageType does not define.
        /// </summary>
        public static Language CreateLanguage(this LanguageType type)
        {
            return Enum.IsDefined(typeof(LanguageType), type) ? new Language(type) : null;
        }

        /// <summary>
        /// Inserts the item and hands back the same list, so the call can end a query chain.
        /// </summary>
        public static System.Collections.Generic.List<T> FluentlyInsert<T>(this System.Collections.Generic.List<T> list, int index, T item)
        {
            list.Insert(index, item);
            return list;
        }

        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotEmpty(this Guid value)
        {
            return value != Guid.Empty;
        }
    }
}
