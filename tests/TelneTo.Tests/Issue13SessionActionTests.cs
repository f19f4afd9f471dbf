using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 13: what a user does on a session page: My Schedule, handouts, the introduction, the session survey,
    // sharing one's contact with the presenters, the message to staff, the host report and feedback.
    // Server writes: the attendee (u1001) on sessions 104 (schedule, contact share) and 106 (survey); the
    // presenter (u1002) on 101, which he hosts (message to staff); the admin (u1005) on 105, which she hosts
    // (host report, feedback). The expresenter (u1004, presenter 202 of session 104) only reads his contacts.
    // Issue 21: the host reports of the presenter on 101 and of the admin on 102 (each cleared first).
    // Writes that the server takes once (survey, share) are checked as "first or already", then "already".
    public class Issue13SessionActionTests
    {
        // Login_Before "Login", then the user name and password typed on Login_Main.
        static string Login(string user) => "tap 1\nwait 1\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 6\n";

        // "View Sessions" in the menu (attendee and admin: 4, presenter: 6), then the row of the session.
        static string Open(int menuRow, int session) =>
            "menu\ntap " + menuRow + "\nwait 1\ntap " + new[] { 0, 8, 9, 10, 11, 12, 13 }[session - 100] + "\nwait 1\n";

        // The screen drawn after the n-th (from 0) command that is exactly the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command + "\n")).ElementAt(n);

        // The number of the last element on the screen whose line holds the text.
        static int Number(string screen, string text) =>
            int.Parse(screen.Split('\n').Last(line => line.Contains(text)).Split('[', ']')[1]);

        static int Count(PhoneRun run, string table, string where)
        {
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                return db.ExecuteScalar<int>("select count(*) from " + table + " where " + where);
        }

        // Job 17: the add reaches the server (a new login reads it back and shows it in My Schedule), the
        // caption follows, and the remove is the server's.
        [Fact]
        public void AddToMyScheduleIsKeptByTheServerAndRemovedAgain()
        {
            // The server's own remove call first, so that a run broken off between add and remove leaves no trace.
            using (var client = new HttpClient())
                client.GetStringAsync("https://www.conference-portal.example/schedservice/myschedule_remove.json?event=308&user=u1001&sessionid=104").Wait();
            var add = PhoneRun.Start(Login("attendee") + Open(4, 104) + "tap 11\nanswer OK\nback\nmenu\ntap 2\nwait 1\n");
            Assert.Contains("!! alert: This session has been added to your schedule. [OK]", After(add, "tap 11", 1));
            Assert.Contains("[11] button: Remove from My Schedule", After(add, "answer OK"));
            Assert.Contains("row: 2030-06-10 | 01:00 PM | - | 02:00 PM | Cloud Security Panel", add.LastScreen);

            var remove = PhoneRun.Start(Login("attendee") + Open(4, 104) + "tap 11\nanswer OK\nback\nmenu\ntap 2\nwait 1\n");
            Assert.Contains("[11] button: Remove from My Schedule", After(remove, "wait 1", 2));
            Assert.Contains("!! alert: This session has been removed from your schedule. [OK]", After(remove, "tap 11", 1));
            Assert.Contains("[11] button: Add to my schedule", After(remove, "answer OK"));
            Assert.DoesNotContain("Cloud Security Panel", remove.LastScreen);
        }

        // Job 19: on Android the handout goes to the downloader (into Downloads of the data folder); an http
        // row opens the progress page; on iOS the handout is downloaded with progress, recorded and opened.
        // Out of the server's reach Android says so, and iOS without a network says so.
        [Fact]
        public void HandoutIsDownloadedIntoTheDataFolderAndOpened()
        {
            string handout = Open(4, 106) + "tap 14\nwait 1\ntap 17\nwait 2\n";
            var android = PhoneRun.Start(Login("attendee") + handout + "tap 16\nwait 1\ntap 2\nwait 2\n");
            Assert.Contains("!! notification 1001: Closing summary: Download complete", After(android, "tap 17") + After(android, "wait 2"));
            Assert.StartsWith("Closing summary: thank you", File.ReadAllText(Path.Combine(android.DataFolder, "Downloads", "Closing summary")));
            Assert.Contains("==== DownlaodFileWithProgress ====  (back)\n[1] label: Closing summary", After(android, "tap 16"));
            Assert.Contains("(progress 100%)", android.LastScreen);

            Assert.Contains("!! alert: Warning | Server is not reachable due to poor signal strength. Please try again after some time [OK]",
                PhoneRun.Start(handout, dataFolder: android.DataFolder, network: PhoneRun.Network.DeadLink).Output);
            Assert.Contains("!! alert: Warning | You are not connected to Internet, Please try later.. [Ok]",
                PhoneRun.Start(handout, "--ios", android.DataFolder, network: PhoneRun.Network.None).Output);

            var ios = PhoneRun.Start(handout, "--ios", android.DataFolder);
            Assert.Contains("!! opened file: Closing summary (60 bytes)", After(ios, "tap 17") + ios.LastScreen);
            Assert.Equal(1, Count(ios, "DownloadedFiles", "name = 'closing summary' and isDownloadComleted = 1"));
        }

        // Job 20: the host downloads the introduction on iOS and it opens; the second tap opens the stored file.
        [Fact]
        public void HostDownloadsTheSessionIntroduction()
        {
            var run = PhoneRun.Start(Login("presenter") + Open(6, 101) + "tap 26\nwait 2\ntap 26\nwait 1\n", "--ios");

            Assert.Contains("[26] label: Download Introduction (tap)", After(run, "wait 1", 2));
            Assert.Contains("!! opened file: keynote-introduction.txt (98 bytes)", After(run, "tap 26") + After(run, "wait 2"));
            Assert.Contains("!! opened file: keynote-introduction.txt (98 bytes)", After(run, "tap 26", 1));
            Assert.Equal(1, Count(run, "DownloadedFiles", "UserID = 'u1002' and localpath like '%/Downloads/keynote-introduction.txt'"));
        }

        // Job 21: every rating row but the yes/no is required; a complete survey is sent and stored, and the
        // page then shows the thank-you panel (after the first run the server already holds it).
        [Fact]
        public void SessionSurveyNeedsEveryRatingAndIsThenSubmittedOnce()
        {
            var run = PhoneRun.Start(Login("attendee") + Open(4, 106) + "tap 25\nwait 1\ntap 67\nanswer OK\nwait 1\n"
                + "tap 4\ntap 17\ntap 30\ntap 55\ntap 67\nanswer OK\nwait 1\ntap 43\ntap 48\ntype 64 Clear summary\ntap 67\nanswer OK\nwait 1\ntap 25\nwait 1\n");

            if (After(run, "tap 25").Contains("1. Please rate the session:"))
            {
                Assert.Contains("!! alert: Red marked questions are required.", After(run, "tap 67"));
                Assert.Contains("!! alert: Red marked questions are required.", After(run, "tap 67", 1));
                Assert.Contains("!! alert: Session survey submitted successfully, Thank You..", After(run, "tap 67", 2));
                Assert.Equal(1, Count(run, "SessionSurvey", "session_ID = '106' and Q1A = '5' and Q1B = '4' and Q1C = '3' and Q1D = '2' and Q2 = 'yes' and Q3 = '4' and Q4 = 'Clear summary' and status = 1"));
            }
            Assert.Contains("[2] label: Thank you, your session survey is already submitted.", run.LastScreen);
        }

        // Job 22: the contact goes to each presenter of session 104 once; sharing again is "already shared";
        // presenter 202 (the expresenter) sees it in View contacts.
        [Fact]
        public void ContactIsSharedWithThePresentersOnceAndTheyViewIt()
        {
            var run = PhoneRun.Start(Login("attendee") + Open(4, 104) + "tap 24\nwait 1\ntype 4 Hello from Ann\ntap 5\nanswer OK\nwait 1\ntap 24\nwait 1\ntap 5\n");
            string first = After(run, "tap 5");
            if (first.Contains("!! alert: Your Contact Information shared Successfully..."))
                Assert.Equal(2, Count(run, "ShareMyInfoModel", "sessionid = '104' and presenterid in ('202', '203') and isSynced = 1"));
            else
                Assert.Contains("!! alert: Your Contact Information already shared Successfully...", first);
            Assert.Contains("!! alert: Your Contact Information already shared Successfully...", After(run, "tap 5", 1));

            var presenter = PhoneRun.Start(Login("expresenter") + "menu\ntap 5\nwait 1\n");
            Assert.Contains("row: Ann Attendee | Visitor Inc | ann@attendee.example | 555-0101", presenter.LastScreen);
        }

        // Job 22 offline, and the upload queue: with the server out of reach the share is stored unsent for
        // each presenter, and the next start online sends both.
        [Fact]
        public void ContactSharedOfflineIsSentByTheNextStart()
        {
            var login = PhoneRun.Start(Login("attendee"));
            var untrusted = PhoneRun.Network.Untrusted;
            int share = Number(PhoneRun.Start(Open(4, 104), dataFolder: login.DataFolder, network: untrusted).LastScreen, "Share My Contact Info");
            var offline = PhoneRun.Start(Open(4, 104) + "tap " + share + "\nwait 1\ntype 4 Sent later\ntap 5\n", dataFolder: login.DataFolder, network: untrusted);
            Assert.Contains("!! alert: Your Contact Information shared Successfully...", offline.LastScreen);
            Assert.Equal(2, Count(offline, "ShareMyInfoModel", "sessionid = '104' and isSynced = 0"));

            var next = PhoneRun.Start("wait 6\n", dataFolder: login.DataFolder);
            Assert.Equal(2, Count(next, "ShareMyInfoModel", "sessionid = '104' and isSynced = 1"));
        }

        // Job 23: no location or no description is refused; a complete message is sent and stored as sent.
        [Fact]
        public void MessageToStaffNeedsLocationAndDescriptionAndIsSent()
        {
            var run = PhoneRun.Start(Login("presenter") + Open(6, 101) + "tap 24\nwait 1\npick 3 0\ntype 7 Projector flickers\ntap 8\nanswer OK\nwait 1\n"
                + "pick 3 1\ntype 7\ntap 8\nanswer OK\nwait 1\ntype 7 Projector flickers\ntap 4\ntap 8\nanswer OK\nwait 1\n");

            Assert.Contains("!! alert: warning | Location or Description is empty [OK]", After(run, "tap 8", 2));
            Assert.Contains("!! alert: warning | Location or Description is empty [OK]", After(run, "tap 8", 3));
            Assert.Contains("!! alert: Message sent successfully... [OK]", After(run, "tap 8", 4));
            Assert.Contains("==== Attendee", run.LastScreen);
            Assert.Equal(1, Count(run, "Sendmessage", "session = '101' and location = 'Hall A' and Description = 'Projector flickers' and emergency = '1' and status = 1"));
        }

        // Job 24: the host answers the four report questions (shown as "Answer: ..." afterwards); the feedback
        // survey needs both choices, is saved, and the page then says it is already submitted.
        [Fact]
        public void HostReportIsAnsweredOnceAndFeedbackIsSubmittedOnce()
        {
            // Answers the server holds come back on login (issue 21), so none may be left from an earlier run.
            using (var client = new HttpClient())
                ClearHostReport(client, 105);
            var run = PhoneRun.Start(Login("admin") + Open(4, 105) + "tap 25\nwait 1\ntap 5\nanswer OK\ntap 8\nanswer OK\ntap 11\nanswer OK\ntap 13\nanswer OK\nwait 1\n"
                + "tap 41\nanswer OK\nwait 1\ntap 18\ntap 41\nanswer OK\nwait 1\ntap 31\ntype 38 Lively questions\ntap 41\nanswer OK\nwait 1\ntap 25\nwait 1\n");

            Assert.Contains("[2] label: 1] \"Ada Admin\" ", After(run, "tap 25"));
            Assert.Contains("!! alert: Session host report saved successfully [OK]", After(run, "tap 13"));
            Assert.Contains("!! alert: Red marked questions are required. [OK]", After(run, "tap 41"));
            Assert.Contains("!! alert: Red marked questions are required. [OK]", After(run, "tap 41", 1));
            Assert.Contains("!! alert: Survey response saved successfully [OK]", After(run, "tap 41", 2));
            string again = run.LastScreen;
            Assert.Contains("[5] label: Answer: Yes", again);
            Assert.Contains("[8] label: Answer: Yes", again);
            Assert.Contains("[10] label: Answer: Too Cool", again);
            Assert.Contains("[12] label: Answer: No", again);
            Assert.Contains("[41] label: Survey is already submitted\n[42] button: Submit (disabled)", again);
            Assert.Equal(1, Count(run, "FeedBack", "session_ID = '105' and Q2 = 'Ada Admin' and Q3 = 'overflow' and Q4 = 'very' and Q5 = 'Lively questions' and status = 1"));
        }

        // The host report's own call with every answer empty: the server then holds no answer for the session.
        static void ClearHostReport(HttpClient client, int session) =>
            client.GetStringAsync("https://www.eventservices.example/schedservice/hostreport_add.json?session=" + session + "&arrived=&presenter_arrived=&temperature=&isfull=").Wait();

        // Job 24, issue 21: the report answers given on one phone come back on a fresh phone of the same presenter.
        [Fact]
        public void HostReportAnswersComeBackOnAnotherPhone()
        {
            using (var client = new HttpClient())
                ClearHostReport(client, 101);
            string feedback = Login("presenter") + Open(6, 101) + "tap 25\nwait 1\n";
            PhoneRun.Start(feedback + "tap 5\nanswer OK\ntap 8\nanswer OK\ntap 10\nanswer OK\ntap 13\nanswer OK\nwait 1\n");

            string again = PhoneRun.Start(feedback).LastScreen;
            Assert.Contains("[5] label: Answer: Yes", again);
            Assert.Contains("[8] label: Answer: Yes", again);
            Assert.Contains("[10] label: Answer: Too Hot", again);
            Assert.Contains("[12] label: Answer: No", again);
        }

        // Job 24, issue 21: "Have the speakers arrived?" No is shown as answered and reaches the server.
        [Fact]
        public void SpeakersArrivedNoIsShownAndSent()
        {
            using (var client = new HttpClient())
            {
                ClearHostReport(client, 102);
                var run = PhoneRun.Start(Login("admin") + Open(4, 102) + "tap 26\nwait 1\ntap 10\nanswer OK\nwait 1\n");

                Assert.Contains("!! alert: Session host report saved successfully [OK]", After(run, "tap 10"));
                Assert.Contains("[9] label: Answer: No", run.LastScreen);
                Assert.Matches("\"session_id\":\"102\"[^}]*\"presenter_arrived\":\"no\"",
                    client.GetStringAsync("https://www.eventservices.example/schedservice/session_status_details.json?event=308&user=u1005").Result);
            }
        }
    }
}
