// Stand-in for Borland.Studio.ToolsAPI (RAD Studio's managed Open Tools API): the IDE services
// the RAD Studio plug-in asks BorlandIDE for. Only the members the plug-in calls.
using System;
using System.Windows.Forms;

namespace Borland.Studio.ToolsAPI
{
    /// <summary>The IDE itself: its identity, folders and the compile and file events.</summary>
    public interface IOTAService
    {
        string ProductIdentifier { get; }
        /// <summary>The IDE's bin folder (that of bds.exe), ending with a separator.</summary>
        string BinDirectory { get; }
        /// <summary>The IDE's key below HKEY_CURRENT_USER, e.g. "Software\Embarcadero\BDS\10.0".</summary>
        string BaseRegistryKey { get; }
        event BeforeCompileHandler BeforeCompile;
        event AfterCompileHandler AfterCompile;
        event FileNotificationHandler FileNotification;
    }

    public interface IOTASplashScreenService
    {
        void AddPluginBitmap(string caption, IntPtr bitmap, bool isUnregistered, string licenseStatus, string skuName);
    }

    public interface IOTAUIService
    {
        /// <summary>The IDE's main window, the owner of plug-in windows.</summary>
        IWin32Window GetDialogOwnerWindow();
        DialogResult ShowDialog(Form form);
    }

    public interface IOTAModuleServices
    {
        /// <summary>Opens the file (or brings its open module) and returns its module.</summary>
        IOTAModule OpenModule(string fileName);
        IOTAModule CurrentModule { get; }
        IOTAProjectGroup MainProjectGroup { get; }
        IOTAProject ActiveProject { get; }
        bool SaveAll();
    }

    public interface IOTAWizard
    {
        /// <summary>Called by the IDE when it shuts down.</summary>
        void Destroyed();
    }

    public interface IOTAWizardService
    {
        int AddWizard(IOTAWizard wizard);
    }

    public interface IOTAAboutBoxService
    {
        int AddPluginInfo(string title, string description, IntPtr image, bool isUnregistered, string licenseStatus, string skuName);
        void RemoveProductInfo(int index);
    }

    public interface IOTAIdleNotifier
    {
        event EventHandler Idle;
    }

    public interface IOTAActionService
    {
        bool OpenFile(string fileName);
    }
}
