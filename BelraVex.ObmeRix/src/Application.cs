using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;
using System.Management;
using System.Diagnostics;
using System.Globalization;
using System.Xml.XPath;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.VCProjectEngine;
using Microsoft.VisualStudio.TextManager.Interop;
using EnvDTE;
using EnvDTE80;
using Microsoft.Win32;

namespace BelraVex.ObmeRix
{
    public partial class Application
    {
        #region Application fields

        /// <summary>
        /// Reads the CurrentTheme value from the current user's 11.0 General key and returns null
        /// when the key is missing or the value is absent or not a string. The key is opened
        /// read-only and closed before returning.
        /// </summary>
        public string GetVSColorThemeGUID()
        {
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey ("Software\\Microsoft\\VisualStudio\\11.0\\General", false);
            if (regKey == null)
                return null;
            string value = regKey.GetValue("CurrentTheme", null) as string;
            regKey.Close();
            return value;
		}
		
        /// <summary>
        /// Cache from a project's UniqueName to its active "Configuration|Platform" pattern, filled
        /// by GetConfigurationPattern. Every processing path clears it before walking projects, so
        /// a configuration switched since the last run is read again rather than served stale.
        /// </summary>
        public Hashtable PatternsForActiveConfigurations = new Hashtable();

        public string[] SupportedMSVC = new string[] { "8.0", "9.0", "10.0", "11.0" };

        /// <summary>
        /// Starts empty; GetLocalBuildName fills it on the first call and returns the stored value
        /// on every later call.
        /// </summary>
        string LocalizedBuildName = string.Empty;

        public bool AllowIncrementalAnalysis = true;
        #endregion

        #region Application generic methods
        /// <summary>
        /// Application constructor
        /// </summary>
        public Application()
        {
            // Sets the engine's self-testing flag once at construction by scanning the running
            // processes. This costs one WMI owner query for every process whose name matches.
            CheckSelfTestingMode();
        }

        public void OpenProjectInMSVS(string Path)
        {
            // The path is wrapped in double quotes so that a path containing spaces reaches
            // File.OpenProject as a single argument.
            ObmeRix.AppInstance.ExecuteDTECommand("File.OpenProject", " \"" + Path + "\"");
        }

        /// <summary>
        /// Asks WMI for the Win32_Process with this id and calls its GetOwner method. processId is
        /// an int, so building the query by concatenation can only insert digits.
        /// </summary>
        public string GetProcessOwner(int processId)
        {
            string query = "Select * From Win32_Process Where ProcessID = " + processId;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            using (ManagementObjectCollection processList = searcher.Get())
            foreach (ManagementObject obj in processList)
            using (obj)
            {
                // GetOwner fills this array as output parameters: index 0 receives the user name
                // and index 1 the domain.
                string[] argList = new string[] { string.Empty, string.Empty };
                int returnVal = Convert.ToInt32(obj.InvokeMethod("GetOwner", argList));

                // GetOwner returns 0 on success; any other code leaves argList unfilled, so the
                // loop goes on to the next object.
                if (returnVal == 0)
                {
                    return argList[0];
                }
            }

            // Returned when no process with the id exists or GetOwner failed. Callers compare the
            // result against a user name, so this text is not expected to match one.
            return "NO OWNER";
        }
        /// <summary>
        /// True if any running process has a name containing the given text and is owned by the
        /// current user.
        /// </summary>
        private bool IsProcessOpen(string name)
        {
            //here we're going to get a list of all running processes on
            //the computer
            foreach (System.Diagnostics.Process clsProcess in System.Diagnostics.Process.GetProcesses())
                try
                {
                    // Both checks are substring tests and the owner test ignores case. A process
                    // counts only if it belongs to the current user, so an instance running under
                    // another account does not switch on self-testing.
                    if (clsProcess.ProcessName.Contains(name) && GetProcessOwner(clsProcess.Id).ToLower().Contains(Environment.UserName.ToLower()))
                    {
                        return true;
                    }
                }
                catch (InvalidOperationException)
                {
                    // Mono reads ProcessName lazily: a process that has exited since GetProcesses is passed over.
                }
            return false;
        }

        private void CheckSelfTestingMode()
        {
            // The result is stored on the engine singleton, where the rest of the processing reads
            // it.
            ProcessingEngine.Instance.m_InSelfTestingMode = IsProcessOpen("Viva64SelfTesterGUI");
        }

        public string GetDTEVersion()
        {
            return ObmeRix.DTE.Version;
        }

        public bool IsSolutionOpen()
        {
            Solution2 solution = ObmeRix.DTE.Solution as Solution2;

            // A null Solution2 here means the DTE has no solution object of that interface, and
            // the method reports that no solution is open.
            if (solution == null) { return false; }

            if (solution.IsOpen) { return true; }

            return false;
        }

        public string GetSolutionName()
        {
            Solution2 solution = ObmeRix.DTE.Solution as Solution2;

            if (solution == null) { return string.Empty; }

            // Solution2.FileName is the full path of the .sln; the empty string stands both for a
            // missing solution and for a closed one.
            if (solution.IsOpen) { return solution.FileName; }

            return string.Empty;
        }

        public void BringEVBENORToolWindowToFront()
        {
            // The main IDE window is activated first so that the tool window shown by the command
            // below comes up in front.
            ObmeRix.DTE.MainWindow.Activate();
            // The tray element of the error list control is hidden only while
            // ProcessingStarted.IsRunning is false; during a run it is left as it is.
            if (!ProcessingStarted.IsRunning)
            {
                ObmeRix.EVBENORErrorList_pane.control.tray_EVBENOR.Visible = false;
            }

            ObmeRix.AppInstance.ExecuteDTECommand("ObmeRix.ShowObmeRixOutputWindow");
        }

        public string GetBindingForCommand(string Command)
        {
            // Commands.Item looks the command up by its full canonical name; an unknown name makes
            // the DTE call throw, and nothing here catches it.
            EnvDTE.Command command = ObmeRix.DTE.Commands.Item(Command, -1);
            // Each binding is a string of the form "Scope::Keys". Only the first binding is used.
            object[] bindings = (object[])command.Bindings;

            if (bindings.Length <= 0)
            {
                return string.Empty;
            }

            // The pattern matches from the first "::" to the end of the string. For example,
            // "Global::Ctrl+Shift+B" gives "::Ctrl+Shift+B", and TrimStart(':') then returns
            // "Ctrl+Shift+B".
            Regex shortcutRegex = new Regex("(::.+)+");
            string shortcut = shortcutRegex.Match((string)bindings[0]).ToString();

            return shortcut.TrimStart(':');
        }

        public bool FindLineInMSVSDocument(uint TargetLineHash_Cur, uint TargetLineHash_Prev, uint TargetLineHash_Next)
        {
            // With no active document there is nothing to search, so the method reports that the
            // line was not found.
            if (ObmeRix.DTE.ActiveDocument == null)
            {
                return false;
            }

            TextDocument txtDoc = (TextDocument)ObmeRix.DTE.ActiveDocument.Object(string.Empty);

            // The line is located by three hashes: the target line and the lines just before and
            // after it. This lets the match survive lines being moved, as long as the neighbours
            // still match.
            return DynamicErrorList.Instance.FindLineInOpenDocument(TargetLineHash_Cur, TargetLineHash_Prev, TargetLineHash_Next, txtDoc);
        }

        public void NavigateToURLInWindow(string url)
        {
            ObmeRix.DTE.ItemOperations.Navigate(url, vsNavigateOptions.vsNavigateOptionsNewWindow);
        }

        /// <summary>
        /// Decides whether the project lists the x64 platform among its supported platforms.
        /// CanCheckProject consults it only when a 64-bit platform is active.
        /// </summary>
        private bool IsX64CompilerInstalled(Project project)
        {
            ConfigurationManager confManager = null;

            try
            {
                confManager = project.ConfigurationManager;
            }
            catch (Exception)
            {
            }

            // If the ConfigurationManager cannot be read, the check passes. That keeps
            // CanCheckProject from blocking projects whose configuration is inaccessible.
            if (confManager == null)
            {
                return true;
            }

            Array platforms = (Array)confManager.SupportedPlatforms;

            // An empty platform list fails the check outright, before the loop runs.
            if (platforms.Length == 0)
            {
                return false;
            }

            bool x64Found = false;

            foreach (string platform in platforms)
            {
                // Exact, case-sensitive comparison with the resource string; a platform named
                // differently in case does not count.
                if (platform == Resources.PlatformX64)
                {
                    x64Found = true;
                    break;
                }
            }

            return x64Found;
        }

        /// <summary>
        /// True when the project's active platform is Resources.PlatformX64 or
        /// Resources.PlatformItanium. A missing configuration manager or active configuration also
        /// gives true, and CanCheckProject then goes on to the platform-list check.
        /// </summary>
        private bool IsX64PlatformActive(Project project)
        {
            ConfigurationManager confManager = null;

            try
            {
                confManager = project.ConfigurationManager;
            }
            catch (Exception)
            {
            }

            if (confManager == null)
            {
                return true;
            }

            Configuration confActive = null;

            try
            {
                confActive = confManager.ActiveConfiguration;
            }
            catch (ArgumentException)
            {
                // An ArgumentException when reading the active configuration is logged as an
                // invalid-configuration message (code V005) naming the project. Other exceptions
                // are ignored; both leave confActive null.
                LogInvalidConfigurationException(project.Name);
            }
            catch (Exception)
            {
            }

            if (confActive == null)
            {
                return true;
            }

            try
            {
                string platform = confActive.PlatformName;
                return platform == Resources.PlatformX64 || platform == Resources.PlatformItanium;
            }
            catch (Exception)
            {
            }

            // Reached only when reading PlatformName threw; unlike the null cases above, this
            // answers false, so the project is treated as 32-bit.
            return false;
        }

        /// <summary>
        /// Returns Yes or Cancel only. Cancel comes when a 64-bit platform is active but x64 is not
        /// among the supported platforms, after the user has been told to install the x64 compiler.
        /// </summary>
        private DialogResult CanCheckProject(Project project)
        {
            if (IsX64PlatformActive(project))
            {
                if (IsX64CompilerInstalled(project))
                {
                    return DialogResult.Yes;
                }

                Utility.InformationMessage(Resources.InstallX64Compiler);
                return DialogResult.Cancel;
            }

            return DialogResult.Yes;
        }

        public void ExecuteDTECommand(string command)
        {
            ObmeRix.DTE.ExecuteCommand(command, string.Empty);
        }

        public void ExecuteDTECommand(string command, string arg)
        {
            ObmeRix.DTE.ExecuteCommand(command, arg);
        }

        public void SaveAllFiles()
        {
            ExecuteDTECommand("File.SaveAll");
        }

        public void SaveSelectedFiles()
        {
            ExecuteDTECommand("File.SaveSelectedItems");
        }

        /// <summary>
        /// The thread is created with default settings, so it is a foreground thread and keeps the
        /// process alive until it ends. It is set to the requested apartment before Start, because
        /// SetApartmentState has no effect once the thread runs.
        /// </summary>
        void RunCommandInThread(ThreadStart threadDelegate, ApartmentState ApState)
        {
            System.Threading.Thread thr = new System.Threading.Thread(threadDelegate);
            thr.SetApartmentState(ApState);
            thr.Start();
        }

