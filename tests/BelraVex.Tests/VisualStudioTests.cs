/*
 * Drives the analyzer package inside a hosted devenv through its commands, then checks the
 * results: error-list rows, edits to source files, settings read from disk, dialog texts and the
 * reports written in command-line mode. The fixture starts the host once on a sample solution,
 * answering dialogs Yes, and every test in the class shares it. For that reason, tests compare
 * rows and dialog counts against what was already there. Package UI and static instances are
 * reached through Host.Invoke, and commands go through Run, which first waits for the command to
 * be enabled. The command-line tests instead start devenv.exe under mono as a separate process,
 * each with a fresh sample solution.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Linq;
using BelraVex.ObmeRix;
using VisualStudioStandIn;
using Xunit;

namespace BelraVex.Tests
{
    /// <summary>
    /// One Visual Studio stand-in per process (the package keeps static state), with the package
    /// loaded and a sample solution open; its message boxes are answered and recorded.
    /// </summary>
    public class VisualStudioFixture : IDisposable
    {
        public readonly SampleSolution Sample = new SampleSolution();
        public readonly DevenvHost Host = new DevenvHost(AppDomain.CurrentDomain.BaseDirectory);

        public VisualStudioFixture()
        {
            // Dialogs are closed with Yes so a modal box cannot stall a test, and their texts stay
            // readable in Host.DialogsSeen.
            Host.AutoCloseDialogs = true;
            Host.DialogAnswer = System.Windows.Forms.DialogResult.Yes;
            Host.Start(Sample.Path, false);
        }

        public void Dispose() { Host.Dispose(); }
    }

    public class VisualStudioTests : IClassFixture<VisualStudioFixture>
    {
        readonly VisualStudioFixture fixture;
        DevenvHost Host { get { return fixture.Host; } }
        SampleSolution Sample { get { return fixture.Sample; } }

        public VisualStudioTests(VisualStudioFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Joins the fields with "&lt;#~&gt;" in a fixed order for Utility.GetErrorInfo to parse
        /// back: marker, empty field, line, file, level, code, message, two fixed flags,
        /// previous/current/next code and a trailing empty field. For example, Line(5, f, "V559",
        /// ...) yields level "warning" and message "message V559".
        /// </summary>
        static string Line(int line, string file, string code, string prev, string cur, string next)
        {
            return string.Join("<#~>", new[] { "EVBENOR-ERROR", "", line.ToString(), file, "warning", code, "message " + code,
                                               "false", "1", prev, cur, next, "" });
        }

        List<DataRow> Rows()
        {
            // Returns an empty list while the error-list window does not exist yet, so the waits
            // below can poll from the start.
            return Host.Invoke(() => DynamicErrorList.Instance == null ? new List<DataRow>()
                : DynamicErrorList.Instance.m_Errors_Table.Rows.Cast<DataRow>().ToList());
        }

        /// <summary>Runs a package command once it is enabled (the package disables them during a run).</summary>
        void Run(string command, string argument = null)
        {
            // The command must be enabled before Exec, and Exec must return 0.
            int id = Host.CommandId(command);
            Assert.True(Host.WaitFor(() => Host.FindCommand(id).Enabled, 60000), command + " stays disabled");
            Assert.Equal(0, Host.Exec(id, argument));
        }

        /// <summary>Opens a report (.plog) of the analyzer's output lines by the command's argument.</summary>
        List<DataRow> OpenReport(params string[] lines)
        {
            // Each output line is parsed and written as one element whose child names match the
            // ones the command-line report is read by.
            string report = Path.Combine(TestEnvironment.NewFolder(), "report.plog");
            new XElement("EVBENOR-Studio_Log", lines.Select(line => Utility.GetErrorInfo(line, "", "")).Select(ei =>
                new XElement("EVBENOR-Studio_Analysis_Log", new XElement("ErrorCode", ei.ErrorCode), new XElement("Message", ei.Message),
                    new XElement("Level", ei.Level), new XElement("Line", ei.LineNumber), new XElement("File", ei.FileName),
                    new XElement("ShortFile", Path.GetFileName(ei.FileName)), new XElement("CodePrev", ei.CodePrev),
                    new XElement("CodeCurrent", ei.CodeCurrent), new XElement("CodeNext", ei.CodeNext)))).Save(report);
            // Snapshot of the current rows, taken before opening the report.
            List<DataRow> shown = Rows();
            Run("ObmeRix.OpenAnalysisReport", report);
            // Checking the count alone could pass on rows left by an earlier test, e.g. two old
            // rows against a two-line report. Requiring that no old DataRow object remains proves
            // the list was refilled.
            Assert.True(Host.WaitFor(() => Rows().Count == lines.Length && !Rows().Intersect(shown).Any(), 20000), "report rows: " + Rows().Count);
            return Rows();
        }

        [Fact]
        public void OpenAnalysisReportFillsTheErrorList()
        {
            List<DataRow> rows = OpenReport(Line(5, Sample.File("app/main.cpp"), "V559", "", "", ""),
                                            Line(3, Sample.File("lib/calc.cpp"), "V501", "", "", ""));
            // The rows are sorted because the list's order is not part of the check; each becomes
            // "ShortFile:Line:ErrorCode".
            Assert.Equal(new[] { "calc.cpp:3:V501", "main.cpp:5:V559" }, rows.Select(r =>
                r[TableIndexes.ShortFile] + ":" + r[TableIndexes.Line] + ":" + r[TableIndexes.ErrorCode]).OrderBy(s => s));
        }

        [Fact]
        public void CheckSolutionListsTheAnalyzerFindings()
        {
            Run("ObmeRix.CheckSolution");
            Assert.True(Host.WaitFor(() => System.Windows.Forms.Application.OpenForms.OfType<ExecutionDlg>().Any(), 20000), "no progress dialog");
            // Finished means the run is no longer going and at least two rows are listed. On
            // timeout, the host log is shown.
            Assert.True(Host.WaitFor(() => !ProcessingStarted.IsRunning && Rows().Count >= 2, 60000), string.Join("\n", Host.Log));

            List<DataRow> rows = Rows();
            Assert.Contains(rows, r => (string)r[TableIndexes.File] == Sample.File("app/main.cpp") && (int)r[TableIndexes.Line] == SampleSolution.AssignmentLine
                                       && (string)r[TableIndexes.ErrorCode] == "V559");
            Assert.Contains(rows, r => (string)r[TableIndexes.File] == Sample.File("lib/calc.cpp") && (int)r[TableIndexes.Line] == SampleSolution.SameOperandsLine
                                       && (string)r[TableIndexes.ErrorCode] == "V501");
            // Unregistered, the run is a trial run.
            Assert.All(rows, r => Assert.True((bool)r[TableIndexes.Trial]));
        }

        /// <summary>Selects the list's first row, clicks the item of its context menu; the FA button's text.</summary>
        string ClickOnFirstRow(string menuItem)
        {
            return Host.Invoke(() =>
            {
                DynamicErrorList list = DynamicErrorList.Instance;
                // Index 1 is the row the summary calls the first one.
                list.EVBENORErrorList.Selection.SelectRow(1, true);
                list.EVBENORErrorList.ContextMenuStrip.Items[menuItem].PerformClick();
                // The control is found by name in the whole control tree. The tests check the
                // count at the end of the button's text.
                return ((ToolStrip)list.Controls.Find("EVBENORToolStrip", true)[0]).Items["toolStripButton_FA"].Text;
            });
        }

        [Fact]
        public void MarkingAFalseAlarmInTheListWritesTheMarkIntoTheSourceAndCountsIt()
        {
            string main = Sample.File("app/main.cpp");
            // Code lines are given so the package can find the flagged line in the file.
            OpenReport(Line(5, main, "V559", "    int x = argc;", "    if (x = 2)", "        return 1;"));

            // After marking, the button's count ends in 1.
            Assert.EndsWith(": 1", ClickOnFirstRow("menuItem_MarkFalseAlarm"));
            // ReadAllLines is zero-based, hence the minus one; the mark is added after a space at
            // the end of the flagged line.
            Assert.Equal("    if (x = 2) //-V559", File.ReadAllLines(main)[SampleSolution.AssignmentLine - 1]);
            // Removing the mark restores the line exactly and brings the count back to 0.
            Assert.EndsWith(": 0", ClickOnFirstRow("menuItem_RemoveFalseAlarm"));
            Assert.Equal("    if (x = 2)", File.ReadAllLines(main)[SampleSolution.AssignmentLine - 1]);
        }

        [Fact]
        public void AFalseAlarmCommentOnTheFirstLineGoesAboveTheCode()
        {
            string first = Sample.File("app/first.cpp");
            const string code = "int f(int a) { if (a = 1) return 1; return 0; }";
            File.WriteAllText(first, code + "\n");
            OpenReport(Line(1, first, "V559", "", code, ""));

            // The setting is process-wide, so it is reset in finally and later tests in this
            // process do not get the extra comment.
            SettingsManager.Instance.Settings.FalseAlarmComment = new[] { "// checked" };
            try { ClickOnFirstRow("menuItem_MarkFalseAlarm"); }
            finally { SettingsManager.Instance.Settings.FalseAlarmComment = new[] { "" }; }
            // The configured comment becomes a new line above the code, while the mark still goes
            // on the code line itself.
            Assert.Equal(new[] { "// checked", code + " //-V559" }, File.ReadAllLines(first));
        }

        [Fact]
        public void ImportingSettingsOnlyReadsTheFile()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "exported.xml");
            // The file is saved with 5 and the value then set to 1, so only a successful load can
            // bring 5 back.
            SettingsManager.Instance.Settings.ThreadCount = 5;
            SettingsManager.Instance.Save(file);
            SettingsManager.Instance.Settings.ThreadCount = 1;
            // An unchanged dialog count at the end shows that loading raised no error box.
            int seen = Host.DialogsSeen.Count;

            // Another program holds the file open and lets others only read it.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Host.Invoke(() => { SettingsManager.Instance.Load(file); return file; });

            // The file is held open by a read-only share here, so Load must succeed while only
            // reading.
            Assert.Equal(5, SettingsManager.Instance.Settings.ThreadCount);
            Assert.Equal(seen, Host.DialogsSeen.Count);
        }

        [Fact]
        public void CheckCurrentFileRefusesAHeader()
        {
            Host.Invoke(() => Host.OpenDocument(Sample.File("app/util.h")));
            Run("ObmeRix.CheckCurrentFile");
            // The refusal is checked through the recorded dialog text; on failure, every recorded
            // dialog is listed.
            Assert.True(Host.WaitFor(() => Host.DialogsSeen.Any(d => d.Contains("Header files cannot be checked")), 10000),
                        string.Join("\n", Host.DialogsSeen));
        }

        /// <summary>Runs "Check for updates" against the update-site stand-in serving that version.</summary>
        string CheckForUpdates(string version)
        {
            string versionXml = Path.Combine(TestEnvironment.NewFolder(), "version.xml");
            // The server is given a version document with the requested version and a
            // compatibility version of 1.
            File.WriteAllText(versionXml, "<ApplicationUpdate><Version>" + version + "</Version><CompatibilityVersion>1</CompatibilityVersion></ApplicationUpdate>");
            // Binding to port 0 lets the system pick a free port, which is read and then released
            // for the server process.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The version file path is quoted because it may contain spaces; the port is the
            // second argument.
            using (Process server = LauncherTests.Mono("UpdateServer.exe", "\"" + versionXml + "\" " + port))
            {
                try
                {
                    string address = "http://127.0.0.1:" + port + "/version.xml";
                    // Polls up to 100 times, 100 ms apart (about 10 seconds), and stops at the
                    // first successful download.
                    for (int i = 0; i < 100; i++)
                    {
                        try { new WebClient().DownloadString(address); break; }
                        catch (WebException) { System.Threading.Thread.Sleep(100); }
                    }
                    // Points the package at the local server.
                    SettingsManager.Instance.Settings.UpdateSiteAddress = address;
                    int seen = Host.DialogsSeen.Count;
                    Run("ObmeRix.CheckForUpdates");
                    Assert.True(Host.WaitFor(() => Host.DialogsSeen.Count > seen, 20000));
                    // The old count is the index of the first dialog raised by this check.
                    return Host.DialogsSeen[seen];
                }
                finally
                {
                    // Killed in finally so the server does not outlive a failed assertion.
                    server.Kill();
                }
            }
        }

        [Fact]
        public void CheckForUpdatesStartsTheUpdaterForANewerVersionOnly()
        {
            string updater = Path.Combine(Path.GetTempPath(), "EVBENOR-Studio-Updater.exe");
            // Deleted first so that the file appearing later shows this run produced it.
            File.Delete(updater);

            // The dialog names the newer version by its first two parts, "5.10".
            Assert.Contains("install EVBENOR-Studio 5.10", CheckForUpdates("5.10.9000.1"));
            Assert.True(Host.WaitFor(() => File.Exists(updater), 5000));

            // An older version gets a reply that this is the newest version.
            Assert.Contains("newest version", CheckForUpdates("5.02.8450.1"));
        }
    }

    /// <summary>The command-line mode, run as its users run it: devenv.exe with /command.</summary>
    public class VisualStudioCommandLineTests
    {
        static void RunDevenv(SampleSolution sample, string command)
        {
            // Runs: mono "<base>/devenv.exe" "<solution>" /command "<command>".
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devenv.exe") +
                "\" \"" + sample.Path + "\" /command \"" + command + "\"");
            start.UseShellExecute = false;
            start.WorkingDirectory = sample.Folder;
            // The child process reads its configuration from under the test root rather than the
            // user's home.
            start.Environment["XDG_CONFIG_HOME"] = Path.Combine(TestEnvironment.Root, "config");
            // Waits up to three minutes for devenv to exit on its own.
            using (Process devenv = Process.Start(start))
                Assert.True(devenv.WaitForExit(180000), "devenv did not exit");
        }

        [Fact]
        public void CheckSolutionWritesTheReportAndExits()
        {
            SampleSolution sample = new SampleSolution();
            string plog = sample.File("out.plog");
            // The argument holds platform, configuration and output path, separated by pipes.
            RunDevenv(sample, "ObmeRix.CheckSolution Win32|Debug|" + plog);

            DataSet report = new DataSet();
            // ReadXml infers a table from each element name, so every message element becomes a
            // row of that table.
            report.ReadXml(plog);
            DataTable messages = report.Tables["EVBENOR-Studio_Analysis_Log"];
            Assert.Equal(new[] { "V501", "V559" }, messages.Rows.Cast<DataRow>().Select(r => (string)r["ErrorCode"]).OrderBy(c => c));
            Assert.Equal(sample.Path, report.Tables["Solution_Path"].Rows[0]["SolutionPath"]);
        }

        [Fact]
        public void CheckSolutionWithWrongArgumentsSaysSoAndExits()
        {
            SampleSolution sample = new SampleSolution();
            // Only a platform is given, without configuration or output path.
            RunDevenv(sample, "ObmeRix.CheckSolution Win32");

            // Errors are written to this file in the solution folder.
            string messages = File.ReadAllText(sample.File(".exception_messages.txt"));
            Assert.Contains("Wrong arguments", messages);
            // No message about a specific configuration may appear, since none was given.
            Assert.DoesNotContain("configuration \"", messages);
            // No report may be written.
            Assert.Empty(Directory.GetFiles(sample.Folder, "*.plog"));
        }
    }
}
