/*
 * A package that turns menu commands into calls on the shared Application object, hosts the
 * error-list and search tool windows, and prepares incremental analysis around builds. At build
 * begin, when incremental analysis is set and allowed, the object files of the files in the build
 * scope are recorded with their pre-build write times in IncrementalOBJFiles. At build done, if
 * the last action was a plain build and the build output shows no linker error,
 * Application.ProcessIncrementalFiles takes over. Solution closing and project or item removal
 * clear that table and flag a running analysis. Services, panes and flags sit in static fields, so
 * other classes reach them through ObmeRix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.VCProjectEngine;
using System.Text.RegularExpressions;

namespace BelraVex.ObmeRix
{
	/// <summary>
	/// This is the class that implements the package exposed by this assembly.
	///
	/// The minimum requirement for a class to be considered a valid package for Visual Studio
	/// is to implement the IVsPackage interface and register itself with the shell.
	/// This package uses the helper classes defined inside the Managed Package Framework (MPF)
	/// to do it: it derives from the Package class that provides the implementation of the
	/// IVsPackage interface and uses the registration attributes defined in the framework to
	/// register itself and its components with the shell.
	///
	/// In order to be loaded inside Visual Studio in a machine that has
	/// not the VS SDK installed, package needs to have a valid load key (it can
	/// be requested at http://msdn.microsoft.com/vstudio/extend/).
	/// </summary>

	// This attribute tells the registration utility (regpkg.exe) that this class needs
	// to be registered as package.
	[PackageRegistration(UseManagedResourcesOnly = true)]
	[ProvideMenuResource("Menus.ctmenu", 1)]
	// This attribute is used to register the information needed to show this package
	// in the Help/About dialog of Visual Studio.
	// Этот атрибут используется для регистрации информации, необходимой
	// для отображения этого пакета в диалоговом окне "Помощь/О программе" Visual Studio.
	[InstalledProductRegistration(
		"#110",
		"#112",
		VersionInfo.Current,
		IconResourceID = 400)]
	// In order be loaded inside Visual Studio in a machine that has not the VS SDK
	// installed, package needs to have a valid load key (it can be requested at
	// http://msdn.microsoft.com/vstudio/extend/). This attributes tells the shell that this
	// package has a load key embedded in its resources.
	// Для того чтобы пакет загрузился внутри комплексной разработки Visual Studio
	// при отсутствии VS SDK, ему необходимо присвоить действительный ключ лицензии,
	// который можно запросить по адресу http://msdn.microsoft.com/vstudio/extend/
	// Этот атрибут сообщает программе-оболочке, что этот пакет хранит ключ лицензии в своих ресурсах.
	[ProvideLoadKey(
		"Standard",                     // Product Name
		"4.55",                         // Product Version
		"EVBENOR-Studio",                   // Product Developer Name
		"OOO \"BelraVex\"", // Company Name
		100)]

	[ProvideOptionPage(typeof(OptionsPageRegistration), "EVBENOR-Studio", "Registration", 113, 114, false)]
	[ProvideOptionPage(typeof(OptionsPageGarsanor), "EVBENOR-Studio", "Garsanor", 113, 116, false)]
	[ProvideOptionPage(typeof(OptionsPageCommon), "EVBENOR-Studio", "CommonAnalyzerSettings", 113, 118, false)]
	[ProvideOptionPage(typeof(OptionsPageDetectableErrors), "EVBENOR-Studio", "DetectableErrors", 113, 119, false)]
	[ProvideOptionPage(typeof(OptionsPageDontCheckFiles), "EVBENOR-Studio", "ExcludeFilesFromAnalysis", 113, 121, false)]
	[ProvideOptionPage(typeof(OptionsPageMessageSuppression), "EVBENOR-Studio", "MessageSuppression", 113, 120, false)]
	[ProvideOptionPage(typeof(OptionsPageCustomersSpecific), "EVBENOR-Studio", "CustomersSpecificSettings", 113, 122, false)]
	[ProvideAutoLoadAttribute("ADFC4E64-0397-11D1-9F4E-00A0C911004F")]
	[ProvideToolWindowAttribute(typeof(DynamicWindowPane),
		Orientation = ToolWindowOrientation.Right,
		Style = VsDockStyle.Tabbed,
		Window = "{34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3}",   /* NativeConstants.vsWindowKindOutput */
		Transient = true,
		Width = 500,
		Height = 250,
		PositionX = 300,
		PositionY = 300)]
	[ProvideToolWindowAttribute(typeof(DynamicSearchWindowPane),
		Orientation = ToolWindowOrientation.none,
		Style = VsDockStyle.Float,
		Window = "{CF2DDC32-8CAD-11D2-9302-005345000000}",
		Transient = true,
		Width = 300,
		Height = 500,
		PositionX = 600,
		PositionY = 300)]
	[Guid("0fae5799-cec7-406e-bf47-b505e6fd695d")]
	public sealed partial class ObmeRix : Package, IVsInstalledProduct
	{
		// Positions in OptionPagesCollection as GetOptionPages fills it: detectable errors,
		// excluded files, suppression, common, customer specific, registration, and at index 6,
		// named Viva64Page, the Garsanor page.
		public enum OptionPagesIndexes
		{
			DetectableErrorsPage,           //0
			DontCheckFilesPage,             //1
			MessageSuppressionPage,         //2
			CommonOptionsPage,              //3
			CustomerSpec,                   //4
			RegistrationPage,               //5
			Viva64Page,                     //6
		}
		// Volatile, so a write on one thread is seen by reads on another without a lock.
		public static volatile bool HasNewMessages = false;
		public static volatile bool EVBENORWindowIsVisible = false;
		// An int rather than a bool so DTEEvents_OnBeginShutdown can raise it with
		// Interlocked.Increment; it grows only while an analysis is running at shutdown.
		public static int WantShutdown = 0;
		// When true, DTEEvents_OnBeginShutdown blocks, polling once a second, until the running
		// analysis stops.
		public static bool SafeToControlShutdown = false;
		// Read when the temporary switch is turned on, to set the tray abort flag, and at
		// shutdown, where it suppresses the save-log question.
		public static bool StartedAsIncremental = false;

		public const string ConfigFilter = "Configuration files (*.xml)|*.xml";

		// Static service handles shared by the whole package; MCS is reassigned on every
		// AddCommand call and is then read by CommandManager and the toggle handlers.
		public static IVsMonitorUserContext MonitorUserContext;
		public static IVsUIShell UIShell;
		public static Application Application;
		public static OleMenuCommandService MCS;
		// Rebuilt on each GetOptionPages call. Only the first three pages get an entry in
		// OptionPagesNames, so names line up with pages only at indexes 0 to 2.
		public static List<DialogPage> OptionPagesCollection = new List<DialogPage>();
		public static List<string> OptionPagesNames = new List<string>();
		// DTE and _IVsSolution fetch their services through this instance; while it is null, DTE
		// yields null.
		private static ObmeRix Package;

		// Holding the EnvDTE event objects in fields keeps them alive; an events object that has
		// been released stops raising its events.
		DTEEvents m_DTEEvents;
		SolutionEvents m_SolutionEvents;
		VCProjectEngineEvents m_ProjectItemsEvents;
		BuildEvents m_BuildEvents;

		// Maps a normalized object-file path to object[2] { last write time before the build, or
		// null if the file did not exist; the ProjectItem it came from }.
		public static Hashtable IncrementalOBJFiles = new Hashtable();

		private static DTE2 m_dte;

		/// <summary>
		/// Default constructor of the package.
		/// Inside this method you can place any initialization code that does not require
		/// any Visual Studio service because at this point the package object is created but
		/// not sited yet inside Visual Studio environment. The place to do all the other
		/// initialization is the Initialize method.
		/// </summary>
		public ObmeRix()
			: base()
		{
			Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
		}

		// Fetches DTE lazily and caches it. While Package is null it returns null without caching,
		// so a later call tries again.
		public static DTE2 DTE {
			get {
				if(m_dte != null) {
					return m_dte;
				} else if(Package != null) {
					m_dte = (DTE2)(Package.GetService(typeof(EnvDTE._DTE)) as EnvDTE.DTE);
					return m_dte;
				}
				return null;
			}
		}

		// Null until the error-list tool window is first created, which is why most handlers test
		// it before use.
		public static DynamicWindowPane EVBENORErrorList_pane;
		public static DynamicSearchWindowPane EVBENORSearch_Pane;
		public static bool InteractiveMode;

		// Fetched anew on every access with no caching; when Package is null the access throws a
		// NullReferenceException.
		public static IVsSolution _IVsSolution {
			get {
				return (IVsSolution)Package.GetService(typeof(SVsSolution));
			}
		}

		// Re-reads the menu command service on each call and stores it in MCS. Without the service
		// the command is not registered, and no error is raised. ParametersDescription "$" lets
		// the command take an argument, such as one typed in the Command window; it arrives as
		// OleMenuCmdEventArgs.InValue and is read by GetParamFromEventArgs.
		private void AddCommand(int id, EventHandler eh)
		{
			MCS = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
			if (MCS != null)
			{
				CommandID commandId = new CommandID(GuidList.guidObmeRixCmdSet, id);
				OleMenuCommand menuCommand = new OleMenuCommand(eh, commandId);
				menuCommand.ParametersDescription = "$";
				MCS.AddCommand(menuCommand);
			}
		}

		private void ProcessSelectedItems(object sender, EventArgs e)
		{
			Application.ProcessSelectedItems();
		}

		private void ProcessSolution(object sender, EventArgs e)
		{
			// The command argument, or an empty string if none was given, is passed through as the
			// first parameter.
			string inValue = GetParamFromEventArgs(e);
			Application.ProcessSolution(inValue, false);
		}

		private void ProcessCurrentProject(object sender, EventArgs e)
		{
			Application.ProcessCurrentProject();
		}

		private void ProcessCurrentFile(object sender, EventArgs e)
		{
			Application.ProcessCurrentFile();
		}

		private void ShowOptions(object sender, EventArgs e)
		{
			try
			{
				// Opens Tools.Options at the page whose GUID is given; any failure is reduced to a
				// warning box.
				Application.ExecuteDTECommand("Tools.Options", typeof(OptionsPageCommon).GUID.ToString());
			}
			catch (Exception)
			{
				Utility.WarningMessage(Resources.UnableToShowOptions);
			}
		}

		private void ShowEgistration(object Sender, EventArgs e)
		{
			try
			{
				Application.ExecuteDTECommand("Tools.Options", typeof(OptionsPageRegistration).GUID.ToString());
			}
			catch (Exception)
			{
				Utility.WarningMessage(Resources.UnableToShowOptions);
			}
		}

		private void ResetErrorstoDefaults(object sender, EventArgs e)
		{
			// Nothing changes unless the user answers Yes. If the error list exists, its options
			// panel, toolstrip check states and error list are then refreshed, so the pane shows
			// the defaults at once.
			if (Utility.QuestionMessage(Resources.ErrorsReset) == DialogResult.Yes)
			{
				SettingsManager.Instance.ResetErrorsToDefaults();
				if (EVBENORErrorList_pane != null)
				{
					EVBENORErrorList_pane.control.RefreshOptionsPanel();
					EVBENORErrorList_pane.control.SetInitialToolstripButtonsCheckState();
					EVBENORErrorList_pane.control.RefreshErrorList();
				}
			}
		}

		private void ResetSettingstoDefaults(object sender, EventArgs e)
		{
			// Same flow as the errors reset, but it resets all settings.
			if (Utility.QuestionMessage(Resources.SettingsReset) == DialogResult.Yes)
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
			try
			{
				// Suggests Settings.xml and asks before overwriting. Errors from the dialog or
				// from Save are shown as an error box and not rethrown.
				SaveFileDialog fileDialog = new SaveFileDialog();
				fileDialog.AddExtension = true;
				fileDialog.DefaultExt = "xml";
				fileDialog.Filter = ConfigFilter;
				fileDialog.FileName = "Settings.xml";
				fileDialog.OverwritePrompt = true;

				if (fileDialog.ShowDialog() == DialogResult.OK)
				{
					SettingsManager.Instance.Save(fileDialog.FileName);
				}
			}
			catch(Exception ex)
			{
				Utility.ErrorMessage(ex.Message, Resources.ExportError);
			}
		}

		private void ImportConfig(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog fileDialog = new OpenFileDialog();
				fileDialog.AddExtension = true;
				fileDialog.DefaultExt = "xml";
				fileDialog.Filter = ConfigFilter;

				if (fileDialog.ShowDialog() != DialogResult.OK)
					return;

				// After loading, the settings are saved with an empty path, the same Save call the
				// incremental toggle makes after a change. Only the options panel is refreshed,
				// not the error list.
				SettingsManager.Instance.Load(fileDialog.FileName);
				SettingsManager.Instance.Save(string.Empty);

				if (EVBENORErrorList_pane != null)
				{
					EVBENORErrorList_pane.control.RefreshOptionsPanel();
				}
			}
			catch (Exception ex)
			{
				Utility.ErrorMessage(ex.Message, Resources.ImportError);
			}
		}

		private void SaveLog(object sender, EventArgs e)
		{
			string inValue = GetParamFromEventArgs(e);
			Application.SaveLog(inValue);
		}

		private void SaveCurrentLog(object sender, EventArgs e)
		{
			Application.SaveCurrentLog();
		}

		private void EnableIncrementalAnalysis(object sender, EventArgs e)
		{
			// Flips the check mark and stores the new state in the settings, so incremental
			// analysis stays on or off across sessions.
			System.ComponentModel.Design.CommandID commandId = new System.ComponentModel.Design.CommandID(GuidList.guidObmeRixCmdSet, PkgCmdIDList.cmdidIncrementalToggle);
			MenuCommand command = MCS.FindCommand(commandId);

			if (command != null)
			{
				command.Checked = !command.Checked;
			}

			SettingsManager.Instance.Settings.IncrementalAnalysis = command.Checked;
			SettingsManager.Instance.Save(string.Empty);
		}

		private void SetIncrementalTempSwitch(object sender, EventArgs e)
		{
			// A checked temporary switch means incremental analysis is suspended for this session
			// only, because AllowIncrementalAnalysis gets the inverse of Checked and nothing is
			// saved.
			System.ComponentModel.Design.CommandID commandId = new System.ComponentModel.Design.CommandID(GuidList.guidObmeRixCmdSet, PkgCmdIDList.cmdidIncrementalTempSwitch);
			MenuCommand command = MCS.FindCommand(commandId);

			if (command != null)
			{
				command.Checked = !command.Checked;
			}

			Application.AllowIncrementalAnalysis = !command.Checked;
			if(EVBENORErrorList_pane != null)
			{
				// Switching it on while an incremental run is in progress sets the tray abort flag
				// on the error-list control.
				if ((command.Checked) && (Application.ProcessingStarted.IsRunning) && (StartedAsIncremental))
					EVBENORErrorList_pane.control.TrayAbortFlag = true;
			}
		}


		private void LoadLog(object sender, EventArgs e)
		{
			string inValue = GetParamFromEventArgs(e);
			// The error list is shown first, which brings up EVBENORErrorList_pane, and only then
			// is the log loaded.
			ShowDynamicErrorList(null, null);
			Application.LoadLog(inValue);
		}

		// Returns the command's InValue as a string, or an empty string when there is none. If e
		// is not OleMenuCmdEventArgs, the cast throws, the error is reported, and the empty string
		// is returned.
		private string GetParamFromEventArgs(EventArgs e)
		{
			string inValue = string.Empty;
			try
			{
				OleMenuCmdEventArgs args = (OleMenuCmdEventArgs)e;
				if (args.InValue != null)
				{
					inValue = args.InValue.ToString();
				}
			}
			catch (Exception ex)
			{
				Application.ProcessInternalError(ex);
			}
			return inValue;
		}

		private void ShowDocumentationPdf(object sender, EventArgs e)
		{
			Application.ShowDocumentationPdf();
		}

		private void ShowOmniSample(object sender, EventArgs e)
		{
			Application.ShowOmniSample();
		}

		private void AskSupport(object sender, EventArgs e)
		{
			Application.AskSupport();
		}

		private void TestGUI(object sender, EventArgs e)
		{
			Application.TestGUI();
		}

		private void CheckForUpdate(object sender, EventArgs e)
		{
			Application.NeedUpdate(true);
		}

		private void ShowDocumentationHtml(object sender, EventArgs e)
		{
			Application.ShowDocumentationHtml();
		}

		#region IVsInstalledProduct Members

		public int IdBmpSplash(out uint pIdBmp)
		{
			// 400 matches IconResourceID in the InstalledProductRegistration attribute; each
			// member here returns 0, the S_OK code.
			pIdBmp = 400;

			return 0;//VSConstants.S_OK;
		}

		public int IdIcoLogoForAboutbox(out uint pIdIco)
		{
			pIdIco = 400;

			return 0;//VSConstants.S_OK;
		}

		public int OfficialName(out string pbstrName)
		{
			// "@110" and "@112" read the same resource strings that the "#110" and "#112"
			// registration attribute refers to.
			pbstrName = GetResourceString("@110");

			return 0;//VSConstants.S_OK;
		}

		public int ProductDetails(out string pbstrProductDetails)
		{
			pbstrProductDetails = GetResourceString("@112");

			return 0;//VSConstants.S_OK;
		}

		public int ProductID(out string pbstrPID)
		{
			pbstrPID = VersionInfo.Current;

			return 0;//VSConstants.S_OK;
		}

		#endregion

		#region wrappers to access Resources

		// Works only once the package is sited, because the resource manager service is needed. A
		// failing HRESULT from LoadResourceString becomes an exception through
		// ErrorHandler.ThrowOnFailure.
		public string GetResourceString(string resourceName)
		{
			string resourceValue;
			IVsResourceManager resourceManager = (IVsResourceManager)GetService(typeof(SVsResourceManager));
			if (resourceManager == null)
			{
				throw new InvalidOperationException("Could not get SVsResourceManager service. Make sure the package is Sited before calling this method");
			}
			System.Guid packageGuid = this.GetType().GUID;
			int hr = resourceManager.LoadResourceString(ref packageGuid, -1, resourceName, out resourceValue);
			ErrorHandler.ThrowOnFailure(hr);
			return resourceValue;
		}

		#endregion

		#region Command Events

		public void ShowDynamicSearchWIndow(object sender, System.EventArgs arguments)
		{
			try
			{
				// If the error list does not exist yet, the command that shows it runs first, so
				// the search window is never open without it.
				if (EVBENORErrorList_pane == null)
				{
					Application.ExecuteDTECommand("ObmeRix.ShowObmeRixOutputWindow");
				}
				InitializeDynamicSearchWindow();

				// InitializeDynamicSearchWindow reports its own failures and leaves
				// EVBENORSearch_Pane null, so this line then throws. The catch below reports that
				// too, and the window is not shown.
				IVsWindowFrame frame = EVBENORSearch_Pane.Frame as IVsWindowFrame;
				if (frame == null)
					throw new COMException(GetResourceString("@102"));

				//open tool window
				ErrorHandler.ThrowOnFailure(frame.Show());
			}
			catch (Exception ex)
			{
				Application.ProcessInternalError(ex);
			}
		}

		public void ShowDynamicErrorList(object sender, System.EventArgs arguments)
		{
			try
			{
				// Steps run in order; a failure at any point is reported and skips the rest. After
				// the frame is shown, the option pages are collected anew and bound to the pane's
				// property grid.
				InitializeDynamicErrorList();

				IVsWindowFrame frame = EVBENORErrorList_pane.Frame as IVsWindowFrame;
				if (frame == null)
					throw new COMException(GetResourceString("@102"));

				ErrorHandler.ThrowOnFailure(frame.Show());
				GetOptionPages();
				EVBENORErrorList_pane.control.ConnectPropertiestoGrid();
			}
			catch (Exception ex)
			{
				Application.ProcessInternalError(ex);
			}
		}

		public void GetOptionPages()
		{
			OptionsPageDetectableErrors defps = (OptionsPageDetectableErrors)GetDialogPage(typeof(OptionsPageDetectableErrors));
			OptionsPageDontCheckFiles dntchps = (OptionsPageDontCheckFiles)GetDialogPage(typeof(OptionsPageDontCheckFiles));
			OptionsPageRegistration regps = (OptionsPageRegistration)GetDialogPage(typeof(OptionsPageRegistration));
			OptionsPageMessageSuppression messups = (OptionsPageMessageSuppression)GetDialogPage(typeof(OptionsPageMessageSuppression));
			OptionsPageGarsanor garsanor = (OptionsPageGarsanor)GetDialogPage(typeof(OptionsPageGarsanor));
			OptionsPageCommon common = (OptionsPageCommon)GetDialogPage(typeof(OptionsPageCommon));
			OptionsPageCustomersSpecific spec = (OptionsPageCustomersSpecific)GetDialogPage(typeof(OptionsPageCustomersSpecific));

			// The add order must stay in step with OptionPagesIndexes. Each show of the error list
			// collects the pages anew.
			OptionPagesCollection.Clear();
			OptionPagesNames.Clear();
			OptionPagesCollection.Add(defps);
			OptionPagesNames.Add(GetResourceString("@119"));
			OptionPagesCollection.Add(dntchps);
			OptionPagesNames.Add(GetResourceString("@121"));
			OptionPagesCollection.Add(messups);
			OptionPagesNames.Add(GetResourceString("@120"));
			OptionPagesCollection.Add(common);
			// From this page on, no name is added, so OptionPagesNames keeps three entries against
			// seven pages.
			OptionPagesCollection.Add(spec);
			OptionPagesCollection.Add(regps);
			OptionPagesCollection.Add(garsanor);
		}

		public void InitializeDynamicSearchWindow()
		{
			try
			{
				// Instance 0, with create set to true, returns the single search window and
				// creates it on first use.
				EVBENORSearch_Pane = (DynamicSearchWindowPane)FindToolWindow(typeof(DynamicSearchWindowPane), 0, true);

				if (EVBENORSearch_Pane == null)
				{
					throw new COMException(GetResourceString("@101"));
				}
			}
			catch (Exception ex)
			{
				Application.ProcessInternalError(ex);
			}
		}

		public void SolutionEvents_BeforeClosing()
		{
			// Any recorded object files belong to the closing solution, so they are dropped. A
			// running analysis is only flagged, not stopped.
			if (IncrementalOBJFiles != null)
			{
				IncrementalOBJFiles.Clear();
			}
			if (Application.ProcessingStarted.IsRunning)
			{
				Application.ProcessingStarted.SolutionHasBeenChanged = true;
			}
		}

		public void m_SolutionEvents_ProjectRemoved(Project Project)
		{
			VCProject vcproj = Project.Object as VCProject;

			// Removal of a project that is not a VCProject leaves the table and the running
			// analysis untouched.
			if (vcproj == null)
				return;
			if (IncrementalOBJFiles != null)
			{
				IncrementalOBJFiles.Clear();
			}
			if (Application.ProcessingStarted.IsRunning)
			{
				Application.ProcessingStarted.ProjectItemsHaveBeenChanged = true;
			}
		}

		public void m_ProjectItemsEvents_ItemRemoved(object item, object itemParent)
		{
			// Any removed item clears the whole table, whatever its kind.
			if (IncrementalOBJFiles != null)
			{
				IncrementalOBJFiles.Clear();
			}
			if (Application.ProcessingStarted.IsRunning)
			{
				Application.ProcessingStarted.ProjectItemsHaveBeenChanged = true;
			}
		}

		public void DTEEvents_OnBeginShutdown()
		{
			// In GUI test mode, shutdown is not handled at all.
			if (Application.GUITestMode)
                return;

			if(EVBENORErrorList_pane != null)
				EVBENORErrorList_pane.control.tray_EVBENOR.Visible = false;

			if(Application.ProcessingStarted.IsRunning)
			{
				// The increment records that shutdown was requested while analysis runs. With
				// SafeToControlShutdown set, the handler then polls every second and returns only
				// when the analysis has stopped.
				System.Threading.Interlocked.Increment(ref WantShutdown);

				if(SafeToControlShutdown)
				{
					while ((Application.ProcessingStarted.IsRunning))
						System.Threading.Thread.Sleep(1000);
				}
			}
			else if (!Utility.RunFromCommandLine)
			{
				// When no analysis is running and the package was not started from the command
				// line, the user is asked about saving a modified log. The question is skipped
				// after an incremental run.
				if ((EVBENORErrorList_pane != null) && (EVBENORErrorList_pane.control.LogModified) &&
					(!StartedAsIncremental))
				{
					if (Utility.QuestionMessage(Resources.SaveLogOnShutdown) == DialogResult.Yes)
						EVBENORErrorList_pane.control.SaveXMLLog(EVBENORErrorList_pane.control.CurrentLogFile);
				}
			}
		}


		// For each file with a file configuration and a VCCLCompilerTool, it works out the
		// object-file path and records it in IncrementalOBJFiles. Files without a configuration or
		// with another tool are skipped.
		public void FillIncrementalOgjFiles(List<ProjectItem> files)
		{
			foreach (ProjectItem projItem in files)
			{
				VCFile file = projItem.Object as VCFile;
				VCFileConfiguration config = Application.GetVCFileConfiguration(projItem, file);
				if (config == null)
					continue;

				VCCLCompilerTool tool = null;
				
				if (config.Tool != null)
				{
					tool = config.Tool as VCCLCompilerTool;
					if (tool != null)
					{
						// Evaluate expands the macros in the ObjectFile setting. A relative result
						// is joined to the project file's directory.
						string pathToObjFile = config.Evaluate(tool.ObjectFile);
						if (!Path.IsPathRooted(pathToObjFile))
						{
							pathToObjFile =
								Path.GetDirectoryName(projItem.ContainingProject.FullName) +
								Path.DirectorySeparatorChar +
								pathToObjFile;
						}

						// A directory value ending in a separator, such as C:\proj\Debug\, has
						// neither a file name nor an extension, so a separator and the source's
						// base name with .obj are appended. A value such as C:\proj\out\main has a
						// name but no extension and just gets .obj. A value that already has an
						// extension is kept.
						if (string.IsNullOrEmpty(Path.GetExtension(pathToObjFile)) &&
							string.IsNullOrEmpty(Path.GetFileName(pathToObjFile)))
						{
							pathToObjFile +=
								Path.DirectorySeparatorChar +
								Path.GetFileNameWithoutExtension(Application.GetSourceFilename(projItem)) +
								".obj";
						}
						else if (string.IsNullOrEmpty(Path.GetExtension(pathToObjFile)) &&
							!string.IsNullOrEmpty(Path.GetFileName(pathToObjFile)))
						{
							pathToObjFile += ".obj";
						}
						pathToObjFile = Application.NormalizePath(pathToObjFile);
						// When two sources map to the same object file, the first one stays and
						// later ones are ignored. The stored time is the write time taken at build
						// begin, or null when the file is absent.
						if (!IncrementalOBJFiles.ContainsKey(pathToObjFile))
						{
							object[] fileHandled = new object[2] { null, null };
							
							if (File.Exists(pathToObjFile))
								fileHandled[0] = File.GetLastWriteTime(pathToObjFile);
							else
								fileHandled[0] = null;
							
							fileHandled[1] = projItem;
							IncrementalOBJFiles.Add(pathToObjFile, fileHandled);
						}
					}
				}
			}
		}

		// Returns null when ActiveSolutionProjects throws, or when nothing is selected and the
		// solution's Projects count is not exactly 2. In that count-2 case, Item(1), the first
		// item, is taken if it is not excluded from build, with no VCProject check. A selection is
		// filtered to VC projects not excluded from build, and may come back as an empty list.
		private List<Project> GetSelectedProjects()
		{
			List<Project> selectedProjectsCollection = new List<Project>();
			object[] selectedProjects = null;
			
			try
			{
				// will throw excaption if no projects are selected
				selectedProjects = (object[])DTE.ActiveSolutionProjects;
			}
			catch (Exception)
			{
				return null;
			}

			if (selectedProjects.Length == 0)
			{
				if (DTE.Solution.Projects.Count == 2)
				{
					if (!ObmeRix.Application.ProjectExcludedFromBuild(DTE.Solution.Projects.Item(1)))
						selectedProjectsCollection.Add(DTE.Solution.Projects.Item(1));
				}
				else
					return null;
			}
			else
			{
				foreach (object item in selectedProjects)
				{
					Project proj = item as Project;
					if (proj != null)
					{
						VCProject vcproj = proj.Object as VCProject;
						if (vcproj != null)
						{
							if (!ObmeRix.Application.ProjectExcludedFromBuild(proj))
								selectedProjectsCollection.Add(proj);
						}
					}
				}
			}
			return selectedProjectsCollection;
		}

		// Written by PrepareForIncrementalAnalysis and reset just before it by OnBuildBegin.
		// OnBuildDone goes on only when this holds vsBuildActionBuild.
		vsBuildAction Baction;

		private void PrepareForIncrementalAnalysis(vsBuildScope scope, vsBuildAction action)
		{
			try
			{
				Baction = action;
				// Rebuild, clean and other actions stop here, after OnBuildBegin has already
				// cleared the table, so OnBuildDone finds it empty.
				if (action != vsBuildAction.vsBuildActionBuild)
					return;

				List<ProjectItem> projItemCollection = new List<ProjectItem>();
				// Project and batch builds use the selected projects, falling back to the project
				// of the current file.
				if ((scope == vsBuildScope.vsBuildScopeProject) || (scope == vsBuildScope.vsBuildScopeBatch))
				{
					List<Project> projects = GetSelectedProjects();
					if (projects == null)
					{
						ProjectItem projItem = Application.GetCurrentFile();
						if ((projItem != null) && (projItem.ContainingProject != null))
						{
							projects = new List<Project>();
							projects.Add(projItem.ContainingProject);
						}
					}
					ObmeRix.Application.PatternsForActiveConfigurations.Clear();
					// With neither a usable selection nor an active document there is no project.
					if (projects != null)
					foreach (Project proj in projects)
					{
						VCProject vcproj = proj.Object as VCProject;
						if (vcproj != null)
						{
							// Only projects whose Kind equals this GUID are walked for their
							// items.
							if (proj.Kind.Equals("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}"))
							{
								IVsHierarchy hierarchy = Application.ToHierarchy(proj);
								Application.EnumHierarchyItemsFlat((uint)VSConstants.VSITEMID.Root, hierarchy, 0, false, projItemCollection, false);
							}
						}
					}
				}
				else if ((scope == vsBuildScope.vsBuildScopeSolution) ||
						 (scope == default(vsBuildScope)))
				{
					if (DTE.Solution != null)
					{
						if (DTE.Solution.Projects != null)
						{
							ObmeRix.Application.PatternsForActiveConfigurations.Clear();

							bool memEx = false;
							try
							{
								foreach (object item in DTE.Solution.Projects)
								{
									Project Proj = item as Project;
									if (Proj != null)
									{
										// Unloaded projects are skipped; the others, including
										// those inside solution folders, are walked by
										// WalkSolutionFolders.
										if (Application.ProjectUnloaded(Proj))
											continue;
										Application.WalkSolutionFolders(Proj, ref projItemCollection);
									}
								}
							}
							catch (OutOfMemoryException)
							{
								memEx = true;
							}
							// If memory runs out part way through, the partial list is discarded
							// and rebuilt by GetFilesForAnalysisForSolution, so no file is added
							// twice.
							if (memEx)
							{
								projItemCollection.Clear();
								Application.GetFilesForAnalysisForSolution(projItemCollection, false);
							}
						}
					}
				}
				// The table is rebuilt from scratch, even when no files were found.
				if (IncrementalOBJFiles != null)
				{
					IncrementalOBJFiles.Clear();
				}

				if (projItemCollection.Count > 0)
				{
					FillIncrementalOgjFiles(projItemCollection);
				}
			}
			catch (Exception ex)
			{
				Application.ProcessInternalError(ex);
			}
		}

		public void BuildEvents_OnBuildBegin(vsBuildScope scope, vsBuildAction action)
		{
			// Cleared on every build, even when incremental analysis is off, so a later
			// OnBuildDone cannot act on an earlier build's table.
			if (IncrementalOBJFiles != null)
			{
				if (!IncrementalOBJFiles.Count.Equals(0))
				{
					IncrementalOBJFiles.Clear();
				}
			}
			// A build that starts during a running analysis gets no preparation.
			if (Application.ProcessingStarted.IsRunning)
			{
				return;
			}

			if ((SettingsManager.Instance.Settings.IncrementalAnalysis) && (Application.AllowIncrementalAnalysis))
			{
				if(EVBENORErrorList_pane == null)
				{
					Application.ExecuteDTECommand("ObmeRix.ShowObmeRixOutputWindow");
					// The command creates the error-list pane on this thread. When that failed (the
					// failure is only reported), no waiting brings the pane, and the build goes on
					// without incremental preparation. Afterwards the Output window is brought back
					// to the front.
					if(EVBENORErrorList_pane == null)
						return;
					Application.ExecuteDTECommand("View.Output");
				}
				// Baction is reset before preparing, so a failed or skipped preparation cannot
				// leave an earlier Build value behind.
				Baction = default(vsBuildAction);
				PrepareForIncrementalAnalysis(scope, action);
			}
		}

		public void BuildEvents_OnBuildDone(vsBuildScope scope, vsBuildAction action)
		{
			try
			{
				// Each guard returns early: incremental analysis off or suspended, an analysis
				// already running, or an empty table.
				if (!SettingsManager.Instance.Settings.IncrementalAnalysis || !Application.AllowIncrementalAnalysis)
					return;

				if (Application.ProcessingStarted.IsRunning)
					return;

				if (IncrementalOBJFiles.Count.Equals(0))
					return;

				if (Baction == vsBuildAction.vsBuildActionBuild)
				{
					if (DTE.ToolWindows.OutputWindow == null)
						return;

					// Reads the whole text of the build output pane and stops on any linker error.
					// The pattern needs "error", one whitespace, LNK in one of three casings, four
					// digits and a colon: "error LNK2019:" matches, "error LNK2019 :" does not. A
					// failure while reading the text is ignored, and processing goes ahead.
					OutputWindowPane pane = DTE.ToolWindows.OutputWindow.OutputWindowPanes.Item(Application.GetLocalBuildName());
					if (pane != null)
					{
						try
						{
							TextDocument doc = pane.TextDocument;
							EditPoint edt = doc.StartPoint.CreateEditPoint();
							string txt = edt.GetText(doc.EndPoint.CreateEditPoint());
	
							string pattern = @"(error(\s)){1}(LNK|lnk|Lnk){1}((\d){4}:)";
							Regex reg = new Regex(@pattern);
							if(reg.IsMatch(txt))
								return;
						}
						catch(Exception)
						{
						}
								
						if (IncrementalOBJFiles.Count > 0)
						{
							Application.ProcessIncrementalFiles();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Application.ProcessInternalError(ex);
			}
		}

		#endregion

		public void NavigateToNext(object sender, System.EventArgs e)
		{
			if(EVBENORErrorList_pane == null)
				return;
			
			// IsOnScreen sets visibility to 1 only when the frame is on screen. Otherwise the key
			// press does nothing, so navigation never acts on a hidden list.
			IVsWindowFrame frame = (EVBENORErrorList_pane.Frame as IVsWindowFrame);
			int visibility;
			frame.IsOnScreen(out visibility);
			if(visibility == 1)	
				EVBENORErrorList_pane.control.CycleMessage(true);
		}

		public void NavigateToPrev(object sender, System.EventArgs e)
		{
			if(EVBENORErrorList_pane == null)
				return;

			IVsWindowFrame frame = (EVBENORErrorList_pane.Frame as IVsWindowFrame);
			int visibility;
			frame.IsOnScreen(out visibility);
			// Same as NavigateToNext, but it cycles to the previous message.
			if(visibility == 1)	
				EVBENORErrorList_pane.control.CycleMessage(false);
		}
	}	
}
