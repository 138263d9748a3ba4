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
    /// The package's site. Services are looked up by the GUID the package asks with: first the
    /// host's table, then the DTE model (_DTE, DTE2, SVsSolution). Interfaces the package only
    /// probes for (ISelectionService, IDesignerHost, …) get E_NOINTERFACE.
    /// </summary>
    public class ServiceSite : IOleServiceProvider
    {
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();
        private readonly DteModel dte;

        public ServiceSite(DteModel dte)
        {
            this.dte = dte;
        }

        /// <summary>Serves the object for each of the GUIDs (service and interface GUIDs).</summary>
        public void Add(object service, params Type[] types)
        {
            foreach (Type type in types)
                services[type.GUID] = service;
        }

        public object Find(Guid guid)
        {
            object service;
            return services.TryGetValue(guid, out service) ? service : null;
        }

        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            object service = Find(guidService) ?? dte.Service(guidService);
            if (service == null)
            {
                ppvObject = IntPtr.Zero;
                return E_NOINTERFACE;
            }

            ppvObject = Marshal.GetIUnknownForObject(service);
            return VSConstants.S_OK;
        }
    }

    /// <summary>
    /// SVsUIShell: makes the tool window frames (the host window places the pane's control as
    /// its ProvideToolWindow attribute says) and finds them again, including the Output window.
    /// </summary>
    public class UIShellService : ComObject
    {
        private readonly DevenvHost host;

        public UIShellService(DevenvHost host)
            : base(typeof(IVsUIShell), typeof(IVsUIShell2))
        {
            this.host = host;
        }

        public int CreateToolWindow(uint grfCTW, uint dwToolWindowId, object punkTool, ref Guid rclsidTool, ref Guid rguidPersistenceSlot,
            ref Guid rguidAutoActivate, IOleServiceProvider psp, string pszCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame)
        {
            Guid slot = rguidPersistenceSlot;
            object pane = punkTool;
            string caption = pszCaption;
            ppWindowFrame = host.OnUi(() => host.Window.CreateToolWindowFrame(pane, slot, caption));
            return ppWindowFrame == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }

        public int FindToolWindow(uint grfFTW, ref Guid rguidPersistenceSlot, out IVsWindowFrame ppWindowFrame)
        {
            Guid slot = rguidPersistenceSlot;
            ppWindowFrame = host.OnUi(() => host.Window.FindToolWindowFrame(slot));
            return ppWindowFrame == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }

        public int GetDialogOwnerHwnd(out IntPtr phwnd)
        {
            phwnd = host.OnUi(() => host.Window.Handle);
            return VSConstants.S_OK;
        }

        public int EnableModeless(int fEnable)
        {
            return VSConstants.S_OK;
        }

        public int UpdateCommandUI(int fImmediateUpdate)
        {
            return VSConstants.S_OK;
        }

        public int RefreshPropertyBrowser(int dispid)
        {
            return VSConstants.S_OK;
        }

        public int SetWaitCursor()
        {
            return VSConstants.S_OK;
        }
    }

    /// <summary>
    /// SVsShell: shell property events (the package waits for VSSPROPID_Zombie to turn false)
    /// and the properties it may read.
    /// </summary>
    public class ShellService : ComObject
    {
        private readonly Dictionary<uint, IVsShellPropertyEvents> sinks = new Dictionary<uint, IVsShellPropertyEvents>();
        private readonly DevenvHost host;
        private uint nextCookie = 1;

        public ShellService(DevenvHost host)
            : base(typeof(IVsShell))
        {
            this.host = host;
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

        /// <summary>Tells each advised sink that a shell property changed.</summary>
        public void RaisePropertyChange(int propid, object value)
        {
            List<IVsShellPropertyEvents> list;
            lock (sinks)
                list = new List<IVsShellPropertyEvents>(sinks.Values);

            foreach (IVsShellPropertyEvents sink in list)
                sink.OnShellPropertyChange(propid, value);
        }

        public int GetProperty(int propid, out object pvar)
        {
            switch (propid)
            {
                case (int)__VSSPROPID.VSSPROPID_Zombie:
                    pvar = !host.Started;
                    return VSConstants.S_OK;
                case (int)__VSSPROPID.VSSPROPID_InstallDirectory:
                    pvar = AppDomain.CurrentDomain.BaseDirectory;
                    return VSConstants.S_OK;
                case (int)__VSSPROPID.VSSPROPID_IsInCommandLineMode:
                    pvar = false;
                    return VSConstants.S_OK;
                default:
                    pvar = null;
                    return VSConstants.E_NOTIMPL;
            }
        }

        public int IsPackageLoaded(ref Guid guidPackage, out IVsPackage ppPackage)
        {
            ppPackage = host.PackageGuid == guidPackage ? host.Package as IVsPackage : null;
            return ppPackage == null ? VSConstants.S_FALSE : VSConstants.S_OK;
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
    /// SVsOutputWindow: panes by GUID, each an OutputPane over a pane of the DTE model's Output
    /// window, so DTE.ToolWindows.OutputWindow and this service show the same text.
    /// </summary>
    public class OutputWindowService : IVsOutputWindow
    {
        private readonly Dictionary<Guid, OutputPane> panes = new Dictionary<Guid, OutputPane>();
        private readonly DevenvHost host;

        public OutputWindowService(DevenvHost host)
        {
            this.host = host;
        }

        public int CreatePane(ref Guid rguidPane, string pszPaneName, int fInitVisible, int fClearWithSolution)
        {
            OutputWindowPaneModel model = host.Dte.OutputPane(pszPaneName, rguidPane);
            lock (panes)
            {
                if (!panes.ContainsKey(rguidPane))
                    panes[rguidPane] = new OutputPane(model);
            }

            host.OnUiLater(() => host.Window.RefreshOutputPanes());
            return VSConstants.S_OK;
        }

        public int GetPane(ref Guid rguidPane, out IVsOutputWindowPane ppPane)
        {
            OutputPane pane;
            lock (panes)
            {
                if (!panes.TryGetValue(rguidPane, out pane))
                {
                    OutputWindowPaneModel model = host.Dte.OutputWindowModel.FindPane(rguidPane);
                    if (model != null)
                    {
                        pane = new OutputPane(model);
                        panes[rguidPane] = pane;
                    }
                }
            }

            ppPane = pane;
            return pane == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }

        public int DeletePane(ref Guid rguidPane)
        {
            lock (panes)
                panes.Remove(rguidPane);
            return VSConstants.S_OK;
        }
    }

    /// <summary>An Output window pane as IVsOutputWindowPane.</summary>
    public class OutputPane : IVsOutputWindowPane
    {
        public OutputPane(OutputWindowPaneModel model)
        {
            Model = model;
        }

        public OutputWindowPaneModel Model { get; private set; }

        public int OutputString(string pszOutputString)
        {
            Model.OutputString(pszOutputString);
            return VSConstants.S_OK;
        }

        public int OutputStringThreadSafe(string pszOutputString)
        {
            return OutputString(pszOutputString);
        }

        public int Activate()
        {
            Model.Activate();
            return VSConstants.S_OK;
        }

        public int Hide()
        {
            return VSConstants.S_OK;
        }

        public int Clear()
        {
            Model.Clear();
            return VSConstants.S_OK;
        }

        public int FlushToTaskList()
        {
            return VSConstants.S_OK;
        }

        public int OutputTaskItemString(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory,
            int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText)
        {
            return OutputString(pszOutputString);
        }

        public int OutputTaskItemStringEx(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory,
            int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText, string pszLookupKwd)
        {
            return OutputString(pszOutputString);
        }

        public int GetName(ref string pbstrPaneName)
        {
            pbstrPaneName = Model.Name;
            return VSConstants.S_OK;
        }

        public int SetName(string pszPaneName)
        {
            return VSConstants.E_NOTIMPL;
        }
    }

    /// <summary>
    /// IVsUIShellOpenDocument: OpenDocumentViaProject opens the file in the host's document view
    /// and gives a frame whose DocData is the document's text buffer.
    /// </summary>
    public class OpenDocumentService : ComObject
    {
        private readonly DevenvHost host;

        public OpenDocumentService(DevenvHost host)
            : base(typeof(IVsUIShellOpenDocument))
        {
            this.host = host;
        }

        public int OpenDocumentViaProject(string pszMkDocument, ref Guid rguidLogicalView, out IOleServiceProvider ppSP, out IVsUIHierarchy ppHier,
            out uint pitemid, out IVsWindowFrame ppWindowFrame)
        {
            ppSP = null;
            ppHier = null;
            pitemid = VSConstants.VSITEMID_NIL;
            string path = pszMkDocument;

            try
            {
                ppWindowFrame = host.OnUi(() => host.OpenDocumentFrame(path));
            }
            catch (Exception e)
            {
                host.LogException("OpenDocumentViaProject " + path, e);
                ppWindowFrame = null;
                return VSConstants.E_FAIL;
            }

            return VSConstants.S_OK;
        }

        public int IsDocumentOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidLogicalView, uint grfIDO,
            out IVsUIHierarchy ppHierOpen, uint[] pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen)
        {
            ppHierOpen = null;
            ppWindowFrame = null;
            pfOpen = host.Dte.FindDocument(pszMkDocument) == null ? 0 : 1;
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

        public int GetLineCount(out int piLineCount)
        {
            piLineCount = Document.TextDocument.LineCount;
            return VSConstants.S_OK;
        }
    }

    /// <summary>
    /// IVsTextManager (VsTextManagerClass): NavigateToLineAndColumn moves the caret of the
    /// buffer's document (0-based line and column) and shows it.
    /// </summary>
    public class TextManagerService : ComObject
    {
        private readonly DevenvHost host;

        public TextManagerService(DevenvHost host)
            : base(typeof(IVsTextManager))
        {
            this.host = host;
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
