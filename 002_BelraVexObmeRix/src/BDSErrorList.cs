using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The plug-in's output window in RAD Studio: a form holding the shared DynamicErrorList (the
    /// list of analyzer messages). The wizard creates the one instance on the IDE's thread and
    /// shows it with the IDE's main window as owner. Closing it only hides it.
    /// </summary>
    public class BDSErrorList : Form
    {
        public static BDSErrorList instance;

        /// <summary>The error list control this window holds.</summary>
        public DynamicErrorList DynamicControl;

        public BDSErrorList()
        {
            instance = this;
            Text = Utility.GetAppName();
            Icon = ResourcesBDS.Package;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(40, 300);
            ClientSize = new Size(900, 320);

            DynamicControl = new DynamicErrorList();
            DynamicControl.Dock = DockStyle.Fill;
            Controls.Add(DynamicControl);
            DynamicControl.CurrentState = new WindowStatus(this);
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
