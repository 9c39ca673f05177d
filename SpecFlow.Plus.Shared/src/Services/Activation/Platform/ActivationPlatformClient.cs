/*
 * Talks to the activation platform over HTTP. It fetches the activation token for a product
 * instance and builds the link where the user activates. When fetching, a missing token and a
 * failed request differ only in analytics, and both return null.
 */
namespace SpecFlow.Plus.Shared.Services.Activation.Platform
{
    using System;
    using System.Net;
    using System.Text;
    using Http;
    using Analytics;

    public class ActivationPlatformClient : IActivationPlatformClient
    {
        private readonly IActivationPlatformUrlBuilder _activationPlatformUrlBuilder;
        private readonly IHttpClientProvider _httpClientProvider;
        private readonly IAnalyticsTransmitter _analyticsTransmitter;

        public ActivationPlatformClient(
            IActivationPlatformUrlBuilder activationPlatformUrlBuilder,
            IHttpClientProvider httpClientProvider,
            IAnalyticsTransmitter analyticsTransmitter)
        {
            _activationPlatformUrlBuilder = activationPlatformUrlBuilder;
            _httpClientProvider = httpClientProvider;
            _analyticsTransmitter = analyticsTransmitter;
        }

        public string FetchActivationToken(ProductInstanceId productInstanceId)
        {
            if(productInstanceId == null) throw new ArgumentNullException(nameof(productInstanceId));
            var fetchAcvationTokenUri = _activationPlatformUrlBuilder.BuildFetchUri(productInstanceId);

            // The response may itself be null, and that case is handled as a failure below.
            var result = _httpClientProvider.GetString(fetchAcvationTokenUri);

            // A successful response body is the token and is returned unchanged. The caller
            // rejects empty or whitespace values.
            if (result != null && result.Success)
            {
                return result.Value;
            }

            // A 404 is an expected outcome and returns null without any analytics event.
            if (result != null && result.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            // Any other outcome, including a null response, reports TokenFetchFailed before
            // returning null.
            _analyticsTransmitter.TransmitActivationEvent(productInstanceId, new GenericEvent("TokenFetchFailed"));
            return null;
        }

        public Uri BuildActivationUri(ProductInstanceId productInstanceId, bool hasLegacyLicense)
        {
            // The flag picks the activation state that becomes the last segment of the link.
            var activationState = hasLegacyLicense
                ? ActivationState.WithLegacyLicense
                : ActivationState.WithoutLegacyLicense;
            return _activationPlatformUrlBuilder.BuildActivationUri(productInstanceId, activationState);
        }
    }
}
