/*
 * Checks HttpService through RecordingHandler. Each verb call is turned into one request whose
 * method, URI, body and headers the handler records. The canned reply is then read back as the
 * typed result. The last tests pin how failure statuses map to a default or to an exception.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization;
using Xunit;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Tests
{
    public class HttpServiceTests
    {
        [Fact]
        public async Task PostSendsJsonBodyToRelativeUriAndReadsReply()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "{\"id\":7,\"name\":\"a\"}");
            IHttpService service = new HttpService(RecordingHandler.Client(handler));

            var item = await service.Post<Item>("items", new { name = "a" });

            Assert.Equal(HttpMethod.Post, handler.Request.Method);
            Assert.Equal("http://api.test/v1/items", handler.Request.RequestUri.ToString());
            Assert.Equal("{\"name\":\"a\"}", handler.RequestBody);
            // The anonymous object is sent as UTF-8 JSON with its property names as written, so
            // lowercase name reaches the server.
            Assert.Equal("application/json; charset=utf-8", handler.Request.Content.Headers.ContentType.ToString());
            Assert.Equal(7, item.Id);
            Assert.Equal("a", item.Name);
        }

        [Fact]
        public async Task DeleteSendsApiKeyHeader()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "{\"id\":7,\"name\":\"a\"}");
            IHttpService service = new HttpService(RecordingHandler.Client(handler));

            var item = await service.Delete<Item>("items/7", new ApiKeyRequestAuthBuilder("key-1"));

            Assert.Equal(HttpMethod.Delete, handler.Request.Method);
            // The auth builder passed to Delete adds its key as an ApiKey header on the request.
            Assert.Equal(new[] { "key-1" }, handler.Request.Headers.GetValues("ApiKey"));
            Assert.Equal(7, item.Id);
        }

        [Fact]
        public async Task NullValueSendsNoBody()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "{\"id\":1}");

            // A null value gives a request with no content at all, rather than the JSON text null.
            await new HttpService(RecordingHandler.Client(handler)).Put<Item>("items/1", null);

            Assert.Null(handler.RequestBody);
        }

        [Theory]
        [InlineData(HttpStatusCode.Unauthorized)]
        [InlineData(HttpStatusCode.BadRequest)]
        public async Task UnauthorizedOrBadRequestGivesDefault(HttpStatusCode status)
        {
            // Both statuses give null even though the reply carries a message, which is dropped.
            var handler = new RecordingHandler(status, "{\"message\":\"no\"}");

            Assert.Null(await new HttpService(RecordingHandler.Client(handler)).Get<Item>("items/1"));
        }

        [Fact]
        public async Task OtherFailureThrowsReplyMessage()
        {
            // A 404 is not one of the statuses mapped to default, so the call throws with the
            // reply's message text.
            var handler = new RecordingHandler(HttpStatusCode.NotFound, "{\"message\":\"item 1 not found\"}");

            var error = await Assert.ThrowsAsync<Exception>(
                () => new HttpService(RecordingHandler.Client(handler)).Get<Item>("items/1"));

            Assert.Equal("item 1 not found", error.Message);
        }
    }
}
