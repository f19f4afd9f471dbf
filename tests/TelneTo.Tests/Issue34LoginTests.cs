using System.IO;
using System.Linq;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 34: the organisation badge login when the server can't be reached.
    // Server writes: none (the start only reads); each test uses its own data folder.
    public class Issue34LoginTests
    {
        const string OrgBadge = "uuid:ORG-501-ACME*organization:Acme Robotics Staff*email:booth@acme-robotics.example*company:Acme Robotics";

        // The screen drawn after the n-th (from 0) command that starts with the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command)).ElementAt(n);

        static string Scalar(PhoneRun run, string sql)
        {
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                return db.ExecuteScalar<string>(sql);
        }

        // Job 3: a start online keeps the event and the server's stamp; on the next start the phone has a link but
        // no host answers. Start Scan seeds the sync table with the kept stamp, and after a good badge the
        // "Server is not reachable" alert gives back Start Scan and Cancel for another try.
        [Fact]
        public void WithTheServerUnreachableTheBadgeLoginKeepsTheSavedStampAndCanScanAgain()
        {
            var online = PhoneRun.Start("wait 2\nsleep\nresume\n");
            var offline = PhoneRun.Start("tap 2\nwait 1\ntap 1\nwait 1\nscan " + OrgBadge + "\nanswer Ok\nwait 8\nanswer Ok\nwait 1\n",
                dataFolder: online.DataFolder, network: PhoneRun.Network.DeadLink);

            Assert.Contains("!! alert: warning | Server is not reachable", After(offline, "wait 8"));
            string again = After(offline, "answer Ok", 1);
            Assert.Contains("button: Start Scan", again);
            Assert.Contains("button: Cancel", again);
            Assert.DoesNotContain("Validating QR", again);

            string stamp = Scalar(offline, "select Datestamp from SyncTableForDownload where TableName = 'Session_Main_Del'");
            Assert.False(string.IsNullOrEmpty(stamp));
            Assert.Contains(stamp, File.ReadAllText(Path.Combine(online.DataFolder, "PropertyStore.forms")));
        }
    }
}
