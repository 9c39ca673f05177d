using System;
using System.IO;
using System.Text;

namespace TechTalk.SpecRun.Framework.Tracing
{
    /// <summary>
    /// While it lives, what the current thread writes to the console goes to its trace as business messages.
    /// The console is shared by the process, so one writer sends each test thread's output to that thread's
    /// collector and any other output to the console it replaced; the last redirector disposed puts that back.
    /// </summary>
    public class TraceConsoleRedirector : IDisposable
    {
        private static readonly object _lock = new object();
        private static int _redirectorCount;
        private static TextWriter _originalOut;
        [ThreadStatic] private static ITraceEventCollector _threadTraceEventCollector;

        private readonly ITraceEventCollector _previousTraceEventCollector;

        public TraceConsoleRedirector(ITraceEventCollector traceEventCollector)
        {
            _previousTraceEventCollector = _threadTraceEventCollector;
            _threadTraceEventCollector = traceEventCollector;
            lock (_lock)
            {
                if (_redirectorCount++ == 0)
                {
                    _originalOut = Console.Out;
                    Console.SetOut(new TraceWriter());
                }
            }
        }

        public void Dispose()
        {
            _threadTraceEventCollector = _previousTraceEventCollector;
            lock (_lock)
            {
                if (--_redirectorCount == 0)
                    Console.SetOut(_originalOut);
            }
        }

        private class TraceWriter : TextWriter
        {
            public override Encoding Encoding => Encoding.UTF8;

            public override void Write(char value) => Write(value.ToString());

            public override void Write(string value)
            {
                if (_threadTraceEventCollector == null)
                    _originalOut.Write(value);
                else
                    _threadTraceEventCollector.WriteBusinessMessage(value, false);
            }

            public override void WriteLine(string value)
            {
                if (_threadTraceEventCollector == null)
                    _originalOut.WriteLine(value);
                else
                    _threadTraceEventCollector.WriteBusinessMessage(value, true);
            }
        }
    }
}
