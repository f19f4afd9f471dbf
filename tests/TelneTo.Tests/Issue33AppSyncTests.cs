using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 33: the start-up pass and the menu's Refresh Data send the schedule and exhibitor changes made
    // without a network.
    // Server writes: the admin's (u1005) My Schedule (session 106) and My Exhibitors (exhibitor 501), cleared
    // first and at the end.
    public class Issue33AppSyncTests
    {
        // Login_Before "Login", then the user name and password typed on Login_Main.
        static string Login(string user) => "tap 1\nwait 3\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 8\n";

        static string Server(string path)
        {
            using (var client = new HttpClient())
                return client.GetStringAsync("https://www.conference-host.example/" + path).Result;
        }

        static T Sql<T>(string folder, string sql, params object[] values)
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(folder, "TelneTo.db3")))
                return db.ExecuteScalar<T>(sql, values);
        }

        static void Change(string folder, string sql, params object[] values)
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(folder, "TelneTo.db3")))
                db.Execute(sql, values);
        }

        // The phone's pending rows, as id:AddTo removeFrom isSynced, My Schedule then My Exhibitors.
        static string Pending(string folder) =>
            Sql<string>(folder, "select group_concat(sessionid || ':' || AddTo || removeFrom || isSynced) from Myscheduledata") + " "
            + Sql<string>(folder, "select group_concat(exhibitor_id || ':' || AddTo || removeFrom || isSynced) from Myexhibitordata");

        // Find 48: an add that gets no answer from the server (its certificate isn't trusted, while the hosts
        // answer on their ports) stays unsent, both at the start-up pass and at Refresh Data, and reaches the
        // server at the next start that can send it.
        [Fact]
        public void AnAddTheServerNeverGotStaysQueuedUntilItIsSent()
        {
            Server("schedservice/myschedule_remove.json?user=u1005&event=308&sessionid=106");
            Server("schedservice/myexhibitor_remove.json?user=u1005&event=308&exhibitorid=501");
            try
            {
                string folder = PhoneRun.Start(Login("admin")).DataFolder;
                // The rows an add made without a network leaves.
                Change(folder, "delete from Myscheduledata");
                Change(folder, "delete from Myexhibitordata");
                Change(folder, "insert into Myscheduledata (sessionid, AddTo, removeFrom, isSynced, Eventid, userid) values (106, 1, 0, 0, '308', 'u1005')");
                Change(folder, "insert into Myexhibitordata (exhibitor_id, AddTo, removeFrom, isSynced, Eventid, userid) values ('501', 1, 0, 0, '308', 'u1005')");

                // The start-up pass, then Refresh Data (menu row 9).
                var run = PhoneRun.Start("wait 12\nmenu\ntap 9\nwait 10\n", dataFolder: folder, network: PhoneRun.Network.Untrusted);
                Assert.Contains("Refresh Data", run.Output);
                // The downloads that fail on HTTPS return 0, so Refresh Data goes through all its tables.
                Assert.Contains("!! alert: Data refreshed successfully", run.Output);
                Assert.Equal("106:100 501:100", Pending(folder));

                PhoneRun.Start("wait 10\n", dataFolder: folder);
                Assert.Contains("\"sessionid\":106", Server("iframe/myschedule-iframe-app.php?id_event=308&id_user=u1005"));
                Assert.Contains("\"exhibitor_id\":\"501\"", Server("iframe/myexhibitors_user_session-iframe-app.php?id_event=308&id_user=u1005"));
                Assert.Equal("106:101 501:101", Pending(folder));
            }
            finally
            {
                Server("schedservice/myschedule_remove.json?user=u1005&event=308&sessionid=106");
                Server("schedservice/myexhibitor_remove.json?user=u1005&event=308&exhibitorid=501");
            }
        }
    }
}
