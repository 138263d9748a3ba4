/*
 * Hosts a Visual Studio tool window whose content is an EVBENORSearchWindow control, and publishes
 * itself on ObmeRix.EVBENORSearch_Pane when constructed. Once the frame exists,
 * OnToolWindowCreated sets the caption from a package resource. It then wraps an output-window
 * pane in a WindowStatus, which is attached to the frame as its view helper and handed to the
 * control. That pane is created on first access and cached for later reads.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace BelraVex.ObmeRix {
	//--------------------------------------------------------------------------
	[Guid("3B3B40EE-EC72-49A1-9B40-18726715E9FA")]
	public class DynamicSearchWindowPane : ToolWindowPane {
		public EVBENORSearchWindow control;
		/// <summary>
		/// Backing field for searchWindowPane; it stays null until the first read.
		/// </summary>
		private IVsOutputWindowPane SearchWindowPane;
		public String NominalCaption;

		//------------------------------------------------------------------------
		public DynamicSearchWindowPane() : base(null) {
			Trace.WriteLine(string.Format(
				System.Globalization.CultureInfo.CurrentCulture,
				"Entering constructor for class {0}.",
				this.GetType().Name));

			this.BitmapResourceID = 300;
			this.BitmapIndex = 9;

			control = new EVBENORSearchWindow();
			// Assigns a static on the package class, so a later construction overwrites it with
			// the newer pane.
			ObmeRix.EVBENORSearch_Pane = this;
		}//DynamicSearchWindowPane

		//------------------------------------------------------------------------
		override public IWin32Window Window {
			get {
				return control;
			}//get
		}//Window

		//------------------------------------------------------------------------
		/// <summary>
		/// This method is called when the tool window has been moved to another
		/// window frame.Override this method to perform any additional
		/// initialization that relies on the window frame.
		/// </summary>
		public override void OnToolWindowCreated() {
			base.OnToolWindowCreated(); // Always call the base class method.
			// Package must be an ObmeRix, or this cast throws.
			ObmeRix package = (ObmeRix)this.Package;
			this.NominalCaption = package.GetResourceString("@124");
			this.Caption = this.NominalCaption;

			WindowStatus windowStatus = new WindowStatus(this.searchWindowPane);
			ErrorHandler.ThrowOnFailure(((IVsWindowFrame)this.Frame).SetProperty(
				(int)__VSFPROPID.VSFPROPID_ViewHelper, windowStatus));
			// The frame and the control share this one WindowStatus object.
			control.CurrentState = windowStatus;
		}//OnToolWindowCreated

		//------------------------------------------------------------------------
		private IVsOutputWindowPane searchWindowPane {
			get {
				if (SearchWindowPane == null) {
					IVsUIShell uiShell = (IVsUIShell)this.GetService(typeof(SVsUIShell));
					Guid findReplaceWindowGuid = new Guid("{CF2DDC32-8CAD-11D2-9302-005345000000}");
					IVsWindowFrame windowFrame = null;
					// Force-creates the find/replace tool window before the output pane is made.
					ErrorHandler.ThrowOnFailure(uiShell.FindToolWindow((uint)__VSFINDTOOLWIN.FTW_fForceCreate,
						ref findReplaceWindowGuid, out windowFrame));
					IVsOutputWindow outputWindow = (IVsOutputWindow)this.GetService(typeof(SVsOutputWindow));
					Guid searchWindowGuid = new Guid("{F60308FD-BEFB-4af2-A257-E36D7889177C}");
					string name = "EVBENOR Search Window";
					// The two zeros mean the pane is not initially visible and is not cleared with
					// the solution.
					ErrorHandler.ThrowOnFailure(outputWindow.CreatePane(ref searchWindowGuid, name, 0, 0));
					ErrorHandler.ThrowOnFailure(outputWindow.GetPane(ref searchWindowGuid,
						out SearchWindowPane));
				}//if
				return SearchWindowPane;
			}//get
		}//searchWindowPane
	}//DynamicSearchWindowPane
}//namespace
