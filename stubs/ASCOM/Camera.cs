// Stand-in for ASCOM.DriverAccess.Camera: no Windows chooser or COM drivers here, so there is one
// simulated device, "ASCOM.Simulator.Camera", a 640x480 monochrome camera whose frames show the
// star of the native stand-ins (libstubsky); its ST-4 pulses move that star.
using System;
using System.Windows.Forms;
using ASCOM.DeviceInterface;

namespace ASCOM.DriverAccess
{
    /// <summary>
    /// Simulates one monochrome camera: an exposure only sets an end time, and the first ImageArray
    /// read after that end renders StubSky's frame, which is kept until the next exposure.
    /// </summary>
    public class Camera : IDisposable
    {
        public const string ProgId = "ASCOM.Simulator.Camera";
        private const int W = 640, H = 480;
        private bool connected;
        private DateTime expEnd = DateTime.MaxValue, pulseEnd = DateTime.MinValue;
        private int[,] image;

        /// <summary>Where Windows shows the chooser, this returns the one simulated device.</summary>
        public static string Choose(string progId) { return ProgId; }

        public Camera(string progId)
        {
            if (progId != ProgId) throw new ArgumentException("No ASCOM camera driver " + progId);
        }

        public bool Connected { get { return connected; } set { connected = value; } }
        public int CameraXSize { get { Check(); return W; } }
        public int CameraYSize { get { Check(); return H; } }
        public int MaxADU { get { return 65535; } }
        public int MaxBinX { get { return 1; } }
        public int MaxBinY { get { return 1; } }
        public double PixelSizeX { get { return 5.6; } }
        public double PixelSizeY { get { return 5.6; } }
        public SensorType SensorType { get { return SensorType.Monochrome; } }
        public bool CanAbortExposure { get { return true; } }
        public bool CanPulseGuide { get { return true; } }
        public bool IsPulseGuiding { get { return DateTime.Now < pulseEnd; } }
        public bool ImageReady { get { return connected && DateTime.Now >= expEnd; } }

        /// <summary>The frame as ASCOM delivers it, [x, y], rendered when the exposure ends.</summary>
        public object ImageArray
        {
            get
            {
                if (!ImageReady) throw new InvalidOperationException("No image ready");
                if (image == null)
                {
                    ushort[] f = StubSky.Frame(W, H);
                    image = new int[W, H];
                    for (int y = 0; y < H; y++)
                        for (int x = 0; x < W; x++) image[x, y] = f[y * W + x];
                }
                return image;
            }
        }

        /// <summary>
        /// The light argument is ignored here, so a dark frame still shows the star, unlike ASCOM,
        /// where false asks for a dark frame.
        /// </summary>
        public void StartExposure(double duration, bool light)
        {
            Check();
            image = null;
            expEnd = DateTime.Now.AddSeconds(duration);
        }

        public void AbortExposure() { expEnd = DateTime.MaxValue; image = null; }

        public void PulseGuide(GuideDirections direction, int duration)
        {
            Check();
            StubSky.Guide("ascomcam", "NSEW"[(int)direction], duration);
            DateTime end = DateTime.Now.AddMilliseconds(duration);
            if (end > pulseEnd) pulseEnd = end;
        }

        public void SetupDialog()
        {
            MessageBox.Show("Simulated camera " + ProgId + ": " + W + "x" + H + ", monochrome, ST-4 port.", ProgId);
        }

        public void Dispose() { connected = false; }

        private void Check()
        {
            if (!connected) throw new InvalidOperationException("Camera not connected");
        }
    }
}
