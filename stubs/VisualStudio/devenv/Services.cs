// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for the shell
// services Visual Studio gives a package through its site (OLE IServiceProvider): SVsUIShell,
// SVsShell, SVsMonitorUserContext, SVsResourceManager, SVsOutputWindow, IVsUIShellOpenDocument
// and the text manager. Large interfaces are served through the model's proxy (ComObject), so
// each class holds only the members the package calls.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;
    using VisualStudioStandIn.Model;
    using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

    /// <summary>
    /// The package's site: services by the GUID the package asks with. Interfaces the package
    /// only probes for (ISelectionService, IDesignerHost, …) get E_NOINTERFACE.
    /// </summary>
    public class ServiceSite : IOleServiceProvider
    {
        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();

        /// <summary>Serves the object for each of the GUIDs (service and interface GUIDs).</summary>
        public void Add(object service, params Type[] types)
        {
            foreach (Type type in types)
                services[type.GUID] = service;
        }

        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            object service;
            if (!services.TryGetValue(guidService, out service))
            {
                ppvObject = IntPtr.Zero;
                return VSConstants.E_NOINTERFACE;
            }

            ppvObject = Marshal.GetIUnknownForObject(service);
            return VSConstants.S_OK;
        }
    }

    /// <summary>A service that works through the host (its window, its DTE model).</summary>
    public abstract class HostService : ComObject
    {
        protected readonly DevenvHost host;

        protected HostService(DevenvHost host, Type type)
            : base(type)
        {
            this.host = host;
        }
    }

    /// <summary>
    /// SVsUIShell: makes the tool window frames (the host window places the pane's control as
    /// its ProvideToolWindow attribute says) and finds them again, including the Output window.
    /// </summary>
    public class UIShellService : HostService
    {
        public UIShellService(DevenvHost host)
            : base(host, typeof(IVsUIShell))
        {
        }

        public int CreateToolWindow(uint grfCTW, uint dwToolWindowId, object punkTool, ref Guid rclsidTool, ref Guid rguidPersistenceSlot,
            ref Guid rguidAutoActivate, IOleServiceProvider psp, string pszCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame)
        {
            Guid slot = rguidPersistenceSlot;
            ppWindowFrame = host.OnUi(() => host.Window.CreateToolWindowFrame(punkTool, slot, pszCaption));
            return ppWindowFrame == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }

        public int FindToolWindow(uint grfFTW, ref Guid rguidPersistenceSlot, out IVsWindowFrame ppWindowFrame)
        {
            Guid slot = rguidPersistenceSlot;
            ppWindowFrame = host.OnUi(() => host.Window.FindToolWindowFrame(slot));
            return ppWindowFrame == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }
    }

    /// <summary>SVsShell: shell property events (the package waits for VSSPROPID_Zombie to turn false).</summary>
    public class ShellService : ComObject
    {
        private readonly Dictionary<uint, IVsShellPropertyEvents> sinks = new Dictionary<uint, IVsShellPropertyEvents>();
        private uint nextCookie = 1;
        private bool zombie = true;

        public ShellService()
            : base(typeof(IVsShell))
        {
        }

        public int AdviseShellPropertyChanges(IVsShellPropertyEvents pSink, out uint pdwCookie)
        {
            lock (sinks)
            {
                pdwCookie = nextCookie++;
                sinks[pdwCookie] = pSink;
            }

            return VSConstants.S_OK;
        }

        public int UnadviseShellPropertyChanges(uint dwCookie)
        {
            lock (sinks)
                sinks.Remove(dwCookie);
            return VSConstants.S_OK;
        }

        public int GetProperty(int propid, out object pvar)
        {
            pvar = propid == (int)__VSSPROPID.VSSPROPID_Zombie ? zombie : propid == (int)__VSSPROPID.VSSPROPID_IsInCommandLineMode ? (object)false : null;
            return pvar == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
        }

        /// <summary>Tells each advised sink that a shell property changed.</summary>
        public void RaisePropertyChange(int propid, object value)
        {
            if (propid == (int)__VSSPROPID.VSSPROPID_Zombie)
                zombie = (bool)value;
            List<IVsShellPropertyEvents> list;
            lock (sinks)
                list = new List<IVsShellPropertyEvents>(sinks.Values);

            foreach (IVsShellPropertyEvents sink in list)
                sink.OnShellPropertyChange(propid, value);
        }
    }

    /// <summary>SVsMonitorUserContext: the package only keeps it.</summary>
    public class MonitorUserContextService : ComObject
    {
        public MonitorUserContextService()
            : base(typeof(IVsMonitorUserContext))
        {
        }
    }

    /// <summary>
    /// SVsResourceManager: "@110"/"#110" strings from the package's VSPackage resources
    /// (BelraVex.ObmeRix.VSPackage.resources, embedded in the package assembly).
    /// </summary>
    public class ResourceManagerService : ComObject
    {
        private readonly ResourceManager resources;

        public ResourceManagerService(Assembly packageAssembly)
            : base(typeof(IVsResourceManager))
        {
            resources = new ResourceManager(packageAssembly.GetName().Name + ".VSPackage", packageAssembly);
        }

        public string GetString(string resourceName)
        {
            string key = (resourceName ?? string.Empty).TrimStart('@', '#');
            try
            {
                return resources.GetString(key, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        public int LoadResourceString(ref Guid guidPackage, int culture, string pszResourceName, out string pbstrValue)
        {
            pbstrValue = GetString(pszResourceName);
            return pbstrValue == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }
    }

    /// <summary>
    /// SVsOutputWindow: panes by GUID over the panes of the DTE model's Output window, so
    /// DTE.ToolWindows.OutputWindow and this service show the same text.
    /// </summary>
    public class OutputWindowService : HostService
    {
        public OutputWindowService(DevenvHost host)
            : base(host, typeof(IVsOutputWindow))
        {
        }

        public int CreatePane(ref Guid rguidPane, string pszPaneName, int fInitVisible, int fClearWithSolution)
        {
            host.Dte.OutputPane(pszPaneName, rguidPane);
            host.OnUiLater(() => host.Window.RefreshOutputPanes());
            return VSConstants.S_OK;
        }

        public int GetPane(ref Guid rguidPane, out IVsOutputWindowPane ppPane)
        {
            OutputWindowPaneModel model = host.Dte.OutputWindowModel.FindPane(rguidPane);
            ppPane = model == null ? null : (IVsOutputWindowPane)new OutputPane(model).Com;
            return ppPane == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }
    }

    /// <summary>An Output window pane as IVsOutputWindowPane.</summary>
    public class OutputPane : ComObject
    {
        private readonly OutputWindowPaneModel model;

        public OutputPane(OutputWindowPaneModel model)
            : base(typeof(IVsOutputWindowPane))
        {
            this.model = model;
        }

        public int OutputString(string pszOutputString)
        {
            model.OutputString(pszOutputString);
            return VSConstants.S_OK;
        }

        public int GetName(ref string pbstrPaneName)
        {
            pbstrPaneName = model.Name;
            return VSConstants.S_OK;
        }
    }

    /// <summary>
    /// IVsUIShellOpenDocument: OpenDocumentViaProject opens the file in the host's document view
    /// and gives a frame whose DocData is the document's text buffer.
    /// </summary>
    public class OpenDocumentService : HostService
    {
        public OpenDocumentService(DevenvHost host)
            : base(host, typeof(IVsUIShellOpenDocument))
        {
        }

        public int OpenDocumentViaProject(string pszMkDocument, ref Guid rguidLogicalView, out IOleServiceProvider ppSP, out IVsUIHierarchy ppHier,
            out uint pitemid, out IVsWindowFrame ppWindowFrame)
        {
            ppSP = null;
            ppHier = null;
            pitemid = VSConstants.VSITEMID_NIL;

            try
            {
                ppWindowFrame = host.OnUi(() => host.OpenDocumentFrame(pszMkDocument));
            }
            catch (Exception e)
            {
                host.LogException("OpenDocumentViaProject " + pszMkDocument, e);
                ppWindowFrame = null;
                return VSConstants.E_FAIL;
            }

            return VSConstants.S_OK;
        }
    }

    /// <summary>
    /// A document's text buffer as the frame's DocData (VsTextBuffer): the text manager finds the
    /// document through it.
    /// </summary>
    public class TextBufferModel : ComObject
    {
        public TextBufferModel(DocumentModel document)
            : base(typeof(VsTextBuffer), typeof(IVsTextLines), typeof(IVsTextBuffer))
        {
            Document = document;
        }

        public DocumentModel Document { get; private set; }
    }

    /// <summary>
    /// IVsTextManager (VsTextManagerClass): NavigateToLineAndColumn moves the caret of the
    /// buffer's document (0-based line and column) and shows it.
    /// </summary>
    public class TextManagerService : HostService
    {
        public TextManagerService(DevenvHost host)
            : base(host, typeof(IVsTextManager))
        {
        }

        public int NavigateToLineAndColumn(IVsTextBuffer pBuffer, ref Guid guidDocViewType, int iStartRow, int iStartIndex, int iEndRow, int iEndIndex)
        {
            TextBufferModel buffer = ComObject.BackingOf<TextBufferModel>(pBuffer);
            if (buffer == null)
                return VSConstants.E_INVALIDARG;

            host.OnUi(() => host.NavigateTo(buffer.Document, iStartRow + 1, iStartIndex + 1));
            return VSConstants.S_OK;
        }
    }
}
