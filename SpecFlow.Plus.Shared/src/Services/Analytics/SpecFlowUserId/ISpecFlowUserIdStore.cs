/*
 * Provides the user id as a string.
 */
namespace SpecFlow.Plus.Shared.Services.Analytics.SpecFlowUserId
{
    public interface ISpecFlowUserIdStore
    {
        string GetUserId();
    }
}
