// Stand-in for the Visual Studio managed package framework (Microsoft.VisualStudio.Shell.15.0).
// The real assembly needs WPF at run time (Package.SetSite, DialogPage's constructor), which Mono
// lacks, so this assembly takes its place with only the members the ObmeRix package calls.

using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    public static class VsShellUtilities
    {
        /// <summary>
        /// The hierarchy of the project with the given project GUID, from the solution service
        /// (IVsSolution.GetProjectOfGuid); null if the solution has no such project.
        /// </summary>
        public static IVsHierarchy GetHierarchy(IServiceProvider site, Guid projectGuid)
        {
            if (site == null)
                throw new ArgumentNullException("site");

            IVsSolution solution = site.GetService(typeof(SVsSolution)) as IVsSolution;
            if (solution == null)
                throw new InvalidOperationException("The SVsSolution service is not available.");

            IVsHierarchy hierarchy;
            int hr = solution.GetProjectOfGuid(ref projectGuid, out hierarchy);
            return hr < 0 ? null : hierarchy;
        }
    }
}
