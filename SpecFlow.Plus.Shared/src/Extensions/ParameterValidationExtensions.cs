/*
 * Guard helper that throws ArgumentNullException, carrying the given parameter name, when the
 * argument is null.
 */
using System;

namespace SpecFlow.Plus.Shared.Extensions
{
    public static class ParameterValidationExtensions
    {
        public static void ThrowIfNull(this object parameter, string parameterName)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
