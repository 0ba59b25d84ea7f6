/*
 * Holds a non-empty key value and writes it into a request header named ApiKey when Configure
 * runs; the constructor rejects null and empty values with ArgumentNullException.
 */
using System;
using System.Net.Http;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization
{
    public class ApiKeyRequestAuthBuilder:IRequestAuthBuilder
    {
        public const string ApiKeyName = "ApiKey";
        private string _value;

        public ApiKeyRequestAuthBuilder(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }
            _value = value;
        }
        
        public void Configure(HttpRequestMessage request)
        {
            request.Headers.Add(ApiKeyName, _value);
        }
    }
}
