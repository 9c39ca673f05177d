/*
 * Maps one value to another, giving None for inputs that yield no result.
 */
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Shared.Services
{
    public interface IMapper<TFrom, TTo>
    {
        FSharpOption<TTo> Map(TFrom source);
    }
}
