// Stand-in for RAD Studio (bds.exe): its project model, read from the MSBuild files RAD Studio
// writes. A project group (.groupproj) lists its projects as <Projects Include="x.cbproj"/>. A C++
// project (.cbproj) holds:
//   - its files as items: <CppCompile Include="main.cpp"/> are C/C++ modules (ModuleTypes.CPPModule);
//     other items (<None Include="x.h"/>, <ResourceCompile .../>, ...) are modules of the item's kind;
//   - its build configurations: a property group with Condition="'$(Config)'=='Debug' or '$(Cfg_1)'!=''"
//     declares the configuration "Debug" with key Cfg_1 (<CfgParent>Base</CfgParent> names its parent;
//     "Base" is the root); the options of a configuration are in property groups with
//     Condition="'$(Cfg_1)'!=''", and those for one platform in Condition="'$(Cfg_1_Win32)'!=''";
//     a value naming its own property, $(BCC_Defines), takes in the parent's value;
//   - the default configuration and platform: <Config Condition="'$(Config)'==''">Debug</Config>,
//     <Platform Condition="'$(Platform)'==''">Win32</Platform>;
//   - its platforms: <ProjectExtensions><BorlandProject><Platforms><Platform value="Win64">True</Platform>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Borland.Studio.ToolsAPI;

namespace RadStudioStandIn
{
    /// <summary>A file name as this system's path: backslashes of the Windows-made files become separators.</summary>
    internal static class PathUtil
    {
        public static string Local(string path)
        {
            if (path == null)
                return null;
            if (Path.DirectorySeparatorChar == '/')
                path = path.Replace('\\', '/');
            return path;
        }

        public static string Full(string baseDir, string path)
        {
            path = Local(path);
            if (!Path.IsPathRooted(path))
                path = Path.Combine(baseDir, path);
            return Path.GetFullPath(path);
        }

