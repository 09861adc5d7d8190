// Stand-in of the app's web API (the server the MiveLio.Api client talks to), on 127.0.0.1.
// Options: --urls http://127.0.0.1:PORT (default: port of MIVELIO_API_URL, else 5080), --data DIR (default: data/ beside the program).
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.FileProviders;

// Answers the client's routes from JSON files in the data folder, read again on each request. Only
// users live in memory: they are seeded from users.json at start, and the client can never set
// their premium dates. A content zip is built in memory when it is fetched. A consulting PUT
// reads, changes and rewrites consulting.json under one lock.
var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null)
    builder.WebHost.UseUrls("http://127.0.0.1:" + new Uri(Environment.GetEnvironmentVariable("MIVELIO_API_URL") ?? "http://localhost:5080/").Port);
var data = Path.GetFullPath(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data"));
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();

JsonNode Read(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, file)))!;
var jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
IResult Json(JsonNode node) => Results.Content(node.ToJsonString(jsonOptions), "application/json");
string BaseUrl(HttpRequest r) => $"{r.Scheme}://{r.Host}{r.PathBase}";

// Users live in memory; only a seed file (written by a test) may hold premium dates.
var users = new ConcurrentDictionary<string, JsonObject>();
if (File.Exists(Path.Combine(data, "users.json")))
    foreach (var u in Read("users.json").AsArray())
        users[(string)u!["Id"]!] = u.DeepClone().AsObject();

app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(data, "images")), RequestPath = "/images" });

app.MapGet("api/Exercises", () => Json(Read("exercises.json")));
app.MapGet("api/Videos", () => Json(Read("videos.json")));
app.MapGet("api/DailyImpulses", () => Json(Read("dailyimpulses.json")));
app.MapGet("api/Faq/Recent", () => Json(Read("faq.json")));
app.MapPost("api/Quotes/Recent", () => Json(Read("quotes.json").AsArray().MaxBy(q => DateTimeOffset.Parse((string)q!["Published"]!))!));
app.MapPost("api/Announcements/Recent", (HttpRequest r) =>
{
    var a = Read("announcement.json");
    a["ImageFileName"] = $"{BaseUrl(r)}/images/{a["ImageFileName"]}";
    return Json(a);
});
app.MapPost("api/Tracking", (JsonArray events) => Results.Ok());

// Download links: one for each content folder; the zip is made when it is fetched.
foreach (var kind in new[] { "Exercise", "Video", "DailyImpulse" })
    app.MapPost($"api/{kind}/{{id}}/Data", (string id, HttpRequest r) =>
        Directory.Exists(Path.Combine(data, "content", id)) ? Results.Json($"{BaseUrl(r)}/content/{id}.zip") : Results.NotFound());
app.MapGet("content/{id}.zip", (string id) =>
{
    var dir = Path.Combine(data, "content", id);
    if (!Directory.Exists(dir)) return Results.NotFound();
    var zip = new MemoryStream();
    ZipFile.CreateFromDirectory(dir, zip);
    return Results.File(zip.ToArray(), "application/zip", id + ".zip");
});

app.MapPost("api/Users", (JsonObject user) =>
{
    user.Remove("PremiumSince");
    user.Remove("PremiumUntil");
    var id = (string?)user["Id"] ?? Guid.NewGuid().ToString();
    user["Id"] = id;
    return users.TryAdd(id, user) ? Json(user) : Results.Conflict();
});
app.MapPut("api/Users", (JsonObject user) =>
{
    if (!users.TryGetValue((string?)user["Id"] ?? "", out var stored)) return Results.NotFound();
    foreach (var key in new[] { "Name", "Email", "ReceiveMail" })
        stored[key] = user[key]?.DeepClone();
    return Results.Ok();
});
app.MapPost("api/Users/Find", (JsonObject receipt) =>
    users.TryGetValue((string?)receipt["UserId"] ?? "", out var user) ? Json(user) : Results.NotFound());
app.MapDelete("api/User/{id}", (string id) => users.TryRemove(id, out var user) ? Json(user) : Results.NotFound());

// Consulting: one record in consulting.json; a PUT books the slot that Text names, or cancels it ("Storno").
var consulting = new object();
app.MapGet("api/Consulting/Recent", () => Json(Read("consulting.json")));
app.MapPut("api/Consulting", (JsonObject sent) =>
{
    lock (consulting)
    {
        var record = Read("consulting.json");
        if ((string?)sent["Id"] != (string?)record["Id"]) return Results.NotFound();
        if (!int.TryParse((string?)sent["Text"], out var n) || n < 1 || n > 10) return Results.BadRequest();
        var slot = "UserSlot" + n;
        if ((string?)sent["Infotrans"] == "Storno") record[slot] = "";
        else if ((string?)record[slot] != "" || (string?)record["LinkSlot" + n] == "") return Results.Conflict();
        else record[slot] = (string?)sent[slot] ?? "";
        File.WriteAllText(Path.Combine(data, "consulting.json"), record.ToJsonString(jsonOptions));
        return Results.NoContent();
    }
});

app.Run();
