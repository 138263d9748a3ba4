/*
 * Switches a fixed set of menu commands on or off together. EnableCommands pairs each listed id
 * with the shared command-set GUID, looks the command up through ObmeRix.MCS, and sets its Enabled
 * flag.
 */
namespace BelraVex.ObmeRix
{
    using System.ComponentModel.Design;

    public class CommandManager
    {
        /// <summary>
        /// Adding an id here is enough for EnableCommands to toggle it, since the same GUID is
        /// applied to every id.
        /// </summary>
        private static int[] Commands = new int[] {
            PkgCmdIDList.cmdidCheckCurrentFile,
            PkgCmdIDList.cmdidCheckCurrentProject,
            PkgCmdIDList.cmdidCheckSolution,
            PkgCmdIDList.cmdidCheckSelectedItems,
            PkgCmdIDList.cmdidOptions,
            PkgCmdIDList.cmdidRegister,
            PkgCmdIDList.cmdidDefaults,
            PkgCmdIDList.cmdidErrorsDefaults,
            PkgCmdIDList.cmdidSaveConfig,
            PkgCmdIDList.cmdidLoadConfig,
            PkgCmdIDList.cmdidLoadLog,
            PkgCmdIDList.cmdidSaveLog,
            PkgCmdIDList.cmdidSaveCurrentLog,
            PkgCmdIDList.cmdidIncrementalToggle
        };

        /// <summary>
        /// Enables or disables our custom menu commands
        /// </summary>
        /// <param name="enabled"></param>
        public static void EnableCommands(bool enabled)
        {
            foreach (var command in Commands)
            {
                CommandID commandId = new CommandID(GuidList.guidObmeRixCmdSet, command);
                MenuCommand cmd;
                var mcs = ObmeRix.MCS;
                cmd = mcs.FindCommand(commandId);
                // An id the service doesn't know yields null and is skipped, so unregistered
                // commands don't stop the others from being updated.
                if (cmd == null)
                {
                    continue;
                }
                cmd.Enabled = enabled;
            }
        }
    }
}
