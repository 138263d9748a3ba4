// Stand-in for the Visual Studio managed package framework (Microsoft.VisualStudio.Shell.15.0).
// The real assembly needs WPF at run time (Package.SetSite, DialogPage's constructor), which Mono
// lacks, so this assembly takes its place with only the members the ObmeRix package calls.

using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using IServiceProvider = System.IServiceProvider;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// A package loaded by the shell. The shell sites it through IVsPackage.SetSite; the package then
    /// serves its own menu command service and asks the site for every other service. The shell runs
    /// its commands through IOleCommandTarget.
    /// </summary>
    public abstract class Package : IVsPackage, IOleCommandTarget, IServiceProvider
    {
        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

        // Site of the first package sited in this process; GetGlobalService asks it.
        private static IOleServiceProvider globalSite;

        private IOleServiceProvider site;
        private OleMenuCommandService menuCommandService;
        private readonly Dictionary<Type, DialogPage> dialogPages = new Dictionary<Type, DialogPage>();
        private readonly Dictionary<KeyValuePair<Type, int>, ToolWindowPane> toolWindows =
            new Dictionary<KeyValuePair<Type, int>, ToolWindowPane>();

        /// <summary>
        /// Called once the package is sited. Derived packages add their commands here.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// IMenuCommandService is the package's own OleMenuCommandService, made on first request.
        /// Any other service comes from the site, by the GUID of serviceType; null if the site has none
        /// or the package is not sited.
        /// </summary>
        protected virtual object GetService(Type serviceType)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");

            if (serviceType == typeof(IMenuCommandService) || serviceType == typeof(OleMenuCommandService))
                return MenuCommandService;

            return QueryService(site, serviceType);
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        /// <summary>
        /// A service of the shell, asked of the site of the first package sited in this process.
        /// </summary>
        public static object GetGlobalService(Type serviceType)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");
            return QueryService(globalSite, serviceType);
        }

        private OleMenuCommandService MenuCommandService
        {
            get
            {
                if (menuCommandService == null)
                    menuCommandService = new OleMenuCommandService(this);
                return menuCommandService;
            }
        }

        private static object QueryService(IOleServiceProvider provider, Type serviceType)
        {
            if (provider == null)
                return null;

            Guid serviceGuid = serviceType.GUID;
            Guid iid = IID_IUnknown;
            IntPtr unknown;
            int hr = provider.QueryService(ref serviceGuid, ref iid, out unknown);
            if (hr < 0 || unknown == IntPtr.Zero)
                return null;
            try
            {
                return Marshal.GetObjectForIUnknown(unknown);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }

        /// <summary>
        /// The option page of the given type, made once and kept for the life of the package. Its
        /// settings are loaded when it is made. Public so that the shell's Options dialog shows the
        /// same page object the package itself uses.
        /// </summary>
        public DialogPage GetDialogPage(Type dialogPageType)
        {
            if (dialogPageType == null)
                throw new ArgumentNullException("dialogPageType");

            DialogPage page;
            if (!dialogPages.TryGetValue(dialogPageType, out page))
            {
                page = (DialogPage)Activator.CreateInstance(dialogPageType);
                dialogPages.Add(dialogPageType, page);
                page.LoadSettingsFromStorage();
            }
            return page;
        }

        /// <summary>
        /// The tool window pane of the given type and instance id. With create set, a missing pane is
        /// made, the shell (SVsUIShell.CreateToolWindow) gives it a frame, which is stored in
        /// pane.Frame, and then pane.OnToolWindowCreated runs. Without create, a missing pane gives null.
        /// </summary>
        public ToolWindowPane FindToolWindow(Type toolWindowType, int id, bool create)
        {
            if (toolWindowType == null)
                throw new ArgumentNullException("toolWindowType");

            KeyValuePair<Type, int> key = new KeyValuePair<Type, int>(toolWindowType, id);
            ToolWindowPane pane;
            if (toolWindows.TryGetValue(key, out pane) || !create)
                return pane;

            IVsUIShell uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (uiShell == null)
                throw new InvalidOperationException("SVsUIShell is not available; the package must be sited first.");

            pane = (ToolWindowPane)Activator.CreateInstance(toolWindowType);
            pane.Package = this;

            Guid toolClsid = Guid.Empty;
            Guid persistenceSlot = toolWindowType.GUID;
            Guid autoActivate = Guid.Empty;
            int[] defaultPosition = new int[1];
            IVsWindowFrame frame;
            int hr = uiShell.CreateToolWindow((uint)__VSCREATETOOLWIN.CTW_fInitNew, (uint)id, pane,
                ref toolClsid, ref persistenceSlot, ref autoActivate, null, pane.Caption,
                defaultPosition, out frame);
            Marshal.ThrowExceptionForHR(hr);
            if (frame == null)
                throw new InvalidOperationException("The shell gave no frame for tool window " + toolWindowType.FullName + ".");

            pane.Frame = frame;
            toolWindows.Add(key, pane);
            pane.OnToolWindowCreated();
            return pane;
        }

        #region IVsPackage

        /// <summary>
        /// Stores the site and runs Initialize. A null site unsites the package.
        /// </summary>
        int IVsPackage.SetSite(IOleServiceProvider psp)
        {
            if (psp == null)
            {
                if (globalSite == site)
                    globalSite = null;
                site = null;
                return VSConstants.S_OK;
            }

            if (site != null)
                return VSConstants.E_UNEXPECTED;

            site = psp;
            if (globalSite == null)
                globalSite = psp;

            Initialize();
            return VSConstants.S_OK;
        }

        int IVsPackage.QueryClose(out int pfCanClose)
        {
            // The package has nothing that stops the shell from closing.
            pfCanClose = 1;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Releases the option pages and forgets the tool windows; their frames belong to the shell.
        /// </summary>
        int IVsPackage.Close()
        {
            foreach (DialogPage page in dialogPages.Values)
                page.Dispose();
            dialogPages.Clear();
            toolWindows.Clear();
            return VSConstants.S_OK;
        }

        int IVsPackage.GetAutomationObject(string pszPropName, out object ppDisp)
        {
            ppDisp = null;
            return VSConstants.E_NOTIMPL;
        }

        int IVsPackage.CreateTool(ref Guid rguidPersistenceSlot)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IVsPackage.ResetDefaults(uint grfFlags)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IVsPackage.GetPropertyPage(ref Guid rguidPage, VSPROPSHEETPAGE[] ppage)
        {
            return VSConstants.E_NOTIMPL;
        }

        #endregion

        #region IOleCommandTarget: the shell's commands go to the package's menu command service

        int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            return ((IOleCommandTarget)MenuCommandService).QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }

        int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            return ((IOleCommandTarget)MenuCommandService).Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }

        #endregion
    }
}
