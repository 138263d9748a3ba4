namespace BelraVex.ObmeRix
{
    using System.ComponentModel.Design;

    public class CommandManager
    {
        /// <summary>
        /// Command IDs in the shared command set, toggled together; order has no effect since each
        /// is handled on its own. An ID not registered with the menu service is skipped.
        /// </summary>
        private static int[] Commands = new int[] {
            257,
            258,
            259,
            310,
            260,
            265,
            307,
            297,
            308,
            309,
            261,
            262,
            263,
            264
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
                var mcs = (MenuCommandService)ObmeRix.MCS;
                cmd = mcs.FindCommand(commandId);
                // Commands not registered with the menu service are skipped rather than treated as
                // errors.
                if (cmd == null)
                {
                    continue;
                }
                cmd.Enabled = enabled;
            }
        }
    }
}
