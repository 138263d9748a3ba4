/*
 * Holds default application settings as public fields, with a nested ColumnStates object whose
 * fields carry their own defaults.
 */
using System;
using System.Linq;
using System.Xml.Serialization;


namespace BelraVex.ObmeRix
{
	#region ApplicationSettings
	public class ColumnStates
	{
		/// <summary>
		/// Project_IsVisible starts false even though the Project field below still defaults to
		/// 200.
		/// </summary>
		public bool Project_IsVisible = false;
		public int FavIcon = 21;
		public int Level = 20;
		public int Order = 60;
		public int ErrorCode = 50;
		public int Message = 300;
		public int Project = 200;
		public int ShortFile = 200;
		public int Line = 110;
		public int FalseAlarm = 50;
	}
	public class ApplicationSettings
	{
		public DataModelEnum DataModel = default(DataModelEnum);
		public FileModifIntervals ModifInterval = default(FileModifIntervals);
		/// <summary>
		/// The default is a one-element array holding an empty string, not an empty array, so
		/// Length is 1.
		/// </summary>
		public string[] Filters = new string[] { String.Empty };
		public string[] FileMasks = new string[] { "*.tlh", "*.tli" };

		/// <summary>
		/// Every default entry starts and ends with a backslash.
		/// </summary>
		public string[] PathMasks = new string[] { "\\boost\\", "\\zlib\\", "\\png\\", "\\libpng\\", "\\pnglib\\", "\\freetype\\",
													"\\ImageMagick\\", "\\jpeglib\\", "\\libxml\\", "\\libxslt\\", "\\tifflib\\", "\\wxWidgets\\", 
													"\\libtiff\\" };

		//Unchecked excluded types
		public string UncheckedButtons = "toolstrip_L3Warnings toolStripButton_64 toolStripButton_MP toolStripButton_Options ";
		/// <summary>
		/// Codes are separated by single spaces, and the last one is followed by a trailing space
		/// too.
		/// </summary>
		public string DisableDetectableErrors = "V001 V122 V126 V201 V202 V203 V1006 V2001 V2002 V2003 V2004 V2005 ";
		public string UserName = String.Empty;
		public string SerialNumber = String.Empty;
		public string Version = String.Empty;

		public bool RemoveIntermediateFiles = true;
		public bool IncrementalAnalysis = true;

		public bool UseSolutionFolderAsInitial = true;

		/// <summary>
		/// Leaves one processor free but never goes below one: 8 processors give 7, and 1 processor
		/// gives 1 rather than 0.
		/// </summary>
		public int ThreadCount = Math.Max(1, Environment.ProcessorCount - 1);

		public bool CheckForNewVersions = true;
		public PreprocessorEnum Preprocessor = PreprocessorEnum.VisualCPPAfterClang;
		public string TypesForNonLargeArrays = String.Empty;
		/// <summary>
		/// Each ApplicationSettings instance creates its own ColumnStates object.
		/// </summary>
		public ColumnStates ColumnStates = new ColumnStates();
        public bool ShowEVBENORTrayIcon = true;
	    public string SafeTypes = String.Empty;
        public bool SaveAfterEachMarkAsFalseAlarm = true;
		public AnalysisTimeout AnalysisTimeout = AnalysisTimeout.After_10_minutes;
	}
	#endregion
}
