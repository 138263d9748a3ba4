// Stand-in for RAD Studio (bds.exe): its project model, read from the MSBuild files RAD Studio
// writes. A project group (.groupproj) lists its projects as <Projects Include="x.cbproj"/>. A C++
// project (.cbproj) holds:
//   - its files as items: <CppCompile Include="main.cpp"/> are C/C++ modules (ModuleTypes.CPPModule),
//     other items (<None Include="x.h"/> ...) modules of the item's kind;
//   - its build configurations, children of "Base": Condition="'$(Config)'=='Debug' or '$(Cfg_1)'!=''"
//     declares "Debug" with key Cfg_1; its options are in property groups with Condition="'$(Cfg_1)'!=''"
//     and, for one platform, "'$(Cfg_1_Win32)'!=''"; a value naming its own property, $(BCC_Defines),
//     takes in the inherited value;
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
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        public static string Full(string baseDir, string path)
        {
            return Path.GetFullPath(Path.Combine(baseDir, Local(path)));
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(Path.GetFullPath(Local(a)), Path.GetFullPath(Local(b)), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>The project group: the .groupproj file or, for a project opened alone, the IDE's unsaved default group.</summary>
    public class ProjectGroup : ModuleBase, IOTAProjectGroup
    {
        public ProjectGroup(BdsHost host, string fileName)
            : base(host, fileName)
        {
            Projects = new List<Project>();
        }

        public static ProjectGroup Load(BdsHost host, string groupFile)
        {
            ProjectGroup group = new ProjectGroup(host, groupFile);
            foreach (XElement e in XDocument.Load(groupFile).Descendants().Where(x => x.Name.LocalName == "Projects"))
                group.Projects.Add(Project.Load(host, PathUtil.Full(Path.GetDirectoryName(groupFile), (string)e.Attribute("Include"))));
            return group;
        }

        public List<Project> Projects { get; private set; }

        public int ProjectCount
        {
            get { return Projects.Count; }
        }

        public IOTAProject this[int index]
        {
            get { return Projects[index]; }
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

        /// <summary>The property values in file order: layer ("" for unconditional, "Cfg_1", "Cfg_1_Win32" ...), name, value.</summary>
        internal readonly List<Tuple<string, string, string>> Values = new List<Tuple<string, string, string>>();
        private BuildConfiguration active;

        private Project(BdsHost host, string fileName)
            : base(host, fileName)
        {
            Modules = new List<ModuleInfo>();
            Platforms = new List<string>();
            BuildConfigurations = new List<BuildConfiguration> { new BuildConfiguration(this, "Base", "Base", null) };
        }

        public static Project Load(BdsHost host, string projectFile)
        {
            Project p = new Project(host, projectFile);
            XElement root = XDocument.Load(projectFile).Root;
            string defaultConfig = null;
            foreach (XElement group in root.Elements().Where(x => x.Name.LocalName == "PropertyGroup"))
            {
                string condition = (string)group.Attribute("Condition");
                Match m = condition == null ? null : ConfigDeclaration.Match(condition);
                if (m != null && m.Success)
                {
                    if (!m.Groups[2].Value.Equals("Base", StringComparison.OrdinalIgnoreCase))
                        p.BuildConfigurations.Add(new BuildConfiguration(p, m.Groups[2].Value, m.Groups[1].Value, p.BuildConfigurations[0]));
                    continue;
                }
                string layer = string.Empty;
                if (condition != null)
                {
                    m = LayerCondition.Match(condition);
                    if (!m.Success)
                        continue;
                    layer = m.Groups[1].Value;
                }
                foreach (XElement prop in group.Elements())
                {
                    if (prop.Attribute("Condition") == null)
                        p.Values.Add(Tuple.Create(layer, prop.Name.LocalName, prop.Value));
                    else if (layer.Length == 0 && prop.Name.LocalName == "Config")
                        defaultConfig = prop.Value.Trim();
                    else if (layer.Length == 0 && prop.Name.LocalName == "Platform")
                        p.CurrentPlatform = prop.Value.Trim();
                }
            }

            foreach (XElement item in root.Elements().Where(x => x.Name.LocalName == "ItemGroup").SelectMany(x => x.Elements()))
            {
                string include = (string)item.Attribute("Include");
                string kind = item.Name.LocalName;
                if (string.IsNullOrEmpty(include) || kind == "BuildConfiguration" || kind == "Reference" || kind == "PackageImport")
                    continue;
                p.Modules.Add(new ModuleInfo(kind == "CppCompile" ? ModuleTypes.CPPModule : kind, PathUtil.Full(Path.GetDirectoryName(p.FileName), include)));
            }

            foreach (XElement e in root.Descendants().Where(x => x.Name.LocalName == "Platform" && x.Attribute("value") != null))
            {
                if (e.Value.Trim().Equals("True", StringComparison.OrdinalIgnoreCase))
                    p.Platforms.Add((string)e.Attribute("value"));
            }
            if (p.CurrentPlatform == null)
                p.CurrentPlatform = p.Platforms.Count > 0 ? p.Platforms[0] : "Win32";
            if (!p.Platforms.Contains(p.CurrentPlatform))
                p.Platforms.Insert(0, p.CurrentPlatform);

            p.active = p.BuildConfigurations.FirstOrDefault(c => c.Name.Equals(defaultConfig ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                ?? p.BuildConfigurations[Math.Min(1, p.BuildConfigurations.Count - 1)];
            return p;
        }

        /// <summary>Base and the named configurations, in the order the file declares them.</summary>
        public List<BuildConfiguration> BuildConfigurations { get; private set; }

        public List<string> Platforms { get; private set; }

        public List<ModuleInfo> Modules { get; private set; }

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
            get { return Modules.Count; }
        }

        public IOTAModuleInfo GetModuleInfo(int index)
        {
            return Modules[index];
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
                active = (BuildConfiguration)value;
                Host.OnProjectChanged(this);
            }
        }

        public IOTABuildConfiguration BaseConfiguration
        {
            get { return BuildConfigurations[0]; }
        }

        /// <summary>The value of a property in the active configuration, with $(Platform) and $(Config) expanded.</summary>
        public string EvaluatedValue(string name)
        {
            return active.GetValue(name, true).Replace("$(Platform)", CurrentPlatform).Replace("$(Config)", active.Name);
        }
    }

    /// <summary>A build configuration of a project: Base, or one derived from it (Debug, Release ...).</summary>
    public class BuildConfiguration : IOTABuildConfiguration
    {
        private readonly Project project;
        private readonly string key;
        private readonly BuildConfiguration parent;

        public BuildConfiguration(Project project, string key, string name, BuildConfiguration parent)
        {
            this.project = project;
            this.key = key;
            this.parent = parent;
            Name = name;
        }

        public string Name { get; private set; }

        public int Count
        {
            get { return parent == null ? project.BuildConfigurations.Count - 1 : 0; }
        }

        public IOTABuildConfiguration GetChild(int index)
        {
            return project.BuildConfigurations[index + 1];
        }

        public string GetValue(string name, bool includeInherited)
        {
            List<string> layers = new List<string>();
            if (includeInherited)
                layers.Add(string.Empty);
            if (includeInherited && parent != null)
                layers.AddRange(new[] { parent.key, parent.key + "_" + project.CurrentPlatform });
            layers.AddRange(new[] { key, key + "_" + project.CurrentPlatform });

            string value = string.Empty;
            foreach (string layer in layers)
            {
                foreach (Tuple<string, string, string> v in project.Values.Where(v => v.Item1.Equals(layer, StringComparison.OrdinalIgnoreCase) && v.Item2 == name))
                    value = v.Item3.Replace("$(" + name + ")", value);
            }
            return value.Trim();
        }
    }
}
