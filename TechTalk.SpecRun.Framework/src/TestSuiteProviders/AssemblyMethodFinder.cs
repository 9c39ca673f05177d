/*
 * Finds the public static methods marked as assembly initialize or cleanup in a test assembly and
 * wraps each one as a task executor that calls it. Both methods resolve the assembly, scan every
 * type's public methods, keep static ones carrying the attribute, then build type and method
 * references through the reference factory before asking the executor factory for a static-method
 * executor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    [RunsInTestAssemblyAppDomain]
    public class AssemblyMethodFinder : IAssemblyMethodFinder
    {
        private readonly IReferenceFactory _referenceFactory;
        private readonly ITaskExecutorFactory _taskExecutorFactory;

        public AssemblyMethodFinder(IReferenceFactory referenceFactory, ITaskExecutorFactory taskExecutorFactory)
        {
            _referenceFactory = referenceFactory;
            _taskExecutorFactory = taskExecutorFactory;
        }

        /// <summary>
        /// Returns an empty sequence when no static method carries AssemblyInitializeAttribute.
        /// </summary>
        public IEnumerable<ITaskExecutor> GetAssemblyInitializeMethods(IAssemblyReference assemblyReference)
        {
            // The assembly is resolved and its types loaded at call time, but references and
            // executors are built lazily, again on each enumeration. The type reference uses the
            // method's declaring type, not the scanned type.
            return assemblyReference.Resolve().GetTypes().SelectMany(type => type.GetMethods(), (type, method) => new {type, method})
                .Where(a => a.method.IsStatic)
                .Select(a => new {typeAndMethod = a, attribute = a.method.GetCustomAttribute<AssemblyInitializeAttribute>()})
                .Where(a => a.attribute != null)
                .Select(a => new {withAttribute = a, typeReference = _referenceFactory.BuildTypeReference(assemblyReference, a.typeAndMethod.method.DeclaringType)})
                .Select(a => new {withTypeReference = a, methodReference = _referenceFactory.BuildMethodReference(a.typeReference, a.withAttribute.typeAndMethod.method)})
                .Select(a => _taskExecutorFactory.BuildStaticMethodExecutor(a.methodReference));
        }


        /// <summary>
        /// Mirrors the initialize lookup but matches AssemblyCleanupAttribute instead.
        /// </summary>
        public IEnumerable<ITaskExecutor> GetAssemblyCleanupMethods(IAssemblyReference assemblyReference)
        {
            return assemblyReference.Resolve().GetTypes().SelectMany(type => type.GetMethods(), (type, method) => new { type, method })
                .Where(a => a.method.IsStatic)
                .Select(a => new { typeAndMethod = a, attribute = a.method.GetCustomAttribute<AssemblyCleanupAttribute>() })
                .Where(a => a.attribute != null)
                .Select(a => new { withAttribute = a, typeReference = _referenceFactory.BuildTypeReference(assemblyReference, a.typeAndMethod.method.DeclaringType) })
                .Select(a => new { withTypeReference = a, methodReference = _referenceFactory.BuildMethodReference(a.typeReference, a.withAttribute.typeAndMethod.method) })
                .Select(a => _taskExecutorFactory.BuildStaticMethodExecutor(a.methodReference));
        }
    }
}
