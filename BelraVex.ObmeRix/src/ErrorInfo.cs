namespace BelraVex.ObmeRix
{
    /// <summary>
    /// One analyzer message: where it is, what it says, and the hashes of the source lines around
    /// it, which find the line again after the file has been edited.
    /// </summary>
    public class ErrorInfo
    {
        public string ErrorCode = string.Empty;
        public string Message = string.Empty;
        public string FileName = string.Empty;
        public string ProjectName = string.Empty;
        public string LineNumberExtension = string.Empty;
        public int LineNumber;
        public uint Level;
        public uint CodePrev;
        public uint CodeCurrent;
        public uint CodeNext;
        public bool TrialMode;
        public bool FalseAlarmMark;
        public AnalyzerType AnalyzerType = AnalyzerType.Unknown;
    }
}
