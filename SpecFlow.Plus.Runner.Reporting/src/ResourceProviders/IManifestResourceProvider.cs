/*
 * Looks up a named manifest resource, giving its stream as an option.
 */
using System.IO;
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Runner.Reporting.ResourceProviders
{
    public interface IManifestResourceProvider
    {
        FSharpOption<Stream> GetResourceStream(string resourceName);
    }
}
