/*
 * Lets tests exercise HTTP code without a network. The HttpClient made by Client passes each
 * request to this handler. The handler keeps the latest request and its body text, then replies
 * with the status and body given to its constructor.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Tests
{
    /// <summary>
    /// Answers every request with a given status and body, and records the request it got.
    /// </summary>
    public class RecordingHandler: HttpMessageHandler
    {
        private HttpStatusCode _status;
        private string _body;

        public RecordingHandler(HttpStatusCode status, string body)
        {
            _status = status;
            _body = body;
        }

        public HttpRequestMessage Request { get; private set; }

        public string RequestBody { get; private set; }

        public static HttpClient Client(RecordingHandler handler)
        {
            // The trailing slash keeps v1 when relative paths are joined.
            return new HttpClient(handler) { BaseAddress = new System.Uri("http://api.test/v1/") };
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            Request = request;
            // Read as text for assertions; stays null for a request without content.
            RequestBody = request.Content == null ? null : await request.Content.ReadAsStringAsync();
            // A new response for each call, always typed application/json, even for an empty or
            // non-JSON body.
            return new HttpResponseMessage(_status)
            {
                Content = new StringContent(_body, Encoding.UTF8, "application/json")
            };
        }
    }

    public class Item
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
