/*
 * Derives this build's release date from the six-character BuildVersion resource.
 */
using System;
using System.Globalization;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class ReleaseDateService : IReleaseDateService
    {
        public DateTime Get()
        {
            var buildVersion = LicensingResources.BuildVersion;

            // Characters 0-1 give the day, 2-3 the year and 4-5 the month, and the result is then
            // shifted by a fixed number of days. Non-digits make int.Parse throw, and out-of-range
            // parts make the DateTime constructor throw.
            if (buildVersion.Length != 6)
                throw new InvalidLicenseException("Invalid application!");

            var date = new DateTime(
                int.Parse(buildVersion.Substring(2, 2), CultureInfo.InvariantCulture),
                int.Parse(buildVersion.Substring(4, 2), CultureInfo.InvariantCulture),
                int.Parse(buildVersion.Substring(0, 2), CultureInfo.InvariantCulture)
            );

            return date.AddDays(722218);
        }
    }
}
