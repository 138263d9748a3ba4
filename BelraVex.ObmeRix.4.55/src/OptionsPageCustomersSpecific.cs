#region Using directives

using System;
using System.ComponentModel;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;

#endregion

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Page of the OptionsDlg dialog box for tuning EVBENOR-Studio settings
    /// that a specific for customer organizations
    /// </summary>
    [Guid("A0CD9204-4816-48A4-AA42-C49F6E27A4F9")]
    public class OptionsPageCustomersSpecific : DialogPage
    {
        #region EVBENOR-Studio options

        /// <summary>
        /// Save the source file after each False Alarm mark
        /// </summary>
        [System.ComponentModel.Description
        (
            "EVBENOR-Studio will save source code file after False Alarm mark. " +
            "If you work on network drive you can disable it to gain speed-up."
        )]
        public bool SaveFileAfterFalseAlarmMark
        {
            get
            {
                // These properties read and write the shared settings object directly. Persisting
                // them is left to the Save calls in the handlers below.
                return SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm;
            }
            set
            {
                SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm = value;
            }
        }

        /// <summary>
        /// Check the source file during specified time
        /// </summary>
        [System.ComponentModel.Description
        (
            "Abort diagnostics of current file if it has been analyzed more time then specified. " +
            "Avoid changing this option before consulting with documentation."
        )]
        public AnalysisTimeout AnalysisTimeout
        {
            // The timeout passes through unchanged, with no range check here.
            get
            {
                return SettingsManager.Instance.Settings.AnalysisTimeout;
            }
            set
            {
                SettingsManager.Instance.Settings.AnalysisTimeout = value;
            }
        }

        /// <summary>
        /// Start with the default folder pattern which save/load log dialogs show
        /// </summary>
        [System.ComponentModel.Description
        (
            "Save\\Load log dialogs will use the folder containing current solution as ther initial " +
            "directory. Changing this option will make the dialogs remember the last selected folder."
        )]
        public bool UseSolutionFolderAsInitial
        {
            get 
            {
                return SettingsManager.Instance.Settings.UseSolutionFolderAsInitial; 
            }
            set
            {
                SettingsManager.Instance.Settings.UseSolutionFolderAsInitial = value;
            }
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
        /// Left empty so the base class does not reload values through these setters. These
        /// settings are owned by the shared manager.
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

        /// Called when the dll loaded or dialog shown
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
            // Save is called with an empty argument, as on every options page, both on close and
            // on deactivation.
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
            // Only the options panel is refreshed, and the error list is left as is. With no pane,
            // nothing is refreshed.
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
            }
        }
    }

}
