/*
 * Runs a test suite from console settings. Its public properties are filled first, either directly
 * or through a FromArguments overload. Run then resolves the base folder, checks the target file,
 * loads and adjusts a test profile, picks a tracer, and hands everything to the execution engine
 * resolved from the container. Target decides how the profile and assemblies are found: a
 * .srprofile path is loaded directly, while otherwise a list of candidate profile names is tried
 * and the assemblies come from the target .dll or from the base folder. Relative paths are
 * combined with BaseFolder, so CalculateBaseFolder has to run before any path lookup.
 */
#nullable enable
using ITestLogger = SpecFlow.Plus.Shared.Services.Logging.ITestLogger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BoDi;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Activation;
using SpecFlow.Plus.Shared.Services.Licensing;
using SpecFlow.Plus.Shared.Services.Logging;
using SpecFlow.Plus.Shared.Threading;
using TechTalk.SpecRun.ConsoleRunner.Converters;
using TechTalk.SpecRun.ConsoleRunner.ProgramParameters;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Services;

namespace TechTalk.SpecRun.ConsoleRunner
{
    public class ConsoleRunnerEngine
    {
        /// <summary>
        /// Serves both to recognize profile targets and to build candidate profile names, e.g.
        /// Target "Tests.dll" yields the candidate "Tests.dll.srprofile".
        /// </summary>
        private const string PROFILE_EXTENSION = ".srprofile";
        private const string DEFAULT_PROFILE = "Default.srprofile";

        private readonly IFileSystemService _fileSystemService;
        private readonly IOutputService _outputService;
        private readonly ILicenseService _licenseService;
        private readonly ILicenseValidationService _licenseValidationService;
        private readonly IValidateLicenseResultOutput _validateLicenseResultOutput;
        private readonly ITimeService _timeService;
        private readonly ILogger _logger;
        private readonly ProfileLicenseManager _profileLicenseManager;
        /// <summary>
        /// Run registers the tracer in this container, resolves the execution engine from it and
        /// passes it on to ExecuteTestSuite.
        /// </summary>
        private readonly IObjectContainer _parentObjectContainer;
        private readonly ITestProfileLoader _testProfileLoader;
        private readonly IThreadFactory _threadFactory;
        private readonly ITestProfilePreparer _testProfilePreparer;
        private readonly IEnvironmentPreparer _environmentPreparer;

        public ConsoleRunnerEngine(
            IFileSystemService fileSystemService,
            IOutputService outputService,
            ILicenseService licenseService,
            ILicenseValidationService licenseValidationService,
            IValidateLicenseResultOutput validateLicenseResultOutput,
            ITimeService timeService,
            ILogger logger,
            ProfileLicenseManager profileLicenseManager,
            IObjectContainer parentObjectContainer,
            ITestProfilePreparer testProfilePreparer,
            IEnvironmentPreparer environmentPreparer,
            ITestProfileLoader testProfileLoader,
            IThreadFactory threadFactory)
        {
            _fileSystemService = fileSystemService;
            _outputService = outputService;
            _licenseService = licenseService;
            _licenseValidationService = licenseValidationService;
            _validateLicenseResultOutput = validateLicenseResultOutput;
            _timeService = timeService;
            _logger = logger;
            _profileLicenseManager = profileLicenseManager;
            _parentObjectContainer = parentObjectContainer;
            _testProfilePreparer = testProfilePreparer;
            _environmentPreparer = environmentPreparer;
            _testProfileLoader = testProfileLoader;
            _threadFactory = threadFactory;
        }

        /// <summary>
        /// Set only by Run: Error on a configuration error, SpecRunError on an activation failure,
        /// otherwise the suite's concluded result; it is left untouched when waiting for the
        /// debugger fails.
        /// </summary>
        public TestNodeResultType RunResult { get; private set; }

        public string? Target { get; set; }

        public string? BaseFolder { get; set; }
        public string? OutputFolder { get; set; }
        public string? LogFile { get; set; }
        public string? ReportFile { get; set; }
        public string? Filter { get; set; }
        public ToolIntegration ToolIntegration { get; set; }
        public bool ShouldWaitForDebuggerToAttach { get; set; }

        /// <summary>
        /// Recomputed on every access from the current BaseFolder and Target, so its value differs
        /// before and after CalculateBaseFolder.
        /// </summary>
        private FSharpOption<string> TargetAbsolute => GetAbsolutePath(Target);
        
        /// <summary>
        /// Both checks are case-insensitive, and a null Target matches neither.
        /// </summary>
        private bool IsProfileTarget =>
            Target?.EndsWith(PROFILE_EXTENSION, StringComparison.InvariantCultureIgnoreCase)==true;
        private bool IsAssemblyTarget =>
            Target?.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase) == true;
        private bool IsUnspecifiedTarget => TargetAbsolute.IsNone();

