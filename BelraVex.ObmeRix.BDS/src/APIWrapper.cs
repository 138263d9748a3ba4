/*
 * Static bridge that the rest of the analyzer calls for anything IDE-specific, routing each
 * request either to PVSBDSWizard.Wizard or to the Borland Open Tools API. The project-item
 * accessors that query the wizard take a plain object and act only when it is a CPPModuleData; for
 * any other object they return null. The document accessors take a plain object that must be an
 * IOTAModule, and they work on edit view 0 of its current source editor. The class holds no state
 * of its own: window references, flags and project data are all read from the wizard or the IDE on
 * each call.
 */
using System;
using System.IO;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BelraVex.ObmeRix
{
	public class APIWrapper
	{
		public static void RefreshIDEAboutBoxRegistrationInfo() 
			{ PVSBDSWizard.Wizard.RefreshAboutBox(); }
		
		public static void HideEVBENORSearchWindow()
		{
			// The search window may not have been created yet, so it is hidden only when it
			// exists.
			if (PVSBDSWizard.Wizard.SearchWindow != null)
				PVSBDSWizard.Wizard.SearchWindow.Hide();
		
		}

		public static String BaseProjectItemObject_GetPlatformName(object BaseProjectItem)
		{
			CPPModuleData projItem = BaseProjectItem as CPPModuleData;
			if (projItem == null)
				return null;
			return PVSBDSWizard.Wizard.GetBDSPlatformName(projItem);
		}

		public static String BaseProjectItemObject_GetProjectDir(object BaseProjectItem)
		{
			CPPModuleData projItem = BaseProjectItem as CPPModuleData;
			if (projItem == null)
				return null;
			return PVSBDSWizard.Wizard.GetBDSProjectDirectory(projItem);
		}

		/// <summary>
		/// Null for anything that is not a CPPModuleData; otherwise the wizard builds the compiler
		/// command line from the item, CurPlatform and IFileName.
		/// </summary>
		public static String BaseProjectItemObject_GetCompilationParams(object BaseProjectItem, string CurPlatform, string IFileName, PreprocessorEnum preprocessor)
		{
			CPPModuleData projItem = BaseProjectItem as CPPModuleData;
			if (projItem == null)
				return null;
			return PVSBDSWizard.Wizard.GenerateBDSCompilerCommandLine(projItem, CurPlatform, IFileName);
		}

		public static String BaseProjectItemObject_GetProjectName(object BaseProjectItem)
		{
			CPPModuleData projItem = BaseProjectItem as CPPModuleData;
			if (projItem == null)
				return null;
			return PVSBDSWizard.Wizard.GetBDSProjectName(projItem);
		}

		public static bool BaseProjectItemObject_IsCompilerRight(object BaseProjectItem)
		{
			return true;
		}

		public static String BaseProjectItemObject_GetSourceFileName(object BaseProjectItem)
		{
			CPPModuleData projItem = BaseProjectItem as CPPModuleData;
			if (projItem == null)
				return null;
			return PVSBDSWizard.Wizard.GetBDSSourceFileName(projItem);
		}

		/// <summary>
		/// Result codes: -1 when the object is not an IOTAModule, 0 when the module has no source
		/// editor, 1 for the first line, and otherwise the last row of the first edit view, e.g.
		/// 240 for a 240-line file with TheEnd true.
		/// </summary>
		public static int GetDocBorderLineNumber(object IDESpecificDocument, bool TheEnd)
		{
			Borland.Studio.ToolsAPI.IOTAModule document = IDESpecificDocument as Borland.Studio.ToolsAPI.IOTAModule;
			if (document == null)
				return -1;
			Borland.Studio.ToolsAPI.IOTASourceEditor srcEditor = document.CurrentEditor as Borland.Studio.ToolsAPI.IOTASourceEditor;
			if (srcEditor == null)
				return 0;
			if (TheEnd == false)
				return 1;
			return srcEditor.GetEditView(0).Position.LastRow;
		}

		/// <summary>
		/// Reads the caret line from the first edit view; both failure cases give -1, so callers
		/// cannot tell a wrong object from a module without a source editor.
		/// </summary>
		public static int GetCurrentLineNumber(object IDESpecificDocument)
		{
			Borland.Studio.ToolsAPI.IOTAModule document = IDESpecificDocument as Borland.Studio.ToolsAPI.IOTAModule;
			if (document == null)
				return -1;
			Borland.Studio.ToolsAPI.IOTASourceEditor srcEditor = document.CurrentEditor as Borland.Studio.ToolsAPI.IOTASourceEditor;
			if (srcEditor == null)
				return -1;
			return srcEditor.GetEditView(0).CursorPos.Line;
		}

		public static void MoveSelectionToLineInIDEDocument(object IDESpecificDocument, int line)
		{
			Borland.Studio.ToolsAPI.IOTAModule document = IDESpecificDocument as Borland.Studio.ToolsAPI.IOTAModule; 
			if (document == null)
				return;
			Borland.Studio.ToolsAPI.IOTASourceEditor srcEditor = document.CurrentEditor as Borland.Studio.ToolsAPI.IOTASourceEditor;
			if (srcEditor == null)
				return;
			// Paint follows GotoLine so the view is redrawn at the new position straight away.
			srcEditor.GetEditView(0).Position.GotoLine(line);
			srcEditor.GetEditView(0).Paint();
		}

		/// <summary>
		/// Returns null when the object is not a module and an empty string when there is no source
		/// editor or the line is blank, so callers can tell the cases apart.
		/// </summary>
		public static string GetCurrentLineText(object IDESpecificDocument)
		{
			Borland.Studio.ToolsAPI.IOTAModule document = IDESpecificDocument as Borland.Studio.ToolsAPI.IOTAModule;
			if (document == null)
				return null;
			Borland.Studio.ToolsAPI.IOTASourceEditor srcEditor = document.CurrentEditor as Borland.Studio.ToolsAPI.IOTASourceEditor;
			if (srcEditor == null)
				return string.Empty;
			// Selects the caret's line by marking a block from start to end of line, reads it,
			// then Reset drops the block so no selection is left visible; the caret stays at the
			// end of the line.
			srcEditor.GetEditView(0).Position.MoveBOL();
			srcEditor.GetEditView(0).Block.BeginBlock();
			srcEditor.GetEditView(0).Position.MoveEOL();
			srcEditor.GetEditView(0).Block.EndBlock();
			string selectedText = srcEditor.GetEditView(0).Block.Text;
			srcEditor.GetEditView(0).Block.Reset();
			if (!string.IsNullOrEmpty(selectedText))
			{
				// The block text can run past the line break, so it is cut at the first '\n', and
				// TrimEnd(null) removes trailing whitespace including '\r': "  x = 1;\r\n" becomes
				// "  x = 1;".
				if (selectedText.Contains("\n"))
					selectedText = selectedText.Substring(0,selectedText.IndexOf('\n'));
				return selectedText.TrimEnd(null);
			}
			return string.Empty;
		}
		
		public static void EnableCommands(bool Enable)
		{
			// Enabling commands enables the menu items that a run disables, and disabling disables them.
			PVSBDSWizard.Wizard.SetMenuItemsEnabledForRun(Enable == false);
		}

		public static void UpdateEVBENORWindowPaneTitleAndIconForNewMessages()
		{
		}
		
		public static void TemporaryDisableIncrementalAnalysis(IncrementalTempSwitch swch)
		{
			PVSBDSWizard.Wizard.SetIncrementalTempSwitch(swch);		
		}

		public static void NativeIDEStatusBar_SetText(string text)
		{
		}

		public static void NativeIDEStatusBar_MakeProgress(bool Progress, string Text, int completed, int total)
		{
		}

		public static void NativeIDEStatusBar_Clear()
		{
		}

		public static string GetTrialExtensionReturnIconExePath()
		{
			// Builds a full key such as "HKEY_CURRENT_USER\" plus the IDE's base key and reads its
			// "App" value; null when the key or value is missing or not a string.
			string key = Borland.Studio.ToolsAPI.BorlandIDE.OTAService.BaseRegistryKey;
			string app = @Registry.GetValue(Registry.CurrentUser.Name + "\\" + key, "App", null) as string;
			return app;
		}

		public static string GetColorThemeGUID()
		{
			return null;
		}

		public static string GetCurrentEditorSelection()
		{
			return PVSBDSWizard.Wizard.GetCurrentModuleSelection();
		}
		
		public static void OpenCommentWindow()
		{
			PVSBDSWizard.Wizard.ShowEVBENORReportWindow();
		}

		public static void CloseReportWindow()
		{
			if (PVSBDSWizard.Wizard.reportWindow != null)
				PVSBDSWizard.Wizard.reportWindow.Hide();
		}

		public static bool IDEWantsShutDown()
		{
			// ProcessInternalError checks this and reports nothing while the IDE is shutting down.
			return PVSBDSWizard.Wizard.NeedToStopAnalysis_OnShutdownOnly;
		}

		public static void OpenEVBENORSearchWindow()
		{
			// Calls the wizard's menu handler directly, with null sender and arguments.
			PVSBDSWizard.Wizard.ShowEVBENORSearchWindow_Executed(null, null);
		}

		public static string PlaceTODOMArkInCode(ErrorInfo ei)
		{
			return PVSBDSWizard.Wizard.AddTODOtaskMark(ei);
		}

		public static bool PlaceFAMarkInCode(ErrorInfo ei, ProcessLineCommand com)
		{
			return PVSBDSWizard.Wizard.PlaceFalseAlarmMarkInCode(ei, com);
		}

		public static void PlaceFACommentInCode(string CommentToPalce, ErrorInfo ei)
		{
			PVSBDSWizard.Wizard.PlaceFACommentInCode(CommentToPalce, ei);
		}

		public static void OpenFileInIDEAndNavigateTo(string path, int line, int column)
		{
			PVSBDSWizard.Wizard.OpenModuleAndNavigateTo(path, line, column);

		}

		public static bool IsProjectGroupOpen()
		{
			return PVSBDSWizard.Wizard.IsProjectGroupOpen();
		}

		public static void OpenProjectInIDE(string Path)
		{
			PVSBDSWizard.Wizard.OpenProjectGroupInBDS(Path);
		}

		public static string GetIDEVersion()
		{
			return PVSBDSWizard.Wizard.GetBDSRegistryVersion();
		}

		public static void BringEVBENORToolWindowToFront()
		{
			// The IDE's dialog-owner window is brought to the foreground first so that the output
			// window appears in front of other applications.
			Win32.SetForegroundWindow(Borland.Studio.ToolsAPI.BorlandIDE.UIService.GetDialogOwnerWindow().Handle);
			PVSBDSWizard.Wizard.ShowEVBENOROutputWindow();
		}

		public static string GetKeyBindingsForCommand(string Command)
		{
			return string.Empty;
		}

		public static string GetProjectGroupDirectory()
		{
			string projDir = PVSBDSWizard.Wizard.GetProjectGroupDir();
			// With no project group directory known, the process's current directory is used, so
			// callers always get a non-empty path.
			if (string.IsNullOrEmpty(projDir))
				projDir = System.Environment.CurrentDirectory;
			return projDir;
		}

		public static string GetProjectGroupFilename() 
		{ 
			return PVSBDSWizard.Wizard.GetProjectGroupFilename();
		}

		public static void OpenURLInIDEWindow(string url)
		{
			// The URL is handed to the wizard's OpenModule as a module name.
			PVSBDSWizard.Wizard.OpenModule(url);
		}

		/// <summary>
		/// The line is matched by the hashes of its own text and of its neighbours, as produced by
		/// GetHashCodeEVBENOR.
		/// </summary>
		public static bool SearchForLine(UInt32 TargetLineHash_Cur, UInt32 TargetLineHash_Prev, UInt32 TargetLineHash_Next)
		{
			return PVSBDSWizard.Wizard.FindLineInBDSDocument(TargetLineHash_Cur, TargetLineHash_Prev, TargetLineHash_Next);
		}

	}
}
