/*
 * Builds the platform URIs for one product instance: an activation URI that varies by
 * ActivationState, and a fetch URI.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Activation.Platform
{
    public interface IActivationPlatformUrlBuilder
    {
        Uri BuildActivationUri(ProductInstanceId productInstanceId, ActivationState activationState);
        Uri BuildFetchUri(ProductInstanceId productInstanceId);
    }
}
