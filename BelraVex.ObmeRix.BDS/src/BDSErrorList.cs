using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The plug-in's output window in RAD Studio: a tool window holding the shared
    /// DynamicErrorList (the list of analyzer messages). The wizard creates the one instance on
    /// the IDE's thread and shows it with the IDE's main window as owner. Closing it only hides it.
    /// </summary>
    public class BDSErrorList : BDSToolWindow
    {
        public static BDSErrorList instance;

        /// <summary>The error list control this window holds.</summary>
        public DynamicErrorList DynamicControl;

        public BDSErrorList()
            : base(new DynamicErrorList(), Utility.GetAppName())
        {
            instance = this;
            DynamicControl = (DynamicErrorList)Control;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(40, 300);
            ClientSize = new Size(900, 320);
        }
    }
}
