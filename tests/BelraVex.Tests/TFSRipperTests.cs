/*
 * Runs the TFSRipper program in process on a scratch folder tree. It checks that the program
 * strips source control bindings from a .sln, a .vcxproj and a .vcproj in nested folders, keeps a
 * .pvsbak copy, and restores the originals when run with \restore. xUnit makes a new instance,
 * with its own random root under the temp folder, for each test, and Dispose deletes that root.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace BelraVex.Tests
{
    public class TFSRipperTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "ripper" + Guid.NewGuid().ToString("N"));

        static int Run(params string[] args)
        {
            // Main is found by reflection as a static non-public method of
            // BelraVex.TFSRipper.Program, and it must take a string array and return int.
            MethodInfo main = Assembly.Load("TFSRipper").GetType("BelraVex.TFSRipper.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            // The args array is wrapped in an object array so it reaches Main as its single
            // parameter instead of being spread into several.
            return (int)main.Invoke(null, new object[] { args });
        }

        string Write(string relative, string text)
        {
            string path = Path.Combine(root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose() { if (Directory.Exists(root)) Directory.Delete(root, true); }

        [Fact]
        public void StripsBindingsInNestedFoldersAndRestoresThem()
        {
            string slnText = "Global\r\n\tGlobalSection(TeamFoundationVersionControl) = preSolution\r\n\t\tSccNumberOfProjects = 1\r\n\tEndGlobalSection\r\n\tGlobalSection(SolutionProperties) = preSolution\r\n\tEndGlobalSection\r\nEndGlobal\r\n";
            string vcxText = "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><PropertyGroup><SccProjectName>a</SccProjectName><ProjectGuid>{1}</ProjectGuid><SccAuxPath>b</SccAuxPath><SccLocalPath>c</SccLocalPath><SccProvider>d</SccProvider></PropertyGroup></Project>";
            string vcText = "<VisualStudioProject Name=\"p\" SccProjectName=\"a\" SccAuxPath=\"b\" SccLocalPath=\"c\" SccProvider=\"d\"></VisualStudioProject>";
            string sln = Write("a.sln", slnText);
            string vcx = Write(Path.Combine("x", "y", "p.vcxproj"), vcxText);
            string vc = Write(Path.Combine("x", "old.vcproj"), vcText);

            // One run on the root finds all three files, including the one two folders down, and
            // returns 0.
            Assert.Equal(0, Run(root));

            string strippedSln = File.ReadAllText(sln);
            Assert.DoesNotContain("TeamFoundationVersionControl", strippedSln);
            // Only the TeamFoundationVersionControl section is removed, and the other global
            // section stays.
            Assert.Contains("GlobalSection(SolutionProperties)", strippedSln);
            string strippedVcx = File.ReadAllText(vcx);
            Assert.DoesNotContain("Scc", strippedVcx);
            Assert.Contains("<ProjectGuid>{1}</ProjectGuid>", strippedVcx);
            string strippedVc = File.ReadAllText(vc);
            Assert.DoesNotContain("Scc", strippedVc);
            Assert.Contains("Name=\"p\"", strippedVc);
            // The backup holds the original project text unchanged.
            Assert.Equal(vcxText, File.ReadAllText(vcx + ".pvsbak"));

            // The second argument is the literal text \restore, and it must bring back all three
            // files exactly.
            Assert.Equal(0, Run(root, "\\restore"));
            Assert.Equal(slnText, File.ReadAllText(sln));
            Assert.Equal(vcxText, File.ReadAllText(vcx));
            Assert.Equal(vcText, File.ReadAllText(vc));
        }

        [Fact]
        public void WrongArgumentCountPrintsUsage()
        {
            StringWriter output = new StringWriter();
            TextWriter old = Console.Out;
            // Console output is captured here and restored in finally, even when the assertion
            // fails.
            Console.SetOut(output);
            // With no arguments, Main must return 2 and print text that starts with usage:.
            try { Assert.Equal(2, Run()); }
            finally { Console.SetOut(old); }
            Assert.StartsWith("usage:", output.ToString());
        }
    }
}
