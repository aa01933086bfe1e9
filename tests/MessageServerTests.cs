using NUnit.Framework;
using RENLALIO.i18n;

namespace MisaLix.Tests
{
    public class MessageServerTests
    {
        // As the main window and the wizard do: a MessageServer set to the chosen language.
        // English comes from the en-US satellite assembly, Español from the neutral resource.
        [Test]
        public void ChosenLanguageGivesItsStrings()
        {
            var ms = new MessageServer();
            ms.Language = "English";
            Assert.AreEqual("Select the MisaLix language:", ms.getString("_zenrilio_welcomeText3"));
            ms.Language = "Español";
            Assert.AreEqual("Seleccione el idioma:", ms.getString("_zenrilio_welcomeText3"));
        }
    }
}
