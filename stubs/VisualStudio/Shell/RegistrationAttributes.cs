// Stand-in for the Visual Studio managed package framework (Microsoft.VisualStudio.Shell.15.0).
// The real assembly needs WPF at run time (Package.SetSite, DialogPage's constructor), which Mono
// lacks, so this assembly takes its place with only the members the ObmeRix package calls.
//
// The registration attributes of a package class. The real ones write registry keys at install time;
// here they only keep their data in public properties, which the shell stand-in reads by reflection
// (Type.GetCustomAttributes) when it loads the package.

using System;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>Marks the class as a package the shell can load.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class PackageRegistrationAttribute : Attribute
    {
        /// <summary>The package's resources (strings, bitmaps) are managed resources only.</summary>
        public bool UseManagedResourcesOnly { get; set; }
    }

    /// <summary>The registry root of the Visual Studio version the package registers with.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DefaultRegistryRootAttribute : Attribute
    {
        public DefaultRegistryRootAttribute(string root)
        {
            Root = root;
        }

        public string Root { get; private set; }
    }

    /// <summary>The package's command table: its resource id and version.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ProvideMenuResourceAttribute : Attribute
    {
        public ProvideMenuResourceAttribute(short resourceID, int version)
        {
            ResourceID = resourceID;
            Version = version;
        }

        public short ResourceID { get; private set; }

        public int Version { get; private set; }
    }

    /// <summary>A page of the Options dialog: its type, and its category and page names.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ProvideOptionPageAttribute : Attribute
    {
        public ProvideOptionPageAttribute(Type pageType, string categoryName, string pageName,
            short categoryResourceID, short pageNameResourceID, bool supportsAutomation)
        {
            PageType = pageType;
            CategoryName = categoryName;
            PageName = pageName;
            CategoryResourceID = categoryResourceID;
            PageNameResourceID = pageNameResourceID;
            SupportsAutomation = supportsAutomation;
        }

        /// <summary>The DialogPage type; Package.GetDialogPage(PageType) gives the page.</summary>
        public Type PageType { get; private set; }

        public string CategoryName { get; private set; }

        public string PageName { get; private set; }

        /// <summary>Resource id of the localized category name.</summary>
        public short CategoryResourceID { get; private set; }

        /// <summary>Resource id of the localized page name.</summary>
        public short PageNameResourceID { get; private set; }

        public bool SupportsAutomation { get; private set; }
    }

    /// <summary>A tool window the package provides, and where the shell first places it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ProvideToolWindowAttribute : Attribute
    {
        public ProvideToolWindowAttribute(Type toolType)
        {
            ToolType = toolType;
        }

        /// <summary>The ToolWindowPane type; its GUID is the window's persistence slot.</summary>
        public Type ToolType { get; private set; }

        public ToolWindowOrientation Orientation { get; set; }

        public VsDockStyle Style { get; set; }

        /// <summary>GUID (string) of the window this one is docked or tabbed with.</summary>
        public string Window { get; set; }

        /// <summary>The window is not reopened when the shell starts again.</summary>
        public bool Transient { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int PositionX { get; set; }

        public int PositionY { get; set; }
    }

    /// <summary>Load the package as soon as the given UI context becomes active.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ProvideAutoLoadAttribute : Attribute
    {
        public ProvideAutoLoadAttribute(string cmdUiContextGuid)
        {
            LoadGuid = new Guid(cmdUiContextGuid);
        }

        public Guid LoadGuid { get; private set; }
    }

    /// <summary>The product entry of the package in the shell's About box.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class InstalledProductRegistrationAttribute : Attribute
    {
        /// <param name="useInterface">The package gives the entry through IVsInstalledProduct.</param>
        /// <param name="productName">Name, or "#id" of a resource string.</param>
        /// <param name="productDetails">Details, or "#id" of a resource string.</param>
        public InstalledProductRegistrationAttribute(bool useInterface, string productName,
            string productDetails, string productId)
        {
            UseInterface = useInterface;
            ProductName = productName;
            ProductDetails = productDetails;
            ProductId = productId;
        }

        public bool UseInterface { get; private set; }

        public string ProductName { get; private set; }

        public string ProductDetails { get; private set; }

        public string ProductId { get; private set; }

        public int IconResourceID { get; set; }
    }

    /// <summary>The package load key: the edition, product and company it was issued for.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ProvideLoadKeyAttribute : Attribute
    {
        public ProvideLoadKeyAttribute(string minimumEdition, string productVersion, string productName,
            string companyName, short resourceId)
        {
            MinimumEdition = minimumEdition;
            ProductVersion = productVersion;
            ProductName = productName;
            CompanyName = companyName;
            ResourceId = resourceId;
        }

        public string MinimumEdition { get; private set; }

        public string ProductVersion { get; private set; }

        public string ProductName { get; private set; }

        public string CompanyName { get; private set; }

        /// <summary>Resource id of the load key string.</summary>
        public short ResourceId { get; private set; }
    }
}
