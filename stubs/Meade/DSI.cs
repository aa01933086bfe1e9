// Stand-in for the Meade DSI imaging library (Meade.Imager: AImager, DSI; Meade.Imaging: MeadeImage,
// ImageEventArgs) that DSICam drives: one simulated DSI2 (752x582, monochrome) whose frames show the
// star of the native stand-ins (libstubsky), delivered as rows of doubles through OnNewImage.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Meade.Imaging;

namespace Meade.Imaging
{
    /// <summary>A frame of doubles in unmanaged memory, Pitch doubles from one row to the next.</summary>
    public class MeadeImage : IDisposable
    {
        public readonly int Width, Height, Pitch;
        public readonly double MaxIntensity;
        public IntPtr ImageData, ImageDataRed, ImageDataGreen, ImageDataBlue;

        public MeadeImage(ushort[] frame, int width, int height, double maxIntensity)
        {
            Width = width; Height = height; Pitch = width; MaxIntensity = maxIntensity;
            double[] d = new double[frame.Length];
            double scale = maxIntensity / 65535;
            for (int i = 0; i < d.Length; i++) d[i] = Math.Round(frame[i] * scale);
            ImageData = ImageDataRed = ImageDataGreen = ImageDataBlue = Marshal.AllocHGlobal(d.Length * sizeof(double));
            Marshal.Copy(d, 0, ImageData, d.Length);
        }

        ~MeadeImage() { Dispose(); }

        public void Dispose()
        {
            if (ImageData != IntPtr.Zero) Marshal.FreeHGlobal(ImageData);
            ImageData = ImageDataRed = ImageDataGreen = ImageDataBlue = IntPtr.Zero;
            GC.SuppressFinalize(this);
        }
    }

    public class ImageEventArgs : EventArgs
    {
        public readonly MeadeImage theImage;
        public ImageEventArgs(MeadeImage image) { theImage = image; }
    }
}

namespace Meade.Imager
{
    public abstract class AImager : IDisposable
    {
        public enum ErrorCode { Success, NotFound }
        public enum ADCtype { ADC_16Bit }
        public enum ImagerStatusType { Idle, Exposing }
        public delegate void ImageHandler(object sender, ImageEventArgs e);

        public event ImageHandler OnNewImage;
        public double ExposureTime = 1, Gain = 0.5, Offset = 0.5, Gamma = 1;   // s, 0..1, 0..1
        public bool AutoStretch;
        public ADCtype ADCSelect = ADCtype.ADC_16Bit;

        public abstract string[] ImagerList();
        public abstract ErrorCode InitImager(string id);
        public abstract string Name { get; }
        public abstract ImagerStatusType ImagerStatus { get; }
        public abstract void BeginImaging(bool continuous);
        public abstract void AbortImaging();
        public abstract void StopImaging();
        public abstract void disconnect();
        public abstract void Dispose();

        protected void RaiseNewImage(MeadeImage image)
        {
            ImageHandler h = OnNewImage;
            if (h != null) h(this, new ImageEventArgs(image));
        }
    }

    public class DSI : AImager
    {
        private const int W = 752, H = 582;
        private const string Id = "DSI USB #1";
        private string name = "";
        private bool disposed;
        private volatile bool continuous, abort;
        private volatile ImagerStatusType status = ImagerStatusType.Idle;
        private Thread worker;

        public override string[] ImagerList() { return new string[] { Id }; }
        public override string Name { get { return name; } }
        public override ImagerStatusType ImagerStatus { get { return status; } }

        public override ErrorCode InitImager(string id)
        {
            if (disposed) throw new ObjectDisposedException("DSI");
            if (id != Id) return ErrorCode.NotFound;
            name = "DSI2";
            return ErrorCode.Success;
        }

        public override void BeginImaging(bool continuous)
        {
            if (name == "" || status != ImagerStatusType.Idle) return;
            this.continuous = continuous;
            abort = false;
            status = ImagerStatusType.Exposing;
            worker = new Thread(Imaging) { IsBackground = true, Name = "DSI imaging" };
            worker.Start();
        }

        public override void AbortImaging() { abort = true; continuous = false; }
        public override void StopImaging() { continuous = false; }
        public override void disconnect() { AbortImaging(); name = ""; }
        public override void Dispose() { disconnect(); disposed = true; }

        private void Imaging()
        {
            do
            {
                DateTime end = DateTime.Now.AddSeconds(ExposureTime);
                while (!abort && DateTime.Now < end) Thread.Sleep(5);
                if (abort) break;
                RaiseNewImage(new MeadeImage(StubSky.Frame(W, H), W, H, 65535));
            } while (continuous && !abort);
            status = ImagerStatusType.Idle;
        }
    }
}
