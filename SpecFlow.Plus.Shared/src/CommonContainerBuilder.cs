/*
 * Builds the dependency container that the shared services are resolved from. Create wraps a new
 * container and Register maps each service interface to an implementation type or a ready-made
 * instance. Each extension method adds one group of mappings and returns the same container, so
 * the calls can be chained. Register calls them in a fixed order. Later registrations for an
 * interface win, so that order decides which licence reader, apartment-state modifier and logging
 * config are resolved.
 */
using System;
using BoDi;
using FullFramework;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Activation;
using SpecFlow.Plus.Shared.Services.Activation.Platform;
using SpecFlow.Plus.Shared.Services.Activation.Token;
using SpecFlow.Plus.Shared.Services.Analytics;
using SpecFlow.Plus.Shared.Services.Analytics.SpecFlowUserId;
using SpecFlow.Plus.Shared.Services.Configuration;
using SpecFlow.Plus.Shared.Services.Http;
using SpecFlow.Plus.Shared.Services.Implementations;
using SpecFlow.Plus.Shared.Services.Licensing;
using SpecFlow.Plus.Shared.Services.Logging;
using SpecFlow.Plus.Shared.Services.Runtime;
using SpecFlow.Plus.Shared.Services.Versioning;
using SpecFlow.Plus.Shared.Threading;

namespace SpecFlow.Plus.Shared;

/// <summary>
/// Static so that its members work as extension methods on any IObjectContainer, including one a
/// host has already filled with its own services.
/// </summary>
public static class CommonContainerBuilder
{
    /// <summary>
    /// Returns a fresh container that holds only the mappings Register adds.
    /// </summary>
    public static IObjectContainer Create()
    {
        return Register(new ObjectContainer());
    }
        
    /// <summary>
    /// Adds to the given container and returns that same instance. A caller can register its own
    /// services before calling it, and anything it registers afterwards for the same interface
    /// overrides the mappings made here.
    /// </summary>
    public static IObjectContainer Register(IObjectContainer container)
    {
        container.RegisterTypeSingleInstance<ThreadApartmentStateFetcher, IThreadApartmentStateFetcher>();
        // The .NET Core apartment-state modifier, registered last below, consults this provider
        // before touching a thread.
        container.RegisterTypeSingleInstance<RuntimeInformationProvider, IRuntimeInformationProvider>();
        container.RegisterFileNameService();
        // Maps the random number service and also registers a shared Random instance for classes
        // that ask for Random directly.
        container.RegisterSystemRandomNumberGenerator();
        container.RegisterThreadFactory();
        container.RegisterCurrentThreadService();
        // RegisterLogger maps ILoggingConfig to a type, and the next call replaces that mapping
        // with a concrete instance.
        container.RegisterLogger();
        // LoggingConfig reads the environment on every access, so resolving this instance or a
        // newly built one gives the same answer.
        container.RegisterLoggerConfiguration(new LoggingConfig());
        container.RegisterReleaseDateService();
        container.RegisterDateTimeOutputFormatter();
        // Every method in this chain returns the container except the final RegisterTypeAs, whose
        // result is discarded. RegisterLicenseServices maps ILicenseReaderService to the fallback
        // reader, which a registration further down replaces.
        container
            .RegisterRealTimeService()
            .RegisterFileSystemService()
            .RegisterAnalyticsServices()
            .RegisterActivationServices()
            .RegisterLicenseServices()
            .RegisterDefaultConsoleOutputConfiguration()
            .RegisterConsoleOutput()
            .RegisterTypeAs<DefaultVersionInfoProvider, IVersionInfoProvider>();
        // This is the .NET Framework modifier, which always sets apartment state.
        container.RegisterTypeSingleInstance<NetFxThreadApartmentStateModifier, IThreadApartmentStateModifier>();
        // Both environment abstractions are plain type mappings with no later override in this
        // method.
        container.RegisterTypeAs<ExecutionEnvironment, IExecutionEnvironment>();
        container.RegisterTypeAs<EnvironmentFacade, IEnvironment>();
        // Later registrations win: the registry and the .NET Framework modifier throw off Windows, so
        // the licence is read from its file and the apartment state is set only where it applies.
        container.RegisterTypeAs<FileLicenseReaderService, ILicenseReaderService>();
        // Registered last, so it replaces the .NET Framework modifier above, and ThreadFactory
        // resolves this one for IThreadApartmentStateModifier.
        container.RegisterTypeSingleInstance<NetCoreThreadApartmentStateModifier, IThreadApartmentStateModifier>();
        return container;
    }
        

