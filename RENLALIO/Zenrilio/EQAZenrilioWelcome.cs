/*
 * Welcome step where the user picks the interface language. The combo box and
 * configoptions.Language are kept in step, and SetUILanguage reloads the four texts from msgServer
 * in that language, turning "#NL#" markers into line breaks.
 */
using System;
using System.Windows.Forms;
using RENLALIO.Controls;
using RENLALIO.i18n;

namespace RENLALIO.Zenrilio
{
    public partial class EQAZenrilioWelcome : EQAZenrilioControl
    {
        #region constructor
        public EQAZenrilioWelcome()
        {
            InitializeComponent();
        }
        #endregion
        // Eventos del control.

        #region eventos a nivel de controles

        private void EQAZenrilioWelcome_Load(object sender, EventArgs e)
        {
            // Shows the stored language in the combo box, then applies it to the texts.
            this.comboBoxLang.Text = configoptions.Language;
            SetUILanguage();
        }

        public void SetUILanguage()
        {
            // Set before the lookups so getString returns strings in the chosen language.
            this.msgServer.Language = configoptions.Language;
            this.welcomeText.Text = msgServer.getString("_zenrilio_welcomeText").Replace("#NL#", Environment.NewLine);
            this.welcomeText2.Text = msgServer.getString("_zenrilio_welcomeText2").Replace("#NL#", Environment.NewLine);
            // Keys do not follow control names: labelLang uses the third key and welcomeText3 the
            // fourth.
            this.labelLang.Text = msgServer.getString("_zenrilio_welcomeText3").Replace("#NL#", Environment.NewLine);
            this.welcomeText3.Text = msgServer.getString("_zenrilio_welcomeText4").Replace("#NL#", Environment.NewLine);
        }

        private void language_changed(object sender, EventArgs e)
        {
            // Stored before SetUILanguage, which reads the language from configoptions.
            this.configoptions.Language = this.comboBoxLang.Text;
            SetUILanguage();
        }

        #endregion
    }
}
