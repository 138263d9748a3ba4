namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The RAD Studio part of the page: the error list is the plug-in's DynamicErrorList.
    /// </summary>
    public partial class OptionsPageMessageSuppression
    {
        private void RefreshErrorListWindow()
        {
            if (DynamicErrorList.Instance != null)
            {
                DynamicErrorList.Instance.RefreshErrorList();
                DynamicErrorList.Instance.DumpTestData();
                DynamicErrorList.Instance.RefreshOptionsPanel();
            }
        }
    }
}
