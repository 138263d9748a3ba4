// Stand-in for the Visual Studio managed package framework (Microsoft.VisualStudio.Shell.15.0).
// The real assembly needs WPF at run time (Package.SetSite, DialogPage's constructor), which Mono
// lacks, so this assembly takes its place with only the members the ObmeRix package calls.

using System;
using System.ComponentModel.Design;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// A menu command that takes an argument: its handler always gets an OleMenuCmdEventArgs, whose
    /// InValue is the argument (null when the command is run without one).
    /// </summary>
    public class OleMenuCommand : MenuCommand
    {
        private readonly EventHandler execHandler;

        public OleMenuCommand(EventHandler invokeHandler, CommandID id)
            : base(invokeHandler, id)
        {
            execHandler = invokeHandler;
        }

        /// <summary>
        /// How the command's argument is parsed; "$" takes the whole rest of the command line as one
        /// argument.
        /// </summary>
        public string ParametersDescription { get; set; }

        public override void Invoke()
        {
            Invoke(null);
        }

        public override void Invoke(object inArg)
        {
            if (execHandler != null)
                execHandler(this, new OleMenuCmdEventArgs(inArg));
        }
    }
}
