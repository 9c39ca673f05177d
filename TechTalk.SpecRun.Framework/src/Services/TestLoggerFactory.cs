/*
 * Creates a file-based test logger for a given path, or returns None when the file system service
 * rejects that path. The logger writes through a text writer factory configured with the path and
 * the shared file system service. The time service is passed to the logger as well.
 */
using ITestLogger = SpecFlow.Plus.Shared.Services.Logging.ITestLogger;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Logging;

namespace TechTalk.SpecRun.Framework.Services
{
    public class TestLoggerFactory : ITestLoggerFactory
    {
        private readonly IFileSystemService _fileSystemService;
        private readonly ITimeService _timeService;

        public TestLoggerFactory(
            IFileSystemService fileSystemService,
            ITimeService timeService)
        {
            _fileSystemService = fileSystemService;
            _timeService = timeService;
        }

        public FSharpOption<ITestLogger> GetFileLoggerForPath(
            string path)
        {
            // An invalid path gives None rather than an exception, so callers must handle having
            // no logger.
            if ( _fileSystemService.IsValidPath(path) )
            {
                return new FileLogger(
                    new FileLoggerTextWriterFactory(
                        new CustomFileLoggerTextWriterFactoryConfiguration(path),
                        _fileSystemService),
                    _timeService);
            }

            return FSharpOption<ITestLogger>.None;
        }
    }
}
