using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace BelraVex.ObmeRix
{
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    public class ResourcesBDS
    {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal ResourcesBDS()
        {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("BelraVex.ObmeRix.ResourcesBDS", typeof(ResourcesBDS).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        public static string AboutInfo
        {
            get
            {
                return ResourceManager.GetString("AboutInfo", resourceCulture);
            }
        }
        
        public static string BuildCanceled
        {
            get
            {
                return ResourceManager.GetString("BuildCanceled", resourceCulture);
            }
        }
        
        public static string CurrentFileNotInProject
        {
            get
            {
                return ResourceManager.GetString("CurrentFileNotInProject", resourceCulture);
            }
        }
        
        public static string FileOpeningCancel
        {
            get
            {
                return ResourceManager.GetString("FileOpeningCancel", resourceCulture);
            }
        }
        
        public static string IncorrectProjectGroup
        {
            get
            {
                return ResourceManager.GetString("IncorrectProjectGroup", resourceCulture);
            }
        }
        
        public static string MenuItemCheckUpdatesDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemCheckUpdatesDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemCheckUpdatesInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemCheckUpdatesInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemExportConfigDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemExportConfigDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemExportConfigInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemExportConfigInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemHelpRootDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemHelpRootDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemHelpRootInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemHelpRootInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemImportConfigDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemImportConfigDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemImportConfigInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemImportConfigInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemLoadDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemLoadDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemLoadInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemLoadInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemOmniSampleDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemOmniSampleDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemOmniSampleInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemOmniSampleInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemOnlineDocsDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemOnlineDocsDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemOnlineDocsInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemOnlineDocsInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemPDFDocsDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemPDFDocsDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemPDFDocsInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemPDFDocsInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORCheckCurrentFileDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORCheckCurrentFileDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORCheckCurrentFileInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORCheckCurrentFileInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORCheckProjectDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORCheckProjectDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORCheckProjectGroupDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORCheckProjectGroupDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORCheckProjectGroupInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORCheckProjectGroupInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORCheckProjectInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORCheckProjectInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORIncrementalSwitchDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORIncrementalSwitchDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORIncrementalSwitchInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORIncrementalSwitchInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENOROptionsDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENOROptionsDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENOROptionsInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENOROptionsInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORRootInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORRootInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORShowSearchWindowDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORShowSearchWindowDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemEVBENORShowSearchWindowInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemEVBENORShowSearchWindowInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemRegistrationDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemRegistrationDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemRegistrationInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemRegistrationInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemRequestDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemRequestDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemRequestInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemRequestInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemResetConfigDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemResetConfigDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemResetConfigInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemResetConfigInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemResetErrorsDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemResetErrorsDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemResetErrorsInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemResetErrorsInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemRevEngDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemRevEngDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemRevEngInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemRevEngInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemSaveCurrentDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemSaveCurrentDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemSaveCurrentInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemSaveCurrentInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemSaveDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemSaveDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemSaveInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemSaveInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemSaveLoadRootDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemSaveLoadRootDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemSaveLoadRootInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemSaveLoadRootInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemShowEVBENORToolWindowDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemShowEVBENORToolWindowDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemShowEVBENORToolWindowInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemShowEVBENORToolWindowInternalName", resourceCulture);
            }
        }
        
        public static string MenuItemTempIncremSwchDisplayName
        {
            get
            {
                return ResourceManager.GetString("MenuItemTempIncremSwchDisplayName", resourceCulture);
            }
        }
        
        public static string MenuItemTempIncremSwchInternalName
        {
            get
            {
                return ResourceManager.GetString("MenuItemTempIncremSwchInternalName", resourceCulture);
            }
        }
        
        public static string NoActiveProject
        {
            get
            {
                return ResourceManager.GetString("NoActiveProject", resourceCulture);
            }
        }
        
        public static string NoProjectGroup
        {
            get
            {
                return ResourceManager.GetString("NoProjectGroup", resourceCulture);
            }
        }
        
        public static Icon Package
        {
            get
            {
                object obj = ResourceManager.GetObject("Package", resourceCulture);
                return ((Icon)(obj));
            }
        }
        
        public static string PlatformNotSupported
        {
            get
            {
                return ResourceManager.GetString("PlatformNotSupported", resourceCulture);
            }
        }
        
        public static string ProjectGroupNotFound
        {
            get
            {
                return ResourceManager.GetString("ProjectGroupNotFound", resourceCulture);
            }
        }
        
        public static string ProjectModificationsDetected
        {
            get
            {
                return ResourceManager.GetString("ProjectModificationsDetected", resourceCulture);
            }
        }
        
        public static Bitmap evbenor_icon
        {
            get
            {
                object obj = ResourceManager.GetObject("evbenor_icon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        public static string WizardName
        {
            get
            {
                return ResourceManager.GetString("WizardName", resourceCulture);
            }
        }
    }
}
