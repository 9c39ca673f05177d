/*
 * Creates a file logger for a path, returned as an option so that creation can yield None.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Services.Logging;

namespace SpecFlow.Plus.Shared.Services
{
    public interface ITestLoggerFactory
    {
        FSharpOption<ITestLogger> GetFileLoggerForPath(string path);
    }
}
