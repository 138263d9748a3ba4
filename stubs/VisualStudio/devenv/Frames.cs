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
        private readonly Dictionary<int, Guid> guidProperties = new Dictionary<int, Guid>();
        private readonly DevenvHost host;

        public WindowFrame(DevenvHost host, string caption, Guid persistenceSlot)
        {
            this.host = host;
            PersistenceSlot = persistenceSlot;
            properties[(int)__VSFPROPID.VSFPROPID_Caption] = caption ?? string.Empty;
        }

        /// <summary>The GUID the frame was made for (the pane type's, or the Output window's).</summary>
        public Guid PersistenceSlot { get; private set; }

        /// <summary>The pane object (ToolWindowPane) for a tool window, else null.</summary>
        public object Pane { get; set; }

        /// <summary>The WinForms control the frame shows.</summary>
        public System.Windows.Forms.Control Control { get; set; }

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

        public object ViewHelper
        {
            get
            {
                object helper;
                properties.TryGetValue((int)__VSFPROPID.VSFPROPID_ViewHelper, out helper);
                return helper;
            }
        }

        /// <summary>Tells the view helper the frame was shown, hidden, activated, … (__FRAMESHOW).</summary>
        public void NotifyShow(__FRAMESHOW how)
        {
            try
            {
                IVsWindowFrameNotify3 notify3 = ViewHelper as IVsWindowFrameNotify3;
                if (notify3 != null)
                {
                    notify3.OnShow((int)how);
                    return;
                }

                IVsWindowFrameNotify notify = ViewHelper as IVsWindowFrameNotify;
                if (notify != null)
                    notify.OnShow((int)how);
            }
            catch (Exception e)
            {
                host.LogException("frame notification", e);
            }
        }

        /// <summary>Tells the view helper the user closed the frame.</summary>
        public void NotifyClose()
        {
            try
            {
                uint options = 0;
                IVsWindowFrameNotify3 notify3 = ViewHelper as IVsWindowFrameNotify3;
                if (notify3 != null)
                    notify3.OnClose(ref options);
                else
                    NotifyShow(__FRAMESHOW.FRAMESHOW_WinClosed);
            }
            catch (Exception e)
            {
                host.LogException("frame notification", e);
            }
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
            bool visible = host.OnUi(() => OnScreen != null && OnScreen());
            return visible ? VSConstants.S_OK : VSConstants.S_FALSE;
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
            if (propid == (int)__VSFPROPID.VSFPROPID_GuidPersistenceSlot)
            {
                pguid = PersistenceSlot;
                return VSConstants.S_OK;
            }

            lock (guidProperties)
            {
                if (guidProperties.TryGetValue(propid, out pguid))
                    return VSConstants.S_OK;
            }

            pguid = Guid.Empty;
            return VSConstants.E_NOTIMPL;
        }

        public int SetGuidProperty(int propid, ref Guid rguid)
        {
            lock (guidProperties)
                guidProperties[propid] = rguid;
            return VSConstants.S_OK;
        }

        public int GetFramePos(VSSETFRAMEPOS[] pdwSFP, out Guid pguidRelativeTo, out int px, out int py, out int pcx, out int pcy)
        {
            pguidRelativeTo = Guid.Empty;
            System.Drawing.Rectangle bounds = host.OnUi(() => Control == null ? System.Drawing.Rectangle.Empty : Control.Bounds);
            px = bounds.X;
            py = bounds.Y;
            pcx = bounds.Width;
            pcy = bounds.Height;
            return VSConstants.S_OK;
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
    }
}
