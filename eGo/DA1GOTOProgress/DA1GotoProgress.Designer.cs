namespace eGo.DA1GOTOProgress
{
    partial class DA1GotoProgress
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lGeneral = new System.Windows.Forms.Label();
            this.lAR = new System.Windows.Forms.Label();
            this.lDEC = new System.Windows.Forms.Label();
            this.lCorrected = new System.Windows.Forms.Label();
            this.pbMovement = new System.Windows.Forms.ProgressBar();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lGeneral
            // 
            this.lGeneral.Location = new System.Drawing.Point(12, 9);
            this.lGeneral.Name = "lGeneral";
            this.lGeneral.Size = new System.Drawing.Size(300, 42);
            this.lGeneral.TabIndex = 0;
            // 
            // lAR
            // 
            this.lAR.Location = new System.Drawing.Point(12, 54);
            this.lAR.Name = "lAR";
            this.lAR.Size = new System.Drawing.Size(300, 16);
            this.lAR.TabIndex = 1;
            // 
            // lDEC
            // 
            this.lDEC.Location = new System.Drawing.Point(12, 73);
            this.lDEC.Name = "lDEC";
            this.lDEC.Size = new System.Drawing.Size(300, 16);
            this.lDEC.TabIndex = 2;
            // 
            // lCorrected
            // 
            this.lCorrected.Location = new System.Drawing.Point(12, 92);
            this.lCorrected.Name = "lCorrected";
            this.lCorrected.Size = new System.Drawing.Size(300, 16);
            this.lCorrected.TabIndex = 3;
            // 
            // pbMovement
            // 
            this.pbMovement.Location = new System.Drawing.Point(12, 114);
            this.pbMovement.Name = "pbMovement";
            this.pbMovement.Size = new System.Drawing.Size(300, 18);
            this.pbMovement.TabIndex = 4;
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // DA1GotoProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 144);
            this.Controls.Add(this.lGeneral);
            this.Controls.Add(this.lAR);
            this.Controls.Add(this.lDEC);
            this.Controls.Add(this.lCorrected);
            this.Controls.Add(this.pbMovement);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DA1GotoProgress";
            this.ShowInTaskbar = false;
            this.Text = "DA1 GoTo";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DA1GotoProgress_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.DA1GotoProgress_VisibleChanged);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lGeneral;
        private System.Windows.Forms.Label lAR;
        private System.Windows.Forms.Label lDEC;
        private System.Windows.Forms.Label lCorrected;
        private System.Windows.Forms.ProgressBar pbMovement;
        private System.Windows.Forms.Timer timer;
    }
}
