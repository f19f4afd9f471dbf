using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 15: badge scans and their notes, Shared Contacts, the presenter's contacts and evaluation reports,
    // the event and exhibitor surveys, Join Us and Refresh Data.
    // Server writes: badge scans of exhibitor 501 by the exhibitor u1003 and the organisation login, of the badges
    // of u1001, u1002 and u1005: each run adds new contact rows to 501's list; the event survey of the
    // presenter u1002 and the exhibitor survey of the exhibitor u1003 (first run submits, later ones find it
    // submitted; issue 20's test puts one there with the server's own call first); one session survey on session 105 by the made-up user u1015, sent with the server's own call
    // (the same row every run). Read only: the seed's contacts (501's of u1004, presenter 201's from u1004).
    public class Issue15ContactSurveyTests
    {
        const string Organisation = "uuid:ORG-501-ACME*organization:Acme Robotics Staff*email:booth@acme-robotics.example*company:Acme Robotics";

        // Login_Before "Login", then the user name and password typed on Login_Main; or the organisation's QR login.
        static string Login(string user) => user == "org"
            ? "tap 2\nwait 2\ntap 1\nwait 1\nscan " + Organisation + "\nanswer Ok\nwait 6\n"
            : "tap 1\nwait 1\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 6\n";

        // The screen drawn after the n-th (from 0) command that starts with the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command)).ElementAt(n);

        static T Scalar<T>(PhoneRun run, string sql, params object[] values)
        {
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                return db.ExecuteScalar<T>(sql, values);
        }

        static string Server(string url)
        {
            using (var client = new HttpClient())
                return client.GetStringAsync(url).Result;
        }

        static string Taps(params int[] numbers) => string.Concat(numbers.Select(n => "tap " + n + "\n"));

        // Job 32: the organisation's staff scan a badge: the contact is stored for its exhibitor, signed with the
        // organisation's name, and its note page opens; a text that isn't a badge, or a badge without the id and
        // uuid keys, is refused and leads back Home.
        [Fact]
        public void ScanningABadgeStoresTheContactAndOpensItsNoteAndRefusesOtherCodes()
        {
            var run = PhoneRun.Start(Login("org") + "menu\ntap 2\nscan hello world\nanswer Ok\nmenu\ntap 2\n" +
                "scan name:u1099*code:u1099*first:No*last:Body\nanswer Ok\nmenu\ntap 2\nscan id:u1005*uuid:u1005*first:Ada*last:Admin\nanswer Ok\n");

            foreach (string bad in new[] { "scan hello", "scan name:" })
            {
                Assert.Contains("!! alert: Warning | Invalid Barcode [Ok]", After(run, bad));
                Assert.Contains("==== Home", After(run, "answer Ok", bad == "scan hello" ? 1 : 2));
            }
            Assert.Contains("!! alert: Scan Successful [Ok]", After(run, "scan id:"));
            string note = After(run, "answer Ok", 3);
            Assert.Contains("==== QrCodeCommentPage", note);
            Assert.Contains("[3] label: u1005\n[4] label: Name:\n[5] label: Ada Admin", note);
            Assert.Contains("label: --Added By Acme Robotics Staff", note);
            Assert.NotEqual(0, Scalar<int>(run, "select count(*) from ExhibitorsContact where user_id = 'u1005' and name = 'Ada Admin' and Exhibitorid = '501' and staff_name = 'Acme Robotics Staff'"));
            Assert.Equal(0, Scalar<int>(run, "select count(*) from ExhibitorsContact where user_id = 'u1099'"));
        }

        // Job 33: the note is saved on the server (savecontact) and the contact keeps the server's id; Shared
        // Contacts then lists it, a tap opens its note again and "Scan Next" opens the scanner.
        [Fact]
        public void ANoteIsSavedOnTheServerAndScanNextOpensTheScanner()
        {
            string comment = "Note " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var run = PhoneRun.Start(Login("exhibitor") + "menu\ntap 2\nscan id:u1002*uuid:u1002*first:Paula*last:Presenter\nanswer Ok\n" +
                "type 7 " + comment + "\ntap 9\nwait 2\nanswer OK\ntap 4\nwait 1\ntap 10\nwait 1\n");

            Assert.Contains("!! alert: Contact Information updated successfully... [OK]", After(run, "tap 9"));
            Assert.StartsWith("row: Paula Presenter | ", After(run, "answer OK").Split("[4] ")[1]);
            Assert.Contains("u1002 | " + comment + "\n", After(run, "answer OK"));
            Assert.Contains("[7] editor: " + comment, After(run, "tap 4"));
            Assert.Contains("==== QR Scan", After(run, "tap 10"));
            string id = Scalar<string>(run, "select id from ExhibitorsContact where comment = ? and issynched = 1", comment);
            Assert.Contains("\"id\":\"" + id + "\",\"comment\":\"" + comment + "\"",
                Server("https://www.eventservices.example/exhibitorsservice/mylist.json?event=308&exhibitor=501"));
        }

        // Job 33, issue 22: after Scan Next and back, the first contact's page saves its note on its own contact
        // (locally and on the server); the second contact's row stays as scanned.
        [Fact]
        public void ANoteSavedAfterScanNextAndBackStaysOnItsOwnContact()
        {
            string note = "Note " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var run = PhoneRun.Start(Login("exhibitor") + "menu\ntap 2\nscan id:u1001*uuid:u1001*first:Ann*last:Attendee\nanswer Ok\ntap 10\nwait 1\n" +
                "scan id:u1004*uuid:u1004*first:Eric*last:Expresenter\nanswer Ok\nback\ntype 7 " + note + "\ntap 9\nwait 2\nanswer OK\n");

            Assert.Contains("[3] label: u1001", After(run, "back"));
            string id = Scalar<string>(run, "select id from ExhibitorsContact where user_id = 'u1001' and comment = ? and issynched = 1", note);
            Assert.False(string.IsNullOrEmpty(id));
            Assert.Equal(1, Scalar<int>(run, "select count(*) from ExhibitorsContact where user_id = 'u1004' and comment = '' and issynched = 0"));
            Assert.Contains("\"id\":\"" + id + "\",\"comment\":\"" + note + "\",\"staff_name\":\"Ed Exhibitor\",\"Eventid\":\"308\",\"Exhibitorid\":\"501\",\"user_id\":\"u1001\"",
                Server("https://www.conference-host.example/exhibitorsservice/mylist.json?event=308&exhibitor=501"));
        }

        // Job 34: the sync button sends the contacts not yet on the server and puts the exhibitor's list from the
        // server in place of the stored one.
        [Fact]
        public void SharedContactsSyncSendsTheScansAndDownloadsTheExhibitorsList()
        {
            var run = PhoneRun.Start(Login("exhibitor") + "menu\ntap 2\nscan id:u1005*uuid:u1005*first:Ada*last:Admin\nanswer Ok\n" +
                "menu\ntap 3\nwait 1\ntap 3\nwait 3\n");

            string synced = After(run, "wait 3");
            Assert.Contains("row: Ada Admin | TelneTo Expo | ", synced);
            Assert.Contains("row: Eric Expresenter | Cloudy Systems | eric@cloudy.example | 555-0104 | u1004 | Interested in robot hosting.", synced);
            Assert.Equal(0, Scalar<int>(run, "select count(*) from ExhibitorsContact where issynched = 0 or id = ''"));
        }

        // Jobs 34 and 41 without the server: with no network the sync says so; connected but with the server out
        // of reach, the sync and Refresh Data say they can't reach it, and the refresh ends Home.
        [Fact]
        public void WithoutTheServerTheSyncAndTheRefreshSayWhy()
        {
            var login = PhoneRun.Start(Login("exhibitor"));

            string offline = PhoneRun.Start("menu\ntap 3\nwait 1\ntap 3\nwait 1\n", dataFolder: login.DataFolder, network: PhoneRun.Network.None).Output;
            Assert.Contains("!! alert: You are not connected to the network please try again later [ok]", offline);
            string unreachable = PhoneRun.Start("menu\ntap 3\nwait 1\ntap 3\nwait 2\nanswer OK\nmenu\ntap 10\nwait 2\nanswer ok\n", dataFolder: login.DataFolder, network: PhoneRun.Network.DeadLink).Output;
            Assert.Contains("!! alert: Warning | Server is not reachable due to poor signal strength. Please try again after some time [OK]", unreachable);
            Assert.Contains("!! alert: Warning | we are unable to connect with server. Please try again later.... [ok]", unreachable);
            Assert.Contains("\n> answer ok\n==== Home", unreachable);
        }

        // Job 35: the presenter's "View contacts" lists the contacts attendees shared with them.
        [Fact]
        public void ViewContactsListsTheContactsSharedWithThePresenter()
        {
            var run = PhoneRun.Start(Login("presenter") + "menu\ntap 4\nwait 2\n");

            string contacts = After(run, "wait 2");
            Assert.Contains("label: Attendees who shared their contact information with you.", contacts);
            Assert.Contains("row: Eric Expresenter | Cloudy Systems | eric@cloudy.example | 555-0104 | Please send the slides.", contacts);
        }

        // Job 36: the presenter's sessions with the results of their session surveys; a session's report, and its
        // two comment questions' comments.
        [Fact]
        public void SessionEvaluationsReportShowsTheSurveyResultsAndTheComments()
        {
            Server("https://www.conference-host.example/schedservice/sessionsurvey_add.json?&q1a=5&q1b=4&q1c=4&q1d=3&q2=yes&q3=4" +
                "&q4=Clear+examples&q5=Longer+Q%26A&sessionid=105&userid=u1015&event=308");
            var run = PhoneRun.Start(Login("presenter") + "menu\ntap 5\nwait 1\ntap 3\nwait 1\ntap 10\nback\ntap 12\n");

            Assert.Contains("[2] row: Opening Keynote\n[3] row: AI in Practice", After(run, "tap 5"));
            string report = After(run, "tap 3");
            Assert.Contains("==== session_Evaluation_Report", report);
            Assert.Contains("[2] label: AI in Practice", report);
            Assert.Contains("[4] label: Average: ", report);
            Assert.Contains("[6] label: yes: ", report);
            Assert.Contains("[2] label: 4. What did you like most about the session?", After(run, "tap 10"));
            Assert.Contains("row: Clear examples", After(run, "tap 10"));
            Assert.Contains("[2] label: 5. What could be improved?", After(run, "tap 12"));
            Assert.Contains("row: Longer Q&A", After(run, "tap 12"));
        }

        // Job 37: the event survey needs its rated questions, is sent once (schedulesurvey_check, then
        // schedulesurvey_add) and then shows that it was submitted.
        [Fact]
        public void EventSurveyNeedsTheRatingsIsSentOnceAndThenSaysSubmitted()
        {
            int[] ratings = Enumerable.Range(0, 10).Select(i => 5 + 11 * i).Concat(Enumerable.Range(0, 4).Select(i => 121 + 11 * i)).ToArray();
            var run = PhoneRun.Start(Login("presenter") + "menu\ntap 10\nwait 2\ntap 167\nanswer OK\n" + Taps(ratings) +
                "tap 115\ntype 164 The robots\ntap 167\nwait 2\nanswer OK\nmenu\ntap 10\nwait 3\n");

            string first = After(run, "wait 2");
            if (!first.Contains("already submitted"))
            {
                Assert.Contains("!! alert: Red marked questions are required. [OK]", After(run, "tap 167"));
                Assert.Contains("!! alert: Event Survey submitted successfully, Thank You.. [OK]", After(run, "tap 167", 1));
                Assert.Contains("==== Home", After(run, "answer OK", 1));
            }
            Assert.Contains("label: Thank you, your event survey is already submitted.", After(run, "wait 3"));
            Assert.Contains("\"status\":\"1\"", Server("https://www.conference-service.example/schedservice/schedulesurvey_check.json?event=308&userid=u1002"));
        }

        // Job 38: the exhibitor survey likewise, with exhibitorsurvey_check and exhibitorsurvey_add.
        [Fact]
        public void ExhibitorSurveyNeedsTheRatingsIsSentOnceAndThenSaysSubmitted()
        {
            int[] ratings = Enumerable.Range(0, 11).Select(i => 5 + 11 * i).Concat(Enumerable.Range(0, 7).Select(i => 127 + 11 * i))
                .Concat(Enumerable.Range(0, 3).Select(i => 205 + 11 * i)).ToArray();
            var run = PhoneRun.Start(Login("exhibitor") + "menu\ntap 9\nwait 2\ntap 254\nanswer OK\n" + Taps(ratings) +
                "tap 239\ntype 253 Good hall\ntap 254\nwait 2\nanswer OK\nmenu\ntap 9\nwait 3\n");

            string first = After(run, "wait 2");
            if (!first.Contains("already submitted"))
            {
                Assert.Contains("!! alert: Red marked questions are required. [OK]", After(run, "tap 254"));
                Assert.Contains("!! alert: Exhibitor Survey submitted successfully, Thank You.. [OK]", After(run, "tap 254", 1));
                Assert.Contains("==== Home", After(run, "answer OK", 1));
            }
            Assert.Contains("label: Thank you, your exhibitor survey is already submitted.", After(run, "wait 3"));
            Assert.Contains("\"status\":\"1\"", Server("https://www.conference-service.example/schedservice/exhibitorsurvey_check.json?event=308&userid=u1003"));
        }

        // Issue 20, jobs 38, 43: with the exhibitor's survey already on the server, a second phone without a network
        // stores its own unsent; its next start with the network finds the server's and marks the stored one done.
        [Fact]
        public void ExhibitorSurveyStoredOfflineIsMarkedDoneWhenTheServerAlreadyHasOne()
        {
            int[] ratings = Enumerable.Range(0, 11).Select(i => 5 + 11 * i).Concat(Enumerable.Range(0, 7).Select(i => 127 + 11 * i))
                .Concat(Enumerable.Range(0, 3).Select(i => 205 + 11 * i)).ToArray();
            Server("https://www.conference-host.example/schedservice/exhibitorsurvey_add.json?qa1=5&qe=Good+hall&event=308&userid=u1003");
            var login = PhoneRun.Start(Login("exhibitor"));
            var offline = PhoneRun.Start("menu\ntap 9\nwait 2\n" + Taps(ratings) + "tap 254\nwait 1\n", dataFolder: login.DataFolder, network: PhoneRun.Network.None);

            Assert.Contains("!! alert: Exhibitor Survey submitted successfully, Thank You.. [OK]", After(offline, "tap 254"));
            Assert.Equal(0, Scalar<int>(offline, "select status from ExhibitorSurvey_model where User_ID = 'u1003'"));
            var online = PhoneRun.Start("wait 5\n", dataFolder: login.DataFolder);
            Assert.Equal(1, Scalar<int>(online, "select status from ExhibitorSurvey_model where User_ID = 'u1003'"));
        }

        // Job 39: Join Us Next Year opens, and the menu still works after it.
        [Fact]
        public void JoinUsOpensAndTheMenuStillWorks()
        {
            var run = PhoneRun.Start(Login("presenter") + "menu\ntap 9\nwait 2\nmenu\ntap 1\nwait 3\n");

            Assert.Contains("==== JoinUs", After(run, "wait 2"));
            Assert.Contains("image: joinusNextYearImage.png", After(run, "wait 2"));
            Assert.Contains("==== Home", After(run, "wait 3"));
        }

        // Job 41: Refresh Data sends the work not yet on the server (here a badge scan) and downloads everything
        // again (here a session the phone lost since the login), then says so and shows Home.
        [Fact]
        public void RefreshDataSendsTheScansAndDownloadsEverythingAgain()
        {
            var login = PhoneRun.Start(Login("exhibitor"));
            using (var db = new SQLite.SQLiteConnection(login.DatabasePath))
                Assert.Equal(1, db.Execute("delete from session_main_Local where sessionid = '106'"));

            var run = PhoneRun.Start("menu\ntap 2\nscan id:u1002*uuid:u1002*first:Paula*last:Presenter\nanswer Ok\n" +
                "menu\ntap 10\nwait 8\nanswer ok\nmenu\ntap 5\nwait 1\n", dataFolder: login.DataFolder);

            Assert.Contains("!! alert: Data refreshed successfully.... [ok]", After(run, "wait 8"));
            Assert.Contains("==== Home", After(run, "answer ok"));
            Assert.Contains("Closing Session", After(run, "tap 5"));
            Assert.Equal(0, Scalar<int>(run, "select count(*) from ExhibitorsContact where issynched = 0 or id = ''"));
        }
    }
}
