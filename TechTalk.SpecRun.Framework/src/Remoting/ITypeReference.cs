/*
 * Describes a type by its assembly and full name; Json.NET handles the assembly reference through
 * AssemblyReferenceConverter.
 */
using System;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Remoting
{
    public interface ITypeReference
    {
        [JsonConverter(typeof(AssemblyReferenceConverter))]
        IAssemblyReference Assembly { get; }

        string FullName { get; }

        Type Resolve();
    }
}
