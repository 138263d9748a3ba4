// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): the main window. Menus (File,
// Build, Tools, and the package's own from Menus.vsct), Solution Explorer, the document view, the
// bottom tool area (Output window and the tool windows docked there), floating tool windows, and
// the status bar bound to DTE.StatusBar.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using VisualStudioStandIn.Model;

    public class MainForm : Form
    {
        /// <summary>The Output window's GUID (ToolWindowGuids80.Outputwindow).</summary>
        public static readonly Guid OutputWindowGuid = new Guid("34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3");

        private readonly DevenvHost host;
        private readonly MenuStrip menu = new MenuStrip();
        private readonly TreeView solutionTree = new TreeView();
        private readonly TabControl documentTabs = new TabControl();
        private readonly TabControl bottomTabs = new TabControl();
        private readonly TabPage outputPage = new TabPage("Output");
        private readonly ComboBox outputPanes = new ComboBox();
        private readonly TextBox outputText = new TextBox();
        private readonly StatusStrip status = new StatusStrip();
        private readonly ToolStripStatusLabel statusText = new ToolStripStatusLabel("Ready");
        private readonly ToolStripProgressBar statusProgress = new ToolStripProgressBar();
        private readonly Timer refreshTimer = new Timer();
        private readonly Dictionary<Guid, WindowFrame> toolFrames = new Dictionary<Guid, WindowFrame>();
        private readonly Dictionary<Guid, WindowFrame> shellFrames = new Dictionary<Guid, WindowFrame>();
        private readonly Dictionary<DocumentModel, DocumentView> documentViews = new Dictionary<DocumentModel, DocumentView>();
        private readonly HashSet<OutputWindowPaneModel> watchedPanes = new HashSet<OutputWindowPaneModel>();
        private TabPage lastBottomTab;
        private volatile bool outputDirty = true;
        private volatile bool statusDirty = true;
        private bool exiting;
        private bool selectingDocument;

        public MainForm(DevenvHost host)
        {
            this.host = host;
            Text = "Microsoft Visual Studio (stand-in)";
            Size = new Size(1200, 850);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);

            // Status bar.
            statusText.Spring = true;
            statusText.TextAlign = ContentAlignment.MiddleLeft;
            statusProgress.Visible = false;
            statusProgress.Size = new Size(200, 16);
            status.Items.AddRange(new ToolStripItem[] { statusText, statusProgress });

            // Solution Explorer.
            solutionTree.Dock = DockStyle.Fill;
            solutionTree.HideSelection = false;
            solutionTree.AfterSelect += (s, e) => SolutionSelectionChanged(e.Node);
            solutionTree.NodeMouseDoubleClick += (s, e) => OpenNode(e.Node);
            Label explorerTitle = new Label { Text = "Solution Explorer", Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ControlDark, ForeColor = Color.White };

            // Documents.
            documentTabs.Dock = DockStyle.Fill;
            documentTabs.SelectedIndexChanged += (s, e) => DocumentTabSelected();

            // Output window.
            outputPanes.Dock = DockStyle.Top;
            outputPanes.DropDownStyle = ComboBoxStyle.DropDownList;
            outputPanes.SelectedIndexChanged += (s, e) => outputDirty = true;
            outputText.Dock = DockStyle.Fill;
            outputText.Multiline = true;
            outputText.ReadOnly = true;
            outputText.ScrollBars = ScrollBars.Both;
            outputText.WordWrap = false;
            outputText.Font = new Font(FontFamily.GenericMonospace, 9);
            outputPage.Controls.Add(outputText);
            outputPage.Controls.Add(outputPanes);
            bottomTabs.Dock = DockStyle.Fill;
            bottomTabs.TabPages.Add(outputPage);
            bottomTabs.SelectedIndexChanged += (s, e) => BottomTabChanged();
            lastBottomTab = outputPage;

            SplitContainer right = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            right.Panel1.Controls.Add(documentTabs);
            right.Panel2.Controls.Add(bottomTabs);
            SplitContainer outer = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
            outer.Panel1.Controls.Add(solutionTree);
            outer.Panel1.Controls.Add(explorerTitle);
            outer.Panel2.Controls.Add(right);

            MainMenuStrip = menu;
            Controls.Add(outer);
            Controls.Add(menu);
            Controls.Add(status);

            Load += (s, e) =>
            {
                outer.SplitterDistance = 260;
                right.SplitterDistance = Math.Max(100, right.Height - 330);
            };

            host.Dte.StatusBarModel.Changed += (s, e) => statusDirty = true;
            host.Dte.ActiveDocumentChanged += (s, e) => host.OnUiLater(ActiveDocumentChanged);
            host.Dte.DocumentClosed += (s, e) => host.OnUiLater(() => RemoveDocument(e.Document));

            refreshTimer.Interval = 200;
            refreshTimer.Tick += (s, e) => RefreshViews();
            refreshTimer.Start();
        }

        /// <summary>For a window that is not shown (tests): makes the handles Invoke needs.</summary>
        public void CreateHandles()
        {
            IntPtr handle = Handle;
            CreateControl();
        }

        public void CloseForExit()
        {
            exiting = true;
            foreach (Form form in OwnedForms)
                form.Dispose();
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!exiting && e.CloseReason == CloseReason.UserClosing)
            {
                // Closing the window is File.Exit, as in Visual Studio.
                e.Cancel = true;
                RunSafely("File.Exit", () => host.Dte.ExecuteCommand("File.Exit", string.Empty));
                return;
            }

            base.OnFormClosing(e);
        }

        #region Menus

        public void BuildMenus()
        {
            menu.Items.Clear();

            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add(new ToolStripMenuItem("&Open Solution...", null, (s, e) => OpenSolutionDialog(), Keys.Control | Keys.Shift | Keys.O));
            file.DropDownItems.Add(new ToolStripMenuItem("Open &File...", null, (s, e) => OpenFileDialog(), Keys.Control | Keys.O));
            file.DropDownItems.Add(new ToolStripMenuItem("Save A&ll", null, (s, e) => RunSafely("File.SaveAll", () => host.ExecuteCommand("File.SaveAll")), Keys.Control | Keys.Shift | Keys.S));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (s, e) => RunSafely("File.Exit", () => host.Dte.ExecuteCommand("File.Exit", string.Empty))));
            menu.Items.Add(file);

            ToolStripMenuItem view = new ToolStripMenuItem("&View");
            view.DropDownItems.Add(new ToolStripMenuItem("&Output", null, (s, e) => ShowOutputWindow(null), Keys.Control | Keys.Alt | Keys.O));
            menu.Items.Add(view);

            ToolStripMenuItem build = new ToolStripMenuItem("&Build");
            build.DropDownItems.Add(new ToolStripMenuItem("&Build Solution", null, (s, e) => RunSafely("Build", () => host.Build()), Keys.F7));
            menu.Items.Add(build);

            ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
            tools.DropDownItems.Add(new ToolStripMenuItem("&Options...", null, (s, e) => RunSafely("Tools.Options", () => host.ShowOptions(null))));
            menu.Items.Add(tools);

            // The package's menus sit on the menu bar (group IDG_VS_MM_TOOLSADDINS), after Tools.
            foreach (CommandTable.Node node in host.Commands.TopMenus)
                menu.Items.Add(MenuFor(node));
        }

        private ToolStripMenuItem MenuFor(CommandTable.Node menuNode)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(menuNode.Text);
            bool firstGroup = true;

            foreach (CommandTable.Node child in menuNode.Children)
            {
                IEnumerable<CommandTable.Node> members = child.Kind == "Group" ? child.Children : new[] { child };
                List<ToolStripItem> items = new List<ToolStripItem>();

                foreach (CommandTable.Node member in members)
                {
                    if (member.Kind == "Menu")
                        items.Add(MenuFor(member));
                    else if (member.Kind == "Button" && !member.CommandWellOnly)
                        items.Add(ButtonFor(member));
                }

                if (items.Count == 0)
                    continue;
                if (!firstGroup)
                    item.DropDownItems.Add(new ToolStripSeparator());
                firstGroup = false;
                item.DropDownItems.AddRange(items.ToArray());
            }

            item.DropDownOpening += (s, e) => UpdateCommandStates(item);
            return item;
        }

        private ToolStripMenuItem ButtonFor(CommandTable.Node node)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(node.Text + (node.AllowParams ? " (argument)" : string.Empty));
            item.Tag = node;
            item.ToolTipText = node.CommandName;
            item.Click += (s, e) => RunPackageCommand(node);
            return item;
        }

        /// <summary>Enabled, Checked and Visible from the package's command service.</summary>
        private void UpdateCommandStates(ToolStripMenuItem menuItem)
        {
            foreach (ToolStripItem child in menuItem.DropDownItems)
            {
                CommandTable.Node node = child.Tag as CommandTable.Node;
                ToolStripMenuItem childItem = child as ToolStripMenuItem;
                if (node == null || childItem == null)
                    continue;

                System.ComponentModel.Design.MenuCommand command = host.FindCommand(node.Id);
                childItem.Enabled = command != null && command.Enabled;
                childItem.Checked = command != null && command.Checked;
                childItem.Visible = command == null || command.Visible;
            }
        }

        private void RunPackageCommand(CommandTable.Node node)
        {
            string argument = null;
            if (node.AllowParams)
            {
                using (ArgumentPrompt prompt = new ArgumentPrompt(node.CommandName))
                {
                    if (prompt.ShowDialog(this) != DialogResult.OK)
                        return;
                    argument = prompt.Argument.Length > 0 ? prompt.Argument : null;
                }
            }

            int hr = host.Exec(node.Id, argument);
            if (hr < 0)
                host.Dte.StatusBarModel.Text = node.CommandName + " failed (0x" + hr.ToString("X8") + ")";
        }

        private void RunSafely(string what, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                host.LogException(what, e);
                host.Dte.StatusBarModel.Text = what + ": " + e.Message;
            }
        }

        private void OpenSolutionDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Solution files (*.sln)|*.sln|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    RunSafely("Open Solution", () => host.OpenSolution(dialog.FileName));
            }
        }

        private void OpenFileDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "C/C++ files (*.c;*.cpp;*.h)|*.c;*.cpp;*.cxx;*.cc;*.h;*.hpp|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    RunSafely("Open File", () => host.OpenDocument(dialog.FileName));
            }
        }

        #endregion

        #region Solution Explorer and configurations

        public void SolutionChanged()
        {
            SolutionModel solution = host.Dte.SolutionModel;
            Text = (solution.IsOpen ? System.IO.Path.GetFileNameWithoutExtension(solution.FullName) + " - " : string.Empty) + "Microsoft Visual Studio (stand-in)";
            solutionTree.BeginUpdate();
            solutionTree.Nodes.Clear();

            if (solution.IsOpen)
            {
                TreeNode root = new TreeNode("Solution '" + System.IO.Path.GetFileNameWithoutExtension(solution.FullName) + "' (" + solution.AllProjects.Count(p => p.VC != null) + " projects)");
                foreach (ProjectModel project in solution.TopLevel)
                    root.Nodes.Add(ProjectNode(project));
                solutionTree.Nodes.Add(root);
                root.ExpandAll();
            }

            solutionTree.EndUpdate();
        }

        private TreeNode ProjectNode(ProjectModel project)
        {
            TreeNode node = new TreeNode(project.Name) { Tag = project };
            foreach (ProjectItemModel item in project.Items)
            {
                if (item.SubProjectModel != null)
                    node.Nodes.Add(ProjectNode(item.SubProjectModel));
                else
                    node.Nodes.Add(new TreeNode(item.Name) { Tag = item, ToolTipText = item.File == null ? null : item.File.FullPath });
            }

            return node;
        }

        private void SolutionSelectionChanged(TreeNode node)
        {
            if (node == null || node.Tag == null)
                host.Dte.Select();
            else
                host.Dte.Select(node.Tag);
        }

        private void OpenNode(TreeNode node)
        {
            ProjectItemModel item = node == null ? null : node.Tag as ProjectItemModel;
            if (item != null && item.File != null)
                RunSafely("Open " + item.Name, () => host.OpenDocument(item.File.FullPath));
        }

        #endregion

        #region Documents

        /// <summary>Shows the document's tab (made on first use) and selects it.</summary>
        public void ShowDocument(DocumentModel document)
        {
            DocumentView view;
            if (!documentViews.TryGetValue(document, out view))
            {
                view = new DocumentView(document);
                documentViews[document] = view;
                documentTabs.TabPages.Add(view);
            }

            if (documentTabs.SelectedTab != view)
            {
                selectingDocument = true;
                documentTabs.SelectedTab = view;
                selectingDocument = false;
            }

            if (host.Dte.ActiveDocumentModel != document)
                host.Dte.ActiveDocumentModel = document;
        }

        private void DocumentTabSelected()
        {
            DocumentView view = documentTabs.SelectedTab as DocumentView;
            if (!selectingDocument && view != null && host.Dte.ActiveDocumentModel != view.Document)
                host.Dte.ActiveDocumentModel = view.Document;
        }

        private void ActiveDocumentChanged()
        {
            DocumentModel document = host.Dte.ActiveDocumentModel;
            DocumentView view;
            if (document != null && documentViews.TryGetValue(document, out view) && documentTabs.SelectedTab != view)
            {
                selectingDocument = true;
                documentTabs.SelectedTab = view;
                selectingDocument = false;
            }
        }

        private void RemoveDocument(DocumentModel document)
        {
            DocumentView view;
            if (documentViews.TryGetValue(document, out view))
            {
                documentViews.Remove(document);
                documentTabs.TabPages.Remove(view);
                view.Dispose();
            }
        }

        #endregion

        #region Output window and tool windows

        /// <summary>Brings the Output window to the front, showing that pane (or the current one).</summary>
        public void ShowOutputWindow(OutputWindowPaneModel pane)
        {
            RefreshOutputPanes();
            if (pane != null)
                outputPanes.SelectedItem = pane.Name;
            else if (outputPanes.SelectedIndex < 0 && outputPanes.Items.Count > 0)
                outputPanes.SelectedIndex = 0;
            bottomTabs.SelectedTab = outputPage;
            outputDirty = true;
        }

        /// <summary>Puts the Output window's panes in its list (the package makes panes at any time).</summary>
        public void RefreshOutputPanes()
        {
            foreach (OutputWindowPaneModel pane in host.Dte.OutputWindowModel.Panes.ToList())
            {
                if (watchedPanes.Add(pane))
                {
                    pane.TextDocumentModel.Changed += (s, e) => outputDirty = true;
                    OutputWindowPaneModel shown = pane;
                    pane.Activated += (s, e) => host.OnUiLater(() => ShowOutputWindow(shown));
                    outputPanes.Items.Add(pane.Name);
                }
            }

            if (outputPanes.SelectedIndex < 0 && outputPanes.Items.Count > 0)
                outputPanes.SelectedItem = outputPanes.Items.Contains("Build") ? "Build" : outputPanes.Items[0];
        }

        /// <summary>
        /// A frame for a package's tool window: the pane's control goes into the bottom tool area
        /// (a tabbed window, like the error list beside the Output window) or into a floating
        /// window, as the pane's ProvideToolWindow attribute says. Hidden until Show.
        /// </summary>
        public WindowFrame CreateToolWindowFrame(object pane, Guid slot, string caption)
        {
            ToolWindowPane toolPane = pane as ToolWindowPane;
            Control control = toolPane == null ? null : toolPane.Window as Control;
            if (control == null)
                return null;

            ProvideToolWindowAttribute attribute = host.ToolWindows.FirstOrDefault(a => a.ToolType.GUID == slot);
            WindowFrame frame = new WindowFrame(host, caption, slot) { Pane = pane };
            control.Dock = DockStyle.Fill;

            // A pane whose style is MDI, or Float without the Output window as its neighbour, gets
            // a floating form here. Visual Studio shows an MDI tool window in the document area.
            bool tabbed = attribute == null || attribute.Style == VsDockStyle.Tabbed || attribute.Style == VsDockStyle.Linked
                || (attribute.Style != VsDockStyle.Float && attribute.Window != null && new Guid(attribute.Window) == OutputWindowGuid);

            if (tabbed)
            {
                TabPage page = new TabPage(caption ?? string.Empty) { Tag = frame };
                page.Controls.Add(control);
                frame.ShowAction = () =>
                {
                    bool wasShown = bottomTabs.TabPages.Contains(page) && bottomTabs.SelectedTab == page;
                    if (!bottomTabs.TabPages.Contains(page))
                        bottomTabs.TabPages.Add(page);
                    bottomTabs.SelectedTab = page;
                    if (!wasShown)
                        frame.NotifyShow(__FRAMESHOW.FRAMESHOW_WinShown);
                };
                frame.HideAction = () =>
                {
                    if (!bottomTabs.TabPages.Contains(page))
                        return;
                    bottomTabs.TabPages.Remove(page);
                    frame.NotifyShow(__FRAMESHOW.FRAMESHOW_WinHidden);
                };
                frame.OnScreen = () => Visible && bottomTabs.SelectedTab == page;
                frame.CaptionChanged += (s, e) => page.Text = frame.Caption;
            }
            else
            {
                Form window = new Form
                {
                    Text = caption ?? string.Empty,
                    FormBorderStyle = FormBorderStyle.SizableToolWindow,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.Manual,
                    Size = new Size(attribute.Width > 0 ? attribute.Width : 300, attribute.Height > 0 ? attribute.Height : 300),
                    Location = new Point(Left + attribute.PositionX, Top + attribute.PositionY),
                    Tag = frame,
                };
                window.Controls.Add(control);
                window.FormClosing += (s, e) =>
                {
                    if (e.CloseReason != CloseReason.UserClosing || exiting)
                        return;
                    e.Cancel = true;
                    window.Hide();
                    frame.NotifyClose();
                };
                frame.ShowAction = () =>
                {
                    bool wasShown = window.Visible;
                    if (!wasShown)
                        window.Show(this);
                    window.Activate();
                    if (!wasShown)
                        frame.NotifyShow(__FRAMESHOW.FRAMESHOW_WinShown);
                };
                frame.HideAction = () =>
                {
                    if (!window.Visible)
                        return;
                    window.Hide();
                    frame.NotifyShow(__FRAMESHOW.FRAMESHOW_WinHidden);
                };
                frame.OnScreen = () => window.Visible;
                frame.CaptionChanged += (s, e) => window.Text = frame.Caption;
            }

            // The pane's control must have a handle at once: the package invokes on it.
            IntPtr handle = control.Handle;
            toolFrames[slot] = frame;
            return frame;
        }

        /// <summary>
        /// The frame of a tool window by its GUID: a package's pane, the Output window, or a
        /// frame for any other shell window the package forces into existence (Find).
        /// </summary>
        public WindowFrame FindToolWindowFrame(Guid slot)
        {
            WindowFrame frame;
            if (toolFrames.TryGetValue(slot, out frame) || shellFrames.TryGetValue(slot, out frame))
                return frame;

            if (slot == OutputWindowGuid)
            {
                frame = new WindowFrame(host, "Output", slot);
                frame.ShowAction = () => ShowOutputWindow(null);
                // Hiding the Output window does nothing here. In Visual Studio, hiding the Output
                // window's frame closes the window.
                frame.HideAction = () => { };
                frame.OnScreen = () => Visible && bottomTabs.SelectedTab == outputPage;
            }
            else
            {
                // Any other shell window, such as Find, only gets a placeholder frame here:
                // showing it displays nothing, and it never counts as on screen. Visual Studio
                // opens the real window.
                frame = new WindowFrame(host, slot.ToString("B"), slot);
                frame.ShowAction = () => { };
                frame.HideAction = () => { };
                frame.OnScreen = () => false;
            }

            shellFrames[slot] = frame;
            return frame;
        }

        private void BottomTabChanged()
        {
            TabPage selected = bottomTabs.SelectedTab;
            if (selected == lastBottomTab)
                return;

            WindowFrame old = lastBottomTab == null ? null : lastBottomTab.Tag as WindowFrame;
            if (old != null && bottomTabs.TabPages.Contains(lastBottomTab))
                old.NotifyShow(__FRAMESHOW.FRAMESHOW_TabDeactivated);
            WindowFrame now = selected == null ? null : selected.Tag as WindowFrame;
            if (now != null)
                now.NotifyShow(__FRAMESHOW.FRAMESHOW_TabActivated);
            lastBottomTab = selected;
            outputDirty = true;
        }

        #endregion

        #region Refresh (timer)

        private void RefreshViews()
        {
            if (statusDirty)
            {
                statusDirty = false;
                StatusBarModel bar = host.Dte.StatusBarModel;
                string line = bar.InProgress && !string.IsNullOrEmpty(bar.ProgressLabel) ? bar.ProgressLabel : bar.Text;
                statusText.Text = string.IsNullOrEmpty(line) ? "Ready" : line;
                statusProgress.Visible = bar.InProgress;
                if (bar.InProgress && bar.ProgressTotal > 0)
                {
                    statusProgress.Maximum = bar.ProgressTotal;
                    statusProgress.Value = Math.Max(0, Math.Min(bar.ProgressCompleted, bar.ProgressTotal));
                }
            }

            if (outputDirty)
            {
                outputDirty = false;
                RefreshOutputPanes();
                OutputWindowPaneModel pane = host.Dte.OutputWindowModel.Panes.ToList().FirstOrDefault(p => p.Name == (string)outputPanes.SelectedItem);
                string text = pane == null ? string.Empty : pane.TextDocumentModel.Content.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                if (outputText.Text != text)
                {
                    outputText.Text = text;
                    outputText.SelectionStart = outputText.TextLength;
                    outputText.ScrollToCaret();
                }
            }

            foreach (DocumentView view in documentViews.Values)
                view.Refresh(false);
        }

        #endregion
    }

    /// <summary>
    /// A document's tab: a text box over the document's text. Edits go to the model's text; the
    /// package's edits and caret moves (DTE Selection) come back from it.
    /// </summary>
    public class DocumentView : TabPage
    {
        private volatile bool textDirty = true;
        private volatile bool caretDirty;
        private volatile bool highlightLine;
        private bool updating;

        public DocumentView(DocumentModel document)
            : base(document.Name)
        {
            Document = document;
            ToolTipText = document.FullName;
            Box = new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                AcceptsTab = true,
                HideSelection = false,
                Font = new Font(FontFamily.GenericMonospace, 10),
            };
            Controls.Add(Box);

            Box.TextChanged += (s, e) => TextEdited();
            Box.KeyUp += (s, e) => CaretMovedByUser();
            Box.MouseUp += (s, e) => CaretMovedByUser();
            document.TextDocument.Changed += (s, e) =>
            {
                if (!updating)
                    textDirty = true;
            };
            document.TextDocument.SelectionModel.Changed += (s, e) =>
            {
                if (!updating)
                {
                    highlightLine = true;
                    caretDirty = true;
                }
            };
            Refresh(true);
        }

        public DocumentModel Document { get; private set; }

        public TextBox Box { get; private set; }

        /// <summary>Brings text and caret up to date with the model (called by the window's timer).</summary>
        public void Refresh(bool force)
        {
            if (force || textDirty)
            {
                textDirty = false;
                updating = true;
                int start = Box.SelectionStart;
                Box.Text = Document.TextDocument.Text.Replace("\n", Environment.NewLine);
                Box.SelectionStart = Math.Min(start, Box.TextLength);
                updating = false;
                caretDirty = true;
            }

            if (caretDirty)
            {
                caretDirty = false;
                ShowModelCaret();
            }
        }

        private void TextEdited()
        {
            if (updating)
                return;
            updating = true;
            try
            {
                Document.TextDocument.Text = Box.Text;
            }
            finally
            {
                updating = false;
            }
        }

        private void CaretMovedByUser()
        {
            if (updating)
                return;
            int line = Box.GetLineFromCharIndex(Box.SelectionStart) + 1;
            int column = Box.SelectionStart - Box.GetFirstCharIndexFromLine(line - 1) + 1;
            updating = true;
            try
            {
                int offset = Document.TextDocument.LineStart(line) + column - 1;
                Document.TextDocument.SelectionModel.Select(offset, offset);
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>Puts the text box's caret where the model's (DTE Selection) is.</summary>
        private void ShowModelCaret()
        {
            TextSelectionModel selection = Document.TextDocument.SelectionModel;
            int line = selection.CurrentLine;
            int column = selection.CurrentColumn;
            int lineStart = Box.GetFirstCharIndexFromLine(Math.Max(0, line - 1));
            if (lineStart < 0)
                return;

            int lineLength = Box.Lines.Length >= line ? Box.Lines[line - 1].Length : 0;
            updating = true;
            try
            {
                // A caret the package moved shows its whole line selected, so it can be seen.
                if (highlightLine && selection.IsEmpty)
                    Box.Select(lineStart, lineLength);
                else
                    Box.Select(lineStart + Math.Min(column - 1, lineLength), 0);
                highlightLine = false;
                Box.ScrollToCaret();
            }
            finally
            {
                updating = false;
            }
        }
    }
}
