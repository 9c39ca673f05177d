/*
 * Prints plain console progress for a test run: a banner when the run starts, one line per test
 * item and "Done." at the end. TraceStart writes the item's type, title and parent titles but
 * leaves the line open, so each TraceStart must be followed by TraceStop, which completes the line
 * with the result and thread. Failed items also get an "[ERROR] " line and an indented stack
 * trace.
 */
using System;
using System.Linq;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.ConsoleRunner
{
    public class SimplifiedConsoleProgressTracer : StartStopTracerBase
    {
        public override void TestRunStarted(TestSuite testSuite, TestProfile testProfile)
        {
            base.TestRunStarted(testSuite, testProfile);
            Console.WriteLine();
            Console.WriteLine("Test run started");
            Console.WriteLine();
        }

        public override void TestRunFinished(TestRunResult testRunResult)
        {
            base.TestRunFinished(testRunResult);
            Console.WriteLine();
            Console.WriteLine("Done.");
        }

        protected override void TraceStart(TestItemExecutionResult testItemExecutionResult)
        {
            var testNode = testItemExecutionResult.TestItemResult.TestNode;
            // Skip(1) drops the first parent title from the list shown after "in".
            Console.Write("{0}: {1} (in {2})... ", testNode.Type, testNode.Title, string.Join(", ", testItemExecutionResult.TestItemResult.ParentTitles.Skip(1)));
        }

        /// <summary>
        /// This finishes the line that TraceStart left open. Stack traces are printed only for
        /// results in the failure group.
        /// </summary>
        protected override void TraceStop(TestItemExecutionResult testItemExecutionResult)
        {
            // The format indices are swapped, so the thread id prints before the result type, for
            // example "Done on thread #3: Error."
            Console.WriteLine("Done on thread #{1}: {0}.", testItemExecutionResult.ResultType, testItemExecutionResult.ThreadId);
            if (testItemExecutionResult.Result.ResultType.GetGroup() == TestNodeResultTypeGroup.Failure)
            {
                WriteLineWithPrefix(testItemExecutionResult.TestItemResult.Title + ": " + testItemExecutionResult.Result.Error, "[ERROR] ");
                if (!string.IsNullOrEmpty(testItemExecutionResult.Result.StackTrace))
                {
                    WriteLineWithPrefix(testItemExecutionResult.Result.StackTrace, "  ");
                }
            }
        }

        private void WriteLineWithPrefix(string text, string prefix = "")
        {
            // to transform all newlines in \n
            text = text.Replace(Environment.NewLine, "\n");
            // Turning Environment.NewLine into "\n" before splitting means each line gets the
            // prefix. For example, "a\r\nb" with prefix "  " prints "  a" and "  b", with no stray
            // "\r" left on Windows.
            foreach (string textToPrint in text.Split('\n'))
            {
                Console.WriteLine(prefix + textToPrint);
            }
        }
    }
}
