/*
 * Test outcome codes grouped by hundreds: running and success below 200, ignored at 210, pending
 * at 310, nothing-to-run and skipped in the 400s, failures in the 500s, errors in the 600s and
 * invalid license at 999. C# has no octal literals, so 010 is ten, which makes Running 10 and
 * Succeeded 110. Aliases share their target's value.
 */
using System;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Results
{
    [Serializable]
    public enum TestNodeResultType
    {
        Unknown                 = 0,
        Running                 = 000 + 010,
        Succeeded               = 000 + 110, 
        Success                 = Succeeded,
        Passed                  = Succeeded,
        Ignored                 = 200 + 010, 
        Pending                 = 300 + 010, 
        NothingToRun            = 400 + 010,
        Skipped                 = 400 + 020, 
        Inconclusive            = 500 + 010, 
        CleanupFailed           = 500 + 020,
        RandomlyFailed          = 500 + 030, 
        Failed                  = 500 + 040,
        InitializationFailed    = 500 + 050, 
        FrameworkError          = 600 + 010, 
        ConfigurationError      = 600 + 020,
        Error                   = ConfigurationError,
        InvalidLicense          = 999,
        SpecRunError            = InvalidLicense
    }
}
