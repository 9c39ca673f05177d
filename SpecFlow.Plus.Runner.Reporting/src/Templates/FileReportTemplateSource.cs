using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services;

namespace SpecFlow.Plus.Runner.Reporting.Templates
{
    public class FileReportTemplateSource : IReportTemplateSource
    {
        private readonly IFileSystemService _fileSystemService;

        public FileReportTemplateSource(string filePath, IFileSystemService fileSystemService)
        {
            Name = filePath;
            _fileSystemService = fileSystemService;
        }

        public string Name { get; }

        /// <summary>
        /// The name doubles as the path that is read. Whatever the file system service returns,
        /// None included, is passed straight through.
        /// </summary>
        public FSharpOption<string> LoadTemplate()
        {
            return _fileSystemService.ReadStringFromFile(Name.AsFSharpOption());
        }
    }
}
