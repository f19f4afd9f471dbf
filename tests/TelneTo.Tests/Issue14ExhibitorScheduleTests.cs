using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 14: My Schedule, View Presenters, View Exhibitors (exhibitors and sponsors), exhibitor and sponsor
    // details, My Exhibitors.
    // Server writes: only the attendee (u1001) on exhibitor 502 (My Exhibitors add/remove); the tests that
    // write clear that row on the server first. My Schedule is only read: the expresenter (u1004, session 102
    // booked in the seed) and the presenter (u1002, host of 101); no session is added or removed here.
    // seed.json: one test adds exhibitor 599 to the file the server runs from and restores the file.
    public class Issue14ExhibitorScheduleTests
    {
        // Login_Before "Login", then the user name and password typed on Login_Main.
        static string Login(string user) => "tap 1\nwait 1\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 8\n";

        // The screen drawn after the n-th (from 0) command that starts with the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command)).ElementAt(n);

        // The server's own list of the attendee's exhibitors (the myexhibitors call the app downloads), or
        // its remove call.
        static string Server(string call)
        {
            using (var client = new HttpClient())
                return client.GetStringAsync(call == "list"
                    ? "https://www.conference-portal.example/schedu_iframe_migration2016/myexhibitors_user_session-iframe-app.php?id_event=308&id_user=u1001"
                    : "https://www.conference-host.example/schedservice/myexhibitor_remove.json?user=u1001&event=308&exhibitorid=502").Result;
        }

        static int Count(PhoneRun run, string where)
        {
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                return db.ExecuteScalar<int>("select count(*) from Myexhibitordata where " + where);
        }

        // Job 26: the schedule text and the user's booked sessions; is_host "no" hides the hosted sessions
        // (title and list); a row opens the session.
        [Fact]
        public void MyScheduleShowsTheTextAndTheBookedSessionsAndOpensOne()
        {
            var run = PhoneRun.Start(Login("expresenter") + "menu\ntap 4\nwait 1\ntap 4\nwait 2\n");

            string schedule = After(run, "tap 4");
            Assert.Contains("==== MySchedule", schedule);
            Assert.Contains("web: Your sessions and the sessions you host.", schedule);
            Assert.Contains("[3] label: Sessions:\n[4] row: 2030-06-10 | 10:30 AM | - | 12:00 PM | Robotics Workshop", schedule);
            Assert.DoesNotContain("Hosted", schedule);
            Assert.Contains("==== Attendee", After(run, "tap 4", 1));
            Assert.Contains("label: Robotics Workshop", After(run, "tap 4", 1));
        }

        // Job 26: a host sees the sessions they host, and a hosted row opens the session.
        [Fact]
        public void MyScheduleShowsAHostTheHostedSessionsAndOpensOne()
        {
            var run = PhoneRun.Start(Login("presenter") + "menu\ntap 2\nwait 1\ntap 4\nwait 2\n");

            Assert.Contains("label: Hosted Sessions:\n[4] row: 2030-06-10 | 09:00 AM | - | 10:00 AM | Opening Keynote\n[5] label: Sessions:", After(run, "tap 2"));
            Assert.Contains("==== Attendee", After(run, "tap 4"));
            Assert.Contains("label: Opening Keynote", After(run, "tap 4"));
        }

        // Job 27: all presenters, the search by name, and a row opens the presenter's profile.
        [Fact]
        public void PresentersAreListedSearchedByNameAndOpened()
        {
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 5\ntype 2 grace\ntype 2 \ntap 5\nwait 2\n");

            Assert.Contains("[3] row: Eric | Expresenter | Engineer | Cloudy Systems\n[4] row: Grace | Guest | Programme Chair | University of Examples\n"
                + "[5] row: Paula | Presenter | Chief Robot Officer | Keynote Labs", After(run, "tap 5"));
            string found = After(run, "type 2 grace");
            Assert.Contains("[3] row: Grace | Guest | Programme Chair | University of Examples", found);
            Assert.DoesNotContain("Paula", found);
            Assert.Contains("[5] row: Paula", After(run, "type 2", 1));
            string profile = After(run, "tap 5", 1);
            Assert.Contains("==== Presenter", profile);
            Assert.Contains("label: Chief Robot Officer", profile);
            Assert.Contains("label: Paula builds robots that help people at work.", profile);
        }

        // Job 28: the Exhibitors tab lists exhibitors only, the Sponsors tab sponsors only, the search
        // narrows the tab shown, and an exhibitor row opens its details.
        [Fact]
        public void ExhibitorsAndSponsorsTabsAreSearchedByNameAndAnExhibitorOpens()
        {
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 6\ntap 2\ntype 3 bank\ntap 1\ntype 3 cloud\ntap 4\nwait 2\n");

            string exhibitors = After(run, "tap 6");
            Assert.Contains("[4] row: Acme Robotics | Booth : | Booth 10", exhibitors);
            Assert.Contains("[5] row: Cloudy Systems", exhibitors);
            Assert.DoesNotContain("Example Bank", exhibitors);
            string sponsors = After(run, "tap 2");
            Assert.Contains("[4] row: Cloudy Systems", sponsors);
            Assert.Contains("[5] row: Example Bank", sponsors);
            Assert.DoesNotContain("Acme", sponsors);
            Assert.Contains("[4] row: Example Bank", After(run, "type 3 bank"));
            Assert.DoesNotContain("Cloudy", After(run, "type 3 bank"));
            Assert.Contains("[4] row: Cloudy Systems", After(run, "type 3 cloud"));
            Assert.DoesNotContain("[5] row:", After(run, "type 3 cloud"));
            Assert.Contains("==== Exhibitor_Details", After(run, "tap 4"));
            Assert.Contains("label: Cloudy Systems", After(run, "tap 4"));
        }

        // Job 29: the details and the website link; Add to / Remove from My Exhibitors are kept by the server
        // (read back by its myexhibitors call) and the caption follows on the next start.
        [Fact]
        public void ExhibitorDetailsOpenTheLinkAndAddAndRemoveOnTheServer()
        {
            Server("remove");
            var add = PhoneRun.Start(Login("attendee") + "menu\ntap 6\ntap 5\nwait 1\ntap 5\ntap 6\nwait 1\nanswer OK\n");

            string details = After(add, "wait 1", 1);
            Assert.Contains("[3] label: Cloudy Systems\n[4] label: Booth #Booth 12\n[5] label: cloudy.example (tap)\n[6] button: Add to My Exhibitor\n"
                + "[7] label: Cloud hosting for robot fleets.\n[8] label: Company Category\n[9] label: Cloud\n[10] label: Product Category\n[11] label: Hosting", details);
            Assert.Contains("!! opened url: http://cloudy.example/", After(add, "tap 5", 1));
            Assert.Contains("!! alert: This Exhibitor has been added to your list.", After(add, "wait 1", 2));
            Assert.Contains("[6] button: Remove from My Exhibitor", After(add, "answer OK"));
            Assert.Contains("\"exhibitor_id\":\"502\"", Server("list"));

            var remove = PhoneRun.Start("menu\ntap 6\ntap 5\nwait 1\ntap 6\nwait 1\nanswer OK\n", dataFolder: add.DataFolder);
            Assert.Contains("[6] button: Remove from My Exhibitor", After(remove, "wait 1", 0));
            Assert.Contains("!! alert: This Exhibitor has been removed from your list.", After(remove, "wait 1", 1));
            Assert.Contains("[6] button: Add to My Exhibitor", After(remove, "answer OK"));
            Assert.DoesNotContain("\"502\"", Server("list"));
            Assert.Equal(0, Count(remove, "exhibitor_id = '502'"));
        }

        // Job 29 offline: with the server out of reach (no trusted certificate) the add is stored unsent with
        // the offline message, and the next start online sends it to the server.
        [Fact]
        public void AnExhibitorAddedOfflineIsQueuedAndSentOnTheNextStart()
        {
            Server("remove");
            var login = PhoneRun.Start(Login("attendee"));
            Assert.Contains("==== Home", login.LastScreen);
            var offline = PhoneRun.Start("menu\ntap 6\ntap 5\nwait 1\ntap 6\nwait 1\nanswer OK\nwait 3\n", dataFolder: login.DataFolder,
                network: PhoneRun.Network.Untrusted);

            Assert.Contains("!! alert: This Exhibitor has been added to your schedule.", After(offline, "wait 1", 1));
            Assert.Contains("[6] button: Remove from My Exhibitor", After(offline, "answer OK"));
            Assert.Equal(1, Count(offline, "exhibitor_id = '502' and AddTo = 1 and isSynced = 0"));
            Assert.DoesNotContain("\"502\"", Server("list"));

            var online = PhoneRun.Start("wait 12\n", dataFolder: login.DataFolder);
            Assert.Contains("\"exhibitor_id\":\"502\"", Server("list"));
            Assert.Equal(1, Count(online, "exhibitor_id = '502' and AddTo = 1 and isSynced = 1"));
        }

        // Issue 28, jobs 31, 43: a removal made without the network stays on the phone through the start-up pass's
        // download of the server's list (which still holds the exhibitor) and is sent by that pass.
        [Fact]
        public void AnExhibitorRemovedOfflineIsSentOnTheNextStart()
        {
            Server("remove");
            var add = PhoneRun.Start(Login("attendee") + "menu\ntap 6\ntap 5\nwait 1\ntap 6\nwait 1\nanswer OK\n");
            Assert.Contains("\"exhibitor_id\":\"502\"", Server("list"));
            var offline = PhoneRun.Start("menu\ntap 6\ntap 5\nwait 1\ntap 6\nwait 1\nanswer OK\n", dataFolder: add.DataFolder,
                network: PhoneRun.Network.None);
            Assert.Equal(1, Count(offline, "exhibitor_id = '502' and AddTo = 0 and removeFrom = 1 and isSynced = 0"));

            var online = PhoneRun.Start("wait 12\n", dataFolder: add.DataFolder);
            Assert.DoesNotContain("\"502\"", Server("list"));
            Assert.Equal(0, Count(online, "exhibitor_id = '502'"));
        }

        // Job 30: a sponsor row opens the sponsor's details, and its link opens the website.
        [Fact]
        public void SponsorDetailsShowTheSponsorAndOpenTheLink()
        {
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 6\ntap 2\ntap 5\nwait 1\ntap 5\n");

            string details = After(run, "wait 1", 1);
            Assert.Contains("==== SponsorsData_details", details);
            Assert.Contains("[1] label: Sponsor Details", details);
            Assert.Contains("[3] label: Example Bank\n[4] label: Booth #\n[5] label: bank.example (tap)\n[6] label: Gold sponsor of TelneTo Expo.\n"
                + "[7] label: Company Category\n[8] label: Finance", details);
            Assert.Contains("!! opened url: http://bank.example/", After(run, "tap 5", 1));
        }

        // Job 31: My Exhibitors shows the no-contact label while the list is empty, then the exhibitor the
        // user added, and a row opens the exhibitor.
        [Fact]
        public void MyExhibitorsListsTheAddedExhibitorsOrTheNoContactLabelAndOpensOne()
        {
            Server("remove");
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 3\nmenu\ntap 6\ntap 5\ntap 6\nwait 1\nanswer OK\nmenu\ntap 3\ntap 3\nwait 2\n");

            string empty = After(run, "tap 3", 0);
            Assert.Contains("[1] label: My Exhibitors", empty);
            Assert.Contains("[3] label: No Records Found..", empty);
            Assert.Contains("[3] row: Cloudy Systems | Booth 12", After(run, "tap 3", 1));
            string details = After(run, "tap 3", 2);
            Assert.Contains("==== Exhibitor_Details", details);
            Assert.Contains("[3] label: Cloudy Systems", details);
            Assert.Contains("[6] button: Remove from My Exhibitor", details);
        }

        // Jobs 44, 46 (issue 25): an exhibitor added to the server's seed.json while View Exhibitors is open shows
        // there without a tap (download loop, then the page-refresh event every 3 s from the stored theme row), and
        // goes when it is removed again. Each "sleep" (it saves the app's properties) marks when to change the seed.
        [Fact]
        public void AnExhibitorAddedOrRemovedOnTheServerShowsOnTheOpenExhibitorsPage()
        {
            string seed = PhoneRun.SeedPath(), original = File.ReadAllText(seed);
            string folder = PhoneRun.Start(Login("attendee")).DataFolder;
            using (var db = new SQLite.SQLiteConnection(Path.Combine(folder, "TelneTo.db3")))
                db.Execute("update ThemeDataLOCAL set synch_time_interval = 3");
            string properties = Path.Combine(folder, "PropertyStore.forms");
            File.Delete(properties);
            try
            {
                var running = Task.Run(() => PhoneRun.Start("menu\ntap 6\nsleep\nresume\nwait 15\nsleep\nresume\nwait 15\n", dataFolder: folder));
                SpinWait.SpinUntil(() => File.Exists(properties) || running.IsCompleted, 120000);
                File.Delete(properties);
                var changed = JsonNode.Parse(original);
                changed["exhibitors"].AsArray().Add(JsonNode.Parse("{\"id\":599,\"name\":\"Zeta Drones\",\"url\":\"\",\"image\":\"\",\"booths\":\"Booth 99\","
                    + "\"company_category\":\"Drones\",\"product_category\":\"\",\"display_logos\":\"yes\",\"description\":\"\",\"link\":\"\",\"isExhibitor\":1,\"isSponsors\":0,\"color\":\"\"}"));
                File.WriteAllText(seed, changed.ToJsonString());
                SpinWait.SpinUntil(() => File.Exists(properties) || running.IsCompleted, 120000);
                File.WriteAllText(seed, original);
                var run = running.Result;

                Assert.DoesNotContain("Zeta Drones", After(run, "tap 6"));
                Assert.Contains("row: Zeta Drones | Booth : | Booth 99", After(run, "wait 15", 0));
                Assert.DoesNotContain("Zeta Drones", After(run, "wait 15", 1));
            }
            finally
            {
                File.WriteAllText(seed, original);
            }
        }
    }
}
