#region Using directives

using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;
using System.ComponentModel;

#endregion

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Page of the OptionsDlg dialog box that designates output messages filters
    /// </summary>
    [Guid("3EF67034-F4B4-4cd5-AC1E-20AE4DF4523D")]
    public class OptionsPageMessageSuppression : DialogPage
    {
        #region EVBENOR-Studio options

        /// <summary>
        /// Error list filters for filtering certain messages
        /// </summary>
        [System.ComponentModel.Description("Enter filters here.")]
        [System.ComponentModel.DefaultValue("")]
        public string[] Filters
        {
            // Filters are stored exactly as entered, with no validation, and reach the shared
            // settings immediately.
            get { return SettingsManager.Instance.Settings.Filters; }
            set { SettingsManager.Instance.Settings.Filters = value; }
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
        /// Left empty so the base class does not reload stored values through the Filters setter.
        /// Persistence belongs to the shared manager.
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
            // Saving happens here and on deactivation, because the storage overrides above do
            // nothing.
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
            // The pane may be null. This page refreshes both the error list and the options panel.
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshErrorList();
                ObmeRix.EVBENORErrorList_pane.control.DumpTestData();
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
            }
        }
    }
}
