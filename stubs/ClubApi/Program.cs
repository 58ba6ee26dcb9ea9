// Stand-in of the club's web API: serves the endpoints ApiService calls from a JSON data file
// (data.json beside it, or a file given after the port) on 127.0.0.1 at the port given.
// Sign-in and billing are plain stand-ins: auth checks the data file's customers, and can-watch
// answers unpaid, so only a video that is not premium can be watched.
using System.Text.Json.Nodes;

int port = int.Parse(args[0]);
string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
JsonNode data = JsonNode.Parse(File.ReadAllText(dataFile));
JsonArray videos = data["videos"].AsArray();

var builder = WebApplication.CreateSlimBuilder();
builder.Logging.ClearProviders();
var app = builder.Build();
app.Urls.Add($"http://127.0.0.1:{port}");

var api = app.MapGroup("/wp-json/clubtv/v1");

// Newest first; categories[] keeps the videos in any of the ids given; offset and per_page page.
api.MapGet("/videos", (HttpRequest request) =>
{
    var categoryIds = request.Query["categories[]"].Select(int.Parse).ToList();
    int offset = int.TryParse(request.Query["offset"], out var o) ? o : 0;
    int perPage = int.TryParse(request.Query["per_page"], out var p) ? p : 10;
    var page = videos
        .Where(v => categoryIds.Count == 0 || v["categories"].AsArray().Any(c => categoryIds.Contains((int)c["id"])))
        .OrderByDescending(v => (DateTime)v["date"])
        .Skip(offset)
        .Take(perPage)
        .Select(v => v.DeepClone());
    return Results.Json(new JsonObject { ["data"] = new JsonArray(page.ToArray()) });
});

api.MapGet("/fixtures/latest", () => data["latest_fixture"] is JsonNode fixture
    ? Results.Json(new JsonObject { ["data"] = fixture.DeepClone() })
    : Results.Json(new JsonObject { ["message"] = "No fixture found" }, statusCode: 404));

api.MapGet("/fixtures/image", () =>
    Results.Json(new JsonObject { ["data"] = new JsonObject { ["url"] = data["fixture_image"]?.DeepClone() } }));

api.MapGet("/users/customers/auth", (string email, string password) =>
{
    var customer = data["customers"].AsArray().FirstOrDefault(c =>
        string.Equals((string)c["email"], email, StringComparison.OrdinalIgnoreCase) && (string)c["password"] == password);
    return customer == null
        ? Results.Json(new JsonObject { ["message"] = "Invalid email or password" }, statusCode: 401)
        : Results.Json(new JsonObject { ["user"] = new JsonObject { ["id"] = customer["id"].DeepClone(), ["email"] = customer["email"].DeepClone() } });
});

// No billing can be asked: every customer is unpaid.
api.MapGet("/users/customers/{user}/can-watch/{video}", (int user, int video) =>
{
    var found = videos.FirstOrDefault(v => (int)v["id"] == video);
    return found == null
        ? Results.Json(new JsonObject { ["message"] = "No such video" }, statusCode: 404)
        : Results.Json(new JsonObject { ["canViewVideo"] = !(bool)found["premium"] });
});

app.Start();
Console.WriteLine($"club API stand-in listening on http://127.0.0.1:{port}");
app.WaitForShutdown();
