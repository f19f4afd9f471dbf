using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 11: the Home card and the notifications (list, details, archive, Active/Archived, refresh, "I'm on it"),
    // on the Android list (context menu) and the iOS swipe list (--ios).
    // Server data read: the exhibitor's (u1003) booked session 102 and the admin's (u1005) hosted session 105 give
    // the cards; notifications 1-4 of the seed; session 102 is full (its alert for the attendee u1001). Server writes: the refresh test sends one host message to staff
    // (a new notification for admins, titled uniquely) as the presenter u1002; the admin (u1005) accepts
    // notification 4 ("I'm on it"), which the server accepts again and again from the same admin.
    // Archiving only changes the phone's own database.
    public class Issue11HomeTests
    {
        // Login_Before "Login", then the user name and password typed on Login_Main.
        static string Login(string user) => "tap 1\nwait 1\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 8\n";

        // The screen drawn after the n-th (from 0) command that starts with the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command)).ElementAt(n);

        // The number of the last element on the screen whose line holds the text.
        static int Number(string screen, string text) =>
            int.Parse(screen.Split('\n').Last(line => line.Contains(text)).Split('[', ']')[1]);

        // The stored notification 4 ("I'm on it" replies: status 1 sent, 0 waiting for the upload queue).
        static int[] Replies(PhoneRun run)
        {
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                return db.QueryScalars<int>("select status from Adminreplytohost where NotificationID = '4'").ToArray();
        }

        // Job 7: a host's card shows the next session they host, and tapping it opens that session.
        [Fact]
        public void HomeCardShowsTheNextHostedSessionAndOpensIt()
        {
            var run = PhoneRun.Start(Login("admin") + "tap 2\nwait 2\n");

            Assert.Contains("[2] tap area: Next session you are hosting | AI in Practice | 2030-06-11 | 09:00 AM | - | 10:30 AM (tap)", After(run, "wait 8"));
            Assert.Contains("==== Attendee", After(run, "wait 2"));
            Assert.Contains("label: AI in Practice", After(run, "wait 2"));
        }

        // Job 7: a user who neither presents nor hosts sees the next session of their schedule; an organisation
        // user sees the organisation panel instead of a card.
        [Fact]
        public void HomeCardShowsTheScheduleToAttendeesAndThePanelToOrganisationUsers()
        {
            var exhibitor = PhoneRun.Start(Login("exhibitor"));
            Assert.Contains("[2] tap area: Next session from your schedule | Robotics Workshop", exhibitor.LastScreen);
            Assert.DoesNotContain("Use Scan QR Code", exhibitor.LastScreen);

            var org = PhoneRun.Start("tap 2\nwait 1\ntap 1\nwait 1\nscan uuid:ORG-501-ACME*organization:Acme Robotics Staff*"
                + "email:booth@acme-robotics.example*company:Acme Robotics\nanswer Ok\nwait 8\n");
            Assert.Contains("==== Home", org.LastScreen);
            Assert.Contains("[2] label: Use Scan QR Code in the menu to scan attendee badges.", org.LastScreen);
            Assert.DoesNotContain("Next session", org.LastScreen);
        }

        // Job 8: the Android list holds the user's active notifications; a row opens Notification_Details with the
        // text, and for a session message (type 2) its sender, location, time and status and "View Session";
        // a general one (no status, no session) shows its title and text only.
        [Fact]
        public void NotificationListOpensTheDetailsWithTextStatusAndSender()
        {
            var run = PhoneRun.Start(Login("exhibitor") + "tap 15\nwait 1\nback\ntap 13\nwait 1\n");

            Assert.Contains("[13] row: Welcome to TelneTo Expo | 2025-01-01 08:00:00\n    [14] action: Archive\n[15] row: Keynote starts in Hall A | 2025-01-01 08:00:00\n"
                + "    [16] action: Archive\n[17] row: Exhibitor hall opens", After(run, "wait 8"));
            Assert.DoesNotContain("Room 101", After(run, "wait 8"));
            string session = After(run, "tap 15");
            Assert.Contains("==== Notification_Details", session);
            Assert.Contains("[2] label: From:\n[3] label: Organisers\n[4] label: Location:\n[5] label: Hall A\n[6] label: Sent:\n[7] label: 2025-01-01 08:00:00\n"
                + "[8] label: Status:\n[9] label: Open\n[10] label: The opening keynote takes place in Hall A.\n[11] button: View Session\n", session);
            Assert.DoesNotContain("I'm on it", session);
            string general = After(run, "tap 13");
            Assert.EndsWith("[2] label: Welcome to TelneTo Expo\n[3] label: Badges are ready at the registration desk.\n", general);
        }

        // Jobs 8, 12 on iOS: a swipe list row opens its details, and "View Session" opens the notification's session.
        [Fact]
        public void ViewSessionOpensTheSessionOfTheNotification()
        {
            var run = PhoneRun.Start(Login("exhibitor") + "tap 16\nwait 1\ntap 11\nwait 2\n", "--ios");

            Assert.Contains("[16] row: [Archive] | [Cancel] | Keynote starts in Hall A", After(run, "wait 8"));
            Assert.Contains("[10] label: The opening keynote takes place in Hall A.\n[11] button: View Session", After(run, "tap 16"));
            string page = After(run, "wait 2");
            Assert.Contains("==== Attendee", page);
            Assert.Contains("[2] label: Opening Keynote", page);
        }

        // Job 9 on Android: the context menu's "Archive" takes the row off the active list; in the archived view
        // the same action only warns.
        [Fact]
        public void ContextMenuArchivesANotificationAndWarnsInTheArchivedView()
        {
            var run = PhoneRun.Start(Login("exhibitor") + "tap 16\nwait 2\ntap 10\nwait 2\ntap 12\n");

            string active = After(run, "wait 2");
            Assert.Contains("[13] row: Welcome to TelneTo Expo", active);
            Assert.Contains("[15] row: Exhibitor hall opens", active);
            Assert.DoesNotContain("Keynote", active);
            Assert.EndsWith("[10] button: View Active\n[11] row: Keynote starts in Hall A | 2025-01-01 08:00:00\n    [12] action: Archive\n", After(run, "wait 2", 1));
            Assert.Contains("!! alert: Warning | You already archived this notification", After(run, "tap 12"));
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                Assert.Equal(1, db.ExecuteScalar<int>("select archived from Notification where id = '2'"));
        }

        // Job 9 on iOS: a row swiped open doesn't open on a tap; its Cancel closes it (a tap opens it again);
        // its Archive takes it off the active list, and in the archived view only warns.
        [Fact]
        public void SwipeArchivesANotificationCancelClosesTheSwipeAndTheArchivedViewWarns()
        {
            var run = PhoneRun.Start(Login("exhibitor") + "swipe 13\ntap 13\ntap 15\nwait 2\ntap 13\nwait 1\nback\nswipe 16\ntap 17\ntap 10\nwait 2\nswipe 11\ntap 12\n", "--ios");

            Assert.Contains("==== Home", After(run, "tap 13"));
            Assert.Contains("==== Notification_Details", After(run, "tap 13", 1));
            Assert.Contains("[2] label: Welcome to TelneTo Expo", After(run, "tap 13", 1));
            string active = After(run, "tap 17");
            Assert.Contains("[13] row: [Archive] | [Cancel] | Welcome to TelneTo Expo", active);
            Assert.Contains("[16] row: [Archive] | [Cancel] | Exhibitor hall opens", active);
            Assert.DoesNotContain("Keynote", active);
            Assert.Contains("[11] row: [Archive] | [Cancel] | Keynote starts in Hall A", After(run, "wait 2", 1));
            Assert.Contains("!! alert: Warning | You already archived this notification", After(run, "tap 12"));
        }

        // Job 9 on iOS, issue 19: a swipe's Archive closes the swiped row, so a tap opens another row again.
        [Fact]
        public void AfterASwipeArchiveATapOpensAnotherRow()
        {
            var run = PhoneRun.Start(Login("exhibitor") + "swipe 13\ntap 14\ntap 13\n", "--ios");

            Assert.Contains("[13] row: [Archive] | [Cancel] | Keynote starts in Hall A", After(run, "tap 14"));
            Assert.Contains("==== Notification_Details", After(run, "tap 13"));
            Assert.Contains("label: The opening keynote takes place in Hall A.", After(run, "tap 13"));
        }

        // Job 8, issue 19: the session-full alert the notification check stores (every 3 s in the stored theme row;
        // the attendee holds no seat in the full session 102) is listed on Home and opens its text.
        [Fact]
        public void SessionFullAlertIsListedAndOpens()
        {
            var login = PhoneRun.Start(Login("attendee"));
            using (var db = new SQLite.SQLiteConnection(login.DatabasePath))
                db.Execute("update ThemeDataLOCAL set notification_time_interval = 3");
            var listed = PhoneRun.Start("wait 6\n", dataFolder: login.DataFolder);
            int row = Number(listed.LastScreen, "row: Robotics Workshop | 2030-06-10 10:30:00");

            Assert.Contains("label: This session is full.", PhoneRun.Start("tap " + row + "\n", dataFolder: login.DataFolder).LastScreen);
        }

        // Job 10: "View Archived" shows the archived list (none yet) without the refresh button and the note;
        // "View Active" brings the active list back.
        [Fact]
        public void ViewArchivedAndViewActiveToggleTheList()
        {
            var run = PhoneRun.Start(Login("exhibitor") + "tap 10\nwait 2\ntap 10\nwait 2\n");

            string archived = After(run, "wait 2");
            Assert.Contains("[9] label: Notifications\n[10] button: View Active\n(empty list)\n", archived);
            string active = After(run, "wait 2", 1);
            Assert.Contains("[10] button: View Archived\n[11] button: Refresh\n[12] label: Swipe or long press a notification to archive it.\n"
                + "[13] row: Welcome to TelneTo Expo", active);
        }

        // Job 11: a notification added on the server while Home is shown (a host's message to staff, which
        // reaches admins) appears on Refresh; without a working connection to the server, or without a network,
        // Refresh says so.
        [Fact]
        public void RefreshBringsANewNotificationAndSaysWhenTheServerCannotBeReached()
        {
            string title = "Refresh check " + DateTime.UtcNow.Ticks;
            string folder = Directory.CreateTempSubdirectory("telneto-").FullName;
            var app = Task.Run(() => PhoneRun.Start(Login("admin") + "wait 12\ntap 11\nwait 3\n", dataFolder: folder));
            // Once the login has stored the notifications and Home has fetched its own, the presenter sends it.
            for (int i = 0; i < 120 && !app.IsCompleted; i++, Thread.Sleep(500))
            {
                try
                {
                    using (var db = new SQLite.SQLiteConnection(Path.Combine(folder, "TelneTo.db3"), SQLite.SQLiteOpenFlags.ReadOnly))
                        if (db.ExecuteScalar<int>("select count(*) from Notification where id = '4'") > 0)
                            break;
                }
                catch (SQLite.SQLiteException) { }
            }
            Thread.Sleep(4000);
            using (var client = new HttpClient())
                Assert.Contains("Message sent successfully.", client.GetStringAsync("https://www.eventservices.example/schedservice/hostMessage.jason?event=308&title="
                    + Uri.EscapeDataString(title) + "&description=Refresh&session=101&user=u1002&urgent=0&type=1&location=Hall%20A").Result);
            var run = app.Result;

            Assert.DoesNotContain(title, After(run, "wait 12"));
            Assert.Contains("row: " + title + " | ", After(run, "wait 3"));

            var unreachable = PhoneRun.Start("tap 11\nwait 2\n", dataFolder: folder, network: PhoneRun.Network.Untrusted);
            Assert.Contains("!! alert: Cannot reach to the server. [Ok]", unreachable.LastScreen);
            Assert.Contains("!! alert: You need active internet connection. [Ok]", PhoneRun.Start("tap 11\nwait 1\n", dataFolder: folder, network: PhoneRun.Network.None).LastScreen);
        }

        // Job 13: an admin accepts a host message with "I'm on it": the server's answer is shown and the reply
        // stored as sent; a second press is refused on the phone.
        [Fact]
        public void ImOnItAcceptsAHostMessageOnce()
        {
            var login = PhoneRun.Start(Login("admin"));
            int row = Number(login.LastScreen, "row: Room 101 | 2025-01-01 08:00:00");
            var run = PhoneRun.Start("tap " + row + "\ntap 11\nwait 1\nanswer ok\ntap 11\n", dataFolder: login.DataFolder);

            Assert.Contains("[11] button: I'm on it", After(run, "tap " + row));
            Assert.Matches("!! alert: (You successfully accepted task.|Another staff member already on it.) ", After(run, "wait 1"));
            Assert.Contains("!! alert: Another staff member already on it. ", After(run, "tap 11", 1));
            Assert.Equal(new[] { 1 }, Replies(run));
        }

        // Job 13: without the server the acceptance is stored unsent, and the upload queue sends it on the next
        // start with the server.
        [Fact]
        public void ImOnItWithoutTheServerIsSentLaterByTheUploadQueue()
        {
            var login = PhoneRun.Start(Login("admin"));
            int row = Number(login.LastScreen, "row: Room 101 | 2025-01-01 08:00:00");
            var offline = PhoneRun.Start("tap " + row + "\ntap 11\nwait 1\n", dataFolder: login.DataFolder, network: PhoneRun.Network.Untrusted);

            Assert.Contains("!! alert: You successfully accepted task. ", offline.LastScreen);
            Assert.Equal(new[] { 0 }, Replies(offline));
            var online = PhoneRun.Start("wait 5\n", dataFolder: login.DataFolder);
            Assert.Equal(new[] { 1 }, Replies(online));
        }

        // Issue 20, jobs 13, 41, 43: an acceptance stored without a network is not stuck after a pass of the
        // background loop without a network: once the network is back, Refresh Data sends it, without a restart.
        [Fact]
        public void ImOnItStoredOfflineIsSentByRefreshDataOnceTheNetworkIsBack()
        {
            var login = PhoneRun.Start(Login("admin"));
            int row = Number(login.LastScreen, "row: Room 101 | 2025-01-01 08:00:00");
            var app = Task.Run(() => PhoneRun.Start("tap " + row + "\ntap 11\nwait 1\nanswer ok\nwait 18\nmenu\ntap 9\nwait 1\n",
                dataFolder: login.DataFolder, network: PhoneRun.Network.None));
            // Once the acceptance is stored, the loop runs a pass (every 10 s) without the network before it is back.
            for (int i = 0; i < 120 && !app.IsCompleted; i++, Thread.Sleep(500))
            {
                try
                {
                    using (var db = new SQLite.SQLiteConnection(login.DatabasePath, SQLite.SQLiteOpenFlags.ReadOnly))
                        if (db.ExecuteScalar<int>("select count(*) from Adminreplytohost where NotificationID = '4'") > 0)
                            break;
                }
                catch (SQLite.SQLiteException) { }
            }
            Thread.Sleep(15000);
            var listeners = PhoneRun.NetworkBack(login.DataFolder);
            var run = app.Result;
            foreach (var listener in listeners)
                listener.Stop();

            Assert.Contains("!! alert: You successfully accepted task. ", After(run, "wait 1"));
            Assert.Equal(new[] { 1 }, Replies(run));
        }
    }
}
