/*
 * Reads and writes FloatImage pixel data, choosing a route by the upper-cased file extension: FITS
 * extensions go to ImageFIT and everything else goes to FreeImage. FreeImageOpen turns 8-bit and
 * 16-bit FreeImage bitmaps into floats by dividing each sample by its channel maximum.
 * FreeImageSave scales floats back to integers and clamps them to the channel range. Both
 * FreeImage paths walk the scanlines in reverse row order, because FreeImage keeps the bottom row
 * at scanline 0. Both release the native bitmap with Unload once the pixels are copied.
 */
using System;
using System.IO;
using System.Drawing;
using FreeImageAPI;

namespace RENLALIO.Imaging
{
    /// <summary>
    /// Utilities to open and save images.
    /// </summary>
    public static class ImageIO
    {
        /// <summary>
        /// Open a image. It open all known extension with optional support of FreeImage.
        /// </summary>
        /// <param name="path">Path to image.</param>
        /// <returns>A FloatImage instance.</returns>
        public static FloatImage Open(string path)
        {
            // Upper-casing makes the match case-insensitive, so image.fts and IMAGE.FTS take the
            // same branch.
            string ext = Path.GetExtension(path).ToUpper();
            switch (ext)
            {
                case ".FIT":
                case ".FTS":
                    {
                        ImageFIT fit = new ImageFIT();
                        // A failed FITS read falls out of the switch and returns null rather than
                        // trying FreeImage.
                        if (fit.Open(path)) return fit.image;
                    }
                    break;
                default:
                    return FreeImageOpen(path);
            }
            return null;
        }

        /// <summary>
        /// Save a image to a file.
        /// </summary>
        /// <param name="path">Path to saved image. The image format is infered by exention.</param>
        /// <param name="image">Image to save to file.</param>
        public static void Save(string path, FloatImage image)
        {
            // Only .FIT is written through ImageFIT here; .FTS goes to FreeImageSave, which writes
            // files only for .BMP, .JPG and .TIF.
            string ext = Path.GetExtension(path).ToUpper();
            switch (ext)
            {
                case ".FIT":
                    ImageFIT fit = new ImageFIT();
                    fit.image = image;
                    // ImageFIT reports failure by its return value, and this turns it into an
                    // IOException, the same exception FreeImageSave throws when its save fails.
                    if (!fit.Save(path))
                        throw new IOException("Could not save image to " + path);
                    break;
                default:
                    FreeImageSave(path, image);
                    break;
            }
        }

