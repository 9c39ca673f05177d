/*
 * Turns an activation token string into ActivationTokenData. The JWT validator checks the token
 * first, then four named claims are read from it. A token that fails validation yields null
 * instead of data.
 */
namespace SpecFlow.Plus.Shared.Services.Activation.Token
{
    using System;
    using System.IdentityModel.Tokens.Jwt;
    using System.Linq;

    public class ActivationTokenReader : IActivationTokenReader
    {
        private readonly IActivationTokenJwtValidator _activationTokenJwtValidator;

        public ActivationTokenReader(IActivationTokenJwtValidator activationTokenJwtValidator)
        {
            _activationTokenJwtValidator = activationTokenJwtValidator;
        }

        public ActivationTokenData Read(string token)
        {
            // An empty token throws here, before the validator is called.
            if (string.IsNullOrEmpty(token)) throw new ArgumentNullException(nameof(token));

            var validatedToken = _activationTokenJwtValidator.Validate(token);
            if (validatedToken == null) return null;
            
            return BuildTokenData(validatedToken);
        }

        private ActivationTokenData BuildTokenData(JwtSecurityToken jwtSecurityToken)
        {
            return new ActivationTokenData
            {
                Version = GetClaimValue<int>(jwtSecurityToken, Claims.Version),
                ProductName = GetClaimValue<string>(jwtSecurityToken, Claims.ProductName),
                ProductInstanceId = GetClaimValue<string>(jwtSecurityToken, Claims.ProductInstanceId),
                AccountTelemetryId = GetClaimValue<string>(jwtSecurityToken, Claims.AccountTelemetryId)
            };
        }

        private T GetClaimValue<T>(JwtSecurityToken jwtSecurityToken, string claimType)
        {
            // Takes the first claim whose type matches exactly, so later duplicates are ignored. A
            // missing claim gives the default: 0 for Version and null for the strings.
            var claim = jwtSecurityToken.Claims.FirstOrDefault(c => c.Type == claimType);
            if (claim == null) return default(T);
            // ChangeType converts the claim text, so a Version of "2" becomes 2. Non-numeric text
            // throws FormatException out of Read.
            return (T)Convert.ChangeType(claim.Value, typeof(T));
        }

        /// <summary>
        /// Claim names must match the token's claim types exactly, including case, because matching
        /// uses ordinal string equality.
        /// </summary>
        public static class Claims
        {
            public const string Version = "Version";
            public const string ProductName = "ProductName";
            public const string ProductInstanceId = "ProductInstanceId";
            public const string AccountTelemetryId = "AccountTelemetryId";
        }
    }
}
