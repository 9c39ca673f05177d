/*
 * Keeps the shared list of types that serializers must know in order to handle the test suite tree
 * and its executors and references. The list is built lazily under a lock. It holds twelve
 * built-in types plus any assembly-qualified names listed, separated by ';', in the
 * "SpecRun.TestSuiteKnownTypes" app setting. RegisterKnownType adds to the list later. Readers get
 * array copies, so types registered after a call reach only later calls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    public static class TestSuiteKnownTypeProvider
    {
        /// <summary>
        /// Null until the first successful build. If a configured type fails to load, the field
        /// stays null and the next call tries again.
        /// </summary>
        private static List<Type> knownTypes;
        /// <summary>
        /// Guards both the lazy build and later additions.
        /// </summary>
        private static readonly object synchRoot = new object();

        /// <summary>
        /// Lazy initialization; the caller holds the lock, so the list is built once and a type
        /// registered meanwhile is not lost.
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

            // Read once, on the first build; later changes to the setting are ignored.
            string knownTypesConfig = ConfigurationManager.AppSettings["SpecRun.TestSuiteKnownTypes"];
            if (!String.IsNullOrEmpty(knownTypesConfig))
            {
                foreach (string knownType in knownTypesConfig.Split(';'))
                {
                    // throwOnError is true, so an unknown name aborts the whole build. Empty
                    // pieces, such as the one after a trailing ';', are passed in as well.
                    newKnownTypes.Add(Type.GetType(knownType.Trim(), true));
                }
            }

            // Makes the list fully built before it is assigned to the shared field.
            Thread.MemoryBarrier();
            knownTypes = newKnownTypes;
        }

        public static IEnumerable<Type> GetKnownTypes(System.Reflection.ICustomAttributeProvider provider)
        {
            lock (synchRoot)
            {
                EnsureInitialized();
                // Returns a copy, so callers can enumerate it while others register types.
                return knownTypes.ToArray();
            }
        }

        /// <summary>
        /// Adds to the shared list under the lock; GetKnownTypes hands out copies of it.
        /// </summary>
        public static void RegisterKnownType(Type type)
        {
            lock (synchRoot)
            {
                EnsureInitialized();
                // No duplicate check: registering a type twice lists it twice.
                knownTypes.Add(type);
            }
        }
    }
}
