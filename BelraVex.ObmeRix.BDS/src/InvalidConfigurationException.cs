/*
 * Exception carrying a project name, reported as "current" when empty; ProcessInternalError
 * answers it with a configuration message.
 */
using System;

namespace BelraVex.ObmeRix
{
	public class InvalidConfigurationException : Exception
	{
		private string ProjectName;

		public InvalidConfigurationException(string projectName)
		{
			ProjectName = projectName;
		}

		public string GetProjectName()
		{
			if (string.IsNullOrEmpty(ProjectName))
				return "current";
			return ProjectName;
		}
	}
}
