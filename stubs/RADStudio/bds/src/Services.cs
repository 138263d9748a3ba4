// Stand-in for RAD Studio (bds.exe): the IDE services behind Borland.Studio.ToolsAPI.BorlandIDE,
// each a small class over the BdsHost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Borland.Studio.ToolsAPI;

namespace RadStudioStandIn
{
    /// <summary>An entry a plug-in put on the splash screen or in the about box.</summary>
    public class PluginInfo
    {
        public string Title;
        public string Description;
        public bool IsUnregistered;
        public string LicenseStatus;
        public string SkuName;

        public override string ToString()
        {
            return Title + " " + SkuName + " (" + LicenseStatus + ")" + (string.IsNullOrEmpty(Description) ? string.Empty : ": " + Description);
        }
    }

    internal class OTAService : IOTAService
    {
        private readonly BdsHost host;

        public OTAService(BdsHost host)
        {
            this.host = host;
        }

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

        internal bool RaiseBeforeCompile(Project project)
        {
            BeforeCompileArgs args = new BeforeCompileArgs(project, false);
            BeforeCompileHandler handler = BeforeCompile;
            if (handler != null)
                handler(this, args);
            return !args.Cancel;
        }

        internal void RaiseAfterCompile(bool succeeded)
        {
            AfterCompileHandler handler = AfterCompile;
            if (handler != null)
                handler(this, new AfterCompileArgs(succeeded, false));
        }

        internal void RaiseFileNotification(OTAFileNotification code, string fileName)
        {
            FileNotificationHandler handler = FileNotification;
            if (handler != null)
                handler(this, new FileNotificationEventArgs(code, fileName));
        }
    }

    internal class SplashScreenService : IOTASplashScreenService
    {
        private readonly BdsHost host;

        public SplashScreenService(BdsHost host)
        {
            this.host = host;
        }

        public void AddPluginBitmap(string caption, IntPtr bitmap, bool isUnregistered, string licenseStatus, string skuName)
        {
            PluginInfo info = new PluginInfo { Title = caption, IsUnregistered = isUnregistered, LicenseStatus = licenseStatus, SkuName = skuName };
            lock (host.SplashEntries)
                host.SplashEntries.Add(info);
            host.Message("Splash screen: " + info);
        }
    }

    internal class UIService : IOTAUIService
    {
        private readonly BdsHost host;

        public UIService(BdsHost host)
        {
            this.host = host;
        }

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
    }

    internal class ModuleServices : IOTAModuleServices
    {
        private readonly BdsHost host;

        public ModuleServices(BdsHost host)
        {
            this.host = host;
        }

        public IOTAModule OpenModule(string fileName)
        {
            return host.OpenModule(fileName);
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
    }

    internal class WizardService : IOTAWizardService
    {
        private readonly BdsHost host;

        public WizardService(BdsHost host)
        {
            this.host = host;
        }

        public int AddWizard(IOTAWizard wizard)
        {
            lock (host.Wizards)
            {
                host.Wizards.Add(wizard);
                host.Message("Wizard added: " + wizard.IDString + " (" + wizard.Name + ")");
                return host.Wizards.Count - 1;
            }
        }
    }

    internal class AboutBoxService : IOTAAboutBoxService
    {
        private readonly BdsHost host;
        private int nextIndex = 1;

        public AboutBoxService(BdsHost host)
        {
            this.host = host;
        }

        public int AddPluginInfo(string title, string description, IntPtr image, bool isUnregistered, string licenseStatus, string skuName)
        {
            lock (host.AboutBoxEntries)
            {
                int index = nextIndex++;
                host.AboutBoxEntries[index] = new PluginInfo { Title = title, Description = description, IsUnregistered = isUnregistered, LicenseStatus = licenseStatus, SkuName = skuName };
                return index;
            }
        }

        public void RemoveProductInfo(int index)
        {
            lock (host.AboutBoxEntries)
                host.AboutBoxEntries.Remove(index);
        }
    }

    internal class IdleNotifier : IOTAIdleNotifier
    {
        public event EventHandler Idle;

        internal void RaiseIdle()
        {
            EventHandler handler = Idle;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    internal class ActionService : IOTAActionService
    {
        private readonly BdsHost host;

        public ActionService(BdsHost host)
        {
            this.host = host;
        }

        public bool OpenFile(string fileName)
        {
            return host.OpenModule(fileName) != null;
        }
    }
}
