// Stand-in for the FTDISharp wrapper of the FTDI D2XX driver, as PierroUSBGuider uses it: one
// simulated "DLP-USB245M" adapter in bit-bang mode. Each byte written is logged and drives the
// simulated star of the native stand-ins (stubs/native, libstubsky) with the ST-4 lines
// West 0x10, East 0x20, North 0x40, South 0x80.
using System;
using System.Runtime.InteropServices;

namespace FTDISharp
{
    public enum FT_STATUS { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR }
    public enum FT_OPENMODE { FT_OPEN_BY_SERIAL_NUMBER = 1, FT_OPEN_BY_DESCRIPTION = 2, FT_OPEN_BY_LOCATION = 4 }
    public enum FT_BITBANGMODE { FT_BB_RESET = 0, FT_BB_ASYNCRONOUS = 1 }

    public class FTDI
    {
        private const string Device = "DLP-USB245M";
        private static readonly IntPtr OpenHandle = new IntPtr(1);

        [DllImport("stubsky")] private static extern void sky_log(string lib, string fmt, string text);

        private static void Log(string text) { sky_log("FTDISharp", "%s", text); }

        public FT_STATUS FTDI_OpenEx(string name, FT_OPENMODE mode, ref IntPtr handle)
        {
            Log("OpenEx " + name);
            if (mode != FT_OPENMODE.FT_OPEN_BY_DESCRIPTION || name != Device) return FT_STATUS.FT_DEVICE_NOT_FOUND;
            handle = OpenHandle;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS FTDI_SetBitBangMode(IntPtr handle, byte mask, FT_BITBANGMODE mode)
        {
            if (handle != OpenHandle) return FT_STATUS.FT_INVALID_HANDLE;
            Log("SetBitBangMode mask=0x" + mask.ToString("X2") + " mode=" + mode);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS FTDI_Write(IntPtr handle, byte[] data, ref short written)
        {
            if (handle != OpenHandle) return FT_STATUS.FT_INVALID_HANDLE;
            foreach (byte b in data)
            {
                Log("Write value=0x" + b.ToString("X2"));
                if ((b & 0x10) != 0) StubSky.Guide("FTDISharp", 'W', -1);
                else if ((b & 0x20) != 0) StubSky.Guide("FTDISharp", 'E', -1);
                else StubSky.Stop("FTDISharp", 0);
                if ((b & 0x80) != 0) StubSky.Guide("FTDISharp", 'S', -1);
                else if ((b & 0x40) != 0) StubSky.Guide("FTDISharp", 'N', -1);
                else StubSky.Stop("FTDISharp", 1);
            }
            written = (short)data.Length;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS FTDI_Close(IntPtr handle)
        {
            if (handle != OpenHandle) return FT_STATUS.FT_INVALID_HANDLE;
            Log("Close");
            return FT_STATUS.FT_OK;
        }
    }
}
