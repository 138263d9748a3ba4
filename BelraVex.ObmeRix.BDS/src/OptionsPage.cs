/*
 * Gives two option pages whose properties read and write fields of the shared object at
 * SettingsManager.Instance.Settings, so neither page keeps state of its own and a value set here
 * is what the rest of the program reads. Each page returns its title from GetPageName, and each
 * property's Description text is the help shown with it. Most properties pass values straight
 * through; ThreadCount repairs non-positive counts and warns on high ones, and TraceMode also
 * hands the new mode to TraceGuard at once.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The fixed Guid attribute gives this page class an identity that does not change between
    /// builds.
    /// </summary>
    [Guid("00EC0C87-B36C-479b-8479-7D570CCAE645")]
    public class OptionsPageCommon : EVBENOROptionsPage
    {
        /// <summary>
        /// Returns the title string for this page to the base class through this override.
        /// </summary>
        protected override string GetPageName()
        {
            return "Common Analyzer Settings";
        }
        
        /// <summary>
        /// The getter and setter pass the enum value through unchanged, with no range check.
        /// </summary>
        [Description("EVBENOR-Studio will only analyze files which had been modified durring this time interval")]
        public FileModifIntervals CheckOnlyFilesModified
        {
            get { return SettingsManager.Instance.Settings.ModifInterval; }
            set { SettingsManager.Instance.Settings.ModifInterval = value; }
        }

        [Description("EVBENOR-Studio can check for new releases on www.analyzer-vendor.example site.")]
        public bool CheckForNewVersions
        {
            get { return SettingsManager.Instance.Settings.CheckForNewVersions; }
            set { SettingsManager.Instance.Settings.CheckForNewVersions = value; }
        }

        [Description("Enter the number of threads to be used for analysis. Number of processor cores is recommended by default.")]
        public int ThreadCount
        {
            get { 
                // A stored count of zero or less is replaced and written back on first read, so
                // callers never get a non-positive count. For example, a stored 0 on an 8-core
                // machine becomes 8 and stays 8 in the settings.
                if (SettingsManager.Instance.Settings.ThreadCount <= 0)
                {
                    SettingsManager.Instance.Settings.ThreadCount = Math.Max(1,System.Environment.ProcessorCount);
                }
                return SettingsManager.Instance.Settings.ThreadCount;
            }
            set { 
                // A count above the core count shows a warning built from the MaxThread resource
                // and the core count, then stores the requested value anyway. For example, 16 on 8
                // cores warns with 8 and keeps 16.
                if (value > System.Environment.ProcessorCount) 
                {
                    string message = string.Format(Resources.MaxThread, System.Environment.ProcessorCount);
                    Utility.WarningMessage(message);
                    SettingsManager.Instance.Settings.ThreadCount = value;
                    return;
                }
                // Zero or negative input falls back to the core count, at least 1. For example, -3
                // on 4 cores stores 4. Returning early keeps the final assignment from storing the
                // bad value.
                if (value <= 0)
                {
                    SettingsManager.Instance.Settings.ThreadCount = Math.Max(1, System.Environment.ProcessorCount);
                    return;
                }
                SettingsManager.Instance.Settings.ThreadCount = value;              
            }
        }

        [Description("If you set this option to false then the analyzer will generate command files for running the analysis from ouside IDE through the command line.")]
        public bool RemoveIntermediateFiles
        {
            get { return SettingsManager.Instance.Settings.RemoveIntermediateFiles; }
            set { SettingsManager.Instance.Settings.RemoveIntermediateFiles = value; }
        }

        [Description("EVBENOR-Studio can notify you about analysis events through tray icon popup messages.")]
        public bool ShowTrayIcon
        {
            get { return SettingsManager.Instance.Settings.ShowEVBENORTrayIcon; }
            set { SettingsManager.Instance.Settings.ShowEVBENORTrayIcon = value; }
        }

        [Description("EVBENOR-Studio will save it's tracing output to 'AppData\\EVBENOR-Studio\\EVBENORTrace.log'")]
        public TraceMode TraceMode
        {
            get { return SettingsManager.Instance.Settings.TraceModeEVBENOR; }
            set { 
                // The setting is stored first, then TraceGuard is switched, so tracing changes at
                // once rather than waiting for the setting to be read again.
                SettingsManager.Instance.Settings.TraceModeEVBENOR = value;
                TraceGuard.SetTraceMode(value);
            }
        }

        [Description("When incremental analysis starts, automatically switch to this level of display depth for incremental analysis results in the Output window.")]
        public IncrementalDepthLevels IncrementalResultsDisplayDepth
        {
            get { return SettingsManager.Instance.Settings.IncrementalDepthLevel; }
            set { SettingsManager.Instance.Settings.IncrementalDepthLevel = value; }
        }

        [Description("This command line will be used to launch the specified external tool. The following formatting parameters can be used: \r\n%message: EVBENOR-Studio diagnostic message; \r\n%code: diagnostic message error code; \r\n%filepath: full path to the file containing the diagnostic message; \r\n%filename: filename only; \r\n%line: number of the line containing the error;%project: project containing the file; \r\n%comment: a user-defined comment (an editor dialog window will be displayed if this parameter is utilized, containing the text which is currently selected in VS code editor);")]
        public String ExternalToolCommandLine
        {
            get { return SettingsManager.Instance.Settings.ExternalToolCommandLine; }
            set { SettingsManager.Instance.Settings.ExternalToolCommandLine = value; }
        }

        [Description("An external tool to be started with the \"Send to External tool\" menu command. For example, this can be a bugtracker client or an editor.")]
        public String ExternalToolPath
        {
            get { return SettingsManager.Instance.Settings.ExternalToolPath; }
            set { SettingsManager.Instance.Settings.ExternalToolPath = value; }
        }

    }

    /// <summary>
    /// This page uses the same pattern as the common page, with its own fixed Guid and title.
    /// </summary>
    [Guid("A0CD9204-4816-48A4-AA42-C49F6E27A4F9")]
    public class OptionsPageCustomersSpecific : EVBENOROptionsPage
    {
        protected override string GetPageName()
        {
            return "Customers Specific Settings";
        }

        [Description("EVBENOR-Studio will save source code file after False Alarm mark. If you work on network drive you can disable it to gain speed-up.")]
        public bool SaveFileAfterFalseAlarmMark
        {
            // Writes go straight to the shared settings, so a change here takes effect the next
            // time a file is marked as a false alarm.
            get { return SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm; }
            set { SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm = value; }
        }

        [Description("Abort diagnostics of current file if it has been analyzed more time then specified. Avoid changing this option before consulting with documentation.")]
        public AnalysisTimeout AnalysisTimeout
        {
            get { return SettingsManager.Instance.Settings.AnalysisTimeout; }
            set { SettingsManager.Instance.Settings.AnalysisTimeout = value; }
        }

        [Description("Save\\Load log dialogs will use the folder containing current project group file as ther initial directory. Changing this option will make the dialogs remember the last selected folder.")]
        public bool UseProjectGroupFolderAsInitial
        {
            get { return SettingsManager.Instance.Settings.UseSolutionFolderAsInitial; }
            set { SettingsManager.Instance.Settings.UseSolutionFolderAsInitial = value; }
        }

        [Description("When using 'Mark as False Alarm' function, EVBENOR-Studio can insert a comment (single or multi line) into your code on the line preceding the line with a diagnostic message being marked. You can also use system environmental variables (%name%) inside the comment's body. %PVSMESSAGE% variable can be used to insert the text of the diagnostic message itself into the comment.")]
        public string[] FalseAlarmComment
        {
            // The getter and setter pass the array through with no check for null or empty
            // entries.
            get { return SettingsManager.Instance.Settings.FalseAlarmComment; }
            set { SettingsManager.Instance.Settings.FalseAlarmComment = value; }
        }
    }
}
