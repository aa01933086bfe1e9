/*
 * Sends one test guide pulse in a chosen compass direction once a guiding target has been taken.
 * It records the pulse start time and the axis offset to compare against, then marks the window as
 * busy testing. On disposal it releases night mode and device resources.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

using EQAControls= RENLALIO.Controls;
using EQADevices= RENLALIO.Devices;
using RENLALIO.ValsaRio;
using RENLALIO.Telescope.Interfaces;

namespace MisaLix
{
	public partial class MainWindow : Form
	{
        private void cmdTestPulse_Click(object sender, EventArgs e)
        {
            // Runs only when no pulse is already in progress and the guider is connected;
            // otherwise the click does nothing.
            if (!proccess && guider.IsConnected)
            {
                // With no taken target, there is nothing to measure the pulse against, so a
                // message is shown and no pulse is sent.
                if (!imgcomparer.TargetTaked || imgcomparer.Targets.Count == 0)
                {
                    ShowMessage("_MsgNoTargetTacked", System.Windows.Forms.MessageBoxIcon.Asterisk);
                    proccess = false;
                    return;
                }
                pnBetaTestPulse.Enabled = false;
                ePulseDir Pdir = ePulseDir.None;
                // North and South store dY as the starting position, and East and West store dX;
                // any other text leaves the direction None and btdPos unchanged.
                switch (cBetaTestDir.Text)
                {
                    case "N":
                        Pdir = ePulseDir.North;
                        btdPos = dY;
                        break;
                    case "S":
                        Pdir = ePulseDir.South;
                        btdPos = dY;
                        break;
                    case "E":
                        Pdir = ePulseDir.East;
                        btdPos = dX;
                        break;
                    case "W":
                        Pdir = ePulseDir.West;
                        btdPos = dX;
                        break;
                }
                pulseT = new TimeSpan(DateTime.Now.Ticks);
                guider.PulseGuide(Pdir, (int)TBetaTestPulse.Value);
                // Set after the pulse is sent, this makes later clicks fail the check above until
                // it is cleared.
                proccess = true;

                status = StatusEnum.BetaTesting;
            }
        }

		protected override void Dispose(bool disposing)
		{
            // Night mode and devices are handled even when disposing is false; only the designer
            // components depend on that flag.
            if(nv != null && nv.NightMode)
                nv.Reset();
            if (devices != null)
                devices.Dispose();

            if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
	
}
