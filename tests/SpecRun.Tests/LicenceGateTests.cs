using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BoDi;
using SpecFlow.Plus.Shared;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Activation;
using SpecFlow.Plus.Shared.Services.Logging;
using Xunit;

namespace SpecRun.Tests
{
    [Collection("environment")]
    public class LicenceGateTests
    {
        private class RecordingLogger : ILogger
        {
            public readonly List<string> Lines = new List<string>();
            public void Info(string message) => Lines.Add(message);
            public void Debug(string message) => Lines.Add(message);
            public void Error(string message) => Lines.Add(message);
            public bool AttachTestLogger(ITestLogger testLogger) => false;
            public bool DetachTestLogger(ITestLogger testLogger) => false;
            public void Flush() { }
        }

        private static (ActivationValidationResult, RecordingLogger) Validate()
        {
            var container = CommonContainerBuilder.Create();
            var logger = new RecordingLogger();
            container.RegisterInstanceAs<ILogger>(logger);
            var result = container.Resolve<IActivationService>().Validate();
            container.Resolve<IActivationValidationResultOutput>().Write(result);
            return (result, logger);
        }

        [Fact]
        public void A_clean_home_needs_activation_and_prints_the_sign_up_link()
        {
            using var home = new TempHome();

            var (result, logger) = Validate();

            Assert.Equal(ActivationValidationResultType.NeedsActivation, result.Type);
            Assert.False(result.Success);
            Assert.Contains("/clientactivation/welcome/Runner/", result.ActivationUri.AbsoluteUri);
            Assert.EndsWith("/WithoutLegacyLicense", result.ActivationUri.AbsoluteUri);
            Assert.Contains(logger.Lines, l => l.StartsWith("Please sign-up for your free SpecFlow account"));
            Assert.Contains(result.ActivationUri.AbsoluteUri, logger.Lines);
        }

        [Fact]
        public void Licence_dates_print_as_Gregorian_ISO_dates_in_any_culture()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                Assert.Equal("2026-12-14", CommonContainerBuilder.Create().Resolve<IOutputFormatter<DateTime>>().ToString(new DateTime(2026, 12, 14)));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("not a licence key")]
        [InlineData("KAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAABAQAAAAAAAA==")] // a seat licence with an all-zero signature
        public void A_malformed_or_unsigned_legacy_key_is_refused(string key)
        {
            using var home = new TempHome();
            var licenceFolder = Path.Combine(home.Path, ".techtalk", "specflowplus");
            Directory.CreateDirectory(licenceFolder);
            File.WriteAllLines(Path.Combine(licenceFolder, "license"), new[] { key, "Someone" });

            var (result, logger) = Validate();

            Assert.Equal(ActivationValidationResultType.NeedsActivation, result.Type);
            Assert.False(result.LegacyLicenseValidationResult.Success);
            Assert.Null(result.LegacyLicenseValidationResult.LegacyResult);
            Assert.Contains(result.ActivationUri.AbsoluteUri, logger.Lines);
        }
    }
}
