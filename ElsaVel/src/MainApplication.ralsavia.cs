/*
 * Reads a log file named by the first command-line argument and opens the IDE recorded in it. The
 * log must hold a Solution_Path record whose first row supplies a solution path and a version
 * string. A version starting with "BDS:" names a registry key under HKEY_CURRENT_USER whose "App"
 * value is started with the solution path and a "plog:" argument. Any other version is looked up
 * as a Visual Studio install folder, and its devenv.exe is started with a command that opens the
 * log. An ArgumentException falls back to the first Visual Studio found from a fixed version list,
 * and other failures end in a message box.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace ElsaVel
{
    class MainApplication
    {
        [STAThread]
        public static void Main()
        {
            // Used only by the ArgumentException fallback, tried in this order, with the first
            // installed one winning; if only 9.0 has an InstallDir, 8.0 yields nothing and the
            // loop stops at 9.0.
            string[] devEnvVersions = new string[]{ "8.0", "9.0", "10.0"};
            try
            {
                // The log file is specified in the first argument.
                if (Environment.GetCommandLineArgs().Length < 2)
                    return;

                // First, let's read the information about solution from the log file.
                DataTable table = new DataTable();
                // The table name and the two columns give ReadXml the shape to match, so rows are
                // read from Solution_Path elements with SolutionPath and SolutionVersion children.
                table.TableName = "Solution_Path";
                table.Columns.Add("SolutionPath", typeof(String));
                table.Columns.Add("SolutionVersion", typeof(String));
                table.ReadXml(Environment.GetCommandLineArgs()[1]);

                if(table.Rows.Count == 0)
                {
                    MessageBox.Show("IDE version information not found in EVBENOR-Studio log file!", "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Column indexes follow the order the columns were added: 0 is the path, 1 is the
                // version.
                string solutionVersion = (String)table.Rows[0][1];
                string solutionPath = (String)table.Rows[0][0];

                if( solutionVersion.StartsWith("BDS:") )
                {
                    // Delphi/C++Builder
                    solutionVersion = solutionVersion.Substring("BDS:".Length);

                    // After the prefix is stripped, the rest of the version string is used
                    // directly as the subkey path under HKEY_CURRENT_USER.
                    string key = @"HKEY_CURRENT_USER\" + solutionVersion;
                    // GetValue returns null when the key is missing and the given empty default
                    // when only the value is missing, so the check below covers both.
                    string devEnv = (string) Registry.GetValue(key, "App", string.Empty);

                    if( string.IsNullOrEmpty(devEnv) )
                    {
                        MessageBox.Show("The version \"" + solutionVersion + "\" of RAD Studio was not found!", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // The path is wrapped in double quotes on the command line below, so a quote
                    // inside it would split the argument.
                    if( solutionPath.IndexOf('"') >= 0 )
                    {
                        MessageBox.Show("The solution path in EVBENOR-Studio log file is not valid!", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    Process proc = new Process();
                    proc.StartInfo.FileName = devEnv;
                    proc.StartInfo.Arguments = "\"" + solutionPath + "\" \"plog:" + Environment.GetCommandLineArgs()[1] + "\"";
                    proc.Start();

                }else
                {
                    // Visual Studio
                    // We need to find where the specified version of Visual Studio is installed.
                    string key = @"HKEY_LOCAL_MACHINE\Software\Microsoft\VisualStudio\" + solutionVersion;
                    // The folder is joined to "devenv.exe" with no separator added.
                    string visualStudioInstallFolder = (string) Registry.GetValue(key, "InstallDir", string.Empty);

                    if( string.IsNullOrEmpty( visualStudioInstallFolder ) )
                    {
                        MessageBox.Show("The version " + (String)table.Rows[0][1] + " of Visual Studio was not found!", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }


                    Process proc = new Process();
                    proc.StartInfo.FileName = visualStudioInstallFolder + "devenv.exe";
                    proc.StartInfo.Arguments = "/command \"ObmeRix.OpenAnalysisReport " + Environment.GetCommandLineArgs()[1] + "\"";
                    proc.Start();
                }
            }
            catch(ArgumentException)
            {
                // We could not gather sufficient information from EVBENOR-Studio log file
                // so we will get any Visual Studio that we could find and
                // load the analyzer report.
                string visualStudioInstallFolder = string.Empty;
                // Stops at the first version whose InstallDir is non-empty; if none has one, the
                // folder stays empty and the error below is shown.
                for(int i = 0; i < devEnvVersions.Length; i++)
                {
                    string key = @"HKEY_LOCAL_MACHINE\Software\Microsoft\VisualStudio\" + devEnvVersions[i];
                    visualStudioInstallFolder = (string) Registry.GetValue(key, "InstallDir", string.Empty);

                    if( ! string.IsNullOrEmpty( visualStudioInstallFolder ) )
                        break;
                }

                if( string.IsNullOrEmpty( visualStudioInstallFolder ) )
                {
                    MessageBox.Show("Can't find any Visual Studio version supported by EVBENOR-Studio!", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Process proc = new Process();
                proc.StartInfo.FileName = visualStudioInstallFolder + "devenv.exe";
                // Index 1 exists here because the method returned earlier when fewer than two
                // arguments were given.
                proc.StartInfo.Arguments = "/command \"ObmeRix.OpenAnalysisReport " + Environment.GetCommandLineArgs()[1] + "\"";
                proc.Start();
            }
            catch(XmlException)
            {
                // Raised when the log file is not well-formed XML.
                MessageBox.Show("The file is not a valid EVBENOR-Studio log file!");
            }
            catch(Exception exc)
            {
                // The exception type name is used as the caption.
                MessageBox.Show(exc.Message, exc.GetType().ToString(),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
