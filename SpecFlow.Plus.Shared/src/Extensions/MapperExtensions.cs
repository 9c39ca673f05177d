/*
 * Applies an IMapper across a sequence, either keeping each mapping result as an option or keeping
 * only the successful contents.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services;

namespace SpecFlow.Plus.Shared.Extensions
{
    public static class MapperExtensions
    {
        public static IEnumerable<FSharpOption<TTarget>> Map<TSource, TTarget>(
            this IMapper<TSource, TTarget> mapper,
            IEnumerable<TSource> source) =>
            source?.Select(mapper.Map) ?? Enumerable.Empty<FSharpOption<TTarget>>();

        public static IEnumerable<TTarget> MapAndGetSomes<TSource, TTarget>(
            this IMapper<TSource, TTarget> mapper,
            IEnumerable<TSource> source)
        {
            return mapper.Map(source).GetSomes();
        }
    }
}
