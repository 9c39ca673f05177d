/*
 * Exposes whether debug logging is switched on.
 */
namespace SpecFlow.Plus.Shared.Services.Logging
{
    public interface ILoggingConfig
    {
        bool DebugLogging { get; }
    }
}
