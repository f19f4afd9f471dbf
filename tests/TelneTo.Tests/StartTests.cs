using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelneTo.Tests
{
    public class StartTests
    {
        // Job 1: a fresh install, with the server in reach, shows the login page with its two ways in.
        [Fact]
        public void FirstStartShowsTheLoginPage()
        {
            var run = PhoneRun.Start("");

            string first = run.Output.Split("\n\n")[0];
            Assert.StartsWith("==== Login_Before", first);
            Assert.Contains("button: Login", first);
            Assert.Contains("button: QR Login", first);
        }

        // Job 1: a fresh install on a phone without a network (the head runs in a network namespace of its
        // own, where no interface is up) can't download the theme and shows the notice that the first login
        // needs the Internet.
        [Fact]
        public void FirstStartWithoutNetworkShowsTheOfflineNotice()
        {
            var run = PhoneRun.Start("", network: PhoneRun.Network.None);

            Assert.Contains("In order to login you will need to have Internet access.", run.Output.Split("\n\n")[0]);
        }
    }
}
