/*
 * Wraps reflection objects in reference types in three linked steps: an Assembly becomes an
 * assembly reference, a Type a type reference, and a MethodInfo a method reference.
 */
using System;
using System.Reflection;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    public interface IReferenceFactory
    {
        /// <summary>
        /// Each later builder takes the parent reference, so a type reference needs an assembly
        /// reference first, and a method reference a type reference.
        /// </summary>
        IAssemblyReference BuildAssemblyReference(Assembly assembly);
        ITypeReference BuildTypeReference(IAssemblyReference assemblyReference, Type type);
        IMethodReference BuildMethodReference(ITypeReference typeReference, MethodInfo methodInfo);
    }
}
