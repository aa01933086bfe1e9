using System.Windows.Forms;
using RENLALIO.i18n;

namespace MisaLix
{
    /// <summary>
    /// About dialog: logo, version and what the program does, in the language of the options.
    /// </summary>
    public partial class AcercaDeMisaLix : Form
    {
        public MessageServer Messages;

        public AcercaDeMisaLix()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs Messages set first.
        /// </summary>
        public void SetUILanguage(string language)
        {
            Messages.Language = language;
            Text = Messages.getString("_mw_mnAbout");
            lInfo.Text = Messages.getString("_about_Info");
        }
    }
}
