namespace BelraVex.ObmeRix
{
    partial class DynamicErrorList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tray icon would stay in the notification area after the window is gone.
                if (tray_EVBENOR != null)
                {
                    tray_EVBENOR.Visible = false;
                }
                if (components != null)
                {
                    components.Dispose();
                }
                // Mono's drop-down button leaves its drop-down undisposed; the quick filter's text
                // boxes would then be disposed by their finalizers, which fail in GDI+.
                toolStripDropDown_QuickFilter.DropDown.Dispose();
                if (ReferenceEquals(Instance, this))
                {
                    Instance = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.EVBENORToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolstrip_Fails = new System.Windows.Forms.ToolStripButton();
            this.toolstrip_L1Warnings = new System.Windows.Forms.ToolStripButton();
            this.toolstrip_L2Warnings = new System.Windows.Forms.ToolStripButton();
            this.toolstrip_L3Warnings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_GA = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_OP = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_64 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_MP = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_FA = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDown_QuickFilter = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripLabel_FilterCodes = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox_FilterCodes = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel_FilterMessages = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox_FilterMessages = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel_FilterFiles = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox_FilterFiles = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel_FilterProjects = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox_FilterProjects = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripMenuItem_RemoveAllFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_PrevMsg = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_NextMsg = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Search = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Options = new System.Windows.Forms.ToolStripButton();
            this.TrialClickCounter = new System.Windows.Forms.ToolStripLabel();
            this.EVBENORErrorList = new SourceGrid.DataGrid();
            this.panel_Options = new System.Windows.Forms.Panel();
            this.checkBox_TrayIcon = new System.Windows.Forms.CheckBox();
            this.checkBox_SaveAfterMark = new System.Windows.Forms.CheckBox();
            this.checkBox_ProjectColumn = new System.Windows.Forms.CheckBox();
            this.label_IncrementalDepth = new System.Windows.Forms.Label();
            this.comboBox_IncrementalDepth = new System.Windows.Forms.ComboBox();
            this.label_Suppression = new System.Windows.Forms.Label();
            this.contextMenuStrip_Rows = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItem_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_MarkFalseAlarm = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_RemoveFalseAlarm = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_AddTODO = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_ExternalTool = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_HideCode = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_DontCheckFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_NavigateToID = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Search = new System.Windows.Forms.ToolStripMenuItem();
            this.tray_EVBENOR = new System.Windows.Forms.NotifyIcon(this.components);
            this.TrayContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.trayMenuItem_Pause = new System.Windows.Forms.ToolStripMenuItem();
            this.trayMenuItem_Abort = new System.Windows.Forms.ToolStripMenuItem();
            this.timer_TrayAnimation = new System.Windows.Forms.Timer(this.components);
            this.EVBENORToolStrip.SuspendLayout();
            this.panel_Options.SuspendLayout();
            this.contextMenuStrip_Rows.SuspendLayout();
            this.TrayContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // EVBENORToolStrip
            // 
            this.EVBENORToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.EVBENORToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolstrip_Fails,
            this.toolstrip_L1Warnings,
            this.toolstrip_L2Warnings,
            this.toolstrip_L3Warnings,
            this.toolStripSeparator1,
            this.toolStripButton_GA,
            this.toolStripButton_OP,
            this.toolStripButton_64,
            this.toolStripButton_MP,
            this.toolStripSeparator2,
            this.toolStripButton_FA,
            this.toolStripDropDown_QuickFilter,
            this.toolStripSeparator3,
            this.toolStripButton_PrevMsg,
            this.toolStripButton_NextMsg,
            this.toolStripButton_Search,
            this.toolStripButton_Options,
            this.TrialClickCounter});
            this.EVBENORToolStrip.Location = new System.Drawing.Point(0, 0);
            this.EVBENORToolStrip.Name = "EVBENORToolStrip";
            this.EVBENORToolStrip.Size = new System.Drawing.Size(760, 25);
            this.EVBENORToolStrip.TabIndex = 0;
            // 
            // toolstrip_Fails
            // 
            this.toolstrip_Fails.CheckOnClick = true;
            this.toolstrip_Fails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.toolstrip_Fails.Name = "toolstrip_Fails";
            this.toolstrip_Fails.Text = "Fails";
            this.toolstrip_Fails.ToolTipText = "Errors and other messages of the analyzer";
            // 
            // toolstrip_L1Warnings
            // 
            this.toolstrip_L1Warnings.CheckOnClick = true;
            this.toolstrip_L1Warnings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.toolstrip_L1Warnings.Name = "toolstrip_L1Warnings";
            this.toolstrip_L1Warnings.Text = "L1";
            this.toolstrip_L1Warnings.ToolTipText = "Level 1 warnings";
            // 
            // toolstrip_L2Warnings
            // 
            this.toolstrip_L2Warnings.CheckOnClick = true;
            this.toolstrip_L2Warnings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.toolstrip_L2Warnings.Name = "toolstrip_L2Warnings";
            this.toolstrip_L2Warnings.Text = "L2";
            this.toolstrip_L2Warnings.ToolTipText = "Level 2 warnings";
            // 
            // toolstrip_L3Warnings
            // 
            this.toolstrip_L3Warnings.CheckOnClick = true;
            this.toolstrip_L3Warnings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.toolstrip_L3Warnings.Name = "toolstrip_L3Warnings";
            this.toolstrip_L3Warnings.Text = "L3";
            this.toolstrip_L3Warnings.ToolTipText = "Level 3 warnings";
            // 
            // toolStripButton_GA
            // 
            this.toolStripButton_GA.CheckOnClick = true;
            this.toolStripButton_GA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_GA.Name = "toolStripButton_GA";
            this.toolStripButton_GA.Text = "GA";
            // 
            // toolStripButton_OP
            // 
            this.toolStripButton_OP.CheckOnClick = true;
            this.toolStripButton_OP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_OP.Name = "toolStripButton_OP";
            this.toolStripButton_OP.Text = "OP";
            this.toolStripButton_OP.ToolTipText = "Micro-optimizations";
            // 
            // toolStripButton_64
            // 
            this.toolStripButton_64.CheckOnClick = true;
            this.toolStripButton_64.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_64.Name = "toolStripButton_64";
            this.toolStripButton_64.Text = "64";
            // 
            // toolStripButton_MP
            // 
            this.toolStripButton_MP.CheckOnClick = true;
            this.toolStripButton_MP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_MP.Name = "toolStripButton_MP";
            this.toolStripButton_MP.Text = "MP";
            // 
            // toolStripButton_FA
            // 
            this.toolStripButton_FA.CheckOnClick = true;
            this.toolStripButton_FA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButton_FA.Name = "toolStripButton_FA";
            this.toolStripButton_FA.Text = "FA";
            this.toolStripButton_FA.ToolTipText = "Show messages marked as false alarms";
            // 
            // toolStripDropDown_QuickFilter
            // 
            this.toolStripDropDown_QuickFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripDropDown_QuickFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel_FilterCodes,
            this.toolStripTextBox_FilterCodes,
            this.toolStripLabel_FilterMessages,
            this.toolStripTextBox_FilterMessages,
            this.toolStripLabel_FilterFiles,
            this.toolStripTextBox_FilterFiles,
            this.toolStripLabel_FilterProjects,
            this.toolStripTextBox_FilterProjects,
            this.toolStripMenuItem_RemoveAllFilters});
            this.toolStripDropDown_QuickFilter.Name = "toolStripDropDown_QuickFilter";
            this.toolStripDropDown_QuickFilter.Text = "Quick Filters";
            // 
            // toolStripLabel_FilterCodes
            // 
            this.toolStripLabel_FilterCodes.Name = "toolStripLabel_FilterCodes";
            this.toolStripLabel_FilterCodes.Text = "Codes:";
            // 
            // toolStripTextBox_FilterCodes
            // 
            this.toolStripTextBox_FilterCodes.Name = "toolStripTextBox_FilterCodes";
            this.toolStripTextBox_FilterCodes.Size = new System.Drawing.Size(200, 23);
            // 
            // toolStripLabel_FilterMessages
            // 
            this.toolStripLabel_FilterMessages.Name = "toolStripLabel_FilterMessages";
            this.toolStripLabel_FilterMessages.Text = "Messages:";
            // 
            // toolStripTextBox_FilterMessages
            // 
            this.toolStripTextBox_FilterMessages.Name = "toolStripTextBox_FilterMessages";
            this.toolStripTextBox_FilterMessages.Size = new System.Drawing.Size(200, 23);
            // 
            // toolStripLabel_FilterFiles
            // 
            this.toolStripLabel_FilterFiles.Name = "toolStripLabel_FilterFiles";
            this.toolStripLabel_FilterFiles.Text = "Files:";
            // 
            // toolStripTextBox_FilterFiles
            // 
            this.toolStripTextBox_FilterFiles.Name = "toolStripTextBox_FilterFiles";
            this.toolStripTextBox_FilterFiles.Size = new System.Drawing.Size(200, 23);
            // 
            // toolStripLabel_FilterProjects
            // 
            this.toolStripLabel_FilterProjects.Name = "toolStripLabel_FilterProjects";
            this.toolStripLabel_FilterProjects.Text = "Projects:";
            // 
            // toolStripTextBox_FilterProjects
            // 
            this.toolStripTextBox_FilterProjects.Name = "toolStripTextBox_FilterProjects";
            this.toolStripTextBox_FilterProjects.Size = new System.Drawing.Size(200, 23);
            // 
            // toolStripMenuItem_RemoveAllFilters
            // 
            this.toolStripMenuItem_RemoveAllFilters.Name = "toolStripMenuItem_RemoveAllFilters";
            this.toolStripMenuItem_RemoveAllFilters.Text = "Remove all filters";
            // 
            // toolStripButton_PrevMsg
            // 
            this.toolStripButton_PrevMsg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_PrevMsg.Name = "toolStripButton_PrevMsg";
            this.toolStripButton_PrevMsg.Text = "Previous message";
            // 
            // toolStripButton_NextMsg
            // 
            this.toolStripButton_NextMsg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_NextMsg.Name = "toolStripButton_NextMsg";
            this.toolStripButton_NextMsg.Text = "Next message";
            // 
            // toolStripButton_Search
            // 
            this.toolStripButton_Search.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Search.Name = "toolStripButton_Search";
            this.toolStripButton_Search.Text = "Search in messages";
            // 
            // toolStripButton_Options
            // 
            this.toolStripButton_Options.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_Options.CheckOnClick = true;
            this.toolStripButton_Options.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Options.Name = "toolStripButton_Options";
            this.toolStripButton_Options.Text = "Show options panel";
            // 
            // TrialClickCounter
            // 
            this.TrialClickCounter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.TrialClickCounter.Name = "TrialClickCounter";
            this.TrialClickCounter.Text = "0";
            // 
            // EVBENORErrorList
            // 
            this.EVBENORErrorList.ContextMenuStrip = this.contextMenuStrip_Rows;
            this.EVBENORErrorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EVBENORErrorList.Location = new System.Drawing.Point(0, 25);
            this.EVBENORErrorList.Name = "EVBENORErrorList";
            this.EVBENORErrorList.Size = new System.Drawing.Size(520, 275);
            this.EVBENORErrorList.TabIndex = 1;
            // 
            // panel_Options
            // 
            this.panel_Options.Controls.Add(this.checkBox_TrayIcon);
            this.panel_Options.Controls.Add(this.checkBox_SaveAfterMark);
            this.panel_Options.Controls.Add(this.checkBox_ProjectColumn);
            this.panel_Options.Controls.Add(this.label_IncrementalDepth);
            this.panel_Options.Controls.Add(this.comboBox_IncrementalDepth);
            this.panel_Options.Controls.Add(this.label_Suppression);
            this.panel_Options.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_Options.Location = new System.Drawing.Point(520, 25);
            this.panel_Options.Name = "panel_Options";
            this.panel_Options.Padding = new System.Windows.Forms.Padding(6);
            this.panel_Options.Size = new System.Drawing.Size(240, 275);
            this.panel_Options.TabIndex = 2;
            this.panel_Options.Visible = false;
            // 
            // checkBox_TrayIcon
            // 
            this.checkBox_TrayIcon.Location = new System.Drawing.Point(8, 8);
            this.checkBox_TrayIcon.Name = "checkBox_TrayIcon";
            this.checkBox_TrayIcon.Size = new System.Drawing.Size(224, 20);
            this.checkBox_TrayIcon.TabIndex = 0;
            this.checkBox_TrayIcon.Text = "Show tray notification after analysis";
            // 
            // checkBox_SaveAfterMark
            // 
            this.checkBox_SaveAfterMark.Location = new System.Drawing.Point(8, 32);
            this.checkBox_SaveAfterMark.Name = "checkBox_SaveAfterMark";
            this.checkBox_SaveAfterMark.Size = new System.Drawing.Size(224, 20);
            this.checkBox_SaveAfterMark.TabIndex = 1;
            this.checkBox_SaveAfterMark.Text = "Save file after false alarm mark";
            // 
            // checkBox_ProjectColumn
            // 
            this.checkBox_ProjectColumn.Location = new System.Drawing.Point(8, 56);
            this.checkBox_ProjectColumn.Name = "checkBox_ProjectColumn";
            this.checkBox_ProjectColumn.Size = new System.Drawing.Size(224, 20);
            this.checkBox_ProjectColumn.TabIndex = 2;
            this.checkBox_ProjectColumn.Text = "Show Project column";
            // 
            // label_IncrementalDepth
            // 
            this.label_IncrementalDepth.Location = new System.Drawing.Point(8, 84);
            this.label_IncrementalDepth.Name = "label_IncrementalDepth";
            this.label_IncrementalDepth.Size = new System.Drawing.Size(224, 16);
            this.label_IncrementalDepth.TabIndex = 3;
            this.label_IncrementalDepth.Text = "Levels shown after incremental analysis:";
            // 
            // comboBox_IncrementalDepth
            // 
            this.comboBox_IncrementalDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_IncrementalDepth.Location = new System.Drawing.Point(8, 102);
            this.comboBox_IncrementalDepth.Name = "comboBox_IncrementalDepth";
            this.comboBox_IncrementalDepth.Size = new System.Drawing.Size(224, 21);
            this.comboBox_IncrementalDepth.TabIndex = 4;
            // 
            // label_Suppression
            // 
            this.label_Suppression.Location = new System.Drawing.Point(8, 132);
            this.label_Suppression.Name = "label_Suppression";
            this.label_Suppression.Size = new System.Drawing.Size(224, 64);
            this.label_Suppression.TabIndex = 5;
            // 
            // contextMenuStrip_Rows
            // 
            this.contextMenuStrip_Rows.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Copy,
            this.menuItem_MarkFalseAlarm,
            this.menuItem_RemoveFalseAlarm,
            this.menuItem_AddTODO,
            this.menuItem_ExternalTool,
            this.menuItem_Separator1,
            this.menuItem_HideCode,
            this.menuItem_DontCheckFile,
            this.menuItem_Separator2,
            this.menuItem_NavigateToID,
            this.menuItem_Search});
            this.contextMenuStrip_Rows.Name = "contextMenuStrip_Rows";
            // 
            // menuItem_Copy
            // 
            this.menuItem_Copy.Name = "menuItem_Copy";
            this.menuItem_Copy.Text = "Copy selected messages to clipboard";
            // 
            // menuItem_MarkFalseAlarm
            // 
            this.menuItem_MarkFalseAlarm.Name = "menuItem_MarkFalseAlarm";
            this.menuItem_MarkFalseAlarm.Text = "Mark selected messages as False Alarms";
            // 
            // menuItem_RemoveFalseAlarm
            // 
            this.menuItem_RemoveFalseAlarm.Name = "menuItem_RemoveFalseAlarm";
            this.menuItem_RemoveFalseAlarm.Text = "Remove False Alarm marks from selected messages";
            // 
            // menuItem_AddTODO
            // 
            this.menuItem_AddTODO.Name = "menuItem_AddTODO";
            this.menuItem_AddTODO.Text = "Add TODO comment for selected message";
            // 
            // menuItem_ExternalTool
            // 
            this.menuItem_ExternalTool.Name = "menuItem_ExternalTool";
            this.menuItem_ExternalTool.Text = "Send selected message to external tool";
            // 
            // menuItem_HideCode
            // 
            this.menuItem_HideCode.Name = "menuItem_HideCode";
            this.menuItem_HideCode.Text = "Hide all messages with this code";
            // 
            // menuItem_DontCheckFile
            // 
            this.menuItem_DontCheckFile.Name = "menuItem_DontCheckFile";
            this.menuItem_DontCheckFile.Text = "Don't check files like this one";
            // 
            // menuItem_NavigateToID
            // 
            this.menuItem_NavigateToID.Name = "menuItem_NavigateToID";
            this.menuItem_NavigateToID.Text = "Navigate to ID...";
            // 
            // menuItem_Search
            // 
            this.menuItem_Search.Name = "menuItem_Search";
            this.menuItem_Search.Text = "Search in messages...";
            // 
            // tray_EVBENOR
            // 
            this.tray_EVBENOR.Text = "EVBENOR-Studio";
            this.tray_EVBENOR.Visible = false;
            // 
            // TrayContextMenuStrip
            // 
            this.TrayContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trayMenuItem_Pause,
            this.trayMenuItem_Abort});
            this.TrayContextMenuStrip.Name = "TrayContextMenuStrip";
            // 
            // trayMenuItem_Pause
            // 
            this.trayMenuItem_Pause.Name = "trayMenuItem_Pause";
            this.trayMenuItem_Pause.Text = "Pause analysis";
            // 
            // trayMenuItem_Abort
            // 
            this.trayMenuItem_Abort.Name = "trayMenuItem_Abort";
            this.trayMenuItem_Abort.Text = "Abort analysis";
            // 
            // timer_TrayAnimation
            // 
            this.timer_TrayAnimation.Interval = 150;
            // 
            // DynamicErrorList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EVBENORErrorList);
            this.Controls.Add(this.panel_Options);
            this.Controls.Add(this.EVBENORToolStrip);
            this.Name = "DynamicErrorList";
            this.Size = new System.Drawing.Size(760, 300);
            this.EVBENORToolStrip.ResumeLayout(false);
            this.EVBENORToolStrip.PerformLayout();
            this.panel_Options.ResumeLayout(false);
            this.contextMenuStrip_Rows.ResumeLayout(false);
            this.TrayContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip EVBENORToolStrip;
        private System.Windows.Forms.ToolStripButton toolstrip_Fails;
        private System.Windows.Forms.ToolStripButton toolstrip_L1Warnings;
        private System.Windows.Forms.ToolStripButton toolstrip_L2Warnings;
        private System.Windows.Forms.ToolStripButton toolstrip_L3Warnings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton_GA;
        private System.Windows.Forms.ToolStripButton toolStripButton_OP;
        private System.Windows.Forms.ToolStripButton toolStripButton_64;
        private System.Windows.Forms.ToolStripButton toolStripButton_MP;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton_FA;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDown_QuickFilter;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_FilterCodes;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox_FilterCodes;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_FilterMessages;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox_FilterMessages;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_FilterFiles;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox_FilterFiles;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_FilterProjects;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox_FilterProjects;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_RemoveAllFilters;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton_PrevMsg;
        private System.Windows.Forms.ToolStripButton toolStripButton_NextMsg;
        private System.Windows.Forms.ToolStripButton toolStripButton_Search;
        private System.Windows.Forms.ToolStripButton toolStripButton_Options;
        /// <summary>Shows the trial clicks left; visible while the licence is not valid.</summary>
        public System.Windows.Forms.ToolStripLabel TrialClickCounter;
        /// <summary>The message grid, bound to View_Main.</summary>
        public SourceGrid.DataGrid EVBENORErrorList;
        private System.Windows.Forms.Panel panel_Options;
        private System.Windows.Forms.CheckBox checkBox_TrayIcon;
        private System.Windows.Forms.CheckBox checkBox_SaveAfterMark;
        private System.Windows.Forms.CheckBox checkBox_ProjectColumn;
        private System.Windows.Forms.Label label_IncrementalDepth;
        private System.Windows.Forms.ComboBox comboBox_IncrementalDepth;
        private System.Windows.Forms.Label label_Suppression;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Rows;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Copy;
        private System.Windows.Forms.ToolStripMenuItem menuItem_MarkFalseAlarm;
        private System.Windows.Forms.ToolStripMenuItem menuItem_RemoveFalseAlarm;
        private System.Windows.Forms.ToolStripMenuItem menuItem_AddTODO;
        private System.Windows.Forms.ToolStripMenuItem menuItem_ExternalTool;
        private System.Windows.Forms.ToolStripSeparator menuItem_Separator1;
        private System.Windows.Forms.ToolStripMenuItem menuItem_HideCode;
        private System.Windows.Forms.ToolStripMenuItem menuItem_DontCheckFile;
        private System.Windows.Forms.ToolStripSeparator menuItem_Separator2;
        private System.Windows.Forms.ToolStripMenuItem menuItem_NavigateToID;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Search;
        /// <summary>Notification-area icon: run progress and the end-of-run balloon.</summary>
        public System.Windows.Forms.NotifyIcon tray_EVBENOR;
        /// <summary>Pause/abort menu of the tray icon during incremental runs.</summary>
        public System.Windows.Forms.ContextMenuStrip TrayContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem trayMenuItem_Pause;
        private System.Windows.Forms.ToolStripMenuItem trayMenuItem_Abort;
        private System.Windows.Forms.Timer timer_TrayAnimation;
    }
}
