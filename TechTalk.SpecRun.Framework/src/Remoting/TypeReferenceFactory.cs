/*
 * Chooses how to reference a type: System types get a lightweight direct wrapper, and all other
 * types get a serializable remote reference.
 */
using System;

namespace TechTalk.SpecRun.Framework.Remoting
{
    public static class TypeReferenceFactory
    {
        public static ITypeReference Create(Type type)
        {
            if (!IsSimpleType(type))
                return new RemoteTypeReference(new RemoteAssemblyReference(type.Assembly), type);
            return new SimpleTypeReference(type);
        }

        private static bool IsSimpleType(Type type)
        {
            // A type without a FullName is never treated as simple.
            return type.FullName != null && type.FullName.StartsWith("System");
        }
    }
}
