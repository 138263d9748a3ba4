/*
 * Runs static analysis of Visual C++ source files from inside Visual Studio. Commands from the
 * toolbar, the solution explorer, incremental builds or a command-line parameter each start an STA
 * worker thread. That thread gathers eligible C++ project items through the IDE hierarchy and
 * hands them to ProcessFiles. ProcessFiles writes a cfg file per source, runs the analyzer
 * executable on a bounded set of worker threads, parses each process's captured output into
 * ErrorInfo rows for the error-list pane, and ends with a finish stage per project database.
 * Progress dialogs run on their own message-loop threads and are driven only through BeginInvoke,
 * while the configuration-pattern cache, the per-project database table and the spawned process
 * IDs are shared fields. The class also adds or removes false-alarm marks in source lines, loads
 * and saves logs, and compares the installed version with a remote version file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.VCProjectEngine;
using Microsoft.Win32;
using BelraVex.ObmeRix.Properties;
using BelraVex.ObmeRix.SourceGrid;
using Thread = System.Threading.Thread;
using Process = System.Diagnostics.Process;
using Microsoft.VisualStudio.Shell.Interop;

namespace BelraVex.ObmeRix
{
	public class Application
	{
		/// <summary>
		/// Filter for the log file dialogs; LoadLog appends an all-files entry to it so raw
		/// analyzer output can be opened as well.
		/// </summary>
		public const string Filter = "Log files (*.plog)|*.plog";

		/// <summary>
		/// Reloaded at the start of every ProcessFiles run; its registration state decides whether
		/// a trial-code line goes into each cfg file, and a Timeout state makes LicenseExpired stop
		/// the command.
		/// </summary>
		public LicenseInfo LicenseInfo = new LicenseInfo ();

		/// <summary>
		/// Tells ProcessLine whether to append the "//-code" false-alarm mark to a source line or
		/// to strip it.
		/// </summary>
		public enum ProcessLineCommand
		{
			Insert = 0,
			Remove = 1
		}

		/// <summary>
		/// Cache from project UniqueName to its active "Configuration|Platform" pattern, filled by
		/// GetConfigurationPattern; every enumeration entry point clears it first, so a
		/// configuration switched between runs is read again.
		/// </summary>
		public Hashtable PatternsForActiveConfigurations = new Hashtable();
		/// <summary>
		/// Maps a project name to a temporary analyzer database file, created by PrepareThreadTask
		/// on first use in a run; all tasks of that project share the path, and EVBENORFinishKey
		/// finishes, deletes and forgets each entry.
		/// </summary>
		private Hashtable AnalyzerDBFiles = new Hashtable();
		private string[] SupportedMSVC = new string[] { "8.0", "9.0", "10.0" };

		/// <summary>
		/// One analyzer run for one source file: the intermediate paths, the command line, the
		/// worker thread executing it, and the captured output and exit code that ProcessFiles
		/// reads once the thread has been joined.
		/// </summary>
		public class ThreadTask
		{
			public Thread m_Thread;
			/// <summary>
			/// Intermediate paths derived from the source path by the Generate* helpers;
			/// m_iFilename is also compared by ProcessFiles to keep two sources with the same .i
			/// name from running at the same time.
			/// </summary>
			public string m_cmdFilename;
			public string m_clcmdFilename;
			public string m_clcfgFilename;
			public string m_iFilename;
			public string m_cfgFilename;
			public string m_analyzerCommandLine;
			public string fileName;
			public string projectName;
			/// <summary>
			/// Index of the file in ProcessFiles' filtered list, kept so a Clang run that exits
			/// with code 2 in dual mode can be relaunched on the same item with the Visual C++
			/// preprocessor.
			/// </summary>
			public int ProjectItemIndex;
			/// <summary>
			/// Exit code of the analyzer process, stored by RunObmeRixExe after the process has
			/// ended; dual mode reads it to decide on a relaunch.
			/// </summary>
			public int EVBENORExitCode;
			public PreprocessorEnum PreprocessedBy;
			//----------------------------------------------
			public string strStandardError = string.Empty;
			public string strStandardOutput = string.Empty;

			/// <summary>
			/// Attached to the process's ErrorDataReceived event; the final event of the stream
			/// carries null data and, like empty lines, adds nothing.
			/// </summary>
			public void ProcessStdErr (object sendingProcess, DataReceivedEventArgs outLine)
			{
				bool lockWasTaken = false;
				object temp = strStandardError;

				try {
					Monitor.Enter (temp, ref lockWasTaken);
					if (!string.IsNullOrEmpty (outLine.Data)) {
						strStandardError += outLine.Data + "\r\n";
					}
				} finally {
					if (lockWasTaken)
						Monitor.Exit (temp);
				}
			}

			/// <summary>
			/// Counterpart of ProcessStdErr for OutputDataReceived, appending to the
			/// standard-output text instead.
			/// </summary>
			public void ProcessStdOut (object sendingProcess, DataReceivedEventArgs outLine)
			{
				bool lockWasTaken = false;
				object temp = strStandardOutput;
				try {
					Monitor.Enter (temp, ref lockWasTaken);
					if (!string.IsNullOrEmpty (outLine.Data)) {
						strStandardOutput += outLine.Data + "\r\n";
					}
				} finally {
					if (lockWasTaken)
						Monitor.Exit (temp);
				}
			}
		}

		/// <summary>
		/// COM message-filter interface declared for interop; PreserveSig keeps each method's
		/// HRESULT as the int return value instead of turning failures into exceptions.
		/// </summary>
		[ComImport, InterfaceType (ComInterfaceType.InterfaceIsIUnknown), Guid ("00000016-0000-0000-C000-000000000046")]
		public interface IMessageFilter
		{
			[MethodImpl (MethodImplOptions.PreserveSig)]
			int HandleInComingCall (int dwCallType, IntPtr hTaskCaller,
				int dwTickCount, IntPtr lpInterfaceInfo);

			[MethodImpl (MethodImplOptions.PreserveSig)]
			int RetryRejectedCall (IntPtr hTaskCallee,
				int dwTickCount, int dwRejectType);

			[MethodImpl (MethodImplOptions.PreserveSig)]
			int MessagePending (IntPtr hTaskCallee, int dwTickCount,
				int dwPendingType);
		}

		/// <summary>
		/// Thrown by GetConfigurationPattern when the active configuration still cannot be read
		/// after one retry; ProcessInternalError recognizes it and shows a short configuration
		/// message instead of a full exception report.
		/// </summary>
		public class InvalidConfigurationException : Exception
		{
			private Project Project;

			public InvalidConfigurationException (Project project)
			{
				this.Project = project;
			}

			/// <summary>
			/// Falls back to "current" when no project was supplied, so the message still reads
			/// naturally.
			/// </summary>
			public string GetProjectName ()
			{
				if (Project == null) {
					return "current";
				}

				return Project.Name;
			}
		}

		/// <summary>
		/// Set by the constructor when a process whose name contains the self-tester name runs
		/// under the current user.
		/// </summary>
		public bool m_InSelfTestingMode = false;
		/// <summary>
		/// Both dialogs are created on their own threads by DialogThread and
		/// ProjectsProgressThread; from here they are only reached through BeginInvoke calls and
		/// flag reads.
		/// </summary>
		private ExecutionDlg dlg = null;
		private ProjectsProgress PrjDlg = null;

		/// <summary>
		/// Threads that run the two dialogs' message loops; each is replaced by a new thread every
		/// time its dialog is created.
		/// </summary>
		private Thread DialogThreadObject;
		private Thread ProjectProgressThread;

		//Used for parsing the output from pre-programming mode (i.e. - raw output without corresponding log file)
		private Thread OutputParsingThread;

		//Start progress dialog
		private ManualResetEvent initEvent;
		//Statrt Projects Dialog
		private ManualResetEvent initEvent_PrDlg;
		//Stop if exception occured
		private bool ProcessInternalErrorFlag;
		//Only one update check per session
		private bool AlreadyUpdateChecked = false;

		//EVBENOR Threads list
		private List<ThreadTask> EVBENORThreads = new List<ThreadTask>();
		//For kill functional
		private List<int> CurrentEVBENORProcesses = new List<int>();
		//Name of "Build" command on different locales
		private string LocalizedBuildName = string.Empty;
		//Do not check compile/link time of CPP files in incremental mode
		public bool AllowIncrementalAnalysis = true;
		//Is gui mode tester activated?
		public bool GUITestMode = false;

		//Check if project x64 compiler is installed
		private bool IsX64CompilerInstalled (Project project)
		{
			EnvDTE.ConfigurationManager projMgr = null;
			try {
				projMgr = project.ConfigurationManager;
			} catch (Exception) {
			}

			// A project whose configuration manager cannot be read counts as having the compiler,
			// so this check never blocks such projects.
			if (projMgr == null) {
				return true;
			}

			var supportedPlatforms = (Array) projMgr.SupportedPlatforms;
			// An empty platform list means no platform is available at all, reported as not
			// installed.
			if (supportedPlatforms.Length == 0) {
				return false;
			}

			bool IsInstalled = false;
			// True as soon as one supported platform equals the x64 platform name from resources;
			// the comparison is exact and case-sensitive.
			foreach (string platform in supportedPlatforms) {
				if (platform.Equals (Resources.PlatformX64)) {
					IsInstalled = true;
					break;
				}
			}

			return IsInstalled;
		}

		//Check if x64 or ia64 architecture is selected for project
		private bool IsX64PlatformActive (Project project)
		{
			EnvDTE.ConfigurationManager projMgr = null;
			try {
				projMgr = project.ConfigurationManager;
			} catch (Exception) {
			}

			// As in IsX64CompilerInstalled, an unreadable manager counts as 64-bit active, which
			// sends CanCheckProject on to the compiler check.
			if (projMgr == null) {
				return true;
			}

			Configuration conf = null;
			try {
				conf = projMgr.ActiveConfiguration;
			} catch (System.ArgumentException) {
				LogInvalidConfigurationException (project.Name);
			} catch (Exception) {
			}

			if (conf == null) {
				return true;
			}

			try {
				string currentPlatform = conf.PlatformName;

				// Both the x64 and the Itanium platform names count as 64-bit; any other platform,
				// or an exception reading the name, gives false.
				if (currentPlatform.Equals (Resources.PlatformX64) || currentPlatform.Equals (Resources.PlatformItanium)) {
					return true;
				}

			} catch (Exception) {
			}

			return false;
		}

		// Check if project can be run
		private DialogResult CanCheckProject (Project project)
		{
			// Returns only Yes or Cancel: Cancel when a 64-bit platform is active but x64 is
			// missing from the supported platforms, after telling the user to install the
			// compiler.
			if (IsX64PlatformActive (project)) {
				if (IsX64CompilerInstalled (project)) {
					return DialogResult.Yes;
				}

				Utility.InformationMessage (Resources.InstallX64Compiler);
				return DialogResult.Cancel;
			}

			return DialogResult.Yes;
		}

		//Checks if EVBENOR self-testing software is activated
		private void CheckSelfTestingMode ()
		{
			// Matches by substring of the process name and by owner, so a self-tester started by
			// another user on the same machine does not switch this instance into self-testing
			// mode.
			m_InSelfTestingMode = IsProcessOpen ("Viva64SelfTesterGUI");
		}

		public Application ()
		{
			// Constructing the class already runs a WMI owner query for every running process
			// whose name matches the self-tester name.
			CheckSelfTestingMode ();
		}

		public string GetProcessOwner (int processId)
		{
			// WMI query for the one process with this ID; GetOwner fills the first output slot
			// with the user name and the second with the domain, and returns 0 on success.
			string query = "Select * From Win32_Process Where ProcessID = " + processId;

			string owner = null;

			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher (query))
			using (ManagementObjectCollection processList = searcher.Get ()) {
				string[] argList;

				int returnVal;

				foreach (ManagementObject obj in processList) {
					argList = new string[] { string.Empty, string.Empty };

					returnVal = Convert.ToInt32 (obj.InvokeMethod ("GetOwner", argList));
					if (returnVal == 0) {
						owner = argList [0];
						break;
					}
				}
			}

			// An exited process, or one whose owner cannot be read, gives the "NO OWNER"
			// placeholder instead of null, so IsProcessOpen can lower-case the result without a
			// check.
			if (owner == null) {
				return "NO OWNER";
			}

			return owner;
		}

		private bool IsProcessOpen (string name)
		{
			// go through all processes,take note that the process names do not contain ".exe" extension
			foreach (Process clsProcess in Process.GetProcesses()) {
				if (clsProcess.ProcessName.Contains (name)) {
					// The owner test is a case-insensitive substring test: owner "Builder" matches
					// Environment.UserName "builder".
					if (GetProcessOwner (clsProcess.Id).ToLower ().Contains (Environment.UserName.ToLower ())) {
						return true;
					}
				}
			}

			return false;
		}

		public void ExecuteDTECommand (string command)
		{
			// Runs a named IDE command through DTE.ExecuteCommand; the two-argument overload
			// passes its argument, used to choose a solution configuration or platform.
			ObmeRix.DTE.ExecuteCommand (command, string.Empty);
		}

		public void ExecuteDTECommand (string command, string arg)
		{
			ObmeRix.DTE.ExecuteCommand (command, arg);
		}

		public void SaveAllFiles ()
		{
			ExecuteDTECommand ("File.SaveAll");
		}

		public void SaveSelectedFiles ()
		{
			ExecuteDTECommand ("File.SaveSelectedItems");
		}

		/// <summary>
		/// Starts a new thread in the requested apartment and returns at once; the analysis
		/// commands pass STA, which WinForms dialogs such as OpenFileDialog require.
		/// </summary>
		private void RunCommandInThread (ThreadStart threadDelegate, ApartmentState ApState)
		{
			Thread newThread = new Thread (threadDelegate);
			newThread.SetApartmentState (ApState);
			newThread.Start ();
		}

		/// <summary>
		/// Packs the parameter and the incremental flag into a two-element object[];
		/// ProcessSolutionInternal(object) and LoadXMLLog receive that array as their single
		/// argument.
		/// </summary>
		private void RunCommandInThreadWithParam (ParameterizedThreadStart threadDelegate, string param, bool IsIncremental, ApartmentState ApState)
		{
			Thread newThread = new Thread (threadDelegate);
			object[] MyParam = { param, IsIncremental };
			newThread.SetApartmentState (ApState);
			newThread.Start (MyParam);
		}

		/// <summary>
		/// Three routes: an incremental run starts at once with the given parameter; an empty
		/// parameter is the toolbar case, which first offers to save a modified log and stops on
		/// Cancel; any other parameter is the command-line form and skips the prompt.
		/// </summary>
		public void ProcessSolution (string param, bool IncrementalBuild)
		{
			if (IncrementalBuild) {
				RunCommandInThreadWithParam (ProcessSolutionInternal, param, IncrementalBuild, ApartmentState.STA);
				return;
			}

			if (string.IsNullOrEmpty (param)) {
				if (ObmeRix.EVBENORErrorList_pane != null && ObmeRix.EVBENORErrorList_pane.control.LogModified) {
					if (!IncrementalBuild && !ObmeRix.StartedAsIncremental) {
						DialogResult result = Utility.QuestionMessageWithCancel (Resources.SaveLogOnShutdown);

						if (result == DialogResult.Cancel) {
							return;
						}

						if (result == DialogResult.Yes) {
							SaveCurrentLog ();
						}
					}
				}

				RunCommandInThread (ProcessSolutionInternal, ApartmentState.STA);
			} else {
				RunCommandInThreadWithParam (ProcessSolutionInternal, param, IncrementalBuild, ApartmentState.STA);
			}
		}

		/*
		 * Called from toolbar button
		 */

		private void ProcessSolutionInternal ()
		{
			// Toolbar variant: an empty parameter and a false incremental flag make the worker run
			// with no command-line fields.
			object[] MyParam = { string.Empty, false };
			ProcessSolutionInternal (MyParam);
		}

		/// <summary>
		/// Accepts only rooted paths with a .c, .cc, .cpp or .cxx extension in any case; each
		/// rejected line is written to the error list with its reason, and a path with illegal
		/// characters is reported with the ArgumentException text.
		/// </summary>
		private bool StringIsCPPFile (string line)
		{
			try {
				if (string.IsNullOrEmpty (line)) {
					return false;
				}

				string ext = Path.GetExtension (line);
				if (!string.IsNullOrEmpty (ext)) {
					ext = ext.ToLower ();
					if (ext.Equals (".c") || ext.Equals (".cc") || ext.Equals (".cpp") || ext.Equals (".cxx")) {
						// A relative entry such as "src\a.cpp" is logged as not rooted and
						// rejected, while "C:\src\a.h" falls through to the not-C++ message.
						if (!Path.IsPathRooted (line)) {
							LogMessageFromExtension (string.Empty, string.Format (Resources.CPPFileIsNotRooted, line), string.Empty);
							return false;
						}

						return true;
					}
				}

				LogMessageFromExtension (string.Empty, string.Format (Resources.LineIsNotCpp, line), string.Empty);
				return false;
			} catch (ArgumentException ex) {
				LogMessageFromExtension (string.Empty, ex.Message + " " + line, string.Empty);
				return false;
			} catch (Exception ex) {
				Utility.ErrorMessage (ex.Message, string.Empty);
				return false;
			}
		}

		//Leaves only those files that exists in project
		private List<ProjectItem> SyncWithExternalFileList (string path, List<ProjectItem> ProjectFiles)
		{
			// The result keeps the order of the list file and holds each project item once; a
			// listed path that matches no item is logged and skipped, so only files both listed
			// and collected are analysed.
			List<ProjectItem> result = new List<ProjectItem> ();

			try {
				using (StreamReader sr = new StreamReader (path)) {
					string line;

					// Read lines from the file until the end of
					// the file is reached.
					while ((line = sr.ReadLine ()) != null) {
						// Whitespace is trimmed before quotes, so a line holding "C:\src\a.cpp" in
						// quotes with spaces around it becomes C:\src\a.cpp.
						line = line.Trim ();
						line = line.Trim ('"');

						if (StringIsCPPFile (line)) {
							//Check if exists
							bool found = false;
							foreach (ProjectItem item in ProjectFiles) {
								string filename = item.get_FileNames (1);
								FileInfo NewFileInfo = new FileInfo (line);
								FileInfo ItemFileInfo = new FileInfo (filename);

								// Paths are compared after FileInfo expansion and ignoring case,
								// so C:\Src\..\Src\A.CPP matches an item stored as c:\src\a.cpp.
								if (NewFileInfo.FullName.Equals (ItemFileInfo.FullName, StringComparison.OrdinalIgnoreCase)) {
									if (!result.Contains (item)) {
										result.Add (item);
									}

									found = true;
								}
							}

							if (!found) {
								LogMessageFromExtension (string.Empty, string.Format (Resources.CppFileNotFound, line), string.Empty);
							}
						}
					}
				}
			} catch (FileNotFoundException) {
				// A missing or unreadable list shows an error box and yields whatever was
				// collected so far, never an exception.
				Utility.ErrorMessage (string.Format (Resources.ExternalListNotFound, path), string.Empty);
			} catch (Exception ex) {
				Utility.ErrorMessage (ex.Message, string.Empty);
			}

			return result;
		}

		/// <summary>
		/// Closes Visual Studio through File.Exit and then waits one second before the caller
		/// returns; command-line runs end this way on success and on early failures.
		/// </summary>
		private void SilentExit ()
		{
			ExecuteDTECommand ("File.Exit");
			Thread.Sleep (1000);
		}

		private void ProcessSolutionInternal (object data)
		{
			// data is the two-element array built by RunCommandInThreadWithParam or by the
			// parameterless overload: the parameter string first, the incremental flag second.
			string param = (string) ((object[]) (data)) [0];
			bool IncrementalBuild = (bool) ((object[]) (data)) [1];

			ObmeRix.StartedAsIncremental = IncrementalBuild;

			string ExternalFileList = string.Empty;
			try {
				ObmeRix.InteractiveMode = SystemInformation.UserInteractive;

				bool InteractiveCopy = ObmeRix.InteractiveMode;

				// A non-empty parameter is the command-line form, e.g.
				// "X64|Release|C:\out\r.plog|C:\list.txt|Clang"; with that, exception texts go to
				// C:\out\r.plog.exception_messages.txt.
				if (!string.IsNullOrEmpty (param)) {
					//This is "----checksolution" command
					Utility.RunFromCommandLine = !string.IsNullOrEmpty (param);

					//Exceptions are going to be stored here
					Utility.ExceptionsLogName = GetLogFileFromParam (param) + ".exception_messages.txt";
				}

				if (ObmeRix.EVBENORErrorList_pane != null) {
					ObmeRix.EVBENORErrorList_pane.control.ClearErrorList ();
				}

				bool ParamsOK = true;

				// Everything from the update check to ProcessFiles runs inside the
				// ProcessingStarted scope, whose SolutionHasBeenChanged and
				// ProjectItemsHaveBeenChanged flags later steps read to abort or to explain
				// failures.
				using (new ProcessingStarted()) {
					// Update checks run only interactively; if the user accepts an update,
					// NeedUpdate starts the updater and returns true, which ends this command.
					if (!Utility.RunFromCommandLine && NeedUpdate (false)) {
						return;
					}

					if (LicenseExpired ()) {
						return;
					}

					EnvDTE80.Solution2 solution = ObmeRix.DTE.Solution as Solution2;

					if (!solution.IsOpen) {
						Utility.WarningMessage (Resources.SolutionNotOpen);
						return;
					}

					EnvDTE.Projects projectsForAnalysis = solution.Projects;
					if (projectsForAnalysis.Count == 0) {
						return;
					}

					// The whole solution is refused while any project of the matched type is
					// loaded, before any file is gathered.
					if (IntelCPPProjectsPresentInSolution ()) {
						Utility.InformationMessage (Resources.IntelProjectsPresent);
						return;
					}

					if (Utility.RunFromCommandLine) {
						//Check platform and configuration parameters
						string platform = GetPlatformFromParam (param);

						// A platform field of "0" is rejected outright and Visual Studio is
						// closed.
						if (platform == "0") {
							Utility.InformationMessage (Resources.IncorrectParametersForCheckSolution);
							SilentExit ();
							return;
						}

						string configuration = GetConfigurationFromParam (param);

						// An unknown configuration or platform does not exit here: ParamsOK
						// becomes false, analysis is skipped, and the tail below closes Visual
						// Studio without writing a log.
						if (!SetPlatfromAndConfiguration (platform, configuration)) {
							ParamsOK = false;
						}

						ExternalFileList = GetExternalFileListPath (param);

						if (!string.IsNullOrEmpty (ExternalFileList)) {
							if (!File.Exists (ExternalFileList)) {
								Utility.ErrorMessage (string.Format (Resources.ExternalListNotFound, ExternalFileList), string.Empty);
								SilentExit ();
								return;
							}
						}
					}

					if (ParamsOK) {
						if (!IncrementalBuild) {
							ExecuteDTECommand ("ObmeRix.ShowObmeRixOutputWindow");
						}

						if (InteractiveCopy) {
							CreateThreadAndPrjectProgressDialog (IncrementalBuild);
							SetProjectProgressDialogCount (projectsForAnalysis.Count);
						}

						SaveAllFiles ();

						List<ProjectItem> allFiles = new List<ProjectItem> ();

						// False means the project dialog was closed or enumeration threw; the
						// command then ends, closing Visual Studio in command-line mode.
						if (!GetFilesForAnalysisForSolution (allFiles, InteractiveCopy)) {
							if (InteractiveCopy) {
								FinishProjectProgressDialog ();
							}

							if (Utility.RunFromCommandLine) {
								SilentExit ();
							}

							return;
						}

						if (InteractiveCopy) {
							FinishProjectProgressDialog ();
						}

						// The external list only narrows the collected files; it cannot add files
						// that the solution walk did not find.
						if (Utility.RunFromCommandLine && !string.IsNullOrEmpty (ExternalFileList)) {
							allFiles = SyncWithExternalFileList (ExternalFileList, allFiles);
						}

						PreprocessorEnum currPreprocessor = SettingsManager.Instance.Settings.Preprocessor;
						// On the command line the fifth field overrides the preprocessor setting,
						// falling back to the setting when the field is absent or unrecognized.
						if (Utility.RunFromCommandLine) {
							currPreprocessor = GetPreprocessorFromParam (param);
						}

						ProcessFiles (allFiles, InteractiveCopy, Utility.RunFromCommandLine,
							IncrementalBuild, currPreprocessor);
					}
				}

				// Command-line runs always end by closing Visual Studio; the XML log is written to
				// the third field's path only when the parameters were valid.
				if (Utility.RunFromCommandLine) {
					if (ParamsOK) {
						string logName = GetLogFileFromParam (param);
						ObmeRix.EVBENORErrorList_pane.control.SaveXMLLog (logName);
					}

					SilentExit ();
				}
			} catch (Exception ex) {
				// Errors raised while Visual Studio is shutting down are dropped instead of
				// reported.
				if (!VisualStudioWantShutdown ()) {
					ProcessInternalError (ex);
				}
			}
		}

		/// <summary>
		/// Returns field i of the quoted, '|'-separated parameter, trimmed. Only 3 to 5 fields are
		/// valid, and an index past the fields present gives an empty string without a message, so
		/// optional fields can be left out. Example: "X64|Debug|r.plog" gives "r.plog" for index 2
		/// and an empty string for index 3, while a parameter with 2 or 6 fields shows the
		/// incorrect-parameters message and returns empty.
		/// </summary>
		private string ParseCheckSolutionParam (string param, int i)
		{
			string trimmed = param.Trim ('"', ' ');
			string[] fields = trimmed.Split ('|');

			if (fields == null) {
				return string.Empty;
			}

			if (fields.Length == 3 || fields.Length == 4 || fields.Length == 5) {
				if (i >= 0 && i < 5) {
					if (i + 1 > fields.Length) {
						return string.Empty;
					}

					string field = fields [i];
					field = field.Trim ();
					return field;
				}
			}

			Utility.InformationMessage (Resources.IncorrectParametersForCheckSolution);
			return string.Empty;
		}

		private string GetPlatformFromParam (string param)
		{
			//	--checksolution X64 | Debug | Log.plog|filelist.txt
			return ParseCheckSolutionParam (param, 0);
		}

		private string GetConfigurationFromParam (string param)
		{
			// Same validation as ParseCheckSolutionParam, written out for index 1; once the field
			// count is accepted, the configuration field is always present.
			string trimmed = param.Trim ('"', ' ');
			string[] fields = trimmed.Split ('|');

			if (fields == null) {
				return string.Empty;
			}

			if (fields.Length == 3 || fields.Length == 4 || fields.Length == 5) {
				string configuration = fields [1];
				configuration = configuration.Trim ();
				return configuration;
			}

			Utility.InformationMessage (Resources.IncorrectParametersForCheckSolution);
			return string.Empty;
		}

		private string GetExternalFileListPath (string param)
		{
			//	--checksolution X64 | Debug | Log.plog|filelist.txt
			return ParseCheckSolutionParam (param, 3);
		}

		private PreprocessorEnum GetPreprocessorFromParam (string param)
		{
			//	--checksolution X64 | Debug | Log.plog|filelist.txt|Clang
			string preStr = ParseCheckSolutionParam (param, 4);

			PreprocessorEnum result = SettingsManager.Instance.Settings.Preprocessor;

			// Names match ignoring case: "clang" gives Clang, "visualcpp" gives VisualCPP, and
			// both "VisualCPPAfterClang" and "Dual" give the combined mode; anything else keeps
			// the configured preprocessor.
			if (string.IsNullOrEmpty (preStr)) {
				return result;
			}

			if (preStr.Equals ("Clang", StringComparison.CurrentCultureIgnoreCase)) {
				return PreprocessorEnum.Clang;
			}

			if (preStr.Equals ("VisualCPP", StringComparison.CurrentCultureIgnoreCase)) {
				return PreprocessorEnum.VisualCPP;
			}

			if (preStr.Equals ("VisualCPPAfterClang", StringComparison.CurrentCultureIgnoreCase)
				|| preStr.Equals ("Dual", StringComparison.InvariantCultureIgnoreCase)) {
				return PreprocessorEnum.VisualCPPAfterClang;
			}

			return result;
		}

		private bool SetPlatfromAndConfiguration (string platform, string configuration)
		{
			SolutionConfigurations scs = ObmeRix.DTE.Solution.SolutionBuild.SolutionConfigurations;

			bool ConfigurationFound = false;
			// Solution configurations form a 1-based DTE collection; the name must match exactly,
			// case included.
			for (int i = 1; i <= scs.Count; i++) {
				EnvDTE.SolutionConfiguration sc = scs.Item (i);

				if (sc.Name == configuration) {
					ConfigurationFound = true;
					break;
				}
			}

			if (!ConfigurationFound) {
				Utility.InformationMessage (string.Format (Resources.ConfigurationNotFound, configuration));
				return false;
			}

			// The switch goes through the same IDE command as the toolbar's configuration box, and
			// a fixed one-second pause follows before the platform is handled.
			ExecuteDTECommand ("Build.SolutionConfigurations", configuration);
			Thread.Sleep (1000);

			List<string> Platforms = new List<string> (new string[] { Resources.PlatformWin32.ToLower (), Resources.PlatformX64.ToLower (), Resources.PlatformItanium.ToLower (), Resources.PlatformARMV4.ToLower () });

			bool PlatformFound = false;
			foreach (string p in Platforms) {
				// Platform acceptance is a case-insensitive substring test against the four known
				// names, so any value that contains one of them is accepted and passed on to the
				// IDE unchanged.
				if (platform.ToLower ().Contains (p)) {
					PlatformFound = true;
				}
			}

			if (!PlatformFound) {
				string msg = string.Format (Resources.PlatformNotSupported, platform);

				// The message lists the known names separated by ", " and ends with "."; the last
				// name is recognized by comparing values.
				foreach (string p in Platforms) {
					msg += p;
					if (p == Platforms [Platforms.Count - 1]) {
						msg += ".";
					} else {
						msg += ", ";
					}
				}

				Utility.InformationMessage (msg);
				return false;
			}

			ExecuteDTECommand ("Build.SolutionPlatforms", platform);
			Thread.Sleep (1000);

			return true;
		}

		private string GetLogFileFromParam (string param)
		{
			//	--checksolution X64 | Debug | Log.plog|filelist.txt
			return ParseCheckSolutionParam (param, 2);
		}

		/*
		 * Called from toolbar button
		 */

		public void ProcessCurrentProject ()
		{
			// Offers to save a modified log unless it came from an incremental run, then starts
			// the worker on an STA thread; Cancel leaves everything untouched.
			if (ObmeRix.EVBENORErrorList_pane != null && ObmeRix.EVBENORErrorList_pane.control.LogModified) {
				if (!ObmeRix.StartedAsIncremental) {
					DialogResult result = Utility.QuestionMessageWithCancel (Resources.SaveLogOnShutdown);

					if (result == DialogResult.Cancel) {
						return;
					}

					if (result == DialogResult.Yes) {
						SaveCurrentLog ();
					}
				}
			}

			RunCommandInThread (ProcessCurrentProjectInternal, ApartmentState.STA);
		}

		/*
		 * Called from toolbar button
		 */

		public void ProcessSelectedItems ()
		{
			// Same save prompt as ProcessCurrentProject before the selection is analysed on an STA
			// thread.
			if (ObmeRix.EVBENORErrorList_pane != null && ObmeRix.EVBENORErrorList_pane.control.LogModified) {
				if (!ObmeRix.StartedAsIncremental) {
					DialogResult result = Utility.QuestionMessageWithCancel (Resources.SaveLogOnShutdown);

					if (result == DialogResult.Cancel) {
						return;
					}

					if (result == DialogResult.Yes) {
						SaveCurrentLog ();
					}
				}
			}

			RunCommandInThread (ProcessSelectedItemsInternal, ApartmentState.STA);
		}

		public void ProcessIncrementalFiles ()
		{
			// Incremental runs never prompt about the log; the worker reads the table of object
			// files recorded during the build.
			RunCommandInThread (ProcessIncrementalFilesInternal, ApartmentState.STA);
		}

		private static Guid GetProjectGuid (IServiceProvider serviceProvider, Project project)
		{
			// this can happen at the end of the solution - the current 'project' is
			// an 'Unloaded project'
			if (ProjectUnloaded (project)) // this method is described below
			{
				return Guid.Empty;
			}

			// Uses the IVsSolution service to map the project's unique name to its hierarchy, then
			// reads the project ID GUID from the root item; a failing HRESULT throws through
			// ErrorHandler.
			IVsSolution solution = serviceProvider.GetService (typeof (SVsSolution)) as IVsSolution;
			IVsHierarchy hierarchyItem;
			// we have nothing of type IVsHierarchy at this point,
			// so we can only use the old, project name way of getting the IVsHierarchy
			solution.GetProjectOfUniqueName (project.FullName, out hierarchyItem);

			if (hierarchyItem != null) {
				Guid projectGuid;
				ErrorHandler.ThrowOnFailure (
					(hierarchyItem.GetGuidProperty ((uint) VSConstants.VSITEMID.Root, (int) __VSHPROPID.VSHPROPID_ProjectIDGuid, out projectGuid)));

				return projectGuid;
			}

			// No hierarchy gives Guid.Empty, which ToHierarchy turns into a null result.
			return Guid.Empty;
		}

		public static IVsHierarchy ToHierarchy (Project project)
		{
			// it would be too easy if we could do:
			// project as IVsHierarchy  at least project is a COM object,
			// it's not possible to do that conversion, and, the compiler knows it :)
			IServiceProvider serviceProvider = new Microsoft.VisualStudio.Shell.ServiceProvider ((Microsoft.VisualStudio.OLE.Interop.IServiceProvider) project.DTE);
			Guid projectId = GetProjectGuid (serviceProvider, project);

			// A null hierarchy makes EnumHierarchyItemsFlat return at once, so unloaded or unknown
			// projects contribute no files.
			if (projectId == Guid.Empty) {
				return null;
			}

			// GetService won't work - we need to use the shell service provider :(
			// that's why we need that other class...
			return Microsoft.VisualStudio.Shell.VsShellUtilities.GetHierarchy (serviceProvider, projectId);
		}

		private void ProcessIncrementalFilesInternal ()
		{
			try {
				ObmeRix.StartedAsIncremental = true;

				ObmeRix.InteractiveMode = SystemInformation.UserInteractive;

				bool cachedInteractiveMode = ObmeRix.InteractiveMode;

				if (ObmeRix.EVBENORErrorList_pane != null) {
					// The caption and icon index are reset before the run; ProcessFiles changes
					// both again when messages arrive while the window is hidden.
					ObmeRix.EVBENORErrorList_pane.Caption = ObmeRix.EVBENORErrorList_pane.NominalCaption;
					ObmeRix.EVBENORErrorList_pane.BitmapIndex = 9;
					ObmeRix.EVBENORErrorList_pane.control.ClearErrorList ();
				}

				using (new ProcessingStarted()) {
					if (NeedUpdate (false)) {
						return;
					}

					if (LicenseExpired ()) {
						return;
					}

					List<ProjectItem> ChangedFiles = new List<ProjectItem> ();

					// IncrementalOBJFiles maps an object-file path to a pair: the write time
					// recorded earlier (or null) and the ProjectItem to check. Without a recorded
					// time the item is checked if the object file now exists; with one, any
					// difference from the current write time, earlier or later, marks it changed.
					foreach (string filename in ObmeRix.IncrementalOBJFiles.Keys) {
						object[] item = (object[]) ObmeRix.IncrementalOBJFiles [filename];

						if (item [0] == null) {
							if (File.Exists (filename)) {
								ChangedFiles.Add ((ProjectItem) item [1]);
							}
						} else {
							DateTime objModifTime = (DateTime) item [0];
							if (File.Exists (filename) && DateTime.Compare (objModifTime, File.GetLastWriteTime (filename)) != 0) {
								ChangedFiles.Add ((ProjectItem) item [1]);
							}
						}
					}

					if (ChangedFiles.Count > 0) {
						ProcessFiles (ChangedFiles, cachedInteractiveMode, false, true,
							SettingsManager.Instance.Settings.Preprocessor);
					}

					// The table is emptied after every incremental run, whether or not anything
					// was checked; exceptions in this command are swallowed.
					ObmeRix.IncrementalOBJFiles.Clear ();
				}
			} catch (Exception) {
			}
		}

		private void WalkProjectItemTree (object CurrentItem, ref List<ProjectItem> files, bool ShowProgressDialog)
		{
			//Parent is project
			Project project = null;
			project = CurrentItem as Project;
			// A project node is enumerated through its IVsHierarchy, with its own one-step project
			// dialog when requested; the pattern cache is cleared first so the project's current
			// configuration is read.
			if (project != null) {
				if (ShowProgressDialog) {
					CreateThreadAndPrjectProgressDialog (true);
					SetProjectProgressDialogCount (1);
				}

				IVsHierarchy hierarchy = ToHierarchy (project);
				PatternsForActiveConfigurations.Clear ();
				EnumHierarchyItemsFlat ((uint) VSConstants.VSITEMID.Root, hierarchy, 0, false, files, ShowProgressDialog);

				if (ShowProgressDialog) {
					FinishProjectProgressDialog ();
				}

				return;
			}

			//Parent is file
			ProjectItem ProjItem = null;
			ProjItem = CurrentItem as ProjectItem;
			// A C++ source is added once; any other item with children, such as a filter folder,
			// is descended into, so sources at any depth are found.
			if (ProjItem != null) {
				//If current item is CPP file and selected
				if (IsCPPSource (ProjItem) && !files.Contains (ProjItem)) {
					files.Add (ProjItem);
				} else {
					//If current item is folder-file
					if (ProjItem.ProjectItems != null && ProjItem.ProjectItems.Count > 0) {
						foreach (ProjectItem item in ProjItem.ProjectItems) {
							WalkProjectItemTree (item, ref files, ShowProgressDialog);
						}
					}
				}
			}
		}

		public void WalkSolutionFolders (Project prj, ref List<ProjectItem> files)
		{
			// Recursion over solution folders: a node with a VCProject object and the accepted
			// Kind is enumerated unless the active solution configuration does not build it; any
			// other node is treated as a folder whose items may wrap nested projects, and unloaded
			// ones are skipped.
			VCProject VCPrj = prj.Object as VCProject;
			if (VCPrj != null && prj.Kind.Equals ("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}")) {
				if (!ProjectExcludedFromBuild (prj)) {
					IVsHierarchy hierarchy = ToHierarchy (prj);
					EnumHierarchyItemsFlat ((uint) VSConstants.VSITEMID.Root, hierarchy, 0, false, files, false);
				}

				return;
			} else {
				if (prj.ProjectItems != null) {
					foreach (ProjectItem item in prj.ProjectItems) {
						Project p = item.Object as Project;

						if (p != null && !ProjectUnloaded (p)) {
							WalkSolutionFolders (p, ref files);
						}
					}
				}
			}
		}

		/*
		 * Called from solution explorer in any selected context:
		 * 1.	project only
		 * 2.	project with .cpp-files
		 * 3.	project folder with cpp-files
		 * 4.	cpp-file
		 */

		private void ProcessSelectedItemsInternal ()
		{
			try {
				ObmeRix.StartedAsIncremental = false;

				ObmeRix.InteractiveMode = SystemInformation.UserInteractive;

				bool cachedInteractiveMode = ObmeRix.InteractiveMode;

				if (ObmeRix.EVBENORErrorList_pane != null) {
					ObmeRix.EVBENORErrorList_pane.control.ClearErrorList ();
				}

				using (new ProcessingStarted()) {
					if (NeedUpdate (false)) {
						return;
					}

					if (LicenseExpired ()) {
						return;
					}

					SaveAllFiles ();

					List<ProjectItem> allFiles = new List<ProjectItem> ();

					EnvDTE.SelectedItems selectedItems = ObmeRix.DTE.SelectedItems;

					PatternsForActiveConfigurations.Clear ();

					if (IntelCPPProjectsPresentInSolution ()) {
						Utility.InformationMessage (Resources.IntelProjectsPresent);
						return;
					}

					// Each selection is handled by what it holds: a Visual C++ project is
					// enumerated whole, any other project is walked as a solution folder, a C++
					// source is added directly, and an item with children is walked as a folder.
					// The Contains checks drop duplicates across selections.
					foreach (SelectedItem selectedItem in selectedItems) {
						VCProject vcPrj = null;

						if (selectedItem.Project != null) { //If project contains one cpp: project->cpp
							vcPrj = selectedItem.Project.Object as VCProject;

							if (vcPrj != null && selectedItem.Project.Kind.Equals ("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}")) {
								if (cachedInteractiveMode) {
									CreateThreadAndPrjectProgressDialog (true);
									SetProjectProgressDialogCount (1);
								}

								IVsHierarchy hierarchy = ToHierarchy (selectedItem.Project);
								PatternsForActiveConfigurations.Clear ();
								EnumHierarchyItemsFlat ((uint) VSConstants.VSITEMID.Root, hierarchy, 0, false, allFiles, cachedInteractiveMode);

								if (cachedInteractiveMode) {
									FinishProjectProgressDialog ();
								}
							} else {
								//This is solution folder

								if (selectedItem.Project.ProjectItems != null && !ProjectUnloaded (selectedItem.Project)) {
									WalkSolutionFolders (selectedItem.Project, ref allFiles);
								}
							}
						} else if (selectedItem.ProjectItem != null) {
							if (IsCPPSource (selectedItem.ProjectItem)) {//If selected file is cpp: folder/project->file
								if (!allFiles.Contains (selectedItem.ProjectItem)) {
									allFiles.Add (selectedItem.ProjectItem);
								}
							}
							//If folder with cpp's: project->folder->cpp or project->folder->folder->cpp
							else if (selectedItem.ProjectItem.ProjectItems != null && selectedItem.ProjectItem.ProjectItems.Count > 0) {
								WalkProjectItemTree (selectedItem.ProjectItem, ref allFiles, cachedInteractiveMode);
							}
						}
					}

					// The output window is shown even when nothing was collected; ProcessFiles
					// then reports that no checkable files were found.
					ExecuteDTECommand ("ObmeRix.ShowObmeRixOutputWindow");

					ProcessFiles (allFiles, cachedInteractiveMode, false, false,
						SettingsManager.Instance.Settings.Preprocessor);
				}
			} catch (Exception ex) {
				ProcessInternalError (ex);
			}
		}

		private void ProcessCurrentProjectInternal ()
		{
			bool cachedInteractiveMode = ObmeRix.InteractiveMode;

			try {
				ObmeRix.StartedAsIncremental = false;

				ObmeRix.InteractiveMode = SystemInformation.UserInteractive;

				if (ObmeRix.EVBENORErrorList_pane != null) {
					ObmeRix.EVBENORErrorList_pane.control.ClearErrorList ();
				}

				using (new ProcessingStarted()) {
					if (NeedUpdate (false)) {
						return;
					}

					if (LicenseExpired ()) {
						return;
					}

					if (IntelCPPProjectsPresentInSolution ()) {
						Utility.InformationMessage (Resources.IntelProjectsPresent);
						return;
					}

					object[] projects = null;

					// ActiveSolutionProjects throws when nothing usable is selected, which is
					// reported as no project selected.
					try {
						projects = (object[]) ObmeRix.DTE.ActiveSolutionProjects;
					} catch (Exception) {
						Utility.WarningMessage (Resources.ProjectNotSelected);
						return;
					}

					Project currentProject = null;

					// With no active project, a solution whose Projects collection has exactly two
					// entries uses the first one (the collection is 1-based); any other count asks
					// the user to select a project.
					if (projects.Length == 0) {
						if (ObmeRix.DTE.Solution.Projects.Count == 2) {
							currentProject = ObmeRix.DTE.Solution.Projects.Item (1);
						} else {
							Utility.WarningMessage (Resources.ProjectNotSelected);
							return;
						}
					} else {
						currentProject = (Project) projects [0];
					}

					SaveAllFiles ();

					// Only projects with the same Kind GUID that the other commands accept are
					// analysed; any other kind gets the not-supported message.
					if (!currentProject.Kind.Equals ("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}")) {
						Utility.InformationMessage (Resources.ProjectTypeNotSupported);
						return;
					}

					List<ProjectItem> allFiles = new List<ProjectItem> ();

					if (cachedInteractiveMode) {
						CreateThreadAndPrjectProgressDialog (false);
						SetProjectProgressDialogCount (1);
					}

					PatternsForActiveConfigurations.Clear ();
					IVsHierarchy hierarchy = ToHierarchy (currentProject);
					EnumHierarchyItemsFlat ((uint) VSConstants.VSITEMID.Root, hierarchy, 0, false, allFiles, cachedInteractiveMode);

					if (cachedInteractiveMode) {
						FinishProjectProgressDialog ();
					}

					ExecuteDTECommand ("ObmeRix.ShowObmeRixOutputWindow");

					ProcessFiles (allFiles, cachedInteractiveMode, false, false,
						SettingsManager.Instance.Settings.Preprocessor);
				}
			} catch (Exception e) {
				// Closes the project dialog in case it was opened before the failure, then reports
				// the exception.
				if (cachedInteractiveMode) {
					FinishProjectProgressDialog ();
				}

				ProcessInternalError (e);
			}
		}

		/*
		 * Called from toolbar button
		 */

		public void ProcessCurrentFile ()
		{
			// Same save prompt as the other toolbar commands, then the current file is checked on
			// an STA thread.
			if (ObmeRix.EVBENORErrorList_pane != null && ObmeRix.EVBENORErrorList_pane.control.LogModified) {
				if (!ObmeRix.StartedAsIncremental) {
					DialogResult result = Utility.QuestionMessageWithCancel (Resources.SaveLogOnShutdown);

					if (result == DialogResult.Cancel) {
						return;
					}

					if (result == DialogResult.Yes) {
						SaveCurrentLog ();
					}
				}
			}

			RunCommandInThread (ProcessCurrentFileInternal, ApartmentState.STA);
		}

		private void ProcessCurrentFileInternal ()
		{
			ObmeRix.StartedAsIncremental = false;

			ObmeRix.InteractiveMode = SystemInformation.UserInteractive;

			bool cachedInteractiveMode = ObmeRix.InteractiveMode;

			// The file comes from the active editor, or from the first selected item when no
			// document is active.
			ProjectItem currentItem = GetCurrentFile ();

			if (currentItem == null) {
				Utility.WarningMessage (Resources.CPPNotFound);
				return;
			}

			try {
				if (ObmeRix.EVBENORErrorList_pane != null) {
					ObmeRix.EVBENORErrorList_pane.control.ClearErrorList ();
				}

				using (new ProcessingStarted()) {
					if (NeedUpdate (false)) {
						return;
					}

					if (LicenseExpired ()) {
						return;
					}

					if (IntelCPPProjectsPresentInSolution ()) {
						Utility.InformationMessage (Resources.IntelProjectsPresent);
						return;
					}

					//Check if project activated
					DialogResult dr = CanCheckProject (currentItem.ContainingProject);
					if (dr == DialogResult.Cancel) {
						return;
					}

					// Two container kinds are rejected with a not-in-solution message, and any
					// kind other than the project kind accepted elsewhere is rejected as not
					// Visual C++.
					if (currentItem.ContainingProject.Kind.Equals ("{66A2671D-8FB5-11D2-AA7E-00C04F688DDE}") || currentItem.ContainingProject.Kind.Equals ("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}")) {
						Utility.InformationMessage (Resources.CurrentFileIsNotInSolution);
						return;
					}

					if (currentItem.ContainingProject.Kind != "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}") {
						Utility.InformationMessage (Resources.CurrentFileInNotVisualCPP);
						return;
					}

					// IsCompilerRight shows its own message when the project's configuration or VC
					// engine cannot be read.
					if (!IsCompilerRight (currentItem.ContainingProject)) {
						return;
					}

					// Headers are refused explicitly; a source rejected by IsCPPSource (wrong
					// type, excluded from build or no compiler tool) ends with the not-found
					// warning.
					if (IsCPPHeader (currentItem)) {
						Utility.WarningMessage (Resources.CannotProcessHeaderFile);
						return;
					} else if (IsCPPSource (currentItem)) {
						if (dr == DialogResult.Yes) {
							SaveAllFiles ();

							List<ProjectItem> allFiles = new List<ProjectItem> ();

							allFiles.Add (currentItem);

							ExecuteDTECommand ("ObmeRix.ShowObmeRixOutputWindow");
							ProcessFiles (allFiles, cachedInteractiveMode, false, false,
								SettingsManager.Instance.Settings.Preprocessor);
						}
					} else {
						Utility.WarningMessage (Resources.CPPNotFound);
						return;
					}
				}
			} catch (Exception ex) {
				// The current item is passed along so the exception report names its project,
				// file, platform and configuration.
				ProcessInternalError (ex, currentItem);
			}
		}

		public ProjectItem GetCurrentFile ()
		{
			Document doc = ObmeRix.DTE.ActiveDocument;
			if (doc != null) {
				return doc.ProjectItem;
			}

			EnvDTE.SelectedItems selectedItems = ObmeRix.DTE.SelectedItems;
			if (selectedItems.Count == 0) {
				return null;
			}

			// Selected items form a 1-based collection, so Item(1) is the first selected entry.
			SelectedItem item = selectedItems.Item (1);
			if (item == null) {
				return null;
			}

			return item.ProjectItem;
		}

		private uint GetItemId (object pvar)
		{
			// Hierarchy properties arrive as boxed integers of varying width; each is converted to
			// an item ID, and null or an unexpected type becomes VSITEMID.Nil, which ends the
			// sibling loop in EnumHierarchyItemsFlat. A boxed int -1 becomes 0xFFFFFFFF.
			if (pvar == null) {
				return (uint) VSConstants.VSITEMID.Nil;
			}

			if (pvar is int) {
				return (uint) (int) pvar;
			}

			if (pvar is uint) {
				return (uint) pvar;
			}

			if (pvar is short) {
				return (uint) (short) pvar;
			}

			if (pvar is ushort) {
				return (ushort) pvar;
			}

			if (pvar is long) {
				return (uint) (long) pvar;
			}

			return (uint) VSConstants.VSITEMID.Nil;
		}

		/** Walk through the projects in a solution in order to fill a list with the projects' elements for detection */

		public void EnumHierarchyItemsFlat (uint itemid, IVsHierarchy hierarchy, int recursionLevel, bool visibleNodesOnly, List<ProjectItem> files,
			bool ShowProgressDialog)
		{
			if (hierarchy == null) {
				return;
			}

			object pvar;
			// Each node's extensibility object is either a ProjectItem, checked with IsCPPSource,
			// or, for the root, a Project.
			int hr = hierarchy.GetProperty (itemid, (int) __VSHPROPID.VSHPROPID_ExtObject, out pvar);

			bool found = false;
			ProjectItem founditem = pvar as ProjectItem;

			if (founditem != null) {
				if (IsCPPSource (founditem)) {
					found = true;
					if (!files.Contains (founditem)) {
						files.Add (founditem);
					}
				}
			}

			// For a project node the project dialog advances one step and CanCheckProject decides:
			// on Yes, a project the solution configuration does not build has its children
			// skipped; on Cancel, ProcessFiles runs on an empty list, which resets the run state
			// and reports no checkable files, and this branch is abandoned.
			if (!found) {
				Project project = pvar as Project;

				if (project != null) {
					if (ShowProgressDialog) {
						PerformProjectProgressDialogStep (1);
					}

					DialogResult dr = CanCheckProject (project);
					if (dr == DialogResult.Yes) {
						if (ProjectExcludedFromBuild (project)) {
							return;
						}
					} else if (dr == DialogResult.No) {
						// Do nothing, continue
					} else {
						ProcessFiles (new List<ProjectItem> (), false, false, false, SettingsManager.Instance.Settings.Preprocessor);
						return;
					}
				}
			}

			recursionLevel++;

			// now, enumerate through it's children
			hr = hierarchy.GetProperty (itemid, visibleNodesOnly ? (int) __VSHPROPID.VSHPROPID_FirstVisibleChild : (int) __VSHPROPID.VSHPROPID_FirstChild, out pvar);
			// Depth-first walk: the first child is fetched, each child is visited recursively,
			// then its next sibling, until the ID is Nil. A failing HRESULT throws, while a
			// sibling lookup returning another success code simply ends the loop.
			ErrorHandler.ThrowOnFailure (hr);

			if (hr == VSConstants.S_OK) {
				// there is a child, let's look at it
				uint childId = GetItemId (pvar);

				while (childId != VSConstants.VSITEMID_NIL) {
					this.EnumHierarchyItemsFlat (childId, hierarchy, recursionLevel, visibleNodesOnly, files, ShowProgressDialog);

					// get the next child node
					hr = hierarchy.GetProperty (childId, visibleNodesOnly ? (int) __VSHPROPID.VSHPROPID_NextVisibleSibling : (int) __VSHPROPID.VSHPROPID_NextSibling, out pvar);
					if (hr == VSConstants.S_OK) {
						childId = GetItemId (pvar);
					} else {
						ErrorHandler.ThrowOnFailure (hr);
						return;
					}
				}
			}
		}

		/*
		* Called from toolbox or menu	
		*/

		public bool IntelCPPProjectsPresentInSolution ()
		{
			// Asks the solution for loaded projects of one project-type GUID; the first non-null
			// hierarchy returned means true. Without the solution service, or when the enumeration
			// fails, the answer is false.
			IVsSolution vssolution = ObmeRix._IVsSolution;

			if (vssolution != null) {
				IEnumHierarchies ienumhierarchies;
				Guid enumhid = Guid.Parse ("{EAF909A5-FA59-4C3D-9431-0FCC20D5BCF9}");
				int hr = vssolution.GetProjectEnum (
						(uint) (__VSENUMPROJFLAGS.EPF_LOADEDINSOLUTION | __VSENUMPROJFLAGS.EPF_MATCHTYPE),
						ref enumhid,
						out ienumhierarchies);
				if (hr == VSConstants.S_OK) {
					if (ienumhierarchies != null) {
						uint fetched;
						IVsHierarchy[] hierarchies = new IVsHierarchy[1];
						while (ienumhierarchies.Next (1, hierarchies, out fetched) == VSConstants.S_OK
								&& fetched == 1) {
							if (hierarchies [0] != null) {
								return true;
							}
						}
					}
				}

				return false;
			} else {
				return false;
			}
		}

		public bool GetFilesForAnalysisForSolution (List<ProjectItem> files, bool ShowProgressDialog)
		{
			IVsSolution vssolution = ObmeRix._IVsSolution;

			if (vssolution != null) {
				IEnumHierarchies ienumhierarchies;
				// Only loaded projects of this type GUID are enumerated, one hierarchy per Next
				// call; the pattern cache is cleared once before the loop.
				Guid enumhid = Guid.Parse ("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}");
				int hr = vssolution.GetProjectEnum (
						(uint) (__VSENUMPROJFLAGS.EPF_LOADEDINSOLUTION | __VSENUMPROJFLAGS.EPF_MATCHTYPE),
						ref enumhid,
						out ienumhierarchies);
				ErrorHandler.ThrowOnFailure (hr);
				if (hr == VSConstants.S_OK) {
					if (ienumhierarchies != null) {
						uint fetched;
						IVsHierarchy[] hierarchies = new IVsHierarchy[1];
						PatternsForActiveConfigurations.Clear ();
						while (ienumhierarchies.Next (1, hierarchies, out fetched) == VSConstants.S_OK
								&& fetched == 1) {
							// Check if thread is asked to terminate
							if (ShowProgressDialog && PrjDlg != null) {
								// The project dialog's stop request is checked before each
								// project, so closing it stops collection between projects and the
								// method returns false.
								if (ProjectProgressDialogWantToClose ()) {
									return false;
								}
							}

							try {
								this.EnumHierarchyItemsFlat ((uint) VSConstants.VSITEMID.Root, hierarchies [0], 0, false, files, ShowProgressDialog);
							} catch (Exception ex) {
								ProcessInternalError (ex);
								return false;
							}
						}
					}
				}
			}

			// True also when the solution service is missing, in which case files is left as it
			// was.
			return true;
		}

		public bool ProjectExcludedFromBuild (Project project)
		{
			// The miscellaneous-files pseudo project always counts as excluded.
			if (project.UniqueName.Equals ("<MiscFiles>", StringComparison.InvariantCultureIgnoreCase)) {
				return true;
			}

			Solution2 soln = ObmeRix.DTE.Solution as Solution2;
			SolutionBuild2 bld = (SolutionBuild2) soln.SolutionBuild;
			// The project is looked up among the active solution configuration's contexts by
			// unique name; ShouldBuild false means the project is not built in that configuration.
			var solutionContexts = bld.ActiveConfiguration.SolutionContexts;

			try {
				return !solutionContexts.Item (project.UniqueName).ShouldBuild;
			} catch (Exception) {
				// A project missing from the contexts is logged and treated as excluded, so its
				// files are skipped instead of failing the run.
				LogMessageFromExtension (string.Empty, Resources.BuildConfigurationIssue, project.Name);
				return true;
			}
		}

		public static bool ProjectUnloaded (Project project)
		{
			// check if the Kind is the UnloadedProject GUID
			if (String.Compare ("{67294A52-A4F0-11D2-AA88-00C04F688DDE}", project.Kind, StringComparison.OrdinalIgnoreCase) == 0) {
				return true;
			}

			return false;
		}

		/*
		 *	Analysis filters:
		 * 
		 * 1. File name: checks for "*.H" C++-header file extensions
		 * 2. If IVCFileConfiguration.ExcludedFromBuild==true analysis is not executed
		 * 
		 */

		private bool IsCPPHeader (ProjectItem projectItem)
		{
			if (projectItem == null) {
				return false;
			}

			// Decided by the VCFile file type rather than by the name; items that are not VC files
			// are never headers.
			VCFile vcfile = projectItem.Object as VCFile;

			if (vcfile == null) {
				return false;
			}

			return vcfile.FileType == eFileType.eFileTypeCppHeader;
		}

		private bool IsCPPSource (ProjectItem projectItem)
		{
			if (projectItem == null) {
				return false;
			}

			VCFile vcfile = projectItem.Object as VCFile;

			if (vcfile == null) {
				return false;
			}

			// A source qualifies only if all of these hold: it is a VCFile of type C++ code, a
			// file configuration exists for the project's active pattern, it is not excluded from
			// build there, and its tool is the C/C++ compiler tool.
			if (vcfile.FileType != eFileType.eFileTypeCppCode) {
				return false;
			}

			// GetVCFileConfiguration may show a message and return null when the pattern is not
			// among the file's configurations, which makes the file ineligible.
			VCFileConfiguration fileConfig = GetVCFileConfiguration (projectItem, vcfile);

			if (fileConfig == null) {
				return false;
			}

			bool excludedFromBuild = fileConfig.ExcludedFromBuild;

			if (excludedFromBuild) {
				return false;
			} else {
				// c/c++ file is not in exclude list
				// has "VCCLCompilerTool" tool list?
				// this flag means that we can rebuild file with some params	
				try {
					VCCLCompilerTool fileLevelCLCompilerTool = fileConfig.Tool as VCCLCompilerTool;

					if (fileLevelCLCompilerTool == null) {
						return false;
					}
				} catch (Exception) {
					return false;
				}
			}

			return true;
		}

		//Gets current configuration pattern in pair "Debug|Win32" 
		//Caches already used project-pattern pairs
		private string GetConfigurationPattern (Project project)
		{
			return GetConfigurationPattern (project, false);
		}

		private string GetConfigurationPattern (Project project, bool lastChance)
		{
			try {
				// Patterns such as "Debug|Win32" are cached per project unique name until an entry
				// point clears the cache.
				if (PatternsForActiveConfigurations.ContainsKey (project.UniqueName)) {
					return (string) PatternsForActiveConfigurations [project.UniqueName];
				}

				EnvDTE.ConfigurationManager projMgr = project.ConfigurationManager;
				Configuration conf = projMgr.ActiveConfiguration;
				string currentPlatform = conf.PlatformName;
				string currentBuild = conf.ConfigurationName;
				string platformBuild = currentBuild + "|" + currentPlatform;
				PatternsForActiveConfigurations.Add (project.UniqueName, platformBuild);
				return platformBuild;
			} catch (System.ArgumentException) {
				string projectName = "current";
				if (project.Name != null) {
					projectName = project.Name;
				}

				LogInvalidConfigurationException (projectName);
				return string.Empty;
			} catch (Exception) {
			}

			// Any other failure is retried once after one second; a second failure throws
			// InvalidConfigurationException, which ProcessInternalError turns into a short
			// message.
			if (lastChance) {
				throw new InvalidConfigurationException (project);
			}

			System.Threading.Thread.Sleep (1000);
			return GetConfigurationPattern (project, true);
		}

		//Gets current configuration for VCFile
		public VCFileConfiguration GetVCFileConfiguration (ProjectItem item, VCFile vcfile)
		{
			// An empty pattern makes the file ineligible without a further message, the V005 entry
			// having been logged already.
			string pattern = GetConfigurationPattern (item.ContainingProject);
			if (string.IsNullOrEmpty (pattern)) {
				return null;
			}

			VCFileConfiguration fileConfig = null;
			var fileConfigurations = (IVCCollection) vcfile.FileConfigurations;

			try {
				// The file configuration is looked up by its "Configuration|Platform" name; not
				// found surfaces as ArgumentException and is ignored, while other errors are
				// reported but still leave fileConfig null.
				fileConfig = fileConfigurations.Item (pattern) as VCFileConfiguration;
			} catch (ArgumentException) {
				// Suppress item not found exception
			} catch (Exception ex) {
				ProcessInternalError (ex);
			}

			if (fileConfig == null) {
				// A file with exactly one configuration uses it whatever its name. With several,
				// null is returned after a message: normally an error box, or a project-changed
				// note when the project items changed during the run.
				if (fileConfigurations.Count == 1) {
					fileConfig = (VCFileConfiguration) fileConfigurations.Item (0);
				} else {
					//Sometime environment throws exception saying pattern is missing in available configs
					Thread.Sleep (500);

					if (!ProcessingStarted.ProjectItemsHaveBeenChanged) {
						Utility.ErrorMessage ("Pattern " + pattern + " not found in available configurations.",
							Utility.GetAppName ());
					} else {
						Utility.InformationMessage (Resources.ProjectItemChanged);
					}
				}
			}

			return fileConfig;
		}

		private void CreateThreadAndProgressDialog (bool IsIncremental, string SolutionName)
		{
			// The dialog gets its own thread and message loop; this call blocks until the event
			// handed to the dialog is set, so later BeginInvoke calls find the form in place.
			object[] DialogParam = { IsIncremental, SolutionName };

			// Progress Dialog
			initEvent = new ManualResetEvent (false);
			DialogThreadObject = new Thread (this.DialogThread);
			DialogThreadObject.Start (DialogParam);
			initEvent.WaitOne (); //Wait for thread to initialize
		}

		private void CreateThreadAndPrjectProgressDialog (bool IsIncremental)
		{
			// Progress Dialog
			initEvent_PrDlg = new ManualResetEvent (false);
			// Same handshake as CreateThreadAndProgressDialog, with the incremental flag passed as
			// the thread's start argument.
			ProjectProgressThread = new Thread (this.ProjectsProgressThread);
			ProjectProgressThread.Start (IsIncremental);
			initEvent_PrDlg.WaitOne (); //Wait for thread to initialize
		}

		private void DialogThread (Object arr)
		{
			bool IsIncremental = (bool) ((object[]) arr) [0];
			string SolutionName = (string) ((object[]) arr) [1];

			dlg = new ExecutionDlg (initEvent, SolutionName);

			if (IsIncremental) {
				dlg.WindowState = FormWindowState.Minimized;
			}

			// Application.Run blocks this thread until the form closes; FinishProgressDialog asks
			// for that by posting MyClose to it.
			System.Windows.Forms.Application.Run (dlg);
		}

		private void ProjectsProgressThread (Object IsIncremental)
		{
			PrjDlg = new ProjectsProgress (initEvent_PrDlg);

			if ((bool) IsIncremental) {
				PrjDlg.WindowState = FormWindowState.Minimized;
			}

			System.Windows.Forms.Application.Run (PrjDlg);
		}

		/// <summary>
		/// Delegate shapes for BeginInvoke calls into the dialogs' threads; the argument arrays
		/// built below must match these parameter lists in order and type.
		/// </summary>
		public delegate void InvokeDelegateParam (int maximum);
		private delegate void InvokeDelegateTripleParam (int maximum, long ElapsTime, long EstTime);
		private delegate void InvokeDelegate ();
		private delegate void InvokeDelegateDoubleParam (long ElapsTime, long EstTime);

		private void SetProgressDialogCount (int count, long ElapsTime, long EstTime)
		{
			// BeginInvoke posts the call to the dialog's thread and returns at once; the boxed int
			// and two longs must line up with InvokeDelegateTripleParam.
			object[] objArray = new object[3];
			objArray [0] = count;
			objArray [1] = ElapsTime;
			objArray [2] = EstTime;
			dlg.BeginInvoke (new InvokeDelegateTripleParam (dlg.SetCountDelegate), objArray);
		}

		private void SetProjectProgressDialogCount (int count)
		{
			object[] objArray = new object[1];
			objArray [0] = count;
			PrjDlg.BeginInvoke (new InvokeDelegateParam (PrjDlg.SetCountDelegate), objArray);
		}

		private void PerformProgressDialogStep (int step)
		{
			object[] objArray = new object[1];
			objArray [0] = step;
			dlg.BeginInvoke (new InvokeDelegateParam (dlg.PerformStepDelegate), objArray);
		}

		private void UpdateTimeEstimates (long ElapsTime, long EstTime)
		{
			object[] objArray = new object[2];
			objArray [0] = ElapsTime;
			objArray [1] = EstTime;
			dlg.BeginInvoke (new InvokeDelegateDoubleParam (dlg.UpdateTimeEstimates), objArray);
		}

		private void PerformProjectProgressDialogStep (int step)
		{
			object[] objArray = new object[1];
			objArray [0] = step;
			PrjDlg.BeginInvoke (new InvokeDelegateParam (PrjDlg.PerformStepDelegate), objArray);
		}

		private bool ProgressDialogWantToClose ()
		{
			// Any nonzero WantStop counts as a stop request; the worker polls it from its own
			// thread.
			return dlg.WantStop != 0;
		}

		private bool VisualStudioWantShutdown ()
		{
			// Any nonzero WantShutdown counts as the IDE shutting down; ProcessFiles polls this to
			// abandon work without reporting.
			return ObmeRix.WantShutdown != 0;
		}

		private bool ProjectProgressDialogWantToClose ()
		{
			return PrjDlg.WantStop != 0;
		}

		private void ProgressDialogWantToPause ()
		{
			// Holds the worker in 100 ms steps while the dialog reports a pause, returning early
			// on a stop request so the caller's next stop check can end the run.
			while (dlg.WantPause > 0) {
				if (ProgressDialogWantToClose ()) {
					return;
				}

				Thread.Sleep (100);
			}
		}

		private void TrayWantPause ()
		{
			// Same wait for the tray menu's pause flag, left early when the tray abort flag is
			// raised.
			while (ObmeRix.EVBENORErrorList_pane.control.TrayPauseFlag) {
				if (ObmeRix.EVBENORErrorList_pane.control.TrayAbortFlag) {
					return;
				}

				Thread.Sleep (100);
			}
		}

		private void FinishProgressDialog ()
		{
			// Posts the close to the dialog's own thread; if no dialog was ever created, nothing
			// happens.
			if (dlg != null) {
				dlg.BeginInvoke (new InvokeDelegate (dlg.MyClose));
			}
		}

		private void FinishProjectProgressDialog ()
		{
			if (PrjDlg != null) {
				PrjDlg.BeginInvoke (new InvokeDelegate (PrjDlg.MyClose));
			}
		}

		private int GetUniqueNamesCount (List<string> list)
		{
			// Counts distinct file names (directories ignored) but stops at the first repeat: for
			// a\x.cpp, b\y.cpp, c\x.cpp and d\z.cpp it returns 2, not 3.
			Hashtable fileNames = new Hashtable ();

			foreach (string fn in list) {
				FileInfo locInfo = new FileInfo (fn);
				string locName = locInfo.Name;

				if (!fileNames.ContainsKey (locName)) {
					fileNames.Add (locName, locName);
				} else {
					return fileNames.Count;
				}
			}

			return fileNames.Count;
		}

		private bool IsCompilerRight (Project project)
		{
			if (project == null) {
				Utility.InformationMessage (Resources.SelectVisualCPP);
				return false;
			}

			// Reads the active configuration and the VC project engine; any exception, including a
			// null VCProject for a non-VC project, shows the select-Visual-C++ message and gives
			// false.
			try {
				EnvDTE.ConfigurationManager projMgr = project.ConfigurationManager;
				Configuration conf = projMgr.ActiveConfiguration;
				VCProject vcproject = project.Object as VCProject;
				object vcengine = vcproject.VCProjectEngine;
				return true;
			} catch (Exception) {
				Utility.InformationMessage (Resources.SelectVisualCPP);

				return false;
			}
		}

		//Used as extended case-insentive file mask in form *abc*, abc*, *abc, abc?, ab?c etc..
		private bool FitsMask (string fileName, string fileMask)
		{
			if (string.IsNullOrEmpty (fileMask)) {
				return false;
			}

			// PathMatchSpec wildcard match, where a nonzero result is a match: "*gen*" matches
			// "autogen.cpp". An empty mask matches nothing.
			return Win32.PathMatchSpec (fileName, fileMask) != 0;
		}

		private bool IsDirectoryMask (string fileMask)
		{
			// A separator or a drive colon makes a path mask a directory mask: "\Core\Open\" and
			// "C:\lib" qualify, "gen" does not.
			return fileMask.Contains ("\\") || fileMask.Contains ("/") || fileMask.Contains (":");
		}

		public static bool IsMask (string fileMask)
		{
			return fileMask.Contains ("*") || fileMask.Contains ("?");
		}

		public string NormalizePath (string Fullpath)
		{
			try {
				if (string.IsNullOrEmpty (Fullpath)) {
					return string.Empty;
				}

				// A bare root such as "C:\" is returned as its root.
				if ((string.IsNullOrEmpty (Path.GetDirectoryName (Fullpath)) && string.IsNullOrEmpty (Path.GetExtension (Fullpath))) && !string.IsNullOrEmpty (Path.GetPathRoot (Fullpath))) {
					return Path.GetPathRoot (Fullpath);
				}

				// An extensionless path with a directory, e.g. "C:\Src\Lib", is taken as a folder
				// and gets a trailing separator, giving "C:\Src\Lib\".
				if (string.IsNullOrEmpty (Path.GetExtension (Fullpath)) && !string.IsNullOrEmpty (Path.GetDirectoryName (Fullpath))) {
					Fullpath += System.IO.Path.DirectorySeparatorChar;
				}

				string TempResult = string.Empty;
				if (!string.IsNullOrEmpty (Path.GetDirectoryName (Fullpath))) {
					// A folder mask ending in a wildcard, e.g. "C:\Src\*", keeps no trailing
					// separator; otherwise directory and file name are joined again, and a bare
					// name such as "*gen*" is returned as it is.
					if ((Path.GetDirectoryName (Fullpath).EndsWith ("*") || Path.GetDirectoryName (Fullpath).EndsWith ("?")) && string.IsNullOrEmpty (Path.GetFileName (Fullpath))) {
						TempResult = Path.GetDirectoryName (Fullpath);
					} else {
						TempResult = Path.GetDirectoryName (Fullpath) + System.IO.Path.DirectorySeparatorChar + Path.GetFileName (Fullpath);
					}
				} else {
					TempResult = Path.GetFileName (Fullpath);
				}

				// Only non-wildcard paths containing ".\" or ".." are made absolute, against the
				// process's current directory (which GetVCIncludeDirs sets to a project folder),
				// e.g. "..\Lib\a.cpp"; any exception gives an empty string.
				if (!IsMask (TempResult)) {
					if (TempResult.Contains (".\\") || TempResult.Contains ("..")) {
						TempResult = Path.GetFullPath (TempResult);
					}
				}

				return TempResult;
			} catch (Exception) {
				return string.Empty;
			}
		}

		public static bool IsMaskPatternSupported (string pattern)
		{
			// Leading and trailing '*' are ignored, then any '*' or '?' with characters on both
			// sides makes the pattern unsupported: "*abc*" and "abc?" pass, "a*b" and "ab?c" do
			// not.
			pattern = pattern.Trim ('*');
			Regex maskregex = new Regex (@"(.+(\*|\?).+)");

			if (maskregex.IsMatch (pattern)) {
				return false;
			}

			return true;
		}

		//Checks if file matches given file and directory masks in examples
		private bool NeedExcludeFileByFileAndDirMasks (string fileName)
		{
			if (string.IsNullOrEmpty (fileName)) {
				return false;
			}

			fileName = NormalizePath (fileName);

			// File masks apply to the file name only: a plain mask is a case-insensitive prefix,
			// so "moc_" excludes "moc_main.cpp"; a wildcard mask goes through PathMatchSpec.
			foreach (string fileMask in SettingsManager.Instance.Settings.FileMasks) {
				string normalizedFileMask = NormalizePath (fileMask);
				string LocFileName = Path.GetFileName (fileName);

				if (!string.IsNullOrEmpty (normalizedFileMask) && !IsMask (normalizedFileMask) && LocFileName.StartsWith (normalizedFileMask, StringComparison.InvariantCultureIgnoreCase)) {
					return true;
				}

				if (!string.IsNullOrEmpty (normalizedFileMask) && FitsMask (LocFileName, normalizedFileMask)) {
					return true;
				}
			}

			// Path masks apply to the whole normalized path: a plain mask is tried as a prefix and
			// then, wrapped as "*mask*", as a substring, so "third_party" excludes
			// "C:\src\third_party\a.cpp".
			foreach (string dirMask in SettingsManager.Instance.Settings.PathMasks) {
				string normalizedPathMask = NormalizePath (dirMask);

				if (!string.IsNullOrEmpty (normalizedPathMask) && !IsMask (normalizedPathMask) && fileName.StartsWith (normalizedPathMask, StringComparison.InvariantCultureIgnoreCase)) {
					return true;
				}

				if (!string.IsNullOrEmpty (normalizedPathMask) && FitsMask (fileName, "*" + normalizedPathMask + "*")) {
					return true;
				}
			}

			return false;
		}

		public string GetSourceFilename (ProjectItem projectItem)
		{
			// DTE's FileNames index is 1-based, so index 1 is the item's full path; all
			// intermediate names are derived from it.
			return projectItem.get_FileNames (1);
		}

		private ThreadTask PrepareThreadTask (ProjectItem projectItem, int ProjectItemIndex, PreprocessorEnum preprocessor)
		{
			// Every intermediate path is derived from the source path before the configuration is
			// touched; these are the names Cleanup deletes later.
			ThreadTask task = new ThreadTask ();

			task.m_cmdFilename = GenerateCmdFilename (projectItem);
			task.m_clcmdFilename = GenerateCLcmdFilename (projectItem);
			task.m_clcfgFilename = GenerateCLcfgFilename (projectItem);
			task.m_iFilename = GenerateINameForCpp (projectItem);
			task.m_cfgFilename = GenerateCfgNameForCpp (projectItem);
			task.ProjectItemIndex = ProjectItemIndex;
			task.PreprocessedBy = preprocessor;

			//This data will be used during check when project containing file was unloaded

			task.fileName = GetSourceFilename (projectItem);
			task.projectName = GetProjectName (projectItem);

			// The project's database must be registered before the cfg file is written, because
			// GenerateAnalyzerCommandLineAndCfgFile reads its path from AnalyzerDBFiles.
			// GetTempFileName creates an empty file, which all tasks of the project share.
			if (!AnalyzerDBFiles.ContainsKey (task.projectName)) {
				string tempFileName = Path.GetTempFileName ();
				AnalyzerDBFiles.Add (task.projectName, tempFileName);
			}

			VCFile vcfile = projectItem.Object as VCFile;
			VCFileConfiguration fCfg = GetVCFileConfiguration (projectItem, vcfile);
			// No file configuration means no task; the caller sees null and ends the run.
			if (fCfg == null) {
				return null;
			}

			// Writes the cfg file as a side effect; the stored command line only points the
			// analyzer at that file.
			task.m_analyzerCommandLine = GenerateAnalyzerCommandLineAndCfgFile (projectItem, fCfg, preprocessor);
			return task;
		}

		//Checks if file has been modified
		private bool SourceFileModified (string name, DateTime DeltaTime)
		{
			try {
				FileInfo fileinfo = new FileInfo (name);
				DateTime LastWriteTime = File.GetLastWriteTime (fileinfo.FullName);
				// True when the file was written at or after the cutoff; with a cutoff three days
				// back, a file saved the day before counts as modified.
				if (DeltaTime.CompareTo (LastWriteTime) <= 0) {
					return true;
				}

				return false;
			} catch (PathTooLongException) {
				return false;
			} catch (Exception ex) {
				LogMessageFromExtension (string.Empty, ex.Message, string.Empty);
				return false;
			}
		}

		//Files which is ok for analysis
		private List<ProjectItem> FinalFilesFilteringBeforeAnalysis (List<ProjectItem> allFiles, bool RunFromCommandLine)
		{
			bool checkByDate = false;
			DateTime deltaTime = new DateTime (0);

			// A nonzero ModifInterval, in days, limits the run to recently written files: 3 gives
			// a cutoff of now minus three days.
			if (SettingsManager.Instance.Settings.ModifInterval != 0) {
				deltaTime = System.DateTime.Now;
				TimeSpan ts = new TimeSpan ((int) SettingsManager.Instance.Settings.ModifInterval, 0, 0, 0);
				deltaTime = deltaTime.Subtract (ts);
				checkByDate = true;
			}

			List<ProjectItem> readyForAnalysisItems = new List<ProjectItem> ();

			foreach (ProjectItem projectItem in allFiles) {
				string sourceFilename = GetSourceFilename (projectItem);

				// A single UNC path anywhere cancels the whole run with a message instead of
				// skipping that file.
				if (sourceFilename.StartsWith ("\\\\")) {
					Utility.InformationMessage (Resources.UNCPaths);
					return null;
				}

				// A file is kept only if it exists on disk, its toolset is supported, no file or
				// path mask excludes it and, when a cutoff is set, it was written after the
				// cutoff.
				bool NeedProcessItem = NeedCreateCfgFiles (projectItem);
				if (NeedProcessItem && VCToolsetIsSupported (projectItem)) {
					bool NeedExcludeFile = NeedExcludeFileByFileAndDirMasks (sourceFilename);

					if (!NeedExcludeFile) {
						if (!checkByDate) {
							readyForAnalysisItems.Add (projectItem);
						} else {
							if (SourceFileModified (sourceFilename, deltaTime)) {
								readyForAnalysisItems.Add (projectItem);
							}
						}
					}
				}
			}

			// An empty result is reported interactively and returned as null, so ProcessFiles
			// stops before any process starts.
			if (readyForAnalysisItems.Count == 0) {
				if (!RunFromCommandLine) {
					Utility.InformationMessage (Resources.CheckableFilesNotFound);
				}

				return null;
			}

			// Only the first eligible file's project is checked with IsCompilerRight; the other
			// projects are not checked here.
			if (!IsCompilerRight (readyForAnalysisItems [0].ContainingProject)) {
				return null;
			}

			return readyForAnalysisItems;
		}

		//Called on finish of analysis
		//Sends commands to each sub-process that they should generate the logs
		private void EVBENORFinishKey ()
		{
			// For each project database of the run, the analyzer runs once more with the finish
			// stage, synchronously on this thread, and its output is parsed under the project name
			// with no file name.
			foreach (string ProjectName in AnalyzerDBFiles.Keys) {
				string DBFileName = (string) AnalyzerDBFiles [ProjectName];
				ThreadTask task = new ThreadTask ();
				string CmdLine = "--analyzer-db-file \"" + DBFileName + "\" --stage finish";
				RunObmeRixExe (CmdLine, task);

				try {
					// Failure to delete the database file is ignored.
					File.Delete (DBFileName);
				} catch (Exception) {
				}

				ProcessAnalyzerOutput (string.Empty, ProjectName, task.strStandardError, task.strStandardOutput, false);
			}
			// The databases are deleted: the next run starts new ones and finishes only its own.
			AnalyzerDBFiles.Clear ();
		}

		//Updates window caption and tray icon after analysis
		private void SetAppTerminalStatus (bool RunFromCommandLine)
		{
			// Messages are counted as rows minus one, so more than one row means at least one
			// message; 5 rows mean 4 messages, the count used in the balloon title.
			if (!ObmeRix.EVBENORWindowIsVisible && ((RowsBase) (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows)).Count > 1)//If EVBENOR Window isn't visible and it has messages then
            {
				ObmeRix.HasNewMessages = true;
			}

			if (ObmeRix.EVBENORErrorList_pane != null) {
				// The finished run marks the log as modified and detaches it from any file, so the
				// save prompts of later commands apply to it.
				ObmeRix.EVBENORErrorList_pane.control.LogModified = true;
				ObmeRix.EVBENORErrorList_pane.control.CurrentLogFile = string.Empty;
			}

			//Show balloon tip
			ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.Visible = false;

			// The balloon appears only for interactive, non-test runs with the tray icon enabled,
			// messages present and the pane hidden; exactly one message gets the singular title.
			if (SettingsManager.Instance.Settings.ShowEVBENORTrayIcon && ObmeRix.EVBENORErrorList_pane != null && ((RowsBase) (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows)).Count > 1
				&& !RunFromCommandLine && !GUITestMode && !ObmeRix.EVBENORWindowIsVisible) {
				string balloonTitle = string.Empty;
				if (((RowsBase) (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows)).Count == 2) {
					balloonTitle = ObmeRix.EVBENORErrorList_pane.NominalCaption + " " + Resources.NewMessagesInEVBENORWindow_one;
				} else {
					balloonTitle = ObmeRix.EVBENORErrorList_pane.NominalCaption + " " + string.Format (Resources.NewMessagesInEVBENORWindow, ((RowsBase) (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows)).Count - 1);
				}

				ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.Visible = true;
				ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.Text = Resources.EVBENORTrayTooltip;

				ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.ShowBalloonTip (1000, balloonTitle,
					Resources.EVBENORTrayMessage, ToolTipIcon.Warning);
			}
		}

		private bool PrepareAndLaunchThreadForProjectItem (bool showProgressDialog, int ProjectItemIndex,
			ProjectItem item, PreprocessorEnum InitialPreprocessor)
		{
			//If solution has been changed we need so stop
			if (ProcessingStarted.SolutionHasBeenChanged) {
				// On a solution change the progress dialog is closed and false returned, which
				// both callers treat as an interruption that ends the run.
				if (showProgressDialog) {
					FinishProgressDialog ();
				}

				return false;
			}

			Thread t = new Thread (ProcessFile);
			ThreadTask task = null;

			try {
				// Task preparation is retried once after one second; a second exception propagates
				// to the handler in ProcessFiles.
				task = PrepareThreadTask (item, ProjectItemIndex, InitialPreprocessor);
			} catch (Exception) {
				System.Threading.Thread.Sleep (1000);
				task = PrepareThreadTask (item, ProjectItemIndex, InitialPreprocessor);
			}

			// A null task (no file configuration) also returns false, which ends the whole run in
			// both callers.
			if (task == null) {
				return false;
			}

			task.m_Thread = t;
			t.Start (task);

			// Busy-waits until the worker has started (it may already have ended) before the task
			// is listed. Join on a thread that was never started throws, so ProcessFiles must
			// never see one.
			do {
			} while ((t.ThreadState & System.Threading.ThreadState.Unstarted) != 0);

			EVBENORThreads.Add (task);
			return true;
		}

		//For self-testing purposes only
		private void ComExceptionTester ()
		{
			EnvDTE80.DTE2 TestDTE;

			object DTEobj = null;

			System.Type TestType = null;

			TestType = System.Type.GetTypeFromProgID ("VisualStudio.DTE.10.0", true);
			DTEobj = Activator.CreateInstance (TestType, true);
			TestDTE = (EnvDTE80.DTE2) DTEobj;
			TestDTE.MainWindow.Activate ();
			EnvDTE80.Solution2 ss = (Solution2) TestDTE.Solution;

			MessageBox.Show ("Solution count: " + ss.Count);

			while (true) {
				int a = 0;

				if (ss.IsOpen) {
					a--;
				}

				a++;
			}
		}

		/// <summary>
		/// Runs the analyzer over the given files on at most ThreadCount worker threads, collecting
		/// results as threads finish and checking about once a second for stop, pause, shutdown and
		/// solution changes. Early returns can leave started threads running unparsed.
		/// </summary>
		private void ProcessFiles (List<ProjectItem> allFiles, bool showProgressDialog, bool RunFromCommandLine,
			bool IsIncremental, PreprocessorEnum InitialPreprocessor)
		{
			try {
				LicenseInfo.Reload ();
				ObmeRix.EVBENORErrorList_pane.control.TrayAbortFlag = false;
				ObmeRix.EVBENORErrorList_pane.control.TrayPauseFlag = false;
				bool UseDual = false;

				// Dual mode starts every file with Clang and relaunches with Visual C++ only those
				// whose Clang run exits with code 2.
				if (InitialPreprocessor == PreprocessorEnum.VisualCPPAfterClang) {
					UseDual = true;
					InitialPreprocessor = PreprocessorEnum.Clang;
				}

				// Incremental runs never show the progress dialog; instead the tray icon is
				// animated and given the tray context menu, whose pause and abort flags are polled
				// below.
				if (IsIncremental) {
					showProgressDialog = false;
					ObmeRix.EVBENORErrorList_pane.control.TrayAnimationSet (true);
					ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.ContextMenuStrip = ObmeRix.EVBENORErrorList_pane.control.TrayContextMenuStrip;
				}

				EVBENORThreads.Clear ();
				// Analyzer processes still tracked from an earlier run are killed before this run
				// starts.
				ChangeCurrentProcessesList (false, 0, true);

				DateTime ProgressBeginTime = new DateTime (0);

				//Prepare list eligible for analysis.
				List<ProjectItem> readyForAnalysisFiles = FinalFilesFilteringBeforeAnalysis (allFiles, RunFromCommandLine);

				if (readyForAnalysisFiles == null) {
					return;
				}

				if (ObmeRix.EVBENORErrorList_pane != null) {
					ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.Visible = IsIncremental;
				}

				EnvDTE.StatusBar sb = ObmeRix.DTE.StatusBar;
				sb.Text = Resources.AnalysisStarted;

				// The first estimate assumes ten seconds per file, so 30 files start with 300
				// seconds remaining.
				if (showProgressDialog) {
					ProgressBeginTime = DateTime.Now;
					TimeSpan GlobTime = new TimeSpan (0, 0, readyForAnalysisFiles.Count * 10);
					CreateThreadAndProgressDialog (IsIncremental, Path.GetFileNameWithoutExtension (GetSolution ()));
					SetProgressDialogCount (readyForAnalysisFiles.Count, 0, GlobTime.Ticks);
				}

				// Upper bound on concurrently running analyzer threads, and so on concurrent
				// analyzer processes.
				int MaxProcessCount = SettingsManager.Instance.Settings.ThreadCount;
				int projectItemIterationIndex = 0;

				EnvDTE80.Solution2 soln = ObmeRix.DTE.Solution as Solution2;
				ObmeRix.EVBENORErrorList_pane.control.SetCurrentSolutionPath (soln.FileName, ObmeRix.DTE.Version);

				// The loop runs until every file has been launched and every launched thread has
				// been collected, unless one of the checks below leaves it earlier.
				while (projectItemIterationIndex < readyForAnalysisFiles.Count
				       || EVBENORThreads.Count != 0) {
					//Read output from threads which are finished
					for (int i = EVBENORThreads.Count; i > 0; i--) {
						//Check if thread is finished (100 ms) and load it's logs if yes
						if (EVBENORThreads [i - 1].m_Thread.Join (100)) {
							// The list is scanned from the end so RemoveAt does not shift entries
							// not yet visited; each Join waits up to 100 ms, so one pass over n
							// running threads can take up to n times 100 ms.
							ThreadTask task = EVBENORThreads [i - 1];

							// During IDE shutdown finished threads stay in the list unparsed; the
							// loop exits right after the scan.
							if (!VisualStudioWantShutdown ()) {
								// A task is parsed and removed unless it is a Clang run in dual
								// mode that exited with code 2; such a task's output is discarded
								// and it is removed only after its Visual C++ relaunch has
								// started.
								if (!UseDual || task.EVBENORExitCode != 2 || task.PreprocessedBy != PreprocessorEnum.Clang) {
									ProcessAnalyzerOutput (task.fileName, task.projectName, task.strStandardError,
										task.strStandardOutput, false);

									EVBENORThreads.RemoveAt (i - 1);

									// While the pane is hidden, its caption shows the message
									// count (rows minus one) and its icon index changes.
									if (!ObmeRix.EVBENORWindowIsVisible && ((RowsBase) (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows)).Count > 1) {
										//New messages
										ObmeRix.HasNewMessages = true;
										ObmeRix.EVBENORErrorList_pane.BitmapIndex = 10;

										if (((RowsBase) (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows)).Count == 2) {
											ObmeRix.EVBENORErrorList_pane.Caption = ObmeRix.EVBENORErrorList_pane.NominalCaption + " " + Resources.NewMessagesInEVBENORWindow_one;
										} else {
											ObmeRix.EVBENORErrorList_pane.Caption = ObmeRix.EVBENORErrorList_pane.NominalCaption + " " + string.Format (Resources.NewMessagesInEVBENORWindow, ((RowsBase) (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows)).Count - 1);
										}
									}

									if (showProgressDialog) {
										// Remaining time is the average elapsed time per launched
										// file times the files not yet launched: 40 seconds for 4
										// of 10 files gives 6 × 10 = 60 seconds. At least one file
										// has been launched here, so the divisor is not zero.
										TimeSpan span = DateTime.Now - ProgressBeginTime;
										TimeSpan estTime = new TimeSpan ((readyForAnalysisFiles.Count
											- projectItemIterationIndex) * (span.Ticks / projectItemIterationIndex));

										UpdateTimeEstimates (span.Ticks, estTime.Ticks);
									}
								} else {
									if (UseDual && task.EVBENORExitCode == 2 && task.PreprocessedBy == PreprocessorEnum.Clang) {
										//Clang can't preprocess - launch Visual C++
										if (!PrepareAndLaunchThreadForProjectItem (showProgressDialog, task.ProjectItemIndex, readyForAnalysisFiles [task.ProjectItemIndex],
											    PreprocessorEnum.VisualCPP)) {
											//User has interrupted something...

											if (showProgressDialog) {
												FinishProgressDialog ();
											}

											return;
										}

										EVBENORThreads.RemoveAt (i - 1);
									}
								}
							}
						}
					}

					if (VisualStudioWantShutdown ()) {
						break;
					}

					//It is to catch user breaking while sleeping or generally in Main aired loop
					if (showProgressDialog && ProgressDialogWantToClose ()) {
						// Stopping from the dialog or the tray kills the tracked analyzer
						// processes before leaving the loop; the finish stage still runs
						// afterwards.
						ChangeCurrentProcessesList (false, 0, true);
						break;
					}

					//Same from tray icon menu
					if (ObmeRix.EVBENORErrorList_pane.control.TrayAbortFlag) {
						ChangeCurrentProcessesList (false, 0, true);
						break;
					}

					//Project status has changed
					if (ProcessingStarted.SolutionHasBeenChanged) {
						// A solution change ends the run at once, with no finish stage and no
						// parsing of the remaining threads.
						if (showProgressDialog) {
							FinishProgressDialog ();
						}

						ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.Visible = false;
						return;
					}

					// Fills free slots in file order. A file whose .i name matches a running
					// task's is not started, and because the loop breaks instead of skipping, the
					// files after it wait too; GenerateINameForCpp puts .i files by base name into
					// the project directory, so same-named sources would write the same
					// intermediate path.
					while (EVBENORThreads.Count < MaxProcessCount &&
					    projectItemIterationIndex < readyForAnalysisFiles.Count) {
						//Check if files analysis is in progress
						if (EVBENORThreads.Count > 0) {
							bool SkipFile = false;
							string CurrFName = GenerateINameForCpp (readyForAnalysisFiles [projectItemIterationIndex]);

							foreach (ThreadTask task in EVBENORThreads) {
								string PVSFName = Path.GetFileName (task.m_iFilename);

								if (PVSFName.Equals (Path.GetFileName (CurrFName), StringComparison.InvariantCultureIgnoreCase)) {
									SkipFile = true;
									break;
								}
							}

							//If it is then wait for next iteration
							if (SkipFile) {
								break;
							}
						}

						//Otherwise run the analyzer for the file
						if (!PrepareAndLaunchThreadForProjectItem (showProgressDialog, projectItemIterationIndex, readyForAnalysisFiles [projectItemIterationIndex],
							    InitialPreprocessor)) {
							//User has interrupted something...
							ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.Visible = false;

							if (showProgressDialog) {
								FinishProgressDialog ();
							}

							return;
						}

						projectItemIterationIndex++;
						// The IDE status bar shows launched files out of the total.
						sb.Progress (true, Resources.AnalysisStarted, projectItemIterationIndex, readyForAnalysisFiles.Count);

						if (showProgressDialog) {
							PerformProgressDialogStep (1);
						}
					}

					if (showProgressDialog) {
						ProgressDialogWantToPause ();
					}

					TrayWantPause ();

					// A closed solution ends the run the same way as a solution change.
					if (!soln.IsOpen) {
						if (showProgressDialog) {
							FinishProgressDialog ();
						}

						ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.Visible = false;
						return;
					}

					// An internal error reported from any thread, a worker included, ends the
					// loop; the flag is cleared so the next run starts fresh.
					if (ProcessInternalErrorFlag) {
						ProcessInternalErrorFlag = false;
						break;
					}

					if (VisualStudioWantShutdown ()) {
						break;
					}

					if (showProgressDialog && ProgressDialogWantToClose ()) {
						ChangeCurrentProcessesList (false, 0, true);
						break;
					}

					//Same from tray icon menu
					if (ObmeRix.EVBENORErrorList_pane.control.TrayAbortFlag) {
						ChangeCurrentProcessesList (false, 0, true);
						break;
					}

					// The flag is raised only around the one-second idle sleep and lowered after
					// it; a shutdown noticed during the sleep leaves it raised as the loop exits.
					ObmeRix.SafeToControlShutdown = true;
					Thread.Sleep (1000);
					if (VisualStudioWantShutdown ()) {
						break;
					}

					ObmeRix.SafeToControlShutdown = false;
				} //While

				// The finish stage also runs after stop requests and internal errors, but not
				// during IDE shutdown.
				if (!VisualStudioWantShutdown ()) {
					EVBENORFinishKey ();
				}

				if (showProgressDialog) {
					FinishProgressDialog ();
				}

				if (!VisualStudioWantShutdown ()) {
					SetAppTerminalStatus (RunFromCommandLine);
					sb.Progress (false, Resources.AnalysisFinished, readyForAnalysisFiles.Count, readyForAnalysisFiles.Count);
					sb.Clear ();
				}
			} catch (Exception ex) {
				if (showProgressDialog) {
					FinishProgressDialog ();
				}

				if (!VisualStudioWantShutdown ()) {
					// A disposed object after the project items changed is reported with the
					// project-changed message instead of an exception report.
					ObjectDisposedException disposedException = ex as ObjectDisposedException;

					if (disposedException != null) {
						System.Threading.Thread.Sleep (500);

						if (ProcessingStarted.ProjectItemsHaveBeenChanged) {
							Utility.InformationMessage (Resources.ProjectItemChanged);
							return;
						}
					}

					ProcessInternalError (ex);
				}

				return;
			}
		}

		private bool NeedCreateCfgFiles (ProjectItem projectItem)
		{
			// Only sources that exist on disk are eligible; items whose file is missing are
			// dropped without a message.
			string fullName = GetSourceFilename (projectItem);

			if (File.Exists (fullName)) {
				return true;
			}

			return false;
		}

		private string GenerateAnalyzerCommandLineAndCfgFile (ProjectItem projectItem, VCFileConfiguration fCfg, PreprocessorEnum preprocessor)
		{
			string iFilename = GenerateINameForCpp (projectItem);
			string cfgFilename = GenerateCfgNameForCpp (projectItem);
			string Filename = GetSourceFilename (projectItem);
			string DBFilename = (string) AnalyzerDBFiles [GetProjectName (projectItem)];
			string analyzerCommandLine = string.Empty;

			// The returned command line only names the cfg file; every setting below reaches the
			// analyzer through that file as key = value lines in the system default encoding.
			analyzerCommandLine = analyzerCommandLine + " --cfg \"" + cfgFilename + "\"";

			FileStream fs = new FileStream (cfgFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
			using (TextWriter target = new StreamWriter (fs, Encoding.Default)) {
			target.WriteLine ("i-file = " + iFilename);
			target.WriteLine ("source-file = " + Filename);

			// Unregistered installations with trial clicks left get a trial-code line holding the
			// hash of the lower-cased file name without its directory.
			if (!LicenseInfo.RegistrationState.Equals (LicenseInfo.RegistrationStateEnum.Valid)
			    && ObmeRix.EVBENORErrorList_pane.control.TrialClicksRemaining > 0) {
				target.WriteLine ("trial-code = " + ObmeRix.Application.GetHashCodeEVBENOR (Path.GetFileName (Filename.ToLower ())));
			}

			if (Filename.ToUpper ().EndsWith ("200DF32A-B2EC-435E-924F-39357D073364.CPP")) {
				throw new System.Exception ("crash for testing purpose");
			}

			//For new analysis features
			target.WriteLine ("new-output-format=yes");

			Project project = projectItem.ContainingProject;
			VCProject vcproject = project.Object as VCProject;

			List<string> excludeDirectoriesMasks = new List<string> ();
			// Only masks containing a separator or colon become exclude-path lines here; plain
			// name masks act later, when NeedExcludeFileByFileAndDirMasks filters the parsed
			// messages.
			foreach (var directoryMask in SettingsManager.Instance.Settings.PathMasks) {
				if (IsDirectoryMask (directoryMask)) {
					string str = directoryMask;
					if (Path.IsPathRooted (directoryMask) && !directoryMask.Contains (":")) {
						//e.g.: 	/Core/Open/
						//becomes	*/Core/Open/*
						str = "*" + directoryMask + "*";
					}

					excludeDirectoriesMasks.Add (str);
				}
			}

			VCConfiguration cfg = (VCConfiguration) fCfg.ProjectConfiguration;

			string VCInstallDir = fCfg.Evaluate ("$(VCInstallDir)");
			// Include and library directories under the VC install folder or a Program Files
			// folder are added to the exclusions as well.
			excludeDirectoriesMasks.AddRange (GetVCIncludeDirs (cfg, project, true, VCInstallDir));
			foreach (string dir in excludeDirectoriesMasks) {
				if (dir.Length == 0) {
					continue;
				}

				string str = dir;
				// A trailing separator is dropped, so "C:\lib\" is written as "C:\lib"; empty and
				// whitespace-only entries are skipped.
				if (dir.EndsWith ("\\") || dir.EndsWith ("/"))
					//Repl last \ or / with nothing
				{
					str = dir.Remove (dir.Length - 1);
				}

				str = str.Trim ();

				if (!string.IsNullOrEmpty (str)) {
					target.WriteLine ("exclude-path = " + str);
				}
			}

			// Files compiled as C get the C compiler type; all others are declared as C++11.
			bool CompilingAsCCode = CompileAsCCode (projectItem, fCfg);
			if (!CompilingAsCCode) {
				target.WriteLine ("compiler-type = MSVC_C++11");
			} else {
				target.WriteLine ("compiler-type = MSVC_C");
			}

			VCCLCompilerTool cTool = null;
			if (fCfg.Tool is VCCLCompilerTool) {
				cTool = fCfg.Tool as VCCLCompilerTool;
			}

			if (cTool != null) {
				// OpenMP switched off in the compiler tool writes openmp-disabled=yes, on writes
				// no; without a compiler tool the line is omitted.
				target.WriteLine ("openmp-disabled=" + (!cTool.OpenMP ? "yes" : "no"));
			}

			target.WriteLine ("analysis-mode=0");
			target.WriteLine ("independent=no");

			uint timeout = SettingsManager.Instance.Settings.AnalysisTimeout;
			// The No_timeout setting is written as timeout=0; other values are written as stored.
			if (timeout == (uint) AnalysisTimeout.No_timeout) {
				timeout = 0;
			}

			target.WriteLine ("timeout=" + timeout);

			// Only the Linux data model writes 1; Windows64 and any other value write 0.
			string DataModelString = "0";
			if (SettingsManager.Instance.Settings.DataModel == DataModelEnum.Windows64) {
				DataModelString = "0";
			} else if (SettingsManager.Instance.Settings.DataModel == DataModelEnum.Linux) {
				DataModelString = "1";
			}

			target.WriteLine ("data-model=" + DataModelString);

			string typeFileName = SettingsManager.Instance.Settings.TypesForNonLargeArrays;

			if (!string.IsNullOrEmpty (typeFileName)) {
				target.WriteLine ("safe-types-filename=" + typeFileName);
			}

			string safeTypes = SettingsManager.Instance.Settings.SafeTypes;

			if (!string.IsNullOrEmpty (safeTypes)) {
				target.WriteLine ("disabled-safe-types-groups=" + safeTypes);
			}

			target.WriteLine ();

			target.WriteLine ("vcprojectdir=" + GetVCProjectDir (projectItem));
			target.WriteLine ("vcinstalldir=" + VCInstallDir);

			string platform = GetPlatformName (project);
			// Any platform name containing ARMV4, ignoring case, is written as just ARMV4, and the
			// same value goes into the compiler command line.
			if (!string.IsNullOrEmpty (platform) && platform.ToUpper ().Contains ("ARMV4")) {
				platform = "ARMV4";
			}

			target.WriteLine ("platform=" + platform);
			target.WriteLine ("cl-params=" + GenerateCompilerCommandLine (projectItem, fCfg, platform, iFilename, preprocessor).Replace ("#", "AB4C820CB9C64053B017874222CE39C0"));
			// All files of a project point at the project's shared database with stage=inprogress;
			// EVBENORFinishKey later runs the finish stage on the same file.
			target.WriteLine ("analyzer-db-file= " + DBFilename);
			target.WriteLine ("stage=inprogress");
			target.WriteLine ("remove-intermediate-files=" + (SettingsManager.Instance.Settings.RemoveIntermediateFiles ? "yes" : "no"));

			if (preprocessor == PreprocessorEnum.VisualCPP) {
				target.WriteLine ("preprocessor= visualcpp");
			} else if (preprocessor == PreprocessorEnum.Clang) {
				target.WriteLine ("preprocessor= clang");
			} else {
				target.WriteLine ("preprocessor= unknown");
			}

			target.Close ();
			}
			return analyzerCommandLine;
		}

		private string GenerateINameForCpp (ProjectItem projectItem)
		{
			string Filename = GetSourceFilename (projectItem);
			// Drops the extension and puts "<base>.i" in the project directory whatever folder the
			// source is in: C:\P\src\a.cpp in a project whose ProjectDirectory is C:\P\ gives
			// C:\P\a.i.
			int point = Filename.LastIndexOf ('.');
			Filename = Filename.Remove (point, Filename.Length - point);
			FileInfo locFileInfo = new FileInfo (Filename);
			Project project = projectItem.ContainingProject;
			VCProject vcproject = project.Object as VCProject;
			Filename = vcproject.ProjectDirectory + locFileInfo.Name;
			return Filename + ".i";
		}

		private string GenerateCfgNameForCpp (ProjectItem projectItem)
		{
			string Filename = GetSourceFilename (projectItem);
			string incorrectChar = "^";

			// Normally the cfg lies beside the source as "<source>.<app name>.cfg". A '^' in the
			// directory throws with a message, while a '^' in the file name becomes '_', so
			// C:\s\a^b.cpp gives C:\s\a_b.cpp.<app name>.cfg.
			if (!Filename.Contains (incorrectChar)) {
				return Filename + "." + Utility.GetAppName () + ".cfg";
			}

			FileInfo locFileInfo = new FileInfo (Filename);

			if (locFileInfo.DirectoryName.Contains (incorrectChar)) {
				string msg = string.Format (Resources.IncorrectCharacterInDirectory, locFileInfo.DirectoryName);
				throw new Exception (msg);
			}

			//File contains ^ in name
			string tmpName = locFileInfo.Name;

			if (tmpName.Contains (incorrectChar)) {
				tmpName = tmpName.Replace (incorrectChar, "_");
			}

			string Dirname = locFileInfo.DirectoryName;

			if (!Dirname.EndsWith ("\\") && !Dirname.EndsWith ("/")) {
				Dirname = Dirname + "\\";
			}

			string fileID = Dirname + tmpName;
			Filename = fileID + "." + Utility.GetAppName () + ".cfg";
			return Filename;
		}

		private string GenerateCmdFilename (ProjectItem projectItem)
		{
			// The .cmd, .cl.cmd and .cl.cfg files sit beside the source; when intermediate files
			// are not kept, Cleanup deletes them together with the .i and cfg files.
			string Filename = GetSourceFilename (projectItem);
			Filename = Filename + "." + Utility.GetAppName () + ".cmd";
			return Filename;
		}

		private string GenerateCLcmdFilename (ProjectItem projectItem)
		{
			string Filename = GetSourceFilename (projectItem);
			Filename = Filename + ".cl.cmd";
			return Filename;
		}

		private string GenerateCLcfgFilename (ProjectItem projectItem)
		{
			string Filename = GetSourceFilename (projectItem);
			Filename = Filename + ".cl.cfg";
			return Filename;
		}

		//In include path
		private List<string> GetVCIncludeDirs (VCConfiguration cfg, Project project)
		{
			return GetVCIncludeDirs (cfg, project, false, null);
		}

		//In ExcludePaths path
		private List<string> GetVCIncludeDirs (VCConfiguration cfg, Project project, bool ReturnForExclude, string VCInstallDir)
		{
			// Merge include path and library path

			string directories = string.Empty;
			// Merges the evaluated IncludePath and LibraryPath of the configuration's directory
			// rule into one list split on ';'; doubled or trailing semicolons leave empty entries.
			IVCRulePropertyStorage generalRule = cfg.Rules.Item ("ConfigurationDirectories");

			directories = generalRule.GetEvaluatedPropertyValue ("IncludePath");
			directories += ";";
			directories += generalRule.GetEvaluatedPropertyValue ("LibraryPath");

			string[] arrPaths = directories.Split (';');
			List<string> retList = new List<string> (arrPaths);

			if (ReturnForExclude) {
				// Relative entries resolve against the process's current directory, which is set
				// to the project folder here and stays changed afterwards.
				Environment.CurrentDirectory = new FileInfo (project.FullName).DirectoryName;

				string TempVCInstallDir = new DirectoryInfo (VCInstallDir).FullName.ToLower ();
				// Removing " (x86)" from %ProgramFiles% turns a 32-bit process's view, the x86
				// folder, into the plain Program Files folder, so together with
				// %ProgramFiles(x86)% both folders are covered.
				string PF = new DirectoryInfo (Environment.ExpandEnvironmentVariables ("%ProgramFiles%")).FullName.ToLower ().Replace (" (x86)", "");
				string PF_x86 = new DirectoryInfo (Environment.ExpandEnvironmentVariables ("%ProgramFiles(x86)%")).FullName.ToLower ();

				// Keeps only entries whose lower-cased full path contains the VC install folder or
				// one of the Program Files folders; entries that cannot be resolved are dropped.
				// Iterating backwards keeps indices valid after RemoveAt.
				for (int i = retList.Count - 1; i >= 0; i--) {
					try {
						string fullPath = new DirectoryInfo (retList [i]).FullName.ToLower ();
						if (!fullPath.Contains (TempVCInstallDir) && !fullPath.Contains (PF) && !fullPath.Contains (PF_x86)) {
							retList.RemoveAt (i);
						}
					} catch (Exception) {
						retList.RemoveAt (i);
					}
				}
			}

			return retList;
		}

		private static string ModulePath = string.Empty;

		//Returns EVBENOR Studio installation path
		private static string GetModuleDirectory ()
		{
            lock (ModulePath)
            {
                string defaultDir = Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%") + Path.DirectorySeparatorChar + "EVBENOR-Studio";

                try
                {
                    if (!string.IsNullOrEmpty(ModulePath))
                    {
                        return ModulePath;
                    }

                    // Reads InstallDir from the machine registry; a missing key (null) or an empty
                    // value falls back to the default folder under %ProgramFiles(x86)%, and the
                    // outcome, fallback included, is cached in ModulePath.
                    string installDir = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\BelraVex\\EVBENOR-Studio", "InstallDir", defaultDir);

                    if (string.IsNullOrEmpty(installDir))
                    {
                        ModulePath = defaultDir;
                        return defaultDir;
                    }

                    ModulePath = installDir;
                    return installDir;
                }
                catch (Exception)
                {
                    ModulePath = defaultDir;
                    return defaultDir;
                }
            }
		}

		private string GetVCProjectDir (ProjectItem projectItem)
		{
			// Folder of the project file, written into the cfg as vcprojectdir.
			FileInfo dirInfo = new FileInfo (projectItem.ContainingProject.FullName);
			return dirInfo.Directory.FullName;
		}

		private string GetPlatformName (Project project)
		{
			// Returns an empty string for a missing project, manager, active configuration or
			// platform name instead of failing on them.
			if (project == null) {
				return string.Empty;
			}

			EnvDTE.ConfigurationManager projMgr = project.ConfigurationManager;

			if (projMgr == null) {
				return string.Empty;
			}

			if (projMgr.ActiveConfiguration == null) {
				return string.Empty;
			}

			if (projMgr.ActiveConfiguration.PlatformName == null) {
				return string.Empty;
			}

			return projMgr.ActiveConfiguration.PlatformName;
		}

		//Analyzer exe path for the machine's processor architecture
		public static string GetObmeRixExePath ()
		{
			// Picks the analyzer build by the machine's PROCESSOR_ARCHITECTURE: AMD64 in any case
			// gives the x64 folder, everything else the x86 folder, e.g.
			// C:\Tools\x64\EVBENOR-Studio.exe for an install folder C:\Tools.
			string architecture = Environment.GetEnvironmentVariable ("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine).ToLower ();
			string platformFolder = "x86"; // x86 as default

			if (architecture == "x86") {
				platformFolder = "x86"; //ObmeRix x86
			} else if (architecture == "amd64") {
				platformFolder = "x64"; //ObmeRix x64
			}

			return GetModuleDirectory () + Path.DirectorySeparatorChar + platformFolder + Path.DirectorySeparatorChar + "EVBENOR-Studio.exe";
		}

		public void ChangeCurrentProcessesList (bool AddToList, int PID, bool MassacreAll)
		{
            // All access to the PID list goes through this lock, because worker threads add and
            // remove their processes while the main loop may kill them all. With MassacreAll every
            // tracked process is killed and forgotten; otherwise AddToList adds PID once or
            // removes it.
            lock (CurrentEVBENORProcesses)
            {
                //Kill all processes spawned by this application
                if (MassacreAll)
                {
                    // Only processes with the analyzer's name whose ID is tracked are killed, each
                    // with its child tree, through taskkill /T /F; other analyzer processes are
                    // left alone, and taskkill is not waited for.
                    foreach (Process process in Process.GetProcessesByName(Utility.GetAppName()))
                    {
                        if (CurrentEVBENORProcesses.Contains(process.Id))
                        {
                            ProcessStartInfo taskkillInfo = new ProcessStartInfo("Taskkill.exe");

                            taskkillInfo.Arguments = " /PID " + process.Id + " /T /F";
                            taskkillInfo.UseShellExecute = false;
                            taskkillInfo.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System); //C:\WINDOWS\system32
                            taskkillInfo.CreateNoWindow = true;

                            System.Diagnostics.Process.Start(taskkillInfo);
                        }
                    }

                    CurrentEVBENORProcesses.Clear();
                    return;
                }

                if (AddToList)
                {
                    if (!CurrentEVBENORProcesses.Contains(PID))
                    {
                        CurrentEVBENORProcesses.Add(PID);
                    }
                }
                else
                {
                    if (CurrentEVBENORProcesses.Contains(PID))
                    {
                        CurrentEVBENORProcesses.Remove(PID);
                    }
                }
            }
		}

		private void RunObmeRixExe (string cmdLine, ThreadTask task)
		{
			// Runs the analyzer synchronously on the calling thread with both output streams
			// redirected and no window; the task's handlers collect the text.
			Process p = new Process ();
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.RedirectStandardError = true;
			p.StartInfo.RedirectStandardOutput = true;
			p.StartInfo.CreateNoWindow = true;
			p.EnableRaisingEvents = true;

			p.StartInfo.FileName = GetObmeRixExePath ();

			p.StartInfo.Arguments = cmdLine;

			try {
				// A failed start is retried once after one second; a second failure propagates to
				// the caller.
				p.Start ();
			} catch (Exception) {
				System.Threading.Thread.Sleep (1000);
				p.Start ();
			}

			try {
				// Lowering the priority can fail, for example once the process has already exited;
				// that is ignored.
				p.PriorityClass = ProcessPriorityClass.BelowNormal;
			} catch (Exception) {
			}

			// The PID is tracked before waiting, so a stop request can kill the process while this
			// thread is blocked.
			ChangeCurrentProcessesList (true, p.Id, false);
			// Handlers are attached before the asynchronous reads begin, so no line is missed; the
			// parameterless WaitForExit also waits until both redirected streams are drained.
			p.ErrorDataReceived += new DataReceivedEventHandler (task.ProcessStdErr);
			p.OutputDataReceived += new DataReceivedEventHandler (task.ProcessStdOut);

			p.BeginErrorReadLine ();
			p.BeginOutputReadLine ();
			p.WaitForExit ();

			ChangeCurrentProcessesList (false, p.Id, false);
			// The exit code is read before Close releases the process.
			task.EVBENORExitCode = p.ExitCode;
			p.Close ();
		}

		//Run EVBENOR Studio and log results
		private void ProcessFile (object data)
		{
			// Worker-thread body: runs the analyzer for one task, then either writes a .cmd file
			// that repeats the call or deletes the intermediate files, depending on
			// RemoveIntermediateFiles. Exceptions go to ProcessInternalError, which also stops the
			// main loop.
			try {
				ThreadTask task = (ThreadTask) data;
				RunObmeRixExe (task.m_analyzerCommandLine, task);

				bool RemoveIntermediateFiles = SettingsManager.Instance.Settings.RemoveIntermediateFiles;

				if (!RemoveIntermediateFiles) {
					// The .cmd file is written in the OEM code page, the one cmd.exe uses to read
					// batch files, so non-ASCII paths in it stay readable.
					int oemCodePage = Win32.GetOEMCP ();
					Encoding oemCoding = Encoding.GetEncoding (oemCodePage);
					FileStream fs = new FileStream (task.m_cmdFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
					using (TextWriter target = new StreamWriter (fs, oemCoding)) {
						string cmdObmeRix = GetObmeRixExePath ();
#pragma warning disable 618
						target.WriteLine ("call \"" + cmdObmeRix + "\"" + task.m_analyzerCommandLine);
#pragma warning restore 618
						target.Close ();
					}
				}

				if (RemoveIntermediateFiles) {
					Cleanup (task.m_iFilename, task.m_cfgFilename, task.m_cmdFilename, task.m_clcmdFilename, task.m_clcfgFilename);
				}
			} catch (Exception ex) {
				ProcessInternalError (ex);
			}
		}

		private string GetPlatform (ProjectItem projectItem)
		{
			// Context helpers for exception reports; each yields an empty string instead of
			// throwing.
			try {
				return GetPlatformName (projectItem.ContainingProject);
			} catch (System.Exception) {
			}

			return string.Empty;
		}

		private string GetConfiguration (ProjectItem projectItem)
		{
			try {
				EnvDTE.ConfigurationManager projMgr = projectItem.ContainingProject.ConfigurationManager;
				Configuration conf = projMgr.ActiveConfiguration;
				return conf.ConfigurationName;
			} catch (System.ArgumentException) {
				// A rejected configuration is also logged as V005, under the item's name.
				LogInvalidConfigurationException (projectItem.Name);
				return string.Empty;
			} catch (System.Exception) {
			}

			return string.Empty;
		}

		private string GetFile (ProjectItem projectItem)
		{
			string Result = string.Empty;
			if (projectItem != null) {
				Result = projectItem.Name;
			}

			return Result;
		}

		private string GetProject (ProjectItem projectItem)
		{
			if (projectItem == null) {
				return string.Empty;
			}

			if (projectItem.ContainingProject == null) {
				return string.Empty;
			}

			return projectItem.ContainingProject.Name;
		}

		private string GetSolution ()
		{
			string Result = string.Empty;
			// Full path of the solution file, or empty when no Solution2 object is available.
			EnvDTE80.Solution2 soln = ObmeRix.DTE.Solution as Solution2;

			if (soln != null) {
				Result = soln.FileName;
			}

			return Result;
		}

		private void CleanupImpl (string iFilename, string cfgFilename, string cmdFilename, string clcmdFilename, string clcfgFilename)
		{
			// File.Delete does not throw for a missing file, so only locked or protected files
			// fail here; a failure skips the remaining deletes of that attempt.
			System.IO.File.Delete (iFilename);
			System.IO.File.Delete (cfgFilename);
			System.IO.File.Delete (cmdFilename);
			System.IO.File.Delete (clcmdFilename);
			System.IO.File.Delete (clcfgFilename);
		}

		private void Cleanup (string iFilename, string cfgFilename, string cmdFilename, string clcmdFilename, string clcfgFilename)
		{
			// Retries the whole set once after 500 ms; a second failure is ignored, and files may
			// be left behind.
			try {
				CleanupImpl (iFilename, cfgFilename, cmdFilename, clcmdFilename, clcfgFilename);
			} catch (Exception) {
				//Sometimes second try is a charm
				Thread.Sleep (500);

				try {
					CleanupImpl (iFilename, cfgFilename, cmdFilename, clcmdFilename, clcfgFilename);
				} catch (Exception) {
				}
			}
		}

		//Logs raw output
		private void ProcessUnparsedOutput (object StdOut)
		{
			try {
				byte[] StdOutputAsBytes = StdOut as byte[];

				if (StdOutputAsBytes == null) {
					return;
				}

				// Replaces the current list with the content of a raw output file; a data binding
				// is set up first when the list has none.
				ObmeRix.EVBENORErrorList_pane.control.ClearErrorList ();

				if (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.DataSource == null) {
					ObmeRix.EVBENORErrorList_pane.control.SetListDataBinding ();
				}

				int LineStartIndex = 0;
				int lcounter = 0;
				//First parameter is initial capacity, second parameter is maximum capacity
				StringBuilder builder = new StringBuilder (7500000, 15000000);

				// Splits on '\n' bytes and feeds the parser every 30000 lines. Each byte becomes
				// one char without decoding, and each later line keeps its leading '\n' because
				// LineStartIndex points at the separator, so the builder holds the text with its
				// line breaks.
				for (int i = 0; i < StdOutputAsBytes.Length; i++) {
					if (StdOutputAsBytes [i] == '\n') {
						char[] TempBuf = new char[i - LineStartIndex];
						Array.Copy (StdOutputAsBytes, LineStartIndex, TempBuf, 0, i - LineStartIndex);

						builder.Append (TempBuf);

						LineStartIndex = i;
						lcounter++;
					}

					//Otherwise exception will be thrown
					if (lcounter == 30000) {
						//Run Parser with 30000 lines for one run. Otherwise Exception.
						ProcessAnalyzerOutput (string.Empty, string.Empty, string.Empty, builder.ToString (), true);
						builder.Length = 0;
						lcounter = 0;
					}
				}

				// The bytes after the last '\n' are the last line of a file that does not end with one.
				char[] LastLine = new char[StdOutputAsBytes.Length - LineStartIndex];
				Array.Copy (StdOutputAsBytes, LineStartIndex, LastLine, 0, LastLine.Length);
				builder.Append (LastLine);

				ProcessAnalyzerOutput (string.Empty, string.Empty, string.Empty, builder.ToString (), true);
				// A log loaded from raw output is marked unmodified, so no save prompt follows.
				ObmeRix.EVBENORErrorList_pane.control.LogModified = false;
			} catch (Exception ex) {
				ProcessInternalError (ex);
			}
		}

		//Parse log, add it to list and show it
		private void ProcessAnalyzerOutput (string fileName, string projectName, string strStandardError, string strStandardOutput, bool LargeFileMode)
		{
			// Null output leaves the list untouched; empty strings still produce an update with no
			// rows.
			if (strStandardError == null || strStandardOutput == null) {
				return;
			}

			char[] delim = { '\n' };
			string[] stderrs = strStandardError.Split (delim);
			string[] stdouts = strStandardOutput.Split (delim);

			List<string> lines = new List<string> ();

			//Skip non interesting lines
			for (int i = 0; i < stderrs.Length; i++) {
				string stderr = stderrs [i];

				// Sharing-violation lines on standard error are dropped.
				if (stderr.Contains ("The process cannot access the file because it is being used by another process")) {
					continue;
				}

				lines.Add (stderrs [i]);
			}

			//Skip file name
			for (int i = 0; i < stdouts.Length; i++) {
				string line = stdouts [i];

				if (!string.IsNullOrEmpty (fileName)) {
					FileInfo info = new FileInfo (fileName);

					// Stored lines end in '\r', so the echoed source name is matched as name +
					// "\r" and skipped.
					if (info.Name + "\r" == line) {
						continue;
					}
				}

				// Standard-output lines containing " warning D9" are dropped as well.
				if (!line.Contains (" warning D9")) {
					lines.Add (stdouts [i]);
				}
			}

			List<ErrorInfo> errorMsgs = new List<ErrorInfo> ();

			foreach (string msg in lines) {
				if (!string.IsNullOrEmpty (msg)) {
					ErrorInfo msginfo = GetErrorInfo (msg, fileName, projectName);

					if (msginfo != null) {
						// Outside large-file mode, messages whose code does not start with "V0"
						// are dropped when their file matches the exclusion masks; V0 codes and
						// raw-file loads are never filtered here.
						if (!LargeFileMode) //othrewise File filter won't work
                        {
							if (!msginfo.ErrorCode.StartsWith ("v0", StringComparison.InvariantCultureIgnoreCase)) {
								if (NeedExcludeFileByFileAndDirMasks (msginfo.FileName)) {
									continue;
								}
							}
						}

						errorMsgs.Add (msginfo);
					}
				}
			}

			ObmeRix.EVBENORErrorList_pane.control.UpdateEVBENORErrorList (errorMsgs);
		}

		private void LogInvalidConfigurationException (string ProjectName)
		{
			// Logs under code V005 with the project name both in the text and in the project
			// column.
			LogMessageFromExtension ("V005",
				string.Format (Resources.InvalidConfigurationException, ProjectName), ProjectName);
		}

		public void LogMessageFromExtension (string ErrorCode, string ErrorMEssage, string ProjectName)
		{
			// Builds one entry of analyzer type Unknown, level 0 and no file, shows the output
			// window, and waits in one-second steps, without limit, until the pane exists; worker
			// threads call this too.
			List<ErrorInfo> errorMsgs = new List<ErrorInfo> ();

			ErrorInfo errorInfo = new ErrorInfo ();
			errorInfo.ErrorCode = ErrorCode;
			errorInfo.Message = ErrorMEssage;
			errorInfo.AnalyzerType = AnalyzerType.Unknown;
			errorInfo.Level = 0;
			errorInfo.ProjectName = ProjectName;
			errorInfo.FileName = string.Empty;
			errorMsgs.Add (errorInfo);

			ExecuteDTECommand ("ObmeRix.ShowObmeRixOutputWindow");

			//Ensure that window processed all it's messages and
			//It is in ready-to-go state
			while (ObmeRix.EVBENORErrorList_pane == null) {
				Thread.Sleep (1000);
			}

			ObmeRix.EVBENORErrorList_pane.control.UpdateEVBENORErrorList (errorMsgs);
		}

		public string GetLocalBuildName ()
		{
            lock (LocalizedBuildName)
            {
                if (!string.IsNullOrEmpty (LocalizedBuildName)) {
					return LocalizedBuildName;
				}

				string EnglishName = "Build";

				//Name of build job for
				//	English
				//	German
				//	Spanish, Castilian
				//	French
				//	Italian
				//	Japanese
				//	Korean
				//	Chinese, Simplified
				//	Russian
				Dictionary<string, string> BuildNames = new Dictionary<string, string> ();
				BuildNames.Add ("enBuild", EnglishName);
				BuildNames.Add ("deBuild", "Erstellen");
				BuildNames.Add ("esBuild", "Generar");
				BuildNames.Add ("frBuild", "Générer");
				BuildNames.Add ("itBuild", "Genera");
				BuildNames.Add ("jaBuild", "ビルド");
				BuildNames.Add ("koBuild", "빌드");
				BuildNames.Add ("zhBuild", "生成");
				BuildNames.Add ("ruBuild", "Построение");

				// Keys join the IDE locale's two-letter language code with "Build": a German UI
				// gives "deBuild" and so "Erstellen", and languages not in the table fall back to
				// "Build". The first answer is cached for the session.
				CultureInfo ci = new CultureInfo (ObmeRix.DTE.LocaleID);
				string buildNameKey = ci.TwoLetterISOLanguageName + EnglishName;
				string UIbuildJobName = EnglishName;

				try {
					if (!BuildNames.TryGetValue (buildNameKey, out UIbuildJobName)) {
						UIbuildJobName = EnglishName;
					}
				} catch (Exception) {
					UIbuildJobName = EnglishName;
				}

				LocalizedBuildName = UIbuildJobName;
				return LocalizedBuildName;
			}
		}

		/// <summary>
		/// Skip because it is false-alarm or error code is disabled
		/// </summary>
		private bool NeedSuppressMessage (ErrorInfo errorInfo)
		{
			// Messages without a code are never suppressed; otherwise a disabled code, or any
			// non-empty filter string found in the message ignoring case, suppresses it.
			if (errorInfo.ErrorCode.Length == 0) {
				return false;
			}

			if (!SettingsManager.Instance.ErrorDetectionEnabled (errorInfo.ErrorCode)) {
				return true;
			}

			string errInfoMsg = errorInfo.Message;
			errInfoMsg = errInfoMsg.ToLower ();

			foreach (string filter in SettingsManager.Instance.Settings.Filters) {
				if (!string.IsNullOrEmpty (filter) && errInfoMsg.Contains (filter.ToLower ())) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Modified version of unsigned int hash = 0; for (int j = 0; s[j]; j++) hash = hash * 16777619 ^ s[j]; 
		/// </summary>
		/// <returns></returns>
		public uint GetHashCodeEVBENOR (string msg)
		{
			//remove comments at end of line
			bool IsAnalyzerErrorCode = true;
			int startComment;
			// Strips trailing "//-code" marks for as long as the text after the last "//-" is an
			// analyzer error code, so "x = 1; //-V101 //-V102" hashes like "x = 1; " when both
			// codes are accepted; a "//-" followed by anything else stops the stripping.
			do {
				IsAnalyzerErrorCode = false;
				startComment = msg.LastIndexOf ("//-");

				if (startComment != -1) {
					string errorCode = msg.Substring (startComment + 3);
					//Error in algorithm - chances that will produce wrong result are quite high
					//Though fix will break compatibility test data
					errorCode = errorCode.TrimEnd (new char[] { });
					IsAnalyzerErrorCode = Common.IsAnalyzerErrorCode (errorCode);

					if (IsAnalyzerErrorCode) {
						msg = msg.Remove (startComment);
					}
				}
			} while (IsAnalyzerErrorCode);

			//skip whitespace instead of using Regex
			uint nHash = 0;

			// Spaces and tabs are skipped, so reindenting a line does not change its hash. Every
			// other character rotates the 32-bit hash left by one bit and XORs in the character
			// code: "ab" gives 97, then 194 XOR 98 = 160.
			for (int i = 0; (i < msg.Length); i++) {
				char Sym = msg [i];

				if (((Sym != ' ') && (Sym != '\t'))) {
					bool CheckMostSignBit = ((nHash & 2147483648) != 0);
					nHash <<= 1;
					nHash ^= Sym;

					if (CheckMostSignBit) {
						nHash ^= 1;                //  carry the overflow
					}
				}
			}

			return nHash;
		}

		private AnalyzerType GetAnalyzerType (string code)
		{
			// Every leading 'V' is removed and the rest parsed: "V101" is 101 and Garsanor,
			// 500–999 is General, 1000–1499 is VivaMP, 4 is Garsanor, and anything else is
			// Unknown. int.Parse throws if anything but digits remains, an empty remainder
			// included.
			string digits = code.TrimStart ('V');
			int number = int.Parse (digits);

			if (number >= 100 && number <= 499) {
				return AnalyzerType.Garsanor;
			}

			if (number >= 500 && number <= 999) {
				return AnalyzerType.General;
			}

			if (number >= 1000 && number <= 1499) {
				return AnalyzerType.VivaMP;
			}

			if (number == 4) {
				return AnalyzerType.Garsanor;
			}

			return AnalyzerType.Unknown;
		}

		//Performs log parsing
		private ErrorInfo GetErrorInfo (string msg, string fileName, string projectName)
		{
			ErrorInfo Result = null;
			// An empty line gives a blank entry rather than null.
			if (string.IsNullOrEmpty (msg)) {
				return new ErrorInfo ();
			}

			string[] separators = { "<#~>" };

			msg = msg.TrimEnd ('\r');

			// Analyzer lines are split on "<#~>". A line with exactly 12 fields whose first field
			// is the message marker becomes a full entry: trial flag, line, file, type, code,
			// text, false-alarm flag, level, and the hashes of the previous, current and next
			// source lines.
			string[] msgFields = msg.Split (separators, System.StringSplitOptions.None);

			Result = new ErrorInfo ();

			if ((msgFields.Length == 12) && (msgFields [0] == Resources.ErrorMessagePattern)) {
				Result.TrialMode = msgFields [1] == Resources.TrialMessagePattern;
				// int.Parse and uint.Parse throw on a malformed number, and the exception reaches
				// the caller of ProcessAnalyzerOutput.
				Result.LineNumber = int.Parse (msgFields [2]);
				Result.FileName = msgFields [3];
				Result.ErrorType = msgFields [4];
				Result.ErrorCode = msgFields [5];
				Result.Message = msgFields [6];
				Result.FalseAlarmMark = (msgFields [7].Trim () == "true");
				Result.Level = uint.Parse (msgFields [8]);
				Result.CodePrev = GetHashCodeEVBENOR (msgFields [9]);
				Result.CodeCurrent = GetHashCodeEVBENOR (msgFields [10]);
				Result.CodeNext = GetHashCodeEVBENOR (msgFields [11]);
				Result.AnalyzerType = GetAnalyzerType (Result.ErrorCode);
			} else {
				//Separator was not found, let's find out whether it is licensing error or something else
                bool licError = msg.Contains(Resources.IncorrectLicense);
                               
				Result.TrialMode = false;
				Result.LineNumber = 1;
                Result.FileName = licError ? string.Empty : fileName;
				Result.ErrorType = string.Empty;
				Result.ErrorCode = string.Empty;
				Result.Message = msg;
				Result.FalseAlarmMark = false;
                Result.Level = 0;
				Result.AnalyzerType = AnalyzerType.Unknown;
			}

			Result.ProjectName = projectName;

			return Result;
		}

		private string GetProjectName (ProjectItem projectItem)
		{
			// Empty when the item has no containing project; the name keys AnalyzerDBFiles, so
			// projects with equal names share one database.
			Project Prj = projectItem.ContainingProject;
			string ProjectName = string.Empty;

			if (Prj != null) {
				ProjectName = Prj.Name;
			}

			return ProjectName;
		}

		private string GetSolutionDirectory ()
		{
			// Starts from the user's Documents folder and switches to the solution's folder when a
			// solution file is open.
			string targetvalue = Environment.GetFolderPath (Environment.SpecialFolder.Personal);
			string fileNameSolution = ObmeRix.DTE.Solution.FullName;

			if (fileNameSolution.Length != 0) {
				targetvalue = Path.GetDirectoryName (fileNameSolution);
			}

			return targetvalue;
		}

		public string GetInitialDirectory ()
		{
			string SolutionDir = GetSolutionDirectory ();

			if (string.IsNullOrEmpty (SolutionDir)) {
				return Environment.CurrentDirectory;
			}

			return SolutionDir;
		}

		public void SaveLog (string param)
		{
			// Shows the output window and waits, in one-second steps, until its pane exists before
			// asking it to save; an empty name is passed on as it is.
			using (new ProcessingStarted()) {
				ExecuteDTECommand ("ObmeRix.ShowObmeRixOutputWindow");

				//Ensure that window processed all it's messages and
				//It is in ready-to-go state
				while (ObmeRix.EVBENORErrorList_pane == null) {
					Thread.Sleep (1000);
				}

				ObmeRix.EVBENORErrorList_pane.control.SaveXMLLog (param);
			}
		}

		public void SaveCurrentLog ()
		{
			// Saves to the log file currently shown, or passes an empty name when the pane does
			// not exist yet.
			if (ObmeRix.EVBENORErrorList_pane == null) {
				SaveLog (string.Empty);
			} else {
				SaveLog (ObmeRix.EVBENORErrorList_pane.control.CurrentLogFile);
			}
		}

		//Writes all messages to text file
		public void WriteOutputAsPlainTextFile (string fileName, List<ErrorInfo> errors, bool FilterFalseAlarms)
		{
			string outputFileName = fileName;
			List<ErrorInfo> messages = new List<ErrorInfo> ();

			// Filtering needs a base name and writes to "<name>.only_new_messages.txt", leaving
			// out messages marked as false alarms and those NeedSuppressMessage rejects;
			// report.plog becomes report.plog.only_new_messages.txt.
			if (FilterFalseAlarms) {
				if (string.IsNullOrEmpty (fileName)) {
					return;
				}

				foreach (ErrorInfo ei in errors) {
					if (!ei.FalseAlarmMark) {
						if (!NeedSuppressMessage (ei)) {
							messages.Add (ei);
						}
					}
				}

				outputFileName = fileName + ".only_new_messages.txt";
			} else {
				messages = errors;
			}

			string strLine;

			FileStream fs = new FileStream (outputFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
			TextWriter target = new StreamWriter (fs, Encoding.Default);

			// An empty filtered result still creates the file with one explanatory line, while
			// unfiltered output with no messages creates an empty file.
			if (messages.Count == 0 && FilterFalseAlarms == true) {
				target.WriteLine ("New diagnostic messages are not produced.");
			} else {
				foreach (ErrorInfo ei in messages) {
					strLine = Common.GenerateOutputWindowMessage (ei);

					// Each formatted message ends with exactly one newline.
					if (!strLine.EndsWith (Environment.NewLine)) {
						strLine += Environment.NewLine;
					}

					target.Write (strLine);
				}
			}

			target.Close ();
		}

		//Goto line in file and activate document
		public void OpenDocumentAndNavigateTo (string path, int line, int column)
		{
			Microsoft.VisualStudio.Shell.Interop.IVsUIShellOpenDocument OpenDocumentService = Microsoft.VisualStudio.Shell.Package.GetGlobalService (typeof(Microsoft.VisualStudio.Shell.Interop.IVsUIShellOpenDocument)) as Microsoft.VisualStudio.Shell.Interop.IVsUIShellOpenDocument;

			if (OpenDocumentService == null) {
				return;
			}

			Microsoft.VisualStudio.Shell.Interop.IVsWindowFrame windowFrame;
			Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider;
			Microsoft.VisualStudio.Shell.Interop.IVsUIHierarchy hierarchy;
			uint itemId;
			Guid LOGVIEWID_Code = Microsoft.VisualStudio.VSConstants.LOGVIEWID_Code;
			// Opens the file through its project in the code view; a failed open or a missing
			// window frame ends the call quietly.
			if (ErrorHandler.Failed (OpenDocumentService.OpenDocumentViaProject (path, ref LOGVIEWID_Code, out serviceProvider, out hierarchy, out itemId, out windowFrame)) || windowFrame == null) {
				return;
			}

			object docData;
			windowFrame.GetProperty ((int) Microsoft.VisualStudio.Shell.Interop.__VSFPROPID.VSFPROPID_DocData, out docData);
			// The document data is used directly when it is a text buffer, or reached through
			// IVsTextBufferProvider otherwise.
			Microsoft.VisualStudio.TextManager.Interop.VsTextBuffer buffer = docData as Microsoft.VisualStudio.TextManager.Interop.VsTextBuffer;

			if (buffer == null) {
				//IVsTextBufferCoordinator is preferred over IVsTextBufferProvider
				Microsoft.VisualStudio.Shell.Interop.IVsTextBufferProvider bufferProvider = docData as Microsoft.VisualStudio.Shell.Interop.IVsTextBufferProvider;
				if (bufferProvider != null) {
					Microsoft.VisualStudio.TextManager.Interop.IVsTextLines lines;
					ErrorHandler.ThrowOnFailure (bufferProvider.GetTextBuffer (out lines));
					buffer = lines as Microsoft.VisualStudio.TextManager.Interop.VsTextBuffer;

					if (buffer == null) {
						return;
					}
				}
			}

			Microsoft.VisualStudio.TextManager.Interop.IVsTextManager textManager =
				Microsoft.VisualStudio.Shell.Package.GetGlobalService (typeof(Microsoft.VisualStudio.TextManager.Interop.VsTextManagerClass)) as Microsoft.VisualStudio.TextManager.Interop.IVsTextManager;

			if (textManager == null) {
				return;
			}

			// Callers pass LineNumber - 1 and column 1, and the same position serves as both start
			// and end of the span.
			textManager.NavigateToLineAndColumn (buffer, ref LOGVIEWID_Code, line, column, line, column);
		}

		public void LoadLog (string param)
		{
			try {
				if (ObmeRix.EVBENORErrorList_pane == null) {
					return;
				}

				string FileToLoad = string.Empty;

				bool IsUnparsedFile = false;

				// Without a parameter the user picks the file after being offered to save a
				// modified log; a .plog extension loads as an XML log, anything else as raw
				// analyzer output.
				if (string.IsNullOrEmpty (param)) {
					if (ObmeRix.EVBENORErrorList_pane.control.LogModified) {
						DialogResult answer = Utility.QuestionMessageWithCancel (Resources.LogOverwriteText);
						if (answer == DialogResult.Cancel) {
							return;
						}

						if (answer == DialogResult.Yes) {
							SaveCurrentLog ();
						}
					}

					OpenFileDialog fileDialog = new OpenFileDialog ();
					fileDialog.AddExtension = true;
					fileDialog.DefaultExt = "plog";
					fileDialog.Filter = Application.Filter + @"|Unparsed output (*.*)|*.*";

					if (SettingsManager.Instance.Settings.UseSolutionFolderAsInitial) {
						if (string.IsNullOrEmpty (ObmeRix.EVBENORErrorList_pane.control.CurrentLogDirectory)) {
							fileDialog.InitialDirectory = GetInitialDirectory ();
						} else {
							fileDialog.InitialDirectory = ObmeRix.EVBENORErrorList_pane.control.CurrentLogDirectory;
						}
					}

					if (fileDialog.ShowDialog () != DialogResult.OK) {
						return;
					}

					FileToLoad = fileDialog.FileName;

					if (!Path.GetExtension (FileToLoad).Equals (".plog", StringComparison.InvariantCultureIgnoreCase)) {
						IsUnparsedFile = true;
					}
				} else {
					FileToLoad = param;
					IsUnparsedFile = false;
				}

				if (!IsUnparsedFile) {
					// XML logs load on an STA thread that receives an object[] holding the path
					// and false, like the other threaded commands.
					RunCommandInThreadWithParam (ObmeRix.EVBENORErrorList_pane.control.LoadXMLLog, FileToLoad, false, ApartmentState.STA);
				} else {
					// Raw output is read whole into memory and parsed on its own thread.
					byte[] StdOuts = File.ReadAllBytes (FileToLoad);

					OutputParsingThread = new Thread (ProcessUnparsedOutput);
					OutputParsingThread.Start (StdOuts);
				}
			} catch (Exception ex) {
				ProcessInternalError (ex);
			}
		}

		public string TrimFileName (string fileName)
		{
			return fileName.Trim ('\"', ' ');
		}

		private EnvDTE.Document FileAlreadyOpenInIDE (string fileName)
		{
			// Compares lower-cased full paths against every open document, a 1-based collection;
			// null means the file is not open.
			string FileFullPath = Path.GetFullPath (fileName);
			FileFullPath = FileFullPath.ToLower ();
			Documents CurrentDocuments = ObmeRix.DTE.Documents;
			for (int i = 1; i <= CurrentDocuments.Count; i++) {
                Document locDoc = CurrentDocuments.Item(i);
				string tempFileName = Path.GetFullPath (locDoc.FullName);
				tempFileName = tempFileName.ToLower ();

				if (FileFullPath == tempFileName) {
					return locDoc;
				}
			}

			return null;
		}

		private string ProcessLine (string line, ErrorInfo ei, ProcessLineCommand cmd)
		{
			// The mark is "//-" plus the code, e.g. "//-V101". Only the part from the last double
			// quote onward is searched and edited, so mark-like text inside an earlier string
			// literal is left alone.
			string falseAlarmComment = @"//-" + ei.ErrorCode;
			string whiteSpaceFalseAlarmComment = " " + falseAlarmComment;
			int commentPos = line.LastIndexOf ('\"');

			//if there is comment in string marked as false alarm and string contains quotes, parse commented part only
			string suffix = string.Empty;
			string prefix = string.Empty;

			if (commentPos == -1) {
				suffix = line;
			} else {
				prefix = line.Substring (0, commentPos);
				suffix = line.Substring (commentPos);
			}

			if (cmd == ProcessLineCommand.Remove) {
				string failAlarmCommentWithTab = '\t' + falseAlarmComment;

				// Removal tries the mark with a leading space, then with a leading tab, then bare,
				// and removes every occurrence of the first form found: "foo(); //-V101" becomes
				// "foo();".
				if (suffix.Contains (whiteSpaceFalseAlarmComment)) {
					suffix = suffix.Replace (whiteSpaceFalseAlarmComment, string.Empty);
				} else if (suffix.Contains (failAlarmCommentWithTab)) {
					suffix = suffix.Replace (failAlarmCommentWithTab, string.Empty);
				} else if (suffix.Contains (falseAlarmComment)) {
					suffix = suffix.Replace (falseAlarmComment, string.Empty);
				}

				return prefix + suffix;
			} else if (cmd == ProcessLineCommand.Insert) {
				// Insertion appends " //-V101" unless the searched part already has the mark: "x =
				// 1;" becomes "x = 1; //-V101".
				if (suffix.Contains (falseAlarmComment)) {
					return line;
				}

				return line + whiteSpaceFalseAlarmComment;
			}

			return line;
		}

		//Insert as Comment
		private bool InsertFalseAlarmWithIDE (EnvDTE.Document doc, ErrorInfo ei, ProcessLineCommand cmd)
		{
			EnvDTE.TextDocument td = null;
			EnvDTE.EditPoint ep = null;
			td = (EnvDTE.TextDocument) doc.Object ("TextDocument");
			ep = td.StartPoint.CreateEditPoint ();
			// Works on the line holding the editor's caret after the caller's navigation; ep marks
			// the line start, ep1 its end, and the replacement keeps editor markers on the line.
			int currentLine = td.Selection.CurrentLine;
			ep.LineDown (currentLine - 1);
			EnvDTE.EditPoint ep1 = td.StartPoint.CreateEditPoint ();
			ep1.LineDown (currentLine - 1);
			ep1.CharRight (ep1.LineLength);
			string Line = ep.GetText (ep.LineLength);
			string LineWithComment = ProcessLine (Line, ei, cmd);
			ep.ReplaceText (ep1, LineWithComment, (int) vsEPReplaceTextOptions.vsEPReplaceTextKeepMarkers);

			// Always true; failures surface as exceptions instead.
			return true;
		}

		private string InsertTODOTaskWithIDE (EnvDTE.Document doc, ErrorInfo ei)
		{
			EnvDTE.TextDocument td = null;
			EnvDTE.EditPoint ep = null;
			td = (EnvDTE.TextDocument) doc.Object ("TextDocument");
			ep = td.StartPoint.CreateEditPoint ();
			int currentLine = td.Selection.CurrentLine;
			ep.LineDown (currentLine - 1);
			EnvDTE.EditPoint ep1 = td.StartPoint.CreateEditPoint ();
			ep1.LineDown (currentLine - 1);
			ep1.CharRight (ep1.LineLength);
			string Line = ep.GetText (ep.LineLength);
			string helpUrlFormat = " http://www.analyzer-vendor.example/en/{0} ";
			string helpUrl = string.Format (helpUrlFormat, ei.ErrorCode);
			string LineWithComment = Line + " //TODO: " + ei.ErrorCode + helpUrl + ei.Message;

			//Delete old line
			ep.Delete (ep1);
			//Insert new
			ep.Insert (LineWithComment);
			return LineWithComment;
		}

		private bool EditFileWithoutIDE (ErrorInfo ei, ProcessLineCommand cmd)
		{
			//DevAnalyzer cannot analyze source files which are open in VisualStudio without saving them (no matter which tab is selected).
			//So we are going to edit them oursleves.
			try {
				string Filename = ei.FileName;

				FileInfo FInfo = new FileInfo (Filename);

				// A read-only file is made writable only if the user agrees; declining returns
				// false without editing.
				if ((FInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
					string MessageText = string.Format (Resources.ReadonlyFile, Filename);

					if (Utility.InformationMessageYesNo (MessageText) == DialogResult.Yes) {
						FInfo.Attributes = FInfo.Attributes ^ FileAttributes.ReadOnly;
					} else {
						return false;
					}
				}

				List<string> fileLines = new List<string> ();

				// The file is read and rewritten in the system default encoding, one WriteLine per
				// line, so the result always ends with a newline and line endings become
				// Environment.NewLine.
				using (StreamReader sr = new StreamReader (Filename, Encoding.Default)) {
					string line;

					// Read lines from the file until
					// the end of the file is reached.
					while ((line = sr.ReadLine ()) != null) {
						fileLines.Add (line);
					}
				}

				// A line number past the end throws; that and any other error is rethrown as a
				// plain Exception whose message adds the file name.
				if (ei.LineNumber > fileLines.Count) {
					throw new System.Exception ("Message line number exceeds number of lines in corresponding file");
				}

				fileLines [ei.LineNumber - 1] = ProcessLine (fileLines [ei.LineNumber - 1], ei, cmd);

				//Write the file

				using (StreamWriter writer = new StreamWriter (Filename, false, Encoding.Default)) {
					foreach (string str in fileLines) {
						writer.WriteLine (str);
					}
				}
			} catch (Exception ex) {
				string MessageText = ex.Message;
				MessageText = MessageText + Environment.NewLine + "Filename: " + ei.FileName;
				throw new System.Exception (MessageText);
			}

			return true;
		}

		//Process error info of EVBENOR-Studio analyzer
		public bool ProcessMarkErrorInfo (ErrorInfo ei, ProcessLineCommand cmd)
		{
			// Messages without a code cannot be marked.
			if (ei.ErrorCode == string.Empty) {
				return false;
			}

			// Navigates to the reported line first; only if SearchForLine then succeeds with the
			// stored line hashes is the open document edited, otherwise the user is told the line
			// could not be located.
			OpenDocumentAndNavigateTo (ei.FileName, ei.LineNumber - 1, 1);

			if (ObmeRix.EVBENORErrorList_pane.control.SearchForLine (ei.CodeCurrent, ei.CodePrev, ei.CodeNext)) {
				EnvDTE.Document DocumentOpenedInIDE = FileAlreadyOpenInIDE (ei.FileName);

				//Edit positions within Editor
				if (InsertFalseAlarmWithIDE (DocumentOpenedInIDE, ei, cmd)) {
					// With this setting on, the edited document is saved at once through
					// File.SaveSelectedItems.
					if (SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm) {
						SaveSelectedFiles ();  //Flush changes to disk
					}

					return true;
				}

				return false;
			} else {
				Utility.InformationMessage (string.Format (Resources.UnableToLocateMessage, ei.LineNumber));
			}

			return false;
		}

		//Process error info of EVBENOR-Studio analyzer
		public string AddTODOtaskMark (ErrorInfo ei)
		{
			if (ei.ErrorCode == string.Empty) {
				return null;
			}

			OpenDocumentAndNavigateTo (ei.FileName, ei.LineNumber - 1, 1);

			if (ObmeRix.EVBENORErrorList_pane.control.SearchForLine (ei.CodeCurrent, ei.CodePrev, ei.CodeNext)) {
				EnvDTE.Document DocumentOpenedInIDE = FileAlreadyOpenInIDE (ei.FileName);

				//Edit positions within Editor
				string res = InsertTODOTaskWithIDE (DocumentOpenedInIDE, ei);
				SaveSelectedFiles (); //Flush changes to disk
				return res;
			} else {
				Utility.InformationMessage (string.Format (Resources.UnableToLocateMessage, ei.LineNumber));
			}

			return null;
		}

		public void ShowDocumentationHtml ()
		{
			OpenWebPage ("http://www.analyzer-vendor.example/en/d/");
		}

		public void ProcessInternalError (Exception e)
		{
			ProcessInternalError (e, null);
		}

		//Exception reporter when user data shouldn't be included
		public void ProcessInternalError (Exception e, ProjectItem projectItem)
		{
			COMException COMEx = e as COMException;
			// Neither this busy case nor the configuration case below sets
			// ProcessInternalErrorFlag, so a running analysis goes on.
			if ((COMEx != null) && COMEx.ErrorCode == -2147418111) {
				//Call was rejected by callee. (Exception from HRESULT: 0x80010001 (RPC_E_CALL_REJECTED))
				Utility.InformationMessage (Resources.VSCOMIsBusy);
				return;
			}

			InvalidConfigurationException CEx = e as InvalidConfigurationException;
			if (CEx != null) {
				Utility.InformationMessage (Resources.CannotGetConfig);
				return;
			}

			// Any other exception stops the ProcessFiles loop at its next check.
			ProcessInternalErrorFlag = true;

            if (projectItem == null)
            {
				// Without a project item, only the solution path goes into the report.
				Utility.ExceptionMessage (e, e.Message, GetSolution (), string.Empty, string.Empty, string.Empty, string.Empty);
			} else {
				Utility.ExceptionMessage (e,
					e.Message,
					GetSolution (),
					GetProject (projectItem),
					GetFile (projectItem),
					GetPlatform (projectItem),
					GetConfiguration (projectItem));
			}

			// In command-line mode a reported error closes Visual Studio.
			if (Utility.RunFromCommandLine) {
				SilentExit ();
			}
		}

		private string VersionToString (Version v)
		{
			string ret = string.Empty;

			// A version without a build number prints two parts, e.g. 2.1, otherwise three, e.g.
			// 2.1.3; the revision is never printed.
			if (v.Build == -1) {
				ret = v.Major.ToString () + "." + v.Minor.ToString ();
			} else {
				ret = v.Major.ToString () + "." + v.Minor.ToString () + "." + v.Build.ToString ();
			}

			return ret;
		}

		//Installed version
		public static Version GetCurrentVersion ()
		{
			return new Version (VersionInfo.Current);
		}

		public static Version GetShortCurrentVersion ()
		{
			return new Version (VersionInfo.ShortCurrent);
		}

		//XML Serializer
		public class ApplicationUpdate
		{
			public string Version;
			public string FileURL;
			public string FileName;
			public string CompatibilityVersion;
			public string String1;
			public string String2;
		}

		private ApplicationUpdate LoadSiteFile ()
		{
			ApplicationUpdate locUpdateInfo = new ApplicationUpdate ();
			XmlSerializer xmlDeserializer = null;

			try {
				xmlDeserializer = new XmlSerializer (typeof(ApplicationUpdate));
			} catch (Exception) {
			}

			try {
				using (System.Net.WebClient webClient = new System.Net.WebClient ())
				using (Stream siteStream = webClient.OpenRead ("http://www.analyzer-vendor.example/version.xml")) {
					XmlReaderSettings readerSettings = new XmlReaderSettings ();
					readerSettings.DtdProcessing = DtdProcessing.Prohibit;
					readerSettings.XmlResolver = null;

					using (XmlReader reader = XmlReader.Create (siteStream, readerSettings))
						locUpdateInfo = (ApplicationUpdate) xmlDeserializer.Deserialize (reader);
				}
			} catch (System.Net.WebException) {
				locUpdateInfo = null;
			} catch (Exception ex) {
				System.Windows.Forms.MessageBox.Show (ex.Message, "EVBENOR-Studio Updater", MessageBoxButtons.OK, MessageBoxIcon.Error);
				locUpdateInfo = null;
			}

			return locUpdateInfo;
		}

		private Version GetSiteVersion ()
		{
			Version CurrentVersion = GetCurrentVersion ();
			ApplicationUpdate AppUpdateInfo = LoadSiteFile ();

			if (AppUpdateInfo == null) {
				return null;
			}

			//Not supported yet
			if (AppUpdateInfo.CompatibilityVersion != "1") {
				return CurrentVersion;
			}

			return new Version (AppUpdateInfo.Version);
		}

		//true if license has expired
		private bool LicenseExpired ()
		{
			// Only the Timeout state counts as expired: the stored timestamp is converted by
			// Utility.Time_T2DateTime, its short form is logged to the error list, and the command
			// stops.
			if (this.LicenseInfo.RegistrationState == LicenseInfo.RegistrationStateEnum.Timeout) {
				long timestamp = long.Parse (this.LicenseInfo.date);
				DateTime dt = Utility.Time_T2DateTime (timestamp);
				string str = dt.Date.ToShortDateString ();
				LogMessageFromExtension (string.Empty, string.Format (Resources.LicenseExpired, str), string.Empty);
				return true;
			}

			return false;
		}

		public bool NeedUpdate (bool CheckFromMenu)
		{
			// Automatic checks run at most once per session and only when enabled; a menu check
			// always runs and reports every outcome.
			if (!CheckFromMenu) {
				if (!SettingsManager.Instance.Settings.CheckForNewVersions) {
					return false;
				}

				if (AlreadyUpdateChecked) {
					return false;
				}
			}

			// The session flag is set before contacting the site, so a failed automatic check is
			// not retried.
			AlreadyUpdateChecked = true;

			Version verCurrent = GetCurrentVersion ();
			Version verSite = GetSiteVersion ();

			if (verSite == null) {
				if (!CheckFromMenu) {
					return false;
				}

				Utility.InformationMessage (Resources.NoConnectionFound);
				return false;
			}

			// Only a strictly newer site version prompts; accepting copies the updater from the
			// install folder into the temp folder, replacing any older copy, starts it there and
			// returns true so the calling command stops.
			if (verCurrent < verSite) {
				string question = "You have EVBENOR-Studio " + VersionToString (verCurrent) + " installed. Did you want to download and install EVBENOR-Studio " + VersionToString (verSite) + "?";

				if (Utility.InformationMessageYesNo (question) == DialogResult.Yes) {
					//Copy to user temp directory

					string updaterName = "EVBENOR-Studio-Updater.exe";
					string updaterSrc = GetModuleDirectory () + Path.DirectorySeparatorChar + updaterName;
					string updaterDst = Path.GetTempPath () + Path.DirectorySeparatorChar + updaterName;
					File.Copy (updaterSrc, updaterDst, true);
					System.Diagnostics.Process updater = new System.Diagnostics.Process ();
					updater.StartInfo.FileName = updaterDst;
					updater.Start ();
					return true;
				}
			} else if (CheckFromMenu) {
				Utility.InformationMessage (Resources.NoNeedForUpdate);
				return false;
			}

			return false;
		}

		public void ShowDocumentationPdf ()
		{
			string file = GetModuleDirectory () +
				Path.DirectorySeparatorChar + "EVBENOR-Studio-Documentation.pdf";

			// Opens the file with its associated program; a missing file or handler is shown as a
			// message with the path.
			try {
				Process p = new Process ();
				p.StartInfo.FileName = file;
				p.Start ();
			} catch (Exception ex) {
				Utility.InformationMessage (ex.Message + ": " + file);
			}
		}

		public void ShowOmniSample ()
		{
			string file = GetModuleDirectory () +
				Path.DirectorySeparatorChar + "OmniSample.zip";

			try {
				Process p = new Process ();
				p.StartInfo.FileName = file;
				p.Start ();
			} catch (Exception ex) {
				Utility.InformationMessage (ex.Message + ": " + file);
			}
		}

		public void AskSupport ()
		{
			OpenWebPage ("http://www.analyzer-vendor.example/en/about-feedback/");
		}

		// Open page in web browser
		private void OpenWebPage (string url)
		{
			// Opens the page in a new IDE browser window through DTE item operations.
			ObmeRix.DTE.ItemOperations.Navigate (url, vsNavigateOptions.vsNavigateOptionsNewWindow);
		}

		//Activate GUI test mode
		public void TestGUI ()
		{
			MessageBox.Show ("GUI Test Mode enabled");
			// Test mode keeps SetAppTerminalStatus from showing the tray balloon.
			GUITestMode = true;
		}
	}
}
