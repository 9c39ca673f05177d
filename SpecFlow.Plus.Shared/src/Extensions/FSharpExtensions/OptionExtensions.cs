/*
 * Adapts F# options for C# code: case tests, wrapping possibly null references, unwrapping with
 * fallbacks, and filtering sequences of options down to their contents. The fallback helpers all
 * route through ValueIfNone, and MapSomes hands off to MapperExtensions.MapAndGetSomes.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Services;

namespace SpecFlow.Plus.Shared.Extensions.FSharpExtensions
{
    public static class OptionExtensions
    {
        public static bool IsSome<T>(this FSharpOption<T> option)
        {
            // The static getter is used because F# represents None as null, so an instance
            // property call on None would throw.
            return FSharpOption<T>.get_IsSome(option);
        }

        public static bool IsNone<T>(this FSharpOption<T> option)
        {
            return FSharpOption<T>.get_IsNone(option);
        }

        public static FSharpOption<T> AsFSharpOption<T>(this T value) where T : class
        {
            return value != null ? FSharpOption<T>.Some(value) : FSharpOption<T>.None;
        }

        public static T ValueIfNone<T>(this FSharpOption<T> option, T value)
        {
            return option.IsNone() ? value : option.Value;
        }

        public static IEnumerable<T> GetSomes<T>(this IEnumerable<FSharpOption<T>> options)
        {
            return options.Where(IsSome).Select(o => o.Value);
        }

        public static T DefaultIfNone<T>(this FSharpOption<T> option)
        {
            return option.ValueIfNone(default);
        }

        public static string EmptyIfNone(this FSharpOption<string> option)
        {
            return option.ValueIfNone(string.Empty);
        }

        public static IEnumerable<FSharpOption<T>> AsOptionEnumerable<T>(this IEnumerable<T> enumerable)
            where T : class
        {
            // A null sequence gives an empty one, and each null element becomes None, so a
            // non-null input keeps its item count.
            return enumerable
                ?.Select(v => v == null ? FSharpOption<T>.None : FSharpOption<T>.Some(v))
                ?? Enumerable.Empty<FSharpOption<T>>();
        }

        public static IEnumerable<TTarget> MapSomes<TSource, TTarget>(
            this IEnumerable<TSource> source,
            IMapper<TSource, TTarget> mapper) =>
            mapper.MapAndGetSomes(source);
    }
}
