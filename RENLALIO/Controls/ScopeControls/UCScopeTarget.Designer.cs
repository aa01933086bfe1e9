namespace RENLALIO.Controls.ScopeControls
{
    partial class UCScopeTarget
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCScopeTarget));
            this.ARs = new System.Windows.Forms.NumericUpDown();
            this.ARm = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.ARh = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lAR = new System.Windows.Forms.Label();
            this.DCs = new System.Windows.Forms.NumericUpDown();
            this.DCm = new System.Windows.Forms.NumericUpDown();
            this.Label25 = new System.Windows.Forms.Label();
            this.DCg = new System.Windows.Forms.NumericUpDown();
            this.Label23 = new System.Windows.Forms.Label();
            this.Label17 = new System.Windows.Forms.Label();
            this.lDC = new System.Windows.Forms.Label();
            this.gotoButton = new System.Windows.Forms.Button();
            this.syncButton = new System.Windows.Forms.Button();
            this.getTargetButton = new System.Windows.Forms.Button();
            this.abortSlewButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ARs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ARm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ARh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCg)).BeginInit();
            this.SuspendLayout();
            // 
            // ARs
            // 
            this.ARs.BackColor = System.Drawing.SystemColors.Window;
            this.ARs.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ARs.Location = new System.Drawing.Point(134, 0);
            this.ARs.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.ARs.Name = "ARs";
            this.ARs.Size = new System.Drawing.Size(36, 20);
            this.ARs.TabIndex = 75;
            this.ARs.ValueChanged += new System.EventHandler(this.ARs_ValueChanged);
            this.ARs.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ARs_KeyUp);
            this.ARs.Enter += new System.EventHandler(this.ARs_Enter);
            // 
            // ARm
            // 
            this.ARm.BackColor = System.Drawing.SystemColors.Window;
            this.ARm.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ARm.Location = new System.Drawing.Point(86, 0);
            this.ARm.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.ARm.Name = "ARm";
            this.ARm.Size = new System.Drawing.Size(36, 20);
            this.ARm.TabIndex = 74;
            this.ARm.ValueChanged += new System.EventHandler(this.ARm_ValueChanged);
            this.ARm.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ARm_KeyUp);
            this.ARm.Enter += new System.EventHandler(this.ARm_Enter);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label13.Location = new System.Drawing.Point(74, 4);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(13, 13);
            this.label13.TabIndex = 77;
            this.label13.Text = "h";
            // 
            // ARh
            // 
            this.ARh.BackColor = System.Drawing.SystemColors.Window;
            this.ARh.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ARh.Location = new System.Drawing.Point(34, 0);
            this.ARh.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.ARh.Name = "ARh";
            this.ARh.Size = new System.Drawing.Size(40, 20);
            this.ARh.TabIndex = 73;
            this.ARh.ValueChanged += new System.EventHandler(this.ARh_ValueChanged);
            this.ARh.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ARh_KeyUp);
            this.ARh.Enter += new System.EventHandler(this.ARh_Enter);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label14.Location = new System.Drawing.Point(122, 4);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(15, 13);
            this.label14.TabIndex = 78;
            this.label14.Text = "m";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label15.Location = new System.Drawing.Point(170, 4);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(12, 13);
            this.label15.TabIndex = 79;
            this.label15.Text = "s";
            // 
            // lAR
            // 
            this.lAR.AutoSize = true;
            this.lAR.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lAR.Location = new System.Drawing.Point(1, 4);
            this.lAR.Name = "lAR";
            this.lAR.Size = new System.Drawing.Size(31, 13);
            this.lAR.TabIndex = 76;
            this.lAR.Text = "A.R.:";
            // 
            // DCs
            // 
            this.DCs.BackColor = System.Drawing.SystemColors.Window;
            this.DCs.ForeColor = System.Drawing.SystemColors.WindowText;
            this.DCs.Location = new System.Drawing.Point(134, 20);
            this.DCs.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.DCs.Minimum = new decimal(new int[] { 59, 0, 0, -2147483648 });
            this.DCs.Name = "DCs";
            this.DCs.Size = new System.Drawing.Size(36, 20);
            this.DCs.TabIndex = 68;
            this.DCs.ValueChanged += new System.EventHandler(this.DCs_ValueChanged);
            this.DCs.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DCs_KeyUp);
            this.DCs.Enter += new System.EventHandler(this.DCs_Enter);
            // 
            // DCm
            // 
            this.DCm.BackColor = System.Drawing.SystemColors.Window;
            this.DCm.ForeColor = System.Drawing.SystemColors.WindowText;
            this.DCm.Location = new System.Drawing.Point(86, 20);
            this.DCm.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.DCm.Minimum = new decimal(new int[] { 59, 0, 0, -2147483648 });
            this.DCm.Name = "DCm";
            this.DCm.Size = new System.Drawing.Size(36, 20);
            this.DCm.TabIndex = 67;
            this.DCm.ValueChanged += new System.EventHandler(this.DCm_ValueChanged);
            this.DCm.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DCm_KeyUp);
            this.DCm.Enter += new System.EventHandler(this.DCm_Enter);
            // 
            // Label25
            // 
            this.Label25.AutoSize = true;
            this.Label25.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Label25.Location = new System.Drawing.Point(74, 20);
            this.Label25.Name = "Label25";
            this.Label25.Size = new System.Drawing.Size(11, 13);
            this.Label25.TabIndex = 70;
            this.Label25.Text = "º";
            // 
            // DCg
            // 
            this.DCg.BackColor = System.Drawing.SystemColors.Window;
            this.DCg.ForeColor = System.Drawing.SystemColors.WindowText;
            this.DCg.Location = new System.Drawing.Point(34, 20);
            this.DCg.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            this.DCg.Minimum = new decimal(new int[] { 90, 0, 0, -2147483648 });
            this.DCg.Name = "DCg";
            this.DCg.Size = new System.Drawing.Size(40, 20);
            this.DCg.TabIndex = 66;
            this.DCg.ValueChanged += new System.EventHandler(this.DCg_ValueChanged);
            this.DCg.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DCg_KeyUp);
            this.DCg.Enter += new System.EventHandler(this.DCg_Enter);
            // 
            // Label23
            // 
            this.Label23.AutoSize = true;
            this.Label23.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Label23.Location = new System.Drawing.Point(126, 20);
            this.Label23.Name = "Label23";
            this.Label23.Size = new System.Drawing.Size(9, 13);
            this.Label23.TabIndex = 71;
            this.Label23.Text = "'";
            // 
            // Label17
            // 
            this.Label17.AutoSize = true;
            this.Label17.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Label17.Location = new System.Drawing.Point(170, 20);
            this.Label17.Name = "Label17";
            this.Label17.Size = new System.Drawing.Size(12, 13);
            this.Label17.TabIndex = 72;
            this.Label17.Text = "\"";
            // 
            // lDC
            // 
            this.lDC.AutoSize = true;
            this.lDC.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lDC.Location = new System.Drawing.Point(1, 24);
            this.lDC.Name = "lDC";
            this.lDC.Size = new System.Drawing.Size(33, 13);
            this.lDC.TabIndex = 69;
            this.lDC.Text = "Dec.:";
            // 
            // gotoButton
            // 
            this.gotoButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.gotoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gotoButton.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.gotoButton.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.gotoButton.Image = ((System.Drawing.Image)(resources.GetObject("gotoButton.Image")));
            this.gotoButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.gotoButton.Location = new System.Drawing.Point(91, 43);
            this.gotoButton.Name = "gotoButton";
            this.gotoButton.Size = new System.Drawing.Size(88, 24);
            this.gotoButton.TabIndex = 80;
            this.gotoButton.Text = "GoTo";
            this.gotoButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.gotoButton.UseVisualStyleBackColor = true;
            this.gotoButton.Click += new System.EventHandler(this.gotoButton_Click);
            // 
            // syncButton
            // 
            this.syncButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.syncButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.syncButton.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.syncButton.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.syncButton.Image = ((System.Drawing.Image)(resources.GetObject("syncButton.Image")));
            this.syncButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.syncButton.Location = new System.Drawing.Point(1, 43);
            this.syncButton.Name = "syncButton";
            this.syncButton.Size = new System.Drawing.Size(88, 24);
            this.syncButton.TabIndex = 81;
            this.syncButton.Text = "Sync";
            this.syncButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.syncButton.UseVisualStyleBackColor = true;
            this.syncButton.Click += new System.EventHandler(this.syncButton_Click);
            // 
            // getTargetButton
            // 
            this.getTargetButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.getTargetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.getTargetButton.Font = new System.Drawing.Font("Arial", 6F, System.Drawing.FontStyle.Bold);
            this.getTargetButton.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.getTargetButton.Image = ((System.Drawing.Image)(resources.GetObject("getTargetButton.Image")));
            this.getTargetButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.getTargetButton.Location = new System.Drawing.Point(1, 71);
            this.getTargetButton.Name = "getTargetButton";
            this.getTargetButton.Size = new System.Drawing.Size(88, 24);
            this.getTargetButton.TabIndex = 82;
            this.getTargetButton.Text = "Scope Coord";
            this.getTargetButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.getTargetButton.UseVisualStyleBackColor = true;
            this.getTargetButton.Click += new System.EventHandler(this.getTargetButton_Click);
            // 
            // abortSlewButton
            // 
            this.abortSlewButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.abortSlewButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.abortSlewButton.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.abortSlewButton.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.abortSlewButton.Image = ((System.Drawing.Image)(resources.GetObject("abortSlewButton.Image")));
            this.abortSlewButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.abortSlewButton.Location = new System.Drawing.Point(91, 71);
            this.abortSlewButton.Name = "abortSlewButton";
            this.abortSlewButton.Size = new System.Drawing.Size(88, 24);
            this.abortSlewButton.TabIndex = 83;
            this.abortSlewButton.Text = "Halt";
            this.abortSlewButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.abortSlewButton.UseVisualStyleBackColor = true;
            this.abortSlewButton.Click += new System.EventHandler(this.abortSlewButton_Click);
            // 
            // UCScopeTarget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.getTargetButton);
            this.Controls.Add(this.abortSlewButton);
            this.Controls.Add(this.gotoButton);
            this.Controls.Add(this.syncButton);
            this.Controls.Add(this.ARs);
            this.Controls.Add(this.ARm);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.ARh);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.lAR);
            this.Controls.Add(this.DCs);
            this.Controls.Add(this.DCm);
            this.Controls.Add(this.Label25);
            this.Controls.Add(this.DCg);
            this.Controls.Add(this.Label23);
            this.Controls.Add(this.Label17);
            this.Controls.Add(this.lDC);
            this.Name = "UCScopeTarget";
            this.Size = new System.Drawing.Size(180, 97);
            ((System.ComponentModel.ISupportInitialize)(this.ARs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ARm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ARh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.NumericUpDown ARs;
        internal System.Windows.Forms.NumericUpDown ARm;
        internal System.Windows.Forms.Label label13;
        internal System.Windows.Forms.NumericUpDown ARh;
        internal System.Windows.Forms.Label label14;
        internal System.Windows.Forms.Label label15;
        internal System.Windows.Forms.Label lAR;
        internal System.Windows.Forms.NumericUpDown DCs;
        internal System.Windows.Forms.NumericUpDown DCm;
        internal System.Windows.Forms.Label Label25;
        internal System.Windows.Forms.NumericUpDown DCg;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.Label Label17;
        internal System.Windows.Forms.Label lDC;
        private System.Windows.Forms.Button gotoButton;
        private System.Windows.Forms.Button syncButton;
        private System.Windows.Forms.Button getTargetButton;
        private System.Windows.Forms.Button abortSlewButton;
    }
}
