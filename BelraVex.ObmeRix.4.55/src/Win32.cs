/*
 * Declares native Windows calls for the OEM code page and for shell wildcard matching of paths.
 */
using System;
using System.Runtime.InteropServices;

namespace BelraVex.ObmeRix
{
  public class Win32
  {
    [DllImport("Kernel32.Dll")]
    public static extern UInt32 GetOEMCP();

    [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
    public static extern int PathMatchSpec(String pszFile, String pszSpec);
  }
}
