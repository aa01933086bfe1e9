// Stand-in for DirectShow as DShSampler's SampleGrabber uses it through DShowNET: the video input
// devices (DsDevice) and a capture graph (source -> RGB24 sample grabber) that hands each frame to
// an ISampleGrabberCB. One simulated 640x480 webcam streams frames, bottom-up RGB24 as DirectShow
// delivers them, showing the star of the native stand-ins (libstubsky).
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace DShowNET.Device
{
    public class DsDevice
    {
        public readonly string Name;
        private DsDevice(string name) { Name = name; }

        /// <summary>The video input devices present: the one simulated webcam.</summary>
        public static ArrayList GetVideoInputDevices()
        {
            // Always this one fixed device in this stub; DirectShow lists the video capture
            // devices actually installed.
            return new ArrayList { new DsDevice("Simulated webcam") };
        }
    }
}

namespace DShowNET
{
    public interface ISampleGrabberCB
    {
        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    public class CaptureGraph : IDisposable
    {
        public readonly Size VideoSize = new Size(640, 480);
        private readonly Device.DsDevice device;
        private ISampleGrabberCB callback;
        private decimal fps = 15;
        private volatile bool running;
        private Thread thread;

        public CaptureGraph(Device.DsDevice device) { this.device = device; }

        public void SetCallback(ISampleGrabberCB cb) { callback = cb; }

        public void Run()
        {
            if (running) return;
            running = true;
            thread = new Thread(Stream) { IsBackground = true, Name = "DirectShow stand-in" };
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            if (thread != null && thread != Thread.CurrentThread) thread.Join();
            thread = null;
        }

        public void Dispose() { Stop(); }

        /// <summary>The device's property page: the frame rate.</summary>
        public DialogResult ShowPropertyPage(IWin32Window owner)
        {
            using (Form f = new Form { Text = device.Name + " Properties", FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(240, 80) })
            {
                NumericUpDown rate = new NumericUpDown { Minimum = 1, Maximum = 30, Value = fps, Location = new Point(130, 12), Width = 90 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(64, 46) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(148, 46) };
                f.Controls.AddRange(new Control[] { new Label { Text = "Frames per second", Location = new Point(10, 14), AutoSize = true }, rate, ok, cancel });
                f.AcceptButton = ok; f.CancelButton = cancel;
                DialogResult r = f.ShowDialog(owner);
                if (r == DialogResult.OK) fps = rate.Value;
                return r;
            }
        }

        private void Stream()
        {
            int w = VideoSize.Width, h = VideoSize.Height, len = w * h * 3;
            IntPtr buf = Marshal.AllocHGlobal(len);
            byte[] rgb = new byte[len];
            DateTime start = DateTime.Now;
            try
            {
                while (running)
                {
                    Thread.Sleep((int)(1000 / fps));
                    ushort[] f = StubSky.Frame(w, h);
                    for (int y = 0; y < h; y++)
                        for (int x = 0, o = (h - 1 - y) * w * 3; x < w; x++, o += 3)
                            rgb[o] = rgb[o + 1] = rgb[o + 2] = (byte)(f[y * w + x] >> 8);
                    Marshal.Copy(rgb, 0, buf, len);
                    ISampleGrabberCB cb = callback;
                    if (cb != null && running) cb.BufferCB((DateTime.Now - start).TotalSeconds, buf, len);
                }
            }
            finally { Marshal.FreeHGlobal(buf); }
        }
    }
}
