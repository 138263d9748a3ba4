/*
 * Exposes a Visual Studio options page whose properties read and write the shared settings in
 * SettingsManager.Instance instead of the page's own storage. Five checkboxes map to uppercase
 * tokens in the space-separated SafeTypes string. A box reads true when its token is absent, and
 * setting it removes or appends that token. The Custom property edits TypesForNonLargeArrays
 * through a file name editor. The built-in persistence overrides are empty, so settings are saved
 * through SettingsManager when the page closes or deactivates, and Apply refreshes the error list
 * pane's options panel when that pane exists.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Options pages index
    /// </summary>
    public enum OptionPagesIndexes
    {
        DetectableErrorsPage = 0,
        DontCheckFilesPage = 1,
        MessageSuppressionPage = 2,
        CommonOptionsPage = 3,
        CustomerSpec = 4,
        RegistrationPage = 5,
        Viva64Page = 6
    };

    [
    Guid("BAF3A8B3-E862-41ef-BCA0-B7D33930A513")
    ]
    public class OptionsPageGarsanor : DialogPage
    {
        /// <summary>
        /// Enabling removes the name and disabling appends it. For example, with "QT " and
        /// ("MFC_ATL", false), appending gives "QT  MFC_ATL", and the cleanup below turns it into
        /// "QT MFC_ATL ". With "QT STL " and ("STL", true), removal gives "QT  ", which ends as "QT
        /// ".
        /// </summary>
        private void ChangeInTypes(ref string types, string name, bool enable)
        {
            name = name.ToUpper();

            bool found = FindInSafeTypes(types, name);

            // Adding only when absent and removing only when present keeps each token listed at
            // most once.
            if (found == true)
            {
                if (enable == true)
                {
                    types = types.Replace(name, String.Empty);
                }
            }
            else
            {
                if (enable == false)
                {
                    types = types + " " + name;
                }
            }

            // Trimming, appending one space and collapsing double spaces keeps every token,
            // including the last, followed by a single space, which FindInSafeTypes depends on.
            types = types.Trim();
            types = types + " ";
            types = types.Replace("  ", " ");
        }

        public void ChangeInTypes(string name, bool enable)
        {
            // Passing the settings field by ref means the edited string is written straight back
            // into the shared settings object.
            ChangeInTypes(ref SettingsManager.Instance.Settings.SafeTypes, 
                name, enable);
        }

        private bool FindInSafeTypes(string types, string name)
        {
            // Matching the name plus a trailing space requires the list to keep its trailing-space
            // format.
            return types.Contains(name.ToUpper()+" ");
        }

        private bool FindInTypes(string name)
        {
            // The result is negated because a listed token marks the group as turned off, so a
            // checkbox shows true only when its token is missing.
            return !FindInSafeTypes(SettingsManager.Instance.Settings.SafeTypes,
                name);
        }

        [
        Description("File contains types that do not produce large arrays."),
        Category("Types For Non Large Arrays"),
        DefaultValue(""),
        Editor(
        "System.Windows.Forms.Design.FileNameEditor, System.Design, " +
        "Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
         typeof(System.Drawing.Design.UITypeEditor))
        ]
        public string Custom
        {
            get
            {
                return SettingsManager.Instance.Settings.
                    TypesForNonLargeArrays;
            }
            set
            {
                SettingsManager.Instance.Settings.TypesForNonLargeArrays = 
                    value;
            }
        }

        [Category("Types For Non Large Arrays")]
        [Description("WinAPI types")]
        public bool WinAPI
        {
            get
            {
                return this.FindInTypes("WINAPI");
            }
            set
            {
                ChangeInTypes("WINAPI", value);
            }
        }

        [Category("Types For Non Large Arrays")]
        [Description("Qt types")]
        public bool Qt
        {
            get
            {
                return this.FindInTypes("QT");
            }
            set
            {
                ChangeInTypes("QT", value);
            }
        }

        [Category("Types For Non Large Arrays")]
        [Description("MFC/ATL types")]
        public bool MFC
        {
            get
            {
                return this.FindInTypes("MFC_ATL");
            }
            set
            {
                ChangeInTypes("MFC_ATL", value);
            }
        }

        [Category("Types For Non Large Arrays")]
        [Description("wxWidgets types")]
        public bool wxWidgets
        {
            get
            {
                return this.FindInTypes("WXWIDGETS");
            }
            set
            {
                ChangeInTypes("WXWIDGETS", value);
            }
        }

        [Category("Types For Non Large Arrays")]
        [Description("STL types")]
        public bool STL
        {
            get
            {
                return this.FindInTypes("STL");
            }
            set
            {
                ChangeInTypes("STL", value);
            }
        }

        /// <summary>
        /// Empty overrides stop DialogPage from saving or loading these properties through its own
        /// storage, leaving persistence to SettingsManager.
        /// </summary>
        public override void SaveSettingsToStorage()
        {
        }

        public override void LoadSettingsFromStorage()
        {
        }

        public override void SaveSettingsToXml(IVsSettingsWriter writer)
        {
        }

        public override void LoadSettingsFromXml(IVsSettingsReader reader)
        {
        }

        protected override void OnActivate(CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Saving on both close and deactivate writes the shared settings whenever the user
            // leaves the page.
            SettingsManager.Instance.Save(String.Empty);
        }

        protected override void OnDeactivate(CancelEventArgs e)
        {
            SettingsManager.Instance.Save(String.Empty);
        }

        protected override void OnApply(DialogPage.PageApplyEventArgs e)
        {
            // The check skips the refresh when the error list pane has not been created.
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
            }
        }
    }
}
