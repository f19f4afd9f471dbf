// TelneTo.Server replaces the app's event backend (the *.example hosts that WebControl*.cs and the
// reachability checks name), which can't be had. It answers the calls the app makes, on path and query
// (the Host header is ignored): it keeps the event of seed.json, stores what the app writes and returns
// it from the calls that read it back. HTTPS on 127.0.0.1:443 with a self-signed certificate made on
// first start (.cert/, trusted by the app through SSL_CERT_FILE=.cert/trust.pem), HTTP on 127.0.0.1:80.
// Start it with start.sh; hosts.sh points the host names at 127.0.0.1.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using TelneTo.Server;

// Every request passes through one handler, which logs it, takes the store's lock, calls
// store.Refresh and then picks a reply. A path whose first segment is "files" and whose lowercased
// last segment names an entry in the seed's "files" map is answered with that entry's bytes: text
// after a "base64:" prefix is decoded, and any other text is sent as UTF-8. Every other call is
// routed by its lowercased last segment, with "-dev.php" or "_dev.php" turned into ".php", to
// Reply. Reply reads or writes the store's tables and returns an object that is serialized as
// JSON, and a null reply becomes a 404 with an error object. The certificate is reused or made
// before Kestrel is configured, so the HTTPS listener can use it.
var dir = Path.GetFullPath(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory());
var store = new Store(Path.Combine(dir, "seed.json"));
var cert = Certificate(Path.Combine(dir, ".cert"), HostNames(Path.Combine(dir, "..", "..", "src")));

var builder = WebApplication.CreateBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(k =>
{
    k.Listen(IPAddress.Loopback, 80);
    k.Listen(IPAddress.Loopback, 443, l => l.UseHttps(cert));
});
var app = builder.Build();
var json = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

app.Run(async ctx =>
{
    var req = ctx.Request;
    Console.WriteLine($"{req.Method} {req.Path}{req.QueryString}");
    var segments = req.Path.Value.Trim('/').Split('/');
    var name = Regex.Replace(segments[^1].ToLowerInvariant(), "(-dev|_dev)\\.php$", ".php");
    object reply;
    lock (store.Lock)
    {
        store.Refresh();
        if (segments[0] == "files" && store.Seed["files"]?[name] is JsonValue file)
        {
            var text = file.ToString();
            ctx.Response.ContentType = name.EndsWith(".png") ? "image/png" : "text/plain";
            reply = text.StartsWith("base64:") ? Convert.FromBase64String(text[7..]) : Encoding.UTF8.GetBytes(text);
        }
        else reply = Reply(name, new Query(req.Query));
    }
    if (reply is byte[] bytes) { await ctx.Response.Body.WriteAsync(bytes); return; }
    if (reply == null)
    {
        Console.WriteLine("  (unknown call)");
        ctx.Response.StatusCode = 404;
        reply = new { error = "unknown call" };
    }
    ctx.Response.ContentType = "application/json";
    await ctx.Response.WriteAsync(JsonSerializer.Serialize(reply, json));
});
app.Run();

