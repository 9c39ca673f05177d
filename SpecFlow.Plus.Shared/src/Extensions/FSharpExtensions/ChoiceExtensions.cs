/*
 * Wraps F# two-case choices whose first case holds a value and whose second holds an Error, giving
 * C# callers case tests, payload extraction and construction. The out-parameter tests check the
 * case flag and then pattern-match the concrete case to read its payload, falling back to default
 * when the match fails. GetValueChoice builds on IsValue, while AsValueChoice and AsErrorChoice
 * create the two cases from plain values.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;

namespace SpecFlow.Plus.Shared.Extensions.FSharpExtensions
{
    public static class ChoiceExtensions
    {
        public static bool IsValue<TValue, TErrorDescription>(
            this FSharpChoice<TValue, Error<TErrorDescription>> choice)
        {
            return choice.IsChoice1Of2;
        }

        public static bool IsValue<TValue, TErrorDescription>(
            this FSharpChoice<TValue, Error<TErrorDescription>> choice,
            out TValue value)
        {
            var isValue = choice.IsChoice1Of2;

            if (isValue)
                if (choice
                        is FSharpChoice<TValue,
                        Error<TErrorDescription>>.Choice1Of2
                        valueChoice)
                {
                    value = valueChoice.Item;
                    return isValue;
                }

            // Reached for the error case, or if the flag said value but the match failed; the out
            // value is then default, and the flag is still returned.
            value = default;
            return isValue;
        }

        public static TValue GetValueChoice<TValue, TErrorDescription>(
            this FSharpChoice<TValue, Error<TErrorDescription>> choice)
        {
            if (!choice.IsValue(out var value))
            {
                // An error case ends here with no message, and the error description is discarded.
                throw new System.InvalidOperationException();
            }

            return value;
        }

        public static bool IsError<TValue, TErrorDescription>(
            this FSharpChoice<TValue, Error<TErrorDescription>> choice)
        {
            return choice.IsChoice2Of2;
        }

        public static bool IsError<TValue, TErrorDescription>(
            this FSharpChoice<TValue, Error<TErrorDescription>> choice,
            out TErrorDescription errorDescription)
        {
            var isError = choice.IsChoice2Of2;

            if (isError)
            {
                if (choice
                    is FSharpChoice<TValue,
                    Error<TErrorDescription>>.Choice2Of2
                    errorChoice)
                {
                    // Only the Description of the wrapped Error is passed out, not the Error
                    // object itself.
                    errorDescription = errorChoice.Item.Description;
                    return isError;
                }
            }

            errorDescription = default;
            return isError;
        }

        public static FSharpChoice<TValue, Error<TErrorDescription>>
            AsErrorChoice<TValue, TErrorDescription>(
                this TErrorDescription errorDescription)
        {
            // TValue cannot be inferred from the argument, so callers must name both type
            // arguments explicitly.
            return FSharpChoice<TValue, Error<TErrorDescription>>.NewChoice2Of2(
                new Error<TErrorDescription>(errorDescription));
        }

        public static FSharpChoice<TValue, Error<TErrorDescription>>
            AsValueChoice<TValue, TErrorDescription>(
                this TValue value)
        {
            // Likewise, TErrorDescription cannot be inferred and must be given explicitly.
            return FSharpChoice<TValue, Error<TErrorDescription>>.NewChoice1Of2(value);
        }
    }
}
