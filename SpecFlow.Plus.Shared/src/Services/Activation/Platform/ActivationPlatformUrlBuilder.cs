/*
 * Builds the platform addresses for activation from the configured base URL and product name plus
 * the instance id. Only CurrentValue of the id is used, and its legacy values play no part here.
 */
namespace SpecFlow.Plus.Shared.Services.Activation.Platform
{
    using System;
    public class ActivationPlatformUrlBuilder : IActivationPlatformUrlBuilder
    {
        private readonly IActivationConfiguration _activationConfigurationObject;

        public ActivationPlatformUrlBuilder(IActivationConfiguration activationConfigurationObject)
        {
            _activationConfigurationObject = activationConfigurationObject;
        }

        /// <summary>
        /// A null id throws before any address is built.
        /// </summary>
        public Uri BuildActivationUri(ProductInstanceId productInstanceId, ActivationState activationState)
        {
            if(productInstanceId == null) throw new ArgumentNullException(nameof(productInstanceId));
            var baseUrl = _activationConfigurationObject.PlatformBaseUrl;
            var productName = _activationConfigurationObject.ProductName;

            // The enum renders by name, giving a path ending in
            // /clientactivation/welcome/{product}/{id}/WithoutLegacyLicense. The Uri constructor
            // throws UriFormatException if the combined text is not a valid absolute URI.
            return new Uri($"{baseUrl}/clientactivation/welcome/{productName}/{productInstanceId.CurrentValue}/{activationState}");
        }

        public Uri BuildFetchUri(ProductInstanceId productInstanceId)
        {
            if (productInstanceId == null) throw new ArgumentNullException(nameof(productInstanceId));
            var baseUrl = _activationConfigurationObject.PlatformBaseUrl;
            var productName = _activationConfigurationObject.ProductName;

            // The fetch path has no state segment, so one address serves both activation states.
            return new Uri($"{baseUrl}/api/activation/{productName}/{productInstanceId.CurrentValue}");
        }
    }
}
