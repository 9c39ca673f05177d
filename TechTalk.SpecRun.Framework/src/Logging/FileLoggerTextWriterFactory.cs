/*
 * Opens the configured file through the file system service and wraps the stream in a UTF-8 text
 * writer. The result is an F# option: when the service returns no stream, the factory returns None
 * instead of a writer.
 */
using System.IO;
using System.Text;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services;

namespace TechTalk.SpecRun.Framework.Logging {

    public class FileLoggerTextWriterFactory : IFileLoggerTextWriterFactory {
        private readonly IFileLoggerTextWriterFactoryConfiguration _configuration;
        private readonly IFileSystemService _fileSystemService;

        public FileLoggerTextWriterFactory(IFileLoggerTextWriterFactoryConfiguration configuration, IFileSystemService fileSystemService) {
            _configuration = configuration;
            _fileSystemService = fileSystemService;
        }

        public FSharpOption<TextWriter> GetTextWriter() {
            FSharpOption<Stream> stream = _fileSystemService.CreateWriteStreamForFile(FSharpOption<string>.Some(_configuration.FileName));
            if (OptionExtensions.IsNone(stream)) {
                return FSharpOption<TextWriter>.None;
            }

            // AutoFlush pushes each write straight to the stream, so log lines reach the file
            // without an explicit flush or dispose.
            var writer = new StreamWriter(stream.Value, Encoding.UTF8) { AutoFlush = true };
            return FSharpOption<TextWriter>.Some(writer);
        }
    }
}
