using System;
using System.Windows.Forms;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.i18n;
using RENLALIO.Devices;

namespace RENLALIO.Controls.ScopeControls
{
    public partial class UCScopeTarget : UserControl
    {
        MessageServer messages;
        RENLALIO.ValsaRio.Astro.EquatorialCoords target;
        bool StarCoordChanging;
        TargetChanged targetChanged;
        ScopeCommandPad scopeCommand;
       
        public UCScopeTarget()
        {
            InitializeComponent();
            target = new RENLALIO.ValsaRio.Astro.EquatorialCoords();
        }
        public MessageServer Messages
        {
            set
            {
                messages = value;
            }
        }
        /// <summary>
        /// Sets the user interface language.
        /// </summary>
        public void SetUILanguage(string language)
        {
            // Messages must be assigned before this is called.
            messages.Language = language;
            lAR.Text = messages.getString("AR");
            lDC.Text = messages.getString("DC");
            gotoButton.Text = messages.getString("_mw_gotoButton");
            abortSlewButton.Text = messages.getString("Halt");
            getTargetButton.Text = messages.getString("ScopeCoord");
            syncButton.Text = messages.getString("Sync");
        }
        /// <summary>
        /// Converts decimal hours or degrees to whole units, minutes and rounded seconds. The
        /// integer part keeps the sign and minutes and seconds are positive, so -12.5 gives
        /// h=-12, m=30, s=0. When the units are 0 the first nonzero of minutes and seconds takes
        /// the sign, so -0.5 gives h=0, m=-30, s=0.
        /// </summary>
        private void Dec2Sexa(double dec, ref int h, ref int m, ref int s, int max)
        {
            h = (int)dec;
            double frac = Math.Abs((dec - h) * 60);
            m = (int)frac;
            s = (int)Math.Round((frac - m) * 60, 0);
            // Rounding can give 60 seconds, e.g. 10.99999 gives s=60. That carries into the
            // minutes, and 60 minutes then carry into the units, away from zero.
            if (s == 60)
            {
                s = 0; m += 1;
            }
            if (m == 60)
            {
                m = 0; h += Math.Sign(dec);
            }
            // For right ascension, 23h59m59.9s rounds up to 24 and wraps to 0h0m0s.
            if (h == max) h = 0;
            if (h == 0 && dec < 0)
            {
                if (m != 0) m = -m; else s = -s;
            }
        }
		/// <summary>
		/// Gets or sets the target's coordinates
		/// </summary>
        public ValsaRio.Astro.EquatorialCoords Target
        {
            get
            {
                // Rebuilds the shared target instance from the fields on every read and returns
                // that same instance: 5h30m36s gives 5.51.
                target.RightAscension = (double)ARh.Value + (double)ARm.Value / 60.0 + (double)ARs.Value / 3600.0;
                double dec = Math.Abs((double)DCg.Value) + Math.Abs((double)DCm.Value) / 60.0 + Math.Abs((double)DCs.Value) / 3600.0;
                if (DCg.Value < 0 || DCm.Value < 0 || DCs.Value < 0) dec = -dec;
                target.Declination = dec;
                return target;
            }
            set
            {
                // Setting the six fields raises ValueChanged six times. The flag stops CalcDC and
                // CalcAR from reporting half-updated coordinates.
                StarCoordChanging = true;
                target.RightAscension = value.RightAscension;
                target.Declination = value.Declination;
                int h = 0;
                int m = 0;
                int s = 0;
                // h, m and s are reused for right ascension because Dec2Sexa overwrites all three.
                // Declination never reaches 360, so it does not wrap and 90 stays 90.
                Dec2Sexa(target.Declination, ref h, ref m, ref s, 360);
                DCg.Value = h;
                DCm.Value = m;
                DCs.Value = s;
                Dec2Sexa(target.RightAscension, ref h, ref m, ref s, 24);
                ARh.Value = h;
                ARm.Value = m;
                ARs.Value = s;
                StarCoordChanging = false;
            }
        }
		/// <summary>
		/// Declination and Right Ascension sexagesimal
		/// components updown controls event handlers
		/// </summary>
        private void DCg_ValueChanged(object sender, EventArgs e)
        {
            CalcDC();
        }

        private void DCm_ValueChanged(object sender, EventArgs e)
        {
            CalcDC();
        }

        private void DCs_ValueChanged(object sender, EventArgs e)
        {
            CalcDC();
        }

