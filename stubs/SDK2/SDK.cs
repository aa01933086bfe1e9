// Stand-in for SDK2, the video SDK of the iNova PLA cameras that iNovaPL drives: one simulated
// 640x480 monochrome "PLA-M" camera streaming frames of the set exposure time (at most 10 per
// second) with the star of the native stand-ins (libstubsky); its ST-4 port moves the star.
// libgdiplus has no 16-bit bitmaps, so Image16Bits is a 24-bit bitmap of the 16-bit frame's top byte.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;

namespace SDK2
{
    public enum eResolution { Full }
    public enum eCaptureMode { Video, Snapshot }
    public enum eReadoutMode { Int8, Int16 }
    public enum eCameraType { HB, Standard }
    public enum eST4Move { North, South, East, West, AllStop }

    public class CameraInfo
    {
        public string CameraName;
        public double PixelSize;
        public bool HasST4;
        public eCameraType CameraType;
    }

    public class NewFrameEventArgs : EventArgs
    {
        public readonly DateTime Time = DateTime.Now;
    }

    public class SDK : IDisposable
    {
        private const int W = 640, H = 480;
        private readonly CameraInfo info = new CameraInfo { CameraName = "PLA-M stand-in", PixelSize = 6.0, HasST4 = true, CameraType = eCameraType.Standard };
        private bool init, videoOpen;
        private volatile bool reading, running, restart;
        private Thread capture;

        public event EventHandler<NewFrameEventArgs> NewFrame;
        public ushort AnalogGain;
        public uint ExpTime;                 // ms
        public bool EnableCapture;
        public eCaptureMode CaptureMode;
        public eReadoutMode ReadoutMode;
        public Bitmap Image8Bits, Image16Bits;

        /// <summary>cores: the processors the capture may use (0 if unknown).</summary>
        public SDK(int cores) { }

        public CameraInfo CameraInformation { get { return info; } }
        public bool InitCamera(eResolution resolution) { return init = true; }
        public void InitST4() { MoveST4(eST4Move.AllStop, 0); }
        public void OpenVideo() { videoOpen = init; }
        public void StartLecture() { reading = true; }
        public void StopLecture() { reading = false; }
        public void UpdateExpTime() { restart = true; }
        public void CancelExposure() { restart = true; }

        public void StartCaptureThread()
        {
            if (running || !videoOpen) return;
            running = true;
            capture = new Thread(Capture) { IsBackground = true, Name = "SDK2 capture" };
            capture.Start();
        }

        public void StopCaptureThread()
        {
            running = false;
            if (capture != null) capture.Join();
            capture = null;
        }

        /// <summary>Drives the ST-4 lines for ms milliseconds, or until AllStop when ms is 0 (a held
        /// move); AllStop releases both axes.</summary>
        public void MoveST4(eST4Move move, int ms)
        {
            if (move == eST4Move.AllStop) { StubSky.Stop("sdk2", 0); StubSky.Stop("sdk2", 1); }
            else StubSky.Guide("sdk2", move.ToString()[0], ms > 0 ? ms : -1);
        }

        public void Dispose()
        {
            StopCaptureThread();
            init = videoOpen = false;
        }

        private void Capture()
        {
            while (running)
            {
                restart = false;
                DateTime end = DateTime.Now.AddMilliseconds(Math.Max(ExpTime, 100));
                while (running && !restart && DateTime.Now < end) Thread.Sleep(5);
                if (!running || restart || !reading || !EnableCapture || CaptureMode != eCaptureMode.Video) continue;
                Bitmap b = ToBitmap(StubSky.Frame(W, H));
                if (ReadoutMode == eReadoutMode.Int16) Image16Bits = b; else Image8Bits = b;
                EventHandler<NewFrameEventArgs> h = NewFrame;
                if (h != null) h(this, new NewFrameEventArgs());
            }
        }

        private static Bitmap ToBitmap(ushort[] f)
        {
            Bitmap b = new Bitmap(W, H, PixelFormat.Format24bppRgb);
            BitmapData d = b.LockBits(new Rectangle(0, 0, W, H), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] row = new byte[d.Stride];
            for (int y = 0; y < H; y++)
            {
                for (int x = 0; x < W; x++) row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = (byte)(f[y * W + x] >> 8);
                Marshal.Copy(row, 0, d.Scan0 + y * d.Stride, d.Stride);
            }
            b.UnlockBits(d);
            return b;
        }
    }
}
