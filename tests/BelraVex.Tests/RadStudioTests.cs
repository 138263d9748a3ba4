extern alias bds;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RadStudioStandIn;
using Xunit;
using Plugin = bds::BelraVex.ObmeRix;

namespace BelraVex.Tests
{
    /// <summary>
    /// A small C++ project group: project "app" (main.cpp with an assignment in an if condition,
    /// util.h) and project "lib" (calc.cpp comparing a value with itself).
    /// </summary>
    public class SampleProjectGroup
    {
        /// <summary>
        /// Each group gets a fresh folder from the test environment.
        /// </summary>
        public readonly string Folder = TestEnvironment.NewFolder();
        public string Path { get { return File("group.groupproj"); } }
        public string File(string relative) { return System.IO.Path.Combine(Folder, relative); }

        public SampleProjectGroup()
        {
            // The group lists both projects by relative path, each in a folder named after it.
            Write("group.groupproj", "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><ItemGroup>" +
                  "<Projects Include=\"app\\app.cbproj\" /><Projects Include=\"lib\\lib.cbproj\" /></ItemGroup></Project>");
            WriteProject("app", "<CppCompile Include=\"main.cpp\" /><None Include=\"util.h\" />");
            WriteProject("lib", "<CppCompile Include=\"calc.cpp\" />");
            Write("app/util.h", "int Twice(int v);\n");
            Write("app/main.cpp", "#include \"util.h\"\nint main(int argc, char* argv[])\n{\n    int x = argc;\n    if (x = 2)\n        return 1;\n    return 0;\n}\n");
            Write("lib/calc.cpp", "int Twice(int a)\n{\n    if (a == a)\n        return a + a;\n    return 0;\n}\n");
        }

        void WriteProject(string name, string items)
        {
            // Config and Platform default to Debug and Win32. Debug sets Cfg_1, and Cfg_1 turns on
            // BCC_AddProjectDirToIncludePath.
            Write(name + "/" + name + ".cbproj", "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
                  "<PropertyGroup><Config Condition=\"'$(Config)'==''\">Debug</Config><Platform Condition=\"'$(Platform)'==''\">Win32</Platform></PropertyGroup>" +
                  "<PropertyGroup Condition=\"'$(Config)'=='Debug' or '$(Cfg_1)'!=''\"><Cfg_1>true</Cfg_1></PropertyGroup>" +
                  "<PropertyGroup Condition=\"'$(Cfg_1)'!=''\"><BCC_AddProjectDirToIncludePath>true</BCC_AddProjectDirToIncludePath></PropertyGroup>" +
                  "<ItemGroup>" + items + "</ItemGroup>" +
                  "<ProjectExtensions><BorlandProject><Platforms><Platform value=\"Win32\">True</Platform></Platforms></BorlandProject></ProjectExtensions></Project>");
        }

        void Write(string relative, string text)
        {
            string path = File(relative);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
        }
    }

    public class RadStudioFixture : IDisposable
    {
        public readonly SampleProjectGroup Sample = new SampleProjectGroup();
        public readonly BdsHost Host;

        /// <summary>
        /// The host starts once, on the group file, before the first test of the class.
        /// </summary>
        public RadStudioFixture() { Host = BdsHost.Start(Sample.Path); }

        public void Dispose()
        {
            // Exit asks the host to stop, and the wait gives it up to 20 seconds.
            Host.Exit();
            Host.WaitForExit(20000);
        }
    }

    public class RadStudioTests : IClassFixture<RadStudioFixture>
    {
        readonly RadStudioFixture fixture;
        BdsHost Host { get { return fixture.Host; } }

        public RadStudioTests(RadStudioFixture fixture) { this.fixture = fixture; }

        DataRow[] Rows()
        {
            DataRow[] rows = null;
            // The rows are copied to an array inside the callback, so the plugin's table is
            // enumerated only from the IDE thread.
            Host.OnIdeThread(() => rows = Plugin.DynamicErrorList.Instance.m_Errors_Table.Rows.Cast<DataRow>().ToArray());
            return rows;
        }

        [Fact]
        public void CheckProjectGroupListsTheAnalyzerFindings()
        {
            Host.RunMenuItem("EvbenorCheckProjectGroupItem");
            Assert.True(Host.WaitForAnalysis(60000));

            // Each row becomes file:line:code and the list is sorted, so the order of rows in the
            // table does not matter.
            Assert.Equal(new[] { "calc.cpp:3:V501", "main.cpp:5:V559" }, Rows().Select(r =>
                Path.GetFileName((string)r[Plugin.TableIndexes.File]) + ":" + r[Plugin.TableIndexes.Line] + ":" + r[Plugin.TableIndexes.ErrorCode]).OrderBy(s => s));
        }

