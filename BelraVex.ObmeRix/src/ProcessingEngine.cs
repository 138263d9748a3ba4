/*
 * Runs the analyzer executable over a filtered list of C++ source files and gathers its messages
 * into the error list. ProcessFiles filters the project items, then keeps up to ThreadCount worker
 * threads busy. Each worker writes a per-file cfg, runs the analyzer process through RunObmeRixExe
 * and captures its output in a ThreadTask, which the main loop parses with ProcessAnalyzerOutput
 * once that thread joins. Optional progress windows run on their own message-loop threads and are
 * driven only through BeginInvoke. EVBENORFinishKey finishes and deletes the per-project database
 * files at the end of a run, and the remaining methods load and save logs, check for updates and
 * parse the pipe-separated check-solution parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Text;

namespace BelraVex.ObmeRix
{
  /// <summary>
  /// Singleton class
  /// Manage overall analyze process
  /// 1) Control of: Cancel - some files already processed
  /// 2) Generate command line for each file
  /// 3) Call EVBENOR-Studio.exe for each file
  /// 4) Collect errors from each EVBENOR-Studio.exe and publish it in Error List Window
  /// </summary>
  partial class ProcessingEngine
  {//------------------------------------------------------------------------------
    #region Fields

    /// <summary>
    /// Created by the static initializer. The private constructor sets Instance itself while this
    /// field is still null, so any later construction throws.
    /// </summary>
    public static ProcessingEngine Instance = new ProcessingEngine();

    /// <summary>
    /// ProcessFiles and SetAppTerminalStatus take a parameter of the same name, which hides this
    /// field inside them.
    /// </summary>
    public bool RunFromCommandLine = false;
    /// <summary>
    /// Volatile because it is set outside the analysis loop and polled by ProcessFiles on every
    /// pass. True stops the run and kills tracked analyzer processes, and ProcessFiles sets it back
    /// to false after the loop.
    /// </summary>
    public volatile Boolean WantToStopAnalysisRun = false;

    /// <summary>
    /// While this is false, a finished file with results in the list sets HasNewMessages and
    /// refreshes the pane title and icon.
    /// </summary>
    public static volatile bool EVBENORWindowIsVisible = false;
    public static volatile bool HasNewMessages = false;

    /// <summary>
    /// When true, SetAppTerminalStatus leaves the log unmodified and LogModificationCheck asks only
    /// in OnIncremental mode.
    /// </summary>
    public bool StartedAsIncremental = false;
    /// <summary>
    /// True only during the one-second sleep at the end of each pass of the ProcessFiles loop.
    /// </summary>
    public static bool SafeToControlShutdown = false;

    public bool m_InSelfTestingMode = false;

    /// <summary>
    /// Runs the ExecutionDlg message loop.
    /// </summary>
    Thread DialogThreadObject = null;
    Thread ProjectProgressThread = null;
    /// <summary>
    /// Parses a raw output file in ProcessUnparsedOutput.
    /// </summary>
    Thread OutputParsingThread = null;

    /// <summary>
    /// Handed to ExecutionDlg, and CreateThreadAndProgressDialog waits on it until the dialog sets
    /// it.
    /// </summary>
    ManualResetEvent initEvent = null;
    ManualResetEvent initEvent_PrDlg = null;

    /// <summary>
    /// Created and owned by DialogThread; other threads reach it only through BeginInvoke.
    /// </summary>
    public ExecutionDlg dlg = null;
    public ProjectsProgress PrjDlg = null;

    /// <summary>
    /// Set by the first NeedUpdate call, so automatic update checks run at most once per instance.
    /// </summary>
    private bool AlreadyUpdateChecked = false;

    #endregion
    //------------------------------------------------------------------------------
    #region Private methods
    List<int> CurrentEVBENORProcesses = new List<int>();

    /// <summary>
    /// Cleared at the start of ProcessFiles and again in SetAppTerminalStatus.
    /// </summary>
    public Hashtable CppHeadersInCurrentRun = new Hashtable();

    /// <summary>
    /// Maps a project name to the temporary analyzer database file shared by all of that project's
    /// files in the current run. EVBENORFinishKey empties it.
    /// </summary>
    Hashtable AnalyzerDBFiles = new Hashtable();

    /// <summary>
    /// Constructor.
    /// </summary>
    private ProcessingEngine()
    {
      // The static field initializer runs this while Instance is still null, so the first
      // construction registers itself. A second construction throws, which keeps the instance
      // unique.
      if (Instance == null)
      {
        Instance = this;
      }
      else
      {
        throw new Exception(Resources.ProcessingEngineStartFailure);
      }

    }//End ProcessingEngine(...)

    /// <summary>
    /// Creates asynchronus thread. And in this thread create and starts window.
    /// From separate thread create ExecutionDlg form.
    /// </summary>
    private void CreateThreadAndProgressDialog(bool IsIncremental, string SolutionName)
    {
      // Both values travel to DialogThread as one object array because ParameterizedThreadStart
      // passes a single argument.
      object[] arrayOfObjects = {IsIncremental, SolutionName};

      initEvent = new ManualResetEvent(false);

      DialogThreadObject = new Thread(new ParameterizedThreadStart(DialogThread));
      DialogThreadObject.Start(arrayOfObjects);
      // Blocks the caller until the dialog sets the event, so the window exists before
      // SetProgressDialogCount and the other BeginInvoke wrappers are called.
      initEvent.WaitOne();
    }

    private delegate void InvokeDelegate();
    /// <summary>
    /// Close progress dialog.
    /// </summary>
    private void FinishProgressDialog()
    {
      // BeginInvoke queues MyClose on the dialog's own thread and returns at once. A null dlg
      // means no dialog was created.
      if (dlg != null)
      {
        dlg.BeginInvoke(new InvokeDelegate(dlg.MyClose));
      }
    }

    private delegate void InvokeDelegateTripleParam(int maximum, 
                                long ElapsTime, long EstTime);
    private void SetProgressDialogCount(int count, long ElapsTime, 
                                    long EstTime)
    {
      // The values are boxed in the order of the delegate's parameters, count first.
      object[] OutParams = {count, ElapsTime, EstTime};

      dlg.BeginInvoke(
        new InvokeDelegateTripleParam(dlg.SetCountDelegate), OutParams);
    }
    /// <summary>
    /// Check whether it is need to stop analysis, by user.
    /// </summary>
    private bool ProgressDialogWantToClose(bool ShowProgressDialog)
    {
      // Short-circuits on ShowProgressDialog, so dlg is never read when no dialog was created. Any
      // nonzero WantStop counts as a stop request.
      return ShowProgressDialog &&
        dlg.WantStop != 0; //0 means false
    }

    private delegate void InvokeDelegateDoubleParam(long ElapsTime, 
      long EstTime);
    private void UpdateTimeEstimates(long ElapsTime, long EstTime)
    {
      // Elapsed and estimated remaining times are both given in ticks.
      object[] arr = {ElapsTime, EstTime};
      dlg.BeginInvoke(new InvokeDelegateDoubleParam(dlg.UpdateTimeEstimates), 
                                                              arr);
    }

    public delegate void InvokeDelegateParam(int maximum);
    /// <summary>
    /// Set position of progress dialog at step steps from current position.
    /// </summary>
    private void PerformProgressDialogStep(int step)
    {
      object[] OutParams = {step};
      // Moves the bar by step on the dialog thread without waiting for it.
      dlg.BeginInvoke(new InvokeDelegateParam(dlg.PerformStepDelegate), OutParams);
    }
    /// <summary>
    /// Check whether it is need to pause progress dialog, by user.
    /// </summary>
    private void ProgressDialogWantToPause()
    {
      // Sleeps in 100 ms steps while the dialog reports a pause. It returns early on a stop
      // request so that the main loop can then break on it.
      while (dlg.WantPause > 0)
      {
        if (ProgressDialogWantToClose(true))
        {
          return;
        }
        Thread.Sleep(100);
      }
    }

    private void TrayWantPause()
    {
      // Waits in the same way while the tray pause flag is set. It returns as soon as abort is set
      // and leaves the abort itself to the caller's next check.
      while (DynamicErrorList.Instance.TrayPauseFlag)
      {
        if (DynamicErrorList.Instance.TrayAbortFlag)
        {
          return;
        }
        Thread.Sleep(100);
      }
    }

    /// <summary>
    /// Main function of progress bar.
    /// This function appear in separate thread and working until progress
    ///   main procedure is working.
    /// </summary>
    private void DialogThread(object arr)
    {
      // Unpacks the array built in CreateThreadAndProgressDialog: the flag is at index 0 and the
      // solution name at index 1.
      bool IsIncremental = (bool) ((object[])arr)[0];
      string SolutionName = (string)((object[]) arr)[1];
      
      dlg = new ExecutionDlg(initEvent, SolutionName);

      if (IsIncremental)
      {
        dlg.WindowState = FormWindowState.Minimized;
      }
      
      // Runs the message loop on this thread until the form closes, which is why the dialog needs
      // a thread of its own.
      System.Windows.Forms.Application.Run(dlg);
    }

    private void ProjectsProgressThread(object IsIncremental)
    {
      // Mirrors DialogThread for the project progress window, which signals through
      // initEvent_PrDlg.
      PrjDlg= new ProjectsProgress(initEvent_PrDlg);

      if ((bool) IsIncremental)
      {
        PrjDlg.WindowState = FormWindowState.Minimized;
      }

      System.Windows.Forms.Application.Run(PrjDlg);
    }

    public void SetProjectProgressDialogCount(int count)
    {
      object[] OutParams = { count };

      // Like the other wrappers, this needs PrjDlg to exist, so
      // CreateThreadAndPrjectProgressDialog must have run first.
      PrjDlg.BeginInvoke(
                new InvokeDelegateParam(PrjDlg.SetCountDelegate), OutParams);
    }

    public void PerformProjectProgressDialogStep(int step)
    {
      object[] OutParams = { step };
      PrjDlg.BeginInvoke(
             new InvokeDelegateParam(PrjDlg.PerformStepDelegate), OutParams);
    }

    public bool ProjectProgressDialogWantToClose()
    {
      // Unlike ProgressDialogWantToClose, this has no guard, so PrjDlg must have been created.
      return PrjDlg.WantStop != 0;
    }

    public void FinishProjectProgressDialog()
    {
      if (PrjDlg != null)
      {
        PrjDlg.BeginInvoke(new InvokeDelegate(PrjDlg.MyClose));
      }
    }

    #endregion
    //------------------------------------------------------------------------------
    #region Public methods

    /// <summary>
    /// Creates asynchronus thread. And in this thread create and starts window.
    /// From separate thread create ProjectsProgress form.
    /// </summary>
    public void
    CreateThreadAndPrjectProgressDialog(bool IsIncremental)
    {
      // Each call creates a fresh event, and the caller stays blocked until the ProjectsProgress
      // window sets it.
      initEvent_PrDlg = new ManualResetEvent(false);

      ProjectProgressThread = 
        new Thread(new ParameterizedThreadStart(ProjectsProgressThread));
      ProjectProgressThread.Start(IsIncremental);
      initEvent_PrDlg.WaitOne();
    }
    /// <summary>
    /// Filter project list. Result - projects from external list
    /// </summary>
    public List<object> SyncWithExternalFileList(string path, 
                                  List<object> ProjectFiles)
    {
      // Returns the items of ProjectFiles whose source path matches a path in the list file, one
      // path per line, in the order the list names them. A failure while reading is reported, and
      // whatever was matched so far is still returned.
      List<object> result = new List<object>();

      try
      {
        using (StreamReader sr = new StreamReader(path))
        {
          String line;
          while ((line = sr.ReadLine()) != null)
          {
            // Surrounding whitespace is removed first, then double quotes, so a quoted full path
            // is accepted.
            line = line.Trim();
            line = line.Trim(new Char[1]{'"'});

            // Lines that are not C++ file names are skipped silently.
            if (Utility.StringIsCPPFile(line))
            {
              bool FileFound = false;

              foreach (object Item in ProjectFiles)
              {
                string CurFileName = APIWrapper.BaseProjectItemObject_GetSourceFileName(Item);
                // FileInfo.FullName resolves relative list entries against the current directory,
                // so both sides are compared as absolute paths, ignoring case.
                FileInfo FileInfo1 = new FileInfo(line);
                FileInfo FileInfo2 = new FileInfo(CurFileName);

                if (FileInfo1.FullName.Equals(FileInfo2.FullName,
                  StringComparison.OrdinalIgnoreCase))
                {
                  // An item listed twice is added only once, but every match still sets FileFound.
                  if (!result.Contains(Item))
                  {
                    result.Add(Item);
                  }
                  FileFound = true;
                }
              }

              // An unmatched entry is only logged, and the remaining entries are still processed.
              if (!FileFound)
              {
                Utility.LogMessageFromExtension(String.Empty, String.Format(Resources.CppFileNotFound, 
                  line), String.Empty);
              }
            }
          }
        }
      }
      catch (FileNotFoundException)
      {
        // A missing list file is reported and an empty list is returned.
        Utility.ErrorMessage(String.Format(Resources.ExternalListNotFound, path), 
          String.Empty);
      }
      catch (Exception Exception)
      {
        Utility.ErrorMessage(Exception.Message, String.Empty);
      }

      return result;
    }//End SyncWithExternalFileList(...)
    /// <summary>
    /// Processing list of .cpp files
    /// </summary>
    /// <param name="showProgressDialog">
    ///   Show progress dialog for percentage of time spent.
    /// </param>
    public void ProcessFiles(List<object> allFiles, bool showProgressDialog,
                      bool RunFromCommandLine, bool IsIncremental, 
                      PreprocessorEnum InitialPreprocessor)
    {
      // TraceGuard traces entry and exit. The try covers the whole run, so any failure closes the
      // progress dialog and is reported instead of escaping to the caller.
      using(TraceGuard Guard = new TraceGuard(MethodInfo.GetCurrentMethod().Name,
                        TraceEventType.Information))
      //-------------------------------------
      try
      {
        // Every run starts with the log unmodified, and SetAppTerminalStatus decides the flag
        // afterwards.
        DynamicErrorList.Instance.LogModified = false;
        
        CppHeadersInCurrentRun.Clear();

        TraceGuard.TraceMessage(TestMarkers.ProcessFiles + "ProcessFiles: Number of files on enter: " 
          + allFiles.Count, TraceEventType.Information);

        //---------------------------------------
        SettingsManager.Instance.LicenseInfo.Reload();
        // Clears tray flags left over from a previous run, so the new run neither starts paused
        // nor aborts at once.
        DynamicErrorList.Instance.TrayAbortFlag = false;
        DynamicErrorList.Instance.TrayPauseFlag = false;
        //---------------------------------------
        bool SpecialVCAfterClangMode = false;

        // Dual mode preprocesses every file with Clang first. In the main loop, a file whose Clang
        // run exits with code 2 is launched again with VisualCPP.
        if (InitialPreprocessor == PreprocessorEnum.VisualCPPAfterClang)
        {
          SpecialVCAfterClangMode = true;
          InitialPreprocessor = PreprocessorEnum.Clang;
        }

        if (IsIncremental)
        {
          // Incremental runs report through the tray icon instead of the progress dialog.
          showProgressDialog = false;

          DynamicErrorList.Instance.TrayAnimationSet(true);
          //---------------------
          DynamicErrorList.Instance.tray_EVBENOR.ContextMenuStrip =
            DynamicErrorList.Instance.TrayContextMenuStrip;
        }
        //---------------------
        ChangeCurrentProcessesList(false, 0, true);
        //---------------------
        DateTime startTime = new DateTime(0);
        //---------------------
        List<object> FinalFileList =
          FinalFilesFilteringBeforeAnalysis(allFiles, RunFromCommandLine);
        // Null means no file was left, a UNC path was found or the compiler check failed. The
        // dialog has not been created yet, so nothing needs closing.
        if (FinalFileList == null) { return; }

        //---------------------
        if (DynamicErrorList.Instance != null)
        {
          // The tray icon stays visible during the run only in incremental mode.
          DynamicErrorList.Instance.tray_EVBENOR.Visible = IsIncremental;
        }
        //---------------------
        APIWrapper.NativeIDEStatusBar_SetText(Resources.AnalysisStarted);

        if (showProgressDialog)
        {
          startTime = DateTime.Now;

          // The first estimate is 40 seconds per file divided among the threads. For example, 30
          // files on 4 threads give 30*40/4 = 300 seconds.
          TimeSpan EstTime = new TimeSpan(0, 0, 
            FinalFileList.Count * 40 / 
            SettingsManager.Instance.Settings.ThreadCount);

          CreateThreadAndProgressDialog(
              IsIncremental, Path.GetFileNameWithoutExtension(
              APIWrapper.GetProjectGroupFilename()));

          // The dialog's maximum is the file count, and each launch advances it by one.
          SetProgressDialogCount(FinalFileList.Count, 0, EstTime.Ticks);
        }
        //----------------
        int ThreadCount = SettingsManager.Instance.Settings.ThreadCount;

        // Incremental runs leave one processor free. With 8 processors and a setting of 16
        // threads, 7 threads are used; on a single processor the setting is kept.
        if (IsIncremental)
        {
          if (Environment.ProcessorCount > 1)
          { 
            if (ThreadCount > Environment.ProcessorCount - 1)
            {
              ThreadCount = Environment.ProcessorCount - 1;
            }
          }
        }
        //------------------- 
        int FinalFileListIndex = 0;
        //-------------------
        DynamicErrorList.Instance.SetCurrentSolutionPath(
          APIWrapper.GetProjectGroupFilename(), 
          APIWrapper.GetIDEVersion());
        //---------------------
        List<ThreadTask> BatchOfThreads = new List<ThreadTask>();

        // Loops while files remain to launch or threads are still running, so output is still
        // collected after the last launch.
        while (FinalFileListIndex < FinalFileList.Count || BatchOfThreads.Count != 0)
        {
          // Walks the batch backwards so that RemoveAt(i - 1) never shifts an entry that has not
          // been visited yet.
          for (int i = BatchOfThreads.Count; i > 0; i--)
          {
            // Join(100) waits up to 100 ms for this worker. A thread that is still running is
            // passed over until a later pass.
            if (BatchOfThreads[i - 1].m_Thread.Join(100))
            {
              ThreadTask CurrentThreadTask = BatchOfThreads[i-1]; 

              // During IDE shutdown, finished tasks are left in the batch unparsed, and the check
              // after this loop breaks out.
              if (APIWrapper.IDEWantsShutDown())
              {
                continue;
              }
              //------------------------------------------
              if ( ! ( SpecialVCAfterClangMode && 
                CurrentThreadTask.EVBENORExitCode == 2 && 
                CurrentThreadTask.PreprocessedBy == PreprocessorEnum.Clang) )
              {
                // In the normal case the finished file's captured output is parsed and the task is
                // dropped. Only a Clang run that ends with exit code 2 in dual mode skips this.
                ProcessAnalyzerOutput(CurrentThreadTask.fileName, 
                  CurrentThreadTask.projectName,
                  CurrentThreadTask.strStandardError, 
                  CurrentThreadTask.strStandardOutput, 
                  false);

                BatchOfThreads.RemoveAt(i - 1);

                // Flags new messages when the window is hidden and the list has more than one row.
                // SetAppTerminalStatus counts the messages as rows minus one.
                if ( ( ! ProcessingEngine.EVBENORWindowIsVisible) &&
                  ( DynamicErrorList.Instance.EVBENORErrorList.Rows.Count > 1) )
                {
                  ProcessingEngine.HasNewMessages = true;
                  APIWrapper.UpdateEVBENORWindowPaneTitleAndIconForNewMessages();
                }

                //---------------------
                if (showProgressDialog)
                {
                  TimeSpan TimeInSpan = DateTime.Now - startTime;
                  long TimeInTicks = TimeInSpan.Ticks;

                  // Remaining time is the number of files not yet launched times the average time
                  // per launched file. For example, 100 files with 20 launched and 200 s elapsed
                  // give 80 * 10 s = 800 s. FinalFileListIndex is at least 1 here because a task
                  // exists only after a launch.
                  long EstTimeInTicks = (FinalFileList.Count - 
                                        FinalFileListIndex) *
                    (TimeInTicks / FinalFileListIndex);

                  TimeSpan EstTimeInSpan = new TimeSpan(EstTimeInTicks);

                  UpdateTimeEstimates(TimeInTicks, EstTimeInSpan.Ticks);
                }
              }
              else
              {
                if ((SpecialVCAfterClangMode && 
                     CurrentThreadTask.EVBENORExitCode == 2 && 
                     CurrentThreadTask.PreprocessedBy == PreprocessorEnum.Clang) )
                {
                  // Relaunches the same item, found through the stored ProjectItemIndex, with
                  // VisualCPP, and discards the Clang output.
                  ThreadTask NewThreadTask = PrepareAndLaunchThreadForProjectItem(
                    showProgressDialog,
                    CurrentThreadTask.ProjectItemIndex,
                    FinalFileList[CurrentThreadTask.ProjectItemIndex],
                    PreprocessorEnum.VisualCPP);

                  // Null means the solution changed or the item has no usable configuration, and
                  // the whole run ends.
                  if (NewThreadTask == null)
                  {
                    if (showProgressDialog)
                    {
                      FinishProgressDialog();
                    }
                    return;
                  }

                  // Add appends at the end, so RemoveAt(i - 1) still removes the finished Clang
                  // task, and the new task is not visited again in this pass.
                  BatchOfThreads.Add(NewThreadTask);
                  BatchOfThreads.RemoveAt(i - 1);
                }
              }
            }
          }
          //-------------------------------------
          if (APIWrapper.IDEWantsShutDown())
          {
            // A shutdown leaves the loop before anything else is started or cleaned up.
            break;
          }
          //-------------------------------------
          if (ProgressDialogWantToClose(showProgressDialog) || WantToStopAnalysisRun)
          {
            // A user stop kills all tracked analyzer processes before leaving, and the finishing
            // stage still runs after the loop.
            ChangeCurrentProcessesList(false, 0, true);
            break;
          }
          
          if (DynamicErrorList.Instance.TrayAbortFlag)
          {
            ChangeCurrentProcessesList(false, 0, true);
            break;
          }
          
          // A changed solution ends the run at once, with no finishing stage and no terminal
          // status.
          if (ProcessingStarted.SolutionHasBeenChanged)
          {
            if (showProgressDialog)
            {
              FinishProgressDialog();
            }
            ChangeCurrentProcessesList(false, 0, true);
            DynamicErrorList.Instance.tray_EVBENOR.Visible = false;
            return;
          }
          //-------------- Create and run our special thread objects
          if (BatchOfThreads.Count < ThreadCount &&
              FinalFileListIndex < FinalFileList.Count)
          {
            // At most one file is launched per pass, and only while fewer than ThreadCount tasks
            // are running.
            bool FileAlreadyBeProcessed = false;

            //Check whether current file was already processed by one of threads
            if (BatchOfThreads.Count > 0)
            {
              // Two files with the same base name would write the same .i file in the project
              // directory, so the later one waits. FinalFileListIndex is not advanced, and the
              // file is tried again on a later pass after the other task is removed.
              string FileToCheck = GenerateINameForCpp(FinalFileList[FinalFileListIndex]);

              foreach (ThreadTask CurReportFile in BatchOfThreads)
              {
                if (Path.GetFileName(CurReportFile.m_iFilename).Equals(
                  Path.GetFileName(FileToCheck), 
                  StringComparison.InvariantCultureIgnoreCase))
                  {
                  FileAlreadyBeProcessed = true;
                  break;
                  }
              }
            }
            //---------------
            if (!FileAlreadyBeProcessed)
            {
              ThreadTask NewThreadTask =
                PrepareAndLaunchThreadForProjectItem(
                      showProgressDialog,
                      FinalFileListIndex,
                      FinalFileList[FinalFileListIndex],
                      InitialPreprocessor);

              // A failed launch ends the whole run; tasks still running are left unparsed and the
              // finishing stage is skipped.
              if (NewThreadTask == null) 
              {
                DynamicErrorList.Instance.tray_EVBENOR.Visible = false;

                if (showProgressDialog)
                {
                  FinishProgressDialog();
                }
                return;
              }

              BatchOfThreads.Add(NewThreadTask);
              // The index advances only after a successful launch, and the IDE status bar then
              // shows launched files out of the total.
              ++FinalFileListIndex;
              //-----------
              APIWrapper.NativeIDEStatusBar_MakeProgress(
                true, Resources.AnalysisStarted, FinalFileListIndex, FinalFileList.Count);
              //-----------
              if (showProgressDialog)
              {
                PerformProgressDialogStep(1);
              }
            }
          }
          //-----------------------------------
          if (showProgressDialog)
          {
            // Blocks here while the user has the dialog paused; workers already running keep
            // going.
            ProgressDialogWantToPause();
          }
          //-----------------------------------
          TrayWantPause();
          //-----------------------------------
          if (!APIWrapper.IsProjectGroupOpen())
          {
            // A closed project group ends the run without the finishing stage.
            if (showProgressDialog)
            {
              FinishProgressDialog();
            }

            DynamicErrorList.Instance.tray_EVBENOR.Visible = false;
            return;
          }
          //-----------------------------------
          if (Utility.ProcessInternalErrorFlag)
          {
            // An internal error flagged elsewhere ends the loop once, and the flag is reset for
            // the next run.
            Utility.ProcessInternalErrorFlag = false;
            break;
          }
          //-----------------------------------
          if (APIWrapper.IDEWantsShutDown())
          {
            break;
          }
          //-----------------------------------
          if (ProgressDialogWantToClose(showProgressDialog) || 
            WantToStopAnalysisRun)
          {
            ChangeCurrentProcessesList(false, 0, true);
            break;
          }
          //-----------------------------------
          if (DynamicErrorList.Instance.TrayAbortFlag)
          {
            ChangeCurrentProcessesList(false, 0, true);
            break;
          }
          //-----------------------------------
          ProcessingEngine.SafeToControlShutdown = true;
          // Sleeping one second per pass allows about one launch per second. SafeToControlShutdown
          // is true only around this sleep.
          Thread.Sleep(1000);
          //-----------------------------------
          if (APIWrapper.IDEWantsShutDown())
          {
            break;
          }
          ProcessingEngine.SafeToControlShutdown = false;
        }
        //--------------------------------------------
        if (!APIWrapper.IDEWantsShutDown())
        {
          // Finishes every project database used in this run, unless the IDE is shutting down.
          EVBENORFinishKey();
        }
        //------------------------ finish of progress dialog window
        if (showProgressDialog)
        {
          FinishProgressDialog();
        }
        //-----------------

        WantToStopAnalysisRun = false;

        // The terminal status, the log flag and the status bar are updated only while the IDE
        // stays open.
        if (!APIWrapper.IDEWantsShutDown())
        {
          SetAppTerminalStatus(RunFromCommandLine, FinalFileList.Count);
          APIWrapper.NativeIDEStatusBar_MakeProgress(
            false, Resources.AnalysisFinished, FinalFileList.Count, FinalFileList.Count);
          APIWrapper.NativeIDEStatusBar_Clear();
        }
      }
      catch (Exception Exception)
      {
        if (showProgressDialog)
        {
          FinishProgressDialog();
        }
        //-----------------
        if (!APIWrapper.IDEWantsShutDown())
        {
          // If the failure is an ObjectDisposedException and the project items have changed, it is
          // shown as a plain information message after a 500 ms wait. All other failures go to
          // ProcessInternalError.
          ObjectDisposedException ODE = Exception as ObjectDisposedException;
          if (ODE != null)
          {
            Thread.Sleep(500);

            if (ProcessingStarted.ProjectItemsHaveBeenChanged)
            {
              Utility.InformationMessage(Resources.ProjectItemChanged);
              return;
            }
          }
          //-----------------
          Utility.ProcessInternalError(Exception, APIWrapper.GetProjectGroupFilename());
        }
      }
    }//End ProcessFiles(...)
    //---------------------------------------------------
    private void ChangeCurrentProcessesList(bool AddToList, int PID, bool MassacreAll)
    {
      // The lock serialises workers adding and removing their PIDs with the main thread killing
      // them.
      lock (CurrentEVBENORProcesses)
      {
        // MassacreAll ignores the other arguments. Every live process whose id is tracked is
        // force-killed together with its child processes by taskkill /T /F, and then the list is
        // emptied.
        if (MassacreAll)
        {
          // Matching against the live process list skips ids whose process has already exited.
          Process[] pArray = Process.GetProcesses();

          foreach (Process p in pArray)
          {
            if (CurrentEVBENORProcesses.Contains(p.Id))
            {
              ProcessStartInfo startInfo = new ProcessStartInfo("Taskkill.exe");
              startInfo.Arguments = " /PID " + p.Id.ToString() + " /T /F";
              startInfo.UseShellExecute = false;
              startInfo.WorkingDirectory = Environment.GetFolderPath(
                Environment.SpecialFolder.System);
              startInfo.CreateNoWindow = true;
              // Taskkill runs without a window, and this method does not wait for it.
              Process.Start(startInfo);
            }
          }
          CurrentEVBENORProcesses.Clear();

          return;
        }
        else
        {
          if (AddToList)
          {
            // Adding a PID already in the list, or removing one that is absent, does nothing.
            if (!CurrentEVBENORProcesses.Contains(PID)) 
            { CurrentEVBENORProcesses.Add(PID); }
          }
          else
          {
            if (CurrentEVBENORProcesses.Contains(PID)) 
            { CurrentEVBENORProcesses.Remove(PID); }
          }
        }
      }//End lock
    }
    //---------------------------------------------------
    private List<object> FinalFilesFilteringBeforeAnalysis(List<object> allFiles,
                                                    bool RunFromCommandLine)
    {
      // Returns the items to analyse. It returns null when none are left, when any path is UNC, or
      // when the compiler check on the first kept item fails.
      bool needCheckModified = false;
      DateTime deltaTime = new DateTime(0);

      if (SettingsManager.Instance.Settings.ModifInterval != FileModifIntervals.Check_All_Files)
      {
        deltaTime = DateTime.Now;

        // The numeric value of ModifInterval is used as a number of days. For example, a value of
        // 3 keeps only files written within the last 3 days.
        TimeSpan DeltaT = new TimeSpan(
          (int)SettingsManager.Instance.Settings.ModifInterval, 0, 0, 0);
        deltaTime = deltaTime.Subtract(DeltaT);
        needCheckModified = true;
      }

      List<object> checkableFiles = new List<object>();

      foreach (object ProjectFileObject in allFiles)
      {
        string FileName = 
          APIWrapper.BaseProjectItemObject_GetSourceFileName(ProjectFileObject);
        //----------
        if (FileName.StartsWith(@"\\"))
        {
          // One UNC path anywhere in the list rejects the whole run.
          Utility.InformationMessage(Resources.UNCPaths);
          return null;
        }
        //----------
        if (NeedCreateCfgFiles(ProjectFileObject) && 
            !NeedExcludeFileByFileAndDirMasks(FileName))
        {
          // Missing source files and files excluded by masks are dropped first, and the age filter
          // applies only to the rest.
          if (needCheckModified == false)
          {
            checkableFiles.Add(ProjectFileObject);
          }
          else
          {
            if (SourceFileModified(FileName, deltaTime))
            { checkableFiles.Add(ProjectFileObject); }
          }
        }
      }

      if (checkableFiles.Count == 0)
      {
        // When run from the command line, an empty result produces no message.
        if (!RunFromCommandLine)
        {
          Utility.InformationMessage(Resources.CheckableFilesNotFound);
        }
        return null;
      }

      // Only the first remaining item gets the compiler check, and its result decides for the
      // whole list.
      if (!APIWrapper.BaseProjectItemObject_IsCompilerRight(checkableFiles[0]))
      { return null; }

      return checkableFiles;
    }
    //--------------------------------------
    private ThreadTask PrepareAndLaunchThreadForProjectItem(
      bool showProgressDialog,
      int ProjectItemIndex,
      object item,
      PreprocessorEnum InitialPreprocessor)
    {
      //------------------
      if (ProcessingStarted.SolutionHasBeenChanged)
      {
        // Returns null and closes the dialog when the solution has changed. It also returns null
        // when the cfg cannot be built.
        if (showProgressDialog)
        {
          FinishProgressDialog();
        }
        return null;
      }

      // The thread is created first so it can be attached to the task. It runs ProcessFile with
      // the task as its argument.
      Thread T = new Thread(new ParameterizedThreadStart(ProcessFile));

      ThreadTask tt = null;
      try
      {
        tt = PrepareThreadTask(item, ProjectItemIndex, InitialPreprocessor);
      }
      catch (Exception)
      {
        // Retries once after a second. A second exception propagates to ProcessFiles, which
        // reports it and ends the run.
        Thread.Sleep(1000);
        tt = PrepareThreadTask(item, ProjectItemIndex, InitialPreprocessor);
      }

      if (tt == null) { return null; }

      tt.m_Thread = T;
      T.Start(tt);
      // Busy-waits until the thread has left the Unstarted state, because Join on a thread that
      // was never started throws.
      do
      {

      } while ((T.ThreadState & System.Threading.ThreadState.Unstarted) != 0);

      return tt;
    }

    //---------------- 
    /// <summary>
    /// Process one file
    /// </summary>
    /// <param name="data">
    /// param is a ThreadTask object
    /// </param>
    private void
    ProcessFile(object data)
    {
      // Runs on a worker thread: it runs the analyzer, then either keeps a reproduction batch file
      // or deletes the intermediate files. Exceptions are reported here because an unhandled
      // exception on this thread would end the process.
      try
      {
        ThreadTask td = (ThreadTask)data;
        RunObmeRixExe(td.m_analyzerCommandLine, td);

        bool RemoveIntFiles = SettingsManager.Instance.Settings.RemoveIntermediateFiles;

        if (!RemoveIntFiles)
        {
          // The batch file is written in the OEM code page, which a console uses by default, so
          // non-ASCII paths read back correctly.
          int OemCP = (int)Win32.GetOEMCP();

          Encoding enc = Encoding.GetEncoding(OemCP);

          FileStream fileStr = new FileStream(td.m_cmdFilename,
                                       FileMode.Create,
                                       FileAccess.ReadWrite,
                                       FileShare.ReadWrite);

          using (TextWriter cmd_file = new StreamWriter(fileStr, enc))
          {
          string ObmeRixExePath = Utility.GetObmeRixExePath();

          // The command line already starts with a space, so it can follow the quoted executable
          // path directly.
          cmd_file.WriteLine("call \"" + ObmeRixExePath + "\"" +
                              td.m_analyzerCommandLine);
          cmd_file.Close();
          }//End using(cmd_file)
        }

        if (RemoveIntFiles)
        {
          // Deletes the .i, cfg and both cmd and cfg companion files. File.Delete does nothing for
          // a file that does not exist.
          Cleanup(td.m_iFilename, td.m_cfgFilename,
            td.m_cmdFilename, td.m_clcmdFilename, td.m_clcfgFilename);
        }
      }
      catch (Exception Exception)
      {
        Utility.ProcessInternalError(Exception, APIWrapper.GetProjectGroupFilename());
        return;
      }

    }
    //--------------------------------------
    private ThreadTask PrepareThreadTask(
      object projectItem, int ProjectItemIndex, PreprocessorEnum preprocessor)
    {
      // Fills a ThreadTask with intermediate file names derived from the source path and writes
      // the cfg file. Null means the item has no configuration.
      ThreadTask ThreadTask = new ThreadTask();
      //-------------
      ThreadTask.m_cmdFilename = GenerateCmdFilename(projectItem);
      ThreadTask.m_clcmdFilename = GenerateCLcmdFilename(projectItem);
      ThreadTask.m_clcfgFilename = GenerateCLcfgFilename(projectItem);

      ThreadTask.m_iFilename = GenerateINameForCpp(projectItem);
      ThreadTask.m_cfgFilename = GenerateCfgNameForCpp(projectItem);

      ThreadTask.ProjectItemIndex = ProjectItemIndex;
      ThreadTask.PreprocessedBy = preprocessor;

      ThreadTask.fileName = APIWrapper.BaseProjectItemObject_GetSourceFileName(projectItem);
      ThreadTask.projectName = APIWrapper.BaseProjectItemObject_GetProjectName(projectItem);

      //-------------
      if (!AnalyzerDBFiles.ContainsKey(ThreadTask.projectName))
      {
        // The first file of each project creates its temporary database, and later files of that
        // project in this run share it.
        string CurrentFile = Path.GetTempFileName();
        AnalyzerDBFiles.Add(ThreadTask.projectName, CurrentFile);
      }
      //-------------
      string cmdline = GenerateAnalyzerCommandLineAndCfgFile(projectItem, preprocessor);
      if (cmdline == null)
      {
        // A null command line stops this item's launch.
        return null;
      }
      ThreadTask.m_analyzerCommandLine = cmdline;
      //-------------
      return ThreadTask;
    }

    private void RunObmeRixExe(string cmdLine, ThreadTask task)
    {
      // Runs one analyzer process to completion on the calling thread. Output is captured through
      // the task's handlers and the exit code is stored on the task.
      Process p = new Process();

      p.StartInfo.UseShellExecute = false;
      p.StartInfo.RedirectStandardError = true;
      p.StartInfo.RedirectStandardOutput = true;
      p.StartInfo.CreateNoWindow = true;
      p.EnableRaisingEvents = true;

      p.StartInfo.FileName = Utility.GetObmeRixExePath();
      p.StartInfo.Arguments = cmdLine;

      try
      {
        // Retries the start once after a second; a second failure propagates to the caller.
        p.Start();
      }
      catch (Exception)
      {
        Thread.Sleep(1000);
        p.Start();
      }

      try
      {
        // The process may already have exited, and then setting the priority throws and is
        // ignored.
        p.PriorityClass = ProcessPriorityClass.BelowNormal;
      }
      catch (Exception)
      {
        /*Someone has closed process, it is normal*/
      }

      // Registered after start so a stop request can kill the process, and removed from the list
      // after it exits.
      ChangeCurrentProcessesList(true, p.Id, false);

      p.ErrorDataReceived += new DataReceivedEventHandler(task.ProcessStdErr);
      p.OutputDataReceived += new DataReceivedEventHandler(task.ProcessStdOut);

      // Reading both streams asynchronously keeps the child process from blocking on a full pipe.
      p.BeginErrorReadLine();
      p.BeginOutputReadLine();

      // The parameterless WaitForExit also waits for the asynchronous readers to reach end of
      // stream, so the captured output is complete when it returns.
      p.WaitForExit();

      ChangeCurrentProcessesList(false, p.Id, false);

      // ProcessFiles reads this exit code to detect the Clang failure code 2 in dual mode.
      task.EVBENORExitCode = p.ExitCode;

      p.Close();
    }
    //--------------------------------------
    /// <summary>
    /// Writes the analyzer configuration file for the project item
    /// and returns the analyzer command line.
    /// </summary>
    private string GenerateAnalyzerCommandLineAndCfgFile(object projectItem, 
                                              PreprocessorEnum preprocessor)
    {
      // The IDE's build configuration of the item (ProcessingEngine.<IDE>Specific.cs); null
      // when the item cannot be analysed.
      object FileConfiguration = GetItemConfiguration(projectItem);
      // Null stops the launch of this item.
      if (FileConfiguration == null)
      {
        return null;
      }
      //-------------
      string IFileName = GenerateINameForCpp(projectItem);
      string CfgFileName = GenerateCfgNameForCpp(projectItem);
      string SourceFileName = 
        APIWrapper.BaseProjectItemObject_GetSourceFileName(projectItem);
      // PrepareThreadTask must register the project's database first. Otherwise the Hashtable
      // lookup gives null and the cfg line ends up with an empty value.
      string AnalyzerDBFile = (string)AnalyzerDBFiles[
        APIWrapper.BaseProjectItemObject_GetProjectName(projectItem)];

      string CommandLine = String.Empty;
      // The returned command line carries only the cfg path, and every other setting goes into the
      // cfg file.
      CommandLine += " --cfg \"" + CfgFileName + "\"";
      //-------------
      FileStream CfgStream = new FileStream(CfgFileName,
                                      FileMode.Create,
                                      FileAccess.ReadWrite,
                                      FileShare.ReadWrite);

      // Written in the system default ANSI encoding, unlike the OEM-encoded cmd file.
      using (TextWriter cfg_file = new StreamWriter(CfgStream, Encoding.Default))
      {
      cfg_file.WriteLine("source-file = " + SourceFileName);

      // The trial-code line is written only while registration is not valid and trial clicks
      // remain. Its value is a hash of the lower-cased file name.
      if (!SettingsManager.Instance.LicenseInfo.RegistrationState.Equals(
            LicenseInfo.RegistrationStateEnum.Valid) &&
          DynamicErrorList.Instance.TrialClicksRemaining > 0)
      {
        cfg_file.WriteLine("trial-code = " + 
          Utility.GetHashCodeEVBENOR(Path.GetFileName(SourceFileName.ToLower())));
      }

      if (SourceFileName.ToUpper().EndsWith("200DF32A-B2EC-435E-924F-39357D073364.CPP"))
      {
        throw new Exception("crash for testing purpose");
      }

      cfg_file.WriteLine("new-output-format=yes");
      //-------------
      List<string> ExcludePaths = new List<string>();

      // Only path masks that look like directories, containing a backslash, slash or colon, become
      // exclude paths.
      foreach (string PathMask in SettingsManager.Instance.Settings.PathMasks)
      {
        if (IsDirectoryMask(PathMask))
        {
          string ExcludePath = PathMask;

          // A rooted mask without a drive colon, such as \Libs\, is wrapped as *\Libs\* so it
          // matches under any drive.
          if (Path.IsPathRooted(PathMask) && !PathMask.Contains(":"))
          {
            ExcludePath = "*" + PathMask + "*";
          }
          ExcludePaths.Add(ExcludePath);
        }
      }
      //-------------
      string VCInstallDir = GetCompilerInstallDir(FileConfiguration);

      // The compiler's own include directories are excluded as well.
      ExcludePaths.AddRange(
        GetCompilerIncludeDirs(projectItem, FileConfiguration, VCInstallDir));

      foreach (string CurPath in ExcludePaths)
      {
        if (CurPath.Length != 0)
        {
          string ExcludePath = CurPath;

          // One trailing slash is removed, so C:\SDK\ becomes C:\SDK. Entries that end up empty
          // are not written.
          if (CurPath.EndsWith("\\") || CurPath.EndsWith("/"))
          {
            ExcludePath = CurPath.Remove(CurPath.Length - 1);
          }

          ExcludePath = ExcludePath.Trim();

          if (!String.IsNullOrEmpty(ExcludePath))
          {
            cfg_file.WriteLine("exclude-path = " + ExcludePath);
          }
        }
      }
      //-------------
      WriteOpenMPSetting(cfg_file, FileConfiguration);

      cfg_file.WriteLine("analysis-mode=0");
      cfg_file.WriteLine("independent=no");
      //-------------
      int Timeout = (int)SettingsManager.Instance.Settings.AnalysisTimeout;
      // The no-timeout setting is written as 0.
      if (Timeout == (int)AnalysisTimeout.No_timeout)
      {
        Timeout = 0;
      }
      cfg_file.WriteLine("timeout=" + Timeout);
      //-------------
      string SafeTypesFileName = SettingsManager.Instance.Settings.TypesForNonLargeArrays;
      if (!String.IsNullOrEmpty(SafeTypesFileName))
      {
        cfg_file.WriteLine("safe-types-filename=" + SafeTypesFileName);
      }

      string SafeTypes = SettingsManager.Instance.Settings.SafeTypes;
      if (!String.IsNullOrEmpty(SafeTypes))
      {
        cfg_file.WriteLine("disabled-safe-types-groups=" + SafeTypes);
      }

      cfg_file.WriteLine();
      cfg_file.WriteLine("vcprojectdir=" + 
        APIWrapper.BaseProjectItemObject_GetProjectDir(projectItem));
      cfg_file.WriteLine("vcinstalldir=" + VCInstallDir);

      string Platform = APIWrapper.BaseProjectItemObject_GetPlatformName(projectItem);
      cfg_file.WriteLine("platform=" + Platform);
      //-------------
      string CompilationParams = String.Empty;

      // The generated compiler parameters are traced in full.
      using (new TraceGuard("GenerateCompilerCommandLine", TraceEventType.Information))
      {
        CompilationParams = APIWrapper.BaseProjectItemObject_GetCompilationParams(
          projectItem, Platform, IFileName, preprocessor);

        TraceGuard.TraceMessage(
          TestMarkers.GenerateCompilerCommandLine + "GenerateCompilerCommandLine: Return value is",
          TraceEventType.Information);
        TraceGuard.TraceMessage(TestMarkers.GenerateCompilerCommandLine + CompilationParams, 
          TraceEventType.Information);
      }
      //-------------
      if (IsDefaultCharUnsigned(FileConfiguration) ||
          CompilationParams.Contains("/J") ||
          CompilationParams.Contains("-J") ||
          CompilationParams.Contains("-funsigned-char"))
      {
        // Unsigned char comes from the configuration or from the flags /J, -J or -funsigned-char
        // found anywhere in the parameters.
        cfg_file.WriteLine("funsigned-char= true");
      }

      cfg_file.WriteLine("cl-params=" + CompilationParams);
      //-------------
      int CLanguageIndex = -1;
      int CppLanguageIndex = -1;

      // The last language switch wins. For example, in "/TP ... /TC " the C index is larger, so
      // the file is C. Each switch must appear exactly as searched, including the trailing space
      // where one is given.
      if (preprocessor == PreprocessorEnum.VisualCPP)
      {
        CLanguageIndex = CompilationParams.LastIndexOf("/TC ");
        CppLanguageIndex = CompilationParams.LastIndexOf("/TP ");
      }
      else if (preprocessor == PreprocessorEnum.Clang)
      {
        CLanguageIndex = CompilationParams.LastIndexOf("-x c ");
        CppLanguageIndex = CompilationParams.LastIndexOf("-x c++");
      }

      bool IsCLanguage = false;

      // The indices are equal only when neither switch was found and both are -1. In that case
      // only a lowercase .c extension selects C.
      if (CLanguageIndex == CppLanguageIndex)
      {
        IsCLanguage = Path.GetExtension(SourceFileName) == ".c";
      }
      else
      {
        IsCLanguage = CLanguageIndex > CppLanguageIndex;
      }

      if (!IsCLanguage)
      {
        // Everything that is not C is analysed as C++03.
        cfg_file.WriteLine("language = C++03");
      }
      else
      {
        cfg_file.WriteLine("language = C");
      }
      //-------------
      cfg_file.WriteLine("analyzer-db-file= " + AnalyzerDBFile);
      cfg_file.WriteLine("stage=inprogress");
      cfg_file.WriteLine("remove-intermediate-files=" +
        (SettingsManager.Instance.Settings.RemoveIntermediateFiles ? "yes" : "no"));

      if (preprocessor == PreprocessorEnum.VisualCPP)
      {
        cfg_file.WriteLine("preprocessor= visualcpp");
      }
      else if (preprocessor == PreprocessorEnum.Clang)
      {
        cfg_file.WriteLine("preprocessor= clang");
      }
      else
      {
        cfg_file.WriteLine("preprocessor= unknown");
      }

      cfg_file.Close();
      }//End using(cfg_file)

      return CommandLine;
    }

    string GenerateINameForCpp(object projectItem)
    {
      string result = APIWrapper.BaseProjectItemObject_GetSourceFileName(projectItem);

      int DotIndex = result.LastIndexOf('.');
      result = result.Remove(DotIndex, result.Length - DotIndex);

      FileInfo FileInfo = new FileInfo(result);

      result = APIWrapper.BaseProjectItemObject_GetProjectDir(projectItem) +
        Path.DirectorySeparatorChar + FileInfo.Name + ".i";
      return result;
    }

    bool NeedCreateCfgFiles(object projectItem)
    {
      // Only sources that exist on disk are analysed.
      string FileName = APIWrapper.BaseProjectItemObject_GetSourceFileName(projectItem);

      if (File.Exists(FileName))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// We need to check each excluded file mask and see, whether
    /// this mask can be applied to the fileName. 
    /// If so, return true.
    /// </summary>
    bool NeedExcludeFileByFileAndDirMasks(string fileName)
    {
      using (TraceGuard Guard = 
        new TraceGuard(MethodInfo.GetCurrentMethod().Name, fileName, TraceEventType.Verbose))
      //-------------
      {

      // File masks are tested against the file name only, and path masks against the whole
      // normalised path. The first match returns true.
      bool result = false;

      try
      {
        // An empty name is never excluded.
        if (String.IsNullOrEmpty(fileName))
        {
          result = false;

          return result;
        }
        fileName = Utility.NormalizePath(fileName);

        foreach (string fileMask in SettingsManager.Instance.Settings.FileMasks)
        {
          string normFileMask = Utility.NormalizePath(fileMask);
          string plainFileName = Path.GetFileName(fileName);

          if (!String.IsNullOrEmpty(normFileMask))
          {
            // A plain mask acts as a prefix, so stdafx excludes both StdAfx.cpp and stdafx2.cpp.
            if (!Utility.IsMask(normFileMask) && plainFileName.StartsWith(
              normFileMask, StringComparison.InvariantCultureIgnoreCase))
            {
              result = true;
              return result;
            }

            // A wildcard mask such as *.h must match the whole file name.
            if (FitsMask(plainFileName, normFileMask))
            {
              result = true;
              return result;
            }
          }
        }

        foreach (string fileMask in SettingsManager.Instance.Settings.PathMasks)
        {
          string normFileMask = Utility.NormalizePath(fileMask);

          if (!String.IsNullOrEmpty(normFileMask))
          {
            // A plain path mask matches as a prefix of the full path.
            if (!Utility.IsMask(normFileMask) && fileName.StartsWith(
              normFileMask, StringComparison.InvariantCultureIgnoreCase))
            {
              result = true;
              return result;
            }

            // Every path mask is also tried wrapped in stars, so thirdparty matches
            // C:\src\thirdparty\x.cpp anywhere in the path.
            if (FitsMask(fileName, "*" + normFileMask + "*"))
            {
              result = true;
              return result;
            }
          }
        }

        result = false;
        return result;
      }
      catch (Exception Exception)
      {
        throw Exception;
      }
      finally
      {
        // Traced on every exit, including the early returns.
        TraceGuard.TraceMessage(
          TestMarkers.NeedExcludeFileByFileAndDirMasks + "NeedExcludeFileByFileAndDirMasks: returning with value", 
          TraceEventType.Verbose);

        TraceGuard.TraceMessage(TestMarkers.NeedExcludeFileByFileAndDirMasks + result.ToString(), TraceEventType.Verbose);
      }
      }//End using(Guard)
    }

    bool SourceFileModified(string name, DateTime DeltaTime)
    {
      try
      {
        // Returns true when the last write time is at or after the cutoff. A path that is too
        // long, or any other failure, counts as not modified, so the file is left out.
        FileInfo FileNameInfo = new FileInfo(name);
        //----------
        DateTime LastModificationTime = 
          File.GetLastWriteTime(FileNameInfo.FullName);
        if (DeltaTime.CompareTo(LastModificationTime) <= 0)
        {
          return true;
        }

        return false;
      }
      catch (PathTooLongException)
      {
        return false;
      }
      catch (Exception Exception)
      {
        Utility.LogMessageFromExtension(String.Empty, Exception.Message, string.Empty);
        return false;
      }
    }

    bool FitsMask(string fileName, string fileMask)
    {
      if (string.IsNullOrEmpty(fileMask))
      {
        return false;
      }

      // A nonzero result from PathMatchSpec counts as a match, and an empty mask never matches.
      return Win32.PathMatchSpec(fileName, fileMask) != 0;
    }
    //---------------------
    void CleanupImpl(string iFilename, string cfgFilename, string cmdFilename,
                 string clcmdFilename, string clcfgFilename)
    {
      // A delete that throws stops the remaining deletes in that attempt, which is why Cleanup
      // repeats the whole sequence.
      File.Delete(iFilename);
      File.Delete(cfgFilename);
      File.Delete(cmdFilename);
      File.Delete(clcmdFilename);
      File.Delete(clcfgFilename);
    }
    //---------------------
    void Cleanup(string iFilename, string cfgFilename, 
                 string cmdFilename, string clcmdFilename,
                 string clcfgFilename)
    {
      try
      {
        // Retries once after 500 ms; a second failure is ignored and the files are left in place.
        CleanupImpl(iFilename, cfgFilename, cmdFilename, clcmdFilename, clcfgFilename);
      }
      catch (Exception)
      {
        Thread.Sleep(500);

        try
        {
          CleanupImpl(iFilename, cfgFilename, cmdFilename, clcmdFilename, clcfgFilename);
        }
        catch (Exception)
        {

        }
      }
    }
    //------------------------
    bool IsDirectoryMask(string fileMask)
    {
      // A mask counts as a directory mask if it contains a backslash, slash or colon.
      return fileMask.Contains("\\") ||
             fileMask.Contains("/") ||
             fileMask.Contains(":");
    }

    string GenerateCfgNameForCpp(object projectItem)
    {
      // A name without ^ just gets .<app name>.cfg appended to the full source path.
      string result = APIWrapper.BaseProjectItemObject_GetSourceFileName(projectItem);

      const string UnderscoreCharacterString = "^";

      if (!result.Contains(UnderscoreCharacterString)) /// Normal names
      {
        result = result + "." + Utility.GetAppName() + ".cfg";
        return result;
      }
      /// We have no choice but to remove '^' if it is present.
      FileInfo FileInfo = new FileInfo(result);

      // A ^ in the directory is rejected with an exception. PrepareAndLaunchThreadForProjectItem
      // retries it once and then lets ProcessFiles report it.
      if (FileInfo.DirectoryName.Contains(UnderscoreCharacterString))
      {
        string Message = 
          String.Format(Resources.IncorrectCharacterInDirectory, FileInfo.DirectoryName);
        throw new Exception(Message);
      }

      string FileName = FileInfo.Name;

      // In the file name each ^ becomes _, so C:\src\a^b.cpp gives C:\src\a_b.cpp.<app name>.cfg.
      if (FileName.Contains(UnderscoreCharacterString))
      {
        FileName = FileName.Replace(UnderscoreCharacterString, "_");
      }

      string currDir = FileInfo.DirectoryName;

      // Ensures exactly one separator between the directory and the file name.
      if (!(currDir.EndsWith(@"\") || currDir.EndsWith(@"/")))
      { currDir += @"\"; }

      string FullTempFileName = currDir + FileName;

      return FullTempFileName + "." + Utility.GetAppName() + ".cfg";
    }

    string GenerateCmdFilename(object projectItem)
    {
      string result = 
        APIWrapper.BaseProjectItemObject_GetSourceFileName(projectItem);

      // The cmd file sits beside the source, so a.cpp gives a.cpp.<app name>.cmd.
      result = result + "." + Utility.GetAppName() + ".cmd";
      return result;
    }

    string GenerateCLcmdFilename(object projectItem)
    {
      string result = 
        APIWrapper.BaseProjectItemObject_GetSourceFileName(projectItem);

      // The .cl.cmd and .cl.cfg names are only generated here and deleted by Cleanup.
      result = result + ".cl.cmd";
      return result;
    }

    string GenerateCLcfgFilename(object projectItem)
    {
      string result = APIWrapper.BaseProjectItemObject_GetSourceFileName(projectItem);

      result = result + ".cl.cfg";
      return result;
    }

    #region ProcessErrors

    void ProcessAnalyzerOutput(string fileName, 
                               string projectName,
                               string strStandardError, 
                               string strStandardOutput,
                               bool LargeFileMode)
    {
      // Turns one analyzer run's captured text into ErrorInfo entries and adds them to the error
      // list in a single update.
      using (TraceGuard Guard = 
        new TraceGuard(
              MethodInfo.GetCurrentMethod().Name, 
              "Number of lines in stdout: " + 
              strStandardOutput.Split(Environment.NewLine.ToCharArray()).Length.ToString(), 
              TraceEventType.Information
        ))
      //------------------
      {

      // Both streams must be present; a task whose output was never captured adds nothing.
      if (strStandardError == null || strStandardOutput == null)
      {
        return;
      }

      // Splitting on \n alone leaves a trailing \r on lines that ended in CRLF, which is why the
      // comparisons below include \r.
      char separator = '\n';
      string[] stderrs = strStandardError.Split(separator);
      string[] stdouts = strStandardOutput.Split(separator);

      List<string> strs = new List<String>();

      for (int i = 0; i < stderrs.Length; ++i)
      {
        string stderr = stderrs[i];

        // Sharing-violation lines are dropped from stderr; all other stderr lines are parsed like
        // output.
        if ( ! stderr.Contains("The process cannot access the file because it is "
             + "being used by another process")
        )
        {
          strs.Add(stderrs[i]);
        }
      }

      for (int i = 0; i < stdouts.Length; ++i)
      {
        string stdout = stdouts[i];

        if (!String.IsNullOrEmpty(fileName))
        {
          FileInfo FileInfo = new FileInfo(fileName);

          // Skips the line that only echoes the source file name, either by itself or as a full
          // path with a colon in either slash style, and the compiler banner lines.
          if ((FileInfo.Name + "\r" == stdout) ||
              (FileInfo.FullName.ToLower() + ":\r" == stdout.ToLower()) ||
              (FileInfo.FullName.ToLower() + ":\r" == stdout.ToLower().Replace('/', '\\')) ||
              (stdout.Contains("Embarcadero C++") && stdout.Contains("Win") &&
               stdout.Contains("Copyright (c)")) ||
              (stdout.Contains("CodeGear C++") && stdout.Contains("Win") &&
               stdout.Contains("Copyright (c)"))
          )
          {
            continue;
          }
        }

        // Lines containing " warning D9" are never parsed.
        if (!stdout.Contains(" warning D9"))
        {
          strs.Add(stdout);
        }
      }

      List<ErrorInfo> errorInfos = new List<ErrorInfo>();

      foreach (string mes in strs)
      {
        if (!String.IsNullOrEmpty(mes))
        {
          // Lines that GetErrorInfo cannot parse come back as null and are skipped.
          ErrorInfo ei = Utility.GetErrorInfo(mes, fileName, projectName);

          if (ei != null)
          {
            // A message is kept when loading a raw log, when its code starts with V0 in any case,
            // or when the file it reports is not excluded by the masks.
            if ( LargeFileMode || 
                 ei.ErrorCode.StartsWith("v0", 
                 StringComparison.InvariantCultureIgnoreCase) ||
                 ( ! NeedExcludeFileByFileAndDirMasks(ei.FileName) )
            )
            {
                errorInfos.Add(ei);
            }
          }
        }
      }
      
      // All entries from this run reach the list in one call.
      DynamicErrorList.Instance.UpdateEVBENORErrorList(errorInfos);
      TraceGuard.TraceMessage(
        TestMarkers.ProcessAnalyzerOutput + "ProcessAnalyzerOutput: number of messages in DataTable is " +
        DynamicErrorList.Instance.m_Errors_Table.Rows.Count.ToString(),
        TraceEventType.Information);
      //---------------
      }//End using Guard
      //---------------
    }

    void ProcessUnparsedOutput(object StdOut)
    {
      using (TraceGuard Guard = 
        new TraceGuard(
              MethodInfo.GetCurrentMethod().Name, 
              TraceEventType.Information
        ))
      //------------------
      {
      try
      {
        // Runs on OutputParsingThread and replaces the error list with messages parsed from a raw
        // output file. The text goes to ProcessAnalyzerOutput in portions of 30000 lines so that
        // no single string grows too large.
        byte[] UnparsedBytes = StdOut as byte[];
      
        if (UnparsedBytes == null) 
        {
          return;
        }
        //-------------------------
        DynamicErrorList.Instance.ClearErrorList();
        
        // Binds the list to its data source if that was not done yet.
        if (DynamicErrorList.Instance.EVBENORErrorList.DataSource == null)
        {
          DynamicErrorList.Instance.SetListDataBinding();
        }
        //-------------------------
        int Prev = 0;
        int Cur;
        int LinesCount = 0;
        const int PortionSize = 30000;
        // Starts at 7.5 million characters with a hard limit of 15 million. A portion longer than
        // that throws and is reported by the catch below.
        StringBuilder SB = new StringBuilder(7500000, 15000000);

        for (Cur = 0; Cur < UnparsedBytes.Length; ++Cur)
        {
          if (UnparsedBytes[Cur] == (byte)'\n')
          {
            // Copies the bytes from the previous newline up to this one. Prev is set to the
            // newline itself, so each copied line after the first starts with its '\n' and the
            // joined text keeps its line breaks.
            char[] Str = new char[Cur - Prev];
            Array.Copy(UnparsedBytes, Prev, Str, 0, Cur-Prev);
            SB.Append(Str);
            
            Prev = Cur;

            LinesCount += 1;
          }
          
          // Every 30000 lines the portion is parsed with LargeFileMode on, so exclusion masks are
          // not applied, and then the builder is reset.
          if (LinesCount == PortionSize)
          {
            ProcessAnalyzerOutput(String.Empty, String.Empty,
                                    String.Empty, SB.ToString(), true);
            SB.Length = 0;
            LinesCount = 0;
          }
        }

        // The bytes after the last '\n' are the last line of a file that does not end with one.
        char[] Rest = new char[UnparsedBytes.Length - Prev];
        Array.Copy(UnparsedBytes, Prev, Rest, 0, Rest.Length);
        SB.Append(Rest);

        // The last portion is parsed the same way, even when it holds fewer lines.
        ProcessAnalyzerOutput(String.Empty, String.Empty, String.Empty, SB.ToString(), true);
        //------
        DynamicErrorList.Instance.LogModified = false;
        //------
        TraceGuard.TraceMessage(
          TestMarkers.ProcessAnalyzerOutput + "ProcessUnparsedOutput: number of messages in DataTable is " +
          DynamicErrorList.Instance.m_Errors_Table.Rows.Count.ToString(),
          TraceEventType.Information);
        //------
      }
      catch(Exception Exception)
      {
        Utility.ProcessInternalError(Exception, APIWrapper.GetProjectGroupFilename());
      }
      }//End using(Guard)
    }
    #endregion ProcessErrors

    /// <summary>
    /// For each project database used in the run, runs the analyzer's finish stage synchronously on
    /// this thread, deletes the database, and parses that stage's output under the project name
    /// with no source file.
    /// </summary>
    private void EVBENORFinishKey()
    {
      foreach (string CurKey in AnalyzerDBFiles.Keys)
      {
        string CurValue = (string)(AnalyzerDBFiles[CurKey]);

        // A throwaway task only collects this stage's output and exit code.
        ThreadTask td = new ThreadTask();

        string cmdLineFinish =
          "--analyzer-db-file " + "\"" + CurValue + "\"" + 
          " --stage finish";

        RunObmeRixExe(cmdLineFinish, td);

        try
        {
          // A database that cannot be deleted is left behind silently.
          File.Delete(CurValue);
        }
        catch (Exception)
        {

        }

        string fileName = string.Empty;
        string projectName = CurKey;

        ProcessAnalyzerOutput(fileName, projectName, td.strStandardError, td.strStandardOutput, false);
      }
      // The databases are deleted: the next run starts new ones and finishes only its own.
      AnalyzerDBFiles.Clear();
    }

    private void SetAppTerminalStatus(bool RunFromCommandLine, int NumberOfProcessedFiles)
    {
      // Flags new messages when the window is hidden, in the same way the main loop does after
      // each file.
      if ((!ProcessingEngine.EVBENORWindowIsVisible) &&
                (DynamicErrorList.Instance.EVBENORErrorList.Rows.Count > 1) )
              {
                ProcessingEngine.HasNewMessages = true;
                APIWrapper.UpdateEVBENORWindowPaneTitleAndIconForNewMessages();
              }
              //--------------------
              if (DynamicErrorList.Instance != null)
              {
                // One file, or an incremental start, leaves the log unmodified. More than one file
                // marks it modified, and zero files leaves the flag as it was.
                if (NumberOfProcessedFiles == 1 || StartedAsIncremental)
                {
                  DynamicErrorList.Instance.LogModified = false;
                }
                else
                if (NumberOfProcessedFiles > 1)
                {
                  DynamicErrorList.Instance.LogModified = true;
                }
                //--------------------
                DynamicErrorList.Instance.CurrentLogFile = String.Empty;
              }
              //--------------------
              DynamicErrorList.Instance.tray_EVBENOR.Visible = false;
              // The balloon appears only when the setting is on, messages exist, and the run is
              // neither from the command line nor a GUI test with the window hidden.
              if (SettingsManager.Instance.Settings.ShowEVBENORTrayIcon )
              {
                if (DynamicErrorList.Instance != null &&
                    DynamicErrorList.Instance.EVBENORErrorList.Rows.Count > 1 &&
                    !RunFromCommandLine && 
                    !Utility.GUITestMode &&
                    !ProcessingEngine.EVBENORWindowIsVisible
                )
                {
                  string MessagesInEVBENORWindow = String.Empty;

                  // The message count is rows minus one, so two rows give the single-message text
                  // and 11 rows give 10 messages.
                  if (DynamicErrorList.Instance.EVBENORErrorList.Rows.Count == 2)
                  {
                    MessagesInEVBENORWindow = 
                      Resources.NominalCaption + " " + 
                      Resources.NewMessagesInEVBENORWindow_one;
                  }
                  else
                  {
                    MessagesInEVBENORWindow =
                        Resources.NominalCaption + " " +
                          String.Format(Resources.NewMessagesInEVBENORWindow, 
                            DynamicErrorList.Instance.EVBENORErrorList.Rows.Count - 1);
                  }
               
                  DynamicErrorList.Instance.tray_EVBENOR.Visible = true;
                  DynamicErrorList.Instance.tray_EVBENOR.Text =
                    Resources.EVBENORTrayTooltip;
                  // Shows a warning balloon for 1000 ms with the message count as its title.
                  DynamicErrorList.Instance.tray_EVBENOR.ShowBalloonTip(1000,
                    MessagesInEVBENORWindow, Resources.EVBENORTrayMessage, ToolTipIcon.Warning);
                }
              }

              // Clears the header set at the end of every finished run.
              CppHeadersInCurrentRun.Clear();
    
    }
    //-----------------
    public enum LogModificationCheckType
    {
      /// <summary>
      /// Selects the question in LogModificationCheck. YesNoGeneral offers Cancel, OnShutwown asks
      /// yes or no, and OnIncremental asks only after an incremental start.
      /// </summary>
      YesNoGeneral = 0,
      OnShutwown = 1,
      OnIncremental = 2
    }
    
    public void LoadLog(string param)
    {
      try
      {
        // Without an error list there is nothing to load into.
        if (DynamicErrorList.Instance == null)
        {
          return;
        }

        string logFileName = String.Empty;
        bool RawFormat = false;

        // Without a parameter, the user is offered to save a modified log and then picks the file.
        // With a parameter, the path is loaded as an XML log without asking.
        if (String.IsNullOrEmpty(param))
        {
          if (!LogModificationCheck(
                      LogModificationCheckType.YesNoGeneral))
                  {
                    return;
                  }

          OpenFileDialog openFileDialog1 = new OpenFileDialog();
          openFileDialog1.AddExtension = true;
          openFileDialog1.DefaultExt = "plog";
          openFileDialog1.Filter = Utility.Filter +
                                    "|Unparsed output (*.*)|*.*";

          // The dialog starts in the last log directory, or in the project group directory if no
          // log has been opened.
          if (SettingsManager.Instance.Settings.UseSolutionFolderAsInitial)
          {
            if (String.IsNullOrEmpty(DynamicErrorList.Instance.CurrentLogDirectory))
            {
              openFileDialog1.InitialDirectory = APIWrapper.GetProjectGroupDirectory();
            }
            else
            {
              openFileDialog1.InitialDirectory = 
                DynamicErrorList.Instance.CurrentLogDirectory;
            }
          }

          if (openFileDialog1.ShowDialog() != DialogResult.OK) { return; }

          logFileName = openFileDialog1.FileName;

          // Any extension other than .plog, compared ignoring case, is read as raw analyzer
          // output.
          if (!Path.GetExtension(logFileName).Equals(".plog", 
              StringComparison.InvariantCultureIgnoreCase))
          {
            RawFormat = true;
          }
        }
        else
        {
          logFileName = param;
          RawFormat = false;
        }
        //------------------
        if (!RawFormat)
        {
          // The XML log loads on a separate STA thread. A raw file is read fully into memory here
          // and parsed on OutputParsingThread.
          Utility.RunCommandInThreadWithParam(
                      new ParameterizedThreadStart(DynamicErrorList.Instance.LoadXMLLog),
                      logFileName, false, ApartmentState.STA);
        }
        else
        {
          byte[] UnparsedBytes = File.ReadAllBytes(logFileName);
          OutputParsingThread = new Thread(new ParameterizedThreadStart(ProcessUnparsedOutput));
          OutputParsingThread.Start(UnparsedBytes);      
        }
      }
      catch (Exception Exception)
      {
        Utility.ProcessInternalError(Exception, APIWrapper.GetProjectGroupFilename());
      }

    }

    public void SaveLog(string param)
    {
      // If the tool window has not created DynamicErrorList yet, the window is brought to the
      // front and this thread polls every second, with no time limit, until the instance exists.
      if (DynamicErrorList.Instance == null)
      {
        /// if user selected "open log" in the combo box from Save button
        APIWrapper.BringEVBENORToolWindowToFront();

        while (DynamicErrorList.Instance == null) 
        { Thread.Sleep(1000); }
      }

      DynamicErrorList.Instance.SaveXMLLog(param);
    }

    public void SaveCurrentLog()
    {
      // Passes an empty path while no instance exists, and the current log file otherwise.
      if (DynamicErrorList.Instance == null)
      {
        SaveLog(String.Empty);
        return;
      }
      SaveLog(DynamicErrorList.Instance.CurrentLogFile);
    }

    public bool LogModificationCheck(LogModificationCheckType mode)
    {
      // Returns false only when the user cancels, which tells the caller to abort. An unmodified
      // log, or no error list, returns true without asking.
      if (DynamicErrorList.Instance != null)
      {
        if (DynamicErrorList.Instance.LogModified && !Instance.StartedAsIncremental)
        {
          // Yes saves before continuing, and No continues without saving.
          if (mode == LogModificationCheckType.YesNoGeneral)
          {
            DialogResult answer = Utility.QuestionMessageWithCancel(Resources.SaveModifiedLog);
            //------------
            if (answer == DialogResult.Cancel)
            {
              return false;
            }
            //------------
            if (answer == DialogResult.Yes)
            {
              SaveCurrentLog();
            }
          }

          if (mode == LogModificationCheckType.OnShutwown)
          {
            if (Utility.QuestionMessage(Resources.SaveModifiedLog) == DialogResult.Yes)
            {
              SaveCurrentLog();
            }
          }
        }
        else
        if (DynamicErrorList.Instance.LogModified && 
            mode == LogModificationCheckType.OnIncremental)
        {
          // Reached only for a modified log after an incremental start, because the first branch
          // handles every other modified case. Cancel re-enables incremental analysis through the
          // temporary switch and aborts.
          DialogResult result = Utility.QuestionMessageWithTitle(
            Resources.SaveModifiedLogIncremental, Resources.IncrementalStarting);

          //---------------
          if (result == DialogResult.Yes)
          {
            SaveCurrentLog();
          }
          else if (result == DialogResult.Cancel)
          {
            APIWrapper.TemporaryDisableIncrementalAnalysis(
              IncrementalTempSwitch.Enable);
            return false;
          }
          //---------------
        }
      }
      return true;
    }

    ApplicationUpdate LoadSiteFile()
    {
      // Returns the update description deserialized from the configured address, or null on any
      // failure. Network errors are silent, and other errors are shown in a message box.
      ApplicationUpdate ret = new ApplicationUpdate();

      XmlSerializer serializer = null;
      try
      {
        // If the serializer cannot be built it stays null, so the Deserialize call below fails
        // into the general catch.
        serializer = new XmlSerializer(typeof(ApplicationUpdate));
      }
      catch (Exception)
      {
      }

      try
      {
        using (WebClient myNet = new WebClient())
        using (Stream stream = myNet.OpenRead(SettingsManager.Instance.Settings.UpdateSiteAddress))
          ret = (ApplicationUpdate)serializer.Deserialize(stream);
      }
      catch (WebException)
      {
        ret = null;
      }
      catch (Exception exception)
      {
        MessageBox.Show(exception.Message, "EVBENOR-Studio Updater", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        ret = null;
      }

      return ret;
    }

    Version GetSiteVersion()
    {
      Version ver = GetCurrentVersion();

      ApplicationUpdate update = LoadSiteFile();
      
      // Null means the site could not be read.
      if (update == null)
      {
        return null;
      }

      if (update.CompatibilityVersion != "1")
      {
        // Обновление уже выше, чем эта программа понимает. 
        // отвечаем, что у вас установлена текущая версия
        return ver;
      }

      // The site's version string is parsed exactly as it is.
      string sver = update.Version;
      ver = new Version(sver);

      return ver;
    }

    static public Version GetCurrentVersion()
    {
      return new Version(VersionInfo.Current);
    }

    string VersionToString(Version v)
    {
      string text = string.Empty;

      // Build is -1 for two-part versions, and the minor part always has two digits. For example,
      // 3.5 gives 3.05 and 3.5.120 gives 3.05.120.
      if (v.Build == -1)
      {
        text = v.Major.ToString() + "." + v.Minor.ToString("00");
      }
      else
      {
        text =
          v.Major.ToString() + "." + v.Minor.ToString("00") + "." +
          v.Build.ToString();
      }

      return text;
    }

    public bool NeedUpdate(bool CheckFromMenu)
    {
      // Automatic checks need the setting turned on and run once per instance. A menu check always
      // runs and reports its outcome.
      if (!CheckFromMenu)
      {
        if (!SettingsManager.Instance.Settings.CheckForNewVersions)
        {
          return false;
        }

        if (this.AlreadyUpdateChecked)
        {
          return false;
        }
      }

      AlreadyUpdateChecked = true;

      Version Current = GetCurrentVersion();
      Version Site = GetSiteVersion();

      // Null means the site could not be read; only a menu check reports that.
      if (Site == null)
      {
        if (CheckFromMenu)
        {
          Utility.InformationMessage(Resources.NoConnectionFound);
        }
        return false;
      }

      if (Current < Site)
      {
        string question = "You have EVBENOR-Studio " + VersionToString(Current) +
          " installed. Do you want to download and install EVBENOR-Studio " +
          VersionToString(Site) + "?";

        if (Utility.InformationMessageYesNo(question) == DialogResult.Yes)
        {
          string updaterName = @"EVBENOR-Studio-Updater.exe";

          string updaterPath =Utility.GetModuleDirectory() + Path.DirectorySeparatorChar
                          + updaterName;
          string tempUpdaterPath = Path.GetTempPath() +
            Path.DirectorySeparatorChar + updaterName;
          // The updater is copied to the temp folder, overwriting any earlier copy, and started
          // from there without waiting for it.
          File.Copy(updaterPath, tempUpdaterPath, true);

          Process updaterProcess = new Process();
          updaterProcess.StartInfo.FileName = tempUpdaterPath;
          updaterProcess.Start();

          // True tells the caller that an update was started.
          return true;
        }
      }
      else if (CheckFromMenu)
      {
        Utility.InformationMessage(Resources.NoNeedForUpdate);

        return false;
      }

      return false;
    }
    //-------------------
    string ParseCheckSolutionParam(string param, int i)
    {
      // Expects 3 to 5 pipe-separated fields, platform|configuration|log|list|preprocessor, after
      // quotes and spaces are trimmed from both ends.
      string BufString = param;

      BufString = BufString.Trim(new char[] { '"', ' ' });

      string[] SplitStr = BufString.Split(new char[] { '|' });

      if (SplitStr == null) { return String.Empty; }

      // For x64|Release|out.plog, index 3 is past the end and yields an empty string with no
      // message. Any other field count, or an index outside 0 to 4, shows the error message and
      // yields an empty string.
      if ( (SplitStr.Length == 3) || (SplitStr.Length == 4)
        || (SplitStr.Length == 5) ) 
      {
        if (i >= 0 && i < 5)
        {
          if ((i + 1) > SplitStr.Length)
          { return String.Empty; }

          string Field = SplitStr[i];
          Field = Field.Trim();

          return Field;
        }
      }

      Utility.InformationMessage(
        Resources.IncorrectParametersForCheckSolution);

      return String.Empty;
    }

    public string GetPlatformFromParam(string param)
    {
      return ParseCheckSolutionParam(param, 0);
    }

    public string GetConfigurationFromParam(string param)
    {
      return ParseCheckSolutionParam(param, 1);
    }

    public string GetExternalFileListPath(string param)
    {
      // The external list path is field 3 and may be absent.
      return ParseCheckSolutionParam(param, 3);
    }

    public PreprocessorEnum GetPreprocessorFromParam(string param)
    {
      // Field 4 names the preprocessor, ignoring case. Empty or unknown values fall back to the
      // configured default, and Dual is another name for VisualCPPAfterClang.
      string PrepValue = ParseCheckSolutionParam(param, 4);
      
      PreprocessorEnum Result = SettingsManager.Instance.Settings.Preprocessor;

      if ( String.IsNullOrEmpty(PrepValue) ) 
      { 
        return Result;
      }

      if ( PrepValue.Equals("Clang", StringComparison.CurrentCultureIgnoreCase) )
      {
        return PreprocessorEnum.Clang;
      }

      if (PrepValue.Equals("VisualCPP", StringComparison.CurrentCultureIgnoreCase) )
      {
        return PreprocessorEnum.VisualCPP;  
      }

      if (PrepValue.Equals("VisualCPPAfterClang", StringComparison.CurrentCultureIgnoreCase) ||
          PrepValue.Equals("Dual", StringComparison.InvariantCultureIgnoreCase))
      {
        return PreprocessorEnum.VisualCPPAfterClang;
      }

      return Result; 
    }
    //-------------------
    public string GetLogFileFromParam(string param)
    {
      // The log file is field 2, which is always present when the parameter is valid.
      return ParseCheckSolutionParam(param, 2);
    }
    //------------------
    #endregion Public methods
  }
}
