using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Logging;
using TechTalk.SpecRun.Framework.Filtering;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    /// <summary>
    /// Turns the test case filter of a run (dotnet test --filter, a build's test filter) into a
    /// filter of test items: an item matches when its test case does. The filter may name
    /// FullyQualifiedName, Name (the display name) and TestCategory (the tags). A filter vstest
    /// cannot parse is reported and matches nothing.
    /// </summary>
    public class TfsTestFilterProvider
    {
        private static readonly Dictionary<string, TestProperty> SupportedProperties = new Dictionary<string, TestProperty>(StringComparer.OrdinalIgnoreCase)
        {
            ["FullyQualifiedName"] = TestCaseProperties.FullyQualifiedName,
            ["Name"] = TestCaseProperties.DisplayName,
            ["TestCategory"] = TestProperty.Register("SpecRun.TestCategory", "TestCategory", typeof(string[]), typeof(TestCase))
        };

        private readonly IRunContext _runContext;
        private readonly IFrameworkHandle _frameworkHandle;

        public TfsTestFilterProvider(IRunContext runContext, IFrameworkHandle frameworkHandle)
        {
            _runContext = runContext;
            _frameworkHandle = frameworkHandle;
        }

        public FilterItem GetFilter(string source, ITestingContext testingContext)
        {
            ITestCaseFilterExpression filterExpression;
            try
            {
                filterExpression = _runContext.GetTestCaseFilter(SupportedProperties.Keys, name => SupportedProperties.TryGetValue(name, out var property) ? property : null);
            }
            catch (TestPlatformFormatException exception)
            {
                _frameworkHandle.SendMessage(TestMessageLevel.Error, "SpecRun: " + exception.Message);
                return new MultipleOrFilter(new List<FilterItem>());
            }

            if (filterExpression == null)
                return null;
            return new RemoteFilterItem(testItem =>
            {
                var testCase = testingContext.TestCaseProvider.CreateVsTestCase(testItem, source);
                return filterExpression.MatchTestCase(testCase, name => GetPropertyValue(testCase, name));
            });
        }

        private static object GetPropertyValue(TestCase testCase, string name)
        {
            if (string.Equals(name, "TestCategory", StringComparison.OrdinalIgnoreCase))
                return testCase.Traits.Where(trait => trait.Name == VsTestCaseProvider.CategoryTrait).Select(trait => trait.Value).ToArray();
            return SupportedProperties.TryGetValue(name, out var property) ? testCase.GetPropertyValue(property) : null;
        }
    }
}