    /// <summary>
    /// Forwards to RegisterTypeAs with the optional name and adds nothing else. The name keeps a
    /// named registration separate from the default one for the same interface.
    /// </summary>
    public static IObjectContainer RegisterTypeSingleInstance<TConcrete, TAbstract>(this IObjectContainer objectContainer, string name = null) where TConcrete : class, TAbstract
    {
        objectContainer.RegisterTypeAs<TConcrete, TAbstract>(name);
        return objectContainer;
    }
        
    public static IObjectContainer RegisterFileNameService(this IObjectContainer objectContainer)
    {
        objectContainer.RegisterTypeAs<FileNameService, IFileNameService>();
        return objectContainer;
    }
        
    public static IObjectContainer RegisterSystemRandomNumberGenerator(this IObjectContainer objectContainer)
    {
        objectContainer.RegisterTypeAs<Services.Implementations.SystemRandomNumberGenerator, IRandomNumberGenerator>();
        // Seeded from the system tick count, so containers created at different ticks get
        // different sequences.
        objectContainer.RegisterInstanceAs(new Random(Environment.TickCount));
        return objectContainer;
    }
        
    public static IObjectContainer RegisterLogger(this IObjectContainer objectContainer)
    {
        objectContainer.RegisterTypeAs<Logger, ILogger>();
        // When this is called from Register, the next registration replaces this type mapping. A
        // caller that uses RegisterLogger alone gets a LoggingConfig built by the container.
        objectContainer.RegisterTypeAs<LoggingConfig, ILoggingConfig>();
        return objectContainer;
    }
        
    public static IObjectContainer RegisterThreadFactory(this IObjectContainer objectContainer)
    {
        objectContainer.RegisterTypeAs<ThreadFactory, IThreadFactory>();
        return objectContainer;
    }
        
    /// <summary>
    /// Registers the given object itself, so every resolution of ILoggingConfig returns that one
    /// instance. The parameter type limits it to LoggingConfig or a subclass.
    /// </summary>
    public static IObjectContainer RegisterLoggerConfiguration(this IObjectContainer objectContainer, LoggingConfig loggingConfig)
    {
        objectContainer.RegisterInstanceAs<ILoggingConfig>(loggingConfig);
        return objectContainer;
    }

    public static IObjectContainer RegisterRealTimeService(this IObjectContainer self)
    {
        self.RegisterTypeAs<RealTimeService, ITimeService>();
        return self;
    }

    public static IObjectContainer RegisterConsoleOutput(this IObjectContainer self)
    {
        self.RegisterTypeAs<ConsoleOutputService, IOutputService>();
        return self;
    }

    /// <summary>
    /// Register does not call this. A host calls it to route test-logger lines to whatever
    /// IOutputService is mapped, which is the console by default.
    /// </summary>
    public static IObjectContainer RegisterConsoleTestLogger(this IObjectContainer self)
    {
        self.RegisterTypeAs<ConsoleLogger, ITestLogger>();
        return self;
    }

    /// <summary>
    /// Maps the licence services. The writer, removal and reader entries are generic types composed
    /// from a file implementation and a registry implementation, given as type arguments.
    /// </summary>
    public static IObjectContainer RegisterLicenseServices(this IObjectContainer self)
    {
        self.RegisterTypeAs<LicenseService, ILicenseService>();
        self.RegisterTypeAs<LicenseDeserializationService, ILicenseDeserializationService>();
        self.RegisterTypeAs<LicenseKeyFormatValidator, ILicenseKeyFormatValidator>();
        self.RegisterTypeAs<LicenseValidationService, ILicenseValidationService>();
        self.RegisterTypeAs<ValidateLicenseResultOutput, IValidateLicenseResultOutput>();
        self.RegisterTypeAs<LicenseFileProvider, ILicenseFileProvider>();
        self.RegisterTypeAs<DualLicenseWriterService<FileLicenseWriterService, RegistryLicenseWriterService>, ILicenseWriterService>();
        self.RegisterTypeAs<DualLicenseRemovalService<FileLicenseRemovalService, RegistryLicenseRemovalService>, ILicenseRemovalService>();
        // Register later replaces this mapping with the file-only reader.
        self.RegisterTypeAs<FallbackLicenseReaderService<FileLicenseReaderService, RegistryLicenseReaderService>, ILicenseReaderService>();
        return self;
    }

