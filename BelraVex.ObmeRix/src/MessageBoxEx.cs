using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Message box for long text, such as an internal error report with its stack: the text sits
    /// in a read-only box that scrolls and can be selected and copied, with an OK button below.
    /// </summary>
    public class MessageBoxEx : Form
    {
        private TextBox textBox;
        private Button buttonOK;

        public MessageBoxEx(string caption, string text)
        {
            this.Text = caption;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(640, 400);
            this.MinimumSize = new Size(320, 200);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ShowIcon = false;

            buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Size = new Size(88, 26);
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Location = new Point(ClientSize.Width - buttonOK.Width - 10, ClientSize.Height - buttonOK.Height - 10);

            textBox = new TextBox();
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.WordWrap = false;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox.Location = new Point(10, 10);
            textBox.Size = new Size(ClientSize.Width - 20, buttonOK.Top - 20);
            // Lines takes the text whatever line ends it carries (\r\n on Windows, \n under Mono).
            textBox.Lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');

            Controls.Add(textBox);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
            CancelButton = buttonOK;
            // Focus on OK, so the text is not shown all selected.
            ActiveControl = buttonOK;
        }
    }
}
