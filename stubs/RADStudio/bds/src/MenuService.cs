// Stand-in for RAD Studio (bds.exe): the main menu service. The menu is a tree of items with
// internal names (FileMenu, FileExitItem, ProjectMenu ...); plug-ins add items before, after or as
// children of a named item. Each item is shown as a WinForms menu item; a click, or Execute, raises
// the item's Executed event on the IDE's thread. Checked and Enabled may be set from any thread.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Borland.Studio.ToolsAPI;

namespace RadStudioStandIn
{
    public class MenuItem : IOTAMenuItem
    {
        private readonly MenuService service;
        private bool isChecked;
        private bool enabled = true;

        internal MenuItem(MenuService service, MenuItem parent, string name, string caption, Image image)
        {
            this.service = service;
            Parent = parent;
            Name = name;
            Children = new List<MenuItem>();
            if (caption == "-")
            {
                UI = new ToolStripSeparator();
            }
            else
            {
                ToolStripMenuItem item = new ToolStripMenuItem(caption, image);
                item.Click += delegate { OnClick(); };
                UI = item;
            }
        }

        public string Name { get; private set; }
        public MenuItem Parent { get; private set; }
        public List<MenuItem> Children { get; private set; }
        internal ToolStripItem UI { get; private set; }

        /// <summary>The items of this item's level: the parent's children or the top level.</summary>
        internal List<MenuItem> Siblings
        {
            get { return Parent == null ? service.TopLevel : Parent.Children; }
        }

        public IOTAMenuItem NextMenuItem
        {
            get
            {
                int i = Siblings.IndexOf(this);
                return i + 1 < Siblings.Count ? Siblings[i + 1] : null;
            }
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                service.OnUI(delegate { ((ToolStripMenuItem)UI).Checked = isChecked; });
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                service.Host.OnMenuStateChanged();
                service.OnUI(delegate { UI.Enabled = enabled; });
            }
        }

        public event EventHandler Executed;

        /// <summary>Runs the item as a click would, on the IDE's thread (later, when called from another thread).</summary>
        public void Execute()
        {
            service.OnUI(OnClick);
        }

        /// <summary>Raises Executed on the calling thread, if the item is enabled.</summary>
        internal void OnClick()
        {
            EventHandler handler = Executed;
            if (enabled && handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class MenuService : IOTAMainMenuService
    {
        private readonly MenuStrip strip;

        public MenuService(BdsHost host, MenuStrip strip)
        {
            Host = host;
            this.strip = strip;
            TopLevel = new List<MenuItem>();
        }

        internal BdsHost Host { get; private set; }
        internal List<MenuItem> TopLevel { get; private set; }

        /// <summary>Runs the action on the IDE's thread: now if this is it, else later.</summary>
        internal void OnUI(Action action)
        {
            // After the IDE closed its window (e.g. a plug-in thread ending after File|Exit) the
            // menu is gone: nothing to show.
            Form window = Host.Window;
            if (window.IsDisposed || !window.IsHandleCreated)
                return;
            if (window.InvokeRequired)
                window.BeginInvoke(action);
            else
                action();
        }

        /// <summary>Every item, depth first.</summary>
        public IEnumerable<MenuItem> AllItems
        {
            get { return Walk(TopLevel); }
        }

        private static IEnumerable<MenuItem> Walk(List<MenuItem> items)
        {
            return items.SelectMany(i => new[] { i }.Concat(Walk(i.Children)));
        }

        /// <summary>An item of the IDE itself, the last child of the parent (null: top level).</summary>
        public MenuItem AddIdeItem(string parentName, string name, string caption, EventHandler executed)
        {
            MenuItem parent = parentName == null ? null : Find(parentName);
            MenuItem item = Insert(parent, (parent == null ? TopLevel : parent.Children).Count, name, caption, null);
            if (executed != null)
                item.Executed += executed;
            return item;
        }

        public MenuItem Find(string name)
        {
            return AllItems.FirstOrDefault(i => i.Name == name);
        }

        // IOTAMainMenuService
        public IOTAMenuItem GetFirstMenuItem()
        {
            return TopLevel.FirstOrDefault();
        }

        public IOTAMenuItem GetMenuItem(string name)
        {
            return Find(name);
        }

        public IOTAMenuItem AddMenuItem(string refName, OTAMenuItemLocation location, string name, string caption)
        {
            return AddMenuItem(refName, location, name, caption, IntPtr.Zero);
        }

        public IOTAMenuItem AddMenuItem(string refName, OTAMenuItemLocation location, string name, string caption, IntPtr bitmap)
        {
            MenuItem reference = Find(refName);
            if (reference == null)
                throw new ArgumentException("There is no menu item named '" + refName + "'.", "refName");
            // As in the IDE's image lists, fuchsia pixels are transparent.
            Bitmap image = bitmap == IntPtr.Zero ? null : Image.FromHbitmap(bitmap);
            if (image != null)
                image.MakeTransparent(Color.FromArgb(255, 0, 255));
            if (location == OTAMenuItemLocation.otamlChild)
                return Insert(reference, reference.Children.Count, name, caption, image);
            int at = reference.Siblings.IndexOf(reference) + (location == OTAMenuItemLocation.otamlAfter ? 1 : 0);
            return Insert(reference.Parent, at, name, caption, image);
        }

        private MenuItem Insert(MenuItem parent, int index, string name, string caption, Image image)
        {
            MenuItem item = new MenuItem(this, parent, name, caption, image);
            item.Siblings.Insert(index, item);
            OnUI(delegate
            {
                ToolStripItemCollection items = parent == null ? strip.Items : ((ToolStripMenuItem)parent.UI).DropDownItems;
                items.Insert(index, item.UI);
            });
            return item;
        }
    }
}
