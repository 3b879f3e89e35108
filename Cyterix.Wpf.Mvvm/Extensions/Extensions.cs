using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Cyterix.Wpf.Mvvm.Attributes;

namespace Cyterix.Wpf.Mvvm.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// The value of the TAttr attribute on this enum member; default when the member has none.
        /// </summary>
        public static TValue GetValue<TAttr, TValue>(this Enum value) where TAttr : AttributeBase
        {
            var attribute = value.GetType().GetField(value.ToString())?.GetCustomAttribute<TAttr>();
            return attribute == null ? default(TValue) : (TValue)attribute.Value;
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        /// <summary>
        /// Keeps the first item of each key, in source order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var keys = new HashSet<TKey>();
            return source.Where(x => keys.Add(keySelector(x)));
        }
    }
}
