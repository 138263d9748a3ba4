// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): the Tools > Options dialog with
// the package's option pages ([ProvideOptionPage]) in a tree, each page's properties in a
// PropertyGrid, driven as Visual Studio drives a DialogPage (Activate, Deactivate, Apply on OK,
// Close after OK or Cancel); and the small prompt for a command's argument.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Shell;

    /// <summary>
    /// Pages are listed under their category node, named from the package's resource strings when
    /// an ID is given, otherwise from the attribute's names. Moving between pages calls Deactivate
    /// on the current page, and a false result cancels the move, while Activate on the new page
    /// adds it to the pages that OK will apply. On OK, an Apply result other than Apply keeps the
    /// dialog open, and Cancel also selects that page. Exceptions from page calls are logged and do
    /// not stop the dialog.
    /// </summary>
    public class OptionsDialog : Form
    {
        private readonly DevenvHost host;
        private readonly TreeView tree = new TreeView();
        private readonly PropertyGrid grid = new PropertyGrid();
        private readonly Label title = new Label();
        private readonly List<DialogPage> activated = new List<DialogPage>();
        private DialogPage current;

        public OptionsDialog(DevenvHost host, Type startPage)
        {
            this.host = host;
            Text = "Options";
            Size = new Size(860, 560);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            tree.Dock = DockStyle.Left;
            tree.Width = 240;
            tree.HideSelection = false;
            tree.BeforeSelect += (s, e) => e.Cancel = !LeavePage(e.Node);
            tree.AfterSelect += (s, e) => EnterPage(e.Node);

            title.Dock = DockStyle.Top;
            title.Height = 22;
            title.TextAlign = ContentAlignment.MiddleLeft;
            title.Font = new Font(Font, FontStyle.Bold);
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;

            Button ok = new Button { Text = "OK", Size = new Size(88, 26) };
            Button cancel = new Button { Text = "Cancel", Size = new Size(88, 26), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Ok();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            Panel right = new Panel { Dock = DockStyle.Fill, Padding = new Padding(6, 0, 0, 0) };
            right.Controls.Add(grid);
            right.Controls.Add(title);
            Controls.Add(right);
            Controls.Add(tree);
            Controls.Add(buttons);

            TreeNode first = null, start = null;
            foreach (ProvideOptionPageAttribute page in host.OptionPages)
            {
                string category = ResourceOr(page.CategoryResourceID, page.CategoryName);
                TreeNode categoryNode = tree.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == category);
                if (categoryNode == null)
                    categoryNode = tree.Nodes.Add(category);
                TreeNode node = categoryNode.Nodes.Add(ResourceOr(page.PageNameResourceID, page.PageName));
                node.Tag = page;
                first = first ?? node;
                if (page.PageType == startPage)
                    start = node;
            }

            tree.ExpandAll();
            Shown += (s, e) => tree.SelectedNode = start ?? first;
            FormClosed += (s, e) =>
            {
                if (DialogResult != DialogResult.OK)
                    CloseAll();
            };
        }

        private string ResourceOr(short id, string fallback)
        {
            string text = id > 0 && host.Resources != null ? host.Resources.GetString(id.ToString()) : null;
            return string.IsNullOrEmpty(text) ? fallback : text;
        }

        private bool LeavePage(TreeNode next)
        {
            if (current == null || next == null || next.Tag == null)
                return true;
            try
            {
                return current.Deactivate();
            }
            catch (Exception e)
            {
                host.LogException("option page Deactivate", e);
                return true;
            }
        }

        private void EnterPage(TreeNode node)
        {
            ProvideOptionPageAttribute attribute = node == null ? null : node.Tag as ProvideOptionPageAttribute;
            if (attribute == null)
                return;

            try
            {
                DialogPage page = host.Package.GetDialogPage(attribute.PageType);
                if (!page.Activate())
                    return;
                if (!activated.Contains(page))
                    activated.Add(page);
                current = page;
                title.Text = node.Parent.Text + " > " + node.Text;
                grid.SelectedObject = page;
            }
            catch (Exception e)
            {
                host.LogException("option page " + attribute.PageName, e);
            }
        }

        /// <summary>OK: every page shown applies its values; a page that refuses keeps the dialog open.</summary>
        private void Ok()
        {
            if (current != null && !current.Deactivate())
                return;

            foreach (DialogPage page in activated)
            {
                DialogPage.ApplyKind kind;
                try
                {
                    kind = page.Apply();
                }
                catch (Exception e)
                {
                    host.LogException("option page Apply", e);
                    continue;
                }

                if (kind != DialogPage.ApplyKind.Apply)
                {
                    if (kind == DialogPage.ApplyKind.Cancel)
                    {
                        TreeNode node = AllNodes().FirstOrDefault(n => n.Tag is ProvideOptionPageAttribute && ((ProvideOptionPageAttribute)n.Tag).PageType == page.GetType());
                        if (node != null)
                            tree.SelectedNode = node;
                    }

                    return;
                }
            }

            CloseAll();
            DialogResult = DialogResult.OK;
        }

        private void CloseAll()
        {
            foreach (DialogPage page in activated)
            {
                try
                {
                    page.Close();
                }
                catch (Exception e)
                {
                    host.LogException("option page Close", e);
                }
            }

            activated.Clear();
        }

        private IEnumerable<TreeNode> AllNodes()
        {
            foreach (TreeNode category in tree.Nodes)
            {
                yield return category;
                foreach (TreeNode node in category.Nodes)
                    yield return node;
            }
        }
    }

    /// <summary>Asks for the argument of a command that takes one (empty: none).</summary>
    public class ArgumentPrompt : Form
    {
        private readonly TextBox box = new TextBox();

        public ArgumentPrompt(string commandName)
        {
            Text = commandName;
            Size = new Size(560, 140);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            Label label = new Label { Text = "Argument for " + commandName + " (leave empty for none):", Location = new Point(10, 10), AutoSize = true };
            box.Location = new Point(10, 32);
            box.Width = 525;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(360, 64), Size = new Size(84, 26) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(450, 64), Size = new Size(84, 26) };
            Controls.AddRange(new Control[] { label, box, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Argument
        {
            get { return box.Text.Trim(); }
        }
    }
}
