/*
 * Collects a method, URI, optional body object and a list of auth steps through chained calls, and
 * Build then turns them into one HttpRequestMessage. The body is serialized as UTF-8 JSON only
 * when a value was set. Each auth step then edits the message in the order it was registered.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage
{
    public class HttpRequestBuilder: IHttpRequestBuilder
    {
        /// <summary>
        /// Auth steps in the order they are applied; ConfigureAuth keeps each builder in the list
        /// at most once.
        /// </summary>
        private IList<IRequestAuthBuilder> _authBuilders;
        private HttpMethod _method;
        private string _uri; 
        private object _contentValue;
        public HttpRequestBuilder()
        {
            _authBuilders = new List<IRequestAuthBuilder>();
        }
        
        public IHttpRequestBuilder UseContentValue(object value)
        {
            _contentValue = value;
            return this;
        }

        public IHttpRequestBuilder UseMethod(HttpMethod method, string uri)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            _method = method;
            _uri = uri;
            return this;
        }

        public IHttpRequestBuilder ConfigureAuth(IRequestAuthBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }

            // Registering a builder that is already present moves it to the end of the list, so it
            // runs last rather than twice.
            if (_authBuilders.Contains(builder))
            {
                _authBuilders.Remove(builder);
            }

            _authBuilders.Add(builder);
            return this;
        }

        public HttpRequestMessage Build()
        {
            // UseMethod must have run first: with no method set, _method is null and the
            // HttpRequestMessage constructor rejects it.
            var httpRequestMessage =  new HttpRequestMessage(_method, _uri);

            if (_contentValue != null)
            {
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(_contentValue),Encoding.UTF8,
                    "application/json");
            }
            
            foreach (var requestAuthBuilder in _authBuilders)
            {
                requestAuthBuilder.Configure(httpRequestMessage);
            }

            return httpRequestMessage;
        }
    }
}
