/*
 * Keeps the VSTest pass-rate thresholds both as XML attribute text and as parsed numbers, and each
 * setter updates the other form. Text is parsed and numbers are formatted with the English
 * culture, so a dot is the decimal separator whatever the machine culture. Text that fails to
 * parse keeps its raw form and leaves the number null.
 */
using System.Globalization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Configuration
{
    public class VSTestSettings
    {
        [XmlIgnore]
        private string _passRateRelativeString;
        [XmlIgnore]
        private string _passRateAbsoluteString;
        [XmlIgnore]
        private decimal? _passRateRelative;
        [XmlIgnore]
        private int? _passRateAbsolute;

        private readonly CultureInfo _englishCulture = CultureInfo.GetCultureInfo("en");
     
        public VSTestSettings()
        {
            // Both thresholds start unset, so their attribute strings are null.
            TestRetryResults = TestRetryResult.Separate;
            PassRateRelative = null;
            PassRateAbsolute = null;
        }
        
        [XmlAttribute("testRetryResults")]
        public TestRetryResult TestRetryResults { get; set; }

        [XmlIgnore]
        public decimal? PassRateRelative
        {
            get { return _passRateRelative; }
            set
            {
                _passRateRelative = value;
                _passRateRelativeString = value.HasValue
                    ? value.Value.ToString(_englishCulture)
                    : null;
            }
        }

        [XmlIgnore]
        public int? PassRateAbsolute
        {
            get { return _passRateAbsolute; }
            set
            {
                _passRateAbsolute = value;
                _passRateAbsoluteString = value.HasValue
                    ? value.Value.ToString(_englishCulture)
                    : null;
            }
        }

        [XmlAttribute("passRateRelative")]
        [JsonIgnore]
        public string PassRateRelativeString
        {
            // The getter prefers the parsed number, formatted again, so "0.950" reads back as
            // 0.950 while an unparseable "abc" reads back as "abc".
            get { return PassRateRelative?.ToString(_englishCulture) ?? _passRateRelativeString; }
            set
            {
                _passRateRelativeString = value;
                // NumberStyles.Any also allows signs, thousands separators and exponents, so
                // "1,000.5" parses to 1000.5.
                _passRateRelative = decimal.TryParse(value, NumberStyles.Any, _englishCulture, out var relativeDecimal)
                    ? relativeDecimal
                    : (decimal?)null;
            }
        }

        [XmlAttribute("passRateAbsolute")]
        [JsonIgnore]
        public string PassRateAbsoluteString
        {
            get { return PassRateAbsolute?.ToString() ?? _passRateAbsoluteString; }
            set
            {
                _passRateAbsoluteString = value;
                // Example: "1,000" is stored as 1000 and reads back as "1000", while "2.5" fails
                // integer parsing and leaves the number null.
                _passRateAbsolute = int.TryParse(value, NumberStyles.Any, _englishCulture, out var absoluteInt)
                    ? absoluteInt
                    : (int?) null;
            }
        }
    }
}