        /// <summary>
        /// Applies a minus on any of the three fields to the whole magnitude, so -12°30' gives
        /// -12.5, 0°-30' gives -0.5 and 0°30' gives 0.5.
        /// </summary>
        private void CalcDC()
        {
            if (!StarCoordChanging)
            {
                double dec = Math.Abs((double)DCg.Value) + Math.Abs((double)DCm.Value) / 60.0 + Math.Abs((double)DCs.Value) / 3600.0;
                if (DCg.Value < 0 || DCm.Value < 0 || DCs.Value < 0) dec = -dec;
                target.Declination = dec;
                // The delegate is null when nothing subscribes. The empty catch absorbs that and
                // any exception a handler throws, so an edit never fails here.
                try { targetChanged(this, target); } catch { }
            }
        }
		/// <summary>
		/// Declination sexagesimal keyboard entry.
		/// The routine allows the minute field Focus
		/// when the degree field has 2 digits.
		/// </summary>
		private void DCg_KeyUp(object sender, KeyEventArgs e)
		{
			// Two digits, or three with a leading minus, complete the degrees, and focus jumps to
			// the minutes.
			if (DCg.Text.Length == 2 && DCg.Text.Substring(0,1) != "-" || 
                DCg.Text.Length == 3 && DCg.Text.Substring(0,1) == "-")
            {
				if ((DCg.Value >= (decimal)-90.0 && DCg.Value <= (decimal)90.0)) 
					DCm.Focus();
				else DCg.Focus();
            }
            CalcDC();
        }

        private void DCm_KeyUp(object sender, KeyEventArgs e)
        {
            if (DCm.Text.Length == 2)
                if (DCm.Value >= 0 && DCm.Value < 60)
                    DCs.Focus();
                else DCm.Focus();
            CalcDC();
        }

        private void DCs_KeyUp(object sender, KeyEventArgs e)
        {
            CalcDC();
        }
        private void DCg_Enter(object sender, EventArgs e)
        {
            // Selects the whole displayed number (three characters for -45) so typing replaces it.
            DCg.Select(0, DCg.Value.ToString().Length);
        }

        private void DCm_Enter(object sender, EventArgs e)
        {
            DCm.Select(0, DCm.Value.ToString().Length);
        }

        private void DCs_Enter(object sender, EventArgs e)
        {
            DCs.Select(0, DCs.Value.ToString().Length);
        }
        private void ARh_ValueChanged(object sender, EventArgs e)
        {
            CalcAR();
        }

        private void ARm_ValueChanged(object sender, EventArgs e)
        {
            CalcAR();
        }

        private void ARs_ValueChanged(object sender, EventArgs e)
        {
            CalcAR();
        }
        private void CalcAR()
        {
            if (!StarCoordChanging)
            {
                target.RightAscension = (double)ARh.Value + (double)ARm.Value / 60.0 + (double)ARs.Value / 3600.0;
                try { targetChanged(this, target); } catch { }
            }
        }

        private void ARh_KeyUp(object sender, KeyEventArgs e)
        {
            if (ARh.Text.Length == 2)
                if (ARh.Value >= 0 && ARh.Value <= 23)
                    ARm.Focus();
                else ARh.Focus();
            CalcAR();
        }

        private void ARm_KeyUp(object sender, KeyEventArgs e)
        {
            if (ARm.Text.Length == 2)
                if (ARm.Value >= 0 && ARm.Value < 60)
                    ARs.Focus();
                else ARm.Focus();
            CalcAR();
        }

        private void ARs_KeyUp(object sender, KeyEventArgs e)
        {
            // A complete seconds entry moves on to the declination degrees, so entry runs from
            // right ascension into declination.
            if (ARs.Text.Length == 2)
                if (ARs.Value >= 0 && ARs.Value < 60)
                    DCg.Focus();
                else ARs.Focus();
            CalcAR();
        }

        private void ARh_Enter(object sender, EventArgs e)
        {
            ARh.Select(0, ARh.Value.ToString().Length);
        }

        private void ARm_Enter(object sender, EventArgs e)
        {
            ARm.Select(0, ARm.Value.ToString().Length);
        }

        private void ARs_Enter(object sender, EventArgs e)
        {
            ARs.Select(0, ARs.Value.ToString().Length);
        }
		/// <summary>
		/// Scope buttons events handlers.
		/// </summary>
        private void syncButton_Click(object sender, EventArgs e)
        {
            // Without a Command subscriber the buttons do nothing.
            if (scopeCommand != null)
                scopeCommand(this, eScopePadCommand.Sync, -1);
        }

        private void gotoButton_Click(object sender, EventArgs e)
        {
            if (scopeCommand != null)
                scopeCommand(this, eScopePadCommand.Slew, -1);
        }

        private void getTargetButton_Click(object sender, EventArgs e)
        {
            if (scopeCommand != null)
                scopeCommand(this, eScopePadCommand.GetPos, -1);
        }

        private void abortSlewButton_Click(object sender, EventArgs e)
        {
            if (scopeCommand != null)
                scopeCommand(this, eScopePadCommand.Stop, -1);
        }
        /// <summary>
        /// Handlers are kept in private fields so CalcDC, CalcAR and the button handlers can invoke
        /// them directly.
        /// </summary>
        public event TargetChanged UserTargetChanged
        {
            add { targetChanged += value; }
            remove { targetChanged -= value; }
        }
        public event ScopeCommandPad Command
        {
            add { scopeCommand += value; }
            remove { scopeCommand -= value; }
        }
    }
}
