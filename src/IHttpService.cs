/*
 * Contract for JSON-based HTTP calls that return T; only Delete accepts an auth step that adds
 * headers to its request.
 */
using System.Net.Http;
using System.Threading.Tasks;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization;

namespace JalriVia.PlataformaIDI.Infrastructure.Service
{
    public interface IHttpService
    {
        Task<T> Get<T>(string uri);

        Task<T> Post<T>(string uri, object value);
        
        Task<T> Put<T>(string uri, object value);
        
        Task<T> Delete<T>(string uri, IRequestAuthBuilder authBuilder);
    }
}
