// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for Visual Studio's
// window frames (IVsWindowFrame) around tool windows, documents and the Output window. The frame
// does what the package asks (Show, Hide, IsOnScreen, properties) through the host window and
// tells the view helper the package set (VSFPROPID_ViewHelper) when it is shown, hidden or closed.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    /// A frame; the host window gives it its placement through the three delegates, and calls
    /// NotifyShow/NotifyClose when the user shows, hides or closes what the frame holds.
    /// </summary>
    public class WindowFrame : IVsWindowFrame
    {
        private readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        private readonly DevenvHost host;
        private readonly Guid persistenceSlot;

        public WindowFrame(DevenvHost host, string caption, Guid persistenceSlot)
        {
            this.host = host;
            this.persistenceSlot = persistenceSlot;
            properties[(int)__VSFPROPID.VSFPROPID_Caption] = caption ?? string.Empty;
        }

        /// <summary>The pane object (ToolWindowPane) for a tool window, else null.</summary>
        public object Pane { get; set; }

        /// <summary>Placement, set by the host window: show (activate), hide, is it on screen.</summary>
        public Action ShowAction { get; set; }

        public Action HideAction { get; set; }

        public Func<bool> OnScreen { get; set; }

        /// <summary>Raised (on the UI thread) when the caption changes.</summary>
        public event EventHandler CaptionChanged;

        public string Caption
        {
            get { return Convert.ToString(properties[(int)__VSFPROPID.VSFPROPID_Caption]); }
        }

        /// <summary>Tells the view helper the frame was shown, hidden, activated, … (__FRAMESHOW).</summary>
        public void NotifyShow(__FRAMESHOW how)
        {
            Notify(notify => notify.OnShow((int)how));
        }

        /// <summary>Tells the view helper the user closed the frame.</summary>
        public void NotifyClose()
        {
            uint options = 0;
            Notify(notify => notify.OnClose(ref options));
        }

        public int Show()
        {
            host.OnUi(() =>
            {
                if (ShowAction != null)
                    ShowAction();
            });
            return VSConstants.S_OK;
        }

        public int ShowNoActivate()
        {
            return Show();
        }

        public int Hide()
        {
            host.OnUi(() =>
            {
                if (HideAction != null)
                    HideAction();
            });
            return VSConstants.S_OK;
        }

        public int IsVisible()
        {
            int onScreen;
            IsOnScreen(out onScreen);
            return onScreen == 1 ? VSConstants.S_OK : VSConstants.S_FALSE;
        }

        public int IsOnScreen(out int pfOnScreen)
        {
            pfOnScreen = host.OnUi(() => OnScreen != null && OnScreen()) ? 1 : 0;
            return VSConstants.S_OK;
        }

        public int CloseFrame(uint grfSaveOptions)
        {
            int hr = Hide();
            NotifyClose();
            return hr;
        }

        public int GetProperty(int propid, out object pvar)
        {
            lock (properties)
            {
                if (properties.TryGetValue(propid, out pvar))
                    return VSConstants.S_OK;
            }

            if (propid == (int)__VSFPROPID.VSFPROPID_DocView || propid == (int)__VSFPROPID.VSFPROPID_ExtWindowObject)
            {
                pvar = Pane;
                return Pane == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
            }

            pvar = null;
            return VSConstants.E_NOTIMPL;
        }

        public int SetProperty(int propid, object var)
        {
            lock (properties)
                properties[propid] = var;

            if (propid == (int)__VSFPROPID.VSFPROPID_Caption)
            {
                host.OnUiLater(() =>
                {
                    EventHandler handler = CaptionChanged;
                    if (handler != null)
                        handler(this, EventArgs.Empty);
                });
            }

            return VSConstants.S_OK;
        }

        public int GetGuidProperty(int propid, out Guid pguid)
        {
            pguid = propid == (int)__VSFPROPID.VSFPROPID_GuidPersistenceSlot ? persistenceSlot : Guid.Empty;
            return pguid == Guid.Empty ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
        }

        public int SetGuidProperty(int propid, ref Guid rguid)
        {
            return VSConstants.S_OK;
        }

        public int GetFramePos(VSSETFRAMEPOS[] pdwSFP, out Guid pguidRelativeTo, out int px, out int py, out int pcx, out int pcy)
        {
            pguidRelativeTo = Guid.Empty;
            px = py = pcx = pcy = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int SetFramePos(VSSETFRAMEPOS dwSFP, ref Guid rguidRelativeTo, int x, int y, int cx, int cy)
        {
            return VSConstants.S_OK;
        }

        public int QueryViewInterface(ref Guid riid, out IntPtr ppv)
        {
            ppv = IntPtr.Zero;
            return VSConstants.E_NOINTERFACE;
        }

        /// <summary>Calls the view helper (the package's IVsWindowFrameNotify3), if it has one.</summary>
        private void Notify(Func<IVsWindowFrameNotify3, int> call)
        {
            object helper;
            lock (properties)
                properties.TryGetValue((int)__VSFPROPID.VSFPROPID_ViewHelper, out helper);

            IVsWindowFrameNotify3 notify = helper as IVsWindowFrameNotify3;
            if (notify == null)
                return;

            try
            {
                call(notify);
            }
            catch (Exception e)
            {
                host.LogException("frame notification", e);
            }
        }
    }
}
