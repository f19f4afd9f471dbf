using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelneTo.Tests
{
    public class StartTests
    {
        // Job 1: a fresh install shows the login page with its two ways in, or, when the theme can't be
        // downloaded because the server is out of reach, the notice that the first login needs the Internet.
        [Fact]
        public void FirstStartShowsTheLoginPageOrTheOfflineNotice()
        {
            var run = PhoneRun.Start("");

            string first = run.Output.Split("\n\n")[0];
            bool login = first.Contains("button: Login") && first.Contains("button: QR Login");
            bool offline = first.Contains("In order to login you will need to have Internet access.");
            Assert.True(login || offline, run.Output + run.Errors);
        }
    }
}
