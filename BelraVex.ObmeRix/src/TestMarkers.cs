namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Class containes common for any test marker.
    /// </summary>
    public class TestMarkers
    {
        /// <summary>
        /// Testmarker that is placed before all other test markers. 
        /// If test fails - this is one of the abnormal situation.
        /// For example - exception or something similar.
        /// All test markers after creates new line and from left side from test run console window.
        /// The only exception is "EnumHierarchyItemsFlat" test marker - it is the first test marker
        /// while test running and when this test marker is placed - new line is not created after.
        /// </summary>
        public const string CommonTestMarker = "#D118DD8#";

        /// <summary>
        /// Each marker is CommonTestMarker, a dash, a sequence number and a trailing space, e.g.
        /// "#D118DD8#-1 ". Numbers must stay unique so a marker in test output names one test.
        /// </summary>
        public const string EnumHierarchyItemsFlat = CommonTestMarker + "-1 ";

        public const string WalkSolutionFolders = CommonTestMarker + "-2 ";

        public const string NormalizePath = CommonTestMarker + "-3 ";

        public const string GenerateCompilerCommandLine = CommonTestMarker + "-4 ";

        public const string ProcessAnalyzerOutput = CommonTestMarker + "-5 ";

        public const string SplitDirectoriesOrFiles = CommonTestMarker + "-6 ";

        public const string NeedExcludeFileByFileAndDirMasks = CommonTestMarker + "-7 ";

        public const string VCToolsetIsSupported = CommonTestMarker + "-8 ";

        public const string ProcessFiles = CommonTestMarker + "-9 ";

        public const string TransformCommandLine_VCPPtoCLan = CommonTestMarker + "-10 ";
    }
}
