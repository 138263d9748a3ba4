/*
 * COM interface declarations for the Visual C++ project model: collections, projects, files,
 * project and file configurations, the compiler tool, property sheets, platforms and the project
 * engine. Members carry the type library's DispIds, and strings are marshaled as BSTRs. Properties
 * typed object come back as IDispatch and must be cast to one of these interfaces before their
 * members can be used. Interfaces marked TypeIdentifier are matched by their Guid to the type
 * library's own types. Enum-typed members use the enums in VCInteropEnums.cs.
 */
namespace Microsoft.VisualStudio.VCProjectEngine
{
  using System;
  using System.Resources;
  using System.Collections;
  using System.Reflection;
  using System.Runtime.InteropServices;


  using Microsoft.VisualStudio;

  /// <summary>
  /// GetEnumerator uses DispId -4, the standard new-enum id. The custom marshaler wraps the
  /// returned IEnumVARIANT as an IEnumerator, so a foreach over a collection works.
  /// </summary>
  [TypeIdentifier()]
  [Guid("CE4191C3-0F46-4F66-ACF2-BBFECE3B8B7B")]
  [DefaultMember("Item")]
  [ComImport()]
  public interface IVCCollection : IEnumerable
  {
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    new IEnumerator GetEnumerator();

    /// <summary>
    /// DispId 0 is the default value member, matching DefaultMember("Item"). Index goes over as a
    /// VARIANT, so either an integer position or a name string such as "x64" can be passed.
    /// </summary>
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object Item([MarshalAs(UnmanagedType.Struct)] object Index);

    [DispId(0x8fe)]
    int Count { get; }
  }