    public static IObjectContainer RegisterAnalyticsServices(this IObjectContainer self)
    {
        self.RegisterTypeAs<HttpClientAnalyticsTransmitterSink, IAnalyticsTransmitterSink>();
        self.RegisterTypeAs<AnalyticsTransmitter, IAnalyticsTransmitter>();
        self.RegisterTypeAs<SpecFlowUserIdStore, ISpecFlowUserIdStore>();
        // Registered under its own concrete type, so consumers must ask for
        // AppInsightsConfiguration itself.
        self.RegisterInstanceAs(new AppInsightsConfiguration());
        return self;
    }

    public static IObjectContainer RegisterActivationServices(this IObjectContainer self)
    {
        self.RegisterTypeAs<ActivationService, IActivationService>();
        self.RegisterTypeAs<ActivationValidationResultOutput, IActivationValidationResultOutput>();
        self.RegisterTypeAs<ActivationDataStore, IActivationDataStore>();
        self.RegisterTypeAs<ActivationDataValidator, IActivationDataValidator>();
        self.RegisterTypeAs<ActivationPlatformClient, IActivationPlatformClient>();
        self.RegisterTypeAs<LegacyLicenseValidationFacade, ILegacyLicenseValidationFacade>();
        self.RegisterTypeAs<ActivationPlatformUrlBuilder, IActivationPlatformUrlBuilder>();
        self.RegisterTypeAs<ProductInstanceIdBuilder, IProductInstanceIdBuilder>();
        self.RegisterTypeAs<HttpClientProvider, IHttpClientProvider>();
        self.RegisterTypeAs<ActivationTokenReader, IActivationTokenReader>();
        self.RegisterTypeAs<ActivationTokenJwtValidator, IActivationTokenJwtValidator>();
        // The platform base URL and product name are fixed here. Registering the object under its
        // interface gives every consumer this single configuration.
        var configuration = new ActivationConfiguration()
        {
            PlatformBaseUrl = "https://account.activation.example",
            ProductName = "Runner"
        };
        self.RegisterInstanceAs<IActivationConfiguration>(configuration);
        return self;
    }
        
    /// <summary>
    /// Maps the service that Logger asks for the current thread's name.
    /// </summary>
    public static IObjectContainer RegisterCurrentThreadService(this IObjectContainer objectContainer)
    {
        objectContainer.RegisterTypeAs<CurrentThreadService, ICurrentThreadService>();
        return objectContainer;
    }

    public static IObjectContainer RegisterReleaseDateService(this IObjectContainer self)
    {
        self.RegisterTypeAs<ReleaseDateService, IReleaseDateService>();
        return self;
    }

    public static IObjectContainer RegisterFileSystemService(this IObjectContainer self)
    {
        self.RegisterTypeAs<FileSystemService, IFileSystemService>();
        return self;
    }

    public static IObjectContainer RegisterDateTimeOutputFormatter(this IObjectContainer self)
    {
        // Registered under the closed generic interface, so only consumers asking for a DateTime
        // formatter get it.
        self.RegisterTypeAs<DateTimeOutputFormatter, IOutputFormatter<DateTime>>();
        return self;
    }

    public static IObjectContainer RegisterDefaultConsoleOutputConfiguration(this IObjectContainer self)
    {
        // Five console colours and a null final argument, registered under the concrete
        // ConsoleOutputConfiguration type that the console output service can resolve.
        self.RegisterInstanceAs(new ConsoleOutputConfiguration(ConsoleColor.Black, ConsoleColor.White, ConsoleColor.Red, ConsoleColor.Yellow, ConsoleColor.Cyan, null));
        return self;
    }
}
