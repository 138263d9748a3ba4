/*
 * Writes a two-project C++ solution (x.sln, with app and lib .vcxproj files and their sources)
 * into a fresh test folder. AssignmentLine and SameOperandsLine give the line numbers of the two
 * statements the analyzer is expected to flag.
 */
using System.IO;

namespace BelraVex.Tests
{
    /// <summary>
    /// A small C++ solution written for a test: project "app" (main.cpp with an assignment in an
    /// if condition, util.h) and project "lib" (calc.cpp comparing a value with itself).
    /// </summary>
    public class SampleSolution
    {
        public readonly string Folder = TestEnvironment.NewFolder();
        public string Path { get { return File("x.sln"); } }
        public string File(string relative) { return System.IO.Path.Combine(Folder, relative); }

        public const int AssignmentLine = 5;
        public const int SameOperandsLine = 3;

        public SampleSolution()
        {
            // The solution declares only Debug|Win32 and maps each project to it as both the
            // active and the built configuration.
            Write("x.sln", "Microsoft Visual Studio Solution File, Format Version 10.00\r\n" +
                Project("app", "1") + Project("lib", "2") +
                "Global\r\n\tGlobalSection(SolutionConfigurationPlatforms) = preSolution\r\n\t\tDebug|Win32 = Debug|Win32\r\n\tEndGlobalSection\r\n" +
                "\tGlobalSection(ProjectConfigurationPlatforms) = postSolution\r\n" + Configuration("1") + Configuration("2") +
                "\tEndGlobalSection\r\nEndGlobal\r\n");
            WriteProject("app", "<ClCompile Include=\"main.cpp\" /><ClInclude Include=\"util.h\" />");
            WriteProject("lib", "<ClCompile Include=\"calc.cpp\" />");
            Write("app/util.h", "int Twice(int v);\n");
            Write("app/main.cpp", "#include \"util.h\"\nint main(int argc, char* argv[])\n{\n    int x = argc;\n    if (x = 2)\n        return 1;\n    return Twice(x);\n}\n");
            Write("lib/calc.cpp", "int Twice(int a)\n{\n    if (a == a)\n        return a + a;\n    return 0;\n}\n");
        }

        /// <summary>
        /// Repeats the first character eight times for the first group, so Guid("2") gives
        /// {22222222-1111-1111-1111-111111111111}. An empty string throws.
        /// </summary>
        static string Guid(string digit) { return "{" + new string(digit[0], 8) + "-1111-1111-1111-111111111111}"; }

        static string Project(string name, string digit)
        {
            // Each entry names the project and its path, such as app\app.vcxproj, relative to the
            // solution.
            return "Project(\"{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}\") = \"" + name + "\", \"" + name + "\\" + name +
                   ".vcxproj\", \"" + Guid(digit) + "\"\r\nEndProject\r\n";
        }

        static string Configuration(string digit)
        {
            return "\t\t" + Guid(digit) + ".Debug|Win32.ActiveCfg = Debug|Win32\r\n\t\t" + Guid(digit) + ".Debug|Win32.Build.0 = Debug|Win32\r\n";
        }

        void WriteProject(string name, string items)
        {
            // Each project declares only the Debug|Win32 configuration.
            Write(name + "/" + name + ".vcxproj",
                "<Project ToolsVersion=\"4.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
                "<ItemGroup><ProjectConfiguration Include=\"Debug|Win32\"><Configuration>Debug</Configuration><Platform>Win32</Platform></ProjectConfiguration></ItemGroup>" +
                "<ItemGroup>" + items + "</ItemGroup></Project>");
        }

        void Write(string relative, string text)
        {
            string path = File(relative);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
        }
    }
}
