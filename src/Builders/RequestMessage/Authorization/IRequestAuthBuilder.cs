/*
 * Contract for any step that adds credentials or headers to an outgoing request.
 */
using System.Net.Http;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization
{
    public interface IRequestAuthBuilder
    {
        void Configure(HttpRequestMessage request);
    }
}
