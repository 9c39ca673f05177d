/*
 * Decides whether the product may run. A valid legacy license wins outright. Otherwise a stored
 * activation record is loaded or created, a product instance id is derived from its GUID, and a
 * stored or freshly fetched activation token is validated. Without a token, the result carries an
 * activation link for the user. One call may save the record twice and sends analytics events when
 * activation is requested, when a token is fetched and when a token is rejected.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    using System;
    using System.Collections.Generic;
    using ResultModel;
    using Analytics;
    using Token;
    using Platform;
    using Licensing;
    using Logging;

    public class ActivationService : IActivationService
    {
        private readonly IActivationDataStore _activationDataStore;
        private readonly ILegacyLicenseValidationFacade _legacyLicenseValidationFacade;
        private readonly IActivationDataValidator _activationDataValidator;
        private readonly IActivationPlatformClient _platformClient;
        private readonly IProductInstanceIdBuilder _productInstanceIdBuilder;
        private readonly IEnvironment _environment;
        private readonly ILogger _logger;
        private readonly IAnalyticsTransmitter _analyticsTransmitter;

        public ActivationService(IActivationDataStore activationDataStore,
            IActivationDataValidator activationDataValidator,
            ILegacyLicenseValidationFacade legacyLicenseValidationFacade,
            IActivationPlatformClient platformClient,
            IProductInstanceIdBuilder productInstanceIdBuilder,
            IEnvironment environment,
            ILogger logger,
            IAnalyticsTransmitter analyticsTransmitter
            )
        {
            _activationDataValidator = activationDataValidator;
            _legacyLicenseValidationFacade = legacyLicenseValidationFacade;
            _platformClient = platformClient;
            _productInstanceIdBuilder = productInstanceIdBuilder;
            _environment = environment;
            _logger = logger;
            _analyticsTransmitter = analyticsTransmitter;
            _activationDataStore = activationDataStore;
        }

        public ActivationValidationResult Validate()
        {
            var legacyLicenseValidationResult = _legacyLicenseValidationFacade.ValidateLegacyLicenseForExecution();
            // A null legacy result counts as not valid, but it is still passed on so later steps
            // can read HasLegacyLicense.
            if (legacyLicenseValidationResult?.Success == true)
                return ActivationValidationResult.ValidLegacyLicense(legacyLicenseValidationResult);
            
            // A missing record is treated like an empty one, and its empty UserEnvironmentId then
            // triggers setup.
            var activationData = _activationDataStore.Load() ?? new ActivationData();
            var haveToSetupActivationData = activationData.UserEnvironmentId == Guid.Empty;
            if(haveToSetupActivationData)
            {
                // A new record gets a fresh GUID plus the lowercased user and machine names. It is
                // saved before any token work, so later runs reuse the same id.
                activationData = new ActivationData
                {
                    UserEnvironmentId = Guid.NewGuid(),
                    UserName = _environment.UserNameLowerCase,
                    MachineName = _environment.MachineNameLowerCase
                };
                _activationDataStore.Save(activationData);
            }

            var productInstanceId = _productInstanceIdBuilder.Build(activationData.UserEnvironmentId);

            // A record that was just created skips the token fetch and goes straight to the
            // activation request.
            if (haveToSetupActivationData) return NeedsActivation(productInstanceId, legacyLicenseValidationResult);

            // A stored token is validated as it is, and the platform is not asked. An invalid
            // stored token is never replaced by a fetch.
            if(!string.IsNullOrWhiteSpace(activationData.ActivationToken))
            {
                return ValidateActivationData(activationData, productInstanceId);
            }

            // The client returns null both on not-found and on failure, and both fall through to
            // the activation request below.
            var fetchedToken = _platformClient.FetchActivationToken(productInstanceId);

            if(!string.IsNullOrWhiteSpace(fetchedToken))
            {
                // The fetched token is saved before validation, so it stays stored even if
                // validation rejects it.
                activationData.ActivationToken = fetchedToken;
                _activationDataStore.Save(activationData);

                _analyticsTransmitter.TransmitActivationEvent(productInstanceId, new GenericEvent("ActivationSucceeded"));

                return ValidateActivationData(activationData, productInstanceId);
            }
            
            return NeedsActivation(productInstanceId, legacyLicenseValidationResult);            
        }

        /// <summary>
        /// Builds the activation link, with a null legacy result counted as no legacy license, and
        /// reports a RequestActivation event.
        /// </summary>
        private ActivationValidationResult NeedsActivation(ProductInstanceId productInstanceId, LegacyLicenseValidationResult legacyLicenseValidationResult)
        {
            var activationUri = _platformClient.BuildActivationUri(productInstanceId, legacyLicenseValidationResult?.HasLegacyLicense ?? false);
            _analyticsTransmitter.TransmitActivationEvent(productInstanceId, new GenericEvent("RequestActivation"));
            return ActivationValidationResult.NeedsActivation(legacyLicenseValidationResult, activationUri);
        }

        /// <summary>
        /// Any ISuccess from the validator means activated.
        /// </summary>
        private ActivationValidationResult ValidateActivationData(ActivationData activationData, ProductInstanceId productInstanceId)
        {
            var result = _activationDataValidator.Validate(activationData, productInstanceId);
            if (result is ISuccess)
                return ActivationValidationResult.Activated();

            // The description is read only when the failure is a Failure. For an ExceptionFailure
            // the logged and reported error text is null.
            var tokenValidationError = (result as Failure)?.Description;
            _analyticsTransmitter.TransmitActivationEvent(productInstanceId, new GenericEvent("InvalidActivationToken",
                new Dictionary<string, string>
                {
                    {"TokenValidationError", tokenValidationError}
                }));

            _logger.Error(tokenValidationError);
            // Logs the user and machine names stored in the record alongside the token error.
            _logger.Info($"UserName: '{activationData.UserName}', MachineName: '{activationData.MachineName}'");

            return ActivationValidationResult.InvalidActivationToken();
        }
    }
}
