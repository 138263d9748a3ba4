// Stand-in for RAD Studio (bds.exe), the IDE of C++Builder: the IDE itself. It gives the services of
// Borland.Studio.ToolsAPI, loads the plug-ins of its folder and calls their IDERegister(), opens a
// project group or a C++ project, keeps the open source modules, compiles (touches the object files
// of changed sources, no real compiling) with the BeforeCompile/AfterCompile events, and tells the
// plug-ins when it is idle. Plug-ins read the IDE's command line themselves
// (Environment.GetCommandLineArgs), as in RAD Studio.
//
// A test drives it without the window loop of Main:
//   BdsHost ide = BdsHost.Start("/tmp/g/group.groupproj");   // IDE thread with its own loop
//   ide.RunMenuItem("EvbenorCheckProjectGroupItem");          // internal name or caption
//   ide.WaitForAnalysis(60000);                               // a plug-in run started and ended
//   ide.OpenFile("/tmp/g/app/main.cpp"); ide.Compile(false); ide.Exit(); ide.WaitForExit(10000);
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
        /// <summary>The plug-in assemblies the IDE loads from its folder (RAD Studio: "Known IDE Assemblies").</summary>
        public static readonly string[] KnownIdeAssemblies = { "BelraVex.ObmeRix.BDS.dll" };

        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private readonly OTAService otaService;
        private readonly IdleNotifier idleNotifier = new IdleNotifier();
        private readonly List<SourceModule> openModules = new List<SourceModule>();
        private readonly ManualResetEvent exited = new ManualResetEvent(false);
        private readonly List<string> messages = new List<string>();
        private readonly object runLock = new object();
        private int runsStarted;
        private int runsEnded;
        private int runsEndedMark;
        private bool busy;
        private ModuleBase currentModule;
        private Project activeProject;
        private bool shuttingDown;

        public BdsHost()
        {
            BinDirectory = Path.GetDirectoryName(Path.GetFullPath(typeof(BdsHost).Assembly.Location));
            otaService = new OTAService(this);
            services[typeof(IOTAService)] = otaService;
            services[typeof(IOTASplashScreenService)] = new SplashScreenService(this);
            services[typeof(IOTAUIService)] = new UIService(this);
            services[typeof(IOTAModuleServices)] = new ModuleServices(this);
            services[typeof(IOTAWizardService)] = new WizardService(this);
            services[typeof(IOTAAboutBoxService)] = new AboutBoxService(this);
            services[typeof(IOTAIdleNotifier)] = idleNotifier;
            services[typeof(IOTAActionService)] = new ActionService(this);
            Wizards = new List<IOTAWizard>();
            SplashEntries = new List<PluginInfo>();
            AboutBoxEntries = new SortedDictionary<int, PluginInfo>();
        }

        #region What a test uses

        /// <summary>
        /// Starts the IDE on a thread of its own (with its window loop), opens the project group or
        /// project (null: none) and returns once the plug-ins are registered and the group is open.
        /// The arguments are the IDE's own (none are used yet); plug-ins read the process command line.
        /// </summary>
        public static BdsHost Start(string groupPath, params string[] args)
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

        /// <summary>The IDE's main window.</summary>
        public MainWindow Window { get; private set; }

        /// <summary>The folder of bds.exe (the IDE's bin folder).</summary>
        public string BinDirectory { get; private set; }

        /// <summary>The open project group; for a project opened alone, the unsaved default group holding it.</summary>
        public ProjectGroup Group { get; private set; }

        /// <summary>The active project of the group (the first one, until another is chosen).</summary>
        public Project ActiveProject
        {
            get { return activeProject; }
            set
            {
                activeProject = value;
                if (Window != null)
                    OnIdeThread(Window.RefreshProjectTree);
            }
        }

        /// <summary>The module of the editor in front (a source file or a web page), or null.</summary>
        public IOTAModule CurrentModule
        {
            get { return currentModule; }
        }

        /// <summary>The source files open in editors.</summary>
        public List<SourceModule> OpenModules
        {
            get
            {
                lock (openModules)
                    return openModules.ToList();
            }
        }

        /// <summary>The plug-ins' wizards (IOTAWizardService.AddWizard).</summary>
        public List<IOTAWizard> Wizards { get; private set; }

        /// <summary>What the plug-ins put on the splash screen.</summary>
        public List<PluginInfo> SplashEntries { get; private set; }

        /// <summary>The plug-in entries of the about box, by index.</summary>
        public SortedDictionary<int, PluginInfo> AboutBoxEntries { get; private set; }

        /// <summary>The main menu (the IDE's items and the plug-ins').</summary>
        public MenuService Menu { get; private set; }

        /// <summary>The IDE's messages (status lines, compile messages), oldest first.</summary>
        public List<string> Messages
        {
            get
            {
                lock (messages)
                    return messages.ToList();
            }
        }

        /// <summary>True while a plug-in has menu items disabled (the plug-in disables them during its runs).</summary>
        public bool Busy
        {
            get
            {
                lock (runLock)
                    return busy;
            }
        }

        public bool HasExited
        {
            get { return exited.WaitOne(0); }
        }

        /// <summary>Runs a menu item (internal name, or caption without '&amp;') on the IDE thread and waits for its Executed handlers.</summary>
        public void RunMenuItem(string name)
        {
            MenuItem item = FindMenuItem(name);
            if (item == null)
                throw new ArgumentException("There is no menu item '" + name + "'.", "name");
            MarkRun();
            OnIdeThread(item.OnClick);
        }

        /// <summary>As RunMenuItem, without waiting (for items whose handlers show a modal dialog).</summary>
        public void RunMenuItemAsync(string name)
        {
            MenuItem item = FindMenuItem(name);
            if (item == null)
                throw new ArgumentException("There is no menu item '" + name + "'.", "name");
            MarkRun();
            Window.BeginInvoke((Action)item.OnClick);
        }

        public MenuItem FindMenuItem(string name)
        {
            return Menu.AllItems.FirstOrDefault(i => i.Name == name)
                ?? Menu.AllItems.FirstOrDefault(i => string.Equals(i.Caption.Replace("&", string.Empty), name, StringComparison.OrdinalIgnoreCase));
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

        /// <summary>Opens a file in an editor (or a project group / project) and brings it to front.</summary>
        public IOTAModule OpenFile(string fileName)
        {
            return OpenModule(fileName);
        }

        /// <summary>Compiles the active project, or all projects of the group (Project menu).</summary>
        public void Compile(bool allProjects)
        {
            MarkRun();
            OnIdeThread(delegate { CompileProjects(allProjects); });
        }

        /// <summary>Tells the plug-ins the IDE is idle (also done by a timer every 300 ms).</summary>
        public void RaiseIdle()
        {
            OnIdeThread(idleNotifier.RaiseIdle);
        }

        /// <summary>Chooses the project's target platform (Win32, Win64 ...).</summary>
        public void SetPlatform(Project project, string platform)
        {
            OnIdeThread(delegate
            {
                project.CurrentPlatform = platform;
                OnProjectChanged(project);
            });
        }

        /// <summary>Chooses the project's active configuration by name (Debug, Release ...).</summary>
        public void SetConfiguration(Project project, string configuration)
        {
            BuildConfiguration c = project.FindConfiguration(configuration);
            if (c == null)
                throw new ArgumentException("The project has no configuration '" + configuration + "'.", "configuration");
            OnIdeThread(delegate { project.ActiveConfiguration = c; });
        }

        /// <summary>Closes the IDE as File|Exit does (modified files are not saved).</summary>
        public void Exit()
        {
            if (!HasExited && !Window.IsDisposed)
                Window.BeginInvoke((Action)Window.CloseWithoutQuestions);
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

        public object GetService(Type serviceType)
        {
            object service;
            if (serviceType == typeof(IOTAMainMenuService))
                return Menu;
            return services.TryGetValue(serviceType, out service) ? service : null;
        }

        /// <summary>Main: the IDE on this thread. The exit code of bds.exe.</summary>
        public int Run(string[] args)
        {
            // The first project group or project named; switches (-ns, -pCBuilder ...) and the
            // plug-ins' arguments (plog:..., ObmeRix.CheckSolution:...) are not files of that kind.
            string project = args.FirstOrDefault(a => !a.StartsWith("-") && IsProjectFile(a));
            Initialize(project);
            RunLoop();
            return 0;
        }

        private static bool IsProjectFile(string path)
        {
            string ext;
            try
            {
                ext = Path.GetExtension(path).ToLowerInvariant();
            }
            catch (ArgumentException)
            {
                return false;
            }
            return ext == ".groupproj" || ext == ".cbproj";
        }

        private void Initialize(string groupPath)
        {
            // The engine starts tools such as Taskkill.exe by name: they lie beside bds.exe.
            string path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            if (!path.Split(Path.PathSeparator).Contains(BinDirectory))
                Environment.SetEnvironmentVariable("PATH", BinDirectory + Path.PathSeparator + path);

            Window = new MainWindow(this);
            Menu = Window.CreateMenu();
            Menu.EnabledChanged += delegate { OnMenuStateChanged(); };
            BorlandIDE.Install(this);
            Message("RAD Studio stand-in started in " + BinDirectory);

            LoadPlugins();

            if (!string.IsNullOrEmpty(groupPath))
                OpenModule(groupPath);
            Window.RefreshProjectTree();
        }

        private void RunLoop()
        {
            try
            {
                Application.Run(Window);
            }
            finally
            {
                exited.Set();
            }
        }

        /// <summary>Loads the plug-in assemblies and calls IDERegister() of their public classes.</summary>
        private void LoadPlugins()
        {
            foreach (string name in KnownIdeAssemblies)
            {
                string file = Path.Combine(BinDirectory, name);
                if (!File.Exists(file))
                {
                    Message("Plug-in not found: " + file);
                    continue;
                }
                Assembly assembly = Assembly.LoadFrom(file);
                foreach (Type type in assembly.GetExportedTypes())
                {
                    MethodInfo register = type.GetMethod("IDERegister", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                    if (register == null)
                        continue;
                    Message("Registering " + type.FullName + " from " + name);
                    register.Invoke(null, null);
                }
            }
        }

        internal void Message(string text)
        {
            lock (messages)
                messages.Add(text);
            Trace.WriteLine("bds: " + text);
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
                if (nowBusy && !busy)
                    runsStarted++;
                else if (!nowBusy && busy)
                    runsEnded++;
                busy = nowBusy;
            }
        }

        #region Modules

        internal IOTAModule OpenModule(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            if (fileName.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || fileName.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                UrlModule page = new UrlModule(this, fileName);
                currentModule = page;
                OnIdeThread(delegate { Window.ShowUrl(page); });
                return page;
            }
            string full = Path.GetFullPath(PathUtil.Local(fileName));
            if (IsProjectFile(full))
            {
                OnIdeThread(delegate { OpenProjectGroup(full); });
                return Group;
            }
            SourceModule module;
            lock (openModules)
                module = openModules.FirstOrDefault(m => PathUtil.Same(m.FileName, full));
            if (module == null)
            {
                if (!File.Exists(full))
                    return null;
                otaService.RaiseFileNotification(OTAFileNotification.ofnFileOpening, full);
                module = new SourceModule(this, full);
                lock (openModules)
                    openModules.Add(module);
            }
            ShowModule(module);
            return module;
        }

        internal void ShowModule(SourceModule module)
        {
            currentModule = module;
            OnIdeThread(delegate { Window.ShowEditor(module); });
        }

        internal void ShowUrl(UrlModule page)
        {
            currentModule = page;
            OnIdeThread(delegate { Window.ShowUrl(page); });
        }

        /// <summary>The editor page in front changed (user chose a tab).</summary>
        internal void OnEditorActivated(ModuleBase module)
        {
            currentModule = module;
        }

        internal void CloseModule(SourceModule module)
        {
            otaService.RaiseFileNotification(OTAFileNotification.ofnFileClosing, module.FileName);
            lock (openModules)
                openModules.Remove(module);
            if (currentModule == module)
                currentModule = OpenModules.LastOrDefault();
        }

        private void OpenProjectGroup(string file)
        {
            otaService.RaiseFileNotification(OTAFileNotification.ofnFileOpening, file);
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
            activeProject = Group.Projects.FirstOrDefault();
            Message("Opened " + file + ": " + string.Join(", ", Group.Projects.Select(p => p.Name + " (" + p.ActiveConfiguration.Name + ", " + p.CurrentPlatform + ")")));
            if (Window != null)
                Window.RefreshProjectTree();
        }

        private void CloseProjectGroup()
        {
            if (Group == null)
                return;
            foreach (Project p in Group.Projects)
                otaService.RaiseFileNotification(OTAFileNotification.ofnFileClosing, p.FileName);
            otaService.RaiseFileNotification(OTAFileNotification.ofnFileClosing, Group.FileName);
            Group = null;
            activeProject = null;
        }

        internal void OnProjectChanged(Project project)
        {
            Message(project.Name + ": " + project.ActiveConfiguration.Name + ", " + project.CurrentPlatform);
            if (Window != null && Window.IsHandleCreated)
                Window.BeginInvoke((Action)Window.RefreshProjectTree);
        }

        internal void OnModuleSaved(SourceModule module)
        {
            Message("Saved " + module.FileName);
        }

        /// <summary>Saves the modified source files (File|Save All).</summary>
        public void SaveAll()
        {
            foreach (SourceModule m in OpenModules)
                m.Save(false, false);
        }

        #endregion

        #region Compile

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
                if (!otaService.RaiseBeforeCompile(project))
                {
                    Message("Compile of " + project.Name + " canceled by a plug-in.");
                    otaService.RaiseAfterCompile(false);
                    return;
                }
                int compiled = 0;
                string ext = project.CurrentPlatform.Equals("Win64", StringComparison.OrdinalIgnoreCase) ? ".o" : ".obj";
                string dir = ObjectDirectory(project);
                foreach (ModuleInfo module in project.Modules.Where(m => m.ModuleType == ModuleTypes.CPPModule))
                {
                    string obj = Path.Combine(dir, Path.GetFileNameWithoutExtension(module.FileName) + ext);
                    string source = PathUtil.Local(module.FileName);
                    if (!File.Exists(source))
                    {
                        Message("[" + project.Name + "] " + Path.GetFileName(source) + ": file not found");
                        continue;
                    }
                    if (File.Exists(obj) && File.GetLastWriteTime(obj) >= File.GetLastWriteTime(source))
                        continue;
                    Directory.CreateDirectory(dir);
                    File.WriteAllText(obj, "object file of " + module.FileName + " (RAD Studio stand-in: nothing compiled)" + Environment.NewLine);
                    File.SetLastWriteTime(obj, DateTime.Now);
                    compiled++;
                    Message("[" + project.Name + "] compiled " + Path.GetFileName(source) + " -> " + obj);
                }
                Message("Compile of " + project.Name + " (" + project.ActiveConfiguration.Name + ", " + project.CurrentPlatform + ") succeeded: " + compiled + " file(s).");
                otaService.RaiseAfterCompile(true);
            }
        }

        /// <summary>Where the project's object files go: BCC_ObjOutputDir, else BCC_IntermediateOutputDir, else $(Platform)\$(Config).</summary>
        public static string ObjectDirectory(Project project)
        {
            string dir = project.EvaluatedValue(BCCCompilerOptionNames.BCC_ObjOutputDir);
            if (string.IsNullOrEmpty(dir))
                dir = project.EvaluatedValue(BCCCompilerOptionNames.BCC_IntermediateOutputDir);
            if (string.IsNullOrEmpty(dir))
                dir = project.CurrentPlatform + "\\" + project.ActiveConfiguration.Name;
            return PathUtil.Full(Path.GetDirectoryName(project.FileName), dir);
        }

        #endregion

        internal void OnIdle()
        {
            if (!shuttingDown)
                idleNotifier.RaiseIdle();
        }

        /// <summary>The main window is closing: tell the plug-ins, close the group.</summary>
        internal void OnShutdown()
        {
            shuttingDown = true;
            foreach (SourceModule m in OpenModules)
                otaService.RaiseFileNotification(OTAFileNotification.ofnFileClosing, m.FileName);
            CloseProjectGroup();
            foreach (IOTAWizard wizard in Wizards.ToList())
            {
                try
                {
                    wizard.Destroyed();
                }
                catch (Exception e)
                {
                    Message("Wizard " + wizard.IDString + " failed on shutdown: " + e.Message);
                }
            }
        }
    }
}
