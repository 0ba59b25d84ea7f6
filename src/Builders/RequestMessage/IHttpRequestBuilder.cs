/*
 * Fluent contract for assembling a request: each Use or Configure call returns the builder for
 * chaining, and Build produces the message from what was set.
 */
using System.Net.Http;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage
{
    public interface IHttpRequestBuilder
    {
        IHttpRequestBuilder UseMethod(HttpMethod method, string uri);

        IHttpRequestBuilder UseContentValue(object value);

        IHttpRequestBuilder ConfigureAuth(IRequestAuthBuilder builder);

        HttpRequestMessage Build();
    }
}
