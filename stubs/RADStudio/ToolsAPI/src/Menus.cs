// Stand-in for Borland.Studio.ToolsAPI (RAD Studio's managed Open Tools API): the IDE's main menu
// as the RAD Studio plug-in uses it. Only the members the plug-in calls.
using System;

namespace Borland.Studio.ToolsAPI
{
    public enum OTAMenuItemLocation
    {
        otamlBefore,
        otamlAfter,
        otamlChild
    }

    public interface IOTAMainMenuService
    {
        /// <summary>The first top-level item of the main menu.</summary>
        IOTAMenuItem GetFirstMenuItem();
        /// <summary>Adds an item before or after the item named refName, or as its last child.</summary>
        IOTAMenuItem AddMenuItem(string refName, OTAMenuItemLocation location, string name, string caption);
        IOTAMenuItem AddMenuItem(string refName, OTAMenuItemLocation location, string name, string caption, IntPtr bitmap);
        /// <summary>The item of that (internal) name anywhere in the menu, or null.</summary>
        IOTAMenuItem GetMenuItem(string name);
    }

    public interface IOTAMenuItem
    {
        string Name { get; }
        /// <summary>The next item on the same level, or null after the last.</summary>
        IOTAMenuItem NextMenuItem { get; }
        bool Checked { get; set; }
        bool Enabled { get; set; }
        event EventHandler Executed;
        /// <summary>Runs the item as a click would.</summary>
        void Execute();
    }
}
