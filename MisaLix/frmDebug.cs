/*
 * Debug output window: AddDebug writes each message on a new line of the multiline box, and
 * ResetDebug clears it, either when called or from the reset button.
 */
using System;
using System.Windows.Forms;

namespace MisaLix
{
    public partial class frmDebug : Form
    {
        public frmDebug()
        {
            InitializeComponent();
        }

        private void cmdReset_Click(object sender, EventArgs e)
        {
            ResetDebug();
        }

        public void ResetDebug()
        {
            TOut.Text = "";
        }

        public void AddDebug(string txt)
        {
            TOut.AppendText("\r\n" + txt);
        }
    }
}
