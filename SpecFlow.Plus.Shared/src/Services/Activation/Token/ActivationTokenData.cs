/*
 * Claims read from a verified activation token. The reader leaves a field at its default when its
 * claim is absent.
 */
namespace SpecFlow.Plus.Shared.Services.Activation.Token
{
    public class ActivationTokenData
    {
        public int Version { get; set; }

        public string ProductName { get; set; }

        public string ProductInstanceId { get; set; }

        public string AccountTelemetryId { get; set; }
    }
}
