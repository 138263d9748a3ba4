// Stand-in for RAD Studio (bds.exe): the IDE's main window. Main menu (File, Project and what
// plug-ins add), the Project Manager (the group's projects and files; a double click opens a file,
// a click on a project makes it the active one), the code editor pages and a status line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RadStudioStandIn
{
    public class MainWindow : Form
    {
        private readonly BdsHost host;
        private readonly MenuStrip menuStrip = new MenuStrip();
        private readonly TreeView projectTree = new TreeView();
        private readonly TabControl editorTabs = new TabControl();
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private readonly Timer idleTimer = new Timer();
        private readonly Dictionary<SourceModule, EditorPage> pages = new Dictionary<SourceModule, EditorPage>();

        public MainWindow(BdsHost host)
        {
            this.host = host;
            Text = "RAD Studio (stand-in)";
            ClientSize = new Size(1000, 680);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(10, 10);

            projectTree.Dock = DockStyle.Fill;
            projectTree.HideSelection = false;
            projectTree.NodeMouseDoubleClick += ProjectTree_NodeMouseDoubleClick;
            projectTree.AfterSelect += ProjectTree_AfterSelect;

            editorTabs.Dock = DockStyle.Fill;
            editorTabs.SelectedIndexChanged += delegate
            {
                EditorPage page = editorTabs.SelectedTab as EditorPage;
                if (page != null)
                    host.CurrentModule = page.Module;
            };

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(editorTabs);
            split.Panel2.Controls.Add(projectTree);
            split.Panel2.Controls.Add(new Label { Text = "Project Manager", Dock = DockStyle.Top, Height = 18 });
            split.SplitterDistance = 720;

            StatusStrip statusStrip = new StatusStrip();
            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusStrip.Items.Add(statusLabel);

            Controls.Add(split);
            Controls.Add(menuStrip);
            Controls.Add(statusStrip);
            MainMenuStrip = menuStrip;

            // RAD Studio raises idle notifications when its message loop runs out of messages.
            // Here host.OnIdle runs on a fixed 300 ms timer, and only from OnShown until the
            // window starts closing.
            idleTimer.Interval = 300;
            idleTimer.Tick += delegate { host.OnIdle(); };

            CreateHandle();
        }

        /// <summary>The IDE's own menu items; plug-ins add theirs through the menu service.</summary>
        internal MenuService CreateMenu()
        {
            MenuService menu = new MenuService(host, menuStrip);
            menu.AddIdeItem(null, "FileMenu", "&File", null);
            menu.AddIdeItem("FileMenu", "FileOpenItem", "&Open...", delegate { OpenFileDialog(); });
            menu.AddIdeItem("FileMenu", "FileSaveAllItem", "Save A&ll", delegate { host.SaveAll(); });
            menu.AddIdeItem("FileMenu", "FileExitItem", "E&xit", delegate { Close(); });
            menu.AddIdeItem(null, "ProjectMenu", "&Project", null);
            menu.AddIdeItem("ProjectMenu", "ProjectCompileItem", "&Compile Active Project", delegate { host.Compile(false); });
            menu.AddIdeItem("ProjectMenu", "ProjectCompileAllItem", "Compile &All Projects", delegate { host.Compile(true); });
            AddChoiceMenu(menu.AddIdeItem("ProjectMenu", "ProjectPlatformMenu", "Target &Platform", null), p => p.Platforms, p => p.CurrentPlatform,
                (p, platform) => { p.CurrentPlatform = platform; host.OnProjectChanged(p); });
            AddChoiceMenu(menu.AddIdeItem("ProjectMenu", "ProjectConfigurationMenu", "&Build Configuration", null), p => p.BuildConfigurations.Skip(1).Select(c => c.Name),
                p => p.ActiveConfiguration.Name, (p, name) => p.ActiveConfiguration = p.BuildConfigurations.First(c => c.Name == name));
            return menu;
        }

        /// <summary>A submenu that offers the choices of the active project and checks the current one.</summary>
        private void AddChoiceMenu(MenuItem item, Func<Project, IEnumerable<string>> choices, Func<Project, string> current, Action<Project, string> choose)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)item.UI;
            menu.DropDownItems.Add("(no project)").Enabled = false;
            menu.DropDownOpening += delegate
            {
                Project p = host.ActiveProject;
                if (p == null)
                    return;
                menu.DropDownItems.Clear();
                foreach (string choice in choices(p))
                {
                    string chosen = choice;
                    ToolStripMenuItem entry = new ToolStripMenuItem(choice);
                    entry.Checked = choice == current(p);
                    entry.Click += delegate { choose(p, chosen); };
                    menu.DropDownItems.Add(entry);
                }
            };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            idleTimer.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            idleTimer.Stop();
            host.OnShutdown();
            // WinForms on Windows disposes the forms a closing window owns (the plug-in's windows); Mono does not.
            foreach (Form owned in OwnedForms)
                owned.Dispose();
            base.OnFormClosing(e);
        }

        public void ShowStatus(string text)
        {
            statusLabel.Text = text.Replace(Environment.NewLine, " ");
        }

        #region Project Manager

        internal void RefreshProjectTree()
        {
            projectTree.BeginUpdate();
            projectTree.Nodes.Clear();
            ProjectGroup group = host.Group;
            if (group != null)
            {
                TreeNode root = projectTree.Nodes.Add(Path.GetFileName(group.FileName));
                foreach (Project p in group.Projects)
                {
                    TreeNode pn = root.Nodes.Add(p.Name + " (" + p.ActiveConfiguration.Name + ", " + p.CurrentPlatform + ")");
                    pn.Tag = p;
                    if (p == host.ActiveProject)
                        pn.NodeFont = new Font(projectTree.Font, FontStyle.Bold);
                    foreach (ModuleInfo m in p.Modules)
                        pn.Nodes.Add(Path.GetFileName(m.FileName)).Tag = m;
                }
                root.ExpandAll();
                Text = "RAD Studio (stand-in) - " + Path.GetFileNameWithoutExtension(group.FileName);
            }
            projectTree.EndUpdate();
        }

        private void ProjectTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Project p = e.Node.Tag as Project;
            if (p != null && p != host.ActiveProject)
            {
                host.ActiveProject = p;
                RefreshProjectTree();
            }
        }

        private void ProjectTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ModuleInfo m = e.Node.Tag as ModuleInfo;
            if (m != null)
                host.OpenFile(m.FileName);
        }

        #endregion

        #region Editors

        internal void ShowEditor(SourceModule module)
        {
            EditorPage page;
            if (!pages.TryGetValue(module, out page))
            {
                page = new EditorPage(module);
                pages[module] = page;
                editorTabs.TabPages.Add(page);
            }
            editorTabs.SelectedTab = page;
            page.ShowCursor();
        }

        private void OpenFileDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Project groups, C++ projects and C/C++ files|*.groupproj;*.cbproj;*.cpp;*.c;*.cc;*.cxx;*.h;*.hpp|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    host.OpenFile(dialog.FileName);
            }
        }

        #endregion
    }

    /// <summary>A page of the code editor: the text of a source module.</summary>
    public class EditorPage : TabPage
    {
        /// <summary>
        /// The code editor here is a plain monospace TextBox, without the syntax highlighting or
        /// code insight of RAD Studio's editor.
        /// </summary>
        private readonly TextBox textBox = new TextBox();
        private bool updating;

        public EditorPage(SourceModule module)
        {
            Module = module;
            textBox.Multiline = true;
            textBox.WordWrap = false;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Font = new Font(FontFamily.GenericMonospace, 10);
            textBox.Dock = DockStyle.Fill;
            textBox.HideSelection = false;
            Controls.Add(textBox);

            LoadText();
            module.Changed += delegate { if (!updating && IsHandleCreated) BeginInvoke((Action)LoadText); };
            module.View.Repaint += delegate { if (IsHandleCreated) BeginInvoke((Action)ShowCursor); };
            textBox.TextChanged += TextBox_TextChanged;
            textBox.KeyUp += delegate { CursorFromTextBox(); };
            textBox.MouseUp += delegate { CursorFromTextBox(); };
        }

        public SourceModule Module { get; private set; }

        private void LoadText()
        {
            updating = true;
            textBox.Text = Module.Text.Replace("\n", Environment.NewLine);
            Text = Path.GetFileName(Module.FileName) + (Module.Modified ? " *" : string.Empty);
            updating = false;
            ShowCursor();
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (updating)
                return;
            updating = true;
            Module.Text = textBox.Text.Replace("\r\n", "\n");
            Text = Path.GetFileName(Module.FileName) + " *";
            updating = false;
            CursorFromTextBox();
        }

        /// <summary>The view's cursor line is selected and scrolled into sight.</summary>
        internal void ShowCursor()
        {
            int row = Module.View.Row;
            string[] lines = textBox.Lines;
            int start = 0;
            for (int i = 0; i < row - 1 && i < lines.Length; i++)
                start += lines[i].Length + Environment.NewLine.Length;
            // The column of the view's cursor is ignored here: the whole cursor row is selected,
            // while RAD Studio's editor places the caret at the row and column.
            textBox.Select(Math.Min(start, textBox.TextLength), row - 1 < lines.Length ? lines[row - 1].Length : 0);
            textBox.ScrollToCaret();
        }

        private void CursorFromTextBox()
        {
            int at = textBox.SelectionStart;
            int line = textBox.GetLineFromCharIndex(at);
            Module.View.SetCursor(line + 1, at - textBox.GetFirstCharIndexFromLine(line) + 1);
        }
    }
}
