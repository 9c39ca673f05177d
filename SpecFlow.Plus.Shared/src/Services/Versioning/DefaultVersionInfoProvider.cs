/*
 * Supplies the product version as a hard-coded constant that is the same on every call.
 */
using SpecFlow.Plus.Shared.Services.Activation;
using SpecFlow.Plus.Shared.Services.Analytics;
using SpecFlow.Plus.Shared.Services.Analytics.SpecFlowUserId;

namespace SpecFlow.Plus.Shared.Services.Versioning;

public class DefaultVersionInfoProvider : IVersionInfoProvider
{
    public string GetVersion() => "3.9.31+57211c592f";
}
