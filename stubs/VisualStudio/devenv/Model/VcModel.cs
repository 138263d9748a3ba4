// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for the Visual C++
// project engine (Microsoft.VisualStudio.VCProjectEngine): VCProject, VCFile, VCConfiguration,
// VCFileConfiguration, VCCLCompilerTool, VCPlatform and the engine itself, read from a .vcxproj.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// The VC project engine interfaces, found by name at run time. They are compiled into the
    /// package (BelraVex.ObmeRix.dll) and most carry [TypeIdentifier], which hides them from any
    /// other assembly at compile time (CS1748), so this model never names them in code; enum
    /// values are given as the numbers below, which the proxy turns into the interface's enum.
    /// </summary>
    public static class VcTypes
    {
        public const string Namespace = "Microsoft.VisualStudio.VCProjectEngine";
        private static readonly Dictionary<string, Type> Found = new Dictionary<string, Type>();

        public static Type Get(string name)
        {
            lock (Found)
            {
                Type type;

                if (!Found.TryGetValue(name, out type))
                {
                    string fullName = Namespace + "." + name;
                    type = AppDomain.CurrentDomain.GetAssemblies()
                        .OrderBy(a => a.GetName().Name == "BelraVex.ObmeRix" ? 0 : 1)
                        .Select(a => a.GetType(fullName, false))
                        .FirstOrDefault(t => t != null)
                        ?? Type.GetType(fullName + ", BelraVex.ObmeRix", true);
                    Found[name] = type;
                }

                return type;
            }
        }
    }

    /// <summary>
    /// Values of the VC project engine enums the model gives (same numbers as the engine's).
    /// </summary>
    public enum VcFileType
    {
        Default = -1, CppCode = 0, CppHeader = 2, Text = 5, DEF = 6, IDL = 7, RGS = 9, RC = 10, RES = 11, XML = 13,
        HTML = 14, CSS = 15, BMP = 16, ICO = 17, Resx = 18, PropertySheet = 31, CUR = 32, Manifest = 33, Filters = 35,
    }

    public enum VcExceptionHandling { No, Yes, YesWithSEH }

    public enum VcBasicRuntimeCheck { None, StackFrame, UninitVariables, All }

    public enum VcRuntimeLibrary { MultiThreaded, MultiThreadedDebug, MultiThreadedDLL, MultiThreadedDebugDLL }

    public enum VcStructMemberAlign { NotSet, SingleByte, TwoBytes, FourBytes, EightBytes, SixteenBytes }

    public enum VcFloatingPointModel { Precise, Strict, Fast }

    public enum VcPch { None, CreateUsingSpecific, UseUsingSpecific }

    public enum VcUseOfMfc { StdWin, Static, Dynamic }

    public enum VcUseOfAtl { NotSet, Static, Dynamic }

    public enum VcCharSet { NotSet, Unicode, MBCS }

    /// <summary>
    /// compileAsManagedOptions: CLRSupport true, Pure, Safe, OldSyntax.
    /// </summary>
    public enum VcManaged { NotSet, Assembly, AssemblyPure, AssemblySafe, AssemblyOldSyntax }

    public enum VcCompileAs { Default, C, CPlusPlus }

    public enum VcEnhancedInstructionSet { NotSet, SIMD, SIMD2 }

    /// <summary>
    /// The engine, one per solution: the platforms with their default directories, the
    /// macros that do not depend on a project, and the events object.
    /// </summary>
    public class VCProjectEngineModel : ComObject
    {
        private readonly List<VCPlatformModel> platforms = new List<VCPlatformModel>();

        public VCProjectEngineModel(string vcInstallDir, VCProjectEngineEventsModel events)
            : base("VCProjectEngine")
        {
            VCInstallDir = vcInstallDir;
            Events = events;
            PlatformList = new ComCollection<VCPlatformModel>(() => platforms, (p, name) => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// $(VCInstallDir), as DteModel.FindVCInstallDir gives it.
        /// </summary>
        public string VCInstallDir { get; private set; }

        public VCProjectEngineEventsModel Events { get; private set; }

        public ComCollection<VCPlatformModel> PlatformList { get; private set; }

        public object Platforms
        {
            get { return PlatformList.Com; }
        }

        /// <summary>
        /// The platform of that name, made on first use.
        /// </summary>
        public VCPlatformModel Platform(string name)
        {
            lock (platforms)
            {
                VCPlatformModel platform = platforms.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

                if (platform == null)
                {
                    platform = new VCPlatformModel(this, name);
                    platforms.Add(platform);
                }

                return platform;
            }
        }

        public string Evaluate(string In)
        {
            return MsBuild.Expand(In, Macro);
        }

        /// <summary>
        /// The engine's own macros; everything else comes from the environment.
        /// </summary>
        public string Macro(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "vcinstalldir":
                    return VCInstallDir;
                case "vsinstalldir":
                    return MsBuild.WithTrailingSeparator(Path.GetDirectoryName(VCInstallDir.TrimEnd('/', '\\')));
                case "vctargetspath":
                    return MsBuild.WithTrailingSeparator(Path.Combine(VCInstallDir, "VCTargets"));
                default:
                    return null;
            }
        }
    }

    public class VCProjectEngineEventsModel : ComObject
    {
        public VCProjectEngineEventsModel()
            : base("VCProjectEngineEvents")
        {
        }

        private readonly List<Delegate> itemRemoved = new List<Delegate>();

        /// <summary>
        /// The package's ItemRemoved handlers (the delegate type is hidden, see VcTypes).
        /// </summary>
        public void add_ItemRemoved(Delegate handler)
        {
            lock (itemRemoved)
            {
                itemRemoved.Add(handler);
            }
        }

        public void remove_ItemRemoved(Delegate handler)
        {
            lock (itemRemoved)
            {
                itemRemoved.Remove(handler);
            }
        }

        /// <summary>
        /// Raised by the host when it removes a file (item: the VCFile, parent: its VCProject).
        /// </summary>
        public void RaiseItemRemoved(object item, object itemParent)
        {
            Delegate[] handlers;

            lock (itemRemoved)
            {
                handlers = itemRemoved.ToArray();
            }

            foreach (Delegate handler in handlers)
            {
                handler.DynamicInvoke(ToCom(item, null), ToCom(itemParent, null));
            }
        }
    }

    public class VCPlatformModel : ComObject
    {
        private readonly VCProjectEngineModel engine;

        public VCPlatformModel(VCProjectEngineModel engine, string name)
            : base("VCPlatform")
        {
            this.engine = engine;
            Name = name;
            string sep = Path.DirectorySeparatorChar.ToString();
            string lib = string.Equals(name, "Win32", StringComparison.OrdinalIgnoreCase) ? string.Empty
                : sep + (string.Equals(name, "x64", StringComparison.OrdinalIgnoreCase) ? "amd64" : name.ToLowerInvariant());
            IncludeDirectories = "$(VCInstallDir)include;$(VCInstallDir)atlmfc" + sep + "include";
            LibraryDirectories = "$(VCInstallDir)lib" + lib + ";$(VCInstallDir)atlmfc" + sep + "lib" + lib;
            ExecutableDirectories = "$(VCInstallDir)bin";
        }

        public string Name { get; private set; }

        public string IncludeDirectories { get; set; }

        public string LibraryDirectories { get; set; }

        public string ExecutableDirectories { get; set; }

        public object VCProjectEngine
        {
            get { return engine.Com; }
        }

        public string Evaluate(string In)
        {
            return MsBuild.Expand(In, n => string.Equals(n, "PlatformName", StringComparison.OrdinalIgnoreCase) ? Name : engine.Macro(n));
        }
    }

    /// <summary>
    /// A project read from a .vcxproj. Files and configurations are made once, when the
    /// solution is opened.
    /// </summary>
    public class VCProjectModel : ComObject
    {
        private readonly List<VCFileModel> files = new List<VCFileModel>();
        private readonly List<VCConfigurationModel> configurations = new List<VCConfigurationModel>();

        public VCProjectModel(VCProjectEngineModel engine, VcxprojFile file, string name, IDictionary<string, string> globals)
            : base("VCProject")
        {
            Engine = engine;
            File = file;
            Name = name;
            Dictionary<string, string> all = new Dictionary<string, string>(globals, StringComparer.OrdinalIgnoreCase);
            all["VCInstallDir"] = engine.VCInstallDir;
            all["VSInstallDir"] = engine.Macro("VSInstallDir");
            all["VCTargetsPath"] = engine.Macro("VCTargetsPath");

            foreach (string configuration in file.Configurations)
            {
                VCConfigurationModel model = new VCConfigurationModel(this, file.Evaluate(configuration, all));
                configurations.Add(model);
                engine.Platform(model.Evaluation.Platform);
            }

            foreach (VcxprojFile.Item item in file.Items)
            {
                files.Add(new VCFileModel(this, item));
            }

            FileList = new ComCollection<VCFileModel>(() => files, (f, n) => f.Matches(n));
            ConfigurationList = new ComCollection<VCConfigurationModel>(() => configurations, (c, n) => string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        public VCProjectEngineModel Engine { get; private set; }

        public VcxprojFile File { get; private set; }

        public string Name { get; private set; }

        public string Kind
        {
            get { return "VCProject"; }
        }

        /// <summary>
        /// The project's directory with a trailing separator.
        /// </summary>
        public string ProjectDirectory
        {
            get { return File.Directory; }
        }

        public string ProjectFile
        {
            get { return File.FullName; }
        }

        public string ProjectGUID
        {
            get { return File.Guid; }
        }

        public object VCProjectEngine
        {
            get { return Engine.Com; }
        }

        public IList<VCFileModel> FileModels
        {
            get { return files; }
        }

        public IList<VCConfigurationModel> ConfigurationModels
        {
            get { return configurations; }
        }

        public ComCollection<VCFileModel> FileList { get; private set; }

        public ComCollection<VCConfigurationModel> ConfigurationList { get; private set; }

        public object Files
        {
            get { return FileList.Com; }
        }

        public object Configurations
        {
            get { return ConfigurationList.Com; }
        }

        public object Platforms
        {
            get
            {
                List<VCPlatformModel> used = configurations.Select(c => Engine.Platform(c.Evaluation.Platform)).Distinct().ToList();
                return new ComCollection<VCPlatformModel>(() => used, (p, n) => string.Equals(p.Name, n, StringComparison.OrdinalIgnoreCase)).Com;
            }
        }

        public object project
        {
            get { return Com; }
        }

        public VCConfigurationModel Configuration(string name)
        {
            return configurations.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// One configuration ("Debug|Win32") of a project.
    /// </summary>
    public class VCConfigurationModel : ComObject
    {
        private readonly VCProjectModel owner;
        private readonly VCCLCompilerToolModel compiler;

        public VCConfigurationModel(VCProjectModel owner, VcxprojFile.Evaluation evaluation)
            : base("VCConfiguration")
        {
            this.owner = owner;
            Evaluation = evaluation;
            compiler = new VCCLCompilerToolModel(evaluation.ClCompile, null);
            List<VCCLCompilerToolModel> tools = new List<VCCLCompilerToolModel> { compiler };
            ToolList = new ComCollection<VCCLCompilerToolModel>(() => tools, (t, n) => t.Matches(n));
            List<VCRulePropertyStorageModel> rules = new List<VCRulePropertyStorageModel> { new VCRulePropertyStorageModel(this, "ConfigurationDirectories") };
            RuleList = new ComCollection<VCRulePropertyStorageModel>(() => rules, (r, n) => string.Equals(r.Name, n, StringComparison.OrdinalIgnoreCase));
            PropertySheetList = new ComCollection<ComObject>(() => new List<ComObject>(), null);
        }

        public VcxprojFile.Evaluation Evaluation { get; private set; }

        public string Name
        {
            get { return Evaluation.Configuration + "|" + Evaluation.Platform; }
        }

        public string ConfigurationName
        {
            get { return Evaluation.Configuration; }
        }

        public object Platform
        {
            get { return owner.Engine.Platform(Evaluation.Platform).Com; }
        }

        public object project
        {
            get { return owner.Com; }
        }

        public ComCollection<VCCLCompilerToolModel> ToolList { get; private set; }

        public ComCollection<VCRulePropertyStorageModel> RuleList { get; private set; }

        public ComCollection<ComObject> PropertySheetList { get; private set; }

        public VCCLCompilerToolModel CompilerTool
        {
            get { return compiler; }
        }

        public object Tools
        {
            get { return ToolList.Com; }
        }

        public object Rules
        {
            get { return RuleList.Com; }
        }

        /// <summary>
        /// Property sheets are not read; the collection is empty.
        /// </summary>
        public object PropertySheets
        {
            get { return PropertySheetList.Com; }
        }

        public VcUseOfMfc useOfMfc
        {
            get
            {
                switch (Evaluation.Property("UseOfMfc") ?? string.Empty)
                {
                    case "Static": return VcUseOfMfc.Static;
                    case "Dynamic": return VcUseOfMfc.Dynamic;
                    default: return VcUseOfMfc.StdWin;
                }
            }
        }

        public VcUseOfAtl useOfATL
        {
            get
            {
                switch (Evaluation.Property("UseOfAtl") ?? string.Empty)
                {
                    case "Static": return VcUseOfAtl.Static;
                    case "Dynamic": return VcUseOfAtl.Dynamic;
                    default: return VcUseOfAtl.NotSet;
                }
            }
        }

        public bool ATLMinimizesCRunTimeLibraryUsage
        {
            get { return IsTrue(Evaluation.Property("ATLMinimizesCRunTimeLibraryUsage")); }
        }

        public VcCharSet CharacterSet
        {
            get
            {
                switch (Evaluation.Property("CharacterSet") ?? string.Empty)
                {
                    case "Unicode": return VcCharSet.Unicode;
                    case "MultiByte": return VcCharSet.MBCS;
                    default: return VcCharSet.NotSet;
                }
            }
        }

        /// <summary>
        /// The CLRSupport property as compileAsManagedOptions (the proxy gives the number, so it
        /// holds whatever the enum's member names are).
        /// </summary>
        public VcManaged ManagedExtensions
        {
            get
            {
                switch ((Evaluation.Property("CLRSupport") ?? string.Empty).ToLowerInvariant())
                {
                    case "true": return VcManaged.Assembly;
                    case "pure": return VcManaged.AssemblyPure;
                    case "safe": return VcManaged.AssemblySafe;
                    case "oldsyntax": return VcManaged.AssemblyOldSyntax;
                    default: return VcManaged.NotSet;
                }
            }
        }

        public string ConfigurationType
        {
            get { return Evaluation.Property("ConfigurationType") ?? "Application"; }
        }

        public string IntermediateDirectory
        {
            get { return Evaluation.Property("IntDir"); }
        }

        public string OutputDirectory
        {
            get { return Evaluation.Property("OutDir"); }
        }

        public string Evaluate(string In)
        {
            return Evaluation.Expand(In);
        }

        internal static bool IsTrue(string value)
        {
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Rules.Item("ConfigurationDirectories"): the evaluated IncludePath, LibraryPath, … of a
    /// configuration.
    /// </summary>
    public class VCRulePropertyStorageModel : ComObject
    {
        private readonly VCConfigurationModel configuration;

        public VCRulePropertyStorageModel(VCConfigurationModel configuration, string name)
            : base("IVCRulePropertyStorage")
        {
            this.configuration = configuration;
            Name = name;
        }

        public string Name { get; private set; }

        public string GetEvaluatedPropertyValue(string bstrPropertyName)
        {
            return configuration.Evaluation.Property(bstrPropertyName) ?? string.Empty;
        }
    }

    public class VCFileModel : ComObject
    {
        private readonly List<VCFileConfigurationModel> configurations = new List<VCFileConfigurationModel>();

        public VCFileModel(VCProjectModel project, VcxprojFile.Item item)
            : base("VCFile")
        {
            Project = project;
            Item = item;

            foreach (VCConfigurationModel configuration in project.ConfigurationModels)
            {
                configurations.Add(new VCFileConfigurationModel(this, configuration));
            }

            ConfigurationList = new ComCollection<VCFileConfigurationModel>(() => configurations, (c, n) => string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        public VCProjectModel Project { get; private set; }

        public VcxprojFile.Item Item { get; private set; }

        public ComCollection<VCFileConfigurationModel> ConfigurationList { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(Item.FullPath); }
        }

        public string ItemName
        {
            get { return Name; }
        }

        public string Kind
        {
            get { return "VCFile"; }
        }

        /// <summary>
        /// The path as the project file writes it.
        /// </summary>
        public string RelativePath
        {
            get { return Item.Include; }
        }

        public string FullPath
        {
            get { return Item.FullPath; }
        }

        public string Extension
        {
            get { return Path.GetExtension(Item.FullPath); }
        }

        public string ItemType
        {
            get { return Item.ItemType; }
        }

        public object project
        {
            get { return Project.Com; }
        }

        public object Parent
        {
            get { return Project.Com; }
        }

        public object VCProjectEngine
        {
            get { return Project.Engine.Com; }
        }

        public object FileConfigurations
        {
            get { return ConfigurationList.Com; }
        }

        /// <summary>
        /// By item type, as Visual Studio 2010 decides it, else by extension.
        /// </summary>
        public VcFileType FileType
        {
            get
            {
                switch (Item.ItemType)
                {
                    case "ClCompile": return VcFileType.CppCode;
                    case "ClInclude": return VcFileType.CppHeader;
                    case "ResourceCompile": return VcFileType.RC;
                    case "Midl": return VcFileType.IDL;
                }

                switch (Extension.ToLowerInvariant())
                {
                    case ".c":
                    case ".cpp":
                    case ".cxx":
                    case ".cc":
                    case ".c++":
                        return VcFileType.CppCode;
                    case ".h":
                    case ".hpp":
                    case ".hxx":
                    case ".hh":
                    case ".inl":
                        return VcFileType.CppHeader;
                    case ".rc": return VcFileType.RC;
                    case ".def": return VcFileType.DEF;
                    case ".idl":
                    case ".odl":
                        return VcFileType.IDL;
                    case ".txt": return VcFileType.Text;
                    case ".rgs": return VcFileType.RGS;
                    case ".res": return VcFileType.RES;
                    case ".xml": return VcFileType.XML;
                    case ".htm":
                    case ".html":
                        return VcFileType.HTML;
                    case ".css": return VcFileType.CSS;
                    case ".bmp": return VcFileType.BMP;
                    case ".ico": return VcFileType.ICO;
                    case ".cur": return VcFileType.CUR;
                    case ".resx": return VcFileType.Resx;
                    case ".props": return VcFileType.PropertySheet;
                    case ".manifest": return VcFileType.Manifest;
                    case ".filters": return VcFileType.Filters;
                    default: return VcFileType.Default;
                }
            }
        }

        /// <summary>
        /// A file is found by its name, its relative path or its full path.
        /// </summary>
        public bool Matches(string name)
        {
            return string.Equals(name, Name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, Item.Include, StringComparison.OrdinalIgnoreCase)
                || string.Equals(MsBuild.NativePath(name), Item.FullPath, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// A file in one configuration: its compiler settings (the project's, overridden by the
    /// file's own) and whether it is excluded from that build.
    /// </summary>
    public class VCFileConfigurationModel : ComObject
    {
        private readonly VCFileModel file;
        private readonly VCConfigurationModel configuration;
        private readonly Dictionary<string, string> metadata;
        private readonly VCCLCompilerToolModel tool;

        public VCFileConfigurationModel(VCFileModel file, VCConfigurationModel configuration)
            : base("VCFileConfiguration")
        {
            this.file = file;
            this.configuration = configuration;
            metadata = configuration.Evaluation.MetadataOf(file.Item);

            if (file.Item.ItemType == "ClCompile")
            {
                tool = new VCCLCompilerToolModel(metadata, file.Item);
            }
        }

        public string Name
        {
            get { return configuration.Name; }
        }

        public VCConfigurationModel Configuration
        {
            get { return configuration; }
        }

        public VCCLCompilerToolModel CompilerTool
        {
            get { return tool; }
        }

        /// <summary>
        /// The file's compiler tool; null for a file that is not compiled (headers, resources).
        /// </summary>
        public object Tool
        {
            get { return tool == null ? null : tool.Com; }
        }

        public bool ExcludedFromBuild
        {
            get
            {
                string value;
                return metadata.TryGetValue("ExcludedFromBuild", out value) && VCConfigurationModel.IsTrue(configuration.Evaluate(value));
            }
        }

        public object ProjectConfiguration
        {
            get { return configuration.Com; }
        }

        public object File
        {
            get { return file.Com; }
        }

        public object Parent
        {
            get { return file.Com; }
        }

        /// <summary>
        /// The configuration's macros plus the file's own: InputName, InputFileName, InputExt,
        /// InputPath, InputDir, and %(Filename) and the other well-known item metadata.
        /// </summary>
        public string Evaluate(string bstrIn)
        {
            string text = MsBuild.ExpandMetadata(bstrIn, n => file.Item.WellKnown(n));
            return MsBuild.Expand(text, n =>
            {
                switch (n.ToLowerInvariant())
                {
                    case "inputname": return Path.GetFileNameWithoutExtension(file.FullPath);
                    case "inputfilename": return Path.GetFileName(file.FullPath);
                    case "inputext": return Path.GetExtension(file.FullPath);
                    case "inputpath": return file.FullPath;
                    case "inputdir": return MsBuild.WithTrailingSeparator(Path.GetDirectoryName(file.FullPath));
                    default: return configuration.Evaluation.Property(n);
                }
            });
        }
    }

    /// <summary>
    /// VCCLCompilerTool from ClCompile metadata. At project level the settings of the
    /// configuration; at file level those overridden by the file (item is then the file, for
    /// %(Filename) in a value). Values stay unevaluated, as the project engine gives them; the
    /// package evaluates them through Evaluate.
    /// </summary>
    public class VCCLCompilerToolModel : ComObject
    {
        private readonly Dictionary<string, string> metadata;
        private readonly VcxprojFile.Item item;

        public VCCLCompilerToolModel(Dictionary<string, string> metadata, VcxprojFile.Item item)
            : base("VCCLCompilerTool")
        {
            this.metadata = metadata;
            this.item = item;
        }

        public string toolName
        {
            get { return "VCCLCompilerTool"; }
        }

        public string ToolKind
        {
            get { return "VCCLCompilerTool"; }
        }

        public bool Matches(string name)
        {
            return string.Equals(name, "VCCLCompilerTool", StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, "C/C++ Compiler Tool", StringComparison.OrdinalIgnoreCase);
        }

        public string AdditionalOptions { get { return Text("AdditionalOptions"); } }
        public string AdditionalIncludeDirectories { get { return List("AdditionalIncludeDirectories"); } }
        public string AdditionalUsingDirectories { get { return List("AdditionalUsingDirectories"); } }
        public string PreprocessorDefinitions { get { return List("PreprocessorDefinitions"); } }
        public string UndefinePreprocessorDefinitions { get { return List("UndefinePreprocessorDefinitions"); } }
        public string ForcedIncludeFiles { get { return List("ForcedIncludeFiles"); } }
        public string ForcedUsingFiles { get { return List("ForcedUsingFiles"); } }
        public string PrecompiledHeaderThrough { get { return Text("PrecompiledHeaderFile"); } }

        /// <summary>
        /// ObjectFileName, "$(IntDir)" by default; on Unix with '/' separators.
        /// </summary>
        public string ObjectFile { get { return MsBuild.NativePath(Text("ObjectFileName")); } }

        public bool WarnAsError { get { return Flag("TreatWarningAsError"); } }
        public bool Detect64BitPortabilityProblems { get { return Flag("Detect64BitPortabilityProblems"); } }
        public bool IgnoreStandardIncludePath { get { return Flag("IgnoreStandardIncludePath"); } }
        public bool StringPooling { get { return Flag("StringPooling"); } }
        public bool MinimalRebuild { get { return Flag("MinimalRebuild"); } }
        public bool SmallerTypeCheck { get { return Flag("SmallerTypeCheck"); } }
        public bool DisableLanguageExtensions { get { return Flag("DisableLanguageExtensions"); } }
        public bool DefaultCharIsUnsigned { get { return Flag("DefaultCharIsUnsigned") || Flag("DefaultCharUnsigned"); } }
        public bool TreatWChar_tAsBuiltInType { get { return Flag("TreatWChar_tAsBuiltInType"); } }
        public bool RuntimeTypeInfo { get { return Flag("RuntimeTypeInfo"); } }
        public bool OpenMP { get { return Flag("OpenMPSupport") || Flag("OpenMP"); } }
        public bool UndefineAllPreprocessorDefinitions { get { return Flag("UndefineAllPreprocessorDefinitions"); } }
        public bool UseFullPaths { get { return Flag("UseFullPaths"); } }
        public bool OmitDefaultLibName { get { return Flag("OmitDefaultLibName"); } }

        public VcExceptionHandling ExceptionHandling
        {
            get
            {
                switch (Text("ExceptionHandling"))
                {
                    case "Async": return VcExceptionHandling.YesWithSEH;
                    case "false": return VcExceptionHandling.No;
                    default: return VcExceptionHandling.Yes;
                }
            }
        }

        public VcBasicRuntimeCheck BasicRuntimeChecks
        {
            get
            {
                switch (Text("BasicRuntimeChecks"))
                {
                    case "StackFrameRuntimeCheck": return VcBasicRuntimeCheck.StackFrame;
                    case "UninitializedLocalUsageCheck": return VcBasicRuntimeCheck.UninitVariables;
                    case "EnableFastChecks": return VcBasicRuntimeCheck.All;
                    default: return VcBasicRuntimeCheck.None;
                }
            }
        }

        public VcRuntimeLibrary RuntimeLibrary
        {
            get
            {
                switch (Text("RuntimeLibrary"))
                {
                    case "MultiThreaded": return VcRuntimeLibrary.MultiThreaded;
                    case "MultiThreadedDebug": return VcRuntimeLibrary.MultiThreadedDebug;
                    case "MultiThreadedDebugDLL": return VcRuntimeLibrary.MultiThreadedDebugDLL;
                    default: return VcRuntimeLibrary.MultiThreadedDLL;
                }
            }
        }

        public VcStructMemberAlign StructMemberAlignment
        {
            get
            {
                switch (Text("StructMemberAlignment"))
                {
                    case "1Byte": return VcStructMemberAlign.SingleByte;
                    case "2Bytes": return VcStructMemberAlign.TwoBytes;
                    case "4Bytes": return VcStructMemberAlign.FourBytes;
                    case "8Bytes": return VcStructMemberAlign.EightBytes;
                    case "16Bytes": return VcStructMemberAlign.SixteenBytes;
                    default: return VcStructMemberAlign.NotSet;
                }
            }
        }

        public VcFloatingPointModel floatingPointModel
        {
            get
            {
                switch (Text("FloatingPointModel"))
                {
                    case "Strict": return VcFloatingPointModel.Strict;
                    case "Fast": return VcFloatingPointModel.Fast;
                    default: return VcFloatingPointModel.Precise;
                }
            }
        }

        public VcPch UsePrecompiledHeader
        {
            get
            {
                switch (Text("PrecompiledHeader"))
                {
                    case "Create": return VcPch.CreateUsingSpecific;
                    case "Use": return VcPch.UseUsingSpecific;
                    default: return VcPch.None;
                }
            }
        }

        public VcCompileAs CompileAs
        {
            get
            {
                switch (Text("CompileAs"))
                {
                    case "CompileAsC": return VcCompileAs.C;
                    case "CompileAsCpp": return VcCompileAs.CPlusPlus;
                    default: return VcCompileAs.Default;
                }
            }
        }

        public VcEnhancedInstructionSet EnableEnhancedInstructionSet
        {
            get
            {
                switch (Text("EnableEnhancedInstructionSet"))
                {
                    case "StreamingSIMDExtensions": return VcEnhancedInstructionSet.SIMD;
                    case "StreamingSIMDExtensions2": return VcEnhancedInstructionSet.SIMD2;
                    default: return VcEnhancedInstructionSet.NotSet;
                }
            }
        }

        /// <summary>
        /// A metadata value; at file level %(Filename) and the like are replaced.
        /// </summary>
        private string Text(string name)
        {
            string value;

            if (!metadata.TryGetValue(name, out value))
            {
                return string.Empty;
            }

            return item == null ? value : MsBuild.ExpandMetadata(value, n => item.WellKnown(n));
        }

        /// <summary>
        /// A list value without the trailing ";" an inherited empty %(…) leaves.
        /// </summary>
        private string List(string name)
        {
            return Text(name).Trim().TrimEnd(';');
        }

        private bool Flag(string name)
        {
            return VCConfigurationModel.IsTrue(Text(name));
        }
    }
}