        /// <summary>
        /// Chooses how a solution run starts. Incremental runs and runs with a command-line
        /// parameter go straight to a worker thread. An interactive full run first asks
        /// LogModificationCheck and stops if that returns false.
        /// </summary>
        public void ProcessSolution(string param, bool IncrementalBuild)
        {
            if (IncrementalBuild)
            {
                // RunCommandInThreadWithParam receives param and IncrementalBuild separately; the
                // parameterised ProcessSolutionInternal expects them back as an object[] of
                // {string, bool}.
                Utility.RunCommandInThreadWithParam(new ParameterizedThreadStart(ProcessSolutionInternal), param, IncrementalBuild, ApartmentState.STA);
            }
            else
            {
                if (string.IsNullOrEmpty(param))
                {
                    if (!ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.YesNoGeneral))
                        return;
                    // The parameterless overload passes an empty parameter and a non-incremental
                    // flag, the same values this branch has.
                    RunCommandInThread(new ThreadStart(ProcessSolutionInternal), ApartmentState.STA);
                }
                else
                {
                    Utility.RunCommandInThreadWithParam(new ParameterizedThreadStart(ProcessSolutionInternal), param, IncrementalBuild, ApartmentState.STA);
                }
            }
        }

        private void ProcessSolutionInternal()
        {
            // Builds the same {string, bool} pair that the threaded path packs, so both entry
            // points share one body.
            ProcessSolutionInternal(new object[] { string.Empty, false});
        }

        private void SilentExit()
        {
            // Closes the IDE through the File.Exit command; command-line runs use this to end the
            // process once the log is written or when they fail.
            ExecuteDTECommand("File.Exit");
        }

        private void ProcessSolutionInternal(object data)
        {
            string param = (string)((object[])data)[0]; //ParameterizedThreadStart deal with objects
            bool IncrementalBuild = (bool)((object[])data)[1];

            // Recorded on the engine before anything else, so code that runs during this call sees
            // which kind of run is in progress.
            ProcessingEngine.Instance.StartedAsIncremental = IncrementalBuild;
            string ExternalFileListPath = string.Empty;

            try
            {
                // The interactive flag is refreshed on every run; ShowWindow decides whether
                // progress dialogs are created below.
                ObmeRix.InteractiveMode = Utility.UserInteractive;
                bool ShowWindow = ObmeRix.InteractiveMode;

                if (!string.IsNullOrEmpty(param))
                {
                    // A non-empty parameter switches the engine into command-line mode, which
                    // later selects log saving, parameter parsing and the closing of the IDE in
                    // finally.
                    ProcessingEngine.Instance.RunFromCommandLine = !string.IsNullOrEmpty(param);
                    // Exceptions are logged next to the requested log file; for a log named
                    // "report.plog" the file becomes "report.plog.exception_messages.txt".
                    Utility.ExceptionsLogName = ProcessingEngine.Instance.GetLogFileFromParam(param) + ".exception_messages.txt";
                }

                if (ObmeRix.EVBENORErrorList_pane != null)
                {
                    // Results from an earlier run are cleared before the new run starts; the pane
                    // may not exist yet, hence the null check.
                    ObmeRix.EVBENORErrorList_pane.control.ClearErrorList();
                }

                bool Continue = true;

                // The using block disposes pStarted on every exit, including the early returns
                // inside it.
                using (ProcessingStarted pStarted = new ProcessingStarted())
                {
                    // The update check runs only in interactive mode, so an unattended
                    // command-line run does not stop on an update prompt.
                    if (!ProcessingEngine.Instance.RunFromCommandLine && ProcessingEngine.Instance.NeedUpdate(false))
                        return;

                    if (Utility.LicenseExpired())
                    {
                        // With an expired licence a command-line run still writes the log file
                        // named in the parameters and closes the IDE, so the caller receives a
                        // log.
                        if (ProcessingEngine.Instance.RunFromCommandLine)
                        {
                            string logFilePath = ProcessingEngine.Instance.GetLogFileFromParam(param);
                            ObmeRix.EVBENORErrorList_pane.control.SaveXMLLog(logFilePath);
                            SilentExit();
                        }
                        return;
                    }

                    Solution2 solution = ObmeRix.DTE.Solution as Solution2;

                    // Without an open solution the run ends with a warning; in command-line mode
                    // the finally block still closes the IDE.
                    if (!solution.IsOpen)
                    {
                        Utility.WarningMessage(Resources.SolutionNotOpen);
                        return;
                    }

                    Projects prjs = solution.Projects;

                    // Projects.Count counts only top-level entries; zero ends the run silently.
                    if (prjs.Count == 0)
                    {
                        return;
                    }

                    // Solutions that contain a loaded project of the type checked by
                    // IntelCPPProjectsPresentInSolution are refused as a whole, before any file is
                    // collected.
                    if (IntelCPPProjectsPresentInSolution())
                    {
                        Utility.InformationMessage(Resources.IntelProjectsPresent);
                        return;
                    }

                    if (ProcessingEngine.Instance.RunFromCommandLine)
                    {
                        string platform = ProcessingEngine.Instance.GetPlatformFromParam(param);

                        // An empty string is the value GetPlatformFromParam gives when the
                        // parameters are incomplete.
                        if (platform == String.Empty)
                        {
                            Utility.InformationMessage(Resources.IncorrectParametersForCheckSolution);
                            SilentExit();
                            return;
                        }

                        // The configuration name and platform come from the same parameter string;
                        // SetPlatfromAndConfiguration switches both in the IDE, with pauses to let
                        // it settle.
                        string configuration = ProcessingEngine.Instance.GetConfigurationFromParam(param);

                        if (!SetPlatfromAndConfiguration(platform, configuration))
                        {
                            // A failed switch does not return at once: Continue stays false, so
                            // processing and log saving are skipped, and finally still closes the
                            // IDE.
                            Continue = false;
                        }

                        ExternalFileListPath = ProcessingEngine.Instance.GetExternalFileListPath(param);

                        // An external file list that was named but does not exist ends the run
                        // with an error message; an empty path means no list was given and is not
                        // checked.
                        if (!string.IsNullOrEmpty(ExternalFileListPath) && !File.Exists(ExternalFileListPath))
                        {
                            Utility.ErrorMessage(string.Format(Resources.ExternalListNotFound,
                                ExternalFileListPath), string.Empty);
                            SilentExit();
                            return;
                        }
                    }

                    if (Continue)
                    {
                        if (!IncrementalBuild)
                        {
                            // For non-incremental runs the output window is shown before the files
                            // are collected.
                            ExecuteDTECommand("ObmeRix.ShowObmeRixOutputWindow");
                        }

                        #region Create dialog
                        if (ShowWindow)
                        {
                            ProcessingEngine.Instance.CreateThreadAndPrjectProgressDialog(IncrementalBuild);
                            // The progress dialog counts top-level projects, and
                            // EnumHierarchyItemsFlat advances it by one step for each project node
                            // it reaches.
                            ProcessingEngine.Instance.SetProjectProgressDialogCount(prjs.Count);
                        }

                        #endregion

                        // All documents are saved before collecting, so the analysis reads the
                        // same contents the editor shows.
                        SaveAllFiles();

                        #region Search projects
                        List<ProjectItem> files = new List<ProjectItem>();

                        // GetFilesForAnalysisForSolution returns false when a project walk threw
                        // (already reported) or the progress dialog asked to close; the dialog is
                        // finished and a command-line run closes the IDE.
                        if (!GetFilesForAnalysisForSolution(files, ShowWindow))
                        {
                            if (ShowWindow)
                            {
                                ProcessingEngine.Instance.FinishProjectProgressDialog();
                            }

                            if (ProcessingEngine.Instance.RunFromCommandLine)
                            {
                                SilentExit();
                            }

                            return;
                        }

                        #region Close window

                        if (ShowWindow)
                        {
                            ProcessingEngine.Instance.FinishProjectProgressDialog();
                        }

                        #endregion

                        #endregion

                        #region Check files and launch analysis

                        // ProcessFiles and SyncWithExternalFileList take List<object>, so the
                        // typed list is copied item by item.
                        List<object> projectItems = new List<object>();

                        foreach (ProjectItem item in files)
                        {
                            projectItems.Add(item);
                        }

                        if (ProcessingEngine.Instance.RunFromCommandLine
                            && !String.IsNullOrEmpty(ExternalFileListPath))
                        {
                            // SyncWithExternalFileList returns a new list built from the collected
                            // items and the external list; it replaces the collected list only in
                            // command-line runs.
                            projectItems =
                                ProcessingEngine.Instance.SyncWithExternalFileList(
                                    ExternalFileListPath, projectItems);
                        }

                        // The preprocessor comes from the user settings unless the command line
                        // names one.
                        PreprocessorEnum inputProcessor = SettingsManager.Instance.Settings.Preprocessor;

                        if (ProcessingEngine.Instance.RunFromCommandLine)
                        {
                            inputProcessor = ProcessingEngine.Instance.GetPreprocessorFromParam(param);
                        }

                        ProcessingEngine.Instance.ProcessFiles(projectItems, ShowWindow,
                            ProcessingEngine.Instance.RunFromCommandLine, IncrementalBuild, inputProcessor);
                        #endregion
                    }
                }

                if (ProcessingEngine.Instance.RunFromCommandLine)
                {
                    if (Continue)
                    {
                        // The XML log is written after ProcessFiles returns, to the path named in
                        // the parameters.
                        string logFilePath = ProcessingEngine.Instance.GetLogFileFromParam(param);
                        ObmeRix.EVBENORErrorList_pane.control.SaveXMLLog(logFilePath);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors raised while Visual Studio is shutting down are dropped instead of being
                // reported as internal errors.
                if (!VisualStudioWantShutdown())
                {
                    Utility.ProcessInternalError(e, GetSolution());
                }
            }
            finally
            {
                // Runs on every exit from the try block, including the early returns, so a
                // command-line run always ends by closing the IDE.
                if (ProcessingEngine.Instance.RunFromCommandLine)
                {
                    SilentExit();
                }
            }
        }


        /// <summary>
        /// Switches the solution to the named configuration and, if it is supported, to the named
        /// platform. It returns false after showing a message when the configuration does not exist
        /// or the platform is not in the allowed list.
        /// </summary>
        private bool SetPlatfromAndConfiguration(string platform, string configuration)
        {
            SolutionConfigurations slnConfigs =
                ObmeRix.DTE.Solution.SolutionBuild.SolutionConfigurations;
            // This flag stays true only when no solution configuration matches the requested
            // name.
            bool configurationNotFound = true;

            // SolutionConfigurations is indexed from 1, so the loop runs from 1 to Count
            // inclusive.
            for (int i = 1; i <= slnConfigs.Count; i++)
            {
                SolutionConfiguration slnConfig =
                    slnConfigs.Item(i);
                // The comparison is exact and case-sensitive against the solution configuration
                // names.
                if (slnConfig.Name == configuration)
                {
                    configurationNotFound = false;
                    break;
                }
            }

            if (configurationNotFound)
            {
                Utility.InformationMessage(string.Format(Resources.ConfigurationNotFound, configuration));
                return false;
            }

            if (ProcessingEngine.Instance.RunFromCommandLine)
            {
                // In command-line mode the thread waits five seconds before switching.
                System.Threading.Thread.Sleep(5000);
            }

            // The configuration is switched through the IDE command before the platform is
            // validated, so an unsupported platform still leaves the new configuration active.
            ExecuteDTECommand("Build.SolutionConfigurations", configuration);
            System.Threading.Thread.Sleep(1000);

            // The allowed names are lowercased once here so they can be compared with the
            // lowercased platform below.
            List<string> alloweplatforms = new List<string>(new string[] {
                                                                Resources.PlatformWin32.ToLower(),
                                                                Resources.PlatformX64.ToLower(),
                                                                Resources.PlatformItanium.ToLower(),
                                                                Resources.PlatformARMV4.ToLower()
            });

            bool platformIsSupported = false;

            foreach (string p in alloweplatforms)
            {
                // The test is a case-insensitive substring test. For example, "X64" lowercases to
                // "x64" and matches; any platform text that contains one of the allowed names also
                // passes.
                if (platform.ToLower().Contains(p))
                {
                    platformIsSupported = true;
                }
            }

            if (!platformIsSupported)
            {
                string errmsg = string.Format(Resources.PlatformNotSupported, platform);

                // Builds the list of allowed names after the formatted message. Four names p1..p4
                // give "p1, p2, p3, p4.": a comma after each name and a full stop after the last
                // one.
                foreach (string p in alloweplatforms)
                {
                    errmsg += p;
                    if (p == alloweplatforms[alloweplatforms.Count - 1])
                    {
                        errmsg += ".";
                    }
                    else
                    {
                        errmsg += ", ";
                    }
                }
                Utility.InformationMessage(errmsg);
                return false;
            }
            
            // The platform is applied through the IDE command after the configuration, then the
            // thread waits one second before reporting success.
            ExecuteDTECommand("Build.SolutionPlatforms", platform);
            System.Threading.Thread.Sleep(1000);
           
            return true;
        }

        public void ProcessCurrentProject()
        {
            // Asks LogModificationCheck first; a false answer cancels the command before any
            // thread is started.
            if (!ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.YesNoGeneral))
                return;

            RunCommandInThread(new ThreadStart(ProcessCurrentProjectInternal), ApartmentState.STA);
        }

        public void ProcessSelectedItems()
        {
            if (!ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.YesNoGeneral))
                return;

            RunCommandInThread(new ThreadStart(ProcessSelectedItemsInternal), ApartmentState.STA);
        }