        public bool BuildServerMode { get; set; }

        /// <summary>
        /// Copies the run parameters into the given engine and returns that same instance; a tool
        /// integration string the converter rejects becomes ToolIntegration.No, and BuildServerMode
        /// is not touched.
        /// </summary>
        public static ConsoleRunnerEngine FromArguments(ConsoleRunnerEngine engine, RunParameters parameters,
            IConverter<string, ToolIntegration> toolIntegrationConverter)
        {
            engine.Target = parameters.Target;
            engine.BaseFolder = parameters.BaseFolder;
            engine.OutputFolder = parameters.OutputFolder;
            engine.LogFile = parameters.LogFile;
            engine.ReportFile = parameters.ReportFile;
            engine.Filter = parameters.Filter;
            engine.ShouldWaitForDebuggerToAttach = parameters.IsDebug;
            engine.ToolIntegration = toolIntegrationConverter.TryConvert(parameters.ToolIntegration, out var toolIntegration) ? toolIntegration: ToolIntegration.No;
            return engine;
        }

        /// <summary>
        /// Build-server variant: always sets BuildServerMode, takes the tool integration from the
        /// BuildServer value and leaves ShouldWaitForDebuggerToAttach unchanged.
        /// </summary>
        public static ConsoleRunnerEngine FromArguments(ConsoleRunnerEngine engine, BuildServerRunParameters parameters,
            IConverter<string, ToolIntegration> toolIntegrationConverter)
        {
            engine.Target = parameters.Target;
            engine.BaseFolder = parameters.BaseFolder;
            engine.OutputFolder = parameters.OutputFolder;
            engine.LogFile = parameters.LogFile;
            engine.ReportFile = parameters.ReportFile;
            engine.Filter = parameters.Filter;
            engine.BuildServerMode = true;
            engine.ToolIntegration = toolIntegrationConverter.TryConvert(parameters.BuildServer, out var toolIntegration) ? toolIntegration: ToolIntegration.No;
            return engine;
        }

        /// <summary>
        /// Returns true once the suite has executed, with the outcome in RunResult; returns false
        /// on a configuration error during preparation, a failed debugger wait or an activation
        /// error.
        /// </summary>
        public bool Run()
        {
            // Must come first because VerifyTargetFile, the profile lookup and every relative path
            // below are combined with BaseFolder.
            CalculateBaseFolder();
            if (!IsUnspecifiedTarget)
            {
                // Exceptions from here and from GetTestProfile are not caught in Run; only the
                // preparation step below is wrapped.
                VerifyTargetFile();
            }

            var testProfile = GetTestProfile();
            var tracer = GetTracer();
            // Registering the tracer before Resolve makes it available to anything the container
            // builds for the execution engine.
            _parentObjectContainer.RegisterInstanceAs<ITestRunTracer>(tracer);
            var testExecutionEngine = _parentObjectContainer.Resolve<IExecutionEngine>();

            // prepare test profile before creating the test suite in the execution configuration
            try
            {
                _testProfilePreparer.PrepareTestProfile(testProfile);
            }
            catch (SpecRunConfigurationException ex)
            {
                _outputService.WriteErrorLine("Configuration error: " + ex.Message);
                // A configuration error ends the run as Error before any logger is created or
                // tests start.
                RunResult = TestNodeResultType.Error;
                return false;
            }

            var execConfig = GetExecutionConfiguration(testProfile, tracer);
            
            // Disposes the logger when the block ends, including the early return after a failed
            // debugger wait.
            using (execConfig.Logger)
            {
                if (ShouldWaitForDebuggerToAttach)
                {
                    // Only an in-process execution model waits for a debugger; otherwise a skip
                    // message is sent, but debugging mode is still switched on below.
                    if (HasInProcThread(testProfile))
                    {
                        SpecRunMessageUtils.SendDebugReadyMessage();
                        
                        if (DebuggerUtils.WaitForDebuggerToAttach() == false)
                        {
                            // Nothing is executed, and RunResult keeps whatever value it had
                            // before.
                            return false;
                        }
                    }
                    else
                    {
                        SpecRunMessageUtils.SendDebugSkipMessage();
                    }

                    execConfig.TestDebuggingMode = true;
                }

                try
                {
                    // The environment is set up from the prepared profile's output folder and
                    // unique ID before any test runs.
                    _environmentPreparer.InitializeEnvironment(testProfile.TestProfileSettings.OutputFolder, testProfile.TestProfileSettings.UniqueId);
                    var result = testExecutionEngine.ExecuteTestSuite(testProfile, execConfig, _parentObjectContainer);
                    testExecutionEngine.TraceSummary(result, execConfig);
                    RunResult = result.Summary.ConcludedResult;
                    return true;
                }
                catch (ActivationException ex)
                {
                    // Only ActivationException is turned into a result here; any other exception
                    // from execution leaves Run.
                    RunResult = TestNodeResultType.SpecRunError;
                    return false;
                }
            }
        }

