// Stand-in for the Visual Studio managed package framework (Microsoft.VisualStudio.Shell.15.0).
// The real assembly needs WPF at run time (Package.SetSite, DialogPage's constructor), which Mono
// lacks, so this assembly takes its place with only the members the ObmeRix package calls.

using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// A tool window: the WinForms control in Window, shown by the shell in Frame. Package.FindToolWindow
    /// makes the pane, asks the shell for its frame and then calls OnToolWindowCreated.
    /// </summary>
    public class ToolWindowPane
    {
        private readonly IServiceProvider provider;
        private string caption;

        /// <param name="provider">Where GetService looks; null means the owning package.</param>
        public ToolWindowPane(IServiceProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>The control the shell shows in the frame. Each pane supplies its own.</summary>
        public virtual IWin32Window Window
        {
            get { return null; }
        }

        /// <summary>The package that made the pane.</summary>
        public object Package { get; internal set; }

        /// <summary>The shell's IVsWindowFrame around the pane; set before OnToolWindowCreated.</summary>
        public object Frame { get; internal set; }

        /// <summary>Resource id of the bitmap strip that holds the window's icon.</summary>
        public int BitmapResourceID { get; set; }

        /// <summary>Index of the window's icon in that strip.</summary>
        public int BitmapIndex { get; set; }

        /// <summary>The window title; once the pane has a frame, setting it also sets the frame's caption.</summary>
        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                IVsWindowFrame frame = Frame as IVsWindowFrame;
                if (frame != null)
                    frame.SetProperty((int)__VSFPROPID.VSFPROPID_Caption, value);
            }
        }

        /// <summary>Called once the pane has its frame.</summary>
        public virtual void OnToolWindowCreated()
        {
        }

        /// <summary>A service from the provider given to the constructor, else from the owning package.</summary>
        protected virtual object GetService(Type serviceType)
        {
            IServiceProvider source = provider ?? Package as IServiceProvider;
            return source == null ? null : source.GetService(serviceType);
        }
    }
}
