/*
 * Deserializes a T from an optional reader into an option, and serializes a T to an optional
 * writer with a bool outcome.
 */
using System.IO;
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Shared.Services
{
    public interface IJsonSerializer
    {
        FSharpOption<T> Deserialize<T>(FSharpOption<TextReader> source);
        bool Serialize<T>(T value, FSharpOption<TextWriter> target);
    }
}
