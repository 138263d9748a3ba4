namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The Visual Studio part of the page: the settings-file overrides of DialogPage and the
    /// refresh of the error list tool window.
    /// </summary>
    public partial class OptionsPageRegistration
    {
        public override void SaveSettingsToXml(Microsoft.VisualStudio.Shell.Interop.IVsSettingsWriter writer)
        {
        }

        public override void LoadSettingsFromXml(Microsoft.VisualStudio.Shell.Interop.IVsSettingsReader reader)
        {
        }

        private void RefreshErrorListWindow()
        {
            if (ObmeRix.EVBENORErrorList_pane != null) ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
        }
    }
}
