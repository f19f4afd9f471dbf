using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 16: what a running app does by itself: the start-up pass (downloads, upload queue, forced full
    // refresh), the download loop and the notification poll, the page-refresh events, device notifications,
    // sleep and resume.
    // Server writes: one new scanned contact of exhibitor 502 (the expresenter's stand) per run, with a comment
    // of its own; the presenter's (u1002) My Exhibitors list (501 and 502), set first and cleared at the end.
    // Read only: session 102 is full in the seed (booked by u1003 and u1004); the seed's forced refresh time
    // (2025) lies after 2023 and before any login here. The seed's theme intervals (60 s, 300 s) are shortened
    // in the phone's stored theme row, which the app loads them from.
    // Issue 24: the attendee's (u1001) My Schedule (105 on it, 103 not) is set first and cleared at the end; one
    // test sets the theme's synch interval to 3 s in the seed.json the server runs from and restores the file.
    // Issue 28: the attendee's 105, added offline, is cleared first and at the end.
    public class Issue16BackgroundTests : IClassFixture<Issue16BackgroundTests.PresenterLogin>
    {
        const string OrgBadge = "uuid:ORG-501-ACME*organization:Acme Robotics Staff*email:booth@acme-robotics.example*company:Acme Robotics";

        // Login_Before "Login", then the user name and password typed on Login_Main.
        static string Login(string user) => "tap 1\nwait 3\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 8\n";

        // The presenter signed in once (Remember me); each test starts the app on its own copy of the folder.
        public sealed class PresenterLogin
        {
            readonly string folder = PhoneRun.Start(Login("presenter")).DataFolder;

            public string Copy()
            {
                string copy = Directory.CreateTempSubdirectory("telneto-").FullName;
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    string target = Path.Combine(copy, Path.GetRelativePath(folder, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
                return copy;
            }
        }

        readonly PresenterLogin presenter;

        public Issue16BackgroundTests(PresenterLogin presenter) { this.presenter = presenter; }

        // The screen drawn after the n-th (from 0) command that starts with the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command)).ElementAt(n);

        static T Sql<T>(string folder, string sql, params object[] values)
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(folder, "TelneTo.db3")))
                return db.ExecuteScalar<T>(sql, values);
        }

        // The phone's My Schedule rows, as sessionid:AddTo removeFrom isSynced.
        static string Schedule(string folder) =>
            Sql<string>(folder, "select group_concat(sessionid || ':' || AddTo || removeFrom || isSynced) from Myscheduledata");

        static void Change(string folder, string sql, params object[] values)
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(folder, "TelneTo.db3")))
                db.Execute(sql, values);
        }

        static string Server(string path)
        {
            using (var client = new HttpClient())
                return client.GetStringAsync("https://www.conference-host.example/" + path).Result;
        }

        // The phone's topic, type, audience and theme rows against the server's lists.
        static void AssertSessionMastersAsOnServer(string folder)
        {
            foreach (var (table, list, key) in new[] { ("session_topics_master_Local", "session_topics", "Session_Topics"),
                ("session_type_master_Local", "session_types", "Session_Types"), ("session_audience_master_Local", "session_audience", "Session_Audience"),
                ("session_theme_master_Local", "themeexternalgrp", "Session_Theme") })
                Assert.Equal(JsonDocument.Parse(Server("iframe/" + list + "-iframe-app.php?id_event=308")).RootElement.GetProperty(key).GetArrayLength(),
                    Sql<int>(folder, "select count(*) from " + table));
        }

        // Job 43: a start with the stored login merges what changed on the server since the last sync (the stamp
        // is from 2023) and keeps rows only the phone has, uploads a badge scanned offline, and leaves every
        // table's sync state in place (also with no contacts stored yet); the server's forced full refresh
        // (later than the last check) makes the next start's pass a full one, which drops the phone-only row.
        [Fact]
        public void StartUpPassMergesChangesUploadsTheQueueAndFollowsAForcedFullRefresh()
        {
            string folder = PhoneRun.Start(Login("expresenter")).DataFolder;
            string comment = "scanned offline " + Guid.NewGuid().ToString("N");
            Change(folder, "update session_main_Local set title = 'Old title' where sessionid = 104");
            Change(folder, "insert into session_main_Local (sessionid, title) values (999, 'Only on the phone')");
            Change(folder, "update SyncTableForDownload set Datestamp = '1700000000' where TableName = 'sessionMain_Dummy'");
            Change(folder, "insert into ExhibitorsContact (Eventid, user_id, name, comment, Exhibitorid, id, issynched, created_at, staff_name) "
                + "values ('308', 'u1001', 'Ann', ?, '502', '', 0, ?, 'Eric Expresenter')", comment, DateTimeOffset.UtcNow.ToUnixTimeSeconds());

            PhoneRun.Start("wait 12\n", dataFolder: folder);
            Assert.Equal("Cloud Security Panel", Sql<string>(folder, "select title from session_main_Local where sessionid = 104"));
            Assert.Equal(1, Sql<int>(folder, "select count(*) from session_main_Local where sessionid = 999"));
            Assert.Equal(1, Sql<int>(folder, "select issynched from ExhibitorsContact where comment = ?", comment));
            Assert.Contains(comment, Server("exhibitorsservice/mylist.json?event=308&exhibitor=502"));
            Assert.Equal(2, Sql<int>(folder, "select count(*) from SyncTableForDownload where TableName in ('PresenterViewContact', 'ExhibitorViewContact') and IsSync = 1"));
            AssertSessionMastersAsOnServer(folder);

            Change(folder, "update Datestampforfullrefresh set Datestamp = '1700000000'");
            PhoneRun.Start("wait 12\n", dataFolder: folder);
            Assert.Equal(0, Sql<int>(folder, "select count(*) from session_main_Local where sessionid = 999"));
            Assert.True(Sql<long>(folder, "select Datestamp from Datestampforfullrefresh") > 1750000000);
            AssertSessionMastersAsOnServer(folder);
        }

        // Jobs 44, 46, 48: with the My Exhibitors page open, the app goes to sleep and the server's list gains an
        // exhibitor; after resume the page stays (a stored login), the download loop fetches the list and the
        // page-refresh event (every 3 s, from the stored theme row) shows it, and nothing else, on the page.
        [Fact]
        public void DownloadLoopAndRefreshEventsShowAServerChangeOnTheOpenPageAfterResume()
        {
            Server("schedservice/myexhibitor_remove.json?user=u1002&event=308&exhibitorid=502");
            Server("schedservice/myexhibitor_add.json?user=u1002&event=308&exhibitorid=501");
            try
            {
                string folder = presenter.Copy();
                Change(folder, "update ThemeDataLOCAL set notification_time_interval = 3, synch_time_interval = 3");
                Change(folder, "delete from Myexhibitordata");
                Change(folder, "insert into Myexhibitordata (exhibitor_id, AddTo, removeFrom, isSynced, Eventid, userid) values ('501', 1, 0, 1, '308', 'u1002')");
                // "sleep" saves the app's properties: from then on the page is open, and the server changes.
                string properties = Path.Combine(folder, "PropertyStore.forms");
                File.Delete(properties);
                var running = Task.Run(() => PhoneRun.Start("menu\ntap 3\nwait 2\nsleep\nwait 5\nresume\nwait 20\nwait 5\n", dataFolder: folder));
                SpinWait.SpinUntil(() => File.Exists(properties) || running.IsCompleted, 120000);
                Server("schedservice/myexhibitor_add.json?user=u1002&event=308&exhibitorid=502");
                var run = running.Result;

                string open = After(run, "tap 3");
                Assert.Contains("==== Viewcontact", open);
                Assert.Contains("row: Acme Robotics", open);
                Assert.DoesNotContain("Cloudy Systems", open);
                Assert.Contains("==== Viewcontact", After(run, "resume"));
                Assert.Contains("row: Cloudy Systems", run.LastScreen);
                // Only the page's own list is refreshed: the contact lists' events leave it alone.
                Assert.DoesNotContain("No Records Found", run.Output);
            }
            finally
            {
                Server("schedservice/myexhibitor_remove.json?user=u1002&event=308&exhibitorid=501");
                Server("schedservice/myexhibitor_remove.json?user=u1002&event=308&exhibitorid=502");
            }
        }

        // Jobs 45, 47: the notification poll at start marks the notifications the phone already has as seen,
        // so only the new session-full alert (the presenter holds no seat in 102) becomes a device notification,
        // at the check every 3 s (stored theme row); the alert is kept as shown.
        [Fact]
        public void OnlyNewAlertsBecomeDeviceNotifications()
        {
            string folder = presenter.Copy();
            Change(folder, "update ThemeDataLOCAL set notification_time_interval = 3, synch_time_interval = 3");
            Change(folder, "update Notification set IsfiredNotification = 0");
            Change(folder, "delete from SessionFullNotification");

            var run = PhoneRun.Start("wait 10\nwait 5\n", dataFolder: folder);
            Assert.Contains("!! notification 1: Robotics Workshop: This session is full.", run.LastScreen);
            Assert.Single(run.LastScreen.Split('\n').Where(line => line.StartsWith("!! notification")));
            Assert.Equal(0, Sql<int>(folder, "select count(*) from Notification where IsfiredNotification = 0"));
            Assert.Equal(1, Sql<int>(folder, "select IsfiredNotification from SessionFullNotification where id = '102'"));
        }

        // Job 48: on resume an organisation login goes back to Home, and with no login the page is the login
        // page again.
        [Fact]
        public void ResumeShowsTheStartPageOfTheStoredLogin()
        {
            var run = PhoneRun.Start("tap 2\nwait 3\ntap 1\nwait 2\nscan " + OrgBadge + "\nanswer Ok\nwait 10\nmenu\ntap 3\nwait 2\nsleep\nresume\n"
                + "menu\ntap 9\ntap 1\nwait 2\nsleep\nresume\n");

            Assert.Contains("==== Viewcontact", After(run, "sleep", 0));
            Assert.StartsWith("==== Home", After(run, "resume", 0).Split('\n')[1]);
            Assert.Contains("==== Login_Main", After(run, "sleep", 1));
            Assert.StartsWith("==== Login_Before", After(run, "resume", 1).Split('\n')[1]);
        }

        // Job 43 (issue 24): a session added (103) and one removed (105) offline reach the server at the next start
        // with a network, and the phone's rows are then the server's; every time: three starts from the same
        // offline state (the download loop used to replace the schedule before the upload about every other time).
        [Fact]
        public void OfflineScheduleChangesAreSentAtEveryNextStart()
        {
            string server = "schedservice/myschedule_{0}.json?user=u1001&event=308&sessionid={1}";
            Server(string.Format(server, "add", 105));
            Server(string.Format(server, "remove", 103));
            try
            {
                string folder = PhoneRun.Start(Login("attendee")).DataFolder;
                PhoneRun.Start("menu\ntap 4\nwait 1\ntap 10\nwait 1\ntap 11\nanswer OK\nback\ntap 12\nwait 1\ntap 11\nanswer OK\n", dataFolder: folder, network: PhoneRun.Network.None);
                Assert.Equal("105:010,103:100", Schedule(folder));
                for (int round = 0; round < 3; round++)
                {
                    Server(string.Format(server, "add", 105));
                    Server(string.Format(server, "remove", 103));
                    string copy = Directory.CreateTempSubdirectory("telneto-").FullName;
                    foreach (string file in Directory.GetFiles(folder))
                        File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
                    PhoneRun.Start("wait 5\n", dataFolder: copy);
                    Assert.Equal("103", string.Join(",", JsonDocument.Parse(Server("iframe/myschedule-iframe-app.php?id_event=308&id_user=u1001"))
                        .RootElement.GetProperty("Myschedulesitelist").EnumerateArray().Select(row => row.GetProperty("sessionid").ToString())));
                    Assert.Equal("103:101", Schedule(copy));
                }
            }
            finally
            {
                Server(string.Format(server, "remove", 103));
                Server(string.Format(server, "remove", 105));
            }
        }

        // Issue 28, jobs 17, 43: a session added without the network stays on My Schedule through the download
        // loop's passes once the network is back in the running app, and the next start sends it.
        [Fact]
        public void AScheduleAddMadeOfflineOutlivesTheLoopAndIsSentAtTheNextStart()
        {
            string server = "schedservice/myschedule_{0}.json?user=u1001&event=308&sessionid={1}";
            Server(string.Format(server, "remove", 105));
            try
            {
                string folder = PhoneRun.Start(Login("attendee")).DataFolder;
                var app = Task.Run(() => PhoneRun.Start("menu\ntap 4\nwait 1\ntap 12\nwait 1\ntap 11\nanswer OK\nback\nwait 40\n", dataFolder: folder,
                    network: PhoneRun.Network.None));
                for (int i = 0; i < 120 && !app.IsCompleted; i++, Thread.Sleep(500))
                {
                    try
                    {
                        if (Sql<int>(folder, "select count(*) from Myscheduledata where sessionid = 105") > 0)
                            break;
                    }
                    catch (SQLite.SQLiteException) { }
                }
                var listeners = PhoneRun.NetworkBack(folder);
                app.Wait();
                foreach (var listener in listeners)
                    listener.Stop();
                Assert.Equal("105:100", Schedule(folder));

                PhoneRun.Start("wait 5\n", dataFolder: folder);
                Assert.Contains("\"sessionid\":105", Server("iframe/myschedule-iframe-app.php?id_event=308&id_user=u1001"));
                Assert.Equal("105:101", Schedule(folder));
            }
            finally
            {
                Server(string.Format(server, "remove", 105));
            }
        }

        // Job 46 (issue 24): on a fresh phone the page-refresh events come at the event's synch interval (3 s here,
        // in the server's theme) from the first start: the refresh of the open View Sessions clears its search.
        [Fact]
        public void RefreshEventsFollowTheEventsSynchIntervalFromTheFirstStart()
        {
            string seed = PhoneRun.SeedPath(), original = File.ReadAllText(seed);
            try
            {
                File.WriteAllText(seed, original.Replace("\"synch_time_interval\": 300", "\"synch_time_interval\": 3"));
                var run = PhoneRun.Start(Login("attendee") + "menu\ntap 4\nwait 1\ntype 7 Lunch\nwait 5\n");
                Assert.Contains("[7] entry (Search By Name): Lunch\n", After(run, "type 7"));
                Assert.Contains("[7] entry (Search By Name): \n", run.LastScreen);
            }
            finally
            {
                File.WriteAllText(seed, original);
            }
        }
    }
}
