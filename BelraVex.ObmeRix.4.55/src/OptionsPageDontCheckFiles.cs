/*
 * Keeps two exclusion lists in the shared SettingsManager.Instance.Settings: file name masks and
 * folder path masks. The setters filter what the property grid hands in, keeping only entries that
 * Application.IsMaskPatternSupported accepts and showing each kind of notice at most once per
 * call. CheckFileMaskCorrectness filters the stored lists again and saves them; OnDeactivate and
 * OnApply run it and turn an ArgumentException into a cancel of the page change or apply. OnApply
 * then refreshes the error list pane when one exists, and every page event ends with a save of the
 * shared settings.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using IO = System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.ComponentModel;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;

#endregion

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Page of the OptionsDlg dialog box for EVBENOR-Studio settings
    /// that determine files analysed
    /// </summary>
    [Guid("B462E735-D66F-4ab0-9BE6-68F066A7A3E7")]
    public class OptionsPageDontCheckFiles : DialogPage
    {
        #region EVBENOR-Studio options

        /// <summary>
        /// Exclude specified files from analysis
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description
        (
            "You may specify filemasks (for file or directory) to exclude some files from analysis. " +
            "The analyzer will not process files meeting the mask's criteria."
        )]
        public string[] FileNameMasks
        {
            get { return SettingsManager.Instance.Settings.FileMasks; }
            set
            {
                // Nothing is stored until the loop finishes, so any exception leaves the previous
                // FileMasks unchanged. A null value fails at value.Length and ends in the general
                // catch.
                try
                {
                    List<string> FileMasksTmp = new List<string>();
                    // These flags make the directory notice and the wildcard notice appear at most
                    // once per call, however many entries fail.
                    bool dirError = false;
                    bool wildError = false;
                    for (int i = 0; i < value.Length; i++)
                    {
                        // Only the file-name part is kept, so a folder prefix is dropped without
                        // notice: "C:\src\*.cpp" becomes "*.cpp". An entry ending in a separator,
                        // such as "C:\src\", yields "" and counts as a directory.
                        string name = IO.Path.GetFileName(value[i]);

                        // An empty entry also lands here and triggers the directory notice,
                        // whereas CheckFileMaskCorrectness skips empty entries without a message.
                        if (string.IsNullOrEmpty(name))
                        {
                            if (!dirError)
                            {
                                Utility.InformationMessage(Resources.FileMasksContainsDirs);
                            }
                            dirError = true;
                        }
                        else if (!Application.IsMaskPatternSupported(name))
                        {
                            if (!wildError)
                            {
                                Utility.InformationMessage(Resources.WildcardNotSupported);
                            }
                            wildError = true;
                        }
                        else
                        {
                            FileMasksTmp.Add(name);
                        }
                    }

                    // The whole list is replaced, so rejected entries are discarded rather than
                    // kept alongside the accepted ones.
                    SettingsManager.Instance.Settings.FileMasks = FileMasksTmp.ToArray();
                    return;
                }
                catch (ArgumentException)
                {
                    // Path.GetFileName raises ArgumentException for characters that are invalid in
                    // a path, which is reported here as an incorrect-path message.
                    Utility.ErrorMessage(Resources.IncorrectPathChars, Utility.GetAppName());
                }
                catch (Exception except)
                {
                    Utility.ErrorMessage(except.Message, Utility.GetAppName());
                }
            }
        }
        
        /// <summary>
        /// Exclude folders from analysis.
        /// </summary>
        public string[] PathMasks
        {
            get { return SettingsManager.Instance.Settings.PathMasks; }
            set
            {
                try
                {
                    // Path masks are stored whole, with no GetFileName step, so a directory-like
                    // entry is accepted as long as its pattern is supported.
                    List<string> PathMasksTmp = new List<string>();
                    bool wildError = false;
                    for (int i = 0; i < value.Length; i++)
                    {
                        string path = value[i];
                        // Null or empty entries are skipped without any notice.
                        if (!string.IsNullOrEmpty(path))
                        {
                            if (!Application.IsMaskPatternSupported(path))
                            {
                                if (!wildError)
                                {
                                    Utility.InformationMessage(Resources.WildcardNotSupported);
                                }
                                wildError = true;
                            }
                            else
                            {
                                PathMasksTmp.Add(path);
                            }
                        }
                    }

                    SettingsManager.Instance.Settings.PathMasks = PathMasksTmp.ToArray();
                    return;
                }
                catch (Exception except)
                {
                    Utility.ErrorMessage(except.Message, Utility.GetAppName());
                }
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

        /// <summary>
        /// Set FileNameMasks to allowed values
        /// </summary>
        private void CheckFileMaskCorrectness()
        {
            List<string> FileMasksTmp = new List<string>();
            bool dirError = false;
            // The one wildError flag serves both loops, so the wildcard notice appears at most
            // once for file masks and path masks together.
            bool wildError = false;
            // The stored arrays are re-checked because they may also be set outside this page's
            // setters. A null array throws here, and the exception reaches the caller's catch.
            foreach (var mask in SettingsManager.Instance.Settings.FileMasks)
            {
                if (string.IsNullOrEmpty(mask))
                {
                    continue;
                }
                // This is the same reduction as in the FileNameMasks setter, so re-running it on
                // masks that are already filtered leaves them unchanged.
                string name = IO.Path.GetFileName(mask);

                if (string.IsNullOrEmpty(name))
                {
                    if (!dirError)
                    {
                        Utility.InformationMessage(Resources.FileMasksContainsDirs);
                    }
                    dirError = true;
                }
                else if (!Application.IsMaskPatternSupported(name))
                {
                    if (!wildError)
                    {
                        Utility.InformationMessage(Resources.WildcardNotSupported);
                    }
                    wildError = true;
                }
                else
                {
                    FileMasksTmp.Add(name);
                }
            }

            // File masks are written before path masks are processed, so if the path loop throws,
            // the new file masks stay in place.
            SettingsManager.Instance.Settings.FileMasks = FileMasksTmp.ToArray();

            List<string> pathMasksTmp = new List<string>();
            foreach (var path in SettingsManager.Instance.Settings.PathMasks)
            {
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }
                if (!Application.IsMaskPatternSupported(path))
                {
                    if (!wildError)
                    {
                        Utility.InformationMessage(Resources.WildcardNotSupported);
                    }
                    wildError = true;
                }
                else
                {
                    pathMasksTmp.Add(path);
                }
            }
            SettingsManager.Instance.Settings.PathMasks = pathMasksTmp.ToArray();

            // Persists both filtered lists; the calling handlers then save once more.
            SettingsManager.Instance.Save(string.Empty);
        }

        /// Called when the dll loaded or the OptionsDlg dialog is shown
        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        /// <summary>
        /// Save EVBENOR-Studio options. Called when the OptionDlg dialog is closed
        /// </summary>
        /// <param name="e">Information about the event</param>
        protected override void OnClosed(EventArgs e)
        {
            // Closing saves the current values without running the mask check.
            SettingsManager.Instance.Save(string.Empty);
        }
        /// <summary>
        /// Save EVBENOR-Studio options and handle stange file masks. Called when the tab item loses activation
        /// </summary>
        /// <param name="e">Information about the event</param>
        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Runs before the save, so the filtered lists are what gets persisted.
                CheckFileMaskCorrectness();
            }
            catch (ArgumentException)
            {
                Utility.ErrorMessage(Resources.IncorrectPathChars, Utility.GetAppName());
                // Setting Cancel on the event args asks the host to keep this page active, and
                // only this branch forwards the event to the base handler.
                e.Cancel = true;
                base.OnDeactivate(e);
            }
            catch (Exception except)
            {
                Utility.ErrorMessage(except.Message, Utility.GetAppName());
            }

            // This save runs even when the check failed or the deactivation was cancelled.
            SettingsManager.Instance.Save(string.Empty);
        }
        /// <summary>
        /// Save EVBENOR-Studio options and handle stange file masks. Called when the OK button of the OptionDlg dialog is clicked
        /// </summary>
        /// <param name="e">Information about the event</param>
        protected override void OnApply(DialogPage.PageApplyEventArgs e)
        {
            try
            {
                CheckFileMaskCorrectness();
            }
            catch (ArgumentException)
            {
                Utility.ErrorMessage(Resources.IncorrectPathChars, Utility.GetAppName());
                // ApplyKind.Cancel marks the apply as cancelled, but execution continues to the
                // pane refresh below.
                e.ApplyBehavior = ApplyKind.Cancel;
                base.OnApply(e);
            }
            catch (Exception except)
            {
                Utility.ErrorMessage(except.Message, Utility.GetAppName());
            }

            // The pane is refreshed only when it exists: first the error list, so the new
            // exclusions take effect, then the options panel, then DumpTestData.
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshErrorList();
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
                ObmeRix.EVBENORErrorList_pane.control.DumpTestData();
            }
        }
    }
}