        /// <summary>
        /// True when at least one of the profile's execution model settings is in-process.
        /// </summary>
        public bool HasInProcThread(TestProfile testProfile) =>
            testProfile.GetExecutionModelSettings().Any(ms => ms.IsInProcModel);

        /// <summary>
        /// Uses a NullLogger unless LogFile is set and resolves to a path; the log file is resolved
        /// against the profile's output folder, not BaseFolder. The chosen logger is attached to
        /// the shared logger before the configuration is returned.
        /// </summary>
        public TestRunExecutionConfiguration GetExecutionConfiguration(TestProfile testProfile, ITestRunTracer testRunTracer)
        {
            ITestLogger logger = new NullLogger(_timeService);
            if (LogFile != null)
            {
                var logFile = GetAbsolutePath(testProfile.TestProfileSettings.OutputFolder, LogFile);
                if (logFile.IsSome())
                {
                    logger = new FileLogger(new FileLoggerTextWriterFactory(
                            new CustomFileLoggerTextWriterFactoryConfiguration(logFile.Value), 
                            _fileSystemService
                        ),
                        _timeService
                    );
                }
            }
            
            _logger.AttachTestLogger(logger);
            
            // An explicit ReportFile is used as given; otherwise the name comes from the profile,
            // e.g. project "Shop", profile "Default", unique ID "42" gives "Shop_Default_42.html".
            return
                new TestRunExecutionConfiguration
                {
                    ReportFilePath = ReportFile ?? GetReportFileName(testProfile),
                    TestRunTracer = testRunTracer,
                    Logger = logger,
                    BuildServerMode = BuildServerMode,
                    ExecutionEnviroment = "SpecRun.exe",
                };
        }

        /// <summary>
        /// TeamCity gets its own tracer and the listed Visual Studio integrations get the
        /// simplified console tracer.
        /// </summary>
        public ITestRunTracer GetTracer()
        {
            switch (ToolIntegration)
            {
                case ToolIntegration.TeamCity:
                    return new TeamCityTracer();
                case ToolIntegration.VS2010:
                case ToolIntegration.VS2012:
                case ToolIntegration.VS2013:
                case ToolIntegration.VS2015:
                case ToolIntegration.VS2017:
                    return new SimplifiedConsoleProgressTracer();
                default:
                    // Covers No and any other value: the full progress tracer only when it reports
                    // itself enabled, otherwise the simplified one.
                    return ConsoleProgressTracer.IsEnabled() ? new ConsoleProgressTracer(_threadFactory) : new SimplifiedConsoleProgressTracer();
            }
        }

        private string GetReportFileName(TestProfile testProfile)
        {
            return  testProfile.TestProfileSettings.ProjectName + "_" + testProfile.TestProfileSettings.Name + "_" + testProfile.TestProfileSettings.UniqueId 
                    + ".html";
        }

        public TestProfile GetTestProfile()
        {
            var testProfile = LoadTestProfile();

            // A base folder set in the profile is resolved against the engine's BaseFolder;
            // without one, the engine's BaseFolder is used.
            testProfile.TestProfileSettings.BaseFolder = testProfile.TestProfileSettings.BaseFolder == null 
                ? BaseFolder 
                : GetAbsolutePath(testProfile.TestProfileSettings.BaseFolder).Value;
            // An output folder in the profile takes precedence over the command-line one, whereas
            // a non-blank command-line filter below replaces the profile's filter.
            testProfile.TestProfileSettings.OutputFolderSetting =
                testProfile.TestProfileSettings.OutputFolderSetting ?? OutputFolder;
            if (!string.IsNullOrWhiteSpace(Filter))
            {
                testProfile.FilterConfiguration.FilterExpression = Filter;
            }
                
            if (IsUnspecifiedTarget)
            {
                // With no target, every DLL in the profile's base folder is appended to the
                // assemblies the profile already lists.
                var testAssemblies = GetDllsInTestProfileBaseFolder(testProfile);
                testProfile.TestAssemblyPaths.AddRange(testAssemblies);
            }
            else if (IsAssemblyTarget)
            {
                var testAssemblyFullPath = TargetAbsolute.DefaultIfNone()!;
                // Profile entries are resolved against the profile's base folder and compared
                // case-insensitively, so "bin\Tests.dll" under base "C:\p" matches the target
                // "C:\p\bin\tests.dll" and is not added twice.
                if (!testProfile.TestAssemblyPaths.Select(ap=>GetAbsolutePath(testProfile.TestProfileSettings.BaseFolder, ap))
                    .Where(ap=>ap.IsSome())
                    .Select(ap=>ap.Value)
                    .Any(ap=>ap.Equals(testAssemblyFullPath, StringComparison.CurrentCultureIgnoreCase)))
                {
                    testProfile.TestAssemblyPaths.Add(testAssemblyFullPath);
                }
                SetTestAssemblyPathIfNoneSpecified(testProfile, testAssemblyFullPath);
            }

            return testProfile;
        }

