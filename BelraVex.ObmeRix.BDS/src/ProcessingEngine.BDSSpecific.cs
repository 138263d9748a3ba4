using System.Collections.Generic;
using System.IO;
using Borland.Studio.ToolsAPI;

namespace BelraVex.ObmeRix
{
  /// <summary>
  /// The RAD Studio part of the analyzer configuration file: a project item is a CPPModuleData (a
  /// C/C++ module of a RAD Studio project), configured by its project's active build
  /// configuration. The include folders to leave out and the compiler folder come from the
  /// plug-in (PVSBDSWizard.GetBCCIncludeDirs, BCCInstallDir).
  /// </summary>
  partial class ProcessingEngine
  {
    private object GetItemConfiguration(object projectItem)
    {
      CPPModuleData module = projectItem as CPPModuleData;
      if (module == null || !module.IsValid())
      {
        return null;
      }
      return module;
    }

    private string GetCompilerInstallDir(object ItemConfiguration)
    {
      return PVSBDSWizard.Wizard.BCCInstallDir;
    }

    private List<string> GetCompilerIncludeDirs(object projectItem, object ItemConfiguration, string BCCInstallDir)
    {
      return PVSBDSWizard.Wizard.GetBCCIncludeDirs((CPPModuleData)ItemConfiguration);
    }

    /// <summary>
    /// The Borland compilers have no OpenMP switch, so the analyzer's default is left.
    /// </summary>
    private void WriteOpenMPSetting(TextWriter cfg_file, object ItemConfiguration)
    {
    }

    /// <summary>
    /// The project option behind bcc32's -K; bcc64 gets -funsigned-char through the user options,
    /// which the caller looks for in the compiler parameters.
    /// </summary>
    private bool IsDefaultCharUnsigned(object ItemConfiguration)
    {
      CPPModuleData module = (CPPModuleData)ItemConfiguration;
      IOTABuildConfiguration ActiveConfiguration = module.ParentProject.ProjectOptions.Configurations.ActiveConfiguration;
      string value = ActiveConfiguration.GetValue(BCCCompilerOptionNames.BCC_DefaultCharUnsigned, true);
      return string.Equals(value, "true", System.StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
