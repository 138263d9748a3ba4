// Stand-in for RAD Studio (bds.exe): the IDE's main window. Main menu (File, Project, Tools, Help
// and what plug-ins add), the Project Manager (the group's projects and files; a double click opens
// a file, a click on a project makes it the active one), the code editor pages and a status line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Borland.Studio.ToolsAPI;

namespace RadStudioStandIn
{
    public class MainWindow : Form
    {
        private readonly BdsHost host;
        private readonly MenuStrip menuStrip = new MenuStrip();
        private readonly TreeView projectTree = new TreeView();
        private readonly TabControl editorTabs = new TabControl();
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel cursorLabel = new ToolStripStatusLabel();
        private readonly Timer idleTimer = new Timer();
        private readonly Dictionary<ModuleBase, EditorPage> pages = new Dictionary<ModuleBase, EditorPage>();
        private ToolStripMenuItem platformMenu;
        private ToolStripMenuItem configurationMenu;
        private bool exitWithoutQuestions;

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
            editorTabs.SelectedIndexChanged += EditorTabs_SelectedIndexChanged;

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(editorTabs);
            split.Panel2.Controls.Add(projectTree);
            Label pmCaption = new Label { Text = "Project Manager", Dock = DockStyle.Top, Height = 18 };
            split.Panel2.Controls.Add(pmCaption);
            split.SplitterDistance = 720;

            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusStrip.Items.Add(statusLabel);
            statusStrip.Items.Add(cursorLabel);

            Controls.Add(split);
            Controls.Add(menuStrip);
            Controls.Add(statusStrip);
            MainMenuStrip = menuStrip;

            idleTimer.Interval = 300;
            idleTimer.Tick += delegate { host.OnIdle(); };

            CreateHandle();
        }

        /// <summary>The IDE's own menu items; plug-ins add theirs through the menu service.</summary>
        internal MenuService CreateMenu()
        {
            MenuService menu = new MenuService(menuStrip, this);
            menu.AddIdeItem(null, "FileMenu", "&File", null);
            menu.AddIdeItem("FileMenu", "FileOpenItem", "&Open...", delegate { OpenFileDialog(false); });
            menu.AddIdeItem("FileMenu", "FileOpenProjectItem", "Open &Project...", delegate { OpenFileDialog(true); });
            menu.AddIdeItem("FileMenu", "FileSaveItem", "&Save", delegate { SaveCurrent(); });
            menu.AddIdeItem("FileMenu", "FileSaveAllItem", "Save A&ll", delegate { host.SaveAll(); });
            menu.AddIdeItem("FileMenu", "FileCloseItem", "&Close", delegate { CloseCurrentPage(); });
            menu.AddIdeItem("FileMenu", "FileSep1", "-", null);
            menu.AddIdeItem("FileMenu", "FileExitItem", "E&xit", delegate { CloseWithoutQuestions(); });
            menu.AddIdeItem(null, "ProjectMenu", "&Project", null);
            menu.AddIdeItem("ProjectMenu", "ProjectCompileItem", "&Compile Active Project", delegate { host.Compile(false); });
            menu.AddIdeItem("ProjectMenu", "ProjectCompileAllItem", "Compile &All Projects", delegate { host.Compile(true); });
            menu.AddIdeItem("ProjectMenu", "ProjectSep1", "-", null);
            menu.AddIdeItem("ProjectMenu", "ProjectPlatformMenu", "Target &Platform", null);
            menu.AddIdeItem("ProjectMenu", "ProjectConfigurationMenu", "&Build Configuration", null);
            menu.AddIdeItem(null, "ToolsMenu", "&Tools", null);
            menu.AddIdeItem("ToolsMenu", "ToolsOptionsItem", "&Options...", delegate
            {
                MessageBox.Show(this, "The RAD Studio stand-in has no options of its own.", Text);
            });
            menu.AddIdeItem(null, "HelpMenu", "&Help", null);
            menu.AddIdeItem("HelpMenu", "HelpAboutItem", "&About...", delegate { ShowAbout(); });

            platformMenu = (ToolStripMenuItem)menu.Find("ProjectPlatformMenu").UI;
            platformMenu.DropDownItems.Add("(none)");
            platformMenu.DropDownOpening += delegate { FillPlatformMenu(); };
            configurationMenu = (ToolStripMenuItem)menu.Find("ProjectConfigurationMenu").UI;
            configurationMenu.DropDownItems.Add("(none)");
            configurationMenu.DropDownOpening += delegate { FillConfigurationMenu(); };
            return menu;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            idleTimer.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!exitWithoutQuestions && e.CloseReason == CloseReason.UserClosing)
            {
                List<SourceModule> modified = host.OpenModules.Where(m => m.Buffer.Modified).ToList();
                if (modified.Count > 0)
                {
                    DialogResult answer = MessageBox.Show(this, "Save changes to " + string.Join(", ", modified.Select(m => Path.GetFileName(m.FileName))) + "?",
                        Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (answer == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (answer == DialogResult.Yes)
                        host.SaveAll();
                }
            }
            idleTimer.Stop();
            host.OnShutdown();
            base.OnFormClosing(e);
        }

        /// <summary>Closes the IDE; modified files are not saved and nobody is asked.</summary>
        internal void CloseWithoutQuestions()
        {
            exitWithoutQuestions = true;
            Close();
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
                root.Tag = group;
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
                host.ActiveProject = p;
        }

        private void ProjectTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ModuleInfo m = e.Node.Tag as ModuleInfo;
            if (m != null)
                host.OpenFile(m.FileName);
        }

