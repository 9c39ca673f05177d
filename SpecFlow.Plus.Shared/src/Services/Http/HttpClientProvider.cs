/*
 * Performs HTTP GET and POST requests as strings through one HttpClient shared by the whole
 * process. The static constructor runs once, before first use. It sets TLS 1.2 and, when the
 * environment variable is "1", gives the default proxy the default credentials. Both settings
 * apply to the whole process. The synchronous methods block on the async ones through AsyncHelper.
 * A request that throws yields null, while a completed request with an error status yields a
 * result with Success false and Value null. Callers must handle both cases.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using SpecFlow.Plus.Shared.Services.Logging;
using SpecFlow.Plus.Shared.Threading;

namespace SpecFlow.Plus.Shared.Services.Http
{
    public class HttpClientProvider : IHttpClientProvider
    {
        public const string SpecflowPlusUseProxyCredentials = "SPECFLOW_PLUS_USE_PROXY_CREDENTIALS";
        private readonly ILogger _logger;

        /// <summary>
        /// Read on each access, and only the exact value "1" enables it. "true" or "yes" do not.
        /// </summary>
        private static bool UseProxyCredentials =>
            Environment.GetEnvironmentVariable(SpecflowPlusUseProxyCredentials) == "1";

        /// <summary>
        /// Shared by every instance and never disposed, so connections are reused across providers.
        /// </summary>
        private static readonly HttpClient Client;

        static HttpClientProvider()
        {
            Client = new HttpClient();
            // Assigned rather than combined, so the process is limited to TLS 1.2 for
            // ServicePointManager-based connections.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            if (UseProxyCredentials)
            {
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            }
        }

        public HttpClientProvider(ILogger logger)
        {
            _logger= logger;
            // Logged for each instance, while the credentials themselves were set only once, in
            // the static constructor.
            if (UseProxyCredentials) { _logger.Info($"HttpClientProvider: using proxy credentials"); }
        }

        public HttpResultString GetString(Uri requestUri)
        {
            return AsyncHelper.RunSync(() => GetStringAsync(requestUri));
        }

        private async Task<HttpResultString> GetStringAsync(Uri requestUri)
        {
            try
            {
                var result = await Client.GetAsync(requestUri);
                // The body is read only on a success status. For a 404, Success is false,
                // StatusCode is NotFound and Value is null.
                return new HttpResultString { Success = result.IsSuccessStatusCode, StatusCode = result.StatusCode, Value = result.IsSuccessStatusCode ? await result.Content.ReadAsStringAsync() : null};
            }
            catch (HttpRequestException hre) when (hre.InnerException != null)
            {
                _logger.Error(hre.InnerException.Message);
                return null;
            }
            catch (Exception ce)
            {
                _logger.Error(ce.Message);
                return null;
            }
        }

        public HttpResultString PostString(Uri requestUri, string content)
        {
            return AsyncHelper.RunSync(() => PostStringAsync(requestUri, content));
        }

        /// <summary>
        /// Sends the content as a StringContent, which defaults to UTF-8 text/plain.
        /// </summary>
        public async Task<HttpResultString> PostStringAsync(Uri requestUri, string content)
        {
            try
            {
                var stringContent = new StringContent(content);
                var result = await Client.PostAsync(requestUri, stringContent);
                return new HttpResultString { Success = result.IsSuccessStatusCode, StatusCode = result.StatusCode, Value = result.IsSuccessStatusCode ? await result.Content.ReadAsStringAsync() : null };
            }
            catch (HttpRequestException hre) when (hre.InnerException != null)
            {
                _logger.Error(hre.InnerException.Message);
                return null;
            }
            catch (Exception ce)
            {
                _logger.Error(ce.Message);
                return null;
            }
        }
    }

    /// <summary>
    /// Result of a request that completed; a request that threw produces null instead.
    /// </summary>
    public class HttpResultString
    {
        public bool Success { set; get; }

        public HttpStatusCode StatusCode { set; get; }
        public string Value { get; set; }
    }
}
