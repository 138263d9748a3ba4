/*
 * Hosts the search window control inside a Visual Studio tool window and builds the status helper
 * tied to an output window pane. The constructor creates the control and publishes this pane
 * through a static field on the package class so other code can reach it. After the shell creates
 * the frame, OnToolWindowCreated sets the caption and builds a WindowStatus around the output
 * pane. It registers that object as the frame's view helper and hands it to the control. The
 * output pane is created lazily on first use and then reused.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE80;
using EnvDTE;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Globalization;
using SourceGrid.Selection;
using SourceGrid.Cells.Models;
using System.Runtime.InteropServices;

namespace BelraVex.ObmeRix
{
    [Guid("3B3B40EE-EC72-49A1-9B40-18726715E9FA")]
    public class DynamicSearchWindowPane : ToolWindowPane
    {
        public EVBENORSearchWindow control;
        private IVsOutputWindowPane SearchWindowPane = null;
        public String NominalCaption;

        public DynamicSearchWindowPane() :
            base(null)
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for class {0}.", this.GetType().Name));
            this.BitmapResourceID = 300;
            this.BitmapIndex = 9;
            control = new EVBENORSearchWindow();

            // Overwrites any earlier instance, so the static reference always points at the most
            // recently constructed pane.
            ObmeRix.EVBENORSearch_Pane = this;
        }

        public override IWin32Window Window
        {
            get { return this.control; }
        }

        public override void OnToolWindowCreated()
        {
            base.OnToolWindowCreated();

            // Package is only available once the window has been sited, which is why caption setup
            // happens here and not in the constructor.
            ObmeRix package = (ObmeRix)this.Package;
            this.NominalCaption = package.GetResourceString("@124");
            this.Caption = this.NominalCaption;          

            // Reading searchWindowPane here creates the output pane if needed, so the status
            // object always receives an existing pane.
            WindowStatus status = new WindowStatus(searchWindowPane);
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)this.Frame).SetProperty((int)__VSFPROPID.VSFPROPID_ViewHelper, status));
            control.CurrentState = status;
        }

        /// <summary>
        /// Creates the output pane on first access and keeps it in the backing field; later reads
        /// return the cached pane. ThrowOnFailure turns any failing HRESULT from the shell calls
        /// into an exception.
        /// </summary>
        private IVsOutputWindowPane searchWindowPane
        {
            get
            {
                if (SearchWindowPane == null)
                {
                    IVsUIShell ShellService = (IVsUIShell)this.GetService(typeof(SVsUIShell));
                    Guid SearchWindowGuid = new Guid(GuidList.guidSearchWindowFrame);
                    IVsWindowFrame frame = null;
                    ErrorHandler.ThrowOnFailure(ShellService.FindToolWindow((uint)__VSFINDTOOLWIN.FTW_fFrameOnly, ref SearchWindowGuid, out frame));

                    IVsOutputWindow outputWindow = (IVsOutputWindow)this.GetService(typeof(SVsOutputWindow));
                    Guid generalPaneGuid = new Guid("{F60308FD-BEFB-4af2-A257-E36D7889177C}");

                    string paneName = "EVBENOR Search Window";
                    // The two zero flags create the pane as not initially visible and not cleared
                    // when the solution closes.
                    ErrorHandler.ThrowOnFailure(outputWindow.CreatePane(ref generalPaneGuid, paneName, 0, 0));
                    ErrorHandler.ThrowOnFailure(outputWindow.GetPane(ref generalPaneGuid, out SearchWindowPane));
                }
                return SearchWindowPane;
            }
        }
    }

    /// <summary>
    /// Pairs the text shown in a list box with the name of the grid column it refers to; both
    /// values are fixed at construction and exposed read-only.
    /// </summary>
    public class PlacesItem
    {
        string ColumnName;
        string ListBoxEntry;

        public PlacesItem(string listBoxEntry, string columnName)
        {
            this.ColumnName = columnName;
            this.ListBoxEntry = listBoxEntry;
        }

        public string ColumnNameP
        {
            get
            {
                return this.ColumnName;
            }
        }

        public string ListBoxEntryP
        {
            get
            {
                return this.ListBoxEntry;
            }
        }
    }
}
