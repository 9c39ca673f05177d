using System;
using System.Reflection;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    /// <summary>
    /// Builds the serializable references, so the test suite can be handed to executors in other
    /// processes.
    /// </summary>
    [RunsInTestAssemblyAppDomain]
    public class ReferenceFactory : IReferenceFactory
    {
        public IAssemblyReference BuildAssemblyReference(Assembly assembly)
        {
            return new RemoteAssemblyReference(assembly);
        }

        public ITypeReference BuildTypeReference(IAssemblyReference assemblyReference, Type type)
        {
            return new RemoteTypeReference(assemblyReference, type);
        }

        public IMethodReference BuildMethodReference(ITypeReference typeReference, MethodInfo methodInfo)
        {
            return new RemoteMethodReference(typeReference, methodInfo);
        }
    }
}
