/*
 * Switches a fixed list of the package's menu commands on or off together, looking each id up
 * under the package command set in the shared menu command service ObmeRix.MCS, which AddCommand
 * fills.
 */
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;

namespace BelraVex.ObmeRix
{
	public class CommandManager
	{
		static int[] Commands = new int[]
		{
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
		PkgCmdIDList.cmdidIncrementalToggle,
		};
		
		public static void EnableCommands(bool enabled)
		{
			foreach (int id in Commands)
			{
				CommandID commandId = new CommandID(GuidList.guidObmeRixCmdSet, id);
				// FindCommand yields null for an id that was never added, so such ids are skipped
				// while the rest still change.
				MenuCommand command = ObmeRix.MCS.FindCommand(commandId);
				if (command != null)
				{
					command.Enabled = enabled;
				}
			}
		}
	}
}
