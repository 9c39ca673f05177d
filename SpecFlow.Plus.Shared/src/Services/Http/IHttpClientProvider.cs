/*
 * Minimal HTTP access returning HttpResultString: a GET, and a POST of string content that also
 * has an async form.
 */
using System;
using System.Threading.Tasks;

namespace SpecFlow.Plus.Shared.Services.Http
{
    public interface IHttpClientProvider
    {
        HttpResultString GetString(Uri requestUri);
        HttpResultString PostString(Uri requestUri, string content);
        Task<HttpResultString> PostStringAsync(Uri requestUri, string content);
    }
}
