/*
 * Checks the pass-rate options of VSTestSettings. When the relative rate arrives only as text, it
 * is parsed and stored back into the settings, so Validate changes its argument. Percentage
 * accepts only an optionally signed number, with an optional dot or comma decimal part, followed
 * by a percent sign, and returns that number divided by 100.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace TechTalk.SpecRun.Framework.Configuration
{
    public class VsTestSettingsValidator
    {
        public void Validate(VSTestSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // A relative rate in either form together with an absolute rate in either form is
            // rejected before any other check.
            if (settings.PassRateRelative != null || settings.PassRateRelativeString != null)
            {
                if (settings.PassRateAbsolute != null || settings.PassRateAbsoluteString != null)
                {
                    throw new SpecRunConfigurationException("Specifying an absolute and a relative pass rate is invalid. Please specify only one pass rate.");
                }
            }

            if (settings.PassRateAbsoluteString == null &&
                settings.PassRateRelativeString == null &&
                settings.PassRateAbsolute == null &&
                settings.PassRateRelative == null)
            {
                return;
            }

            // A parsed value on its own needs no further work. If both the relative value and its
            // string are set, the string is not parsed again.
            if (settings.PassRateAbsolute != null && (settings.PassRateRelative == null && settings.PassRateRelativeString == null))
            {
                return;
            }

            if (settings.PassRateRelative != null && (settings.PassRateAbsolute == null && settings.PassRateAbsoluteString == null))
            {
                return;
            }

            // Reached when only a relative string is given, or only an absolute string that is no
            // whole number.
            if (settings.PassRateRelativeString == null)
            {
                throw new FormatException("The absolute pass rate must be a whole number.");
            }

            // Example: a lone relative string of "80%" yields 0.8, which is written to
            // PassRateRelative.
            if (!Percentage.FromString(settings.PassRateRelativeString, out var result))
            {
                throw new FormatException("The relative pass rate must be either a real number or a percentage (indicated by ending with the '%' sign).");
            }

            settings.PassRateRelative = result;
        }
    }

    public static class Percentage
    {
        public static readonly Regex PercentageRegex = new Regex(PercentageRegexString);
        /// <summary>
        /// A const, so it is already set when the static Regex field declared above it is
        /// initialized.
        /// </summary>
        public const string PercentageRegexString =
            @"^" +
            @"(?<percentage>" +
            @"(\+|-)?" +
            @"[0-9]+" +
            @"((\.|,)[0-9]+)?" +
            @")" +
            @"%" +
            @"$";

        public static bool FromString(string percentageString, out decimal result)
        {
            result = default(decimal);

            // A null string makes Regex.Match throw ArgumentNullException rather than returning
            // false.
            var match = PercentageRegex.Match(percentageString);
            if (!match.Success)
            {
                return false;
            }

            // Parsed with the "en" culture, a comma decimal such as "2,5" taken as "2.5" first, so
            // it is not read as a group separator.
            if (!decimal.TryParse(match.Groups["percentage"].Value.Replace(',', '.'), NumberStyles.Any,
                CultureInfo.GetCultureInfo("en"), out var value))
            {
                // Can still fail after the regex matched, for example when the digits overflow
                // decimal.
                return false;
            }

            // There is no range check: "12,5%" gives 0.125, "-5%" gives -0.05 and "150%" gives
            // 1.5.
            result = value / 100;
            return true;
        }

        public static decimal FromString(string percentageString)
        {
            if (!FromString(percentageString, out var result))
            {
                throw new ArgumentException("Invalid format.", nameof(percentageString));
            }

            return result;
        }
    }
}
