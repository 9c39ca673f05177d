using System.Collections.Generic;
using System.Linq;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using Xunit;

namespace SpecRun.Tests
{
    public class FilteringTests
    {
        private static List<TestItem> BuildScenarios()
        {
            var suite = new TestSuite(1, "Suite");
            var assembly = new TestAssemblyCollection(2, suite) { Title = "Sample.Tests" };
            suite.SubNodes.Add(assembly);
            var scenarios = new List<TestItem>();
            var id = 3;
            foreach (var (feature, scenarioTags) in new[]
                     {
                         ("Shopping cart", new[] { ("Add item", new[] { "smoke" }), ("Remove item", new[] { "smoke", "slow" }) }),
                         ("Checkout", new[] { ("Pay by card", new[] { "payment" }), ("Pay later", new string[0]) })
                     })
            {
                var featureNode = new TestCollection(id++, assembly, TestNodeType.Feature) { Title = feature };
                assembly.SubNodes.Add(featureNode);
                foreach (var (title, tags) in scenarioTags)
                {
                    var scenario = new TestItem(id++, featureNode, TestNodeType.Scenario) { Title = title, Tags = tags.ToList() };
                    featureNode.SubNodes.Add(scenario);
                    scenarios.Add(scenario);
                }
            }

            return scenarios;
        }

        private static string[] Select(string expression)
        {
            var filter = new FilterConfiguration { FilterExpression = expression };
            filter.Resolve(new FilterExpressionParser());
            return BuildScenarios().Where(s => filter.Match(s, true)).Select(s => s.Title).ToArray();
        }

        [Theory]
        [InlineData("", new[] { "Add item", "Remove item", "Pay by card", "Pay later" })]
        [InlineData("@smoke", new[] { "Add item", "Remove item" })]
        [InlineData("@smoke & !@slow", new[] { "Add item" })]
        [InlineData("@slow or @payment", new[] { "Remove item", "Pay by card" })]
        [InlineData("not (@smoke | @payment)", new[] { "Pay later" })]
        [InlineData("tagmatch:pay.*", new[] { "Pay by card" })]
        [InlineData("(tagmatch:(pay|slow).*)", new[] { "Remove item", "Pay by card" })]
        [InlineData("testpath:Feature:Checkout/*", new[] { "Pay by card", "Pay later" })]
        [InlineData("testpath:*/Scenario:Add+item", new[] { "Add item" })]
        public void A_filter_expression_selects_exactly_the_matching_scenarios(string expression, string[] expected)
        {
            Assert.Equal(expected, Select(expression));
        }

        [Theory]
        [InlineData("@smoke &")]
        [InlineData("(@smoke")]
        [InlineData("smoke")]
        [InlineData("@smoke @slow")]
        public void A_malformed_expression_is_a_configuration_error(string expression)
        {
            var error = Assert.Throws<SpecRunConfigurationException>(() => Select(expression));
            Assert.StartsWith($"Invalid filter expression '{expression}'", error.Message);
        }
    }
}
