/*
 * Binds the message-suppression filter list to a settings page. Filters reads and writes the array
 * held in SettingsManager.Instance.Settings, OnApply saves those settings and calls
 * RefreshErrorListWindow, and OnClosed calls Load on SettingsManager. Only the storage hooks are
 * emptied here; the XML save and load methods are not overridden, so the inherited ones stay in
 * effect.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BelraVex.ObmeRix
{
    [Guid("3EF67034-F4B4-4cd5-AC1E-20AE4DF4523D")]
    public partial class OptionsPageMessageSuppression : EVBENOROptionsPage
    {
        [DefaultValue("")]
        [Description("Enter filters here.")]
        public string[] Filters
        {
            // The array reference is passed through unchanged in both directions, and no copy is
            // made here.
            get { return SettingsManager.Instance.Settings.Filters; }
            set { SettingsManager.Instance.Settings.Filters = value; }
        }

        protected override string GetPageName()
        {
            return "Message Suppression";
        }

        #region Default Saving and Loading
        public override void SaveSettingsToStorage()
        {
            // Do nothing since we don't want to use the basic Save/Load page methods.
        }

        public override void LoadSettingsFromStorage()
        {
            // Do nothing since we don't want to use the basic Save/Load page methods.
        }
        #endregion

        #region Overriding OnApply, OnDeactivate, OnClosed, OnActivate

        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            SettingsManager.Instance.Load(String.Empty);
        }

        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
        }

        protected override void OnApply(PageApplyEventArgs e)
        {
            // Saving comes before RefreshErrorListWindow, so the window is refreshed after the
            // filters are stored.
            SettingsManager.Instance.Save(String.Empty);

            RefreshErrorListWindow();
        }
        #endregion

    }
}
