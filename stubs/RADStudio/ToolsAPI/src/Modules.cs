// Stand-in for Borland.Studio.ToolsAPI (RAD Studio's managed Open Tools API): modules (open files,
// projects, project groups), their editors and the C++ build configurations, as the RAD Studio
// plug-in uses them. Only the members the plug-in calls.
using System;

namespace Borland.Studio.ToolsAPI
{
    public interface IOTAModule
    {
        string FileName { get; }
        void Show();
        /// <summary>The module's editor of that index, or null past the last.</summary>
        IOTAEditor ModuleFileEditors(int index);
        IOTAEditor CurrentEditor { get; }
        /// <summary>The number of modules (projects) that own this one.</summary>
        int OwnerModuleCount { get; }
        IOTAModule GetOwnerModule(int index);
        bool Save(bool changeName, bool forceSave);
    }

    public interface IOTAEditor
    {
        string FileName { get; }
        void Show();
    }

    public interface IOTASourceEditor : IOTAEditor
    {
        int SubViewCount { get; }
        string GetSubViewIdentifier(int index);
        void SwitchToView(int index);
        int EditViewCount { get; }
        IOTAEditView GetEditView(int index);
    }

    public struct OTAEditPos
    {
        /// <summary>1-based line of the cursor.</summary>
        public int Line;
    }

    public interface IOTAEditView
    {
        IOTAEditPosition Position { get; }
        IOTAEditBlock Block { get; }
        OTAEditPos CursorPos { get; }
        /// <summary>Scrolls the view so that the row is in its middle.</summary>
        void Center(int row, int col);
        void Paint();
    }

    /// <summary>The cursor of an edit view. Rows and lines are 1-based.</summary>
    public interface IOTAEditPosition
    {
        bool GotoLine(int line);
        int Row { get; }
        int LastRow { get; }
        bool MoveBOL();
        bool MoveEOL();
        /// <summary>Types the text at the cursor; a marked block is replaced by it.</summary>
        bool InsertText(string text);
    }

    /// <summary>The marked block of an edit view: from the cursor at BeginBlock to the cursor at EndBlock.</summary>
    public interface IOTAEditBlock
    {
        void BeginBlock();
        void EndBlock();
        string Text { get; }
        void Reset();
    }

    public interface IOTAProjectGroup : IOTAModule
    {
        int ProjectCount { get; }
        IOTAProject this[int index] { get; }
    }

    public interface IOTAProject : IOTAModule
    {
        IOTAProjectOptions ProjectOptions { get; }
        string CurrentPlatform { get; }
        int ModuleCount { get; }
        IOTAModuleInfo GetModuleInfo(int index);
    }

    public interface IOTAModuleInfo
    {
        /// <summary>The kind of module, e.g. ModuleTypes.CPPModule for a C/C++ source file.</summary>
        string ModuleType { get; }
        string FileName { get; }
    }

    public static class ModuleTypes
    {
        public const string CPPModule = "CPPModule";
    }

    public interface IOTAProjectOptions
    {
        IOTAProjectOptionsConfigurations Configurations { get; }
    }

    public interface IOTAProjectOptionsConfigurations
    {
        IOTABuildConfiguration ActiveConfiguration { get; set; }
        /// <summary>The root configuration ("Base") from which the named ones derive.</summary>
        IOTABuildConfiguration BaseConfiguration { get; }
    }

    public interface IOTABuildConfiguration
    {
        string Name { get; }
        /// <summary>The number of configurations derived directly from this one.</summary>
        int Count { get; }
        IOTABuildConfiguration GetChild(int index);
        /// <summary>
        /// The value of the project property for the project's current platform; with
        /// includeInherited the values of the parent configurations are taken in where the value
        /// names its own property ($(Name)) or is not set here.
        /// </summary>
        string GetValue(string name, bool includeInherited);
    }

    /// <summary>Names of the C++ compiler options of a project (its .cbproj property names).</summary>
    public static class BCCCompilerOptionNames
    {
        public const string IncludePath = "IncludePath";
        public const string BCC_IncludePath = "BCC_IncludePath";
        public const string BCC_Defines = "BCC_Defines";
        public const string Defines = "Defines";
        public const string BCC_Undefines = "BCC_Undefines";
        public const string BCC_TCharmappings = "BCC_TCharmappings";
        public const string BCC_DataAlignment = "BCC_DataAlignment";
        public const string BCC_SystemIncludePath = "BCC_SystemIncludePath";
        public const string BCC_AddProjectDirToIncludePath = "BCC_AddProjectDirToIncludePath";
        public const string BCC_DefaultCharUnsigned = "BCC_DefaultCharUnsigned";
        public const string BCC_PCHInject = "BCC_PCHInject";
        public const string BCC_IncludeContentsOfHeaders = "BCC_IncludeContentsOfHeaders";
        public const string BCC_PCHUsage = "BCC_PCHUsage";
        public const string BCC_PCHName = "BCC_PCHName";
        public const string BCC_IntermediateOutputDir = "BCC_IntermediateOutputDir";
        public const string BCC_ObjOutputDir = "BCC_ObjOutputDir";
        public const string BCC_StopPCHAfter = "BCC_StopPCHAfter";
        public const string BCC_ReplaceHeaderName = "BCC_ReplaceHeaderName";
        public const string BCC_UserSuppliedOptions = "BCC_UserSuppliedOptions";
    }
}
