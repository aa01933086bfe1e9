/*
 * Reads Minor Planet Center orbital element files, from a local path or a web address, into sorted
 * lists keyed by object name. Each loader opens a text stream, parses fixed-width columns of each
 * data line into an OrbitalElements record, tags it as comet "C" or asteroid "A", and adds it to
 * the caller's SortedList. A Julian day converter turns the epoch date into JD. Any exception ends
 * loading quietly, and entries added up to that point stay in the list.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;


namespace Ephemerids
{
    /// <summary>
    /// Loading of orbital elements files
    /// </summary>
    public class LoadOrbitalElements 
    {

        /// <summary>
        /// Load the comets list from an MPC file
        /// </summary>
        /// <param name="CometList">the resulting comets list</param>
        /// <param name="filename">input file path or address</param>
        /// <param name="uri">true if filename is a web address</param>
        public void loadCometMPC(ref SortedList CometList, string filename, bool uri) {

            // A short line or a non-numeric field throws here, and reading stops with the lines
            // before it already loaded.
            try	{

                StreamReader inputStreamR;
                if (uri) {
                    inputStreamR = new StreamReader(WebRequest.Create(filename).GetResponse().GetResponseStream());
                } else {
                    // A missing local file leaves the list untouched.
                    if (!File.Exists(filename)) { return; }
                    inputStreamR = File.OpenText(filename);
                }
                string line;
                // Used only for its JulianDay conversion of each line's perihelion date.
                RENLALIO.ValsaRio.Astro.CoordsTime tmp = new RENLALIO.ValsaRio.Astro.CoordsTime();

                while ( (line = inputStreamR.ReadLine()) != null) {

                    string format = line.Substring(4,1);
                    // The first line without C, P or D in column 5 stops loading, keeping every
                    // comet added before it.
                    if ( format != "C" && format != "P" && format != "D") { return; }

                    OrbitalElements o = new OrbitalElements();

                    o.ProvisionatlDesignation = line.Substring(5, 7).Trim();

                    int year = int.Parse(line.Substring(14, 4));
                    int month = int.Parse(line.Substring(19, 2));
                    int day = int.Parse(line.Substring(22, 2));
                    // The four digits are the fraction of the day, turned into hours: "5000" gives
                    // 24 * 5000 / 10000 = 12.
                    double UT = 24 * double.Parse(line.Substring(25, 4)) / 10000.0;

                    o.JD = tmp.JulianDay(day, month, year, UT);
                    o.equinox = 2000;
                    // Comets are described by perihelion distance q, so semimajor axis and mean
                    // anomaly are zeroed; the asteroid loader does the reverse.
                    o.a = 0;
                    o.M = 0;
                    // Integer part plus fraction, with blanks in the fraction read as zeros: "01"
                    // and "2345 " give 1 + 234500 / 1000000 = 1.2345.
                    o.q = double.Parse(line.Substring(30, 2)) + double.Parse(line.Substring(33, 6).Replace(" ", "0")) / 1000000;
                    o.e = double.Parse(line.Substring(41, 1)) + double.Parse(line.Substring(43, 6).Replace(" ", "0")) / 1000000;
                    o.peri = double.Parse(line.Substring(51, 3)) + double.Parse(line.Substring(55, 4).Replace(" ", "0")) / 10000;
                    o.node = double.Parse(line.Substring(61, 3)) + double.Parse(line.Substring(65, 4).Replace(" ", "0")) / 10000;
                    o.i = double.Parse(line.Substring(71, 3)) + double.Parse(line.Substring(75, 4).Replace(" ", "0")) / 10000;
                    o.MH = double.Parse(line.Substring(91, 2)) + double.Parse(line.Substring(94, 2).Replace(" ", "0")) / 100;
                    o.MG = double.Parse(line.Substring(96, 2)) + double.Parse(line.Substring(99, 2).Replace(" ", "0")) / 100;
                    // Designation and name, columns 103-158; the reference follows.
                    o.Name = line.Substring(102, Math.Min(56, line.Length - 102)).Trim();

                    // A blank name falls back to the provisional designation as the list key.
                    string key = o.Name == "" ? o.ProvisionatlDesignation : o.Name;

                    o.ObjetType = "C";
                    // Repeated keys are ignored, so the first line with a given key wins and
                    // loading continues with the next line.
                    if (CometList.IndexOfKey(key) < 0) {
                        CometList.Add(key, o);
                    }

                }
                
                inputStreamR.Close();

            }
            catch (Exception) {}
        }

        /// <summary>
        /// Load the asteroids list from an MPC file
        /// </summary>
        /// <param name="AstList">the resulting asteroids list</param>
        /// <param name="filename">input file path or address</param>
        /// <param name="uri">true if filename is a web address</param>
        /// <param name="max">maximum number of asteroids to load</param>
        public void loadAsteroidMPC(ref SortedList AstList, string filename, bool uri, int max) {

            int count = 0;

            try	{

                StreamReader inputStreamR;
                if (uri) {
                    // Any failure to reach the web address returns with the list unchanged.
                    try {
                        inputStreamR = new StreamReader(WebRequest.Create(filename).GetResponse().GetResponseStream());
                    }
                    catch { return; }
                } else {
                    if (!File.Exists(filename)) { return; }
                    inputStreamR = File.OpenText(filename);
                }
                string line;
                RENLALIO.ValsaRio.Astro.CoordsTime tmp = new RENLALIO.ValsaRio.Astro.CoordsTime();


                // Skips the header up to the column title line, then the next loop skips to the
                // dashed rule; data lines follow it.
                while ( (line = inputStreamR.ReadLine()) != null) { if (line.Length > 17 && line.Substring(0, 17) == "Des'n     H     G") break; }
                while ( (line = inputStreamR.ReadLine()) != null) { if (line.Length > 10 && line.Substring(0, 10) == "----------") break; }

                // Packed date digits: IndexOf plus one maps "1" to 1, "9" to 9 and "A" to 10,
                // giving month and day.
                string mpcvar = "123456789ABCDEFGHIJKLMNOPQRSTUV";
                int YY, MM, DD;
                while ( (line = inputStreamR.ReadLine()) != null) {

                    // Only lines with a value in the integer part of the semimajor axis count as
                    // data; others are skipped without counting.
                    if (line.Substring(92, 3).Trim() != "") {

                        count++;
                        // The count includes lines later dropped as duplicate keys, so at most max
                        // data lines are parsed; with max at 0 nothing is loaded.
                        if (count > max) {
                            inputStreamR.Close();
                            return;
                        }

                        OrbitalElements o = new OrbitalElements();

                        string Y = line.Substring(20,1);
                        YY = int.Parse(line.Substring(21, 2));
                        // The century letter sets the year: "J" with "98" gives 1998, "K" with
                        // "05" gives 2005; any other letter leaves the two-digit year as it is.
                        switch (Y)
                        {
                            case "J":
                                YY += 1900;
                                break;
                            case "K":
                                YY += 2000;
                                break;
                        }
                        MM = mpcvar.IndexOf(line.Substring(23, 1)) + 1;
                        DD = mpcvar.IndexOf(line.Substring(24, 1)) + 1;
                        // The asteroid epoch is taken at 0 h UT.
                        o.JD = tmp.JulianDay(DD, MM, YY, 0);
                        o.equinox = 2000;
                        o.q = 0;
                        // Seven fractional digits, so "001" and "2345678" give 1.2345678.
                        o.a = double.Parse(line.Substring(92, 3)) + double.Parse(line.Substring(96, 7).Replace(" ", "0"))/10000000;
                        o.M = double.Parse(line.Substring(26, 3)) + double.Parse(line.Substring(30, 5).Replace(" ", "0"))/100000;
                        o.e = double.Parse(line.Substring(70, 1)) + double.Parse(line.Substring(72, 7).Replace(" ", "0"))/10000000;
                        o.peri = double.Parse(line.Substring(37, 3)) + double.Parse(line.Substring(41, 5).Replace(" ", "0"))/100000;
                        o.node = double.Parse(line.Substring(48, 3)) + double.Parse(line.Substring(52, 5).Replace(" ", "0"))/100000;
                        o.i = double.Parse(line.Substring(59, 3)) + double.Parse(line.Substring(63, 5).Replace(" ", "0"))/100000;
                        o.MH = double.Parse(line.Substring(8, 2)) + double.Parse(line.Substring(11, 2).Replace(" ", "0")) / 100;
                        o.MG = double.Parse(line.Substring(14, 2)) + double.Parse(line.Substring(17, 2).Replace(" ", "0")) / 100;
                        // The readable designation sits in columns 175 to 194.
                        o.Name = line.Substring(174, 20).Trim();

                        // Strips a parenthesised number when text follows it, so "(433) Eros"
                        // becomes "Eros"; a bare "(433)" is kept whole.
                        if (o.Name.IndexOf("(") >= 0 && o.Name.Substring(o.Name.IndexOf(")") + 1).Trim().Length > 0) {
                            o.Name = o.Name.Substring(o.Name.IndexOf(")") + 1).Trim();
                        }

                        string key = o.Name;
                        o.ObjetType = "A";
                        // Duplicate names keep the first entry.
                        if (AstList.IndexOfKey(key) < 0) {
                            AstList.Add(key, o);
                        }

                    }

                }

                inputStreamR.Close();

            }
            catch (Exception) {}

        }

    }
}
