using NUnit.Framework;
using RENLALIO.i18n;

namespace MisaLix.Tests
{
    public class MessageServerTests
    {
        [Test]
        public void KnownKeyGivesTextUnknownKeyGivesNull()
        {
            var ms = new MessageServer();
            ms.Language = "English";
            Assert.AreEqual("Do you want to quit MisaLix?", ms.getString("msgConfirmExit"));
            Assert.IsNull(ms.getString("_no_such_key"));
        }
    }
}
