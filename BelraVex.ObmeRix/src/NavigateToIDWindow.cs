/*
 * A small modal dialog that asks for a message ID as an integer. Key filtering rejects letters,
 * symbols, whitespace and punctuation, and OK stays disabled unless the text parses as an int. On
 * OK, DialogResult becomes OK and the parsed value is stored in the public IDToSearchFor field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVex.ObmeRix
{
	public class NavigateToIDWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays 0 unless OK was pressed with parsable text; TryParse also writes 0 when it fails.
		/// </summary>
		public int IDToSearchFor;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label_main;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.Button button_cancel;
		private System.Windows.Forms.TextBox textBox_ID;
		private System.Windows.Forms.ToolTip toolTip_ID;

		public NavigateToIDWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
            // Cancel is preset, so closing the dialog any way other than OK reports Cancel.
            DialogResult = DialogResult.Cancel;
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;

            int.TryParse(textBox_ID.Text, out IDToSearchFor);

            Close();
        }

        /// <summary>
        /// Digits and control keys such as Backspace pass. The minus sign counts as punctuation, so
        /// negative numbers cannot be typed. A rejected key shows the tooltip for 2000 ms.
        /// </summary>
        private void textBox_ID_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsLetter(e.KeyChar) ||
                char.IsSymbol(e.KeyChar) ||
                char.IsWhiteSpace(e.KeyChar) ||
                char.IsPunctuation(e.KeyChar)
                )
            {
                toolTip_ID.Show("Value must be an integer.", textBox_ID, 2000);
                e.Handled = true;
            }
            else
            {
                toolTip_ID.Hide(textBox_ID);
            }
        }

        /// <summary>
        /// Empty text, or a number outside the int range such as "99999999999", leaves OK disabled.
        /// </summary>
        private void textBox_ID_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBox_ID.Text))
            {
                button_ok.Enabled = false;
                return;
            }
 
            int result = 0;
            if (int.TryParse(textBox_ID.Text, out result))
            {
                button_ok.Enabled = true;
            }
            else
            {
                button_ok.Enabled = false;
            }
        }

        /// <summary>
        /// Hides the tooltip so it is not left behind where the text box used to be.
        /// </summary>
        private void NavigateToIDWindow_Move(object sender, EventArgs e)
        {
            toolTip_ID.Hide(textBox_ID);
        }

        private void NavigateToIDWindow_Shown(object sender, EventArgs e)
        {
            textBox_ID.Focus();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.label_main = new System.Windows.Forms.Label();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.textBox_ID = new System.Windows.Forms.TextBox();
            this.toolTip_ID = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label_main
            // 
            this.label_main.AutoSize = true;
            this.label_main.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.854546F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label_main.Location = new System.Drawing.Point(10, 8);
            this.label_main.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label_main.Name = "label_main";
            this.label_main.Size = new System.Drawing.Size(119, 16);
            this.label_main.TabIndex = 0;
            this.label_main.Text = "ID of the Message:";
            // 
            // button_ok
            // 
            this.button_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_ok.Enabled = false;
            this.button_ok.Location = new System.Drawing.Point(82, 63);
            this.button_ok.Margin = new System.Windows.Forms.Padding(2);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(79, 28);
            this.button_ok.TabIndex = 2;
            this.button_ok.Text = "Ok";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(165, 63);
            this.button_cancel.Margin = new System.Windows.Forms.Padding(2);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(79, 28);
            this.button_cancel.TabIndex = 3;
            this.button_cancel.Text = "Cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // textBox_ID
            // 
            this.textBox_ID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_ID.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.854546F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.textBox_ID.Location = new System.Drawing.Point(11, 26);
            this.textBox_ID.Margin = new System.Windows.Forms.Padding(2);
            this.textBox_ID.Name = "textBox_ID";
            this.textBox_ID.Size = new System.Drawing.Size(233, 21);
            this.textBox_ID.TabIndex = 4;
            this.textBox_ID.TextChanged += new System.EventHandler(this.textBox_ID_TextChanged);
            this.textBox_ID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ID_KeyPress);
            // 
            // toolTip_ID
            // 
            this.toolTip_ID.AutomaticDelay = 300;
            this.toolTip_ID.AutoPopDelay = 300;
            this.toolTip_ID.InitialDelay = 300;
            this.toolTip_ID.ReshowDelay = 60;
            this.toolTip_ID.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // NavigateToIDWindow
            // 
            this.AcceptButton = this.button_ok;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(256, 102);
            this.ControlBox = false;
            this.Controls.Add(this.textBox_ID);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.label_main);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "NavigateToIDWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Navigate to ID";
            this.Shown += new System.EventHandler(this.NavigateToIDWindow_Shown);
            this.Move += new System.EventHandler(this.NavigateToIDWindow_Move);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
