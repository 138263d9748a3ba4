// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for the automation
// object Visual Studio gives a package (EnvDTE.DTE / EnvDTE80.DTE2) with its solution,
// selection, documents, commands, status bar, Output window and events. The host window drives
// it: it opens the solution, sets the selection and the active document, handles the named
// commands and raises the build and shutdown events.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using EnvDTE;
    using EnvDTE80;
    using Microsoft.Win32;

    public class DteModel : ComObject, System.IServiceProvider
    {
        private readonly List<DocumentModel> documents = new List<DocumentModel>();
        private readonly List<SelectedItemModel> selection = new List<SelectedItemModel>();
        private DocumentModel activeDocument;

        /// <summary>
        /// A DTE of that version ("9.0" is Visual Studio 2008). No solution is open yet.
        /// </summary>
        public DteModel(string version = "9.0")
            : base(typeof(DTE), typeof(DTE2), typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider), typeof(System.IServiceProvider))
        {
            Version = version;
            Edition = "Professional";
            LocaleID = 1033;
            MainWindowCaption = "Microsoft Visual Studio";
            CommandBindings = new Dictionary<string, object[]>(StringComparer.OrdinalIgnoreCase);
            SolutionModel = new SolutionModel(this);
            DocumentsModel = new DocumentsModel(() => documents);
            SelectedItemList = new ComCollection<SelectedItemModel>(() => selection, null, typeof(SelectedItems));
            StatusBarModel = new StatusBarModel();
            OutputWindowModel = new OutputWindowModel(this);
            EventsModel = new EventsModel(this);
            VsSolutionModel = new VsSolutionModel(this);
            VCEngineEvents = new VCProjectEngineEventsModel();
            MainWindowModel = new WindowModel(this, null);
            toolWindows = new ToolWindowsModel(this);
            itemOperations = new ItemOperationsModel(this);
            commands = new CommandsModel(this);
        }

        private readonly ToolWindowsModel toolWindows;
        private readonly ItemOperationsModel itemOperations;
        private readonly CommandsModel commands;

        /// <summary>
        /// Named commands go here first (name, arguments); return true when handled. Commands
        /// it leaves are File.SaveAll, File.SaveSelectedItems, File.Exit,
        /// Build.SolutionConfigurations and Build.SolutionPlatforms, done by the model; any other
        /// throws COMException as Visual Studio does for an unavailable command.
        /// </summary>
        public Func<string, string, bool> CommandHandler { get; set; }

        /// <summary>
        /// ItemOperations.Navigate(url); without a handler the URL is opened by the OS.
        /// </summary>
        public Action<string> NavigateHandler { get; set; }

        /// <summary>
        /// Services the package asks the DTE for (a ServiceProvider over the DTE, as
        /// Application.ToHierarchy makes), by service GUID. SVsSolution and the DTE itself are
        /// served by the model; the host gives the others (it can pass its own service table).
        /// </summary>
        public Func<Guid, object> ServiceHandler { get; set; }

        public event EventHandler MainWindowActivated;

        public event EventHandler ActiveDocumentChanged;

        public event EventHandler<DocumentEventArgs> DocumentOpened;

        public event EventHandler<DocumentEventArgs> DocumentClosed;

        /// <summary>
        /// File.Exit left to the model: raised after DTEEvents.OnBeginShutdown.
        /// </summary>
        public event EventHandler ExitRequested;

        public string Version { get; set; }

        public string Edition { get; set; }

        public int LocaleID { get; set; }

        public string Name
        {
            get { return "Microsoft Visual Studio"; }
        }

        public string FullName
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devenv.exe"); }
        }

        public string RegistryRoot
        {
            get { return "Software\\Microsoft\\VisualStudio\\" + Version; }
        }

        public string MainWindowCaption { get; set; }

        /// <summary>
        /// Key bindings Commands.Item(name).Bindings gives, e.g. "Global::Ctrl+Shift+F7".
        /// </summary>
        public Dictionary<string, object[]> CommandBindings { get; private set; }

        public SolutionModel SolutionModel { get; private set; }

        public DocumentsModel DocumentsModel { get; private set; }

        public ComCollection<SelectedItemModel> SelectedItemList { get; private set; }

        public StatusBarModel StatusBarModel { get; private set; }

        public OutputWindowModel OutputWindowModel { get; private set; }

        public EventsModel EventsModel { get; private set; }

        public VsSolutionModel VsSolutionModel { get; private set; }

        /// <summary>
        /// The VC project engine's events (ItemRemoved), one for the life of the DTE.
        /// </summary>
        public VCProjectEngineEventsModel VCEngineEvents { get; private set; }

        public WindowModel MainWindowModel { get; private set; }

        /// <summary>
        /// The IVsSolution service (SVsSolution).
        /// </summary>
        public object VsSolution
        {
            get { return VsSolutionModel.Com; }
        }

        public object Solution
        {
            get { return SolutionModel.Com; }
        }

        public object Documents
        {
            get { return DocumentsModel.Com; }
        }

        public object SelectedItems
        {
            get { return SelectedItemList.Com; }
        }

        public object StatusBar
        {
            get { return StatusBarModel.Com; }
        }

        public object ToolWindows
        {
            get { return toolWindows.Com; }
        }

        public object ItemOperations
        {
            get { return itemOperations.Com; }
        }

        public object Commands
        {
            get { return commands.Com; }
        }

        public object Events
        {
            get { return EventsModel.Com; }
        }

        public object MainWindow
        {
            get { return MainWindowModel.Com; }
        }

        public object DTE
        {
            get { return Com; }
        }

        public object ActiveWindow
        {
            get { return activeDocument != null ? activeDocument.WindowModel.Com : MainWindowModel.Com; }
        }

        public DocumentModel ActiveDocumentModel
        {
            get
            {
                return activeDocument;
            }

            set
            {
                activeDocument = value;
                EventHandler handler = ActiveDocumentChanged;

                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public object ActiveDocument
        {
            get { return activeDocument == null ? null : activeDocument.Com; }
        }

        /// <summary>
        /// The projects of the selected items; with nothing selected the active document's.
        /// </summary>
        public object ActiveSolutionProjects
        {
            get
            {
                List<object> projects = new List<object>();

                lock (selection)
                {
                    foreach (SelectedItemModel item in selection)
                    {
                        ProjectModel project = item.ProjectModel ?? (item.ProjectItemModel == null ? null : item.ProjectItemModel.ProjectModel);

                        if (project != null && !projects.Contains(project))
                        {
                            projects.Add(project);
                        }
                    }
                }

                if (projects.Count == 0 && activeDocument != null && activeDocument.ProjectItemModel != null)
                {
                    projects.Add(activeDocument.ProjectItemModel.ProjectModel);
                }

                return projects.ToArray();
            }
        }

        /// <summary>
        /// Sets the Solution Explorer selection: ProjectModel and ProjectItemModel objects (or
        /// their proxies).
        /// </summary>
        public void Select(params object[] items)
        {
            lock (selection)
            {
                selection.Clear();

                foreach (object o in items)
                {
                    object backing = BackingOf(o);

                    if (backing is ProjectModel)
                    {
                        selection.Add(new SelectedItemModel(this, (ProjectModel)backing, null));
                    }
                    else if (backing is ProjectItemModel)
                    {
                        selection.Add(new SelectedItemModel(this, null, (ProjectItemModel)backing));
                    }
                }
            }
        }

        public IList<SelectedItemModel> Selection
        {
            get { return selection; }
        }

        /// <summary>
        /// Opens a solution (closing the open one), then raises SolutionEvents.Opened.
        /// </summary>
        public void OpenSolution(string path)
        {
            if (SolutionModel.IsOpen)
            {
                CloseSolution();
            }

            SolutionModel.Open(path, FindVCInstallDir(Version));
            EventsModel.SolutionEventsModel.RaiseOpened();
        }

        /// <summary>
        /// Raises BeforeClosing, closes the documents and the solution, raises AfterClosing.
        /// </summary>
        public void CloseSolution()
        {
            EventsModel.SolutionEventsModel.RaiseBeforeClosing();

            foreach (DocumentModel document in documents.ToList())
            {
                CloseDocument(document);
            }

            Select();
            SolutionModel.Close();
            EventsModel.SolutionEventsModel.RaiseAfterClosing();
        }

        /// <summary>
        /// $(VCInstallDir): the VC ProductDir the setup stand-in registers under
        /// HKLM\Software\Microsoft\VisualStudio\&lt;version&gt;\Setup\VC (the key the package
        /// compares it with), else under 8.0, 9.0 or 10.0, else the VC folder beside devenv.exe.
        /// A registered value is taken as it is, so it compares equal to what the package reads;
        /// like Visual Studio's it should end with a separator ("$(VCInstallDir)include").
        /// </summary>
        public static string FindVCInstallDir(string version)
        {
            foreach (string v in new[] { version, "8.0", "9.0", "10.0" })
            {
                try
                {
                    string dir = Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\VisualStudio\\" + v + "\\Setup\\VC", "ProductDir", null) as string;

                    if (!string.IsNullOrEmpty(dir))
                    {
                        return dir;
                    }
                }
                catch (Exception)
                {
                }
            }

            return MsBuild.WithTrailingSeparator(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VC"));
        }

        /// <summary>
        /// The open document of a file, or null.
        /// </summary>
        public DocumentModel FindDocument(string path)
        {
            string full = Path.GetFullPath(MsBuild.NativePath(path));

            lock (documents)
            {
                return documents.FirstOrDefault(d => string.Equals(d.FullName, full, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Opens a file as a document (or gives the open one) and, if activate, makes it the
        /// active document. Its ProjectItem is the file's item in the solution, if any.
        /// </summary>
        public DocumentModel OpenDocument(string path, bool activate = true)
        {
            DocumentModel document = FindDocument(path);

            if (document == null)
            {
                ProjectItemModel item = SolutionModel.AllProjects.Select(p => p.FindItem(path)).FirstOrDefault(i => i != null);
                document = new DocumentModel(this, path, item);

                lock (documents)
                {
                    documents.Add(document);
                }

                EventHandler<DocumentEventArgs> handler = DocumentOpened;

                if (handler != null)
                {
                    handler(this, new DocumentEventArgs(document));
                }
            }

            if (activate)
            {
                ActiveDocumentModel = document;
            }

            return document;
        }

        public void CloseDocument(DocumentModel document)
        {
            lock (documents)
            {
                documents.Remove(document);
            }

            if (activeDocument == document)
            {
                ActiveDocumentModel = documents.LastOrDefault();
            }

            EventHandler<DocumentEventArgs> handler = DocumentClosed;

            if (handler != null)
            {
                handler(this, new DocumentEventArgs(document));
            }
        }

        /// <summary>
        /// The Output pane of that name, made if missing (e.g. "Build").
        /// </summary>
        public OutputWindowPaneModel OutputPane(string name, Guid guid = default(Guid))
        {
            return OutputWindowModel.Pane(name, guid);
        }

        public void ExecuteCommand(string CommandName, string CommandArgs)
        {
            Func<string, string, bool> handler = CommandHandler;

            if (handler != null && handler(CommandName, CommandArgs ?? string.Empty))
            {
                return;
            }

            string args = (CommandArgs ?? string.Empty).Trim().Trim('"');

            switch (CommandName)
            {
                case "File.SaveAll":
                    DocumentsModel.SaveAll();
                    return;

                case "File.SaveSelectedItems":
                    if (activeDocument != null)
                    {
                        activeDocument.Save(string.Empty);
                    }

                    return;

                case "Build.SolutionConfigurations":
                    if (SolutionModel.Build.ActivateName(args))
                    {
                        return;
                    }

                    break;

                case "Build.SolutionPlatforms":
                    if (SolutionModel.Build.ActivatePlatform(args))
                    {
                        return;
                    }

                    break;

                case "File.Exit":
                    EventsModel.DTEEventsModel.RaiseOnBeginShutdown();
                    EventHandler exit = ExitRequested;

                    if (exit != null)
                    {
                        exit(this, EventArgs.Empty);
                    }

                    return;
            }

            throw new COMException("Command \"" + CommandName + "\" is not available.", unchecked((int)0x80004005));
        }

        public void Quit()
        {
            ExecuteCommand("File.Exit", string.Empty);
        }

        public object GetObject(string Name)
        {
            return EventsModel.GetObject(Name);
        }

        public object GetService(Type serviceType)
        {
            return Service(serviceType.GUID);
        }

        /// <summary>
        /// OLE IServiceProvider: the service as an IUnknown pointer (AddRef'd, the caller
        /// releases it). Marshal.GetObjectForIUnknown gives the same proxy back under Mono.
        /// </summary>
        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            object service = Service(guidService);
            ppvObject = service == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(service);
            return service == null ? unchecked((int)0x80004002) : 0;
        }

        /// <summary>
        /// SVsSolution/IVsSolution and _DTE/DTE by the model, any other by ServiceHandler.
        /// </summary>
        public object Service(Guid guid)
        {
            if (guid == typeof(Microsoft.VisualStudio.Shell.Interop.SVsSolution).GUID
                || guid == typeof(Microsoft.VisualStudio.Shell.Interop.IVsSolution).GUID)
            {
                return VsSolution;
            }

            if (guid == typeof(_DTE).GUID || guid == typeof(DTE).GUID || guid == typeof(DTE2).GUID)
            {
                return Com;
            }

            Func<Guid, object> handler = ServiceHandler;
            return handler == null ? null : handler(guid);
        }

        internal void OnMainWindowActivated()
        {
            EventHandler handler = MainWindowActivated;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        internal void Navigate(string url)
        {
            Action<string> handler = NavigateHandler;

            if (handler != null)
            {
                handler(url);
                return;
            }

            System.Diagnostics.Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(DocumentModel document)
        {
            Document = document;
        }

        public DocumentModel Document { get; private set; }
    }

    /// <summary>
    /// DTE.StatusBar: text and a progress bar; Changed tells the host to redraw.
    /// </summary>
    public class StatusBarModel : ComObject
    {
        private string text = string.Empty;

        public StatusBarModel()
            : base(typeof(StatusBar))
        {
        }

        public event EventHandler Changed;

        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; OnChanged(); }
        }

        public bool InProgress { get; private set; }

        public string ProgressLabel { get; private set; }

        public int ProgressCompleted { get; private set; }

        public int ProgressTotal { get; private set; }

        public void Progress(bool InProgress, string Label, int AmountCompleted, int Total)
        {
            this.InProgress = InProgress;
            ProgressLabel = Label ?? string.Empty;
            ProgressCompleted = AmountCompleted;
            ProgressTotal = Total;
            OnChanged();
        }

        public void Clear()
        {
            text = string.Empty;
            InProgress = false;
            OnChanged();
        }

        public void Animate(bool On, object AnimationType)
        {
        }

        public void Highlight(bool Highlight)
        {
        }

        public void ShowTextUpdates(bool TextUpdates)
        {
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class ToolWindowsModel : ComObject
    {
        private readonly DteModel dte;

        public ToolWindowsModel(DteModel dte)
            : base(typeof(EnvDTE80.ToolWindows))
        {
            this.dte = dte;
        }

        public object OutputWindow
        {
            get { return dte.OutputWindowModel.Com; }
        }

        public object DTE
        {
            get { return dte.Com; }
        }
    }

    public class ItemOperationsModel : ComObject
    {
        private readonly DteModel dte;

        public ItemOperationsModel(DteModel dte)
            : base(typeof(ItemOperations))
        {
            this.dte = dte;
        }

        public object Navigate(string URL, vsNavigateOptions Options)
        {
            dte.Navigate(URL);
            return null;
        }

        public object OpenFile(string FileName, string ViewKind)
        {
            return dte.OpenDocument(FileName).WindowModel.Com;
        }

        public bool IsFileOpen(string FileName, string ViewKind)
        {
            return dte.FindDocument(FileName) != null;
        }

        public object DTE
        {
            get { return dte.Com; }
        }
    }

    public class CommandsModel : ComObject
    {
        private readonly DteModel dte;

        public CommandsModel(DteModel dte)
            : base(typeof(Commands), typeof(Commands2))
        {
            this.dte = dte;
        }

        /// <summary>
        /// Any name gives a command; its Bindings are those set in DteModel.CommandBindings.
        /// </summary>
        public object Item(object index, int ID)
        {
            return new CommandModel(dte, Convert.ToString(index)).Com;
        }

        public object DTE
        {
            get { return dte.Com; }
        }
    }

    public class CommandModel : ComObject
    {
        private readonly DteModel dte;

        public CommandModel(DteModel dte, string name)
            : base(typeof(Command))
        {
            this.dte = dte;
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsAvailable
        {
            get { return true; }
        }

        public object Bindings
        {
            get
            {
                object[] bindings;
                return dte.CommandBindings.TryGetValue(Name, out bindings) ? bindings : new object[0];
            }
        }

        public object DTE
        {
            get { return dte.Com; }
        }
    }

    /// <summary>
    /// DTE.Events. The event objects are made once, so handlers the package adds stay.
    /// </summary>
    public class EventsModel : ComObject
    {
        private readonly DteModel dte;

        public EventsModel(DteModel dte)
            : base(typeof(Events), typeof(Events2))
        {
            this.dte = dte;
            DTEEventsModel = new DTEEventsModel();
            SolutionEventsModel = new SolutionEventsModel();
            BuildEventsModel = new BuildEventsModel();
        }

        public DTEEventsModel DTEEventsModel { get; private set; }

        public SolutionEventsModel SolutionEventsModel { get; private set; }

        public BuildEventsModel BuildEventsModel { get; private set; }

        public object DTEEvents
        {
            get { return DTEEventsModel.Com; }
        }

        public object SolutionEvents
        {
            get { return SolutionEventsModel.Com; }
        }

        public object BuildEvents
        {
            get { return BuildEventsModel.Com; }
        }

        /// <summary>
        /// "VCProjectEngineEventsObject" gives the VC project engine's events; they are there
        /// before a solution opens, so the package can hook them at start.
        /// </summary>
        public object GetObject(string Name)
        {
            if (Name == "VCProjectEngineEventsObject")
            {
                return dte.VCEngineEvents.Com;
            }

            throw new ArgumentException("No object " + Name + ".");
        }
    }

    public class DTEEventsModel : ComObject
    {
        public DTEEventsModel()
            : base(typeof(DTEEvents))
        {
        }

        public event _dispDTEEvents_OnStartupCompleteEventHandler OnStartupComplete;

        public event _dispDTEEvents_OnBeginShutdownEventHandler OnBeginShutdown;

        public void RaiseOnStartupComplete()
        {
            _dispDTEEvents_OnStartupCompleteEventHandler handler = OnStartupComplete;

            if (handler != null)
            {
                handler();
            }
        }

        public void RaiseOnBeginShutdown()
        {
            _dispDTEEvents_OnBeginShutdownEventHandler handler = OnBeginShutdown;

            if (handler != null)
            {
                handler();
            }
        }
    }

    public class SolutionEventsModel : ComObject
    {
        public SolutionEventsModel()
            : base(typeof(SolutionEvents))
        {
        }

        public event _dispSolutionEvents_OpenedEventHandler Opened;

        public event _dispSolutionEvents_BeforeClosingEventHandler BeforeClosing;

        public event _dispSolutionEvents_AfterClosingEventHandler AfterClosing;

        public event _dispSolutionEvents_ProjectAddedEventHandler ProjectAdded;

        public event _dispSolutionEvents_ProjectRemovedEventHandler ProjectRemoved;

        public void RaiseOpened()
        {
            _dispSolutionEvents_OpenedEventHandler handler = Opened;

            if (handler != null)
            {
                handler();
            }
        }

        public void RaiseBeforeClosing()
        {
            _dispSolutionEvents_BeforeClosingEventHandler handler = BeforeClosing;

            if (handler != null)
            {
                handler();
            }
        }

        public void RaiseAfterClosing()
        {
            _dispSolutionEvents_AfterClosingEventHandler handler = AfterClosing;

            if (handler != null)
            {
                handler();
            }
        }

        public void RaiseProjectAdded(ProjectModel project)
        {
            _dispSolutionEvents_ProjectAddedEventHandler handler = ProjectAdded;

            if (handler != null)
            {
                handler((Project)project.Com);
            }
        }

        public void RaiseProjectRemoved(ProjectModel project)
        {
            _dispSolutionEvents_ProjectRemovedEventHandler handler = ProjectRemoved;

            if (handler != null)
            {
                handler((Project)project.Com);
            }
        }
    }

    public class BuildEventsModel : ComObject
    {
        public BuildEventsModel()
            : base(typeof(BuildEvents))
        {
        }

        public event _dispBuildEvents_OnBuildBeginEventHandler OnBuildBegin;

        public event _dispBuildEvents_OnBuildDoneEventHandler OnBuildDone;

        public event _dispBuildEvents_OnBuildProjConfigBeginEventHandler OnBuildProjConfigBegin;

        public event _dispBuildEvents_OnBuildProjConfigDoneEventHandler OnBuildProjConfigDone;

        public void RaiseOnBuildBegin(vsBuildScope scope, vsBuildAction action)
        {
            _dispBuildEvents_OnBuildBeginEventHandler handler = OnBuildBegin;

            if (handler != null)
            {
                handler(scope, action);
            }
        }

        public void RaiseOnBuildDone(vsBuildScope scope, vsBuildAction action)
        {
            _dispBuildEvents_OnBuildDoneEventHandler handler = OnBuildDone;

            if (handler != null)
            {
                handler(scope, action);
            }
        }

        public void RaiseOnBuildProjConfigBegin(string project, string projectConfig, string platform, string solutionConfig)
        {
            _dispBuildEvents_OnBuildProjConfigBeginEventHandler handler = OnBuildProjConfigBegin;

            if (handler != null)
            {
                handler(project, projectConfig, platform, solutionConfig);
            }
        }

        public void RaiseOnBuildProjConfigDone(string project, string projectConfig, string platform, string solutionConfig, bool success)
        {
            _dispBuildEvents_OnBuildProjConfigDoneEventHandler handler = OnBuildProjConfigDone;

            if (handler != null)
            {
                handler(project, projectConfig, platform, solutionConfig, success);
            }
        }
    }
}
