// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): reads a .vcxproj (MSBuild XML)
// as the Visual C++ project engine does: its items, its configurations, and per configuration the
// properties and ClCompile settings, including per-file overrides. Imports are not followed;
// their defaults are set here instead.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class VcxprojFile
    {
        /// <summary>
        /// Item types that are not files of the project.
        /// </summary>
        private static readonly string[] NotFiles = { "ProjectConfiguration", "ProjectReference", "Reference", "Filter", "COMReference" };

        /// <summary>
        /// Properties holding paths; on Unix their backslashes become '/'.
        /// </summary>
        private static readonly HashSet<string> PathProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "IntDir", "OutDir", "ProjectDir", "SolutionDir", "VCInstallDir", "TargetDir", "TargetPath", "ProjectPath", "SolutionPath",
        };

        private readonly XDocument document;

        public VcxprojFile(string path)
        {
            FullName = Path.GetFullPath(path);
            document = XDocument.Load(FullName);
            Configurations = new List<string>();
            Items = new List<Item>();

            // Condition attributes on ItemGroup elements and on items are not checked, so every
            // item is read in every configuration. MSBuild leaves out items whose condition is
            // false.
            foreach (XElement group in Elements(document.Root, "ItemGroup"))
            {
                foreach (XElement element in group.Elements())
                {
                    string include = (string)element.Attribute("Include");

                    if (element.Name.LocalName == "ProjectConfiguration")
                    {
                        Configurations.Add(include);
                    }

                    if (string.IsNullOrEmpty(include) || NotFiles.Contains(element.Name.LocalName))
                    {
                        continue;
                    }

                    // Each ';'-separated part becomes one item exactly as written. Wildcards such
                    // as *.cpp are not expanded and Exclude is not read, although MSBuild does
                    // both.
                    foreach (string one in include.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string relative = one.Trim();
                        Items.Add(new Item
                        {
                            ItemType = element.Name.LocalName,
                            Include = relative,
                            FullPath = Path.GetFullPath(Path.Combine(Directory, MsBuild.NativePath(relative))),
                            Element = element,
                        });
                    }
                }
            }
        }

        public string FullName { get; private set; }

        /// <summary>
        /// The project's directory with a trailing separator, as $(ProjectDir).
        /// </summary>
        public string Directory
        {
            get { return MsBuild.WithTrailingSeparator(Path.GetDirectoryName(FullName)); }
        }

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(FullName); }
        }

        /// <summary>
        /// The project's configurations, each "Name|Platform", in file order.
        /// </summary>
        public List<string> Configurations { get; private set; }

        public List<Item> Items { get; private set; }

        /// <summary>
        /// Properties and ClCompile settings of one configuration ("Debug|Win32"). globals gives
        /// the values set from outside the file: SolutionDir and friends, VCInstallDir.
        /// </summary>
        public Evaluation Evaluate(string configuration, IDictionary<string, string> globals)
        {
            return new Evaluation(this, configuration, globals);
        }

        private static IEnumerable<XElement> Elements(XElement parent, string name)
        {
            return parent.Elements().Where(e => e.Name.LocalName == name);
        }

        public class Item
        {
            public string ItemType;
            public string Include;
            public string FullPath;
            public XElement Element;

            /// <summary>
            /// MSBuild's well-known item metadata: Filename, Extension, FullPath, Identity, RelativeDir.
            /// </summary>
            public string WellKnown(string name)
            {
                switch (name.ToLowerInvariant())
                {
                    case "filename": return Path.GetFileNameWithoutExtension(FullPath);
                    case "extension": return Path.GetExtension(FullPath);
                    case "fullpath": return FullPath;
                    case "identity": return Include;
                    case "relativedir": return MsBuild.WithTrailingSeparator(Path.GetDirectoryName(Include)) ?? string.Empty;
                    default: return null;
                }
            }
        }

        public class Evaluation
        {
            private readonly VcxprojFile project;

            public Evaluation(VcxprojFile project, string configuration, IDictionary<string, string> globals)
            {
                this.project = project;
                string[] parts = configuration.Split('|');
                Configuration = parts[0];
                Platform = parts.Length > 1 ? parts[1] : "Win32";
                Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                ClCompile = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                foreach (KeyValuePair<string, string> global in globals)
                {
                    Properties[global.Key] = global.Value;
                }

                bool win32 = string.Equals(Platform, "Win32", StringComparison.OrdinalIgnoreCase);
                Define("Configuration", Configuration);
                Define("ConfigurationName", Configuration);
                Define("Platform", Platform);
                Define("PlatformName", Platform);
                Define("ProjectDir", project.Directory);
                Define("ProjectPath", project.FullName);
                Define("ProjectFileName", Path.GetFileName(project.FullName));
                Define("ProjectName", project.Name);
                Define("ProjectExt", Path.GetExtension(project.FullName));
                Define("IntDir", win32 ? "$(Configuration)\\" : "$(Platform)\\$(Configuration)\\");
                Define("OutDir", win32 ? "$(SolutionDir)$(Configuration)\\" : "$(SolutionDir)$(Platform)\\$(Configuration)\\");
                Define("TargetName", "$(ProjectName)");

                foreach (XElement group in Elements(project.document.Root, "PropertyGroup"))
                {
                    if (!IsTrue(group))
                    {
                        continue;
                    }

                    foreach (XElement property in group.Elements())
                    {
                        if (IsTrue(property))
                        {
                            Define(property.Name.LocalName, property.Value);
                        }
                    }
                }

                if (!Properties.ContainsKey("TargetExt"))
                {
                    string type = Property("ConfigurationType");
                    Define("TargetExt", type == "DynamicLibrary" ? ".dll" : type == "StaticLibrary" ? ".lib" : ".exe");
                }

                Define("TargetDir", "$(OutDir)");
                Define("TargetFileName", "$(TargetName)$(TargetExt)");
                Define("TargetPath", "$(TargetDir)$(TargetName)$(TargetExt)");

                // MSBuild's ClCompile defaults that the package reads (Microsoft.Cl.Common.props).
                bool debug = string.Equals(Property("UseDebugLibraries"), "true", StringComparison.OrdinalIgnoreCase)
                    || Configuration.IndexOf("Debug", StringComparison.OrdinalIgnoreCase) >= 0;
                // A configuration whose name contains "Debug" also gets the debug runtime here.
                // MSBuild's props choose it from UseDebugLibraries alone.
                ClCompile["ObjectFileName"] = "$(IntDir)";
                ClCompile["RuntimeLibrary"] = debug ? "MultiThreadedDebugDLL" : "MultiThreadedDLL";
                ClCompile["ExceptionHandling"] = "Sync";
                ClCompile["PrecompiledHeader"] = "NotUsing";
                ClCompile["PrecompiledHeaderFile"] = "stdafx.h";
                ClCompile["TreatWChar_tAsBuiltInType"] = "true";
                ClCompile["RuntimeTypeInfo"] = "true";
                ClCompile["FloatingPointModel"] = "Precise";

                foreach (XElement group in Elements(project.document.Root, "ItemDefinitionGroup"))
                {
                    if (!IsTrue(group))
                    {
                        continue;
                    }

                    // Only ClCompile definitions are read. MSBuild also applies the definitions of
                    // every other item type, such as Link or ResourceCompile, to items of that
                    // type.
                    foreach (XElement tool in Elements(group, "ClCompile"))
                    {
                        if (IsTrue(tool))
                        {
                            Apply(ClCompile, tool, null);
                        }
                    }
                }
            }

            public string Configuration { get; private set; }

            public string Platform { get; private set; }

            /// <summary>
            /// Evaluated properties; path properties carry native separators.
            /// </summary>
            public Dictionary<string, string> Properties { get; private set; }

            /// <summary>
            /// The project's ClCompile settings, unevaluated ($() stays, as the tool properties of
            /// the VC project engine give them).
            /// </summary>
            public Dictionary<string, string> ClCompile { get; private set; }

            public string Property(string name)
            {
                string value;
                return Properties.TryGetValue(name, out value) ? value : null;
            }

            public string Expand(string text)
            {
                return MsBuild.Expand(text, Property);
            }

            /// <summary>
            /// The settings of one item in this configuration: for a ClCompile item the project's
            /// ClCompile settings overridden by the item's own metadata (%(Name) in an item value
            /// gives the inherited one); for other items only their own metadata.
            /// </summary>
            public Dictionary<string, string> MetadataOf(Item item)
            {
                Dictionary<string, string> result = item.ItemType == "ClCompile"
                    ? new Dictionary<string, string>(ClCompile, StringComparer.OrdinalIgnoreCase)
                    : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                Apply(result, item.Element, item);
                return result;
            }

            private void Apply(Dictionary<string, string> metadata, XElement parent, Item item)
            {
                foreach (XElement element in parent.Elements())
                {
                    if (!IsTrue(element))
                    {
                        continue;
                    }

                    string name = element.Name.LocalName;
                    metadata[name] = MsBuild.ExpandMetadata(element.Value.Trim(), n =>
                    {
                        string value;

                        if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase))
                        {
                            return metadata.TryGetValue(n, out value) ? value : string.Empty;
                        }

                        return item != null ? item.WellKnown(n) : "%(" + n + ")";
                    });
                }
            }

            private bool IsTrue(XElement element)
            {
                return MsBuild.Condition((string)element.Attribute("Condition"), Property);
            }

            private void Define(string name, string value)
            {
                value = Expand(value.Trim());

                if (PathProperties.Contains(name))
                {
                    value = MsBuild.NativePath(value);
                }

                Properties[name] = value;
            }
        }
    }
}
