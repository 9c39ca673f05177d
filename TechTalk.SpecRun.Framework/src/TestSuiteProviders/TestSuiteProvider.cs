using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.ResultModel;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    /// <summary>
    /// Builds TestSuite → Target → TestAssembly → Feature → Scenario from the classes marked with
    /// FeatureAttribute and their methods marked with ScenarioAttribute.
    /// </summary>
    [RunsInTestAssemblyAppDomain]
    public class TestSuiteProvider : ITestSuiteProvider
    {
        private readonly ITestHierarchyFactory _testHierarchyFactory;
        private readonly IReferenceFactory _referenceFactory;
        private readonly ITaskExecutorFactory _taskExecutorFactory;
        private readonly IAssemblyMethodFinder _assemblyMethodFinder;

        public TestSuiteProvider(ITestHierarchyFactory testHierarchyFactory, IReferenceFactory referenceFactory,
            ITaskExecutorFactory taskExecutorFactory, IAssemblyMethodFinder assemblyMethodFinder)
        {
            _testHierarchyFactory = testHierarchyFactory;
            _referenceFactory = referenceFactory;
            _taskExecutorFactory = taskExecutorFactory;
            _assemblyMethodFinder = assemblyMethodFinder;
        }

        /// <summary>
        /// Each assembly is loaded once and shared by every target. A load failure throws and no
        /// suite is built.
        /// </summary>
        public TestSuite GetTestSuite(TestProfile testProfile)
        {
            // Test assembly paths are relative to the base folder; a null base folder means the
            // current directory.
            var testAssemblies = testProfile.TestAssemblyPaths
                .Select(path => LoadTestAssembly(Path.GetFullPath(Path.Combine(testProfile.TestProfileSettings.BaseFolder ?? "", path))))
                .ToList();

            var testSuite = new TestSuite(0, testProfile.ProjectName);
            // Without configured targets, the suite has a single default target.
            var targets = testProfile.Targets.Count == 0
                ? new List<TargetConfiguration> { new TargetConfiguration { Name = TestNode.DEFAULT_TARGET } }
                : testProfile.Targets;
            // The filters of the profile and its targets were parsed when the profile was prepared.
            foreach (var target in targets)
            {
                // A null combined filter lets every scenario through.
                var filter = FilterItem.Combine(testProfile.FilterConfiguration.Filter, target.FilterConfiguration.Filter);
                // Every target gets its own copy of each assembly's tree, so a scenario appears
                // once per target.
                var targetNode = new TestCollection(0, testSuite, TestNodeType.Target) { Title = target.Name };
                testSuite.SubNodes.Add(targetNode);
                foreach (var testAssembly in testAssemblies)
                {
                    AddTestAssembly(targetNode, testAssembly, filter);
                }
            }

            // Ids are given after filtering, from 0 in GetNodeSequence order; nodes removed by the
            // filter get none.
            var nodeId = 0;
            foreach (var testNode in testSuite.GetNodeSequence())
            {
                testNode.Id = nodeId++;
            }

            return testSuite;
        }

        private static Assembly LoadTestAssembly(string testAssemblyPath)
        {
            var loadResult = new TestAssemblyLoader(testAssemblyPath).LoadAssembly();
            // The loader returns either this failure or a success, so the cast below holds.
            if (loadResult is ExceptionFailure exceptionFailure)
                throw exceptionFailure.Exception;
            return ((ISuccess<Assembly>)loadResult).Result;
        }

        private void AddTestAssembly(TestCollection targetNode, Assembly testAssembly, FilterItem filter)
        {
            var assemblyReference = _referenceFactory.BuildAssemblyReference(testAssembly);
            var assemblyNode = _testHierarchyFactory.BuildTestAssemblyCollection(targetNode);
            assemblyNode.Title = testAssembly.GetName().Name;
            assemblyNode.AssemblyReference = assemblyReference;
            assemblyNode.AssemblyInitializeExecutors = _assemblyMethodFinder.GetAssemblyInitializeMethods(assemblyReference).ToList();
            assemblyNode.AssemblyCleanupExecutors = _assemblyMethodFinder.GetAssemblyCleanupMethods(assemblyReference).ToList();

            foreach (var type in testAssembly.GetTypes())
            {
                var featureAttribute = type.GetCustomAttribute<FeatureAttribute>();
                if (featureAttribute == null)
                    continue;

                var typeReference = _referenceFactory.BuildTypeReference(assemblyReference, type);
                var feature = _testHierarchyFactory.BuildFeatureTestCollection(assemblyNode, featureAttribute.Title, featureAttribute.Description,
                    featureAttribute.Tags ?? new string[0], featureAttribute.SourceFile, featureAttribute.SourceLine, featureAttribute.IgnoreMessage.AsFSharpOption());
                // The feature creates the test instance that its scenarios and their set-up and
                // tear-down methods run on.
                feature.Initializer = BuildMethodsExecutor<FeatureInitializeAttribute>(type, typeReference, _taskExecutorFactory.BuildStaticMethodExecutor,
                    _taskExecutorFactory.BuildTestInstanceInitializer(typeReference));
                // Cleanup, like the initializers, is null when the class has no marked methods.
                feature.Cleanup = BuildMethodsExecutor<FeatureCleanupAttribute>(type, typeReference, _taskExecutorFactory.BuildStaticMethodExecutor);
                // One scenario initializer and one cleanup are shared by all scenarios of the
                // feature.
                var scenarioInitializer = BuildMethodsExecutor<ScenarioInitializeAttribute>(type, typeReference, _taskExecutorFactory.BuildInstanceMethodExecutor);
                var scenarioCleanup = BuildMethodsExecutor<ScenarioCleanupAttribute>(type, typeReference, _taskExecutorFactory.BuildInstanceMethodExecutor);

                // GetMethods returns public methods only, static and instance, inherited ones
                // included.
                foreach (var method in type.GetMethods())
                {
                    var scenarioAttribute = method.GetCustomAttribute<ScenarioAttribute>();
                    if (scenarioAttribute == null)
                        continue;

                    var scenario = _testHierarchyFactory.BuildScenarioTestItem(feature, scenarioAttribute.Title, scenarioAttribute.Description,
                        scenarioAttribute.Tags ?? new string[0], scenarioAttribute.SourceLine, scenarioAttribute.IgnoreMessage.AsFSharpOption());
                    scenario.TestAssembly = assemblyReference;
                    scenario.Executor = _taskExecutorFactory.BuildInstanceMethodExecutor(_referenceFactory.BuildMethodReference(typeReference, method));
                    scenario.Initializer = scenarioInitializer;
                    scenario.Cleanup = scenarioCleanup;
                    // The scenario is built first and removed afterwards, because the filter
                    // matches against the built node.
                    if (filter != null && !filter.Match(scenario))
                        feature.SubNodes.Remove(scenario);
                }

                // Features the filter left empty are dropped; the assembly node stays even when it
                // has no features.
                if (feature.IsEmpty)
                    assemblyNode.SubNodes.Remove(feature);
            }
        }

        /// <summary>
        /// Chains the given executors and one executor per method marked with the attribute, in
        /// declaration order; null when there are none.
        /// </summary>
        private ITaskExecutor BuildMethodsExecutor<TAttribute>(Type type, ITypeReference typeReference,
            Func<IMethodReference, ITaskExecutor> buildMethodExecutor, params ITaskExecutor[] firstExecutors) where TAttribute : Attribute
        {
            // The given executors come before the marked methods.
            var executors = firstExecutors.Concat(type.GetMethods()
                    .Where(method => method.GetCustomAttribute<TAttribute>() != null)
                    .Select(method => buildMethodExecutor(_referenceFactory.BuildMethodReference(typeReference, method))))
                .ToArray();
            return executors.Length == 0 ? null : _taskExecutorFactory.BuildChainedTaskExecutor(executors);
        }

    }
}
