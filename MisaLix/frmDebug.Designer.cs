namespace MisaLix
{
    partial class frmDebug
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDebug));
            this.TOut = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdReset = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TOut
            // 
            this.TOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TOut.Location = new System.Drawing.Point(0, 0);
            this.TOut.Multiline = true;
            this.TOut.Name = "TOut";
            this.TOut.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TOut.Size = new System.Drawing.Size(292, 226);
            this.TOut.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmdReset);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 226);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(292, 40);
            this.panel1.TabIndex = 1;
            // 
            // cmdReset
            // 
            this.cmdReset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdReset.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdReset.Image = ((System.Drawing.Image)(resources.GetObject("cmdReset.Image")));
            this.cmdReset.Location = new System.Drawing.Point(254, 6);
            this.cmdReset.Name = "cmdReset";
            this.cmdReset.Size = new System.Drawing.Size(26, 26);
            this.cmdReset.TabIndex = 94;
            this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
            // 
            // frmDebug
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ControlBox = false;
            this.Controls.Add(this.TOut);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmDebug";
            this.Text = "Guiding Debug";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox TOut;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cmdReset;
    }
}
