/*
 * Drives a USB camera by writing numbered registers (the AD_REG values) through Module1 calls on
 * the native object held in m_usb. SetVideoResolution fixes the frame size from the sensor code
 * and mode. InitSensor then writes that window and reapplies FrameSpeed, whose setter chooses the
 * data width and minimum gain, sends the width through DataWide and raises the gain if it is too
 * low. InitCamera and CancelLongExpTime chain these steps and then send exposure and gain, with
 * InitCamera also sending black level. Property setters keep a field copy and write to the device
 * only while m_usb is non-null. The binning methods sum pixel pairs in place in a caller's buffer,
 * using the crop size and data width that this setup left behind.
 */
using System;
using System.Runtime.InteropServices;

namespace CommUSB;

public sealed unsafe partial class PLX : IDisposable
{
    /// <summary>
    /// Every di call below checks this pointer first and skips the write when it is null, so
    /// setters still update their fields with no device attached.
    /// </summary>
    public Cdtusb* m_usb;
    /// <summary>
    /// Sensor code compared against the PID values 0 to 4; it selects the base frame size, the row
    /// count, the line timing and the binning pattern.
    /// </summary>
    private ushort m_PID;
    private int m_bMono;
    /// <summary>
    /// Exposure last sent to the device; UpdateExpTime() writes only when m_ExpTime differs from
    /// it, so setting it to m_ExpTime - 1 forces a rewrite.
    /// </summary>
    private uint m_CurExpTime;
    public byte* OutRGB;
    /// <summary>
    /// Speed mode kept by the FrameSpeed setter; values other than 0, 1 and 5 are stored back as 2.
    /// </summary>
    private byte m_FrameSpeed;
    private uint m_ExpTime;
    /// <summary>
    /// Held as uint, but the getter and every resend truncate it to 16 bits.
    /// </summary>
    private uint m_AnalogGain;
    private byte m_BlackLevel;
    private int m_width;
    private int m_height;
    /// <summary>
    /// 0 means one byte per pixel; any other value means two bytes per pixel, high byte first, in
    /// DataWide and the binning loops.
    /// </summary>
    private int m_bDataWidth;
    public int ImgCount;
    /// <summary>
    /// Lower bound for the analog gain, chosen by FrameSpeed: 190 for modes 2 and 5, 40 for modes 0
    /// and 1.
    /// </summary>
    private uint m_AEMinGain;
    public byte[] RawData;
    public byte[] RawData16;
    public int ArraySize;
    /// <summary>
    /// Set only by SetROI, so always even; SetVideoResolution clamps the size so that offset plus
    /// size fits the base frame.
    /// </summary>
    private ushort m_RoiVOff;
    private ushort m_RoiHOff;
    private ushort m_RoiWidth;
    private ushort m_RoiHeight;

    public int ImageWidth;

    public int ImageHeight;
    /// <summary>
    /// Region the binning methods walk; SetVideoResolution resets it to the whole frame with a zero
    /// start.
    /// </summary>
    private int m_CropWidth;
    private int m_CropHeight;
    private int m_CropStartX;
    private int m_CropStartY;
    /// <summary>
    /// 0 uses the whole base frame, 1 the ROI window, and 2 half the rows plus the 0x200 bit in the
    /// register 7 word.
    /// </summary>
    private byte m_Resolution;
    /// <summary>
    /// Frame bytes at one byte per pixel (width x height); the block size next to it is width x
    /// 256.
    /// </summary>
    private uint m_BufferSize;
    private uint m_USBBlockSize;
    private uint m_LongExpTime;

    public int MaxCamera;
    public int SelectedCamera;
    public int m_FPS;
    private string m_SerialNumber;
    public string UartReceiveBuffer;
    public int SensorID;
    public int InitialSensorID;
    private bool m_OldBinning;

    /// <summary>
    /// Points at the probed device only while DetecteCamera reads SerialNumber, and is cleared
    /// right after.
    /// </summary>
    public Cdtusb* m_usbTmp;

    /// <summary>
    /// Unmanaged buffer allocated by SetVideoResolution with 6 x frame bytes + 512.
    /// </summary>
    public byte* inBuffer;

    public byte* p2;
    public byte* p4;

