namespace MelriTo.dialogs
{
	partial class QHYConfig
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QHYConfig));
            this.cmdReset = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // cmdReset
            // 
            this.cmdReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdReset.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdReset.ImageIndex = 0;
            this.cmdReset.ImageList = this.imageList1;
            this.cmdReset.Location = new System.Drawing.Point(509, 12);
            this.cmdReset.Name = "cmdReset";
            this.cmdReset.Size = new System.Drawing.Size(26, 25);
            this.cmdReset.TabIndex = 0;
            this.cmdReset.UseVisualStyleBackColor = true;
            this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "reload_page.png");
            // 
            // QHYConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 31);
            this.Controls.Add(this.cmdReset);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "QHYConfig";
            this.Opacity = 0.8D;
            this.ShowInTaskbar = false;
            this.Text = "QHY Camera Configuration";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.QHYConfig_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button cmdReset;
        private System.Windows.Forms.ImageList imageList1;
    }
}
