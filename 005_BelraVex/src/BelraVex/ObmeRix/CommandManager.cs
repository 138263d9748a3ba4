using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;

namespace BelraVex.ObmeRix
{
	public class CommandManager
	{
		/// <summary>
		/// Command IDs that are enabled or disabled together as a group.
		/// </summary>
		static int[] Commands = new int[]
		{
		0x101,
		0x102,
		0x103,
		0x136,
		0x104,
		0x109,
		0x133,
		0x129,
		0x134,
		0x135,
		0x105,
		0x106,
		0x107,
		0x108,
		};
		
		public static void EnableCommands(bool enabled)
		{
			foreach (int id in Commands)
			{
				CommandID commandId = new CommandID(GuidList.guidObmeRixCmdSet, id);
				MenuCommand M = ObmeRix.MCS.FindCommand(commandId);
				// An ID with no registered command is skipped.
				if (M != null)
				{
					M.Enabled = enabled;
				}
			}
		}
	}
}
