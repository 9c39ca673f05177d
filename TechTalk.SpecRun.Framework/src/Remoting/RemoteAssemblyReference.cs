/*
 * Identifies an assembly by its full name and file location so that it can be serialized and
 * loaded on demand. The loaded Assembly is cached in a non-serialized field, so a serialized copy
 * arrives without it, and Resolve loads it from Location on first use. Equality and hashing use
 * FullName only, so two references with the same full name but different locations are equal.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Remoting
{
	[Serializable]
	public class RemoteAssemblyReference : IAssemblyReference
	{
		[NonSerialized]
		private Assembly resolvedAssembly;

		public RemoteAssemblyReference()
		{
		}

		public string Location { get; set; }
		public string FullName { get; set; }
		
		public RemoteAssemblyReference(string fullName, string location)
		{
			FullName = fullName;
			Location = location;
		}

		[RunsInTestAssemblyAppDomain]
        public RemoteAssemblyReference(Assembly assembly)
            : this(assembly.FullName, assembly.Location)
        {
			resolvedAssembly = assembly;
        }


        [RunsInTestAssemblyAppDomain]
		public Assembly Resolve()
		{
			if (resolvedAssembly == null)
				resolvedAssembly = System.Reflection.Assembly.LoadFrom(Location);
			
			return resolvedAssembly;
		}

		public bool Equals(RemoteAssemblyReference other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;

			return Equals(other.FullName, FullName);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != typeof(RemoteAssemblyReference)) return false;

			return Equals((RemoteAssemblyReference) obj);
		}

		public override int GetHashCode()
		{
			if (FullName == null)
				return 0;

			return FullName.GetHashCode();
		}
	}
}
