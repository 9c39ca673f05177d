/*
 * Describes a method by its declaring type reference, name and parameter type references, so it
 * can be serialized and later turned back into a MethodInfo. The MethodInfo is cached in a
 * non-serialized field. Resolve rebuilds it by resolving the type and every parameter type, then
 * looking up the overload with exactly that parameter list. Hashing uses only Name, which stays
 * consistent with Equals because equal references always share a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Remoting
{
	[Serializable]
	public class RemoteMethodReference : IMethodReference
	{
		[NonSerialized]
		private MethodInfo resolvedMethodInfo;

		public ITypeReference Type { get; private set; }
		public string Name { get; private set; }
		public IEnumerable<ITypeReference> Signature { get; private set; }

		/// <summary>
		/// Json.NET uses this overload, so deserialized type and parameter references come back as
		/// RemoteTypeReference instances.
		/// </summary>
		[JsonConstructor]
		public RemoteMethodReference(RemoteTypeReference type, string name, IEnumerable<RemoteTypeReference> signature)
		{
			Type = type;
			Name = name;
			Signature = signature;
		}

		public RemoteMethodReference(ITypeReference type, string name, IEnumerable<ITypeReference> signature)
		{
			Type = type;
			Name = name;
			Signature = signature;
		}

		public RemoteMethodReference(ITypeReference type, MethodInfo methodInfo)
			: this(type, methodInfo.Name, GetSignature(methodInfo))
		{
            resolvedMethodInfo = methodInfo;
		}

	    private static IEnumerable<ITypeReference> GetSignature(MethodInfo methodInfo)
	    {
	        // Each parameter type goes through TypeReferenceFactory, so System types become simple
	        // references and all other types become remote ones.
	        return methodInfo.GetParameters().Select(p => p.ParameterType).Select(TypeReferenceFactory.Create).ToArray();
	    }

	    [RunsInTestAssemblyAppDomain]
		public MethodInfo Resolve()
		{
			if (resolvedMethodInfo == null)
				resolvedMethodInfo = Type.Resolve().GetMethod(Name, Signature.Select(s => s.Resolve()).ToArray());

			return resolvedMethodInfo;
		}
		
		public bool Equals(RemoteMethodReference other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;

			// The declaring type and the parameter types are compared by full name, so overloads and
			// same-named methods on different types differ; they may still share a hash code.
			return Equals(other.Name, Name) && Equals(other.Type?.FullName, Type?.FullName) &&
			       (other.Signature ?? Enumerable.Empty<ITypeReference>()).Select(s => s.FullName)
			       .SequenceEqual((Signature ?? Enumerable.Empty<ITypeReference>()).Select(s => s.FullName));
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != typeof(RemoteMethodReference)) return false;

			return Equals((RemoteMethodReference) obj);
		}

		public override int GetHashCode()
		{
			if (Name == null)
				return 0;

			return Name.GetHashCode();
		}
	}
}
