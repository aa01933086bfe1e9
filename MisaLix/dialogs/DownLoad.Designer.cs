namespace MisaLix.dialogs
{
    partial class DownLoad
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lSetupUpdate = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(8, 32);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(492, 12);
            this.progressBar1.TabIndex = 0;
            // 
            // lSetupUpdate
            // 
            this.lSetupUpdate.AutoSize = true;
            this.lSetupUpdate.Location = new System.Drawing.Point(8, 12);
            this.lSetupUpdate.Name = "lSetupUpdate";
            this.lSetupUpdate.Size = new System.Drawing.Size(122, 13);
            this.lSetupUpdate.TabIndex = 1;
            this.lSetupUpdate.Text = "Progreso de la descarga";
            // 
            // DownLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 66);
            this.Controls.Add(this.lSetupUpdate);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DownLoad";
            this.ShowInTaskbar = false;
            this.Text = "DownLoad";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.DownLoad_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar1;
        public System.Windows.Forms.Label lSetupUpdate;
    }
}
