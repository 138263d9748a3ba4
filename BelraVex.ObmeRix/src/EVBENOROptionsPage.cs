/*
 * Option pages display as the name their GetPageName override returns.
 */
namespace BelraVex.ObmeRix
{
    public abstract partial class EVBENOROptionsPage
    {
        protected abstract string GetPageName();

        public override string ToString()
        {
            return GetPageName();
        }
    }
}
