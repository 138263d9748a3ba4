using System;
using System.IO;
using Xunit;

// The package keeps one error list and one settings manager per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelraVex.Tests
{
    /// <summary>
    /// Points the application-data folder (settings, licence, trace) at a fresh temporary folder
    /// before the package's SettingsManager is first touched.
    /// </summary>
    static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "belravex-tests-" + Guid.NewGuid().ToString("N"));

        static TestEnvironment()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