        private void FillPlatformMenu()
        {
            platformMenu.DropDownItems.Clear();
            Project p = host.ActiveProject;
            if (p == null)
            {
                platformMenu.DropDownItems.Add("(no project)").Enabled = false;
                return;
            }
            foreach (string platform in p.Platforms)
            {
                string chosen = platform;
                ToolStripMenuItem item = new ToolStripMenuItem(platform);
                item.Checked = platform == p.CurrentPlatform;
                item.Click += delegate { host.SetPlatform(p, chosen); };
                platformMenu.DropDownItems.Add(item);
            }
        }

        private void FillConfigurationMenu()
        {
            configurationMenu.DropDownItems.Clear();
            Project p = host.ActiveProject;
            if (p == null)
            {
                configurationMenu.DropDownItems.Add("(no project)").Enabled = false;
                return;
            }
            foreach (BuildConfiguration c in p.NamedConfigurations)
            {
                BuildConfiguration chosen = c;
                ToolStripMenuItem item = new ToolStripMenuItem(c.Name);
                item.Checked = c == p.ActiveConfiguration;
                item.Click += delegate { p.ActiveConfiguration = chosen; };
                configurationMenu.DropDownItems.Add(item);
            }
        }

        #endregion

        #region Editors

        internal void ShowEditor(SourceModule module)
        {
            EditorPage page;
            if (!pages.TryGetValue(module, out page))
            {
                page = new EditorPage(module);
                page.CursorMoved += delegate { cursorLabel.Text = module.CursorLine + ": " + module.Editor.View.Column; };
                pages[module] = page;
                editorTabs.TabPages.Add(page);
            }
            editorTabs.SelectedTab = page;
            page.ShowCursor();
        }

        internal void ShowUrl(UrlModule module)
        {
            EditorPage page;
            if (!pages.TryGetValue(module, out page))
            {
                page = new EditorPage(module);
                pages[module] = page;
                editorTabs.TabPages.Add(page);
            }
            editorTabs.SelectedTab = page;
        }