// One call: the reply object, or null for a call the app doesn't make.
object Reply(string name, Query q)
{
    var since = Store.Since(q["updatedtime"]);
    switch (name)
    {
        // Login
        case "loginencrypt.json": return new { UserDetails = Login(q["param"]) };
        case "exhibitorlogin.json":
            var org = store.Seed["orgs"].AsArray().OfType<JsonObject>().FirstOrDefault(o => Table.Str(o, "orgid") == q["orgid"]);
            return new { UserDetails = org == null ? new { exhibitor_id = "0", Status = "fail" } : new { exhibitor_id = Table.Str(org, "exhibitor_id"), Status = "success" } };

        // The iframe lists (full, or changed since updatedtime)
        case "host-iframe.php": return new { Host = Out(store["hosts"].Live) };
        case "sessionlist-iframe-app.php": return new { Sessionlist = Out(store["sessions"].Live.Where(s => Full(s)).Select(s => With(s, "available", Seats(s)))) };
        case "notification-iframe-app.php": return new { notificationdata = Notifications(q["userid"], since) };
        case "session_topics-iframe-app.php": return new { Session_Topics = Out(store["topics"].Live) };
        case "session_types-iframe-app.php": return new { Session_Types = Out(store["types"].Live) };
        case "session_audience-iframe-app.php": return new { Session_Audience = Out(store["audience"].Live) };
        case "themeexternalgrp-iframe-app.php": return new { Session_Theme = Out(store["themes"].Live) };
        case "highlightsjson.php": return new { data = Out(store["highlights"].Live) };
        case "thememaster-iframe-app.php": return new { Theme = new[] { store.Seed["theme"] } };
        case "presenter_sessions_relation-iframe-app.php": return new { Presenter = Out(store["presenter_sessions"].Since(since)) };
        case "event_msg_display-iframe-app.php": return new { messages = Out(store["messages"].Live) };
        case "sessions-iframe-app.php": return new { Sessionlist = Out(store["sessions"].Since(since)) };
        case "presenter-iframe-app.php": return new { Sessionspeaker = Out(store["presenters"].Since(since)) };
        case "exhibitors-emailmessages-iframe-app.php": return new { Exhibitoremailmessages = Out(store["exhibitors"].Since(since)) };
        case "exhibitors-iframe-app-app.php" or "exhibitors-iframe-app.php": return new { Session_Exhibitors = Out(store["exhibitors"].Live) };
        case "material_handout-iframe-app.php": return new { Session_MaterialHandout = Out(store["handouts"].Since(since)) };
        case "myschedule-iframe-app.php": return new { Myschedulesitelist = Out(store["schedule"].Since(since).Where(r => Table.Str(r, "userid") == q["id_user"])) };
        case "myexhibitors_user_session-iframe-app.php": return new { MyExhibitor = Out(store["myexhibitors"].Live.Where(r => Table.Str(r, "userid") == q["id_user"])) };

        // Cache service
        case "cache.json": return Cache(q["table"], Store.Since(q["date"]), q["user"]);
        case "date.json":
            JsonArray Stamps(IEnumerable<JsonObject> rows) => new(rows.Select(r => (JsonNode)new JsonObject { ["datestamp"] = Table.Time(r).ToString() }).ToArray());
            var exhibitors = store["exhibitors"].Live;
            return new { V_table_on_or_after_date = new { V_Date = Store.Now().ToString(), Sessions = Stamps(store["sessions"].Live),
                Exhibitors = Stamps(exhibitors.Where(e => Table.Str(e, "isExhibitor") == "1")), Exhibitor_Sponsors = Stamps(exhibitors.Where(e => Table.Str(e, "isSponsors") == "1")),
                Notifications = Stamps(store["notifications"].Live), Presenters = Stamps(store["presenters"].Live) } };

        // Schedule service: writes
        case "myschedule_add.json":
            var session = store["sessions"].Find(q["sessionid"]);
            if (session == null) return Result("1", "Session not found.");
            if (store["schedule"].Live.Any(r => Table.Str(r, "userid") == q["user"] && Table.Str(r, "sessionid") == q["sessionid"]))
                return Result("0", "This session is already in your schedule.");
            if (Full(session)) return Result("1", "This session is full.");
            store["schedule"].Put(new JsonObject { ["Eventid"] = q["event"], ["userid"] = q["user"], ["sessionid"] = int.Parse(q["sessionid"]) }, "userid", "sessionid");
            return Result("0", "This session has been added to your schedule.");
        case "myschedule_remove.json":
            store["schedule"].Delete(r => Table.Str(r, "userid") == q["user"] && Table.Str(r, "sessionid") == q["sessionid"]);
            return Result("0", "This session has been removed from your schedule.");
        case "myexhibitor_add.json":
            if (store["exhibitors"].Find(q["exhibitorid"]) == null) return Result("1", "Exhibitor not found.");
            store["myexhibitors"].Put(new JsonObject { ["Eventid"] = q["event"], ["userid"] = q["user"], ["exhibitor_id"] = q["exhibitorid"] }, "userid", "exhibitor_id");
            return Result("0", "This Exhibitor has been added to your list.");
        case "myexhibitor_remove.json":
            store["myexhibitors"].Delete(r => Table.Str(r, "userid") == q["user"] && Table.Str(r, "exhibitor_id") == q["exhibitorid"]);
            return Result("0", "This Exhibitor has been removed from your list.");
        case "sessionsurvey_add.json":
            store["session_surveys"].Put(q.Row(), "sessionid", "userid");
            return Result("0", "Session survey saved.");
        case "schedulesurvey_add.json":
            store["event_surveys"].Put(q.Row(), "userid");
            return Result("0", "Event survey saved.");
        case "exhibitorsurvey_add.json":
            store["exhibitor_surveys"].Put(q.Row(), "userid");
            return Result("0", "Exhibitor survey saved.");
        case "hostreport_add.json":
            var report = q.Row();
            report["date"] = Store.Now().ToString();
            store["host_reports"].Put(report, "session");
            return Result("0", "Session host report saved.");
        case "hostsurvey_add.json":
            store["host_surveys"].Put(q.Row(), "sessionid", "userid");
            return Result("0", "0");
        case "savecontact.json":
            var contacts = store["exhibitor_contacts"];
            var known = q["id"] is var cid && cid != "" && cid != "0" && contacts.Find(cid) != null;
            var id = known ? q["id"] : (contacts.Rows.Select(r => int.TryParse(Table.Str(r, "id"), out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
            var contact = new JsonObject { ["id"] = id, ["comment"] = q["comment"], ["staff_name"] = q["staff_name"] };
            if (!known)
            {
                contact["Eventid"] = q["event"]; contact["Exhibitorid"] = q["exhibitor"]; contact["user_id"] = q["userid"];
                contact["created_at"] = long.TryParse(q["date"], out var created) ? created : Store.Now();
            }
            contacts.Put(contact);
            return new { return_OrgID = new { result = "true", id } };
        case "savecontactpresenter.json":
            store["presenter_contacts"].Put(new JsonObject { ["Eventid"] = q["event"], ["presenterid"] = q["presenter"], ["sessionid"] = q["session"],
                ["userid"] = q["userid"], ["comment"] = q["comment"] }, "presenterid", "sessionid", "userid");
            return new { result = true };
        case "hostmessage.jason":
            var from = store.User(q["user"]);
            var number = store["staff_messages"].Rows.Count + 1;
            var now = Store.Now();
            store["staff_messages"].Put(new JsonObject
            {
                ["_to"] = "admin", ["id"] = "h" + number, ["sessionID"] = int.TryParse(q["session"], out var sid) ? sid : 0, ["title"] = q["title"],
                ["description"] = q["description"], ["status"] = "host", ["start"] = Store.Stamp(now), ["end"] = "", ["start_utc"] = Store.Stamp(now), ["end_utc"] = "",
                ["urgent"] = q["urgent"], ["sent_from"] = from == null ? q["user"] : Table.Str(from, "first_name") + " " + Table.Str(from, "last_name"),
                ["location"] = q["location"], ["type"] = q["type"], ["color"] = "",
            });
            return Result("0", "Message sent successfully.");
        case "staffreply.jason":
            var claim = store["staff_claims"].Find(q["notificationid"]);
            if (claim != null && Table.Str(claim, "userid") != q["user"]) return Result("1", "Another staff member already on it.");
            store["staff_claims"].Put(new JsonObject { ["notificationid"] = q["notificationid"], ["userid"] = q["user"], ["Eventid"] = q["event"] });
            return Result("0", "You successfully accepted task.");

        // Schedule service: reads
        case "sessionsurvey_check.json": return Status(store["session_surveys"].Live.Any(r => Table.Str(r, "sessionid") == q["sessionid"] && Table.Str(r, "userid") == q["userid"]));
        case "schedulesurvey_check.json": return Status(store["event_surveys"].Find(q["userid"]) != null);
        case "exhibitorsurvey_check.json": return Status(store["exhibitor_surveys"].Find(q["userid"]) != null);
        case "session_status_details.json":
            // The host reports on the sessions the user hosts (an admin: on all), with the session and host names
            // of the user's host survey of the session (q1, q2) where the report has none.
            var viewer = store.User(q["user"]);
            var hosted = store["hosts"].Live.Where(h => Table.Str(h, "userid") == q["user"]).Select(h => Table.Str(h, "sessionid")).ToList();
            return new { host_session_status = store["host_reports"].Live.Where(r => hosted.Contains(Table.Str(r, "session")) || viewer != null && Table.Str(viewer, "is_admin") == "yes").Select(r =>
            {
                var s = store["host_surveys"].Live.FirstOrDefault(f => Table.Str(f, "sessionid") == Table.Str(r, "session") && Table.Str(f, "userid") == q["user"]) ?? new JsonObject();
                string Of(string key) => Table.Str(r, key);
                return new { id = Of("session"), date = Of("date"), room = Of("room"), session_id = Of("session"), session = Table.Str(s, "q1"), host = Of("host") != "" ? Of("host") : Table.Str(s, "q2"),
                    arrived = Of("arrived"), presenter_arrived = Of("presenter_arrived"), temperature = Of("temperature"), isfull = Of("isfull") };
            }) };
        case "isusersharedcontactsession.jason":
            return new { count = store["presenter_contacts"].Live.Count(r => Table.Str(r, "sessionid") == q["session"] && Table.Str(r, "userid") == q["user"]) };
        case "forcedatarefresh.json":
            var refresh = (long?)store.Seed["force_refresh_time"] ?? 0;
            return new { result = new { force_refresh = refresh > (Store.Since(q["date"]) ?? 0) ? "true" : "false" } };
        case "taxomany.json":
            // The filter options: each label of the four session masters once, under the type the filter page names.
            var kinds = new[] { ("topics", "Topics"), ("themes", "Themes"), ("audience", "Audiences"), ("types", "Types") };
            return new { schedule = kinds.SelectMany(k => store[k.Item1].Live.Select(r => Table.Str(r, "session_theme")).Where(l => l != "").Distinct().Select(l => (Type: k.Item2, Label: l)))
                .Select((f, i) => new { ID = i + 1, EventID = int.TryParse(q["event"], out var e) ? e : 0, f.Type, f.Label, Colour = "", SortOrder = (i + 1).ToString() }) };
        case "selectfilter.json": return new { evaluation = new { isopen = store.Seed["evaluation_open"]?.ToString() ?? "no" } };
        case "schedule_master.json":
            var masters = new[] { "topics", "types", "audience", "themes" }.Select(t => store[t]).ToList();
            var stamp = Store.Since(q["timestamp"]);
            return new { upsert = Out(masters.SelectMany(t => t.Since(stamp))), delete = masters.SelectMany(t => t.DeletedSince(stamp)).Select(r => new { id = Table.Str(r, "id") }) };
        case "availableseats":
            var seats = store["sessions"].Find(q["sessionid"]);
            return new { available = seats == null ? "null" : Seats(seats) };
        case "userdetails.json":
            var user = store.User(q["userid"]);
            return new { UserDetails = new { name = user == null ? "" : Table.Str(user, "first_name") + " " + Table.Str(user, "last_name") } };
        case "servertime.json": return new { time = Store.Now().ToString() };
        case "fullsessions.json":
            // Session-full alerts: the sessions with no seat left, not over at date, that the user holds no seat in.
            var at = Store.Since(q["date"]) ?? Store.Now();
            return new { session_Full_Notification = store["sessions"].Live.Where(s => Full(s) && (Store.Since(Table.Str(s, "end_utc")) ?? 0) > at
                    && !store["schedule"].Live.Any(r => Table.Str(r, "userid") == q["user"] && Table.Str(r, "sessionid") == Table.Str(s, "sessionid")))
                .Select(s => new { id = Table.Str(s, "sessionid"), sessionID = int.Parse(Table.Str(s, "sessionid")), title = Table.Str(s, "title"),
                    description = "This session is full.", status = "full", start = Table.Str(s, "start_full"), end = "", start_utc = Table.Str(s, "start_utc"), end_utc = Table.Str(s, "end_utc") }) };

        // Presenters and exhibitors services (mylist.json answers under any path prefix)
        case "mylist.json":
            var after = Store.Since(q["date"]);
            IEnumerable<JsonObject> Newest(Table t, string key, string id) =>
                t.Live.Where(r => Table.Str(r, key) == id && (after == null || Table.Time(r) > after)).OrderByDescending(Table.Time);
            if (q.Has("exhibitor"))
                return new { MyExhibitors = Newest(store["exhibitor_contacts"], "Exhibitorid", q["exhibitor"]).Select(r => Contact(r, "user_id")) };
            return new { MyPresenters = Newest(store["presenter_contacts"], "presenterid", q["presenter"]).Select(r => Contact(r, "userid")) };
        case "evaluations.json": return new { session_eval = Evaluations(q["presenterid"]) };
    }
    return null;
}

List<JsonObject> Login(string param)
{
    string text;
    try
    {
        using var aes = Aes.Create();
        aes.Key = Encoding.ASCII.GetBytes("TelneToLoginParamKey0123456789AB");
        aes.IV = Encoding.ASCII.GetBytes("TelneToLoginIV01");
        text = Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(param.Replace(' ', '+')), aes.IV));
    }
    catch (Exception) { return new(); }
    var cut = text.IndexOf("&pwd=");
    if (!text.StartsWith("user=") || cut < 0) return new();
    var (name, password) = (text[5..cut], text[(cut + 5)..]);
    var user = store.Seed["users"].AsArray().OfType<JsonObject>().FirstOrDefault(u =>
        (Table.Str(u, "_name") == name || string.Equals(Table.Str(u, "email"), name, StringComparison.OrdinalIgnoreCase)) && Table.Str(u, "_password") == password);
    if (user == null) return new();
    var account = new JsonObject();
    foreach (var k in new[] { "userid", "first_name", "last_name", "is_admin", "is_presenter", "is_exhibitor", "exhibitor_id", "presenter_id", "is_host" })
        account[k] = Table.Str(user, k);
    return new() { account };
}

object Cache(string table, double? date, string user) => table switch
{
    "theme" => new { Theme = new[] { store.Seed["theme"] } },
    "MasterNotificationSych" => new { master_notification = Notifications(user, date) },
    "Session_Main_Del" => new
    {
        Deleted_Session_IDs = store["sessions"].DeletedSince(date).Select(r => new { sessionid = Table.Str(r, "sessionid") }),
        master_notification_del = store["notifications"].DeletedSince(date).Select(r => new { id = Table.Str(r, "id") }),
    },
    "Presenter_Del" => new { Deleted_IDs = store["presenters"].DeletedSince(date).Select(r => new { presenter_id = Table.Str(r, "id") }) },
    "Exhibitor_Sponsors_Del" => new { Deleted_IDs = store["exhibitors"].DeletedSince(date).Select(r => new { exhibitor_id = Table.Str(r, "id") }) },
    _ => null,
};

// Notifications for a user ("exhibitor" = the organisation users): everyone's, their own, the exhibitors'
// ones for exhibitors, and the hosts' messages to staff for admins.
JsonArray Notifications(string userid, double? since)
{
    var user = store.User(userid);
    bool For(JsonObject n) => Table.Str(n, "_to") switch
    {
        "all" => true,
        "admin" => user != null && Table.Str(user, "is_admin") == "yes",
        "exhibitor" => userid == "exhibitor" || user != null && Table.Str(user, "is_exhibitor") == "yes",
        var to => to == userid,
    };
    return Out(store["notifications"].Since(since).Concat(store["staff_messages"].Since(since)).Where(For));
}

// Seats left: capacity minus the schedule adds; "0" once the host reports the session full.
string Seats(JsonObject session)
{
    var id = Table.Str(session, "sessionid");
    if (Table.Str(store["host_reports"].Find(id) ?? new JsonObject(), "isfull") == "yes") return "0";
    if (!int.TryParse(Table.Str(session, "capacity"), out var capacity)) return "unlimited";
    return (capacity - store["schedule"].Live.Count(r => Table.Str(r, "sessionid") == id)).ToString();
}

bool Full(JsonObject session) => int.TryParse(Seats(session), out var left) && left <= 0;

// A stored contact with the contact details of the user it names and its change time as Date.
JsonObject Contact(JsonObject row, string userKey)
{
    var o = Table.Out(row);
    var user = store.User(Table.Str(row, userKey));
    o["name"] = user == null ? "" : Table.Str(user, "first_name") + " " + Table.Str(user, "last_name");
    foreach (var k in new[] { "company", "email", "phone" }) o[k] = user == null ? "" : Table.Str(user, k);
    o["Date"] = Store.Stamp(Table.Time(row));
    return o;
}

// The session surveys of a presenter's sessions; Responses[n].text = the answers to question n+1.
IEnumerable<object> Evaluations(string presenterId)
{
    var sessionIds = store["presenter_sessions"].Live.Where(r => Table.Str(r, "presenterid") == presenterId).Select(r => Table.Str(r, "sessionid")).Distinct();
    foreach (var sessionId in sessionIds)
    {
        var session = store["sessions"].Find(sessionId);
        var surveys = store["session_surveys"].Live.Where(r => Table.Str(r, "sessionid") == sessionId).ToList();
        string[] Answers(Func<JsonObject, string> answer) => surveys.Select(answer).Where(a => a != "").ToArray();
        yield return new
        {
            sessionid = sessionId,
            title = session == null ? "" : Table.Str(session, "title"),
            count = surveys.Count,
            Responses = new[]
            {
                new { question = "q1", text = Answers(r => string.Join(",", new[] { "q1a", "q1b", "q1c", "q1d" }.Select(k => Table.Str(r, k)))) },
                new { question = "q2", text = Answers(r => Table.Str(r, "q2")) },
                new { question = "q3", text = Answers(r => Table.Str(r, "q3")) },
                new { question = "q4", text = Answers(r => Table.Str(r, "q4")) },
                new { question = "q5", text = Answers(r => Table.Str(r, "q5")) },
            },
        };
    }
}

static JsonArray Out(IEnumerable<JsonObject> rows) => new(rows.Select(r => (JsonNode)Table.Out(r)).ToArray());
static JsonObject With(JsonObject row, string key, string value) { var o = (JsonObject)row.DeepClone(); o[key] = value; return o; }
static object Result(string error, string message) => new { result = new { error, message } };
static object Status(bool stored) => new { result = new { status = stored ? "1" : "0" } };

// The host names the app's code uses.
static IEnumerable<string> HostNames(string src) => !Directory.Exists(src) ? Array.Empty<string>() :
    Directory.EnumerateFiles(src, "*.cs", SearchOption.AllDirectories)
        .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"[a-z0-9-]+(\.[a-z0-9-]+)*\.example\b").Select(m => m.Value)).Distinct().ToList();

