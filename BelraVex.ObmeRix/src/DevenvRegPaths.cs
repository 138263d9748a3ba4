namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Сттрок с путями к разделам реестра, соответствующим SKU Visual Studio.
    /// </summary>
    public class DevenvRegPaths
    {
        /// <summary>
        /// The Wow6432Node paths point into the 32-bit registry view seen from 64-bit Windows.
        /// </summary>
        public const string VisualStudio2005 = @"HKEY_LOCAL_MACHINE\Software\Wow6432Node\Microsoft\VisualStudio\8.0";
        public const string VisualStudio2008 = @"HKEY_LOCAL_MACHINE\Software\Wow6432Node\Microsoft\VisualStudio\9.0";
        public const string VisualStudio2010 = @"HKEY_LOCAL_MACHINE\Software\Wow6432Node\Microsoft\VisualStudio\10.0";
    }
}
