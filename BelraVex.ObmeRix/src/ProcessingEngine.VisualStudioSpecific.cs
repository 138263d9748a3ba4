/*
 * Reads the Visual Studio compiler settings of one source file for the analyzer configuration.
 * GetItemConfiguration turns an EnvDTE project item into its file configuration object. The other
 * methods take that object back as a plain object and cast it to VCFileConfiguration, so it must
 * come from GetItemConfiguration, or the cast throws. From it they derive the compiler install
 * directory, the include directories, the OpenMP line and the default signedness of char.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio.VCProjectEngine;

namespace BelraVex.ObmeRix
{
  /// <summary>
  /// The Visual Studio part of the analyzer configuration file: a project item is an
  /// EnvDTE.ProjectItem of a VC project, configured by its VCFileConfiguration.
  /// </summary>
  partial class ProcessingEngine
  {
    private object GetItemConfiguration(object projectItem)
    {
      EnvDTE.ProjectItem Item = projectItem as EnvDTE.ProjectItem;
      // An item that is not an EnvDTE.ProjectItem gives null, and the methods below dereference
      // their configuration argument without a check.
      if (Item == null)
      {
        return null;
      }

      // File is null when Item.Object is not a VCFile, and it is passed on as is.
      VCFile File = Item.Object as VCFile;
      return ObmeRix.AppInstance.GetVCFileConfiguration(Item, File);
    }

    private string GetCompilerInstallDir(object ItemConfiguration)
    {
      VCFileConfiguration FileConfiguration = (VCFileConfiguration)ItemConfiguration;
      // Evaluate expands the macro in the context of this file's configuration.
      return FileConfiguration.Evaluate("$(VCInstallDir)");
    }

    private List<string> GetCompilerIncludeDirs(object projectItem, object ItemConfiguration, string VCInstallDir)
    {
      EnvDTE.ProjectItem Item = projectItem as EnvDTE.ProjectItem;
      VCFileConfiguration FileConfiguration = (VCFileConfiguration)ItemConfiguration;
      // Include directories are looked up through the project-level configuration that owns this
      // file configuration.
      VCConfiguration Configuration = 
        (VCConfiguration)FileConfiguration.ProjectConfiguration;
      return
        ObmeRix.AppInstance.GetVCIncludeDirs(Configuration, Item, true, VCInstallDir);
    }

    private void WriteOpenMPSetting(TextWriter cfg_file, object ItemConfiguration)
    {
      VCFileConfiguration FileConfiguration = (VCFileConfiguration)ItemConfiguration;
      VCCLCompilerTool CompilerTool = FileConfiguration.Tool as VCCLCompilerTool;

      if (CompilerTool != null)
      {
        // The value is inverted: OpenMP switched on writes "openmp-disabled=no". Without a C/C++
        // compiler tool, no line is written.
        cfg_file.WriteLine("openmp-disabled=" + (CompilerTool.OpenMP ? "no" : "yes"));
      }
    }

    private bool IsDefaultCharUnsigned(object ItemConfiguration)
    {
      VCFileConfiguration FileConfiguration = (VCFileConfiguration)ItemConfiguration;
      VCCLCompilerTool CompilerTool = FileConfiguration.Tool as VCCLCompilerTool;
      VCConfiguration Configuration = 
        (VCConfiguration)FileConfiguration.ProjectConfiguration;
      VCCLCompilerTool ProjectCompilerTool = 
        ((IVCCollection)Configuration.Tools).Item("VCCLCompilerTool") as VCCLCompilerTool;

      // Either level turns unsigned char on, and a file setting cannot turn it off. For example,
      // project true and file false give true.
      return ProjectCompilerTool.DefaultCharIsUnsigned ||
          (CompilerTool != null && CompilerTool.DefaultCharIsUnsigned);
    }
  }
}
