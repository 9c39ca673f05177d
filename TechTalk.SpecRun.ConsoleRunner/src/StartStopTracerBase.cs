/*
 * Orders the start and stop notifications for test items before passing them to a subclass's
 * TraceStart and TraceStop. In a single-thread run, items with a negative ThreadId are queued and
 * replayed in order after the next traced finish or at the end of the run. In a multi-thread run
 * nothing is queued, and an item's start is traced together with its stop when it finishes.
 * TestRunStarted sets the thread mode, so it has to be called before any item events.
 */
using System;
using System.Collections.Generic;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.ConsoleRunner
{
    public abstract class StartStopTracerBase : ITestRunTracer
    {
        private bool multipleThreads;
        /// <summary>
        /// The accessors discard handlers, so subscribing has no effect and the event is never
        /// raised.
        /// </summary>
        public event Action OnClientCancel
        {
            add { }
            remove { }
        }

        private enum StartStopEvent
        {
            Start,
            Stop
        }
        /// <summary>
        /// Keeps start and stop events in arrival order so that the replay preserves their
        /// sequence.
        /// </summary>
        private readonly Queue<KeyValuePair<StartStopEvent, TestItemExecutionResult>> delayedTestStarts = new Queue<KeyValuePair<StartStopEvent, TestItemExecutionResult>>();

        public virtual void TestRunStarted(TestSuite testSuite, TestProfile testProfile)
        {
            // A thread count of 1 counts as single-thread; 2 or more switches to tracing at finish
            // time.
            multipleThreads = testProfile.ExecutionSettings.TestThreadCount > 1;
        }

        public virtual void TestRunFinished(TestRunResult testRunResult)
        {
            // Queued events are traced before a framework error is printed.
            FlushDelayedStarts();
            if (testRunResult.FrameworkError != null)
            {
                Console.WriteLine(testRunResult.FrameworkError);
            }
        }

        public virtual void TestThreadStarted(TestThreadResult testThreadResult)
        {
        }

        public virtual void TestThreadFinished(TestThreadResult testThreadResult)
        {
        }

        /// <summary>
        /// In multi-thread mode nothing is traced here; TestFinished traces the start instead.
        /// </summary>
        public void TestStarted(TestItemExecutionResult testItemExecutionResult)
        {
            if (IsDelayable(testItemExecutionResult))
            {
                delayedTestStarts.Enqueue(new KeyValuePair<StartStopEvent, TestItemExecutionResult>(StartStopEvent.Start, testItemExecutionResult));
            }
            else if (!multipleThreads)
            {
                TraceStart(testItemExecutionResult);
            }
        }

        /// <summary>
        /// Always false in multi-thread mode, so the queue only fills during single-thread runs.
        /// </summary>
        private bool IsDelayable(TestItemExecutionResult testItemExecutionResult)
        {
            // tests executed in main thread (and a particular before/after scenario phase) are delayed
            return !multipleThreads && testItemExecutionResult.ThreadId < 0;
        }

        public void TestFinished(TestItemExecutionResult testItemExecutionResult)
        {
            if (IsDelayable(testItemExecutionResult))
            {
                delayedTestStarts.Enqueue(new KeyValuePair<StartStopEvent, TestItemExecutionResult>(StartStopEvent.Stop, testItemExecutionResult));
            }
            else
            {
				if (multipleThreads)
				{
				    TraceStart(testItemExecutionResult);
				}
                TraceStop(testItemExecutionResult);
                // Releases queued main-thread events right after the item that was running
                // finishes.
                FlushDelayedStarts();
            }
        }

        private void FlushDelayedStarts()
        {
            while (!multipleThreads && delayedTestStarts.Count > 0)
            {
                var kvp = delayedTestStarts.Dequeue();
                if (kvp.Key == StartStopEvent.Start)
                {
                    TraceStart(kvp.Value);
                }
                else
                {
                    TraceStop(kvp.Value);
                }
            }
        }

        protected abstract void TraceStart(TestItemExecutionResult testItemExecutionResult);
        protected abstract void TraceStop(TestItemExecutionResult testItemExecutionResult);

        public virtual void StopReportingCancellations()
        {
        }

        public virtual void TraceMessage(int testThreadId, string message)
        {
            Console.WriteLine(message);
        }

        public void TraceError(int testThreadId, string message)
        {
            // Goes through the virtual TraceMessage, so a subclass that overrides it also changes
            // how errors are written.
            TraceMessage(testThreadId, "ERROR: " + message);
        }
        
    }
}