        /// <summary>
        /// Open image with FreeImageNET.
        /// </summary>
        /// <param name="path">Image file path</param>
        /// <returns>A instance of FloatImage</returns>
        public unsafe static FloatImage FreeImageOpen(string path)
        {
            FloatImage image = null;
            // LoadEx picks the format from the file; if the result has type FIT_UNKNOWN, the
            // method returns null at once.
            FIBITMAP dib = FreeImage.LoadEx(path);
            FREE_IMAGE_TYPE imageType = FreeImage.GetImageType(dib);
            if (imageType == FREE_IMAGE_TYPE.FIT_UNKNOWN)
                return null;
            int bpp = FreeImage.GetBPP(dib);
            FREE_IMAGE_COLOR_TYPE color_type = FreeImage.GetColorType(dib);

            BITMAPINFO bitmapInfo = FreeImage.GetInfoEx(dib);
            int width = bitmapInfo.bmiHeader.biWidth;
            int height = bitmapInfo.bmiHeader.biHeight;
            // biBitCount is the number of bits per pixel across all channels. Below, it picks the
            // channel layout and also sets the byte step per pixel in the 8-bit path.
            int ccount = bitmapInfo.bmiHeader.biBitCount;

            // cPlane is the number of channels copied into the FloatImage, and cMax is the divisor
            // that maps integer samples into 0..1. If cPlane is left at 0, the layout is not
            // handled and null is returned.
            int cPlane = 0, cMax = 0;
            switch (imageType)
            {
                case FREE_IMAGE_TYPE.FIT_BITMAP:
                    switch (ccount)
                    {
                        case 24: //RGB image
                            cPlane = 3;
                            cMax = 255;
                            break;

                        case 8: //Gray scale images of 8-bit
                            cPlane = 1;
                            cMax = 255;
                            break;

                        // The alpha byte is dropped: three channels are copied, but the read
                        // pointer moves four bytes per pixel (ccount / 8).
                        case 32: //RGBA image
                            cPlane = 3;
                            cMax = 255;
                            break;
                    }
                    break;

                case FREE_IMAGE_TYPE.FIT_UINT16:
                    cPlane = 1;
                    cMax = 65535;
                    break;

                case FREE_IMAGE_TYPE.FIT_RGB16:
                    switch (ccount)
                    {
                        case 48:
                            cPlane = 3;
                            cMax = 65535;
                            break;
                    }
                    break;
            }

            if (cPlane != 0)
            {
                image = new FloatImage(width, height, cPlane);

                // 16-bit types are read as ushort samples; every other handled type is read as
                // bytes.
                if ((imageType == FREE_IMAGE_TYPE.FIT_INT16) ||
                    (imageType == FREE_IMAGE_TYPE.FIT_UINT16) ||
                    (imageType == FREE_IMAGE_TYPE.FIT_RGB16))
                {
                    try
                    {
                        for (int y = 0; y < height; y++)
                        {
                            // FreeImage stores scanline 0 as the bottom row, so scanline y goes to
                            // destination row height - y - 1. With height 100, scanline 0 fills
                            // row 99.
                            int k = (height - y - 1) * image.Stride;
                            ushort* pTex = (ushort*)FreeImage.GetScanLine(dib, y);
                            for (int x = 0; x < width; x++)
                            {
                                // Channels are read from the last sample of the pixel to the
                                // first, which reverses their memory order. FreeImageSave writes
                                // 16-bit channels in the same reversed order, so a TIFF round trip
                                // keeps each channel in its place.
                                for (int i = cPlane - 1; i >= 0; i--)
                                {
                                    // Example: a 16-bit sample of 32768 becomes 32768 / 65535,
                                    // about 0.5.
                                    image.Data[k] = pTex[i] / (float)cMax;
                                    k++;
                                }
                                pTex += cPlane;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors while copying are only logged, and the image, possibly partly
                        // filled, is still returned.
                        Console.WriteLine("{0} Exception caught.", ex);
                    }
                }
                else
                {

                    for (int y = 0; y < height; y++)
                    {
                        int k = (height - y - 1) * image.Stride;
                        byte* pTex = (byte*)FreeImage.GetScanLine(dib, y);
                        for (int x = 0; x < width; x++)
                        {
                            // 8-bit channels keep their memory order, unlike the 16-bit path.
                            for (int i = 0; i < cPlane; i++)
                            {
                                image.Data[k] = pTex[i] / (float)cMax;
                                k++;
                            }
                            // Steps by the whole pixel size in bytes: 1 for gray, 3 for RGB, 4 for
                            // RGBA.
                            pTex += ccount / 8;
                        }
                    }
                }
            }

            // Unload releases the native bitmap; the FloatImage already holds its own copy of
            // every pixel value.
            FreeImage.Unload(dib);
            return image;

        }

        /// <summary>
        /// Save image with FreeImageNET.
        /// </summary>
        /// <param name="path">Path to save image</param>
        /// <param name="image">The image to save.</param>
        public unsafe static void FreeImageSave(string path, FloatImage image)
        {
            FREE_IMAGE_TYPE imageType;
            FREE_IMAGE_FORMAT fif;
            FREE_IMAGE_SAVE_FLAGS flags = 0;
            int bitsPerPixel = 24;

            string ext = Path.GetExtension(path).ToUpper();
            switch (ext)
            {
                case ".BMP":
                    imageType = FREE_IMAGE_TYPE.FIT_BITMAP;
                    // Three planes give a 24-bit BMP, and any other plane count gives 8 bits per
                    // pixel.
                    if (image.ColorPlanes == 3)
                        bitsPerPixel = 24;
                    else
                        bitsPerPixel = 8;
                    fif = FREE_IMAGE_FORMAT.FIF_BMP;
                    break;

                case ".JPG":
                    imageType = FREE_IMAGE_TYPE.FIT_BITMAP;
                    // JPEG is always written as 24-bit colour, and the copy loop below expands
                    // single-plane images to three equal bytes.
                    bitsPerPixel = 24;
                    fif = FREE_IMAGE_FORMAT.FIF_JPEG;
                    flags = FREE_IMAGE_SAVE_FLAGS.JPEG_QUALITYSUPERB;
                    break;

                case ".TIF":
                    fif = FREE_IMAGE_FORMAT.FIF_TIFF;
                    // TIFF keeps 16 bits per channel: 48-bit RGB for three planes, 16-bit gray
                    // otherwise.
                    if (image.ColorPlanes == 3)
                    {
                        imageType = FREE_IMAGE_TYPE.FIT_RGB16;
                        bitsPerPixel = 48;
                    }
                    else
                    {
                        imageType = FREE_IMAGE_TYPE.FIT_UINT16;
                        bitsPerPixel = 16;
                    }
                    flags = FREE_IMAGE_SAVE_FLAGS.TIFF_NONE;
                    break;

                default:
                    // Any other extension, including .JPEG or .TIFF, returns without writing a
                    // file.
                    return;
            }

            // Allocates an empty native bitmap of the chosen type and bit depth, which the loops
            // below fill scanline by scanline.
            FIBITMAP dib = FreeImage.AllocateT(imageType, image.Width, image.Height, bitsPerPixel, 0, 0, 0);

            try
            {
                if (fif == FREE_IMAGE_FORMAT.FIF_TIFF)
                {
                    for (int y = 0; y < image.Height; y++)
                    {
                        // Uses the same bottom-up row mapping as FreeImageOpen: source row height
                        // - y - 1 fills scanline y.
                        int k = (image.Height - y - 1) * image.Stride;
                        ushort* pTex = (ushort*)FreeImage.GetScanLine(dib, y);
                        for (int x = 0; x < image.Width; x++)
                        {
                            for (int i = image.ColorPlanes - 1; i >= 0; i--)
                            {
                                // Scales to 0..65535, clamps, then truncates. For example, 0.5
                                // gives 32767.5, stored as 32767; -0.2 gives 0; 1.3 gives 65535.
                                pTex[i] = (ushort)(Math.Max(0, Math.Min(image.Data[k] * 65535, 65535)));
                                k++;
                            }
                            pTex += image.ColorPlanes;
                        }
                    }
                }
                else
                {
                    for (int y = 0; y < image.Height; y++)
                    {
                        int k = (image.Height - y - 1) * image.Stride;
                        byte* pTex = (byte*)FreeImage.GetScanLine(dib, y);
                        for (int x = 0; x < image.Width; x++)
                        {
                            for (int i = 0; i < image.ColorPlanes; i++)
                            {
                                // Clamps the same way at 8 bits: 0.5 gives 127.5, stored as 127.
                                pTex[i] = (byte)(Math.Max(0, Math.Min(image.Data[k] * 255, 255)));
                                k++;
                            }
                            // For a gray image saved as a 24-bit JPEG bitmap, the one written byte
                            // is copied into the next two, and the pointer moves a full 3-byte
                            // pixel.
                            if ((image.ColorPlanes == 1) && (fif == FREE_IMAGE_FORMAT.FIF_JPEG))
                            {
                                pTex[1] = pTex[0];
                                pTex[2] = pTex[0];
                                pTex += 3;
                            }
                            else
                            {
                                pTex += image.ColorPlanes;
                            }

                        }
                    }
                }
                // A false return from FreeImage.Save becomes an IOException, which the catch below
                // logs and rethrows.
                if (!FreeImage.Save(fif, dib, path, flags))
                    throw new IOException("Could not save image to " + path);
            }
            catch (Exception ex)
            {
                Console.WriteLine("{0} Exception caught.", ex);
                throw;
            }
            finally
            {
                // Releases the native bitmap whether the save succeeded or threw.
                FreeImage.Unload(dib);
            }
        }
    }
}
