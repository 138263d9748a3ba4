using Microsoft.VisualStudio.Shell;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// ToString returns the page name, so lists of pages display it.
    /// </summary>
    public abstract class EVBENOROptionsPage : DialogPage
    {
        protected abstract string GetPageName();

        public override string ToString()
        {
            return GetPageName();
        }
    }
}
