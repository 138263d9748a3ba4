/*
 * Exposes the analyzer's general options as properties of a settings page, each reading and
 * writing a field of the shared SettingsManager.Instance.Settings object instead of keeping values
 * of its own. Because of this, an edit lands in that shared object as soon as a setter runs.
 * OnApply then saves the object through SettingsManager and asks the error list pane, when one
 * exists, to refresh its options panel, while OnClosed calls Load on SettingsManager. The base
 * storage and XML save and load hooks are overridden with empty bodies, so persistence goes only
 * through those SettingsManager calls. ThreadCount is the only property that normalizes its value,
 * and TraceMode also pushes its value to TraceGuard.
 */
using System;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Resources;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BelraVex.ObmeRix
{
    [Guid("00EC0C87-B36C-479b-8479-7D570CCAE645")]
    public class OptionsPageCommon : EVBENOROptionsPage
    {
        protected override string GetPageName()
        {
            return "Common Analyzer Settings";
        }

        /// <summary>
        /// The Description text on each property is the help string a property grid shows for that
        /// option, and the accessors pass straight through to the matching Settings field.
        /// </summary>
        [Description("EVBENOR-Studio will only analyze files which had been modified durring this time interval")]
        public FileModifIntervals CheckOnlyFilesModified
        {
            get
            {
                return SettingsManager.Instance.Settings.ModifInterval;
            }
            set
            {
                SettingsManager.Instance.Settings.ModifInterval = value;
            }
        }

        [Description("EVBENOR-Studio can check for new releases on www.analyzer-vendor.example site.")]
        public bool CheckForNewVersions
        {
            get { return SettingsManager.Instance.Settings.CheckForNewVersions; }
            set { SettingsManager.Instance.Settings.CheckForNewVersions = value; }
        }

        [Description("Enter the number of threads to be used for analysis. " +
                     "Number of processor cores is recommended by default.")]
        public int ThreadCount
        {
            get
            {
                // A stored count of zero or less is replaced here and written back, so reading the
                // property also repairs the stored value; for example, on a machine with 8 logical
                // processors a stored 0 becomes 8.
                if (SettingsManager.Instance.Settings.ThreadCount <= 0)
                {
                    // Math.Max keeps the result at 1 or more even if ProcessorCount reported less.
                    SettingsManager.Instance.Settings.ThreadCount = Math.Max(1,
                        Environment.ProcessorCount);
                }
                return SettingsManager.Instance.Settings.ThreadCount;
            }
            set
            {
                // There are three cases. With 8 logical processors, 16 shows a warning built from
                // the MaxThread resource and the number 8, yet 16 is still stored. A value of -3
                // or 0 stores 8. A value of 4 is stored as given.
                if (value > Environment.ProcessorCount)
                {
                    string message = string.Format(Resources.MaxThread, 
                        Environment.ProcessorCount);
                    Utility.WarningMessage(message);
                    SettingsManager.Instance.Settings.ThreadCount = value;
                }
                else if (value <= 0)
                {
                    SettingsManager.Instance.Settings.ThreadCount = Math.Max(1,
                        Environment.ProcessorCount);
                }
                else
                {
                    SettingsManager.Instance.Settings.ThreadCount = value;
                }
            }
        }

        [Description("The analyzer can use Microsoft Visual C++ compiler (cl.exe) or Clang (clang.exe) for source file preprocessing.")]
        public PreprocessorEnum Preprocessor
        {
            get
            {
                return SettingsManager.Instance.Settings.Preprocessor;
            }
            set
            {
                SettingsManager.Instance.Settings.Preprocessor = value;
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
            set
            {
                SettingsManager.Instance.Settings.ShowEVBENORTrayIcon = value;
            }
        }

        [Description("EVBENOR-Studio will save it's tracing output to 'AppData\\EVBENOR-Studio\\EVBENORTrace.log'")]
        public TraceMode TraceMode
        {
            get { return SettingsManager.Instance.Settings.TraceModeEVBENOR; }
            set 
            {
                SettingsManager.Instance.Settings.TraceModeEVBENOR = value;
                // Besides storing the mode, the setter hands it to TraceGuard at once, so tracing
                // follows the new mode as soon as the grid sets it, before OnApply saves anything.
                TraceGuard.SetTraceMode(value);
            }
        }

        [Description("When incremental analysis starts, automatically switch to this level of display depth for incremental analysis results in the Output window.")]
        public IncrementalDepthLevels IncrementalResultsDisplayDepth
        {
            get { return SettingsManager.Instance.Settings.IncrementalDepthLevel; }
            set { SettingsManager.Instance.Settings.IncrementalDepthLevel = value; }
        }
        
        /// <summary>
        /// The placeholders listed in this help text are plain text inside the stored string, and
        /// this property neither checks nor expands them.
        /// </summary>
        [Description("This command line will be used to launch the specified external tool. "
            + "The following formatting parameters can be used: " +
            "\r\n%message: EVBENOR-Studio diagnostic message; " +
            "\r\n%code: diagnostic message error code; " +
            "\r\n%filepath: full path to the file containing the diagnostic message; " +
            "\r\n%filename: filename only; " +
            "\r\n%line: number of the line containing the error;" +
            "%project: project containing the file; " +
            "\r\n%comment: a user-defined comment (an editor dialog window will be displayed if this parameter is utilized, containing the text which is currently selected in VS code editor);"
        )]
        public string ExternalToolCommandLine
        {
            get { return SettingsManager.Instance.Settings.ExternalToolCommandLine; }
            set { SettingsManager.Instance.Settings.ExternalToolCommandLine = value; }
        }

        [Description("An external tool to be started with the \"Send to External tool\" menu command. " +
                "For example, this can be a bugtracker client or an editor.")]
        public string ExternalToolPath
        {
            get { return SettingsManager.Instance.Settings.ExternalToolPath; }
            set { SettingsManager.Instance.Settings.ExternalToolPath = value; }
        }

        #region Default Saving and Loading
        public override void SaveSettingsToStorage()
        {
            // Do nothing since we don't want to use the basic Save/Load page methods
        }

        public override void LoadSettingsFromStorage()
        {
            // Do nothing since we don't want to use the basic Save/Load page methods.
        }

        public override void SaveSettingsToXml(IVsSettingsWriter writer)
        {
            // Do nothing since we don't want to use the basic Save/Load page methods.

        }

        /// <summary>
        /// Left empty like the three overrides above, so the inherited XML import does not run for
        /// this page, and values are saved only through SettingsManager.Save in OnApply.
        /// </summary>
        public override void LoadSettingsFromXml(IVsSettingsReader reader)
        {
        }
        #endregion

        #region Overriding OnApply, OnDeactivate, OnClosed, OnActivate

        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Calls Load on SettingsManager when the page closes, as the counterpart to the Save
            // in OnApply; the setters have already written any edits into the shared Settings
            // object before either call.
            SettingsManager.Instance.Load(String.Empty);
        }

        /// <summary>
        /// Empty and without a base call, so leaving the page runs no base deactivation logic and
        /// never sets e.Cancel.
        /// </summary>
        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
        }

        protected override void OnApply(PageApplyEventArgs e)
        {
            // Save runs before the refresh so that the options panel is refreshed after the shared
            // settings are stored. EVBENORErrorList_pane can be null when that pane does not
            // exist, which is why it is checked, and base.OnApply is not called.
            SettingsManager.Instance.Save(String.Empty);
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
            }
        }
        #endregion

    }
}
