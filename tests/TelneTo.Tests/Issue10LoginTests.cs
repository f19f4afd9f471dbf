using System.Linq;
using Xunit;

namespace TelneTo.Tests
{
    // Issue 10: sign in with a password or the organisation badge, the menu of each role, log out.
    // Server writes: none (logins and downloads only read); each test uses its own data folder.
    public class Issue10LoginTests
    {
        const string OrgBadge = "uuid:ORG-501-ACME*organization:Acme Robotics Staff*email:booth@acme-robotics.example*company:Acme Robotics";

        // Login_Before "Login", then the user name and password typed on Login_Main; "untick" taps Remember me.
        static string Login(string user, bool untick = false) =>
            "tap 1\nwait 2\n" + (untick ? "tap 6\n" : "") + "type 4 " + user + "\ntype 5 secret\ntap 8\nwait 10\n";

        // The screen drawn after the n-th (from 0) command that starts with the text given.
        static string After(PhoneRun run, string command, int n = 0) =>
            run.Output.Split("\n> ").Where(screen => screen.StartsWith(command)).ElementAt(n);

        // The side menu's titles on a screen.
        static string[] Menu(string screen) =>
            screen.Split("-- menu --")[1].Split('\n').Where(line => line.Contains("] row: ")).Select(line => line.Split(" | ").Last()).ToArray();

        static int Count(PhoneRun run, string table)
        {
            using (var db = new SQLite.SQLiteConnection(run.DatabasePath))
                return db.ExecuteScalar<int>("select count(*) from " + table);
        }

        static readonly string[] ExhibitorMenu = { "Home", "Scan QR Code", "Shared Contacts", "My Schedule", "View Sessions",
            "View Presenters", "View Exhibitors", "Join Us Next Year", "Exhibitor Survey", "Refresh Data", "Logout" };

        // Jobs 1, 2, 6: "Remember me" (ticked by default) keeps the exhibitor signed in on the next start,
        // until Logout clears the stored login and schedule and the start after it shows the login page again.
        [Fact]
        public void RememberedLoginOpensHomeOnTheNextStartsUntilLogout()
        {
            var first = PhoneRun.Start(Login("exhibitor") + "menu\n");
            Assert.StartsWith("==== Home", After(first, "wait 10").Split("\n", 2)[1]);
            Assert.Equal(ExhibitorMenu, Menu(After(first, "menu")));
            Assert.Equal(1, Count(first, "CheckValidLogin where UID = 'u1003'"));

            var second = PhoneRun.Start("menu\ntap 11\n", dataFolder: first.DataFolder);
            Assert.StartsWith("==== Home", second.Output);
            Assert.Equal(ExhibitorMenu, Menu(After(second, "menu")));
            Assert.Contains("==== Login_Before", After(second, "tap 11"));
            Assert.Equal(0, Count(second, "CheckValidLogin") + Count(second, "AccountInfo") + Count(second, "Myscheduledata"));

            var third = PhoneRun.Start("", dataFolder: first.DataFolder);
            Assert.StartsWith("==== Login_Before", third.Output);
        }

        // Job 2: the checks of Login_Main before and after the server is asked, and Cancel.
        [Fact]
        public void LoginChecksEmptyFieldsAndTheWrongPasswordAndCancelGoesBack()
        {
            var run = PhoneRun.Start("tap 1\nwait 2\ntap 8\nanswer OK\nwait 1\ntype 4 attendee\ntap 8\nanswer OK\nwait 1\n"
                + "type 4 \ntype 5 secret\ntap 8\nanswer OK\nwait 1\ntype 4 attendee\ntype 5 wrong\ntap 8\nanswer ok\nwait 1\ntap 9\n");

            Assert.Contains("!! alert: Warning | UserName and password required", After(run, "tap 8", 0));
            Assert.Contains("!! alert: Warning | Password required", After(run, "tap 8", 1));
            Assert.Contains("!! alert: Warning | UserName or Email required", After(run, "tap 8", 2));
            Assert.Contains("!! alert: Warning | Invalid Username / Password!", After(run, "tap 8", 3));
            Assert.Contains("==== Login_Before", After(run, "tap 9"));
            Assert.Equal(0, Count(run, "AccountInfo"));
        }

