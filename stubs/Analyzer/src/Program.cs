// Stand-in for the analyzer EVBENOR-Studio.exe, the product's core, which is not in the
// repository. It does the part of the analyzer's work that the package calls:
//
//   EVBENOR-Studio.exe --cfg "<source>.EVBENOR-Studio.cfg"
//       reads the cfg that ProcessingEngine wrote, reads "source-file" (and the headers it
//       includes with #include "..."), applies the rules in Rules.cs and prints one line per
//       finding in the "<#~>" format of Utility.GetErrorInfo; records the file in the project's
//       analyzer database ("analyzer-db-file").
//   EVBENOR-Studio.exe --analyzer-db-file "<db> " --stage finish
//       ends the project's run: checks the database the per-file runs appended to. It prints
//       nothing when all is well, because every line it prints becomes a row of the error list.
//
// It does not preprocess (no cl.exe or clang here) and never exits with 2, which the engine would
// take as "Clang could not preprocess". Exit code 0 = done, 1 = could not do the job.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace EvbenorStudioStandIn
{
    public static class Program
    {
        private const int MaxIncludeDepth = 32;

        public static int Main(string[] args)
        {
            string cfgPath = null;
            string dbPath = null;
            string stage = null;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i].Trim();
                string value = i + 1 < args.Length ? Unquote(args[i + 1]) : null;
                if (a == "--cfg") { cfgPath = value; i++; }
                else if (a == "--analyzer-db-file") { dbPath = value; i++; }
                else if (a == "--stage") { stage = value; i++; }
                else if (a.StartsWith("--cfg=")) cfgPath = Unquote(a.Substring(6));
                else if (a.StartsWith("--analyzer-db-file=")) dbPath = Unquote(a.Substring(19));
                else if (a.StartsWith("--stage=")) stage = Unquote(a.Substring(8));
                else
                {
                    Console.Error.WriteLine("EVBENOR-Studio: unknown argument '" + args[i] + "'.");
                    return Usage();
                }
            }
            try
            {
                if (cfgPath != null)
                    return AnalyzeFile(cfgPath);
                if (dbPath != null && string.Equals(stage, "finish", StringComparison.OrdinalIgnoreCase))
                    return Finish(dbPath);
                return Usage();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("EVBENOR-Studio: " + e.Message);
                return 1;
            }
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: EVBENOR-Studio.exe --cfg \"<file>.EVBENOR-Studio.cfg\"");
            Console.Error.WriteLine("       EVBENOR-Studio.exe --analyzer-db-file \"<db file>\" --stage finish");
            return 1;
        }

        // The engine quotes paths and puts a space inside the quotes of the db file name.
        private static string Unquote(string s)
        {
            return s == null ? null : s.Trim().Trim('"').Trim();
        }

        // ------------------------------------------------------------------ --cfg
        private static int AnalyzeFile(string cfgPath)
        {
            cfgPath = LocalPath(cfgPath);
            if (!File.Exists(cfgPath))
            {
                Console.Error.WriteLine("EVBENOR-Studio: configuration file '" + cfgPath + "' not found.");
                return 1;
            }
            CfgFile cfg = CfgFile.Load(cfgPath);
            string source = cfg.Get("source-file");
            if (string.IsNullOrEmpty(source))
            {
                Console.Error.WriteLine("EVBENOR-Studio: no 'source-file' in '" + cfgPath + "'.");
                return 1;
            }

            // Trial run: the package gives "trial-code", the hash of the lower-case file name, and
            // the messages are marked as trial messages. A code that does not belong to this file
            // is refused.
            bool trial = cfg.Has("trial-code");
            if (trial)
            {
                uint code;
                uint expected = NameHash(Path.GetFileName(source.ToLower()));
                if (!uint.TryParse(cfg.Get("trial-code"), out code) || code != expected)
                {
                    // The package shows a line holding IncorrectLicense without a file.
                    Console.Out.WriteLine(Finding.IncorrectLicense + ": the trial code does not belong to '"
                                          + Path.GetFileName(source) + "'; the file was not analysed.");
                    return 1;
                }
            }

            PathFilter excluded = new PathFilter(cfg.GetAll("exclude-path"));
            List<string> includeDirs = IncludeDirectories(cfg);

            List<Finding> findings = new List<Finding>();
            string localSource = LocalPath(source);
            if (!File.Exists(localSource))
            {
                findings.Add(new Finding
                {
                    File = SourceFile.Unreadable(source),
                    Line = 1,
                    Code = "V008",
                    Level = 1,
                    Message = "Unable to start the analysis on this file: the file does not exist.",
                });
            }
            else
            {
                HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                AnalyzeWithIncludes(source, localSource, 0, includeDirs, excluded, seen, findings);
            }

            foreach (Finding f in findings)
                Console.Out.WriteLine(f.Format(trial));
            Console.Out.Flush();

            AppendToDatabase(cfg.Get("analyzer-db-file"), source, findings.Count);
            return 0;
        }

        /// <summary>
        /// Checks a file, then the files it includes with #include "name" (found next to the
        /// including file, in the /I or -I folders of cl-params, or in vcprojectdir). Each file is
        /// checked once. No message is given for files under an exclude-path.
        /// </summary>
        private static void AnalyzeWithIncludes(string reportedPath, string localPath, int depth, List<string> includeDirs,
                                                PathFilter excluded, HashSet<string> seen, List<Finding> findings)
        {
            string key = Path.GetFullPath(localPath);
            if (!seen.Add(key))
                return;
            SourceFile file;
            try
            {
                // The reported name is the one the package knows: source-file as given, headers in full.
                file = SourceFile.Load(localPath, reportedPath);
            }
            catch (Exception e)
            {
                if (depth == 0)
                {
                    findings.Add(new Finding
                    {
                        File = SourceFile.Unreadable(reportedPath),
                        Line = 1,
                        Code = "V008",
                        Level = 1,
                        Message = "Unable to start the analysis on this file: " + e.Message,
                    });
                }
                return;
            }
            if (!excluded.IsExcluded(reportedPath))
                findings.AddRange(Rules.Check(file));

            if (depth >= MaxIncludeDepth)
                return;
            string ownDir = Path.GetDirectoryName(key);
            for (int n = 0; n < file.RawLines.Length; n++)
            {
                if (!file.CodeLines[n].TrimStart().StartsWith("#"))
                    continue;
                Match m = Regex.Match(file.RawLines[n], "^\\s*#\\s*include\\s*\"([^\"]+)\"");
                if (!m.Success)
                    continue;
                string name = LocalPath(m.Groups[1].Value);
                string found = null;
                List<string> dirs = new List<string> { ownDir };
                dirs.AddRange(includeDirs);
                foreach (string dir in dirs)
                {
                    string candidate = Path.IsPathRooted(name) ? name : Path.Combine(dir, name);
                    if (File.Exists(candidate))
                    {
                        found = Path.GetFullPath(candidate);
                        break;
                    }
                }
                if (found != null)
                    AnalyzeWithIncludes(found, found, depth + 1, includeDirs, excluded, seen, findings);
            }
        }

        private static List<string> IncludeDirectories(CfgFile cfg)
        {
            List<string> dirs = new List<string>();
            string projectDir = LocalPath(cfg.Get("vcprojectdir") ?? string.Empty);
            string clParams = cfg.Get("cl-params") ?? string.Empty;
            foreach (Match m in Regex.Matches(clParams, "(?:/I|-I|-isystem|-iquote)\\s*\"([^\"]*)\""))
            {
                string d = LocalPath(m.Groups[1].Value.Trim());
                // The preprocessor runs in the project folder: relative folders are taken from there.
                if (d.Length > 0 && !Path.IsPathRooted(d) && projectDir.Length > 0)
                    d = Path.Combine(projectDir, d);
                if (d.Length > 0)
                    dirs.Add(d);
            }
            if (projectDir.Length > 0)
                dirs.Add(projectDir);
            return dirs;
        }

        private static void AppendToDatabase(string dbPath, string source, int findingCount)
        {
            if (string.IsNullOrEmpty(dbPath))
                return;
            string line = "file\t" + source + "\t" + findingCount + Environment.NewLine;
            // Several analyzer processes of one project append to the same file.
            for (int attempt = 0; attempt < 20; attempt++)
            {
                try
                {
                    File.AppendAllText(LocalPath(dbPath), line, new UTF8Encoding(false));
                    return;
                }
                catch (IOException)
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
            Console.Error.WriteLine("EVBENOR-Studio: cannot write the analyzer database '" + dbPath + "'.");
        }

        // ------------------------------------------------------------------ --stage finish
        private static int Finish(string dbPath)
        {
            string local = LocalPath(dbPath);
            if (!File.Exists(local))
            {
                Console.Error.WriteLine("EVBENOR-Studio: analyzer database '" + dbPath + "' not found.");
                return 1;
            }
            foreach (string line in File.ReadAllLines(local, Encoding.UTF8))
            {
                if (line.Length == 0)
                    continue;
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || parts[0] != "file")
                {
                    Console.Error.WriteLine("EVBENOR-Studio: analyzer database '" + dbPath + "' is damaged.");
                    return 1;
                }
            }
            return 0;
        }

        // ------------------------------------------------------------------ helpers

        /// <summary>Windows-style separators become this system's.</summary>
        private static string LocalPath(string path)
        {
            if (Path.DirectorySeparatorChar == '/')
                return path.Replace('\\', '/');
            return path;
        }

        /// <summary>The package's line hash (Utility.GetHashCodeEVBENOR) over a file name.</summary>
        internal static uint NameHash(string s)
        {
            uint res = 0;
            foreach (char c in s)
            {
                if (c == ' ' || c == '\t')
                    continue;
                bool carry = (res & 0x80000000) != 0;
                res <<= 1;
                res ^= c;
                if (carry)
                    res ^= 1u;
            }
            return res;
        }
    }
}
