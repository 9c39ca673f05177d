/*
 * Enriches analytics events with environment, version and account data and passes them to a sink
 * for sending. Activation events are keyed by the product instance's current id and are sent
 * synchronously, with errors turned into a Failure. Runtime events are keyed by the stored
 * SpecFlow user id and also get the account telemetry id, which is taken from the token in the
 * saved activation data. Both paths add the same environment and version properties.
 */
using System;
using System.Threading.Tasks;
using SpecFlow.Plus.Shared.Services.Activation;
using SpecFlow.Plus.Shared.Services.Activation.Token;
using SpecFlow.Plus.Shared.Services.Analytics.SpecFlowUserId;
using SpecFlow.Plus.Shared.Services.Implementations;
using SpecFlow.Plus.Shared.Services.Logging;
using SpecFlow.Plus.Shared.Services.Versioning;
using DM = SpecFlow.Plus.Shared.ResultModel;

namespace SpecFlow.Plus.Shared.Services.Analytics
{
    public class AnalyticsTransmitter : IAnalyticsTransmitter
    {
        private readonly IAnalyticsTransmitterSink _analyticsTransmitterSink;
        private readonly IActivationTokenReader _activationTokenReader;
        private readonly IActivationDataStore _activationDataStore;
        private readonly ISpecFlowUserIdStore _specFlowUserIdStore;
        private readonly IEnvironment _environment;
        private readonly IExecutionEnvironment _executionEnvironment;
        private readonly ILogger _logger;
        private readonly IVersionInfoProvider _versionInfoProvider;

        public AnalyticsTransmitter(IAnalyticsTransmitterSink analyticsTransmitterSink, IActivationTokenReader activationTokenReader, IActivationDataStore activationDataStore, ISpecFlowUserIdStore specFlowUserIdStore, IEnvironment environment, IExecutionEnvironment executionEnvironment, ILogger logger, IVersionInfoProvider versionInfoProvider)
        {
            _analyticsTransmitterSink = analyticsTransmitterSink;
            _activationTokenReader = activationTokenReader;
            _activationDataStore = activationDataStore;
            _specFlowUserIdStore = specFlowUserIdStore;
            _environment = environment;
            _executionEnvironment = executionEnvironment;
            _logger = logger;
            _versionInfoProvider = versionInfoProvider;
        }

        /// <summary>
        /// Returns null when no activation data is stored or its token cannot be read. That null is
        /// still added as the property value.
        /// </summary>
        private string GetAccountTelemetryId()
        {
            ActivationData activationData = _activationDataStore.Load();
            if (activationData == null)
            {
                return null;
            }
            ActivationTokenData activationTokenData = _activationTokenReader.Read(activationData.ActivationToken);
            if (activationTokenData == null)
            {
                return null;
            }
            return activationTokenData.AccountTelemetryId;
        }

        /// <summary>
        /// Properties are added with Add. For a GenericEvent, whose Properties is a Dictionary,
        /// enriching the same event twice throws on the duplicate key.
        /// </summary>
        private void AddVersionNumberProperty(IAnalyticsEvent analyticsEvent)
        {
            analyticsEvent.Properties.Add("VersionNumber", _versionInfoProvider.GetVersion());
        }

        private void AddEnviromentProperties(IAnalyticsEvent analyticsEvent)
        {
            var properties = analyticsEvent.Properties;

            // Prefers the .NET Core version string and falls back to Environment.Version only when
            // that is null.
            properties.Add("TargetFramework", _environment.DotNetCoreVersion ?? _environment.Version.ToString());
            // The flags are sent as bool.ToString() text, i.e. "True" or "False".
            properties.Add("IsDockerContainer", _executionEnvironment.RunsInContainer.ToString());
            properties.Add("IsBuildServer", _executionEnvironment.RunsInBuildServer.ToString());
        }

        /// <summary>
        /// Blocks on the sink's task through Result. Any exception, including one wrapped by the
        /// task or a duplicate property key, is logged and returned as a Failure with the full
        /// exception text.
        /// </summary>
        public DM.IResult TransmitActivationEvent(ProductInstanceId productInstanceId, IAnalyticsEvent analyticsEvent)
        {
            try
            {
                AddEnviromentProperties(analyticsEvent);
                AddVersionNumberProperty(analyticsEvent);
                return _analyticsTransmitterSink.TransmitEvent(analyticsEvent, productInstanceId.CurrentValue).Result;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.ToString());
                return new DM.Failure(ex.ToString());
            }
        }

        /// <summary>
        /// Has no catch, so exceptions from the stores, token reading or the sink reach the
        /// awaiting caller.
        /// </summary>
        public async Task<DM.IResult> TransmitRuntimeEvent(IAnalyticsEvent runtimeEvent)
        {
            string specFlowUserId = _specFlowUserIdStore.GetUserId();
            var properties = runtimeEvent.Properties;
            string accountTelemetryId = GetAccountTelemetryId();
            // The key is lowercase "accountTelemetryId", unlike the PascalCase keys added by the
            // helpers.
            properties.Add("accountTelemetryId", accountTelemetryId);
            AddEnviromentProperties(runtimeEvent);
            AddVersionNumberProperty(runtimeEvent);
            return await _analyticsTransmitterSink.TransmitEvent(runtimeEvent, specFlowUserId);
        }
    }
}
