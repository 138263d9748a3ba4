using System;
using System.Windows.Forms;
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
		[DllImport("Kernel32.Dll", EntryPoint = "GetOEMCP")]
		// C# Analog of : UINT GetOEMCP( VOID );
		private static extern UInt32 GetOEMCPNative();

		/// Mono has no kernel32 GetOEMCP; there the culture's OEM code page is the answer.
		public static UInt32 GetOEMCP()
		{
			try { return GetOEMCPNative(); }
			catch (DllNotFoundException) { return (UInt32)System.Globalization.CultureInfo.CurrentCulture.TextInfo.OEMCodePage; }
			catch (EntryPointNotFoundException) { return (UInt32)System.Globalization.CultureInfo.CurrentCulture.TextInfo.OEMCodePage; }
		}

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

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindowNative(IntPtr hWnd);

        /// Mono has no user32 SetForegroundWindow; there the window order is left as it is.
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            try { return SetForegroundWindowNative(hWnd); }
            catch (DllNotFoundException) { return false; }
            catch (EntryPointNotFoundException) { return false; }
        }

	}
}
