using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 36: list pages (My Schedule, My Exhibitors).
    // Server data read: the presenter (u1002) hosts session 101. Server writes: only the admin (u1005) on exhibitor
    // 501 (My Exhibitors), cleared on the server before and after.
    public class Issue36ListPageTests
    {
        // Login_Before "Login", then the user name and password typed on Login_Main.
        static string Login(string user) => "tap 1\nwait 1\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 8\n";

        // The screen drawn after the n-th (from 0) command that starts with the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command)).ElementAt(n);

        // The server's add or remove call for the admin's My Exhibitors entry of exhibitor 501.
        static void Server(string call)
        {
            using (var client = new HttpClient())
                client.GetStringAsync("https://www.conference-host.example/schedservice/myexhibitor_" + call
                    + ".json?user=u1005&event=308&exhibitorid=501").Wait();
        }

        // Find 25: a hosted session opened from My Schedule opens again when its row is tapped after the return.
        [Fact]
        public void AHostedSessionOpensAgainAfterTheReturn()
        {
            var run = PhoneRun.Start(Login("presenter") + "menu\ntap 2\nwait 1\ntap 4\nwait 2\nback\nwait 2\ntap 4\nwait 2\n");

            Assert.Contains("==== Attendee", After(run, "tap 4"));
            Assert.Contains("[4] row: 2030-06-10 | 09:00 AM | - | 10:00 AM | Opening Keynote", After(run, "back"));
            string again = After(run, "tap 4", 1);
            Assert.Contains("==== Attendee", again);
            Assert.Contains("label: Opening Keynote", again);
        }

        // Finds 28, 45: My Exhibitors shown empty lists the exhibitor added on the server once the download loop
        // and the page-refresh event (every 3 s from the stored theme row) bring it, and hides the no-contact label.
        // The "sleep" (it saves the app's properties) marks when to add it.
        [Fact]
        public void MyExhibitorsShownEmptyListsTheExhibitorAddedLater()
        {
            Server("remove");
            string folder = PhoneRun.Start(Login("admin")).DataFolder;
            using (var db = new SQLite.SQLiteConnection(Path.Combine(folder, "TelneTo.db3")))
                db.Execute("update ThemeDataLOCAL set synch_time_interval = 3");
            string properties = Path.Combine(folder, "PropertyStore.forms");
            File.Delete(properties);
            try
            {
                var running = Task.Run(() => PhoneRun.Start("menu\ntap 3\nwait 2\nsleep\nresume\nwait 15\n", dataFolder: folder));
                SpinWait.SpinUntil(() => File.Exists(properties) || running.IsCompleted, 120000);
                Server("add");
                var run = running.Result;

                Assert.Contains("[3] label: No Records Found..", After(run, "tap 3"));
                string added = After(run, "wait 15");
                Assert.Contains("[3] row: Acme Robotics | Booth 10", added);
                Assert.DoesNotContain("No Records Found", added);
            }
            finally
            {
                Server("remove");
            }
        }
    }
}