        private void EditorTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            EditorPage page = editorTabs.SelectedTab as EditorPage;
            if (page != null)
                host.OnEditorActivated(page.Module);
        }

        private void CloseCurrentPage()
        {
            EditorPage page = editorTabs.SelectedTab as EditorPage;
            if (page == null)
                return;
            SourceModule source = page.Module as SourceModule;
            if (source != null && source.Buffer.Modified &&
                MessageBox.Show(this, "Save changes to " + Path.GetFileName(source.FileName) + "?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
                source.Save(false, true);
            pages.Remove(page.Module);
            editorTabs.TabPages.Remove(page);
            if (source != null)
                host.CloseModule(source);
        }

        private void SaveCurrent()
        {
            SourceModule source = host.CurrentModule as SourceModule;
            if (source != null)
                source.Save(false, true);
        }

        private void OpenFileDialog(bool project)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = project
                    ? "Project groups and C++ projects (*.groupproj;*.cbproj)|*.groupproj;*.cbproj"
                    : "C/C++ files (*.cpp;*.c;*.cc;*.cxx;*.h;*.hpp)|*.cpp;*.c;*.cc;*.cxx;*.h;*.hpp|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    host.OpenFile(dialog.FileName);
            }
        }

        #endregion

        private void ShowAbout()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("RAD Studio (stand-in), " + BdsHost.ProductIdentifier);
            sb.AppendLine();
            sb.AppendLine("Installed products:");
            lock (host.AboutBoxEntries)
                foreach (PluginInfo info in host.AboutBoxEntries.Values)
                    sb.AppendLine("  " + info);
            MessageBox.Show(this, sb.ToString(), "About RAD Studio");
        }
    }

    /// <summary>A page of the code editor: the text of a source module, or the address of a web page.</summary>
    public class EditorPage : TabPage
    {
        private readonly TextBox textBox = new TextBox();
        private readonly SourceModule source;
        private bool updating;

        public event EventHandler CursorMoved;

        public EditorPage(ModuleBase module)
        {
            Module = module;
            Text = Path.GetFileName(module.FileName);
            textBox.Multiline = true;
            textBox.WordWrap = false;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Font = new Font(FontFamily.GenericMonospace, 10);
            textBox.Dock = DockStyle.Fill;
            textBox.HideSelection = false;
            Controls.Add(textBox);

            source = module as SourceModule;
            if (source == null)
            {
                Text = module.FileName;
                textBox.ReadOnly = true;
                textBox.Text = "Web page " + module.FileName + Environment.NewLine + Environment.NewLine +
                    "(The RAD Studio stand-in opens the page's address in the IDE but shows no web pages.)";
                return;
            }
            LoadText();
            source.Buffer.Changed += delegate { if (!updating && IsHandleCreated) BeginInvoke((Action)LoadText); };
            source.Editor.View.Repaint += delegate { if (IsHandleCreated) BeginInvoke((Action)ShowCursor); };
            textBox.TextChanged += TextBox_TextChanged;
            textBox.KeyUp += delegate { CursorFromTextBox(); };
            textBox.MouseUp += delegate { CursorFromTextBox(); };
        }

        public ModuleBase Module { get; private set; }

        private void LoadText()
        {
            updating = true;
            try
            {
                textBox.Text = source.Buffer.Text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                Text = Path.GetFileName(source.FileName) + (source.Buffer.Modified ? " *" : string.Empty);
            }
            finally
            {
                updating = false;
            }
            ShowCursor();
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (updating)
                return;
            updating = true;
            try
            {
                source.Buffer.Text = textBox.Text.Replace("\r\n", "\n");
                Text = Path.GetFileName(source.FileName) + " *";
            }
            finally
            {
                updating = false;
            }
            CursorFromTextBox();
        }

        /// <summary>The view's cursor line is selected and scrolled into sight.</summary>
        internal void ShowCursor()
        {
            if (source == null)
                return;
            int row = source.CursorLine;
            int start = 0;
            string[] lines = textBox.Lines;
            for (int i = 0; i < row - 1 && i < lines.Length; i++)
                start += lines[i].Length + Environment.NewLine.Length;
            int length = row - 1 < lines.Length ? lines[row - 1].Length : 0;
            if (start > textBox.TextLength)
                start = textBox.TextLength;
            textBox.Select(start, length);
            textBox.ScrollToCaret();
            OnCursorMoved();
        }

        private void CursorFromTextBox()
        {
            if (source == null)
                return;
            int at = textBox.SelectionStart;
            int line = textBox.GetLineFromCharIndex(at);
            int col = at - textBox.GetFirstCharIndexFromLine(line);
            source.Editor.View.SetCursor(line + 1, col + 1);
            OnCursorMoved();
        }

        private void OnCursorMoved()
        {
            EventHandler handler = CursorMoved;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
