/*
 * Checks an activation token's signature against an embedded RSA public key and returns the
 * decoded JWT, or null when validation fails. Audience, issuer and lifetime are not checked, so
 * only the signature and the token format decide the outcome.
 */
namespace SpecFlow.Plus.Shared.Services.Activation.Token
{
    using System;
    using System.IdentityModel.Tokens.Jwt;
	using System.Security.Cryptography;
    using System.Xml;
    using Microsoft.IdentityModel.Tokens;
    using Logging;

	public class ActivationTokenJwtValidator: IActivationTokenJwtValidator
    {
        private readonly ILogger _logger;

        public ActivationTokenJwtValidator(ILogger logger)
        {
            _logger = logger;
        }

        public JwtSecurityToken Validate(string token)
        {
            // An empty token throws rather than returning null.
            if(string.IsNullOrEmpty(token)) throw new ArgumentNullException(nameof(token));

            // The key is rebuilt from XML on every call.
            var rsa = LoadRsa();

            try
            {
                var tokenHandler = new JwtSecurityTokenHandler();
                tokenHandler.ValidateToken(
                    token, 
                    new TokenValidationParameters
                    {
                        IssuerSigningKey = new RsaSecurityKey(rsa), 
                        ValidateAudience = false,
                        ValidateIssuer = false,
                        ValidateLifetime = false
                    }, out var decodedToken);

                // The out token is cast, so a validated token that is not a JwtSecurityToken gives
                // null.
                return decodedToken as JwtSecurityToken;
            }
            catch (Exception e)
            {
                // Any validation exception is logged at info level and becomes null, which the
                // reader turns into no data.
                _logger.Info($"Token validation error: {e.Message}");
                return null;
            }
        }

		/// <summary>
		/// Tries the built-in XML import first and falls back to the local parser when the runtime
		/// throws PlatformNotSupportedException.
		/// </summary>
		private static RSA LoadRsa()
        {
            var rsa = RSA.Create();

            try
            {
                rsa.FromXmlString(PublicKey.Xml);
            }
            catch (PlatformNotSupportedException)
            {
                // This is called as a static method because the instance method FromXmlString
                // would otherwise be chosen over the extension.
                RSAKeyExtensions.FromXmlString(rsa, PublicKey.Xml);
            }

            return rsa;
        }

        private static class PublicKey
        {
            /// <summary>
            /// A public key in XML form, holding only a base64 modulus and exponent.
            /// </summary>
            public const string Xml =
                "<RSAKeyValue><Modulus>vK3l1ZBdGOjxQU5Fd0cJ1QOVvkBNrovNHMskdBL17ojWcKiv7XrA85wJmq1kqm5Bfik/z66u5/GlEY1333RDZ+UqkymYocs9O8wpdTSc/jjIw/PWKNxB3Q1IOjRDY3iNggY5dYVfevE+hBuopavC4QHGdA37YfKi6OZEPRoMUwy5jpp5dAO+zcZUnfw4f398RyX76HCUMdHBnaFZLzUKjImTYHtBNupW78OWgsxgRxJFZB8YyI8YY7849asAbZqmqFTlSms+MidjKU0M3ku7Ec0wcZOB+hQwi0j+KSmsY6H6xrJHOH5CT7OQfnSqI0dMCOCEd29DXIvOkorrVenctw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        }
    }
}
