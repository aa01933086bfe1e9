/*
 * Lets the user set the main window's opacity with a 20–100 slider: loading copies the stored
 * option into it, and each later move stores value/100 in the options and raises UserChangeOpacity
 * for the owner to apply. ConfigOptions must be set before the page loads.
 */
using System;
using System.Windows.Forms;

namespace RENLALIO.Zenrilio
{
    /// <summary>
    /// Last wizard page: the main window's opacity, applied as the slider moves.
    /// </summary>
    public class EQAZenrilioOthers : EQAZenrilioControl
    {
        private bool binit;
        private GroupBox groupBoxOthers;
        private Label labelOpacity;
        private Label labelOpacityValue;
        private TrackBar trackOpacity;

        public event ChangeOpacity UserChangeOpacity;

        public EQAZenrilioOthers()
        {
            InitializeComponent();
        }

        private void EQAZenrilioOthers_Load(object sender, EventArgs e)
        {
            // Setting Value below fires ValueChanged; the flag keeps that from writing back or
            // raising the event.
            binit = true;
            SetUILanguage();
            // E.g. 0.1 gives 10, raised to the minimum 20; 1.5 gives 150, cut to 100.
            trackOpacity.Value = Math.Max(trackOpacity.Minimum, Math.Min(100, (int)Math.Round(configoptions.FrmOpacity * 100)));
            labelOpacityValue.Text = trackOpacity.Value + " %";
            binit = false;
        }

        public void SetUILanguage()
        {
            msgServer.Language = configoptions.Language;
            groupBoxOthers.Text = msgServer.getString("_zenrilio_others_title");
            labelOpacity.Text = msgServer.getString("_zenrilio_others_opacity");
        }

        private void trackOpacity_ValueChanged(object sender, EventArgs e)
        {
            labelOpacityValue.Text = trackOpacity.Value + " %";
            if (binit) return;
            configoptions.FrmOpacity = trackOpacity.Value / 100.0;
            if (UserChangeOpacity != null)
                UserChangeOpacity();
        }

        private void InitializeComponent()
        {
            this.groupBoxOthers = new GroupBox();
            this.labelOpacity = new Label();
            this.labelOpacityValue = new Label();
            this.trackOpacity = new TrackBar();
            this.groupBoxOthers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackOpacity)).BeginInit();
            this.SuspendLayout();
            this.groupBoxOthers.Controls.Add(this.labelOpacity);
            this.groupBoxOthers.Controls.Add(this.trackOpacity);
            this.groupBoxOthers.Controls.Add(this.labelOpacityValue);
            this.groupBoxOthers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxOthers.Location = new System.Drawing.Point(5, 3);
            this.groupBoxOthers.Name = "groupBoxOthers";
            this.groupBoxOthers.Size = new System.Drawing.Size(438, 244);
            this.groupBoxOthers.TabIndex = 0;
            this.groupBoxOthers.TabStop = false;
            this.groupBoxOthers.Text = "Otras opciones";
            this.labelOpacity.AutoSize = true;
            this.labelOpacity.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOpacity.Location = new System.Drawing.Point(16, 30);
            this.labelOpacity.Name = "labelOpacity";
            this.labelOpacity.Text = "Opacidad de la ventana principal:";
            this.trackOpacity.Location = new System.Drawing.Point(16, 50);
            this.trackOpacity.Minimum = 20;
            this.trackOpacity.Maximum = 100;
            this.trackOpacity.TickFrequency = 10;
            this.trackOpacity.LargeChange = 10;
            this.trackOpacity.Value = 100;
            this.trackOpacity.Name = "trackOpacity";
            this.trackOpacity.Size = new System.Drawing.Size(340, 45);
            this.trackOpacity.TabIndex = 1;
            this.trackOpacity.ValueChanged += new EventHandler(this.trackOpacity_ValueChanged);
            this.labelOpacityValue.AutoSize = true;
            this.labelOpacityValue.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOpacityValue.Location = new System.Drawing.Point(364, 54);
            this.labelOpacityValue.Name = "labelOpacityValue";
            this.labelOpacityValue.Text = "100 %";
            this.Controls.Add(this.groupBoxOthers);
            this.Name = "EQAZenrilioOthers";
            this.Size = new System.Drawing.Size(450, 250);
            this.Load += new EventHandler(this.EQAZenrilioOthers_Load);
            this.groupBoxOthers.ResumeLayout(false);
            this.groupBoxOthers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackOpacity)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
