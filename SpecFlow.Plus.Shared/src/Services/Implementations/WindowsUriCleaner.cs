using System;
using SpecFlow.Plus.Shared.Models;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class WindowsUriCleaner : IUriCleaner
    {
        public string StripSchema(string uriString)
        {
            // Parsing throws UriFormatException for strings that are not absolute URIs.
            var uri = new Uri(uriString);
            var scheme = uri.Scheme;

            // Removes the scheme plus its colon, e.g. 5 characters for "file:", then any slashes
            // that follow.
            return uriString.Remove(0, scheme.Length + 1).TrimStart('/');
        }

        public string ConvertSlashes(string actualUri)
        {
            return actualUri.Replace('/', '\\');
        }
    }
}