// The certificate for all the host names: made once (again when a name is missing) and kept as PEM;
// trust.pem = it followed by the system's CA bundle, for SSL_CERT_FILE.
static X509Certificate2 Certificate(string dir, IEnumerable<string> names)
{
    var (crt, key) = (Path.Combine(dir, "cert.pem"), Path.Combine(dir, "key.pem"));
    names = names.Append("localhost").ToList();
    X509Certificate2 cert = File.Exists(crt) && File.Exists(key) ? X509Certificate2.CreateFromPemFile(crt, key) : null;
    if (cert == null || cert.NotAfter < DateTime.Now || names.Any(n => !cert.MatchesHostname(n)))
    {
        Directory.CreateDirectory(dir);
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=TelneTo event backend replacement", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var san = new SubjectAlternativeNameBuilder();
        foreach (var n in names) san.AddDnsName(n);
        san.AddIpAddress(IPAddress.Loopback);
        request.CertificateExtensions.Add(san.Build());
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
        request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
        File.WriteAllText(crt, made.ExportCertificatePem() + "\n");
        File.WriteAllText(key, rsa.ExportPkcs8PrivateKeyPem() + "\n");
        cert = X509Certificate2.CreateFromPemFile(crt, key);
    }
    const string bundle = "/etc/ssl/certs/ca-certificates.crt";
    File.WriteAllText(Path.Combine(dir, "trust.pem"), File.ReadAllText(crt) + (File.Exists(bundle) ? File.ReadAllText(bundle) : ""));
    return cert;
}

/// <summary>The query of a call; missing values read as "".</summary>
class Query
{
    readonly IQueryCollection q;
    public Query(IQueryCollection query) { q = query; }
    public string this[string key] => q.TryGetValue(key, out var v) ? v.ToString() : "";
    public bool Has(string key) => q.ContainsKey(key);
    /// <summary>All the values as one row.</summary>
    public JsonObject Row()
    {
        var row = new JsonObject();
        foreach (var p in q) if (p.Key != "") row[p.Key] = p.Value.ToString();
        return row;
    }
}
