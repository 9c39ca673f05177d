/*
 * Derives a product instance id from the stored environment GUID and a SHA-1 hash of the product,
 * machine and user names. The current value hashes the lowercased names. The single legacy value
 * hashes the names as the environment reports them, and the product name is copied from
 * configuration.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    public class ProductInstanceIdBuilder : IProductInstanceIdBuilder
    {
        private readonly IEnvironment _environment;
        private readonly IActivationConfiguration _activationConfiguration;

        public ProductInstanceIdBuilder(IEnvironment environment, IActivationConfiguration activationConfiguration)
        {
            _environment = environment;
            _activationConfiguration = activationConfiguration;
        }
        public ProductInstanceId Build(Guid userEnvironmentId)
        {
            // An empty GUID throws, because it is the value that marks an unset activation record.
            if(userEnvironmentId == Guid.Empty) throw new ArgumentOutOfRangeException(nameof(userEnvironmentId));
            var idPrefix = BuildPrefix(userEnvironmentId);
            var currentIdPostfix = BuildCurrentPostfix();
            var legacyIdPostfix = BuildLegacyPostfix();

            // The prefix is 32 uppercase hex digits without dashes, and the hash adds 40 more, so
            // each value is 72 characters long.
            return new ProductInstanceId
            {
                CurrentValue = $"{idPrefix}{currentIdPostfix}",
                LegacyValues =  new List<string> { $"{idPrefix}{legacyIdPostfix}" },
                ProductName = _activationConfiguration.ProductName
            };
        }

        private static string BuildPrefix(Guid userEnvironmentId) => userEnvironmentId.ToString("N").ToUpperInvariant();

        private string BuildCurrentPostfix() => BuildPostfix(_environment.MachineNameLowerCase, _environment.UserNameLowerCase);

        private string BuildLegacyPostfix() => BuildPostfix(_environment.MachineName, _environment.UserName);

        /// <summary>
        /// A blank machine, user or product name throws instead of hashing an incomplete value.
        /// </summary>
        private string BuildPostfix(string machineName, string userName)
        {
            var productName = _activationConfiguration.ProductName;

            if (string.IsNullOrWhiteSpace(machineName))
                throw new InvalidOperationException("MachineName is not available");
            if (string.IsNullOrWhiteSpace(userName))
                throw new InvalidOperationException("UserName is not available");
            if (string.IsNullOrWhiteSpace(productName))
                throw new InvalidOperationException("ProductName not specified");

            // For example, product P, machine box and user user1 give the hashed text
            // "P//box//user1".
            var stringValue = productName + "//" + machineName + "//" + userName;

            // The UTF-8 bytes are hashed, and each of the 20 hash bytes is written as two
            // uppercase hex digits.
            using (var sha1 = SHA1.Create())
                return string.Concat(Array.ConvertAll(
                    sha1.ComputeHash(Encoding.UTF8.GetBytes(stringValue)),
                    x => x.ToString("X2")));
        }
    }
}
