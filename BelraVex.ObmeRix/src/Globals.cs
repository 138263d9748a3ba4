/*
 * Shared enums and constants for the package: display and switch modes for incremental analysis,
 * option page positions, analyzer and preprocessor kinds, line edit commands, menu command IDs,
 * version strings and trace verbosity. It holds only values, with no behavior or state, and other
 * code reads them by name.
 */
namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Zero means keep the current levels, so an unset field of this type changes nothing.
    /// </summary>
    public enum IncrementalDepthLevels
    {
        Preserve_Current_Levels = 0,
        Show_Level1_Only = 1,
        Show_Level1_and_Level2 = 2,
        Show_All_Levels = 3
    }

    /// <summary>
    /// Enable is 0, so the default value of this type is Enable.
    /// </summary>
    public enum IncrementalTempSwitch
    {
        Enable = 0,
        Disable = 1,
        Cycle = 2
    }

    /// <summary>
    /// Values run without gaps from 0 to 2, so each one can serve as a zero-based position.
    /// </summary>
    public enum OptionPagesIndexesSupression
    {
        DetectableErrorsPage = 0,
        DontCheckFilesPage = 1,
        MessageSuppressionPage = 2
    }

    /// <summary>
    /// An uninitialized field of this type reads as Unknown, since that member is 0.
    /// </summary>
    public enum AnalyzerType
    {
        Unknown = 0,
        Garsanor = 1,
        VivaMP = 2,
        /// <summary>
        /// The value 3 is skipped, so these values must not be treated as a contiguous range.
        /// </summary>
        General = 4,
        Optimization = 5,
    }

    public enum PreprocessorEnum
    {
        VisualCPP = 0,
        Clang = 1,
        VisualCPPAfterClang = 2,
    }

    public enum ProcessLineCommand
    {
        Insert = 0,
        Remove = 1
    }

    /// <summary>
    /// Each ID has to match the command table entry it stands for, and IDs must not repeat.
    /// </summary>
    internal static class PkgCmdIDList
    {
        /// <summary>
        /// The IDs are hexadecimal and not sorted by value: 0x110 is 272, seven above 0x109 (265),
        /// and 0x136 appears among the low IDs.
        /// </summary>
        public const int cmdidCheckCurrentFile = 0x101;
        public const int cmdidCheckCurrentProject = 0x102;
        public const int cmdidCheckSolution = 0x103;
        public const int cmdidCheckSelectedItems = 0x136;
        public const int cmdidOptions = 0x104;
        public const int cmdidLoadLog = 0x105;
        public const int cmdidSaveLog = 0x106;
        public const int cmdidSaveCurrentLog = 0x107;
        public const int cmdidIncrementalToggle = 0x108;
        public const int cmdidRegister = 0x109;
        public const int cmdidIncrementalTempSwitch = 0x110;
        public const int cmdidShowDocumentationPdf = 0x123;
        public const int cmdidShowDocumentationHtml = 0x124;
        public const int cmdidOmniSample = 0x125;
        public const int cmdidAskSupport = 0x126;
        public const int cmdidTestGUI = 0x131;
        public const int cmdidCheckForUpdates = 0x132;
        public const int cmdidDefaults = 0x133;
        public const int cmdidErrorsDefaults = 0x129;
        public const int cmdidSaveConfig = 0x134;
        public const int cmdidLoadConfig = 0x135;
        public const int cmdidGoToNextMsg = 0x127;
        public const int cmdidGoToPrevMsg = 0x128;
        public const int cmdidEVBENOROutputWindow = 0x130;
        public const int cmdidEVBENORSearchWindow = 0x138;
    }

    internal static class VersionInfo
    {
        /// <summary>
        /// ShortCurrent should stay equal to the leading major.minor part of this string.
        /// </summary>
        public const string Current = "5.02.8450.1";
        public const string ShortCurrent = "5.02";
    }

    /// <summary>
    /// Values rise with verbosity, so Off is both the default and the lowest level.
    /// </summary>
    public enum TraceMode
    {
        Off = 0,
        Information = 1,
        Verbose = 2
    }
}
