/*
 * Keeps the analyzer's user settings in ApplicationSettings, whose public fields and their
 * initializers are both the defaults and what XmlSerializer writes to and reads from Settings.xml.
 * SettingsManager is a singleton built by its static Instance initializer. Its constructor makes
 * sure the per-user folder exists, loads Settings.xml or falls back to defaults, upgrades settings
 * written by an older version, and writes the result straight back. Save and Load treat an empty
 * path as the default file, and only a save to the default file also writes or deletes the licence
 * file next to it. ExportConfig and ImportConfig wrap Save and Load in file dialogs and report any
 * failure in a message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Placeholder tokens for the external tool command line; the ExternalToolCommandLine default
    /// below uses %code, %message, %filename and %line.
    /// </summary>
    public class ExternalToolFormatingIndexes
    {
        public const string FormatMessage = "%message";
        public const string FormatCode = "%code";
        public const string FormatFile = "%filepath";
        public const string FormatProject = "%project";
        public const string FormatComment = "%comment";
        public const string FormatFilename = "%filename";
        public const string FormatLine = "%line";
    }

    /// <summary>
    /// Per-column integer values for the message list, serialized as part of ApplicationSettings;
    /// Project is the only column with a visibility flag, and it is off by default.
    /// </summary>
    public class ColumnStates
    {
        public int FavIcon = 21;
        public int Level = 20;
        public int Order = 60;
        public int ErrorCode = 50;
        public int Message = 300;
        public bool Project_IsVisible = false; public int Project = 200;
        public int ShortFile = 200;
        public int Line = 110;
        public int FalseAlarm = 50;
    }

    /// <summary>
    /// XmlSerializer persists every public field. A field missing from the XML keeps its
    /// initializer value, so a new field with a suitable initializer needs no upgrade step in
    /// SettingsManager.
    /// </summary>
    public class ApplicationSettings
    {
        public TraceMode TraceModeEVBENOR;

        /// <summary>
        /// XmlSerializer uses this public parameterless constructor to create the object before it
        /// fills in the fields read from XML.
        /// </summary>
        public ApplicationSettings()
        {
        }

        /// <summary>
        /// Static, so it is shared by all instances and is not written to Settings.xml, because
        /// XmlSerializer handles only instance members.
        /// </summary>
        static public List<EVBENOROptionsPage> OptionPagesCollection_SupressionOnly 
            = new List<EVBENOROptionsPage>();

        public string[] Filters = new string[] { string.Empty };
        public FileModifIntervals ModifInterval;
        public string[] FileMasks = new string[] { "*.tlh", "*.tli" };
        public string[] FalseAlarmComment = new string[] { "" };
        /// <summary>
        /// Masks matched against directories. The upgrade for settings older than 4.51 moves any
        /// file mask containing a slash or backslash here.
        /// </summary>
        public string[] PathMasks = new string[] { @"\boost\", @"\zlib\", @"\png\", @"\libpng\", @"\pnglib\", @"\freetype\", @"\ImageMagick\", @"\jpeglib\", @"\libxml\", @"\libxslt\", @"\tifflib\", @"\wxWidgets\", @"\libtiff\" };
        /// <summary>
        /// Space-separated names, each followed by a space; the 4.60 upgrade keeps this
        /// trailing-space form when it appends.
        /// </summary>
        public string UncheckedButtons = @"toolstrip_L3Warnings toolStripButton_OP toolStripButton_64 toolStripButton_MP toolStripButton_Options ";
        /// <summary>
        /// Space-separated codes, each followed by a space. ErrorDetectionEnabled depends on this,
        /// because it searches for the code plus a trailing space, so "V2001 " matches V2001 but
        /// not V200.
        /// </summary>
        public string DisableDetectableErrors = @"V001 V122 V126 V201 V202 V203 V1006 V2001 V2002 V2003 V2004 V2005 V2006 V2007 V2008 ";
        public string UserName = string.Empty;
        public string SerialNumber = string.Empty;
        public string Version = string.Empty;
        public bool RemoveIntermediateFiles = true;
        public bool IncrementalAnalysis = true;
        public bool UseSolutionFolderAsInitial = true;
        /// <summary>
        /// Math.Max keeps this at 1 or more; on an 8-processor machine the default is 8.
        /// </summary>
        public int ThreadCount = Math.Max(1, System.Environment.ProcessorCount);
        public bool CheckForNewVersions = true;
        /// <summary>
        /// Where the update check reads version.xml; Settings.xml may point it elsewhere.
        /// </summary>
        public string UpdateSiteAddress = "http://updates.vendor.example/version.xml";
        public PreprocessorEnum Preprocessor = PreprocessorEnum.VisualCPPAfterClang;
        public string TypesForNonLargeArrays = string.Empty;
        public ColumnStates ColumnStates = new ColumnStates();
        public bool ShowEVBENORTrayIcon = true;
        public IncrementalDepthLevels IncrementalDepthLevel = IncrementalDepthLevels.Show_Level1_and_Level2;
        /// <summary>
        /// The default runs through cmd.exe with /c: it appends code, message, file name and line
        /// to a text file in the user's Personal folder and then opens that file. The folder path
        /// is fixed when the object is constructed.
        /// </summary>
        public string ExternalToolCommandLine = @"/c echo %code %message %filename [%line] >> """ + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + @"ObmeRixExternaltoolExample.txt"" && notepad """ + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + @"ObmeRixExternaltoolExample.txt""";
        /// <summary>
        /// Full path of cmd.exe in the system folder, which the default command line above is
        /// written for.
        /// </summary>
        public string ExternalToolPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + Path.DirectorySeparatorChar + @"cmd.exe";
        public string SafeTypes = string.Empty;
        public bool SaveAfterEachMarkAsFalseAlarm = true;
        public AnalysisTimeout AnalysisTimeout = AnalysisTimeout.After_10_minutes;
    }

    /// <summary>
    /// Loads, upgrades, saves and resets the single ApplicationSettings object; the other classes
    /// reach it through Instance.Settings.
    /// </summary>
    public class SettingsManager
    {
        const string ConfigFilter = "Configuration files (*.xml)|*.xml";
        public const string FileName = "Settings.xml";

        public LicenseInfo LicenseInfo = new LicenseInfo();
        public ApplicationSettings Settings;
        /// <summary>
        /// Default settings path: the ApplicationData folder, then a folder named by
        /// Utility.GetAppName(), then Settings.xml.
        /// </summary>
        private string FullFileName;

        private XmlSerializer serializer;

        /// <summary>
        /// The static initializer runs before Instance is first read, so the constructor's load and
        /// save finish before any caller sees Settings.
        /// </summary>
        public static SettingsManager Instance = new SettingsManager();

        private SettingsManager()
        {
            Instance = this;
            string AppDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string DirectoryName =  AppDataFolder + Path.DirectorySeparatorChar + Utility.GetAppName();
            FullFileName = DirectoryName + Path.DirectorySeparatorChar + FileName;
            // Creating the folder here lets the Save at the end of the constructor succeed on a
            // first run.
            if (!Directory.Exists(DirectoryName))
                Directory.CreateDirectory(DirectoryName);
            try
            {
                serializer = new XmlSerializer(typeof(ApplicationSettings));
            }
            catch (FileNotFoundException)
            { }
            // On a first run there is no file, so Load builds defaults and Save writes them out.
            // Otherwise Save persists any upgrade steps and rewrites the licence file from the
            // loaded name and serial.
            Load(string.Empty);
            Save(string.Empty);
        }

        /// <summary>
        /// Writes the current settings to a file the user picks. Because that path is not empty,
        /// Save treats it as a non-default file and writes no licence file. Cancelling the dialog
        /// does nothing, and any exception, including one from Save, shows the ExportError message.
        /// </summary>
        public void ExportConfig()
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.AddExtension = true;
                sfd.DefaultExt = "xml";
                sfd.Filter = ConfigFilter;
                sfd.FileName = FileName;
                sfd.OverwritePrompt = true;
                if (DialogResult.OK == sfd.ShowDialog())
                {
                    SettingsManager.Instance.Save(sfd.FileName);
                }
            }
            catch (Exception e)
            {
                Utility.ErrorMessage(e.Message, Resources.ExportError);
            }
        }

        /// <summary>
        /// Load runs the version upgrade on the imported file, then Save(string.Empty) copies the
        /// result into the default Settings.xml and licence file so it lasts past a restart. If the
        /// chosen file cannot be read, Load only reports it and does not fall back to defaults. The
        /// options panel is refreshed only when the error list window exists.
        /// </summary>
        public void ImportConfig()
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.AddExtension = true;
                ofd.DefaultExt = "xml";
                ofd.Filter = ConfigFilter;
                if (DialogResult.OK != ofd.ShowDialog())
                    return;
                SettingsManager.Instance.Load(ofd.FileName);
                SettingsManager.Instance.Save(string.Empty);
                if (DynamicErrorList.Instance != null)
                    DynamicErrorList.Instance.RefreshOptionsPanel();
            }
            catch (Exception e)
            {
                Utility.ErrorMessage(e.Message, Resources.ImportError);
            }
        }

        /// <summary>
        /// Serializes Settings as UTF-16 XML; a null or empty path means the default file. Only for
        /// the default file does it then maintain the licence file: two lines holding the user name
        /// and then the serial number, or deletion when either is empty.
        /// </summary>
        public void Save(string FullFileName_Save)
        {
            bool DefaultFile = false;
            if (string.IsNullOrEmpty(FullFileName_Save))
            {
                FullFileName_Save = FullFileName;
                DefaultFile = true;
            }
            // FileMode.Create truncates an existing file, and disposing the writer closes this
            // stream as well.
            FileStream fs = new FileStream(FullFileName_Save, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            using (TextWriter writer = new StreamWriter(fs,Encoding.Unicode))
                serializer.Serialize(writer, Settings);

            // The licence file sits beside the settings file, e.g. ...\Settings.xml becomes
            // ...\EVBENOR-Studio.lic.
            string FullFileName_lic = FullFileName_Save.Replace(FileName, @"EVBENOR-Studio.lic");
            if (DefaultFile)
            {
                // An empty name or serial means no registration, so no licence file is kept;
                // File.Delete does not throw when the file is already absent.
                if (
                        0 == Settings.UserName.Length
                        ||
                        0 == Settings.SerialNumber.Length
                    )
                {
                    File.Delete(FullFileName_lic);
                    return;
                }

                FileStream fs_lic = new FileStream(FullFileName_lic, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                TextWriter writer_lic = new StreamWriter(fs_lic,Encoding.Unicode);
                writer_lic.WriteLine(Settings.UserName);
                writer_lic.WriteLine(Settings.SerialNumber);
                writer_lic.Close();
            }
        }

        /// <summary>
        /// Replaces Settings with the deserialized content of the given file, or of the default
        /// file when the path is empty, and then upgrades it. Any exception from opening, parsing
        /// or upgrading goes to the catch. For a non-default file the error is only reported. For
        /// the default file it is taken as a first run, and fresh defaults replace Settings.
        /// </summary>
        public void Load(string FullFileName_Load)
        {
            try
            {
                if (string.IsNullOrEmpty(FullFileName_Load))
                    FullFileName_Load = FullFileName;
                using (FileStream fs = new FileStream(FullFileName_Load, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    Settings = (ApplicationSettings)serializer.Deserialize(fs);

                //EVBENOR-Studio upgrade block
                //update settings to current EVBENOR-Studio version
                UpgradeSettingsToCurrentVersion(Utility.GetShortCurrentVersion());
            }
            catch (Exception)
            {
                //Here we have a bad xml or no file. If it is bad, notify the user.
                if (!FullFileName_Load.Equals(FullFileName) /* doesn't exist means the first time*/)
                    Utility.ErrorMessage(Resources.SettingsLoadError, Resources.ImportError);
                else
                {
                    //Create default settings
                    Settings = new ApplicationSettings();
                    // Stamping the current version on fresh defaults makes the next Load skip
                    // every upgrade block, since the defaults already hold their final values.
                    Settings.Version = Utility.GetShortCurrentVersion().ToString();
                }
            }
        }

        /// <summary>
        /// Brings Settings from the version stored in Settings.Version up to CurrentEVBENORVersion
        /// by running, oldest first, each block whose threshold is above the stored version.
        /// Example: settings stored as "4.50" skip the blocks up to and including 4.50 and run the
        /// 4.51, 4.52, 4.55, 4.60, 4.70, 4.75 and 5.0 blocks. Version compares major and then minor
        /// numerically, so "4.5" parses as minor 5 and counts as older than 4.36.
        /// </summary>
        private void UpgradeSettingsToCurrentVersion(Version CurrentEVBENORVersion)
        {
            // An empty stored version means 0.0, which is older than every threshold, so every
            // block runs. Malformed text makes new Version throw, and that exception reaches
            // Load's catch.
            Version SettingsVersion = new Version(0, 0);

            if (!string.IsNullOrEmpty(Settings.Version))
                SettingsVersion = new Version(Settings.Version);

            // Equal versions mean there is nothing to do. Otherwise the new version is recorded
            // first, and the caller's Save persists it together with the changes below.
            if (SettingsVersion == CurrentEVBENORVersion)
                return;
            else
                Settings.Version = CurrentEVBENORVersion.ToString();
            // Note: SettingsVersion != Utility.GetShortCurrentVersion() only if SettingsVersion < Utility.GetShortCurrentVersion()
            //Actions will be taken for each version, starting with the oldest
            //As the time of V1xxx type warnings was not enought, the following warnings are automatically deanbled when updating 
            //to the version 4.36 and older version upgrade occured
            if (SettingsVersion < new Version(4, 36))
            {
                //Disable the newly added messages after 4.36 because time required to find them and fix nessesary bugs.
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V001", false);
                // Each call passes a code and false to OptionsPageDetectableErrors.ChangeInErrors,
                // which updates the DisableDetectableErrors string through ref.
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V122", false);
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V126", false);

                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V201", false);
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V202", false);
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V203", false);

                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V1006", false);

                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V2001", false);
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V2002", false);
            }

            // The thresholds are separate ifs rather than else-ifs, so old settings pass through
            // every later block as well.
            if (SettingsVersion < new Version(4, 37))
            {
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V2003", false);
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V2004", false);
            }

            if (SettingsVersion < new Version(4, 38))
            {
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V2005", false);
            }

            // Preprocessor settings should be changed to VisualCPPAfterClang in all EVBENOR versions < 4.50
            if (SettingsVersion < new Version(4, 50))
            {
                Settings.Preprocessor = PreprocessorEnum.VisualCPPAfterClang;
            }

            // Upgrade FileNameMasks: 
            // move masks with '/' and '\\' (which are actually working as path mask) to the PathMasks
            // DANGER! This action may discord current EVBENOR-Studio settings because the masks will move to another category.
            if (SettingsVersion < new Version(4, 51))
            {
                // Starts from the existing path masks, so file masks that contain separators are
                // added after them.
                List<string> AllPathMask = new List<string>(Settings.PathMasks);
                List<string> OnlyValidFileMask = new List<string>();
                bool WildcardUpgradeMessageWasShown = false;
                foreach (string FilePattern in Settings.FileMasks)
                {
                    // Masks with unsupported wildcards are dropped. The message is shown at most
                    // once for the whole upgrade, because the flag is shared with the path loop
                    // below.
                    if (!Utility.IsMaskPatternSupported(FilePattern))
                    { // here are wildcards that are not supported by EVBENOR
                        if (false == WildcardUpgradeMessageWasShown)
                            Utility.InformationMessage(Resources.UpgradeIncorrectWildcards);
                        WildcardUpgradeMessageWasShown = true;
                        continue;
                    }

                    // A slash or backslash anywhere marks a path mask. For example, "\gen\" moves
                    // to PathMasks while "*.tlh" stays a file mask, provided
                    // IsMaskPatternSupported accepts both.
                    if (FilePattern.Contains(@"/") || FilePattern.Contains(@"\"))
                    {
                        AllPathMask.Add(FilePattern);
                    }
                    else
                    {
                        OnlyValidFileMask.Add(FilePattern);
                    }
                }
                // remove PathMasks that are not supported
                for (int i = AllPathMask.Count - 1; i >= 0; i--)
                {
                    // The loop runs from the end so that RemoveAt does not shift entries still to
                    // be visited; empty entries are kept here, not removed.
                    string PathPattern = AllPathMask[i];
                    if (string.IsNullOrEmpty(PathPattern))
                        continue;
                    if (!Utility.IsMaskPatternSupported(PathPattern))
                    {
                        if (false == WildcardUpgradeMessageWasShown)
                            Utility.InformationMessage(Resources.UpgradeIncorrectWildcards);
                        WildcardUpgradeMessageWasShown = true;
                        AllPathMask.RemoveAt(i);
                        continue;
                    }
                }
                Settings.FileMasks = OnlyValidFileMask.ToArray();
                Settings.PathMasks = AllPathMask.ToArray();
            }

            if (SettingsVersion < new Version(4, 52))
            {
                // Grows the array by one and puts the new mask last; for example, 12 masks become
                // 13, with "\wxWidgets\" at index 12.
                string[] NewPathMask = new string[Settings.PathMasks.Length + 1];
                Settings.PathMasks.CopyTo(NewPathMask, 0);
                NewPathMask[Settings.PathMasks.Length] = @"\wxWidgets\";
                Settings.PathMasks = NewPathMask;
            }

            if (SettingsVersion < new Version(4, 55))
            {
                string[] NewPathMask  = new string[Settings.PathMasks.Length + 1];
                Settings.PathMasks.CopyTo(NewPathMask, 0);
                NewPathMask[Settings.PathMasks.Length] = @"\libtiff\";
                Settings.PathMasks = NewPathMask;
            }

            if (SettingsVersion < new Version(4, 60))
            {
                // Trimming and then appending keeps single spaces between names plus one trailing
                // space: "a b " becomes "a b toolStripButton_OP ".
                Settings.UncheckedButtons = Settings.UncheckedButtons.TrimEnd(' ') + " toolStripButton_OP ";
            }

            if (SettingsVersion < new Version(4, 70))
            {
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V2006", false);
            }

            if (SettingsVersion < new Version(4, 75))
            {
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V2007", false);
            }

            if (SettingsVersion < new Version(5,0))
            {
                OptionsPageDetectableErrors.ChangeInErrors(ref Settings.DisableDetectableErrors, "V2008", false);
            }
        }

        /// <summary>
        /// Restores only the default disabled-code string, read from a fresh ApplicationSettings,
        /// and saves at once.
        /// </summary>
        public void ResetErrorsToDefaults()
        {
            Settings.DisableDetectableErrors = new ApplicationSettings().DisableDetectableErrors;
            Instance.Save(string.Empty);
        }

        /// <summary>
        /// Rebuilds every setting from defaults but carries over the user name and serial number,
        /// so the following Save rewrites the licence file instead of deleting it. The version
        /// stamp stops the next Load from rerunning upgrades on these defaults.
        /// </summary>
        public void ResetToDefaults()
        {
            string name = Settings.UserName;
            string serial = Settings.SerialNumber;
            Settings = new ApplicationSettings();
            Settings.UserName = name;
            Settings.SerialNumber = serial;
            Settings.Version = Utility.GetShortCurrentVersion().ToString();
            Instance.Save(string.Empty);
        }

        /// <summary>
        /// Returns false when the code appears in DisableDetectableErrors. The code is upper-cased
        /// and given a trailing space before a plain case-sensitive substring search, so "v122"
        /// becomes "V122 " and, with the default list, is reported as disabled.
        /// </summary>
        public bool ErrorDetectionEnabled(string code)
        {
            bool found = Instance.Settings.DisableDetectableErrors.Contains(code.ToUpper() + " ");
            if (found) return false; else return true;
        }
    }
}
