/*
 * Turns an activation result into log output. A valid legacy license is handed to the license
 * result writer, and activated or invalid-token outcomes become one log line each. A needed
 * activation prints a framed block that contains the activation link. Success and unlisted types
 * print nothing.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    using System;
    using Logging;

    public class ActivationValidationResultOutput : IActivationValidationResultOutput
    {
        private const string Separator = "****************************************************************************************************************";
        private const string Header = "*                                           SpecFlow+ Runner                                                   *";

        private readonly IValidateLicenseResultOutput _licenseValidationResultOutput;
        private readonly ILogger _logger;

        public ActivationValidationResultOutput(IValidateLicenseResultOutput licenseValidationResultOutput, ILogger logger)
        {
            _licenseValidationResultOutput = licenseValidationResultOutput;
            _logger = logger;
        }

        /// <summary>
        /// A null result throws instead of printing nothing.
        /// </summary>
        public void Write(ActivationValidationResult validationResult)
        {
            if(validationResult == null) throw new ArgumentNullException(nameof(validationResult));
            switch (validationResult.Type)
            {
                case ActivationValidationResultType.Success:
                    break;
                case ActivationValidationResultType.ValidLegacyLicense:
                    // This relies on LegacyLicenseValidationResult being set, as the
                    // ValidLegacyLicense factory does. Its LegacyResult is passed on as it is,
                    // even when null.
                    _licenseValidationResultOutput.Write(validationResult.LegacyLicenseValidationResult.LegacyResult);
                    break;
                case ActivationValidationResultType.Activated:
                    _logger.Info("Activated.");
                    break;
                case ActivationValidationResultType.InvalidActivationToken:
                    _logger.Error("Invalid activation token.");
                    break;
                // The block order is header, optional expired-license hint, link, build agent
                // hint, then footer, and every line goes to the error log.
                case ActivationValidationResultType.NeedsActivation:
                    WriteActivationHeader();
                    // The hint appears only when a legacy license exists, and a null legacy result
                    // skips it.
                    if(validationResult.LegacyLicenseValidationResult?.HasLegacyLicense ?? false)
                        WriteActivationLicenseExpiredHint();
                    WriteActivationMainTextWithActivationUrl(validationResult.ActivationUri);
                    WriteActivationBuildAgentHint();
                    WriteActivationFooter();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The link sits on its own line between two sentences. The uri must not be null, because
        /// AbsoluteUri is read from it directly.
        /// </summary>
        private void WriteActivationMainTextWithActivationUrl(Uri activationUri)
        {
            _logger.Error("Please sign-up for your free SpecFlow account or sign-in with your already existing account here:");
            // AbsoluteUri prints the full, escaped form of the link.
            _logger.Error(activationUri.AbsoluteUri);
            _logger.Error("to execute your Scenarios again.");
        }

        private void WriteActivationLicenseExpiredHint()
        {
            _logger.Error("It seems like your license key has expired.");
            _logger.Error("But no worries! SpecFlow+Runner is now free of charge for any number of users (free forever).");
        }

        private void WriteActivationBuildAgentHint()
        {
            _logger.Error("If you are reading this message on a build agent, we couldn't recognize the agent.");
            _logger.Error("Please get in touch with us at support@vendor.example.");
        }

        /// <summary>
        /// The header line is framed by a separator line above and below.
        /// </summary>
        private void WriteActivationHeader()
        {
            _logger.Error(Separator);
            _logger.Error(Header);
            _logger.Error(Separator);
        }

        /// <summary>
        /// Closes the block with a single separator that matches the header frame.
        /// </summary>
        private void WriteActivationFooter()
        {
            _logger.Error(Separator);

        }
    }
}
