// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): reads a .sln file as Visual
// Studio does: its projects, the solution configurations and which project configuration each
// one builds.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;

    public class SolutionFile
    {
        /// <summary>
        /// Project type of a solution folder in a .sln file.
        /// </summary>
        public const string SolutionFolderType = "{2150E333-8FDC-42A3-9474-1A3956D46DE8}";

        private static readonly Regex ProjectLine = new Regex(
            "^Project\\(\"(?<type>[^\"]*)\"\\)\\s*=\\s*\"(?<name>[^\"]*)\"\\s*,\\s*\"(?<path>[^\"]*)\"\\s*,\\s*\"(?<guid>[^\"]*)\"");
        private static readonly Regex SectionLine = new Regex("^GlobalSection\\((?<name>[^)]*)\\)");

        public SolutionFile(string path)
        {
            FullName = Path.GetFullPath(path);
            Projects = new List<Entry>();
            Configurations = new List<string>();
            ProjectConfigurations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Parents = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            string section = null;

            foreach (string raw in File.ReadAllLines(FullName))
            {
                string line = raw.Trim();
                Match match = ProjectLine.Match(line);

                if (match.Success)
                {
                    Projects.Add(new Entry
                    {
                        TypeGuid = match.Groups["type"].Value.ToUpperInvariant(),
                        Name = match.Groups["name"].Value,
                        RelativePath = match.Groups["path"].Value,
                        Guid = match.Groups["guid"].Value.ToUpperInvariant(),
                    });
                    continue;
                }

                match = SectionLine.Match(line);

                if (match.Success)
                {
                    section = match.Groups["name"].Value;
                    continue;
                }

                if (line.StartsWith("EndGlobalSection"))
                {
                    section = null;
                    continue;
                }

                int equals = line.IndexOf('=');

                if (section == null || equals < 0)
                {
                    continue;
                }

                string key = line.Substring(0, equals).Trim();
                string value = line.Substring(equals + 1).Trim();

                if (section == "SolutionConfigurationPlatforms")
                {
                    Configurations.Add(key);
                }
                else if (section == "ProjectConfigurationPlatforms")
                {
                    // "{GUID}.Debug|Win32.ActiveCfg = Debug|Win32" and "….Build.0 = Debug|Win32".
                    ProjectConfigurations[key] = value;
                }
                else if (section == "NestedProjects")
                {
                    Parents[key.ToUpperInvariant()] = value.ToUpperInvariant();
                }
            }
        }

        public string FullName { get; private set; }

        /// <summary>
        /// The solution's directory with a trailing separator, as $(SolutionDir).
        /// </summary>
        public string Directory
        {
            get { return MsBuild.WithTrailingSeparator(Path.GetDirectoryName(FullName)); }
        }

        public List<Entry> Projects { get; private set; }

        /// <summary>
        /// Solution configurations in file order, each "Name|Platform".
        /// </summary>
        public List<string> Configurations { get; private set; }

        /// <summary>
        /// "{GUID}.Debug|Win32.ActiveCfg" and "{GUID}.Debug|Win32.Build.0" to the project
        /// configuration they name.
        /// </summary>
        public Dictionary<string, string> ProjectConfigurations { get; private set; }

        /// <summary>
        /// Project GUID to the GUID of the solution folder it is nested in.
        /// </summary>
        public Dictionary<string, string> Parents { get; private set; }

        /// <summary>
        /// The project configuration ("Debug|Win32") a solution configuration builds for a
        /// project, or null when the solution does not say.
        /// </summary>
        public string ActiveConfigurationOf(Entry project, string solutionConfiguration)
        {
            string value;
            return ProjectConfigurations.TryGetValue(project.Guid + "." + solutionConfiguration + ".ActiveCfg", out value) ? value : null;
        }

        public bool Builds(Entry project, string solutionConfiguration)
        {
            return ProjectConfigurations.ContainsKey(project.Guid + "." + solutionConfiguration + ".Build.0");
        }

        public class Entry
        {
            public string TypeGuid;
            public string Name;
            public string RelativePath;
            public string Guid;
        }
    }
}
