using System;
using System.Windows.Forms;
using eGo.DA1GOTOImp;

namespace eGo.DA1GOTOProgress
{
    /// <summary>
    /// Small window showing the status texts and progress of a DA1 GoTo while it runs. Closing it
    /// by hand only hides it, so the driver can show it again on the next GoTo.
    /// </summary>
    public partial class DA1GotoProgress : Form
    {
        private DA1GotoImp eGo;

        public DA1GotoProgress(ref DA1GotoImp eGo)
        {
            InitializeComponent();
            this.eGo = eGo;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            lGeneral.Text = eGo.statusGeneral;
            lAR.Text = eGo.statusAR;
            lDEC.Text = eGo.statusDEC;
            lCorrected.Text = "Corrected R.A.: " + eGo.statusCorrectedAR + " microsteps";
            pbMovement.Value = Math.Max(0, Math.Min(100, eGo.getStatusMovement()));
        }

        private void DA1GotoProgress_VisibleChanged(object sender, EventArgs e)
        {
            timer.Enabled = Visible;
        }

        private void DA1GotoProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
