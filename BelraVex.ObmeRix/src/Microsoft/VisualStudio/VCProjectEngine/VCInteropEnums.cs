/*
 * Local copies of VCProjectEngine enums. The TypeIdentifier scope and name on each make the
 * runtime treat it as equivalent to the type library's enum of that name, so its values pass
 * through the interfaces in VCInteropInterfaces.cs unchanged. Only the numeric value crosses COM,
 * so each member must keep the type library's number. Enums with no explicit values number from 0
 * in declaration order.
 */
namespace Microsoft.VisualStudio.VCProjectEngine
{
  using System.Resources;
  using System.Runtime.InteropServices;


  using Microsoft.VisualStudio;

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.eFileType")]
  public enum eFileType
  {
    /// <summary>
    /// eFileTypeDefault sits below zero, so the first member is not the zero value;
    /// default(eFileType) is eFileTypeCppCode.
    /// </summary>
    eFileTypeDefault = -1,
    eFileTypeCppCode = 0,
    eFileTypeCppClass = 1,
    eFileTypeCppHeader = 2,
    eFileTypeCppForm = 3,
    eFileTypeCppControl = 4,
    eFileTypeText = 5,
    eFileTypeDEF = 6,
    eFileTypeIDL = 7,
    eFileTypeMakefile = 8,
    eFileTypeRGS = 9,
    eFileTypeRC = 10,
    eFileTypeRES = 11,
    eFileTypeXSD = 12,
    eFileTypeXML = 13,
    eFileTypeHTML = 14,
    eFileTypeCSS = 15,
    eFileTypeBMP = 16,
    eFileTypeICO = 17,
    eFileTypeResx = 18,
    eFileTypeScript = 19,
    eFileTypeBSC = 20,
    eFileTypeXSX = 21,
    eFileTypeCppWebService = 22,
    eFileTypeAsax = 23,
    eFileTypeAspPage = 24,
    eFileTypeDocument = 25,
    eFileTypeDiscomap = 26,
    /// <summary>
    /// The numbering skips 27 here, which is why values are written out; a member added without a
    /// number takes the previous value plus one.
    /// </summary>
    eFileTypeCSharpFile = 28,
    eFileTypeClassDiagram = 29,
    eFileTypeMHT = 30,
    eFileTypePropertySheet = 31,
    eFileTypeCUR = 32,
    eFileTypeManifest = 33,
    eFileTypeRDLC = 34,
    eFileTypeFilters = 35,
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.cppExceptionHandling")]
  public enum cppExceptionHandling
  {
    /// <summary>
    /// Implicit values: No is 0, Yes 1, YesWithSEH 2; reordering the members changes what a
    /// property set sends.
    /// </summary>
    cppExceptionHandlingNo,
    cppExceptionHandlingYes,
    cppExceptionHandlingYesWithSEH
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.basicRuntimeCheckOption")]
  public enum basicRuntimeCheckOption
  {
    runtimeBasicCheckNone,
    runtimeCheckStackFrame,
    runtimeCheckUninitVariables,
    runtimeBasicCheckAll
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.runtimeLibraryOption")]
  public enum runtimeLibraryOption
  {
    rtMultiThreaded,
    rtMultiThreadedDebug,
    rtMultiThreadedDLL,
    rtMultiThreadedDebugDLL
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.structMemberAlignOption")]
  public enum structMemberAlignOption
  {
    /// <summary>
    /// alignNotSet is 0, so alignSingleByte is 1 and alignSixteenBytes is 5; the value is not the
    /// byte count.
    /// </summary>
    alignNotSet,
    alignSingleByte,
    alignTwoBytes,
    alignFourBytes,
    alignEightBytes,
    alignSixteenBytes
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.floatingPointModel")]
  public enum floatingPointModel
  {
    FloatingPointPrecise,
    FloatingPointStrict,
    FloatingPointFast
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.pchOption")]
  public enum pchOption
  {
    pchNone,
    pchCreateUsingSpecific,
    pchUseUsingSpecific
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.useOfMfc")]
  public enum useOfMfc
  {
    useMfcStdWin,
    useMfcStatic,
    useMfcDynamic
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.useOfATL")]
  public enum useOfATL
  {
    useATLNotSet,
    useATLStatic,
    useATLDynamic
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.charSet")]
  public enum charSet
  {
    charSetNotSet,
    charSetUnicode,
    charSetMBCS
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.compileAsManagedOptions")]
  public enum compileAsManagedOptions
  {
    /// <summary>
    /// managedNotSet is 0, running up to managedAssemblyOldSyntax at 4.
    /// </summary>
    managedNotSet,
    managedAssembly,
    managedAssemblyPure,
    managedAssemblySafe,
    managedAssemblyOldSyntax
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.enhancedInstructionSetType")]
  public enum enhancedInstructionSetType
  {
    /// <summary>
    /// NotSet is 0, SIMD 1 and SIMD2 2.
    /// </summary>
    enhancedInstructionSetTypeNotSet,
    enhancedInstructionSetTypeSIMD,
    enhancedInstructionSetTypeSIMD2
  }

  [TypeIdentifier("0CD36BB6-D828-4DB9-91BF-AD493EE76B79", "Microsoft.VisualStudio.VCProjectEngine.CompileAsOptions")]
  public enum CompileAsOptions
  {
    /// <summary>
    /// compileAsDefault is 0, compileAsC 1 and compileAsCPlusPlus 2, the values
    /// VCCLCompilerTool.CompileAs reads and writes.
    /// </summary>
    compileAsDefault,
    compileAsC,
    compileAsCPlusPlus
  }
}
