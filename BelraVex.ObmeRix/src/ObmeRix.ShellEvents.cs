using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.VCProjectEngine;

namespace BelraVex.ObmeRix
{
    public sealed partial class ObmeRix
    {
        /// <summary>
        /// IVsShellPropertyEvents, advised in Initialize. DTE and its events are usable only once
        /// the shell has left the zombie state; then the IDE events are hooked to the package's
        /// handlers and the advice, having served, is withdrawn.
        /// </summary>
        public int OnShellPropertyChange(int propid, object var)
        {
            if (propid == (int)__VSSPROPID.VSSPROPID_Zombie && var is bool && !(bool)var)
            {
                HookIDEEvents();

                IVsShell shellService = GetService(typeof(SVsShell)) as IVsShell;
                if (shellService != null && cookie != 0)
                {
                    ErrorHandler.ThrowOnFailure(shellService.UnadviseShellPropertyChanges(cookie));
                    cookie = 0;
                }
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The event objects are kept in fields: the handlers stay attached only as long as those
        /// objects live.
        /// </summary>
        private void HookIDEEvents()
        {
            EnvDTE.Events events = DTE.Events;

            m_DTEEvents = events.DTEEvents;
            m_DTEEvents.OnBeginShutdown += DTEEvents_OnBeginShutdown;

            m_SolutionEvents = events.SolutionEvents;
            m_SolutionEvents.BeforeClosing += SolutionEvents_BeforeClosing;
            m_SolutionEvents.ProjectRemoved += m_SolutionEvents_ProjectRemoved;

            m_BuildEvents = events.BuildEvents;
            m_BuildEvents.OnBuildBegin += BuildEvents_OnBuildBegin;
            m_BuildEvents.OnBuildDone += BuildEvents_OnBuildDone;

            m_ProjectItemsEvents = (VCProjectEngineEvents)events.GetObject("VCProjectEngineEventsObject");
            m_ProjectItemsEvents.ItemRemoved += m_ProjectItemsEvents_ItemRemoved;
        }
    }
}
