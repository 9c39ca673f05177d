/*
 * Reads strings from the assembly's embedded licensing resource file, which is located once on
 * first access. Values are fetched with the en-US culture.
 */
using System;
using System.Linq;
using System.Resources;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    internal class LicensingResources
    {
        static Lazy<ResourceManager> resourceManager = new Lazy<ResourceManager>(() =>
        {
            // Single throws if no manifest resource, or more than one, ends with this name. The
            // ".resources" suffix is removed because ResourceManager expects the base name.
            var resourceName = typeof(LicensingResources).Assembly.GetManifestResourceNames().Single(n => n.EndsWith("LicensingResources.resources"));
            return new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), typeof(LicensingResources).Assembly);
        });

        static ResourceManager ResourceManager => resourceManager.Value;

        internal static string BuildVersion
        {
            get
            {
                return ResourceManager.GetString("BuildVersion", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            }
        }

        internal static string LicensePublicKey2012
        {
            get
            {
                return ResourceManager.GetString("LicensePublicKey2012", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            }
        }
    }
}
