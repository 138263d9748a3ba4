/*
 * Shared static helpers for the analyzer extension: parsing analyzer output lines into ErrorInfo
 * records, hashing source lines so they can be found again, normalizing paths, locating install
 * files and reporting messages. Every user-facing message checks
 * ProcessingEngine.Instance.RunFromCommandLine: in command-line mode the text is appended to the
 * ExceptionsLogName file and questions answer themselves, otherwise a message box is shown.
 * Messages meant for the error list go through LogMessageFromExtension, which raises the tool
 * window through APIWrapper and then waits for DynamicErrorList. Static state is limited to the
 * install-folder cache and a few flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
namespace BelraVex.ObmeRix
{
	public class Utility
	{
		/// <summary>
		/// File-dialog filter in "description|pattern" form, offering only .plog files.
		/// </summary>
		public static string Filter = "Log files (*.plog)|*.plog";
		/// <summary>
		/// Log file used by AppendTextFileWithExceptions in command-line mode; while it is empty,
		/// those messages are not written anywhere.
		/// </summary>
		public static string ExceptionsLogName = string.Empty;
		public static bool GUITestMode = false;
		/// <summary>
		/// Cache filled by GetModuleDirectory on its first call; the same field is the object it
		/// locks on.
		/// </summary>
		private static string ModulePath = string.Empty;
		/// <summary>
		/// Set by ProcessInternalError just before a full exception report is produced; nothing in
		/// this class clears it.
		/// </summary>
		public static bool ProcessInternalErrorFlag = false;

		/// <summary>
		/// SystemInformation.UserInteractive, which Mono answers false on every desktop; there the
		/// desktop the IDE runs on counts, as it does on Windows.
		/// </summary>
		public static bool UserInteractive
		{
			get { return SystemInformation.UserInteractive || Type.GetType("Mono.Runtime") != null; }
		}

		public static void EvaluateFAComment(ErrorInfo ei)
		{
			string comment = string.Empty;
			// Each non-null setting line is appended with a newline; if the result is only
			// whitespace, no comment is placed at all.
			if (SettingsManager.Instance.Settings.FalseAlarmComment != null)
			{
				foreach (string s in SettingsManager.Instance.Settings.FalseAlarmComment)
					if (s != null) { comment += s + System.Environment.NewLine; }
			}
			if (string.IsNullOrEmpty(comment.Trim()))
				return;

			// Environment variables are expanded first, so an environment variable named date,
			// time or pvsmessage would replace that placeholder before the placeholder
			// substitutions below run.
			comment = Environment.ExpandEnvironmentVariables(comment);
			// Placeholders are matched case-insensitively, e.g. "%DATE%" also works; %pvsmessage%
			// becomes "V501: " followed by the message.
			comment = Regex.Replace(comment, "%pvsmessage%", ei.ErrorCode + ": " + ei.Message, RegexOptions.IgnoreCase);
			string date, time;
			date = DateTime.Now.Date.ToShortDateString();
			time = System.DateTime.Now.ToLongTimeString();
			comment = Regex.Replace(comment, "%date%", date, RegexOptions.IgnoreCase);
			comment = Regex.Replace(comment, "%time%", time, RegexOptions.IgnoreCase);
			APIWrapper.PlaceFACommentInCode(comment, ei);
		}
		
		public static bool LicenseExpired()
		{
			if (SettingsManager.Instance.LicenseInfo.RegistrationState == LicenseInfo.RegistrationStateEnum.Timeout)
			{
				// The licence date is a decimal time_t value in seconds; Int64.Parse throws on
				// anything else, and nothing here catches it.
				Int64 date = Int64.Parse(SettingsManager.Instance.LicenseInfo.date);
				DateTime expirationDateTime = Time_T2DateTime(date);
				string expDate = expirationDateTime.Date.ToShortDateString();
				LogMessageFromExtension(string.Empty, string.Format(Resources.LicenseExpired, expDate), string.Empty);
				return true;
			}
			return false;
		}

		/// <summary>
		/// True only for rooted paths ending in .c, .cc, .cpp or .cxx in any letter case; every
		/// false result is reported, e.g. "main.CPP" is logged as not rooted.
		/// </summary>
		public static bool StringIsCPPFile(string line)
		{
			try
			{
				if (string.IsNullOrEmpty(line))
				{
					return false;
				}
				string ext = Path.GetExtension(line);
				if ( ! string.IsNullOrEmpty(ext))
				{
					ext = ext.ToLower();
					if (ext.Equals(".c") || ext.Equals(".cc") || ext.Equals(".cpp") || ext.Equals(".cxx"))
					{
						if (! Path.IsPathRooted(line))
						{
							LogMessageFromExtension(string.Empty, string.Format(Resources.CPPFileIsNotRooted, line), string.Empty);
							return false;
						}
						return true;
					}
				}
				LogMessageFromExtension(string.Empty, string.Format(Resources.LineIsNotCpp, line), string.Empty);
				return false;
			}
			catch (ArgumentException e)
			{
				LogMessageFromExtension(string.Empty, e.Message + " " + line, string.Empty);
				return false;
			}
			catch (Exception e)
			{
				Utility.ErrorMessage(e.Message, string.Empty);
				return false;
			}
		}

		public static void RunCommandInThreadWithParam(ParameterizedThreadStart threadDelegate, string param, bool IsIncremental, ApartmentState ApState)
		{
			Thread t = new Thread(threadDelegate);
			object[] vals = new object[2];
			vals[0] = param;
			// The thread receives an object[] holding the string parameter and the incremental
			// flag, in that order.
			vals[1] = IsIncremental;
			// The apartment state has to be set before Start; the thread is started and not kept.
			t.SetApartmentState(ApState);
			t.Start(vals);
		}

		/// <summary>
		/// Copies a rectangle of the source at the source's resolution into a new bitmap that the
		/// caller owns and must dispose.
		/// </summary>
		public static Bitmap GetBitmapSection(Bitmap srcBitmap, Rectangle section)
		{
			Bitmap bmp = new Bitmap(section.Width, section.Height);
			// Mono's libgdiplus reads 0 dpi from bitmap resources, and SetResolution refuses 0.
			if (srcBitmap.HorizontalResolution > 0 && srcBitmap.VerticalResolution > 0)
				bmp.SetResolution(srcBitmap.HorizontalResolution, srcBitmap.VerticalResolution);
			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			g.DrawImage(srcBitmap, 0, 0, section, GraphicsUnit.Pixel);
			g.Save();
			g.Dispose();
			return bmp;
		}

		public static Bitmap GetIconFromBitmapStrip(int index, int IconWidth, Bitmap source)
		{
			// Icons are indexed from 1: index 3 with 16-pixel icons takes the strip from x = 32 to
			// 47 at full height.
			return GetBitmapSection(source, new Rectangle(IconWidth * (index - 1), 0, IconWidth, source.Height));
		}

		/// <summary>
		/// Wraps one message as an ErrorInfo with level 0, unknown analyzer type and no file, then
		/// adds it to the error list.
		/// </summary>
		public static void LogMessageFromExtension(string ErrorCode, string ErrorMEssage, string ProjectName)
		{
			List<ErrorInfo> errorInfos = new List<ErrorInfo>();
			ErrorInfo errorinfo = new ErrorInfo();
			errorinfo.ErrorCode = ErrorCode;
			errorinfo.Message = ErrorMEssage;
			errorinfo.AnalyzerType = AnalyzerType.Unknown;
			errorinfo.Level = 0;
			errorinfo.ProjectName = ProjectName;
			errorinfo.FileName = string.Empty;
			errorInfos.Add(errorinfo);
			APIWrapper.BringEVBENORToolWindowToFront();
			// Blocks the calling thread, checking once a second, until the error list instance
			// exists.
			while (DynamicErrorList.Instance == null)
			{
				Thread.Sleep(1000);
			}
			DynamicErrorList.Instance.UpdateEVBENORErrorList(errorInfos);
		}

		/// <summary>
		/// Maps the number after the leading 'V' to a range: "V501" gives 501, which is General.
		/// int.Parse throws for empty or non-numeric codes.
		/// </summary>
		public static AnalyzerType GetAnalyzerType(string code)
		{
			string stringWithoutV = code.TrimStart(new char[] { 'V' });
			int num = int.Parse(stringWithoutV);
			if (num >= 100 && num <= 499)
			{
				return AnalyzerType.Garsanor;
			}
			if (num >= 500 && num <= 799)
			{
				return AnalyzerType.General;
			}
			if (num >= 800 && num <= 999)
			{
				return AnalyzerType.Optimization;
			}
			if (num >= 1000 && num <= 1499)
			{
				return AnalyzerType.VivaMP;
			}
			// Code 4 falls outside every range but is still classed as Garsanor.
			if (num == 4)
			{
				return AnalyzerType.Garsanor;
			}
			return AnalyzerType.Unknown;
		}

		public static ErrorInfo GetErrorInfo(string msg, string fileName, string projectName)
		{
			if (string.IsNullOrEmpty(msg))
				return new ErrorInfo();
			// An analyzer line has 13 fields separated by "<#~>", the first being the error
			// marker; anything else is treated as plain text.
			string[] sep = new string[] { "<#~>" };
			msg = msg.TrimEnd('\r');
			string[] msgFields = msg.Split(sep, StringSplitOptions.None);
			ErrorInfo ei = new ErrorInfo();
			if (msgFields != null && msgFields.Length == 13 && msgFields[0] == Resources.ErrorMessagePattern)
			{
				ei.TrialMode = msgFields[1] == Resources.TrialMessagePattern;
				// Parsing errors in the line number or level throw out of this method.
				ei.LineNumber = Int32.Parse(msgFields[2]);
				ei.FileName = msgFields[3];
				ei.ErrorCode = msgFields[5];
				ei.Message = msgFields[6];
				ei.FalseAlarmMark = msgFields[7].Trim() == "true";
				ei.Level = UInt32.Parse(msgFields[8]);
				// Fields 9 to 11 are the previous, current and next source lines; their hashes let
				// SearchForLine find the line again after edits.
				ei.CodePrev = GetHashCodeEVBENOR(msgFields[9]);
				ei.CodeCurrent = GetHashCodeEVBENOR(msgFields[10]);
				ei.CodeNext = GetHashCodeEVBENOR(msgFields[11]);
				ei.AnalyzerType = GetAnalyzerType(ei.ErrorCode);
				ei.LineNumberExtension = msgFields[12];
			}
			else
			{
				bool incorrectLicense = msg.Contains(Resources.IncorrectLicense);
				ei.TrialMode = false;
				ei.LineNumber = 1;
				ei.FileName = incorrectLicense ? string.Empty : fileName;
				ei.ErrorCode = string.Empty;
				ei.Message = msg;
				ei.FalseAlarmMark = false;
				ei.Level = 0;
				ei.AnalyzerType = AnalyzerType.Unknown;
			}
			ei.ProjectName = projectName;
			return ei;
		}

		public static bool IsMask(string fileMask)
		{
			return fileMask.Contains("*") || fileMask.Contains("?");
		}

		/// <summary>
		/// Tidies a path or mask: a bare drive root is returned as-is, and a path without an
		/// extension is treated as a folder. Relative "." or ".." parts are resolved unless the
		/// result is a mask. Any exception yields an empty string.
		/// </summary>
		public static string NormalizePath(string Fullpath)
		{
			string result;
			using (TraceGuard guard = new TraceGuard(MethodInfo.GetCurrentMethod().Name,
				Fullpath, TraceEventType.Verbose))
			{
				result = string.Empty;
				try
				{
					if (string.IsNullOrEmpty(Fullpath))
					{
						return string.Empty;
					}
					else if (string.IsNullOrEmpty(Path.GetDirectoryName(Fullpath)) &&
						string.IsNullOrEmpty(Path.GetExtension(Fullpath)) &&
						! string.IsNullOrEmpty(Path.GetPathRoot(Fullpath)))
					{
						return Path.GetPathRoot(Fullpath);
					}
					else
					{
						// Adding a separator makes the whole path the directory part: "C:\src\lib"
						// becomes "C:\src\lib\", which then comes back with that trailing
						// separator.
						if (string.IsNullOrEmpty(Path.GetExtension(Fullpath))
							&& ! string.IsNullOrEmpty(Path.GetDirectoryName(Fullpath)))
						{
							Fullpath = Fullpath + Path.DirectorySeparatorChar;
						}
						if (! string.IsNullOrEmpty(Path.GetDirectoryName(Fullpath)))
						{
							// A folder mask such as "C:\src\*" loses the appended separator and is
							// returned as "C:\src\*".
							if ((Path.GetDirectoryName(Fullpath).EndsWith("*")
								|| Path.GetDirectoryName(Fullpath).EndsWith("?"))
								&& string.IsNullOrEmpty(Path.GetFileName(Fullpath)))
							{
								result = Path.GetDirectoryName(Fullpath);
							}
							else
							{
								result = Path.GetDirectoryName(Fullpath) + Path.DirectorySeparatorChar + Path.GetFileName(Fullpath);
							}
						}
						else
						{
							result = Path.GetFileName(Fullpath);
						}
						if (! IsMask(result))
						{
							// GetFullPath resolves against the process's current directory, e.g.
							// "..\a.cpp" becomes an absolute path.
							if (result.Contains(".\\") ||
							    result.Contains(".."))
							{
								result = Path.GetFullPath(result);
							}
						}
						return result;
					}
				}
				catch (Exception)
				{
					return string.Empty;
				}
				finally
				{
					TraceGuard.TraceMessage(TestMarkers.NormalizePath + "NormalizePath: return value is", TraceEventType.Verbose);
					TraceGuard.TraceMessage(TestMarkers.NormalizePath + result, TraceEventType.Verbose);
				}
			} // using
		}

		/// <summary>
		/// Hash of a source line that ignores spaces and tabs and trailing "//-" annotations; it is
		/// matched against lines in the editor.
		/// </summary>
		public static uint GetHashCodeEVBENOR(string msg)
		{
			bool needToRemoveAnnotation = true;

			while (needToRemoveAnnotation)
			{
				needToRemoveAnnotation = false;
				// Trailing "//-" annotations are removed one at a time from the end, as long as
				// the text after the marker is accepted by Common.IsAnalyzerErrorCode.
				int idx = msg.LastIndexOf("//-");
				if (idx != -1)
				{
					string code = msg.Substring(idx + 3);
					code = code.TrimEnd(new char[] { } );
					needToRemoveAnnotation = Common.IsAnalyzerErrorCode(code);
					if (needToRemoveAnnotation)
						msg = msg.Remove(idx);
				}
			} // while
			UInt32 res = 0; // значение, возвращаемое функцией

			// Each character is shifted in with a 32-bit rotate left then XOR: "ab" gives 97, then
			// (97 << 1) ^ 98 = 160, and "a b" gives the same 160.
			for (int i = 0; i < msg.Length; i++)
			{
				char currChar = msg[i];
				if (currChar != ' ' && currChar != '\t') 
				{
					bool test = ((res & 0x80000000) != 0);
					res <<= 1;
					res ^= currChar;
					// Feeding the bit shifted out back into bit 0 turns the shift into a rotation.
					if (test) res ^= 1u;
				}
			}

			return res;
		}
		
		public static void TestGUI()
		{
			MessageBox.Show("GUI Test Mode is enabled");
			Utility.GUITestMode = true;
		}

		public static string TrimFileName(string fileName)
		{
			// Removes quotes and spaces at both ends: "\" C:\a.cpp \"" becomes "C:\a.cpp".
			return fileName.Trim(new char[] { '\"', ' ' } );
		}
		
		public static string GetObmeRixExePath()
		{
			// Machine-level PROCESSOR_ARCHITECTURE picks the folder: "amd64" gives x64, and any
			// other value, including a missing one, gives x86.
			string processorArch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine)?.ToLower();
			string dir = "x86";
			if (processorArch == "x86")
				dir = "x86";
			else if (processorArch == "amd64")
				dir = "x64";
			return Utility.GetModuleDirectory() + Path.DirectorySeparatorChar + dir + Path.DirectorySeparatorChar + "EVBENOR-Studio.exe";
		}
		
		public static void ShowDocumentationPdf() {
			string path = Utility.GetModuleDirectory() + Path.DirectorySeparatorChar + "EVBENOR-Studio-Documentation.pdf";
			try
			{
				// Opens the file through its shell association; any start failure is reported as
				// an information message naming the path.
				var helpProcess = new System.Diagnostics.Process();
				helpProcess.StartInfo.FileName = path;
				helpProcess.Start();
			}
			catch (Exception e)
			{
				Utility.InformationMessage(e.Message + ": " + path);
			}
		}
		
		public static void ShowOmniSample()
		{
			string path = Utility.GetModuleDirectory() + Path.DirectorySeparatorChar + "Samples.zip";
			try
			{
				var unzipProcess = new System.Diagnostics.Process();
				unzipProcess.StartInfo.FileName = path;
				unzipProcess.Start();
			}
			catch (Exception e)
			{
				Utility.InformationMessage(e.Message + ": " + path);
			}       
		}

		/// <summary>
		/// The install folder is read from the registry once and then cached. A missing or empty
		/// value, or any registry error, falls back to "Program Files (x86)\EVBENOR-Studio".
		/// </summary>
		public static string GetModuleDirectory()
		{
			string defaultModuleDir = Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%") + Path.DirectorySeparatorChar + "EVBENOR-Studio";
			lock (Utility.ModulePath)
			{
				try
				{
					if (!string.IsNullOrEmpty(Utility.ModulePath))
					{
						return Utility.ModulePath;
					}
					// The (string) cast throws for a non-string value, and the catch then falls
					// back to the default folder.
					string regModuleDir = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BelraVex\EVBENOR-Studio", "InstallDir", defaultModuleDir);
					if (string.IsNullOrEmpty(regModuleDir))
					{
						Utility.ModulePath = defaultModuleDir;
						return defaultModuleDir;
					}
					else
					{
						Utility.ModulePath = regModuleDir;
						return regModuleDir;
					}
				}
				catch (Exception)
				{
					Utility.ModulePath = defaultModuleDir;
					return defaultModuleDir;
				}
			}
		}

		public static Version GetShortCurrentVersion()
		{
			return new Version(VersionInfo.ShortCurrent);
		}
		
		/// <summary>
		/// Trims leading and trailing '*', then rejects any '*' or '?' with text on both sides:
		/// "*.cpp" and "*abc*" pass, "src*file" fails.
		/// </summary>
		public static bool IsMaskPatternSupported(string pattern)
		{
			pattern = pattern.Trim('*');
			Regex r = new Regex(@"(.+(\*|\?).+)");
			if (r.IsMatch(pattern))
			{
				return false;
			}
			return true;
		}

		public static string GetAppName()
		{
			return "EVBENOR-Studio";
		}

		public static void WarningMessage(string msg)
		{
			Information(msg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		
		public static DialogResult WarningMessageWithCancel(string msg)
		{
			return Information(msg, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
		}
		
		public static void InformationMessage(string msg)
		{
			Information(msg, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static DialogResult InformationMessageYesNo(string msg)
		{
			return Information(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
		
		}
		
		public static void ErrorMessage(string msg, string caption)
		{
			// In command-line mode the message goes to the exceptions log file and the caption is
			// dropped.
			if (ProcessingEngine.Instance.RunFromCommandLine)
				AppendTextFileWithExceptions(Utility.ExceptionsLogName, msg);
			else
				MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static string GetStack(Exception e)
		{
			StackTrace stackTrace = new StackTrace(e, true);
			string ret = string.Empty;
			for (int i = 0; i < stackTrace.FrameCount; i++)
			{
				StackFrame stackFrame = stackTrace.GetFrame(i);
				ret += System.Environment.NewLine;
				ret += string.Format("{0} at {1}({2}).", stackFrame.GetMethod(), stackFrame.GetFileName(), stackFrame.GetFileLineNumber());
			}
			return ret;
		}

		public static string GetSystemInfo()
		{
			string endStr = string.Empty + System.Environment.NewLine + System.Environment.NewLine;
			string result = string.Empty;
			result += "EVBENOR-Studio Version: " + VersionInfo.Current + endStr;
			OperatingSystem os = System.Environment.OSVersion;
			result += "Windows Version: " + os.VersionString + endStr;
			return result;
		}

		/// <summary>
		/// Builds a full report of message, stack, each non-empty context field and the system
		/// info, then logs it or shows it in a dialog.
		/// </summary>
		public static void ExceptionMessage(Exception e, string exceptionMsg, string solution, string project, string file, string platform, string configuration)
		{
			string endStr = string.Empty + System.Environment.NewLine + System.Environment.NewLine;
			string eStack = GetStack(e);
			string msg = string.Empty;
			msg += "Exception message: " + System.Environment.NewLine + exceptionMsg + endStr;
			msg += "Stack: " + eStack + endStr;
			
			// Only string.Empty skips a field; a null value still adds its label with nothing
			// after it.
			if (solution != string.Empty)
				msg += "Solution: " + solution + endStr;
			if (project != string.Empty)
				msg += "Project: " + project + endStr;
			if (file != string.Empty)
				msg += "File: " + file + endStr;
			if (platform != string.Empty)
				msg += "Platform: " + platform + endStr;
			if (configuration != string.Empty)
				msg += "Configuration: " + configuration + endStr;

			msg += GetSystemInfo();

			if (ProcessingEngine.Instance.RunFromCommandLine)
				AppendTextFileWithExceptions(Utility.ExceptionsLogName, msg);
			else
			{
				MessageBoxEx meb = new MessageBoxEx(Resources.InternalError, msg);
				meb.ShowDialog();
			}
		}

		public static DialogResult QuestionMessage(string msg)
		{
			// In command-line mode the question is logged and answered Yes without asking.
			if (ProcessingEngine.Instance.RunFromCommandLine)
			{
				AppendTextFileWithExceptions(Utility.ExceptionsLogName, msg);
				return DialogResult.Yes;
			}
			else
				return System.Windows.Forms.MessageBox.Show(msg, GetAppName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		public static DialogResult QuestionMessageWithCancel(string msg)
		{
			if (ProcessingEngine.Instance.RunFromCommandLine)
			{
				AppendTextFileWithExceptions(Utility.ExceptionsLogName, msg);
				return DialogResult.Yes;
			}
			else
			{
						
				return System.Windows.Forms.MessageBox.Show(msg, GetAppName(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

			}
		}
		
		public static DialogResult QuestionMessageWithTitle(string msg, string title)
		{
			if (ProcessingEngine.Instance.RunFromCommandLine)
			{
				AppendTextFileWithExceptions(Utility.ExceptionsLogName, msg);
				return DialogResult.Yes;
			}
			else
				return System.Windows.Forms.MessageBox.Show(msg, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}
		
		/// <summary>
		/// Central path for plain messages: in command-line mode they are logged and answered with
		/// a default button, except licence-expired messages, which are always shown.
		/// </summary>
		private static System.Windows.Forms.DialogResult Information(string msg, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			if (ProcessingEngine.Instance.RunFromCommandLine && !msg.StartsWith(Resources.LicenseExpired))
			{
				Utility.AppendTextFileWithExceptions(Utility.ExceptionsLogName, msg);
				if (buttons == MessageBoxButtons.YesNo)
					return DialogResult.Yes;
				else if (buttons == MessageBoxButtons.OKCancel)
					return DialogResult.OK;
				return DialogResult.OK;
			}
			else
			{
				// Incremental runs suppress messages that only need OK, so background analysis
				// does not pop up dialogs.
				if (ProcessingEngine.Instance.StartedAsIncremental && buttons == MessageBoxButtons.OK)
					return DialogResult.OK;
				return System.Windows.Forms.MessageBox.Show(msg, GetAppName(), buttons, icon);
			}
		}

		public static System.DateTime Time_T2DateTime(System.Int64 time_t)
		{
			// Seconds are scaled to 100 ns ticks and shifted by the offset between the Unix and
			// FILETIME epochs; FromFileTime returns local time.
			Int64 win32time = 10000000 * time_t + 116444736000000000;
			return System.DateTime.FromFileTime(win32time);
		}

		public static void AppendTextFileWithExceptions(string fileName, string msg)
		{
			// Writes nothing when no file is set or its folder does not exist.
			if (string.IsNullOrEmpty(fileName))
				return;
			if (!System.IO.Directory.Exists(new FileInfo(fileName).DirectoryName))
				return;
			try
			{
				// The file is opened for append with write sharing, and the text is written as
				// UTF-16 with a trailing newline added if missing; any failure sends the text to
				// standard error instead.
				FileStream fs = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.Write);
				TextWriter tr = new StreamWriter(fs, System.Text.Encoding.Unicode);
				if ( ! msg.EndsWith(System.Environment.NewLine))
				{
					msg += System.Environment.NewLine;
				}
				tr.Write(msg);
				tr.Close();
			}
			catch (Exception)
			{
				Console.Error.Write(msg);
			}
		}

		public static void ProcessInternalError(Exception e)
		{
			ProcessInternalError(e, string.Empty);
		}

		public static void ProcessInternalError(Exception e, string solutionName)
		{
			// During IDE shutdown errors are dropped without any message.
			if (APIWrapper.IDEWantsShutDown())
				return;
			COMException comEx = e as COMException;
			// A busy IDE COM server is reported with a short message instead of a full report.
			if (comEx != null && comEx.ErrorCode == -2147418111)
			{
				Utility.InformationMessage(Resources.VSCOMIsBusy);
				return;
			}
			InvalidConfigurationException iex = e as InvalidConfigurationException;
			// Configuration failures get a short message instead of a full report.
			if (iex != null)
			{
				Utility.InformationMessage(Resources.CannotGetConfig);
				return;
			}
			ProcessInternalErrorFlag = true;
			Utility.ExceptionMessage(e, e.Message, solutionName, string.Empty, string.Empty, string.Empty, string.Empty);
		}
	}
}
