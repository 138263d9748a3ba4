/*
 * Options page for excluding files from analysis. It edits the FileMasks and PathMasks arrays of
 * SettingsManager.Instance.Settings directly rather than keeping its own copy. Each setter filters
 * the incoming list, dropping entries that IsMaskPatternSupported rejects and, for file masks,
 * keeping only the file-name part; each message is shown at most once per assignment. Leaving or
 * applying the page reruns the same filters over the stored lists and saves, while closing reloads
 * Settings.xml. The storage overrides are empty because persistence goes through SettingsManager
 * in these handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using System.Drawing.Design;

namespace BelraVex.ObmeRix
{
    [Guid("B462E735-D66F-4ab0-9BE6-68F066A7A3E7")]
    public partial class OptionsPageDontCheckFiles : EVBENOROptionsPage
    {
        /// <summary>
        /// Assigning a new array replaces FileMasks with a filtered copy. If Path.GetFileName
        /// throws ArgumentException on invalid path characters, the whole assignment is abandoned
        /// and FileMasks keeps its previous value. A null array fails at value.Length and goes to
        /// the general catch, which also leaves FileMasks unchanged.
        /// </summary>
        [DefaultValueAttribute(""),
        Description("You may specify filemasks (for file or directory) to exclude some files from analysis. " +
                    "The analyzer will not process files meeting the mask's criteria.")]
        public string[] FileNameMasks
        {
            get
            {
                return SettingsManager.Instance.Settings.FileMasks;
            }
            set
            {
                try
                {
                    List<string> OnlyValidNameMask = new List<string>();
                    bool PathMaskAreCleared = false;
                    bool WildcardMessageWasShown = false;
                    for (int i = 0; i <= value.Length - 1; i++)
                    {
                        // Only the file-name part is kept: "src\*.tmp" becomes "*.tmp", while
                        // "obj\" gives an empty name and is dropped with the FileMasksContainsDirs
                        // message.
                        string Name = Path.GetFileName(value[i]);
                        if (string.IsNullOrEmpty(Name))
                        {
                            if (false == PathMaskAreCleared)
                                Utility.InformationMessage(Resources.FileMasksContainsDirs);
                            PathMaskAreCleared = true;
                            continue;
                        }
                        if (false == Utility.IsMaskPatternSupported(Name))
                        {
                            if (false == WildcardMessageWasShown)
                                Utility.InformationMessage(Resources.WildcardNotSupported);
                            WildcardMessageWasShown = true;
                            continue;
                        }
                        OnlyValidNameMask.Add(Name);
                    }
                    SettingsManager.Instance.Settings.FileMasks = OnlyValidNameMask.ToArray();
                }
                catch (ArgumentException)
                {
                    Utility.ErrorMessage(Resources.IncorrectPathChars, Utility.GetAppName());
                }
                catch(Exception e)
                {
                    Utility.ErrorMessage(e.Message, Utility.GetAppName());
                }
            }
        }

        /// <summary>
        /// Path masks are kept as entered, apart from dropping empty entries and those that
        /// IsMaskPatternSupported rejects; unlike file masks there is no GetFileName step. Any
        /// exception is reported and PathMasks stays as it was.
        /// </summary>
        public string[] PathMasks
        {
            get
            {
                return SettingsManager.Instance.Settings.PathMasks;
            }
            set
            {
                try
                {
                    List<string> ValidPathMask = new List<string>();
                    bool WildcardMessageWasShown = false;
                    for (int i = 0; i<=value.Length-1; i++)
                    {
                        string DirPath = value[i];
                        if (string.IsNullOrEmpty(DirPath)) // drop empty path
                            continue;

                        if (false == Utility.IsMaskPatternSupported(DirPath))
                        {
                            if (false == WildcardMessageWasShown)
                                Utility.InformationMessage(Resources.WildcardNotSupported);
                            WildcardMessageWasShown = true;
                            continue;
                        }
                        ValidPathMask.Add(DirPath);
                    }
                    SettingsManager.Instance.Settings.PathMasks = ValidPathMask.ToArray();
                }
                catch (Exception e)
                {
                    Utility.ErrorMessage(e.Message, Utility.GetAppName());
                }
            }
        }

        /// <summary>
        /// Empty: the setters write straight into the shared Settings, and OnDeactivate and OnApply
        /// save them, so these storage hooks have nothing to do.
        /// </summary>
        public override void SaveSettingsToStorage()
        {
        }

        public override void LoadSettingsFromStorage()
        {
        }

        /// <summary>
        /// Applies the setter filters to the stored lists, which also covers masks that arrived by
        /// import or from defaults, then saves. WildcardMessageWasShown is shared, so the wildcard
        /// message appears once across both lists.
        /// </summary>
        private void CheckFileMaskCorrectness()
        {
            List<string> OnlyValidNameMask = new List<string>();
            bool PathMaskAreCleared = false;
            bool WildcardMessageWasShown = false;
            foreach (string NamePattern in SettingsManager.Instance.Settings.FileMasks)
            {
                // Skipping empty entries before GetFileName avoids the FileMasksContainsDirs
                // message, which an empty name from GetFileName("") would otherwise trigger.
                if (string.IsNullOrEmpty(NamePattern)) // drop empty path
                    continue;
                string Name = Path.GetFileName(NamePattern);
                if (string.IsNullOrEmpty(Name))
                {
                    if (false == PathMaskAreCleared)
                        Utility.InformationMessage(Resources.FileMasksContainsDirs);
                    PathMaskAreCleared = true;
                    continue;
                }
                    
                if (false == Utility.IsMaskPatternSupported(Name))
                {
                    if (false == WildcardMessageWasShown)
                        Utility.InformationMessage(Resources.WildcardNotSupported);
                    WildcardMessageWasShown = true;
                    continue;
                }

                OnlyValidNameMask.Add(Name);
            }
            SettingsManager.Instance.Settings.FileMasks = OnlyValidNameMask.ToArray();

            List<string> ValidPathMask = new List<string>();
            foreach (string DirPath in SettingsManager.Instance.Settings.PathMasks)
            {
                if (string.IsNullOrEmpty(DirPath)) // drop empty path
                    continue;

                if (false == Utility.IsMaskPatternSupported(DirPath))
                {
                    if (false == WildcardMessageWasShown)
                        Utility.InformationMessage(Resources.WildcardNotSupported);
                    WildcardMessageWasShown = true;
                    continue;
                }

                ValidPathMask.Add(DirPath);
            }
            SettingsManager.Instance.Settings.PathMasks = ValidPathMask.ToArray();

            SettingsManager.Instance.Save(string.Empty);
        }
        protected override string GetPageName()
        {
            return "Don't Check Files";
        }
        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        /// <summary>
        /// Reloads the default Settings.xml, so edits that exist only in memory are replaced by
        /// what was last saved.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            SettingsManager.Instance.Load(string.Empty);
        }

        /// <summary>
        /// An ArgumentException keeps the user on the page by setting e.Cancel. In every case the
        /// final Save still runs.
        /// </summary>
        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                CheckFileMaskCorrectness();
            }
            catch (ArgumentException)
            {
                Utility.ErrorMessage(Resources.IncorrectPathChars, Utility.GetAppName());
                e.Cancel = true;
                base.OnDeactivate(e);
            }
            catch (Exception err)
            {
                Utility.ErrorMessage(err.Message, Utility.GetAppName());
            }
            SettingsManager.Instance.Save(string.Empty);
        }

        /// <summary>
        /// Saves first and then filters, and the filter saves again, so the file ends up holding
        /// the filtered lists. An ArgumentException sets ApplyKind.Cancel, and
        /// RefreshErrorListWindow runs after either catch as well.
        /// </summary>
        protected override void OnApply(PageApplyEventArgs e)
        {
            try
            {
                SettingsManager.Instance.Save(string.Empty);
                CheckFileMaskCorrectness();
            }
            catch (ArgumentException)
            {
                Utility.ErrorMessage(Resources.IncorrectPathChars, Utility.GetAppName());
                e.ApplyBehavior = ApplyKind.Cancel;
                base.OnApply(e);
            }
            catch (Exception er)
            {
                Utility.ErrorMessage(er.Message, Utility.GetAppName());
            }
            RefreshErrorListWindow();
        }
    }
}
