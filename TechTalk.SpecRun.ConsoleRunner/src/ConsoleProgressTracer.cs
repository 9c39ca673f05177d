/*
 * Draws a live block on the console with one row per test thread and a summary row, and redraws it
 * in place by moving the cursor back up and overwriting it. TestRunStarted must be called first:
 * it sizes the per-thread state, draws the first frame and starts a background key watcher.
 * TestStarted and TestFinished then append or replace status letters in a thread's row,
 * TraceMessage sets row or global messages, and TestRunFinished draws the last frame. Every redraw
 * goes through WriteStatus, which throttles output, and WriteMessageOnStatusDisplay, which
 * serializes it under a lock. Ctrl+C sets a shared cancelling flag, which the next TestStarted or
 * TestFinished turns into a TestRunCancelledException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SpecFlow.Plus.Shared.Threading;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestOrchestration;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.ConsoleRunner
{
    /// <summary>
    /// A test tracer implementation that keeps a simple progress window of running tests on the console.
    /// </summary>
    public class ConsoleProgressTracer : ITestRunTracer
    {
        /// <summary>
        /// Colour restored after every coloured write, so each row starts from a known foreground
        /// colour.
        /// </summary>
        private const ConsoleColor DefaultColor = ConsoleColor.Gray;
        private readonly IThreadFactory _threadFactory;

        public ConsoleProgressTracer(IThreadFactory threadFactory)
        {
            _threadFactory = threadFactory;
        }

        public event Action OnClientCancel;

        private bool reportCancellations = true;
        private readonly Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Guards the move-up, write and redraw sequence, so output from concurrent test threads
        /// cannot interleave inside the block.
        /// </summary>
        private readonly object writeStatusSynchRoot = new object();
        /// <summary>
        /// Sets how many rows the block has; ResetPosition moves up threadCount + 1 lines on the
        /// assumption that this count matches what was drawn.
        /// </summary>
        private int threadCount;
        private int testCount;
        private int completedTestCount;
        /// <summary>
        /// Buffer width read once in TestRunStarted and used to truncate, wrap and pad every row,
        /// so resizing the console during a run is not picked up.
        /// </summary>
        private int rowLength;
        /// <summary>
        /// Indexed directly by ThreadId, so thread ids must lie in 0..threadCount-1.
        /// </summary>
        private TestThreadInfo[] testRunStatus;
        /// <summary>
        /// Runs for the whole run and feeds the remaining-time estimate; the other stopwatch is
        /// restarted after each redraw and only drives throttling.
        /// </summary>
        readonly Stopwatch totalTimeStopwatch = new Stopwatch();

        #region Nested DTO class: TestThreadInfo
        /// <summary>
        /// Row state for one thread: a "Thread#n: " prefix, then one letter per finished test and a
        /// '.' for the test currently running.
        /// </summary>
        private class TestThreadInfo
        {
            public readonly StringBuilder Status;
            public TestThreadResult Result = null;
            public string TraceMessage = null;
            public TestItemExecutionResult CurrentTestExecution;

            public TestThreadInfo(int threadId)
            {
                Status = new StringBuilder("Thread#" + threadId + ": ");
            }
        }
        #endregion

        /// <summary>
        /// Cursor repositioning needs a real console, so the tracer is usable only when neither
        /// input nor output is redirected.
        /// </summary>
        public static bool IsEnabled()
        {
            // Off Windows the width is known whenever TERM is set, even without an interactive console.
            return Console.LargestWindowWidth > 0 && !Console.IsInputRedirected && !Console.IsOutputRedirected;
        }

        public void TestRunStarted(TestSuite testSuite, TestProfile testProfile)
        {
            threadCount = testProfile.ExecutionSettings.TestThreadCount;
            testCount = testSuite.GetTestSequence().Count();
            rowLength = Console.BufferWidth;
            // One TestThreadInfo per configured thread, numbered from 0 to match ThreadId.
            testRunStatus = Enumerable.Range(0, threadCount).Select(i => new TestThreadInfo(i)).ToArray();


            Console.WriteLine();
            Console.WriteLine("SpecRun Console Tracer - press CTRL+C to stop before starting the next test");
            Console.WriteLine();
            Console.WriteLine("Discovered {0} tests", testCount);

            // With this set, Ctrl+C arrives as an ordinary key that ConsoleInputWatcher reads,
            // instead of raising CancelKeyPress; Ctrl+Break still raises the event.
            Console.TreatControlCAsInput = true;
            // The handler leaves Cancel false, so after printing its message the process is
            // terminated as usual for Ctrl+Break.
            Console.CancelKeyPress += ConsoleOnCtrlBreakPress;

            ctrlCThread = _threadFactory.CreateBackgroundThread(ConsoleInputWatcher);
            ctrlCThread.Start();

            totalTimeStopwatch.Start();
            stopwatch.Start();
            // The first frame is drawn before isTestStatusOnDisplay is set; from then on
            // ResetPosition can assume the block sits directly above the cursor.
            WriteTestStatus();
            isTestStatusOnDisplay = true;
        }

        private bool cancelling;
        private Thread ctrlCThread;

        /// <summary>
        /// Polls for a key every 250 ms and ends either on Ctrl+C or once cancelling is set by
        /// TestRunFinished.
        /// </summary>
        private void ConsoleInputWatcher()
        {
            while (!cancelling)
            {
                if (Console.KeyAvailable)
                {
                    // Intercepting the key keeps it from being echoed into the status block.
                    ConsoleKeyInfo key = Console.ReadKey(true);
                    if (key.Key == ConsoleKey.C && key.Modifiers == ConsoleModifiers.Control)
                    {
                        ConsoleOnCtrlCPress();
                        return;
                    }
                }
                else
                {
                    Thread.Sleep(250);
                }
            }
        }

        private void ConsoleOnCtrlCPress()
        {
            WriteStatus(null, true);
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.Write("CTRL+C pressed - cancelling... ");
            Console.ForegroundColor = DefaultColor;
            // Only sets a flag and tells the run, so a test that is already running is allowed to
            // finish; the next test a thread gets is skipped.
            cancelling = true;
            if (OnClientCancel != null)
                OnClientCancel();
        }

        private void ConsoleOnCtrlBreakPress(object sender, ConsoleCancelEventArgs consoleCancelEventArgs)
        {
            WriteStatus(null, true);
            Console.WriteLine("CTRL+Break pressed - stopping immediately. To stop test execution gracefully use Ctrl+C.");
        }

        private void ResetPosition()
        {
            // Moves up one line per thread plus one for the summary, back to column 0 of the
            // block's first row.
            Console.SetCursorPosition(0, Console.CursorTop - (threadCount + 1));
        }

        private void WriteTestStatus()
        {
            // Scrolls rows horizontally so the newest letters stay visible. With rowLength 80, the
            // reserved room is min(20, 20) = 20; if the longest status is 70, then 90 ≥ 80 gives
            // position 11, and every row drops its first 11 characters.
            var provisionalStatusLength = testRunStatus.Max(trs => trs.Status.Length);
            provisionalStatusLength += Math.Min(20, rowLength/4);
            var position = provisionalStatusLength < rowLength
                           ? 0
                           : provisionalStatusLength - rowLength + 1;

            foreach (var threadStatus in testRunStatus)
            {
                string status = threadStatus.Status.ToString();
                var text = position == 0
                    ? status
                    : position >= status.Length
                          ? ""
                          : status.Substring(position);

                WriteThreadStatusLine(text, threadStatus);
            }
            if (testCount > 0)
            {
                // Integer percentage; for example, 37 of 120 gives 30%.
                var text = string.Format("{0}% ({1}/{2}) completed", completedTestCount * 100 / testCount, completedTestCount, testCount);
                if (completedTestCount > 0 && completedTestCount < testCount)
                {
                    var percentDone = (double)completedTestCount / testCount;
                    // Elapsed time is truncated to whole seconds. For example, 60 s with 37/120
                    // done gives 60 / 0.3083 ≈ 194, minus 60 = 134 s; that is not under 100, so it
                    // shows (134 + 30) / 60 = 2 minutes, rounded to the nearest minute.
                    var elapsedSeconds = totalTimeStopwatch.ElapsedMilliseconds / 1000;
                    var predictionSeconds = (long)(elapsedSeconds/percentDone) - elapsedSeconds;
                    if (predictionSeconds < 100)
                    {
                        text += string.Format(", {0} seconds remaining", predictionSeconds);
                    }
                    else
                    {
                        text += string.Format(", {0} minutes remaining", (predictionSeconds + 30) / 60);
                    }
                }
                WriteLineWithClean(text);

                try
                {
                    // The title is capped at 1024 characters, and any exception from setting it is
                    // swallowed so drawing continues.
                    Console.Title = text.Length > 1024 ? text.Substring(0, 1024) : text;
                }
                catch (Exception) { }
            }
            else
            {
                // A blank summary line is still written, so the block keeps the threadCount + 1
                // rows that ResetPosition counts on.
                WriteLineWithClean("");
            }
        }

        /// <summary>
        /// The row message is picked by priority: thread error (whole row dark red), then trace
        /// message (cyan), then the current test title (dark cyan, red once its result is an
        /// error).
        /// </summary>
        private void WriteThreadStatusLine(string text, TestThreadInfo threadStatus)
        {
            var defaultFullLineColor = DefaultColor;
            var defaultMessageColor = DefaultColor;

            var threadResult = threadStatus.Result;
            string message = "";
            if (threadResult != null && threadResult.TestThreadError != null)
            {
                message = threadResult.TestThreadError.Message;
                defaultMessageColor = defaultFullLineColor = ConsoleColor.DarkRed;
            }
            else if (!string.IsNullOrEmpty(threadStatus.TraceMessage))
            {
                message = threadStatus.TraceMessage;
                defaultMessageColor = ConsoleColor.Cyan;
            }
            else if (threadStatus.CurrentTestExecution != null)
            {
                message = threadStatus.CurrentTestExecution.ExecutionTitle;
                var target = threadStatus.CurrentTestExecution.TestItemResult.TestNode.TestTarget;
                if (target != TestNode.DEFAULT_TARGET)
                    message = String.Format("{0} (target: {1})", message, target);
                defaultMessageColor = ConsoleColor.DarkCyan;

                if (threadStatus.CurrentTestExecution.Result != null &&
                    threadStatus.CurrentTestExecution.ResultType.GetGroup() == TestNodeResultTypeGroup.Error)
                    defaultMessageColor = ConsoleColor.Red;
            }
            if (message.Length > 0)
            {
                // Newlines are flattened so the message stays on a single console row.
                message = " " + message.Replace(Environment.NewLine, " ").Replace('\n', ' ');
                text = text.TrimEnd();
            }

            Console.ForegroundColor = defaultFullLineColor;
            // Each status letter gets its own colour; the "Thread#n: " prefix contains none of
            // these letters, so it keeps the row colour.
            foreach (var ch in text)
            {
                switch (ch)
                {
                    default:
                        Console.ForegroundColor = defaultFullLineColor;
                        break;
                    case 'S': // success
                        Console.ForegroundColor = ConsoleColor.Green;
                        break;
                    case 'E': // error
                        Console.ForegroundColor = ConsoleColor.Red;
                        break;
                    case 'I': // skipped/inconclusive
                    case 'W': // warning
                    case '?': // no result/unknown
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        break;
                    case 'P': // pending
                        Console.ForegroundColor = ConsoleColor.DarkMagenta;
                        break;
                }
                Console.Write(ch);
            }

            // The message is cut so letters plus message fit in rowLength - 1 columns.
            if (message.Length > rowLength - text.Length - 1)
                message = message.Substring(0, rowLength - text.Length - 1);

            Console.ForegroundColor = defaultMessageColor;
            Console.Write(message);
            Console.ForegroundColor = DefaultColor;
            // Padding to rowLength - 1 erases leftovers from a longer previous frame without the
            // cursor wrapping on the last column.
            Console.WriteLine(new string(' ', rowLength - text.Length - message.Length - 1));
        }

        /// <summary>
        /// Splits text into lines, wraps each at rowLength - 1 with continuation lines indented two
        /// spaces, and pads every piece. For example, at width 80 a 100-character line becomes 79
        /// characters, then "  " plus 21 characters padded with 56 spaces.
        /// </summary>
        private void WriteLineWithClean(string text, string prefix = "", string nextLinePrefix = null, TextWriter resultWriter = null)
        {
            resultWriter = resultWriter ?? Console.Out;
            text = text.Replace(Environment.NewLine, "\n");
            var lines = text.Split('\n');

            nextLinePrefix = nextLinePrefix ?? prefix;
            bool isFirstLine = true;
            foreach (var line in lines)
            {
                var textToWrite = (isFirstLine ? prefix : nextLinePrefix) + line;
                isFirstLine = false;
                while (textToWrite.Length >= rowLength)
                {
                    resultWriter.WriteLine(textToWrite.Substring(0, rowLength - 1));
                    textToWrite = "  " + textToWrite.Substring(rowLength - 1);
                }
                resultWriter.Write(textToWrite);
                resultWriter.WriteLine(new string(' ', rowLength - textToWrite.Length - 1));
            }
        }


        public void TestRunFinished(TestRunResult testRunResult)
        {
            // The watcher thread may still be polling, so it is told to stop (it leaves at its next
            // poll) before the final status is drawn; the reference is cleared so a second call
            // does nothing.
            if (ctrlCThread != null)
            {
                if (ctrlCThread.IsAlive)
                    cancelling = true;
                ctrlCThread = null;
            }

            // A final forced frame leaves the block on screen; clearing the flag makes later
            // global trace messages print as plain lines.
            WriteStatus(null, true);
            isTestStatusOnDisplay = false;

            Console.WriteLine();
            Console.WriteLine("Done.");
            if (testRunResult.FrameworkError != null)
            {
                Console.WriteLine(testRunResult.FrameworkError);
            }
        }

        public void TestThreadStarted(TestThreadResult testThreadResult)
        { }

        public void TestThreadFinished(TestThreadResult testThreadResult)
        {
            // Clearing the trace message lets the row show the thread error, or nothing; the
            // redraw is forced only when there is an error.
            testRunStatus[testThreadResult.ThreadId].TraceMessage = "";
            testRunStatus[testThreadResult.ThreadId].Result = testThreadResult;
            WriteStatus(null, testThreadResult.TestThreadError != null);
        }

        private void WriteStatus(TestItemExecutionResult errorResult, bool force = false)
        {
            // Unforced redraws without an error are dropped if the last redraw was under 200 ms
            // ago.
            if (!force && errorResult == null && stopwatch.ElapsedMilliseconds < 200)
                return;

            WriteMessageOnStatusDisplay(() =>
                {
                    if (errorResult != null)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        // Errors go to standard error with an "[ERROR] " prefix; continuation
                        // lines use eight spaces to line up with it, and the stack trace is
                        // indented two spaces.
                        WriteLineWithClean(errorResult.TestItemResult.Title + ": " + errorResult.Result.Error, "[ERROR] ", "        ", Console.Error);
                        if (!string.IsNullOrEmpty(errorResult.Result.StackTrace))
                        {
                            Console.ForegroundColor = ConsoleColor.DarkRed;
                            WriteLineWithClean(errorResult.Result.StackTrace, "  ", resultWriter: Console.Error);
                        }
                        Console.ForegroundColor = DefaultColor;
                    }
                });

            // Restarted after every redraw, forced ones included, so throttling counts from the
            // latest frame.
            stopwatch.Restart();
        }

        private void WriteMessageOnStatusDisplay(Action statusWriter)
        {
            lock (writeStatusSynchRoot)
            {
                // The statusWriter output lands where the block's top row was, and the block is
                // then redrawn below it, pushing the block down.
                ResetPosition();
                statusWriter();
                WriteTestStatus();
            }
        }

        public void TestStarted(TestItemExecutionResult testItemExecutionResult)
        {
            // Items with a negative ThreadId have no row and are ignored here, although
            // TestFinished still counts them as completed.
            if (testItemExecutionResult.ThreadId < 0)
                return;

            var threadStatus = testRunStatus[testItemExecutionResult.ThreadId];
            // If a trace message was showing, the redraw is forced so the stale message is cleared
            // at once.
            bool hadTraceMessage = !string.IsNullOrEmpty(threadStatus.TraceMessage);
            threadStatus.TraceMessage = "";
            // The '.' marks the running test; TestFinished removes the last character and appends
            // the result letter in its place.
            threadStatus.Status.Append('.');
            threadStatus.CurrentTestExecution = testItemExecutionResult;
            WriteStatus(null, hadTraceMessage);
            // Cancellation is checked after the row is updated, so the exception is thrown out of
            // this call into the caller.
            EvaluateCancelling();
        }

        public void TestFinished(TestItemExecutionResult testItemExecutionResult)
        {
            // Only execution index 0 is counted, so a test executed more than once adds one to the
            // completed total.
            if (testItemExecutionResult.TestItemExecutionIndex == 0)
                Interlocked.Increment(ref completedTestCount);

            if (testItemExecutionResult.ThreadId < 0)
                return;

            var threadStatus = testRunStatus[testItemExecutionResult.ThreadId];
            threadStatus.TraceMessage = "";
            var status = threadStatus.Status;
            if (status.Length > 0)
                status.Remove(status.Length - 1, 1);
            else
                Console.WriteLine("finish without start: {0}", testItemExecutionResult.TestItemResult.Id);

            switch (testItemExecutionResult.Result.ResultType.GetGroup())
            {
                case TestNodeResultTypeGroup.Success:
                    status.Append(testItemExecutionResult.Result.ResultType == TestNodeResultType.Ignored ? 'I' : 'S');
                    break;
                case TestNodeResultTypeGroup.Pending:
                    status.Append('P');
                    break;
                case TestNodeResultTypeGroup.Warning:
                    status.Append('W');
                    break;
                case TestNodeResultTypeGroup.Error:
                case TestNodeResultTypeGroup.UserCancelled:
                    status.Append('E');
                    break;
                default:
                    status.Append('?');
                    break;
            }
            
            // The error printout happens only for the Error group; a user-cancelled test gets an
            // 'E' but no printout.
            WriteStatus(testItemExecutionResult.Result.ResultType.GetGroup() == TestNodeResultTypeGroup.Error ? testItemExecutionResult : null);
            // Cleared after the redraw, so the finished test's title stays on the row until the
            // next frame.
            threadStatus.CurrentTestExecution = null;
            EvaluateCancelling();
        }

        /// <summary>
        /// Once called, EvaluateCancelling never throws, even while cancelling.
        /// </summary>
        public void StopReportingCancellations()
        {
            reportCancellations = false;
        }

        private bool isTestStatusOnDisplay = false;

        public void TraceMessage(int testThreadId, string message)
        {
            // Negative ids carry run-wide messages: they are written above the block while it is
            // displayed, otherwise as a plain line.
            if (testThreadId < 0)
            {
                if (isTestStatusOnDisplay)
                {
                    WriteMessageOnStatusDisplay(() => WriteLineWithClean(message));
                }
                else
                {
                    Console.WriteLine(message);
                }
            }
            else
            {
                // A per-thread message replaces that row's text in cyan and forces a redraw.
                testRunStatus[testThreadId].TraceMessage = message;
                WriteStatus(null, true);
            }
        }

        public void TraceError(int testThreadId, string message)
        {
            // Errors take the same path as messages, so they are shown in cyan with an "ERROR: "
            // prefix, not in red.
            TraceMessage(testThreadId, "ERROR: " + message);
        }

        /// <summary>
        /// Throws into the TestStarted or TestFinished caller while cancelling is set and reporting
        /// is still enabled.
        /// </summary>
        private void EvaluateCancelling()
        {
            if (!reportCancellations)
                return;

            if (cancelling)
            {
                throw new TestRunCancelledException();
            }
        }
    }
}
