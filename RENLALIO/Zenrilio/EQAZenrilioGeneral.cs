/*
 * Lets the user pick, add, update and delete observing sites kept in db, and makes the picked site
 * the one stored in configoptions. On load the control sets its label texts, binds comboBoxNombre
 * to the site list and reselects the configured observatory. Each change of selection runs
 * updateParameters, which reads the site, copies it into configoptions and splits its decimal
 * latitude and longitude into degree, minute and second boxes. The Add and Update buttons go the
 * other way through genericDBWrite, joining those boxes back into signed decimals. After any
 * successful write or delete the list is rebound.
 */
using System;
using System.Windows.Forms;
using RENLALIO.Database.Interfaces;


namespace RENLALIO.Zenrilio
{
    public partial class EQAZenrilioGeneral : EQAZenrilioControl
    {
        public EQAZenrilioGeneral()
        {
            InitializeComponent();
        }
        private void EQAZenrilioGeneral_Load(object sender, EventArgs e)
        {
            SetUILanguage();
            // Kept before binding: the binding shows the first site, which updateParameters takes.
            string observatory = configoptions.Observatory;
            setDatasourceSites();
            //Mostrar información de los sites si hay alguno coincidiendo con el predeterminado
            if (comboBoxNombre.Items.Contains(observatory))
                comboBoxNombre.SelectedItem = observatory;
        }
        public void SetUILanguage()
        {
            // The language is set before any lookup so that each getString below returns text in
            // the configured language.
            msgServer.Language = configoptions.Language;
            groupBoxGeneral.Text = msgServer.getString("_zenrilio_general_title");
            GroupBoxObservatory.Text = msgServer.getString("_zenrilio_general_observatory");
            nombre.Text = msgServer.getString("_zenrilio_general_name");
            LabelLat.Text = msgServer.getString("_zenrilio_general_latitude");
            LabelLong.Text = msgServer.getString("_zenrilio_general_longitude");
            labelAlt.Text = msgServer.getString("_zenrilio_general_altitude");
            labelPress.Text = msgServer.getString("_zenrilio_general_press");
            labelTemp.Text = msgServer.getString("_zenrilio_general_temp");

            buttonDeleteObservatory.Text = msgServer.getString("_zenrilio_general_del");
            buttonUpdateObservatory.Text = msgServer.getString("_zenrilio_general_update");
            buttonAddObservatory.Text = msgServer.getString("_zenrilio_general_add");
            labelComents.Text = msgServer.getString("_zenrilio_general_comments");
        }

        private void setDatasourceSites()
        {
            // A new list each time: the combo's binding keeps its position per list instance, and
            // on a refilled shorter list a stale position (the deleted site) throws on the next choice.
            list = new System.Collections.ArrayList();
            // Clearing DataSource first means that if list comes back null the combo is left
            // unbound rather than still showing the old sites.
            comboBoxNombre.DataSource = null;
            db.getSiteList(ref list);
            if (list != null)
            {
                comboBoxNombre.DataSource = list;
            }
        }