        [Fact]
        public void CheckProjectGroupOnWin64QuotesTheProjectDirectory()
        {
            Host.OnIdeThread(() =>
            {
                // Intermediate files are kept so the .cfg file read below still exists after the
                // run, and only lib switches to Win64. The finally block restores both because the
                // host and its settings are shared with the other tests.
                Plugin.SettingsManager.Instance.Settings.RemoveIntermediateFiles = false;
                Host.Group.Projects.Single(p => p.Name == "lib").CurrentPlatform = "Win64";
            });
            try
            {
                Host.RunMenuItem("EvbenorCheckProjectGroupItem");
                Assert.True(Host.WaitForAnalysis(60000));
            }
            finally
            {
                Host.OnIdeThread(() =>
                {
                    Plugin.SettingsManager.Instance.Settings.RemoveIntermediateFiles = true;
                    Host.Group.Projects.Single(p => p.Name == "lib").CurrentPlatform = "Win32";
                });
            }

            string clParams = File.ReadAllLines(fixture.Sample.File("lib/calc.cpp.EVBENOR-Studio.cfg")).Single(l => l.StartsWith("cl-params="));
            // The cl-params line must hold -iquote, then the lib folder in double quotes, then a
            // space.
            Assert.Contains("-iquote\"" + fixture.Sample.File("lib") + "\" ", clParams);
        }

        [Fact]
        public void EnablingADetectableErrorKeepsLongerCodesDisabled()
        {
            string errors = "V001 V120 V1201 ";
            // Worked example: enabling V120 in "V001 V120 V1201 " removes only the whole code
            // V120. V1201, which begins with the same text, stays.
            Plugin.OptionsPageDetectableErrors.ChangeInErrors(ref errors, "V120", true);
            Assert.Equal("V001 V1201 ", errors);
        }

        [Fact]
        public void CheckCurrentFileRefusesAHeader()
        {
            Host.OnIdeThread(() =>
            {
                Host.OpenFile(fixture.Sample.File("app/util.h"));
                Plugin.DynamicErrorList.Instance.LogModified = false;
            });
            // The item is run without waiting, because the refusal shows a message box. The loop
            // dismisses message boxes every 100 ms, up to 100 times, until one has been seen.
            Host.RunMenuItemAsync("EvbenorCheckCurrentFileItem");
            List<string> shown = new List<string>();
            for (int i = 0; i < 100 && shown.Count == 0; i++, System.Threading.Thread.Sleep(100))
                shown.AddRange(Host.DismissMessageBoxes());

            Assert.Equal(new[] { "The current file is not a C/C++ source file." }, shown);
            // Afterwards the analysis must still report it is done, and no row with a V code may
            // have been added.
            Assert.True(Host.WaitForAnalysis(10000));
            Assert.DoesNotContain(Rows(), r => ((string)r[Plugin.TableIndexes.ErrorCode]).StartsWith("V"));
        }

        [Fact]
        public void BatchCheckWritesTheLogAndExits()
        {
            // A separate group keeps the batch run's files apart from the fixture's folder.
            SampleProjectGroup sample = new SampleProjectGroup();
            string log = sample.File("batch.plog");
            // The argument is ObmeRix.CheckSolution: followed by platform, configuration and log
            // path, separated by |. The process gets up to three minutes to exit.
            using (Process bds = LauncherTests.Mono("bds.exe", "\"" + sample.Path + "\" \"ObmeRix.CheckSolution:Win32|Debug|" + log + "\""))
                Assert.True(bds.WaitForExit(180000), "bds did not exit");

            DataSet report = new DataSet();
            report.ReadXml(log);
            // The log is read as a DataSet. Findings come from the EVBENOR-Studio_Analysis_Log
            // table, and the version in Solution_Path must start with BDS:.
            Assert.Equal(new[] { "V501", "V559" }, report.Tables["EVBENOR-Studio_Analysis_Log"].Rows.Cast<DataRow>()
                .Select(r => (string)r["ErrorCode"]).OrderBy(c => c));
            Assert.StartsWith("BDS:", (string)report.Tables["Solution_Path"].Rows[0]["SolutionVersion"]);
        }

        [Fact]
        public void BatchCheckWithoutALogFileExitsWithoutAsking()
        {
            SampleProjectGroup sample = new SampleProjectGroup();
            // With no third part there is no log path. The process must still exit, and no .plog
            // may appear anywhere in the folder.
            using (Process bds = LauncherTests.Mono("bds.exe", "\"" + sample.Path + "\" \"ObmeRix.CheckSolution:Win32|Debug\""))
                Assert.True(bds.WaitForExit(180000), "bds did not exit");
            Assert.Empty(Directory.GetFiles(sample.Folder, "*.plog", SearchOption.AllDirectories));
        }
    }
}
