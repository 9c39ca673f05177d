/*
 * Turns URI strings into Unix-style paths by dropping the scheme, keeping a leading slash only for
 * file URIs.
 */
using System;
using System.Collections.Generic;
using SpecFlow.Plus.Shared.Models;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class UnixUriCleaner : IUriCleaner
    {
        public string StripSchema(string uriString)
        {
            Uri uri = new Uri(uriString);
            string schemaString = uri.Scheme;

            string noprefix = uriString.Remove(0,schemaString.Length+1).TrimStart('/');
            if (schemaString.ToUpperInvariant() == "FILE")
            {
                return "/" + noprefix;
            }

            return noprefix;
        }

        public string ConvertSlashes(string actualUri)
        {
            return actualUri;
        }
    }
}
