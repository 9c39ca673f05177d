/*
 * Represents one report template entry read from XML configuration as a "Template" element with
 * four attributes, and gives it value equality over all four so matching entries compare and hash
 * alike.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable, XmlRoot(ElementName = "Template")]
    public class ReportTemplate : IEquatable<ReportTemplate>
    {
        #region properties

        [XmlAttribute("name")]
        public string InputName { get; set; }

        [XmlAttribute("outputName")]
        public string OutputName { get; set; }

        [XmlAttribute("existingFileHandlingStrategy")]
        public ExistingFileHandlingStrategy ExistingFileHandlingStrategy { get; set; }

        [XmlAttribute("outputCulture")]
        public string OutputCulture { get; set; }

        #endregion

        /// <summary>
        /// When XmlSerializer builds an object from an element that has no
        /// existingFileHandlingStrategy attribute, the strategy stays at Default.
        /// </summary>
        public ReportTemplate() =>
            ExistingFileHandlingStrategy = ExistingFileHandlingStrategy.Default;

        #region Equality Members

        public override bool Equals(object obj) => obj is ReportTemplate item && Equals(item);

        /// <summary>
        /// The static string.Equals compares ordinally and case-sensitively, and two null strings
        /// count as equal.
        /// </summary>
        public bool Equals(ReportTemplate other) => other != null &&
                                                    string.Equals(InputName, other.InputName) &&
                                                    string.Equals(OutputName, other.OutputName) &&
                                                    ExistingFileHandlingStrategy == other.ExistingFileHandlingStrategy &&
                                                    string.Equals(OutputCulture, other.OutputCulture);

        public override int GetHashCode()
        {
            // Unchecked lets the multiply-by-397 steps wrap on overflow rather than throw under a
            // checked build.
            unchecked
            {
                // A null string contributes 0, so objects that Equals treats as equal also get
                // equal hashes.
                var hashCode = InputName != null ? InputName.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (OutputName != null ? OutputName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)ExistingFileHandlingStrategy;
                hashCode = (hashCode * 397) ^ (OutputCulture != null ? OutputCulture.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
