/*
 * Describes a method by its declaring type, its name and a sequence of type references as its
 * signature, and resolves it to a MethodInfo.
 */
using System.Collections.Generic;
using System.Reflection;

namespace TechTalk.SpecRun.Framework.Remoting
{
    public interface IMethodReference
    {
        ITypeReference Type { get; }

        string Name { get; }

        IEnumerable<ITypeReference> Signature { get; }

        MethodInfo Resolve();
    }
}
