using System.IO;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.Logging
{
    /// <summary>
    /// Writes the log lines to the file of the writer factory, opened on the first line.
    /// </summary>
    public class FileLogger : TestLogger
    {
        private readonly IFileLoggerTextWriterFactory _textWriterFactory;
        private readonly object _synchRoot = new object();
        private TextWriter _textWriter;

        public FileLogger(IFileLoggerTextWriterFactory textWriterFactory, ITimeService timeService) : base(timeService)
        {
            _textWriterFactory = textWriterFactory;
        }

        public override void LogInternal(string message)
        {
            // Test threads log concurrently; the lock serialises opening, writing, flushing and
            // disposing.
            lock (_synchRoot)
            {
                // The writer is opened on the first line, so nothing is opened when nothing is
                // logged.
                if (_textWriter == null)
                {
                    var textWriter = _textWriterFactory.GetTextWriter();
                    if (textWriter == null)
                    {
                        // With no writer the line is dropped, and the factory is asked again on
                        // the next line.
                        return;
                    }

                    _textWriter = textWriter.Value;
                }

                _textWriter.WriteLine(message);
            }
        }

        public override void Flush()
        {
            base.Flush();
            lock (_synchRoot)
            {
                _textWriter?.Flush();
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (_synchRoot)
            {
                _textWriter?.Dispose();
                // Clearing the field makes a line logged after Dispose open a new writer through
                // the factory, instead of writing to the disposed one.
                _textWriter = null;
            }

            base.Dispose(disposing);
        }
    }
}
