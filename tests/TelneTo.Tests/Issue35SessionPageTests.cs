using System.Linq;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 35: the session page's taps (handouts, the tap guard, My Schedule), the handout download page and the
    // message to staff. Read only on the server: the seed's session 106 and its handout "Closing summary" as the
    // attendee (u1001); the full session 102, whose add the server refuses, as the presenter (u1002). The message to
    // staff is only stored on the phone (no network). The phone's own handout table gets two rows.
    public class Issue35SessionPageTests
    {
        // Login_Before "Login", then the user name and password typed on Login_Main.
        static string Login(string user) => "tap 1\nwait 3\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 8\n";

        // "View Sessions" in the menu (attendee: 4, presenter: 6), then the row of the session.
        static string Open(int menuRow, int session) =>
            "menu\ntap " + menuRow + "\nwait 1\ntap " + new[] { 0, 8, 9, 10, 11, 12, 13 }[session - 100] + "\nwait 1\n";

        // The screen drawn after the n-th (from 0) command that is exactly the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command + "\n")).ElementAt(n);

        static void Execute(PhoneRun run, string sql)
        {
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                db.Execute(sql);
        }

        static int Count(PhoneRun run, string table, string where)
        {
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                return db.ExecuteScalar<int>("select count(*) from " + table + " where " + where);
        }

        // Job 19: a tap the page's tap lock refuses (the row right after the handout's own download label), a
        // handout whose address isn't http and one without an address leave the other taps working; the download
        // page's Download without a network ends without bringing the app down; on iOS without a network the
        // handout can be tapped again after the notice.
        [Fact]
        public void HandoutTapsKeepTheSessionPageUsable()
        {
            string downloads = Open(4, 106) + "tap 14\nwait 1\n";
            var online = PhoneRun.Start(Login("attendee") + downloads + "tap 17\ntap 16\nwait 3\ntap 16\nwait 1\n");
            Assert.Contains("==== DownlaodFileWithProgress", After(online, "tap 16", 1));

            Execute(online, "insert into materials_handouts_master_Local (doc_id, sessionid, name, url, type, doctype, size) values "
                + "(91, '106', 'Room plan', 'files/room-plan.txt', 'Handout', 'txt', '1 KB'), (92, '106', 'Seat list', null, 'Handout', 'txt', '1 KB')");
            var none = PhoneRun.Network.None;
            var offline = PhoneRun.Start(downloads + "tap 18\nwait 1\ntap 20\nwait 1\ntap 16\nwait 1\ntap 2\nwait 2\nback\n", dataFolder: online.DataFolder, network: none);
            Assert.Contains("[18] row: Room plan", After(offline, "wait 1", 2));
            Assert.Contains("[20] row: Seat list", After(offline, "wait 1", 2));
            Assert.DoesNotContain("app error", offline.Output);
            Assert.Contains("==== DownlaodFileWithProgress", After(offline, "tap 16"));
            Assert.Contains("(progress 100%)", After(offline, "wait 2"));
            Assert.Contains("==== Attendee", offline.LastScreen);

            var ios = PhoneRun.Start(downloads + "tap 17\nwait 1\nanswer Ok\n", "--ios", online.DataFolder, network: none);
            Assert.Contains("!! alert: Warning | You are not connected to Internet, Please try later.. [Ok]", After(ios, "tap 17"));
            Assert.Contains("[17] label: Closing summary (tap)\n", ios.LastScreen);
        }

        // Job 17: adding the full session 102 is refused by the server and stays off the schedule. Job 23: a message
        // to staff sent without a network is kept unsent for the upload queue, and the user is told so rather than
        // that it was sent.
        [Fact]
        public void WhatTheServerRefusesOrHasNotGotIsNotShownAsDone()
        {
            var login = PhoneRun.Start(Login("presenter") + Open(6, 102) + "tap 12\nwait 1\nanswer OK\n");
            Assert.Contains("[12] button: Add to my schedule", After(login, "wait 1", 1));
            Assert.Contains("!! alert: This session is full. [OK]", After(login, "tap 12"));
            Assert.Contains("[12] button: Add to my schedule", login.LastScreen);
            Assert.Equal(0, Count(login, "Myscheduledata", "sessionid = 102"));

            var offline = PhoneRun.Start(Open(6, 101) + "tap 24\nwait 1\npick 3 1\ntype 7 Mic is silent\ntap 8\n", dataFolder: login.DataFolder, network: PhoneRun.Network.None);
            Assert.Contains("!! alert: Message saved, it will be sent when the server can be reached... [OK]", offline.LastScreen);
            Assert.Equal(1, Count(offline, "Sendmessage", "session = '101' and Description = 'Mic is silent' and status = 0"));
        }
    }
}
