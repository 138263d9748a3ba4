// Stand-in for the Visual Studio managed package framework (Microsoft.VisualStudio.Shell.15.0).
// The real assembly needs WPF at run time (Package.SetSite, DialogPage's constructor), which Mono
// lacks, so this assembly takes its place with only the members the ObmeRix package calls.

using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// A page of the shell's Options dialog. Its public properties are what the dialog shows and edits
    /// (in a PropertyGrid). The dialog drives the page through Activate, Deactivate, Apply and Close,
    /// which raise the matching On... methods that pages override.
    /// </summary>
    public class DialogPage : Component
    {
        /// <summary>What the Options dialog does after OnApply.</summary>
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

        #region Storage
        // This stand-in keeps no settings store of its own: every page of the package overrides these
        // four methods and keeps its values elsewhere (SettingsManager).

        /// <summary>Writes the page's values to the settings store.</summary>
        public virtual void SaveSettingsToStorage()
        {
        }

        /// <summary>Reads the page's values from the settings store.</summary>
        public virtual void LoadSettingsFromStorage()
        {
        }

        /// <summary>Writes the page's values for an exported settings file.</summary>
        public virtual void SaveSettingsToXml(IVsSettingsWriter writer)
        {
        }

        /// <summary>Reads the page's values from an imported settings file.</summary>
        public virtual void LoadSettingsFromXml(IVsSettingsReader reader)
        {
        }
        #endregion

        #region Events of the Options dialog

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
        #endregion

        #region Called by the shell's Options dialog
        // The real page is driven by the window messages of its property sheet; the host's Options
        // dialog calls these instead.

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
        #endregion
    }
}
