// Stand-in for the back end's REST API, which cannot be had here: it keeps items in memory and
// serves only the routes the README's example calls. Settings: --urls and --ApiKey.
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace JalriVia.PlataformaIDI.Infrastructure.Service.Stubs.ApiServer
{
    public record Item(int Id, string Name);

    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = WebApplication.Create(args);
            var apiKey = app.Configuration["ApiKey"];
            var items = new ConcurrentDictionary<int, Item>();
            var lastId = 0;

            app.MapPost("/items", (Item input) =>
            {
                if (string.IsNullOrWhiteSpace(input.Name)) return Results.BadRequest();
                var item = new Item(Interlocked.Increment(ref lastId), input.Name);
                items[item.Id] = item;
                return Results.Ok(item);
            });

            app.MapGet("/items/{id}", (int id) =>
                items.TryGetValue(id, out var item) ? Results.Ok(item) : NotFound(id));

            app.MapPut("/items/{id}", (int id, Item input) =>
            {
                if (string.IsNullOrWhiteSpace(input.Name)) return Results.BadRequest();
                if (!items.ContainsKey(id)) return NotFound(id);
                return Results.Ok(items[id] = new Item(id, input.Name));
            });

            app.MapDelete("/items/{id}", (int id, HttpRequest request) =>
            {
                if (request.Headers["ApiKey"] != apiKey) return Results.Unauthorized();
                return items.TryRemove(id, out var item) ? Results.Ok(item) : NotFound(id);
            });

            app.Run();
        }

        private static IResult NotFound(int id)
        {
            return Results.NotFound(new { message = $"item {id} not found" });
        }
    }
}
