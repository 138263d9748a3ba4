/*
 * Exposes a Visual Studio options page whose properties read and write the shared settings object
 * held by SettingsManager.Instance instead of the page's own storage. Each boolean property maps
 * to one token in the space-separated SafeTypes string. A property reads true when its token is
 * absent, and setting it adds or removes that token. The storage overrides are empty, so settings
 * are saved through SettingsManager.Instance.Save when the page closes or deactivates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Runtime.InteropServices;
using System.Drawing.Design;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Класс предоставляет доступ к странице настроек диагностики Garsanor. Имя класса
    /// должно совпасть с именем, указанным после "Options.", в атрибуте
    /// ProvideOptionPage.
    /// </summary>
    // Устанавливает идентификатор гуида для данного класса. (нужно, чтобы
    // быть подключаемым к IVsShell и получать настройки из
    // этой сборки без необходимости загружать ее)
    [Guid("BAF3A8B3-E862-41ef-BCA0-B7D33930A513")]
    public class OptionsPageGarsanor : DialogPage
    {


        /// <summary>
        /// Keeps the string as upper-case tokens followed by a space. For example, "QT " with name
        /// "stl" and enable false becomes "QT  STL", then "QT  STL ", then "QT STL ". Enabling QT
        /// on "QT STL " removes the text to give " STL ", which trims and pads to "STL ".
        /// </summary>
        void ChangeInTypes(ref string types, string name, bool enable)
        {
            // Upper-casing here matches the upper-case tokens that the search and the append both
            // use.
            name = name.ToUpper();
            bool find = FindInSafeTypes(types, name);

            if (find)
            {
                if (enable)
                {
                    types = types.Replace(name, string.Empty);
                }
            }
            else
            {
                if (!enable)
                {
                    types = types + " " + name;
                }
            }

            // The trailing space is required because FindInSafeTypes looks for the name followed
            // by a space. Without it, the last token would not be found.
            types = types.Trim();
            types = types + " ";
            // Collapses the double space left after appending to a string that already ended in a
            // space.
            types = types.Replace("  ", " ");
        }

        /// <summary>
        /// Passes the settings field by ref, so the normalized string is written straight back into
        /// the shared settings.
        /// </summary>
        public void ChangeInTypes(string name, bool enable)
        {
            ChangeInTypes(ref SettingsManager.Instance.Settings.SafeTypes, name, enable);
        }

        bool FindInSafeTypes(string types, string name)
        {
            return types.Contains(name.ToUpper() + " ");
        }

        /// <summary>
        /// The result is inverted: true means the type is not listed in SafeTypes.
        /// </summary>
        bool FindInTypes(string name)
        {
            return !FindInSafeTypes(SettingsManager.Instance.Settings.SafeTypes, name);
        }


        #region 'Types For Non Large Arrays' category props

        /// <summary>
        /// Shows the TypesForNonLargeArrays setting directly, and the path is picked with the
        /// standard file name editor.
        /// </summary>
        [Description("File contains types that do not produce large arrays.")]
        [Category("Types For Non Large Arrays")]
        [Editor(
        "System.Windows.Forms.Design.FileNameEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
        typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string Custom
        {
            get
            {
                return SettingsManager.Instance.Settings.TypesForNonLargeArrays;
            }
            set
            {
                SettingsManager.Instance.Settings.TypesForNonLargeArrays = value;
            }
        }

        /// <summary>
        /// Checked means WINAPI is absent from SafeTypes. Unchecking the box adds it.
        /// </summary>
        [Description("WinAPI types")]
        [Category("Types For Non Large Arrays")]
        public bool WinAPI
        {
            get
            {
                return FindInTypes("WINAPI");
            }
            set
            {
                ChangeInTypes("WINAPI", value);
            }
        }

        [Description("Qt types")]
        [Category("Types For Non Large Arrays")]
        public bool Qt
        {
            get
            {
                return FindInTypes("QT");
            }
            set
            {
                ChangeInTypes("QT", value);
            }
        }

        [Description("MFC/ATL types")]
        [Category("Types For Non Large Arrays")]
        public bool MFC
        {
            get
            {
                return FindInTypes("MFC_ATL");
            }
            set
            {
                ChangeInTypes("MFC_ATL", value);
            }
        }

        [Description("wxWidgets types")]
        [Category("Types For Non Large Arrays")]
        public bool wxWidgets
        {
            get
            {
                return FindInTypes("WXWIDGETS");
            }
            set
            {
                ChangeInTypes("WXWIDGETS", value);
            }
        }

        [Description("STL types")]
        [Category("Types For Non Large Arrays")]
        public bool STL
        {
            get
            {
                return FindInTypes("STL");
            }
            set
            {
                ChangeInTypes("STL", value);
            }
        }

        #endregion




        #region Конструктор и методы переопределения формы.


        /// <summary>
        /// These overrides are empty, so DialogPage does not persist the properties itself. The
        /// values live only in SettingsManager.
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
            // Saves on both close and deactivate, so edits are written even when the dialog stays
            // open and the user switches to another page.
            SettingsManager.Instance.Save(String.Empty);
        }

        protected override void OnDeactivate(CancelEventArgs e)
        {
            SettingsManager.Instance.Save(String.Empty);
        }

        protected override void OnApply(PageApplyEventArgs e)
        {
            // The pane may not exist yet, so the refresh is skipped when it is null.
            if (ObmeRix.EVBENORErrorList_pane != null)
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
        }

        #endregion
    }

    /// <summary>
    /// Gives each option page an index from 0 to 6.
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
    }

}
