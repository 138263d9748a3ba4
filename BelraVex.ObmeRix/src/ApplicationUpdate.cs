/*
 * Plain data holder for one program update: six public string fields with no methods or checks, so
 * any field may be null.
 */
using System;
using System.Windows.Forms;
using System.Management;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The EVBENOR-Studio program update information
    /// </summary>
    public class ApplicationUpdate
    {
        public String Version;
        public String FileURL;
        public String FileName;
        public String CompatibilityVersion;
        public String String1;
        public String String2;
    }
}
