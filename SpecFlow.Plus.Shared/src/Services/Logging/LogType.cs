/*
 * Severity of a log message: debug, info or error.
 */
namespace SpecFlow.Plus.Shared.Services.Logging
{
    public enum LogType
    {
        Debug,
        Info,
        Error,
    }
}
