using System.Xml.Serialization;
using Newtonsoft.Json;
using TechTalk.SpecRun.Common.Helper;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Configuration
{
    /// <summary>
    /// A filter given as expression text, parsed later into a FilterItem tree.
    /// </summary>
    [System.Serializable]
    public class FilterConfiguration
    {
        [XmlText]
        public string FilterExpression { get; set; }

        /// <summary>
        /// This property created when the final configuration is being calculated and cannot be serialized
        /// </summary>
        [XmlIgnore]
        [JsonConverter(typeof(FilterItemJsonConverter))]
        public FilterItem Filter { get; set; }

        /// <summary>
        /// Gets whether the value is specified (contains a non-null Filter).
        /// Value of FilterExpression is not significant until this property has been set to true.
        /// </summary>
        [JsonIgnore]
        public bool IsSpecified => Filter != null;

        /// <summary>
        /// Resolves the FilterExpression into Filter using the given FilterExpressionParser.
        /// Resolve() always has to be called before attempting to read Filter.
        /// </summary>
        /// <param name="filterExpressionParser">FilterExpressionParser to be used for parsing expression in property FilterExpression.</param>
        public void Resolve(IFilterExpressionParser filterExpressionParser)
        {
            // An empty or whitespace expression leaves Filter untouched, so the filter stays
            // unspecified.
            if (!StringExtensions.IsNullOrWhiteSpace(FilterExpression))
            {
                Filter = filterExpressionParser.Parse(FilterExpression);
            }
        }

        /// <summary>
        /// Matches a test item with the Filter.
        /// Resolve() must have been called before calling Match().
        /// </summary>
        /// <param name="testItem">Test item to be matched.</param>
        /// <param name="matchUnspecified">Result to be returned in case the Filter is null.</param>
        /// <returns>True if the test item matches Filter; false otherwise.</returns>
        public bool Match(TestItem testItem, bool matchUnspecified)
        {
            // Lets callers choose whether a missing filter means that everything matches or that
            // nothing does.
            if (Filter == null)
            {
                return matchUnspecified;
            }

            return Filter.Match(testItem);
        }

        /// <summary>
        /// Matches a test item with the Filter.
        /// Resolve() and IsSpecified must have been check before calling Match().
        /// </summary>
        /// <param name="testItem">Test item to be matched.</param>
        /// <returns>True if the test item matches Filter; false otherwise.</returns>
        public bool Match(TestItem testItem)
        {
            if (Filter == null)
            {
                throw new System.InvalidOperationException("Cannot match filter, because it is not defined.");
            }

            return Filter.Match(testItem);
        }
    }
}
