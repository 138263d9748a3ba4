/*
 * Exposes a second group of analyzer options as properties that read and write fields of the
 * shared SettingsManager.Instance.Settings object directly. This group covers false-alarm marking,
 * the analysis timeout and the log dialog folder. Setters change that shared object immediately,
 * OnApply saves it through SettingsManager and refreshes the error list pane's options panel when
 * the pane exists, and OnClosed calls Load. The base storage and XML hooks are overridden with
 * empty bodies, which leaves those SettingsManager calls as the page's only persistence path.
 */
using System;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Resources;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BelraVex.ObmeRix
{
    [Guid("A0CD9204-4816-48A4-AA42-C49F6E27A4F9")]
    public class OptionsPageCustomersSpecific : EVBENOROptionsPage
    {
        protected override string GetPageName()
        {
            return "Customers Specific Settings";
        }

        /// <summary>
        /// Each property passes through to its Settings field with no checks, and the Description
        /// text is the help a property grid shows for it.
        /// </summary>
        [Description("EVBENOR-Studio will save source code file after False Alarm mark. If you work on network drive you can disable it to gain speed-up.")]
        public bool SaveFileAfterFalseAlarmMark
        {
            get { return SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm; }
            set { SettingsManager.Instance.Settings.SaveAfterEachMarkAsFalseAlarm = value; }
        }

        [Description("Abort diagnostics of current file if it has been analyzed more time then specified. Avoid changing this option before consulting with documentation.")]
        public AnalysisTimeout AnalysisTimeout
        {
            get { return SettingsManager.Instance.Settings.AnalysisTimeout; }
            set { SettingsManager.Instance.Settings.AnalysisTimeout = value; }
        }
        /// <summary>
        /// The inner braces in both accessors have no effect, so the property reads and writes
        /// UseSolutionFolderAsInitial exactly like the others.
        /// </summary>
        [Description("Save\\Load log dialogs will use the folder containing current solution as ther initial directory. Changing this option will make the dialogs remember the last selected folder.")]
        public bool UseSolutionFolderAsInitial
        {
            get
            {
                {
                    return SettingsManager.Instance.Settings.UseSolutionFolderAsInitial;
                }
            }
            set
            {
                {
                    SettingsManager.Instance.Settings.UseSolutionFolderAsInitial = value;
                }
            }
        }

        /// <summary>
        /// Assignment stores the array reference itself, so Settings holds the same array the
        /// caller passed. This setter does not expand %name% variables or %PVSMESSAGE%.
        /// </summary>
        [Description("When using 'Mark as False Alarm' function, EVBENOR-Studio can insert a comment (single or multi line) into your code on the line preceding the line with a diagnostic message being marked." +
            " You can also use system environmental variables (%name%) inside the comment's body. %PVSMESSAGE% variable can be used to insert the text of the diagnostic message itself into the comment.")]
        public string[] FalseAlarmComment
        {
            get { return SettingsManager.Instance.Settings.FalseAlarmComment; }
            set 
            { 
                SettingsManager.Instance.Settings.FalseAlarmComment = value;
            }
        }

        #region Default Saving and Loading
        public override void SaveSettingsToStorage()
        {
            // Do nothing since we don't want to use the basic Save/Load page methods.
        }

        public override void LoadSettingsFromStorage()
        {
            // Do nothing since we don't want to use the basic Save/Load page methods.
        }

        public override void SaveSettingsToXml(IVsSettingsWriter writer)
        {
            // Do nothing since we don't want to use the basic Save/Load page methods.

        }

        /// <summary>
        /// Left empty, so the inherited XML import is skipped and this page changes settings only
        /// through its setters and SettingsManager.
        /// </summary>
        public override void LoadSettingsFromXml(IVsSettingsReader reader)
        {
        }
        #endregion

        #region Overriding OnApply, OnDeactivate, OnClosed, OnActivate
        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            base.OnActivate(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Calls Load on SettingsManager when the page closes, matching the Save in OnApply;
            // edits already sit in the shared Settings object because the setters wrote them
            // there.
            SettingsManager.Instance.Load(String.Empty);
        }

        /// <summary>
        /// Empty and without a base call, so no base deactivation logic runs and e.Cancel is never
        /// set.
        /// </summary>
        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
        }

        protected override void OnApply(PageApplyEventArgs e)
        {
            // Saves before refreshing so the panel is refreshed after storage. The null check
            // covers the case where the error list pane does not exist, and base.OnApply is not
            // called.
            SettingsManager.Instance.Save(String.Empty);
            if (ObmeRix.EVBENORErrorList_pane != null)
            {
                ObmeRix.EVBENORErrorList_pane.control.RefreshOptionsPanel();
            }
        }
        #endregion
    }
}
