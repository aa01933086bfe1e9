/*
 * Downloads the file at the set address into the system temp folder on a background thread, while
 * a window timer shows the byte count and percentage once a second. Callers set Uri, Length,
 * LabelDownload and Version before the form loads, because the Load handler reads them; after the
 * dialog closes, Result and Path2Setup report the outcome and where the file was saved. The worker
 * thread and the timer share the writed counter. The worker ends the dialog through Finish, which
 * hands the DialogResult back to the window's thread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.IO;

namespace MisaLix.dialogs
{
    public partial class DownLoad : Form
    {
        private String tmpPath;
        public String Path2Setup { get { return tmpPath; } }
        private String uri;
        public String Uri { set { uri = value; } }
        private String lDownload;
        public String LabelDownload { set { lDownload = value; } }
        public String Version { set { this.Text = "MisaLix " + value; } }
        private int length;
        public int Length { set { length = value; } }
        private UpdateResult result;
        public UpdateResult Result { get { return result; } }
        private Thread ThDownload;
        private int writed;
        /// <summary>
        /// UriNotAvailable means the response could not be opened; TrasferFail covers any error
        /// while reading the stream or writing the temp file.
        /// </summary>
        public enum UpdateResult { OK, UriNotAvailable, TrasferFail };
        public DownLoad()
        {
            InitializeComponent();
        }

        private void DownLoad_Load(object sender, EventArgs e)
        {
            // length is the expected size in bytes; it sets the bar's maximum and is the divisor
            // for the percentage.
            progressBar1.Maximum = length;
            this.lSetupUpdate.Text = lDownload;
            writed = 0;
            ThDownload = new Thread(DownloadThread);
            ThDownload.Name = "Update version Thread";
            ThDownload.TrySetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive once the window is gone.
            ThDownload.IsBackground = true;
            ThDownload.Start();
            System.Windows.Forms.Timer ti = new System.Windows.Forms.Timer();
            ti.Tick += new EventHandler(ProgressCount);
            ti.Interval = 1000;
            ti.Start();
        }
        private void DownloadThread()
        {
            BinaryReader r;
            try
            {
                r = new BinaryReader(WebRequest.Create(uri).GetResponse().GetResponseStream());
            }
            catch (Exception)
            {
                result = UpdateResult.UriNotAvailable;
                Finish(System.Windows.Forms.DialogResult.Cancel);
                return;
            }
            try
            {
                // The temp file takes the text after the last slash of the address, so
                // "a/b/setup.exe" gives the temp folder plus "setup.exe".
                tmpPath = Path.GetTempPath() + uri.Substring(uri.LastIndexOf("/") + 1);
                // FileMode.CreateNew throws if the file exists, so any earlier copy is removed
                // first.
                if (File.Exists(tmpPath)) File.Delete(tmpPath);
                FileStream fs = new FileStream(tmpPath, FileMode.CreateNew);
                BinaryWriter w = new BinaryWriter(fs);
                int bufferSize = 2048;
                bool doWhile = true;
                while (doWhile)
                {
                    // ReadBytes returns fewer bytes near the end and an empty array at end of
                    // stream, which stops the loop.
                    byte[] data = r.ReadBytes(bufferSize);
                    if (data.Length > 0)
                    {
                        w.Write(data, 0, data.Length);
                        writed += data.Length;
                    }
                    else doWhile = false;
                }
                r.Close();
                w.Close();
                fs.Close();
                result = UpdateResult.OK;
                Finish(System.Windows.Forms.DialogResult.OK);
            }
            catch (Exception)
            {
                result = UpdateResult.TrasferFail;
                Finish(System.Windows.Forms.DialogResult.Cancel);
            }
        }
        // The worker thread hands the result to the window's thread.
        private void Finish(DialogResult dr)
        {
            this.BeginInvoke((MethodInvoker)delegate { this.DialogResult = dr; });
        }
        private void ProgressCount(object sender, EventArgs e)
        {
            // Clamped because a Value above Maximum throws, which happens if more bytes arrive
            // than Length announced.
            this.progressBar1.Value = Math.Min(length, writed);
            this.progressBar1.Refresh();
            // For example, 1024 of 4096 bytes gives 102400 / 4096 = 25.
            int prc = (writed * 100) / length;
            this.lSetupUpdate.Text = lDownload + " " + writed.ToString() + " bytes " + prc.ToString() + "%";
        }
    }
}
