/*
 * Fetches an activation token for a product instance and builds its activation URI, which depends
 * on whether a legacy license exists.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Activation.Platform
{
    public interface IActivationPlatformClient
    {
        string FetchActivationToken(ProductInstanceId productInstanceId);
        Uri BuildActivationUri(ProductInstanceId productInstanceId, bool hasLegacyLicense);
    }
}
