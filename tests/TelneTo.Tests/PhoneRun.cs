using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace TelneTo.Tests
{
    /// <summary>
    /// Starts the app as a user would: the console head (TelneTo.Console.dll, next to the tests or at
    /// $TELNETO_CONSOLE_DLL) run by dotnet on a fresh data folder, with a script of screen commands on its
    /// standard input. Output is everything the screen printed; DataFolder holds the app's files (its SQLite
    /// database among them) for a test to look into afterwards.
    /// </summary>
    public sealed class PhoneRun
    {
        public string Output { get; private set; }
        public string Errors { get; private set; }
        public string DataFolder { get; private set; }

        public string DatabasePath => Path.Combine(DataFolder, "TelneTo.db3");

        /// <summary>The last screen drawn (after the last command).</summary>
        public string LastScreen => Output.Split("\n> ").Last();

        /// <summary>How the app's process reaches the server.</summary>
        public enum Network
        {
            Machine,
            /// <summary>The server's certificate isn't trusted: the hosts answer on their ports, but HTTPS fails.</summary>
            Untrusted,
            /// <summary>A network namespace of its own with no interface up: a phone without a network.</summary>
            None,
            /// <summary>A network namespace of its own, connected through a link that leads nowhere: no host answers.</summary>
            DeadLink,
        }

        /// <summary>The seed.json the server runs from (stubs/server next to the tests' sources).</summary>
        public static string SeedPath([CallerFilePath] string source = "") =>
            Path.Combine(Path.GetDirectoryName(source), "..", "..", "stubs", "server", "seed.json");

        [DllImport("libc")]
        static extern int setns(int fd, int nstype);

        // Brings the network back, without a restart, to the phone running with Network.None on the folder:
        // its namespace gets a link up and its loopback, where a listener per server port passes connections on to
        // the server. Returns the listeners, to be stopped once the phone has quit.
        public static TcpListener[] NetworkBack(string folder)
        {
            int pid = Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(name => name.All(char.IsDigit)).Select(int.Parse)
                .First(id => { try { return File.ReadAllText("/proc/" + id + "/environ").Contains("TELNETO_DATA=" + folder + "\0"); } catch (Exception) { return false; } });
            Process.Start("nsenter", "-t " + pid + " -n sh -c \"ip link add v0 type veth peer name v1 && ip link set v0 up && ip link set v1 up && ip link set lo up\"").WaitForExit();
            return new[] { 80, 443 }.Select(port =>
            {
                TcpListener listener = null;
                // A socket belongs to the network namespace of the thread that makes it.
                var inPhone = new Thread(() =>
                {
                    using (var net = File.OpenHandle("/proc/" + pid + "/ns/net"))
                        if (setns((int)net.DangerousGetHandle(), 0x40000000) == 0)
                            (listener = new TcpListener(IPAddress.Loopback, port)).Start();
                });
                inPhone.Start();
                inPhone.Join();
                Assert.NotNull(listener);
                Task.Run(async () =>
                {
                    for (;;)
                    {
                        var phone = await listener.AcceptTcpClientAsync();
                        var server = new TcpClient("127.0.0.1", port);
                        foreach (var (from, to) in new[] { (phone, server), (server, phone) })
                            _ = from.GetStream().CopyToAsync(to.GetStream()).ContinueWith(_ => { phone.Dispose(); server.Dispose(); });
                    }
                });
                return listener;
            }).ToArray();
        }

        public static PhoneRun Start(string script, string arguments = "", string dataFolder = null, int timeoutSeconds = 120, Network network = Network.Machine)
        {
            string dll = Environment.GetEnvironmentVariable("TELNETO_CONSOLE_DLL");
            if (string.IsNullOrEmpty(dll))
                dll = Path.Combine(AppContext.BaseDirectory, "TelneTo.Console.dll");
            var run = new PhoneRun { DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("telneto-").FullName };
            string link = network == Network.DeadLink ? "ip link add v0 type veth peer name v1 && ip link set v0 up && ip link set v1 up && " : "";
            var start = network == Network.None || network == Network.DeadLink
                ? new ProcessStartInfo("unshare", new[] { "-rn", "sh", "-c", link + "exec dotnet \"$0\" $1", dll, arguments })
                : new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments);
            start.RedirectStandardInput = start.RedirectStandardOutput = start.RedirectStandardError = true;
            start.Environment["TELNETO_DATA"] = run.DataFolder;
            string certificates = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            if (network == Network.Untrusted)
                start.Environment.Remove("SSL_CERT_FILE");
            else if (!string.IsNullOrEmpty(certificates))
                start.Environment["SSL_CERT_FILE"] = certificates;
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
                process.StandardInput.Close();
                bool exited = process.WaitForExit(timeoutSeconds * 1000);
                if (!exited)
                    process.Kill(true);
                process.WaitForExit();
                run.Output = output.Result;
                run.Errors = errors.Result;
                if (!exited)
                    throw new TimeoutException("the app did not finish the script in " + timeoutSeconds + " s; screen so far:\n" + run.Output + "\nerrors:\n" + run.Errors);
            }
            return run;
        }
    }
}