    public bool OldBinning
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return m_OldBinning;
        }

        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            m_OldBinning = value;
        }
    }

    /// <summary>
    /// Setting only stores the value; it reaches the device on the next UpdateExpTime call.
    /// </summary>
    public uint ExpTime
    {
        get
        {
            return m_ExpTime;
        }

        set
        {
            m_ExpTime = value;
        }
    }

    public int DataWide
    {
        get
        {
            return m_bDataWidth;
        }

        set
        {
            m_bDataWidth = value;
            Cdtusb* m_usb = this.m_usb;
            if (m_usb != null)
            {
                Module1.dt(m_usb, value);
                // The count is bytes per pixel x 2 x height, passed with width / 2; for example,
                // 640x480 at two bytes gives 320 and 1920.
                int bytesPerPixel = (m_bDataWidth == 0) ? 1 : 2;
                uint count = (uint)(bytesPerPixel * (m_height << 1));
                Module1.ds(this.m_usb, (uint)(m_width / 2), count);
            }
        }
    }


    public ushort AnalogGain
    {
        get
        {
            return (ushort)m_AnalogGain;
        }

        set
        {
            Cdtusb* m_usb;
            // Stores the full value and sends it as register 3 (AD_GAIN); a later FrameSpeed
            // change may raise it to that mode's minimum.
            uint gain = (m_AnalogGain = value);
            m_usb = this.m_usb;
            if (m_usb != null)
            {
                Module1.di(m_usb, 3, (ushort)gain);
            }
        }
    }

    public byte BlackLevel
    {
        get
        {
            return m_BlackLevel;
        }

        set
        {
            m_BlackLevel = value;
            Cdtusb* m_usb = this.m_usb;
            if (m_usb != null)
            {
                // Sent as register 2 (AD_OBCL).
                Module1.di(m_usb, 2, value);
            }
        }
    }

    public string SerialNumber
    {
        get
        {
            return m_SerialNumber;
        }

        set
        {
        }
    }

    public byte FrameSpeed
    {
        get
        {
            return m_FrameSpeed;
        }

        set
        {
            m_FrameSpeed = value;
            // Half-height mode (2) sets bit 0x200 in the word written to register 7.
            ushort binningFlag = 0;
            byte resolution = m_Resolution;
            if (resolution == 2)
            {
                binningFlag = 512;
            }

            byte rowSkip = 0;
            ushort totalRows;
            // Rows per frame for each sensor; only the ROI mode uses this, to work out how many
            // unused rows to skip.
            switch (m_PID)
            {
                case 2:
                    totalRows = 790;
                    break;
                case 3:
                case 4:
                    totalRows = 1000;
                    break;
                default:
                    totalRows = 525;
                    break;
            }

            switch (resolution)
            {
                case 1:
                    // Example: 525 rows, ROI offset 100 and height 200 give (525 - 100 - 200) / 12
                    // = 18.
                    rowSkip = (byte)((totalRows - m_RoiVOff - m_height) / 12);
                    break;
                case 0:
                    break;
            }

            Cdtusb* m_usb;
            // Each branch writes register 7 (REG_MODE), waits 5 ms, calls dq with 0 or 1, then
            // sets the data width and minimum gain; only mode 0 adds 0x800 to the register word.
            switch (value)
            {
                // Every unlisted value, including 2, selects 8-bit data and is stored back as
                // speed 2.
                default:
                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 7, (ushort)(rowSkip | binningFlag));
                    }

                    Module1.Sleep(5u);
                    Module1.dq(this.m_usb, 1);
                    m_FrameSpeed = 2;
                    m_bDataWidth = 0;
                    m_AEMinGain = 190u;
                    break;
                case 0:
                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 7, (ushort)(rowSkip | binningFlag | 0x800));
                    }

                    Module1.Sleep(5u);
                    Module1.dq(this.m_usb, 0);
                    m_bDataWidth = 1;
                    m_AEMinGain = 40u;
                    break;
                case 5:
                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 7, (ushort)(rowSkip | binningFlag));
                    }

                    Module1.Sleep(5u);
                    Module1.dq(this.m_usb, 1);
                    m_bDataWidth = 1;
                    m_AEMinGain = 190u;
                    break;
                case 1:
                    {
                        m_usb = this.m_usb;
                        if (m_usb != null)
                        {
                            Module1.di(m_usb, 7, (ushort)(rowSkip | binningFlag));
                        }

                        Module1.Sleep(5u);
                        Module1.dq(this.m_usb, 0);
                        m_bDataWidth = 1;
                        m_AEMinGain = 40u;
                        break;
                    }
            }

            // Sends the width chosen above to the device, then lifts the gain to the minimum if it
            // is lower; a higher gain is left unchanged.
            DataWide = m_bDataWidth;
            uint minGain = m_AEMinGain;
            if (m_AnalogGain < minGain)
            {
                uint gain = (m_AnalogGain = minGain);
                m_usb = this.m_usb;
                if (m_usb != null)
                {
                    Module1.di(m_usb, 3, (ushort)gain);
                }
            }
        }
    }

    public void OpenVideo()
    {
        Module1.dp(m_usb);
    }

    public void CloseVideo()
    {
        // The same steps as SensorPowerDown, writing 4 to register 0 (AD_MODE), followed by dn.
        Module1.dj(this.m_usb, 0);
        Cdtusb* m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 0, 4);
        }

        Module1.dn(m_usb);
    }

    public string DetecteCamera(int n)
    {
        // SensorID is reset first; the method returns m_SerialNumber only when dk(usb, 1) returns
        // 1, and an empty string otherwise or when allocation yields null.
        SensorID = 65535;
        string result = "";
        Cdtusb* memory = (Cdtusb*)Module1.@new(2099240u);
        // The flag lets the finally block free the raw allocation only if dm throws, so an object
        // that was built is not freed here.
        bool constructed = false;
        Cdtusb* usb;
        try
        {
            if (memory != null)
            {
                usb = Module1.dm(memory);
                constructed = true;
            }
            else
            {
                usb = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                Module1.delete(memory);
            }
        }

        if (usb != null)
        {
            // The camera index is truncated to a byte.
            Module1.dl(usb, (byte)n);
            int opened = Module1.dk(usb, 1);
            if (1 == opened)
            {
                Cdtusb* probe = (Cdtusb*)Module1.@new(2099240u);
                bool probeConstructed = false;
                try
                {
                    if (probe != null)
                    {
                        Module1.dm(probe);
                    }

                    probeConstructed = true;
                }
                finally
                {
                    if (!probeConstructed)
                    {
                        Module1.delete(probe);
                    }
                }

                // m_usbTmp points at the probed object only while SerialNumber is read.
                m_usbTmp = usb;
                result = SerialNumber;
                m_usbTmp = null;
            }

            // dk is called with 0, followed by a 20 ms pause, whether or not the open returned 1.
            Module1.dk(usb, 0);
            Module1.Sleep(20u);
        }

        return result;
    }

    public void ImageBinningOriginale(byte* pData)
    {
        // Halves each row in place by summing adjacent pixel pairs; the writes never overtake the
        // reads because dest advances half as fast as the read position.
        byte* dest = pData;
        uint width = (uint)m_CropWidth;
        uint height = (uint)m_CropHeight;
        if (m_bDataWidth == 0)
        {
            byte* row = pData;
            for (uint y = 0; y < height; y++)
            {
                for (uint x = 0; x < width; x += 2)
                {
                    // 8-bit sums saturate at 255; for example, 200 + 100 gives 255.
                    int sum = row[x] + row[x + 1];
                    *dest++ = (byte)((sum < 255) ? sum : 255);
                }

                row += width;
            }
        }
        else
        {
            uint rowBytes = width * 2;
            byte* row = pData;
            for (uint y = 0; y < height; y++)
            {
                for (uint x = 0; x < rowBytes; x += 4)
                {
                    // This is (row[x]*256 + row[x+1]) + (row[x+2]*256 + row[x+3]), clamped to
                    // 65520 (0xFFF0) and stored high byte first with the low nibble cleared; for
                    // example, 0x1234 + 0x0100 = 0x1334 is stored as 0x13, 0x30.
                    int sum = row[x + 1] + ((row[x + 2] + row[x]) * 256 + row[x + 3]);
                    ushort value = (ushort)((sum < 65520) ? sum : 65520);
                    *dest++ = (byte)(value >> 8);
                    *dest++ = (byte)(value & 0xF0);
                }

                row += rowBytes;
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool InitSensor(byte Resolution)
    {
        // The mode is read from m_Resolution, so SetVideoResolution must run first; the sequence
        // writes 1 then 0 to register 0 with a 100 ms pause between, then 1 to register 1, before
        // the window is set.
        Module1.dj(this.m_usb, 1);
        Cdtusb* m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 0, 1);
        }

        Module1.Sleep(100u);
        m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 0, 0);
        }

        m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 1, 1);
        }

        // Register 6 receives four words tagged in bits 10-11: 0x000 for the horizontal offset,
        // 0x400 for the width field, 0x800 for the vertical offset and 0xC00 for height minus one.
        ushort pid = m_PID;
        if (3 != pid && 4 != pid)
        {
            switch (m_Resolution)
            {
                case 0:
                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, 0);
                    }

                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, (ushort)(m_width - 1 | 0x400));
                    }

                    // 2048 is 0x800 with a vertical offset of zero.
                    bFX2WriteSensor(6u, 2048u);
                    bFX2WriteSensor(6u, (uint)(m_height - 1 | 0xC00));
                    break;
                case 1:
                    bFX2WriteSensor(6u, m_RoiHOff);
                    bFX2WriteSensor(6u, (uint)(m_width - 1 | 0x400));
                    bFX2WriteSensor(6u, m_RoiVOff | 0x800u);
                    bFX2WriteSensor(6u, (uint)(m_height - 1 | 0xC00));
                    break;
                case 2:
                    bFX2WriteSensor(6u, 0u);
                    bFX2WriteSensor(6u, (uint)(m_width - 1 | 0x400));
                    bFX2WriteSensor(6u, 2048u);
                    bFX2WriteSensor(6u, (uint)(m_height - 1 | 0xC00));
                    break;
            }
        }
        else
        {
            // For PIDs 3 and 4 the width field is width / 2 rather than width - 1; for example,
            // 1280 gives 640 | 0x400 = 0x680.
            switch (m_Resolution)
            {
                case 0:
                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, 0);
                    }

                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, (ushort)((m_width >> 1) | 0x400));
                    }

                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, 2048);
                    }

                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, (ushort)(m_height - 1 | 0xC00));
                    }

                    break;
                case 1:
                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, m_RoiHOff);
                    }

                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, (ushort)((m_width >> 1) | 0x400));
                    }

                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, (ushort)(m_RoiVOff | 0x800));
                    }

                    m_usb = this.m_usb;
                    if (m_usb != null)
                    {
                        Module1.di(m_usb, 6, (ushort)(m_height - 1 | 0xC00));
                    }

                    break;
                case 2:
                    bFX2WriteSensor(6u, 0u);
                    // (width | 0x800) >> 1 equals (width >> 1) | 0x400, the same width word that
                    // the other modes of this branch send.
                    bFX2WriteSensor(6u, (uint)((m_width | 0x800) >> 1));
                    bFX2WriteSensor(6u, 2048u);
                    bFX2WriteSensor(6u, (uint)(m_height - 1 | 0xC00));
                    break;
            }
        }

        // Rewrites register 7, the data width and the minimum gain for the new window through the
        // FrameSpeed setter.
        FrameSpeed = m_FrameSpeed;
        // dj is cycled 0 then 1 with 50 ms between; the method returns true in every case.
        Module1.dj(m_usb, 0);
        Module1.Sleep(50u);
        Module1.dj(m_usb, 1);
        return true;
    }

    public int bFX2WriteSensor(uint reg, uint value)
    {
        // Forwards to di with reg cut to a byte and value cut to 16 bits; returns 0 without
        // calling di when no device is set.
        Cdtusb* m_usb = this.m_usb;
        if (m_usb != null)
        {
            return Module1.di(m_usb, (byte)reg, (ushort)value);
        }

        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool bFX2ReadSensor(uint reg, uint* value)
    {
        *value = 0u;
        return false;
    }

    public void SetVideoResolution(byte mode)
    {
        // Base frame size by sensor: 640x480 for PIDs 0, 1 and unknown codes, 1024x768 for 2, and
        // 1280x960 for 3 and 4.
        switch (m_PID)
        {
            case 0:
                m_width = 640;
                m_height = 480;
                break;
            case 1:
                m_width = 640;
                m_height = 480;
                break;
            case 2:
                m_width = 1024;
                m_height = 768;
                break;
            case 3:
            case 4:
                m_width = 1280;
                m_height = 960;
                break;
            default:
                m_width = 640;
                m_height = 480;
                break;
        }

        switch (mode)
        {
            // Clamps the ROI so that offset plus size stays inside the base frame; for example,
            // PID 2 with offset 100 and width 1000 gives 924.
            case 1:
                {
                    int maxWidth = m_width - m_RoiHOff;
                    int roiWidth = m_RoiWidth;
                    m_width = (roiWidth >= maxWidth) ? maxWidth : roiWidth;
                    int maxHeight = m_height - m_RoiVOff;
                    int roiHeight = m_RoiHeight;
                    m_height = (roiHeight >= maxHeight) ? maxHeight : roiHeight;
                    break;
                }
            case 2:
                // Half-height mode keeps the full width.
                m_height >>= 1;
                break;
        }

        // The crop is reset to the whole frame, replacing any earlier crop values.
        int width = (m_CropWidth = m_width);
        int height = (m_CropHeight = m_height);
        m_CropStartX = 0;
        m_CropStartY = 0;
        uint bufferSize = (uint)(height * width);
        m_BufferSize = bufferSize;
        m_USBBlockSize = (uint)(width * 256);
        m_Resolution = mode;
        ImageWidth = width;
        ImageHeight = height;
        ArraySize = (int)bufferSize;
        // Each call allocates new buffers sized from the new frame: inBuffer gets 6x frame bytes +
        // 512, RawData 2x and RawData16 8x ArraySize.
        inBuffer = (byte*)Module1.malloc(bufferSize * 6u + 512u);
        int arraySize = ArraySize;
        RawData = new byte[arraySize * 2];
        RawData16 = new byte[arraySize * 8];
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool InitCamera(byte resolution)
    {
        // Order matters: InitUSB must succeed before the frame size is set, and InitSensor needs
        // that size and mode.
        if (InitUSB(1, SelectedCamera) == 0)
        {
            return false;
        }

        SetVideoResolution(resolution);
        if (!InitSensor(resolution))
        {
            return false;
        }

        // One less than m_ExpTime makes UpdateExpTime see a change and write; with 0 the value
        // wraps to uint.MaxValue, which still differs.
        m_CurExpTime = m_ExpTime - 1;
        UpdateExpTime();
        Cdtusb* m_usb;
        // Truncates the stored gain to 16 bits before sending register 3.
        uint gain = (m_AnalogGain = (ushort)m_AnalogGain);
        m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 3, (ushort)gain);
        }

        byte blackLevel = m_BlackLevel;
        m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 2, blackLevel);
        }

        return true;
    }

    public void LoadDefaultParameter()
    {
        // Only sets fields; nothing reaches the device until InitCamera pushes them. Speed 1 gives
        // a minimum gain of 40, below the default 180, so the gain stays at 180.
        m_ExpTime = 300u;
        m_AnalogGain = 180u;
        m_FrameSpeed = 1;
        m_bDataWidth = 1;
        m_BlackLevel = 0;
        m_bMono = 0;
    }

    public void SetROI(
        int x1,
        int y1,
        int width,
        int height)
    {
        // & -2 clears bit 0, rounding each value down to even (101 becomes 100); the values take
        // effect on the next SetVideoResolution and InitSensor in mode 1.
        m_RoiHOff = (ushort)(x1 & -2);
        m_RoiVOff = (ushort)(y1 & -2);
        m_RoiWidth = (ushort)(width & -2);
        m_RoiHeight = (ushort)(height & -2);
    }

    public void UpdateExpTime()
    {
        uint expTime = m_ExpTime;
        if (expTime != m_CurExpTime)
        {
            // Limited to 24 bits (16777215) and split into 12-bit halves, high to register 5
            // (EXP_TIME_H) and low to register 4 (EXP_TIME); for example, 5000 sends 1 and 904.
            uint clamped = ((expTime <= 16777215) ? expTime : 16777215u);
            m_CurExpTime = clamped;
            Cdtusb* m_usb;
            m_usb = this.m_usb;
            if (m_usb != null)
            {
                Module1.di(m_usb, 5, (ushort)((clamped >> 12) & 0xFFFu));
            }

            m_usb = this.m_usb;
            if (m_usb != null)
            {
                Module1.di(m_usb, 4, (ushort)(m_CurExpTime & 0xFFFu));
            }
        }
    }

    public void UpdateExpTime(
        [MarshalAs(UnmanagedType.U1)]
        bool pForce)
    {
        Cdtusb* m_usb;
        // Writes regardless of m_CurExpTime and without the 24-bit limit; the 12-bit masks send
        // only bits 0 to 23.
        uint expTime = m_ExpTime;
        m_CurExpTime = expTime;
        m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 5, (ushort)((expTime >> 12) & 0xFFFu));
        }

        m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 4, (ushort)(m_CurExpTime & 0xFFFu));
        }
    }

    public uint GetRowTime()
    {
        // Line length divided by clock for the sensor, times 4 for speed 0 and times 2 for speed
        // 1, using integer division; for example, PID 2 at speed 1 gives 2540 / 24 = 105.
        uint clock;
        uint lineLength;
        switch (m_PID)
        {
            case 0:
                lineLength = 780u;
                clock = 24u;
                break;
            case 1:
                lineLength = 780u;
                clock = 24u;
                break;
            case 2:
                lineLength = 1270u;
                clock = 24u;
                break;
            case 3:
            case 4:
                lineLength = 1600u;
                clock = 36u;
                break;
            default:
                lineLength = 780u;
                clock = 24u;
                break;
        }

        uint result;
        switch (m_FrameSpeed)
        {
            case 0:
                result = (lineLength << 2) / clock;
                break;
            case 1:
                result = (lineLength << 1) / clock;
                break;
            default:
                result = lineLength / clock;
                break;
        }

        return result;
    }

    public void CancelLongExpTime()
    {
        // Repeats InitCamera's sensor setup without InitUSB and without resending black level,
        // then reapplies the data width; all of it depends on InitSensor returning true.
        SetVideoResolution(m_Resolution);
        if (InitSensor(m_Resolution))
        {
            m_CurExpTime = m_ExpTime - 1;
            UpdateExpTime();
            Cdtusb* m_usb;
            uint gain = (m_AnalogGain = (ushort)m_AnalogGain);
            m_usb = this.m_usb;
            if (m_usb != null)
            {
                Module1.di(m_usb, 3, (ushort)gain);
            }

            DataWide = m_bDataWidth;
        }
    }

    public void SensorPowerDown()
    {
        // The same as CloseVideo without the final dn call.
        Module1.dj(this.m_usb, 0);
        Cdtusb* m_usb = this.m_usb;
        if (m_usb != null)
        {
            Module1.di(m_usb, 0, 4);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool ReceiveUartData(
        byte* pBuf,
        byte* pLength)
    {
        // True only when a device is set and *pLength is non-zero.
        return (m_usb != null) && (byte)((int)*pLength == 0 ? 0 : 1) != 0;
    }

    public void InitUART(int BaudRate)
    {
        // Only the low 8 bits of BaudRate are passed.
        Module1.df(m_usb, (byte)BaudRate);
    }

    public void InitST4()
    {
        // Calls dd and then dc with 15 around a 100 ms pause; SendST4 passes later values to the
        // same dc call.
        Module1.dd(m_usb, 15);
        Module1.Sleep(100u);
        Module1.dc(m_usb, 15);
    }

    public void SendST4(
        byte pValue)
    {
        Module1.dc(m_usb, pValue);
    }

    public void ImageBinning(
        byte* pData)
    {
        byte* dest = pData;
        uint width = (uint)m_CropWidth;
        uint height = (uint)m_CropHeight;
        // PIDs 0 and 3 sum adjacent pixels, giving the same result as ImageBinningOriginale; all
        // other sensors sum pixels two apart, so in each group of four, output 0 is input 0+2 and
        // output 1 is input 1+3.
        ushort pid = m_PID;
        if (pid != 0 && 3 != pid)
        {
            if (m_bDataWidth == 0)
            {
                byte* row = pData;
                for (uint y = 0; y < height; y++)
                {
                    for (uint x = 0; x < width; x += 4)
                    {
                        int sum = row[x] + row[x + 2];
                        *dest++ = (byte)((sum < 255) ? sum : 255);
                        sum = row[x + 1] + row[x + 3];
                        *dest++ = (byte)((sum < 255) ? sum : 255);
                    }

                    row += width;
                }
            }
            else
            {
                uint rowBytes = width * 2;
                byte* row = pData;
                for (uint y = 0; y < height; y++)
                {
                    for (uint x = 0; x < rowBytes; x += 8)
                    {
                        // Bytes x..x+1 and x+4..x+5 are pixels 0 and 2, and bytes x+2..x+3 and
                        // x+6..x+7 are pixels 1 and 3; each sum is clamped to 0xFFF0 and stored
                        // high byte first with the low nibble cleared.
                        int sum = row[x + 1] + ((row[x + 4] + row[x]) * 256 + row[x + 5]);
                        ushort value = (ushort)((sum < 65520) ? sum : 65520);
                        *dest++ = (byte)(value >> 8);
                        *dest++ = (byte)(value & 0xF0);
                        sum = row[x + 3] + ((row[x + 6] + row[x + 2]) * 256 + row[x + 7]);
                        value = (ushort)((sum < 65520) ? sum : 65520);
                        *dest++ = (byte)(value >> 8);
                        *dest++ = (byte)(value & 0xF0);
                    }

                    row += rowBytes;
                }
            }
        }
        else if (m_bDataWidth == 0)
        {
            // Sums the pairs (0,1) and (2,3) in each group of four, halving the row in place.
            byte* row = pData;
            for (uint y = 0; y < height; y++)
            {
                for (uint x = 0; x < width; x += 4)
                {
                    int sum = row[x] + row[x + 1];
                    *dest++ = (byte)((sum < 255) ? sum : 255);
                    sum = row[x + 2] + row[x + 3];
                    *dest++ = (byte)((sum < 255) ? sum : 255);
                }

                row += width;
            }
        }
        else
        {
            uint rowBytes = width * 2;
            byte* row = pData;
            for (uint y = 0; y < height; y++)
            {
                for (uint x = 0; x < rowBytes; x += 8)
                {
                    int sum = row[x + 1] + ((row[x + 2] + row[x]) * 256 + row[x + 3]);
                    ushort value = (ushort)((sum < 65520) ? sum : 65520);
                    *dest++ = (byte)(value >> 8);
                    *dest++ = (byte)(value & 0xF0);
                    sum = row[x + 5] + ((row[x + 6] + row[x + 4]) * 256 + row[x + 7]);
                    value = (ushort)((sum < 65520) ? sum : 65520);
                    *dest++ = (byte)(value >> 8);
                    *dest++ = (byte)(value & 0xF0);
                }

                row += rowBytes;
            }
        }
    }

    public void ImageBinningOld(byte* pData)
    {
        // Uses the same arithmetic as ImageBinningOriginale: adjacent pairs, with the clamp at 255
        // or 0xFFF0 depending on the data width.
        byte* dest = pData;
        uint width = (uint)m_CropWidth;
        uint height = (uint)m_CropHeight;
        if (m_bDataWidth == 0)
        {
            byte* row = pData;
            for (uint y = 0; y < height; y++)
            {
                for (uint x = 0; x < width; x += 2)
                {
                    int sum = row[x] + row[x + 1];
                    *dest++ = (byte)((sum < 255) ? sum : 255);
                }

                row += width;
            }
        }
        else
        {
            uint rowBytes = width * 2;
            byte* row = pData;
            for (uint y = 0; y < height; y++)
            {
                for (uint x = 0; x < rowBytes; x += 4)
                {
                    int sum = row[x + 1] + ((row[x + 2] + row[x]) * 256 + row[x + 3]);
                    ushort value = (ushort)((sum < 65520) ? sum : 65520);
                    *dest++ = (byte)(value >> 8);
                    *dest++ = (byte)(value & 0xF0);
                }

                row += rowBytes;
            }
        }
    }

    protected void Dispose(
        [MarshalAs(UnmanagedType.U1)]
        bool n)
    {
        // du is called only when n is true; the public Dispose passes true and then suppresses
        // finalization.
        if (n)
        {
            du();
        }
    }

    public void Dispose()
    {
        Dispose(n: true);
        GC.SuppressFinalize(this);
    }
}
