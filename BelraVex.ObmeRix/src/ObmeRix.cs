/*
 * Registers an IDE package that adds analysis commands, option pages and three tool windows, and
 * connects IDE events to a shared analysis application object. Initialize registers each command
 * through AddCommand, and most handlers simply forward to the static AppInstance or to the
 * SettingsManager and ProcessingEngine singletons. Static fields such as Package, MCS, AppInstance
 * and the pane references are shared with the rest of the program, so they are only usable after
 * Initialize has run. Build events drive incremental analysis: OnBuildBegin collects C++ source
 * items for the build scope and records their expected object files in IncrementalOBJFiles, and
 * OnBuildDone passes them to AppInstance unless the build output shows a linker error. Tool
 * windows are created on demand through FindToolWindow and then shown through their frames.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using Microsoft.VisualStudio.VCProjectEngine;

using Timer = System.Windows.Forms.Timer;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using EnvDTE;
using EnvDTE80;



namespace BelraVex.ObmeRix
{
	#region Attributes
	// Each option page is placed in the same category, with category resource 113 and its own
	// page-name resource, and the final false turns off automation support for the page.
	[Microsoft.VisualStudio.Shell.ProvideOptionPageAttribute(typeof(OptionsPageRegistration), "EVBENOR-Studio", "Registration", 113, 114, false)]
	[Microsoft.VisualStudio.Shell.ProvideOptionPageAttribute(typeof(OptionsPageDetectableErrors), "EVBENOR-Studio", "DetectableErrors", 113, 119, false)]
	[Microsoft.VisualStudio.Shell.ProvideOptionPageAttribute(typeof(OptionsPageMessageSuppression), "EVBENOR-Studio", "MessageSuppression", 113, 120, false)]
	[Microsoft.VisualStudio.Shell.ProvideOptionPageAttribute(typeof(OptionsPageDontCheckFiles), "EVBENOR-Studio", "ExcludeFilesFromAnalysis", 113, 121, false)]
	[Microsoft.VisualStudio.Shell.ProvideOptionPageAttribute(typeof(OptionsPageCustomersSpecific), "EVBENOR-Studio", "CustomersSpecificSettings", 113, 122, false)]
	[ProvideAutoLoad(VSConstants.UICONTEXT.NoSolution_string)]
	[ProvideToolWindow(typeof(DynamicWindowPane), Orientation=ToolWindowOrientation.Right, Style=Microsoft.VisualStudio.Shell.VsDockStyle.Tabbed, Window=ToolWindowGuids80.Outputwindow, Transient=true, Width = 500, Height = 250, PositionX = 300, PositionY = 300)]
    [ProvideToolWindow(typeof(DynamicSearchWindowPane), Orientation = ToolWindowOrientation.none, Style = Microsoft.VisualStudio.Shell.VsDockStyle.Float, Window = GuidList.guidSearchWindowFrame, Transient = true, Width = 300, Height = 500, PositionX = 600, PositionY = 300)]
	[ProvideToolWindow(typeof(DynamicReportWindowPane), Orientation = ToolWindowOrientation.none, Style = Microsoft.VisualStudio.Shell.VsDockStyle.Float, Window = GuidList.guidReportWindowFrame, Transient = true, Width = 500, Height = 300, PositionX = 600, PositionY = 300)]
    #endregion
	[Guid(GuidList.guidObmeRixPkgString)]
	[ProvideOptionPage(typeof(OptionsPageCommon), "EVBENOR-Studio", "CommonAnalyzerSettings", 113, 118, false)]
	[PackageRegistration(UseManagedResourcesOnly = true)]
	[DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\8.0")]
	[InstalledProductRegistration(true, "#110", "#112", VersionInfo.Current, IconResourceID = 400)]
	[ProvideLoadKey("Standard", "5.02", "EVBENOR-Studio", "OOO \"Sample Software Labs\"", 100)]
	[ProvideMenuResource(1000, 1)]
	public sealed partial class ObmeRix : Package, IVsInstalledProduct, IVsShellPropertyEvents
	{
		// Receives the subscription cookie from AdviseShellPropertyChanges in Initialize.
		private uint cookie;

		// Shell services fetched once in Initialize and exposed statically so code outside the
		// package can use them.
		static public IVsMonitorUserContext MonitorUserContext;
		static public IVsUIShell UIShell;
		// Created in Initialize. Nearly every command handler forwards to this object, so it must
		// exist before any command runs.
		static public Application AppInstance;

		// Reassigned on every AddCommand call. SetIncrementalTempSwitch and
		// EnableIncrementalAnalysis look up their commands through it, so those need Initialize to
		// have registered the commands first.
		public static OleMenuCommandService MCS;
		// Set at the start of Initialize. The static DTE and _IVsSolution properties resolve
		// services through this instance.
		public static ObmeRix Package;

		private DTEEvents m_DTEEvents;

		private SolutionEvents m_SolutionEvents;

		private VCProjectEngineEvents m_ProjectItemsEvents;

		private BuildEvents m_BuildEvents;
		// Cache behind the DTE property. Once it is set, it is never refreshed.
		private static DTE2 m_dte;

		// Each pane stays null until its Initialize… method creates it, so callers check for null
		// before touching the control.
		public static DynamicWindowPane EVBENORErrorList_pane;
        public static DynamicSearchWindowPane EVBENORSearch_Pane;
		public static DynamicReportWindowPane Report_Pane;

		public static bool InteractiveMode = false;
		// An int rather than a bool so that OnBeginShutdown can raise it atomically with
		// Interlocked.Increment.
		public static int WantShutdown = 0;

		// Keys are normalized object-file paths. Each value is object[] { DateTime? last write
		// time before the build, or null if the file did not exist; the ProjectItem }. Only one
		// entry is kept per path.
		public static Hashtable IncrementalOBJFiles = new Hashtable();

		public ObmeRix()
		{
			Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
		}

		// Order matters here. Tracing is configured first, Package is set before anything else
		// resolves services, commands are registered (which also sets MCS), and only then is the
		// incremental toggle looked up and synced with the saved settings.
		protected override void Initialize()
		{
			TraceGuard.SetTraceMode(SettingsManager.Instance.Settings.TraceModeEVBENOR);
			TraceGuard.TraceMessage("Entering package initialization", TraceEventType.Information);
	
			Package = this;
			Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this.ToString()));

			base.Initialize();

			
			// Each command is added with ParametersDescription "$" in AddCommand, so it can
			// receive an argument from the command window. Handlers read that argument through
			// GetParamFromEventArgs.
			AddCommand(PkgCmdIDList.cmdidCheckCurrentFile, new EventHandler(ProcessCurrentFile));
			AddCommand(PkgCmdIDList.cmdidCheckCurrentProject, new EventHandler(ProcessCurrentProject));
			AddCommand(PkgCmdIDList.cmdidCheckSolution, new EventHandler(ProcessSolution));
			AddCommand(PkgCmdIDList.cmdidCheckSelectedItems, new EventHandler(ProcessSelectedItems));
            AddCommand(PkgCmdIDList.cmdidOptions, new EventHandler(ShowOptions));
			AddCommand(PkgCmdIDList.cmdidRegister, new EventHandler(ShowEgistration));
			AddCommand(PkgCmdIDList.cmdidDefaults, new EventHandler(ResetSettingstoDefaults));
            AddCommand(PkgCmdIDList.cmdidErrorsDefaults, new EventHandler(ResetErrorstoDefaults));
			AddCommand(PkgCmdIDList.cmdidSaveConfig, new EventHandler(ExportConfig));
            AddCommand(PkgCmdIDList.cmdidLoadConfig, new EventHandler(ImportConfig));
			
			AddCommand(PkgCmdIDList.cmdidLoadLog, new EventHandler(LoadLog));
			AddCommand(PkgCmdIDList.cmdidSaveLog, new EventHandler(SaveLog));
			AddCommand(PkgCmdIDList.cmdidSaveCurrentLog, new EventHandler(SaveCurrentLog));
			AddCommand(PkgCmdIDList.cmdidIncrementalToggle, new EventHandler(EnableIncrementalAnalysis));
			AddCommand(PkgCmdIDList.cmdidIncrementalTempSwitch, new EventHandler(CycleIncrementalTempSwitch));
			          
			AddCommand(PkgCmdIDList.cmdidShowDocumentationPdf, new EventHandler(ShowDocumentationPdf));
            AddCommand(PkgCmdIDList.cmdidShowDocumentationHtml, new EventHandler(ShowDocumentationHtml));
            AddCommand(PkgCmdIDList.cmdidOmniSample, new EventHandler(ShowOmniSample));
			AddCommand(PkgCmdIDList.cmdidAskSupport, new EventHandler(AskSupport));

			AddCommand(PkgCmdIDList.cmdidTestGUI, new EventHandler(TestGUI));
			AddCommand(PkgCmdIDList.cmdidCheckForUpdates, new EventHandler(CheckForUpdate));

			AddCommand( PkgCmdIDList.cmdidEVBENOROutputWindow, new EventHandler( ShowDynamicErrorList ) );

			AddCommand( PkgCmdIDList.cmdidEVBENORSearchWindow, new EventHandler( ShowDynamicSearchWIndow ) );

            AddCommand(PkgCmdIDList.cmdidGoToNextMsg, new EventHandler(NavigateToNext)); 
            AddCommand(PkgCmdIDList.cmdidGoToPrevMsg, new EventHandler(NavigateToPrev)); 

			CommandManager.EnableCommands( true );
			
			AppInstance = new Application();			
		
			UIShell = (IVsUIShell)GetService(typeof(SVsUIShell));
			MonitorUserContext = (IVsMonitorUserContext)GetService(typeof(SVsMonitorUserContext));


			CommandID toolbarCommand_inc;
			MenuCommand SetIncrementalCMD;

			toolbarCommand_inc = new CommandID(GuidList.guidObmeRixCmdSet,
			PkgCmdIDList.cmdidIncrementalToggle);
			// MCS holds the service fetched by the last AddCommand call. The toggle command
			// registered above is found through it so its checked state can mirror the persisted
			// IncrementalAnalysis setting.
			SetIncrementalCMD = MCS.FindCommand(toolbarCommand_inc);

			//package must be sited already
			IVsShell shellService = GetService(typeof(SVsShell)) as IVsShell;

			// Subscribes this package to shell property change notifications and keeps the cookie
			// that identifies the subscription.
			if (shellService != null)
				ErrorHandler.ThrowOnFailure(shellService.AdviseShellPropertyChanges(this, out cookie));
			if (SetIncrementalCMD != null)
			{
				SetIncrementalCMD.Enabled = true;
				SetIncrementalCMD.Checked = SettingsManager.Instance.Settings.IncrementalAnalysis;
			}
		}
       
		// Resolves the automation object lazily. It returns null while Package is unset and
		// afterwards returns the cached instance.
		public static DTE2 DTE 
		{
			get
			{
				if (m_dte != null)
				{
					return m_dte;
				}

				if (Package != null)
				{
					EnvDTE.DTE dte = Package.GetService(typeof(_DTE)) as EnvDTE.DTE;
					m_dte = (DTE2)dte;
					return m_dte;
				}

				return null;
			}

		}

		// Queries the solution service on every access without caching. It requires Package to be
		// set.
		public static IVsSolution _IVsSolution
		{
			get
			{
				return (IVsSolution)Package.GetService(typeof(SVsSolution));
			}
		}

		#region Commands
		// Fetches the command service again on each call. If the service is unavailable, the
		// command is silently not registered.
		private void AddCommand(int id, EventHandler eh)
		{
			MCS = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
			if (null != MCS)
			{
				CommandID toolMenuCommandID = new CommandID(GuidList.guidObmeRixCmdSet, id);
				OleMenuCommand toolMenuCommand = new OleMenuCommand(eh, toolMenuCommandID);
				// "$" marks the command as accepting arguments. The argument text arrives in
				// OleMenuCmdEventArgs.InValue.
				toolMenuCommand.ParametersDescription = "$";
				MCS.AddCommand(toolMenuCommand);
			}
		}

		private void ProcessSelectedItems(object sender, EventArgs e)
		{
			AppInstance.ProcessSelectedItems();
		}

		private void ProcessSolution(object sender, EventArgs e)
		{
			// The name is an empty string when the command is run without an argument, for example
			// from the menu.
			string configurationName = GetParamFromEventArgs(e);			
			AppInstance.ProcessSolution(configurationName,false);
		}

		private void ProcessCurrentProject(object sender, EventArgs e)
		{
			AppInstance.ProcessCurrentProject();
		}

		private void ProcessCurrentFile(object sender, EventArgs e)
		{
			AppInstance.ProcessCurrentFile();
		}

		private void ShowOptions(object sender, EventArgs e)
		{
			try
			{
				// Opens Tools.Options at the page whose type GUID is passed. Any failure becomes a
				// warning instead of propagating into the shell.
				AppInstance.ExecuteDTECommand("Tools.Options", typeof(OptionsPageCommon).GUID.ToString());
			} catch ( Exception exception )
			{
				Utility.WarningMessage( Resources.UnableToShowOptions );
			}
			
		}


		private void ShowEgistration(object Sender, EventArgs e)
		{
            try
            {
                AppInstance.ExecuteDTECommand("Tools.Options", typeof(OptionsPageRegistration).GUID.ToString());
            }
            catch (Exception exception)
            {
                Utility.WarningMessage(Resources.UnableToShowOptions);
            }
		}


		private void ResetErrorstoDefaults(object sender, EventArgs e)
		{
			// Defaults are restored only after the user answers Yes. The error list pane is
			// refreshed only if it has already been created.
			if ( Utility.QuestionMessage( Resources.ErrorsReset ) == DialogResult.Yes )
			{
				SettingsManager.Instance.ResetErrorsToDefaults();
                if ( EVBENORErrorList_pane != null )
                {
                    EVBENORErrorList_pane.control.RefreshOptionsPanel();
                    EVBENORErrorList_pane.control.SetInitialToolstripButtonsCheckState();
                    EVBENORErrorList_pane.control.RefreshErrorList();
                }
			}
		}

        private void ResetSettingstoDefaults(object sender, EventArgs e)
		{
			if ( Utility.QuestionMessage(Resources.SettingsReset) == DialogResult.Yes )
			{
				SettingsManager.Instance.ResetToDefaults();
                if (EVBENORErrorList_pane != null)
                {
                    EVBENORErrorList_pane.control.RefreshOptionsPanel();
                    EVBENORErrorList_pane.control.SetInitialToolstripButtonsCheckState();
                    EVBENORErrorList_pane.control.RefreshErrorList();
                }
			}

		}

		private void ExportConfig(object sender, EventArgs e)
		{
			SettingsManager.Instance.ExportConfig();
		}

        private void ImportConfig(object sender, EventArgs e)
        {
            SettingsManager.Instance.ImportConfig();
        }

		private void SaveLog(object sender, EventArgs e)
		{
			// This is empty when no argument was supplied. What SaveLog then does is decided
			// inside ProcessingEngine.
			string filename = GetParamFromEventArgs(e);
			ProcessingEngine.Instance.SaveLog(filename);
		}


		private void SaveCurrentLog(object sender, EventArgs e)
		{
			ProcessingEngine.Instance.SaveCurrentLog();
		}

		// Flips the toolbar toggle and then persists the new state. Save is called with an empty
		// string.
		private void EnableIncrementalAnalysis(object sender, EventArgs e)
		{
			CommandID toolbarCommand_inc;
			MenuCommand IncrementalAnalysisEnableCMD;

			toolbarCommand_inc = new CommandID(GuidList.guidObmeRixCmdSet,
			PkgCmdIDList.cmdidIncrementalToggle);
			IncrementalAnalysisEnableCMD = MCS.FindCommand(toolbarCommand_inc);

			if (IncrementalAnalysisEnableCMD != null)
			{
				IncrementalAnalysisEnableCMD.Checked = !IncrementalAnalysisEnableCMD.Checked;
			}

			SettingsManager.Instance.Settings.IncrementalAnalysis = IncrementalAnalysisEnableCMD.Checked;
			SettingsManager.Instance.Save(string.Empty);
        }

        // The checked state of the temporary switch means incremental analysis is suspended, so
        // AllowIncrementalAnalysis is its inverse. For example, Cycle on an unchecked switch makes
        // it checked, sets AllowIncrementalAnalysis to false, and, if the error list exists and a
        // run started as incremental is in progress, sets TrayAbortFlag to request that run to
        // stop. If the command cannot be found, the method does nothing.
        public static void SetIncrementalTempSwitch(IncrementalTempSwitch Switch)
        {
            CommandID toolbarCommand_Switch = new CommandID(GuidList.guidObmeRixCmdSet, PkgCmdIDList.cmdidIncrementalTempSwitch);
            MenuCommand IncAnalysisSwitchCMD = MCS.FindCommand(toolbarCommand_Switch);

            if (IncAnalysisSwitchCMD == null)
                return;
          
            if (Switch == IncrementalTempSwitch.Cycle)
            {
                IncAnalysisSwitchCMD.Checked = !IncAnalysisSwitchCMD.Checked;
            }
            else
                if (Switch == IncrementalTempSwitch.Enable)
                {
                    IncAnalysisSwitchCMD.Checked = true;
                }
                else
                    if (Switch == IncrementalTempSwitch.Disable)
                    {
                        IncAnalysisSwitchCMD.Checked = false;
                    }

            AppInstance.AllowIncrementalAnalysis = !IncAnalysisSwitchCMD.Checked;

            // An abort is requested only when suspending (Checked is true), never when resuming.
            if (EVBENORErrorList_pane != null &&
                IncAnalysisSwitchCMD.Checked && 
                ProcessingStarted.IsRunning &&
                ProcessingEngine.Instance.StartedAsIncremental)
            {
                EVBENORErrorList_pane.control.TrayAbortFlag = true;
            }
        }
		private void CycleIncrementalTempSwitch(object sender, EventArgs e)
		{
			SetIncrementalTempSwitch(IncrementalTempSwitch.Cycle);
		}

		private void LoadLog(object sender, EventArgs e)
		{
			string filename = GetParamFromEventArgs(e);
            // The error list is shown and created first so that a pane exists to receive the
            // loaded log.
            ShowDynamicErrorList(null, null); 
			ProcessingEngine.Instance.LoadLog(filename);
		}

		// Returns an empty string when no argument was passed. If e is not an OleMenuCmdEventArgs,
		// the cast throws, the error is reported through ProcessInternalError, and the empty
		// string is still returned.
		private string GetParamFromEventArgs(EventArgs e)
		{
			string parameter = string.Empty;
			try
			{
				OleMenuCmdEventArgs oleargs = (OleMenuCmdEventArgs)e;

				if (oleargs.InValue != null)
				{
					parameter = oleargs.InValue.ToString();
				}

			}
			catch (Exception ex)
			{
				Utility.ProcessInternalError(ex);
			}
			return parameter;
		}

		private void ShowDocumentationPdf(object sender, EventArgs e)
		{
			Utility.ShowDocumentationPdf();
		}

        private void ShowOmniSample(object sender, EventArgs e)
        {
            Utility.ShowOmniSample();
        }

        private void AskSupport(object sender, EventArgs e)
        {
			AppInstance.AskSupport();
        }

		private void TestGUI(object sender, EventArgs e)
		{
			Utility.TestGUI();
		}

		private void CheckForUpdate(object sender, EventArgs e)
		{
			ProcessingEngine.Instance.NeedUpdate(true);
		}

		private void ShowDocumentationHtml(object sender, EventArgs e)
		{
			AppInstance.ShowDocumentationHtml();
		}
        #endregion


        #region IVsInstalledProduct Members

        // Returns resource ID 400, the same as IconResourceID in InstalledProductRegistration. A
        // return value of 0 is S_OK.
        public int IdBmpSplash(out uint pIdBmp)
        {
            pIdBmp = 400;
            return 0;
        }

        public int IdIcoLogoForAboutbox(out uint pIdIco)
        {

            pIdIco = 400;
            return 0;
        }

        public int OfficialName(out string pbstrName)
        {
            // The "@110" form loads string resource 110 through the shell resource manager,
            // matching "#110" in the registration attribute.
            pbstrName = GetResourceString("@110");
            return 0;
        }

        public int ProductDetails(out string pbstrProductDetails)
        {
            pbstrProductDetails = GetResourceString("@112");
            return 0;
        }

        public int ProductID(out string pbstrPID)
        {
            pbstrPID = VersionInfo.Current;
            return 0;
        }
        #endregion

		// The package must be sited, or an InvalidOperationException is thrown. A failing HRESULT
		// from the resource manager is converted into an exception by ThrowOnFailure.
		public string GetResourceString(string resourceName)
		{
			string resourceValue;
			IVsResourceManager resourceManager = (IVsResourceManager)GetService(typeof(SVsResourceManager));
			if (resourceManager == null)
			{
				throw new InvalidOperationException("Could not get SVsResourceManager service. Make sure the package is Sited before calling this method");
			}
			Guid packageGuid = this.GetType().GUID;
			int hr = resourceManager.LoadResourceString(ref packageGuid, -1, resourceName, out resourceValue);
			ErrorHandler.ThrowOnFailure(hr);
			return resourceValue;
		}

        // Makes sure the error list exists (through its DTE command) before creating the search
        // window. All exceptions are reported and not rethrown, so the command never fails toward
        // the shell.
        public void ShowDynamicSearchWIndow( object sender, EventArgs arguments )
        {
            try
            {
                if ( EVBENORErrorList_pane == null )
                    AppInstance.ExecuteDTECommand( "ObmeRix.ShowObmeRixOutputWindow");

				InitializeDynamicSearchWindow();

                IVsWindowFrame windowFrame = EVBENORSearch_Pane.Frame as IVsWindowFrame;
			    if( windowFrame == null )
			    {
					throw new System.Runtime.InteropServices.COMException(GetResourceString("@102"));
			    }
			    ErrorHandler.ThrowOnFailure( windowFrame.Show() );
            }
            catch ( Exception ex )
            {
                Utility.ProcessInternalError( ex );
            }
        }


		// Does nothing if the report window was never created. Unlike the Show… methods, it lets
		// exceptions reach the caller.
		public void HideReportWindow()
		{
			if (Report_Pane != null)
			{
				IVsWindowFrame windowFrame = Report_Pane.Frame as IVsWindowFrame;
				if (windowFrame == null)
				{
					throw new System.Runtime.InteropServices.COMException(GetResourceString("@102"));
				}
				ErrorHandler.ThrowOnFailure(windowFrame.Hide());
			}
		}

		public void ShowDynamicReportWIndow()
		{
			try
			{
				InitializeDynamicReportWindow();

				IVsWindowFrame windowFrame = Report_Pane.Frame as IVsWindowFrame;
				if (windowFrame == null)
				{
					throw new System.Runtime.InteropServices.COMException(GetResourceString("@102"));
				}
				ErrorHandler.ThrowOnFailure(windowFrame.Show());
			}
			catch (Exception ex)
			{
				Utility.ProcessInternalError(ex);
			}
		}

		 

		// Creates or finds the error list pane, brings its frame on screen, and then calls
		// DumpTestData on the control whenever the control exists.
		public void ShowDynamicErrorList( object sender, EventArgs arguments )
		{
            try
            {
				InitializeDynamicErrorList();
                IVsWindowFrame windowFrame = EVBENORErrorList_pane.Frame as IVsWindowFrame;
			    if( windowFrame == null )
			    {
					throw new System.Runtime.InteropServices.COMException(GetResourceString("@102"));
			    }
			    ErrorHandler.ThrowOnFailure( windowFrame.Show() );

				if ( EVBENORErrorList_pane.control != null )
				{
					EVBENORErrorList_pane.control.DumpTestData();
				}
            } catch ( Exception ex )
            {
                Utility.ProcessInternalError( ex );
            }
		}



        // Creates (on first request) the three suppression-related option pages and adds them to a
        // shared collection. Each call adds all three again.
        public void GetOptionPages()
        {
            EVBENOROptionsPage p1 = (EVBENOROptionsPage)this.GetDialogPage(typeof(OptionsPageDetectableErrors));
            EVBENOROptionsPage p2 = (EVBENOROptionsPage)this.GetDialogPage(typeof(OptionsPageDontCheckFiles));
            EVBENOROptionsPage p3 = (EVBENOROptionsPage)this.GetDialogPage(typeof(OptionsPageMessageSuppression));
            ApplicationSettings.OptionPagesCollection_SupressionOnly.Add(p1);
            ApplicationSettings.OptionPagesCollection_SupressionOnly.Add(p2);
            ApplicationSettings.OptionPagesCollection_SupressionOnly.Add(p3);
        }  


        #region Support Window Logic


        // FindToolWindow with id 0 and create set to true returns the single existing instance or
        // creates it. When that fails, the field stays null and the error is only reported.
        public void InitializeDynamicSearchWindow()
        {
            try
            {
		        EVBENORSearch_Pane = (DynamicSearchWindowPane)this.FindToolWindow(typeof(DynamicSearchWindowPane), 0, true);
		        if( EVBENORSearch_Pane == null )
		        {
					throw new System.Runtime.InteropServices.COMException(GetResourceString("@101"));
		        }
            }
            catch ( Exception ex )
            {
                Utility.ProcessInternalError( ex );
            }
		}


		public void InitializeDynamicReportWindow()
		{
			try
			{
				Report_Pane = (DynamicReportWindowPane)this.FindToolWindow(typeof(DynamicReportWindowPane), 0, true);
				if (Report_Pane == null)
				{
					throw new System.Runtime.InteropServices.COMException(GetResourceString("@101"));
				}
			}
			catch (Exception ex)
			{
				Utility.ProcessInternalError(ex);
			}
		}

		public void InitializeDynamicErrorList()
		{
			try
			{
				EVBENORErrorList_pane = (DynamicWindowPane)this.FindToolWindow(typeof(DynamicWindowPane), 0, true);
				if( EVBENORErrorList_pane == null )
				{
					throw new System.Runtime.InteropServices.COMException(GetResourceString("@101"));
				}
			} 
			catch ( Exception ex )
			{
				Utility.ProcessInternalError( ex );
			}
		}

		#endregion

		#region Additional event handlers


		// Changes during a running analysis are only flagged on ProcessingStarted. When nothing is
		// running, the event is ignored.
		public void SolutionEvents_BeforeClosing()
		{
			if (ProcessingStarted.IsRunning)
			{
				ProcessingStarted.SolutionHasBeenChanged = true;
			}
		}

		// Removal of a project without a VCProject object is ignored.
		public void m_SolutionEvents_ProjectRemoved(Project Project)
		{
			VCProject vcProject = Project.Object as VCProject;
			if ( vcProject == null )
				return;

			if (ProcessingStarted.IsRunning)
			{
				ProcessingStarted.ProjectItemsHaveBeenChanged = true;
			}
		}


		public void m_ProjectItemsEvents_ItemRemoved(object item, object itemParent)
		{
			if (ProcessingStarted.IsRunning)
			{
				ProcessingStarted.ProjectItemsHaveBeenChanged = true;
			}
		}


		// Skipped entirely in GUI test mode. When an analysis is running, WantShutdown is raised,
		// and if ProcessingEngine.SafeToControlShutdown is set, the IDE's shutdown is held by
		// polling once per second until the run ends. When nothing is running, and the engine was
		// not started from the command line, a log modification check runs instead.
		public void DTEEvents_OnBeginShutdown()
		{
			if (Utility.GUITestMode)
			{
				return;
			}
			if (EVBENORErrorList_pane != null)
			{
                EVBENORErrorList_pane.control.tray_EVBENOR.Visible = false;
			}

			if (ProcessingStarted.IsRunning)
			{
				Interlocked.Increment(ref WantShutdown);
				if (ProcessingEngine.SafeToControlShutdown)
				{
					while (ProcessingStarted.IsRunning)
					{
						System.Threading.Thread.Sleep(1000);
					}
					return;
				}
			}
			else
            {
                if (!ProcessingEngine.Instance.RunFromCommandLine)
				    ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.OnShutwown);
			}
		}

		// For each C++ item with a compiler configuration, computes the object file the build will
		// produce. Example: an ObjectFile value of "Debug\" for "a.cpp" is not rooted, so it is
		// joined to the project directory. Its file name and extension are empty, so a separator
		// plus "a.obj" is appended. A value of "Debug\x" becomes "Debug\x.obj", and a value that
		// already has an extension is kept as it is.
		public void FillIncrementalObjFiles(List<ProjectItem> files)
		{
			foreach (ProjectItem projitem in files)
			{
				VCFile vcFile = projitem.Object as VCFile;
				VCFileConfiguration Incm_CPP_FileConfig = AppInstance.GetVCFileConfiguration(projitem, vcFile);

				if (Incm_CPP_FileConfig != null)
				{
					VCCLCompilerTool incremental_tmp_tool = null;
					incremental_tmp_tool = Incm_CPP_FileConfig.Tool as VCCLCompilerTool;
					if (incremental_tmp_tool != null)
					{
						// Evaluate expands the build macros in the ObjectFile property for this
						// file's configuration.
						String objFile = Incm_CPP_FileConfig.Evaluate(incremental_tmp_tool.ObjectFile);

						if (!Path.IsPathRooted(objFile))
						{
							objFile = Path.GetDirectoryName(projitem.ContainingProject.FullName) + Path.DirectorySeparatorChar + objFile;
						}

						if (String.IsNullOrEmpty(Path.GetExtension(objFile)) &&
							String.IsNullOrEmpty(Path.GetFileName(objFile)))
						{
							objFile = objFile + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(AppInstance.GetSourceFilename(projitem))
							+ ".obj";
						}
						else
							if (String.IsNullOrEmpty(Path.GetExtension(objFile)) &&
							!String.IsNullOrEmpty(Path.GetFileName(objFile)))
							{
								objFile = objFile + ".obj";
							}

						// Normalizing before the lookup lets two items that map to the same object
						// file share one key, and the first one wins.
						objFile = Utility.NormalizePath(objFile);

						// Stores the pre-build timestamp, or null when the file is missing, so the
						// state of the file before the build is known once the build finishes.
						if (!IncrementalOBJFiles.ContainsKey(objFile))
							IncrementalOBJFiles.Add(objFile,
								new object[] { 
									File.Exists(objFile) == true ? File.GetLastWriteTime(objFile) : (DateTime?)null,
									projitem
								});
					} // incremental_tmp_tool != null
				} // Incm_CPP_FileConfig != null
			}
		}

		// Returns null when ActiveSolutionProjects throws, or when nothing is selected and the
		// solution does not hold exactly two projects. With exactly two projects, Item(1) is used
		// if it is not excluded from the build. Otherwise, selected projects that are not VC
		// projects or are excluded from the build are skipped, so the list can be empty.
		private List<Project> GetSelectedProjects()
		{
			List<Project> result = new List<Project>();

			Array array = null;
			try
			{
				array = (Array)DTE.ActiveSolutionProjects;
			}
			catch (Exception)
			{
				return null;
			}

			//No active projects found.
			if (array.Length == 0)
			{
				if (DTE.Solution.Projects.Count == 2)
				{
					if (!AppInstance.ProjectExcludedFromBuild(DTE.Solution.Projects.Item(1)))
						result.Add(DTE.Solution.Projects.Item(1));
				}
				else
				{
					return null;
				}
			}
			else
			{
				foreach (object item in array)
				{
					Project project = item as Project;
					if (project == null) {
						continue;
					}

					VCProject vcProject = project.Object as VCProject;
					if (vcProject == null)
						continue;

					if (AppInstance.ProjectExcludedFromBuild(project))
					{
						continue;
					}

					result.Add(project);
				}
			}

			return result;
		}

		// Runs only for a plain build action. Project and batch scopes use the selected projects,
		// falling back to the current file's project. Solution scope and scope 0 walk every loaded
		// project. IncrementalOBJFiles is then rebuilt from the collected files.
		private void PrepareForIncrementalAnalysis(vsBuildScope scope, vsBuildAction action)
		{
			try
			{
				if (action == vsBuildAction.vsBuildActionBuild)
				{
					List<ProjectItem> files = new List<ProjectItem>();
                    List<Project> projects;
					#region building
					if (scope == vsBuildScope.vsBuildScopeProject || scope == vsBuildScope.vsBuildScopeBatch)
					{
                        projects = GetSelectedProjects();

                        if (projects == null)
                        {
                            ProjectItem projItem = AppInstance.GetCurrentFile();
                            if (projItem != null && projItem.ContainingProject != null)
                            {
                                projects = new List<Project>();
                                projects.Add(projItem.ContainingProject);
                            }
                        }

						AppInstance.PatternsForActiveConfigurations.Clear();

                        if (projects != null)
						{
                            foreach (Project project in projects)
                            {
								VCProject vcProject = project.Object as VCProject;
								// Besides having a VCProject object, the project's Kind must equal
								// this exact GUID string, and the comparison is case-sensitive.
								if (vcProject == null || !project.Kind.Equals("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}"))
									continue;

								IVsHierarchy Hierarchy = Application.ToHierarchy(project);

								// Collects C++ code items from the project hierarchy into files.
								AppInstance.EnumHierarchyItemsFlat(VSConstants.VSITEMID_SELECTION,
									Hierarchy, 0, false, files, false,
								eFileType.eFileTypeCppCode);

							} // for each project in GetSelected
						} // project != null

					}
					else
						if (scope == vsBuildScope.vsBuildScopeSolution ||
							scope == 0)
						{
							if (DTE.Solution != null && DTE.Solution.Projects != null)
							{
								AppInstance.PatternsForActiveConfigurations.Clear();

								bool outOfMemory = false;

								try
								{
									// Walks every loaded project, including the contents of
									// solution folders, adding its files to the shared list.
									foreach (object proj in ObmeRix.DTE.Solution.Projects)
									{
										Project prj = proj as Project;
										if (prj != null && !Application.ProjectUnloaded(prj))
										{
											AppInstance.WalkSolutionFolders(prj, ref files);
										}
									}
								}
								catch (System.OutOfMemoryException) // can happen on too big projects
								{
									// A partial list is no longer trusted after an out-of-memory
									// error.
									outOfMemory = true;
								}
								//Use SLOW BUT SUITABLE part of incremental analyzer.
								if (outOfMemory)
								{
									// The partial list is discarded, and the solution-wide file
									// gathering in AppInstance is used instead.
									files.Clear();
									AppInstance.GetFilesForAnalysisForSolution(files, false);
								}
							} // if (DTE.Solution != null && DTE.Solution.Projects != null)
						}
						#endregion //building

					// Cleared on every build action even when no files were found, so OnBuildDone
					// then sees a count of 0 and skips analysis.
					IncrementalOBJFiles.Clear();
                    if (files.Count > 0)
                    {
						FillIncrementalObjFiles(files);
					}
				}
            }
            catch ( Exception ex )
            {
                Utility.ProcessInternalError( ex );
            }
        }


        // Ignored while an analysis is running. Preparation needs both the persisted
        // IncrementalAnalysis setting and the temporary allowance controlled by
        // SetIncrementalTempSwitch.
        public void BuildEvents_OnBuildBegin(vsBuildScope scope, vsBuildAction action)
        {
            if ( ProcessingStarted.IsRunning )
            {
                return;
            }

            if (SettingsManager.Instance.Settings.IncrementalAnalysis && AppInstance.AllowIncrementalAnalysis)
			{
				if (EVBENORErrorList_pane == null)
				{
					AppInstance.ExecuteDTECommand("ObmeRix.ShowObmeRixOutputWindow");
					// The command above creates the error list pane in InitializeDynamicErrorList
					// on this thread. When that failed (the failure is only reported), no waiting
					// brings the pane, and the build goes on without incremental preparation.
					if (EVBENORErrorList_pane == null)
					{
						return;
					}
                    // After the error list is created, the Output window is brought forward.
                    AppInstance.ExecuteDTECommand("View.Output");
				}
                // Stored for OnBuildDone, which checks this value rather than its own action
                // argument.
                Baction = action;
                PrepareForIncrementalAnalysis(scope, Baction);
			}
		}

        // Set only when incremental preparation starts, so it keeps the action of the last
        // prepared build.
        vsBuildAction Baction;
        // Analysis is skipped when a run is active, when no object files were recorded, when the
        // prepared action was not a build, or when the build output pane is missing. The whole
        // build pane text is scanned for linker errors, and if reading or matching throws,
        // analysis continues anyway.
        public void BuildEvents_OnBuildDone(vsBuildScope scope, vsBuildAction action)
        {
			try
			{
                if (ProcessingStarted.IsRunning)
                {
                    return;
                }

                if (IncrementalOBJFiles.Count.Equals(0))
                    return;

                if (this.Baction == vsBuildAction.vsBuildActionBuild)
                {
                    if (DTE.ToolWindows.OutputWindow == null)
                        return;

                    // The pane is looked up by the build pane name that AppInstance provides.
                    OutputWindowPane BuildOutputWindow = DTE.ToolWindows.OutputWindow.OutputWindowPanes.Item(AppInstance.GetLocalBuildName());
                    if (BuildOutputWindow != null)
                    {
                        try
                        {
                            TextDocument docWindow = BuildOutputWindow.TextDocument;
                            EditPoint epWindow = docWindow.StartPoint.CreateEditPoint();

                            string documentText = epWindow.GetText(docWindow.EndPoint.CreateEditPoint());
                            // Matches lowercase "error", then one whitespace character, then LNK,
                            // lnk or Lnk, four digits and a colon. For example, "error LNK2019:"
                            // matches, but "warning LNK4098:" does not.
                            string linkerErrorPattern = @"(error(\s)){1}(LNK|lnk|Lnk){1}((\d){4}:)";
                            Regex regexpcheck = new Regex(linkerErrorPattern);
                            if (regexpcheck.IsMatch(documentText))
                            {
                                //there are linking errors, do not analyze obj files.
                                return;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else
                    {
                        return;
                    }

                    if (IncrementalOBJFiles.Count > 0)
                    {
                        // Hands the recorded object files to AppInstance for analysis.
                        AppInstance.ProcessIncrementalFiles();
                    }
                }
            }
			catch (Exception ex)
			{
				Utility.ProcessInternalError(ex);
			}
		}

		// Moves to the next message only while the error list frame is on screen (IsOnScreen
		// returns 1). CycleMessage(true) steps forward.
		public void NavigateToNext(object sender, EventArgs e)
		{
			if (EVBENORErrorList_pane == null)
				return;

			IVsWindowFrame windowFrame = EVBENORErrorList_pane.Frame as IVsWindowFrame;
			int onScreen;
			windowFrame.IsOnScreen(out onScreen);
			if (onScreen == 1)
			{
				EVBENORErrorList_pane.control.CycleMessage(true);
			}
		}

		// Same as NavigateToNext, except that CycleMessage(false) steps backward.
		public void NavigateToPrev(object sender, EventArgs e)
		{
			if (EVBENORErrorList_pane == null)
				return;

			IVsWindowFrame windowFrame = EVBENORErrorList_pane.Frame as IVsWindowFrame;
			int onScreen;
			windowFrame.IsOnScreen(out onScreen);
			if (onScreen == 1)
			{
				EVBENORErrorList_pane.control.CycleMessage(false);
			}
		}
        #endregion
    }
}
