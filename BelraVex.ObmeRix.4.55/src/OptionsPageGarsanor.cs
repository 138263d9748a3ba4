#region Using directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;

#endregion

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Page of the "Tools\Options..." command for EVBENOR-Studio settings that determine 
    /// 64-bit analysis
    /// </summary>
    [Guid("BAF3A8B3-E862-41ef-BCA0-B7D33930A513")]
    public class OptionsPageGarsanor : DialogPage
    {
        #region Private methods

        /// <summary>
        /// SafeTypes is a space-separated, upper-case list that ends with exactly one space after
        /// this call, so each name can be found as "NAME ". enable true removes the name, false
        /// adds it. Example: "STL QT " with STL enabled becomes " QT " and then "QT ".
        /// </summary>
        private void ChangeInTypes(ref string types, string name, bool enable)
        {
            // Names are compared upper-case, matching the form stored in the list.
            name = name.ToUpper();
            bool exist = FindInSafeTypes(types, name);

            if (exist)
            {
                if (enable)
                {
                    // Removes every occurrence of the text. The spaces left behind are collapsed
                    // by the normalisation below.
                    types = types.Replace(name, string.Empty);
                }
            }
            else
            {
                if (!enable)
                {
                    // Appending to an empty list gives " QT", which the steps below turn into "QT
                    // ".
                    types = types + " " + name;
                }
            }

            // Trim, add one trailing space, then collapse doubled spaces, keeping the "NAME " form
            // that FindInSafeTypes relies on.
            types = types.Trim();
            types = types + " ";
            types = types.Replace("  ", " ");
        }

        /// <summary>
        /// Change list of class names, with which the analyzer will work as if with safe ones.
        /// </summary>
        /// <param name="name">Class name (STL, Qt, etc)</param>
        /// <param name="enable">Exclude "name" from ignore list if this parameter is true, include "name" into ignore list otherwise.</param>
        public void ChangeInTypes(string name, bool enable)
        {
            // Passed by ref so the normalised string is written straight back into the shared
            // settings.
            ChangeInTypes(ref SettingsManager.Instance.Settings.SafeTypes, name, enable);
        }
        private bool FindInSafeTypes(string types, string name)
        {
            // Analyzer will work as with unsafe classname is class name isn't in safe list
            return types.Contains(name.ToUpper() + " ");
        }
        /// <summary>
        /// Inverted: returns true when the name is absent from the safe list, which the check boxes
        /// below show as enabled.
        /// </summary>
        private bool FindInTypes(string name)
        {
            return !FindInSafeTypes(SettingsManager.Instance.Settings.SafeTypes, name);
        }
        #endregion

        #region EVBENOR-Studio options

        /// <summary>
        /// I32LL/I64LL model selection that should be used during analysis 
        /// </summary>
        [Category("Misc.")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("ILP32LL/LLP64 for Windows (default) or ILP32LL/LP64 for Linux.")]
        public DataModelEnum DataModel
        {
            get { return SettingsManager.Instance.Settings.DataModel; }
            set { SettingsManager.Instance.Settings.DataModel = value; }
        }
        /// <summary>
        /// User-defined file listing types that do not produce large arrays
        /// </summary>
        [Category("Types For Non Large Arrays")]
        [System.ComponentModel.Description("File contains types that do not produce large arrays.")]
        [System.ComponentModel.Editor("System.Windows.Forms.Design.FileNameEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [System.ComponentModel.DefaultValue("")]
        public string Custom
        {
            // The file editor only picks a path. The value is stored as given, without checking
            // that the file exists.
            get { return SettingsManager.Instance.Settings.TypesForNonLargeArrays; }
            set { SettingsManager.Instance.Settings.TypesForNonLargeArrays = value; }
        }
        /// <summary>
        /// Activate/deactivate WinAPI types-safety mode
        /// </summary>
        [System.ComponentModel.Description("WinAPI types")]
        [Category("Types For Non Large Arrays")]
        public bool WinAPI
        {
            // True means "WINAPI" is absent from the safe-types list. Setting true removes it,
            // false adds it; the pages below follow the same rule.
            get { return FindInTypes("WINAPI"); }
            set { ChangeInTypes("WINAPI", value); }
        }
        /// <summary>
        /// Activate/deactivate Qt types-safety mode
        /// </summary>
        [Category("Types For Non Large Arrays")]
        [System.ComponentModel.Description("Qt types")]
        public bool Qt
        {
            get { return FindInTypes("QT"); }
            set { ChangeInTypes("QT", value); }
        }
        /// <summary>
        /// Activate/deactivate MFC/ATL types-safety mode
        /// </summary>
        [Category("Types For Non Large Arrays")]
        [System.ComponentModel.Description("MFC/ATL types")]
        public bool MFC
        {
            get { return FindInTypes("MFC_ATL"); }
            set { ChangeInTypes("MFC_ATL", value); }
        }
        /// <summary>
        /// Activate/deactivate wxWidgets types-safety mode
        /// </summary>
        [System.ComponentModel.Description("wxWidgets types")]
        [Category("Types For Non Large Arrays")]
        public bool wxWidgets
        {
            get { return FindInTypes("WXWIDGETS"); }
            set { ChangeInTypes("WXWIDGETS", value); }
        }
        /// <summary>
        /// Activate/deactivate Standard Template Library types-safety mode
        /// </summary>
        [Category("Types For Non Large Arrays")]
        [System.ComponentModel.Description("STL types")]
        public bool STL
        {
            get { return FindInTypes("STL"); }
            set { ChangeInTypes("STL", value); }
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
        /// Left empty so the base class does not reload values through these setters, which would
        /// rewrite SafeTypes.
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
            // Only the options panel is refreshed; the error list is left as is. With no pane,
            // nothing is refreshed.
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
            }
        }
    }
}
