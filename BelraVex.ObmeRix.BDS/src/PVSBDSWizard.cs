using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Borland.Studio.ToolsAPI;
using Microsoft.Win32;
using SourceGrid;
using SourceGrid.Cells.Editors;

namespace BelraVex.ObmeRix
{
  /// <summary>
  /// Represents PVSBDSWizard object.
  /// </summary>
  public class PVSBDSWizard : IOTAWizard
  {
    /// <summary>
    /// RAD Studio project file extensions.
    /// </summary>
    public string[] RADProjectFileExtensions = new string[]
    {
        ".groupproj", 
        ".bdsgroup",
        ".bdsproj",
        ".dproj",
        ".cbproj",
        ".bpr",
        ".bpg",
        ".bpk",
        ".bpkw",
        ".dpr",
        ".dpk",
        ".dpkw",
        ".tgproj",
        ".bpg"
    };

    /// <summary>
    /// Selects the switch dialect in GenerateBDSCompilerCommandLine: Win64 maps to bcc64_clang, and
    /// every other platform name, Win32 included, stays bcc32_native.
    /// </summary>
    private enum BCCCompilerType { bcc32_native, bcc64_clang };
    /// <summary>
    /// Index returned by the about-box service when the plug-in entry is added; Destroyed and
    /// RefreshAboutBox pass it back to remove that entry, and RefreshAboutBox stores the new index
    /// it receives on re-adding.
    /// </summary>
    private static int PlugInRegistrationIndex = 0;

    /// <summary>
    /// Represents PVSBDSWizard singleton object.
    /// </summary>
    public static PVSBDSWizard Wizard;

    /// <summary>
    /// Handle to the BDS search window.
    /// </summary>
    public BDSToolWindow SearchWindow = new BDSToolWindow(new EVBENORSearchWindow(), "Find in EVBENOR-Studio Output");

    /// <summary>
    /// Indicates whether all analysis should be interrupted.
    /// </summary>
    public volatile bool NeedToStopAnalysis_OnShutdownOnly = false;
    
    /// <summary>
    /// Handle to the BDS report window.
    /// </summary>
    public BDSToolWindow reportWindow = new BDSToolWindow(new ReportWindow(), "Report Window");

    /// <summary>
    /// Stores incremental analyzer configuration which uses
    /// compiler (BCC) generated OBJ files as source of time-stamps.
    /// </summary>
    public Hashtable IncrementalOBJFiles_BCC = new Hashtable();

    /// <summary>
    /// Points to BCC install directory.
    /// </summary>
    public string BCCInstallDir;

    /// <summary>
    /// Raised by OTAService_AfterCompile after a successful build with recorded object files and
    /// consumed by the next idle event, which starts the incremental worker;
    /// OTAService_BeforeCompile and a failed build clear it, so a request never outlives a newer
    /// compile.
    /// </summary>
    private volatile bool WantIncrementalAnalysis = false;
    /// <summary>
    /// False while the temporary switch menu item is checked; it blocks both the recording of
    /// object timestamps before a build and the start of the incremental worker on idle, without
    /// touching the persistent IncrementalAnalysis setting.
    /// </summary>
    private bool AllowIncrementalAnalysis = true;

    /// <summary>
    /// Indicates that IDE is in idle state. (On Idle event received).
    /// </summary>
    public volatile bool BDSIsIdle = false;
    /// <summary>
    /// Set when any compile reports failure; until the next idle event clears it, no timestamps are
    /// recorded, and that idle event discards the recorded table and any pending incremental
    /// request instead of analyzing.
    /// </summary>
    private volatile bool OneProjectFailed = false;

    /// <summary>
    /// Gets the ObmeRix.BDSWizard unique identificator.
    /// </summary>
    public string IDString
    {
      // Constant identifier reported to the IDE through IOTAWizard; it does not depend on product
      // name or version.
      get { return "EVBENOR.Wizard"; }
    }

    /// <summary>
    /// The Execute method is used to run to the ObmeRix.BDSWizard.
    /// </summary>
    public void Execute()
    {
    }

    /// <summary>
    /// Gets IDE wizard name.
    /// </summary>
    public string Name
    {
      get { return Utility.GetAppName(); }
    }

    /// <summary>
    /// Gets called when the ObmeRix.BDSWizard is being shutdown.
    /// </summary>
    public void Destroyed()
    {
      // The tray icon is touched only if the error list was ever created; the about-box entry is
      // then removed by the index saved at registration.
      if(DynamicErrorList.Instance != null)
        DynamicErrorList.Instance.tray_EVBENOR.Visible = false;
      IOTAAboutBoxService aboutBoxService = BorlandIDE.GetService(typeof(IOTAAboutBoxService)) as IOTAAboutBoxService;
      if(aboutBoxService != null)
        aboutBoxService.RemoveProductInfo(PlugInRegistrationIndex);
    }

