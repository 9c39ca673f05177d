/*
 * Checks stored activation data against the running product instance. The checks run in a fixed
 * order and the first one that fails returns its Failure. Missing fields are checked first, then
 * the token is decoded by the token reader, then the product name, then the instance id.
 */
using System;
using System.Linq;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services.Activation.Token;
using DM = SpecFlow.Plus.Shared.ResultModel;

namespace SpecFlow.Plus.Shared.Services.Activation
{
    public class ActivationDataValidator : IActivationDataValidator
    {
        private readonly IActivationTokenReader _activationTokenReader;

        public ActivationDataValidator(IActivationTokenReader activationTokenReader)
        {
            _activationTokenReader = activationTokenReader;
        }

        /// <summary>
        /// Null arguments throw. Any other problem comes back as a Failure carrying a message
        /// rather than as an exception.
        /// </summary>
        public DM.IResult Validate(ActivationData activationData, ProductInstanceId productInstanceId)
        {
            if (activationData == null) { throw new ArgumentNullException(nameof(activationData)); }
            if (productInstanceId == null) { throw new ArgumentNullException(nameof(productInstanceId)); }

            if (activationData.UserEnvironmentId == Guid.Empty)
            {
                return new Failure("UserEnvironmentId is empty.");
            }

            if (string.IsNullOrEmpty(activationData.ActivationToken))
            {
                return new Failure("ActivationToken is empty.");
            }

            // The token is only read after the emptiness check, so the reader never receives a
            // null or empty string from here.
            ActivationTokenData tokenData = _activationTokenReader.Read(activationData.ActivationToken);
            if (tokenData == null)
            {
                return new Failure("ActivationToken is null.");
            }

            // Comparison ignores case under the invariant culture, so a token naming
            // "specflow+runner" matches "SpecFlow+Runner".
            if (!string.Equals(tokenData.ProductName, productInstanceId.ProductName, StringComparison.InvariantCultureIgnoreCase))
            {
                return new Failure("ProductName does not match.");
            }

            // A match on either the current id or any legacy id is enough. For example, a token id
            // "abc" passes when CurrentValue is "xyz" but LegacyValues contains "ABC". Only when
            // both comparisons miss is a Failure returned.
            if (!string.Equals(tokenData.ProductInstanceId, productInstanceId.CurrentValue, StringComparison.InvariantCultureIgnoreCase)
                &&
                !productInstanceId.LegacyValues.Any(value => value.Equals(tokenData.ProductInstanceId, StringComparison.InvariantCultureIgnoreCase)))
            {
                return new Failure("ProductInstanceId does not match.");
            }

            return new Success();
        }
    }

    /// <summary>
    /// Carries no data of its own beyond the base Exception.
    /// </summary>
    public class ActivationException : Exception
    {
    }
}
