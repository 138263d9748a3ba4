// Stand-in for the Visual Studio managed package framework (Microsoft.VisualStudio.Shell.15.0).
// The real assembly needs WPF at run time (Package.SetSite, DialogPage's constructor), which Mono
// lacks, so this assembly takes its place with only the members the ObmeRix package calls.

using System;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>What an OleMenuCommand's handler gets: the argument the command was run with.</summary>
    public class OleMenuCmdEventArgs : EventArgs
    {
        public OleMenuCmdEventArgs(object inValue)
        {
            InValue = inValue;
        }

        /// <summary>The command's argument, or null.</summary>
        public object InValue { get; private set; }
    }
}
