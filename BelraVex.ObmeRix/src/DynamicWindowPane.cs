/*
 * Hosts a DynamicErrorList control as a Visual Studio tool window. The constructor creates the
 * control and stores this pane in the static ObmeRix.EVBENORErrorList_pane field. Once the shell
 * has created the window frame, OnToolWindowCreated sets the caption from a package resource
 * string. It then wraps the output pane in a WindowStatus, sets that as the frame's view helper
 * and hands it to the control. The output pane is created lazily on first access and cached after
 * that.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Globalization;
using System.Diagnostics;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// This GUID identifies the pane type to the shell. Changing it makes the shell treat the
    /// window as a different tool window.
    /// </summary>
    [Guid("CF7341E6-9713-4309-BEA6-CDB743E1804D")]
    public class DynamicWindowPane : ToolWindowPane
    {
        public DynamicWindowPane() 
          : base(null)
        {
            CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            Trace.WriteLine(string.Format(ci, "Entering constructor for class {0}.", this.GetType().Name));
            
            // These two values choose the tab icon: a bitmap resource ID and an index into that
            // bitmap.
            this.BitmapResourceID = 300;
            this.BitmapIndex = 9;
            // The control must exist before the shell reads Window or calls OnToolWindowCreated,
            // because both use it.
            control = new DynamicErrorList();
            // The static field holds the last pane constructed, so a second instance would replace
            // the first.
            ObmeRix.EVBENORErrorList_pane = this;
        }

        public DynamicErrorList control;
        override public IWin32Window Window
        {
            get
            {
                return control;
            }
        }
		
		/// <summary>
		/// This field stays null until the OutputWindowPane getter first creates the pane.
		/// </summary>
		private IVsOutputWindowPane outputWindowPane = null;

        /// <summary>
        /// Keeps the caption read from resources apart from Caption, which can be changed later.
        /// </summary>
        public string NominalCaption = null;
        
		public override void OnToolWindowCreated()
        {
            base.OnToolWindowCreated();
            
            ObmeRix package = (ObmeRix)Package;
            NominalCaption = package.GetResourceString("@110");
            Caption = NominalCaption;

            // Reading OutputWindowPane here is what first creates the output pane.
            WindowStatus CurrentState = new WindowStatus(OutputWindowPane);
            // ThrowOnFailure turns a failing HRESULT into an exception. On failure the control
            // never receives CurrentState.
            ErrorHandler.ThrowOnFailure( ((IVsWindowFrame)Frame).SetProperty((int)__VSFPROPID.VSFPROPID_ViewHelper, CurrentState));
            control.CurrentState = CurrentState;
        }

        private Microsoft.VisualStudio.Shell.Interop.IVsOutputWindowPane OutputWindowPane
        {
            get
            {
                if (null == outputWindowPane)
                {
                    IVsUIShell shell = this.GetService(typeof(SVsUIShell)) as IVsUIShell;
                    Guid OutputWindowGuid = new Guid(Microsoft.VisualStudio.Shell.Interop.ToolWindowGuids80.Outputwindow);
                    IVsWindowFrame frame = null;
                    // FTW_fForceCreate creates the output tool window if it is not open yet, so
                    // the output window exists before a pane is added to it.
                    ErrorHandler.ThrowOnFailure(shell.FindToolWindow((uint)__VSFINDTOOLWIN.FTW_fForceCreate, ref OutputWindowGuid, out frame));
                    
                    IVsOutputWindow outputWindow = this.GetService(typeof(SVsOutputWindow)) as IVsOutputWindow;
                    Guid guid = new Guid("{4A6F1229-02E5-4a56-97F6-C618FF626190}");
                    string pane = Utility.GetAppName();
                    // The two zero flags create the pane not visible at first and not cleared when
                    // the solution closes.
                    ErrorHandler.ThrowOnFailure(outputWindow.CreatePane(ref guid, pane, 0, 0));
                    // GetPane writes straight into the cached field, so later reads skip this
                    // whole block.
                    ErrorHandler.ThrowOnFailure(outputWindow.GetPane(ref guid, out outputWindowPane));
                }
                return outputWindowPane;
            }
        }
    }
}
