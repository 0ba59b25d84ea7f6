/*
 * Checks the static SendRequest overloads against canned RecordingHandler replies. The tests cover
 * how a token argument shows up in the request, how a string result type is filled, and how
 * failure statuses map to results. The typed and untyped overloads are checked separately because
 * they handle a 401 and read the error text differently.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Tests
{
    public class HelperHttpClientTests
    {
        /// <summary>
        /// Each send gets a fresh message from here, since HttpClient refuses to send the same
        /// HttpRequestMessage instance twice.
        /// </summary>
        private static HttpRequestMessage Request()
        {
            return new HttpRequestMessage(HttpMethod.Get, "items/1");
        }

        [Fact]
        public async Task SendRequestWithTokenReadsJsonReply()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "{\"id\":1,\"name\":\"a\"}");

            var item = await HelperHttpClient.SendRequest<Item>(RecordingHandler.Client(handler), Request(), "tok");

            // The token argument becomes a Bearer Authorization header.
            Assert.Equal("Bearer tok", handler.Request.Headers.Authorization.ToString());
            // The reply uses lowercase id and name while Item has Id and Name, so the typed read
            // must match property names regardless of case.
            Assert.Equal("a", item.Name);
        }

        [Fact]
        public async Task SendRequestWithoutReplySendsToken()
        {
            var handler = new RecordingHandler(HttpStatusCode.NoContent, "");

            await HelperHttpClient.SendRequest(RecordingHandler.Client(handler), Request(), "tok");

            Assert.Equal("Bearer tok", handler.Request.Headers.Authorization.ToString());
        }

        [Fact]
        public async Task StringReplyIsRawText()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "plain text");

            Assert.Equal("plain text",
                await HelperHttpClient.SendRequest<string>(RecordingHandler.Client(handler), Request()));
            // With no token argument, no Authorization header is set at all.
            Assert.Null(handler.Request.Headers.Authorization);
        }

        [Fact]
        public async Task TypedSendGivesDefaultOn401AndThrowsErrore()
        {
            var unauthorized = new RecordingHandler(HttpStatusCode.Unauthorized, "{}");
            var failed = new RecordingHandler(HttpStatusCode.InternalServerError, "{\"errore\":\"boom\"}");

            // On a 401, the typed overload gives the type's default, null for Item, instead of
            // throwing.
            Assert.Null(await HelperHttpClient.SendRequest<Item>(RecordingHandler.Client(unauthorized), Request()));
            var error = await Assert.ThrowsAsync<Exception>(
                () => HelperHttpClient.SendRequest<Item>(RecordingHandler.Client(failed), Request()));
            Assert.Equal("boom", error.Message);
        }

        [Fact]
        public async Task UntypedSendThrowsUnauthorizedAndMessage()
        {
            var unauthorized = new RecordingHandler(HttpStatusCode.Unauthorized, "{}");
            // Here the error text is read from the message field, not from errore as in the typed
            // test above.
            var failed = new RecordingHandler(HttpStatusCode.InternalServerError, "{\"message\":\"boom\"}");

            // Unlike the typed overload, a 401 here throws, with the message Unauthorized.
            var denied = await Assert.ThrowsAsync<Exception>(
                () => HelperHttpClient.SendRequest(RecordingHandler.Client(unauthorized), Request()));
            var error = await Assert.ThrowsAsync<Exception>(
                () => HelperHttpClient.SendRequest(RecordingHandler.Client(failed), Request()));

            Assert.Equal("Unauthorized", denied.Message);
            Assert.Equal("boom", error.Message);
        }
    }
}
