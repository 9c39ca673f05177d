/*
 * Identifies a type by its assembly reference and full name so that it can be serialized and
 * resolved later. The resolved Type is cached in a non-serialized field, and Resolve fills it by
 * resolving the assembly and looking up FullName there. Equality and hashing use FullName alone
 * and ignore the assembly.
 */
using System;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Remoting
{
	[Serializable]
	public class RemoteTypeReference : ITypeReference
	{
		[NonSerialized]
		private Type resolvedType;

		/// <summary>
		/// Deserializes this interface-typed property as a RemoteAssemblyReference.
		/// </summary>
		[JsonConverter(typeof(AssemblyReferenceConverter))]
		public IAssemblyReference Assembly { get; private set; }
		public string FullName { get; private set; }

		public string Name
		{
			get
			{
				// Takes the text after the last dot, so "A.B.Widget" yields "Widget", and a name
				// with no dot is returned whole.
				int idx = FullName.LastIndexOf('.');
				if (idx < 0)
					return FullName;
				return FullName.Substring(idx + 1);
			}
		}

		[JsonConstructor]
		public RemoteTypeReference(IAssemblyReference assembly, string fullName)
		{
			Assembly = assembly;
			FullName = fullName;
		}

		[RunsInTestAssemblyAppDomain]
		public RemoteTypeReference(IAssemblyReference assembly, Type type)
			: this(assembly, type.FullName)
		{
			resolvedType = type;
		}

		[RunsInTestAssemblyAppDomain]
		public Type Resolve()
		{
			if (resolvedType == null)
				resolvedType = Assembly.Resolve().GetType(FullName);
			
			return resolvedType;
		}


		public bool Equals(RemoteTypeReference other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;

			return Equals(other.FullName, FullName);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != typeof(RemoteTypeReference)) return false;

			return Equals((RemoteTypeReference) obj);
		}

		public override int GetHashCode()
		{
			if (FullName == null)
				return 0;

			return FullName.GetHashCode();
		}
	}
}
