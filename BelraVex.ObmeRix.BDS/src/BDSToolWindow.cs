using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// A plug-in window in RAD Studio: a form holding one of the shared controls (the search
    /// window, the report window). The IDE does not dock it; it is shown with the IDE's main
    /// window as owner. Closing it only hides it, so the one instance the wizard keeps can be
    /// shown again. A control with a CurrentState property gets the form's WindowStatus.
    /// </summary>
    public class BDSToolWindow : Form
    {
        private readonly Control control;

        public BDSToolWindow(Control control, string caption)
        {
            this.control = control;
            Text = caption;
            Icon = ResourcesBDS.Package;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(Math.Max(control.Width, 300), Math.Max(control.Height, 120));
            control.Dock = DockStyle.Fill;
            Controls.Add(control);

            PropertyInfo state = control.GetType().GetProperty("CurrentState", typeof(WindowStatus));
            if (state != null && state.CanWrite)
                state.SetValue(control, new WindowStatus(this), null);

            // Worker threads reach the window through Invoke, which needs the handle made on
            // this (the IDE's) thread.
            CreateHandle();
        }

        /// <summary>The control this window holds.</summary>
        public Control Control
        {
            get { return control; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
