/*
 * Input to license validation: the license if present, whether embedded mode applies, and whether
 * the test assembly paths are valid.
 */
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Shared.Models
{
    public class LicenseValidationInfo
    {
        /// <summary>
        /// Defaults to not embedded and to valid test assembly paths.
        /// </summary>
        public LicenseValidationInfo(FSharpOption<LicenseInfo> licenseInfo) : this(licenseInfo, false, true)
        {
        }

        public LicenseValidationInfo(
            FSharpOption<LicenseInfo> licenseInfo,
            bool isEmbeddedMode,
            bool hasValidTestAssemblyPaths)
        {
            LicenseInfo = licenseInfo;
            IsEmbeddedMode = isEmbeddedMode;
            HasValidTestAssemblyPaths = hasValidTestAssemblyPaths;
        }

        public FSharpOption<LicenseInfo> LicenseInfo { get; }

        public bool IsEmbeddedMode { get; }
        public bool HasValidTestAssemblyPaths { get; }
    }
}
