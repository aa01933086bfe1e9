namespace RENLALIO.Controls
{
    partial class UCGraph
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.YFactor = new System.Windows.Forms.TrackBar();
            this.XFactor = new System.Windows.Forms.TrackBar();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.pnLeft = new System.Windows.Forms.Panel();
            this.pnGraph = new System.Windows.Forms.Panel();
            this.picDeltaGrapfh = new System.Windows.Forms.PictureBox();
            this.pnHZoom = new System.Windows.Forms.Panel();
            this.pnVZoom = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.YFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XFactor)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.pnLeft.SuspendLayout();
            this.pnGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDeltaGrapfh)).BeginInit();
            this.pnHZoom.SuspendLayout();
            this.pnVZoom.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // YFactor
            // 
            this.YFactor.AutoSize = false;
            this.YFactor.Dock = System.Windows.Forms.DockStyle.Right;
            this.YFactor.LargeChange = 1;
            this.YFactor.Location = new System.Drawing.Point(3, 0);
            this.YFactor.Maximum = 20;
            this.YFactor.Minimum = 1;
            this.YFactor.Name = "YFactor";
            this.YFactor.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.YFactor.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.YFactor.Size = new System.Drawing.Size(15, 93);
            this.YFactor.TabIndex = 57;
            this.YFactor.Value = 4;
            this.YFactor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.YFactor_MouseUp);
            // 
            // XFactor
            // 
            this.XFactor.AutoSize = false;
            this.XFactor.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.XFactor.LargeChange = 1;
            this.XFactor.Location = new System.Drawing.Point(0, 3);
            this.XFactor.Minimum = 1;
            this.XFactor.Name = "XFactor";
            this.XFactor.Size = new System.Drawing.Size(337, 15);
            this.XFactor.TabIndex = 58;
            this.XFactor.Value = 1;
            this.XFactor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.XFactor_MouseUp);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.pnLeft);
            this.mainPanel.Controls.Add(this.pnVZoom);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(355, 111);
            this.mainPanel.TabIndex = 60;
            // 
            // pnLeft
            // 
            this.pnLeft.Controls.Add(this.pnGraph);
            this.pnLeft.Controls.Add(this.pnHZoom);
            this.pnLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnLeft.Location = new System.Drawing.Point(0, 0);
            this.pnLeft.Name = "pnLeft";
            this.pnLeft.Size = new System.Drawing.Size(337, 111);
            this.pnLeft.TabIndex = 1;
            // 
            // pnGraph
            // 
            this.pnGraph.AutoScroll = true;
            this.pnGraph.Controls.Add(this.picDeltaGrapfh);
            this.pnGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnGraph.Location = new System.Drawing.Point(0, 0);
            this.pnGraph.Name = "pnGraph";
            this.pnGraph.Size = new System.Drawing.Size(337, 93);
            this.pnGraph.TabIndex = 1;
            // 
            // picDeltaGrapfh
            // 
            this.picDeltaGrapfh.Cursor = System.Windows.Forms.Cursors.Cross;
            this.picDeltaGrapfh.Location = new System.Drawing.Point(0, 0);
            this.picDeltaGrapfh.Margin = new System.Windows.Forms.Padding(0);
            this.picDeltaGrapfh.Name = "picDeltaGrapfh";
            this.picDeltaGrapfh.Size = new System.Drawing.Size(337, 93);
            this.picDeltaGrapfh.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picDeltaGrapfh.TabIndex = 0;
            this.picDeltaGrapfh.TabStop = false;
            this.picDeltaGrapfh.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picDeltaGrapfh_MouseMove);
            // 
            // pnHZoom
            // 
            this.pnHZoom.Controls.Add(this.XFactor);
            this.pnHZoom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnHZoom.Location = new System.Drawing.Point(0, 93);
            this.pnHZoom.Name = "pnHZoom";
            this.pnHZoom.Size = new System.Drawing.Size(337, 18);
            this.pnHZoom.TabIndex = 0;
            // 
            // pnVZoom
            // 
            this.pnVZoom.Controls.Add(this.panel2);
            this.pnVZoom.Controls.Add(this.panel1);
            this.pnVZoom.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnVZoom.Location = new System.Drawing.Point(337, 0);
            this.pnVZoom.Name = "pnVZoom";
            this.pnVZoom.Size = new System.Drawing.Size(18, 111);
            this.pnVZoom.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.YFactor);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(18, 93);
            this.panel2.TabIndex = 59;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 93);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(18, 18);
            this.panel1.TabIndex = 58;
            // 
            // UCGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "UCGraph";
            this.Size = new System.Drawing.Size(355, 111);
            ((System.ComponentModel.ISupportInitialize)(this.YFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XFactor)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.pnLeft.ResumeLayout(false);
            this.pnGraph.ResumeLayout(false);
            this.pnGraph.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDeltaGrapfh)).EndInit();
            this.pnHZoom.ResumeLayout(false);
            this.pnVZoom.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TrackBar YFactor;
        private System.Windows.Forms.TrackBar XFactor;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel pnLeft;
        private System.Windows.Forms.Panel pnGraph;
        private System.Windows.Forms.Panel pnHZoom;
        private System.Windows.Forms.Panel pnVZoom;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picDeltaGrapfh;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
