using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Lists the types a serializer must accept for the test suite tree: the built-in node,
    /// executor and reference types plus any extra types named in the app settings.
    /// </summary>
    public static class TestSuiteKnownTypeProvider
    {
        private static List<Type> knownTypes;

        /// <summary>
        /// Lazy initialization without a lock. Two threads may both build the list, but the whole
        /// list is assigned in a single reference write, after a memory barrier, so a reader sees
        /// either null or a complete list.
        /// </summary>
        private static void EnsureInitialized()
        {
            if (knownTypes != null) return;

            var newKnownTypes = new List<Type>
            {
                typeof (TestCollection),
                typeof (TestItem),
                typeof (TestAssemblyCollection),
                typeof (TestSuite),
                typeof (ChainedTaskExecutor),
                typeof (StaticOrInstanceMethodExecutor),
                typeof (TestInstanceInitializer),
                typeof (InstanceMethodExecutor),
                typeof (RemoteTypeReference),
                typeof (SimpleTypeReference),
                typeof (RemoteAssemblyReference),
                typeof (RemoteMethodReference)
            };

            string knownTypesConfig = ConfigurationManager.AppSettings["SpecRun.TestSuiteKnownTypes"];
            if (!String.IsNullOrEmpty(knownTypesConfig))
            {
                // Entries are separated by ';' and trimmed. Type.GetType is called with
                // throwOnError set to true, so an unresolvable name throws during initialization.
                foreach (string knownType in knownTypesConfig.Split(';'))
                {
                    newKnownTypes.Add(Type.GetType(knownType.Trim(), true));
                }
            }

            Thread.MemoryBarrier();
            knownTypes = newKnownTypes;
        }

        public static IEnumerable<Type> GetKnownTypes(System.Reflection.ICustomAttributeProvider provider)
        {
            EnsureInitialized();
            return knownTypes;
        }

        /// <summary>
        /// Adds to the shared list without any lock, and the list is the same instance that
        /// GetKnownTypes returns.
        /// </summary>
        public static void RegisterKnownType(Type type)
        {
            EnsureInitialized();
            knownTypes.Add(type);
        }
    }
}
