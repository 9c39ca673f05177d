/*
 * Runs a fixed sequence of executors against one shared test-thread context and gives chains value
 * equality. Execute hands the same context to each inner executor in turn, while Equals and
 * GetHashCode both walk InnerExecutors by position.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.TaskExecutors.JsonConverters;

namespace TechTalk.SpecRun.Framework.TaskExecutors
{
    /// <summary>
    /// Runs its inner executors in array order. If one throws, the remaining executors do not run.
    /// </summary>
    [Serializable]
    public class ChainedTaskExecutor : ITaskExecutor
    {
        [JsonConverter(typeof(TaskExecutorJsonConverter))]
        public ITaskExecutor[] InnerExecutors { get; private set; }

        public ChainedTaskExecutor(params ITaskExecutor[] innerExecutors)
        {
            // The array is stored as passed; with no arguments it is empty, so Execute does
            // nothing.
            InnerExecutors = innerExecutors;
        }

        public void Execute(ITestThreadExecutionContext testThreadExecutionContext)
        {
            foreach (var innerExecutor in InnerExecutors)
            {
                innerExecutor.Execute(testThreadExecutionContext);
            }
        }



        public bool Equals(ChainedTaskExecutor other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual pairs elements by position using their own Equals, so the same
            // executors in another order are unequal.
            return other.InnerExecutors.SequenceEqual(InnerExecutors);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so a subclass instance never equals this class.
            if (obj.GetType() != typeof(ChainedTaskExecutor))
            {
                return false;
            }

            return Equals((ChainedTaskExecutor)obj);
        }

        /// <summary>
        /// Equals compares the inner executors element by element, and so does this hash.
        /// </summary>
        public override int GetHashCode()
        {
            if(InnerExecutors == null)
            {
                return 0;
            }

            // For hashes a and b this yields (17*31 + a)*31 + b; a null element contributes 0.
            return InnerExecutors.Aggregate(17, (hash, innerExecutor) => hash * 31 + (innerExecutor?.GetHashCode() ?? 0));
        }
    }
}
