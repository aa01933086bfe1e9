using System.Collections;
using System.Windows.Forms;

namespace RENLALIO.Zenrilio
{
    /// <summary>
    /// Base of the wizard pages: the options, database and devices the container hands them,
    /// a string server and the list the pages fill from the database.
    /// </summary>
    public class EQAZenrilioControl : UserControl
    {
        protected ProgramOptions configoptions;
        protected RENLALIO.i18n.MessageServer msgServer = new RENLALIO.i18n.MessageServer();
        protected RENLALIO.Database.eqDatabase db;
        protected IList list = new ArrayList();
        protected RENLALIO.Devices.Devices _devices;

        public ProgramOptions ConfigOptions
        {
            set { configoptions = value; }
        }

        public RENLALIO.Database.eqDatabase DataBase
        {
            set { db = value; }
        }

        public RENLALIO.Devices.Devices devices
        {
            set { _devices = value; }
        }
    }
}
