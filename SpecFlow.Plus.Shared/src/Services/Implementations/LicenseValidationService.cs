/*
 * Classifies a license, or the absence of one, into a single result type that decides whether
 * execution may go ahead. The checks run in a fixed order. With no license, the environment picks
 * build server, container or evaluation mode. Otherwise expiry against today comes first, then the
 * upgrade limit against the release date, and only then the rules for each type. Today and the
 * release date come from the injected time and release date services.
 */
using System;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Models.Validation;
using SpecFlow.Plus.Shared.Services.Licensing;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class LicenseValidationService : ILicenseValidationService
    {
        private readonly ITimeService _timeService;
        private readonly IReleaseDateService _releaseDateService;
        private readonly IExecutionEnvironment _executionEnvironment;

        public LicenseValidationService(ITimeService timeService, IReleaseDateService releaseDateService, IExecutionEnvironment executionEnvironment)
        {
            _timeService = timeService;
            _releaseDateService = releaseDateService;
            _executionEnvironment = executionEnvironment;
        }

        public ValidateLicenseResult ValidateLicenseForExecution(LicenseValidationInfo licenseValidationInfo)
        {
            // Both dates are fetched before any branch, so a failing release date lookup throws
            // even when no license is given.
            var today = _timeService.GetToday();
            var releaseDate = _releaseDateService.Get();
            var licenseInfoOption = licenseValidationInfo.LicenseInfo;

            if (licenseInfoOption.IsNone())
            {
                // Build server takes precedence over container when both apply.
                if (_executionEnvironment.RunsInBuildServer)
                {
                    return new BuildServerLicenseResult();
                }

                if (_executionEnvironment.RunsInContainer)
                {
                    return new ContainerLicenseResult();
                }

                return new EvalModeLicenseResult();
            }

            var licenseInfo = licenseInfoOption.Value;
            if (licenseInfo.ValidUntil.HasValue)
            {
                var validUntil = licenseInfo.ValidUntil.GetValueOrDefault();
                // The comparison is strict, so a license valid until today still passes.
                if (validUntil < today)
                {
                    return new ExpiredValidateLicenseResult(licenseInfo.LicenseKey, licenseInfo.IssuedTo, validUntil, licenseInfo.CanUpgradeUntil);
                }
            }

            // The upgrade limit is checked only when both dates are set; a license without
            // ValidUntil skips it even if CanUpgradeUntil is set.
            if (licenseInfo.ValidUntil.HasValue)
            {
                var validUntil = licenseInfo.ValidUntil.GetValueOrDefault();
                if (licenseInfo.CanUpgradeUntil.HasValue)
                {
                    var canUpgradeUntil = licenseInfo.CanUpgradeUntil.GetValueOrDefault();
                    // This fails when the upgrade period ended before this build's release date,
                    // even if the license itself has not expired.
                    if (canUpgradeUntil < releaseDate)
                    {
                        return new UpgradeExpiredLicenseResult(licenseInfo.LicenseKey, licenseInfo.IssuedTo, validUntil, canUpgradeUntil);
                    }
                }
            }

            // Seat licenses need no further conditions.
            if (licenseInfo.LicenseType == LicenseType.SpecFlowPlusSeatLicense)
            {
                return new ValidLicenseForUserResult(licenseInfoOption.Value.LicenseKey, licenseInfoOption.Value.IssuedTo, licenseInfoOption.Value.ValidUntil);
            }

            if (licenseInfo.LicenseType == LicenseType.SpecFlowPlusProjectLicense)
            {
                // Project licenses also need valid test assembly paths, and OEM licenses below
                // need embedded mode.
                if (!licenseValidationInfo.HasValidTestAssemblyPaths)
                {
                    return new InvalidProjectLicenseResult(licenseInfo.LicenseKey, licenseInfo.IssuedTo);
                }
            }

            if (licenseInfo.LicenseType == LicenseType.SpecFlowPlusProjectLicense)
            {
                return new ValidLicenseForProjectResult(licenseInfo.LicenseKey, licenseInfo.IssuedTo, licenseInfo.ValidUntil);
            }

            if (licenseInfo.LicenseType == LicenseType.SpecFlowPlusOemLicense)
            {
                if (!licenseValidationInfo.IsEmbeddedMode)
                {
                    return new OemLicenseNotInEmbeddedModeResult(licenseInfo.LicenseKey, licenseInfo.IssuedTo);
                }
            }

            if (licenseInfo.LicenseType == LicenseType.SpecFlowPlusOemLicense)
            {
                return new ValidOemLicenseResult(licenseInfo.LicenseKey, licenseInfo.IssuedTo, licenseInfo.ValidUntil);
            }

            // Reached for any license type other than the three handled above.
            throw new NotSupportedException("The specified license type is not supported by SpecFlow+ runner");
        }
    }
}