        public static bool Same(string a, string b)
        {
            if (a == null || b == null)
                return false;
            try
            {
                return string.Equals(Path.GetFullPath(Local(a)), Path.GetFullPath(Local(b)), StringComparison.OrdinalIgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }

    /// <summary>The project group: the .groupproj file or, for a project opened alone, the IDE's unsaved default group.</summary>
    public class ProjectGroup : ModuleBase, IOTAProjectGroup
    {
        private readonly List<Project> projects = new List<Project>();

        public ProjectGroup(BdsHost host, string fileName)
            : base(host, fileName)
        {
        }

        public static ProjectGroup Load(BdsHost host, string groupFile)
        {
            ProjectGroup group = new ProjectGroup(host, Path.GetFullPath(groupFile));
            XDocument doc = XDocument.Load(groupFile);
            string dir = Path.GetDirectoryName(group.FileName);
            foreach (XElement e in doc.Descendants().Where(x => x.Name.LocalName == "Projects"))
            {
                string include = (string)e.Attribute("Include");
                if (string.IsNullOrEmpty(include))
                    continue;
                group.projects.Add(Project.Load(host, PathUtil.Full(dir, include)));
            }
            return group;
        }

        public List<Project> Projects
        {
            get { return projects; }
        }

        public int ProjectCount
        {
            get { return projects.Count; }
        }

        public IOTAProject this[int index]
        {
            get { return index >= 0 && index < projects.Count ? projects[index] : null; }
        }
    }

    /// <summary>A file of a project, as the project lists it.</summary>
    public class ModuleInfo : IOTAModuleInfo
    {
        public ModuleInfo(string moduleType, string fileName)
        {
            ModuleType = moduleType;
            FileName = fileName;
        }

        public string ModuleType { get; private set; }
        public string FileName { get; private set; }
    }

    /// <summary>A C++ project (.cbproj).</summary>
    public class Project : ModuleBase, IOTAProject, IOTAProjectOptions, IOTAProjectOptionsConfigurations
    {
        private static readonly Regex ConfigDeclaration = new Regex(@"^\s*'\$\(Config\)'\s*==\s*'([^']*)'\s+or\s+'\$\((\w+)\)'\s*!=\s*''\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex LayerCondition = new Regex(@"^\s*'\$\((\w+)\)'\s*!=\s*''\s*$");

        private readonly List<ModuleInfo> modules = new List<ModuleInfo>();
        private readonly List<string> platforms = new List<string>();
        private readonly Dictionary<string, BuildConfiguration> configsByKey = new Dictionary<string, BuildConfiguration>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Property values by layer key ("" for unconditional, "Cfg_1", "Cfg_1_Win32" ...).</summary>
        internal readonly Dictionary<string, List<KeyValuePair<string, string>>> Layers = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
        private BuildConfiguration active;

        private Project(BdsHost host, string fileName)
            : base(host, fileName)
        {
        }

        public static Project Load(BdsHost host, string projectFile)
        {
            Project p = new Project(host, Path.GetFullPath(projectFile));
            XDocument doc = XDocument.Load(p.FileName);
            string dir = Path.GetDirectoryName(p.FileName);
            string defaultConfig = null;
            string defaultPlatform = null;
            List<Tuple<string, string, string>> declared = new List<Tuple<string, string, string>>(); // key, name, parent

            foreach (XElement group in doc.Root.Elements().Where(x => x.Name.LocalName == "PropertyGroup"))
            {
                string condition = (string)group.Attribute("Condition");
                Match decl = condition == null ? null : ConfigDeclaration.Match(condition);
                if (decl != null && decl.Success)
                {
                    string key = decl.Groups[2].Value;
                    XElement parent = group.Elements().FirstOrDefault(x => x.Name.LocalName == "CfgParent");
                    declared.Add(Tuple.Create(key, decl.Groups[1].Value, parent == null ? null : parent.Value.Trim()));
                    continue;
                }
                string layer = string.Empty;
                if (condition != null)
                {
                    Match m = LayerCondition.Match(condition);
                    if (!m.Success)
                        continue;
                    layer = m.Groups[1].Value;
                }
                foreach (XElement prop in group.Elements())
                {
                    string propCondition = (string)prop.Attribute("Condition");
                    if (layer.Length == 0 && prop.Name.LocalName == "Config" && propCondition != null)
                    {
                        defaultConfig = prop.Value.Trim();
                        continue;
                    }
                    if (layer.Length == 0 && prop.Name.LocalName == "Platform" && propCondition != null)
                    {
                        defaultPlatform = prop.Value.Trim();
                        continue;
                    }
                    if (propCondition != null)
                        continue;
                    p.AddValue(layer, prop.Name.LocalName, prop.Value);
                }
            }

            // Base is the root of the configurations, declared or not.
            BuildConfiguration root = new BuildConfiguration(p, "Base", "Base", null);
            p.configsByKey["Base"] = root;
            foreach (Tuple<string, string, string> d in declared)
            {
                if (string.Equals(d.Item1, "Base", StringComparison.OrdinalIgnoreCase))
                    continue;
                p.configsByKey[d.Item1] = new BuildConfiguration(p, d.Item1, d.Item2, null);
            }
            foreach (Tuple<string, string, string> d in declared)
            {
                if (string.Equals(d.Item1, "Base", StringComparison.OrdinalIgnoreCase))
                    continue;
                BuildConfiguration parent;
                if (d.Item3 == null || !p.configsByKey.TryGetValue(d.Item3, out parent))
                    parent = root;
                p.configsByKey[d.Item1].SetParent(parent);
            }

            foreach (XElement item in doc.Root.Elements().Where(x => x.Name.LocalName == "ItemGroup").SelectMany(x => x.Elements()))
            {
                string include = (string)item.Attribute("Include");
                if (string.IsNullOrEmpty(include))
                    continue;
                string kind = item.Name.LocalName;
                if (kind == "BuildConfiguration" || kind == "Projects" || kind == "Reference" || kind == "PackageImport")
                    continue;
                string type = kind == "CppCompile" ? ModuleTypes.CPPModule : kind;
                p.modules.Add(new ModuleInfo(type, PathUtil.Full(dir, include)));
            }

            foreach (XElement e in doc.Descendants().Where(x => x.Name.LocalName == "Platform" && x.Attribute("value") != null))
            {
                if (string.Equals(e.Value.Trim(), "True", StringComparison.OrdinalIgnoreCase))
                    p.platforms.Add((string)e.Attribute("value"));
            }
            if (defaultPlatform == null)
                defaultPlatform = p.platforms.Count > 0 ? p.platforms[0] : "Win32";
            if (!p.platforms.Contains(defaultPlatform, StringComparer.OrdinalIgnoreCase))
                p.platforms.Insert(0, defaultPlatform);
            p.CurrentPlatform = defaultPlatform;

            p.active = p.FindConfiguration(defaultConfig) ?? root.FirstLeaf();
            return p;
        }

        private void AddValue(string layer, string name, string value)
        {
            List<KeyValuePair<string, string>> values;
            if (!Layers.TryGetValue(layer, out values))
                Layers[layer] = values = new List<KeyValuePair<string, string>>();
            values.Add(new KeyValuePair<string, string>(name, value));
        }

        public BuildConfiguration FindConfiguration(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return configsByKey.Values.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The named configurations (not Base), in the order the file declares them.</summary>
        public List<BuildConfiguration> NamedConfigurations
        {
            get { return configsByKey.Values.Where(c => c.Key != "Base").ToList(); }
        }

        public List<string> Platforms
        {
            get { return platforms; }
        }

        public List<ModuleInfo> Modules
        {
            get { return modules; }
        }

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(FileName); }
        }

        // IOTAProject
        public IOTAProjectOptions ProjectOptions
        {
            get { return this; }
        }

        public string CurrentPlatform { get; set; }

        public int ModuleCount
        {
            get { return modules.Count; }
        }

        public IOTAModuleInfo GetModuleInfo(int index)
        {
            return index >= 0 && index < modules.Count ? modules[index] : null;
        }

        // IOTAProjectOptions
        public IOTAProjectOptionsConfigurations Configurations
        {
            get { return this; }
        }

        // IOTAProjectOptionsConfigurations
        public IOTABuildConfiguration ActiveConfiguration
        {
            get { return active; }
            set
            {
                BuildConfiguration c = value as BuildConfiguration;
                if (c != null && c.Project == this)
                {
                    active = c;
                    Host.OnProjectChanged(this);
                }
            }
        }

        public IOTABuildConfiguration BaseConfiguration
        {
            get { return configsByKey["Base"]; }
        }

        /// <summary>
        /// The value of a property in the active configuration for the current platform, with
        /// $(Platform), $(Config) and environment variables expanded: as the compiler would use it.
        /// </summary>
        public string EvaluatedValue(string name)
        {
            string value = active.GetValue(name, true);
            value = value.Replace("$(Platform)", CurrentPlatform).Replace("$(Config)", active.Name);
            foreach (System.Collections.DictionaryEntry e in Environment.GetEnvironmentVariables())
                value = value.Replace("$(" + e.Key + ")", (string)e.Value);
            return value;
        }
    }

    /// <summary>A build configuration of a project (Base, Debug, Release ...).</summary>
    public class BuildConfiguration : IOTABuildConfiguration
    {
        private readonly List<BuildConfiguration> children = new List<BuildConfiguration>();

        public BuildConfiguration(Project project, string key, string name, BuildConfiguration parent)
        {
            Project = project;
            Key = key;
            Name = name;
            SetParent(parent);
        }

        internal void SetParent(BuildConfiguration parent)
        {
            if (Parent != null)
                Parent.children.Remove(this);
            Parent = parent;
            if (parent != null)
                parent.children.Add(this);
        }

        public Project Project { get; private set; }
        public string Key { get; private set; }
        public BuildConfiguration Parent { get; private set; }
        public string Name { get; private set; }

        public int Count
        {
            get { return children.Count; }
        }

        public IOTABuildConfiguration GetChild(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        internal BuildConfiguration FirstLeaf()
        {
            return children.Count == 0 ? this : children[0].FirstLeaf();
        }

        public string GetValue(string name, bool includeInherited)
        {
            List<string> layers = new List<string>();
            if (includeInherited)
            {
                layers.Add(string.Empty);
                List<BuildConfiguration> chain = new List<BuildConfiguration>();
                for (BuildConfiguration c = Parent; c != null; c = c.Parent)
                    chain.Insert(0, c);
                foreach (BuildConfiguration c in chain)
                {
                    layers.Add(c.Key);
                    layers.Add(c.Key + "_" + Project.CurrentPlatform);
                }
            }
            layers.Add(Key);
            layers.Add(Key + "_" + Project.CurrentPlatform);

            string value = string.Empty;
            string self = "$(" + name + ")";
            foreach (string layer in layers)
            {
                List<KeyValuePair<string, string>> values;
                if (!Project.Layers.TryGetValue(layer, out values))
                    continue;
                foreach (KeyValuePair<string, string> v in values)
                {
                    if (v.Key == name)
                        value = v.Value.Replace(self, value);
                }
            }
            return value.Trim();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
