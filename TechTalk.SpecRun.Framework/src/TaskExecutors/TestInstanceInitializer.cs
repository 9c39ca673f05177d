/*
 * Creates the test class instance that later instance-method executors run against. Execute
 * resolves TestType, instantiates it and stores the object in the thread context's TestInstance.
 * Equality and hashing depend only on TestType.
 */
using System;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.TaskExecutors
{
    [Serializable]
    public class TestInstanceInitializer : ITaskExecutor
    {
        /// <summary>
        /// The type reference is written and read through TypeReferenceConverter instead of as a
        /// plain object.
        /// </summary>
        [JsonConverter(typeof(TypeReferenceConverter))]
        public ITypeReference TestType { get; private set; }

        public TestInstanceInitializer(ITypeReference testType)
        {
            TestType = testType;
        }


        [RunsInTestAssemblyAppDomain]
        public void Execute(ITestThreadExecutionContext testThreadExecutionContext)
        {
            // Activator.CreateInstance needs a public parameterless constructor and throws
            // otherwise. Any earlier TestInstance on the context is replaced.
            testThreadExecutionContext.TestInstance = Activator.CreateInstance(TestType.Resolve());
        }

        public bool Equals(TestInstanceInitializer other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares only the type reference, so two initializers for the same type are
            // interchangeable.
            return Equals(other.TestType, TestType);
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

            // Exact type match: subclasses never compare equal.
            if (obj.GetType() != typeof(TestInstanceInitializer))
            {
                return false;
            }

            return Equals((TestInstanceInitializer)obj);
        }

        public override int GetHashCode()
        {
            if (TestType == null)
            {
                // Null TestType hashes to 0, consistent with Equals.
                return 0;
            }

            return TestType.GetHashCode();
        }
    }
}
