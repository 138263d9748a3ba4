// Stand-in for RAD Studio (bds.exe): the main menu service. The menu is a tree of items with
// internal names (FileMenu, FileExitItem, ToolsMenu ...); plug-ins add items before, after or as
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

        internal MenuItem(MenuService service, string name, string caption, Image image)
        {
            this.service = service;
            Name = name;
            Caption = caption;
            Children = new List<MenuItem>();
            if (caption == "-")
            {
                UI = new ToolStripSeparator();
            }
            else
            {
                ToolStripMenuItem item = new ToolStripMenuItem(caption, image);
                item.Name = name;
                item.Click += delegate { OnClick(); };
                UI = item;
            }
        }

        public string Name { get; private set; }
        public string Caption { get; private set; }
        public MenuItem Parent { get; internal set; }
        public List<MenuItem> Children { get; private set; }
        internal ToolStripItem UI { get; private set; }

        /// <summary>Where the items of this item's level live: the parent's children or the top level.</summary>
        internal List<MenuItem> Siblings
        {
            get { return Parent == null ? service.TopLevel : Parent.Children; }
        }

        public IOTAMenuItem NextMenuItem
        {
            get
            {
                List<MenuItem> siblings = Siblings;
                int i = siblings.IndexOf(this);
                return i >= 0 && i + 1 < siblings.Count ? siblings[i + 1] : null;
            }
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                service.OnUI(delegate
                {
                    ToolStripMenuItem item = UI as ToolStripMenuItem;
                    if (item != null)
                        item.Checked = isChecked;
                });
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                service.OnEnabledChanged();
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
            if (!enabled)
                return;
            service.OnExecuting(this);
            EventHandler handler = Executed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        internal bool HasExecutedHandler
        {
            get { return Executed != null; }
        }

        public override string ToString()
        {
            return Name + " (" + Caption + ")";
        }
    }

    public class MenuService : IOTAMainMenuService
    {
        private readonly MenuStrip strip;
        private readonly Control uiOwner;

        public MenuService(MenuStrip strip, Control uiOwner)
        {
            this.strip = strip;
            this.uiOwner = uiOwner;
            TopLevel = new List<MenuItem>();
        }

        internal List<MenuItem> TopLevel { get; private set; }

        /// <summary>Raised (on the setting thread) when an item's Enabled was set.</summary>
        public event EventHandler EnabledChanged;

        internal void OnEnabledChanged()
        {
            EventHandler handler = EnabledChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>Raised before an item's Executed handlers run.</summary>
        public event EventHandler<MenuItemEventArgs> Executing;

        internal void OnExecuting(MenuItem item)
        {
            EventHandler<MenuItemEventArgs> handler = Executing;
            if (handler != null)
                handler(this, new MenuItemEventArgs(item));
        }

        /// <summary>Runs the action on the IDE's thread: now if this is it, else later.</summary>
        internal void OnUI(Action action)
        {
            // After the IDE closed its window (e.g. a plug-in thread ending after File|Exit) the
            // menu is gone: nothing to show.
            if (uiOwner.IsDisposed || !uiOwner.IsHandleCreated)
                return;
            if (uiOwner.InvokeRequired)
                uiOwner.BeginInvoke(action);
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
            foreach (MenuItem item in items)
            {
                yield return item;
                foreach (MenuItem child in Walk(item.Children))
                    yield return child;
            }
        }

        /// <summary>An item of the IDE itself.</summary>
        public MenuItem AddIdeItem(string parentName, string name, string caption, EventHandler executed)
        {
            MenuItem item = parentName == null
                ? Insert(null, TopLevel.Count, name, caption, null)
                : Insert(Find(parentName), Find(parentName).Children.Count, name, caption, null);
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
            return TopLevel.Count > 0 ? TopLevel[0] : null;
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
            if (Find(name) != null)
                throw new ArgumentException("A menu item named '" + name + "' exists already.", "name");
            Image image = ImageOf(bitmap);
            switch (location)
            {
                case OTAMenuItemLocation.otamlChild:
                    return Insert(reference, reference.Children.Count, name, caption, image);
                case OTAMenuItemLocation.otamlBefore:
                    return Insert(reference.Parent, reference.Siblings.IndexOf(reference), name, caption, image);
                default:
                    return Insert(reference.Parent, reference.Siblings.IndexOf(reference) + 1, name, caption, image);
            }
        }

        private static Image ImageOf(IntPtr bitmap)
        {
            if (bitmap == IntPtr.Zero)
                return null;
            try
            {
                // As in the IDE's image lists, fuchsia pixels are transparent.
                Bitmap image = Image.FromHbitmap(bitmap);
                image.MakeTransparent(Color.FromArgb(255, 0, 255));
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private MenuItem Insert(MenuItem parent, int index, string name, string caption, Image image)
        {
            MenuItem item = new MenuItem(this, name, caption, image);
            item.Parent = parent;
            List<MenuItem> siblings = parent == null ? TopLevel : parent.Children;
            siblings.Insert(index, item);
            OnUI(delegate
            {
                ToolStripItemCollection items;
                if (parent == null)
                {
                    items = strip.Items;
                }
                else
                {
                    ToolStripMenuItem parentItem = parent.UI as ToolStripMenuItem;
                    if (parentItem == null)
                        return;
                    items = parentItem.DropDownItems;
                }
                int at = 0;
                for (int i = 0; i < index; i++)
                    if (items.Contains(siblings[i].UI))
                        at = items.IndexOf(siblings[i].UI) + 1;
                items.Insert(at, item.UI);
            });
            return item;
        }
    }

    public class MenuItemEventArgs : EventArgs
    {
        public MenuItemEventArgs(MenuItem item)
        {
            Item = item;
        }

        public MenuItem Item { get; private set; }
    }
}
