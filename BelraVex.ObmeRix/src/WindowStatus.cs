using System;
using System.Diagnostics;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// View helper of a tool window frame (VSFPROPID_ViewHelper): the frame reports being shown,
    /// hidden, moved, resized, docked and closed here, and each report raises StatusChange, on
    /// which the window's control repaints. Changes of visibility are also written as status
    /// lines to the output pane given to the constructor.
    /// The error list's instance, told apart by its pane, which is named after the application,
    /// also keeps ProcessingEngine.EVBENORWindowIsVisible up to date; when that window comes into
    /// view after new messages had marked its caption and icon, it puts back the plain ones.
    /// </summary>
    public class WindowStatus : IVsWindowFrameNotify3
    {
        private readonly IVsOutputWindowPane outputPane;
        private readonly string paneName = "Window";
        private readonly bool isErrorList;
        private bool visible;

        public event EventHandler<EventArgs> StatusChange;

        public WindowStatus(IVsOutputWindowPane outputPane)
        {
            this.outputPane = outputPane;
            try
            {
                string name = null;
                if (outputPane != null && ErrorHandler.Succeeded(outputPane.GetName(ref name)) && name != null)
                {
                    paneName = name;
                    isErrorList = name == Utility.GetAppName();
                }
            }
            catch (Exception e)
            {
                TraceGuard.TraceMessage("WindowStatus: output pane name not read: " + e.Message, TraceEventType.Warning);
            }
        }

        public int OnShow(int fShow)
        {
            switch ((__FRAMESHOW)fShow)
            {
                case __FRAMESHOW.FRAMESHOW_WinShown:
                case __FRAMESHOW.FRAMESHOW_TabActivated:
                case __FRAMESHOW.FRAMESHOW_WinRestored:
                case __FRAMESHOW.FRAMESHOW_WinMaximized:
                case __FRAMESHOW.FRAMESHOW_AutoHideSlideBegin:
                    SetVisible(true);
                    break;
                case __FRAMESHOW.FRAMESHOW_WinHidden:
                case __FRAMESHOW.FRAMESHOW_TabDeactivated:
                case __FRAMESHOW.FRAMESHOW_WinMinimized:
                case __FRAMESHOW.FRAMESHOW_WinClosed:
                case __FRAMESHOW.FRAMESHOW_DestroyMultInst:
                    SetVisible(false);
                    break;
            }
            OnStatusChange();
            return VSConstants.S_OK;
        }

        public int OnMove(int x, int y, int w, int h)
        {
            OnStatusChange();
            return VSConstants.S_OK;
        }

        public int OnSize(int x, int y, int w, int h)
        {
            OnStatusChange();
            return VSConstants.S_OK;
        }

        public int OnDockableChange(int fDockable, int x, int y, int w, int h)
        {
            OnStatusChange();
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The save options are left as they are: the windows hold nothing to save.
        /// </summary>
        public int OnClose(ref uint pgrfSaveOptions)
        {
            SetVisible(false);
            OnStatusChange();
            return VSConstants.S_OK;
        }

        private void SetVisible(bool nowVisible)
        {
            if (nowVisible == visible)
                return;
            visible = nowVisible;
            if (outputPane != null)
                outputPane.OutputString(paneName + (nowVisible ? " shown" : " hidden") + Environment.NewLine);
            if (!isErrorList)
                return;
            ProcessingEngine.EVBENORWindowIsVisible = nowVisible;
            // The window now shows the messages, so the "new messages" caption and icon set by
            // APIWrapper.UpdateEVBENORWindowPaneTitleAndIconForNewMessages give way to the plain
            // caption and icon 9 that an incremental run starts with.
            if (nowVisible && ProcessingEngine.HasNewMessages && ObmeRix.EVBENORErrorList_pane != null)
            {
                ProcessingEngine.HasNewMessages = false;
                ObmeRix.EVBENORErrorList_pane.Caption = ObmeRix.EVBENORErrorList_pane.NominalCaption;
                ObmeRix.EVBENORErrorList_pane.BitmapIndex = 9;
            }
        }

        private void OnStatusChange()
        {
            EventHandler<EventArgs> handler = StatusChange;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