        private IEnumerable<string> GetDllsInTestProfileBaseFolder(TestProfile testProfile)
        {
            return _fileSystemService.GetFullNamesOfFilesInDirectory(testProfile.TestProfileSettings.BaseFolder!, "*.dll");
        }

        /// <summary>
        /// Replaces the list only when it is null or empty; existing entries are kept otherwise.
        /// </summary>
        public void SetTestAssemblyPathIfNoneSpecified(TestProfile testProfile, string testAssemblyPath)
        {
            // if no test assembly is specified we set the test assembly given as parameter as the only one
            if (testProfile.TestAssemblyPaths == null || testProfile.TestAssemblyPaths.Count == 0)
            {
                testProfile.TestAssemblyPaths = new List<string> { testAssemblyPath };
            }
        }

        /// <summary>
        /// A profile target is loaded directly. Otherwise candidates are tried in order, each
        /// resolved against BaseFolder: for Target "Tests.dll" and VS2015 that is
        /// "Tests.dll.srprofile", "VS2015.srprofile", "VisualStudio.srprofile",
        /// "Default.srprofile". If none exists, the built-in default profile is used.
        /// </summary>
        public TestProfile LoadTestProfile()
        {
            if (IsProfileTarget)
                return _testProfileLoader.LoadTestProfileFromFile(TargetAbsolute.Value);

            var profileCandidates = new List<string>();
           
            profileCandidates.Add(Target + PROFILE_EXTENSION);
            if (ToolIntegration != ToolIntegration.No)
            {
                // Uses the enum member's name, e.g. TeamCity gives "TeamCity.srprofile".
                profileCandidates.Add(ToolIntegration + PROFILE_EXTENSION);
                if (ToolIntegration.IsVisualStudioIntegration())
                {
                    profileCandidates.Add("VisualStudio" + PROFILE_EXTENSION);
                }
            }
            profileCandidates.Add(DEFAULT_PROFILE);
                    

            var firstExistingProfile =
                _testProfileLoader.LoadTestProfileFromFirstExistingFile(
                    profileCandidates.Select(s => GetAbsolutePath(s).Value));
            
            return firstExistingProfile ?? _testProfileLoader.LoadDefaultTestProfile();
        }

        /// <summary>
        /// Existence is checked before the extension, so a missing file is reported as not found
        /// whatever its extension.
        /// </summary>
        private void VerifyTargetFile()
        {
            var file = TargetAbsolute.EmptyIfNone();
            if (!_fileSystemService.FileExists(TargetAbsolute))
            {
                throw new SpecRunConfigurationException("Test target file '{0}' not found.", file);
            }
            if(!IsProfileTarget && ! IsAssemblyTarget)
            {
                throw new SpecRunConfigurationException("Invalid target file '{0}'. The test target file has to be either a test profile or an assembly.", file);
            }
        }

        /// <summary>
        /// Combines with the engine's BaseFolder; the two-argument form below takes the base folder
        /// explicitly.
        /// </summary>
        private FSharpOption<string> GetAbsolutePath(string path) => GetAbsolutePath(BaseFolder, path);
        private FSharpOption<string> GetAbsolutePath(string baseFolder, string path)
        {
            var fsPath = _fileSystemService.CombinePaths(new[] {baseFolder, path}.AsOptionEnumerable());
            return _fileSystemService.GetFullPath(fsPath);
        }

        /// <summary>
        /// Precedence: an explicit BaseFolder made absolute, then the directory of Target, then the
        /// current directory; e.g. Target "bin\Tests.dll" run from "C:\w" gives "C:\w\bin".
        /// Relative values are resolved against the process's current directory.
        /// </summary>
        private void CalculateBaseFolder()
        {
            // calculate base folder

            if (BaseFolder != null)
            {
                BaseFolder = Path.GetFullPath(BaseFolder);
            }
            else if (Target != null)
            {
                BaseFolder = Path.GetDirectoryName(Path.GetFullPath(Target));
            }
            else
            {
                BaseFolder = Directory.GetCurrentDirectory();
            }
        }
    }
}
