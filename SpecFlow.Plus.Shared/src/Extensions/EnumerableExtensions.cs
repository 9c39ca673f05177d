/*
 * Small sequence helpers that treat a null sequence as empty and build lazy sequences by repeating
 * or extending values.
 */
using System.Collections.Generic;
using System.Linq;

namespace SpecFlow.Plus.Shared.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Lazy and endless, so the caller has to bound it; for example, Take(3) yields the value
        /// three times.
        /// </summary>
        public static IEnumerable<T> AsInfinitelyRepeatedEnumerable<T>(this T value)
        {
            while (true) yield return value;
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            return !enumerable.HasItems();
        }

        public static bool HasItems<T>(this IEnumerable<T> enumerable)
        {
            // Null propagation makes a null sequence count as having no items.
            return enumerable?.Any() == true;
        }

        public static IEnumerable<T> Append<T>(this IEnumerable<T> enumerable, T valueToAppend)
        {
            foreach (var element in enumerable)
                yield return element;

            yield return valueToAppend;
        }
    }
}
