using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;


namespace BelraVex.ObmeRix
{
    /// <summary>
    /// A Tool Window is useful for displaying information in addition to what is allready available in
    /// the main view.  Such cases would be Error Lists or Output.
    /// </summary>
    [Guid("7CAA88E0-EAAC-4feb-B283-9430DE732287")]
    public class DynamicReportWindowPane : ToolWindowPane
    {
        public ReportWindow control;
        private IVsOutputWindowPane ReportWindowPane;
        /// <summary>
        /// We use a special report window instead of a standard VS output window
        /// because this window must sometimes be hidden, shown and re-docked.
        /// Standard Visual Studio 'Output' window can never be hidden and re-docked
        /// programmatically (at least via Automation and Environment interfaces)
        /// </summary>
        private IVsOutputWindowPane reportWindowPane
        {
            get
            {
                // Created on first access and then cached, so the pane is created only once.
                if (ReportWindowPane == null)
                {
                    IVsUIShell shell =
                        (IVsUIShell)GetService(typeof(SVsUIShell));
                    Guid guidPaneWanted = new Guid("{CF2DDC32-8CAD-11D2-9302-005345000000}");
                    IVsWindowFrame windowFrame;
                    // Forces that tool window to exist before a pane is added; any failing HRESULT
                    // throws.
                    ErrorHandler.ThrowOnFailure(shell.FindToolWindow(
                                                                        (uint)__VSFINDTOOLWIN.FTW_fForceCreate,
                                                                        ref guidPaneWanted,
                                                                        out windowFrame));
                    const string ReportPaneName = "Report Window";
                    IVsOutputWindow outputWindow = (IVsOutputWindow)GetService(typeof(SVsOutputWindow));
                    Guid customGuid = new Guid("{D1BF72DB-6250-4c0f-BEB0-EA78393DB8B9}");
                    // The zero arguments make the pane start hidden and keep it when the solution
                    // closes.
                    ErrorHandler.ThrowOnFailure(outputWindow.CreatePane(
                                                                           ref customGuid,
                                                                           ReportPaneName,
                                                                           0,
                                                                           0));
                    // Fetched by the same GUID used to create it.
                    ErrorHandler.ThrowOnFailure(outputWindow.GetPane(ref customGuid, out ReportWindowPane));
                }

                return ReportWindowPane;
            }
        }

        /// <summary>
        /// This property is set at window creation. It holds the default caption of the window
        /// </summary>
        public string NominalCaption;
        /// <summary>
        /// Standard constructor for the tool window.
        /// </summary>
        public DynamicReportWindowPane() :
            base(null)
        {
            Trace.WriteLine(string.Format(
                CultureInfo.CurrentCulture, "Entering constructor for class {0}.",
                this.GetType().Name));

            this.BitmapResourceID = 300;
            this.BitmapIndex = 9;
            // Created here so Window can return the control before OnToolWindowCreated runs.
            this.control = new ReportWindow();
            // Each new pane replaces this static registration.
            ObmeRix.Report_Pane = this;
        }
        public override IWin32Window Window
        {
            get
            {
                return this.control;
            }
        }
        public override void OnToolWindowCreated()
        {
            base.OnToolWindowCreated();
            ObmeRix package = (ObmeRix)base.Package;
            // Needs the owning package, so this runs here rather than in the constructor.
            this.NominalCaption = package.GetResourceString("@125");
            this.Caption = NominalCaption;
            // First use of reportWindowPane, which creates the output pane.
            WindowStatus windowStatus = new WindowStatus(this.reportWindowPane);

            // Registered as the frame's view helper before the control subscribes to it; a failure
            // throws and leaves the control without a state.
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)this.Frame).SetProperty((int)__VSFPROPID.VSFPROPID_ViewHelper, windowStatus));
            this.control.CurrentState = windowStatus;
        }
    }
}
