/*
 * Sends analytics events: activation events synchronously for a given product instance, and
 * runtime events asynchronously, each returning a result.
 */
using System.Threading.Tasks;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services.Activation;

namespace SpecFlow.Plus.Shared.Services.Analytics
{
    public interface IAnalyticsTransmitter
    {
        IResult TransmitActivationEvent(ProductInstanceId productInstanceId, IAnalyticsEvent analyticsEvent);
        Task<IResult> TransmitRuntimeEvent(IAnalyticsEvent runtimeEvent);
    }
}
