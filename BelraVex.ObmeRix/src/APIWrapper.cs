/*
 * Maps the shared engine's IDE-neutral calls onto Visual Studio and keeps no state of its own.
 * Project-item members cast their argument to EnvDTE.ProjectItem and pass it to
 * ObmeRix.AppInstance. Status-bar members drive DTE.StatusBar, and window members go through the
 * package or its panes. Document members cast to EnvDTE.TextDocument and read it directly. The
 * ObmeRix statics they use are read at call time, so they must already be set when the engine
 * calls in.
 */
using System;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.VCProjectEngine;

namespace BelraVex.ObmeRix
{
	/// <summary>
	/// The IDE layer the shared engine calls, Visual Studio flavour (the RAD Studio plug-in holds its own,
	/// with the same members). A "project item object" is an EnvDTE.ProjectItem here; the members
	/// that take one return null for anything else, as the RAD Studio ones do.
	/// </summary>
	public static class APIWrapper
	{
		public static String BaseProjectItemObject_GetSourceFileName(object BaseProjectItem)
		{
			// The "as" cast gives null instead of throwing, so any object that is not a
			// ProjectItem returns null here rather than an exception.
			ProjectItem projItem = BaseProjectItem as ProjectItem;
			if (projItem == null)
				return null;
			return ObmeRix.AppInstance.GetSourceFilename(projItem);
		}

		public static String BaseProjectItemObject_GetProjectName(object BaseProjectItem)
		{
			ProjectItem projItem = BaseProjectItem as ProjectItem;
			if (projItem == null)
				return null;
			return ObmeRix.AppInstance.GetProjectName(projItem);
		}

		public static String BaseProjectItemObject_GetProjectDir(object BaseProjectItem)
		{
			ProjectItem projItem = BaseProjectItem as ProjectItem;
			if (projItem == null)
				return null;
			return ObmeRix.AppInstance.GetVCProjectDir(projItem);
		}

		public static String BaseProjectItemObject_GetPlatformName(object BaseProjectItem)
		{
			ProjectItem projItem = BaseProjectItem as ProjectItem;
			if (projItem == null)
				return null;
			return ObmeRix.AppInstance.GetPlatformName(projItem);
		}

		/// <summary>
		/// The preprocessor command line (cl-params) for the file in its active configuration;
		/// null when the item is not a VC file or that configuration cannot be read.
		/// </summary>
		public static String BaseProjectItemObject_GetCompilationParams(object BaseProjectItem, string CurPlatform, string IFileName, PreprocessorEnum preprocessor)
		{
			ProjectItem projItem = BaseProjectItem as ProjectItem;
			if (projItem == null)
				return null;
			// The item must also wrap a VCFile, so items from other project types return null
			// before any configuration is looked up.
			VCFile vcFile = projItem.Object as VCFile;
			if (vcFile == null)
				return null;
			VCFileConfiguration fileConfiguration = ObmeRix.AppInstance.GetVCFileConfiguration(projItem, vcFile);
			if (fileConfiguration == null)
				return null;
			// Only the Clang path uses IFileName, as the -o output path, and CurPlatform, to
			// choose the architecture macros. Visual C++ output ignores both.
			return ObmeRix.AppInstance.GenerateCompilerCommandLine(projItem, fileConfiguration, CurPlatform, IFileName, preprocessor);
		}

		public static bool BaseProjectItemObject_IsCompilerRight(object BaseProjectItem)
		{
			ProjectItem projItem = BaseProjectItem as ProjectItem;
			if (projItem == null)
				return false;
			return ObmeRix.AppInstance.IsCompilerRight(projItem);
		}

		public static bool IDEWantsShutDown()
		{
			return ObmeRix.AppInstance.VisualStudioWantShutdown();
		}

		public static string GetProjectGroupFilename()
		{
			return ObmeRix.AppInstance.GetSolutionName();
		}

		public static string GetProjectGroupDirectory()
		{
			return ObmeRix.AppInstance.GetSolutionDirectory();
		}

		public static string GetIDEVersion()
		{
			return ObmeRix.AppInstance.GetDTEVersion();
		}

		public static bool IsProjectGroupOpen()
		{
			return ObmeRix.AppInstance.IsSolutionOpen();
		}

		public static void NativeIDEStatusBar_SetText(string text)
		{
			ObmeRix.DTE.StatusBar.Text = text;
		}

		public static void NativeIDEStatusBar_MakeProgress(bool Progress, string Text, int completed, int total)
		{
			// While Progress is true the bar shows completed out of total, so 3 of 12 fills a
			// quarter. Passing false removes the meter.
			ObmeRix.DTE.StatusBar.Progress(Progress, Text, completed, total);
		}

		public static void NativeIDEStatusBar_Clear()
		{
			ObmeRix.DTE.StatusBar.Clear();
		}

