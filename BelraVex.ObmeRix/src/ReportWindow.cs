using System;
using System.Diagnostics.CodeAnalysis;

using System.Windows.Forms;

using Microsoft.Win32;

namespace BelraVex.ObmeRix
{
    public partial class ReportWindow : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed control; each new instance overwrites it.
        /// </summary>
        public static ReportWindow Instance;

        /// <summary>
        /// This property connects the sample's WindowUI implementation
        /// with the WindowFrame.
        /// </summary>
        public WindowStatus CurrentState
        {
            get { return this.currentState; }
            set
            {
                // A null state is rejected because the setter subscribes to its StatusChange
                // event.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The earlier state's handler is removed, so it neither keeps this control alive
                // nor repaints it twice when the same state is set again.
                if (this.currentState != null)
                    this.currentState.StatusChange -= new EventHandler<EventArgs>(RefreshValues);
                this.currentState = value;
                // Subscribes before the first refresh, so later status changes also repaint.
                this.currentState.StatusChange += new EventHandler<EventArgs>(RefreshValues);
                this.RefreshValues(this, null);
            }
        }
        private WindowStatus currentState;
        /// <summary>
        /// This method is invoked upon changing values in current state
        /// It repaints the control.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="arguments">event arguments object</param>
        void RefreshValues(object sender, EventArgs arguments)
        {
            this.Invalidate();
        }

        public ReportWindow()
        {
            this.InitializeComponent();
            Instance = this;
        }

        private void buttonConfirm_Click(object sender, EventArgs e)
        {
            //Check all the settings and start the external tool;

            try
            {
                // Without the error list there is no tool configuration, so the click does
                // nothing.
                if (DynamicErrorList.Instance == null)
                {
                    return;
                }
                string comment = string.Empty;
                // Every line, the last one included, ends with Environment.NewLine, so lines "a"
                // and "b" give "a\r\nb\r\n".
                foreach (string commentLine in this.RichTextBoxReport.Lines)
                {
                    comment += commentLine + Environment.NewLine;
                }

                string commandLine = DynamicErrorList.
                    Instance.ExternalToolCommandLineWithUnformattedComment;
                string externalToolPath = DynamicErrorList.
                    Instance.ExternalToolVerifiedPath;

                string formattedComment = DynamicErrorList.
                    Instance.WrapInQuotes(comment);
                // Escaping runs after quoting, so the quotes stay and each line break becomes the
                // four visible characters \r\n.
                if (this.checkBoxEscape.Checked)
                {
                    formattedComment = formattedComment.Replace("\n", "\\n");
                    formattedComment = formattedComment.Replace("\r", "\\r");
                }

                // Every %comment placeholder in the template receives the same formatted text.
                commandLine = commandLine.Replace(@"%comment", formattedComment);
                DynamicErrorList.Instance.ExecuteExternalTool(externalToolPath, commandLine);
                // The box is cleared and the window closed only if the tool call did not throw.
                this.RichTextBoxReport.Lines = new string[] { };
                APIWrapper.CloseReportWindow();
            }
            catch (Exception ex)
            {
                // On failure the typed comment stays in the box, so the user can try again.
                Utility.ProcessInternalError(ex);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.RichTextBoxReport.Lines = new string[] { };
            APIWrapper.CloseReportWindow();
        }
    }
}
