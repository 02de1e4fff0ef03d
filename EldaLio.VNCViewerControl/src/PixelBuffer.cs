/*
 * Holds a bitmap copy of the server desktop and writes pixel updates into it. A static constructor
 * first probes which of four System.Drawing pixel formats can be created and locked. It keeps only
 * those in a table that maps each one to its VNCPixelFormat, and picks the first working one in
 * priority order as the default. Instances are built for one of these formats and can be rebuilt
 * at a new size while keeping the overlapping top-left region. Image, fill and colour-map updates
 * write into locked bitmap memory and then ask the owning control to repaint the changed area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using EldaLio.VNCViewerSDK;
using System.Runtime.InteropServices;

namespace EldaLio.VNCViewerControl
{
    /// <summary>
    /// This class component is for managing the pixel buffer aspect of the VNC Viewer
    /// Control, in particular managing the bitmap of the server desktop. 
    /// </summary>
    class PixelBuffer : IDisposable
    {
        /// <summary>
        /// Set by the static constructor to the first format that passed the probe; it stays
        /// Undefined only if none did, and in that case the constructor throws.
        /// </summary>
        private static readonly PixelFormat defaultPixelFormat;
        private readonly VNCViewerControl control;
        /// <summary>
        /// Maps each usable System.Drawing format to the VNC pixel layout; entries that fail the
        /// probe are removed, so it can hold fewer than four.
        /// </summary>
        private static readonly IDictionary<PixelFormat, VNCPixelFormat> supportedPixelFormats;
        private Bitmap bitmap = null;
        /// <summary>
        /// Bytes one pixel takes in the bitmap, from the VNC format's bits per pixel: 8 gives 1, 16
        /// gives 2, 32 gives 4. Every row copy multiplies the width by this.
        /// </summary>
        private readonly int bytesPerPixel = 0;

        public PixelBuffer(VNCViewerControl control, PixelFormat pixelFormat, Size size)
        {
            this.control = control;
            try
            {
                // A format missing from the table makes the indexer throw, and that exception is
                // wrapped so callers see UnsupportedPixelFormatException.
                bytesPerPixel = supportedPixelFormats[pixelFormat].bitsPerPixel / 8;
            }
            catch (Exception e)
            {
                throw new UnsupportedPixelFormatException(pixelFormat, e);
            }

            // Created only after the format check passes, so an unsupported format never allocates
            // a bitmap.
            bitmap = new Bitmap(size.Width, size.Height, pixelFormat);
        }

        /// <summary>
        /// Builds a buffer of the new size in the same format and copies the region both images
        /// share, anchored at the top-left; resizing 800x600 to 1024x480 copies 800x480 and does
        /// not write the rest.
        /// </summary>
        public PixelBuffer(VNCViewerControl control, PixelBuffer other, Size size)
            : this(other.control, other.Image.PixelFormat, size)
        {
            unsafe {
                // Copy contents of other image before resizing
                Rectangle rect = new Rectangle(0, 0, 
                    Math.Min(this.Image.Size.Width, other.Image.Size.Width),
                    Math.Min(this.Image.Size.Height, other.Image.Size.Height));

                BitmapData outData = other.bitmap.LockBits(rect, ImageLockMode.ReadOnly, other.bitmap.PixelFormat);
                BitmapData inData = bitmap.LockBits(rect, ImageLockMode.WriteOnly, bitmap.PixelFormat);

                // inPtr reads the source bitmap and outPtr writes this one; each row copies width
                // times bytes per pixel, then each pointer advances by its own Stride because rows
                // can be padded and the two strides can differ.
                byte * inPtr = (byte *) outData.Scan0.ToPointer();
                byte * outPtr = (byte *) inData.Scan0.ToPointer();
                int length = rect.Width * bytesPerPixel;
                
                for (int i = 0; i < rect.Height; i++) {
                    for (int j = 0; j < length; j++) {
                        outPtr[j] = inPtr[j];
                    }
                    outPtr += inData.Stride;
                    inPtr += outData.Stride;
                }

                bitmap.UnlockBits(inData);
                other.bitmap.UnlockBits(outData);

                // Indexed pixels are palette indices, so the palette is copied as well; otherwise
                // the copied indices would refer to other colours.
                if ((bitmap.PixelFormat & PixelFormat.Indexed) != 0)
                    bitmap.Palette = other.bitmap.Palette;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// The field is cleared after disposal, so a second call does nothing and Image returns
        /// null afterwards.
        /// </summary>
        public void Dispose()
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
        }
        #endregion

        public Image Image
        {
            get
            {
                return bitmap;
            }
        }

        public int BytesPerPixel
        {
            get
            {
                return bytesPerPixel;
            }
        }

        /// <summary>
        /// Convert from a VNCViewerSDK PixelFormat to a System.Drawing.Imaging.PixelFormat
        /// </summary>
        /// <param name="vncPixelFormat">
        /// A <see cref="EldaLio.VNCViewerSDK.VNCPixelFormat"/>
        /// </param>
        /// <returns>
        /// A <see cref="System.Drawing.Imaging.PixelFormat"/>
        /// </returns>
        public static PixelFormat ConvertPixelFormat(VNCPixelFormat vncPixelFormat)
        {
            // Linear search by value: returns the first System.Drawing format whose VNC layout
            // compares equal, or Undefined when none does, which includes formats removed by the
            // probe.
            foreach (KeyValuePair<PixelFormat, VNCPixelFormat> pair in SupportedPixelFormats) {
                if (pair.Value == vncPixelFormat)
                    return pair.Key;
            }

            return PixelFormat.Undefined;
        }

        public static IDictionary<System.Drawing.Imaging.PixelFormat, VNCPixelFormat> SupportedPixelFormats
        {
            get
            {
                return supportedPixelFormats;
            }
        }

        public static PixelFormat DefaultPixelFormat
        {
            get
            {
                return defaultPixelFormat;
            }
        }

        /// <summary>
        /// Copies server colours into an indexed bitmap's palette up to the shorter length, so a
        /// 16-entry map on a 256-entry palette updates only entries 0 to 15; other bitmaps are
        /// unchanged, but the whole desktop is still invalidated.
        /// </summary>
        internal void colorMapChanged(Color[] colorMap)
        {
            if (bitmap != null && (bitmap.PixelFormat & PixelFormat.Indexed) != 0 && bitmap.Palette != null)
            {
                // Bitmap.Palette returns a copy, so the entries are edited on that copy and
                // assigned back; editing the copy alone would leave the bitmap unchanged.
                ColorPalette palette = bitmap.Palette;
                Array.Copy(colorMap, palette.Entries, Math.Min(colorMap.Length, palette.Entries.Length));
                bitmap.Palette = palette;
            }
            control.InvalidateServerDesktop();
        }

        internal void imageRectangle(Rectangle rectangle, byte[] pixelData)
        {
            // Rectangles outside the bitmap are rejected before LockBits, and the data must hold
            // at least Width*Height*bytesPerPixel bytes; the long cast keeps that product from
            // overflowing int.
            CheckRectangle(rectangle);
            if (pixelData == null ||
                pixelData.LongLength < (long)rectangle.Width * rectangle.Height * bytesPerPixel)
                throw new ArgumentException("Pixel data is too short for the rectangle.", "pixelData");
            unsafe
            {
                // pixelData is packed with no row padding, so offset runs on across rows while the
                // destination jumps by Stride; a 3x2 region at 2 bytes per pixel reads bytes 0-5
                // into row 0 and 6-11 into row 1.
                BitmapData colorMapData = bitmap.LockBits(rectangle, ImageLockMode.WriteOnly, bitmap.PixelFormat);
                byte * colorMapPixels = (byte *) colorMapData.Scan0.ToPointer();
                int rowStride = rectangle.Width * bytesPerPixel;
                int offset = 0;
                // Pinning through element 0 needs at least one element; indexing an empty array
                // here throws.
                fixed (byte* from = &pixelData[0])
                {
                    for (int row = 0; row < rectangle.Height; row++)
                    {
                        for (int to = 0; to < rowStride; to++)
                        {
                            colorMapPixels[to] = from[offset++];
                        }
                        colorMapPixels += colorMapData.Stride;
                    }
                }
                bitmap.UnlockBits(colorMapData);
            }
            // Only the written rectangle is invalidated, so the control repaints just that area.
            control.InvalidateServerDesktop(rectangle);
        }

        /// <summary>
        /// Fills the rectangle with one repeated pixel value; bytes of pixel beyond bytesPerPixel
        /// are ignored.
        /// </summary>
        internal void fillRectangle(Rectangle rectangle, byte[] pixel)
        {
            CheckRectangle(rectangle);
            if (pixel == null || pixel.Length < bytesPerPixel)
                throw new ArgumentException("Pixel value is too short for the pixel format.", "pixel");
            unsafe
            {
                BitmapData pictureData = bitmap.LockBits(rectangle, ImageLockMode.WriteOnly, bitmap.PixelFormat);
                byte * pixels = (byte *) pictureData.Scan0.ToPointer();
                int rowStride = rectangle.Width * bytesPerPixel;
                fixed (byte* from = &pixel[0])
                {
                    for (int row = 0; row < rectangle.Height; row++)
                    {
                        // Reset on each row so every row starts on a pixel boundary; cycling
                        // 0..bytesPerPixel-1 writes a 2-byte pixel {a,b} as a,b,a,b along the row.
                        int byteInPixel = 0;
                        for (int to = 0; to < rowStride; to++)
                        {
                            pixels[to] = from[byteInPixel];
                            if (++byteInPixel == bytesPerPixel)
                                byteInPixel = 0;
                        }
                        pixels += pictureData.Stride;
                    }
                }
                bitmap.UnlockBits(pictureData);
            }
            control.InvalidateServerDesktop(rectangle);
        }

        /// <summary>
        /// Throws unless the rectangle lies wholly inside the bitmap's bounds starting at 0,0, and
        /// also rejects negative sizes.
        /// </summary>
        private void CheckRectangle(Rectangle rectangle)
        {
            if (rectangle.Width < 0 || rectangle.Height < 0 ||
                !new Rectangle(Point.Empty, bitmap.Size).Contains(rectangle))
                throw new ArgumentOutOfRangeException("rectangle");
        }

        /// <summary>
        /// Runs once before the class is first used; if it throws, the type stays uninitialised for
        /// the rest of the process.
        /// </summary>
        static unsafe PixelBuffer()
        {
            defaultPixelFormat = PixelFormat.Undefined;

            supportedPixelFormats = new Dictionary<PixelFormat, VNCPixelFormat>();
            byte[] isLittleFormat = new byte[4];
            bool platformIsBigEndian;
            fixed (byte * tmp = &isLittleFormat[0])
            {
                IntPtr isLittleFormatPointer = new IntPtr(tmp);
                Marshal.WriteInt32(isLittleFormatPointer, 1);
                // Writing the value 1 and reading the first byte tests byte order. The first byte
                // is 0 on a big-endian host. The result is passed as the big-endian flag of
                // VNCPixelFormat.
                platformIsBigEndian = Marshal.ReadByte(isLittleFormatPointer) == 0;
            }

            // Arguments follow RFB pixel-format order: bits per pixel, depth, big-endian,
            // true-colour, red/green/blue maxima, red/green/blue shifts; the 8-bit entry is
            // palette based, so its colour fields are zero.
            supportedPixelFormats[PixelFormat.Format8bppIndexed] =
                new VNCPixelFormat(8, 8, platformIsBigEndian, false, 0, 0, 0, 0, 0, 0);

            supportedPixelFormats[PixelFormat.Format16bppRgb555] =
                new VNCPixelFormat(16, 15, platformIsBigEndian, true, 31, 31, 31, 10, 5, 0);
        
            supportedPixelFormats[PixelFormat.Format16bppRgb565] =
                new VNCPixelFormat(16, 16, platformIsBigEndian, true, 31, 63, 31, 11, 5, 0);

            supportedPixelFormats[PixelFormat.Format32bppRgb] =
                new VNCPixelFormat(32, 24, platformIsBigEndian, true, 255, 255, 255, 16, 8, 0);

            // We now check that a System.Drawing.Bitmap will allow each pixel mode to
            // be used. For those that fail, we remove them from the list. This is
            // necessary in particular on Linux where many pixel modes are not supported.
            
            PixelFormat[] prioritizedPixelFormats = 
                { PixelFormat.Format16bppRgb565, 
                  PixelFormat.Format32bppRgb, 
                  PixelFormat.Format16bppRgb555, 
                  PixelFormat.Format8bppIndexed };
                
            // Probe order sets the default: the first format whose 1x1 bitmap can be created and
            // locked wins, so 565 is chosen wherever it works. Any exception from construction or
            // LockBits removes that format from the table.
            foreach (PixelFormat pixelFormat in prioritizedPixelFormats) {
                try {
                    Bitmap test = new Bitmap(1, 1, pixelFormat);
                    try {
                        BitmapData data = test.LockBits(new Rectangle(0,0, 1, 1),
                            ImageLockMode.WriteOnly, pixelFormat);
                        test.UnlockBits(data);
                    }
                    finally {
                        if (test != null)
                            test.Dispose();
                    }
                    if (defaultPixelFormat == PixelFormat.Undefined)
                        defaultPixelFormat = pixelFormat;
                }
                catch {
                    supportedPixelFormats.Remove(pixelFormat);
                }
            }

            if (defaultPixelFormat == PixelFormat.Undefined)
                throw new NoSupportedPixelFormatsException();
        }
    }
}
