/*
 * Checks a legacy license key for test execution and reduces the detailed result to three facts:
 * whether execution is allowed, whether a license exists at all, and the detailed result when one
 * does. A license that throws InvalidLicenseException is reported as present but not valid.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    using ResultModel;
    using Licensing;
    using Implementations;
    using Models.Validation;
    using Models;
    using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

    public class LegacyLicenseValidationFacade : ILegacyLicenseValidationFacade
    {
        private readonly ILicenseService _licenseService;
        private readonly ILicenseValidationService _licenseValidationService;

        public LegacyLicenseValidationFacade(ILicenseService licenseService, ILicenseValidationService licenseValidationService)
        {
            _licenseService = licenseService;
            _licenseValidationService = licenseValidationService;
        }

        public LegacyLicenseValidationResult ValidateLegacyLicenseForExecution()
        {
            try
            {
                // The license is an option value, and IsSome tells whether a key was found.
                var license = _licenseService.GetLicense();
                var validateLicenseResult = _licenseValidationService.ValidateLicenseForExecution(new LicenseValidationInfo(license, false, true));

                // When no license exists, the detailed result is dropped, so the output writer
                // later receives null.
                return new LegacyLicenseValidationResult
                {
                    Success = CalculateSuccess(validateLicenseResult),
                    HasLegacyLicense = license.IsSome(),
                    LegacyResult = license.IsSome() ? validateLicenseResult: null,
                };
            }
            catch (InvalidLicenseException)
            {
                // This counts as an existing but unusable license. The activation link is
                // therefore built for the legacy-license state, and the expired-license hint is
                // printed.
                return new LegacyLicenseValidationResult
                {
                    Success = false,
                    HasLegacyLicense = true,
                    LegacyResult = null
                };
            }
        }

        /// <summary>
        /// Build server, container, per-user and general valid results allow execution. Every other
        /// result type does not, and neither does null, because type patterns never match null.
        /// </summary>
        private static bool CalculateSuccess(ValidateLicenseResult validateLicenseResult)
        {
            switch (validateLicenseResult)
            {
                case BuildServerLicenseResult _:
                case ContainerLicenseResult _:
                case ValidLicenseForUserResult _:
                case ValidLicenseResult _:
                    return true;
                default:
                    return false;

            }
        }
    }

    /// <summary>
    /// Summary handed from the facade to the activation service. HasLegacyLicense selects the
    /// activation link state and the expired-license hint.
    /// </summary>
    public class LegacyLicenseValidationResult
    {
        public bool Success { get; set; }

        public bool HasLegacyLicense { get; set; }

        public ValidateLicenseResult LegacyResult { get; set; }
    }
}
