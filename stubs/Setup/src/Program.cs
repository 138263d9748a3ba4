// Stand-in for the installers of EVBENOR-Studio, of Visual Studio 2008 (9.0) with Visual C++, and
// of RAD Studio XE3 (BDS 10.0). It writes the registry values those installers leave behind and
// that the programs in this repository read, with the folder this setup.exe lies in (bin/) as the
// installation folder of all three:
//
//   HKLM\SOFTWARE\BelraVex\EVBENOR-Studio             InstallDir = <bin>          (Utility.GetModuleDirectory:
//                                                                                  analyzer at <bin>/x86|x64/EVBENOR-Studio.exe)
//   HKLM\Software\Microsoft\VisualStudio\9.0          InstallDir = <bin>/         (ElsaVel appends "devenv.exe")
//   HKLM\Software\Microsoft\VisualStudio\9.0\Setup\VC ProductDir = <bin>/VC/      (compared with $(VCInstallDir))
//   HKCU\Software\Embarcadero\BDS\10.0                App        = <bin>/bds.exe  (ElsaVel, APIWrapper: RAD Studio's exe)
//   HKCU\Software\Embarcadero\BDS\10.0\C++\Paths\Win32|Win64
//                                                     IncludePath = <bin>/BDS/include (system include folder of bcc)
//
// and creates the folders named there (VC/include, VC/lib, BDS/include; empty).
// Under Mono the registry is a tree of folders: HKLM under /etc/mono/registry/LocalMachine (or
// $MONO_REGISTRY_PATH/LocalMachine), HKCU under ~/.mono/registry/CurrentUser; key names are kept in
// lower case there and looked up without regard to case.
//
//   mono bin/setup.exe              install
//   mono bin/setup.exe /uninstall   remove what install wrote
//   mono bin/setup.exe /show        print the values as the programs read them
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace SetupStandIn
{
    public static class Program
    {
        public const string ProductKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\BelraVex\EVBENOR-Studio";
        public const string VisualStudioVersion = "9.0";
        public const string VisualStudioKey = @"HKEY_LOCAL_MACHINE\Software\Microsoft\VisualStudio\" + VisualStudioVersion;
        public const string VisualCppKey = VisualStudioKey + @"\Setup\VC";
        public const string RadStudioBaseRegistryKey = @"Software\Embarcadero\BDS\10.0";
        public const string RadStudioKey = @"HKEY_CURRENT_USER\" + RadStudioBaseRegistryKey;
        public static readonly string[] RadStudioPlatforms = { "Win32", "Win64" };

        private sealed class Value
        {
            public string Key;
            public string Name;
            public string Data;
        }

        public static int Main(string[] args)
        {
            string mode = args.Length > 0 ? args[0].Trim().TrimStart('/', '-').ToLowerInvariant() : "install";
            string bin = InstallFolder();
            List<Value> values = Values(bin);
            try
            {
                switch (mode)
                {
                    case "install":
                        Install(bin, values);
                        Show(values);
                        return 0;
                    case "uninstall":
                        Uninstall();
                        return 0;
                    case "show":
                        return Show(values) ? 0 : 1;
                    default:
                        Console.Error.WriteLine("usage: setup.exe [/install | /uninstall | /show]");
                        return 1;
                }
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException || e is System.Security.SecurityException)
            {
                Console.Error.WriteLine("setup: cannot write the registry: " + e.Message);
                Console.Error.WriteLine("setup: run it as the user who starts the programs, with write access to " + RegistryStores());
                return 1;
            }
        }

        /// <summary>The folder setup.exe lies in, without a trailing separator.</summary>
        private static string InstallFolder()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(typeof(Program).Assembly.Location));
            return dir.TrimEnd(Path.DirectorySeparatorChar);
        }

        private static List<Value> Values(string bin)
        {
            char sep = Path.DirectorySeparatorChar;
            List<Value> values = new List<Value>
            {
                // Utility.GetModuleDirectory appends the separator itself: none at the end here.
                new Value { Key = ProductKey, Name = "InstallDir", Data = bin },
                // ElsaVel appends "devenv.exe" with no separator: the value ends with one.
                new Value { Key = VisualStudioKey, Name = "InstallDir", Data = bin + sep },
                // Visual C++'s folder, with the trailing separator $(VCInstallDir) has too.
                new Value { Key = VisualCppKey, Name = "ProductDir", Data = bin + sep + "VC" + sep },
                new Value { Key = RadStudioKey, Name = "App", Data = bin + sep + "bds.exe" },
            };
            foreach (string platform in RadStudioPlatforms)
            {
                values.Add(new Value
                {
                    Key = RadStudioKey + @"\C++\Paths\" + platform,
                    Name = "IncludePath",
                    Data = bin + sep + "BDS" + sep + "include",
                });
            }
            return values;
        }

        private static void Install(string bin, List<Value> values)
        {
            char sep = Path.DirectorySeparatorChar;
            Directory.CreateDirectory(bin + sep + "VC" + sep + "include");
            Directory.CreateDirectory(bin + sep + "VC" + sep + "lib");
            Directory.CreateDirectory(bin + sep + "BDS" + sep + "include");
            foreach (Value v in values)
                Registry.SetValue(v.Key, v.Name, v.Data, RegistryValueKind.String);
        }

        private static void Uninstall()
        {
            // The product's key goes; of the IDEs' keys, the version keys this setup made.
            DeleteTree(Registry.LocalMachine, @"SOFTWARE\BelraVex\EVBENOR-Studio");
            DeleteTree(Registry.LocalMachine, @"Software\Microsoft\VisualStudio\" + VisualStudioVersion);
            DeleteTree(Registry.CurrentUser, RadStudioBaseRegistryKey);
            Console.Out.WriteLine("setup: removed the registry values of EVBENOR-Studio, Visual Studio "
                                  + VisualStudioVersion + " and RAD Studio (" + RadStudioBaseRegistryKey + ").");
        }

        private static void DeleteTree(RegistryKey root, string subKey)
        {
            using (RegistryKey k = root.OpenSubKey(subKey))
            {
                if (k == null)
                    return;
            }
            root.DeleteSubKeyTree(subKey);
        }

        /// <summary>Reads every value back as the programs do (Registry.GetValue) and prints it.</summary>
        private static bool Show(List<Value> values)
        {
            bool all = true;
            foreach (Value v in values)
            {
                string read = Registry.GetValue(v.Key, v.Name, null) as string;
                Console.Out.WriteLine(v.Key + "\\" + v.Name + " = " + (read ?? "(missing)"));
                if (read != v.Data)
                    all = false;
            }
            Console.Out.WriteLine("registry store: " + RegistryStores());
            return all;
        }

        private static string RegistryStores()
        {
            if (Type.GetType("Mono.Runtime") == null)
                return "the Windows registry";
            string machine = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            if (string.IsNullOrEmpty(machine))
            {
                // Mono keeps it next to the machine.config folder: /etc/mono/4.5/../registry.
                string config = Path.GetDirectoryName(System.Runtime.InteropServices.RuntimeEnvironment.SystemConfigurationFile);
                machine = Path.GetFullPath(Path.Combine(Path.Combine(config, ".."), "registry"));
            }
            string user = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono"), "registry");
            return "HKLM in " + Path.Combine(machine, "LocalMachine") + ", HKCU in " + Path.Combine(user, "CurrentUser");
        }
    }
}
