// Stand-in for the app's backend: a small working server for every route that Webservice calls,
// answering per member from seed.json and from the state that posts build. Addresses in the data
// ("{server}") point at this server, which serves small files of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Briletec.Server
{
    public static class Backend
    {
        static readonly string[] StatusNames = { "Open", "Active", "In Progress", "Closed" };

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject();
            var uploads = Directory.CreateTempSubdirectory("briletec-uploads-").FullName;
            var gate = new object();
            var errorLogs = 0;
            var deviceKeys = new Dictionary<int, string>();

            foreach (var pass in Members(data).SelectMany(m => m["Passes"].AsArray()))
            {
                var start = DateTime.Today.AddDays((int)pass["DaysFromNow"]).AddHours(19);
                pass["MiqaatStartTime"] = start;
                pass["MiqaatEndTime"] = start.AddHours(3);
                pass["LastSyncDateTime"] = DateTime.Now;
            }

            JsonObject Member(int its) => Members(data).FirstOrDefault(m => (int)m["ITSId"] == its);
            JsonArray Of(int its, string list) => Member(its)?[list]?.AsArray() ?? new JsonArray();
            IResult Json(HttpContext context, JsonNode node)
            {
                lock (gate)
                    return Results.Text((node?.ToJsonString() ?? "null").Replace("{server}", context.Request.Scheme + "://" + context.Request.Host), "application/json");
            }
            JsonObject Concern(JsonObject concern) => new JsonObject
            {
                ["ComplaintId"] = (string)data["ConcernPrefix"] + " " + (int)concern["Number"],
                ["ITSId"] = (int)concern["ITSId"],
                ["CategoryName"] = (string)data["Categories"].AsArray().FirstOrDefault(c => (int)c["ComplaintCategoryId"] == (int)concern["CategoryId"])?["CategoryName"],
                ["ComplaintDescription"] = (string)concern["Description"],
                ["ComplaintImages"] = string.Join(",", concern["Images"].AsArray().Select(i => "{server}/files/" + (string)i)),
                ["ComplaintStatus"] = StatusNames[(int)concern["Status"]],
                ["venuetitle"] = (string)data["Venues"].AsArray().FirstOrDefault(v => (int)v["ComplaintVenueId"] == (int)concern["VenueId"])?["VenueTitle"],
                ["CreatedDateTime"] = concern["CreatedDateTime"].DeepClone(),
                ["ComplaintVenueId"] = (int)concern["VenueId"]
            };
            IEnumerable<JsonObject> AllConcerns() => Members(data).SelectMany(m => m["Concerns"].AsArray().Select(c =>
            {
                c["ITSId"] = (int)m["ITSId"];
                return c.AsObject();
            }));

            var api = app.MapGroup("/api");
            api.MapPost("Profile/Login", async (HttpContext context) =>
            {
                var login = await JsonNode.ParseAsync(context.Request.Body);
                var member = Member((int)login["ITSId"]);
                if (member == null)
                    return Results.Content("This ITS number is not registered", "text/plain", null, 404);
                if ((string)member["Password"] != (string)login["Password"])
                    return Results.Content("The password is incorrect", "text/plain", null, 401);
                return Json(context, member["Profile"]);
            });
            api.MapGet("Profile/GetITSProfile", (HttpContext context, int ITSId) =>
                Member(ITSId) == null ? Results.NotFound() : Json(context, Member(ITSId)["Profile"]));
            api.MapGet("Settings/GetAllMobileSettings", (HttpContext context, int ITSId) =>
            {
                var settings = data["Settings"].AsObject().ToDictionary(s => s.Key, s => (string)s.Value);
                foreach (var own in Member(ITSId)?["Settings"]?.AsObject() ?? new JsonObject())
                    settings[own.Key] = (string)own.Value;
                var list = new JsonArray();
                var id = 1;
                foreach (var setting in settings)
                    list.Add(new JsonObject { ["SettingId"] = id++, ["KeyName"] = setting.Key, ["KeyValue"] = setting.Value, ["IsActive"] = true });
                return Json(context, list);
            });
            api.MapGet("Settings/GetMobileMenuV2", (HttpContext context, int ITSId) => Json(context, data["Menu"]));
            api.MapGet("Settings/GetMiqaatContacts", (HttpContext context) => Json(context, data["Contacts"]));
            api.MapGet("GetPass/GetPasses", (HttpContext context, int ITSId) => Json(context, Of(ITSId, "Passes")));
            api.MapGet("Notifications/GetAllNotificationsByITSId", (HttpContext context, int ITSid) => Json(context, Of(ITSid, "Notifications")));
            api.MapGet("Notifications/InsertFirebaseKey", (HttpContext context, int ITSid, string FirebaseKey, string OS) =>
            {
                lock (gate) deviceKeys[ITSid] = FirebaseKey;
                Console.WriteLine($"device key of {ITSid} kept ({deviceKeys.Count} members with keys)");
                return Json(context, JsonValue.Create("Success"));
            });
            api.MapGet("IdCard/GetMyIdCards", (HttpContext context, int ITSId) => Json(context, Of(ITSId, "IdCards")));
            api.MapGet("Documents/GetDocuments_Featured", (HttpContext context, int ITSId) => Json(context, data["Documents"]));
            api.MapGet("ServiceRequest/getCategoriesSR", (HttpContext context, int ITSId) => Json(context, data["Categories"]));
            api.MapGet("ServiceRequest/GetVenues", (HttpContext context) => Json(context, data["Venues"]));
            api.MapGet("ServiceRequest/GetComplaintsByITS", (HttpContext context, int ITSId) =>
            {
                lock (gate)
                    return Json(context, new JsonArray(AllConcerns().Where(c => (int)c["ITSId"] == ITSId).Select(c => (JsonNode)Concern(c)).ToArray()));
            });
            api.MapGet("ServiceRequest/GetComplaintTrailById", (HttpContext context, int ComplaintId) =>
            {
                lock (gate)
                {
                    var concern = AllConcerns().FirstOrDefault(c => (int)c["Number"] == ComplaintId);
                    if (concern == null)
                        return Results.NotFound();
                    var trail = new JsonArray();
                    var id = 1;
                    foreach (var message in concern["Trail"].AsArray())
                    {
                        var entry = message.DeepClone().AsObject();
                        entry["ComplaintTrailId"] = id++;
                        entry["ComplaintId"] = ComplaintId;
                        trail.Add(entry);
                    }
                    return Json(context, trail);
                }
            });
            api.MapPost("ServiceRequest/PostServiceRequest", async (HttpContext context) =>
            {
                var posted = await JsonNode.ParseAsync(context.Request.Body);
                lock (gate)
                {
                    var member = Member((int)posted["ITSId"]);
                    if (member == null)
                        return Results.NotFound();
                    var number = AllConcerns().Select(c => (int)c["Number"]).DefaultIfEmpty(100).Max() + 1;
                    var images = new JsonArray();
                    foreach (var image in ((string)posted["ComplaintImages"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                    {
                        var name = $"concern-{number}-{images.Count + 1}.jpg";
                        File.WriteAllBytes(Path.Combine(uploads, name), Convert.FromBase64String(image));
                        images.Add(name);
                    }
                    member["Concerns"].AsArray().Add(new JsonObject
                    {
                        ["Number"] = number,
                        ["CategoryId"] = (int)posted["ComplaintCategoryId"],
                        ["VenueId"] = (int)posted["ComplaintVenueId"],
                        ["Description"] = (string)posted["ComplaintDescription"],
                        ["Images"] = images,
                        ["Status"] = (int)posted["Status"],
                        ["CreatedDateTime"] = posted["CreatedDateTime"].DeepClone(),
                        ["Trail"] = new JsonArray(new JsonObject { ["UserType"] = "U", ["Comments"] = (string)posted["ComplaintDescription"], ["Status"] = (int)posted["Status"], ["CreatedDateTime"] = DateTime.Now })
                    });
                    return Results.Ok(number);
                }
            });
            api.MapPost("ServiceRequest/PostComplaintTrail", async (HttpContext context) =>
            {
                var posted = await JsonNode.ParseAsync(context.Request.Body);
                lock (gate)
                {
                    var concern = AllConcerns().FirstOrDefault(c => (int)c["Number"] == (int)posted["ComplaintId"] && (int)c["ITSId"] == (int)posted["ITSId"]);
                    if (concern == null)
                        return Results.NotFound();
                    concern["Status"] = (int)posted["status"];
                    concern["Trail"].AsArray().Add(new JsonObject { ["UserType"] = "U", ["CommentbyITSId"] = (int)posted["ITSId"], ["Comments"] = (string)posted["Message"], ["Status"] = (int)posted["status"], ["CreatedDateTime"] = DateTime.Now });
                    return Results.Ok();
                }
            });
            api.MapPost("ErrorLog/PostErrorLogs", async (HttpContext context) =>
            {
                var logs = (await JsonNode.ParseAsync(context.Request.Body)).AsArray();
                var total = Interlocked.Add(ref errorLogs, logs.Count);
                Console.WriteLine($"error logs received: {logs.Count} (total {total})");
                return Results.Ok();
            });

            app.MapGet("/files/{name}", (string name) =>
            {
                var file = new[] { Path.Combine(AppContext.BaseDirectory, "files"), uploads }.Select(d => Path.Combine(d, Path.GetFileName(name))).FirstOrDefault(File.Exists);
                if (file == null)
                    return Results.NotFound();
                var type = Path.GetExtension(file) switch { ".pdf" => "application/pdf", ".png" => "image/png", ".mp3" => "audio/mpeg", _ => "image/jpeg" };
                return Results.File(File.ReadAllBytes(file), type);
            });
            app.MapGet("/pages/{name}", (string name) =>
                Results.Content("<html><body><h1>" + System.Net.WebUtility.HtmlEncode(name) + "</h1></body></html>", "text/html"));
            return app;
        }

        static IEnumerable<JsonObject> Members(JsonObject data) => data["Members"].AsArray().Select(m => m.AsObject());
    }
}