		public static void UpdateEVBENORWindowPaneTitleAndIconForNewMessages()
		{
			// Nothing is updated until the error-list pane has been created.
			if (ObmeRix.EVBENORErrorList_pane != null) {
				// Row 0 of the grid is not a message. Count 2 means one message and uses the singular
				// caption; Count 5 shows 4.
				ObmeRix.EVBENORErrorList_pane.BitmapIndex = 10;
				if (ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows.Count == 2) {
					ObmeRix.EVBENORErrorList_pane.Caption = ObmeRix.EVBENORErrorList_pane.NominalCaption + " " + Resources.NewMessagesInEVBENORWindow_one;
				} else {
					ObmeRix.EVBENORErrorList_pane.Caption = ObmeRix.EVBENORErrorList_pane.NominalCaption + " " + string.Format (Resources.NewMessagesInEVBENORWindow, ObmeRix.EVBENORErrorList_pane.control.EVBENORErrorList.Rows.Count - 1);
				}
			}
		}

		public static void TemporaryDisableIncrementalAnalysis(IncrementalTempSwitch swch)
		{
			ObmeRix.SetIncrementalTempSwitch(swch);
		}

		public static void BringEVBENORToolWindowToFront()
		{
			ObmeRix.AppInstance.BringEVBENORToolWindowToFront();
		}

		public static void HideEVBENORSearchWindow()
		{
			if (ObmeRix.EVBENORSearch_Pane == null)
				return;
			// If the pane has no window frame, the cast gives null and nothing is hidden.
			IVsWindowFrame windowFrame = ObmeRix.EVBENORSearch_Pane.Frame as IVsWindowFrame;
			if (windowFrame != null)
				ErrorHandler.ThrowOnFailure(windowFrame.Hide());
		}

		public static void OpenCommentWindow()
		{
			ObmeRix.Package.ShowDynamicReportWIndow();
		}

		public static void CloseReportWindow()
		{
			ObmeRix.Package.HideReportWindow();
		}

		/// <summary>
		/// Nothing to keep in Visual Studio: it asks IVsInstalledProduct.ProductDetails for the
		/// About box's text each time the About box opens.
		/// </summary>
		public static void RefreshIDEAboutBoxRegistrationInfo()
		{
		}

		public static void PlaceFACommentInCode(string CommentToPalce, ErrorInfo ei)
		{
			ObmeRix.AppInstance.PlaceFACommentInCode(CommentToPalce, ei);
		}

		public static void EnableCommands(bool Enable)
		{
			CommandManager.EnableCommands(Enable);
		}

		public static void OpenEVBENORSearchWindow()
		{
			ObmeRix.Package.ShowDynamicSearchWIndow(null, null);
		}

		public static string PlaceTODOMArkInCode(ErrorInfo ei)
		{
			return ObmeRix.AppInstance.AddTODOtaskMark(ei);
		}

		public static bool PlaceFAMarkInCode(ErrorInfo ei, ProcessLineCommand com)
		{
			return ObmeRix.AppInstance.ProcessMarkErrorInfo(ei, com);
		}

		public static void OpenFileInIDEAndNavigateTo(string path, int line, int column)
		{
			ObmeRix.AppInstance.OpenDocumentAndNavigateTo(path, line, column);
		}

		public static bool SearchForLine(UInt32 TargetLineHash_Cur, UInt32 TargetLineHash_Prev, UInt32 TargetLineHash_Next)
		{
			return ObmeRix.AppInstance.FindLineInMSVSDocument(TargetLineHash_Cur, TargetLineHash_Prev, TargetLineHash_Next);
		}

		/// <summary>
		/// First or last line of an EnvDTE.TextDocument; -1 for anything else.
		/// </summary>
		public static int GetDocBorderLineNumber(object IDESpecificDocument, bool TheEnd)
		{
			TextDocument document = IDESpecificDocument as TextDocument;
			if (document == null)
				return -1;
			// EnvDTE text points count lines from 1, so the start line of a document is 1 and the
			// end line is its last line.
			return TheEnd ? document.EndPoint.Line : document.StartPoint.Line;
		}

		public static int GetCurrentLineNumber(object IDESpecificDocument)
		{
			TextDocument document = IDESpecificDocument as TextDocument;
			if (document == null)
				return -1;
			// CurrentLine is the 1-based line holding the caret's active point.
			return document.Selection.CurrentLine;
		}

		public static void MoveSelectionToLineInIDEDocument(object IDESpecificDocument, int line)
		{
			TextDocument document = IDESpecificDocument as TextDocument;
			if (document == null)
				return;
			// Passing false moves the caret to the start of the line without selecting the line.
			document.Selection.GotoLine(line, false);
		}

		public static string GetCurrentLineText(object IDESpecificDocument)
		{
			TextDocument document = IDESpecificDocument as TextDocument;
			if (document == null)
				return null;
			EditPoint editPoint = document.StartPoint.CreateEditPoint();
			editPoint.LineDown(document.Selection.CurrentLine - 1);
			// LineLength counts from the edit point, which is at the start of the line, so this
			// returns the whole line without its line break.
			return editPoint.GetText(editPoint.LineLength);
		}
	}
}
