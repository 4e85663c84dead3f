/*
 * Adds two sequence helpers. ForEach runs an action on each element in enumeration order, and
 * MinBy finds the element with the smallest projected key in a single pass.
 */
using System;
using System.Collections.Generic;
using GisCore.Extensions.System;

namespace GisCore.Extensions.LinqExtension
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            source.ThrowIfNull(() => source);
            action.ThrowIfNull(() => action);

            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Uses the default comparer for TKey, so a key type that is not comparable throws at the
        /// first comparison.
        /// </summary>
        public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
        {
            return source.MinBy(selector, Comparer<TKey>.Default);
        }

        public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector,
            IComparer<TKey> comparer)
        {
            source.ThrowIfNull("source");
            selector.ThrowIfNull("selector");
            comparer.ThrowIfNull("comparer");

            using (var sourceIterator = source.GetEnumerator())
            {
                // An empty sequence throws instead of returning default, because there is no first
                // key to compare against.
                if (!sourceIterator.MoveNext())
                {
                    throw new InvalidOperationException("Sequence was empty");
                }

                TSource min = sourceIterator.Current;
                TKey minKey = selector(min);

                while (sourceIterator.MoveNext())
                {
                    TSource candidate = sourceIterator.Current;
                    TKey candidateProjected = selector(candidate);

                    // Strict less-than keeps the earliest of equal keys: for keys 3, 1, 1 the
                    // second element wins. The selector runs once per element.
                    if (comparer.Compare(candidateProjected, minKey) < 0)
                    {
                        min = candidate;
                        minKey = candidateProjected;
                    }
                }

                return min;
            }
        }
    }
}