        // Job 2 (issue 25): Login tapped again right after the wrong-password alert is refused by the tap lock
        // (held 1 s) and leaves the button working: the right password then reaches Home.
        [Fact]
        public void ALoginTappedAgainQuicklyAfterAWrongPasswordLeavesTheButtonWorking()
        {
            var run = PhoneRun.Start("tap 1\nwait 2\ntype 4 attendee\ntype 5 wrong\ntap 8\nanswer ok\ntap 8\nwait 1\ntype 5 secret\ntap 8\nwait 10\n");

            Assert.Contains("!! alert: Warning | Invalid Username / Password!", After(run, "tap 8", 0));
            Assert.DoesNotContain("!! alert", After(run, "tap 8", 1));
            Assert.StartsWith("==== Home", After(run, "wait 10").Split("\n", 2)[1]);
        }

        // Jobs 2, 5: a login without "Remember me" is not kept; each role gets its own menu, and a menu
        // entry opens its page.
        [Fact]
        public void EachRoleGetsItsMenuAndALoginWithoutRememberMeIsNotKept()
        {
            var presenter = PhoneRun.Start(Login("presenter", untick: true) + "menu\ntap 9\n");
            Assert.Equal(new[] { "Home", "My Schedule", "My Exhibitors", "View contacts", "Session Evaluations Report", "View Sessions",
                "View Presenters", "View Exhibitors", "Join Us Next Year", "Event Survey", "Refresh Data", "Logout" }, Menu(After(presenter, "menu")));
            Assert.Contains("==== JoinUs", After(presenter, "tap 9"));
            Assert.Equal(0, Count(presenter, "CheckValidLogin"));

            var next = PhoneRun.Start(Login("attendee") + "menu\ntap 10\n" + Login("expresenter") + "menu\n", dataFolder: presenter.DataFolder);
            Assert.StartsWith("==== Login_Before", next.Output);
            Assert.Equal(new[] { "Home", "My Schedule", "My Exhibitors", "View Sessions", "View Presenters", "View Exhibitors",
                "Join Us Next Year", "Event Survey", "Refresh Data", "Logout" }, Menu(After(next, "menu", 0)));
            Assert.Equal(new[] { "Home", "Scan QR Code", "Shared Contacts", "My Schedule", "View contacts", "Session Evaluations Reports",
                "View Sessions", "View Presenters", "View Exhibitors", "Join Us Next Year", "Exhibitor Survey", "Refresh Data", "Logout" },
                Menu(After(next, "menu", 1)));
        }

        // Jobs 3, 1, 6: Cancel leaves the QR page; a malformed badge and an organisation the server does not
        // know are refused; the organisation's badge signs in with menu 5, kept on the next start until Logout.
        [Fact]
        public void OrganisationBadgeSignsInAndMalformedOrUnknownBadgesAreRefused()
        {
            var run = PhoneRun.Start("tap 2\nwait 1\ntap 2\nwait 1\ntap 2\nwait 1\ntap 1\nscan hello world\nanswer Ok\nwait 1\n"
                + "tap 1\nscan uuid:ORG-404*organization:Nobody*email:no@body.example*company:Nobody\nanswer Ok\nwait 2\nanswer Ok\nwait 1\n"
                + "tap 1\nscan " + OrgBadge + "\nanswer Ok\nwait 10\nmenu\n");
            Assert.Contains("==== Login_Before", After(run, "tap 2", 1));
            Assert.Contains("!! alert: Warning | Invalid Barcode", After(run, "scan hello"));
            Assert.Contains("!! alert: Warning | Invalid Barcode", After(run, "wait 2"));
            string[] orgMenu = { "Home", "Scan QR Code", "Shared Contacts", "View Sessions", "View Presenters", "View Exhibitors",
                "Join Us Next Year", "Refresh Data", "Logout" };
            Assert.Equal(orgMenu, Menu(After(run, "menu")));
            Assert.Equal(1, Count(run, "tbl_Org_user where OrgID = 'ORG-501-ACME' and exhibitor_id = '501'"));

            var next = PhoneRun.Start("menu\ntap 9\n", dataFolder: run.DataFolder);
            Assert.StartsWith("==== Home", next.Output);
            Assert.Equal(orgMenu, Menu(After(next, "menu")));
            Assert.Contains("==== Login_Before", After(next, "tap 9"));
            Assert.Equal(0, Count(next, "tbl_Org_user") + Count(next, "CheckValidLogin"));
        }
    }
}
