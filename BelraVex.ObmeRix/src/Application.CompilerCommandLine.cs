/*
 * Builds the argument string for one preprocessor run of a Visual C++ source file, either as cl
 * switches for PreprocessorEnum.VisualCPP or as Clang switches translated from the same settings.
 * GenerateCompilerCommandLine drives the work: it reads the project-level and file-level
 * VCCLCompilerTool of the file's configuration and appends fixed defines, free-form options,
 * list-valued settings, property sheet options and include folders, then the preprocess-only
 * switches. Helpers split semicolon- or comma-separated lists into quoted switches and translate
 * free-form cl options into Clang ones. GetCompilerVersion and VCToolsetIsSupported share one
 * registry match of $(VCInstallDir) against the versions in SupportedMSVC.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using EnvDTE;
using Microsoft.VisualStudio.VCProjectEngine;
using Microsoft.Win32;

namespace BelraVex.ObmeRix
{
	/// <summary>
	/// The Visual Studio preprocessor command line (cl-params) for one source file, built from the
	/// VC project model. APIWrapper.BaseProjectItemObject_GetCompilationParams calls it.
	/// </summary>
	public partial class Application
	{
		//Returns compiler string corresponding to MSVC installation directory
		private string GetCompilerVersion (ProjectItem projectItem)
		{
			// Any exception from the project model or the registry is logged through
			// Utility.ProcessInternalError and becomes an empty result, so callers get either a
			// version name or string.Empty.
			try {
				VCFile vcfile = projectItem.Object as VCFile;

				// Items whose Object is not a VCFile yield no version.
				if (vcfile == null) {
					return string.Empty;
				}

				VCFileConfiguration fCfg = GetVCFileConfiguration (projectItem, vcfile);

				if (fCfg != null) {
					// This is the folder of the configuration's toolset, compared below with each
					// registered install folder.
					string VCInstallDir = fCfg.Evaluate ("$(VCInstallDir)");

					if (!string.IsNullOrEmpty (VCInstallDir)) {
						DirectoryInfo info = new DirectoryInfo (VCInstallDir);

						// Versions are tried in SupportedMSVC order and the first one whose
						// ProductDir names the same folder wins. Both sides go through
						// DirectoryInfo.FullName and are compared ignoring case. Registry.GetValue
						// gives null for a missing key or value, and the as-cast drops non-string
						// values, so such versions are skipped.
						foreach (string version in SupportedMSVC) {
							string RegData = Registry.GetValue ("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\VisualStudio\\" + version + "\\Setup\\VC", "ProductDir", null) as string;

							if (!string.IsNullOrEmpty (RegData) && info.FullName.Equals (new DirectoryInfo (RegData).FullName, StringComparison.CurrentCultureIgnoreCase)) {
								return version;
							}
						}
					}

					// A folder that matches no registered version, or an empty macro, yields
					// string.Empty; the Clang command line then gets no _MSC_VER block.
					return string.Empty;
				}

				return string.Empty;
			} catch (Exception ex) {
				Utility.ProcessInternalError (ex);
				return string.Empty;
			}
		}

		//Checks if selected platform is activated
		private bool VCToolsetIsSupported (ProjectItem projectItem)
		{
			// Same error handling as GetCompilerVersion, with false as the fallback.
			try {
				VCFile vcfile = projectItem.Object as VCFile;

				if (vcfile == null) {
					return false;
				}

				VCFileConfiguration fCfg = GetVCFileConfiguration (projectItem, vcfile);

				if (fCfg != null) {
					//First, check for Intel C++
					string projectPlatformToolset = string.Empty;

					// A value of more than one character is taken as the Intel compiler: message
					// V009 names the project and the file is refused before the MSVC check runs.
					projectPlatformToolset = fCfg.Evaluate ("$(ICInstallDir)");

					if (!string.IsNullOrEmpty (projectPlatformToolset) && projectPlatformToolset.Length > 1) {
						Utility.LogMessageFromExtension ("V009", Resources.IntelPlatformToolsetDetected, projectItem.ContainingProject.Name);
						return false;
					}

					//Check other platforms
					string VCInstallDir = fCfg.Evaluate ("$(VCInstallDir)");

					// Same registry match as GetCompilerVersion; here only whether some entry
					// matches matters.
					if (!string.IsNullOrEmpty (VCInstallDir)) {
						DirectoryInfo info = new DirectoryInfo (VCInstallDir);

						foreach (string version in SupportedMSVC) {
							string RegData = Registry.GetValue ("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\VisualStudio\\" + version + "\\Setup\\VC", "ProductDir", null) as string;

							if (!string.IsNullOrEmpty (RegData) && info.FullName.Equals (new DirectoryInfo (RegData).FullName, StringComparison.CurrentCultureIgnoreCase)) {
								return true;
							}
						}
					}

					// No registered version matched, so the project is reported by name with
					// ProjectToolSetNotSupported and refused. A null file configuration, below, is
					// refused without any message.
					string prjname = GetProjectName (projectItem);

					Utility.LogMessageFromExtension (string.Empty, Resources.ProjectToolSetNotSupported, prjname);
					return false;
				}

				return false;
			} catch (Exception ex) {
				Utility.ProcessInternalError (ex);
				return false;
			}
		}

		//Returns true if file should be compiled as C code
		private bool CompileAsCCode (ProjectItem projectItem, VCFileConfiguration fCfg)
		{
			// An explicit CompileAs on the file's compiler tool decides; compileAsDefault, or a
			// tool of another type, falls through to the extension test.
			VCCLCompilerTool cTool = null;
			if (fCfg.Tool is VCCLCompilerTool) {
				cTool = fCfg.Tool as VCCLCompilerTool;
			}

			//Check custom settings
			if (cTool != null) {
				//Those are project settings - compile as c++
				if (cTool.CompileAs == CompileAsOptions.compileAsCPlusPlus) {
					return false;
				} else if (cTool.CompileAs == CompileAsOptions.compileAsC) {
					return true;
				}
			}

			//Many C++ files use .c as extension so this is not definitive
			//But it is used as second chance
			FileInfo finfo = new FileInfo (GetSourceFilename (projectItem));
			// The extension test ignores case: main.C and main.c count as C, main.cpp and main.cc
			// do not.
			return finfo.Extension.ToLower () == ".c";
		}

		/// <summary>
		/// Prepare directories or filenames for splitting, e.g.:
		/// "A;B", -> "A;B"
		/// "A,B"  -> "A;B"
		/// "A,"B" -> "A;"B"
		/// </summary>
		private string PrepareDirectoriesOrFilesForSplit (string strForSplit)
		{
			// The result is built one character at a time: a comma outside double quotes becomes
			// ';', each quote flips Inside, and every backslash becomes '/'. Example:
			// C:\a,"C:\b,c" gives C:/a;"C:/b,c", so only the first comma turns into a separator.
			string Result = string.Empty;
			bool Inside = false;
			for (int i = 0; i < strForSplit.Length; i++) {
				char c = strForSplit [i];

				//ugly hack to support both "," and ";" as separators
				//before various characters should be separated by ";"
				//between double quote use ",""
				if (c == ',' && !Inside) {
					c = ';';
				}

				if (c == '\"') {
					Inside = !Inside;
				}

				if (c == '\\') {
					c = '/';
				}

				Result += c;
			}

			return Result;
		}

		/// <summary>
		/// Multiple directories delimited by ";" or "," char.
		/// Example: C:\tmp;"C:/Program Files/1;2,3;4"
		/// Supporting slashes and backslashes: C:/tmp, C:\Program Files\1
		/// </summary>
		private string SplitDirectoriesOrFiles (VCConfiguration cfg, string strForSplit, string paramName, bool directory, PreprocessorEnum preprocessor)
		{
			// Null or empty input adds nothing to the command line.
			if (string.IsNullOrEmpty (strForSplit)) {
				return string.Empty;
			}

			// Macros are expanded with the project configuration even when the caller already
			// evaluated the text; an expansion of exactly one space counts as empty.
			strForSplit = cfg.Evaluate (strForSplit);
			if (strForSplit == " ") {
				return string.Empty;
			}

			//Account directories with "," in it
			strForSplit = PrepareDirectoriesOrFilesForSplit (strForSplit);

			// Only ';' splits here: commas outside quotes were turned into ';' just above, and a
			// ';' inside quotes still splits.
			string[] arr = strForSplit.Split (';');

			string Result = string.Empty;
			for (int k = 0; k < arr.Length; k++) {
				string tmps = arr [k];
				// A piece that starts with a slash before a quote loses its leading slashes;
				// surrounding quotes and then blanks are trimmed.
				if (tmps.StartsWith ("/\"")) {
					tmps = tmps.TrimStart ('/');
				}

				if (tmps.StartsWith ("\\\"")) {
					tmps = tmps.TrimStart ('\\');
				}

				tmps = tmps.Trim ('\"');
				tmps = tmps.Trim ();

				// Empty pieces, such as those from a trailing ';', and a bare /"/ leftover are
				// skipped, so no empty switch is written.
				if (string.IsNullOrEmpty (tmps) || tmps == "/\"/") {
					continue;
				}

				// Directories always end in '/'. Example for /I with VisualCPP: inc;"C:\x y"
				// becomes the pieces inc and "C:/x y", written as /I"inc/" /I"C:/x y/".
				if (directory) {
					if (!tmps.EndsWith ("/")) {
						tmps += "/";
					}

					// Clang directories are also passed through Utility.NormalizePath and then
					// given forward slashes.
					if (preprocessor == PreprocessorEnum.Clang) {
						tmps = Utility.NormalizePath (tmps);

						//Remove trailing \ symbols to avoid problems with \" combination which will be considered as quote
						if (tmps.EndsWith ("\\")) {
							tmps = tmps.TrimEnd ('\\');
						}

						tmps = tmps.Replace ('\\', '/');
					}
				}

				// Each piece is quoted and prefixed with paramName, which carries its own trailing
				// space in the Clang forms such as "-I " and "-include ".
				tmps = "\"" + tmps + "\"";
				Result += " " + paramName + tmps;
			}

			// The result is traced at Verbose level behind the TestMarkers prefix.
			TraceGuard.TraceMessage (TestMarkers.SplitDirectoriesOrFiles + "SplitDirectoriesOrFiles: return value is", TraceEventType.Verbose);
			TraceGuard.TraceMessage (TestMarkers.SplitDirectoriesOrFiles + Result, TraceEventType.Verbose);
			return Result;
		}

		/// <summary>
		/// Multiple definitions delimited by "," or ";" char
		/// Example: ABC;"123 456";DEF
		/// </summary>
		private string SplitDefines (string strForSplit, string paramName)
		{
			if (string.IsNullOrEmpty (strForSplit)) {
				return string.Empty;
			}

			// Defines split on both ',' and ';' with no regard to quotes, unlike directories, and
			// no macros are expanded here; callers pass already evaluated text.
			string[] arr = strForSplit.Split (new char[] { ',', ';' });

			string Result = string.Empty;
			for (int k = 0; k < arr.Length; k++) {
				string tmps = arr [k];
				tmps = tmps.Trim ();

				// Blank entries and the literal \"\" pair are dropped.
				if (string.IsNullOrEmpty (tmps) || tmps == "\\\"\\\"") {
					continue;
				}

				// Unquoted names get quotes, quoted ones are kept. Example: WIN32;NDEBUG, "A=1"
				// with /D gives /D"WIN32" /D"NDEBUG" /D"A=1".
				if (!(tmps.StartsWith ("\"") && tmps.EndsWith ("\""))) {
					tmps = "\"" + tmps + "\"";
				}

				Result += " " + paramName + tmps;
			}

			return Result;
		}

		//In some cases we need additional directory for the preprocessor to compile correctly. For example, if project file is C:\libav\vs2008\avcodec.vcproj, we need to add C:\libav\vs2008\ directory as include
		private string AddToIncludeStdAfxDir (ProjectItem projectItem, VCFileConfiguration fCfg, PreprocessorEnum preprocessor)
		{
			// The folder of the project file is used; an empty project path, or a project file
			// that does not exist on disk, adds nothing.
			string prjiectFile = projectItem.ContainingProject.FullName;

			if (string.IsNullOrEmpty (prjiectFile)) {
				return string.Empty;
			}

			FileInfo info = new FileInfo (prjiectFile);

			if (!info.Exists) {
				return string.Empty;
			}

			string dirName = info.Directory.FullName;

			string Result = string.Empty;

			// VisualCPP gets /I"dir" with the path as given; any other preprocessor gets -I "dir"
			// with forward slashes.
			if (preprocessor == PreprocessorEnum.VisualCPP) {
				Result = string.Format (" /I\"{0}\"", dirName);
			} else {
				Result = string.Format (" -I \"{0}\"", dirName);
				Result = Result.Replace ('\\', '/');

				if (Result.EndsWith ("/")) {
					Result = Result.TrimEnd ('/');
				}
			}

			return Result;
		}

		/// <summary>
		/// cfg - already evaluted config
		/// PSheets - unevaluted propertysheets collection
		/// </summary>
		private string ProcessAllPropertySheets (VCConfiguration cfg, IVCCollection PSheets, PreprocessorEnum preprocessor)
		{
			string Result = string.Empty;

			// Sheets are walked depth-first: a sheet's own options come before those of the sheets
			// it includes, and nested sheets are visited only when their parent has a
			// VCCLCompilerTool.
			foreach (VCPropertySheet ps in PSheets)
			{
				//Skip subpaths like $(VCTargetsPath)\Platforms\Win32\PlatformToolsets\v110\Microsoft.Cpp.Win32.Toolset.props
				//or those proposed by Vista/W7 by default
				//They are for sure not controlled by user and don't contain any settings we need
				string VCTPath = cfg.Evaluate ("$(VCTargetsPath)");

				// Sheets whose file path starts with the evaluated $(VCTargetsPath) are skipped;
				// the macro is evaluated again for every sheet.
				if (!ps.PropertySheetFile.StartsWith (VCTPath)) {
					VCCLCompilerTool propertySheetCLCompilerTool = (VCCLCompilerTool) ((IVCCollection) ps.Tools).Item ("VCCLCompilerTool");

					if (propertySheetCLCompilerTool != null) {
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							// In both branches the sheet's AdditionalOptions are appended as
							// evaluated, and the list-valued settings then go through
							// SplitDirectoriesOrFiles and SplitDefines in the switch form of the
							// preprocessor.
							Result = Result + " " + cfg.Evaluate (propertySheetCLCompilerTool.AdditionalOptions);

							Result += SplitDirectoriesOrFiles (cfg,
								cfg.Evaluate (propertySheetCLCompilerTool.AdditionalIncludeDirectories), "/I", true, preprocessor);

							Result += SplitDirectoriesOrFiles (cfg,
								cfg.Evaluate (propertySheetCLCompilerTool.AdditionalUsingDirectories), "/AI", true, preprocessor);

							Result += SplitDefines (cfg.Evaluate (propertySheetCLCompilerTool.PreprocessorDefinitions), "/D");

							Result += SplitDirectoriesOrFiles (cfg,
								cfg.Evaluate (propertySheetCLCompilerTool.ForcedIncludeFiles), "/FI", false, preprocessor);

							Result += SplitDirectoriesOrFiles (cfg,
								cfg.Evaluate (propertySheetCLCompilerTool.ForcedUsingFiles), "/FU", false, preprocessor);

							Result += SplitDefines (cfg.Evaluate (propertySheetCLCompilerTool.UndefinePreprocessorDefinitions), "/U");
						} else {
							// The Clang branch has no counterpart for using folders or forced
							// #using files.
							Result = Result + " " + cfg.Evaluate (propertySheetCLCompilerTool.AdditionalOptions);

							Result += SplitDirectoriesOrFiles (cfg,
								cfg.Evaluate (propertySheetCLCompilerTool.AdditionalIncludeDirectories), "-I ", true, preprocessor);

							Result += SplitDefines (cfg.Evaluate (propertySheetCLCompilerTool.PreprocessorDefinitions), "-D ");

							Result += SplitDirectoriesOrFiles (cfg,
								cfg.Evaluate (propertySheetCLCompilerTool.ForcedIncludeFiles), "-include ", false, preprocessor);

							Result += SplitDefines (cfg.Evaluate (propertySheetCLCompilerTool.UndefinePreprocessorDefinitions), "-U ");
						}

						IVCCollection SubPropertySheets = ps.PropertySheets as IVCCollection;
						if (SubPropertySheets != null && SubPropertySheets.Count > 0) {
							Result += ProcessAllPropertySheets (cfg, SubPropertySheets, preprocessor);
						}
					}
				}
			}

			return Result;
		}

		//Converts Visual C++ compiler switches to Clang ones
		private string TransformCommandLine_VCPPtoCLang (string OrigLine, VCCLCompilerTool fileLevelCLCompilerTool, bool IsInsideResponseFile)
		{
			// The leading space lets the first switch match the split pattern too. The pattern
			// splits before whitespace followed by '-', '/' or '@', so a switch keeps its argument
			// in one token. Example: /DFOO /W4 /EHsc gives the tokens /DFOO, /W4 and /EHsc, and
			// the result -D FOO -fexceptions, because /W4 matches no branch.
			OrigLine = " " + OrigLine;
			string Result = string.Empty;

			string[] tokens = System.Text.RegularExpressions.Regex.Split (OrigLine, @"(?=\s-|\s/|\s@)");
			foreach (string token in tokens) {
				string key = token.Trim ();

				if (string.IsNullOrEmpty (key)) {
					continue;
				}

				try {
					// This is a response file. Inside one, a further @ is ignored, so nesting goes
					// one level deep. A relative name is resolved against the process's current
					// directory, a missing file is skipped, and the file's lines are joined with
					// spaces and translated with IsInsideResponseFile set.
					if (key [0] == '@') {
						if (IsInsideResponseFile) {
							continue;
						}

						key = key.Substring (1);
						string tempFile = string.Empty;

						if (Path.IsPathRooted (key)) {
							tempFile = key;
						} else {
							tempFile = Environment.CurrentDirectory + Path.DirectorySeparatorChar + key;
						}

						if (!File.Exists (tempFile)) {
							continue;
						}

						string tempText = File.ReadAllText (tempFile);
						tempText = tempText.Replace ("\r", string.Empty);
						tempText = tempText.Replace ("\n", " ");
						Result = Result + " " + TransformCommandLine_VCPPtoCLang (tempText, fileLevelCLCompilerTool, true);
						continue;
					} else if (key [0] == '/' || key [0] == '-') {
						// The switch character is stripped and the rest is matched by prefix in
						// the order written, so a longer prefix must stay ahead of a shorter one:
						// arch:SSE2 before arch:SSE, and GR- before GR. Switches with no branch,
						// and tokens that start with neither '/' nor '-', add nothing.
						key = key.Substring (1);

						if (key.StartsWith ("AI")) {
							continue;
						} else if (key.StartsWith ("arch:SSE2")) {
							Result = Result + " -D \"_M_IX86_FP=2\"";
							continue;
						} else if (key.StartsWith ("arch:SSE")) {
							Result = Result + " -D \"_M_IX86_FP=1\"";
							continue;
						} else if (key.StartsWith ("C")) {
							continue;
						} else if (key.StartsWith ("c")) {
							continue;
						} else if (key.StartsWith ("clr")) {
							continue;
						} else if (key.StartsWith ("D")) {
							// The rest of the token after the letter, trimmed, becomes the Clang
							// argument, so both /DX and /D X give -D X.
							Result = Result + " -D " + key.Substring ("D".Length).Trim ();
							continue;
						} else if (key.StartsWith ("EH")) {
							Result = Result + " -fexceptions";
							continue;
						} else if (key.StartsWith ("FC")) {
							continue;
						} else if (key.StartsWith ("FI")) {
							Result = Result + " -include " + key.Substring ("FI".Length).Trim ();
							continue;
						} else if (key.StartsWith ("fp")) {
							continue;
						} else if (key.StartsWith ("FU")) {
							continue;
						} else if (key.StartsWith ("GF")) {
							continue;
						} else if (key.StartsWith ("Gm")) {
							continue;
						} else if (key.StartsWith ("GR-")) {
							Result = Result + " -fno-rtti";
							continue;
						} else if (key.StartsWith ("GR")) {
							Result = Result + " -D \"_CPPRTTI\"";
							continue;
						} else if (key.StartsWith ("I")) {
							//	-I"C:\Bin\
							string incPath = key.Substring ("I".Length).Trim ();
							incPath = incPath.Trim ('\"');

							if (!incPath.EndsWith ("/")) {
								incPath += "/";
							}

							incPath = Utility.NormalizePath (incPath);

							//Remove trailing \ symbols to avoid problems with \" combination which will be considered as quote
							if (incPath.EndsWith ("\\")) {
								incPath = incPath.TrimEnd ('\\');
							}

							incPath = incPath.Replace ('\\', '/');
							Result = Result + " -I \"" + incPath + "\"";
							continue;
						} else if (key.StartsWith ("J")) {
							Result = Result + " -funsigned-char -D \"_CHAR_UNSIGNED\"";
							continue;
						} else if (key.StartsWith ("MD")) {
							Result = Result + " -D \"_MT\" -D \"_DLL\"";
							continue;
						} else if (key.StartsWith ("MT")) {
							Result = Result + " -D \"_MT\"";
							continue;
						} else if (key.StartsWith ("openmp")) {
							Result = Result + " -openmp -D \"_OPENMP\"";
							continue;
						} else if (key.StartsWith ("RTC")) {
							Result = Result + " -D \"__MSVC_RUNTIME_CHECKS\"";
							continue;
						} else if (key.StartsWith ("TC")) {
							Result = Result + " -x c -U \"__STDC_VERSION__\"";
							continue;
						} else if (key.StartsWith ("TP")) {
							Result = Result + " -x c++";
							continue;
						} else if (key.StartsWith ("U")) {
							Result = Result + " -U " + key.Substring ("U".Length).Trim ();
							continue;
						} else if (key.StartsWith ("u")) {
							Result = Result + " -undef";
							continue;
						} else if (key.StartsWith ("Wp64")) {
							continue;
						} else if (key.StartsWith ("X")) {
							continue;
						} else if (key.StartsWith ("Yc") || key.StartsWith ("Yu")) {
							continue;
						} else if (key.StartsWith ("Za")) {
							// Za becomes -pedantic, plus __STDC__=1 when the file-level tool
							// compiles as C.
							Result = Result + " -pedantic";

							if (fileLevelCLCompilerTool.CompileAs == CompileAsOptions.compileAsC) {
								Result = Result + " -D \"__STDC__=1\"";
							}

							continue;
						} else if (key.StartsWith ("Zc:wchar_t-")) {
							Result = Result + " -D \"_WCHAR_T_DEFINED\" -D \"_NATIVE_WCHAR_T_DEFINED\"";
							continue;
						} else if (key.StartsWith ("Zl")) {
							Result = Result + " -D \"_VC_NODEFAULTLIB\"";
							continue;
						}
					}
				} catch (Exception ex) {
					// A token that throws is reported with UnableToProcessSwitch, and the loop
					// goes on with the next token.
					Utility.LogMessageFromExtension (string.Empty, string.Format (Resources.UnableToProcessSwitch, key, ex.Message), string.Empty);
				}
			}

			TraceGuard.TraceMessage (TestMarkers.TransformCommandLine_VCPPtoCLan + "TransformCommandLine_VCPPtoCLang: return value is", TraceEventType.Verbose);
			TraceGuard.TraceMessage (TestMarkers.TransformCommandLine_VCPPtoCLan + Result, TraceEventType.Verbose);
			return Result;
		}

		/// <summary>
		/// Called for one file and one configuration. CurrentPlatform is read only for Clang, and
		/// IfileName names the Clang output file.
		/// </summary>
		public string GenerateCompilerCommandLine (ProjectItem projectItem, VCFileConfiguration fCfg, string CurrentPlatform,
			string IfileName, PreprocessorEnum preprocessor)
		{
			// Builds the preprocessing command line for one file. In each group project-level
			// settings come before file-level ones. If either tool is missing, the whole
			// option block is skipped, leaving only the fixed defines, property sheets and include
			// paths.
			VCConfiguration cfg = (VCConfiguration) fCfg.ProjectConfiguration;

			VCCLCompilerTool projectLevelCLCompilerTool = null;
			projectLevelCLCompilerTool = ((IVCCollection) cfg.Tools).Item ("VCCLCompilerTool") as VCCLCompilerTool;

			VCCLCompilerTool fileLevelCLCompilerTool = null;
			fileLevelCLCompilerTool = fCfg.Tool as VCCLCompilerTool;

			string GeneratedLine = string.Empty;

			//Filename first
			if (preprocessor == PreprocessorEnum.VisualCPP) {
				// For VisualCPP the quoted source file comes first; the Clang form puts it at the
				// very end, after -o.
				GeneratedLine += "\"" + GetSourceFilename (projectItem) + "\"";
			}

			if (preprocessor == PreprocessorEnum.VisualCPP) {
				// EVBENOR_STUDIO is defined for every file under both preprocessors.
				GeneratedLine += " /D\"EVBENOR_STUDIO\"";
			} else {
				GeneratedLine += " -D \"EVBENOR_STUDIO\"";
			}

			string currentVersion = string.Empty;

			if (preprocessor == PreprocessorEnum.Clang) {
				// Only the Clang form needs the MSVC version, for the _MSC_VER block near the end;
				// the lookup reads the registry.
				currentVersion = GetCompilerVersion (projectItem);
			}

			//If project uses MFC dll - set AFX_DLL macro
			if (cfg.useOfMfc == useOfMfc.useMfcDynamic) {
				// Each fixed define is written in the form of the chosen preprocessor: /D"NAME"
				// for VisualCPP and -D "NAME" otherwise.
				if (preprocessor == PreprocessorEnum.VisualCPP) {
					GeneratedLine += " /D\"_AFXDLL\"";
				} else {
					GeneratedLine += " -D \"_AFXDLL\"";
				}
			}
			//Support ATL
			switch (cfg.useOfATL) {
				// Dynamic ATL defines _ATL_DLL, static ATL defines _ATL_STATIC_REGISTRY, and any
				// other setting adds nothing.
				case useOfATL.useATLDynamic:
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /D\"_ATL_DLL\"";
					} else {
						GeneratedLine += " -D \"_ATL_DLL\"";
					}

					break;

				case useOfATL.useATLStatic:
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /D\"_ATL_STATIC_REGISTRY\"";
					} else {
						GeneratedLine += " -D \"_ATL_STATIC_REGISTRY\"";
					}

					break;
			}

			if (cfg.ATLMinimizesCRunTimeLibraryUsage) {
				if (preprocessor == PreprocessorEnum.VisualCPP) {
					GeneratedLine += " /D\"_ATL_MIN_CRT\"";
				} else {
					GeneratedLine += " -D \"_ATL_MIN_CRT\"";
				}
			}
			//Character set
			switch (cfg.CharacterSet) {
				// Only MBCS and Unicode add defines; Unicode adds both _UNICODE and UNICODE, and
				// any other character set adds none.
				case charSet.charSetMBCS:

					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /D\"_MBCS\"";
					} else {
						GeneratedLine += " -D \"_MBCS\"";
					}

					break;

				case charSet.charSetUnicode:

					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /D\"_UNICODE\" /D\"UNICODE\"";
					} else {
						GeneratedLine += " -D \"_UNICODE\" -D \"UNICODE\"";
					}

					break;

				default:
					break;
			}

			//Check for CLR enabled
			compileAsManagedOptions managedExtensions = cfg.ManagedExtensions;

			// Any managed setting is reported with V007 under both preprocessors, but only
			// VisualCPP gets a /clr switch; Clang gets no CLR option.
			if (managedExtensions != compileAsManagedOptions.managedNotSet) //Found CLR enabled
            {
				Utility.LogMessageFromExtension ("V007", Resources.CLRMessage, GetProjectName (projectItem));

				if (preprocessor == PreprocessorEnum.VisualCPP) {
					switch (managedExtensions) {
						case compileAsManagedOptions.managedAssembly:
							GeneratedLine += " /clr";
							break;

						case compileAsManagedOptions.managedAssemblyOldSyntax:
							GeneratedLine += " /clr:oldSyntax";
							break;

						case compileAsManagedOptions.managedAssemblyPure:
							GeneratedLine += " /clr:pure";
							break;

						case compileAsManagedOptions.managedAssemblySafe:
							GeneratedLine += " /clr:safe";
							break;

						default:
							break;
					}
				}
			}

			if ((projectLevelCLCompilerTool != null) && (fileLevelCLCompilerTool != null)) {
				//OptionString and AdditionalOptions - add to GeneratedLine

				//Don't bloat command line with excluded settings (they might be useful in certain cases, but not possible for project-level settings)
				if (preprocessor == PreprocessorEnum.VisualCPP) {
					// The file-level AdditionalOptions come first, with line breaks turned into
					// spaces. The project-level value follows only when the file value is empty or
					// differs from it, so an inherited value is not added twice. Example: both
					// /Zm200 gives one /Zm200; file /Zm200 and project /bigobj gives both, file
					// first.
					string tmpStrP = fCfg.Evaluate (projectLevelCLCompilerTool.AdditionalOptions);
					string tmpStrF = fCfg.Evaluate (fileLevelCLCompilerTool.AdditionalOptions);

					if (!string.IsNullOrEmpty (tmpStrF)) {
						tmpStrF = tmpStrF.Replace ("\r", string.Empty);
						tmpStrF = tmpStrF.Replace ("\n", " ");
						GeneratedLine = GeneratedLine + " " + tmpStrF;
					}
					//For custom project settings C++ project settings
					if (!string.IsNullOrEmpty (tmpStrP)) {
						if (string.IsNullOrEmpty (tmpStrF))//For unmodified custom project setting, file default setting equals C++ project setting
                        {
							tmpStrP = tmpStrP.Replace ("\r", string.Empty);
							tmpStrP = tmpStrP.Replace ("\n", " ");
							GeneratedLine = GeneratedLine + " " + tmpStrP;
						} else if (!tmpStrF.Equals (tmpStrP, StringComparison.InvariantCulture))//For modified custom project setting, file default setting differs from project custom string
                        {
							tmpStrP = tmpStrP.Replace ("\r", string.Empty);
							tmpStrP = tmpStrP.Replace ("\n", " ");
							GeneratedLine = GeneratedLine + " " + tmpStrP;
						}
					}
				} else {
					// Same order and duplicate rule as the VisualCPP branch, but each part goes
					// through TransformCommandLine_VCPPtoCLang with IsInsideResponseFile false, so
					// @ response files are read and expanded.
					string tmpStrP = fCfg.Evaluate (projectLevelCLCompilerTool.AdditionalOptions);
					string tmpStrF = fCfg.Evaluate (fileLevelCLCompilerTool.AdditionalOptions);

					if (!string.IsNullOrEmpty (tmpStrF)) {
						tmpStrF = tmpStrF.Replace ("\r", string.Empty);
						tmpStrF = tmpStrF.Replace ("\n", " ");
						GeneratedLine = GeneratedLine + " " + TransformCommandLine_VCPPtoCLang (tmpStrF, fileLevelCLCompilerTool, false);
					}

					//For custom project settings C++ project settings
					if (!string.IsNullOrEmpty (tmpStrP)) {
						if (string.IsNullOrEmpty (tmpStrF))//For unmodified custom project setting, file default setting equals C++ project setting
                        {
							tmpStrP = tmpStrP.Replace ("\r", string.Empty);
							tmpStrP = tmpStrP.Replace ("\n", " ");
							GeneratedLine = GeneratedLine + " " + TransformCommandLine_VCPPtoCLang (tmpStrP, fileLevelCLCompilerTool, false);
						} else if (!tmpStrF.Equals (tmpStrP, StringComparison.InvariantCulture))//For modified custom project setting, file default setting differs from project custom string
                        {
							tmpStrP = tmpStrP.Replace ("\r", string.Empty);
							tmpStrP = tmpStrP.Replace ("\n", " ");
							GeneratedLine = GeneratedLine + " " + TransformCommandLine_VCPPtoCLang (tmpStrP, fileLevelCLCompilerTool, false);
						}
					}
				}

				//Include directories
				if (preprocessor == PreprocessorEnum.VisualCPP) {
					// Project-level folders come before file-level ones; using folders (/AI) exist
					// only in the VisualCPP form.
					GeneratedLine += SplitDirectoriesOrFiles (cfg, fCfg.Evaluate (projectLevelCLCompilerTool.AdditionalIncludeDirectories), "/I", true, preprocessor);
					GeneratedLine += SplitDirectoriesOrFiles (cfg, fCfg.Evaluate (fileLevelCLCompilerTool.AdditionalIncludeDirectories), "/I", true, preprocessor);
					GeneratedLine += SplitDirectoriesOrFiles (cfg, cfg.Evaluate (projectLevelCLCompilerTool.AdditionalUsingDirectories), "/AI", true, preprocessor);
					GeneratedLine += SplitDirectoriesOrFiles (cfg, cfg.Evaluate (fileLevelCLCompilerTool.AdditionalUsingDirectories), "/AI", true, preprocessor);
				} else {
					//Add file's own directory
					string tmpDir = " -I \"" + Path.GetDirectoryName (GetSourceFilename (projectItem)) + "\"";
					// The Clang form starts with the source file's own folder, with every
					// backslash turned into '/', as in the other Clang paths.
					tmpDir = tmpDir.Replace ('\\', '/');

					if (tmpDir.EndsWith ("/")) {
						tmpDir = tmpDir.TrimEnd ('/');
					}

					GeneratedLine += tmpDir;
					GeneratedLine += SplitDirectoriesOrFiles (cfg, fCfg.Evaluate (projectLevelCLCompilerTool.AdditionalIncludeDirectories), "-I ", true, preprocessor);
					GeneratedLine += SplitDirectoriesOrFiles (cfg, fCfg.Evaluate (fileLevelCLCompilerTool.AdditionalIncludeDirectories), "-I ", true, preprocessor);
				}
				//Enable warnings are errors
				if (fileLevelCLCompilerTool.WarnAsError && (preprocessor == PreprocessorEnum.VisualCPP)) {
					// WarnAsError, IgnoreStandardIncludePath, StringPooling, MinimalRebuild,
					// UseFullPaths and Detect64BitPortabilityProblems have VisualCPP switches
					// only; Clang skips them.
					GeneratedLine += " /WX";
				}

				//Preprocessor definitions
				if (preprocessor == PreprocessorEnum.VisualCPP) {
					// Project-level defines come before file-level ones, in both forms.
					GeneratedLine += SplitDefines (cfg.Evaluate (projectLevelCLCompilerTool.PreprocessorDefinitions), "/D");
					GeneratedLine += SplitDefines (cfg.Evaluate (fileLevelCLCompilerTool.PreprocessorDefinitions), "/D");
				} else {
					GeneratedLine += SplitDefines (cfg.Evaluate (projectLevelCLCompilerTool.PreprocessorDefinitions), "-D ");
					GeneratedLine += SplitDefines (cfg.Evaluate (fileLevelCLCompilerTool.PreprocessorDefinitions), "-D ");
				}

				//Ignore standard include path
				if (fileLevelCLCompilerTool.IgnoreStandardIncludePath && (preprocessor == PreprocessorEnum.VisualCPP)) {
					GeneratedLine += " /X";
				}

				if (fileLevelCLCompilerTool.OpenMP) {
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /openmp";
					} else {
						GeneratedLine += " -openmp -D \"_OPENMP\"";
					}
				} else if (preprocessor == PreprocessorEnum.VisualCPP) {
					// VisualCPP writes OpenMP off explicitly as /openmp-.
					GeneratedLine += " /openmp-";
				} else {
					//For Clang not defining OpenMP-specific macroses is fine
				}

				//	/FI<filename>
				//	Name Forced Includes File

				//	/FU<filename>
				//	Name Forced #using File

				if (preprocessor == PreprocessorEnum.VisualCPP) {
					// The project's forced includes are added unless the file-level value,
					// upper-cased, contains Resources.VSMacro_NOINHERIT; the file's own list
					// always follows. Forced #using files and undefines below follow the same
					// rule.
					if ((fileLevelCLCompilerTool.ForcedIncludeFiles == null) || !fileLevelCLCompilerTool.ForcedIncludeFiles.ToUpperInvariant ().Contains (Resources.VSMacro_NOINHERIT)) {
						GeneratedLine += SplitDirectoriesOrFiles (cfg,
							cfg.Evaluate (projectLevelCLCompilerTool.ForcedIncludeFiles), "/FI", false, preprocessor);
					}

					GeneratedLine += SplitDirectoriesOrFiles (cfg,
						cfg.Evaluate (fileLevelCLCompilerTool.ForcedIncludeFiles), "/FI", false, preprocessor);

					if ((fileLevelCLCompilerTool.ForcedUsingFiles == null) || !fileLevelCLCompilerTool.ForcedUsingFiles.ToUpperInvariant ().Contains (Resources.VSMacro_NOINHERIT)) {
						GeneratedLine += SplitDirectoriesOrFiles (cfg,
							cfg.Evaluate (projectLevelCLCompilerTool.ForcedUsingFiles), "/FU", false, preprocessor);
					}

					GeneratedLine += SplitDirectoriesOrFiles (cfg,
						cfg.Evaluate (fileLevelCLCompilerTool.ForcedUsingFiles), "/FU", false, preprocessor);
				} else {
					if ((fileLevelCLCompilerTool.ForcedIncludeFiles == null) || !fileLevelCLCompilerTool.ForcedIncludeFiles.ToUpperInvariant ().Contains (Resources.VSMacro_NOINHERIT)) {
						GeneratedLine += SplitDirectoriesOrFiles (cfg,
							cfg.Evaluate (projectLevelCLCompilerTool.ForcedIncludeFiles), "-include ", false, preprocessor);
					}

					GeneratedLine += SplitDirectoriesOrFiles (cfg,
						cfg.Evaluate (fileLevelCLCompilerTool.ForcedIncludeFiles), "-include ", false, preprocessor);
				}
				//Undefine preprocessor definitions 
				if (preprocessor == PreprocessorEnum.VisualCPP) {
					if ((fileLevelCLCompilerTool.UndefinePreprocessorDefinitions == null) || !fileLevelCLCompilerTool.UndefinePreprocessorDefinitions.ToUpperInvariant ().Contains (Resources.VSMacro_NOINHERIT)) {
						GeneratedLine += SplitDefines (cfg.Evaluate (projectLevelCLCompilerTool.UndefinePreprocessorDefinitions), "/U");
					}

					GeneratedLine += SplitDefines (cfg.Evaluate (fileLevelCLCompilerTool.UndefinePreprocessorDefinitions), "/U");
				} else {
					if ((fileLevelCLCompilerTool.UndefinePreprocessorDefinitions == null) || !fileLevelCLCompilerTool.UndefinePreprocessorDefinitions.ToUpperInvariant ().Contains (Resources.VSMacro_NOINHERIT)) {
						GeneratedLine += SplitDefines (cfg.Evaluate (projectLevelCLCompilerTool.UndefinePreprocessorDefinitions), "-U ");
					}

					GeneratedLine += SplitDefines (cfg.Evaluate (fileLevelCLCompilerTool.UndefinePreprocessorDefinitions), "-U ");
				}
				//Enable string pooling
				if (fileLevelCLCompilerTool.StringPooling && preprocessor == PreprocessorEnum.VisualCPP) {
					GeneratedLine += " /GF";
				}

				//Enable minimal rebuild
				if (fileLevelCLCompilerTool.MinimalRebuild && preprocessor == PreprocessorEnum.VisualCPP) {
					GeneratedLine += " /Gm";
				}

				//Enable c++ exceptions
				try {
					// Reading ExceptionHandling can throw. An exception whose message mentions
					// SyncCThrow is treated as the synchronous /EHs setting, and any other
					// exception adds no switch. Clang gets -fexceptions for every enabled mode.
					if (fileLevelCLCompilerTool.ExceptionHandling == cppExceptionHandling.cppExceptionHandlingYes) {
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /EHsc";
						} else {
							GeneratedLine += " -fexceptions";
						}
					} else if (fileLevelCLCompilerTool.ExceptionHandling == cppExceptionHandling.cppExceptionHandlingYesWithSEH) {
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /EHa";
						} else {
							GeneratedLine += " -fexceptions";
						}
					}
				} catch (Exception ex) {
					if (ex.Message.Contains ("SyncCThrow")) {
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /EHs";
						} else {
							GeneratedLine += " -fexceptions";
						}
					}
				}

				//Runtime library
				switch (fileLevelCLCompilerTool.RuntimeLibrary) {
					// Clang gets only the defines: _MT for every runtime, plus _DLL for the DLL
					// runtimes, with debug and release mapped alike.
					case runtimeLibraryOption.rtMultiThreaded:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /MT";
						} else {
							GeneratedLine += " -D \"_MT\"";
						}

						break;

					case runtimeLibraryOption.rtMultiThreadedDebug:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /MTd";
						} else {
							GeneratedLine += " -D \"_MT\"";
						}

						break;

					case runtimeLibraryOption.rtMultiThreadedDebugDLL:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /MDd";
						} else {
							GeneratedLine += " -D \"_MT\" -D \"_DLL\"";
						}

						break;

					case runtimeLibraryOption.rtMultiThreadedDLL:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /MD";
						} else {
							GeneratedLine += " -D \"_MT\" -D \"_DLL\"";
						}

						break;

					default:
						break;
				}
				//Struct member alignment
				if (preprocessor == PreprocessorEnum.VisualCPP) {
					// Struct alignment is written for VisualCPP only, and alignNotSet adds
					// nothing.
					switch (fileLevelCLCompilerTool.StructMemberAlignment) {
						case structMemberAlignOption.alignEightBytes:
							GeneratedLine += " /Zp8";
							break;

						case structMemberAlignOption.alignFourBytes:
							GeneratedLine += " /Zp4";
							break;

						case structMemberAlignOption.alignSingleByte:
							GeneratedLine += " /Zp1";
							break;

						case structMemberAlignOption.alignSixteenBytes:
							GeneratedLine += " /Zp16";
							break;

						case structMemberAlignOption.alignTwoBytes:
							GeneratedLine += " /Zp2";
							break;

						case structMemberAlignOption.alignNotSet:
						default:
							break;
					}
				}
				//Runtime type info

				if (fileLevelCLCompilerTool.RuntimeTypeInfo) {
					// With RTTI on, Clang only defines _CPPRTTI. With it off, VisualCPP adds /GR-
					// only when ManagedExtensions is managedNotSet, and Clang adds -fno-rtti.
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /GR";
					} else {
						GeneratedLine += " -D \"_CPPRTTI\"";
					}
				} else if (preprocessor == PreprocessorEnum.VisualCPP) {
					if (cfg.ManagedExtensions == compileAsManagedOptions.managedNotSet) {
						GeneratedLine += " /GR-";
					}
				} else {
					GeneratedLine += " -fno-rtti";
				}
				//Use precompiled header
				switch (fileLevelCLCompilerTool.UsePrecompiledHeader) {
					// The header in /Yc and /Yu is the evaluated PrecompiledHeaderThrough; Clang
					// gets no precompiled header switch.
					case pchOption.pchCreateUsingSpecific:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine = GeneratedLine + " /Yc\"" + cfg.Evaluate (fileLevelCLCompilerTool.PrecompiledHeaderThrough) + "\"";
						}

						break;

					case pchOption.pchUseUsingSpecific:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine = GeneratedLine + " /Yu\"" + cfg.Evaluate (fileLevelCLCompilerTool.PrecompiledHeaderThrough) + "\"";
						}
						break;
				}
				//See AddToIncludeStdAfxDir
				if (fileLevelCLCompilerTool.UsePrecompiledHeader != pchOption.pchNone) {
					// Any precompiled header mode other than pchNone adds the project folder as an
					// include path.
					GeneratedLine += AddToIncludeStdAfxDir (projectItem, fCfg, preprocessor);
				}

				//Compile as c++ language
				switch (fileLevelCLCompilerTool.CompileAs) {
					// C files also undefine __STDC_VERSION__ under Clang. compileAsDefault adds
					// nothing for VisualCPP, and for Clang CompileAsCCode decides, which here
					// comes down to the extension test because the file tool says default.
					case CompileAsOptions.compileAsC:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /TC";
						} else {
							GeneratedLine += " -x c -U \"__STDC_VERSION__\"";
						}

						break;

					case CompileAsOptions.compileAsCPlusPlus:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /TP";
						} else {
							GeneratedLine += " -x c++";
						}

						break;

					case CompileAsOptions.compileAsDefault:
						if (preprocessor != PreprocessorEnum.VisualCPP) {
							if (CompileAsCCode (projectItem, fCfg)) {
								GeneratedLine += " -x c -U \"__STDC_VERSION__\"";
							} else {
								GeneratedLine += " -x c++";
							}
						}

						break;
				}

				//Undefine all preprocessor macros
				if (fileLevelCLCompilerTool.UndefineAllPreprocessorDefinitions) {
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /u";
					} else {
						GeneratedLine += " -undef";
					}
				}

				if (preprocessor == PreprocessorEnum.VisualCPP) {
					// The floating point model is written for VisualCPP only.
					switch (fileLevelCLCompilerTool.floatingPointModel) {
						case floatingPointModel.FloatingPointFast:
							GeneratedLine += " /fp:fast";
							break;

						case floatingPointModel.FloatingPointPrecise:
							GeneratedLine += " /fp:precise";
							break;

						case floatingPointModel.FloatingPointStrict:
							GeneratedLine += " /fp:strict";
							break;

						default:
							break;
					}
				}
				//Full paths
				if ((fileLevelCLCompilerTool.UseFullPaths) && (preprocessor == PreprocessorEnum.VisualCPP)) {
					GeneratedLine += " /FC";
				}

				//Language extensions
				if (fileLevelCLCompilerTool.DisableLanguageExtensions) {
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /Za";
					} else {
						GeneratedLine += " -pedantic";

						if (fileLevelCLCompilerTool.CompileAs == CompileAsOptions.compileAsC) {
							GeneratedLine += " -D \"__STDC__=1\"";
						}
					}
				} else {
					// With language extensions on, Clang defines _MSC_EXTENSIONS; with them off,
					// it uses -pedantic, plus __STDC__=1 for C.
					if (preprocessor == PreprocessorEnum.Clang) {
						GeneratedLine += " -D \"_MSC_EXTENSIONS\"";
					}
				}

				//Default char is unsigned
				if (fileLevelCLCompilerTool.DefaultCharIsUnsigned) {
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /J";
					} else {
						GeneratedLine += " -funsigned-char -D \"_CHAR_UNSIGNED\"";
					}
				}

				//Enable enhanced instruction set
				switch (fileLevelCLCompilerTool.EnableEnhancedInstructionSet) {
					case enhancedInstructionSetType.enhancedInstructionSetTypeSIMD:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /arch:SSE";
						} else {
							GeneratedLine += " -D \"_M_IX86_FP=1\"";
						}

						break;

					case enhancedInstructionSetType.enhancedInstructionSetTypeSIMD2:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /arch:SSE2";
						} else {
							GeneratedLine += " -D \"_M_IX86_FP=2\"";
						}

						break;

					case enhancedInstructionSetType.enhancedInstructionSetTypeNotSet:
						// Not set means no SSE for Clang, written as _M_IX86_FP=0; VisualCPP adds
						// nothing.
						if (preprocessor == PreprocessorEnum.Clang) {
							GeneratedLine += " -D \"_M_IX86_FP=0\"";
						}

						break;

					default:
						break;
				}
				//Enable smaller type checks
				if (fileLevelCLCompilerTool.SmallerTypeCheck) {
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /RTCc";
					} else {
						GeneratedLine += " -D \"__MSVC_RUNTIME_CHECKS\"";
					}
				}

				//RTC checks
				switch (fileLevelCLCompilerTool.BasicRuntimeChecks) {
					// Each basic check mode, like SmallerTypeCheck above, becomes the same
					// __MSVC_RUNTIME_CHECKS define for Clang.
					case basicRuntimeCheckOption.runtimeBasicCheckAll:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /RTC1";
						} else {
							GeneratedLine += " -D \"__MSVC_RUNTIME_CHECKS\"";
						}

						break;

					case basicRuntimeCheckOption.runtimeCheckStackFrame:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /RTCs";
						} else {
							GeneratedLine += " -D \"__MSVC_RUNTIME_CHECKS\"";
						}

						break;

					case basicRuntimeCheckOption.runtimeCheckUninitVariables:
						if (preprocessor == PreprocessorEnum.VisualCPP) {
							GeneratedLine += " /RTCu";
						} else {
							GeneratedLine += " -D \"__MSVC_RUNTIME_CHECKS\"";
						}

						break;

					default:
						break;
				}
				//Treat wchar_t as Built-in Type

				//It's /Zc:wchar_t in command line, but summary of /Zc:wchar_t and /Zc:wchar_t- is unknown.
				if (fileLevelCLCompilerTool.TreatWChar_tAsBuiltInType == false) {
					// Only the off state is written: /Zc:wchar_t- for VisualCPP, and for Clang the
					// two defines that mark wchar_t as already defined.
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /Zc:wchar_t-";
					} else if (preprocessor == PreprocessorEnum.Clang) {
						GeneratedLine += " -D \"_WCHAR_T_DEFINED\" -D \"_NATIVE_WCHAR_T_DEFINED\"";
					}
				}

				//Omit default library name
				if (fileLevelCLCompilerTool.OmitDefaultLibName) {
					if (preprocessor == PreprocessorEnum.VisualCPP) {
						GeneratedLine += " /Zl";
					} else {
						GeneratedLine += " -D \"_VC_NODEFAULTLIB\"";
					}
				}

				//Detect 64-bit portability problems
				if (fileLevelCLCompilerTool.Detect64BitPortabilityProblems && (preprocessor == PreprocessorEnum.VisualCPP)) {
					GeneratedLine += " /Wp64";
				}
			} //end projectLevelCLCompilerTool, fileLevelCLCompilerTool != null

			//Property sheets
			IVCCollection propertySheets = (IVCCollection) cfg.PropertySheets;

			// Property sheet options come after all project and file settings and are added even
			// when a compiler tool is missing.
			GeneratedLine += ProcessAllPropertySheets (cfg, propertySheets, preprocessor);

			List<string> incDirs = new List<string> ();
			// The configuration's include folders are joined with ';' so SplitDirectoriesOrFiles
			// can expand, split, end with '/' and quote them like any other list.
			incDirs.AddRange (GetVCIncludeDirs (cfg, projectItem));

			string tempinc = string.Empty;

			foreach (string dir in incDirs) {
				tempinc = tempinc + dir + ";";
			}

			if (preprocessor == PreprocessorEnum.VisualCPP) {
				GeneratedLine += SplitDirectoriesOrFiles (cfg, tempinc, "/I", true, preprocessor);
			} else {
				GeneratedLine += SplitDirectoriesOrFiles (cfg, tempinc, "-I ", true, preprocessor);
			}

			//Suppress logo
			if (preprocessor == PreprocessorEnum.VisualCPP) {
				// The fixed tail follows: VisualCPP gets /nologo, /W0, /Od and /P /c, and Clang
				// gets -w and -E, so both only preprocess.
				GeneratedLine += " /nologo";
			}

			//Warnings
			if (preprocessor == PreprocessorEnum.VisualCPP) {
				GeneratedLine += " /W0";
			} else {
				GeneratedLine += " -w"; //Don't print warnings for clang
			}

			//Disable optimisation
			if (preprocessor == PreprocessorEnum.VisualCPP) {
				GeneratedLine += " /Od";
			}

			if (preprocessor == PreprocessorEnum.VisualCPP) {
				GeneratedLine += " /P /c";
			} else {
				GeneratedLine += " -E";
			}

			//Clang additional settings
			if (preprocessor == PreprocessorEnum.Clang) {
				// Platform names are compared ignoring case. x64 and Win32 undefine GCC-style
				// target macros, IA64 defines _M_IA64, and any other platform adds nothing here.
				if (CurrentPlatform.Equals ("x64", StringComparison.InvariantCultureIgnoreCase)) {
					GeneratedLine += " -U \"__x86_64__\" -U \"__x86_64\" -U \"__LP64__\" -U \"_LP64\"";
				} else if (CurrentPlatform.Equals ("Win32", StringComparison.InvariantCultureIgnoreCase)) {
					GeneratedLine += " -U \"__i386__\" -U \"i386\"";
				} else if (CurrentPlatform.Equals ("IA64", StringComparison.InvariantCultureIgnoreCase)) {
					GeneratedLine += " -D \"_M_IA64\"";
				}

				// These make the predefined macros look like cl's: Windows defines added, GCC, SSE
				// and MMX macros removed, Microsoft extensions on, and diagnostics in MSVC format.
				GeneratedLine += " -D \"WIN32\" -D \"_WINDOWS\" -D \"_WIN32\" -U \"__GNUC__\" -U \"__GNUG__\" -U \"__GNUC_MINOR__\" -U \"__GNUC_PATCHLEVEL__\"";
				GeneratedLine += " -U \"__SSE__\" -U \"__SSE2__\" -U \"__MMX__\"";
				GeneratedLine += " -fms-extensions -fdiagnostics-format=msvc";

				if (!string.IsNullOrEmpty (currentVersion)) {
					// 8.0 maps to _MSC_VER 1400, 9.0 to 1500, 10.0 to 1600 and 11.0 to 1700 (every
					// SupportedMSVC entry). An empty or other version adds no MSVC version macros.
					switch (currentVersion) {
						case "8.0":
							GeneratedLine += " -fmsc-version=1400 -D \"_MSC_VER=1400\" -D \"_MSC_FULL_VER=140050727\" -D \"_MFC_VER=0x0800\" -D \"_ATL_VER=0x0800\"";
							break;

						case "9.0":
							GeneratedLine += " -fmsc-version=1500 -D \"_MSC_VER=1500\" -D \"_MSC_FULL_VER=150020706\" -D \"_MFC_VER=0x0900\" -D \"_ATL_VER=0x0900\"";
							break;

						case "10.0":
							GeneratedLine += " -fmsc-version=1600 -D \"_MSC_VER=1600\" -D \"_MSC_FULL_VER=160040219\" -D \"_MFC_VER=0x0A00\" -D \"_ATL_VER=0x1000\"";
							break;

						case "11.0":
							GeneratedLine += " -fmsc-version=1700 -D \"_MSC_VER=1700\" -D \"_MSC_FULL_VER=170050727\" -D \"_MFC_VER=0x0B00\" -D \"_ATL_VER=0x0B00\"";
							break;

						default:
							break;
					}
				}
			}

			//Output file
			if (preprocessor == PreprocessorEnum.Clang) {
				GetSourceFilename (projectItem);
				// IfileName is used only on the Clang path: the output file follows -o and the
				// source file comes last, both with forward slashes.
				IfileName = IfileName.Replace ('\\', '/');
				GeneratedLine = GeneratedLine + " -o \"" + IfileName + "\"";
				GeneratedLine = GeneratedLine + " \"" + GetSourceFilename (projectItem).Replace ('\\', '/') + "\"";
				//end generate *.i
			}

			// The Clang line starts with a space, while the VisualCPP line starts with the quoted
			// source file name.
			return GeneratedLine;
		}
	}
}
