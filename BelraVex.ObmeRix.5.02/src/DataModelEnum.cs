/*
 * Declares an enum with two values, Windows and Linux.
 */
using Microsoft.Win32;
using System.Security.Principal;

namespace BelraVex.ObmeRix
{
  public enum DataModelEnum
  {
    Windows,
    Linux
  }
}
