// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): the host itself, without its
// window. It loads the package from its own folder, sites it with the shell services and the DTE
// model, tells it the shell has started, runs named commands (DTE.ExecuteCommand) and the
// package's own commands (IOleCommandTarget.Exec), and shows the Options dialog. Program.cs runs
// it in the window loop; a test can call Start, which runs the window loop on a thread of its own,
// and then drive the host through ExecuteCommand, Exec, Build, Invoke and the DTE model.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using EnvDTE;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;
    using VisualStudioStandIn.Model;

    public partial class DevenvHost : IDisposable
    {
        /// <summary>The package assembly the host loads from its own folder.</summary>
        public const string PackageFileName = "BelraVex.ObmeRix.dll";

        private readonly List<string> log = new List<string>();
        private readonly List<string> dialogsSeen = new List<string>();
        private readonly Dictionary<DocumentModel, WindowFrame> documentFrames = new Dictionary<DocumentModel, WindowFrame>();
        private System.Threading.Thread uiThread;
        private ApplicationContext uiContext;
        private System.Windows.Forms.Timer dialogTimer;

        /// <param name="directory">Folder of BelraVex.ObmeRix.dll and Menus.vsct (bin/).</param>
        public DevenvHost(string directory)
        {
            Directory = directory;
            Dte = new DteModel();
        }

        public string Directory { get; private set; }

        /// <summary>The DTE and VC project model the package sees.</summary>
        public DteModel Dte { get; private set; }

        /// <summary>The package object (a Microsoft.VisualStudio.Shell.Package).</summary>
        public Package Package { get; private set; }

        public CommandTable Commands { get; private set; }

        /// <summary>The command set of the package's buttons.</summary>
        public Guid CommandSet { get; private set; }

        public MainForm Window { get; private set; }

        public ResourceManagerService Resources { get; private set; }

        /// <summary>True after File.Exit or the main window closed.</summary>
        public bool Exited { get; private set; }

        /// <summary>The host's own log (errors of command handlers, navigations, …).</summary>
        public IList<string> Log
        {
            get { lock (log) return log.ToList(); }
        }

        /// <summary>
        /// With this set, modal dialogs other than the host's own (message boxes of the package)
        /// are closed with DialogAnswer as soon as they appear and their text is kept in
        /// DialogsSeen. For tests; the window then never waits for a person.
        /// </summary>
        public bool AutoCloseDialogs { get; set; }

        public DialogResult DialogAnswer { get; set; }

        public IList<string> DialogsSeen
        {
            get { lock (dialogsSeen) return dialogsSeen.ToList(); }
        }

        /// <summary>Option pages of the package ([ProvideOptionPage]), in attribute order.</summary>
        public IList<ProvideOptionPageAttribute> OptionPages { get; private set; }

        /// <summary>Tool windows of the package ([ProvideToolWindow]).</summary>
        public IList<ProvideToolWindowAttribute> ToolWindows { get; private set; }

        #region Start and stop

        /// <summary>
        /// For tests: starts the UI thread with the main window (shown, or hidden), loads and
        /// sites the package, opens the solution if one is given, and returns when all that is
        /// done. The window loop then runs on that thread until Exit.
        /// </summary>
        public void Start(string solutionPath = null, bool showWindow = true)
        {
            Exception failure = null;
            ManualResetEvent ready = new ManualResetEvent(false);

            uiThread = new System.Threading.Thread(() =>
            {
                try
                {
                    Initialize(solutionPath);
                    if (showWindow)
                        Window.Show();
                    else
                        Window.CreateHandles();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    ready.Set();
                }

                if (failure == null)
                {
                    System.Windows.Forms.Application.Run(uiContext = new ApplicationContext());
                }
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Name = "devenv UI";
            uiThread.Start();
            ready.WaitOne();

            if (failure != null)
                throw new InvalidOperationException("The Visual Studio stand-in did not start: " + failure.Message, failure);
        }

        /// <summary>
        /// Makes the main window on the calling thread (which must run its window loop), loads and
        /// sites the package, tells it the shell has started and opens the solution, if any.
        /// </summary>
        public void Initialize(string solutionPath)
        {
            Window = new MainForm(this);
            Window.FormClosed += (s, e) => Exited = true;
            Dte.ExitRequested += (s, e) => Exit();
            Dte.CommandHandler = HandleNamedCommand;
            Dte.NavigateHandler = url => OnUiLater(() => Navigate(url));

            dialogTimer = new System.Windows.Forms.Timer { Interval = 150 };
            dialogTimer.Tick += (s, e) => CloseDialogs();
            dialogTimer.Start();

            ShellService shell = LoadPackage();
            Window.BuildMenus();

            // The shell leaves its zombie state: the package hooks the DTE events now.
            shell.RaisePropertyChange((int)__VSSPROPID.VSSPROPID_Zombie, false);

            if (!string.IsNullOrEmpty(solutionPath))
                OpenSolution(solutionPath);
        }

        private ShellService LoadPackage()
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Directory, PackageFileName));
            Type packageType = assembly.GetTypes().First(t => !t.IsAbstract && typeof(Package).IsAssignableFrom(t)
                && t.GetCustomAttributes(typeof(PackageRegistrationAttribute), false).Length > 0);
            OptionPages = packageType.GetCustomAttributes(typeof(ProvideOptionPageAttribute), true).Cast<ProvideOptionPageAttribute>().ToList();
            ToolWindows = packageType.GetCustomAttributes(typeof(ProvideToolWindowAttribute), true).Cast<ProvideToolWindowAttribute>().ToList();
            Commands = new CommandTable(Path.Combine(Directory, "Menus.vsct"));
            CommandSet = Commands.Buttons.Select(b => b.Guid).FirstOrDefault();

            ServiceSite site = new ServiceSite();
            ShellService shell = new ShellService();
            Resources = new ResourceManagerService(assembly);
            site.Add(new UIShellService(this).Com, typeof(SVsUIShell), typeof(IVsUIShell));
            site.Add(shell.Com, typeof(SVsShell), typeof(IVsShell));
            site.Add(new MonitorUserContextService().Com, typeof(SVsMonitorUserContext), typeof(IVsMonitorUserContext));
            site.Add(Resources.Com, typeof(SVsResourceManager), typeof(IVsResourceManager));
            site.Add(new OutputWindowService(this).Com, typeof(SVsOutputWindow), typeof(IVsOutputWindow));
            site.Add(new OpenDocumentService(this).Com, typeof(SVsUIShellOpenDocument), typeof(IVsUIShellOpenDocument));
            site.Add(new TextManagerService(this).Com, typeof(SVsTextManager), typeof(VsTextManagerClass), typeof(IVsTextManager));
            site.Add(Dte.VsSolutionModel.Com, typeof(SVsSolution), typeof(IVsSolution));
            site.Add(Dte.Com, typeof(_DTE), typeof(DTE), typeof(EnvDTE80.DTE2));

            Dte.OutputPane("Build", VSConstants.OutputWindowPaneGuid.BuildOutputPane_guid);
            Dte.OutputPane("General", VSConstants.OutputWindowPaneGuid.GeneralPane_guid);

            Package = (Package)Activator.CreateInstance(packageType);
            ErrorHandler.ThrowOnFailure(((IVsPackage)Package).SetSite(site));
            WriteLog("package " + packageType.FullName + " loaded and sited");
            return shell;
        }

        /// <summary>
        /// File.Exit: closes the main window and ends the window loop (the package's
        /// OnBeginShutdown has run already when the DTE model raised ExitRequested).
        /// </summary>
        public void Exit()
        {
            OnUiLater(() =>
            {
                if (Exited)
                    return;
                Exited = true;
                try
                {
                    ((IVsPackage)Package).Close();
                }
                catch (Exception e)
                {
                    LogException("package Close", e);
                }

                // Closing the context's main form ends the window loop of Start. (Mono posts the quit
                // message of a context without a main form to the thread that used WinForms first.)
                if (uiContext != null)
                    uiContext.MainForm = Window;
                Window.CloseForExit();
            });
        }

        /// <summary>Ends the host started by Start (File.Exit) and waits for its UI thread.</summary>
        public void Dispose()
        {
            if (Window != null && !Exited)
            {
                try
                {
                    OnUi(() => Dte.ExecuteCommand("File.Exit", string.Empty));
                }
                catch (Exception e)
                {
                    LogException("File.Exit", e);
                    Exit();
                }
            }

            if (uiThread != null)
                uiThread.Join(10000);
        }

        #endregion

        #region UI thread

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public void OnUi(Action action)
        {
            OnUi<object>(() =>
            {
                action();
                return null;
            });
        }

        /// <summary>Runs the function on the UI thread, waits for it and gives its result.</summary>
        public T OnUi<T>(Func<T> function)
        {
            if (Window == null || !Window.IsHandleCreated || !Window.InvokeRequired)
                return function();

            try
            {
                return (T)Window.Invoke(function);
            }
            catch (TargetInvocationException e)
            {
                // The exception of the function itself, as if it had been called here.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                throw;
            }
        }

        /// <summary>Queues the action on the UI thread.</summary>
        public void OnUiLater(Action action)
        {
            if (Window == null || !Window.IsHandleCreated)
            {
                action();
                return;
            }

            Window.BeginInvoke(action);
        }

        /// <summary>Same as OnUi, for tests: host.Invoke(() => …).</summary>
        public T Invoke<T>(Func<T> function)
        {
            return OnUi(function);
        }

        /// <summary>
        /// Waits until the condition (evaluated on the UI thread) holds; false after the timeout.
        /// </summary>
        public bool WaitFor(Func<bool> condition, int timeoutMilliseconds)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            while (true)
            {
                if (OnUi(condition))
                    return true;
                if (DateTime.UtcNow > end)
                    return false;
                System.Threading.Thread.Sleep(100);
            }
        }

        #endregion

        #region Log and dialogs

        public void WriteLog(string line)
        {
            lock (log)
                log.Add(line);
            Console.Error.WriteLine("devenv: " + line);
            try
            {
                Dte.OutputPane("General").OutputString(line + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }

        public void LogException(string what, Exception e)
        {
            Exception inner = e;
            while ((inner is TargetInvocationException || inner is AggregateException) && inner.InnerException != null)
                inner = inner.InnerException;
            WriteLog(what + ": " + inner.GetType().FullName + ": " + inner.Message + Environment.NewLine + inner.StackTrace);
        }

        private void CloseDialogs()
        {
            if (!AutoCloseDialogs)
                return;

            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
            {
                if (form == Window || !form.Modal || !form.Visible || form.Tag as string == "closing")
                    continue;

                form.Tag = "closing";
                string text = DialogText(form);
                lock (dialogsSeen)
                    dialogsSeen.Add(text);
                WriteLog("dialog closed by the host: " + text.Replace(Environment.NewLine, " "));
                DialogResult answer = DialogAnswer == DialogResult.None ? DialogResult.Cancel : DialogAnswer;
                Form target = form;
                target.BeginInvoke((Action)(() => target.DialogResult = answer));
            }
        }

        /// <summary>Caption and, for a message box, its message.</summary>
        private static string DialogText(Form form)
        {
            string message = null;
            FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (field != null)
                message = field.GetValue(form) as string;
            if (message == null)
                message = string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)));
            return form.Text + ": " + message;
        }

        #endregion

        #region Commands

        /// <summary>
        /// As DTE.ExecuteCommand(name, args), on the UI thread: the package's named commands
        /// ("ObmeRix.X"), Tools.Options, File.*, Build.*, View.Output. An unknown or failing
        /// command throws COMException, as Visual Studio's does.
        /// </summary>
        public void ExecuteCommand(string name, string args = "")
        {
            OnUi(() => Dte.ExecuteCommand(name, args ?? string.Empty));
        }

        /// <summary>
        /// Runs a command line as /command gives it: "Name args" (the args are the rest after the
        /// first blank). Errors are logged, not thrown.
        /// </summary>
        public void RunCommandLine(string commandLine)
        {
            string text = (commandLine ?? string.Empty).Trim();
            int blank = text.IndexOf(' ');
            string name = blank < 0 ? text : text.Substring(0, blank);
            string args = blank < 0 ? string.Empty : text.Substring(blank + 1).Trim();
            WriteLog("/command " + name + (args.Length > 0 ? " " + args : string.Empty));

            try
            {
                ExecuteCommand(name, args);
            }
            catch (Exception e)
            {
                LogException("/command " + name, e);
            }
        }

        /// <summary>
        /// Runs the package's command with that id through IOleCommandTarget.Exec; the argument
        /// (null for none) goes in as a VARIANT. Exceptions of the handler are logged and give
        /// E_FAIL.
        /// </summary>
        public int Exec(int id, string argument = null)
        {
            return OnUi(() =>
            {
                Guid group = CommandSet;
                IntPtr variant = IntPtr.Zero;
                try
                {
                    if (argument != null)
                    {
                        variant = Marshal.AllocCoTaskMem(24);
                        Marshal.GetNativeVariantForObject(argument, variant);
                    }

                    return ((IOleCommandTarget)Package).Exec(ref group, (uint)id, 0, variant, IntPtr.Zero);
                }
                catch (Exception e)
                {
                    LogException(string.Format("command 0x{0:X}", id), e);
                    return VSConstants.E_FAIL;
                }
                finally
                {
                    if (variant != IntPtr.Zero)
                        Marshal.FreeCoTaskMem(variant);
                }
            });
        }

        /// <summary>The package's MenuCommand (Enabled, Checked, Visible) for an id, or null.</summary>
        public MenuCommand FindCommand(int id)
        {
            IMenuCommandService service = ((System.IServiceProvider)Package).GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            return service == null ? null : service.FindCommand(new CommandID(CommandSet, id));
        }

        /// <summary>The id of a named command of the package ("ObmeRix.CheckSolution"), or -1.</summary>
        public int CommandId(string name)
        {
            CommandTable.Node node = Commands.FindCommand(name);
            return node == null ? -1 : node.Id;
        }

        /// <summary>
        /// The DTE model's command handler: commands Visual Studio itself would run. Runs on the
        /// UI thread (the package calls from its worker threads too); File.Exit from a worker is
        /// queued, so that the worker is not held while the package shuts down.
        /// </summary>
        private bool HandleNamedCommand(string name, string args)
        {
            if (name == "File.Exit")
            {
                if (Window != null && Window.IsHandleCreated && Window.InvokeRequired)
                {
                    OnUiLater(() => Dte.ExecuteCommand("File.Exit", string.Empty));
                    return true;
                }

                WriteLog("File.Exit");
                return false;
            }

            return OnUi(() => HandleNamedCommandOnUi(name, args));
        }

        private bool HandleNamedCommandOnUi(string name, string args)
        {
            string argument = (args ?? string.Empty).Trim();

            switch (name)
            {
                case "Tools.Options":
                    ShowOptions(argument.Trim('"'));
                    return true;
                case "View.Output":
                    Window.ShowOutputWindow(null);
                    return true;
                case "File.OpenProject":
                    OpenSolution(argument.Trim('"'));
                    return true;
                case "Build.BuildSolution":
                    Build();
                    return true;
            }

            CommandTable.Node node = Commands.FindCommand(name);
            if (node == null)
                return false;

            int hr = Exec(node.Id, argument.Length > 0 ? argument : null);
            if (hr < 0)
                throw new COMException("Command \"" + name + "\" is not available.", hr);
            return true;
        }

        #endregion

        #region Solution, documents, options, navigation

        public void OpenSolution(string path)
        {
            OnUi(() =>
            {
                string full = Path.GetFullPath(MsBuild.NativePath(path));
                Dte.OpenSolution(full);
                Window.SolutionChanged();
                WriteLog("solution " + full + " opened");
            });
        }

        /// <summary>Opens a file in the document view and makes it the active document.</summary>
        public DocumentModel OpenDocument(string path)
        {
            return OnUi(() =>
            {
                DocumentModel document = Dte.OpenDocument(path);
                Window.ShowDocument(document);
                return document;
            });
        }

        /// <summary>The frame of an open document (made on first use); its DocData is the text buffer.</summary>
        public WindowFrame OpenDocumentFrame(string path)
        {
            DocumentModel document = OpenDocument(path);
            WindowFrame frame;
            if (!documentFrames.TryGetValue(document, out frame))
            {
                frame = new WindowFrame(this, document.Name, Guid.Empty);
                frame.SetProperty((int)__VSFPROPID.VSFPROPID_DocData, new TextBufferModel(document).Com);
                frame.SetProperty((int)__VSFPROPID.VSFPROPID_pszMkDocument, document.FullName);
                frame.ShowAction = () => Window.ShowDocument(document);
                frame.OnScreen = () => Dte.ActiveDocumentModel == document;
                documentFrames[document] = frame;
            }

            return frame;
        }

        /// <summary>Shows the document with the caret at a 1-based line and column.</summary>
        public void NavigateTo(DocumentModel document, int line, int column)
        {
            Dte.ActiveDocumentModel = document;
            Window.ShowDocument(document);
            document.TextDocument.SelectionModel.MoveToLineAndOffset(line, column, false);
        }

        /// <summary>ItemOperations.Navigate: no browser here; the URL is logged and shown.</summary>
        public void Navigate(string url)
        {
            WriteLog("navigate: " + url);
            Dte.StatusBarModel.Text = "Navigate: " + url;
        }

        /// <summary>
        /// Tools.Options: the Options dialog with the package's pages, at the page with that GUID
        /// (the first page if none is given or it is not found). Modal, as Visual Studio's.
        /// </summary>
        public void ShowOptions(string pageGuid)
        {
            OnUi(() =>
            {
                Guid guid;
                Type start = null;
                if (!string.IsNullOrEmpty(pageGuid) && Guid.TryParse(pageGuid.Trim('{', '}', ' '), out guid))
                {
                    ProvideOptionPageAttribute page = OptionPages.FirstOrDefault(p => p.PageType.GUID == guid);
                    if (page != null)
                        start = page.PageType;
                }

                using (OptionsDialog dialog = new OptionsDialog(this, start))
                    dialog.ShowDialog(Window);
            });
        }

        #endregion
    }
}
