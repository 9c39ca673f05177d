using System.IO;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

namespace SpecFlow.Plus.Runner.Reporting.ResourceProviders
{
    /// <summary>
    /// The resources embedded in this program, such as the default report template.
    /// </summary>
    public class ManifestResourceProvider : IManifestResourceProvider
    {
        public FSharpOption<Stream> GetResourceStream(string resourceName)
        {
            return typeof(ManifestResourceProvider).Assembly.GetManifestResourceStream(resourceName).AsFSharpOption();
        }
    }
}
