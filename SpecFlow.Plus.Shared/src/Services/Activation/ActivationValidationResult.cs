/*
 * Carries the outcome of an activation check: a type, plus the legacy license result and the
 * activation link where they apply. It is built through named factory methods, each setting only
 * the fields its outcome uses.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    using System;

    public class ActivationValidationResult
    {
        public ActivationValidationResultType Type {get; set;}
        /// <summary>
        /// True only for the Success and ValidLegacyLicense types. Activated,
        /// InvalidActivationToken and NeedsActivation all yield false here.
        /// </summary>
        public bool Success => 
            (Type == ActivationValidationResultType.Success || Type == ActivationValidationResultType.ValidLegacyLicense);

        public LegacyLicenseValidationResult LegacyLicenseValidationResult { get; set; }
        public Uri ActivationUri { get; set; }

        public static ActivationValidationResult ValidLegacyLicense(LegacyLicenseValidationResult legacyLicenseValidationResult) =>
            new ActivationValidationResult
            {
                Type = ActivationValidationResultType.ValidLegacyLicense,
                LegacyLicenseValidationResult = legacyLicenseValidationResult
            };

        public static ActivationValidationResult InvalidActivationToken() =>
            new ActivationValidationResult
            {
                Type = ActivationValidationResultType.InvalidActivationToken
            };

        /// <summary>
        /// The legacy result may be null. Output uses it to decide whether the expired-license hint
        /// is printed.
        /// </summary>
        public static ActivationValidationResult NeedsActivation(LegacyLicenseValidationResult legacyLicenseValidationResult, Uri activationUri) =>
            new ActivationValidationResult
            {
                Type = ActivationValidationResultType.NeedsActivation,
                LegacyLicenseValidationResult = legacyLicenseValidationResult,
                ActivationUri = activationUri
            };

        /// <summary>
        /// Activated sets no legacy result and no link, so both stay null.
        /// </summary>
        public static ActivationValidationResult Activated() =>
            new ActivationValidationResult
            {
                Type = ActivationValidationResultType.Activated
            };
    }
}
