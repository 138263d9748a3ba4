/*
 * Exercises the ObmeRix plugin without an IDE: settings survive a save and a load, analyzer output
 * lines become rows in the error list's table and grid, and a report saved as a .plog loads back
 * with its solution entry. Tests build analyzer lines with Line and start from NewErrorList, which
 * reuses the one DynamicErrorList instance and empties it, so rows left by an earlier test cannot
 * be counted.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BelraVex.ObmeRix;
using Xunit;

namespace BelraVex.Tests
{
    public class PackageTests
    {
        /// <summary>
        /// Runs once, before the first test of this class and before any use of its static members.
        /// </summary>
        static PackageTests()
        {
            TestEnvironment.NewFolder();
        }

        /// <summary>
        /// Builds one analyzer line of thirteen fields joined by &lt;#~&gt;: marker, trial, line,
        /// file, severity, code, message, false-alarm flag, level, three lines of code and an empty
        /// last field, so the text ends with the separator. For example, Line("", 12, ...) puts
        /// "12" in the third field.
        /// </summary>
        static string Line(string trial, int line, string file, string code, string message, bool falseAlarm, int level)
        {
            string[] fields = { "EVBENOR-ERROR", trial, line.ToString(), file, "warning", code, message,
                                falseAlarm ? "true" : "false", level.ToString(), "int a;", "if (a = b)", "}", "" };
            return string.Join("<#~>", fields);
        }

        static DynamicErrorList NewErrorList()
        {
            // Reuses the existing instance if there is one, and otherwise creates it.
            DynamicErrorList list = DynamicErrorList.Instance ?? new DynamicErrorList();
            list.ClearErrorList();
            return list;
        }

        [Fact]
        public void SettingsRoundTripThroughExportAndImport()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "exported.xml");
            ApplicationSettings settings = SettingsManager.Instance.Settings;
            settings.ThreadCount = 7;
            settings.UserName = "someone";
            SettingsManager.Instance.Save(file);

            // The values are changed between Save and Load, so the asserts below pass only if Load
            // read them back from the file.
            settings.ThreadCount = 1;
            settings.UserName = string.Empty;
            SettingsManager.Instance.Load(file);

            Assert.Equal(7, SettingsManager.Instance.Settings.ThreadCount);
            Assert.Equal("someone", SettingsManager.Instance.Settings.UserName);
            // An export never writes the licence file.
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(file), "EVBENOR-Studio.lic")));
        }

        [Fact]
        public void AnalyzerOutputBecomesRowsWithTrialAndFalseAlarmFlags()
        {
            DynamicErrorList list = NewErrorList();
            List<ErrorInfo> infos = new List<ErrorInfo>
            {
                Utility.GetErrorInfo(Line("", 12, "/src/a.cpp", "V559", "Suspicious assignment", false, 2), "/src/a.cpp", "p"),
                Utility.GetErrorInfo(Line("EVBENOR-TRIAL", 30, "/src/b.cpp", "V501", "Identical operands", true, 1), "/src/b.cpp", "p"),
                Utility.GetErrorInfo("the analyzer crashed", "/src/c.cpp", "p"),
            };
            // The same message twice is kept once.
            infos.Add(Utility.GetErrorInfo(Line("", 12, "/src/a.cpp", "V559", "Suspicious assignment", false, 2), "/src/a.cpp", "p"));
            // Four infos go in, and the repeated V559 line is dropped, leaving three rows.
            list.UpdateEVBENORErrorList(infos);

            DataRow[] rows = list.m_Errors_Table.Rows.Cast<DataRow>().ToArray();
            Assert.Equal(3, rows.Length);
            DataRow assignment = rows.Single(r => (string)r[TableIndexes.ErrorCode] == "V559");
            Assert.Equal(12, assignment[TableIndexes.Line]);
            // Level is stored as an unsigned integer, so the expected value is written as 2u,
            // because an int 2 would not compare equal to the boxed uint.
            Assert.Equal(2u, assignment[TableIndexes.Level]);
            Assert.Equal("a.cpp", assignment[TableIndexes.ShortFile]);
            Assert.False((bool)assignment[TableIndexes.Trial]);
            DataRow trial = rows.Single(r => (string)r[TableIndexes.ErrorCode] == "V501");
            Assert.True((bool)trial[TableIndexes.Trial]);
            Assert.True((bool)trial[TableIndexes.FalseAlarm]);
            DataRow plain = rows.Single(r => (string)r[TableIndexes.ErrorCode] == "");
            Assert.Equal(1, plain[TableIndexes.Line]);
            Assert.Equal(0u, plain[TableIndexes.Level]);

            // The grid shows the trial text, not the line number, for the trial message.
            SourceGrid.DataGrid grid = list.EVBENORErrorList;
            // The column is found by its bound property name and then by position, because the
            // cell context needs both a row index and a column index.
            SourceGrid.DataGridColumn lineColumn = Enumerable.Range(0, grid.Columns.Count).Select(i => grid.Columns[i])
                .Single(c => c.PropertyName == DataColumnNames.ErrorListLine);
            int column = Enumerable.Range(0, grid.Columns.Count).Single(i => grid.Columns[i] == lineColumn);
            List<object> shown = new List<object>();
            for (int row = 1; row < grid.Rows.Count; row++)
                shown.Add(lineColumn.DataCell.Model.ValueModel.GetValue(new SourceGrid.CellContext(grid, new SourceGrid.Position(row, column), lineColumn.DataCell)));
            Assert.Contains("12", shown);
            Assert.DoesNotContain("30", shown);
        }

        [Fact]
        public void ReportSavedAsPlogLoadsBack()
        {
            DynamicErrorList list = NewErrorList();
            list.SetCurrentSolutionPath("/work/x.sln", "9.0");
            list.UpdateEVBENORErrorList(new List<ErrorInfo>
            {
                Utility.GetErrorInfo(Line("", 5, "/src/a.cpp", "V501", "Identical operands", false, 1), "/src/a.cpp", "p"),
                Utility.GetErrorInfo(Line("", 9, "/src/a.cpp", "V559", "Suspicious assignment", false, 2), "/src/a.cpp", "p"),
            });
            string plog = Path.Combine(TestEnvironment.NewFolder(), "report.plog");
            list.SaveXMLLog(plog);
            // Saving makes the saved file the list's current log.
            Assert.Equal(plog, list.CurrentLogFile);

            list.ClearErrorList();
            list.LoadXMLLog(plog);

            Assert.Equal(new[] { "V501", "V559" }, list.m_Errors_Table.Rows.Cast<DataRow>()
                .Select(r => (string)r[TableIndexes.ErrorCode]).OrderBy(c => c).ToArray());
            // ElsaVel reads the solution entry back the way it does here.
            DataTable table = new DataTable("Solution_Path");
            // A table named Solution_Path with these two string columns takes only the matching
            // element of the report when it reads the XML.
            table.Columns.Add("SolutionPath", typeof(string));
            table.Columns.Add("SolutionVersion", typeof(string));
            table.ReadXml(plog);
            Assert.Equal("/work/x.sln", table.Rows[0][0]);
            Assert.Equal("9.0", table.Rows[0][1]);
        }
    }
}
