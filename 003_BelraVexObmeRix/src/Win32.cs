using System;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.VCProjectEngine;
using System.Runtime.InteropServices;


namespace BelraVex.ObmeRix
{
	/// <summary>
    /// The class for importing Windows API functions into managed code.
    /// </summary>
	public class Win32
	{
		/// <summary>
        /// Returns the OEM code page
        /// </summary>
		[DllImport("Kernel32.Dll")]
		// C# Analog of : UINT GetOEMCP( VOID );
		public static extern UInt32 GetOEMCP();

        /// <summary>
        /// Returns nonzero when the file name matches the wildcard spec, for example "main.cpp"
        /// against "*.cpp".
        /// </summary>
        /// Mono has no shlwapi.dll, so the same wildcard match ('*', '?', any case) is done here.
        public static int PathMatchSpec(string pszFile, string pszSpec)
        {
            string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(pszSpec).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(pszFile, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase) ? 1 : 0;
        }

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

	}
}
