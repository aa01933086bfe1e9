// Stand-in for FreeImageAPI (the FreeImage .NET wrapper, not served): only the calls ImageIO makes.
// A bitmap is kept bottom-up in 4-byte-aligned scan lines, colour samples in B,G,R order; TIFF files
// go through BitMiracle.LibTiff.NET (8/16 bits, grey or RGB), BMP/JPEG and the rest through System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;

namespace FreeImageAPI
{
    public enum FREE_IMAGE_TYPE { FIT_UNKNOWN, FIT_BITMAP, FIT_UINT16, FIT_INT16, FIT_RGB16 }
    public enum FREE_IMAGE_COLOR_TYPE { FIC_MINISBLACK, FIC_RGB }
    public enum FREE_IMAGE_FORMAT { FIF_BMP, FIF_JPEG, FIF_TIFF }
    /// <summary>
    /// These values are not FreeImage's own flag values (there JPEG_QUALITYSUPERB is 0x80 and
    /// TIFF_NONE 0x0800); only the names match, and Save reads the flag only for JPEG quality.
    /// </summary>
    public enum FREE_IMAGE_SAVE_FLAGS { JPEG_QUALITYSUPERB = 1, TIFF_NONE = 2 }

    public struct BITMAPINFOHEADER { public int biWidth; public int biHeight; public ushort biBitCount; }
    public struct BITMAPINFO { public BITMAPINFOHEADER bmiHeader; }

    public struct FIBITMAP
    {
        internal Dib dib;
    }

    internal sealed class Dib
    {
        public FREE_IMAGE_TYPE Type;
        public int Width, Height, Bpp, Pitch;
        public byte[] Bits;
        public GCHandle Pin;

        // Samples per pixel and bytes per sample.
        public int Spp => Bpp == 24 || Bpp == 48 ? 3 : 1;
        public int Bps => Bpp / Spp / 8;
        // Offset of image row r (top first) in Bits.
        public int Row(int r) => (Height - 1 - r) * Pitch;

        // Copies one row between file order (R,G,B) and memory order (B,G,R).
        public void CopyRow(byte[] src, int so, byte[] dst, int dO)
        {
            int px = Bpp / 8, bps = Bps, spp = Spp;
            for (int x = 0; x < Width; x++)
                for (int s = 0; s < spp; s++)
                    Buffer.BlockCopy(src, so + x * px + s * bps, dst, dO + x * px + (spp - 1 - s) * bps, bps);
        }
    }

    public static class FreeImage
    {
        /// <summary>
        /// The three masks are ignored and any type and depth are accepted, while FreeImage checks
        /// the depth against the type and gives a null bitmap when they don't fit.
        /// </summary>
        public static FIBITMAP AllocateT(FREE_IMAGE_TYPE type, int width, int height, int bpp, uint red_mask, uint green_mask, uint blue_mask)
        {
            Dib d = new Dib { Type = type, Width = width, Height = height, Bpp = bpp, Pitch = (width * bpp + 31) / 32 * 4 };
            d.Bits = new byte[d.Pitch * height];
            d.Pin = GCHandle.Alloc(d.Bits, GCHandleType.Pinned);
            return new FIBITMAP { dib = d };
        }

        public static void Unload(FIBITMAP dib)
        {
            if (dib.dib != null && dib.dib.Pin.IsAllocated) dib.dib.Pin.Free();
        }

        public static FREE_IMAGE_TYPE GetImageType(FIBITMAP dib) => dib.dib == null ? FREE_IMAGE_TYPE.FIT_UNKNOWN : dib.dib.Type;

        public static int GetBPP(FIBITMAP dib) => dib.dib == null ? 0 : dib.dib.Bpp;

        public static FREE_IMAGE_COLOR_TYPE GetColorType(FIBITMAP dib) =>
            dib.dib != null && dib.dib.Spp == 3 ? FREE_IMAGE_COLOR_TYPE.FIC_RGB : FREE_IMAGE_COLOR_TYPE.FIC_MINISBLACK;

        public static BITMAPINFO GetInfoEx(FIBITMAP dib)
        {
            BITMAPINFO bi = new BITMAPINFO();
            if (dib.dib != null)
            {
                bi.bmiHeader.biWidth = dib.dib.Width;
                bi.bmiHeader.biHeight = dib.dib.Height;
                bi.bmiHeader.biBitCount = (ushort)dib.dib.Bpp;
            }
            return bi;
        }

        public static IntPtr GetScanLine(FIBITMAP dib, int scanline) =>
            dib.dib.Pin.AddrOfPinnedObject() + scanline * dib.dib.Pitch;

        /// <summary>Loads a TIFF (told by its first bytes) or any picture System.Drawing reads; an
        /// empty bitmap (FIT_UNKNOWN) when the file can't be read.</summary>
        public static FIBITMAP LoadEx(string filename)
        {
            try
            {
                byte[] magic = new byte[4];
                using (FileStream fs = File.OpenRead(filename)) fs.Read(magic, 0, 4);
                return (magic[0] == 'I' && magic[1] == 'I') || (magic[0] == 'M' && magic[1] == 'M') ? LoadTiff(filename) : LoadPicture(filename);
            }
            catch (Exception)
            {
                return new FIBITMAP();
            }
        }