        public void ProcessIncrementalFiles()
        {
            // Unlike the other entry points, the incremental run starts without checking here;
            // LogModificationCheck is asked inside the worker, and only when some file has
            // changed.
            RunCommandInThread(new ThreadStart(ProcessIncrementalFilesInternal), ApartmentState.STA);
        }

        /// <summary>
        /// Maps a DTE Project to its project GUID through IVsSolution and the project's root
        /// hierarchy node. Guid.Empty means the project is unloaded or has no hierarchy.
        /// </summary>
        static System.Guid GetProjectGuid(System.IServiceProvider serviceProvider, Project project)
        {
            if (ProjectUnloaded(project))
            {
                return Guid.Empty;
            }

            var solution = (IVsSolution)serviceProvider.GetService(typeof(SVsSolution));
            IVsHierarchy hierarchy;

            // Projects are looked up by their unique name (the FullName path); the returned
            // HRESULT is not checked, and only a null hierarchy is handled.
            solution.GetProjectOfUniqueName(project.FullName, out hierarchy);

            if (hierarchy != null)
            {
                Guid guid;

                // A failing HRESULT from GetGuidProperty is turned into an exception by
                // ThrowOnFailure instead of returning an empty GUID.
                ErrorHandler.ThrowOnFailure(hierarchy.GetGuidProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectIDGuid, out guid));

                return guid;
            }

