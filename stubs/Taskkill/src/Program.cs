// Stand-in for the Windows tool Taskkill.exe. ProcessingEngine.ChangeCurrentProcessesList starts
// it as "Taskkill.exe /PID <n> /T /F" to stop an analyzer process and the processes it started
// when the user aborts a run. This replacement does that work on Linux: /PID selects the process,
// /T adds its descendants (found through the parent ids in /proc/<pid>/stat), /F kills at once
// (SIGKILL), as the engine always asks. Descendants go first.
// Messages and exit codes follow taskkill's: 0 all done, 128 a process was not found, 1 otherwise.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace TaskkillStandIn
{
    public static class Program
    {
        private const int SIGKILL = 9;

        [DllImport("libc", SetLastError = true)]
        private static extern int kill(int pid, int sig);

        public static int Main(string[] args)
        {
            List<int> pids = new List<int>();
            bool tree = false;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i].Trim();
                string opt = a.Length > 1 && (a[0] == '/' || a[0] == '-') ? a.Substring(1).ToUpperInvariant() : null;
                if (opt == "PID" && i + 1 < args.Length)
                {
                    int pid;
                    if (!int.TryParse(args[++i].Trim(), out pid) || pid <= 0)
                    {
                        Console.Error.WriteLine("ERROR: Invalid syntax. Value expected for '/PID'.");
                        return 1;
                    }
                    pids.Add(pid);
                }
                else if (opt == "T")
                {
                    tree = true;
                }
                else if (opt != "F")
                {
                    Console.Error.WriteLine("ERROR: Invalid argument/option - '" + args[i] + "'.");
                    Console.Error.WriteLine("Type \"TASKKILL /?\" for usage.");
                    return 1;
                }
            }
            if (pids.Count == 0)
            {
                Console.Error.WriteLine("ERROR: Invalid syntax. /PID option is required.");
                return 1;
            }

            Dictionary<int, int> parents = ReadParents();
            int result = 0;
            foreach (int pid in pids)
            {
                if (!parents.ContainsKey(pid) && !IsAlive(pid))
                {
                    Console.Error.WriteLine("ERROR: The process \"" + pid + "\" not found.");
                    result = 128;
                    continue;
                }
                List<int> victims = new List<int>();
                if (tree)
                    CollectDescendants(pid, parents, victims);
                victims.Add(pid);
                foreach (int victim in victims)
                {
                    int parent;
                    parents.TryGetValue(victim, out parent);
                    if (Terminate(victim))
                    {
                        Console.Out.WriteLine("SUCCESS: The process with PID " + victim + " (child process of PID " + parent
                                              + ") has been terminated.");
                    }
                    else
                    {
                        Console.Error.WriteLine("ERROR: The process with PID " + victim + " (child process of PID " + parent
                                                + ") could not be terminated.");
                        if (result == 0)
                            result = 1;
                    }
                }
            }
            return result;
        }

        /// <summary>pid → parent pid of every process, from field 4 of /proc/&lt;pid&gt;/stat.</summary>
        private static Dictionary<int, int> ReadParents()
        {
            Dictionary<int, int> parents = new Dictionary<int, int>();
            if (!Directory.Exists("/proc"))
                return parents;
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(dir), out pid))
                    continue;
                try
                {
                    string stat = File.ReadAllText(Path.Combine(dir, "stat"));
                    // "pid (comm) state ppid ...": comm may hold spaces and parentheses.
                    int close = stat.LastIndexOf(')');
                    string[] rest = stat.Substring(close + 2).Split(' ');
                    parents[pid] = int.Parse(rest[1]);
                }
                catch (Exception)
                {
                    // The process ended while the table was read.
                }
            }
            return parents;
        }

        /// <summary>Descendants of <paramref name="pid"/>, deepest first.</summary>
        private static void CollectDescendants(int pid, Dictionary<int, int> parents, List<int> result)
        {
            foreach (KeyValuePair<int, int> p in parents)
            {
                if (p.Value == pid && p.Key != pid && !result.Contains(p.Key))
                {
                    CollectDescendants(p.Key, parents, result);
                    result.Add(p.Key);
                }
            }
        }

        private static bool IsAlive(int pid)
        {
            try
            {
                Process.GetProcessById(pid);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private const int ESRCH = 3;

        private static bool Terminate(int pid)
        {
            if (Path.DirectorySeparatorChar == '/')
            {
                if (kill(pid, SIGKILL) == 0)
                    return true;
                // A parent that ended on its own once its children were killed is terminated too.
                return Marshal.GetLastWin32Error() == ESRCH;
            }
            try
            {
                Process.GetProcessById(pid).Kill();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
