// Stand-in for the I-NovaSDK assembly (INovaSDK.INovaCamera and its enums) that iNovaGAC reaches
// through INovaWrapper: one simulated 1280x1024 monochrome camera with an ST-4 port. Frames show
// the star of the native stand-ins (libstubsky); ST-4 lines move it.
using System;
using System.Threading;

namespace INovaSDK
{
    public enum ENUM_RESOLUTION { RESOLUTION_FULL }
    public enum ENUM_FRAME_SPEED { FRAME_SPEED_LOW, FRAME_SPEED_NORMAL, FRAME_SPEED_HIGH }
    public enum ENUM_DATA_WIDTH { DATA_WIDTH_8, DATA_WIDTH_12 }
    public enum ENUM_DIRECTION
    {
        DIRECTION_NONE, DIRECTION_NORTH, DIRECTION_SOUTH, DIRECTION_EAST, DIRECTION_WEST,
        DIRECTION_NORTHEAST, DIRECTION_NORTHWEST, DIRECTION_SOUTHEAST, DIRECTION_SOUTHWEST
    }
    public enum ENUM_SENDOR_ID
    {
        SENSOR_ID_ICX618AL, SENSOR_ID_ICX098BQ, SENSOR_ID_ICX204AK, SENSOR_ID_ICX445AL, SENSOR_ID_ICX445AQ,
        SENSOR_ID_ICX098BLE, SENSOR_ID_ICX204AL, SENSOR_ID_ICX205AK, SENSOR_ID_ICX205AL, SENSOR_ID_ICX674ALA,
        SENSOR_ID_ICX265ALA, SENSOR_ID_MT9M001, SENSOR_ID_MT9M034, SENSOR_ID_MT9M034M, SENSOR_ID_IMX185
    }

    public class INovaCamera
    {
        public const int MAX_GAIN = 1023;
        public const int MAX_BLACKLEVEL = 255;
        public const double MAX_EXPOSURE = 60000; // ms
        private const int W = 1280, H = 1024;

        /// <summary>The last frame: ushort (bytes big-endian) at 12 bits, byte at 8 bits.</summary>
        public Array RawData;
        private bool open, video;
        private double expMs = 10;
        private ENUM_FRAME_SPEED speed = ENUM_FRAME_SPEED.FRAME_SPEED_LOW;
        private volatile bool cancel;

        public int MaxCamera() { return 1; }

        /// <summary>Ids start at 1; returns the camera name or "DETECTERROR".</summary>
        public string OpenCamera(int id)
        {
            open = id == 1;
            return open ? GetName() : "DETECTERROR";
        }

        public void CloseCamera() { open = video = false; }
        public string GetName() { return "iNova stand-in"; }
        public bool InitCamera(ENUM_RESOLUTION resolution) { return open; }
        public ENUM_SENDOR_ID SensorID() { return ENUM_SENDOR_ID.SENSOR_ID_MT9M001; }
        public int GetImageWidth() { return W; }
        public int GetImageHeight() { return H; }
        public double GetPixelSizeX() { return 5.2; }
        public double GetPixelSizeY() { return 5.2; }
        public bool HasColorSensor() { return false; }
        public bool HasST4() { return true; }
        public void InitST4() { SendST4(ENUM_DIRECTION.DIRECTION_NONE); }
        public void SetAnalogGain(int gain) { }
        public void SetBlackLevel(int blackLevel) { }
        public void SetExpTime(double milliseconds) { expMs = Math.Min(milliseconds, MAX_EXPOSURE); }
        public void SetFrameSpeed(ENUM_FRAME_SPEED speed) { this.speed = speed; }
        public ENUM_FRAME_SPEED GetFrameSpeed() { return speed; }
        public ENUM_DATA_WIDTH GetDataWide() { return speed == ENUM_FRAME_SPEED.FRAME_SPEED_HIGH ? ENUM_DATA_WIDTH.DATA_WIDTH_8 : ENUM_DATA_WIDTH.DATA_WIDTH_12; }
        public void OpenVideo() { video = open; }
        public void CloseVideo() { video = false; }
        public void CancelLongExpTime() { cancel = true; }

        /// <summary>Exposes for the set time, then fills RawData; false if cancelled or not open.</summary>
        public bool GrabFrame()
        {
            if (!video) return false;
            cancel = false;
            DateTime end = DateTime.Now.AddMilliseconds(expMs);
            while (DateTime.Now < end && !cancel) Thread.Sleep(5);
            if (cancel) return false;
            ushort[] f = StubSky.Frame(W, H);
            if (GetDataWide() == ENUM_DATA_WIDTH.DATA_WIDTH_8)
            {
                byte[] b = new byte[f.Length];
                for (int i = 0; i < f.Length; i++) b[i] = (byte)(f[i] >> 8);
                RawData = b;
            }
            else
            {
                for (int i = 0; i < f.Length; i++) f[i] = (ushort)((f[i] << 8) | (f[i] >> 8));
                RawData = f;
            }
            return true;
        }

        /// <summary>Holds the ST-4 lines of the direction until the next call; NONE releases them.</summary>
        public void SendST4(ENUM_DIRECTION direction)
        {
            string d = direction.ToString();
            bool n = d.Contains("NORTH"), s = d.Contains("SOUTH"), e = d.Contains("EAST"), w = d.Contains("WEST");
            if (n || s) StubSky.Guide("inova", n ? 'N' : 'S', -1); else StubSky.Stop("inova", 1);
            if (e || w) StubSky.Guide("inova", e ? 'E' : 'W', -1); else StubSky.Stop("inova", 0);
        }
    }
}
