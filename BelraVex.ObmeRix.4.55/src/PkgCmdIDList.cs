/*
 * Defines command identifiers as hexadecimal integer constants in one static class, so other code
 * can refer to each command by name instead of by number. The class holds no state and has no
 * methods.
 */
using System;
using System.Windows.Forms;

using Microsoft.VisualStudio.Shell;
using System.ComponentModel.Design;
using IServiceProvider=System.IServiceProvider;

using VsExtension = BelraVex.ObmeRix.VsExtension;
using Microsoft.VisualStudio.Shell.Interop;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Helper class that encapsulates all CommandIDs uses across VS Package.
    /// </summary>
    static class PkgCmdIDList
    {
        public const int cmdidCheckCurrentFile = 0x101;
        public const int cmdidCheckCurrentProject = 0x102;
        public const int cmdidCheckSolution = 0x103;
        public const int cmdidOptions = 0x104;
        public const int cmdidLoadLog = 0x105;
        public const int cmdidSaveLog = 0x106;
        public const int cmdidSaveCurrentLog = 0x107;
        public const int cmdidIncrementalToggle = 0x108;
        public const int cmdidRegister = 0x109;
        /// <summary>
        /// Hex 0x110 is 272, seven above 0x109 (265), so 0x10A through 0x10F are left unassigned.
        /// </summary>
        public const int cmdidIncrementalTempSwitch = 0x110;
        public const int cmdidShowDocumentationPdf = 0x123;
        public const int cmdidShowDocumentationHtml = 0x124;
        public const int cmdidOmniSample = 0x125;
        public const int cmdidAskSupport = 0x126;
        public const int cmdidTestGUI = 0x131;
        public const int cmdidCheckForUpdates = 0x132;
        public const int cmdidDefaults = 0x133;
        /// <summary>
        /// 0x129 is out of numeric order here, and 0x127 and 0x128 come below it, so check new
        /// values against the whole list for duplicates.
        /// </summary>
        public const int cmdidErrorsDefaults = 0x129;
        public const int cmdidSaveConfig = 0x134;
        public const int cmdidLoadConfig = 0x135;
        public const int cmdidGoToNextMsg = 0x127;
        public const int cmdidGoToPrevMsg = 0x128;
        public const int cmdidEVBENOROutputWindow = 0x130;
        public const int cmdidCheckSelectedItems = 0x136;
        /// <summary>
        /// This is the highest value; 0x137 is not assigned.
        /// </summary>
        public const int cmdidEVBENORSearchWindow = 0x138;
    };
}
