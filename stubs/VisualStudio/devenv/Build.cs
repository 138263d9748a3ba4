// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): the Build command. Visual Studio
// would compile; the stand-in compiles nothing. It raises the build events the package listens to
// (OnBuildBegin, OnBuildDone), writes the Build output pane as MSBuild does, and brings each changed
// C++ source's object file up to date (touches or creates the .obj that the compiler tool's
// ObjectFile names, evaluated as the package evaluates it), so incremental analysis sees a build.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using EnvDTE;
    using Microsoft.VisualStudio;
    using VisualStudioStandIn.Model;

    public partial class DevenvHost
    {
        /// <summary>
        /// Build.BuildSolution: builds the projects the active solution configuration builds.
        /// Returns the source files whose object files it brought up to date.
        /// </summary>
        public IList<string> Build()
        {
            return OnUi(() => BuildOnUi());
        }

        private IList<string> BuildOnUi()
        {
            List<string> compiled = new List<string>();
            SolutionModel solution = Dte.SolutionModel;
            if (!solution.IsOpen)
            {
                WriteLog("Build: no solution is open");
                return compiled;
            }

            Dte.DocumentsModel.SaveAll();
            OutputWindowPaneModel pane = Dte.OutputPane("Build", VSConstants.OutputWindowPaneGuid.BuildOutputPane_guid);
            pane.Clear();
            Window.ShowOutputWindow(pane);
            Dte.StatusBarModel.Text = "Build started...";
            Dte.EventsModel.BuildEventsModel.RaiseOnBuildBegin(vsBuildScope.vsBuildScopeSolution, vsBuildAction.vsBuildActionBuild);

            int succeeded = 0, upToDate = 0, skipped = 0;
            SolutionConfigurationModel active = solution.Build.Active;

            foreach (ProjectModel project in solution.AllProjects.Where(p => p.VC != null))
            {
                SolutionContextModel context = active == null ? null : active.ContextList.List.FirstOrDefault(c => c.Matches(project.UniqueName));
                if (context != null && !context.ShouldBuild)
                {
                    skipped++;
                    continue;
                }

                string configuration = project.ActiveConfigurationName;
                pane.OutputString("------ Build started: Project: " + project.Name + ", Configuration: " + (configuration ?? string.Empty).Replace('|', ' ') + " ------" + Environment.NewLine);

                int count = 0;
                foreach (VCFileModel file in project.VC.FileModels)
                {
                    VCFileConfigurationModel fileConfiguration = file.ConfigurationList.List.FirstOrDefault(c => c.Name == configuration);
                    if (file.FileType != VcFileType.CppCode || fileConfiguration == null || fileConfiguration.ExcludedFromBuild || fileConfiguration.CompilerTool == null)
                        continue;

                    if (BringUpToDate(file.FullPath, ObjectFileOf(project, file, fileConfiguration)))
                    {
                        pane.OutputString(file.Name + Environment.NewLine);
                        compiled.Add(file.FullPath);
                        count++;
                    }
                }

                pane.OutputString(project.Name + " - 0 error(s), 0 warning(s)" + Environment.NewLine);
                if (count > 0)
                    succeeded++;
                else
                    upToDate++;
            }

            pane.OutputString("========== Build: " + succeeded + " succeeded, 0 failed, " + upToDate + " up-to-date, " + skipped + " skipped ==========" + Environment.NewLine);
            Dte.StatusBarModel.Text = "Build succeeded";
            Dte.EventsModel.BuildEventsModel.RaiseOnBuildDone(vsBuildScope.vsBuildScopeSolution, vsBuildAction.vsBuildActionBuild);
            return compiled;
        }

        /// <summary>
        /// The object file as the package computes it: the compiler tool's ObjectFile evaluated
        /// for the file; relative to the project folder; a folder gets "&lt;name&gt;.obj", a name
        /// without extension ".obj".
        /// </summary>
        public static string ObjectFileOf(ProjectModel project, VCFileModel file, VCFileConfigurationModel fileConfiguration)
        {
            string objectFile = MsBuild.NativePath(fileConfiguration.Evaluate(fileConfiguration.CompilerTool.ObjectFile) ?? string.Empty);
            if (!Path.IsPathRooted(objectFile))
                objectFile = Path.Combine(Path.GetDirectoryName(project.FullName), objectFile);

            if (string.IsNullOrEmpty(Path.GetExtension(objectFile)) && string.IsNullOrEmpty(Path.GetFileName(objectFile)))
                objectFile = Path.Combine(objectFile, Path.GetFileNameWithoutExtension(file.FullPath) + ".obj");
            else if (string.IsNullOrEmpty(Path.GetExtension(objectFile)))
                objectFile += ".obj";

            return Path.GetFullPath(objectFile);
        }

        /// <summary>Touches or creates the object file if it is missing or older than the source.</summary>
        private bool BringUpToDate(string source, string objectFile)
        {
            if (File.Exists(objectFile) && File.GetLastWriteTimeUtc(objectFile) >= File.GetLastWriteTimeUtc(source))
                return false;

            try
            {
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(objectFile));
                if (File.Exists(objectFile))
                    File.SetLastWriteTimeUtc(objectFile, DateTime.UtcNow);
                else
                    File.WriteAllText(objectFile, "object file of " + source + " (Visual Studio stand-in: nothing compiled)" + Environment.NewLine);
                return true;
            }
            catch (Exception e)
            {
                LogException("Build: " + objectFile, e);
                return false;
            }
        }
    }
}
