/*
 * Wraps a Type directly and resolves to it without loading anything. Each access to Assembly
 * creates a new SimpleAssemblyReference for the type's assembly.
 */
using System;
using System.Reflection;

namespace TechTalk.SpecRun.Framework.Remoting
{
    [Serializable]
    public class SimpleTypeReference : ITypeReference
    {
        private readonly Type type;

        public SimpleTypeReference(Type type)
        {
            this.type = type;
        }

        public IAssemblyReference Assembly => new SimpleAssemblyReference(type.Assembly);
        
        public string FullName => type.FullName;

        public Type Resolve() => type;
    }
}
