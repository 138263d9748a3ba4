// Stand-in for RAD Studio (bds.exe), the IDE of C++Builder: the IDE itself. It gives the services of
// Borland.Studio.ToolsAPI, loads the plug-in of its folder and calls its IDERegister(), opens a
// project group or a C++ project, keeps the open source modules, compiles (touches the object files
// of changed sources, no real compiling) with the BeforeCompile/AfterCompile events, and tells the
// plug-ins when it is idle. Plug-ins read the IDE's command line themselves
// (Environment.GetCommandLineArgs), as in RAD Studio.
//
// A test drives it without the window loop of Main:
//   BdsHost ide = BdsHost.Start("/tmp/g/group.groupproj");   // IDE thread with its own loop
//   ide.RunMenuItem("EvbenorCheckProjectGroupItem");          // by internal name
//   ide.WaitForAnalysis(60000);                               // a plug-in run started and ended
//   ide.Exit(); ide.WaitForExit(10000);
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Borland.Studio.ToolsAPI;

namespace RadStudioStandIn
{
    public class BdsHost : IServiceProvider
    {
        /// <summary>What the IDE reports as its product (OTAService.ProductIdentifier).</summary>
        public const string ProductIdentifier = "C++Builder";
        /// <summary>The IDE's key below HKEY_CURRENT_USER, where bin/setup.exe writes App and C++\Paths.</summary>
        public const string BaseRegistryKey = @"Software\Embarcadero\BDS\10.0";
        /// <summary>The plug-in the IDE loads from its folder (RAD Studio: one of its "Known IDE Assemblies").</summary>
        private const string PluginAssembly = "BelraVex.ObmeRix.BDS.dll";

        private readonly IdeServices services;
        private readonly List<SourceModule> openModules = new List<SourceModule>();
        private readonly ManualResetEvent exited = new ManualResetEvent(false);
        private readonly object runLock = new object();
        private int runsEnded;
        private int runsEndedMark;
        private bool busy;

        public BdsHost()
        {
            BinDirectory = Path.GetDirectoryName(Path.GetFullPath(typeof(BdsHost).Assembly.Location));
            services = new IdeServices(this);
        }

        #region What a test uses

        /// <summary>
        /// Starts the IDE on a thread of its own (with its window loop), opens the project group or
        /// project and returns once the plug-in is registered and the group is open.
        /// </summary>
        public static BdsHost Start(string groupPath)
        {
            BdsHost host = new BdsHost();
            Exception failure = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ideThread = new Thread(delegate ()
            {
                try
                {
                    host.Initialize(groupPath);
                }
                catch (Exception e)
                {
                    failure = e;
                    ready.Set();
                    host.exited.Set();
                    return;
                }
                ready.Set();
                host.RunLoop();
            });
            ideThread.Name = "RAD Studio stand-in";
            ideThread.SetApartmentState(ApartmentState.STA);
            ideThread.Start();
            ready.WaitOne();
            if (failure != null)
                throw new InvalidOperationException("The RAD Studio stand-in did not start: " + failure.Message, failure);
            return host;
        }

        /// <summary>Runs a menu item (by internal name) on the IDE thread and waits for its Executed handlers.</summary>
        public void RunMenuItem(string name)
        {
            Action click = MenuItemToRun(name).OnClick;
            OnIdeThread(click);
        }

        /// <summary>As RunMenuItem, without waiting (for items whose handlers show a modal dialog).</summary>
        public void RunMenuItemAsync(string name)
        {
            Window.BeginInvoke((Action)MenuItemToRun(name).OnClick);
        }

        private MenuItem MenuItemToRun(string name)
        {
            MenuItem item = Menu.Find(name);
            if (item == null)
                throw new ArgumentException("There is no menu item '" + name + "'.", "name");
            MarkRun();
            return item;
        }

        /// <summary>
        /// Waits until a plug-in run that began after the last RunMenuItem or Compile (or is running
        /// now) has ended; false on timeout (e.g. when no run began).
        /// </summary>
        public bool WaitForAnalysis(int timeoutMs)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs)
            {
                lock (runLock)
                {
                    if (runsEnded > runsEndedMark && !busy)
                        return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>Closes the IDE as File|Exit does (modified files are not saved).</summary>
        public void Exit()
        {
            if (!exited.WaitOne(0) && !Window.IsDisposed)
                Window.BeginInvoke((Action)Window.Close);
        }

        public bool WaitForExit(int timeoutMs)
        {
            return exited.WaitOne(timeoutMs);
        }

        /// <summary>Runs the action on the IDE thread and waits for it.</summary>
        public void OnIdeThread(Action action)
        {
            if (Window != null && Window.InvokeRequired)
                Window.Invoke(action);
            else
                action();
        }

        /// <summary>Closes the message boxes open now (answering with their default button); their texts.</summary>
        public List<string> DismissMessageBoxes()
        {
            List<string> texts = new List<string>();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.GetType().Name.Contains("MessageBox"))
                    continue;
                // Mono's message box keeps its text in this field.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                texts.Add(text == null ? form.Text : text.GetValue(form) as string);
                Form f = form;
                f.BeginInvoke((Action)delegate { f.Close(); });
            }
            return texts;
        }