    /// <summary>
    /// Performs static wizard registration.
    /// </summary>
    public static void IDERegister()
    {
      // Every exception during registration goes to ProcessInternalError and does not propagate to
      // the IDE's loader, so the plug-in may end up partly registered.
      try
      {
        string RegistrationState = "Unregistered";
        if (SettingsManager.Instance.LicenseInfo.RegistrationState == LicenseInfo.RegistrationStateEnum.Valid)
          RegistrationState = "Registered";

        string ProductIdentifier = BorlandIDE.OTAService.ProductIdentifier.ToLower();
        // Registration happens when the lowercased product identifier contains "c++", or when it
        // contains none of the other four personality words checked; an identifier with only one
        // of those words skips everything, while one with none of them still registers.
        if (ProductIdentifier.Contains("c++") || !(ProductIdentifier.Contains("delphi") || ProductIdentifier.Contains("prism") || ProductIdentifier.Contains("html") || ProductIdentifier.Contains("jbuilder")))
        {
          BorlandIDE.SplashScreenService.AddPluginBitmap(Utility.GetAppName(), ResourcesBDS.evbenor_icon.GetHbitmap(), false, RegistrationState, VersionInfo.ShortCurrent);
          IOTAWizardService WizardService = BorlandIDE.GetService(typeof(IOTAWizardService)) as IOTAWizardService;
          // The constructor creates the forms and subscribes to compile, file and idle
          // notifications, so the static Wizard is wired before the menu tree that dispatches to
          // it is built.
          Wizard = new PVSBDSWizard();
          if(WizardService != null)
            WizardService.AddWizard(Wizard);
          
          Wizard.CreateEVBENORMenuTree();

          IOTAAboutBoxService aboutBoxService = BorlandIDE.GetService(typeof(IOTAAboutBoxService)) as IOTAAboutBoxService;
          // The returned index is kept for removal in Destroyed and replacement in
          // RefreshAboutBox.
          if(aboutBoxService != null)
            PlugInRegistrationIndex = aboutBoxService.AddPluginInfo(Utility.GetAppName(), ResourcesBDS.AboutInfo, ResourcesBDS.evbenor_icon.GetHbitmap(), false, RegistrationState, VersionInfo.Current);
        }
      }
      catch(Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    /// <summary>
    /// Creates new PVSBDSWizard object.
    /// </summary>
    public PVSBDSWizard()
    {
      // Order matters: forms are created first so their window handles belong to the IDE thread
      // running this constructor, then IDE events are subscribed, and command-line switches are
      // parsed last because the threads they start use those forms.
      try
      {
        CreateFormsOnIDEThread();
        BorlandIDE.OTAService.BeforeCompile += new BeforeCompileHandler(OTAService_BeforeCompile);
        BorlandIDE.OTAService.AfterCompile += new AfterCompileHandler(OTAService_AfterCompile);
        
        BorlandIDE.OTAService.FileNotification += new FileNotificationHandler(OTAService_FileNotification);

        IOTAIdleNotifier IdleNotifier = BorlandIDE.GetService(typeof(IOTAIdleNotifier)) as IOTAIdleNotifier;
        if(IdleNotifier != null)
          IdleNotifier.Idle += new EventHandler(IdleNotifier_Idle);

        // The install directory is taken from the IDE's bin directory once, at construction.
        BCCInstallDir = BorlandIDE.OTAService.BinDirectory;

        ParseCommandLine();
      }
      catch (Exception e)
      {
        Utility.ProcessInternalError(e);
      }
    }

    /// <summary>
    /// Tests every process argument by prefix, and each match starts its own work, so several plog:
    /// arguments each load a log. For example "plog:C:\logs\a.plog" yields the path
    /// "C:\logs\a.plog" once the prefix is cut off.
    /// </summary>
    private void ParseCommandLine()
    {
      string[] args = Environment.GetCommandLineArgs();
      foreach (string arg in args)
      {
        if(arg.StartsWith("plog:"))
        {
          string sPath = arg.Substring("plog:".Length);
          // The loader runs on a background STA thread that first waits for the IDE's idle signal,
          // because arguments are parsed while the IDE is still starting.
          Thread thrLoadLog = new Thread(LoadLogDelayed);
          thrLoadLog.IsBackground = true;
          thrLoadLog.SetApartmentState(ApartmentState.STA);
          thrLoadLog.Start(sPath);
        }
        else if(arg.StartsWith("ObmeRix.CheckSolution:"))
        {
          string param = arg.Substring("ObmeRix.CheckSolution:".Length);
          // Unlike the log loader, this thread is not marked background; it waits for idle, checks
          // the project group with RunFromCommandLine set, saves the log and exits the IDE.
          Thread thrProjectChecker = new Thread(ProjectCheckerDelayed);
          thrProjectChecker.SetApartmentState(ApartmentState.STA);
          thrProjectChecker.Start(param);
        }
        else if(arg.StartsWith("--ObmeRix.TestGUI"))
        {
          Utility.TestGUI();
        }
      }
    }

    /// <summary>
    /// Polls BDSIsIdle every 100 ms; the flag is set by the first idle notification, so the check
    /// starts only once the IDE has finished starting. An empty or non-string parameter returns at
    /// once.
    /// </summary>
    private void ProjectCheckerDelayed(Object param)
    {
      try
      {
        if(String.IsNullOrEmpty(param as string))
          return;
        while(!BDSIsIdle)
          Thread.Sleep(100);
        // RunFromCommandLine must be set before CheckProjectGroup, which then reads the log path,
        // configuration and external file list out of the parameter and closes the IDE when done.
        ProcessingEngine.Instance.RunFromCommandLine = true;
        CheckProjectGroup(param as string);
      }
      catch(Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    /// <summary>
    /// Loads log at specified path.
    /// </summary>
    /// <param name="Path">Path to log.</param>
    private void LoadLogDelayed(Object Path)
    {
      // An empty path or a non-string argument ends the thread without waiting.
      if(String.IsNullOrEmpty(Path as string))
        return;
      while(!BDSIsIdle)
        Thread.Sleep(100);
      // The file is checked only after the wait; a missing file produces an error message with the
      // path appended.
      if(!File.Exists(Path as string))
      {
        Utility.ErrorMessage(Resources.LogLoadError + (Path as string), Utility.GetAppName());
        return;
      }
      ProcessingEngine.Instance.LoadLog(Path as string);
      ShowEVBENOROutputWindow();
    }

    /// <summary>
    /// Retrieves BDS registry version.
    /// </summary>
    /// <returns>BDS registry version as String "BDS:{BaseRegistryKey}".</returns>
    public string GetBDSRegistryVersion()
    {
      // Prefixes the IDE's base registry key with "BDS:", so the result identifies the installed
      // IDE by its registry key.
      return "BDS:" + BorlandIDE.OTAService.BaseRegistryKey;
    }

    /// <summary>
    /// Creating the options dialog and the error list here, on the IDE thread that runs the
    /// constructor, ties their window handles to that thread. Showing the error list once at zero
    /// opacity forces its handle to exist without a visible flash, so later InvokeRequired and
    /// Invoke calls from analysis threads can marshal back to the IDE thread. Opacity values above
    /// 1 are clamped, so 100 restores full opacity.
    /// </summary>
    private void CreateFormsOnIDEThread()
    {
      //  /!\ Важные строки, без них не работает: /!\
      new OptionsDialog();
      new BDSErrorList();
      BDSErrorList.instance.Opacity = 0;
      BDSErrorList.instance.Show();
      BDSErrorList.instance.Hide();
      BDSErrorList.instance.Opacity = 100;
    }

    /// <summary>
    /// Walks the top-level menu items for the one named "ToolsMenu"; if none matches, the walk
    /// stops at the last item and the root menu is added after that item instead. Later items are
    /// placed relative to the root or to an earlier item by internal name, so changing an internal
    /// name in ResourcesBDS changes the anchors used here and the lookups in MenuItemEnabler and
    /// SetIncrementalTempSwitch.
    /// </summary>
    private void CreateEVBENORMenuTree()
    {
      // Magenta is the key color passed with each bitmap cut from the icon strip, so pixels of
      // that color show as transparent in the menu.
      Color transparentColor = Color.FromArgb(255, 0, 255);
      
      IOTAMainMenuService menuService = BorlandIDE.GetService(typeof(IOTAMainMenuService)) as IOTAMainMenuService;
      if(menuService == null)
        return;

      IOTAMenuItem menuItem = menuService.GetFirstMenuItem();
      while(menuItem.NextMenuItem != null)
      {
        if(menuItem.Name.Equals("ToolsMenu"))
          break;
        menuItem = menuItem.NextMenuItem;
      }

      menuItem = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlAfter, ResourcesBDS.MenuItemEVBENORRootInternalName, ResourcesBDS.WizardName);
      IOTAMenuItem MenuItemEVBENOROptionsInternal = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemEVBENOROptionsInternalName, ResourcesBDS.MenuItemEVBENOROptionsDisplayName, Utility.GetIconFromBitmapStrip(4, 16, Resources._300).GetHbitmap(transparentColor));
      // The Help submenu is anchored before the Options item, and the registration, update,
      // request and documentation entries are added as its children.
      IOTAMenuItem MenuItemHelp = menuService.AddMenuItem(MenuItemEVBENOROptionsInternal.Name, OTAMenuItemLocation.otamlBefore, ResourcesBDS.MenuItemHelpRootInternalName, ResourcesBDS.MenuItemHelpRootDisplayName);
      IOTAMenuItem MenuItemRegistrationInternal = menuService.AddMenuItem(MenuItemHelp.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemRegistrationInternalName, ResourcesBDS.MenuItemRegistrationDisplayName, Utility.GetIconFromBitmapStrip(13, 16, Resources._300).GetHbitmap(transparentColor));
      IOTAMenuItem MenuItemCheckUpdates = menuService.AddMenuItem(MenuItemHelp.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemCheckUpdatesInternalName, ResourcesBDS.MenuItemCheckUpdatesDisplayName);
      IOTAMenuItem MenuItemRequestInternal = menuService.AddMenuItem(MenuItemHelp.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemRequestInternalName, ResourcesBDS.MenuItemRequestDisplayName);
      IOTAMenuItem MenuItemOmniSampleInternal = menuService.AddMenuItem(MenuItemHelp.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemOmniSampleInternalName, ResourcesBDS.MenuItemOmniSampleDisplayName);
      IOTAMenuItem MenuItemOnlineDocsInternal = menuService.AddMenuItem(MenuItemHelp.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemOnlineDocsInternalName, ResourcesBDS.MenuItemOnlineDocsDisplayName, Utility.GetIconFromBitmapStrip(12, 16, Resources._300).GetHbitmap(transparentColor));
      IOTAMenuItem MenuItemPDFDocsInternal = menuService.AddMenuItem(MenuItemHelp.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemPDFDocsInternalName, ResourcesBDS.MenuItemPDFDocsDisplayName);
      IOTAMenuItem MenuItemShowEVBENORToolWindowInternal = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemShowEVBENORToolWindowInternalName, ResourcesBDS.MenuItemShowEVBENORToolWindowDisplayName, Utility.GetIconFromBitmapStrip(10, 16, Resources._300).GetHbitmap(transparentColor));
      IOTAMenuItem MenuItemEVBENORShowSearchWindowInternal = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemEVBENORShowSearchWindowInternalName, ResourcesBDS.MenuItemEVBENORShowSearchWindowDisplayName);
      // The Save/Load submenu is anchored before the search-window item; the "-" captions, each
      // with its own internal name, act as separators.
      IOTAMenuItem MenuItemSaveLoadInternal = menuService.AddMenuItem(MenuItemEVBENORShowSearchWindowInternal.Name, OTAMenuItemLocation.otamlBefore, ResourcesBDS.MenuItemSaveLoadRootInternalName, ResourcesBDS.MenuItemSaveLoadRootDisplayName);
      IOTAMenuItem MenuItemResetErrorsInternal = menuService.AddMenuItem(MenuItemSaveLoadInternal.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemResetErrorsInternalName, ResourcesBDS.MenuItemResetErrorsDisplayName);
      IOTAMenuItem MenuItemResetConfigInternal = menuService.AddMenuItem(MenuItemSaveLoadInternal.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemResetConfigInternalName, ResourcesBDS.MenuItemResetConfigDisplayName);
      IOTAMenuItem MenuItemImportConfigInternal = menuService.AddMenuItem(MenuItemSaveLoadInternal.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemImportConfigInternalName, ResourcesBDS.MenuItemImportConfigDisplayName);
      IOTAMenuItem MenuItemExportConfigInternal = menuService.AddMenuItem(MenuItemSaveLoadInternal.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemExportConfigInternalName, ResourcesBDS.MenuItemExportConfigDisplayName);
      menuService.AddMenuItem(MenuItemSaveLoadInternal.Name, OTAMenuItemLocation.otamlChild, "SepMenu3", "-");
      IOTAMenuItem MenuItemSaveCurrentInternal = menuService.AddMenuItem(MenuItemSaveLoadInternal.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemSaveCurrentInternalName, ResourcesBDS.MenuItemSaveCurrentDisplayName);
      IOTAMenuItem MenuItemSaveInternal = menuService.AddMenuItem(MenuItemSaveLoadInternal.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemSaveInternalName, ResourcesBDS.MenuItemSaveDisplayName, Utility.GetIconFromBitmapStrip(6, 16, Resources._300).GetHbitmap(transparentColor));
      IOTAMenuItem MenuItemLoadInternal = menuService.AddMenuItem(MenuItemSaveLoadInternal.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemLoadInternalName, ResourcesBDS.MenuItemLoadDisplayName, Utility.GetIconFromBitmapStrip(5, 16, Resources._300).GetHbitmap(transparentColor));
      menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, "SepMenu2", "-");
      IOTAMenuItem MenuItemTempIncremSwchInternal = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemTempIncremSwchInternalName, ResourcesBDS.MenuItemTempIncremSwchDisplayName);
      IOTAMenuItem MenuItemEVBENORIncrementalSwitchInternal = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemEVBENORIncrementalSwitchInternalName, ResourcesBDS.MenuItemEVBENORIncrementalSwitchDisplayName);
      menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, "SepMenu1", "-");
      IOTAMenuItem MenuItemEVBENORCheckProjectGroupInternal = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemEVBENORCheckProjectGroupInternalName, ResourcesBDS.MenuItemEVBENORCheckProjectGroupDisplayName, Utility.GetIconFromBitmapStrip(3, 16, Resources._300).GetHbitmap(transparentColor));
      IOTAMenuItem MenuItemEVBENORCheckProjectInternal = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemEVBENORCheckProjectInternalName, ResourcesBDS.MenuItemEVBENORCheckProjectDisplayName, Utility.GetIconFromBitmapStrip(2, 16, Resources._300).GetHbitmap(transparentColor));
      IOTAMenuItem MenuItemEVBENORCheckCurrentFileInternal = menuService.AddMenuItem(menuItem.Name, OTAMenuItemLocation.otamlChild, ResourcesBDS.MenuItemEVBENORCheckCurrentFileInternalName, ResourcesBDS.MenuItemEVBENORCheckCurrentFileDisplayName, Utility.GetIconFromBitmapStrip(1, 16, Resources._300).GetHbitmap(transparentColor));
      
      // Handlers are attached only after all items exist; the analysis handlers do their checks on
      // the IDE thread and move the analysis itself to separate threads.
      MenuItemLoadInternal.Executed += new EventHandler(LoadMenuItem_Executed);
      MenuItemSaveInternal.Executed += new EventHandler(SaveMenuItem_Executed);
      MenuItemEVBENOROptionsInternal.Executed += new EventHandler(ShowEVBENOROptions_Executed);
      MenuItemShowEVBENORToolWindowInternal.Executed += new EventHandler(ShowEVBENOROutputWindow_Executed);
      MenuItemEVBENORCheckProjectInternal.Executed += new EventHandler(MenuItemCheckProj_Executed);
      MenuItemEVBENORCheckProjectGroupInternal.Executed += new EventHandler(MenuItemCheckProjGroup_Executed);
      MenuItemEVBENORShowSearchWindowInternal.Executed += new EventHandler(ShowEVBENORSearchWindow_Executed);
      MenuItemEVBENORCheckCurrentFileInternal.Executed += new EventHandler(MenuItemCheckCurrentFile_Executed);
      MenuItemEVBENORIncrementalSwitchInternal.Executed += new EventHandler(IncrementalSwitch_Executed);
      MenuItemTempIncremSwchInternal.Executed += new EventHandler(TEmpIncrementalSwitch_Executed);
      MenuItemRegistrationInternal.Executed += new EventHandler(OpenRegistrationWindow);
      MenuItemCheckUpdates.Executed += new EventHandler(CheckForUpdatesHandler);
      MenuItemRequestInternal.Executed += new EventHandler(RequestHelp_Executed);
      MenuItemOmniSampleInternal.Executed += new EventHandler(OmniSampleShow_Executed);
      MenuItemOnlineDocsInternal.Executed += new EventHandler(OpenOnlineDocs_Executed);
      MenuItemPDFDocsInternal.Executed += new EventHandler(PDFDocs_Executed);
      MenuItemSaveCurrentInternal.Executed += new EventHandler(SaveCurrentMenuItem_Executed);
      MenuItemExportConfigInternal.Executed += new EventHandler(ExportConfig_Executed);
      MenuItemImportConfigInternal.Executed += new EventHandler(ImportConfig_Executed);
      MenuItemResetConfigInternal.Executed += new EventHandler(ResetConfig_Executed);
      MenuItemResetErrorsInternal.Executed += new EventHandler(ResetErrors_Executed);

      // The persistent switch mirrors the saved IncrementalAnalysis setting, while the temporary
      // switch always starts unchecked, matching AllowIncrementalAnalysis starting as true.
      MenuItemEVBENORIncrementalSwitchInternal.Checked = SettingsManager.Instance.Settings.IncrementalAnalysis;
      MenuItemTempIncremSwchInternal.Checked = false;
    }

    /// <summary>
    /// Shows EVBENOR-Studio IDE output window.
    /// </summary>
    public void ShowEVBENOROutputWindow()
    {
      try
      {
        // Called from worker threads as well; off the form's thread the method re-enters itself
        // through Invoke, which blocks until the UI thread has run it.
        if (BDSErrorList.instance.InvokeRequired)
        {
          BDSErrorList.instance.Invoke((System.Action)ShowEVBENOROutputWindow);
        }
        else
        {
          // The first showing is owned by the IDE's dialog owner window; a visible window is only
          // brought to front, and setting WindowState to Normal also restores it when minimized.
          if (!BDSErrorList.instance.Visible)
            BDSErrorList.instance.Show(BorlandIDE.UIService.GetDialogOwnerWindow());
          else
            BDSErrorList.instance.BringToFront();

          BDSErrorList.instance.WindowState = FormWindowState.Normal;
          // The shared error list's tray icon stays visible while a run is in progress and is
          // hidden otherwise; the tray icon of the window's own control is always hidden.
          if (!ProcessingStarted.IsRunning)
            DynamicErrorList.Instance.tray_EVBENOR.Visible = false;
          BDSErrorList.instance.DynamicControl.tray_EVBENOR.Visible = false;
          BDSErrorList.instance.DynamicControl.DumpTestData();
        }
      }
      catch(Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }
   
    /// <summary>
    /// Shows EVBENOR-Studio IDE search window.
    /// </summary>
    public void ShowEVBENORSearchWindow()
    {
      // Same pattern as the output window: marshal through Invoke when needed, then show owned by
      // the IDE window or bring to front.
      if (SearchWindow.InvokeRequired)
      {
        SearchWindow.Invoke((System.Action)ShowEVBENORSearchWindow);
      }
      else
      {
        if (!SearchWindow.Visible)
          SearchWindow.Show(BorlandIDE.UIService.GetDialogOwnerWindow());
        else
          SearchWindow.BringToFront();
      }
    }

    /// <summary>
    /// Shows EVBENOR-Studio IDE report window.
    /// </summary>
    public void ShowEVBENORReportWindow()
    {
      if (reportWindow.InvokeRequired)
      {
        reportWindow.Invoke((System.Action)ShowEVBENORReportWindow);
      }
      else
      {
        if (!reportWindow.Visible)
          reportWindow.Show(BorlandIDE.UIService.GetDialogOwnerWindow());
        else
          reportWindow.BringToFront();
      }
    }

    /// <summary>
    /// Opens the module by specified path, displays the module window, opens source editor, switches to the view with specified path, centres view to the specified line.
    /// </summary>
    /// <param name="path">Module path.</param>
    /// <param name="line">Line number to navigate to in the specified module.</param>
    /// <param name="column">Column.</param>
    public void OpenModuleAndNavigateTo(string path, int line, int column)
    {
      try
      {
        // line is zero-based here: GotoLine and Center receive line + 1, so callers holding a
        // one-based number pass it minus one, as AddTODOtaskMark does (LineNumber 42 becomes 41
        // here and 42 in the editor). Every failure path only writes a verbose trace and returns,
        // so callers cannot tell whether navigation happened.
        using (TraceGuard guard = new TraceGuard(MethodBase.GetCurrentMethod().Name, path, TraceEventType.Information))
        {
          IOTAModule module = null;
          if(!File.Exists(path))
          {
            TraceGuard.TraceMessage("Path does not exist: " + path, TraceEventType.Verbose);
            return;
          }

          IOTAActionService actionService = BorlandIDE.GetService(typeof(IOTAActionService)) as IOTAActionService;
          if(actionService == null)
          {
            TraceGuard.TraceMessage("IOTAActionService is null", TraceEventType.Verbose);
            return;
          }

          // The action service opens the file in the editor first; OpenModule then returns the
          // module object for that path.
          actionService.OpenFile(path);
          module = BorlandIDE.ModuleServices.OpenModule(path);
          if(module == null)
          {
            TraceGuard.TraceMessage("Module was not found after openning file with path: " + path, TraceEventType.Verbose);
            return;
          }
          module.Show();
          
          IOTASourceEditor sourceEditor = null;
          int viewIndex = 0;
          IOTAEditor editor = null;
          // Editors are tried by increasing index until the module returns null; the first source
          // editor whose file name equals the path, ignoring case, is shown and the search stops.
          while((editor = module.ModuleFileEditors(viewIndex)) != null)
          {
            sourceEditor = editor as IOTASourceEditor;
            if(sourceEditor != null && editor.FileName.Equals(path, StringComparison.InvariantCultureIgnoreCase))
            {
              editor.Show();
              break;
            }
            viewIndex++;
          }

          if(sourceEditor == null)
          {
            TraceGuard.TraceMessage("Source editor for module was not found", TraceEventType.Verbose);
            return;
          }
          
          int idViewIndex = 0;
          int cViewIndex = 0;
          // Sub-views are searched for one identified by the path; when none matches, index 0 is
          // used.
          while(cViewIndex < sourceEditor.SubViewCount)
          {
            if(sourceEditor.GetSubViewIdentifier(cViewIndex).Equals(path, StringComparison.InvariantCultureIgnoreCase))
            {
              idViewIndex = cViewIndex;
              break;
            }
            cViewIndex++;
          }

          sourceEditor.SwitchToView(idViewIndex);
          // The cursor is moved and the view centered only when the editor has an edit view, and
          // only the first view is used.
          if(sourceEditor.EditViewCount != 0)
          {
            sourceEditor.GetEditView(0).Position.GotoLine(line + 1);
            sourceEditor.GetEditView(0).Center(line + 1, 1);
            sourceEditor.GetEditView(0).Paint();
          }
          else
          {
            TraceGuard.TraceMessage("Source editor has no edit view", TraceEventType.Verbose);
          }

          // Brings the IDE's main window to the foreground, since navigation is usually triggered
          // from the separate output window.
          Win32.SetForegroundWindow(BorlandIDE.UIService.GetDialogOwnerWindow().Handle);
        }
      }
      catch(Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    /// <summary>
    /// Evaluates and finds a string in document is IDE.
    /// </summary>
    /// <param name="TargetLineHash_Cur">Hash of the Current line.</param>
    /// <param name="TargetLineHash_Prev">Hash of the Previous line.</param>
    /// <param name="TargetLineHash_Next">Hash of the Next line.</param>
    /// <returns>True if string would be found.</returns>
    public bool FindLineInBDSDocument(uint TargetLineHash_Cur, uint TargetLineHash_Prev, uint TargetLineHash_Next)
    {
      // Works on the module currently active in the IDE, not on a path. The search by the three
      // hashes is done by the shared error list, and afterwards the first edit view is centered on
      // whatever row the cursor is on, whether or not the line was found.
      IOTAModule module = BorlandIDE.ModuleServices.CurrentModule;
      if(module == null)
        return false;    
      
      bool Result = false;
      using (WaitCursor cur = new WaitCursor())
      {
        Result = DynamicErrorList.Instance.FindLineInOpenDocument(TargetLineHash_Cur, TargetLineHash_Prev, TargetLineHash_Next, module);
        IOTASourceEditor sourceEditor = module.CurrentEditor as IOTASourceEditor;
        if (sourceEditor != null)
        {
          sourceEditor.GetEditView(0).Center(sourceEditor.GetEditView(0).Position.Row, 1);
          sourceEditor.GetEditView(0).Paint();
        }
      }
      return Result;
    }

    /// <summary>
    /// Enables or disables the selected main menu items depending on whether project, project group or current file analysis is being processed at the time.
    /// </summary>
    /// <param name="IsRunning">True if project, project group or current file is being analyzed.</param>
    public void SetMenuItemsEnabledForRun(bool IsRunning)
    {
      // Each listed item is enabled when IsRunning is false and disabled when it is true; items
      // not listed, such as the output and search windows and the documentation and update
      // entries, stay usable during a run.
      MenuItemEnabler(ResourcesBDS.MenuItemEVBENORCheckProjectInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemEVBENORCheckProjectGroupInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemEVBENORCheckCurrentFileInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemEVBENOROptionsInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemSaveInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemLoadInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemEVBENORIncrementalSwitchInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemRegistrationInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemTempIncremSwchInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemSaveCurrentInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemExportConfigInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemImportConfigInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemResetConfigInternalName, !IsRunning);
      MenuItemEnabler(ResourcesBDS.MenuItemResetErrorsInternalName, !IsRunning);
    }

    /// <summary>
    /// Opens module by specified path in IDE.
    /// </summary>
    /// <param name="FileName">Module file name.</param>
    public void OpenModule(string FileName)
    {
      try
      {
        // Also used by the documentation and help-request menu handlers with resource strings; any
        // exception from opening or showing goes to ProcessInternalError.
        IOTAModule module = BorlandIDE.ModuleServices.OpenModule(FileName);
        module.Show();
      }
      catch(Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    /// <summary>
    /// Appends specified diagnostic message text to code line specified as TODO, places marker and evaluates hash-code.
    /// </summary>
    /// <param name="ei">ErrorInfo object.</param>
    /// <returns>Modified line.</returns>
    public string AddTODOtaskMark(ErrorInfo ei)
    {
      // Returns null when the diagnostic has no code or its line cannot be found, string.Empty
      // when no source editor is active after navigation, and otherwise the rewritten line.
      // Navigation first moves to the reported line, then SearchForLine locates the line by its
      // own hash and its neighbours' hashes, so the line found can differ from the reported
      // number.
      if (ei.ErrorCode == string.Empty)
        return null;

      OpenModuleAndNavigateTo(ei.FileName, ei.LineNumber - 1, 1);
      if (DynamicErrorList.Instance.SearchForLine(ei.CodeCurrent, ei.CodePrev, ei.CodeNext))
      {
        IOTAModule module = BorlandIDE.ModuleServices.CurrentModule;
        if (module == null)
          return string.Empty;

        IOTASourceEditor se = module.CurrentEditor as IOTASourceEditor;
        if (se == null)
          return string.Empty;

        // The whole current line is selected from its start to its end so its text can be read and
        // reused as the start of the new content.
        IOTAEditView view = se.GetEditView(0);
        view.Position.MoveBOL();
        view.Block.BeginBlock();
        view.Position.MoveEOL();
        view.Block.EndBlock();

        string TODODocFormat = " http://docs.example/en/{0} ";
        string TODODoc = String.Format(TODODocFormat, ei.ErrorCode);
        string Line = view.Block.Text + " //TODO: " + ei.ErrorCode + TODODoc + ei.Message;
        view.Position.InsertText(Line);
        view.Paint();
        // The module is saved right after the edit, independent of the
        // SaveAfterEachMarkAsFalseAlarm setting.
        module.Save(false, true);

        return Line;
      }
      else
      {
        Utility.InformationMessage(String.Format(Resources.UnableToLocateMessage, ei.LineNumber));
      }
      
      return null;
    }

    /// <summary>
    /// Appends specified diagnostic message text to code line specified as suspicious, places marker and evaluates hash-code.
    /// </summary>
    /// <param name="ei">ErrorInfo object.</param>
    /// <param name="cmd">Mark As... command.</param>
    /// <returns>True on success.</returns>
    public bool PlaceFalseAlarmMarkInCode(ErrorInfo ei, ProcessLineCommand cmd)
    {
      // Follows the same navigate, search and select-line steps as AddTODOtaskMark, but the new
      // text comes from ProcessLineForFalseAlarmMark, which receives the command and so can
      // produce either an inserted or a removed mark. Returns true only when the line was found
      // and rewritten and the optional save raised no COMException.
      if (ei.ErrorCode == string.Empty)
        return false;

      OpenModuleAndNavigateTo(ei.FileName, ei.LineNumber - 1, 1);
      if (DynamicErrorList.Instance.SearchForLine(ei.CodeCurrent, ei.CodePrev, ei.CodeNext))
      {
        IOTAModule module = BorlandIDE.ModuleServices.CurrentModule;
        if (module == null)
          return false;

        IOTASourceEditor se = module.CurrentEditor as IOTASourceEditor;
        if (se == null)
          return false;

        IOTAEditView view = se.GetEditView(0);
        view.Position.MoveBOL();
        view.Block.BeginBlock();
        view.Position.MoveEOL();
        view.Block.EndBlock();

        string Line = view.Block.Text;
        string NewCode = DynamicErrorList.Instance.ProcessLineForFalseAlarmMark(Line, ei, cmd);
        view.Position.InsertText(NewCode);
        view.Paint();
        try
        {
          // Saving after each mark is optional; a COM error while saving is shown to the user and
          // reported as false even though the editor text has already changed.
          if (SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm)
            module.Save(false, true);
        }
        catch (COMException ex)
        {
          Utility.ErrorMessage(ex.Message, Utility.GetAppName());
          return false;
        }

        // The false-alarm comment is placed only when the mark is inserted, not when it is
        // removed.
        if (cmd == ProcessLineCommand.Insert)
          Utility.EvaluateFAComment(ei);
        
        return true;
      }
      else
      {
        Utility.InformationMessage(String.Format(Resources.UnableToLocateMessage, ei.LineNumber));
      }

      return false;
    }

    /// <summary>
    /// Places the comment to false-alert code line using BDS.
    /// </summary>
    /// <param name="CommentToPlace">Comment to place.</param>
    /// <param name="ei">ErrorInfo object.</param>
    public void PlaceFACommentInCode(string CommentToPlace, ErrorInfo ei)
    {
      // Inserts a comment above the current line of the active editor, indented like that line.
      // The caller must already have navigated to the target line, since the cursor position is
      // taken as it is.
      IOTAModule module = BorlandIDE.ModuleServices.CurrentModule;
      if (module == null)
        return;
      IOTASourceEditor se = module.CurrentEditor as IOTASourceEditor;
      if (se == null)
        return;
      IOTAEditView ev = se.GetEditView(0);
      ev.Position.MoveBOL();
      ev.Block.BeginBlock();
      ev.Position.MoveEOL();
      ev.Block.EndBlock();
      string Line = ev.Block.Text;
      ev.Block.Reset();
      ev.Position.MoveBOL();
      // Collects the line's leading spaces and tabs until the first other character, skipping
      // carriage returns and line feeds; for "\t  x = 1;" the prefix is a tab and two spaces, and
      // for a line of only blanks the whole line becomes the prefix.
      string WhiteSpacesPrefix = string.Empty; int j = 0;
      bool IsDone = false;
      char ch;
      while (!IsDone)
      {
        ch = Line[j];
        if (ch.Equals('\r') || ch.Equals('\n'))
          IsDone = false;
        else if (ch.Equals(' ') || ch.Equals('\t'))
          WhiteSpacesPrefix += ch;
        else
          IsDone = true;
        if (j == Line.Length - 1)
          break;
        j++;
      }

      // A multi-line comment is split on line feeds; each part is trimmed, given the prefix and
      // followed by a newline, and the original line text is inserted after the parts. For "//
      // a\n// b" above "  f();" the result is "  // a", "  // b", then "  f();".
      string[] Comms = CommentToPlace.Trim().Split('\n');
      if (Comms != null)
      {
        ev.Position.MoveBOL();
        ev.Block.BeginBlock();
        ev.Position.MoveEOL();
        ev.Block.EndBlock();
        foreach (string c in Comms)
        {
          ev.Position.InsertText(WhiteSpacesPrefix + c.Trim() + System.Environment.NewLine);
          ev.Position.MoveBOL();
        }
        ev.Position.InsertText(Line);
      }
      else
      {
        ev.Position.MoveBOL();
        ev.Position.InsertText(WhiteSpacesPrefix + CommentToPlace.Trim() + System.Environment.NewLine);
        ev.Position.MoveBOL();
      }

      if (SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm)
        module.Save(false, true);
    }

    /// <summary>
    /// Gets the selection of currently opened module.
    /// </summary>
    /// <returns>Current selection.</returns>
    public string GetCurrentModuleSelection()
    {
      // Returns the block text of the first edit view, or string.Empty when there is no active
      // module or source editor.
      IOTAModule module = BorlandIDE.ModuleServices.CurrentModule;
      if (module == null)
        return string.Empty;

      IOTASourceEditor se = module.CurrentEditor as IOTASourceEditor;
      if (se == null)
        return string.Empty;

      return se.GetEditView(0).Block.Text;
    }

    /// <summary>
    /// Checks current platform specified by project compatibility with EVBENOR-Studio.
    /// </summary>
    /// <param name="ProjectPlatform">Current platform name.</param>
    /// <returns>True if selected platform is supported by EVBENOR-Studio, else false.</returns>
    public bool CheckBDSPlatformCompatibility(string ProjectPlatform)
    {
      // Only Win32 and Win64 are accepted, compared ignoring case; module collection and
      // object-file recording both stop early for any other platform.
      if (ProjectPlatform.Equals("Win32", StringComparison.InvariantCultureIgnoreCase) ||
        ProjectPlatform.Equals("Win64", StringComparison.InvariantCultureIgnoreCase))
          return true;
      return false;
    }

    /// <summary>
    /// Refreshes the plug-in entry of the IDE about box.
    /// </summary>
    public void RefreshAboutBox()
    {
      // Removes the entry recorded in PlugInRegistrationIndex and adds a fresh one so the about
      // box shows the current registration state; the new index replaces the old one for the next
      // refresh or for Destroyed.
      IOTAAboutBoxService aboutBoxService = BorlandIDE.GetService(typeof(IOTAAboutBoxService)) as IOTAAboutBoxService;
      if (aboutBoxService != null)
      {
        string RegistrationState = "Unregistered";
        if (SettingsManager.Instance.LicenseInfo.RegistrationState == LicenseInfo.RegistrationStateEnum.Valid)
          RegistrationState = "Registered";

        aboutBoxService.RemoveProductInfo(PlugInRegistrationIndex);
        PlugInRegistrationIndex = aboutBoxService.AddPluginInfo(Utility.GetAppName(), ResourcesBDS.AboutInfo, ResourcesBDS.evbenor_icon.GetHbitmap(), false, RegistrationState, VersionInfo.Current);
      }
    }

    /// <summary>
    /// Runs before each build and records, for every C++ module of the project, the object file the
    /// build is expected to write and its current last-write time, or null when it does not exist
    /// yet. After the build, ProcessIncrementalFiles compares those times to decide which modules
    /// were recompiled. A project without an existing project file, or on a platform other than
    /// Win32 or Win64, records nothing.
    /// </summary>
    private void PrepareForIncrementalAnalysis_BCC(IOTAProject project)
    {
      if (project == null || String.IsNullOrEmpty(project.FileName) || !File.Exists(project.FileName))
        return;

      string ProjectDir = Path.GetDirectoryName(project.FileName);
      IOTABuildConfiguration ActiveConfig = project.ProjectOptions.Configurations.ActiveConfiguration;
      string ProjectPlatform = project.CurrentPlatform;

      if (!CheckBDSPlatformCompatibility(ProjectPlatform))
        return;
      
      // Win32 builds write .obj files and Win64 builds write .o files, so the expected object name
      // depends on the platform.
      string Ext = ".obj";
      if (ProjectPlatform.Equals("Win32", StringComparison.InvariantCultureIgnoreCase))
        Ext = ".obj";
      else if (ProjectPlatform.Equals("Win64", StringComparison.InvariantCultureIgnoreCase))
        Ext = ".o";

      string ObjDir = GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_ObjOutputDir, ActiveConfig, ProjectPlatform);
      string OutDir = GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_IntermediateOutputDir, ActiveConfig, ProjectPlatform);
      string SelectedDir = string.Empty;

      // The object output directory wins over the intermediate output directory; when both are
      // empty nothing is recorded and the build raises no incremental request.
      if (!string.IsNullOrEmpty(ObjDir))
        SelectedDir = ObjDir;
      else if (!string.IsNullOrEmpty(OutDir))
        SelectedDir = OutDir;
      else 
        return;
      
      // Was directory specified as full-path?
      if(!Path.IsPathRooted(SelectedDir))
        SelectedDir = ProjectDir + Path.DirectorySeparatorChar + SelectedDir;
      // For project C:\P\app.cbproj and the relative directory Debug, the joined path is
      // C:\P\Debug before normalization.
      SelectedDir = Utility.NormalizePath(SelectedDir);
      
      // at this point SelectedDir contains OBJ storage directory.

      List<object> CPPModules = new List<object>();
      GetCPPModulesForProject(ref CPPModules, project);
      if (CPPModules.Count <= 0)
        return;

      foreach (CPPModuleData m in CPPModules)
      {
        // The key is the directory plus the module's file name with the platform extension, so
        // src\main.cpp on Win64 gives C:\P\Debug\main.o. Modules with the same base name share one
        // key, and a key already present keeps its first module and timestamp, also across several
        // projects built before the next idle event.
        string FilePath = Utility.NormalizePath(SelectedDir + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(m.Item.FileName) + Ext);
        if (!IncrementalOBJFiles_BCC.ContainsKey(FilePath))
        {
          object[] ArrayContent = new object[2];
          if (File.Exists(FilePath))
            ArrayContent[0] = File.GetLastWriteTime(FilePath);
          else
            ArrayContent[0] = null;
          ArrayContent[1] = m;

          IncrementalOBJFiles_BCC.Add(FilePath, ArrayContent);
        }
      }
    }

    private void PDFDocs_Executed(object sender, EventArgs e)
    {
      Utility.ShowDocumentationPdf();
    }

    private void OpenOnlineDocs_Executed(object sender, EventArgs e)
    {
      OpenModule(Resources.DocumentationAdress);
    }

    private void OmniSampleShow_Executed(object sender, EventArgs e)
    {
      Utility.ShowOmniSample();
    }

    private void RequestHelp_Executed(object sender, EventArgs e)
    {
      OpenModule(Resources.RequestHelpAdress);
    }

    /// <summary>
    /// Passing true asks for an explicit update check; the analysis runs pass false and stop when
    /// the call returns true.
    /// </summary>
    private void CheckForUpdatesHandler(object sender, EventArgs e)
    {
      ProcessingEngine.Instance.NeedUpdate(true);
    }

    private void OpenRegistrationWindow(object sender, EventArgs e)
    {
      // Switches the shared options dialog to its registration page before showing it modally
      // through the IDE.
      OptionsDialog.instance.ShowRegistrationPage();
      BorlandIDE.UIService.ShowDialog(OptionsDialog.instance);
    }

    private void IdleNotifier_Idle(object sender, EventArgs e)
    {
      // Runs on the IDE thread on each idle notification and completes the incremental cycle
      // started by a build; the first call also releases threads waiting on BDSIsIdle.
      if (!BDSIsIdle)
      {
        BDSIsIdle = true;
      }

      if (OneProjectFailed)
      {
        // After a failed build the whole pending cycle is dropped: recorded timestamps and the
        // request are cleared, and the failure flag is reset so the next build records again.
        OneProjectFailed = false;
        if (IncrementalOBJFiles_BCC.Count != 0)
          IncrementalOBJFiles_BCC.Clear();
        
        if (WantIncrementalAnalysis)
          WantIncrementalAnalysis = false;
      }
      else if (WantIncrementalAnalysis && AllowIncrementalAnalysis)
      {
        // The request is consumed before the worker starts, so later idle events do not start a
        // second worker for the same build.
        WantIncrementalAnalysis = false;
        // The worker takes the recorded table and the next build records into a new one, so a
        // build that starts during the run neither meets the worker's loop nor loses its entries.
        Hashtable OBJFiles = IncrementalOBJFiles_BCC;
        IncrementalOBJFiles_BCC = new Hashtable();
        // The lambda captures the local table, not the field, so the worker only sees entries
        // recorded for builds that have already finished.
        Thread thrIncrementalAnalyzer = new Thread(() => ProcessIncrementalFiles(OBJFiles));
        thrIncrementalAnalyzer.SetApartmentState(ApartmentState.STA);
        thrIncrementalAnalyzer.Start();
      }
    }

    private void OTAService_AfterCompile(object sender, AfterCompileArgs args)
    {
      // Code-insight compiles are ignored. A successful build with recorded files while no
      // analysis runs asks for an incremental run on the next idle event; a failed build marks the
      // cycle failed; a successful build during a run, or one with nothing recorded, clears the
      // request.
      if(args.IsCodeInsight)
        return;
      
      if (!ProcessingStarted.IsRunning && args.Succeeded && IncrementalOBJFiles_BCC.Count != 0)
        WantIncrementalAnalysis = true;
      else if (!args.Succeeded)
        OneProjectFailed = true;
      else
        WantIncrementalAnalysis = false;
    }

    private void OTAService_FileNotification(object sender, FileNotificationEventArgs args)
    {
      try
      {
        // While an analysis runs, opening any RAD Studio project or group file, or closing a
        // .groupproj or .cbproj, sets NeedToStopAnalysis_OnShutdownOnly; closing a .cbproj also
        // informs the user. Extensions are lowercased before being compared with
        // RADProjectFileExtensions, so entries there must be lowercase.
        if (ProcessingStarted.IsRunning && !NeedToStopAnalysis_OnShutdownOnly && !String.IsNullOrEmpty(args.FileName))
        {
          if (args.NotifyCode == OTAFileNotification.ofnFileOpening)
          {
            if (!NeedToStopAnalysis_OnShutdownOnly && RADProjectFileExtensions.Contains(Path.GetExtension(args.FileName).ToLower()))
            {
              NeedToStopAnalysis_OnShutdownOnly = true;
            }
          }
          else if (args.NotifyCode == OTAFileNotification.ofnFileClosing)
          {
            if (!NeedToStopAnalysis_OnShutdownOnly && Path.GetExtension(args.FileName).Equals(".groupproj", StringComparison.InvariantCultureIgnoreCase))
            {
              NeedToStopAnalysis_OnShutdownOnly = true;
            }
            else if (!NeedToStopAnalysis_OnShutdownOnly && Path.GetExtension(args.FileName).Equals(".cbproj", StringComparison.InvariantCultureIgnoreCase))
            {
              NeedToStopAnalysis_OnShutdownOnly = true;
              Utility.InformationMessage(string.Format(ResourcesBDS.ProjectModificationsDetected, args.FileName));
            }
          }
        }

        // While the stop flag is set, each file notification re-enables the analysis menu items,
        // because false here means not running.
        if (NeedToStopAnalysis_OnShutdownOnly)
          SetMenuItemsEnabledForRun(false);
      }
      catch(Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    private void OTAService_BeforeCompile(object sender, BeforeCompileArgs args)
    {
      try
      {
        // Any pending incremental request is dropped first, even for code-insight compiles, so
        // only the most recent build can raise one. BDSIsIdle is cleared for real builds so the
        // delayed command-line threads wait until the build has finished and the IDE is idle
        // again.
        WantIncrementalAnalysis = false;
        if(args.IsCodeInsight) return;
        BDSIsIdle = false;
        // During an incremental run the build goes ahead and the run is asked to stop; during any
        // other run the build itself is canceled and the user is told.
        if (ProcessingStarted.IsRunning)
        {
          if (ProcessingEngine.Instance.StartedAsIncremental)
            ProcessingEngine.Instance.WantToStopAnalysisRun = true;
          else
          {
            args.Cancel = true;
            Utility.InformationMessage(ResourcesBDS.BuildCanceled);
          }
        }
        else
        {
          // Timestamps are recorded only when the persistent setting is on, the temporary switch
          // allows it, no build failed since the last idle event and the IDE passed a project.
          if(SettingsManager.Instance.Settings.IncrementalAnalysis && !OneProjectFailed && !(args.Project == null) && AllowIncrementalAnalysis)
            PrepareForIncrementalAnalysis_BCC(args.Project);
        }
      }
      catch (Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    private void TEmpIncrementalSwitch_Executed(object sender, EventArgs e)
    {
      SetIncrementalTempSwitch(IncrementalTempSwitch.Cycle);
    }

    /// <summary>
    /// Makes on-the-fly incremental analysis temporary disabled.
    /// </summary>
    /// <param name="Switch">Incremental switch object to work with.</param>
    public void SetIncrementalTempSwitch(IncrementalTempSwitch Switch)
    {
      // Cycle toggles the check mark, Enable sets it and Disable clears it; a checked item means
      // incremental analysis is temporarily off, and AllowIncrementalAnalysis follows the mark.
      // Checking it while an incremental run is in progress also sets TrayAbortFlag on the error
      // list, when that list exists.
      IOTAMainMenuService menuService = BorlandIDE.GetService(typeof(IOTAMainMenuService)) as IOTAMainMenuService;
      IOTAMenuItem menuItem = menuService.GetMenuItem(ResourcesBDS.MenuItemTempIncremSwchInternalName);

      if (Switch == IncrementalTempSwitch.Cycle)
        menuItem.Checked = !menuItem.Checked;
      else if (Switch == IncrementalTempSwitch.Enable)
        menuItem.Checked = true;
      else if (Switch == IncrementalTempSwitch.Disable)
        menuItem.Checked = false;

      AllowIncrementalAnalysis = !menuItem.Checked;

      if (DynamicErrorList.Instance != null && menuItem.Checked && ProcessingStarted.IsRunning && ProcessingEngine.Instance.StartedAsIncremental)
        DynamicErrorList.Instance.TrayAbortFlag = true;
    }

    private void IncrementalSwitch_Executed(object sender, EventArgs e)
    {
      // Toggles the persistent switch and saves the setting at once; OTAService_BeforeCompile
      // reads this setting before every build.
      IOTAMainMenuService menuService = BorlandIDE.GetService(typeof(IOTAMainMenuService)) as IOTAMainMenuService;

      IOTAMenuItem menuItem = menuService.GetMenuItem(ResourcesBDS.MenuItemEVBENORIncrementalSwitchInternalName);
      menuItem.Checked = !menuItem.Checked;
      SettingsManager.Instance.Settings.IncrementalAnalysis = menuItem.Checked;
      SettingsManager.Instance.Save(string.Empty);
    }

    /// <summary>
    /// Shows EVBENOR-Studio IDE search window.
    /// </summary>
    /// <param name="sender">Initiator object.</param>
    /// <param name="e">Empty event argument.</param>
    public void ShowEVBENORSearchWindow_Executed(object sender, EventArgs e)
    {
      this.ShowEVBENORSearchWindow();
    }

    private void ResetErrors_Executed(object sender, EventArgs e)
    {
      // Only a Yes answer resets; the error list's options panel, toolbar buttons and list are
      // then refreshed, provided the list has been created.
      if (Utility.QuestionMessage(Resources.ErrorsReset) == DialogResult.Yes)
      {
        SettingsManager.Instance.ResetErrorsToDefaults();
        if (DynamicErrorList.Instance != null)
        {
          DynamicErrorList.Instance.RefreshOptionsPanel();
          DynamicErrorList.Instance.SetInitialToolstripButtonsCheckState();
          DynamicErrorList.Instance.RefreshErrorList();
        }
      }
    }

    private void ResetConfig_Executed(object sender, EventArgs e)
    {
      if (Utility.QuestionMessage(Resources.SettingsReset) == DialogResult.Yes)
      {
        SettingsManager.Instance.ResetToDefaults();
        if (DynamicErrorList.Instance != null)
        {
          DynamicErrorList.Instance.RefreshOptionsPanel();
          DynamicErrorList.Instance.SetInitialToolstripButtonsCheckState();
          DynamicErrorList.Instance.RefreshErrorList();
        }
      }

    }

    private void ImportConfig_Executed(object sender, EventArgs e)
    {
      SettingsManager.Instance.ImportConfig();
    }

    private void ExportConfig_Executed(object sender, EventArgs e)
    {
      SettingsManager.Instance.ExportConfig();
    }

    private void LoadMenuItem_Executed(object sender, EventArgs e)
    {
      // The stop flag is cleared before a log is loaded or saved.
      NeedToStopAnalysis_OnShutdownOnly = false;
      Wizard.ShowEVBENOROutputWindow();
      ProcessingEngine.Instance.LoadLog(string.Empty);
    }

    private void SaveCurrentMenuItem_Executed(object sender, EventArgs e)
    {
      ProcessingEngine.Instance.SaveCurrentLog();
    }

    private void SaveMenuItem_Executed(object sender, EventArgs e)
    {
      NeedToStopAnalysis_OnShutdownOnly = false;
      ProcessingEngine.Instance.SaveLog(null);
    }


    private void ShowEVBENOROptions_Executed(object sender, EventArgs e)
    {
      BorlandIDE.UIService.ShowDialog(OptionsDialog.instance);
    }

    /// <summary>
    /// Shows EVBENOR-Studio IDE output window.
    /// </summary>
    public void ShowEVBENOROutputWindow_Executed(object sender, EventArgs e)
    {
      ShowEVBENOROutputWindow();
    }

    /// <summary>
    /// Determines whether current project group is open.
    /// </summary>
    /// <returns>True when project group is open.</returns>
    public bool IsProjectGroupOpen()
    {
      return (BorlandIDE.ModuleServices.MainProjectGroup != null);
    }

    /// <summary>
    /// Opens project group module by specified path in IDE.
    /// </summary>
    /// <param name="Path">Project group file name.</param>
    public void OpenProjectGroupInBDS(string Path)
    {
      BorlandIDE.ModuleServices.OpenModule(Path);
    }

    /// <summary>
    /// Performs project group analysis.
    /// </summary>
    /// <param name="sender">Initiator object.</param>
    /// <param name="e">Empty event argument.</param>
    private void MenuItemCheckProjGroup_Executed(object sender, EventArgs e)
    {
      // Checks preconditions on the IDE thread, shows the output window and lets
      // LogModificationCheck ask about the current log; a negative answer cancels. The analysis
      // then runs on an STA thread with an empty parameter, which keeps CheckProjectGroup out of
      // its command-line branch.
      if (!IsProjectGroupOpen())
      {
        Utility.InformationMessage(ResourcesBDS.NoProjectGroup);
        return;
      }
      
      Wizard.ShowEVBENOROutputWindow();
      if (!ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.YesNoGeneral))
        return;
      
      Thread thrAnalysis = new Thread(CheckProjectGroup);
      thrAnalysis.SetApartmentState(ApartmentState.STA);
      thrAnalysis.Start(string.Empty);
    }

    private void MenuItemCheckProj_Executed(object sender, EventArgs e)
    {
      // The active-project and current-file handlers both need an active project before they
      // start.
      if (BorlandIDE.ModuleServices.ActiveProject == null)
      {
        Utility.InformationMessage(ResourcesBDS.NoActiveProject);
        return;
      }
      
      Wizard.ShowEVBENOROutputWindow();
      if (!ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.YesNoGeneral))
        return;

      Thread thrSingleAnalyzer = new Thread(CheckActiveProject);
      thrSingleAnalyzer.SetApartmentState(ApartmentState.STA);
      thrSingleAnalyzer.Start();
    }

    private void MenuItemCheckCurrentFile_Executed(object sender, EventArgs e)
    {
      if (BorlandIDE.ModuleServices.ActiveProject == null)
      {
        Utility.InformationMessage(ResourcesBDS.NoActiveProject);
        return;
      }
      
      Wizard.ShowEVBENOROutputWindow();
      if (!ProcessingEngine.Instance.LogModificationCheck(ProcessingEngine.LogModificationCheckType.YesNoGeneral))
        return;

      Thread thrActiveFileAnalyzer = new Thread(CheckCurrentFile);
      thrActiveFileAnalyzer.SetApartmentState(ApartmentState.STA);
      thrActiveFileAnalyzer.Start();
    }

    private void MenuItemEnabler(string MenuItemInternalName, bool SetEnabled)
    {
      // Items are looked up by internal name; a missing menu service leaves every item unchanged.
      IOTAMainMenuService menuService = BorlandIDE.GetService(typeof(IOTAMainMenuService)) as IOTAMainMenuService;
      if (menuService == null)
        return;
      IOTAMenuItem menuItem = menuService.GetMenuItem(MenuItemInternalName);
      menuItem.Enabled = SetEnabled;
    }

    private void SetConfigurationForProject(string ConfigurationName, IOTAProject project)
    {
      // Makes the named build configuration active by searching only the direct children of the
      // base configuration, ignoring case. If the active one already has that name, or no child
      // matches (for example an empty name from the command line), the project keeps its
      // configuration.
      IOTAProjectOptionsConfigurations Configurations = project.ProjectOptions.Configurations;
      IOTABuildConfiguration ActiveConfiguration = Configurations.ActiveConfiguration;
      IOTABuildConfiguration BaseConfiguration = Configurations.BaseConfiguration;
      
      if (ActiveConfiguration.Name.Equals(ConfigurationName, StringComparison.InvariantCultureIgnoreCase))
        return;

      for (int i = 0; i < BaseConfiguration.Count; i++)
      {
        IOTABuildConfiguration ChildCfg = BaseConfiguration.GetChild(i);
        if (ChildCfg.Name.Equals(ConfigurationName, StringComparison.InvariantCultureIgnoreCase))
        {
          Configurations.ActiveConfiguration = ChildCfg;
          return;
        }
      }

      // If we haven't caught any suitable configuration then leave everything untouched.
    }

    private void CheckProjectGroup(object param)
    {
      // Analyzes every C++ module of every project in the main project group. The finally block
      // saves the XML log and exits the IDE for command-line runs on every exit path, including
      // the early returns for updates, license and a missing group.
      string LogFile = string.Empty;
      try
      {
        // The ProcessingStarted scope is disposed on every exit path, including the early returns
        // below.
        using (new ProcessingStarted())
        {
          DynamicErrorList.Instance.ClearErrorList();
          string locParam = param as string;
          string locConfigName = string.Empty;
          string locExtList = string.Empty;

          if (ProcessingEngine.Instance.RunFromCommandLine && !String.IsNullOrEmpty(locParam))
          {
            // In a command-line run the parameter supplies the log file, an optional external file
            // list and a configuration made active in each project.
            LogFile = ProcessingEngine.Instance.GetLogFileFromParam(locParam);
            // Exceptions during this run are logged next to the requested log file, under its name
            // with ".exception_messages.txt" appended.
            Utility.ExceptionsLogName = ProcessingEngine.Instance.GetLogFileFromParam(locParam) + ".exception_messages.txt";
            locExtList = ProcessingEngine.Instance.GetExternalFileListPath(locParam);
            locConfigName = ProcessingEngine.Instance.GetConfigurationFromParam(locParam);
          }

          // The stop flag and the incremental marker are reset for a full run before the update
          // and license checks can end it.
          NeedToStopAnalysis_OnShutdownOnly = false;
          ProcessingEngine.Instance.StartedAsIncremental = false;
          if (ProcessingEngine.Instance.NeedUpdate(false))
            return;
          if (Utility.LicenseExpired())
            return;
          if (BorlandIDE.ModuleServices.MainProjectGroup == null)
            return;

          IOTAProject project = null;
          IOTAProjectGroup group = BorlandIDE.ModuleServices.MainProjectGroup;
          List<object> CPPModulesGroup = new List<object>();

          // The progress dialog counts one step per non-null project while modules are collected;
          // on an exception the catch block finishes the dialog if it was created.
          ProcessingEngine.Instance.CreateThreadAndPrjectProgressDialog(false);
          ProcessingEngine.Instance.SetProjectProgressDialogCount(group.ProjectCount);
          for (int i = 0; i < group.ProjectCount; i++)
          {
            project = group[i];
            if (project != null)
            {
              if (ProcessingEngine.Instance.RunFromCommandLine)
                SetConfigurationForProject(locConfigName, project);

              GetCPPModulesForProject(ref CPPModulesGroup, project);
              ProcessingEngine.Instance.PerformProjectProgressDialogStep(1);
            }
          }
          ProcessingEngine.Instance.FinishProjectProgressDialog();

          // When an external list is given, its result from SyncWithExternalFileList replaces the
          // collected modules.
          if (ProcessingEngine.Instance.RunFromCommandLine && !String.IsNullOrEmpty(locExtList))
            CPPModulesGroup = ProcessingEngine.Instance.SyncWithExternalFileList(locExtList, CPPModulesGroup);

          // All modules are saved before analysis, so unsaved editor changes are written to disk
          // first.
          BorlandIDE.ModuleServices.SaveAll();
          // The fourth argument is false here and in the other full runs, and true only for the
          // incremental run.
          ProcessingEngine.Instance.ProcessFiles(CPPModulesGroup, Utility.UserInteractive, ProcessingEngine.Instance.RunFromCommandLine, false, PreprocessorEnum.BorlandCpp);
        }
      }
      catch (Exception ex)
      {
        Utility.ProcessInternalError(ex);
        if (ProcessingEngine.Instance.PrjDlg != null)
          ProcessingEngine.Instance.FinishProjectProgressDialog();
      }
      finally
      {
        if (ProcessingEngine.Instance.RunFromCommandLine)
        {
          DynamicErrorList.Instance.SaveXMLLog(LogFile);
          SilentExit();
        }
      }
    }

    private void SilentExit()
    {
      try
      {
        // Saves all modules and runs the IDE's own exit item by its internal name, so the IDE
        // closes through its normal path; nothing happens if the menu service is missing.
        IOTAMainMenuService menuService = BorlandIDE.GetService(typeof(IOTAMainMenuService)) as IOTAMainMenuService;
        if (menuService == null)
          return;
        BorlandIDE.ModuleServices.SaveAll();
        IOTAMenuItem menuItem = menuService.GetMenuItem("FileExitItem");
        menuItem.Execute();
      }
      catch (Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    private void CheckActiveProject()
    {
      try
      {
        // Collects all C++ modules of the active project and analyzes them; a project on an
        // unsupported platform yields an empty list after a logged message.
        using (new ProcessingStarted())
        {
          NeedToStopAnalysis_OnShutdownOnly = false;
          DynamicErrorList.Instance.ClearErrorList();
          ProcessingEngine.Instance.StartedAsIncremental = false;
          if (ProcessingEngine.Instance.NeedUpdate(false))
            return;
          if (Utility.LicenseExpired())
            return;

          IOTAProject ActiveProject = BorlandIDE.ModuleServices.ActiveProject;
          List<object> CPPModules = new List<object>();
          GetCPPModulesForProject(ref CPPModules, ActiveProject);
          BorlandIDE.ModuleServices.SaveAll();
          ProcessingEngine.Instance.ProcessFiles(CPPModules, Utility.UserInteractive, false, false, PreprocessorEnum.BorlandCpp);
        }
      }
      catch (Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    private void CheckCurrentFile()
    {
      try
      {
        // Analyzes only the active editor's file, which must be a C++ source that belongs to a
        // project. The path is normalized the same way as project module paths, so the comparison
        // in GetCPPModuleForProject compares like with like.
        using (new ProcessingStarted())
        {
          NeedToStopAnalysis_OnShutdownOnly = false;
          DynamicErrorList.Instance.ClearErrorList();
          if (ProcessingEngine.Instance.NeedUpdate(false))
            return;
          if (Utility.LicenseExpired())
            return;
          ProcessingEngine.Instance.StartedAsIncremental = false;
          IOTAModule CurrentModule = BorlandIDE.ModuleServices.CurrentModule;
          if (CurrentModule == null)
            return;

          List<object> CPPModules = new List<object>();
          string fileName = Utility.NormalizePath(CurrentModule.FileName);
          if (!Utility.StringIsCPPFile(fileName))
          {
            Utility.InformationMessage(Resources.FileIsNotCPP);
            return;
          }

          if (CurrentModule.OwnerModuleCount <= 0)
          {
            Utility.InformationMessage(ResourcesBDS.CurrentFileNotInProject);
            return;
          }
          
          // Only the first owner is used when the file belongs to several projects.
          IOTAProject project = CurrentModule.GetOwnerModule(0) as IOTAProject;
          if (project == null)
          {
            Utility.InformationMessage(ResourcesBDS.CurrentFileNotInProject);
            return;
          }

          GetCPPModuleForProject(ref CPPModules, project, fileName);
          BorlandIDE.ModuleServices.SaveAll();
          ProcessingEngine.Instance.ProcessFiles(CPPModules, Utility.UserInteractive, false, false, PreprocessorEnum.BorlandCpp);
        }
      }
      catch (Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }
    
    private void ProcessIncrementalFiles(Hashtable OBJFiles)
    {
      // Decides which modules were recompiled by comparing each recorded object file time with its
      // current last-write time; an object file that disappeared after the build is skipped.
      try
      {
        NeedToStopAnalysis_OnShutdownOnly = false;
        // StartedAsIncremental is set before the empty check and reset in the finally block, so
        // OTAService_BeforeCompile treats a build during this run as one that may stop it.
        ProcessingEngine.Instance.StartedAsIncremental = true;
        if (OBJFiles.Count <= 0)
          return;

        using (new ProcessingStarted())
        {
          if (ProcessingEngine.Instance.NeedUpdate(false))
            return;
          if (Utility.LicenseExpired())
            return;

          List<object> CppModulesToAnalyze = new List<object>();
          foreach (string OBJFile in OBJFiles.Keys)
          {
            // ArrayContent[0] - recorded modification time
            // ArrayContent[1] - CPPModules with this OBJ-file
            object[] ArrayContent = (object[])OBJFiles[OBJFile];

            // A null time means the object file was missing before the build, so only its
            // appearance marks the module as rebuilt.
            if (ArrayContent[0] == null)
            {
              if (File.Exists(OBJFile))
                CppModulesToAnalyze.Add((CPPModuleData)ArrayContent[1]);
              continue;
            }

            DateTime Recorded_Time = (System.DateTime)ArrayContent[0];
            if (File.Exists(OBJFile) && DateTime.Compare(Recorded_Time, File.GetLastWriteTime(OBJFile)) != 0)
            {
              CppModulesToAnalyze.Add((CPPModuleData)ArrayContent[1]);
            }
          }

          if (CppModulesToAnalyze.Count <= 0)
            return;

          // When every recorded module changed and more than one was recorded, nothing is
          // analyzed: 5 of 5 changed skips, 2 of 5 analyzes those two, and 1 of 1 analyzes it.
          if ((CppModulesToAnalyze.Count == OBJFiles.Count) && OBJFiles.Count != 1)
            return;

          // Modules are saved and the previous results cleared only after a non-empty selection,
          // so a build with nothing to analyze leaves the error list as it was.
          BorlandIDE.ModuleServices.SaveAll();
          DynamicErrorList.Instance.ClearErrorList();
          ProcessingEngine.Instance.ProcessFiles(CppModulesToAnalyze, true, false, true, PreprocessorEnum.BorlandCpp);
        }
      }
      catch (Exception e)
      {
        // Failures here only reach the debug output, not ProcessInternalError, so the user is not
        // told when an incremental run fails.
        Debug.Print(e.ToString());
      }
      finally
      {
        // The worker's table is cleared on every exit path, including early returns and
        // exceptions; the next build records its timestamps afresh in the plug-in's new table.
        OBJFiles.Clear();
        ProcessingEngine.Instance.StartedAsIncremental = false;
      }
    }

    /// <summary>
    /// Returns project group directory.
    /// </summary>
    /// <returns>Project group directory.</returns>
    public string GetProjectGroupDir()
    {
      // Without an open group, the user's documents folder is returned as a starting directory.
      if (IsProjectGroupOpen())
        return Path.GetDirectoryName(BorlandIDE.ModuleServices.MainProjectGroup.FileName);

      return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
    }

    /// <summary>
    /// Gets full file name of project group module.
    /// </summary>
    /// <returns>Full project group file name.</returns>
    public string GetProjectGroupFilename()
    {
      if (IsProjectGroupOpen())
        return BorlandIDE.ModuleServices.MainProjectGroup.FileName;
      return String.Empty;
    }

    private void GetCPPModuleForProject(ref List<object> CPPModules, IOTAProject project, string SourceFile)
    {
      // Adds at most one entry: the first C++ module whose normalized path equals SourceFile,
      // ignoring case. The list comes from the caller, so entries already in it stay.
      if (!CheckBDSPlatformCompatibility(project.CurrentPlatform))
      {
        Utility.LogMessageFromExtension(string.Empty, String.Format(ResourcesBDS.PlatformNotSupported, project.CurrentPlatform, "Win32, Win64"), Path.GetFileNameWithoutExtension(project.FileName));
        return;
      }

      for (int i = 0; i < project.ModuleCount; i++)
      {
        IOTAModuleInfo moduleInfo = project.GetModuleInfo(i);
        if (moduleInfo.ModuleType.Equals(ModuleTypes.CPPModule))
        {
          if (Utility.NormalizePath(moduleInfo.FileName).Equals(SourceFile, StringComparison.InvariantCultureIgnoreCase))
          {
            CPPModuleData cpp = new CPPModuleData(project, moduleInfo);
            CPPModules.Add(cpp);
            break;
          }
        }
      }
    }

    private void GetCPPModulesForProject(ref List<object> CPPModules, IOTAProject project)
    {
      // Appends a CPPModuleData for each C++ module of the project to the caller's list, skipping
      // null module infos and empty module types; CheckProjectGroup passes one list for all
      // projects, so modules accumulate. An error goes to ProcessInternalError and keeps the
      // entries already added.
      try
      {
        if (!CheckBDSPlatformCompatibility(project.CurrentPlatform))
        {
          Utility.LogMessageFromExtension(string.Empty, String.Format(ResourcesBDS.PlatformNotSupported, project.CurrentPlatform, "Win32, Win64"), Path.GetFileNameWithoutExtension(project.FileName));
          return;
        }

        for (int i = 0; i < project.ModuleCount; i++)
        {
          IOTAModuleInfo moduleInfo = project.GetModuleInfo(i);
          if(moduleInfo == null)
            continue;
          if (!String.IsNullOrEmpty(moduleInfo.ModuleType) && moduleInfo.ModuleType.Equals(ModuleTypes.CPPModule))
          {
            CPPModuleData cpp = new CPPModuleData(project, moduleInfo);
            CPPModules.Add(cpp);
          }
        }
      }
      catch (Exception ex)
      {
        Utility.ProcessInternalError(ex);
      }
    }

    private FileType GetFileType(string FileName)
    {
      // The name is lowercased first; .cpp and .cxx count as C++, .c and .cc as C, and anything
      // else is Unspecified, so Main.CXX gives CPP.
      string Ext = Path.GetExtension(FileName.ToLower());
      if (Ext.Equals(".cpp") || Ext.Equals(".cxx"))
        return FileType.CPP;
      if (Ext.Equals(".c") || Ext.Equals(".cc"))
        return FileType.C;
      return FileType.Unspecified;
    }

    /// <summary>
    /// Gets current platform name.
    /// </summary>
    /// <param name="module">CPPModuleData object.</param>
    /// <returns>Current platform name.</returns>
    public string GetBDSPlatformName(CPPModuleData module)
    {
      return module.ParentProject.CurrentPlatform;
    }

    /// <summary>
    /// Gets project directory for specified CppModuleData.
    /// </summary>
    /// <param name="module">CPPModuleData object.</param>
    /// <returns>Full path the specified CppModuleData belongs to.</returns>
    public string GetBDSProjectDirectory(CPPModuleData module)
    {
      return Path.GetDirectoryName(module.ParentProject.FileName);
    }

    /// <summary>
    /// Gets project name for specified CppModuleData.
    /// </summary>
    /// <param name="module">CPPModuleData object.</param>
    /// <returns>Name of the project the specified CppModuleData belongs to.</returns>
    public string GetBDSProjectName(CPPModuleData module)
    {
      return Path.GetFileNameWithoutExtension(module.ParentProject.FileName);
    }

    /// <summary>
    /// Gets module name for specified CppModuleData.
    /// </summary>
    /// <param name="module">CPPModuleData object.</param>
    /// <returns>Full path to the module.</returns>
    public string GetBDSSourceFileName(CPPModuleData module)
    {
      return module.Item.FileName;
    }

    /// <summary>
    /// Generates BDS command line by CppModuleData object and platform identifier.
    /// </summary>
    /// <param name="module">CPPModuleData object.</param>
    /// <param name="platform">Platform identifier.</param>
    /// <param name="IFileName">Preprocessed file path.</param>
    /// <returns>Generated command line.</returns>
    public string GenerateBDSCompilerCommandLine(CPPModuleData module, string platform, string IFileName)
    {
      // The platform argument picks the compiler dialect, while every option value is read from
      // the active configuration for the project's current platform. Options are appended in a
      // fixed order: include paths, defines, the forced define, undefines, character mapping,
      // alignment, system include paths, char signedness, precompiled-header switches, user
      // options, output switches, then the quoted source file.
      BCCCompilerType BCCType = BCCCompilerType.bcc32_native;
      IOTAProject project = module.ParentProject;
      if (platform.Equals("Win32", StringComparison.InvariantCultureIgnoreCase))
        BCCType = BCCCompilerType.bcc32_native;
      else if (platform.Equals("Win64", StringComparison.InvariantCultureIgnoreCase))
        BCCType = BCCCompilerType.bcc64_clang;

      string ProjectPlatform = project.CurrentPlatform;

      string Line = string.Empty;
      IOTABuildConfiguration ActiveConfiguration = module.ParentProject.ProjectOptions.Configurations.ActiveConfiguration;

      // Each value is macro-expanded first; ParseIncludes and ParseDefines drop empty tokens and
      // any token that still holds an unresolved $(...) macro.
      Line += ParseIncludes(GetEvaluatedBCCProperty(BCCCompilerOptionNames.IncludePath, ActiveConfiguration, ProjectPlatform), "-I");
      Line += ParseIncludes(GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_IncludePath, ActiveConfiguration, ProjectPlatform), "-I");
      
      Line += ParseDefines(GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_Defines, ActiveConfiguration, ProjectPlatform), "-D");
      Line += ParseDefines(GetEvaluatedBCCProperty(BCCCompilerOptionNames.Defines, ActiveConfiguration, ProjectPlatform), "-D");
      // EVBENOR_STUDIO is always defined so the sources can detect analysis.
      Line += "-D\"EVBENOR_STUDIO\" ";

      Line += ParseDefines(GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_Undefines, ActiveConfiguration, ProjectPlatform), "-U");

      // -tU is added only when TCHAR is mapped to wchar_t.
      if (GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_TCharmappings, ActiveConfiguration, ProjectPlatform).Equals("wchar_t", StringComparison.InvariantCultureIgnoreCase))
        Line += "-tU ";

      if (BCCType == BCCCompilerType.bcc32_native)
      {
        // Alignment is passed only to the 32-bit compiler; for example "qword" becomes -a8, and an
        // empty or unknown value adds nothing.
        switch (GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_DataAlignment, ActiveConfiguration, ProjectPlatform).ToLower())
        {
          case "byte": Line += "-a1 "; break;
          case "word": Line += "-a2 "; break;
          case "dword": Line += "-a4 "; break;
          case "qword": Line += "-a8 "; break;
          case "paragraph": Line += "-a16 "; break;
        }
      }

      if (BCCType == BCCCompilerType.bcc32_native)
      {
        // The 32-bit compiler gets system paths as ordinary -I entries, while the clang-based
        // compiler gets them through -isystem and, when that option is enabled, the project folder
        // through -iquote.
        Line += ParseIncludes(GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_SystemIncludePath, ActiveConfiguration, ProjectPlatform), "-I") + " ";
        Line += ParseIncludes(GetEvaluatedEnvironmentSystemIncludePaths(ProjectPlatform, ActiveConfiguration.Name), "-I") + " ";
      }
      else if (BCCType == BCCCompilerType.bcc64_clang)
      {
        if (GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_AddProjectDirToIncludePath, ActiveConfiguration, ProjectPlatform).ToLower().Equals("true"))
          Line += ParseIncludes(GetBDSProjectDirectory(module), "-iquote");

        // We need -isystem for SystemIncludePath and DefaultIncludePath
        Line += ParseIncludes(GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_SystemIncludePath, ActiveConfiguration, ProjectPlatform), "-isystem") + " ";
        Line += ParseIncludes(GetEvaluatedEnvironmentSystemIncludePaths(ProjectPlatform, ActiveConfiguration.Name), "-isystem") + " ";
      }

      if (BCCType == BCCCompilerType.bcc32_native && GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_DefaultCharUnsigned, ActiveConfiguration, ProjectPlatform).Equals("true", StringComparison.InvariantCultureIgnoreCase))
        Line += "-K ";

      if (BCCType == BCCCompilerType.bcc32_native)
      {
        // An injected precompiled header is both included with -Hi and set as the stop point with
        // -Hh; otherwise the configured list of headers to include is passed with -Hi.
        string PCHInject = GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_PCHInject, ActiveConfiguration, ProjectPlatform);
        if (!String.IsNullOrEmpty(PCHInject))
          Line += "-Hi" + PCHInject + " -Hh=" + PCHInject + " ";
        else
          Line += ParseDefines(GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_IncludeContentsOfHeaders, ActiveConfiguration, ProjectPlatform), "-Hi");

        bool PCHSwitchesPassed = false;
        // generateanduse maps to -H and usedontgenerate to -Hu; any other value, none included,
        // passes no PCH name.
        switch (GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_PCHUsage, ActiveConfiguration, ProjectPlatform).ToLower())
        {
          case "none": break;
          case "generateanduse": Line += "-H "; PCHSwitchesPassed = true; break;
          case "usedontgenerate": Line += "-Hu "; PCHSwitchesPassed = true; break;
        }

        if (PCHSwitchesPassed)
        {
          string PCHName = GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_PCHName, ActiveConfiguration, ProjectPlatform);
          // Without an explicit name, the cache file is the intermediate directory plus the
          // project name with .pch: intermediate Debug and project app.cbproj give
          // -H=Debug\app.pch.
          if (string.IsNullOrEmpty(PCHName))
            PCHName = GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_IntermediateOutputDir, ActiveConfiguration, ProjectPlatform) + "\\" + Path.GetFileNameWithoutExtension(module.ParentProject.FileName) + ".pch";

          Line += "-H=" + PCHName + " ";
        }

        string PCHStopAfter = GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_StopPCHAfter, ActiveConfiguration, ProjectPlatform);
        if (!string.IsNullOrEmpty(PCHStopAfter))
          Line += "-Hh=" + PCHStopAfter + " ";

        Line += ParseDefines(GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_ReplaceHeaderName, ActiveConfiguration, ProjectPlatform), "-Hr");
      }
      Line += GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_UserSuppliedOptions, ActiveConfiguration, ProjectPlatform) + " ";

      // The clang path preprocesses into IFileName with -E and -o, and gets -w; the 32-bit path
      // gets -w- only.
      if (BCCType == BCCCompilerType.bcc64_clang)
        Line += "-w -E -o \"" + IFileName + "\" ";
      else if (BCCType == BCCCompilerType.bcc32_native)
        Line += "-w- ";
      
      Line += "\"" + module.Item.FileName + "\"";

      // For the clang-based compiler every backslash in the whole line becomes a forward slash,
      // including those inside define values and user options.
      if (BCCType == BCCCompilerType.bcc64_clang)
        return Line.Trim().Replace('\\', '/');

      return Line.Trim();
    }

    private string ParseIncludes(string Includes, string IncludeSwitch)
    {
      // Splits on semicolons and quotes each remaining path after the switch, with trailing
      // backslashes removed. "C:\inc\;$(X)\a;;D:\y" with -I gives -I"C:\inc" -I"D:\y" followed by
      // one space; an empty input gives a single space.
      string retStr = string.Empty;
      string[] arrTokens = Includes.Trim().Split(';');
      foreach (string Include in arrTokens)
      {
        if (string.IsNullOrEmpty(Include) || Include.Contains("$("))
          continue;
        
        // BCC doesn't assume directories ending with backslash as correct include paths
        string TrimmedInclude = Include.TrimEnd('\\');

        retStr += IncludeSwitch + "\"" + TrimmedInclude + "\" ";
      }

      return retStr.Trim() + " ";
    }

    private string ParseDefines(string Defines, string DefineSwitch)
    {
      // Same tokenizing as ParseIncludes without the backslash trimming: "_DEBUG;A=1" with -D
      // gives -D"_DEBUG" -D"A=1" plus a trailing space.
      string retStr = string.Empty;
      string[] arrTokens = Defines.Trim().Split(';');
      foreach (string Define in arrTokens)
      {
        if (string.IsNullOrEmpty(Define) || Define.Contains("$("))
          continue;
        retStr += DefineSwitch + "\"" + Define + "\" ";
      }

      return retStr.Trim() + " ";
    }

    /// <summary>
    /// Generates list of include directories located in the Program Files folders for specified CPPModuleData object.
    /// </summary>
    /// <param name="module">CPPModuleData object.</param>
    /// <returns>List of the include directories.</returns>
    public List<string> GetBCCIncludeDirs(CPPModuleData module)
    {
      // Merges the expanded $(BDSINCLUDE) value, both project include properties and the
      // environment's system paths, then keeps only entries under a Program Files folder. Paths
      // are compared lowercased, and %ProgramFiles% loses any " (x86)" suffix, so both folders
      // match: C:\Program Files (x86)\Lib\include is kept and D:\libs is dropped.
      IOTABuildConfiguration ActiveConfiguration = module.ParentProject.ProjectOptions.Configurations.ActiveConfiguration;
      IOTAProject CurrentProject = module.ParentProject;

      string ProgFiles = new DirectoryInfo(Environment.ExpandEnvironmentVariables("%ProgramFiles%")).FullName.ToLower().Replace(" (x86)", "");
      string ProgFiles_86 = new DirectoryInfo(Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%")).FullName.ToLower();

      List<string> Result = new List<string>();
      string IncLine = EvaluateEnvVars("$(BDSINCLUDE)", CurrentProject.CurrentPlatform, ActiveConfiguration.Name) + ";" +
        GetEvaluatedBCCProperty(BCCCompilerOptionNames.BCC_IncludePath, ActiveConfiguration, CurrentProject.CurrentPlatform) + ";" +
        GetEvaluatedBCCProperty(BCCCompilerOptionNames.IncludePath, ActiveConfiguration, CurrentProject.CurrentPlatform) + ";" +
        GetEvaluatedEnvironmentSystemIncludePaths(CurrentProject.CurrentPlatform, ActiveConfiguration.Name);
      foreach (string Include in IncLine.Trim().Split(';'))
      {
        if (string.IsNullOrEmpty(Include))
          continue;

        if (!(Include.ToLower().Contains(ProgFiles) || Include.ToLower().Contains(ProgFiles_86)))
          continue;

        Result.Add(Utility.NormalizePath(Include));
      }

      return Result;
    }

    private string GetEvaluatedBCCProperty(string PropertyName, IOTABuildConfiguration conf, string PlatformName)
    {
      // Reads the property from the configuration, returns string.Empty for a missing or empty
      // value, and otherwise expands macros with the configuration's name and the given platform.
      string Configuration = conf.Name;
      string ret = conf.GetValue(PropertyName, true);
      if (string.IsNullOrEmpty(ret))
        return string.Empty;
      return EvaluateEnvVars(ret, PlatformName, Configuration);
    }

    private string GetEvaluatedEnvironmentSystemIncludePaths(string Platform, string ConfigName)
    {
      // Reads IncludePath from the current user's C++\Paths key under the IDE's base registry key
      // and from its per-platform subkey, joins the two with a semicolon when both are present,
      // and expands macros. A main value A;B and a Win64 value C give A;B;C; with only the
      // platform value, C alone.
      string BDSREGKEY = BorlandIDE.OTAService.BaseRegistryKey;

      // Note to maintainer: По-хорошему, нужно было бы использовать IOTAEnvironmentOptions и "IncludePath".
      // Однако, менеджер конфигурации принимает это значение ТОЛЬКО из веток BDS\{версия}\C++\Paths.
      // То есть он берёт значение iDefault.InctudePath, являющееся пустой строкой.
      // Следовательно, актуальные системные пути подключения можно получить только отсюда:

      string Main_Path = Registry.GetValue(Registry.CurrentUser.Name + "\\" + BDSREGKEY + "\\" + @"C++\Paths", "IncludePath", string.Empty) as string;
      string Platofrm_Specific_Path = Registry.GetValue(Registry.CurrentUser.Name + "\\" + BDSREGKEY + "\\" + @"C++\Paths\" + Platform, "IncludePath", string.Empty) as string;
      string Path = string.Empty;
      bool MainNull = true;
      if (!string.IsNullOrEmpty(Main_Path))
      {
        Path = Main_Path;
        MainNull = false;
      }
      if (!string.IsNullOrEmpty(Platofrm_Specific_Path))
      {
        if (!MainNull)
          Path += ";";
        Path += Platofrm_Specific_Path;
      }

      return EvaluateEnvVars(Path, Platform, ConfigName);
    }

    private string EvaluateEnvVars(string OrigLine, string Platform, string Configuration)
    {
      // Replaces each $(NAME) that matches an environment variable name exactly as the environment
      // reports it, stopping early once no macro remains; then $(Platform), $(PLATFORM), $(Config)
      // and $(CONFIG) are replaced. With BDS set to C:\RS, "$(BDS)\include\$(Platform)" on Win64
      // becomes C:\RS\include\Win64. Any macro left, such as a differently cased name, stays in
      // the text, and ParseIncludes later drops those tokens.
      if (!OrigLine.Contains("$("))
        return OrigLine;
      foreach (DictionaryEntry de in Environment.GetEnvironmentVariables())
      {
        string e = "$(" + de.Key.ToString() + ")";
        if (OrigLine.Contains(e))
        {
          OrigLine = OrigLine.Replace(e, de.Value.ToString());
          if (!OrigLine.Contains("$("))
            break;
        }
      }
      if (OrigLine.Contains("$(Platform)"))
        OrigLine = OrigLine.Replace("$(Platform)", Platform);
      if (OrigLine.Contains("$(PLATFORM)"))
        OrigLine = OrigLine.Replace("$(PLATFORM)", Platform);
      if (OrigLine.Contains("$(Config)"))
        OrigLine = OrigLine.Replace("$(Config)", Configuration);
      if (OrigLine.Contains("$(CONFIG)"))
        OrigLine = OrigLine.Replace("$(CONFIG)", Configuration);

      return OrigLine;
    }
  }
}
