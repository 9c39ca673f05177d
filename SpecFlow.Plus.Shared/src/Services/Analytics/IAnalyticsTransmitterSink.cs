/*
 * Asynchronously sends one analytics event tagged with a user id and returns a result.
 */
using System.Threading.Tasks;
using SpecFlow.Plus.Shared.ResultModel;

namespace SpecFlow.Plus.Shared.Services.Analytics
{
    public interface IAnalyticsTransmitterSink
    {
        Task<IResult> TransmitEvent(IAnalyticsEvent analyticsEvent, string userId);
    }
}