  /// <summary>
  /// Declared IUnknown-based instead of the default dual form, so its method is reached through the
  /// vtable slot alone and carries no DispId.
  /// </summary>
  [TypeIdentifier()]
  [Guid("E6D70D5A-3095-4F66-A574-22DBD4DEAD77")]
  [ComImport()]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IVCRulePropertyStorage
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetEvaluatedPropertyValue([In, MarshalAs(UnmanagedType.BStr)] string bstrPropertyName);
  }

  [TypeIdentifier(), Guid("F6DEA060-B8B5-48BC-8986-AC2BB5E4788C")]
  [DefaultMember("toolName")]
  [ComImport()]
  public interface VCCLCompilerTool
  {
    [DispId(0x01)]
    string AdditionalOptions { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x11)]
    bool WarnAsError { get; [param: In] set; }

    [DispId(0x10)]
    bool Detect64BitPortabilityProblems { get; [param: In] set; }

    /// <summary>
    /// Each directory or definition list is a single BSTR; nothing here splits it into entries.
    /// </summary>
    [DispId(0x0A)]
    string AdditionalIncludeDirectories { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x0B)]
    string AdditionalUsingDirectories { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x3C)]
    string PreprocessorDefinitions { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x3D)]
    bool IgnoreStandardIncludePath { get; [param: In] set; }


    [DispId(120)]
    bool StringPooling { get; [param: In] set; }

    [DispId(121)]
    bool MinimalRebuild { get; [param: In] set; }

    /// <summary>
    /// Enum-typed properties send the enum's integer across COM, so they rely on the numbering kept
    /// in VCInteropEnums.cs.
    /// </summary>
    [DispId(122)]
    cppExceptionHandling ExceptionHandling { get; [param: In] set; }

    [DispId(123)]
    basicRuntimeCheckOption BasicRuntimeChecks { get; [param: In] set; }

    [DispId(124)]
    bool SmallerTypeCheck { get; [param: In] set; }

    [DispId(125)]
    runtimeLibraryOption RuntimeLibrary { get; [param: In] set; }

    [DispId(126)]
    structMemberAlignOption StructMemberAlignment { get; [param: In] set; }

    /// <summary>
    /// The property shares its name with its enum type; C# resolves floatingPointModel to the type
    /// or to the member by context.
    /// </summary>
    [DispId(130)]
    floatingPointModel floatingPointModel { get; [param: In] set; }

    [DispId(140)]
    bool DisableLanguageExtensions { get; [param: In] set; }

    [DispId(141)]
    bool DefaultCharIsUnsigned { get; [param: In] set; }

    [DispId(142)]
    bool TreatWChar_tAsBuiltInType { get; [param: In] set; }

    [DispId(144)]
    bool RuntimeTypeInfo { get; [param: In] set; }

    [DispId(145)]
    bool OpenMP { get; [param: In] set; }


    /// <summary>
    /// pchOption values: 0 for none, 1 for create, 2 for use.
    /// </summary>
    [DispId(161)]
    pchOption UsePrecompiledHeader { get; [param: In] set; }

    [DispId(162)]
    string PrecompiledHeaderThrough { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(173)]
    string ObjectFile { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x52)]
    CompileAsOptions CompileAs { get; [param: In] set; }

    [DispId(0x54)]
    string ForcedIncludeFiles { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x55)]
    string ForcedUsingFiles { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x57)]
    string UndefinePreprocessorDefinitions { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x58)]
    bool UndefineAllPreprocessorDefinitions { get; [param: In] set; }

    [DispId(129)]
    enhancedInstructionSetType EnableEnhancedInstructionSet { get; [param: In] set; }

    [DispId(0x5A)]
    bool UseFullPaths { get; [param: In] set; }

    [DispId(0x5B)]
    bool OmitDefaultLibName { get; [param: In] set; }
  }


  [Guid("0168EA0D-6DB0-457E-BDDD-27FD7A3EDFBB"), TypeIdentifier()]
  [ComImport()]
  public interface VCConfiguration
  {
    /// <summary>
    /// Tools and PropertySheets come back as IDispatch objects typed object; only Rules has an
    /// interface type.
    /// </summary>
    [DispId(0x2c3)]
    object Tools { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    [DispId(0x2e0)]
    useOfMfc useOfMfc { get; [param: In] set; }

    [DispId(0x2e1)]
    useOfATL useOfATL { get; [param: In] set; }

    [DispId(0x2e2)]
    bool ATLMinimizesCRunTimeLibraryUsage { get; [param: In] set; }

    [DispId(0x2e3)]
    charSet CharacterSet { get; [param: In] set; }

    [DispId(740)]
    compileAsManagedOptions ManagedExtensions { get; [param: In] set; }

    /// <summary>
    /// Three interfaces here declare an Evaluate, each taking and returning a BSTR under its own
    /// DispId: 0x2c5 here, 0x201 on VCFileConfiguration and 225 on VCProjectEngine.
    /// </summary>
    [DispId(0x2c5)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string Evaluate([In, MarshalAs(UnmanagedType.BStr)] string In);

    [DispId(0x2e7)]
    object PropertySheets { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    /// <summary>
    /// The only member here typed as an interface, so it is marshaled as that interface rather than
    /// as IDispatch.
    /// </summary>
    [DispId(0x30d)]
    IVCCollection Rules { [return: MarshalAs(UnmanagedType.Interface)] get; }
  }

  [TypeIdentifier()]
  [Guid("20324235-49B5-4426-8507-3626E4A31182")]
  [ComImport()]
  public interface VCFile : VCProjectItem
  {
    [DispId(403)]
    string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(400)]
    object FileConfigurations { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    /// <summary>
    /// FileType can be written as well as read; eFileTypeDefault is -1 and the other values start
    /// at 0.
    /// </summary>
    [DispId(410)]
    eFileType FileType { get; [param: In] set; }
  }

  [Guid("E079977A-E4BD-4B92-8DD6-2DC1D170172C"), TypeIdentifier()]
  [ComImport()]
  public interface VCFileConfiguration
  {
    /// <summary>
    /// The only object-typed property here with a setter; it is marshaled as IDispatch in both
    /// directions.
    /// </summary>
    [DispId(500)]
    object Tool { [return: MarshalAs(UnmanagedType.IDispatch)] get; [param: In, MarshalAs(UnmanagedType.IDispatch)] set; }

    [DispId(0x1f5)]
    bool ExcludedFromBuild { get; [param: In] set; }

    [DispId(0x201)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string Evaluate([In, MarshalAs(UnmanagedType.BStr)] string bstrIn);

    [DispId(0x203)]
    object ProjectConfiguration { [return: MarshalAs(UnmanagedType.IDispatch)] get; }
  }

  [Guid("885C172E-5B7A-43B9-8AD0-697F48233772"), TypeIdentifier()]
  [ComImport()]
  public interface VCProject : VCProjectItem
  {
    [DispId(680)]
    object VCProjectEngine { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    [DispId(0x322)]
    string ProjectDirectory { [return: MarshalAs(UnmanagedType.BStr)] get; }
  }

  [Guid("BDC20262-865F-498D-87AF-4070B8459198"), TypeIdentifier()]
  [ComImport()]
  public interface VCPropertySheet
  {
    /// <summary>
    /// PropertySheetFile can be set as well as read. PropertySheets has the same IDispatch shape as
    /// VCConfiguration.PropertySheets, so nested sheets can be walked one level at a time.
    /// </summary>
    [DispId(0x25b)]
    string PropertySheetFile { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(0x25d)]
    object Tools { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    [DispId(0x25f)]
    object PropertySheets { [return: MarshalAs(UnmanagedType.IDispatch)] get; }
  }

  // The interfaces below have no [TypeIdentifier]: the compiler hides a type that carries it from
  // every other assembly (CS1748), and the devenv host implements these in managed code.
  // Guids and DispIds are those of the VCProjectEngine type library.

  /// <summary>
  /// Common base of VCFile and VCProject. Each of them declares its own Name, as the type library
  /// does (the two DispIds differ), so no member used here lives on the base.
  /// </summary>
  [Guid("60DDDAB8-1862-477F-8995-BB83FB33FCDA")]
  [ComImport()]
  public interface VCProjectItem
  {
  }

  /// <summary>
  /// Reached through VCProject.VCProjectEngine, which is typed object, so callers cast it.
  /// </summary>
  [Guid("54969DD8-23D3-4A77-911C-87E6A3C5C21C")]
  [ComImport()]
  public interface VCProjectEngine
  {
    /// <summary>
    /// An IVCCollection of VCPlatform, indexed by platform name ("Win32", "x64").
    /// </summary>
    [DispId(210)]
    object Platforms { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    [DispId(225)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string Evaluate([In, MarshalAs(UnmanagedType.BStr)] string In);
  }

  /// <summary>
  /// The VC++ Directories of one platform. Both lists are ';'-separated and may hold unexpanded
  /// macros, so callers pass them through VCProjectEngine.Evaluate.
  /// </summary>
  [Guid("E2A1C8FF-6174-49FA-9476-DC188BD947B5")]
  [ComImport()]
  public interface VCPlatform
  {
    /// <summary>
    /// Both lists are read-only here; DispId 2502, which lies between them, is not declared.
    /// </summary>
    [DispId(2501)]
    string IncludeDirectories { [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(2503)]
    string LibraryDirectories { [return: MarshalAs(UnmanagedType.BStr)] get; }
  }
}
