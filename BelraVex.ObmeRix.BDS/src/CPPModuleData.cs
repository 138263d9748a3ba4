/*
 * Pairs an IDE project with one of its module entries, and reports the pair usable only when both
 * references have been set.
 */
using System;
using Borland.Studio.ToolsAPI;

namespace BelraVex.ObmeRix
{
	public class CPPModuleData
	{
		public IOTAProject ParentProject;
		public IOTAModuleInfo Item;
		public CPPModuleData(IOTAProject project, IOTAModuleInfo item)
		{
			ParentProject = project;
			Item = item;
		}
		public bool IsValid()
		{
			try
			{
				if (ParentProject == null || Item == null)
				{
					return false;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
