// Stand-in for the Visual Studio managed package framework (Microsoft.VisualStudio.Shell.15.0).
// The real assembly needs WPF at run time (Package.SetSite, DialogPage's constructor), which Mono
// lacks, so this assembly takes its place with only the members the ObmeRix package calls.

using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using IServiceProvider = System.IServiceProvider;
using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// The package's menu command service. Commands are added and found as in MenuCommandService;
    /// the shell runs them and asks their state through IOleCommandTarget.
    /// </summary>
    public class OleMenuCommandService : MenuCommandService, IOleCommandTarget
    {
        public OleMenuCommandService(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        /// <summary>
        /// Fills each OLECMD's flags from the command's Supported, Enabled, Checked and Visible.
        /// OLECMDERR_E_NOTSUPPORTED if a command is not known.
        /// </summary>
        int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            for (int i = 0; i < cCmds; i++)
            {
                MenuCommand command = FindCommand(new CommandID(pguidCmdGroup, (int)prgCmds[i].cmdID));
                if (command == null)
                    return (int)OleConstants.OLECMDERR_E_NOTSUPPORTED;

                OLECMDF flags = 0;
                if (command.Supported)
                    flags |= OLECMDF.OLECMDF_SUPPORTED;
                if (command.Enabled)
                    flags |= OLECMDF.OLECMDF_ENABLED;
                if (command.Checked)
                    flags |= OLECMDF.OLECMDF_LATCHED;
                if (!command.Visible)
                    flags |= OLECMDF.OLECMDF_INVISIBLE;
                prgCmds[i].cmdf = (uint)flags;
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Runs the command pguidCmdGroup/nCmdID. pvaIn, if not zero, points to a VARIANT holding the
        /// argument; an OleMenuCommand's handler gets it as OleMenuCmdEventArgs.InValue.
        /// OLECMDERR_E_NOTSUPPORTED if the command is not known, OLECMDERR_E_DISABLED if it is disabled.
        /// </summary>
        int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            MenuCommand command = FindCommand(new CommandID(pguidCmdGroup, (int)nCmdID));
            if (command == null)
                return (int)OleConstants.OLECMDERR_E_NOTSUPPORTED;
            if (!command.Enabled)
                return (int)OleConstants.OLECMDERR_E_DISABLED;

            object inArg = pvaIn == IntPtr.Zero ? null : Marshal.GetObjectForNativeVariant(pvaIn);
            command.Invoke(inArg);
            return VSConstants.S_OK;
        }
    }
}
