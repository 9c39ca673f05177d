/*
 * Builds a ProductInstanceId from a user environment GUID.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Activation
{
    public interface IProductInstanceIdBuilder
    {
        ProductInstanceId Build(Guid userEnvironmentId);
    }
}
