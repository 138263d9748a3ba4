namespace BelraVex.ObmeRix
{
    partial class ExecutionDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.stopAnalysis = new System.Windows.Forms.Button();
            this.pauseAnalysis = new System.Windows.Forms.Button();
            this.label_elapsed = new System.Windows.Forms.Label();
            this.label_remaining = new System.Windows.Forms.Label();
            this.label_files = new System.Windows.Forms.Label();
            this.label_files_c = new System.Windows.Forms.Label();
            this.label_elps_c = new System.Windows.Forms.Label();
            this.label_rem_c = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.timer_elapsed = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 142);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(301, 23);
            this.progressBar.TabIndex = 0;
            // 
            // stopAnalysis
            // 
            this.stopAnalysis.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.stopAnalysis.Location = new System.Drawing.Point(217, 18);
            this.stopAnalysis.Name = "stopAnalysis";
            this.stopAnalysis.Size = new System.Drawing.Size(75, 23);
            this.stopAnalysis.TabIndex = 2;
            this.stopAnalysis.Text = "Stop";
            this.stopAnalysis.UseVisualStyleBackColor = true;
            this.stopAnalysis.Click += new System.EventHandler(this.stopAnalysis_Click);
            // 
            // pauseAnalysis
            // 
            this.pauseAnalysis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.pauseAnalysis.Location = new System.Drawing.Point(6, 18);
            this.pauseAnalysis.Name = "pauseAnalysis";
            this.pauseAnalysis.Size = new System.Drawing.Size(75, 23);
            this.pauseAnalysis.TabIndex = 1;
            this.pauseAnalysis.Text = "Pause";
            this.pauseAnalysis.UseVisualStyleBackColor = true;
            this.pauseAnalysis.Click += new System.EventHandler(this.pauseAnalysis_Click);
            // 
            // label_elapsed
            // 
            this.label_elapsed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_elapsed.AutoSize = true;
            this.label_elapsed.Location = new System.Drawing.Point(3, 51);
            this.label_elapsed.Name = "label_elapsed";
            this.label_elapsed.Size = new System.Drawing.Size(73, 13);
            this.label_elapsed.TabIndex = 3;
            this.label_elapsed.Text = "Time elapsed:";
            this.label_elapsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_remaining
            // 
            this.label_remaining.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label_remaining.AutoSize = true;
            this.label_remaining.Location = new System.Drawing.Point(3, 77);
            this.label_remaining.Name = "label_remaining";
            this.label_remaining.Size = new System.Drawing.Size(126, 13);
            this.label_remaining.TabIndex = 4;
            this.label_remaining.Text = "Estimated time remaining:";
            this.label_remaining.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_files
            // 
            this.label_files.AutoSize = true;
            this.label_files.Location = new System.Drawing.Point(3, 23);
            this.label_files.Name = "label_files";
            this.label_files.Size = new System.Drawing.Size(83, 13);
            this.label_files.TabIndex = 5;
            this.label_files.Text = "Files processed:";
            this.label_files.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_files_c
            // 
            this.label_files_c.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_files_c.AutoSize = true;
            this.label_files_c.Location = new System.Drawing.Point(223, 23);
            this.label_files_c.MinimumSize = new System.Drawing.Size(69, 13);
            this.label_files_c.Name = "label_files_c";
            this.label_files_c.Size = new System.Drawing.Size(69, 13);
            this.label_files_c.TabIndex = 6;
            this.label_files_c.Text = "0/0";
            this.label_files_c.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_elps_c
            // 
            this.label_elps_c.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_elps_c.AutoSize = true;
            this.label_elps_c.Location = new System.Drawing.Point(220, 51);
            this.label_elps_c.MinimumSize = new System.Drawing.Size(72, 13);
            this.label_elps_c.Name = "label_elps_c";
            this.label_elps_c.Size = new System.Drawing.Size(72, 13);
            this.label_elps_c.TabIndex = 7;
            this.label_elps_c.Text = "0:00:00";
            this.label_elps_c.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_rem_c
            // 
            this.label_rem_c.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label_rem_c.AutoSize = true;
            this.label_rem_c.Location = new System.Drawing.Point(217, 77);
            this.label_rem_c.MinimumSize = new System.Drawing.Size(75, 13);
            this.label_rem_c.Name = "label_rem_c";
            this.label_rem_c.Size = new System.Drawing.Size(75, 13);
            this.label_rem_c.TabIndex = 8;
            this.label_rem_c.Text = "0:00:00";
            this.label_rem_c.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.pauseAnalysis);
            this.groupBox1.Controls.Add(this.stopAnalysis);
            this.groupBox1.Location = new System.Drawing.Point(12, 171);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(301, 55);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.label_files);
            this.groupBox2.Controls.Add(this.label_files_c);
            this.groupBox2.Controls.Add(this.label_rem_c);
            this.groupBox2.Controls.Add(this.label_elapsed);
            this.groupBox2.Controls.Add(this.label_remaining);
            this.groupBox2.Controls.Add(this.label_elps_c);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(301, 117);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Details";
            // 
            // timer_elapsed
            // 
            this.timer_elapsed.Interval = 1000;
            this.timer_elapsed.Tick += new System.EventHandler(this.timer_elapsed_Tick);
            // 
            // ExecutionDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(325, 238);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = Resources.Package;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExecutionDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Analysis...";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExecutionDlg_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button stopAnalysis;
        private System.Windows.Forms.Button pauseAnalysis;
        private System.Windows.Forms.Label label_elapsed;
        private System.Windows.Forms.Label label_remaining;
        private System.Windows.Forms.Label label_files;
        private System.Windows.Forms.Label label_files_c;
        private System.Windows.Forms.Label label_elps_c;
        private System.Windows.Forms.Label label_rem_c;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Timer timer_elapsed;
    }
}
