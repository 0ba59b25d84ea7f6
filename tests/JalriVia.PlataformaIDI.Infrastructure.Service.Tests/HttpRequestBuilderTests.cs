/*
 * Checks HttpRequestBuilder and the auth steps it takes. One configured builder can be built
 * repeatedly, with method, relative URI, JSON body and auth headers applied each time. Auth steps
 * run in the order they were last added. Null or empty arguments are rejected with
 * ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization;
using Xunit;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Tests
{
    public class HttpRequestBuilderTests
    {
        /// <summary>
        /// An auth step that only logs its name when Configure is called, so the test can see which
        /// steps ran and in what order.
        /// </summary>
        private class OrderStep: IRequestAuthBuilder
        {
            private List<string> _log;
            private string _name;

            public OrderStep(List<string> log, string name)
            {
                _log = log;
                _name = name;
            }

            public void Configure(HttpRequestMessage request)
            {
                _log.Add(_name);
            }
        }

        [Fact]
        public async Task BuildGivesNewMessageWithMethodBodyAndAuth()
        {
            IHttpRequestBuilder builder = new HttpRequestBuilder()
                .UseMethod(HttpMethod.Put, "items/3")
                .UseContentValue(new { name = "b" })
                .ConfigureAuth(new ApiKeyRequestAuthBuilder("k"));

            var first = builder.Build();
            var second = builder.Build();

            // The second message is checked in full to show that building again repeats every step
            // and does not hand back the first message.
            Assert.NotSame(first, second);
            Assert.Equal(HttpMethod.Put, second.Method);
            Assert.Equal("items/3", second.RequestUri.ToString());
            Assert.Equal("{\"name\":\"b\"}", await second.Content.ReadAsStringAsync());
            Assert.Equal(new[] { "k" }, second.Headers.GetValues("ApiKey"));
        }

        [Fact]
        public void RepeatedAuthStepRunsOnceAndLast()
        {
            var log = new List<string>();
            var a = new OrderStep(log, "a");
            var b = new OrderStep(log, "b");

            new HttpRequestBuilder().UseMethod(HttpMethod.Get, "x")
                .ConfigureAuth(a).ConfigureAuth(b).ConfigureAuth(a).Build();

            // Adding a, b, a logs b then a: the repeated step ran once and moved behind b, so
            // order follows each step's last addition.
            Assert.Equal(new[] { "b", "a" }, log);
        }

        [Fact]
        public void MissingArgumentsThrow()
        {
            // An empty key counts as missing and throws ArgumentNullException, not
            // ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new ApiKeyRequestAuthBuilder(""));
            Assert.Throws<ArgumentNullException>(() => new HttpRequestBuilder().UseMethod(null, "x"));
            Assert.Throws<ArgumentNullException>(() => new HttpRequestBuilder().ConfigureAuth(null));
        }
    }
}