            return Guid.Empty;
        }

        public static IVsHierarchy ToHierarchy(Project project)
        {
            System.IServiceProvider serviceProvider = ObmeRix.Package; // the Shell ServiceProvider needs WPF, which Mono lacks

            Guid projectGuid = GetProjectGuid(serviceProvider, project);

            // An unloaded or unknown project yields null; EnumHierarchyItemsFlat returns at once
            // for a null hierarchy, so such a project adds no files.
            if (projectGuid == Guid.Empty)
            {
                return null;
            }

            // The hierarchy is fetched again by GUID through VsShellUtilities, from the same
            // service provider.
            return VsShellUtilities.GetHierarchy(serviceProvider, projectGuid);
        }


        /// <summary>
        /// Analyses the files recorded in ObmeRix.IncrementalOBJFiles that have changed. Each entry
        /// maps a file name to {last-known write time or null, ProjectItem}.
        /// </summary>
        private void ProcessIncrementalFilesInternal()
        {
            try
            {
                // The flag is reset in finally whatever the outcome.
                ProcessingEngine.Instance.StartedAsIncremental = true;
                ObmeRix.InteractiveMode = Utility.UserInteractive;
                bool ShowWindow = ObmeRix.InteractiveMode;

                List<object> files = new List<object>();

                using (ProcessingStarted pStarted = new ProcessingStarted())
                {
                    // Update and licence checks end the run silently; finally still clears the
                    // recorded file list.
                    if (ProcessingEngine.Instance.NeedUpdate(false))
                        return;

                    if (Utility.LicenseExpired())
                        return;

                    object[] ItemAndTime;

                    foreach (string fileName in ObmeRix.IncrementalOBJFiles.Keys)
                    {
                        ItemAndTime = (object[])ObmeRix.IncrementalOBJFiles[fileName];

                        // An entry without a recorded time is analysed if the file exists.
                        if (ItemAndTime[0] == null)
                        {
                            if (File.Exists(fileName))
                            {
                                files.Add((ProjectItem)ItemAndTime[1]);
                            }
                        }
                        else
                        {
                            DateTime Then = (DateTime)(ItemAndTime[0]);
                            // An entry with a recorded time is analysed only if the file exists
                            // and its current write time differs in either direction. A file
                            // rewritten with an identical timestamp is skipped.
                            if (File.Exists(fileName) && File.GetLastWriteTime(fileName).CompareTo(Then) != 0)
                            {
                                files.Add((ProjectItem)ItemAndTime[1]);
                            }
                        }
                    }

                    // The modification prompt and the clearing of the error list happen only when
                    // at least one file qualifies, so an incremental trigger with nothing changed
                    // leaves the previous results on screen.
                    if (files.Count > 0)
                    {
                        if (!ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.OnIncremental))
                            return;

                        if (ObmeRix.EVBENORErrorList_pane != null)
                        {
                            // The pane caption is reset to its nominal text and its icon index set
                            // before the list is cleared.
                            ObmeRix.EVBENORErrorList_pane.Caption = ObmeRix.EVBENORErrorList_pane.NominalCaption;
                            ObmeRix.EVBENORErrorList_pane.BitmapIndex = 9;
                            ObmeRix.EVBENORErrorList_pane.control.ClearErrorList();

                            // The depth level is applied to the error list only when the settings
                            // ask for a specific one; Preserve_Current_Levels keeps what the user
                            // set.
                            if (SettingsManager.Instance.Settings.IncrementalDepthLevel != IncrementalDepthLevels.Preserve_Current_Levels)
                                ObmeRix.EVBENORErrorList_pane.control.SetIncrementalAnalysisDepth(SettingsManager.Instance.Settings.IncrementalDepthLevel);
                        }

                        // The call is flagged as incremental and not from the command line, with
                        // the preprocessor taken from the settings.
                        ProcessingEngine.Instance.ProcessFiles(files, ShowWindow, false, true, SettingsManager.Instance.Settings.Preprocessor);
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions in an incremental run are swallowed without any message; the finally
                // block still runs.
                return;
            }
            finally
            {
                ProcessingEngine.Instance.StartedAsIncremental = false;
                // The recorded files are cleared after every attempt, so the next trigger starts
                // with an empty set.
                ObmeRix.IncrementalOBJFiles.Clear();
            }
        }

        /// <summary>
        /// Collects C++ sources below a project or project item. A Project is enumerated through
        /// its hierarchy; a ProjectItem is either added as a source or searched recursively through
        /// its children.
        /// </summary>
        private void WalkProjectItemTree(object CurrentItem, ref List<ProjectItem> files, bool ShowProgressDialog)
        {
            Project p = null;
            p = CurrentItem as Project;

            if (p != null)
            {
                if (ShowProgressDialog)
                {
                    // Each project reached this way gets its own progress dialog with a count of
                    // one, finished after its walk.
                    ProcessingEngine.Instance.CreateThreadAndPrjectProgressDialog(true);
                    ProcessingEngine.Instance.SetProjectProgressDialogCount(1);
                }

                IVsHierarchy hierarchy = ToHierarchy(p);
                // The configuration cache is cleared before each project walk, so IsCPPSource
                // reads that project's active configuration afresh.
                PatternsForActiveConfigurations.Clear();
                EnumHierarchyItemsFlat
                    (VSConstants.VSITEMID_ROOT, hierarchy, 0, false, files, ShowProgressDialog, eFileType.eFileTypeCppCode);

                if (ShowProgressDialog)
                {
                    ProcessingEngine.Instance.FinishProjectProgressDialog();
                }
            }
            else
            {
                ProjectItem item = null;
                item = CurrentItem as ProjectItem;

                if (item != null)
                {
                    // A compilable source that is not yet in the list is added and its children
                    // are not visited. A source already in the list falls through to the child
                    // check below.
                    if (IsCPPSource(item) && !files.Contains(item))
                    {
                        files.Add(item);
                        return;
                    }

                    // Non-source items, such as filters or folders, are searched through their
                    // children in order.
                    if (item.ProjectItems != null && item.ProjectItems.Count > 0)
                    {
                        foreach (object o in item.ProjectItems)
                        {
                            WalkProjectItemTree(o, ref files, ShowProgressDialog);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects sources from a project that may be a solution folder. A project with the VC++
        /// kind is enumerated unless it is excluded from the active build; any other project is
        /// searched through its items for nested projects.
        /// </summary>
        public void WalkSolutionFolders(Project prj, ref List<ProjectItem> files)
        {
            using (TraceGuard traceGuard = new TraceGuard(System.Reflection.MethodBase.GetCurrentMethod().Name, System.Diagnostics.TraceEventType.Information))
            {
                VCProject vcprj = prj.Object as VCProject;

                // The project must both expose a VCProject object and have the kind GUID used
                // throughout this class for VC++ projects.
                if (vcprj != null && prj.Kind.Equals("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}"))
                {
                    if (!ProjectExcludedFromBuild(prj))
                    {
                        // Unlike the other walks, this one shows no progress and does not clear
                        // the configuration cache; the caller clears it.
                        IVsHierarchy hierarchy = ToHierarchy(prj);
                        EnumHierarchyItemsFlat
                            (VSConstants.VSITEMID_ROOT, hierarchy, 0, false, files, false, eFileType.eFileTypeCppCode);
                    }
                }
                else if (prj.ProjectItems != null)
                {
                    foreach (ProjectItem item in prj.ProjectItems)
                    {
                        Project p = item.Object as Project;

                        // A nested item counts only if its Object is a Project that is not
                        // unloaded; unloaded projects are skipped.
                        if (p != null && !ProjectUnloaded(p))
                        {
                            WalkSolutionFolders(p, ref files);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Analyses the items selected in Solution Explorer. Each selected entry is a VC++ project,
        /// another project (walked as a solution folder) or a project item (added or walked), and
        /// the results are merged into one list without duplicates.
        /// </summary>
        private void ProcessSelectedItemsInternal()
        {
            try
            {
                ProcessingEngine.Instance.StartedAsIncremental = false;
                ObmeRix.InteractiveMode = Utility.UserInteractive;
                bool ShowWindow = ObmeRix.InteractiveMode;

                if (ObmeRix.EVBENORErrorList_pane != null)
                {
                    ObmeRix.EVBENORErrorList_pane.control.ClearErrorList();
                }

                List<ProjectItem> files = new List<ProjectItem>();

                using (ProcessingStarted pStarted = new ProcessingStarted())
                {
                    if (ProcessingEngine.Instance.NeedUpdate(false))
                        return;

                    if (Utility.LicenseExpired())
                        return;

                    // Documents are saved after the update and licence checks and before
                    // collecting.
                    SaveAllFiles();

                    files = new List<ProjectItem>();

                    SelectedItems selectedItems = ObmeRix.DTE.SelectedItems;

                    // One clear before the loop covers the solution-folder and project-item paths;
                    // the VC++ project path clears again before each project.
                    PatternsForActiveConfigurations.Clear();

                    if (IntelCPPProjectsPresentInSolution())
                    {
                        Utility.InformationMessage(Resources.IntelProjectsPresent);
                        return;
                    }

                    // The selection is walked in order; Contains checks in the helpers keep a file
                    // selected twice, or reached through both a project and an item, from being
                    // added twice.
                    foreach (SelectedItem selectedItem in selectedItems)
                    {
                        if (selectedItem.Project != null)
                        {
                            VCProject o = selectedItem.Project.Object as VCProject;

                            // The same VC++ test as in WalkSolutionFolders; only projects that
                            // pass it are enumerated directly with a progress dialog.
                            if (o != null && selectedItem.Project.Kind.Equals("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}"))
                            {
                                if (ShowWindow)
                                {
                                    ProcessingEngine.Instance.CreateThreadAndPrjectProgressDialog(true);
                                    ProcessingEngine.Instance.SetProjectProgressDialogCount(1);
                                }

                                IVsHierarchy hierarchy = ToHierarchy(selectedItem.Project);
                                PatternsForActiveConfigurations.Clear();
                                EnumHierarchyItemsFlat
                                    (VSConstants.VSITEMID_ROOT, hierarchy, 0, false, files, ShowWindow, eFileType.eFileTypeCppCode);
                                
                                TraceGuard.TraceMessage(TestMarkers.EnumHierarchyItemsFlat + "EnumHierarchyItemsFlat: Total files " + files.Count.ToString(), System.Diagnostics.TraceEventType.Information);

                                if (ShowWindow)
                                {
                                    ProcessingEngine.Instance.FinishProjectProgressDialog();
                                }

                            }
                            else if (selectedItem.Project.ProjectItems != null)
                            {
                                // Unloaded projects are skipped, but the trace line below is still
                                // written.
                                if (!ProjectUnloaded(selectedItem.Project))
                                {
                                    WalkSolutionFolders(selectedItem.Project, ref files);
                                }
                                
                                TraceGuard.TraceMessage(TestMarkers.WalkSolutionFolders + "WalkSolutionFolders: Total files " + files.Count.ToString(), System.Diagnostics.TraceEventType.Information);
                            }
                        }
                        else if (selectedItem.ProjectItem != null)
                        {
                            // A selected source file is added directly; anything else is walked
                            // only if it has children, so a selected header or other leaf adds
                            // nothing.
                            if (IsCPPSource(selectedItem.ProjectItem))
                            {
                                if (!files.Contains(selectedItem.ProjectItem))
                                {
                                    files.Add(selectedItem.ProjectItem);
                                }
                            }
                            else
                            {
                                if (selectedItem.ProjectItem.ProjectItems != null && selectedItem.ProjectItem.ProjectItems.Count > 0)
                                {
                                    WalkProjectItemTree(selectedItem.ProjectItem, ref files, ShowWindow);
                                }
                            }
                        }
                    }

                    // The output window is shown after collection and before ProcessFiles, even
                    // when the list is empty.
                    ExecuteDTECommand("ObmeRix.ShowObmeRixOutputWindow");

                    List<object> projectItems = new List<object>();

                    foreach (ProjectItem item in files)
                    {
                        projectItems.Add(item);
                    }

                    // Runs as a full, interactive, non-incremental pass with the preprocessor from
                    // the settings.
                    ProcessingEngine.Instance.ProcessFiles(projectItems, ShowWindow, false, false, SettingsManager.Instance.Settings.Preprocessor);
                }
            }
            catch (Exception e)
            {
                if (!VisualStudioWantShutdown())
                {
                    Utility.ProcessInternalError(e, GetSolution());
                }
            }
        }

        /// <summary>
        /// Analyses every source of the active project: the first entry of ActiveSolutionProjects,
        /// or the single project of the solution when none is active.
        /// </summary>
        private void ProcessCurrentProjectInternal()
        {
            // ShowWindow is read before InteractiveMode is refreshed two lines below, so the
            // progress dialog follows the value stored by the previous run.
            bool ShowWindow = ObmeRix.InteractiveMode;
            try
            {
                ProcessingEngine.Instance.StartedAsIncremental = false;
                ObmeRix.InteractiveMode = Utility.UserInteractive;
                
                if (ObmeRix.EVBENORErrorList_pane != null)
                {
                    ObmeRix.EVBENORErrorList_pane.control.ClearErrorList();
                }

                using (ProcessingStarted pStarted = new ProcessingStarted())
                {
                    if (ProcessingEngine.Instance.NeedUpdate(false))
                        return;

                    if (Utility.LicenseExpired())
                        return;

                    if (IntelCPPProjectsPresentInSolution())
                    {
                        Utility.InformationMessage(Resources.IntelProjectsPresent);
                        return;
                    }

                    object[] projects = null;

                    try
                    {
                        // ActiveSolutionProjects can throw when nothing is selected; that case is
                        // treated like a missing selection.
                        projects = (object[])ObmeRix.DTE.ActiveSolutionProjects;
                    }
                    catch (Exception)
                    {
                        Utility.WarningMessage(Resources.ProjectNotSelected);
                        return;
                    }

                    Project p = null;  //active project

                    if (projects.Length == 0)
                    {
                        // With nothing active, the first project is taken only when the solution's
                        // Projects collection holds exactly two entries; any other count shows a
                        // warning.
                        if (ObmeRix.DTE.Solution.Projects.Count == 2)
                        {
                            p = ObmeRix.DTE.Solution.Projects.Item(1);
                        }
                        else
                        {
                            Utility.WarningMessage(Resources.ProjectNotSelected);
                            return;
                        }
                    }
                    else
                    {
                        // With several projects active, only the first is analysed.
                        p = (Project)projects[0];
                    }
                    
                    SaveAllFiles();

                    // Only the VC++ project kind is accepted; other kinds get a message and the
                    // run ends.
                    if (!p.Kind.Equals("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}"))
                    {
                        Utility.InformationMessage(Resources.ProjectTypeNotSupported);
                        return;
                    }

                    List<ProjectItem> filelist = new List<ProjectItem>();

                    if (ShowWindow)
                    {
                        ProcessingEngine.Instance.CreateThreadAndPrjectProgressDialog(false);
                        ProcessingEngine.Instance.SetProjectProgressDialogCount(1);
                    }

                    // The cache is cleared right before the walk, so the project's current active
                    // configuration is used.
                    PatternsForActiveConfigurations.Clear();
                    EnumHierarchyItemsFlat(
                        VSConstants.VSITEMID_ROOT, ToHierarchy(p), 0,
                        false, filelist, ShowWindow, eFileType.eFileTypeCppCode);
                    
                    TraceGuard.TraceMessage(TestMarkers.EnumHierarchyItemsFlat + "EnumHierarchyItemsFlat: Total files " + filelist.Count.ToString(), System.Diagnostics.TraceEventType.Information);

                    if (ShowWindow)
                    {
                        ProcessingEngine.Instance.FinishProjectProgressDialog();
                    }

                    ExecuteDTECommand("ObmeRix.ShowObmeRixOutputWindow");

                    List<object> projectItems = new List<object>();

                    foreach (ProjectItem item in filelist)
                    {
                        projectItems.Add(item);
                    }

                    ProcessingEngine.Instance.ProcessFiles(projectItems, ShowWindow, false, false, SettingsManager.Instance.Settings.Preprocessor);
                }
            }
            catch (Exception e)
            {
                // An exception may come while the progress dialog is open, so it is finished
                // before the error is reported.
                if (ShowWindow)
                {
                    ProcessingEngine.Instance.FinishProjectProgressDialog();
                }

                if (!VisualStudioWantShutdown())
                {
                    Utility.ProcessInternalError(e, GetSolution());
                }
                return;
            }
        }

        public void ProcessCurrentFile()
        {
            if (!ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.YesNoGeneral))
                return;

            RunCommandInThread(new ThreadStart(ProcessCurrentFileInternal), ApartmentState.STA);
        }

        /// <summary>
        /// Analyses the file in the active editor, or the first selected item when no document is
        /// active, after checking that it belongs to a VC++ project with a readable configuration
        /// and is a compilable source.
        /// </summary>
        private void ProcessCurrentFileInternal()
        {
            ProcessingEngine.Instance.StartedAsIncremental = false;

            ObmeRix.InteractiveMode = Utility.UserInteractive;
            bool ShowWindow = ObmeRix.InteractiveMode;

            ProjectItem activeItem = GetCurrentFile();

            // A missing file is reported before the try block, so this case does not clear the
            // error list.
            if (activeItem == null)
            {
                Utility.WarningMessage(Resources.CPPNotFound);
                return;
            }

            try
            {
                if (ObmeRix.EVBENORErrorList_pane != null)
                {
                    ObmeRix.EVBENORErrorList_pane.control.ClearErrorList();
                }

                using (ProcessingStarted pStarted = new ProcessingStarted())
                {
                    if (ProcessingEngine.Instance.NeedUpdate(false))
                        return;

                    if (Utility.LicenseExpired())
                        return;

                    if (IntelCPPProjectsPresentInSolution())
                    {
                        Utility.InformationMessage(Resources.IntelProjectsPresent);
                        return;
                    }

                    PatternsForActiveConfigurations.Clear();

                    // CanCheckProject gives Cancel for a 64-bit platform without x64 support; the
                    // user has then already been told, so the method only returns.
                    DialogResult result = CanCheckProject(activeItem.ContainingProject);

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }

                    // Files of a project with either of these two kinds are answered with
                    // CurrentFileIsNotInSolution.
                    if (activeItem.ContainingProject.Kind.Equals("{66A2671D-8FB5-11D2-AA7E-00C04F688DDE}") ||
                        activeItem.ContainingProject.Kind.Equals("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}"))
                    {
                        Utility.InformationMessage(Resources.CurrentFileIsNotInSolution);
                        return;
                    }

                    // Any other kind than the VC++ one gets the CurrentFileInNotVisualCPP message.
                    if (activeItem.ContainingProject.Kind != "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}")
                    {
                        Utility.InformationMessage(Resources.CurrentFileInNotVisualCPP);
                        return;
                    }

                    // IsCompilerRight shows its own message when it fails.
                    if (!IsCompilerRight(activeItem))
                    {
                        return;
                    }

                    // Headers cannot be analysed on their own; a source is analysed only when it
                    // passes IsCPPSource, which also rejects files excluded from the build or
                    // without a compiler tool.
                    if (IsCPPHeader(activeItem))
                    {
                        Utility.WarningMessage(Resources.CannotProcessHeaderFile);
                    }
                    else if (IsCPPSource(activeItem))
                    {
                        // result is Yes whenever this point is reached, because Cancel returned
                        // earlier.
                        if (result == DialogResult.Yes)
                        {
                            SaveAllFiles();

                            List<object> projectItems = new List<object>();

                            projectItems.Add(activeItem);
                            ExecuteDTECommand("ObmeRix.ShowObmeRixOutputWindow");

                            ProcessingEngine.Instance.ProcessFiles(projectItems, ShowWindow, false, false,
                                SettingsManager.Instance.Settings.Preprocessor);
                        }
                    }
                    else
                    {
                        Utility.WarningMessage(Resources.CPPNotFound);
                    }
                }
            }
            catch (Exception e)
            {
                // ProcessProjectItemError reports a busy IDE separately from other exceptions and
                // includes the file's project, platform and configuration.
                ProcessProjectItemError(e, activeItem);
            }
        }

        /// <summary>
        /// Returns the ProjectItem of the active document, or of the first selected item when no
        /// document is active. It is null when nothing is selected and can also be null for files
        /// outside any project.
        /// </summary>
        public ProjectItem GetCurrentFile()
        {
            Document activeDoc = ObmeRix.DTE.ActiveDocument;

            if (activeDoc != null)
            {
                return activeDoc.ProjectItem;
            }
            else
            {
                SelectedItems selectedItems = ObmeRix.DTE.SelectedItems;

                if (selectedItems.Count == 0)
                {
                    return null;
                }

                // SelectedItems is indexed from 1.
                SelectedItem selectedItem = selectedItems.Item(1);

                if (selectedItem == null)
                {
                    return null;
                }

                return selectedItem.ProjectItem;
            }
        }

        /// <summary>
        /// Converts a hierarchy property value to an item id. Shells box ids as different integer
        /// types, and anything unrecognised maps to VSITEMID_NIL, which ends sibling loops.
        /// </summary>
        uint GetItemId(Object pvar)
        {
            if (pvar == null) return VSConstants.VSITEMID_NIL;
            // Signed values are reinterpreted, not range-checked: an int of -1 becomes 0xFFFFFFFF,
            // which equals VSITEMID_NIL.
            if (pvar is int) return (uint)(int)pvar;
            if (pvar is uint) return (uint)pvar;
            if (pvar is short) return (uint)(short)pvar;
            // A ushort widens to uint without a sign change.
            if (pvar is ushort) return (ushort)pvar;
            if (pvar is long) return (uint)(long)pvar;

            return VSConstants.VSITEMID_NIL;
        }

        /// <summary>
        /// Finds a header of the project by file name, compared case-insensitively, and returns the
        /// full path of the first match, or an empty string.
        /// </summary>
        public string GetHeaderFullPath(string HeaderFileName, Project proj)
        {
            List<ProjectItem> files = new List<ProjectItem>();
            IVsHierarchy hierarchy = ToHierarchy(proj);
            // Walks the whole project in header mode, without a progress dialog and without
            // clearing the configuration cache.
            EnumHierarchyItemsFlat(VSConstants.VSITEMID_ROOT, hierarchy, 0, false, files, false, eFileType.eFileTypeCppHeader);

            foreach (ProjectItem item in files)
            {
                string HeaderFilename = GetSourceFilename(item);

                if (Path.GetFileName(HeaderFilename).Equals(HeaderFileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return HeaderFilename;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Depth-first walk of a hierarchy from itemid. Matching files are added to the list
        /// without duplicates, while project nodes are checked for platform support and build
        /// exclusion. Failing hierarchy calls throw through ThrowOnFailure.
        /// </summary>
        public void EnumHierarchyItemsFlat(uint itemid, IVsHierarchy hierarchy, int recursionLevel,
            bool visibleNodesOnly, List<ProjectItem> files, bool ShowProgressDialog, eFileType ItemType)
        {
            using (TraceGuard traceGuard = new TraceGuard(System.Reflection.MethodBase.GetCurrentMethod().Name, System.Diagnostics.TraceEventType.Information))
            {
                if (hierarchy == null)
                {
                    return;
                }

                int hr;
                object pvar;

                // ExtObject gives the automation object for the node: a ProjectItem for files and
                // a Project for project nodes. The HRESULT is not checked, so a failure leaves
                // pvar to decide the branch.
                hr = hierarchy.GetProperty(itemid, (int)__VSHPROPID.VSHPROPID_ExtObject, out pvar);

                bool FileWasCaught = false;
                var projectItem = pvar as ProjectItem;

                if (projectItem != null)
                {
                    // A matching file is added once; FileWasCaught then skips the project branch
                    // for this node, but its children are still visited.
                    if (ItemType == eFileType.eFileTypeCppCode)
                    {
                        if (IsCPPSource(projectItem))
                        {
                            FileWasCaught = true;

                            if (!files.Contains(projectItem))
                            {
                                files.Add(projectItem);
                            }
                        }
                    }
                    else if (ItemType == eFileType.eFileTypeCppHeader)
                    {
                        if (IsCPPHeader(projectItem))
                        {
                            FileWasCaught = true;

                            if (!files.Contains(projectItem))
                            {
                                files.Add(projectItem);
                            }
                        }
                    }
                }

                if (!FileWasCaught)
                {
                    Project project = pvar as Project;

                    if (project != null)
                    {
                        if (ShowProgressDialog)
                        {
                            // Each project node advances the progress dialog by one step.
                            ProcessingEngine.Instance.PerformProjectProgressDialogStep(1);
                        }

                        // CanCheckProject returns only Yes or Cancel, so the Yes branch checks
                        // build exclusion and every other result takes the else branch.
                        DialogResult result = CanCheckProject(project);

                        if (result == DialogResult.Yes)
                        {
                            // A project excluded from the active solution build returns here, and
                            // none of its files are collected.
                            if (ProjectExcludedFromBuild(project))
                            {
                                return;
                            }
                        }
                        else if (result != DialogResult.No)
                        {
                            // For a project whose 64-bit platform cannot be checked, ProcessFiles
                            // is called with an empty list and the walk of this node ends; sibling
                            // nodes are still visited by the caller.
                            ProcessingEngine.Instance.ProcessFiles(new List<object>(), false, false, false, SettingsManager.Instance.Settings.Preprocessor);
                            return;
                        }
                    }
                }

                // The level is increased before the children are visited; it is passed down but
                // not otherwise used in this method.
                recursionLevel++;

                // Now get the first child node of the current hierarchy item
                hr = hierarchy.GetProperty(itemid, visibleNodesOnly
                    ? (int)__VSHPROPID.VSHPROPID_FirstVisibleChild
                    : (int)__VSHPROPID.VSHPROPID_FirstChild, out pvar);

                // A failed FirstChild call throws here, so the S_OK test below separates S_OK from
                // other success codes such as S_FALSE.
                ErrorHandler.ThrowOnFailure(hr);

                if (hr == VSConstants.S_OK)
                {
                    // Use a depth first search so at each level we recurse to check if the node has children
                    uint childId = GetItemId(pvar);

                    // Leaf nodes report VSITEMID_NIL as their first child, so the loop does not
                    // run for them.
                    while (childId != VSConstants.VSITEMID_NIL)
                    {
                        EnumHierarchyItemsFlat
                            (childId, hierarchy, recursionLevel, visibleNodesOnly, files, ShowProgressDialog, ItemType);

                        // Now get next sibling
                        hr = hierarchy.GetProperty(childId, visibleNodesOnly
                            ? (int)__VSHPROPID.VSHPROPID_NextVisibleSibling
                            : (int)__VSHPROPID.VSHPROPID_NextSibling, out pvar);

                        // Siblings are followed until the id is VSITEMID_NIL; a failed call
                        // throws, and the break is reached only for success codes other than S_OK.
                        if (hr == VSConstants.S_OK)
                        {
                            childId = GetItemId(pvar);
                        }
                        else
                        {
                            ErrorHandler.ThrowOnFailure(hr);
                            break;
                        }
                    }
                }
            }
        }
    
        /// <summary>
        /// True if the solution has at least one loaded project of the type whose GUID is given
        /// below; the callers refuse to analyse such solutions.
        /// </summary>
        public bool IntelCPPProjectsPresentInSolution()
        {
            // On CPP projects detection, see http://msdn.microsoft.com/en-us/library/microsoft.visualstudio.vsconstants.vsconstants.guidvcprojectfactory.aspx        
            IVsSolution vsSln = ObmeRix._IVsSolution;

            if (vsSln != null)
            {
                IEnumHierarchies hierarchies;
                Guid projectGuid = new Guid("EAF909A5-FA59-4C3D-9431-0FCC20D5BCF9"); //INTEL VC++ project
                // EPF_LOADEDINSOLUTION with EPF_MATCHTYPE limits the enumeration to loaded
                // projects whose type GUID equals projectGuid.
                int hr = vsSln.GetProjectEnum((uint)(int)__VSENUMPROJFLAGS.EPF_LOADEDINSOLUTION | (uint)(int)__VSENUMPROJFLAGS.EPF_MATCHTYPE,
                                                ref projectGuid,
                                                out hierarchies);

                if ((hr == VSConstants.S_OK) && (hierarchies != null))
                {
                    uint celtFetched;
                    IVsHierarchy[] rgelt = new IVsHierarchy[1];

                    // Hierarchies are fetched one at a time; the first non-null one is enough for
                    // true.
                    while (hierarchies.Next(1, rgelt, out celtFetched) == VSConstants.S_OK && celtFetched == 1)
                    {
                        if (rgelt[0] != null)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Collects the sources of every loaded VC++ project into files. It returns false when a
        /// project walk threw (the error is reported unless the IDE is shutting down) or when the
        /// progress dialog asks to close.
        /// </summary>
        public bool GetFilesForAnalysisForSolution(List<ProjectItem> files, bool ShowProgressDialog)
        {
            IVsSolution vsSln = ObmeRix._IVsSolution;

            if (vsSln != null)
            {
                IEnumHierarchies hierarchies;
                Guid projectGuid = new Guid(VSProjectTypes.VCpp);
                // Same enumeration flags as in IntelCPPProjectsPresentInSolution, here for the
                // VC++ project type; a failing HRESULT throws.
                int hr = vsSln.GetProjectEnum((uint)(int)__VSENUMPROJFLAGS.EPF_LOADEDINSOLUTION | (uint)(int)__VSENUMPROJFLAGS.EPF_MATCHTYPE, ref projectGuid, out hierarchies);
                ErrorHandler.ThrowOnFailure(hr);

                if (hr == VSConstants.S_OK && hierarchies != null)
                {
                    uint celtFetched;
                    IVsHierarchy[] rgelt = new IVsHierarchy[1];
                    // The cache is cleared once for the whole solution, so each project's pattern
                    // is read at most once during the walk.
                    PatternsForActiveConfigurations.Clear();

                    while (hierarchies.Next(1, rgelt, out celtFetched) == VSConstants.S_OK && celtFetched == 1)
                    {
                        try
                        {
                            // Projects are walked one by one, all into the same list.
                            EnumHierarchyItemsFlat(VSConstants.VSITEMID_ROOT, rgelt[0], 0, false, files, ShowProgressDialog, eFileType.eFileTypeCppCode);
                            TraceGuard.TraceMessage(TestMarkers.EnumHierarchyItemsFlat + "EnumHierarchyItemsFlat: Total files " + files.Count.ToString(), System.Diagnostics.TraceEventType.Information);
                        }
                        catch (Exception e)
                        {
                            if (!VisualStudioWantShutdown())
                            {
                                Utility.ProcessInternalError(e, GetSolution());
                            }
                            // The first failing project ends the collection; files already
                            // gathered stay in the list, but the caller discards the run.
                            return false;
                        }

                        if (ShowProgressDialog && ProcessingEngine.Instance.PrjDlg != null)
                        {
                            // Checked after each project, so closing the dialog takes effect
                            // between projects, not during a walk.
                            if (ProcessingEngine.Instance.ProjectProgressDialogWantToClose())
                                return false;
                        }
                    }
                }
            }
            // Also reached when no IVsSolution is available, in which case files stays empty and
            // the caller processes an empty list.
            return true;
        }

        /// <summary>
        /// True when the project should not be analysed: the miscellaneous-files pseudo-project, or
        /// a project not marked to build in the active solution configuration.
        /// </summary>
        public bool ProjectExcludedFromBuild(Project project)
        {
            if (project.UniqueName.Equals("<MiscFiles>", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            Solution2 activeSolution = (Solution2)ObmeRix.DTE.Solution;
            SolutionBuild2 activeSolutionBuild = (SolutionBuild2)activeSolution.SolutionBuild;
            // Build participation is read from the solution contexts of the active solution
            // configuration, keyed by the project's unique name.
            SolutionContexts ctxts = activeSolutionBuild.ActiveConfiguration.SolutionContexts;

            try
            {
                bool ShouldBuild = ctxts.Item(project.UniqueName).ShouldBuild;

                return !ShouldBuild;
            }
            catch (Exception)
            {
                // A project with no context in the active configuration is logged as a
                // build-configuration issue and treated as excluded, so the walk skips it instead
                // of failing.
                Utility.LogMessageFromExtension(string.Empty, Resources.BuildConfigurationIssue, project.Name);
                return true;
            }
        }

        public static bool ProjectUnloaded(Project project)
        {
           
                // The project counts as unloaded when its Kind matches this GUID; the comparison
                // ignores case.
                if (string.Compare("{67294A52-A4F0-11D2-AA88-00C04F688DDE}", project.Kind, true) == 0)
                {
                    return true;
                }
            
            return false;
        }

        private bool IsCPPHeader(ProjectItem projectItem)
        {
            if (projectItem == null)
                return false;

            // Items whose Object is not a VCFile, such as non-VC items or folders, are never
            // headers.
            var vcfile = projectItem.Object as VCFile;

            if (vcfile == null)
                return false;

            return (vcfile.FileType == eFileType.eFileTypeCppHeader);
        }


        /// <summary>
        /// A ProjectItem counts as a compilable source when it is a VC code file whose active file
        /// configuration exists, is not excluded from build and uses the C/C++ compiler tool. Each
        /// failed step returns false and writes a verbose trace.
        /// </summary>
        private bool IsCPPSource(ProjectItem projectItem)
        {
            using (TraceGuard traceGuard = new TraceGuard(System.Reflection.MethodBase.GetCurrentMethod().Name, System.Diagnostics.TraceEventType.Verbose))
            {
                if (projectItem == null)
                {
                    TraceGuard.TraceMessage("Project item was null, leaving IsCPPSource with false", System.Diagnostics.TraceEventType.Verbose);
                    return false;
                }

                var vcfile = projectItem.Object as VCFile;
                
                if (vcfile == null)
                {
                    TraceGuard.TraceMessage("VCFile for" + projectItem.Name + " was null, leaving IsCPPSource with false", System.Diagnostics.TraceEventType.Verbose);
                    return false;
                }

                if (vcfile.FileType != eFileType.eFileTypeCppCode)
                {
                    TraceGuard.TraceMessage("VCFile " + vcfile.Name + " was not CppCode type, leaving IsCPPSource with false", System.Diagnostics.TraceEventType.Verbose);
                    return false;
                }

                // This step goes through GetConfigurationPattern and may therefore fill the
                // project's cache entry, wait and retry, or show a message when the pattern is
                // missing from the file's configurations.
                VCFileConfiguration vcfileconfig = GetVCFileConfiguration(projectItem, vcfile);

                if (vcfileconfig == null)
                {
                    TraceGuard.TraceMessage("VCFile " + vcfile.Name + " fileconfig was null, leaving IsCPPSource with false", System.Diagnostics.TraceEventType.Verbose);
                    return false;
                }

                // A file excluded from the build in the active configuration is not treated as a
                // source, even if its type is C++ code.
                if (vcfileconfig.ExcludedFromBuild)
                {
                    TraceGuard.TraceMessage("Fileconfig for " + vcfile.Name + " was excluded from build, leaving IsCPPSource with false", System.Diagnostics.TraceEventType.Verbose);
                    return false;
                }

                VCCLCompilerTool ct = null;

                try
                {
                    // Files built by a custom tool have a different Tool object and are rejected;
                    // an exception while reading Tool also gives false.
                    ct = vcfileconfig.Tool as VCCLCompilerTool;

                    if (ct == null)
                    {
                        TraceGuard.TraceMessage("File Compiler tool for " + vcfile.Name + " was null, leaving IsCPPSource with false", System.Diagnostics.TraceEventType.Verbose);
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                TraceGuard.TraceMessage("Leaving IsCPPSource with true for " + vcfile.Name + " as Cpp file", System.Diagnostics.TraceEventType.Verbose);

                return true;
            }
        }

        private string GetConfigurationPattern(Project project)
        {
            return GetConfigurationPattern(project, false);
        }

        /// <summary>
        /// Returns "Configuration|Platform" for the project's active configuration, e.g.
        /// "Debug|x64". With lastChance false, any failure other than ArgumentException waits one
        /// second and retries once; the retry throws InvalidConfigurationException if it fails as
        /// well.
        /// </summary>
        private string GetConfigurationPattern(Project project, bool lastChance)
        {
            try
            {
                using (TraceGuard traceGuard = new TraceGuard(MethodBase.GetCurrentMethod().Name,
                    project.Name, System.Diagnostics.TraceEventType.Verbose))
                {

                    // A cached pattern is returned without touching the configuration manager
                    // again; entries live until the next Clear.
                    if (PatternsForActiveConfigurations.ContainsKey(project.UniqueName))
                    {
                        return (string)(PatternsForActiveConfigurations[project.UniqueName]);
                    }

                    ConfigurationManager confManager = project.ConfigurationManager;
                    Configuration confActive = confManager.ActiveConfiguration;
                    string platform = confActive.PlatformName;
                    string configName = confActive.ConfigurationName;
                    // The same "Name|Platform" form that VCFile.FileConfigurations accepts as a
                    // key in GetVCFileConfiguration.
                    string pattern = configName + "|" + platform;
                    PatternsForActiveConfigurations.Add(project.UniqueName, pattern);
                    TraceGuard.TraceMessage("Leaving GetConfigurationPattern with pattern: " + pattern, System.Diagnostics.TraceEventType.Verbose);
                    return pattern;
                }
            }
            catch (ArgumentException)
            {
                // ArgumentException is logged and turned into an empty pattern, with no retry;
                // GetVCFileConfiguration then returns null, so the file is not treated as a
                // source.
                string ProjName = "current";
                if (project.Name != null)
                    ProjName = project.Name;
                this.LogInvalidConfigurationException(ProjName);
                return string.Empty;
            }
            catch (Exception)
            {
            }

            // On the second attempt the failure becomes an InvalidConfigurationException carrying
            // the project name.
            if (lastChance)
            {
                if (project != null)
                    throw new InvalidConfigurationException(project.Name);
                else
                    throw new InvalidConfigurationException(string.Empty);
            }

            System.Threading.Thread.Sleep(1000); // wait 1 sec. (may be VS environment still processing ...)
            return GetConfigurationPattern(project, true);
        }

        /// <summary>
        /// Finds the file's configuration that matches the project's active pattern. If there is no
        /// match and the file has exactly one configuration, that one is used; otherwise a message
        /// is shown and null is returned.
        /// </summary>
        public VCFileConfiguration GetVCFileConfiguration(ProjectItem item, VCFile vcfile)
        {
            /* get configuration for item */
            Project CurrentProject = item.ContainingProject;
            string configurationPattern = GetConfigurationPattern(CurrentProject);

            // An empty pattern comes from a logged configuration error, and null is returned
            // without a message.
            if (string.IsNullOrEmpty(configurationPattern)) return null;

            VCFileConfiguration config = null;

            IVCCollection fileConfigurations = (IVCCollection)vcfile.FileConfigurations;

            try
            {
                // A missing key surfaces as ArgumentException and is left to the fallback below;
                // other exceptions are reported unless the IDE is shutting down.
                config = fileConfigurations.Item(configurationPattern) as VCFileConfiguration;
            }
            catch (ArgumentException)
            {
            }
            catch (Exception e)
            {
                if (!VisualStudioWantShutdown())
                {
                    Utility.ProcessInternalError(e, GetSolution());
                }
            }

            if (config == null) // if configuration not found take the only one
            {
                if (fileConfigurations.Count == 1)
                {
                    // With exactly one configuration available it is taken whatever its name.
                    config = (VCFileConfiguration)fileConfigurations.Item(0);
                }
                else
                {
                    // After a short wait, the message depends on
                    // ProcessingStarted.ProjectItemsHaveBeenChanged: a changed project gets an
                    // informational note, otherwise an error that names the missing pattern.
                    System.Threading.Thread.Sleep(500);

                    if (!ProcessingStarted.ProjectItemsHaveBeenChanged)
                    {
                        Utility.ErrorMessage("Pattern " + configurationPattern + " not found in available configurations.", Utility.GetAppName());
                    }
                    else
                    {
                        Utility.InformationMessage(Resources.ProjectItemChanged);
                    }
                }
            }

            return config;
        } /* GetVCFileConfiguration */

        public bool VisualStudioWantShutdown()
        {
            // Any non-zero ObmeRix.WantShutdown counts as a shutdown request; callers use this to
            // stay silent about errors while the IDE closes.
            return (ObmeRix.WantShutdown == 0) ? false : true;
        }

        /// <summary>
        /// Get count of unique .cpp file names in list
        /// </summary>
        int GetUniqueNamesCount(List<string> list)
        {
            Hashtable UniqueNames = new Hashtable();

            foreach (string s in list)
            {
                // FileInfo.Name keeps only the file name, so files with the same name in different
                // folders share one key.
                FileInfo info = new FileInfo(s);
                string shortname = info.Name;
                // The first repeated name ends the loop and returns the number of distinct names
                // met before it; the rest of the list is not examined.
                if (UniqueNames.ContainsKey(shortname))
                {
                    return UniqueNames.Count;
                }
                else
                {
                    UniqueNames.Add(shortname, shortname);
                }
            }

            return UniqueNames.Count;
        }

        public bool IsCompilerRight(ProjectItem projectItem)
        {
            Project project = projectItem.ContainingProject;

            if (project == null)
            {
                Utility.InformationMessage(Resources.SelectVisualCPP);
                return false;
            }

            // The lookups are made only to see whether they throw: a missing active configuration
            // or a project that is not a VCProject (proj null) raises an exception, which shows
            // SelectVisualCPP and gives false.
            try
            {
                ConfigurationManager confManager = project.ConfigurationManager;
                Configuration confActive = confManager.ActiveConfiguration;
                VCProject proj = project.Object as VCProject;
                VCProjectEngine projectEngine = (VCProjectEngine)proj.VCProjectEngine;

                return true;
            }
            catch (Exception)
            {
                Utility.InformationMessage(Resources.SelectVisualCPP);
                return false;
            }
        }

        /// <summary>
        /// Returns full path of source file that contains selected ProjectItem
        /// </summary>
        public string GetSourceFilename(ProjectItem projectItem)
        {
            // get_FileNames is indexed from 1; the first entry is the item's full path on disk.
            string filename = projectItem.get_FileNames(1);
            if (!string.IsNullOrEmpty(filename))
            {
                return filename;
            }

            return string.Empty;
        }



        private void ComExceptionTester()
        {
            DTE2 objDTE;

            Object objVSEnv = null;
            Type objType = null;

            objType = Type.GetTypeFromProgID("VisualStudio.DTE.10.0", true);
            objVSEnv = Activator.CreateInstance(objType, true);
            objDTE = (DTE2)objVSEnv;
            objDTE.MainWindow.Activate();
            Solution2 objSoln = (Solution2)objDTE.Solution;
            MessageBox.Show("Solution count: " + objSoln.Count);

            while (true)
            {
                int stat = 0;
                if (objSoln.IsOpen)
                {
                    stat--;
                }
                stat++;
            }
        }

        public List<string> GetVCIncludeDirs(VCConfiguration cfg, ProjectItem projectItem)
        {
            // Returns the unfiltered include and library directories, without the exclusion
            // filter.
            return GetVCIncludeDirs(cfg, projectItem, false, null);
        }

        /// <summary>
        /// Get an include and libraries paths from active VC++ platform
        /// </summary>
        public List<string> GetVCIncludeDirs(VCConfiguration cfg, ProjectItem projectItem, bool ReturnForExclude, string VCInstallDir)
        {
            // Builds the list of include and library directories of the project's active VC
            // platform, adding a copy without " (x86)" for Program Files entries. With
            // ReturnForExclude set, it keeps only directories under VCInstallDir or a Program
            // Files folder.
            string MSVCDirs = string.Empty;
            Project project = projectItem.ContainingProject;                        

            VCProject vcProject = project.Object as VCProject;
            VCProjectEngine vcProjEngine = vcProject.VCProjectEngine as VCProjectEngine;
            IVCCollection platformList = vcProjEngine.Platforms as IVCCollection;
            // The platform object is looked up by the active platform name; an empty name from
            // GetPlatformName makes the collection lookup fail.
            VCPlatform vcPlatform = (VCPlatform)platformList.Item(GetPlatformName(projectItem));

            // Evaluate expands the macros in the platform's directory strings.
            MSVCDirs = vcProjEngine.Evaluate(vcPlatform.IncludeDirectories);

            MSVCDirs += ";";

            MSVCDirs += vcProjEngine.Evaluate(vcPlatform.LibraryDirectories);

            // Splitting keeps empty entries, e.g. from a trailing ";"; the exclusion filter below
            // drops them because DirectoryInfo rejects empty paths.
            string[] tempMSVCDirs = MSVCDirs.Split(';');
            List<string> MSVCDirsList = new List<string>(tempMSVCDirs);

            string SearchString = " (x86)";

            List<string> WasAdded = new List<string>();

            foreach (string MSVCDir in MSVCDirsList)
            {
                // Only directories under the Program Files folder reported to this process that
                // also contain " (x86)" get a copy. When that folder is "C:\Program Files (x86)",
                // an entry "C:\Program Files (x86)\Lib" adds "C:\Program Files\Lib".
                if (!string.IsNullOrEmpty(MSVCDir) && MSVCDir.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles))
                 && MSVCDir.Contains(SearchString))
                {
                    string HelpString = MSVCDir.Replace(SearchString, "");
                    WasAdded.Add(HelpString);
                }
            }

            if (WasAdded.Count > 0)
            {
                // The copies are appended after the originals, so both forms are in the result.
                MSVCDirsList.AddRange(WasAdded);
            }

            if (ReturnForExclude)
            {
                // The process-wide current directory is set to the project folder, so relative
                // directories are resolved against it by DirectoryInfo below; the change stays in
                // effect after the method returns.
                Environment.CurrentDirectory = new FileInfo(project.FullName).DirectoryName;
                string InstallPath = new DirectoryInfo(VCInstallDir).FullName.ToLower();
                // " (x86)" is stripped from the expanded %ProgramFiles% path so that both the
                // 64-bit and the 32-bit folder names are covered by the tests below.
                string ProgramFIlesPath = new DirectoryInfo(Environment.ExpandEnvironmentVariables("%ProgramFiles%")).FullName.ToLower().Replace(" (x86)", "");
                string ProgramFilesX86Path = new DirectoryInfo(Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%")).FullName.ToLower();

                // The list is walked backwards so that RemoveAt does not shift entries that have
                // not been visited yet.
                for (int i = MSVCDirsList.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        string FullPathOfCurrentDir = new DirectoryInfo(MSVCDirsList[i]).FullName.ToLower();
                        // Comparison is on lowercased full paths by substring, so any directory
                        // inside the install folder or either Program Files folder is kept.
                        if (!(FullPathOfCurrentDir.Contains(InstallPath) ||
                          FullPathOfCurrentDir.Contains(ProgramFIlesPath) ||
                            FullPathOfCurrentDir.Contains(ProgramFilesX86Path)))
                        {
                            MSVCDirsList.RemoveAt(i);
                        }
                    }
                    catch (Exception)
                    {
                        // Entries that cannot be turned into a DirectoryInfo, such as empty
                        // strings, are removed.
                        MSVCDirsList.RemoveAt(i);
                    }
                }
            }

            return MSVCDirsList;
        }

        /// <summary>
        /// Find Visual C++ project dir
        /// </summary>
        public string GetVCProjectDir(ProjectItem projectItem)
        {
            // The directory of the .vcproj or .vcxproj file, taken from the project's full path.
            FileInfo info = new FileInfo(projectItem.ContainingProject.FullName);
            return info.Directory.FullName;
        }

        /// <summary>
        /// Returns the active platform name, or an empty string when any step of the chain is null.
        /// Exceptions from the DTE calls are not caught here; GetPlatform wraps them.
        /// </summary>
        public string GetPlatformName(ProjectItem projectitem)
        {
            Project project = projectitem.ContainingProject;

            if (project == null)
            {
                return string.Empty;
            }

            ConfigurationManager confManager = project.ConfigurationManager;

            if (confManager == null)
            {
                return string.Empty;
            }

            if (confManager.ActiveConfiguration == null)
            {
                return string.Empty;
            }

            if (confManager.ActiveConfiguration.PlatformName == null)
            {
                return string.Empty;
            }

            return confManager.ActiveConfiguration.PlatformName;
        }

        private string GetPlatform(ProjectItem projectItem)
        {
            try
            {
                // Same result as GetPlatformName, but exceptions become an empty string, for use
                // in error reports.
                return GetPlatformName(projectItem);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the active configuration name for error reports; ArgumentException is also
        /// logged as an invalid configuration of the item.
        /// </summary>
        private string GetConfiguration(ProjectItem projectItem)
        {
            try
            {
                ConfigurationManager confManager = projectItem.ContainingProject.ConfigurationManager;
                Configuration confActive = confManager.ActiveConfiguration;

                return confActive.ConfigurationName;
            }
            catch (ArgumentException)
            {
                LogInvalidConfigurationException(projectItem.Name);
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private string GetFile(ProjectItem projectItem)
        {
            string result = string.Empty;

            // A null item gives an empty file name rather than an exception, because these helpers
            // run while an error is being reported.
            if (projectItem != null)
            {
                result = projectItem.Name;
            }

            return result;
        }

        private string GetProject(ProjectItem projectItem)
        {
            // Both the item and its project may be null here; either case gives an empty name.
            if (projectItem == null) { return string.Empty; }
            if (projectItem.ContainingProject == null) { return string.Empty; }

            return projectItem.ContainingProject.Name;
        }

        /// <summary>
        /// The solution file path for error reports; empty when no DTE or no Solution2 is
        /// available, so it can be called while the IDE is shutting down.
        /// </summary>
        public string GetSolution()
        {
            string result = string.Empty;
            Solution2 solution = null;

            if (ObmeRix.DTE != null)
            {
                solution = ObmeRix.DTE.Solution as Solution2;
            }

            if (solution != null)
            {
                result = solution.FileName;
            }

            return result;
        }

        private void LogInvalidConfigurationException(string ProjectName)
        {
            // Logged with the message code V005 and the formatted InvalidConfigurationException
            // text naming the project.
            Utility.LogMessageFromExtension(
                "V005", string.Format(Resources.InvalidConfigurationException, ProjectName),
                ProjectName);
        }

        /// <summary>
        /// Returns the IDE's word for "Build" in the IDE's UI language and stores it in
        /// LocalizedBuildName for later calls; unknown languages give "Build".
        /// </summary>
        public string GetLocalBuildName()
        {
            lock (LocalizedBuildName)
            {
                if (!String.IsNullOrEmpty(LocalizedBuildName))
                    return LocalizedBuildName;
                string enBuild = "Build";

                // Keys are the two-letter ISO language code followed by "Build", e.g. "deBuild".
                Dictionary<string, string> LanguageToName = new Dictionary<string, string>();

                LanguageToName.Add("enBuild", enBuild);
                LanguageToName.Add("deBuild", "Erstellen");
                LanguageToName.Add("esBuild", "Generar");
                LanguageToName.Add("frBuild", "Générer");
                LanguageToName.Add("itBuild", "Genera");
                LanguageToName.Add("jaBuild", "ビルド");
                LanguageToName.Add("koBuild", "빌드");
                LanguageToName.Add("zhBuild", "生成");
                LanguageToName.Add("ruBuild", "Построение");

                // The culture comes from the DTE's LocaleID, i.e. the IDE's own language, not the
                // thread culture.
                CultureInfo ci = new CultureInfo(ObmeRix.DTE.LocaleID);

                string TwoIsoLetterLanguage = ci.TwoLetterISOLanguageName;

                // For a French IDE the code is "fr", the key "frBuild" and the result "Générer"; a
                // language without an entry, such as "pt", falls back to "Build".
                string Key = TwoIsoLetterLanguage + enBuild;

                string locBuild = enBuild;

                try
                {
                    if (!LanguageToName.TryGetValue(Key, out locBuild))
                        locBuild = enBuild;
                }
                catch(Exception)
                {
                    locBuild = enBuild;
                }

                LocalizedBuildName = locBuild;

                return LocalizedBuildName;
            }
        }


        public string GetProjectName(ProjectItem projectItem)
        {
            Project project = projectItem.ContainingProject;
            string projectname = string.Empty;

            if (project != null)
            {
                projectname = project.Name;
            }

            return projectname;
        }

        public string GetSolutionDirectory()
        {
            //store as fallback
            string SearchPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // An unsaved or missing solution has an empty FullName, and then the user's documents
            // folder, stored above, is returned.
            string SolutionFullName = ObmeRix.DTE.Solution.FullName;

            if (SolutionFullName.Length != 0)
            {
                SearchPath = Path.GetDirectoryName(SolutionFullName);
            }

            return SearchPath;
        }

        /// <summary>
        /// Opens the file through the project system in code view and moves the caret to line and
        /// column. Callers pass ei.LineNumber - 1, because the text manager counts lines from zero.
        /// </summary>
        public void OpenDocumentAndNavigateTo(string path, int line, int column)
        {
            IVsUIShellOpenDocument doc;
            IVsWindowFrame frame;
            Microsoft.VisualStudio.OLE.Interop.IServiceProvider site;
            IVsUIHierarchy uiHier;
            uint itemid;

            // Without the open-document service nothing happens and no error is raised.
            doc = Package.GetGlobalService(typeof(IVsUIShellOpenDocument)) as IVsUIShellOpenDocument;

            if (doc == null) return;

            // Specify that the document is to be opened using the source view
            Guid LOGVIEWID_Code = VSConstants.LOGVIEWID_Code;

            // OpenDocumentViaProject opens the file in the project that owns it, or uses the
            // editor it is already open in, and returns the window frame.
            if (ErrorHandler.Succeeded(doc.OpenDocumentViaProject(path, ref LOGVIEWID_Code, out site, out uiHier, out itemid, out frame)))
            {
                if (frame != null)
                {
                    object docData;

                    // The document data of the frame is the text buffer itself or an object that
                    // provides one.
                    frame.GetProperty((int)__VSFPROPID.VSFPROPID_DocData, out docData);

                    VsTextBuffer buffer = docData as VsTextBuffer;

                    if (buffer == null)
                    {
                        // Editors that wrap the buffer expose it through IVsTextBufferProvider; if
                        // that buffer is not a VsTextBuffer either, the method returns without
                        // moving the caret.
                        IVsTextBufferProvider bufferProvider = docData as IVsTextBufferProvider;
                        if (bufferProvider != null)
                        {
                            IVsTextLines lines;
                            ErrorHandler.ThrowOnFailure(bufferProvider.GetTextBuffer(out lines));
                            buffer = lines as VsTextBuffer;
                            if (buffer == null)
                            {
                                return;
                            }
                        }
                    }


                    // Now jump to the line.
                    IVsTextManager txtMgr = Package.GetGlobalService(typeof(VsTextManagerClass)) as IVsTextManager;
                    if (txtMgr == null)
                    {
                        return;
                    }

                    // Start and end are the same point, so the caret is placed without selecting
                    // text.
                    txtMgr.NavigateToLineAndColumn(buffer, ref LOGVIEWID_Code, line, column, line, column);
                }
            }
        }

        /// <summary>
        /// Finds an open document by path. Both paths are made absolute and lowercased, so relative
        /// paths and differences in case still match; null when the file is not open.
        /// </summary>
        private EnvDTE.Document FileAlreadyOpenInIDE(string fileName)
        {
            string fileNameStd = Path.GetFullPath(fileName);
            fileNameStd = fileNameStd.ToLower();

            Documents docs = ObmeRix.DTE.Documents;

            // Documents is indexed from 1.
            for (int i = 1; i <= docs.Count; i++)
            {
                Document doc = docs.Item(i);

                string DocumentStandardName = Path.GetFullPath(doc.FullName);
                DocumentStandardName = DocumentStandardName.ToLower();

                if (fileNameStd == DocumentStandardName)
                {
                    return doc;
                }
            }

            return null;
        }

        /// <summary>
        /// Rewrites the caret's line with a false-alarm mark from ProcessLineForFalseAlarmMark. The
        /// line comes from Selection.CurrentLine, so the caret must already be on the target line.
        /// </summary>
        private bool InsertFalseAlarmWithIDE(EnvDTE.Document doc, ErrorInfo ei, ProcessLineCommand cmd)
        {
            EnvDTE.TextDocument txtDoc = null;
            EnvDTE.EditPoint editPoint = null;
            // Object("TextDocument") returns the text model of the document.
            txtDoc = (EnvDTE.TextDocument)doc.Object("TextDocument");
            editPoint = txtDoc.StartPoint.CreateEditPoint();

            int lineNum = txtDoc.Selection.CurrentLine;
            editPoint.LineDown(lineNum - 1);

            // A second point at the end of the same line bounds the text to replace, so the line
            // break itself is not touched.
            EnvDTE.EditPoint p2 = txtDoc.StartPoint.CreateEditPoint();
            p2.LineDown(lineNum - 1);
            p2.CharRight(p2.LineLength);

            string OriginalLine = editPoint.GetText(editPoint.LineLength);

            // The rewritten line text is produced by DynamicErrorList from the original line, the
            // error and the command.
            string FinalLine = DynamicErrorList.Instance.ProcessLineForFalseAlarmMark(OriginalLine, ei, cmd);

            // vsEPReplaceTextKeepMarkers keeps markers on the replaced text.
            editPoint.ReplaceText(p2, FinalLine, (int)vsEPReplaceTextOptions.vsEPReplaceTextKeepMarkers);

            // Always returns true; failures in the DTE calls surface as exceptions to the caller.
            return true;
        }

        private string InsertTODOTaskWithIDE(EnvDTE.Document doc, ErrorInfo ei)
        {
            EnvDTE.TextDocument txtDoc;
            EnvDTE.EditPoint editPoint;
            txtDoc = (EnvDTE.TextDocument)doc.Object("TextDocument");
            editPoint = txtDoc.StartPoint.CreateEditPoint();


            int lineNum = txtDoc.Selection.CurrentLine;
            editPoint.LineDown(lineNum - 1);

            EnvDTE.EditPoint p2 = txtDoc.StartPoint.CreateEditPoint();
            p2.LineDown(lineNum - 1);
            p2.CharRight(p2.LineLength);

            string OriginalLine = editPoint.GetText(editPoint.LineLength);

            string docLink = " http://www.analyzer-docs.example/en/{0} ";
            string link = string.Format(docLink, ei.ErrorCode);

            string FinalLine = OriginalLine + " //TODO: " + ei.ErrorCode + link + ei.Message;

            // The old line contents are deleted up to the line end and the new text is inserted at
            // the same point, so the line break stays in place.
            editPoint.Delete(p2);
            editPoint.Insert(FinalLine);

            return FinalLine;
        }

        /// <summary>
        /// Applies a false-alarm mark to one line of a file on disk. The file is read with the
        /// system default encoding and written back whole; every exception is rethrown as a plain
        /// Exception whose message names the file.
        /// </summary>
        private bool EditFileWithoutIDE(ErrorInfo ei, ProcessLineCommand cmd)
        {
            string FileName = ei.FileName;

            try
            {
                FileInfo info = new FileInfo(FileName);

                // A read-only file is made writable only if the user agrees; otherwise the method
                // returns false without touching it.
                if ((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    string message = string.Format(Resources.ReadonlyFile, FileName);

                    if (Utility.InformationMessageYesNo(message) == DialogResult.Yes)
                    {
                        // The flag is known to be set at this point, so the XOR clears it.
                        info.Attributes = info.Attributes ^ FileAttributes.ReadOnly;
                    }
                    else
                    {
                        return false;
                    }
                }

                List<string> lines = new List<string>();

                // ReadLine strips line breaks; the file is rewritten with WriteLine below, so
                // every line ends with Environment.NewLine afterwards, including the last one.
                using (StreamReader sr = new StreamReader(FileName, System.Text.Encoding.Default))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                }

                // LineNumber is one-based, so a value equal to the line count still points at the
                // last line.
                if (ei.LineNumber > lines.Count)
                {
                    throw new Exception("Message line number exceeds number of lines in corresponding file");
                }

                lines[ei.LineNumber - 1] = DynamicErrorList.Instance.ProcessLineForFalseAlarmMark(lines[ei.LineNumber - 1], ei, cmd);

                // append is false, so the file is overwritten with the edited lines.
                using (StreamWriter sw = new StreamWriter(FileName, false, Encoding.Default))
                {
                    foreach (string line in lines)
                    {
                        sw.WriteLine(line);
                    }
                }
            }
            catch (Exception e)
            {
                // The new exception keeps only the original message plus the file name; the
                // original exception type is not kept.
                string exceptionMessage = e.Message;
                exceptionMessage += Environment.NewLine + "Filename: " + FileName;
                throw new Exception(exceptionMessage);
            }

            return true;
        }

        public bool ProcessMarkErrorInfo(ErrorInfo ei, ProcessLineCommand cmd)
        {
            if (ei.ErrorCode == string.Empty) // MarkAll command generated from empty rule, don't use it.
            {
                return false;
            }

            // The document is opened and the caret moved near the reported line before the
            // three-hash search looks for the exact line.
            this.OpenDocumentAndNavigateTo(ei.FileName, ei.LineNumber - 1, 1);

            // SearchForLine looks for the line by its own hash and those of its neighbours; when
            // it fails the user is told the line cannot be located.
            if (ObmeRix.EVBENORErrorList_pane.control.SearchForLine(ei.CodeCurrent, ei.CodePrev, ei.CodeNext))
            {
                // The document found here is the one just opened by OpenDocumentAndNavigateTo; its
                // caret line is where the mark is written.
                Document doc = FileAlreadyOpenInIDE(ei.FileName);

                if (InsertFalseAlarmWithIDE(doc, ei, cmd))
                {
                    // Saving after each mark is optional and controlled by the settings.
                    if (SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm)
                        SaveSelectedFiles();
                    // Only the Insert command triggers EvaluateFAComment on the error.
                    if (cmd == ProcessLineCommand.Insert)
                        Utility.EvaluateFAComment(ei);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Utility.InformationMessage(string.Format(Resources.UnableToLocateMessage, ei.LineNumber));
                return false;
            }
        }

        /// <summary>
        /// Inserts CommentLine above the caret's line in the error's open document, indented like
        /// that line. The caret must already be on the target line.
        /// </summary>
        public void PlaceFACommentInCode(string CommentLine, ErrorInfo ei)
        {
            Document doc = FileAlreadyOpenInIDE(ei.FileName);
            EnvDTE.TextDocument txtDoc;
            txtDoc = (EnvDTE.TextDocument)doc.Object("TextDocument");
            EnvDTE.EditPoint editPoint = txtDoc.StartPoint.CreateEditPoint();
            int lineNum = txtDoc.Selection.CurrentLine;
            editPoint.LineDown(lineNum - 1);

            string OriginalLine = editPoint.GetText(editPoint.LineLength);

            // PrefixSpaces collects the spaces and tabs at the start of the line; the first other
            // character ends the scan, and so does the last character of the line.
            string PrefixSpaces = string.Empty;
            int counter = 0;
            bool gotAflpha = false;

            while (!gotAflpha)
            {
                char c = OriginalLine[counter];

                // Line-break characters neither end the scan nor add to the prefix.
                if (c.Equals('\r') || c.Equals('\n'))
                {
                    gotAflpha = false;
                }
                else if (c.Equals(' ') || c.Equals('\t'))
                {
                    PrefixSpaces += c;
                }
                else
                {
                    gotAflpha = true;
                }

                if (counter == (OriginalLine.Length - 1))
                {
                    break;
                }

                counter++;
            }

            if (!string.IsNullOrEmpty(PrefixSpaces))
            {
                // With an indent present, each line of the comment is trimmed and re-indented. For
                // "    foo();" and "//a\n//b", the comment becomes "    //a" and "    //b", each
                // followed by a newline, which TrimEnd later removes from the end.
                string[] comments = CommentLine.Split('\n');
                CommentLine = string.Empty;

                foreach (string text in comments)
                {
                    CommentLine += PrefixSpaces + text.Trim() + Environment.NewLine;
                }
            }

            // Moving one character left from the line start puts the edit point at the end of the
            // previous line, so the inserted newline places the comment just above. The first line
            // has no line above: there the comment and a newline go in before the code.
            if (lineNum > 1)
            {
                editPoint.CharLeft(1);
                editPoint.Insert(Environment.NewLine + CommentLine.TrimEnd());
            }
            else
                editPoint.Insert(CommentLine.TrimEnd() + Environment.NewLine);

            // Like ProcessMarkErrorInfo, this saves only when SaveAfterEachMarkAsFalseAlarm is
            // set.
            if (SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm)
                this.SaveSelectedFiles();
        }


        public string GetCurrentSelection()
        {
            if (ObmeRix.DTE.ActiveDocument == null)
            {
                return string.Empty;
            }

            // Object with an empty kind returns the document's default automation object, cast
            // here to TextDocument.
            TextDocument txtDoc = (TextDocument)ObmeRix.DTE.ActiveDocument.Object(string.Empty);

            if (txtDoc == null)
            {
                return string.Empty;
            }

            // The selection text is returned as is, including line breaks for selections spanning
            // lines.
            if (txtDoc.Selection.Text != null)
            {
                return txtDoc.Selection.Text;
            }

            return string.Empty;
        }

        public string AddTODOtaskMark(ErrorInfo ei)
        {
            if (ei.ErrorCode == string.Empty) // MarkAll command generated from empty rule, don't use it.
            {
                return null;
            }

            // Same navigation and three-hash search as ProcessMarkErrorInfo, with the same
            // one-based to zero-based line shift.
            this.OpenDocumentAndNavigateTo(ei.FileName, ei.LineNumber - 1, 1);

            if (ObmeRix.EVBENORErrorList_pane.control.SearchForLine(ei.CodeCurrent, ei.CodePrev, ei.CodeNext))
            {
                Document doc = FileAlreadyOpenInIDE(ei.FileName);

                string TODO = InsertTODOTaskWithIDE(doc, ei);

                SaveSelectedFiles();
                return TODO;
            }
            else
            {
                Utility.InformationMessage(string.Format(Resources.UnableToLocateMessage, ei.LineNumber));
                return null;
            }
        }

        public void ShowDocumentationHtml()
        {
            OpenWebPage(Resources.DocumentationAdress);
        }

        /// <summary>
        /// Reports an exception raised while analysing one project item, with the solution,
        /// project, file, platform and configuration it concerned.
        /// </summary>
        public void ProcessProjectItemError(Exception e, ProjectItem projectItem)
        {
            COMException ce = e as COMException;

            if (ce != null)
            {
                // RPC_E_CALL_REJECTED means the IDE refused the COM call because it was busy, and
                // gets a short message instead of a full exception report.
                if (ce.ErrorCode == VSConstants.RPC_E_CALL_REJECTED)
                {
                    Utility.InformationMessage(Resources.VSCOMIsBusy);
                    return;
                }
            }

            // Each context helper catches its own failures or checks for null, so the report is
            // built even when the item's project or configuration cannot be read.
            Utility.ExceptionMessage(e, e.Message, this.GetSolution(),
                GetProject(projectItem), GetFile(projectItem),
                GetPlatform(projectItem), GetConfiguration(projectItem));
        }

        public void AskSupport()
		{
			OpenWebPage(Resources.RequestHelpAdress);
		}

		/// <summary>
		/// Opens the URL in a new IDE browser window through ItemOperations.Navigate.
		/// </summary>
		private void OpenWebPage(string url)
		{
			ObmeRix.DTE.ItemOperations.Navigate(url,vsNavigateOptions.vsNavigateOptionsNewWindow);
		}
		
        #endregion
    }
}
