/*
 * Turns a license validation result into console messages. The message's severity depends on the
 * result's type: valid, build server, container and OEM results use normal lines, while evaluation
 * and expiry results use warning lines. Invalid project licenses and OEM misuse use error lines.
 * The switch matches on runtime type, and dates go through GetDateString, which lets the caller
 * choose the text shown for a missing date. A result type without a matching case writes nothing.
 */
using System;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Models.Validation;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class ValidateLicenseResultOutput : IValidateLicenseResultOutput
    {
        private readonly IOutputService _outputService;
        private readonly IOutputFormatter<DateTime> _dateTimeFormatter;

        public ValidateLicenseResultOutput(IOutputService outputService, IOutputFormatter<DateTime> dateTimeFormatter)
        {
            _outputService = outputService;
            _dateTimeFormatter = dateTimeFormatter;
        }

        public void Write(ValidateLicenseResult validateLicenseResult)
        {
            // Cases are tested top to bottom. If one result type derives from another, the earlier
            // case captures it, so reordering can change which message is shown.
            switch (validateLicenseResult)
            {
                case ValidLicenseForUserResult validLicenseForUserResult:
                    // A null ValidUntil prints "will expire never.".
                    _outputService.WriteLine($"The user license is registered for {validLicenseForUserResult.IssuedTo} and will expire {GetDateString(validLicenseForUserResult.ValidUntil, "never")}.");
                    break;
                case ValidLicenseForProjectResult validLicenseForProjectResult:
                    _outputService.WriteLine($"The project license is registered for {validLicenseForProjectResult.IssuedToProject} and will expire {GetDateString(validLicenseForProjectResult.ValidUntil, "never")}.");
                    break;
                // Only the type matters here, so the discard pattern skips binding a variable.
                case EvalModeLicenseResult _:
                    _outputService.WriteWarningLine("***********************");
                    _outputService.WriteWarningLine("*** Evaluation mode ***");
                    _outputService.WriteWarningLine("***********************");
                    _outputService.WriteWarningLine(string.Empty);
                    _outputService.WriteWarningLine("The current user does not have a license assigned.");
                    _outputService.WriteWarningLine("This version can be used for evaluation purposes only.");
                    _outputService.WriteWarningLine("For obtaining a registered license please visit http://www.vendor.example/plus.");
                    break;
                case ExpiredValidateLicenseResult expiredValidateLicenseResult:
                    // A null ExpiredSince prints "never", and a null CanUpgradeUntil prints
                    // "unlimited".
                    _outputService.WriteWarningLine($"The registered license has been expired since {GetDateString(expiredValidateLicenseResult.ExpiredSince, "never")}. You can use it for versions built until {GetDateString(expiredValidateLicenseResult.CanUpgradeUntil, "unlimited")}.");
                    break;
                case UpgradeExpiredLicenseResult upgradeExpiredLicenseResult:
                    _outputService.WriteWarningLine($"The registered license key has been expired since {GetDateString(upgradeExpiredLicenseResult.ExpiredSince, "never")} and cannot be used for the current version.");
                    break;
                case BuildServerLicenseResult _:
                    _outputService.WriteLine("Using SpecFlow+Runner on build server.");
                    break;
                case ContainerLicenseResult _:
                    _outputService.WriteLine("Using SpecFlow+Runner in container.");
                    break;
                case InvalidProjectLicenseResult _:
                    _outputService.WriteErrorLine("The project license is invalid.");
                    break;
                case ValidOemLicenseResult _:
                    _outputService.WriteLine("The OEM license is valid.");
                    break;
                case OemLicenseNotInEmbeddedModeResult _:
                    _outputService.WriteErrorLine("The OEM license cannot be used outside of embedded mode.");
                    break;
            }
        }

        /// <summary>
        /// A null value returns nullReplacement, which is empty by default. Any other value goes
        /// through the injected formatter. For example, null with "never" gives "never".
        /// </summary>
        public string GetDateString(DateTime? value, string nullReplacement = "")
        {
            if (value == null)
            {
                return nullReplacement;
            }
            DateTime date = value.Value;
            return _dateTimeFormatter.ToString(date);
        }
    }
}
