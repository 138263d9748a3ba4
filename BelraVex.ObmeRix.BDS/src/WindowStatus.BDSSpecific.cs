using System;
using System.Windows.Forms;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// RAD Studio counterpart of the Visual Studio package's WindowStatus, which is a view helper of a
    /// tool window frame: here the plug-in's windows are plain forms, and the form reports being
    /// shown, hidden, moved, resized and closed. Each report raises StatusChange, on which the
    /// window's control repaints. The error list's instance also keeps
    /// ProcessingEngine.EVBENORWindowIsVisible up to date and clears HasNewMessages when the list
    /// comes into view.
    /// </summary>
    public class WindowStatus
    {
        private readonly Form form;
        private readonly bool isErrorList;

        public event EventHandler<EventArgs> StatusChange;

        public WindowStatus(Form form)
        {
            this.form = form;
            isErrorList = form is BDSErrorList;
            form.VisibleChanged += new EventHandler(Form_VisibleChanged);
            form.Move += new EventHandler(Form_Changed);
            form.Resize += new EventHandler(Form_Changed);
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            if (isErrorList)
            {
                ProcessingEngine.EVBENORWindowIsVisible = form.Visible;
                if (form.Visible)
                    ProcessingEngine.HasNewMessages = false;
            }
            OnStatusChange();
        }

        private void Form_Changed(object sender, EventArgs e)
        {
            OnStatusChange();
        }

        private void OnStatusChange()
        {
            EventHandler<EventArgs> handler = StatusChange;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
