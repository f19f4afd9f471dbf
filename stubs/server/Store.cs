// The data of the event backend replacement (see Program.cs): the event from seed.json, the rows the
// app writes, and for every row its change time and deletion, which the "since" queries answer from.
using System.Globalization;
using System.Text.Json.Nodes;

namespace TelneTo.Server;

/// <summary>
/// Rows as JSON objects, written out as they are stored. Keys starting with "_" stay inside:
/// "_t" is the Unix time of the row's last change, "_del" marks a deleted row (kept as tombstone).
/// </summary>
public class Table
{
    public readonly string Key;
    public readonly List<JsonObject> Rows = new();
    public Table(string key) { Key = key; }

    public IEnumerable<JsonObject> Live => Rows.Where(r => r["_del"] == null);
    public IEnumerable<JsonObject> Since(double? t) => Live.Where(r => t == null || Time(r) >= t);
    public IEnumerable<JsonObject> DeletedSince(double? t) => Rows.Where(r => r["_del"] != null && (t == null || Time(r) >= t));
    public JsonObject Find(string id) => Live.FirstOrDefault(r => Str(r, Key) == id);

    /// <summary>Adds the row, or merges it into the live row with the same values in keys; stamps it.</summary>
    public JsonObject Put(JsonObject row, params string[] keys)
    {
        if (keys.Length == 0) keys = new[] { Key };
        var old = Live.FirstOrDefault(r => keys.All(k => Str(r, k) == Str(row, k)));
        if (old == null) Rows.Add(old = new JsonObject());
        foreach (var p in row) old[p.Key] = p.Value?.DeepClone();
        old["_t"] = Store.Now();
        return old;
    }

    public int Delete(Func<JsonObject, bool> match)
    {
        var hit = Live.Where(match).ToList();
        foreach (var r in hit) { r["_del"] = true; r["_t"] = Store.Now(); }
        return hit.Count;
    }

    public static long Time(JsonObject r) => (long)r["_t"];
    public static string Str(JsonObject r, string k) => r[k] is JsonValue v ? v.ToString() : "";

    /// <summary>The row as the app sees it: without the "_" keys.</summary>
    public static JsonObject Out(JsonObject r)
    {
        var o = new JsonObject();
        foreach (var p in r) if (!p.Key.StartsWith("_")) o[p.Key] = p.Value?.DeepClone();
        return o;
    }
}

public class Store
{
    public static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    public static string Stamp(long t) => DateTimeOffset.FromUnixTimeSeconds(t).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    /// <summary>A "since" value as sent by the app: Unix seconds (maybe fractional) or a date; null = no filter.</summary>
    public static double? Since(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) return null;
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
        if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var t))
            return new DateTimeOffset(t, TimeSpan.Zero).ToUnixTimeSeconds();
        return null;
    }

    // The event's tables in seed.json (admin data, key column); a change of the file is applied as admin edits.
    static readonly (string Name, string Key)[] Admin =
    {
        ("sessions", "sessionid"), ("topics", "id"), ("types", "id"), ("audience", "id"), ("themes", "id"),
        ("highlights", "id"), ("presenters", "id"), ("presenter_sessions", "id"), ("exhibitors", "id"),
        ("handouts", "doc_id"), ("notifications", "id"), ("messages", "id"), ("hosts", "id"),
    };
    // What the app writes; seed.json may hold their first rows.
    static readonly (string Name, string Key)[] Written =
    {
        ("schedule", "sessionid"), ("myexhibitors", "exhibitor_id"), ("session_surveys", "sessionid"), ("event_surveys", "userid"),
        ("exhibitor_surveys", "userid"), ("host_reports", "session"), ("host_surveys", "sessionid"), ("exhibitor_contacts", "id"),
        ("presenter_contacts", "presenterid"), ("staff_messages", "id"), ("staff_claims", "notificationid"),
    };

    public readonly object Lock = new();
    public JsonObject Seed;
    readonly string path;
    DateTime loaded;
    readonly Dictionary<string, Table> tables = new();

    public Table this[string name] => tables[name];

    public Store(string seedPath)
    {
        path = seedPath;
        Load();
        foreach (var (name, key) in Written)
        {
            tables[name] = new Table(key);
            foreach (var r in Rows(name)) tables[name].Rows.Add(Stamped(r));
        }
    }

    /// <summary>Reloads seed.json when it changed: changed and new rows get a new change time, removed rows a tombstone.</summary>
    public void Refresh()
    {
        if (File.GetLastWriteTimeUtc(path) == loaded) return;
        try { Load(); }
        catch (Exception e) { Console.WriteLine("  seed.json not loaded: " + e.Message); }
    }

    void Load()
    {
        var time = File.GetLastWriteTimeUtc(path);
        Seed = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        loaded = time;
        foreach (var (name, key) in Admin)
        {
            if (!tables.TryGetValue(name, out var t)) tables[name] = t = new Table(key);
            var rows = Rows(name);
            var ids = rows.Select(r => Table.Str(r, key)).ToHashSet();
            t.Delete(r => !ids.Contains(Table.Str(r, key)));
            foreach (var r in rows)
            {
                var old = t.Find(Table.Str(r, key));
                if (old != null && Table.Out(old).ToJsonString() == Table.Out(r).ToJsonString()) continue;
                t.Rows.RemoveAll(x => x == old || x["_del"] != null && Table.Str(x, key) == Table.Str(r, key));
                t.Rows.Add(Stamped(r));
            }
        }
    }

    List<JsonObject> Rows(string name) => (Seed[name] as JsonArray)?.OfType<JsonObject>().ToList() ?? new();

    static JsonObject Stamped(JsonObject r)
    {
        var o = (JsonObject)r.DeepClone();
        o["_t"] = Now();
        return o;
    }

    public JsonObject User(string userid) =>
        Seed["users"].AsArray().OfType<JsonObject>().FirstOrDefault(u => Table.Str(u, "userid") == userid);
}
