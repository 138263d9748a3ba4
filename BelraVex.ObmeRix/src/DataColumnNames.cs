namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Column names of the analysis log tables. They are used in DataView.RowFilter expressions,
    /// so they hold no spaces; the Header* names mark the grid's header cells.
    /// </summary>
    public static class DataColumnNames
    {
        public const string ErrorListFavIcon = "FavIcon";
        public const string ErrorListLevel = "Level";
        public const string ErrorListOrder = "DefaultOrder";
        public const string ErrorListErrorCode = "ErrorCode";
        public const string ErrorListMessage = "Message";
        public const string ErrorListProject = "Project";
        public const string ErrorListShortFile = "ShortFile";
        public const string ErrorListLine = "Line";
        public const string ErrorListFalseAlarm = "FalseAlarm";
        public const string ErrorListFile = "File";
        public const string ErrorListCodePrev = "CodePrev";
        public const string ErrorListCodeCurrent = "CodeCurrent";
        public const string ErrorListCodeNext = "CodeNext";
        public const string ErrorListTrial = "Trial";
        public const string ErrorListAnalyzer = "Analyzer";
        public const string ErrorListLineExtension = "LineExtension";
        public const string HeaderFavIcon = "HeaderFavIcon";
        public const string HeaderFalseAlarm = "HeaderFalseAlarm";
        public const string SolutionPath = "SolutionPath";
        public const string SolutionVer = "SolutionVersion";
    }
}
