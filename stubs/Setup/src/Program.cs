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
//   mono bin/setup.exe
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
            string bin = InstallFolder();
            Install(bin, Values(bin));
            return 0;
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
            {
                Registry.SetValue(v.Key, v.Name, v.Data, RegistryValueKind.String);
                Console.Out.WriteLine(v.Key + "\\" + v.Name + " = " + v.Data);
            }
        }
    }
}