        /// <summary>
        /// Looks the site up by the combo's text, not its SelectedItem. If getSite does not return
        /// Success, configoptions is left as it was and the fields show zeros and empty comments.
        /// </summary>
        private void updateParameters(object sender, EventArgs e)
        {
            double lat = 0, lon = 0;
            int alt = 0, temp = 0, press = 0,sign=1;
            double deg =0, min=0, sec=0;
            string comments =null;
          
            if (db.getSite(comboBoxNombre.Text, ref lat, ref lon, ref alt, ref temp, ref press, ref comments) == eStatusDB.Success)
            {
                // The shown site becomes the program's site, in a new location object so that
                // Cancel can put back the one the options held.
                configoptions.Observatory = comboBoxNombre.Text;
                configoptions.ObsDescription = comments;
                configoptions.observatoryLocation = new RENLALIO.ValsaRio.Astro.ObservatoryLocation();
                configoptions.observatoryLocation.ObsLatitude = lat;
                configoptions.observatoryLocation.ObsLongitude = lon;
                configoptions.observatoryLocation.ObsAltitude = alt;
                configoptions.observatoryLocation.ObsTemperature = temp;
                configoptions.observatoryLocation.ObsPressure = press;
            }
            TPreassure.Text = press.ToString();
            TTemp.Text = temp.ToString();
            TAlt.Text = alt.ToString();
            coments.Text = comments;
            
            // A positive longitude is shown as W and a negative one as E, the same convention
            // genericDBWrite uses when storing. A value of exactly zero gives sign 0, so it shows
            // E, and a zero latitude shows S.
            getCoord(lon, ref deg, ref min, ref sec, ref sign);
            TLngG.Value = Convert.ToDecimal(deg);
            TLngM.Value = Convert.ToDecimal(min);
            TLngS.Value = (int)sec;
            if (sign > 0)
                cLng.Text = "W";
            else
                cLng.Text = "E";
            deg = min = sec = 0;
            sign = 1;
            getCoord(lat, ref deg, ref min, ref sec, ref sign);
            TLatG.Value = Convert.ToDecimal(deg);
            TLatM.Value = Convert.ToDecimal(min);
            TLatS.Value = (int)sec;
            if (sign > 0)
                cLat.Text = "N";
            else
                cLat.Text = "S";
        }
        /// <summary>
        /// Splits a decimal coordinate into whole degrees (in hours), whole minutes and fractional
        /// seconds, all non-negative, and returns the sign separately. For -3.5125: sign is -1,
        /// hours 3, min 0.5125*60 = 30.75, sec 0.75*60 = 45, and then min becomes 30.
        /// </summary>
        private void getCoord(double coord, ref double hours, ref double min, ref double sec, ref int sign)
        {
            sign = Math.Sign(coord);
            hours = (int)(Math.Abs(coord));
            min = (Math.Abs(coord) - hours) * 60;
            sec = Math.Abs(min - (int)min) * 60;
            min = (int)min;
        }

        /// <summary>
        /// Reverses getCoord without the sign: 3, 30, 45 gives 3 + 0.5 + 0.0125 = 3.5125. Every
        /// part is taken as absolute, so the caller applies the hemisphere.
        /// </summary>
        private double setCoord( double hours, double min, double sec)
        {
            return Math.Abs(hours) + Math.Abs(min/60) + Math.Abs(sec /3600);
        }

        private void buttonDeleteObservatory_Click(object sender, EventArgs e)
        {
            // Deletes by the name currently in the combo's text. On success the rebind drops the
            // deleted name from the list.
            if (db.deleteSite(comboBoxNombre.Text) == eStatusDB.Success)
            {
                setDatasourceSites();
                MessageBox.Show("El observatorio ha sido eliminado correctamente", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            else
                MessageBox.Show("No se ha podido eliminar el observatorio", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Stop);

        }
        /// <summary>
        /// Shared by Add (insert true) and Update (false). Both send the combo text as the name
        /// with the same values and differ only in the database call and the messages.
        /// </summary>
        private void genericDBWrite(bool insert)
        {
            // The up-down values are cut to whole numbers before joining. South latitude and east
            // longitude become negative, matching how updateParameters reads them back.
            double lat = setCoord((int)TLatG.Value, (int)TLatM.Value, (int)TLatS.Value);
            if (cLat.Text.Equals("S"))
                lat *= -1;
            double lng = setCoord((int)TLngG.Value, (int)TLngM.Value, (int)TLngS.Value);
            if (cLng.Text.Equals("E"))
                lng *= -1;

            // Empty or non-numeric text stops the write here, before any database call.
            int temp, alt, press;
            if (!int.TryParse(TTemp.Text, out temp) || !int.TryParse(TAlt.Text, out alt) || !int.TryParse(TPreassure.Text, out press))
            {
                MessageBox.Show("La temperatura, la altitud y la presión deben ser valores numéricos", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if(insert)
            {
                if (db.addSite(comboBoxNombre.Text, lat, lng, alt,temp, press, coments.Text) == eStatusDB.Success)
                {
                    setDatasourceSites();
                    MessageBox.Show("El observatorio ha sido añadido correctamente", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                else
                    MessageBox.Show("No se ha podido añadir el observatorio, posiblemente ya exista", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                if (db.updateSite(comboBoxNombre.Text, lat, lng, alt, temp, press, coments.Text) == eStatusDB.Success)
                {
                    setDatasourceSites();
                    MessageBox.Show("El observatorio ha sido actualizado correctamente", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                else
                    MessageBox.Show("No se ha podido actualizar el observatorio", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }


        private void buttonAddObservatory_Click(object sender, EventArgs e)
        {
            genericDBWrite(true);
        }

        private void buttonUpdateObservatory_Click(object sender, EventArgs e)
        {
            genericDBWrite(false);
        }
    }
}
