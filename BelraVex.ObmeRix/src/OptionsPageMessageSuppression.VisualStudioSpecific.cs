using Microsoft.VisualStudio.Shell.Interop;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The Visual Studio part of the page: the settings-file overrides of DialogPage and the
    /// refresh of the error list tool window.
    /// </summary>
    public partial class OptionsPageMessageSuppression
    {
        public override void SaveSettingsToXml(IVsSettingsWriter writer)
        {
            // Do nothing since we don't want to use the basic Save/Load page methods.
        }

        public override void LoadSettingsFromXml(IVsSettingsReader reader)
        {
        }

        private void RefreshErrorListWindow()
        {
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshErrorList();
                ObmeRix.EVBENORErrorList_pane.control.DumpTestData();
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
            }
        }
    }
}