        static FIBITMAP LoadTiff(string filename)
        {
            using (Tiff t = Tiff.Open(filename, "r"))
            {
                int w = t.GetField(TiffTag.IMAGEWIDTH)[0].ToInt(), h = t.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                int bits = t.GetFieldDefaulted(TiffTag.BITSPERSAMPLE)[0].ToInt(), spp = t.GetFieldDefaulted(TiffTag.SAMPLESPERPIXEL)[0].ToInt();
                // Other depths or sample counts, such as RGBA or 1-bit TIFFs, give an empty bitmap
                // here, whereas FreeImage loads them.
                if ((bits != 8 && bits != 16) || (spp != 1 && spp != 3)) return new FIBITMAP();
                FREE_IMAGE_TYPE type = bits == 8 ? FREE_IMAGE_TYPE.FIT_BITMAP : spp == 3 ? FREE_IMAGE_TYPE.FIT_RGB16 : FREE_IMAGE_TYPE.FIT_UINT16;
                FIBITMAP fib = AllocateT(type, w, h, bits * spp, 0, 0, 0);
                byte[] line = new byte[Math.Max(t.ScanlineSize(), w * bits * spp / 8)];
                for (int r = 0; r < h; r++)
                {
                    t.ReadScanline(line, r);
                    fib.dib.CopyRow(line, 0, fib.dib.Bits, fib.dib.Row(r));
                }
                return fib;
            }
        }

        static FIBITMAP LoadPicture(string filename)
        {
            using (Bitmap b = new Bitmap(filename))
            {
                // An 8-bit indexed picture keeps its raw indices as grey levels and loses its
                // palette, which FreeImage keeps.
                bool grey = b.PixelFormat == PixelFormat.Format8bppIndexed;
                FIBITMAP fib = AllocateT(FREE_IMAGE_TYPE.FIT_BITMAP, b.Width, b.Height, grey ? 8 : 24, 0, 0, 0);
                BitmapData bd = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, grey ? b.PixelFormat : PixelFormat.Format24bppRgb);
                for (int r = 0; r < b.Height; r++)
                    Marshal.Copy(bd.Scan0 + r * bd.Stride, fib.dib.Bits, fib.dib.Row(r), b.Width * fib.dib.Bpp / 8);
                b.UnlockBits(bd);
                return fib;
            }
        }

        /// <summary>
        /// Returns true whenever it returns: a failed write throws from LibTiff or System.Drawing
        /// instead of giving false as FreeImage does.
        /// </summary>
        public static bool Save(FREE_IMAGE_FORMAT fif, FIBITMAP dib, string filename, FREE_IMAGE_SAVE_FLAGS flags)
        {
            Dib d = dib.dib;
            if (fif == FREE_IMAGE_FORMAT.FIF_TIFF)
            {
                using (Tiff t = Tiff.Open(filename, "w"))
                {
                    t.SetField(TiffTag.IMAGEWIDTH, d.Width);
                    t.SetField(TiffTag.IMAGELENGTH, d.Height);
                    t.SetField(TiffTag.BITSPERSAMPLE, d.Bps * 8);
                    t.SetField(TiffTag.SAMPLESPERPIXEL, d.Spp);
                    t.SetField(TiffTag.PHOTOMETRIC, d.Spp == 3 ? Photometric.RGB : Photometric.MINISBLACK);
                    t.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                    t.SetField(TiffTag.COMPRESSION, Compression.NONE);
                    t.SetField(TiffTag.ROWSPERSTRIP, d.Height);
                    byte[] line = new byte[d.Width * d.Bpp / 8];
                    for (int r = 0; r < d.Height; r++)
                    {
                        d.CopyRow(d.Bits, d.Row(r), line, 0);
                        t.WriteScanline(line, r);
                    }
                }
                return true;
            }
            bool grey = d.Bpp == 8;
            using (Bitmap b = new Bitmap(d.Width, d.Height, grey ? PixelFormat.Format8bppIndexed : PixelFormat.Format24bppRgb))
            {
                if (grey)
                {
                    ColorPalette pal = b.Palette;
                    for (int i = 0; i < 256; i++) pal.Entries[i] = Color.FromArgb(i, i, i);
                    b.Palette = pal;
                }
                BitmapData bd = b.LockBits(new Rectangle(0, 0, d.Width, d.Height), ImageLockMode.WriteOnly, b.PixelFormat);
                for (int r = 0; r < d.Height; r++)
                    Marshal.Copy(d.Bits, d.Row(r), bd.Scan0 + r * bd.Stride, d.Width * d.Bpp / 8);
                b.UnlockBits(bd);
                if (fif == FREE_IMAGE_FORMAT.FIF_JPEG)
                {
                    ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                    EncoderParameters ep = new EncoderParameters(1);
                    ep.Param[0] = new EncoderParameter(Encoder.Quality, flags == FREE_IMAGE_SAVE_FLAGS.JPEG_QUALITYSUPERB ? 100L : 75L);
                    b.Save(filename, jpeg, ep);
                }
                else
                    b.Save(filename, ImageFormat.Bmp);
            }
            return true;
        }
    }
}
