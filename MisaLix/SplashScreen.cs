using System.Windows.Forms;

namespace MisaLix
{
    /// <summary>
    /// Start-up window shown on its own thread while MainWindow loads.
    /// </summary>
    public partial class SplashScreen : Form
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
