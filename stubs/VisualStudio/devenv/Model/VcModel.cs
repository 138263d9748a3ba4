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
    /// The VC project engine interfaces, found by name at run time: they are compiled into the
    /// package with [TypeIdentifier], which hides them from other assemblies at compile time
    /// (CS1748). Enum values are given as the numbers below; the proxy makes them the engine's.
    /// </summary>
    public static class VcTypes
    {
        private static readonly Dictionary<string, Type> Found = new Dictionary<string, Type>();

        public static Type Get(string name)
        {
            lock (Found)
            {
                Type type;

                if (!Found.TryGetValue(name, out type))
                {
                    string fullName = "Microsoft.VisualStudio.VCProjectEngine." + name;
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
    public enum VcFileType { Default = -1, CppCode = 0, CppHeader = 2 }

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
    /// The engine, one per solution: the platforms with their default directories and
    /// $(VCInstallDir).
    /// </summary>
    public class VCProjectEngineModel : ComObject
    {
        private readonly List<VCPlatformModel> platforms = new List<VCPlatformModel>();

        public VCProjectEngineModel(string vcInstallDir)
            : base("VCProjectEngine")
        {
            VCInstallDir = vcInstallDir;
            PlatformList = new ComCollection<VCPlatformModel>(() => platforms, (p, name) => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// $(VCInstallDir), as DteModel.FindVCInstallDir gives it.
        /// </summary>
        public string VCInstallDir { get; private set; }

        public ComCollection<VCPlatformModel> PlatformList { get; private set; }

        public object Platforms
        {
            get { return PlatformList.Com; }
        }

        /// <summary>
        /// Makes the platform of that name if it is not there yet.
        /// </summary>
        public void AddPlatform(string name)
        {
            lock (platforms)
            {
                if (!platforms.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    platforms.Add(new VCPlatformModel(name));
                }
            }
        }

        public string Evaluate(string In)
        {
            // Only $(VCInstallDir) is resolved here, and any other name gives null to the
            // expander. The engine's Evaluate also knows its other macros, such as environment
            // variables.
            return MsBuild.Expand(In, n => string.Equals(n, "VCInstallDir", StringComparison.OrdinalIgnoreCase) ? VCInstallDir : null);
        }
    }

    /// <summary>
    /// The VC project engine's events. The stand-in never removes a file, so the package's
    /// ItemRemoved handler is not kept (its delegate type is hidden, see VcTypes).
    /// </summary>
    public class VCProjectEngineEventsModel : ComObject
    {
        public VCProjectEngineEventsModel()
            : base("VCProjectEngineEvents")
        {
        }

        public void add_ItemRemoved(Delegate handler)
        {
        }
    }

    public class VCPlatformModel : ComObject
    {
        public VCPlatformModel(string name)
            : base("VCPlatform")
        {
            Name = name;
            string sep = Path.DirectorySeparatorChar.ToString();
            string lib = string.Equals(name, "Win32", StringComparison.OrdinalIgnoreCase) ? string.Empty
                : sep + (string.Equals(name, "x64", StringComparison.OrdinalIgnoreCase) ? "amd64" : name.ToLowerInvariant());
            IncludeDirectories = "$(VCInstallDir)include;$(VCInstallDir)atlmfc" + sep + "include";
            LibraryDirectories = "$(VCInstallDir)lib" + lib + ";$(VCInstallDir)atlmfc" + sep + "lib" + lib;
        }

        public string Name { get; private set; }

        public string IncludeDirectories { get; private set; }

        public string LibraryDirectories { get; private set; }
    }

    /// <summary>
    /// A project read from a .vcxproj. Files and configurations are made once, when the
    /// solution is opened.
    /// </summary>
    public class VCProjectModel : ComObject
    {
        private readonly List<VCConfigurationModel> configurations = new List<VCConfigurationModel>();

        public VCProjectModel(VCProjectEngineModel engine, VcxprojFile file, IDictionary<string, string> globals)
            : base("VCProject")
        {
            Engine = engine;
            File = file;
            Dictionary<string, string> all = new Dictionary<string, string>(globals, StringComparer.OrdinalIgnoreCase);
            all["VCInstallDir"] = engine.VCInstallDir;

            foreach (string configuration in file.Configurations)
            {
                VCConfigurationModel model = new VCConfigurationModel(file.Evaluate(configuration, all));
                configurations.Add(model);
                engine.AddPlatform(model.Evaluation.Platform);
            }

            FileModels = file.Items.Select(item => new VCFileModel(configurations, item)).ToList();
        }

        public VCProjectEngineModel Engine { get; private set; }

        public VcxprojFile File { get; private set; }

        public object VCProjectEngine
        {
            get { return Engine.Com; }
        }

        public IList<VCFileModel> FileModels { get; private set; }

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
        private static readonly ComCollection<ComObject> NoPropertySheets = new ComCollection<ComObject>(() => new List<ComObject>(), null);

        public VCConfigurationModel(VcxprojFile.Evaluation evaluation)
            : base("VCConfiguration")
        {
            Evaluation = evaluation;
            // Tools holds only the compiler tool, and only the name "VCCLCompilerTool" matches it.
            // The engine's configurations also hold the linker, librarian and other tools, which
            // are not found here.
            List<VCCLCompilerToolModel> tools = new List<VCCLCompilerToolModel> { new VCCLCompilerToolModel(evaluation.ClCompile, null) };
            ToolList = new ComCollection<VCCLCompilerToolModel>(() => tools, (t, n) => n == "VCCLCompilerTool");
        }

        public VcxprojFile.Evaluation Evaluation { get; private set; }

        public string Name
        {
            get { return Evaluation.Configuration + "|" + Evaluation.Platform; }
        }

        public ComCollection<VCCLCompilerToolModel> ToolList { get; private set; }

        public object Tools
        {
            get { return ToolList.Com; }
        }

        /// <summary>
        /// Property sheets are not read; the collection is empty.
        /// </summary>
        public object PropertySheets
        {
            get { return NoPropertySheets.Com; }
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

        public string Evaluate(string In)
        {
            return Evaluation.Expand(In);
        }

        internal static bool IsTrue(string value)
        {
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    public class VCFileModel : ComObject
    {
        public VCFileModel(IList<VCConfigurationModel> configurations, VcxprojFile.Item item)
            : base("VCFile")
        {
            Item = item;
            List<VCFileConfigurationModel> list = configurations.Select(c => new VCFileConfigurationModel(this, c)).ToList();
            ConfigurationList = new ComCollection<VCFileConfigurationModel>(() => list, (c, n) => string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        public VcxprojFile.Item Item { get; private set; }

        public ComCollection<VCFileConfigurationModel> ConfigurationList { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(Item.FullPath); }
        }

        public string FullPath
        {
            get { return Item.FullPath; }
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
                }

                // Any extension not listed here gives Default. The engine has its own file types
                // for files such as .rc or .idl.
                switch (Path.GetExtension(Item.FullPath).ToLowerInvariant())
                {
                    case ".c":
                    case ".cpp":
                    case ".cxx":
                    case ".cc":
                        return VcFileType.CppCode;
                    case ".h":
                    case ".hpp":
                    case ".hxx":
                    case ".inl":
                        return VcFileType.CppHeader;
                    default:
                        return VcFileType.Default;
                }
            }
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

        public VCFileConfigurationModel(VCFileModel file, VCConfigurationModel configuration)
            : base("VCFileConfiguration")
        {
            this.file = file;
            this.configuration = configuration;
            metadata = configuration.Evaluation.MetadataOf(file.Item);

            if (file.Item.ItemType == "ClCompile")
            {
                CompilerTool = new VCCLCompilerToolModel(metadata, file.Item);
            }
        }

        public string Name
        {
            get { return configuration.Name; }
        }

        /// <summary>
        /// The file's compiler tool; null for a file that is not compiled (headers, resources).
        /// </summary>
        public VCCLCompilerToolModel CompilerTool { get; private set; }

        public object Tool
        {
            get { return CompilerTool == null ? null : CompilerTool.Com; }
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
