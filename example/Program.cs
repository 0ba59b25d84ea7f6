/*
 * Runs a command-line walk-through of the item API. It creates one item per name given after the
 * URL and key, then renames and rereads the first one created. It fetches that item once more
 * through a hand-built request, deletes it with the key, and finally tries to read it again. All
 * of these calls share one HttpClient.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage;
using JalriVia.PlataformaIDI.Infrastructure.Service.Builders.RequestMessage.Authorization;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Example
{
    public class Item
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            // Formats as the id followed by the quoted name, e.g. Id 3 and Name pen give 3 "pen".
            return Id + " \"" + Name + "\"";
        }
    }

    /// <summary>
    /// Arguments: the server's base URL, the API key, then one or more item names.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var httpClient = new HttpClient { BaseAddress = new Uri(args[0]) };
            IHttpService service = new HttpService(httpClient);
            Item first = null;

            for (var i = 2; i < args.Length; i++)
            {
                var item = await service.Post<Item>("items", new { name = args[i] });
                Console.WriteLine(item == null ? "rejected \"" + args[i] + "\"" : "created " + item);
                // Keeps the first item the server accepted; later items and rejections (null)
                // leave it unchanged.
                first = first ?? item;
            }

            if (first == null) return;
            var uri = "items/" + first.Id;

            await service.Put<Item>(uri, new { name = first.Name + " (renamed)" });
            Console.WriteLine("renamed " + await service.Get<Item>(uri));

            var request = new HttpRequestBuilder().UseMethod(HttpMethod.Get, uri).Build();
            Console.WriteLine("raw " + await HelperHttpClient.SendRequest<string>(httpClient, request));

            // The delete is the only call that sends the key; a null result is reported as a
            // refusal.
            var deleted = await service.Delete<Item>(uri, new ApiKeyRequestAuthBuilder(args[1]));
            Console.WriteLine(deleted == null ? "unauthorized" : "deleted " + deleted);

            // A read after a successful delete is expected to fail, so its error message is
            // printed instead.
            try
            {
                Console.WriteLine("still there " + await service.Get<Item>(uri));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
