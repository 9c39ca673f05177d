/*
 * Validates a raw token string and returns it parsed as a JWT.
 */
using System.IdentityModel.Tokens.Jwt;

namespace SpecFlow.Plus.Shared.Services.Activation.Token
{
    public interface IActivationTokenJwtValidator
    {
        JwtSecurityToken Validate(string token);
    }
}
