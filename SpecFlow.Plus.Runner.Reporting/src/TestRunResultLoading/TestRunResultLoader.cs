using System.IO;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Results.Dtos;

namespace SpecFlow.Plus.Runner.Reporting.TestRunResultLoading
{
    /// <summary>
    /// Reads the run result the runner wrote: the JSON of a TestRunResultDto, mapped back.
    /// </summary>
    public class TestRunResultLoader : ITestRunResultLoader
    {
        private readonly IFileSystemService _fileSystemService;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IMapper<TestRunResultDto, TestRunResult> _testRunResultMapper;
        private readonly ILogger _logger;

        public TestRunResultLoader(IFileSystemService fileSystemService, IJsonSerializer jsonSerializer,
            IMapper<TestRunResultDto, TestRunResult> testRunResultMapper, ILogger logger)
        {
            _fileSystemService = fileSystemService;
            _jsonSerializer = jsonSerializer;
            _testRunResultMapper = testRunResultMapper;
            _logger = logger;
        }

        public FSharpOption<TestRunResult> LoadTestRunResult(string sourceFilePath)
        {
            // An unreadable file is logged as an error and gives None.
            var content = _fileSystemService.ReadStringFromFile(sourceFilePath.AsFSharpOption());
            if (content.IsNone())
            {
                _logger.Error($"The test run result file '{sourceFilePath}' could not be read.");
                return FSharpOption<TestRunResult>.None;
            }

            // JSON that deserializes to nothing also gives None, but without a log entry. The
            // mapper gives None only for a null DTO.
            var testRunResultDto = _jsonSerializer.Deserialize<TestRunResultDto>(new StringReader(content.Value));
            return testRunResultDto.IsNone() ? FSharpOption<TestRunResult>.None : _testRunResultMapper.Map(testRunResultDto.Value);
        }
    }
}
