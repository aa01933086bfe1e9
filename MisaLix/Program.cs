/*
 * Starts the Windows Forms app with visual styles and runs MainWindow; any exception escaping the
 * message loop is caught and Main returns.
 */
using System;
using System.Windows.Forms;

namespace MisaLix
{
    static class Program {
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            try {
                Application.Run(new MainWindow());
            } catch (Exception ex) {
                string kk = ex.Message;
            }
        }
    }
}
