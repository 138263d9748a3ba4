// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for the automation
// object Visual Studio gives a package (EnvDTE.DTE / EnvDTE80.DTE2) with its solution,
// selection, documents, commands, status bar, Output window and events. The host window drives
// it: it opens the solution, sets the selection and the active document, handles the named
// commands and raises the build and shutdown events.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using EnvDTE;
    using EnvDTE80;
    using Microsoft.Win32;

    public class DteModel : ComObject
    {
        private readonly List<DocumentModel> documents = new List<DocumentModel>();
        private readonly List<SelectedItemModel> selection = new List<SelectedItemModel>();
        private readonly ToolWindowsModel toolWindows;
        private readonly ItemOperationsModel itemOperations;
        private readonly CommandsModel commands = new CommandsModel();
        private readonly WindowModel mainWindow = new WindowModel();
        private DocumentModel activeDocument;

        /// <summary>
        /// A DTE of Visual Studio 2008 ("9.0"). No solution is open yet.
        /// </summary>
        public DteModel()
            : base(typeof(DTE), typeof(DTE2))
        {
            SolutionModel = new SolutionModel(this);
            DocumentsModel = new DocumentsModel(() => documents);
            SelectedItemList = new ComCollection<SelectedItemModel>(() => selection, null, typeof(SelectedItems));
            StatusBarModel = new StatusBarModel();
            OutputWindowModel = new OutputWindowModel();
            EventsModel = new EventsModel(this);
            VsSolutionModel = new VsSolutionModel(this);
            VCEngineEvents = new VCProjectEngineEventsModel();
            toolWindows = new ToolWindowsModel(this);
            itemOperations = new ItemOperationsModel(this);
        }

        /// <summary>
        /// Named commands go here first (name, arguments); return true when handled. Commands
        /// it leaves are File.SaveAll, File.SaveSelectedItems, File.Exit,
        /// Build.SolutionConfigurations and Build.SolutionPlatforms, done by the model; any other
        /// throws COMException as Visual Studio does for an unavailable command.
        /// </summary>
        public Func<string, string, bool> CommandHandler { get; set; }

        /// <summary>
        /// ItemOperations.Navigate(url).
        /// </summary>
        public Action<string> NavigateHandler { get; set; }

        public event EventHandler ActiveDocumentChanged;

        public event EventHandler<DocumentEventArgs> DocumentClosed;

        /// <summary>
        /// File.Exit left to the model: raised after DTEEvents.OnBeginShutdown.
        /// </summary>
        public event EventHandler ExitRequested;

        public string Version
        {
            get { return "9.0"; }
        }

        public int LocaleID
        {
            get { return 1033; }
        }

        public SolutionModel SolutionModel { get; private set; }

        public DocumentsModel DocumentsModel { get; private set; }

        public ComCollection<SelectedItemModel> SelectedItemList { get; private set; }

        public StatusBarModel StatusBarModel { get; private set; }

        public OutputWindowModel OutputWindowModel { get; private set; }

        public EventsModel EventsModel { get; private set; }

        /// <summary>
        /// The IVsSolution service (SVsSolution).
        /// </summary>
        public VsSolutionModel VsSolutionModel { get; private set; }

        /// <summary>
        /// The VC project engine's events (ItemRemoved), one for the life of the DTE.
        /// </summary>
        public VCProjectEngineEventsModel VCEngineEvents { get; private set; }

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
            get { return mainWindow.Com; }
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
        /// Sets the Solution Explorer selection: ProjectModel and ProjectItemModel objects.
        /// </summary>
        public void Select(params object[] items)
        {
            lock (selection)
            {
                selection.Clear();

                foreach (object o in items)
                {
                    if (o is ProjectModel)
                    {
                        selection.Add(new SelectedItemModel((ProjectModel)o, null));
                    }
                    else if (o is ProjectItemModel)
                    {
                        selection.Add(new SelectedItemModel(null, (ProjectItemModel)o));
                    }
                }
            }
        }

        /// <summary>
        /// Opens a solution (closing the open one).
        /// </summary>
        public void OpenSolution(string path)
        {
            if (SolutionModel.IsOpen)
            {
                CloseSolution();
            }

            SolutionModel.Open(path, FindVCInstallDir());
        }

        /// <summary>
        /// Raises BeforeClosing, closes the documents and the solution.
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
        }

        /// <summary>
        /// $(VCInstallDir): the VC ProductDir the setup stand-in registers under
        /// HKLM\Software\Microsoft\VisualStudio\9.0\Setup\VC (the key the package compares it
        /// with), else the VC folder beside devenv.exe.
        /// </summary>
        public static string FindVCInstallDir()
        {
            string dir = Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\VisualStudio\\9.0\\Setup\\VC", "ProductDir", null) as string;
            return string.IsNullOrEmpty(dir) ? MsBuild.WithTrailingSeparator(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VC")) : dir;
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
        /// Opens a file as a document (or gives the open one) and makes it the active document.
        /// Its ProjectItem is the file's item in the solution, if any.
        /// </summary>
        public DocumentModel OpenDocument(string path)
        {
            DocumentModel document = FindDocument(path);

            if (document == null)
            {
                ProjectItemModel item = SolutionModel.AllProjects.Select(p => p.FindItem(path)).FirstOrDefault(i => i != null);
                document = new DocumentModel(path, item);

                lock (documents)
                {
                    documents.Add(document);
                }
            }

            ActiveDocumentModel = document;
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
                        activeDocument.Save();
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
            dte.NavigateHandler(URL);
            return null;
        }
    }

    /// <summary>
    /// DTE.Commands: any name gives a command, without key bindings.
    /// </summary>
    public class CommandsModel : ComObject
    {
        public CommandsModel()
            : base(typeof(Commands), typeof(Commands2))
        {
        }

        public object Item(object index, int ID)
        {
            return new CommandModel().Com;
        }
    }

    public class CommandModel : ComObject
    {
        public CommandModel()
            : base(typeof(Command))
        {
        }

        public object Bindings
        {
            get { return new object[0]; }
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

        public event _dispDTEEvents_OnBeginShutdownEventHandler OnBeginShutdown;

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

        public event _dispSolutionEvents_BeforeClosingEventHandler BeforeClosing;

        /// <summary>
        /// The stand-in never removes a project, so the package's handler is not kept.
        /// </summary>
        public void add_ProjectRemoved(Delegate handler)
        {
        }

        public void RaiseBeforeClosing()
        {
            _dispSolutionEvents_BeforeClosingEventHandler handler = BeforeClosing;

            if (handler != null)
            {
                handler();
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
    }
}
