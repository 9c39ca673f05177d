using System.IO;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Runner.Reporting.ResourceProviders;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

namespace SpecFlow.Plus.Runner.Reporting.Templates
{
    public class ResourceReportTemplateSource : IReportTemplateSource
    {
        private readonly IManifestResourceProvider _manifestResourceProvider;

        public ResourceReportTemplateSource(string resourceName, IManifestResourceProvider manifestResourceProvider)
        {
            Name = resourceName;
            _manifestResourceProvider = manifestResourceProvider;
        }

        public string Name { get; }

        /// <summary>
        /// Gives None when no resource has this name. Otherwise the whole stream is read as text,
        /// UTF-8 unless a byte order mark says otherwise, and disposing the reader closes the
        /// stream.
        /// </summary>
        public FSharpOption<string> LoadTemplate()
        {
            var stream = _manifestResourceProvider.GetResourceStream(Name);
            if (stream.IsNone())
            {
                return FSharpOption<string>.None;
            }

            using (var reader = new StreamReader(stream.Value))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
