// Stand-in for RAD Studio (bds.exe): the IDE services behind Borland.Studio.ToolsAPI.BorlandIDE, in
// one class over the BdsHost (the main menu service is the MenuService).
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Borland.Studio.ToolsAPI;

namespace RadStudioStandIn
{
    internal class IdeServices : IOTAService, IOTASplashScreenService, IOTAUIService, IOTAModuleServices,
        IOTAWizardService, IOTAAboutBoxService, IOTAIdleNotifier, IOTAActionService
    {
        private readonly BdsHost host;
        private int aboutBoxEntries;

        public IdeServices(BdsHost host)
        {
            this.host = host;
        }

        /// <summary>The plug-ins' wizards, told when the IDE shuts down.</summary>
        public readonly List<IOTAWizard> Wizards = new List<IOTAWizard>();

        // IOTAService
        public string ProductIdentifier
        {
            get { return BdsHost.ProductIdentifier; }
        }

        public string BinDirectory
        {
            get { return host.BinDirectory + Path.DirectorySeparatorChar; }
        }

        public string BaseRegistryKey
        {
            get { return BdsHost.BaseRegistryKey; }
        }

        public event BeforeCompileHandler BeforeCompile;
        public event AfterCompileHandler AfterCompile;
        public event FileNotificationHandler FileNotification;

        /// <summary>False when a plug-in canceled the compile.</summary>
        internal bool RaiseBeforeCompile(Project project)
        {
            BeforeCompileArgs args = new BeforeCompileArgs { Project = project };
            BeforeCompileHandler handler = BeforeCompile;
            if (handler != null)
                handler(this, args);
            return !args.Cancel;
        }

        internal void RaiseAfterCompile(bool succeeded)
        {
            AfterCompileHandler handler = AfterCompile;
            if (handler != null)
                handler(this, new AfterCompileArgs { Succeeded = succeeded });
        }

        internal void RaiseFileNotification(OTAFileNotification code, string fileName)
        {
            FileNotificationHandler handler = FileNotification;
            if (handler != null)
                handler(this, new FileNotificationEventArgs { NotifyCode = code, FileName = fileName });
        }

        // IOTASplashScreenService and IOTAAboutBoxService: the entries go to the status line.
        public void AddPluginBitmap(string caption, IntPtr bitmap, bool isUnregistered, string licenseStatus, string skuName)
        {
            // The bitmap and the isUnregistered flag are ignored here, while RAD Studio shows the
            // bitmap on its splash screen.
            host.Message("Splash screen: " + caption + " " + skuName + " (" + licenseStatus + ")");
        }

        public int AddPluginInfo(string title, string description, IntPtr image, bool isUnregistered, string licenseStatus, string skuName)
        {
            host.Message("About box: " + title + " " + skuName + " (" + licenseStatus + ")");
            return ++aboutBoxEntries;
        }

        /// <summary>
        /// This stub has an empty body, so the entry is never taken off. RAD Studio removes the
        /// about box entry at that index.
        /// </summary>
        public void RemoveProductInfo(int index)
        {
        }

        // IOTAUIService
        public IWin32Window GetDialogOwnerWindow()
        {
            return host.Window;
        }

        public DialogResult ShowDialog(Form form)
        {
            DialogResult result = DialogResult.None;
            host.OnIdeThread(delegate { result = form.ShowDialog(host.Window); });
            return result;
        }

        // IOTAModuleServices
        public IOTAModule OpenModule(string fileName)
        {
            return host.OpenFile(fileName);
        }

        public IOTAModule CurrentModule
        {
            get { return host.CurrentModule; }
        }

        public IOTAProjectGroup MainProjectGroup
        {
            get { return host.Group; }
        }

        public IOTAProject ActiveProject
        {
            get { return host.ActiveProject; }
        }

        public bool SaveAll()
        {
            host.SaveAll();
            return true;
        }

        // IOTAWizardService
        public int AddWizard(IOTAWizard wizard)
        {
            Wizards.Add(wizard);
            return Wizards.Count - 1;
        }

        // IOTAIdleNotifier
        public event EventHandler Idle;

        internal void RaiseIdle()
        {
            EventHandler handler = Idle;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        // IOTAActionService
        public bool OpenFile(string fileName)
        {
            return host.OpenFile(fileName) != null;
        }
    }
}
