/*
 * Debug logging is on whenever the SPECFLOW_PLUS_DEBUG_LOGGING environment variable exists, and
 * the variable is read again on each access.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Logging;

public class LoggingConfig : ILoggingConfig
{
    public const string SpecflowPlusDebugLogging = "SPECFLOW_PLUS_DEBUG_LOGGING";

    public bool DebugLogging => Environment.GetEnvironmentVariable(SpecflowPlusDebugLogging) != null;
}
