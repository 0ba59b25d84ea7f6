/*
 * Wraps an injected HttpClient with JSON verbs: each public method builds a fresh
 * HttpRequestBuilder, and the private SendRequest builds it, sends it and decodes the reply. Post
 * and Put serialize their value as the body, and only Delete attaches an auth step. Responses of
 * 401 or 400 give default(T), other failures throw with the body's "message" value, and successes
 * are read as JSON into T.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization;

namespace JalriVia.PlataformaIDI.Infrastructure.Service
{
    public class HttpService:IHttpService
    {
        private HttpClient _httpClient;

        public HttpService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<T> Get<T>(string uri)
        {
            IHttpRequestBuilder requestBuilder = new HttpRequestBuilder()
                .UseMethod(HttpMethod.Get, uri);

            return await SendRequest<T>(requestBuilder);
        }

        public async Task<T> Post<T>(string uri, object value)
        {
            // A null value leaves the request without a body, because the builder skips null
            // content.
            IHttpRequestBuilder requestBuilder = new HttpRequestBuilder()
                .UseMethod(HttpMethod.Post, uri)
                .UseContentValue(value);

            return await SendRequest<T>(requestBuilder);
        }


        public async Task<T> Put<T>(string uri, object value)
        {
            IHttpRequestBuilder requestBuilder = new HttpRequestBuilder()
                .UseMethod(HttpMethod.Put, uri)
                .UseContentValue(value);

            return await SendRequest<T>(requestBuilder);
        }

        public async Task<T> Delete<T>(string uri, IRequestAuthBuilder authBuilder)
        {
            IHttpRequestBuilder requestBuilder = new HttpRequestBuilder()
                .UseMethod(HttpMethod.Delete, uri)
                .ConfigureAuth(authBuilder);

            return await SendRequest<T>(requestBuilder);
        }

        /// <summary>
        /// The response is disposed in finally, so its body must be fully awaited inside try before
        /// the method returns.
        /// </summary>
        private async Task<T> SendRequest<T>(IHttpRequestBuilder requestBuilder)
        {
            var request = requestBuilder?.Build();
            var response = await _httpClient.SendAsync(request);

            try
            {
                // For example, a 400 with T as int returns 0, and with T as a class it returns
                // null.
                if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.BadRequest) return default;

                if (!response.IsSuccessStatusCode)
                {
                    var errorDictionary =
                        await response.Content.ReadFromJsonAsync<System.Collections.Generic.Dictionary<string, string>>();
                    throw new Exception(errorDictionary["message"]);
                }

                return await response.Content.ReadFromJsonAsync<T>();
            }
            finally
            {
                response.Dispose();

            }

        }
    }
}
