/*
 * Keeps the analyzer's messages in a DataTable and shows them in a SourceGrid through View_Main,
 * whose RowFilter string is rebuilt from the settings, the toolbar buttons and the quick-filter
 * text whenever any of them changes. Public entry points marshal onto the control's thread through
 * RunOnUIThread; some wait for it and some don't. A report is the DataSet that holds both tables,
 * written as XML; loading reads into fresh tables of the same shape and then copies rows across on
 * the UI thread. Message actions turn a row into an ErrorInfo and reach the IDE through
 * APIWrapper, and trial clicks persist in the current user's registry.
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
using System.Windows.Forms;
using Microsoft.Win32;
using SourceGrid;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Models;
using DataGrid = SourceGrid.DataGrid;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The analyzer's error list: a grid of messages over a DataTable, a toolbar of filters, the tray
    /// icon of incremental runs, and the actions on a message (open its line, mark it as a false
    /// alarm, add a TODO, send it to an external tool). It also reads and writes reports (.plog).
    /// The engine calls it from worker threads; every change of the table and the controls is
    /// carried out on the control's own thread.
    /// </summary>
    public partial class DynamicErrorList : UserControl
    {
        /// <summary>The most recently created error list.</summary>
        public static DynamicErrorList Instance;

        /// <summary>All messages; primary key Line + Message + File.</summary>
        public DataTable m_Errors_Table;

        /// <summary>The filtered view of m_Errors_Table that the grid shows.</summary>
        public DataView View_Main;

        /// <summary>
        /// Holds the solution entry of the report: after SetCurrentSolutionPath one row of path and
        /// IDE version; loading a report copies every row the report holds.
        /// </summary>
        private DataTable m_SolutionPath_Table;

        /// <summary>Both tables; a report (.plog) is this DataSet written as XML.</summary>
        private DataSet m_LogDataSet;

        /// <summary>
        /// Root name of the report's DataSet; LoadPlog gives the DataSet it reads into the same
        /// name as the one that is written.
        /// </summary>
        private const string LogDataSetName = "EVBENOR-Studio_Log";

        /// <summary>Trial clicks a new installation starts with.</summary>
        private const int TrialClicksInitial = 50;

        /// <summary>
        /// Registry key under the current user's hive where the remaining trial clicks persist
        /// between sessions.
        /// </summary>
        private const string TrialRegistryKey = @"Software\BelraVex\EVBENOR-Studio";
        /// <summary>
        /// Read by LoadTrialClicks only when it holds an integer; written as a DWORD by
        /// SpendTrialClick.
        /// </summary>
        private const string TrialRegistryValue = "TrialClicksRemaining";

        /// <summary>
        /// Number the next added message gets in the Order column. It starts at 1, goes back to 1
        /// in ClearErrorList and becomes the highest loaded number plus one after LoadPlog. It
        /// grows only after a row is really added, so skipped duplicates leave no gaps.
        /// </summary>
        private int m_NextOrder = 1;
        /// <summary>
        /// Volatile because the flag can be read or written from threads other than the control's;
        /// mark, favourite and trial changes set it, while a save or load clears it.
        /// </summary>
        private volatile bool m_LogModified;
        /// <summary>
        /// Empty while no report has been saved or loaded; the setter turns null into empty.
        /// </summary>
        private string m_CurrentLogFile = string.Empty;
        /// <summary>
        /// Kept apart from the file so that a bare file name without a folder leaves the last known
        /// folder in place.
        /// </summary>
        private string m_CurrentLogDirectory = string.Empty;
        /// <summary>
        /// Set only through CurrentState, which refuses null and subscribes to its status changes.
        /// </summary>
        private WindowStatus currentState;
        /// <summary>
        /// Never below zero: LoadTrialClicks clamps the stored value and SpendTrialClick decrements
        /// only while it is above zero.
        /// </summary>
        private int m_TrialClicksRemaining;

        /// <summary>
        /// While true, FilterButton_CheckedChanged returns at once, so buttons checked in code
        /// neither save settings nor refilter once per button.
        /// </summary>
        private bool m_UpdatingButtons;
        /// <summary>
        /// While true, OptionsPanel_Changed ignores the change events that come from showing the
        /// settings in the panel, so they are not written straight back.
        /// </summary>
        private bool m_UpdatingOptions;
        /// <summary>
        /// While true, Column_WidthChanged does not store widths, so building the columns does not
        /// save settings.
        /// </summary>
        private bool m_CreatingColumns;

        /// <summary>Files already tested against the "don't check" masks, and those that matched.</summary>
        private readonly HashSet<string> m_CheckedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Subset of m_CheckedFiles: the files that matched a "don't check" mask. Both sets ignore
        /// case, and BuildSuppressionFilter hides the messages of every file in this one.
        /// </summary>
        private readonly HashSet<string> m_ExcludedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Message counts per filter button, as last computed (see UpdateCounters).</summary>
        private int m_FailsCount, m_L1Count, m_L2Count, m_L3Count, m_FACount;

        /// <summary>
        /// Animation frames made from the strip resource; loaded on the first animation and kept
        /// for later runs.
        /// </summary>
        private readonly List<Icon> m_TrayFrames = new List<Icon>();
        /// <summary>
        /// Index into m_TrayFrames of the frame shown last; reset to 0 when an animation starts.
        /// </summary>
        private int m_TrayFrame;
        /// <summary>
        /// Icon shown while no run animates; the tooltip text goes with it.
        /// </summary>
        private Icon m_TrayIcon;
        /// <summary>
        /// Icon shown by the animation timer while TrayPauseFlag is set.
        /// </summary>
        private Icon m_TrayPausedIcon;

        /// <summary>
        /// Captions of the five counting buttons as the designer set them, captured before any
        /// count is shown. ShowCount rewrites Text from this caption; without it the counts would
        /// pile up, as in "L1: 3: 4".
        /// </summary>
        private readonly Dictionary<ToolStripButton, string> m_ButtonCaptions = new Dictionary<ToolStripButton, string>();

        /// <summary>Pause request from the tray menu; the engine waits while it is set.</summary>
        public volatile bool TrayPauseFlag;

        /// <summary>Abort request from the tray menu or the incremental switch.</summary>
        public volatile bool TrayAbortFlag;

        /// <summary>
        /// The order of these calls matters: the captions captured by SetImagesAndTexts must exist
        /// before the first ApplyFilters reaches ShowCount, and the columns must exist before the
        /// grid is bound.
        /// </summary>
        public DynamicErrorList()
        {
            // Set before anything else; Dispose clears it only while it still refers to this
            // control.
            Instance = this;
            InitializeComponent();

            // Before a handle exists, RunOnUIThread runs its delegate at once, so the binding and
            // filter steps below complete inside the constructor.
            CreateLogTables();
            SetImagesAndTexts();
            CreateColumns();
            HookEvents();
            // Reads the stored clicks before binding, so trial rows are judged against the real
            // count from the start.
            LoadTrialClicks();

            // Binding runs ApplyFilters, which needs the captions, the columns and View_Main to be
            // in place.
            SetListDataBinding();
            // Restores the toolbar state from the settings and filters again with the restored
            // buttons.
            SetInitialToolstripButtonsCheckState();
            // Fills the options panel and sets the Project column and the trial counter from the
            // settings.
            RefreshOptionsPanel();
        }

        #region Properties

        /// <summary>The window frame's status helper; each status change repaints the control.</summary>
        public WindowStatus CurrentState
        {
            get { return currentState; }
            set
            {
                // A null state is refused before anything is changed, so the old state stays in
                // place.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                currentState = value;
                // Every assignment subscribes RefreshValues to the new state's StatusChange event.
                currentState.StatusChange += new EventHandler<EventArgs>(RefreshValues);
                // Repaints once at once so the control shows the new state without waiting for its
                // first change.
                RefreshValues(this, null);
            }
        }

        /// <summary>True when the messages differ from the report they were last saved to or loaded from.</summary>
        public bool LogModified
        {
            get { return m_LogModified; }
            set { m_LogModified = value; }
        }

        /// <summary>The report the messages were last saved to or loaded from; empty for none.</summary>
        public string CurrentLogFile
        {
            get { return m_CurrentLogFile; }
            set
            {
                // Null becomes empty so callers can test Length without a null check.
                m_CurrentLogFile = value ?? string.Empty;
                if (m_CurrentLogFile.Length != 0)
                {
                    // For "C:\logs\run.plog" the folder becomes "C:\logs"; for "run.plog" it is
                    // empty and the previous folder stays.
                    string directory = Path.GetDirectoryName(m_CurrentLogFile);
                    if (!string.IsNullOrEmpty(directory))
                        m_CurrentLogDirectory = directory;
                }
            }
        }

        /// <summary>The folder of the last report saved or loaded; the report dialogs start there.</summary>
        public string CurrentLogDirectory
        {
            get { return m_CurrentLogDirectory; }
            set { m_CurrentLogDirectory = value ?? string.Empty; }
        }

        /// <summary>
        /// Trial messages the user may still open. While it is above zero an unregistered analyzer
        /// reports trial messages with their place; opening one spends a click.
        /// </summary>
        public int TrialClicksRemaining
        {
            get { return m_TrialClicksRemaining; }
        }

        /// <summary>True while any field of the quick filter holds text.</summary>
        public bool QuickFilterEnabled
        {
            get
            {
                // Text made only of blanks counts as empty, just as QuickFilterClause drops blank
                // parts.
                return toolStripTextBox_FilterCodes.Text.Trim().Length != 0 ||
                    toolStripTextBox_FilterMessages.Text.Trim().Length != 0 ||
                    toolStripTextBox_FilterFiles.Text.Trim().Length != 0 ||
                    toolStripTextBox_FilterProjects.Text.Trim().Length != 0;
            }
        }

        /// <summary>
        /// The external tool's command line for the message chosen last, with every placeholder but
        /// %comment filled in; the report window supplies the comment.
        /// </summary>
        public string ExternalToolCommandLineWithUnformattedComment { get; private set; }

        /// <summary>The external tool's executable, checked to exist.</summary>
        public string ExternalToolVerifiedPath { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Common.CreateEVBENORDataTable defines the columns and the primary key of the message
        /// table and the layout of the solution table.
        /// </summary>
        private void CreateLogTables()
        {
            m_Errors_Table = new DataTable();
            m_SolutionPath_Table = new DataTable();
            View_Main = new DataView();
            Common.CreateEVBENORDataTable(m_Errors_Table, m_SolutionPath_Table, View_Main);
            // View_Main is tied to the message table explicitly, so the grid sees every row that
            // is added or removed.
            View_Main.Table = m_Errors_Table;

            // The DataSet owns both tables, so a single WriteXml writes the messages and the
            // solution entry together.
            m_LogDataSet = new DataSet(LogDataSetName);
            m_LogDataSet.Tables.Add(m_Errors_Table);
            m_LogDataSet.Tables.Add(m_SolutionPath_Table);
        }

        private void SetImagesAndTexts()
        {
            // The toolbar gets its own renderer; the drop-down of the quick filter is given a
            // stock one below.
            EVBENORToolStrip.Renderer = new EVBENORToolStripRenderer();
            // The quick-filter drop-down is painted plainly (the toolbar renderer paints only the
            // background of the toolbar itself).
            toolStripDropDown_QuickFilter.DropDown.Renderer = new ToolStripProfessionalRenderer();

            toolstrip_Fails.Image = Resources.Icon_Error;
            toolstrip_L1Warnings.Image = Resources.Icon_L1;
            toolstrip_L2Warnings.Image = Resources.Icon_L2;
            toolstrip_L3Warnings.Image = Resources.Icon_L3;
            toolStripButton_GA.Image = Resources.Icon_GA;
            toolStripButton_64.Image = Resources.Icon_64;
            toolStripButton_MP.Image = Resources.Icon_MP;
            toolStripButton_FA.Image = Resources.Icon_FAlarm;
            toolStripDropDown_QuickFilter.Image = Resources.FunnelB;
            toolStripButton_PrevMsg.Image = Resources.Icon_PrevMsg;
            toolStripButton_NextMsg.Image = Resources.Icon_NextMsg;
            toolStripButton_Search.Image = Resources.SearchIcon;
            toolStripButton_Options.Image = Resources.options;

            // SetToolTip and SetText leave the designer's text in place when a resource string is
            // empty.
            SetToolTip(toolStripButton_GA, Resources.GeneralAnalysis);
            SetToolTip(toolStripButton_64, Resources.Garsanor);
            SetToolTip(toolStripButton_MP, Resources.VivaMP);
            SetText(toolStripLabel_FilterCodes, Resources.FilterCodes);
            SetText(toolStripLabel_FilterMessages, Resources.FilterMessages);
            SetText(toolStripLabel_FilterFiles, Resources.FilterFiles);
            SetText(toolStripLabel_FilterProjects, Resources.FilterProjects);

            menuItem_Copy.Image = Resources.Icon_Copy;
            menuItem_MarkFalseAlarm.Image = Resources.Icon_FAlarm_add;
            menuItem_RemoveFalseAlarm.Image = Resources.Icon_FACheck;
            menuItem_HideCode.Image = Resources.supression;
            menuItem_Search.Image = Resources.SearchIcon;

            // Runs before the first ShowCount, while Text still holds the designer's captions
            // "Fails", "L1", "L2", "L3" and "FA".
            foreach (ToolStripButton button in new ToolStripButton[] {
                toolstrip_Fails, toolstrip_L1Warnings, toolstrip_L2Warnings, toolstrip_L3Warnings, toolStripButton_FA })
            {
                m_ButtonCaptions[button] = button.Text;
            }

            // The plain icon is kept so TrayAnimationSet can restore it after a run.
            m_TrayIcon = Resources.Package;
            m_TrayPausedIcon = Resources.Package_red;
            tray_EVBENOR.Icon = m_TrayIcon;
            SetTrayText(Resources.EVBENORTrayTooltip);
            SetText(trayMenuItem_Pause, Resources.EVBENORTrayPauseAnalysis);

            // The combo holds the enum values themselves, so RefreshOptionsPanel can select the
            // saved level by value and OptionsPanel_Changed can read it back by cast.
            foreach (IncrementalDepthLevels level in Enum.GetValues(typeof(IncrementalDepthLevels)))
                comboBox_IncrementalDepth.Items.Add(level);
        }

        private static void SetText(ToolStripItem item, string text)
        {
            // Empty or null text leaves the item's current text unchanged.
            if (!string.IsNullOrEmpty(text))
                item.Text = text;
        }

        private static void SetToolTip(ToolStripItem item, string text)
        {
            // Empty or null text leaves the current tooltip unchanged.
            if (!string.IsNullOrEmpty(text))
                item.ToolTipText = text;
        }

        /// <summary>
        /// The grid's columns, in the order of the first nine table columns (the tooltip model picks
        /// its text by that index). Widths come from Settings.ColumnStates.
        /// </summary>
        private void CreateColumns()
        {
            // Set in a try so that an exception while building the columns still clears it.
            m_CreatingColumns = true;
            try
            {
                // Saved widths; AddColumn ignores a width of zero or less and keeps the grid's
                // default.
                ColumnStates widths = SettingsManager.Instance.Settings.ColumnStates;
                // One controller instance serves every column, so double click and click behave
                // the same in any cell of a row.
                ErrorRowController rowController = new ErrorRowController(this);

                // The favourite column shows an image instead of its value; its header gets a
                // separate image model.
                DataGridColumn favIcon = AddColumn(DataColumnNames.ErrorListFavIcon, string.Empty, widths.FavIcon,
                    new EVBENORImageModel(DataColumnNames.ErrorListFavIcon), rowController);
                favIcon.HeaderCell.Model.AddModel(new EVBENORImageModel(DataColumnNames.HeaderFavIcon));

                AddColumn(DataColumnNames.ErrorListLevel, string.Empty, widths.Level,
                    new EVBENORImageModel(DataColumnNames.ErrorListLevel), rowController);
                // Order, code and message columns show their values as text, with only the shared
                // tooltip model added.
                AddColumn(DataColumnNames.ErrorListOrder, "#", widths.Order, null, rowController);
                AddColumn(DataColumnNames.ErrorListErrorCode, "Code", widths.ErrorCode, null, rowController);
                AddColumn(DataColumnNames.ErrorListMessage, "Message", widths.Message, null, rowController);
                DataGridColumn project = AddColumn(DataColumnNames.ErrorListProject, "Project", widths.Project, null, rowController);
                // The Project column starts hidden or shown as the settings say; SetColumnVisible
                // changes it later.
                project.Visible = widths.Project_IsVisible;
                AddColumn(DataColumnNames.ErrorListShortFile, "File", widths.ShortFile, null, rowController);

                // The line cell shows the trial text for trial rows, see
                // TrialLineNumberValueModel.
                DataGridColumn line = AddColumn(DataColumnNames.ErrorListLine, "Line", widths.Line,
                    new TrialLineNumberValueModel(EVBENORErrorList), rowController);
                // A hand cursor over line cells, since a click there can open the list of further
                // places.
                line.DataCell.Controller.AddController(new ListboxLinkedCellMouseCursorController(Cursors.Hand, false));

                DataGridColumn falseAlarm = AddColumn(DataColumnNames.ErrorListFalseAlarm, string.Empty, widths.FalseAlarm,
                    new EVBENORImageModel(DataColumnNames.ErrorListFalseAlarm), rowController);
                // The header of the false-alarm column also gets its own image model.
                falseAlarm.HeaderCell.Model.AddModel(new EVBENORImageModel(DataColumnNames.HeaderFalseAlarm));
            }
            finally
            {
                m_CreatingColumns = false;
            }
        }

        /// <summary>
        /// Every cell gets the optional model first, then the shared tooltip model, then the row
        /// controller.
        /// </summary>
        private DataGridColumn AddColumn(string name, string caption, int width, IModel model, IController controller)
        {
            SourceGrid.Cells.Cell cell = new SourceGrid.Cells.Cell();
            if (model != null)
                cell.Model.AddModel(model);
            cell.Model.AddModel(EVBENORToolTipModel.Default);
            cell.Controller.AddController(controller);

            // The name is the data property the column binds to; SetColumnVisible and
            // Column_WidthChanged find columns by this PropertyName.
            DataGridColumn column = EVBENORErrorList.Columns.Add(name, caption, cell);
            // Zero or a negative saved width keeps the grid's default width.
            if (width > 0)
                column.Width = width;
            // Hooked after the saved width is set, so that assignment is not saved back.
            column.WidthChanged += new EventHandler(Column_WidthChanged);
            return column;
        }

        private void HookEvents()
        {
            // The options button is one of the filter buttons, so its state is stored in the same
            // setting and handled by the same handler.
            foreach (ToolStripButton button in FilterButtons())
                button.CheckedChanged += new EventHandler(FilterButton_CheckedChanged);

            // Every key typed in a quick-filter field refilters at once.
            toolStripTextBox_FilterCodes.TextChanged += new EventHandler(QuickFilter_TextChanged);
            toolStripTextBox_FilterMessages.TextChanged += new EventHandler(QuickFilter_TextChanged);
            toolStripTextBox_FilterFiles.TextChanged += new EventHandler(QuickFilter_TextChanged);
            toolStripTextBox_FilterProjects.TextChanged += new EventHandler(QuickFilter_TextChanged);
            toolStripMenuItem_RemoveAllFilters.Click += new EventHandler(RemoveAllFilters_Click);

            // The anonymous handlers route the buttons and menu items to the methods that do the
            // work.
            toolStripButton_PrevMsg.Click += delegate { CycleMessage(false); };
            toolStripButton_NextMsg.Click += delegate { CycleMessage(true); };
            toolStripButton_Search.Click += delegate { APIWrapper.OpenEVBENORSearchWindow(); };

            checkBox_TrayIcon.CheckedChanged += new EventHandler(OptionsPanel_Changed);
            checkBox_SaveAfterMark.CheckedChanged += new EventHandler(OptionsPanel_Changed);
            checkBox_ProjectColumn.CheckedChanged += new EventHandler(OptionsPanel_Changed);
            comboBox_IncrementalDepth.SelectedIndexChanged += new EventHandler(OptionsPanel_Changed);

            // The row menu enables its items just before it opens, from the selection at that
            // moment.
            contextMenuStrip_Rows.Opening += new System.ComponentModel.CancelEventHandler(RowsMenu_Opening);
            menuItem_Copy.Click += delegate { CopySelectedMessages(); };
            menuItem_MarkFalseAlarm.Click += delegate { MarkSelectedMessages(ProcessLineCommand.Insert); };
            menuItem_RemoveFalseAlarm.Click += delegate { MarkSelectedMessages(ProcessLineCommand.Remove); };
            menuItem_AddTODO.Click += delegate { AddTODOForSelectedMessage(); };
            menuItem_ExternalTool.Click += delegate { SendSelectedMessageToExternalTool(); };
            menuItem_HideCode.Click += delegate { HideSelectedMessageCode(); };
            menuItem_DontCheckFile.Click += delegate { DontCheckSelectedMessageFile(); };
            menuItem_NavigateToID.Click += delegate { NavigateToID(); };
            menuItem_Search.Click += delegate { APIWrapper.OpenEVBENORSearchWindow(); };

            trayMenuItem_Pause.Click += new EventHandler(TrayPause_Click);
            trayMenuItem_Abort.Click += new EventHandler(TrayAbort_Click);
            // A double click on the icon and a click on its balloon both bring the tool window to
            // the front.
            tray_EVBENOR.DoubleClick += new EventHandler(Tray_Activated);
            tray_EVBENOR.BalloonTipClicked += new EventHandler(Tray_Activated);
            // The timer's interval is set by the designer; each tick advances the animation or
            // shows the paused icon.
            timer_TrayAnimation.Tick += new EventHandler(TrayAnimation_Tick);
        }

        #endregion

        #region Threading

        /// <summary>
        /// Runs <paramref name="action"/> on the control's thread. With <paramref name="wait"/> the
        /// caller waits for it, but gives up when the IDE is shutting down, since the UI thread may
        /// then be waiting for the caller.
        /// </summary>
        private void RunOnUIThread(MethodInvoker action, bool wait)
        {
            // Without a handle there is nothing to invoke through, so the action runs on the
            // calling thread; this is the case during construction. On the control's own thread it
            // also runs inline.
            if (!IsHandleCreated || !InvokeRequired)
            {
                action();
                return;
            }

            // BeginInvoke queues the action on the control's thread, so the caller is never
            // blocked while waiting is off.
            IAsyncResult result = BeginInvoke(action);
            if (!wait)
                return;

            // Waits in steps of 100 ms rather than in EndInvoke, so that a disposed control or an
            // IDE shutdown can end the wait. In that case EndInvoke is skipped, the action may run
            // later or never, and any exception it throws does not reach the caller.
            while (!result.AsyncWaitHandle.WaitOne(100))
            {
                if (IsDisposed || IDEShuttingDown())
                    return;
            }
            // EndInvoke completes the call and passes on to the caller an exception thrown by the
            // action on the UI thread.
            EndInvoke(result);
        }

        /// <summary>True while the IDE shuts down; an IDE layer not (or no longer) set up counts as running.</summary>
        private static bool IDEShuttingDown()
        {
            try
            {
                // Asked on every polling step of RunOnUIThread while it waits.
                return APIWrapper.IDEWantsShutDown();
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException from an IDE layer that is not set up counts as running,
                // so the waiting goes on.
                return false;
            }
        }

        void RefreshValues(object sender, EventArgs arguments)
        {
            // Does not wait, so a status change on another thread never blocks on the UI thread.
            RunOnUIThread(delegate { Invalidate(true); }, false);
        }

        #endregion

        #region Messages

        /// <summary>
        /// Adds analyzer messages. A message already in the list (same line, text and file) is
        /// skipped. Trial messages keep their place only while trial clicks remain.
        /// </summary>
        public void UpdateEVBENORErrorList(List<ErrorInfo> errorInfos)
        {
            // Null or empty input returns without marshalling at all.
            if (errorInfos == null || errorInfos.Count == 0)
                return;
            // Waits, so the messages are in the table before the caller goes on, unless the wait
            // is given up at IDE shutdown.
            RunOnUIThread(delegate { AddErrorInfos(errorInfos); }, true);
        }

        private void AddErrorInfos(List<ErrorInfo> errorInfos)
        {
            // Set when a new file matches a "don't check" mask, which means the row filter itself
            // must change.
            bool excludedFileAdded = false;

            foreach (ErrorInfo ei in errorInfos)
            {
                // Null entries in the list are skipped.
                if (ei == null)
                    continue;

                // Null file and message become empty, so the key lookup below and the stored
                // values agree.
                string file = ei.FileName ?? string.Empty;
                string message = ei.Message ?? string.Empty;

                // The primary key is Line, Message, File in that order; a message already stored
                // with the same three values is skipped without using up a number.
                if (m_Errors_Table.Rows.Find(new object[] { ei.LineNumber, message, file }) != null)
                    continue;

                // Read before the row is added; m_NextOrder moves on only if the add succeeds.
                int order = m_NextOrder;
                // A trial message loses its place only when no trial clicks are left at the time
                // it arrives.
                bool hidePlace = ei.TrialMode && m_TrialClicksRemaining <= 0;

                // Each column is set explicitly by its index, so every column has a value of its
                // own type.
                DataRow row = m_Errors_Table.NewRow();
                row[TableIndexes.FavIcon] = false;
                row[TableIndexes.Level] = ei.Level;
                // The Order column holds the number shown in the "#" column and searched for by
                // NavigateToID.
                row[TableIndexes.Order] = order;
                row[TableIndexes.ErrorCode] = ei.ErrorCode ?? string.Empty;
                row[TableIndexes.Message] = message;
                // Null project names are stored as empty, so the quick filter on projects compares
                // text.
                row[TableIndexes.Project] = ei.ProjectName ?? string.Empty;
                // A trial message whose place may not be shown keeps its number instead of its
                // file; the file tooltip then tells that the trial points are spent.
                row[TableIndexes.ShortFile] = hidePlace ? (Resources.TrialFileNameMsg ?? string.Empty) : ShortFileName(file);
                // The line number is part of the key, so it is stored unchanged even for hidden
                // places.
                row[TableIndexes.Line] = ei.LineNumber;
                row[TableIndexes.FalseAlarm] = ei.FalseAlarmMark;
                // With the place hidden, message 12 stores "12" here instead of its path;
                // IsTrialPlaceHidden recognises such rows by File equal to the text of Order.
                row[TableIndexes.File] = hidePlace ? order.ToString() : file;
                row[TableIndexes.CodePrev] = ei.CodePrev;
                row[TableIndexes.CodeCurrent] = ei.CodeCurrent;
                row[TableIndexes.CodeNext] = ei.CodeNext;
                row[TableIndexes.Trial] = ei.TrialMode;
                // Stored as an integer so BuildButtonsFilter can compare it with numbers in NOT
                // IN.
                row[TableIndexes.Analyzer] = (int)ei.AnalyzerType;
                // Further places of the message; ShowLineExtension splits this text into menu
                // entries.
                row[TableIndexes.LineExtension] = ei.LineNumberExtension ?? string.Empty;

                // Rows.Add enforces the primary key; a row rejected here is skipped and its number
                // is not used up.
                try
                {
                    // Adding the row updates View_Main at once, so the grid shows it if the
                    // current filter lets it through.
                    m_Errors_Table.Rows.Add(row);
                }
                catch (ConstraintException)
                {
                    // Same key as a row added moments ago.
                    continue;
                }
                // Incremented only here, after a successful add, so numbers stay consecutive.
                m_NextOrder++;

                // m_CheckedFiles.Add returns false for a file seen before, so each file is tested
                // against the masks once. Hidden places are skipped because File then holds only a
                // number.
                if (file.Length != 0 && !hidePlace && m_CheckedFiles.Add(file) && FileMatchesDontCheckMasks(file))
                {
                    m_ExcludedFiles.Add(file);
                    excludedFileAdded = true;
                }
            }

            // A newly excluded file changes the row filter and needs a full ApplyFilters;
            // otherwise the view already filters the new rows itself, and only the counts on the
            // buttons change.
            if (excludedFileAdded)
                ApplyFilters();
            else
                UpdateCounters(BuildSuppressionFilter());
        }

        /// <summary>Removes every message (the solution entry of the report stays).</summary>
        public void ClearErrorList()
        {
            // Waits, so the list is empty by the time the caller starts a new run.
            RunOnUIThread(delegate
            {
                // The selection is reset first, so the grid holds no positions of rows that are
                // about to be removed.
                EVBENORErrorList.Selection.ResetSelection(false);
                m_Errors_Table.Rows.Clear();
                // Numbering starts again at 1 for the next messages.
                m_NextOrder = 1;
                // Both file caches are emptied, so the files of the next run are tested against
                // the masks afresh.
                m_CheckedFiles.Clear();
                m_ExcludedFiles.Clear();
                ApplyFilters();
            }, true);
        }

        /// <summary>Binds the grid to View_Main.</summary>
        public void SetListDataBinding()
        {
            RunOnUIThread(delegate
            {
                // View_Main, not the table, is the source, so the row filter decides what the grid
                // shows.
                EVBENORErrorList.DataSource = View_Main;
                // Filters and button counts are brought up to date with the new binding.
                ApplyFilters();
            }, true);
        }

        /// <summary>
        /// Records the analysed solution (or project group) and the IDE version in the report;
        /// the launcher uses them to reopen the report in the right IDE.
        /// </summary>
        public void SetCurrentSolutionPath(string path, string ideVersion)
        {
            RunOnUIThread(delegate
            {
                // At most one solution entry: the old one is removed before the new row is added.
                m_SolutionPath_Table.Rows.Clear();
                // Values are given by position: path first, IDE version second; null becomes
                // empty.
                m_SolutionPath_Table.Rows.Add(path ?? string.Empty, ideVersion ?? string.Empty);
            }, true);
        }

        private static string ShortFileName(string file)
        {
            // Null or empty gives empty, so callers can test Length.
            if (string.IsNullOrEmpty(file))
                return string.Empty;
            // Both kinds of separator count: "C:\src/a/b.cpp" gives "b.cpp"; a path ending in a
            // separator gives empty.
            int slash = file.LastIndexOfAny(new char[] { '\\', '/' });
            return slash < 0 ? file : file.Substring(slash + 1);
        }

        #endregion

        #region Reports

        /// <summary>
        /// Writes the messages and the solution entry as DataSet XML (with its schema). An empty
        /// path asks for one, except in a command-line run, which then writes nothing.
        /// </summary>
        public void SaveXMLLog(string fileName)
        {
            // Runs on the UI thread because the save dialog needs it, and waits until the report
            // is written or the dialog is cancelled.
            RunOnUIThread(delegate { SaveXMLLogCore(fileName); }, true);
        }

        private void SaveXMLLogCore(string fileName)
        {
            // The given name goes through Utility.TrimFileName; a null or empty name leads to the
            // dialog below.
            string file = string.IsNullOrEmpty(fileName) ? string.Empty : Utility.TrimFileName(fileName);

            if (file.Length == 0)
            {
                // A command-line run has nobody to ask.
                if (ProcessingEngine.Instance.RunFromCommandLine)
                    return;
                // The dialog is disposed when it closes, whether or not a file was chosen.
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.AddExtension = true;
                    dialog.DefaultExt = "plog";
                    dialog.Filter = Utility.Filter;
                    dialog.OverwritePrompt = true;
                    // The dialog starts in InitialLogDirectory and suggests DefaultLogName.
                    dialog.InitialDirectory = InitialLogDirectory();
                    dialog.FileName = DefaultLogName();
                    // Cancelling returns at once and leaves CurrentLogFile and LogModified
                    // unchanged.
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    file = dialog.FileName;
                }
            }

            try
            {
                // The schema is written into the report, but LoadPlog reads with IgnoreSchema and
                // relies on its own table definitions.
                m_LogDataSet.WriteXml(file, XmlWriteMode.WriteSchema);
            }
            catch (Exception e)
            {
                // File-system failures (path, access, format, permission) are shown with the
                // save-error text.
                if (e is IOException || e is UnauthorizedAccessException || e is ArgumentException ||
                    e is NotSupportedException || e is System.Security.SecurityException)
                {
                    Utility.ErrorMessage(Resources.LogSaveError + " " + file + Environment.NewLine + e.Message,
                        Utility.GetAppName());
                    return;
                }
                // Failures of the data or XML writing are shown with their own text.
                if (e is DataException || e is System.Xml.XmlException || e is InvalidOperationException)
                {
                    Utility.ErrorMessage(Resources.UnableToWriteXML + " " + file + Environment.NewLine + e.Message,
                        Utility.GetAppName());
                    return;
                }
                // Any other exception is rethrown; through EndInvoke in RunOnUIThread it reaches
                // the caller of SaveXMLLog.
                throw;
            }

            // Only a successful write updates the current report and clears the modified flag.
            CurrentLogFile = file;
            LogModified = false;
        }

        private string InitialLogDirectory()
        {
            // With the setting off, an empty folder lets the dialog use its own default.
            if (!SettingsManager.Instance.Settings.UseSolutionFolderAsInitial)
                return string.Empty;
            // The folder of the last report comes first, then the folder of the project group.
            if (!string.IsNullOrEmpty(CurrentLogDirectory))
                return CurrentLogDirectory;
            return APIWrapper.GetProjectGroupDirectory();
        }

        private string DefaultLogName()
        {
            // The last report's name is suggested again, for example "run.plog".
            if (!string.IsNullOrEmpty(CurrentLogFile))
                return Path.GetFileName(CurrentLogFile);
            // Otherwise the solution's name with the .plog extension: "Game.sln" gives
            // "Game.plog"; no solution gives an empty suggestion.
            string solution = APIWrapper.GetProjectGroupFilename();
            if (string.IsNullOrEmpty(solution))
                return string.Empty;
            return Path.GetFileNameWithoutExtension(solution) + ".plog";
        }

        /// <summary>
        /// Loads a report (.plog, DataSet XML) into the list; runs as a ParameterizedThreadStart.
        /// The parameter is the file name, or an object[] whose first item is the file name.
        /// </summary>
        public void LoadXMLLog(object fileName)
        {
            string file = null;
            // The thread start may pass the name alone or inside an object array.
            object[] parameters = fileName as object[];
            if (parameters != null)
            {
                // An empty array, or a first item that is not a string, leaves file null and
                // nothing is loaded.
                if (parameters.Length > 0)
                    file = parameters[0] as string;
            }
            else
            {
                file = fileName as string;
            }

            if (string.IsNullOrEmpty(file))
                return;
            // The name goes through Utility.TrimFileName before it is read.
            file = Utility.TrimFileName(file);

            try
            {
                // Every exception of the load, whether from reading the XML or from the copy on
                // the UI thread, ends up in the message below.
                LoadPlog(file);
            }
            catch (Exception e)
            {
                // The list is left as the failure found it; CurrentLogFile changes only at the end
                // of a complete load.
                Utility.ErrorMessage(Resources.LogLoadError + file + Environment.NewLine + e.Message,
                    Utility.GetAppName());
            }
        }

        private void LoadPlog(string file)
        {
            // The report is read on the calling thread into tables of the same shape, then copied.
            DataTable errors = new DataTable();
            // Both tables get the columns and key of the live tables, so ItemArray can be copied
            // position for position.
            DataTable solutionPath = new DataTable();
            Common.CreateEVBENORDataTable(errors, solutionPath, new DataView());
            DataSet dataSet = new DataSet(LogDataSetName);
            dataSet.Tables.Add(errors);
            dataSet.Tables.Add(solutionPath);
            // IgnoreSchema reads the data into the tables built above and drops what does not fit
            // their columns.
            dataSet.ReadXml(file, XmlReadMode.IgnoreSchema);

            // Only the copy runs on the UI thread, and the caller waits for it.
            RunOnUIThread(delegate
            {
                // The old selection would refer to rows that are about to be removed.
                EVBENORErrorList.Selection.ResetSelection(false);
                // BeginLoadData turns off notifications, index upkeep and constraints during the
                // copy; EndLoadData checks the constraints again and throws on duplicate keys.
                m_Errors_Table.BeginLoadData();
                try
                {
                    m_Errors_Table.Rows.Clear();
                    // Set first so FillMissingValues numbers rows without an Order after all the
                    // loaded ones: with 3 rows it starts at 4.
                    m_NextOrder = errors.Rows.Count + 1;
                    int maxOrder = 0;
                    foreach (DataRow source in errors.Rows)
                    {
                        DataRow row = m_Errors_Table.NewRow();
                        // Copied by position; both tables come from CreateEVBENORDataTable, so the
                        // columns line up.
                        row.ItemArray = source.ItemArray;
                        // Nulls are replaced before the row is added, so the cast of Order below
                        // never meets DBNull.
                        FillMissingValues(row);
                        m_Errors_Table.Rows.Add(row);
                        maxOrder = Math.Max(maxOrder, (int)row[TableIndexes.Order]);
                    }
                    // Rows numbered 5 and 7 and one without a number (given 4) give maxOrder 7, so
                    // the next new message is number 8.
                    m_NextOrder = maxOrder + 1;
                }
                finally
                {
                    // In the finally block, so notifications come back even when the copy fails.
                    m_Errors_Table.EndLoadData();
                }

                // The report's solution entry replaces the current one.
                m_SolutionPath_Table.Rows.Clear();
                foreach (DataRow source in solutionPath.Rows)
                    m_SolutionPath_Table.Rows.Add(source.ItemArray);

                // The loaded rows name different files, so the mask results are worked out again
                // before filtering.
                RecheckExcludedFiles();
                ApplyFilters();
                // Set after the copy, so a failed load leaves the previous report name.
                CurrentLogFile = file;
                LogModified = false;
            }, true);
        }

        /// <summary>
        /// Values a report may lack (an element left out) get their neutral value, so every value
        /// column holds its type.
        /// </summary>
        private void FillMissingValues(DataRow row)
        {
            // One default per column position, so the array must follow the table's column order
            // and types: bools for flags, uint for level and hashes, int for order and analyzer,
            // empty strings for text.
            object[] defaults = new object[] {
                false, 0u, 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, false,
                string.Empty, 0u, 0u, 0u, false, (int)AnalyzerType.Unknown, string.Empty };
            // Stops at the shorter of the array and the column list.
            for (int i = 0; i < defaults.Length && i < m_Errors_Table.Columns.Count; i++)
            {
                // A missing Order gets the next free number instead of 0, so loaded rows keep
                // unique numbers.
                if (row.IsNull(i))
                    row[i] = i == TableIndexes.Order ? m_NextOrder++ : defaults[i];
            }
        }

        #endregion

        #region Filters

        private ToolStripButton[] FilterButtons()
        {
            // Every button whose state is stored in Settings.UncheckedButtons, including the
            // options button.
            return new ToolStripButton[] {
                toolstrip_Fails, toolstrip_L1Warnings, toolstrip_L2Warnings, toolstrip_L3Warnings,
                toolStripButton_GA, toolStripButton_OP, toolStripButton_64, toolStripButton_MP,
                toolStripButton_FA, toolStripButton_Options };
        }

        /// <summary>
        /// Checks every toolbar button except those named in Settings.UncheckedButtons, shows the
        /// options panel if its button is checked, and filters the list accordingly.
        /// </summary>
        public void SetInitialToolstripButtonsCheckState()
        {
            RunOnUIThread(delegate
            {
                // The setting is a list of button names separated by spaces: "toolStripButton_OP
                // toolStripButton_Options " turns OP and the options panel off and every other
                // button on.
                string uncheckedButtons = SettingsManager.Instance.Settings.UncheckedButtons ?? string.Empty;
                List<string> names = new List<string>(uncheckedButtons.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

                // Suppresses the per-button handler, so the restore neither saves settings back
                // nor refilters once per button.
                m_UpdatingButtons = true;
                try
                {
                    foreach (ToolStripButton button in FilterButtons())
                        button.Checked = !names.Contains(button.Name);
                }
                finally
                {
                    // Cleared in finally, so a failing button does not leave the handler silenced.
                    m_UpdatingButtons = false;
                }

                // The panel follows its button here, since the handler was silenced above.
                panel_Options.Visible = toolStripButton_Options.Checked;
                // One filter pass for all the restored buttons.
                ApplyFilters();
            }, false);
        }

        private void FilterButton_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored while SetInitialToolstripButtonsCheckState sets the buttons.
            if (m_UpdatingButtons)
                return;

            ToolStripButton button = (ToolStripButton)sender;
            // Every user change is saved right away.
            StoreButtonState(button);

            // The options button only shows or hides the panel; the message filter does not depend
            // on it.
            if (button == toolStripButton_Options)
            {
                panel_Options.Visible = button.Checked;
                // The panel is refreshed when it opens, so it shows settings changed elsewhere
                // meanwhile.
                if (button.Checked)
                    RefreshOptionsPanel();
            }
            else
            {
                ApplyFilters();
            }
            // In GUI test mode the new state is written out for the test.
            DumpTestData();
        }

        /// <summary>Keeps Settings.UncheckedButtons in step with the button and saves the settings.</summary>
        private void StoreButtonState(ToolStripButton button)
        {
            ApplicationSettings settings = SettingsManager.Instance.Settings;
            List<string> names = new List<string>((settings.UncheckedButtons ?? string.Empty).Split(
                new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            // Removing first and adding only when unchecked keeps each name at most once.
            names.Remove(button.Name);
            if (!button.Checked)
                names.Add(button.Name);

            // Joined with a trailing space, as SetInitialToolstripButtonsCheckState and this
            // method both split on spaces and drop empty parts.
            StringBuilder uncheckedButtons = new StringBuilder();
            foreach (string name in names)
                uncheckedButtons.Append(name).Append(' ');
            settings.UncheckedButtons = uncheckedButtons.ToString();
            SaveSettings();
        }

        private static void SaveSettings()
        {
            // SaveSettings is called with an empty argument.
            try
            {
                SettingsManager.Instance.Save(string.Empty);
            }
            catch (Exception e)
            {
                // A failed save is reported as an internal error and not thrown, so the change in
                // the window still takes effect.
                Utility.ProcessInternalError(e);
            }
        }

        /// <summary>
        /// Shows the levels the setting names before an incremental run; other buttons keep their
        /// state.
        /// </summary>
        public void SetIncrementalAnalysisDepth(IncrementalDepthLevels depth)
        {
            // With this setting the level buttons keep whatever state they have.
            if (depth == IncrementalDepthLevels.Preserve_Current_Levels)
                return;

            // Waits, so the levels are set before the incremental run adds its messages.
            RunOnUIThread(delegate
            {
                // Setting Checked runs FilterButton_CheckedChanged, which stores the state.
                toolstrip_L1Warnings.Checked = true;
                // Show_Level1_and_Level2 turns L2 on and L3 off; Show_All_Levels turns both on;
                // any other value turns both off, leaving L1 alone.
                toolstrip_L2Warnings.Checked = depth == IncrementalDepthLevels.Show_Level1_and_Level2 ||
                    depth == IncrementalDepthLevels.Show_All_Levels;
                toolstrip_L3Warnings.Checked = depth == IncrementalDepthLevels.Show_All_Levels;
                // Run once more because the handler does nothing for buttons whose state did not
                // change.
                ApplyFilters();
            }, true);
        }

        /// <summary>Applies changed settings (disabled codes, message filters, file masks) to the list.</summary>
        public void RefreshErrorList()
        {
            // Does not wait; the caller may be on any thread.
            RunOnUIThread(delegate
            {
                // Changed file masks may exclude or readmit files already in the list.
                RecheckExcludedFiles();
                ApplyFilters();
                // Repaints the grid as well, since disabled codes may also change how cells look.
                EVBENORErrorList.Refresh();
            }, false);
        }

        private void RecheckExcludedFiles()
        {
            // Both sets start again, so files no longer matching a mask come back.
            m_CheckedFiles.Clear();
            m_ExcludedFiles.Clear();
            foreach (DataRow row in m_Errors_Table.Rows)
            {
                // Every distinct value of the File column is tested once; empty values are
                // skipped.
                string file = row[TableIndexes.File] as string;
                if (string.IsNullOrEmpty(file) || !m_CheckedFiles.Add(file))
                    continue;
                if (FileMatchesDontCheckMasks(file))
                    m_ExcludedFiles.Add(file);
            }
        }

        /// <summary>Sets View_Main.RowFilter from the settings, the toolbar and the quick filter.</summary>
        private void ApplyFilters()
        {
            // Guards against calls before CreateLogTables has made the view.
            if (View_Main == null)
                return;

            // Kept apart because the counts use the suppression part alone.
            string suppression = BuildSuppressionFilter();
            string filter = CombineFilters(suppression, BuildButtonsFilter(), BuildQuickFilter());
            // Assigning RowFilter rebuilds the view and resets the grid's rows, so the same filter
            // is not assigned again.
            if (View_Main.RowFilter != filter)
                View_Main.RowFilter = filter;

            // The counts ignore the buttons and the quick filter: a level button that is off still
            // shows how many messages it hides.
            UpdateCounters(suppression);
            // Repaints the drop-down button, whose look may depend on whether a quick filter is
            // set.
            toolStripDropDown_QuickFilter.Invalidate();
        }

        private static string CombineFilters(params string[] filters)
        {
            // Empty parts are skipped and the rest are wrapped and joined: "a", "", "b OR c" give
            // "(a) AND (b OR c)"; no parts give an empty filter.
            StringBuilder result = new StringBuilder();
            foreach (string filter in filters)
            {
                if (string.IsNullOrEmpty(filter))
                    continue;
                if (result.Length != 0)
                    result.Append(" AND ");
                result.Append('(').Append(filter).Append(')');
            }
            return result.ToString();
        }

        /// <summary>
        /// Messages the settings hide: codes disabled on the Detectable Errors page, messages
        /// containing a text of the Message Suppression page (messages without a code are never
        /// hidden by these two), and files matching the masks of the "don't check" page (except
        /// codes V0xx, which concern the run itself).
        /// </summary>
        private string BuildSuppressionFilter()
        {
            // The code expression maps a null code to empty, so comparisons below never meet null.
            ApplicationSettings settings = SettingsManager.Instance.Settings;
            string code = "ISNULL([" + DataColumnNames.ErrorListErrorCode + "], '')";
            List<string> clauses = new List<string>();

            List<string> disabled = new List<string>();
            foreach (string disabledCode in (settings.DisableDetectableErrors ?? string.Empty).Split(
                new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Codes are upper-cased and quoted with QuoteValue so a quote in a code cannot
                // break the filter.
                disabled.Add(QuoteValue(disabledCode.ToUpper()));
            }
            // "V501 V502" in the setting gives code NOT IN ('V501', 'V502').
            if (disabled.Count != 0)
                clauses.Add(code + " NOT IN (" + string.Join(", ", disabled.ToArray()) + ")");

            List<string> messageFilters = new List<string>();
            if (settings.Filters != null)
            {
                foreach (string text in settings.Filters)
                {
                    // Each suppression text hides the messages that contain it;
                    // EVBENORSearchWindow.EscapeLikeValue prepares the text for LIKE.
                    if (!string.IsNullOrEmpty(text))
                        messageFilters.Add("ISNULL([" + DataColumnNames.ErrorListMessage + "], '') NOT LIKE '*" + EVBENORSearchWindow.EscapeLikeValue(text) + "*'");
                }
            }
            if (messageFilters.Count != 0)
                clauses.Add(code + " = '' OR (" + string.Join(" AND ", messageFilters.ToArray()) + ")");

            // Built only when some file matched a mask, so an empty set adds no clause.
            if (m_ExcludedFiles.Count != 0)
            {
                List<string> files = new List<string>();
                foreach (string file in m_ExcludedFiles)
                    files.Add(QuoteValue(file));
                // A code starting with V0 passes even from an excluded file; any other message
                // passes only if its file is not in the set.
                clauses.Add(code + " LIKE 'V0*' OR ISNULL([" + DataColumnNames.ErrorListFile + "], '') NOT IN (" +
                    string.Join(", ", files.ToArray()) + ")");
            }

            return CombineFilters(clauses.ToArray());
        }

        /// <summary>
        /// Levels and analyzers whose button is off are hidden; so are false alarms while the FA
        /// button is off. Messages of no analyzer (run messages) only follow the level buttons.
        /// </summary>
        private string BuildButtonsFilter()
        {
            // Each checked level button adds one alternative; the alternatives are joined with OR.
            string level = "[" + DataColumnNames.ErrorListLevel + "]";
            List<string> levels = new List<string>();
            // Fails are every level outside 1 to 3: 0, 4 and above.
            if (toolstrip_Fails.Checked)
                levels.Add(level + " < 1 OR " + level + " > 3");
            if (toolstrip_L1Warnings.Checked)
                levels.Add(level + " = 1");
            if (toolstrip_L2Warnings.Checked)
                levels.Add(level + " = 2");
            if (toolstrip_L3Warnings.Checked)
                levels.Add(level + " = 3");

            // With every level button off, the clause that takes their place can never be true: a
            // null level counts as 0 and no stored level is below 0, so nothing is shown.
            List<string> clauses = new List<string>();
            // The filter is never empty, so the search window can always append " AND (...)".
            clauses.Add(levels.Count == 0 ? "ISNULL(" + level + ", 0) < 0" : string.Join(" OR ", levels.ToArray()));

            // Analyzers whose buttons are off are listed by their integer values.
            List<string> hiddenAnalyzers = new List<string>();
            if (!toolStripButton_GA.Checked)
                hiddenAnalyzers.Add(((int)AnalyzerType.General).ToString());
            if (!toolStripButton_OP.Checked)
                hiddenAnalyzers.Add(((int)AnalyzerType.Optimization).ToString());
            if (!toolStripButton_64.Checked)
                hiddenAnalyzers.Add(((int)AnalyzerType.Garsanor).ToString());
            if (!toolStripButton_MP.Checked)
                hiddenAnalyzers.Add(((int)AnalyzerType.VivaMP).ToString());
            // A null analyzer counts as 0 and is kept unless 0 is in the list.
            if (hiddenAnalyzers.Count != 0)
                clauses.Add("ISNULL([" + DataColumnNames.ErrorListAnalyzer + "], 0) NOT IN (" +
                    string.Join(", ", hiddenAnalyzers.ToArray()) + ")");

            // With the FA button off, rows marked as false alarms are hidden; a null mark counts
            // as false.
            if (!toolStripButton_FA.Checked)
                clauses.Add("ISNULL([" + DataColumnNames.ErrorListFalseAlarm + "], false) = false");

            return CombineFilters(clauses.ToArray());
        }

        /// <summary>
        /// Each quick-filter field keeps the messages whose column contains one of its texts
        /// (separated by commas or semicolons).
        /// </summary>
        private string BuildQuickFilter()
        {
            // The fields are joined with AND and the texts inside a field with OR: codes "V501;
            // V502" and files "main" keep the messages with either code in a file whose short name
            // contains "main".
            return CombineFilters(
                QuickFilterClause(DataColumnNames.ErrorListErrorCode, toolStripTextBox_FilterCodes.Text),
                QuickFilterClause(DataColumnNames.ErrorListMessage, toolStripTextBox_FilterMessages.Text),
                QuickFilterClause(DataColumnNames.ErrorListShortFile, toolStripTextBox_FilterFiles.Text),
                QuickFilterClause(DataColumnNames.ErrorListProject, toolStripTextBox_FilterProjects.Text));
        }

        private static string QuickFilterClause(string column, string text)
        {
            // Commas and semicolons separate the texts; blanks around each are trimmed.
            List<string> alternatives = new List<string>();
            foreach (string part in (text ?? string.Empty).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string value = part.Trim();
                if (value.Length != 0)
                    alternatives.Add("ISNULL([" + column + "], '') LIKE '*" + EVBENORSearchWindow.EscapeLikeValue(value) + "*'");
            }
            // No usable text gives an empty clause, which CombineFilters then skips.
            return string.Join(" OR ", alternatives.ToArray());
        }

        private void QuickFilter_TextChanged(object sender, EventArgs e)
        {
            // Refilters on every keystroke.
            ApplyFilters();
            // Repaints the toolbar too, as the drop-down button sits on it.
            EVBENORToolStrip.Invalidate();
        }

        private void RemoveAllFilters_Click(object sender, EventArgs e)
        {
            // Asks only when a field holds text; without it or with any answer but Yes nothing
            // changes.
            if (!QuickFilterEnabled || Utility.QuestionMessage(Resources.RemoveAllFilters) != DialogResult.Yes)
                return;
            // Each cleared field fires TextChanged, so the list refilters as each field empties.
            toolStripTextBox_FilterCodes.Text = string.Empty;
            toolStripTextBox_FilterMessages.Text = string.Empty;
            toolStripTextBox_FilterFiles.Text = string.Empty;
            toolStripTextBox_FilterProjects.Text = string.Empty;
        }

        private static string QuoteValue(string value)
        {
            // Single quotes are doubled for the filter syntax: "a'b" gives "'a''b'".
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// True when a file matches a mask of the "don't check" page: a file mask against the file
        /// name (a plain name also matches as a prefix), a path mask anywhere in the full path.
        /// </summary>
        private static bool FileMatchesDontCheckMasks(string fileName)
        {
            ApplicationSettings settings = SettingsManager.Instance.Settings;
            // Forward slashes become backslashes in the file and in every mask, so both kinds of
            // separator compare alike.
            string file = fileName.Replace('/', '\\');
            string name = ShortFileName(file);

            if (settings.FileMasks != null)
            {
                foreach (string fileMask in settings.FileMasks)
                {
                    // Null and blank masks are skipped.
                    string mask = (fileMask ?? string.Empty).Trim().Replace('/', '\\');
                    if (mask.Length == 0)
                        continue;
                    // A mask with a folder part is matched against the full path, otherwise
                    // against the short file name.
                    string target = mask.IndexOf('\\') >= 0 ? file : name;
                    // A mask that Utility.IsMask accepts goes through PathMatchSpec, where
                    // non-zero means a match; a plain name matches as a case-insensitive prefix,
                    // so "stdafx" matches "stdafx.cpp".
                    if (Utility.IsMask(mask) ? Win32.PathMatchSpec(target, mask) != 0 :
                        target.StartsWith(mask, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }

            if (settings.PathMasks != null)
            {
                foreach (string pathMask in settings.PathMasks)
                {
                    // Null and blank path masks are skipped.
                    string mask = (pathMask ?? string.Empty).Trim().Replace('/', '\\');
                    if (mask.Length == 0)
                        continue;
                    // A path mask matches anywhere in the path: a wildcard mask is wrapped in "*",
                    // and plain text is found as a case-insensitive substring, so "\external\"
                    // matches "C:\src\external\zlib\inflate.c".
                    if (Utility.IsMask(mask) ? Win32.PathMatchSpec(file, "*" + mask + "*") != 0 :
                        file.IndexOf(mask, StringComparison.OrdinalIgnoreCase) >= 0)
                        return true;
                }
            }
            // No mask of either kind matched.
            return false;
        }

        /// <summary>
        /// Counts the messages the settings leave visible per level and the false alarms among
        /// them, and shows the counts on the buttons.
        /// </summary>
        private void UpdateCounters(string suppression)
        {
            int fails = 0, l1 = 0, l2 = 0, l3 = 0, falseAlarms = 0;

            // A separate view with only the suppression filter, so the counts do not depend on the
            // buttons or the quick filter; disposed after counting.
            using (DataView counted = new DataView(m_Errors_Table, suppression, string.Empty, DataViewRowState.CurrentRows))
            {
                foreach (DataRowView row in counted)
                {
                    object level = row[TableIndexes.Level];
                    // The level is expected as uint; null or any other type counts as 0 and so as
                    // a fail, as do 0 and levels above 3.
                    switch (level is uint ? (uint)level : 0u)
                    {
                        case 1: l1++; break;
                        case 2: l2++; break;
                        case 3: l3++; break;
                        default: fails++; break;
                    }
                    object falseAlarm = row[TableIndexes.FalseAlarm];
                    // Only a true bool counts as a false alarm; null does not.
                    if (falseAlarm is bool && (bool)falseAlarm)
                        falseAlarms++;
                }
            }

            // Kept for DumpTestData, which reports the same numbers.
            m_FailsCount = fails;
            m_L1Count = l1;
            m_L2Count = l2;
            m_L3Count = l3;
            m_FACount = falseAlarms;

            ShowCount(toolstrip_Fails, fails);
            ShowCount(toolstrip_L1Warnings, l1);
            ShowCount(toolstrip_L2Warnings, l2);
            ShowCount(toolstrip_L3Warnings, l3);
            ShowCount(toolStripButton_FA, falseAlarms);
        }

        private void ShowCount(ToolStripButton button, int count)
        {
            // The caption captured at start plus the count, as in "L1: 12".
            button.Text = m_ButtonCaptions[button] + ": " + count;
        }

        #endregion

        #region Options panel

        /// <summary>Shows the current settings in the options panel and the columns.</summary>
        public void RefreshOptionsPanel()
        {
            // Does not wait; it may be called from any thread.
            RunOnUIThread(delegate
            {
                ApplicationSettings settings = SettingsManager.Instance.Settings;
                // Silences OptionsPanel_Changed while the controls are set, so showing the
                // settings does not save them again.
                m_UpdatingOptions = true;
                try
                {
                    checkBox_TrayIcon.Checked = settings.ShowEVBENORTrayIcon;
                    checkBox_SaveAfterMark.Checked = settings.SaveAfterEachMarkAsFalseAlarm;
                    checkBox_ProjectColumn.Checked = settings.ColumnStates.Project_IsVisible;
                    // Selecting by the enum value works because the combo items are the enum
                    // values.
                    comboBox_IncrementalDepth.SelectedItem = settings.IncrementalDepthLevel;
                }
                finally
                {
                    m_UpdatingOptions = false;
                }

                // Codes are counted as SetInitialToolstripButtonsCheckState counts button names:
                // parts between spaces, empty parts ignored.
                int disabledCodes = (settings.DisableDetectableErrors ?? string.Empty).Split(
                    new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length;
                label_Suppression.Text =
                    "Disabled message codes: " + disabledCodes + Environment.NewLine +
                    "Message suppression filters: " + CountNonEmpty(settings.Filters) + Environment.NewLine +
                    "Excluded file masks: " + CountNonEmpty(settings.FileMasks) + Environment.NewLine +
                    "Excluded path masks: " + CountNonEmpty(settings.PathMasks);

                // The Project column follows the setting, which may have changed on a settings
                // page.
                SetColumnVisible(DataColumnNames.ErrorListProject, settings.ColumnStates.Project_IsVisible);
                // The trial counter is shown unless the registration state is valid.
                TrialClickCounter.Visible = SettingsManager.Instance.LicenseInfo.RegistrationState !=
                    LicenseInfo.RegistrationStateEnum.Valid;
                UpdateTrialCounter();
            }, false);
        }

        private static int CountNonEmpty(string[] values)
        {
            int count = 0;
            if (values != null)
            {
                foreach (string value in values)
                {
                    // Null, empty and blank entries are not counted.
                    if (!string.IsNullOrEmpty(value) && value.Trim().Length != 0)
                        count++;
                }
            }
            return count;
        }

        /// <summary>The options panel can be changed only while no analysis runs.</summary>
        public void OptionsPanelEnabled(bool enabled)
        {
            // Does not wait; the caller may be on the engine's thread.
            RunOnUIThread(delegate { panel_Options.Enabled = enabled; }, false);
        }

        private void OptionsPanel_Changed(object sender, EventArgs e)
        {
            // Ignored while RefreshOptionsPanel fills the controls.
            if (m_UpdatingOptions)
                return;

            // All four options are written back on any change, then saved together.
            ApplicationSettings settings = SettingsManager.Instance.Settings;
            settings.ShowEVBENORTrayIcon = checkBox_TrayIcon.Checked;
            settings.SaveAfterEachMarkAsFalseAlarm = checkBox_SaveAfterMark.Checked;
            settings.ColumnStates.Project_IsVisible = checkBox_ProjectColumn.Checked;
            // Only an enum item is taken; with nothing selected the stored level stays.
            if (comboBox_IncrementalDepth.SelectedItem is IncrementalDepthLevels)
                settings.IncrementalDepthLevel = (IncrementalDepthLevels)comboBox_IncrementalDepth.SelectedItem;
            SaveSettings();

            // The Project column is shown or hidden at once, without a refilter.
            SetColumnVisible(DataColumnNames.ErrorListProject, settings.ColumnStates.Project_IsVisible);
        }

        private void SetColumnVisible(string name, bool visible)
        {
            // Columns are matched by their bound property name, so the setting works whatever
            // their position.
            for (int i = 0; i < EVBENORErrorList.Columns.Count; i++)
            {
                if (EVBENORErrorList.Columns[i].PropertyName == name)
                    EVBENORErrorList.Columns[i].Visible = visible;
            }
        }

        /// <summary>Keeps Settings.ColumnStates in step with the column widths.</summary>
        private void Column_WidthChanged(object sender, EventArgs e)
        {
            // Ignored while CreateColumns runs.
            if (m_CreatingColumns)
                return;

            DataGridColumn column = (DataGridColumn)sender;
            ColumnStates states = SettingsManager.Instance.Settings.ColumnStates;
            // The column's property name picks the field of ColumnStates to update.
            switch (column.PropertyName)
            {
                case DataColumnNames.ErrorListFavIcon: states.FavIcon = column.Width; break;
                case DataColumnNames.ErrorListLevel: states.Level = column.Width; break;
                case DataColumnNames.ErrorListOrder: states.Order = column.Width; break;
                case DataColumnNames.ErrorListErrorCode: states.ErrorCode = column.Width; break;
                case DataColumnNames.ErrorListMessage: states.Message = column.Width; break;
                case DataColumnNames.ErrorListProject: states.Project = column.Width; break;
                case DataColumnNames.ErrorListShortFile: states.ShortFile = column.Width; break;
                case DataColumnNames.ErrorListLine: states.Line = column.Width; break;
                case DataColumnNames.ErrorListFalseAlarm: states.FalseAlarm = column.Width; break;
                // An unknown column changes nothing and saves nothing.
                default: return;
            }
            // Saved on every width change.
            SaveSettings();
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Moves to the next (or previous) message of the list, wrapping round, and opens its line.
        /// </summary>
        public void CycleMessage(bool next)
        {
            // Does not wait; the line is opened on the UI thread.
            RunOnUIThread(delegate
            {
                // Grid row 0 is the header, so the messages are rows 1 to count.
                int count = View_Main.Count;
                if (count == 0)
                    return;

                SourceGrid.Position active = EVBENORErrorList.Selection.ActivePosition;
                int row;
                // With no active row, next starts at the first message and previous at the last.
                if (active.IsEmpty() || active.Row < 1)
                    row = next ? 1 : count;
                else
                    row = next ? active.Row + 1 : active.Row - 1;
                // Wraps round: with 5 messages, next from row 5 gives 6 and so row 1; previous
                // from row 1 gives 0 and so row 5.
                if (row > count)
                    row = 1;
                if (row < 1)
                    row = count;

                // Selected first, so the grid shows the message whose line is being opened.
                SelectGridRow(row);
                // The grid row is mapped to its DataRowView in View_Main.
                DataRowView rowView = EVBENORErrorList.Rows.IndexToDataSourceRow(row) as DataRowView;
                if (rowView != null)
                    OpenMessage(rowView.Row);
            }, false);
        }

        /// <summary>
        /// Clears the old selection, then focuses and selects just the given grid row.
        /// </summary>
        private void SelectGridRow(int gridRow)
        {
            EVBENORErrorList.Selection.ResetSelection(true);
            EVBENORErrorList.Selection.FocusRow(gridRow);
            EVBENORErrorList.Selection.SelectRow(gridRow, true);
        }

        /// <summary>
        /// Opens the message's file at its line, then moves to the line whose text still matches the
        /// hashes the analyzer gave. A trial message spends a trial click the first time.
        /// </summary>
        private void OpenMessage(DataRow row)
        {
            try
            {
                // A row removed since it was picked, for example by a clear or a load, is ignored.
                if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
                    return;

                // A message stored without its place cannot be opened, whatever clicks are left
                // now.
                if (IsTrialPlaceHidden(row))
                {
                    Utility.InformationMessage(Resources.TrialMessage);
                    return;
                }

                // A trial message that kept its place costs one click the first time; clearing its
                // Trial flag makes later opens free and shows its line number.
                if (IsTrue(row[TableIndexes.Trial]))
                {
                    if (m_TrialClicksRemaining <= 0)
                    {
                        Utility.InformationMessage(Resources.TrialMessage);
                        return;
                    }
                    SpendTrialClick();
                    row[TableIndexes.Trial] = false;
                    // The row changed, so the report differs from the saved one.
                    LogModified = true;
                }

                ErrorInfo ei = Common.ConvertDataRowtoErrorInfo(row);
                // A message without a file, such as a message about the run itself, opens nothing.
                if (string.IsNullOrEmpty(ei.FileName))
                    return;

                // The line is passed one lower, and never below 0; the last argument is 1.
                APIWrapper.OpenFileInIDEAndNavigateTo(ei.FileName, Math.Max(ei.LineNumber - 1, 0), 1);
                // Hashes all zero mean the analyzer gave none, so the line number is trusted as it
                // is.
                if (ei.CodeCurrent != 0 || ei.CodePrev != 0 || ei.CodeNext != 0)
                    SearchForLine(ei.CodeCurrent, ei.CodePrev, ei.CodeNext);
            }
            catch (Exception e)
            {
                // Any failure while opening is reported as an internal error and not thrown into
                // the grid's event.
                Utility.ProcessInternalError(e);
            }
        }

        private static bool IsTrue(object value)
        {
            // Only a boxed true counts; null and DBNull count as false.
            return value is bool && (bool)value;
        }

        /// <summary>A trial message stored without its place keeps its number as the file.</summary>
        private static bool IsTrialPlaceHidden(DataRow row)
        {
            // Trial true, Order 12 and File "12" mean a hidden place; a trial row that kept its
            // place holds a real path in File.
            return IsTrue(row[TableIndexes.Trial]) &&
                string.Equals(row[TableIndexes.File] as string, row[TableIndexes.Order].ToString());
        }

        /// <summary>
        /// Finds the message's line in the active document of the IDE by the hashes of the line and
        /// of its neighbours, and puts the cursor on it.
        /// </summary>
        public bool SearchForLine(uint TargetLineHash_Cur, uint TargetLineHash_Prev, uint TargetLineHash_Next)
        {
            // Forwards to APIWrapper, which finds the active document.
            return APIWrapper.SearchForLine(TargetLineHash_Cur, TargetLineHash_Prev, TargetLineHash_Next);
        }

        /// <summary>
        /// Searches <paramref name="IDESpecificDocument"/> (the IDE's document object) outward from
        /// the cursor line for the line whose hash is <paramref name="TargetLineHash_Cur"/>, best
        /// with both neighbours matching too; the nearest best line gets the cursor. Without a
        /// match the cursor goes back to where it was and the result is false.
        /// </summary>
        public bool FindLineInOpenDocument(uint TargetLineHash_Cur, uint TargetLineHash_Prev, uint TargetLineHash_Next,
            object IDESpecificDocument)
        {
            // The first and last line numbers of the document; a first line of 0 or less, or an
            // empty range, returns false without moving the cursor.
            int first = APIWrapper.GetDocBorderLineNumber(IDESpecificDocument, false);
            int last = APIWrapper.GetDocBorderLineNumber(IDESpecificDocument, true);
            if (first <= 0 || last < first)
                return false;

            // Searching starts at the cursor line, or at the first line when the cursor is out of
            // range.
            int start = APIWrapper.GetCurrentLineNumber(IDESpecificDocument);
            if (start < first || start > last)
                start = first;

            // Cache of line hashes, because reading a line moves the selection and lines are read
            // again as neighbours.
            Dictionary<int, uint> hashes = new Dictionary<int, uint>();
            int bestLine = -1;
            int bestScore = 0;

            // The search widens one line per step in both directions, until a line scores 3 or
            // both ends of the document are passed.
            for (int distance = 0; bestScore < 3; distance++)
            {
                int below = start + distance;
                int above = start - distance;
                if (below > last && above < first)
                    break;

                // At distance 0 only the start line is checked; after that the line below comes
                // before the line above.
                foreach (int line in distance == 0 ? new int[] { start } : new int[] { below, above })
                {
                    if (line < first || line > last)
                        continue;
                    // A line counts only if its own hash matches; it scores 1, plus 1 for each
                    // matching neighbour.
                    if (LineHash(IDESpecificDocument, line, first, last, hashes) != TargetLineHash_Cur)
                        continue;

                    int score = 1;
                    if (LineHash(IDESpecificDocument, line - 1, first, last, hashes) == TargetLineHash_Prev)
                        score++;
                    if (LineHash(IDESpecificDocument, line + 1, first, last, hashes) == TargetLineHash_Next)
                        score++;
                    if (score > bestScore)
                    {
                        bestScore = score;
                        bestLine = line;
                        // A score of 3 cannot be beaten, so the inner loop stops here and the
                        // outer condition ends the search.
                        if (score == 3)
                            break;
                    }
                }
            }

            // Reading lines moved the selection, so it is set once more: on the best line, or back
            // on the start line when nothing matched.
            APIWrapper.MoveSelectionToLineInIDEDocument(IDESpecificDocument, bestLine < 0 ? start : bestLine);
            return bestLine >= 0;
        }

        /// <summary>Hash of a document line; lines outside the document count as empty.</summary>
        private static uint LineHash(object document, int line, int first, int last, Dictionary<int, uint> hashes)
        {
            // Lines outside the document hash as an empty line, so the neighbours of the first and
            // last lines can still be compared.
            if (line < first || line > last)
                return Utility.GetHashCodeEVBENOR(string.Empty);

            uint hash;
            if (!hashes.TryGetValue(line, out hash))
            {
                // A line is read by moving the selection to it and reading the current line, hence
                // the cache.
                APIWrapper.MoveSelectionToLineInIDEDocument(document, line);
                // A null text hashes as empty.
                hash = Utility.GetHashCodeEVBENOR(APIWrapper.GetCurrentLineText(document) ?? string.Empty);
                hashes[line] = hash;
            }
            return hash;
        }

        private void NavigateToID()
        {
            // The window is disposed when the search ends.
            using (NavigateToIDWindow window = new NavigateToIDWindow())
            {
                if (window.ShowDialog(this) != DialogResult.OK)
                    return;

                // Only the messages the filters let through are searched; grid row is the view
                // index plus one, because of the header.
                for (int i = 0; i < View_Main.Count; i++)
                {
                    object order = View_Main[i][TableIndexes.Order];
                    // Order must be a stored int; a DBNull is skipped.
                    if (order is int && (int)order == window.IDToSearchFor)
                    {
                        SelectGridRow(i + 1);
                        return;
                    }
                }
                // No shown message has that number.
                Utility.InformationMessage(string.Format(Resources.IDNotFound, window.IDToSearchFor));
            }
        }

        #endregion

        #region Grid events

        /// <summary>
        /// Mouse actions on the cells of a message: a double click opens its line, a click on the
        /// favourite cell toggles the mark, a click on a line with more places lists them.
        /// </summary>
        private class ErrorRowController : ControllerBase
        {
            /// <summary>
            /// The list whose rows and actions the controller uses.
            /// </summary>
            private readonly DynamicErrorList m_Owner;

            public ErrorRowController(DynamicErrorList owner)
            {
                m_Owner = owner;
            }

            public override void OnDoubleClick(CellContext sender, EventArgs e)
            {
                // Any cell of a row opens that row's message.
                DataRowView row = sender.Grid.Rows.IndexToDataSourceRow(sender.Position.Row) as DataRowView;
                if (row != null)
                    m_Owner.OpenMessage(row.Row);
            }

            public override void OnClick(CellContext sender, EventArgs e)
            {
                // Header cells and rows outside the data have no DataRowView, so clicks on them do
                // nothing.
                DataRowView row = sender.Grid.Rows.IndexToDataSourceRow(sender.Position.Row) as DataRowView;
                if (row == null)
                    return;

                string column = sender.Grid.Columns[sender.Position.Column].PropertyName;
                if (column == DataColumnNames.ErrorListFavIcon)
                {
                    // Toggles the favourite flag; a null flag counts as false and becomes true.
                    row.Row[TableIndexes.FavIcon] = !IsTrue(row.Row[TableIndexes.FavIcon]);
                    m_Owner.LogModified = true;
                }
                else if (column == DataColumnNames.ErrorListLine)
                {
                    // A click on the line cell shows the further places, if any.
                    m_Owner.ShowLineExtension(row.Row);
                }
            }
        }

        /// <summary>
        /// Line cell of a trial message: the trial text instead of the number.
        /// </summary>
        private class TrialLineNumberValueModel : IValueModel
        {
            /// <summary>
            /// Model for rows that are not trial rows.
            /// </summary>
            private readonly EVBENORLineNumberValueModel m_LineNumber;
            private readonly DataGrid m_Grid;

            public TrialLineNumberValueModel(DataGrid grid)
            {
                // The grid is kept to map a cell's row to its data row.
                m_Grid = grid;
                m_LineNumber = new EVBENORLineNumberValueModel(grid);
            }

            public object GetValue(CellContext cellContext)
            {
                DataRowView row = m_Grid.Rows.IndexToDataSourceRow(cellContext.Position.Row) as DataRowView;
                // Every trial row shows the trial text, whether or not its place is hidden; once
                // opened, its Trial flag is cleared and the number appears.
                if (row != null && IsTrue(row[TableIndexes.Trial]))
                    return Resources.TrialLineNumber;
                return m_LineNumber.GetValue(cellContext);
            }

            public void SetValue(CellContext cellContext, object p_Value)
            {
                // Editing goes to the plain line-number model.
                m_LineNumber.SetValue(cellContext, p_Value);
            }
        }

        /// <summary>
        /// Lists the further places of a message (its line extension) under the mouse; a place that
        /// starts with a number opens that line of the message's file.
        /// </summary>
        private void ShowLineExtension(DataRow row)
        {
            // Trial rows have no list, and neither do rows without further places.
            string extension = row[TableIndexes.LineExtension] as string;
            if (string.IsNullOrEmpty(extension) || IsTrue(row[TableIndexes.Trial]))
                return;

            string file = row[TableIndexes.File] as string;
            ContextMenuStrip menu = new ContextMenuStrip();
            // The places are separated by commas, semicolons or tabs: "120 (return), 135" gives
            // the entries "120 (return)" and "135".
            foreach (string part in extension.Split(new char[] { ',', ';', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string place = part.Trim();
                if (place.Length == 0)
                    continue;

                ToolStripMenuItem item = new ToolStripMenuItem(place);
                // Only leading digits count as a line number; an entry without them is shown but
                // disabled.
                Match number = Regex.Match(place, @"^\d+");
                int line;
                // A number too large for int fails TryParse and disables the entry, as does a row
                // without a file.
                if (number.Success && int.TryParse(number.Value, out line) && !string.IsNullOrEmpty(file))
                    item.Click += delegate { APIWrapper.OpenFileInIDEAndNavigateTo(file, Math.Max(line - 1, 0), 1); };
                else
                    item.Enabled = false;
                // Every non-empty entry is shown, enabled or not.
                menu.Items.Add(item);
            }
            // All parts blank means nothing to show; the unused menu is disposed.
            if (menu.Items.Count == 0)
            {
                menu.Dispose();
                return;
            }
            // Disposal is deferred through BeginInvoke, so the menu is not disposed while its own
            // Closed event is still being handled.
            menu.Closed += delegate { BeginInvoke((MethodInvoker)menu.Dispose); };
            // Shown under the mouse pointer, where the line cell was clicked.
            menu.Show(Cursor.Position);
        }

        private List<DataRow> SelectedRows()
        {
            List<DataRow> rows = new List<DataRow>();
            // The grid's selected rows are taken in the order the grid gives them; entries that
            // are not DataRowViews are skipped.
            foreach (object selected in EVBENORErrorList.SelectedDataRows)
            {
                DataRowView rowView = selected as DataRowView;
                if (rowView != null)
                    rows.Add(rowView.Row);
            }
            return rows;
        }

        private void RowsMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            List<DataRow> rows = SelectedRows();
            bool any = rows.Count != 0;
            bool one = rows.Count == 1;
            // The code is read only for a single selection; with several, HideCode stays off.
            string code = one ? rows[0][TableIndexes.ErrorCode] as string : null;
            bool analyzerCode = !string.IsNullOrEmpty(code) && Common.IsAnalyzerErrorCode(code);

            menuItem_Copy.Enabled = any;
            menuItem_MarkFalseAlarm.Enabled = any;
            menuItem_RemoveFalseAlarm.Enabled = any;
            menuItem_AddTODO.Enabled = one;
            menuItem_ExternalTool.Enabled = one;
            menuItem_HideCode.Enabled = analyzerCode;
            // Its caption names the code when one analyzer code is selected; otherwise the fixed
            // caption is put back.
            menuItem_HideCode.Text = analyzerCode ?
                string.Format(Resources.HideAllTypeErrors, code) : "Hide all messages with this code";
            // Needs a real file: rows without one or with a hidden place cannot add a mask.
            menuItem_DontCheckFile.Enabled = one && !string.IsNullOrEmpty(rows[0][TableIndexes.File] as string) &&
                !IsTrialPlaceHidden(rows[0]);
            // Navigation is possible while any message is shown.
            menuItem_NavigateToID.Enabled = View_Main.Count != 0;
        }

        #endregion

        #region Message actions

        private void CopySelectedMessages()
        {
            List<DataRow> rows = SelectedRows();
            if (rows.Count == 0)
            {
                // Nothing selected gives a notice and no clipboard change.
                Utility.InformationMessage(Resources.SelectItemFirstly);
                return;
            }

            StringBuilder text = new StringBuilder();
            foreach (DataRow row in rows)
            {
                // Each message in the form of the IDE's output window, one per line; a newline is
                // added only if the text lacks one.
                string line = Common.GenerateOutputWindowMessage(Common.ConvertDataRowtoErrorInfo(row));
                text.Append(line);
                if (!line.EndsWith(Environment.NewLine))
                    text.Append(Environment.NewLine);
            }

            try
            {
                // The clipboard may fail in two ways; both give the same warning and the selection
                // is not copied.
                Clipboard.SetText(text.ToString());
            }
            catch (ExternalException)
            {
                // Raised when the clipboard cannot be opened, for instance while another program
                // holds it.
                Utility.WarningMessage(Resources.ClipboardFail);
            }
            catch (System.Threading.ThreadStateException)
            {
                // Raised when the calling thread is not in single-threaded apartment mode, which
                // the clipboard requires.
                Utility.WarningMessage(Resources.ClipboardFail);
            }
        }

        /// <summary>
        /// Why a message cannot be edited in its source file (trial, not an analyzer message, file
        /// missing), or null when it can.
        /// </summary>
        private static string WhyNotEditable(DataRow row, ErrorInfo ei)
        {
            // Checked in this order: trial rows first, then the code, then the file, so one reason
            // is given per message.
            if (IsTrue(row[TableIndexes.Trial]))
                return Resources.CantMarkTrialMessages;
            if (string.IsNullOrEmpty(ei.ErrorCode) || !Common.IsAnalyzerErrorCode(ei.ErrorCode))
                return Resources.CantMarkNotObmeRixMessage;
            if (string.IsNullOrEmpty(ei.FileName) || !File.Exists(ei.FileName))
                return string.Format(Resources.CantMarkFileNotFound, ei.FileName);
            // Null means the message can be edited.
            return null;
        }

        /// <summary>
        /// Adds (or removes) the false-alarm mark of each selected message in its source line and
        /// records it in the list.
        /// </summary>
        private void MarkSelectedMessages(ProcessLineCommand cmd)
        {
            List<DataRow> rows = SelectedRows();
            if (rows.Count == 0)
            {
                Utility.InformationMessage(Resources.SelectMessagesToMark);
                return;
            }
            // Several messages at once are marked only after the user agrees.
            if (rows.Count > 1 &&
                Utility.QuestionMessage(Resources.MarkWithoutReview) != DialogResult.Yes)
            {
                return;
            }

            // Insert gives true and Remove false; the value is both the target state and what the
            // row will hold.
            bool mark = cmd != ProcessLineCommand.Remove;
            List<string> refusals = new List<string>();
            foreach (DataRow row in rows)
            {
                // Rows removed since the selection are skipped.
                if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
                    continue;
                // Messages already in the target state are skipped, so marking twice does nothing.
                if (IsTrue(row[TableIndexes.FalseAlarm]) == mark)
                    continue;

                ErrorInfo ei = Common.ConvertDataRowtoErrorInfo(row);
                string refusal = WhyNotEditable(row, ei);
                if (refusal != null)
                {
                    // Each reason is kept once, so a selection of many trial rows gives one line
                    // in the final notice.
                    if (!refusals.Contains(refusal))
                        refusals.Add(refusal);
                    continue;
                }

                try
                {
                    // The row changes only when the mark was really placed in (or removed from)
                    // the code.
                    if (APIWrapper.PlaceFAMarkInCode(ei, cmd))
                    {
                        row[TableIndexes.FalseAlarm] = mark;
                        LogModified = true;
                    }
                }
                catch (Exception e)
                {
                    Utility.ProcessInternalError(e);
                    // The first failure stops the loop; rows already done keep their new state.
                    break;
                }
            }

            // The false-alarm count on the FA button changes with the marks; the filter is left as
            // it is.
            UpdateCounters(BuildSuppressionFilter());
            // All refusals are shown together after the loop, one reason per line.
            if (refusals.Count != 0)
                Utility.InformationMessage(string.Join(Environment.NewLine, refusals.ToArray()));
        }

        /// <summary>
        /// Adds or removes the false-alarm mark "//-Vxxx" of the message's code on a source line.
        /// Only the part from the last double quote on is searched, so a mark inside an earlier
        /// string literal is left alone. Adding keeps a line that already has the mark.
        /// </summary>
        public string ProcessLineForFalseAlarmMark(string line, ErrorInfo ei, ProcessLineCommand cmd)
        {
            // Null is handled as an empty line.
            if (line == null)
                line = string.Empty;

            string mark = "//-" + ei.ErrorCode;
            // The line is split at its last double quote: head up to it, tail from it on; without
            // a quote the whole line is the tail.
            int quote = line.LastIndexOf('"');
            string head = quote < 0 ? string.Empty : line.Substring(0, quote);
            string tail = quote < 0 ? line : line.Substring(quote);

            if (cmd == ProcessLineCommand.Remove)
            {
                // The mark is removed together with one space or tab before it if there is one,
                // otherwise on its own; only the first match of these forms is removed.
                foreach (string form in new string[] { " " + mark, "\t" + mark, mark })
                {
                    int position = IndexOfMark(tail, form);
                    if (position >= 0)
                    {
                        tail = tail.Remove(position, form.Length);
                        break;
                    }
                }
                // For code V501, "printf("a"); x = y; //-V501" has the tail "\"); x = y; //-V501",
                // which loses " //-V501", giving "printf("a"); x = y;".
                return head + tail;
            }

            // Adding keeps the line unchanged if the tail already holds this code's mark.
            if (IndexOfMark(tail, mark) >= 0)
                return line;
            // The mark is appended after one space: "a = b;" gives "a = b; //-V501".
            return line + " " + mark;
        }

        /// <summary>Position of a mark whose code is not followed by another digit (V50 is not V501).</summary>
        private static int IndexOfMark(string text, string mark)
        {
            // Ordinal search, so case and culture play no part.
            int position = text.IndexOf(mark, StringComparison.Ordinal);
            while (position >= 0)
            {
                int end = position + mark.Length;
                // A match at the end of the text or before a non-digit counts: "//-V50" in "x;
                // //-V501" is followed by "1", so the search goes on and returns -1.
                if (end >= text.Length || !char.IsDigit(text[end]))
                    return position;
                // The next search starts one character later, so overlapping matches are found
                // too.
                position = text.IndexOf(mark, position + 1, StringComparison.Ordinal);
            }
            return -1;
        }

        private DataRow SingleSelectedRow()
        {
            List<DataRow> rows = SelectedRows();
            if (rows.Count == 0)
            {
                // No selection gives one notice and null.
                Utility.InformationMessage(Resources.SelectItemFirstly);
                return null;
            }
            if (rows.Count > 1)
            {
                // More than one row gives another notice and null; callers return on null.
                Utility.InformationMessage(Resources.TooManySelected);
                return null;
            }
            return rows[0];
        }

        /// <summary>
        /// Appends a TODO comment with the message to its source line; the line's hash follows the
        /// new text.
        /// </summary>
        private void AddTODOForSelectedMessage()
        {
            DataRow row = SingleSelectedRow();
            if (row == null)
                return;

            ErrorInfo ei = Common.ConvertDataRowtoErrorInfo(row);
            // Same checks as for false-alarm marks: trial, not an analyzer code, missing file.
            string refusal = WhyNotEditable(row, ei);
            if (refusal != null)
            {
                Utility.InformationMessage(refusal);
                return;
            }

            try
            {
                // The IDE layer returns the new line text, or null when it did not change the
                // line.
                string newLine = APIWrapper.PlaceTODOMArkInCode(ei);
                if (newLine != null)
                {
                    row[TableIndexes.CodeCurrent] = Utility.GetHashCodeEVBENOR(newLine);
                    LogModified = true;
                }
            }
            catch (Exception e)
            {
                // Failures are reported as internal errors; the row stays as it was.
                Utility.ProcessInternalError(e);
            }
        }

        /// <summary>
        /// Starts the external tool of the settings for the selected message. Its command line may
        /// use %code, %message, %filepath, %filename, %project, %line and %comment; with %comment
        /// the report window asks for the comment and starts the tool.
        /// </summary>
        private void SendSelectedMessageToExternalTool()
        {
            DataRow row = SingleSelectedRow();
            if (row == null)
                return;

            ApplicationSettings settings = SettingsManager.Instance.Settings;
            // Environment variables are expanded, then blanks and surrounding double quotes
            // removed, so "\"%TOOLS%\diff.exe\"" gives a plain path.
            string path = Environment.ExpandEnvironmentVariables(settings.ExternalToolPath ?? string.Empty).Trim().Trim('"');
            if (path.Length == 0)
            {
                Utility.WarningMessage(Resources.EmptyExternalToolPath);
                return;
            }
            // The executable must exist before any placeholder is filled in.
            if (!File.Exists(path))
            {
                Utility.WarningMessage(string.Format(Resources.ExternalToolNotFound, path));
                return;
            }

            ErrorInfo ei = Common.ConvertDataRowtoErrorInfo(row);
            // Any trial row hides its line number in %line; only a hidden place also empties
            // %filepath and %filename.
            bool placeHidden = IsTrue(row[TableIndexes.Trial]);
            string filePath = IsTrialPlaceHidden(row) ? string.Empty : ei.FileName;

            string commandLine = settings.ExternalToolCommandLine ?? string.Empty;
            // The placeholders are replaced in this order, each everywhere it occurs.
            commandLine = commandLine.Replace(ExternalToolFormatingIndexes.FormatFile, filePath);
            commandLine = commandLine.Replace(ExternalToolFormatingIndexes.FormatFilename, ShortFileName(filePath));
            commandLine = commandLine.Replace(ExternalToolFormatingIndexes.FormatCode, ei.ErrorCode);
            commandLine = commandLine.Replace(ExternalToolFormatingIndexes.FormatMessage, ei.Message);
            commandLine = commandLine.Replace(ExternalToolFormatingIndexes.FormatProject, ei.ProjectName);
            commandLine = commandLine.Replace(ExternalToolFormatingIndexes.FormatLine,
                placeHidden ? Resources.TrialLineNumber : ei.LineNumber.ToString());

            // Both are kept for the comment window, which fills in %comment and starts the tool
            // itself.
            ExternalToolVerifiedPath = path;
            ExternalToolCommandLineWithUnformattedComment = commandLine;

            // With %comment the tool is not started here; the comment window takes over.
            if (commandLine.Contains(ExternalToolFormatingIndexes.FormatComment))
            {
                APIWrapper.OpenCommentWindow();
                return;
            }

            try
            {
                ExecuteExternalTool(path, commandLine);
            }
            catch (Exception e)
            {
                // A failure to start shows its message and the tool's path.
                Utility.ErrorMessage(e.Message + ": " + path, Utility.GetAppName());
            }
        }

        /// <summary>Quotes a text for a command line; inner quotes are escaped with a backslash.</summary>
        public string WrapInQuotes(string text)
        {
            // Inner quotes get a backslash: say "hi" gives "say \"hi\"" wrapped in quotes; null
            // gives "\"\"".
            return "\"" + (text ?? string.Empty).Replace("\"", "\\\"") + "\"";
        }

        /// <summary>Starts the external tool; a failure to start throws.</summary>
        public void ExecuteExternalTool(string path, string commandLine)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(path, commandLine);
            // Without the shell the path is run directly as an executable.
            startInfo.UseShellExecute = false;
            // The tool runs in its own folder; a path without a folder keeps the current one.
            string directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
                startInfo.WorkingDirectory = directory;
            Process.Start(startInfo);
        }

        /// <summary>Disables the selected message's code (Detectable Errors page) after asking.</summary>
        private void HideSelectedMessageCode()
        {
            DataRow row = SingleSelectedRow();
            if (row == null)
                return;
            // The code is upper-cased, so it is added to the setting in the same case as
            // BuildSuppressionFilter uses.
            string code = (row[TableIndexes.ErrorCode] as string ?? string.Empty).ToUpper();
            // Only analyzer codes can be disabled; anything else returns without asking.
            if (!Common.IsAnalyzerErrorCode(code))
                return;
            if (Utility.QuestionMessage(string.Format(Resources.HideAllConfirm, code)) != DialogResult.Yes)
                return;

            ApplicationSettings settings = SettingsManager.Instance.Settings;
            // The code is appended with a trailing space only if it is still enabled, so it is
            // never listed twice.
            if (SettingsManager.Instance.ErrorDetectionEnabled(code))
            {
                settings.DisableDetectableErrors = (settings.DisableDetectableErrors ?? string.Empty) + code + " ";
                SaveSettings();
            }
            // The list and the panel are refreshed even if nothing was added.
            RefreshErrorList();
            RefreshOptionsPanel();
        }

        /// <summary>Adds the selected message's file name to the file masks of the "don't check" page after asking.</summary>
        private void DontCheckSelectedMessageFile()
        {
            DataRow row = SingleSelectedRow();
            // A hidden place has no file name to add.
            if (row == null || IsTrialPlaceHidden(row))
                return;
            // Only the short name is added, not the path.
            string name = ShortFileName(row[TableIndexes.File] as string);
            if (name.Length == 0)
                return;
            if (Utility.QuestionMessage(string.Format(Resources.DontCheckConfirm, name)) != DialogResult.Yes)
                return;

            ApplicationSettings settings = SettingsManager.Instance.Settings;
            List<string> masks = new List<string>(settings.FileMasks ?? new string[0]);
            // Names are compared ignoring case, so the same file is never added twice.
            if (!masks.Exists(delegate (string mask) { return string.Equals(mask, name, StringComparison.OrdinalIgnoreCase); }))
            {
                masks.Add(name);
                // With no earlier masks the list starts empty and gets this name only; as a plain
                // name it matches as a prefix, so "util.cpp" also covers "util.cpp.bak".
                settings.FileMasks = masks.ToArray();
                SaveSettings();
            }
            // The list is filtered again at once, so the file's messages disappear.
            RefreshErrorList();
            RefreshOptionsPanel();
        }

        #endregion

        #region Tray icon

        /// <summary>Animates the tray icon while an incremental run goes on; off restores the plain icon.</summary>
        public void TrayAnimationSet(bool animate)
        {
            // Does not wait; the engine calls it at the start and end of incremental runs.
            RunOnUIThread(delegate
            {
                if (animate)
                {
                    // Frames are made once, on the first animation, then reused.
                    if (m_TrayFrames.Count == 0)
                        LoadTrayFrames();
                    m_TrayFrame = 0;
                    // Each run starts with the pause item saying "pause" and the in-progress
                    // tooltip.
                    SetText(trayMenuItem_Pause, Resources.EVBENORTrayPauseAnalysis);
                    SetTrayText(Resources.EVBENORTrayInProgress);
                    timer_TrayAnimation.Start();
                }
                else
                {
                    // The timer stops before the plain icon is set, so no late tick replaces it.
                    timer_TrayAnimation.Stop();
                    tray_EVBENOR.Icon = m_TrayIcon;
                    SetTrayText(Resources.EVBENORTrayTooltip);
                }
            }, false);
        }

        /// <summary>
        /// The animation frames are the square pieces of the EvbenorTrayAnim_Orig strip.
        /// </summary>
        private void LoadTrayFrames()
        {
            // The frames are square, with sides as long as the strip is high.
            Bitmap strip = Resources.EvbenorTrayAnim_Orig;
            if (strip == null || strip.Height == 0)
                return;

            // A 160 by 16 strip gives 10 frames; a strip narrower than it is high still gives one.
            int frames = Math.Max(1, strip.Width / strip.Height);
            for (int i = 1; i <= frames; i++)
            {
                try
                {
                    // Frames are numbered from 1 for Utility.GetIconFromBitmapStrip.
                    Bitmap frame = Utility.GetIconFromBitmapStrip(i, strip.Height, strip);
                    // GetHicon makes a Windows icon handle from the frame, wrapped as an Icon.
                    m_TrayFrames.Add(Icon.FromHandle(frame.GetHicon()));
                }
                catch (Exception e)
                {
                    // Without icon handles (some platforms) the tray keeps its plain icon.
                    TraceGuard.TraceMessage("Tray animation frame " + i + " not made: " + e.Message, TraceEventType.Warning);
                    // The first failure stops the loading; frames made before it are kept and
                    // animate alone.
                    break;
                }
            }
        }

        private void TrayAnimation_Tick(object sender, EventArgs e)
        {
            // While paused, the red icon is set once and the animation stands still.
            if (TrayPauseFlag)
            {
                if (m_TrayPausedIcon != null && tray_EVBENOR.Icon != m_TrayPausedIcon)
                    tray_EVBENOR.Icon = m_TrayPausedIcon;
                return;
            }
            // Without frames the plain icon stays.
            if (m_TrayFrames.Count == 0)
                return;
            // Frames cycle: with 10 frames, index 9 is followed by 0.
            m_TrayFrame = (m_TrayFrame + 1) % m_TrayFrames.Count;
            tray_EVBENOR.Icon = m_TrayFrames[m_TrayFrame];
        }

        private void SetTrayText(string text)
        {
            // A notify icon's text is limited to 63 characters.
            if (string.IsNullOrEmpty(text))
                return;
            // An 80-character text keeps its first 63 characters.
            tray_EVBENOR.Text = text.Length > 63 ? text.Substring(0, 63) : text;
        }

        private void TrayPause_Click(object sender, EventArgs e)
        {
            // Toggled here and read by the engine, which waits while the flag is set.
            TrayPauseFlag = !TrayPauseFlag;
            if (TrayPauseFlag)
            {
                // While paused, the menu item offers resuming and the tooltip says the run is
                // paused.
                SetText(trayMenuItem_Pause, Resources.EVBENORTrayResumeAnalysis);
                SetTrayText(Resources.EVBENORTrayPauseAnalysis);
            }
            else
            {
                // On resuming, the item offers pausing again and the tooltip says the run is in
                // progress.
                SetText(trayMenuItem_Pause, Resources.EVBENORTrayPauseAnalysis);
                SetTrayText(Resources.EVBENORTrayInProgress);
            }
        }

        private void TrayAbort_Click(object sender, EventArgs e)
        {
            // The abort flag is set and the pause cleared, so an engine waiting on the pause does
            // not keep waiting.
            TrayAbortFlag = true;
            TrayPauseFlag = false;
            // The item says "pause" again for the next run.
            SetText(trayMenuItem_Pause, Resources.EVBENORTrayPauseAnalysis);
        }

        private void Tray_Activated(object sender, EventArgs e)
        {
            try
            {
                // Any failure to bring the window forward is reported as an internal error.
                APIWrapper.BringEVBENORToolWindowToFront();
            }
            catch (Exception ex)
            {
                Utility.ProcessInternalError(ex);
            }
        }

        #endregion

        #region Trial

        private void LoadTrialClicks()
        {
            // New users start with TrialClicksInitial; this value stays when the key or the value
            // is missing.
            m_TrialClicksRemaining = TrialClicksInitial;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(TrialRegistryKey))
                {
                    // A missing key gives null; only an integer value is used.
                    object value = key == null ? null : key.GetValue(TrialRegistryValue);
                    // A negative stored value counts as 0.
                    if (value is int)
                        m_TrialClicksRemaining = Math.Max(0, (int)value);
                }
            }
            catch (Exception e)
            {
                // A registry that cannot be read leaves the initial count and is only traced.
                TraceGuard.TraceMessage("Trial clicks not read: " + e.Message, TraceEventType.Warning);
            }
            // The counter label shows the count read.
            UpdateTrialCounter();
        }

        private void SpendTrialClick()
        {
            // Never goes below zero.
            if (m_TrialClicksRemaining > 0)
                m_TrialClicksRemaining--;
            try
            {
                // CreateSubKey opens the key or makes it when missing, so the first spent click
                // creates it.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TrialRegistryKey))
                {
                    key.SetValue(TrialRegistryValue, m_TrialClicksRemaining, RegistryValueKind.DWord);
                }
            }
            catch (Exception e)
            {
                // A failure to store is only traced; the count in memory has still gone down.
                TraceGuard.TraceMessage("Trial clicks not stored: " + e.Message, TraceEventType.Warning);
            }
            UpdateTrialCounter();
        }

        private void UpdateTrialCounter()
        {
            // The label text is rebuilt from the count, as in "Trial clicks left: 49".
            TrialClickCounter.Text = "Trial clicks left: " + m_TrialClicksRemaining;
            SetToolTip(TrialClickCounter, Resources.TrialMessage);
        }

        #endregion

        #region GUI test data

        /// <summary>
        /// In GUI test mode writes the list's state (see GUITestDataIndexes) as one line to the
        /// trace and to GUITestData.txt in the settings folder, where a GUI test reads it.
        /// </summary>
        public void DumpTestData()
        {
            // Nothing is written outside GUI test mode.
            if (!Utility.GUITestMode)
                return;

            RunOnUIThread(delegate
            {
                // Counts are worked out again first, so the dump holds current numbers.
                UpdateCounters(BuildSuppressionFilter());

                // Sized by the SelectedMessageFilename index, the last field of the line.
                string[] data = new string[GUITestDataIndexes.SelectedMessageFilename + 1];
                // ErrorsNum is the number of shown messages, after every filter; the level counts
                // depend only on suppression.
                data[GUITestDataIndexes.ErrorsNum] = View_Main.Count.ToString();
                data[GUITestDataIndexes.FailsNum] = m_FailsCount.ToString();
                data[GUITestDataIndexes.L1Num] = m_L1Count.ToString();
                data[GUITestDataIndexes.L2Num] = m_L2Count.ToString();
                data[GUITestDataIndexes.L3Num] = m_L3Count.ToString();
                data[GUITestDataIndexes.FANum] = m_FACount.ToString();
                data[GUITestDataIndexes.FailsState] = toolstrip_Fails.Checked.ToString();
                data[GUITestDataIndexes.L1State] = toolstrip_L1Warnings.Checked.ToString();
                data[GUITestDataIndexes.L2State] = toolstrip_L2Warnings.Checked.ToString();
                data[GUITestDataIndexes.L3State] = toolstrip_L3Warnings.Checked.ToString();
                data[GUITestDataIndexes.FAState] = toolStripButton_FA.Checked.ToString();
                data[GUITestDataIndexes._64State] = toolStripButton_64.Checked.ToString();
                data[GUITestDataIndexes.MPState] = toolStripButton_MP.Checked.ToString();
                data[GUITestDataIndexes.GAState] = toolStripButton_GA.Checked.ToString();
                data[GUITestDataIndexes.OPState] = toolStripButton_OP.Checked.ToString();

                string selectedFile = string.Empty;
                List<DataRow> selected = SelectedRows();
                // The first selected row gives the file; with nothing selected the field stays
                // empty.
                if (selected.Count != 0)
                    selectedFile = selected[0][TableIndexes.File] as string ?? string.Empty;
                data[GUITestDataIndexes.SelectedMessageFilename] = selectedFile;

                // The fields are joined with "|" in the order of the index values.
                string line = string.Join("|", data);
                TraceGuard.TraceMessage(TestMarkers.CommonTestMarker + " GUITestData: " + line, TraceEventType.Information);

                try
                {
                    // The file sits in a folder named after the application under the user's
                    // application data and is replaced on every dump, in UTF-16.
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        Utility.GetAppName());
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folder, "GUITestData.txt"), line + Environment.NewLine, Encoding.Unicode);
                }
                catch (Exception e)
                {
                    // A failure to write the file is only traced; the trace line above is already
                    // written.
                    TraceGuard.TraceMessage("GUI test data not written: " + e.Message, TraceEventType.Warning);
                }
            }, false);
        }

        #endregion
    }
}
