/*
 * Runs the built ElsaVel.exe under mono on a small .plog report, then checks through the Linux
 * /proc file system that a devenv.exe process appears whose command line carries the command to
 * open that report. Mono is public so other test classes start bin programs the same way.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace BelraVex.Tests
{
    public class LauncherTests
    {
        /// <summary>The programs as the build leaves them in the repository's bin/ folder.</summary>
        static string Bin(string file) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin", file); }

        public static Process Mono(string exe, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Bin(exe) + "\" " + arguments);
            start.UseShellExecute = false;
            // Every launched program gets the test root's config folder as XDG_CONFIG_HOME, so the
            // configuration it reads and writes comes from the test environment rather than from
            // the user's own.
            start.Environment["XDG_CONFIG_HOME"] = Path.Combine(TestEnvironment.Root, "config");
            return Process.Start(start);
        }

        [Fact]
        public void ElsaVelOpensAVisualStudioReportInTheRegisteredStandIn()
        {
            string plog = Path.Combine(TestEnvironment.NewFolder(), "made by devenv.plog");
            File.WriteAllText(plog, "<EVBENOR-Studio_Log><Solution_Path><SolutionPath>/work/x.sln</SolutionPath>" +
                                    "<SolutionVersion>9.0</SolutionVersion></Solution_Path></EVBENOR-Studio_Log>");
            using (Process elsaVel = Mono("ElsaVel.exe", "\"" + plog + "\""))
                Assert.True(elsaVel.WaitForExit(30000));

            // The stand-in registered as Visual Studio 9.0 runs with the report's /command.
            string wanted = "ObmeRix.OpenAnalysisReport " + plog;
            Process devenv = null;
            // Polls up to 100 times, 100 ms apart, for about ten seconds in all. The loop stops
            // early once a matching process is found.
            for (int i = 0; i < 100 && devenv == null; i++, System.Threading.Thread.Sleep(100))
                devenv = Process.GetProcesses().FirstOrDefault(p => CommandLine(p.Id).Contains("devenv.exe") && CommandLine(p.Id).Contains(wanted));
            Assert.NotNull(devenv);
            devenv.Kill();
        }

        static string CommandLine(int pid)
        {
            // /proc cmdline separates arguments with NUL bytes, and turning them into spaces lets
            // one Contains match across the command and its argument. If the process ends between
            // listing and reading, the read throws and an empty string is returned.
            try { return File.ReadAllText("/proc/" + pid + "/cmdline").Replace('\0', ' '); }
            catch (IOException) { return string.Empty; }
        }
    }
}
