// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): the entry point of
// bin/devenv.exe. Until the host window is written it opens the solution given and lists what
// the model read: per project its active configuration and the C++ files that configuration
// builds.
namespace VisualStudioStandIn
{
    using System;
    using System.Linq;
    using VisualStudioStandIn.Model;

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !args[0].EndsWith(".sln", StringComparison.OrdinalIgnoreCase))
            {
                Console.Error.WriteLine("usage: devenv.exe <solution.sln>");
                return 1;
            }

            DteModel dte = new DteModel();
            dte.OpenSolution(args[0]);
            Console.WriteLine(dte.SolutionModel.FullName + " [" + dte.SolutionModel.Build.Active.FullName + "]");

            foreach (ProjectModel project in dte.SolutionModel.AllProjects)
            {
                string configuration = project.ActiveConfigurationName;
                Console.WriteLine("  " + project.UniqueName + (configuration == null ? string.Empty : " [" + configuration + "]"));

                if (project.VC == null)
                {
                    continue;
                }

                foreach (VCFileModel file in project.VC.FileModels)
                {
                    VCFileConfigurationModel fileConfiguration = file.ConfigurationList.List.FirstOrDefault(c => c.Name == configuration);

                    if (file.FileType == VcFileType.CppCode && fileConfiguration != null && !fileConfiguration.ExcludedFromBuild)
                    {
                        Console.WriteLine("    " + file.FullPath);
                    }
                }
            }

            return 0;
        }
    }
}
