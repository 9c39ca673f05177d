/*
 * Holds fixed locations for the stored license: per-OS license file paths with
 * environment-variable placeholders, plus a registry key and a value name.
 */
namespace SpecFlow.Plus.Shared
{
    public static class Constants
    {
        public const string WindowsLicenseKeyFilePath =
            @"%appdata%\TechTalk\SpecFlowPlus\license";

        public const string UnixLicenseKeyFilePath =
            @"%HOME%/.techtalk/specflowplus/license";

        public const string LicenseRegistryPath = @"Software\TechTalk\SpecFlow.Plus\License";
        public const string LicenseIssuedToValueName = @"issuedTo";
    }
}
