using Microsoft.VisualStudio.Shell;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// In Visual Studio the pages are tool option pages, shown and stored by DialogPage.
    /// </summary>
    public abstract partial class EVBENOROptionsPage : DialogPage
    {
    }
}
