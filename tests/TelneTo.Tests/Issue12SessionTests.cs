using System.Linq;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 12: View Sessions (date, Time/Room view, search), the filter, the session details and the presenter
    // profile. These jobs only read: the server's sessions 101-106 and presenters of the seed as the attendee
    // (u1001), the presenter (u1002, host of 101), the admin (u1005) and the organisation badge of exhibitor 501.
    // Session 102 is full on the server (capacity 2, booked by u1003 and u1004); a host's report may mark 101 or 105
    // full too, so the other rows are read without that mark. Filter choices stay on the phone.
    public class Issue12SessionTests
    {
        // Login_Before "Login", then the user name and password typed on Login_Main.
        static string Login(string user) => "tap 1\nwait 3\ntype 4 " + user + "\ntype 5 secret\ntap 8\nwait 8\n";

        // The screen drawn after the n-th (from 0) command that is exactly the text given (the login's own count).
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command + "\n")).ElementAt(n);

        // The same screen with the list rows read without their "SESSION IS FULL" mark.
        static string Rows(PhoneRun run, string command) => After(run, command).Replace("SESSION IS FULL | ", "");

        // Job 14: all dates in the Time view with the full session marked, the Room view, one date, a title search.
        [Fact]
        public void ViewSessionsByDateAndViewAndSearchByTitle()
        {
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 4\npick 4 1\npick 2 2\npick 4 0\npick 2 0\ntype 7 work\n");

            Assert.Contains("[9] row: 10:30 AM | - | 12:00 PM | SESSION IS FULL | Robotics Workshop", After(run, "tap 4"));
            string all = Rows(run, "tap 4");
            Assert.Contains("[8] row: 2030-06-10 | 09:00 AM | - | 10:00 AM | Opening Keynote", all);
            Assert.Contains("[13] row: 11:00 AM | - | 12:00 PM | Closing Session", all);
            string rooms = Rows(run, "pick 4 1");
            Assert.Contains("[8] row: Hall A | 2030-06-10 | 09:00 AM | - | 10:00 AM | Opening Keynote", rooms);
            Assert.Contains("[13] row: Room 102 | 2030-06-10 | 01:00 PM | - | 02:00 PM | Cloud Security Panel", rooms);
            string day = Rows(run, "pick 4 0");
            Assert.Contains("[8] row: 2030-06-11 | 09:00 AM | - | 10:30 AM | AI in Practice", day);
            Assert.Contains("[9] row: 11:00 AM | - | 12:00 PM | Closing Session", day);
            Assert.DoesNotContain("[10] row:", day);
            string found = After(run, "type 7 work");
            Assert.Contains("Robotics Workshop", found);
            Assert.Contains("Networking Lunch", found);
            Assert.DoesNotContain("Opening Keynote", found);
        }

        // Job 15: a ticked topic narrows the list on Apply, a topic and an audience no session has together give the
        // notice, Clear All brings every session back, and X leaves without keeping the tick.
        [Fact]
        public void FilterNarrowsOnApplyClearsAllAndXKeepsNothing()
        {
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 4\n"
                + "tap 6\ntap 3\ntap 4\ntap 16\n"
                + "tap 6\ntap 4\ntap 6\ntap 13\ntap 16\ntap 22\n"
                + "tap 6\ntap 23\n"
                + "tap 6\ntap 3\ntap 4\ntap 1\ntap 6\ntap 3\n");

            string robotics = After(run, "tap 16");
            Assert.Contains("Opening Keynote", robotics);
            Assert.Contains("Robotics Workshop", robotics);
            Assert.DoesNotContain("Cloud Security Panel", robotics);
            Assert.Contains("[8] label: No session found for selected filters.", After(run, "tap 22"));
            string cleared = After(run, "tap 23");
            Assert.Contains("[13] row:", cleared);
            Assert.DoesNotContain("No session found", cleared);
            Assert.Contains("[13] row:", After(run, "tap 1", 1));
            string reopened = After(run, "tap 3", 2);
            Assert.Contains("[5] label: Robotics", reopened);
            Assert.DoesNotContain("lightbox_checkbox.png", reopened);
        }

        // Job 15, issue 23: the tick and the narrowed list outlive the background loop's downloads, which replace the
        // filter and topic tables: on the filter reopened after 15 s, after X, and on View Sessions 30 s after Apply.
        [Fact]
        public void FilterStaysAppliedAfterTheBackgroundDownloads()
        {
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 4\ntap 6\ntap 3\ntap 4\ntap 16\nwait 15\ntap 6\ntap 1\n"
                + "menu\ntap 1\nwait 15\nmenu\ntap 4\n");

            Assert.Contains("[4] image: lightbox_checkbox.png (tap)", After(run, "tap 6", 1));
            foreach (string list in new[] { After(run, "tap 1", 1), After(run, "tap 4", 2) })
            {
                Assert.Contains("Robotics Workshop", list);
                Assert.DoesNotContain("Cloud Security Panel", list);
            }
        }

        // Job 16: the details of a session with its presenters and handout, a full session, and a session with
        // no capacity and no handouts; an attendee gets none of the host's links.
        [Fact]
        public void SessionDetailsShowTheSessionItsPresentersAndHandouts()
        {
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 4\ntap 13\ntap 13\ntap 14\nback\ntap 9\nback\ntap 10\ntap 14\n");

            string details = After(run, "tap 13");
            foreach (string text in new[] { "[2] label: Closing Session", "[3] label: 2030-06-11", "[4] label: 11:00 AM", "[6] label: 12:00 PM",
                "[8] label: Hall A", "[10] label: 200", "What we learned and what comes next.",
                "label: Keynote", "label: Business", "label: All", "label: AI" })
                Assert.Contains(text, details);
            Assert.DoesNotContain("Send Message to Staff", details);
            Assert.DoesNotContain("Session Feedback", details);
            Assert.DoesNotContain("Session Host:", details);
            Assert.Contains("[15] row: Grace | Guest | Programme Chair | University of Examples", After(run, "tap 13", 1));
            string downloads = After(run, "tap 14");
            Assert.Contains("[15] label: Handouts", downloads);
            Assert.Contains("row: Closing summary", downloads);
            Assert.Contains("[11] label: SESSION IS FULL", After(run, "tap 9"));
            Assert.Contains("[10] label: Not Available", After(run, "tap 10"));
            Assert.DoesNotContain("Handouts", After(run, "tap 14", 1));
        }

        // Job 16: send message, feedback and the introduction show for the session's host and for an admin only.
        [Fact]
        public void HostLinksShowOnlyForTheSessionsHostOrAnAdmin()
        {
            var presenter = PhoneRun.Start(Login("presenter") + "menu\ntap 6\ntap 8\nback\ntap 11\n");
            var admin = PhoneRun.Start(Login("admin") + "menu\ntap 4\ntap 11\nback\ntap 8\n");

            string hosted = After(presenter, "tap 8", 1);
            Assert.Contains("label: Send Message to Staff (tap)", hosted);
            Assert.Contains("label: Session Feedback (tap)", hosted);
            Assert.Contains("label: Download Introduction (tap)", hosted);
            Assert.DoesNotContain("Session Host:", hosted);
            Assert.DoesNotContain("Send Message to Staff", After(presenter, "tap 11"));
            string other = After(admin, "tap 11");
            Assert.Contains("label: Cloud Security Panel", other);
            Assert.Contains("label: Send Message to Staff (tap)", other);
            Assert.DoesNotContain("Download Introduction", other);
            string keynote = After(admin, "tap 8", 1);
            Assert.Contains("label: Download Introduction (tap)", keynote);
            Assert.Contains("label: Session Host:", keynote);
            Assert.Contains("label: Paula Presenter", keynote);
        }

        // Job 16: an organisation user gets no Downloads tab and can't add the session to a schedule.
        [Fact]
        public void OrganisationUsersGetNoDownloadsTab()
        {
            var run = PhoneRun.Start("tap 2\nwait 3\ntap 1\n"
                + "scan uuid:ORG-501-ACME*organization:Acme Robotics Staff*email:booth@acme-robotics.example*company:Acme Robotics\n"
                + "answer Ok\nwait 8\nmenu\ntap 4\ntap 8\n");

            string details = After(run, "tap 8");
            Assert.Contains("label: Opening Keynote", details);
            Assert.Contains("button: Add to my schedule (disabled)", details);
            Assert.Contains("button: Presenters", details);
            Assert.DoesNotContain("button: Downloads", details);
        }

        // Job 18: the profile from View Presenters (searched) and from a session's presenters tab, with the
        // presenter's sessions, one of which opens.
        [Fact]
        public void PresenterProfileShowsTheirSessionsAndOpensOne()
        {
            var run = PhoneRun.Start(Login("attendee") + "menu\ntap 5\ntype 2 pau\ntap 3\ntap 9\nback\nback\nmenu\ntap 4\ntap 13\ntap 13\ntap 15\n");

            Assert.DoesNotContain("Eric", After(run, "type 2 pau"));
            string profile = After(run, "tap 3");
            foreach (string text in new[] { "[3] label: Paula", "[4] label: Presenter", "[5] label: Chief Robot Officer", "[6] label: Keynote Labs",
                "[7] label: Paula builds robots that help people at work.", "[8] row: Opening Keynote | 2030-06-10", "[9] row: AI in Practice | 2030-06-11" })
                Assert.Contains(text, profile);
            Assert.Contains("[2] label: AI in Practice", After(run, "tap 9"));
            string guest = After(run, "tap 15");
            Assert.Contains("[7] label: Grace chairs the programme.", guest);
            Assert.Contains("row: Cloud Security Panel | 2030-06-10", guest);
            Assert.Contains("row: Closing Session | 2030-06-11", guest);
        }
    }
}
