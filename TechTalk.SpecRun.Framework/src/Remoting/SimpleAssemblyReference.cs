/*
 * Wraps an already loaded Assembly, reporting its name and location directly and returning it from
 * Resolve without loading anything.
 */
using System.Reflection;

namespace TechTalk.SpecRun.Framework.Remoting
{
    public class SimpleAssemblyReference : IAssemblyReference
    {
        private readonly Assembly assembly;

        public SimpleAssemblyReference(Assembly assembly)
        {
            this.assembly = assembly;
        }
        
        /// <summary>
        /// Reads from the wrapped assembly on every access, so no copy of the value is stored.
        /// </summary>
        public string Location => assembly.Location;

        public string FullName => assembly.FullName;

        public Assembly Resolve() => assembly;
        
        public bool Equals(SimpleAssemblyReference other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality and hashing defer to the wrapped Assembly object itself, unlike the
            // name-based equality of the remote reference types.
            return Equals(other.assembly, assembly);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(SimpleAssemblyReference)) return false;
            return Equals((SimpleAssemblyReference) obj);
        }

        public override int GetHashCode()
        {
            return assembly == null ? 0 : assembly.GetHashCode();
        }
    }
}
