using System.Collections.Generic;
using System.IO;
using System.Linq;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using TechTalk.SpecRun.Framework.TestThreads;

namespace TechTalk.SpecRun.Framework.Services
{
    /// <summary>
    /// Completes a loaded profile for a run: the base and output folders become full paths (the
    /// output folder defaults to the base folder), the filters of the profile, its targets and its
    /// threads are parsed, and each of the TestThreadCount test threads gets the execution model
    /// of each target (one thread only where several can't run).
    /// </summary>
    public class TestProfilePreparer : ITestProfilePreparer
    {
        private readonly IFilterExpressionParser _filterExpressionParser;
        private readonly IEffectiveExecutionModelSettingsCalculator _executionModelSettingsCalculator;
        private readonly ICanRunMultipleTestThreadsRule _canRunMultipleTestThreadsRule;

        public TestProfilePreparer(IFilterExpressionParser filterExpressionParser, IEffectiveExecutionModelSettingsCalculator executionModelSettingsCalculator,
            ICanRunMultipleTestThreadsRule canRunMultipleTestThreadsRule)
        {
            _filterExpressionParser = filterExpressionParser;
            _executionModelSettingsCalculator = executionModelSettingsCalculator;
            _canRunMultipleTestThreadsRule = canRunMultipleTestThreadsRule;
        }

        public void PrepareTestProfile(TestProfile testProfile)
        {
            var settings = testProfile.TestProfileSettings;
            // The setting as written is kept before it becomes a full path.
            settings.OriginalBaseFolder = settings.BaseFolder;
            // With no base folder the current directory is used; a relative one is resolved
            // against the current directory.
            settings.BaseFolder = Path.GetFullPath(settings.BaseFolder ?? Directory.GetCurrentDirectory());
            // A relative output setting is taken under the base folder and a rooted one is kept.
            // Example: base "C:\run" with "out" gives "C:\run\out"; a blank setting gives
            // "C:\run".
            settings.OutputFolder = string.IsNullOrWhiteSpace(settings.OutputFolderSetting)
                ? settings.BaseFolder
                : Path.GetFullPath(Path.Combine(settings.BaseFolder, settings.OutputFolderSetting));

            testProfile.FilterConfiguration.Resolve(_filterExpressionParser);
            foreach (var target in testProfile.Targets)
            {
                target.FilterConfiguration?.Resolve(_filterExpressionParser);
            }

            // This must run before the threads are built below, since the count decides how many
            // there are.
            if (!_canRunMultipleTestThreadsRule.CanRunMultipleTestThreads())
            {
                testProfile.ExecutionSettings.TestThreadCount = 1;
            }

            // Without targets, execution settings are calculated for the default target only.
            var targets = testProfile.Targets.Count == 0
                ? new List<TargetConfiguration> { new TargetConfiguration { Name = TestNode.DEFAULT_TARGET } }
                : testProfile.Targets;
            // Thread ids run from 0 to TestThreadCount - 1. Configured threads outside that range
            // are ignored, and missing ids get a default configuration. Example: count 3 with only
            // id 1 configured makes 0 and 2 defaults.
            testProfile.ResolvedTestThreads = Enumerable.Range(0, testProfile.ExecutionSettings.TestThreadCount)
                .Select(threadId => ResolveTestThread(testProfile, targets, testProfile.TestThreads.FirstOrDefault(t => t.ThreadId == threadId) ?? new TestThreadConfiguration { ThreadId = threadId }))
                .ToList();
        }

        private TestThreadConfiguration ResolveTestThread(TestProfile testProfile, List<TargetConfiguration> targets, TestThreadConfiguration testThread)
        {
            testThread.TestAffinity.Resolve(_filterExpressionParser);
            // The settings are replaced, not merged, each time a thread is resolved.
            testThread.ExecutionModelSettings = new TargetExecutionModelSettings();
            foreach (var target in targets)
            {
                // For each target, the profile's environment is overlaid with the target's, and
                // the profile's host with the thread's.
                testThread.ExecutionModelSettings[target.Name] = _executionModelSettingsCalculator.Calculate(
                    testProfile.TestEnvironmentSettings.CreateSpecific(target.TestEnvironmentSettings),
                    testProfile.Host.CreateSpecific(testThread.Host));
            }

            return testThread;
        }
    }
}
