// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for the EnvDTE
// solution model (Solution, SolutionBuild, solution configurations and contexts, Project,
// ProjectItem, ConfigurationManager) over a .sln file and its .vcxproj projects.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using EnvDTE;
    using EnvDTE80;

    /// <summary>
    /// Project kinds as EnvDTE reports them.
    /// </summary>
    public static class ProjectKinds
    {
        public const string VisualCpp = "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}";
        public const string SolutionFolder = "{66A26722-8FB5-11D2-AA7E-00C04F688DDE}";
        public const string Unloaded = "{67294A52-A4F0-11D2-AA88-00C04F688DDE}";
    }

    public class SolutionModel : ComObject
    {
        private readonly DteModel dte;
        private readonly List<ProjectModel> projects = new List<ProjectModel>();

        public SolutionModel(DteModel dte)
            : base(typeof(Solution), typeof(Solution2))
        {
            this.dte = dte;
            ProjectList = new ComCollection<ProjectModel>(() => TopLevel, (p, n) => p.Matches(n), typeof(Projects));
            Build = new SolutionBuildModel(this);
        }

        /// <summary>
        /// The parsed .sln, null while no solution is open.
        /// </summary>
        public SolutionFile File { get; private set; }

        public VCProjectEngineModel Engine { get; private set; }

        /// <summary>
        /// Every project of the solution, solution folders and nested projects included.
        /// </summary>
        public IList<ProjectModel> AllProjects
        {
            get { return projects; }
        }

        public IList<ProjectModel> TopLevel
        {
            get { return projects.Where(p => p.ParentFolder == null).ToList(); }
        }

        public ComCollection<ProjectModel> ProjectList { get; private set; }

        public SolutionBuildModel Build { get; private set; }

        public bool IsOpen
        {
            get { return File != null; }
        }

        public string FullName
        {
            get { return File == null ? string.Empty : File.FullName; }
        }

        public string FileName
        {
            get { return FullName; }
        }

        public object Projects
        {
            get { return ProjectList.Com; }
        }

        public object SolutionBuild
        {
            get { return Build.Com; }
        }

        /// <summary>
        /// The project with that name, unique name or full path, or null.
        /// </summary>
        public ProjectModel FindProject(string name)
        {
            return projects.FirstOrDefault(p => p.Matches(name));
        }

        /// <summary>
        /// Reads the .sln and its projects. VCInstallDir is that of the engine all VC projects
        /// share.
        /// </summary>
        public void Open(string path, string vcInstallDir)
        {
            SolutionFile file = new SolutionFile(path);
            Engine = new VCProjectEngineModel(vcInstallDir);
            Dictionary<string, string> globals = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "SolutionDir", file.Directory },
                { "SolutionPath", file.FullName },
                { "SolutionName", Path.GetFileNameWithoutExtension(file.FullName) },
                { "SolutionFileName", Path.GetFileName(file.FullName) },
                { "SolutionExt", Path.GetExtension(file.FullName) },
                { "DevEnvDir", MsBuild.WithTrailingSeparator(AppDomain.CurrentDomain.BaseDirectory) },
            };

            List<ProjectModel> read = new List<ProjectModel>();

            foreach (SolutionFile.Entry entry in file.Projects)
            {
                read.Add(new ProjectModel(this, file, entry, globals));
            }

            foreach (ProjectModel project in read)
            {
                string parent;

                if (file.Parents.TryGetValue(project.Entry.Guid, out parent))
                {
                    project.ParentFolder = read.FirstOrDefault(p => p.Entry.Guid == parent);
                }
            }

            lock (projects)
            {
                projects.Clear();
                projects.AddRange(read);
                File = file;
            }

            Build.Load(file);
        }

        public void Close()
        {
            lock (projects)
            {
                projects.Clear();
                File = null;
                Engine = null;
            }

            Build.Load(null);
        }
    }

    public class ProjectModel : ComObject
    {
        private readonly SolutionModel solution;
        private readonly List<ProjectItemModel> items = new List<ProjectItemModel>();
        private ProjectItemModel folderItem;

        public ProjectModel(SolutionModel solution, SolutionFile file, SolutionFile.Entry entry, IDictionary<string, string> globals)
            : base(typeof(Project))
        {
            this.solution = solution;
            Entry = entry;
            string path = Path.Combine(file.Directory, MsBuild.NativePath(entry.RelativePath));

            // Only solution folders and existing .vcxproj files are loaded. Every other project
            // type, C# included, gets the unloaded kind here, whereas Visual Studio loads such
            // projects under their own kind when it has their project system.
            if (entry.TypeGuid == SolutionFile.SolutionFolderType)
            {
                Kind = ProjectKinds.SolutionFolder;
                FullName = string.Empty;
            }
            else if (path.EndsWith(".vcxproj", StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(path))
            {
                Kind = ProjectKinds.VisualCpp;
                FullName = Path.GetFullPath(path);
                VC = new VCProjectModel(solution.Engine, new VcxprojFile(path), globals);

                // Each file becomes one top-level item, so ProjectItems is flat here; in Visual
                // Studio the files of a C++ project sit under the items of their filters.
                foreach (VCFileModel vcFile in VC.FileModels)
                {
                    items.Add(new ProjectItemModel(this, vcFile, null));
                }
            }
            else
            {
                // Not a C++ project, or its file is missing: Visual Studio shows it unloaded.
                Kind = ProjectKinds.Unloaded;
                FullName = Path.GetFullPath(path);
            }

            ItemList = new ComCollection<ProjectItemModel>(() => Items, (i, n) => string.Equals(i.Name, n, StringComparison.OrdinalIgnoreCase), typeof(ProjectItems));
            ConfigurationManagerModel = VC == null ? null : new ConfigurationManagerModel(this);
        }

        public SolutionFile.Entry Entry { get; private set; }

        /// <summary>
        /// The VC project of a loaded .vcxproj, else null.
        /// </summary>
        public VCProjectModel VC { get; private set; }

        /// <summary>
        /// The solution folder this project is nested in, or null.
        /// </summary>
        public ProjectModel ParentFolder { get; set; }

        public ConfigurationManagerModel ConfigurationManagerModel { get; private set; }

        public ComCollection<ProjectItemModel> ItemList { get; private set; }

        /// <summary>
        /// The project's files; for a solution folder one item per nested project.
        /// </summary>
        public IList<ProjectItemModel> Items
        {
            get
            {
                if (Kind == ProjectKinds.SolutionFolder)
                {
                    return solution.AllProjects.Where(p => p.ParentFolder == this).Select(p => p.FolderItem).ToList();
                }

                return items;
            }
        }

        /// <summary>
        /// This project as an item of its solution folder.
        /// </summary>
        public ProjectItemModel FolderItem
        {
            get
            {
                if (folderItem == null)
                {
                    folderItem = new ProjectItemModel(ParentFolder, null, this);
                }

                return folderItem;
            }
        }

        public string Kind { get; private set; }

        public string Name
        {
            get { return Entry.Name; }
        }

        /// <summary>
        /// The path relative to the solution, as the .sln writes it; a solution folder's name.
        /// </summary>
        public string UniqueName
        {
            get { return Kind == ProjectKinds.SolutionFolder ? Entry.Name : Entry.RelativePath; }
        }

        public string FullName { get; private set; }

        public Guid ProjectGuid
        {
            get { return new Guid(Entry.Guid); }
        }

        public object Object
        {
            get { return VC == null ? null : VC.Com; }
        }

        public object ProjectItems
        {
            get { return ItemList.Com; }
        }

        public object ConfigurationManager
        {
            get { return ConfigurationManagerModel == null ? null : ConfigurationManagerModel.Com; }
        }

        /// <summary>
        /// The project configuration ("Debug|Win32") the active solution configuration builds.
        /// </summary>
        public string ActiveConfigurationName
        {
            get
            {
                if (VC == null)
                {
                    return null;
                }

                SolutionConfigurationModel active = solution.Build.Active;
                string name = active == null ? null : solution.File.ActiveConfigurationOf(Entry, active.FullName);

                if (name != null && VC.Configuration(name) != null)
                {
                    return name;
                }

                if (active != null && VC.Configuration(active.FullName) != null)
                {
                    return active.FullName;
                }

                return VC.File.Configurations.FirstOrDefault();
            }
        }

        public bool Matches(string name)
        {
            return string.Equals(name, Name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, UniqueName, StringComparison.OrdinalIgnoreCase)
                || (FullName.Length > 0 && string.Equals(MsBuild.NativePath(name), FullName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The item for a file of this project (full path), or null.
        /// </summary>
        public ProjectItemModel FindItem(string path)
        {
            string full = Path.GetFullPath(MsBuild.NativePath(path));
            return items.FirstOrDefault(i => i.File != null && string.Equals(i.File.FullPath, full, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A file of a project (Object is its VCFile), or a project nested in a solution folder
    /// (Object is that project).
    /// </summary>
    public class ProjectItemModel : ComObject
    {
        private static readonly ComCollection<ProjectItemModel> NoChildren =
            new ComCollection<ProjectItemModel>(() => new List<ProjectItemModel>(), null, typeof(ProjectItems));

        private readonly ProjectModel project;

        public ProjectItemModel(ProjectModel project, VCFileModel file, ProjectModel subProject)
            : base(typeof(ProjectItem))
        {
            this.project = project;
            File = file;
            SubProjectModel = subProject;
        }

        public VCFileModel File { get; private set; }

        public ProjectModel ProjectModel
        {
            get { return project; }
        }

        public ProjectModel SubProjectModel { get; private set; }

        public string Name
        {
            get { return File != null ? File.Name : SubProjectModel.Name; }
        }

        public object Object
        {
            get { return File != null ? File.Com : SubProjectModel.Com; }
        }

        public object ContainingProject
        {
            get { return project == null ? null : project.Com; }
        }

        public object ProjectItems
        {
            get { return NoChildren.Com; }
        }

        /// <summary>
        /// get_FileNames(1): the file's full path.
        /// </summary>
        public string FileNames(short index)
        {
            return File != null ? File.FullPath : string.Empty;
        }
    }

    public class ConfigurationManagerModel : ComObject
    {
        private readonly ProjectModel project;

        public ConfigurationManagerModel(ProjectModel project)
            : base(typeof(ConfigurationManager))
        {
            this.project = project;
        }

        public object ActiveConfiguration
        {
            get
            {
                string name = project.ActiveConfigurationName;
                return name == null ? null : new ConfigurationModel(name).Com;
            }
        }

        /// <summary>
        /// The platforms of the project's configurations ("Win32", "x64", …), as object[].
        /// </summary>
        public object SupportedPlatforms
        {
            get { return project.VC.File.Configurations.Select(c => (object)c.Split('|').Last()).Distinct().ToArray(); }
        }
    }

    public class ConfigurationModel : ComObject
    {
        private readonly string[] name;

        public ConfigurationModel(string name)
            : base(typeof(Configuration))
        {
            this.name = name.Split('|');
        }

        public string ConfigurationName
        {
            get { return name[0]; }
        }

        public string PlatformName
        {
            get { return name.Length > 1 ? name[1] : string.Empty; }
        }
    }

    public class SolutionBuildModel : ComObject
    {
        private readonly SolutionModel solution;
        private readonly List<SolutionConfigurationModel> configurations = new List<SolutionConfigurationModel>();

        public SolutionBuildModel(SolutionModel solution)
            : base(typeof(SolutionBuild), typeof(SolutionBuild2))
        {
            this.solution = solution;
            ConfigurationList = new ComCollection<SolutionConfigurationModel>(() => configurations, (c, n) => c.Name == n || c.FullName == n, typeof(SolutionConfigurations));
        }

        public ComCollection<SolutionConfigurationModel> ConfigurationList { get; private set; }

        public IList<SolutionConfigurationModel> Configurations
        {
            get { return configurations; }
        }

        /// <summary>
        /// The active solution configuration; the first of the .sln until changed.
        /// </summary>
        public SolutionConfigurationModel Active { get; set; }

        public object ActiveConfiguration
        {
            get { return Active == null ? null : Active.Com; }
        }

        public object SolutionConfigurations
        {
            get { return ConfigurationList.Com; }
        }

        /// <summary>
        /// Makes active the configuration with that name, keeping the platform if it can.
        /// </summary>
        public bool ActivateName(string name)
        {
            return Activate(c => c.Name == name, c => c.PlatformName == Active.PlatformName);
        }

        /// <summary>
        /// Makes active the configuration with that platform, keeping the name if it can.
        /// </summary>
        public bool ActivatePlatform(string platform)
        {
            return Activate(c => string.Equals(c.PlatformName, platform, StringComparison.OrdinalIgnoreCase), c => c.Name == Active.Name);
        }

        internal void Load(SolutionFile file)
        {
            configurations.Clear();
            Active = null;

            if (file == null)
            {
                return;
            }

            foreach (string name in file.Configurations)
            {
                configurations.Add(new SolutionConfigurationModel(solution, name));
            }

            // The first configuration listed in the .sln becomes active here; Visual Studio
            // restores the last active one from the user's solution options when it has them.
            Active = configurations.FirstOrDefault();
        }

        private bool Activate(Func<SolutionConfigurationModel, bool> wanted, Func<SolutionConfigurationModel, bool> keep)
        {
            SolutionConfigurationModel found = configurations.FirstOrDefault(c => wanted(c) && Active != null && keep(c))
                ?? configurations.FirstOrDefault(wanted);

            if (found == null)
            {
                return false;
            }

            Active = found;
            return true;
        }
    }

    public class SolutionConfigurationModel : ComObject
    {
        public SolutionConfigurationModel(SolutionModel solution, string fullName)
            : base(typeof(SolutionConfiguration), typeof(SolutionConfiguration2))
        {
            FullName = fullName;
            // Contexts are made only for loaded C++ projects here; Visual Studio's
            // SolutionContexts also list the loaded projects of other types.
            List<SolutionContextModel> contexts = solution.AllProjects.Where(p => p.VC != null).Select(p => new SolutionContextModel(solution, this, p)).ToList();
            ContextList = new ComCollection<SolutionContextModel>(() => contexts, (c, n) => c.Matches(n), typeof(SolutionContexts));
        }

        /// <summary>
        /// "Debug|Win32".
        /// </summary>
        public string FullName { get; private set; }

        public string Name
        {
            get { return FullName.Split('|')[0]; }
        }

        public string PlatformName
        {
            get { return FullName.Contains("|") ? FullName.Substring(FullName.IndexOf('|') + 1) : string.Empty; }
        }

        public ComCollection<SolutionContextModel> ContextList { get; private set; }

        public object SolutionContexts
        {
            get { return ContextList.Com; }
        }
    }

    /// <summary>
    /// Whether a solution configuration builds one project (the .sln's Build.0).
    /// </summary>
    public class SolutionContextModel : ComObject
    {
        private readonly ProjectModel project;

        public SolutionContextModel(SolutionModel solution, SolutionConfigurationModel owner, ProjectModel project)
            : base(typeof(SolutionContext))
        {
            this.project = project;
            ShouldBuild = solution.File.Builds(project.Entry, owner.FullName);
        }

        /// <summary>
        /// Read once from the .sln when the configuration is made and never changed; in EnvDTE,
        /// SolutionContext.ShouldBuild can also be assigned to change whether the project builds.
        /// </summary>
        public bool ShouldBuild { get; private set; }

        public bool Matches(string name)
        {
            return string.Equals(name, project.UniqueName, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class SelectedItemModel : ComObject
    {
        public SelectedItemModel(ProjectModel project, ProjectItemModel item)
            : base(typeof(SelectedItem))
        {
            ProjectModel = project;
            ProjectItemModel = item;
        }

        public ProjectModel ProjectModel { get; private set; }

        public ProjectItemModel ProjectItemModel { get; private set; }

        public object Project
        {
            get { return ProjectModel == null ? null : ProjectModel.Com; }
        }

        public object ProjectItem
        {
            get { return ProjectItemModel == null ? null : ProjectItemModel.Com; }
        }
    }
}
