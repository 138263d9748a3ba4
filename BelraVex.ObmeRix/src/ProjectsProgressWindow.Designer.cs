namespace BelraVex.ObmeRix
{
    partial class ProjectsProgress
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label_Progress;
        private System.Windows.Forms.ProgressBar progressBar_ProjectProgress;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectsProgress));
            this.label_Progress = new System.Windows.Forms.Label();
            this.progressBar_ProjectProgress = new System.Windows.Forms.ProgressBar();
            this.button_Stop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Progress
            // 
            this.label_Progress.AutoSize = true;
            this.label_Progress.Location = new System.Drawing.Point(9, 23);
            this.label_Progress.Name = "label_Progress";
            this.label_Progress.Size = new System.Drawing.Size(239, 13);
            this.label_Progress.TabIndex = 0;
            this.label_Progress.Text = "Analysing solution structure: 0 projects processed";
            // 
            // progressBar_ProjectProgress
            // 
            this.progressBar_ProjectProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar_ProjectProgress.Location = new System.Drawing.Point(12, 52);
            this.progressBar_ProjectProgress.Name = "progressBar_ProjectProgress";
            this.progressBar_ProjectProgress.Size = new System.Drawing.Size(335, 26);
            this.progressBar_ProjectProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_ProjectProgress.TabIndex = 1;
            // 
            // button_Stop
            // 
            this.button_Stop.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_Stop.Location = new System.Drawing.Point(137, 96);
            this.button_Stop.Name = "button_Stop";
            this.button_Stop.Size = new System.Drawing.Size(80, 23);
            this.button_Stop.TabIndex = 2;
            this.button_Stop.Text = "Stop";
            this.button_Stop.UseVisualStyleBackColor = true;
            this.button_Stop.Click += new System.EventHandler(this.button_Stop_Click);
            // 
            // ProjectsProgress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(359, 131);
            this.ControlBox = false;
            this.Controls.Add(this.button_Stop);
            this.Controls.Add(this.progressBar_ProjectProgress);
            this.Controls.Add(this.label_Progress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectsProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EVBENOR-Studio: starting...";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProjectsProgress_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_Stop;

    }
}
