/*
 * Routes the program's messages either to Windows Forms message boxes or, when RunFromCommandLine
 * is set, to the log file named by ExceptionsLogName, where prompts are answered automatically.
 * The warning and information helpers share Information, which still shows licence-expired
 * messages and hides plain notices on incremental starts. ExceptionMessage assembles a report from
 * GetStack, the non-empty context strings and GetSystemInfo, then logs it or shows it in a dialog.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace BelraVex.ObmeRix
{
  public class Utility
  {
    /// <summary>
    /// Process-wide switch read by every message helper; when true, no message box is shown except
    /// licence-expired messages passed through Information.
    /// </summary>
    public static bool RunFromCommandLine = false;
    /// <summary>
    /// Log path for command-line mode; if it stays empty, AppendTextFileWithExceptions returns at
    /// once and logged messages are dropped.
    /// </summary>
    public static String ExceptionsLogName = String.Empty;

    public static String GetAppName()
    {
      return "EVBENOR-Studio";
    }    

    public static void WarningMessage(String msg)
    {
      Information(msg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    public static DialogResult WarningMessageWithCancel(String msg)
    {
      return Information(msg, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
    }

    public static void InformationMessage(String msg)
    {
      Information(msg, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static DialogResult InformationMessageYesNo(String msg)
    {
      return Information(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
    }

    public static void ErrorMessage(String msg, String caption)
    {
      if (RunFromCommandLine) {
        AppendTextFileWithExceptions(ExceptionsLogName, msg);
        return;
      }

      MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// Builds one line per frame, each preceded by a newline, in the form "method at file(line).";
    /// file names and line numbers come from the debug information requested by the true argument.
    /// </summary>
    public static String GetStack(Exception e)
    {
      System.Diagnostics.StackTrace stack = new System.Diagnostics.StackTrace(e, true);
      String strStack = String.Empty;

      for (int i = 0; i < stack.FrameCount; i++)
      {
        System.Diagnostics.StackFrame frame = stack.GetFrame(i);
        strStack += System.Environment.NewLine;
        strStack += String.Format("{0} at {1}({2}).", frame.GetMethod(), frame.GetFileName(), frame.GetFileLineNumber());
      }

      return strStack;
    }

    public static String GetSystemInfo()
    {
      String strEndl = String.Empty + System.Environment.NewLine + System.Environment.NewLine;
      String msg = String.Empty;

      msg += "EVBENOR-Studio Version: " + VersionInfo.Current + strEndl;
      msg += "Visual Studio Version: " + ObmeRix.DTE.Version + " " + ObmeRix.DTE.Edition + strEndl;

      // The LocaleID is turned into a culture only to report its two-letter ISO language code.
      System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(ObmeRix.DTE.LocaleID);
      msg += "Visual Studio LocaleID: " + ci.TwoLetterISOLanguageName + strEndl;

      System.OperatingSystem os = System.Environment.OSVersion;
      msg += "Windows Version: " + os.VersionString + strEndl;

      return msg;
    }

    public static void ExceptionMessage(Exception e, String exceptionMsg, String solution, String project, String file, String platform, String configuration)
    {
      String strEndl = String.Empty + System.Environment.NewLine + System.Environment.NewLine;
      String strStack = GetStack(e);

      String strException = String.Empty;

      strException += "Exception message: " + System.Environment.NewLine + exceptionMsg + strEndl;
      strException += "Stack: " + strStack + strEndl;
      
      // Context sections are added only for non-empty values, so callers pass String.Empty for
      // unknown fields.
      if (solution != String.Empty)
        strException += "Solution: " + solution + strEndl;
      
      if (project != String.Empty)
        strException += "Project: " + project + strEndl;
      
      if (file != String.Empty)
        strException += "File: " + file + strEndl;

      if (platform != String.Empty)
        strException += "Platform: " + platform + strEndl;

      if (configuration != String.Empty)
        strException += "Configuration: " + configuration + strEndl;

      strException += GetSystemInfo();

      if (RunFromCommandLine)
      {
        AppendTextFileWithExceptions(ExceptionsLogName, strException);
        return;
      }
      else
      {
        MessageBoxEx dlg = new MessageBoxEx(Resources.InternalError, strException);
        dlg.ShowDialog();
      }
    }

    /// <summary>
    /// In command-line mode the question is logged and answered Yes, so unattended runs continue as
    /// if confirmed.
    /// </summary>
    public static DialogResult QuestionMessage(String msg)
    {
      if (RunFromCommandLine)
      {
        AppendTextFileWithExceptions(ExceptionsLogName, msg);
        return DialogResult.Yes;
      }

      return MessageBox.Show(msg, Utility.GetAppName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
    }

    public static DialogResult QuestionMessageWithCancel(String msg)
    {
      if (RunFromCommandLine)
      {
        AppendTextFileWithExceptions(ExceptionsLogName, msg);
        return DialogResult.Yes;
      }

      return MessageBox.Show(msg, Utility.GetAppName(),
                                  MessageBoxButtons.YesNoCancel,
                                  MessageBoxIcon.Question);
    }

    /// <summary>
    /// Messages starting with Resources.LicenseExpired skip the command-line branch and still reach
    /// a message box. Other messages in command-line mode are logged and answered Yes for YesNo and
    /// OK otherwise.
    /// </summary>
    private static DialogResult Information(String msg, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      if (RunFromCommandLine && !msg.StartsWith(Resources.LicenseExpired))
      {
        AppendTextFileWithExceptions(ExceptionsLogName, msg);
        if (buttons == MessageBoxButtons.YesNo)
          return DialogResult.Yes;
        else if (buttons == MessageBoxButtons.OKCancel)
          return DialogResult.OK;
        else
          return DialogResult.OK;
      }

      // On an incremental start, plain OK notices are suppressed entirely while prompts still
      // appear.
      if(ObmeRix.StartedAsIncremental && buttons == MessageBoxButtons.OK)
        return DialogResult.OK;

      return MessageBox.Show(msg, Utility.GetAppName(), buttons, icon);
    }
    
    /// <summary>
    /// Converts Unix seconds to local time: a second is 10,000,000 FILETIME ticks, and
    /// 116444736000000000 is the tick count from 1601-01-01 to 1970-01-01; time_t 0 therefore
    /// becomes 1970-01-01 UTC shown in local time.
    /// </summary>
    public static DateTime Time_T2DateTime(Int64 time_t)
    {
      Int64 lFileTime = 10000000 * time_t + 116444736000000000;
      return DateTime.FromFileTime(lFileTime);
    }

    public static void AppendTextFileWithExceptions(String fileName, String msg)
    {
      // Nothing is written when no path is set or its directory is missing; the directory is never
      // created.
      if (String.IsNullOrEmpty(fileName))
        return;
      
      FileInfo fi = new FileInfo(fileName);
      String path = fi.DirectoryName;
      if (!Directory.Exists(path))
        return;

      try
      {
        // Append mode keeps earlier entries; text is written as UTF-16, and a missing trailing
        // newline is added so each entry ends its own line.
        FileStream fileStream = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.Write);
        TextWriter streamWriter = new StreamWriter(fileStream, Encoding.Unicode);

        if (!msg.EndsWith(System.Environment.NewLine))
          msg += System.Environment.NewLine;

        streamWriter.Write(msg);
        streamWriter.Close();
      }
      catch (Exception)
      {
        // If opening or writing fails, the message goes to standard error instead.
        Console.Error.Write(msg);
      }
    }
  }
}
