// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): the entry point of
// bin/devenv.exe. Usage: devenv.exe [path/to/solution.sln] [/command "Name args"]. It starts the
// host (DevenvHost) in the main window's loop, opens the solution, and then runs the /command
// the way Visual Studio runs it: after the solution is open.
namespace VisualStudioStandIn
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string solution = null;
            string command = null;

            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if ((arg.Equals("/command", StringComparison.OrdinalIgnoreCase) || arg.Equals("-command", StringComparison.OrdinalIgnoreCase)) && i + 1 < args.Length)
                {
                    command = args[++i];
                }
                else if (arg.StartsWith("/", StringComparison.Ordinal) && !File.Exists(arg))
                {
                    Console.Error.WriteLine("devenv: option " + arg + " is not known; it is ignored");
                }
                else if (solution == null)
                {
                    solution = arg;
                }
                else
                {
                    Console.Error.WriteLine("usage: devenv.exe [path/to/solution.sln] [/command \"Name args\"]");
                    return 1;
                }
            }

            // Tools the package starts by name (Taskkill.exe) are beside devenv.exe.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Environment.SetEnvironmentVariable("PATH", folder.TrimEnd(Path.DirectorySeparatorChar) + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            Application.EnableVisualStyles();
            DevenvHost host = new DevenvHost(folder);
            try
            {
                host.Initialize(solution);
            }
            catch (Exception e)
            {
                host.LogException("start", e);
                return 2;
            }

            if (command != null)
                host.Window.Shown += (s, e) => host.Window.BeginInvoke((Action)(() => host.RunCommandLine(command)));

            Application.Run(host.Window);
            return 0;
        }
    }
}
