using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenmezo.Utils {
    /// <summary>
    /// Extensions for links, how to use https://docs.microsoft.com/en-us/archive/msdn-magazine/2011/january/net-4-5-extending-the-language-integrated-query-api
    /// </summary>
    public static class LinqExtension {
        /// <summary>
        ///     Returns the element in the specified sequence with the maximum
        ///     key value according to the default comparer for the key type.
        /// </summary>
        /// <typeparam name="TSource">The type of the source sequence elements.</typeparam>
        /// <typeparam name="TKey">The key type returned by the selector.</typeparam>
        /// <param name="source">The sequence to search.</param>
        /// <param name="selector">
        ///     The function to extract the key from each
        ///     element.
        /// </param>
        /// <returns>The element with the maximum key.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="source" /> is null or
        ///     <paramref name="selector" /> is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///     <paramref name="source" /> is empty.
        /// </exception>
        public static TSource MaxBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> selector) {
            return MaxBy(source, selector, Comparer<TKey>.Default);
        }

        /// <summary>
        ///     Returns the element in the specified sequence with the maximum
        ///     key value according to the specified comparer.
        /// </summary>
        /// <typeparam name="TSource">The type of the source sequence elements.</typeparam>
        /// <typeparam name="TKey">The key type returned by the selector.</typeparam>
        /// <param name="source">The sequence to search.</param>
        /// <param name="selector">
        ///     The function to extract the key from each
        ///     element.
        /// </param>
        /// <param name="comparer">
        ///     The comparer to use to compare keys.
        /// </param>
        /// <returns>The element with the maximum key.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="source" />,
        ///     <paramref name="selector" /> or
        ///     <paramref name="comparer" /> is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///     <paramref name="source" /> is empty.
        /// </exception>
        public static TSource MaxBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> selector,
            IComparer<TKey> comparer) {
            // Checks run on the first call, before any enumeration, so a bad argument fails fast.
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (selector == null) {
                throw new ArgumentNullException("selector");
            }
            if (comparer == null) {
                throw new ArgumentNullException("comparer");
            }

            // The enumerator is walked once, so one-shot sequences work and the selector runs
            // exactly once per element.
            using (var sourceIterator = source.GetEnumerator()) {
                if (!sourceIterator.MoveNext()) {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                // The first element seeds the maximum; this is why an empty sequence must throw
                // instead of returning a default.
                var max = sourceIterator.Current;
                var maxKey = selector(max);
                while (sourceIterator.MoveNext()) {
                    var candidate = sourceIterator.Current;
                    var candidateProjected = selector(candidate);
                    // Strictly greater, so among equal keys the first one met is kept. Example:
                    // keys 3, 7, 7 return the first element with key 7.
                    if (comparer.Compare(candidateProjected, maxKey) > 0) {
                        max = candidate;
                        maxKey = candidateProjected;
                    }
                }
                return max;
            }
        }

        /// <summary>
        ///     Returns the element in the specified sequence with the minimum
        ///     key value according to the default comparer for the key type.
        /// </summary>
        /// <typeparam name="TSource">The type of the source sequence elements.</typeparam>
        /// <typeparam name="TKey">The key type returned by the selector.</typeparam>
        /// <param name="source">The sequence to search.</param>
        /// <param name="selector">
        ///     The function to extract the key from each
        ///     element.
        /// </param>
        /// <returns>The element with the minimum key.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="source" /> is null or
        ///     <paramref name="selector" /> is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///     <paramref name="source" /> is empty.
        /// </exception>
        public static TSource MinBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> selector) {
            return MinBy(source, selector, Comparer<TKey>.Default);
        }

        /// <summary>
        ///     Returns the element in the specified sequence with the minimum
        ///     key value according to the specified comparer.
        /// </summary>
        /// <typeparam name="TSource">The type of the source sequence elements.</typeparam>
        /// <typeparam name="TKey">The key type returned by the selector.</typeparam>
        /// <param name="source">The sequence to search.</param>
        /// <param name="selector">
        ///     The function to extract the key from each
        ///     element.
        /// </param>
        /// <param name="comparer">
        ///     The comparer to use to compare keys.
        /// </param>
        /// <returns>The element with the minimum key.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="source" />,
        ///     <paramref name="selector" /> or
        ///     <paramref name="comparer" /> is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///     <paramref name="source" /> is empty.
        /// </exception>
        public static TSource MinBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> selector,
            IComparer<TKey> comparer) {
            // Checks run on the first call, before any enumeration, so a bad argument fails fast.
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (selector == null) {
                throw new ArgumentNullException("selector");
            }
            if (comparer == null) {
                throw new ArgumentNullException("comparer");
            }

            // The enumerator is walked once, so one-shot sequences work and the selector runs
            // exactly once per element.
            using (var sourceIterator = source.GetEnumerator()) {
                if (!sourceIterator.MoveNext()) {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                // The first element seeds the minimum; this is why an empty sequence must throw
                // instead of returning a default.
                var min = sourceIterator.Current;
                var minKey = selector(min);
                while (sourceIterator.MoveNext()) {
                    var candidate = sourceIterator.Current;
                    var candidateProjected = selector(candidate);
                    // Strictly less, so among equal keys the first one met is kept. Example: keys
                    // 5, 2, 2 return the first element with key 2.
                    if (comparer.Compare(candidateProjected, minKey) < 0) {
                        min = candidate;
                        minKey = candidateProjected;
                    }
                }
                return min;
            }
        }
        /// <summary>
        /// Enable sorting on a collection
        /// </summary>
        /// https://docs.microsoft.com/en-us/archive/msdn-magazine/2011/january/net-4-5-extending-the-language-integrated-query-api
        public static IOrderedEnumerable<T> OrderByMultiple<T>(this IEnumerable<T> thisCollection, params Func<T, object>[] sortFields) {
            // Every field given this way sorts in the SortInfo default direction. Value-type keys
            // are boxed because the selectors return object.
            return thisCollection.OrderByMultiple(sortFields.Select(f => new SortInfo<T> { Field = f }).ToArray());
        }
        public static IOrderedEnumerable<T> OrderByMultiple<T>(this IEnumerable<T> thisCollection, params SortInfo<T>[] sortInfos) {
            // Throws on an empty list. A null array is not checked and fails when its Length is
            // read.
            if (sortInfos.Length == 0) {
                throw new ArgumentException("You must supply at least one field to sort by!");
            }
            IOrderedEnumerable<T> result = null;
            // The first entry sets the primary order; the loop below adds each later entry as a
            // tie-breaker, in the order given. Example: fields (Name, Date) sort by Name, then by
            // Date within equal names.
            if (sortInfos[0].Direction == System.ComponentModel.ListSortDirection.Ascending) {
                result = thisCollection.OrderBy(sortInfos[0].Field);
            }
            else {
                result = thisCollection.OrderByDescending(sortInfos[0].Field);
            }
            // Each ThenBy only breaks ties left by the keys before it. The sort is deferred until
            // the result is enumerated, and the LINQ sort is stable.
            for (var i = 1; i < sortInfos.Length; i += 1) {
                if (sortInfos[i].Direction == System.ComponentModel.ListSortDirection.Ascending) {
                    result = result.ThenBy(sortInfos[i].Field);
                }
                else {
                    result = result.ThenByDescending(sortInfos[i].Field);
                }
            }
            return result;
        }
    }
}
