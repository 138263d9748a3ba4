// Stand-in for RAD Studio (bds.exe), the IDE of C++Builder. Start:
//   mono bin/bds.exe [group.groupproj | project.cbproj] [plug-in arguments such as plog:<log> or
//                    ObmeRix.CheckSolution:<Platform|Config|Log>]
// The plug-ins read the whole command line themselves, as in RAD Studio.
using System;
using System.Windows.Forms;

namespace RadStudioStandIn
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            int code = new BdsHost().Run(args);
            // Threads a plug-in left behind do not keep the closed IDE alive.
            Environment.Exit(code);
            return code;
        }
    }
}
