using System;
using System.ComponentModel;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// In RAD Studio the pages are shown by the plug-in's own OptionsDialog, which edits a page's
    /// public properties in a PropertyGrid and drives the page through Activate, Deactivate, Apply
    /// and Close. Those raise the On... methods the pages override, as Visual Studio's DialogPage
    /// does there; the values themselves live in SettingsManager.
    /// </summary>
    public abstract partial class EVBENOROptionsPage
    {
        /// <summary>What the dialog does after OnApply.</summary>
        public enum ApplyKind
        {
            /// <summary>The changes are accepted.</summary>
            Apply,
            /// <summary>The changes are refused and the dialog stays open on this page.</summary>
            Cancel
        }

        /// <summary>Passed to OnApply; a page sets ApplyBehavior to refuse the changes.</summary>
        protected class PageApplyEventArgs : EventArgs
        {
            public PageApplyEventArgs()
            {
                ApplyBehavior = ApplyKind.Apply;
            }

            public ApplyKind ApplyBehavior { get; set; }
        }

        public virtual void SaveSettingsToStorage()
        {
        }

        public virtual void LoadSettingsFromStorage()
        {
        }

        /// <summary>The page is about to be shown; setting Cancel keeps it hidden.</summary>
        protected virtual void OnActivate(CancelEventArgs e)
        {
        }

        /// <summary>The page is about to be left; setting Cancel keeps the dialog on it.</summary>
        protected virtual void OnDeactivate(CancelEventArgs e)
        {
        }

        /// <summary>OK was pressed: the page's values are saved unless ApplyBehavior refuses them.</summary>
        protected virtual void OnApply(PageApplyEventArgs e)
        {
            if (e.ApplyBehavior == ApplyKind.Apply)
                SaveSettingsToStorage();
        }

        /// <summary>The dialog closed: values that were not applied are dropped by reading the store again.</summary>
        protected virtual void OnClosed(EventArgs e)
        {
            LoadSettingsFromStorage();
        }

        /// <summary>Raises OnActivate; false if the page refused to be shown.</summary>
        public bool Activate()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnActivate(e);
            return !e.Cancel;
        }

        /// <summary>Raises OnDeactivate; false if the page refused to be left.</summary>
        public bool Deactivate()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnDeactivate(e);
            return !e.Cancel;
        }

        /// <summary>Raises OnApply; anything but ApplyKind.Apply means the dialog must stay open.</summary>
        public ApplyKind Apply()
        {
            PageApplyEventArgs e = new PageApplyEventArgs();
            OnApply(e);
            return e.ApplyBehavior;
        }

        /// <summary>Raises OnClosed, after OK or Cancel.</summary>
        public void Close()
        {
            OnClosed(EventArgs.Empty);
        }
    }
}