        #endregion

        /// <summary>The IDE's main window.</summary>
        public MainWindow Window { get; private set; }

        /// <summary>The folder of bds.exe (the IDE's bin folder).</summary>
        public string BinDirectory { get; private set; }

        /// <summary>The open project group; for a project opened alone, the unsaved default group holding it.</summary>
        public ProjectGroup Group { get; private set; }

        /// <summary>The active project of the group (the first one, until another is chosen).</summary>
        public Project ActiveProject { get; internal set; }

        /// <summary>The source module of the editor in front, or null.</summary>
        public SourceModule CurrentModule { get; internal set; }

        /// <summary>The main menu (the IDE's items and the plug-ins').</summary>
        public MenuService Menu { get; private set; }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IOTAMainMenuService))
                return Menu;
            return serviceType.IsInstanceOfType(services) ? services : null;
        }

        /// <summary>Main: the IDE on this thread. The exit code of bds.exe.</summary>
        public int Run(string[] args)
        {
            // The first project group or project named; the plug-ins' arguments are not such files.
            Initialize(args.FirstOrDefault(IsProjectFile));
            RunLoop();
            return 0;
        }

        private static bool IsProjectFile(string path)
        {
            return path.EndsWith(".groupproj", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".cbproj", StringComparison.OrdinalIgnoreCase);
        }

        private void Initialize(string groupPath)
        {
            // The engine starts tools such as Taskkill.exe by name: they lie beside bds.exe.
            string path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            if (!path.Split(Path.PathSeparator).Contains(BinDirectory))
                Environment.SetEnvironmentVariable("PATH", BinDirectory + Path.PathSeparator + path);

            Window = new MainWindow(this);
            Menu = Window.CreateMenu();
            BorlandIDE.Install(this);
            Message("RAD Studio stand-in started in " + BinDirectory);

            // The plug-in's public classes with a static IDERegister() register themselves.
            string plugin = Path.Combine(BinDirectory, PluginAssembly);
            if (File.Exists(plugin))
            {
                foreach (Type type in Assembly.LoadFrom(plugin).GetExportedTypes())
                {
                    MethodInfo register = type.GetMethod("IDERegister", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                    if (register != null)
                        register.Invoke(null, null);
                }
            }
            else
            {
                Message("Plug-in not found: " + plugin);
            }

            if (!string.IsNullOrEmpty(groupPath))
                OpenFile(groupPath);
        }

        private void RunLoop()
        {
            // A plug-in's exception from a menu click or another event of the loop is reported, and
            // the IDE stays open.
            ThreadExceptionEventHandler report = delegate (object sender, ThreadExceptionEventArgs e)
            {
                Console.Error.WriteLine("bds: " + e.Exception);
                Message(e.Exception.GetType().FullName + ": " + e.Exception.Message);
            };
            Application.ThreadException += report;
            try
            {
                Application.Run(Window);
            }
            finally
            {
                Application.ThreadException -= report;
                exited.Set();
            }
        }

        /// <summary>Shows the text on the status line.</summary>
        internal void Message(string text)
        {
            if (Window != null && Window.IsHandleCreated)
                Window.BeginInvoke((Action)delegate { Window.ShowStatus(text); });
        }

        private void MarkRun()
        {
            lock (runLock)
                runsEndedMark = runsEnded;
        }

        /// <summary>Called when a menu item's Enabled changes: any disabled item means a plug-in run.</summary>
        internal void OnMenuStateChanged()
        {
            bool nowBusy = Menu.AllItems.Any(i => !i.Enabled);
            lock (runLock)
            {
                if (!nowBusy && busy)
                    runsEnded++;
                busy = nowBusy;
            }
        }

        #region Modules

        /// <summary>Opens a source file in an editor (or a project group / project, or a web page) and brings it to front.</summary>
        public IOTAModule OpenFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            if (fileName.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || fileName.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                return new UrlModule(this, fileName);
            string full = Path.GetFullPath(PathUtil.Local(fileName));
            IOTAModule result = null;
            OnIdeThread(delegate
            {
                if (IsProjectFile(full))
                {
                    OpenProjectGroup(full);
                    result = Group;
                    return;
                }
                SourceModule module = openModules.FirstOrDefault(m => PathUtil.Same(m.FileName, full));
                if (module == null)
                {
                    if (!File.Exists(full))
                        return;
                    module = new SourceModule(this, full);
                    openModules.Add(module);
                }
                module.Show();
                result = module;
            });
            return result;
        }

        private void OpenProjectGroup(string file)
        {
            services.RaiseFileNotification(OTAFileNotification.ofnFileOpening, file);
            CloseProjectGroup();
            if (Path.GetExtension(file).Equals(".cbproj", StringComparison.OrdinalIgnoreCase))
            {
                Group = new ProjectGroup(this, Path.Combine(Path.GetDirectoryName(file), "ProjectGroup1.groupproj"));
                Group.Projects.Add(Project.Load(this, file));
            }
            else
            {
                Group = ProjectGroup.Load(this, file);
            }
            ActiveProject = Group.Projects.FirstOrDefault();
            Message("Opened " + file);
            Window.RefreshProjectTree();
        }

        private void CloseProjectGroup()
        {
            if (Group == null)
                return;
            foreach (Project p in Group.Projects)
                services.RaiseFileNotification(OTAFileNotification.ofnFileClosing, p.FileName);
            services.RaiseFileNotification(OTAFileNotification.ofnFileClosing, Group.FileName);
            Group = null;
            ActiveProject = null;
        }

        internal void OnProjectChanged(Project project)
        {
            Message(project.Name + ": " + project.ActiveConfiguration.Name + ", " + project.CurrentPlatform);
            if (Window.IsHandleCreated)
                Window.BeginInvoke((Action)Window.RefreshProjectTree);
        }

        /// <summary>Saves the modified source files (File|Save All).</summary>
        public void SaveAll()
        {
            OnIdeThread(delegate
            {
                foreach (SourceModule m in openModules)
                    m.Save(false, false);
            });
        }

        #endregion

        #region Compile

        /// <summary>Compiles the active project, or all projects of the group (Project menu).</summary>
        public void Compile(bool allProjects)
        {
            MarkRun();
            OnIdeThread(delegate { CompileProjects(allProjects); });
        }

        private void CompileProjects(bool allProjects)
        {
            if (Group == null)
            {
                Message("Compile: no project is open.");
                return;
            }
            SaveAll();
            List<Project> projects = allProjects ? Group.Projects : new List<Project> { ActiveProject };
            foreach (Project project in projects.Where(p => p != null))
            {
                if (!services.RaiseBeforeCompile(project))
                {
                    Message("Compile of " + project.Name + " canceled by a plug-in.");
                    services.RaiseAfterCompile(false);
                    return;
                }
                int compiled = 0;
                string ext = project.CurrentPlatform.Equals("Win64", StringComparison.OrdinalIgnoreCase) ? ".o" : ".obj";
                string dir = ObjectDirectory(project);
                foreach (ModuleInfo module in project.Modules.Where(m => m.ModuleType == ModuleTypes.CPPModule))
                {
                    string obj = Path.Combine(dir, Path.GetFileNameWithoutExtension(module.FileName) + ext);
                    if (!File.Exists(module.FileName) || (File.Exists(obj) && File.GetLastWriteTime(obj) >= File.GetLastWriteTime(module.FileName)))
                        continue;
                    Directory.CreateDirectory(dir);
                    File.WriteAllText(obj, "object file of " + module.FileName + " (RAD Studio stand-in: nothing compiled)" + Environment.NewLine);
                    compiled++;
                }
                Message("Compile of " + project.Name + " (" + project.ActiveConfiguration.Name + ", " + project.CurrentPlatform + ") succeeded: " + compiled + " file(s).");
                services.RaiseAfterCompile(true);
            }
        }

        /// <summary>Where the project's object files go: BCC_ObjOutputDir, else BCC_IntermediateOutputDir, else the project's folder.</summary>
        private static string ObjectDirectory(Project project)
        {
            string dir = project.EvaluatedValue(BCCCompilerOptionNames.BCC_ObjOutputDir);
            if (string.IsNullOrEmpty(dir))
                dir = project.EvaluatedValue(BCCCompilerOptionNames.BCC_IntermediateOutputDir);
            return PathUtil.Full(Path.GetDirectoryName(project.FileName), dir);
        }

        #endregion

        internal void OnIdle()
        {
            services.RaiseIdle();
        }

        /// <summary>The main window is closing: close the group, tell the plug-ins.</summary>
        internal void OnShutdown()
        {
            CloseProjectGroup();
            foreach (IOTAWizard wizard in services.Wizards)
                wizard.Destroyed();
        }
    }
}
