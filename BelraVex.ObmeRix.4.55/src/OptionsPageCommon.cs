#region Using directives

using System;
using System.Drawing.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;
using System.ComponentModel;

#endregion

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Page of the "Tools\Options..." command for static analyzer settings.
    /// </summary>
    [Guid("00EC0C87-B36C-479b-8479-7D570CCAE645")]
    public class OptionsPageCommon : DialogPage
    {
        #region Analyzer options

        /// <summary>
        /// Files processing time interval:
        /// None, Hour, Day, Week, Month
        /// </summary>
        [System.ComponentModel.Description
        (
            "EVBENOR-Studio will only analyze files which had been modified durring this time interval"
        )]
        public FileModifIntervals CheckOnlyFilesModified
        {
            get
            { return SettingsManager.Instance.Settings.ModifInterval; }
            set
            { SettingsManager.Instance.Settings.ModifInterval = value; }
        }

        /// <summary>
        /// Check for new versions
        /// </summary>
        [System.ComponentModel.Description
        (
            "EVBENOR-Studio can check for new releases on www.analyzer-releases.example site."
        )]
        public bool CheckForNewVersions
        {
            get
            {
                return SettingsManager.Instance.Settings.CheckForNewVersions;
            }
            set
            {
                SettingsManager.Instance.Settings.CheckForNewVersions = value;
            }
        }

        /// <summary>
        /// Number of threads used for analysis
        /// </summary>
        [System.ComponentModel.Description
        (
            "Enter the number of threads to be used for analysis. " +
            "Number of processors minus 1 is recommended by default."
        )]
        public int ThreadCount
        {
            get
            {
                // A stored count of zero or less is replaced on read by the processor count minus
                // one, never below 1. For example, 8 processors give 7 and 1 processor gives 1.
                // The replacement is written back into the settings.
                if (SettingsManager.Instance.Settings.ThreadCount <= 0)
                {
                    SettingsManager.Instance.Settings.ThreadCount =
                        Math.Max(1, Environment.ProcessorCount - 1);
                }
                return SettingsManager.Instance.Settings.ThreadCount;
            }
            set 
            {
                // The expected range is 1 to Environment.ProcessorCount. Outside it the user only
                // gets a warning, and the value is stored either way. A value of zero or less is
                // replaced on the next read.
                if (value > Environment.ProcessorCount || value <= 0)
                {
                    // Resources.MaxThread is a format string whose {0} receives the processor
                    // count.
                    string message = String.Format(Resources.MaxThread, Environment.ProcessorCount);
                    Utility.WarningMessage(message);
                    SettingsManager.Instance.Settings.ThreadCount = value;
                }
                else
                {
                    SettingsManager.Instance.Settings.ThreadCount = value;
                }
            }
        }

        /// <summary>
        /// Preprocessor selection (Visual C++ or Clang)
        /// </summary>
        [System.ComponentModel.Description
        (
            "The analyzer can use Microsoft Visual C++ compiler (cl.exe) or " +
            "Clang (clang.exe) for source file preprocessing."
        )]
        public PreprocessorEnum Preprocessor
        {
            get
            { return SettingsManager.Instance.Settings.Preprocessor; }
            set
            { SettingsManager.Instance.Settings.Preprocessor = value; }
        }

        /// <summary>
        /// Remove temporary files after analysis
        /// </summary>
        [System.ComponentModel.Description
        (
            "If you set this option to false then the analyzer will generate command files for running " +
            "the analysis outside Visual Studio from command line."
        )]
        public bool RemoveIntermediateFiles
        {
            get { return SettingsManager.Instance.Settings.RemoveIntermediateFiles; }
            set { SettingsManager.Instance.Settings.RemoveIntermediateFiles = value; }
        }
        
        /// <summary>
        /// Show tray icon popup messages about analysis events
        /// </summary>
        [System.ComponentModel.Description
        (
            "EVBENOR-Studio can notify you about analysis events through tray icon popup messages."
        )]
        public bool ShowTrayIcon
        {
            get { return SettingsManager.Instance.Settings.ShowEVBENORTrayIcon; }
            set { SettingsManager.Instance.Settings.ShowEVBENORTrayIcon = value; }
        }

        #endregion

        #region Dialog Page handlers

        /// <summary>
        /// Called when Cancel button is clicked (Not overriden)
        /// </summary>
        public override void SaveSettingsToStorage()
        {
        }
        /// <summary>
        /// Left empty so the base class does not push stored values back through these setters.
        /// These settings are persisted only by SettingsManager.Save.
        /// </summary>
        public override void LoadSettingsFromStorage()
        {
        }
        /// <summary>
        /// Called when selecting "Export Settings" from the Tools\Import and Export Settings... menu
        /// </summary>
        /// <param name="writer">Pointer to the settings interface</param>
        public override void SaveSettingsToXml(IVsSettingsWriter writer)
        {
        }
        /// <summary>
        /// Called when selecting "Import Settings" from the Tools\Import and Export Settings... menu
        /// </summary>
        /// <param name="reader">Pointer to the settings interface</param>
        public override void LoadSettingsFromXml(IVsSettingsReader reader)
        {
        }
        #endregion

        /// Called when the dll loaded or the OptionsDlg dialog is shown
        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        /// <summary>
        /// Called when the OptionDlg dialog is closed
        /// </summary>
        /// <param name="e">Information about the event</param>
        protected override void OnClosed(EventArgs e)
        {
            // Saving here and on deactivation covers both closing the dialog and switching to
            // another page.
            SettingsManager.Instance.Save(string.Empty);
        }

        /// <summary>
        /// Called when the tab item loses activation
        /// </summary>
        /// <param name="e">Information about the event</param>
        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
            SettingsManager.Instance.Save(string.Empty);
        }

        /// <summary>
        /// Called when the OK button of the OptionDlg dialog is clicked
        /// </summary>
        /// <param name="e">Information about the event</param>
        protected override void OnApply(DialogPage.PageApplyEventArgs e)
        {
            // The pane may be null. Only the options panel is refreshed, not the error list.
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
            }
        }
    }
}
