/*
 * Bridges GDI+ images and WPF imaging: Image, Bitmap and Icon become frozen ImageSource objects
 * through a temporary GDI bitmap handle, byte arrays become BitmapImage and back, and a
 * BitmapSource is either encoded with a caller-supplied encoder or copied pixel by pixel into a
 * new Bitmap. Images built by ByteToImage keep their MemoryStream as StreamSource, which is what
 * the BitmapImage overload of GetBytes rereads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Dalritor.Core.Extensions
{
    public static class ImageExtension
    {
        /// <summary>
        /// GetHbitmap hands back a GDI object that the caller must release with this call.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);


        public static ImageSource ToImageSource(this Image img)
        {
            if (img == null) return null;

            // Copies into a Bitmap so the Bitmap overload does the conversion; the argument's
            // static type selects that overload instead of recursing into this one.
            var source = ToImageSource(new Bitmap(img));
            if (source.CanFreeze) source.Freeze();
            return source;
        }

        public static ImageSource ToImageSource(this Bitmap img)
        {
            if (img == null) return null;

            IntPtr hbitmap = img.GetHbitmap();
            var source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbitmap,
                IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // CreateBitmapSourceFromHBitmap has already copied the pixels, so the handle can be
            // deleted here; a failed delete surfaces as Win32Exception carrying the last error.
            if (!DeleteObject(hbitmap))
                throw new Win32Exception();

            // Freezing makes the source read-only and usable from threads other than the one that
            // created it.
            if (source.CanFreeze) source.Freeze();
            return source;
        }

        public static ImageSource ToImageSource(this Icon icon)
        {
            IntPtr hbitmap = icon.ToBitmap().GetHbitmap();
            ImageSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbitmap,
                IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            if (!DeleteObject(hbitmap))
                throw new Win32Exception();
            
            if (source.CanFreeze) source.Freeze();
            return source;
        }

        /// <summary>
        /// Converts array of bytes to BitmapImageSource
        /// </summary>
        /// <param name="imageData">Array of bytes represents image</param>
        /// <returns>a Bitmap (ImageSource object)</returns>
        public static ImageSource ByteToImage(this byte[] imageData)
        {
            var biImg = new BitmapImage();
            var ms = new MemoryStream(imageData);
            biImg.BeginInit();
            biImg.StreamSource = ms;
            biImg.EndInit();
            if (biImg.CanFreeze) biImg.Freeze();
            return biImg;
        }

        /// <summary>
        /// Converts BitmapImage to byte[]
        /// </summary>
        /// <param name="bitmapImage">Image on BitmapImage format</param>
        /// <returns>One byte reprezentation of given Image format</returns>
        public static byte[] GetBytes(this BitmapImage bitmapImage)
        {
            Stream stream = bitmapImage.StreamSource;
            byte[] buffer = null;
            try
            {
                // Rewinds first because the stream may already have been read to its end; a null
                // or empty stream, or any failure while reading, yields an empty array instead of
                // an exception.
                if (stream != null && stream.Length > 0)
                {
                    stream.Position = 0;
                    using (BinaryReader br = new BinaryReader(stream, System.Text.Encoding.UTF8, true))
                    {
                        // Disposing the reader leaves the underlying stream open.
                        buffer = br.ReadBytes((Int32)stream.Length);
                    }
                }
                else buffer = new byte[0];
            }
            catch (Exception)
            {
                buffer = new byte[0];
            }
            return buffer;
        }
        
        public static byte[] GetBytes(this BitmapSource bitmapSource, BitmapEncoder encoder)
        {
            byte[] bytes = null;
            // A null source returns null, not an empty array; otherwise the encoder gains a frame
            // and is saved, so each call needs its own encoder.
            if (bitmapSource != null)
            {
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    bytes = stream.ToArray();
                }
            }
            return bytes;
        }

        public static Bitmap BitmapSourceToBitmap(this BitmapSource srs)
        {
            int width = srs.PixelWidth;
            int height = srs.PixelHeight;
            // Bytes per pixel rounded up, times width: for 100 pixels at 32 bpp, (32+7)/8 = 4,
            // giving a stride of 400 and a buffer of 400 × height bytes.
            int stride = width * ((srs.Format.BitsPerPixel + 7) / 8);
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.AllocHGlobal(height * stride);
                srs.CopyPixels(new System.Windows.Int32Rect(0, 0, width, height), ptr, height * stride, stride);
                using (var btm = new Bitmap(width, height, stride, System.Drawing.Imaging.PixelFormat.Format32bppArgb, ptr))
                {
                    // Clone the bitmap so that we can dispose it and
                    // release the unmanaged memory at ptr
                    return new Bitmap(btm);
                }
            }
            finally
            {
                // Runs after the clone is made, so the returned Bitmap no longer depends on ptr.
                if (ptr != IntPtr.Zero)
                    Marshal.FreeHGlobal(ptr);
            }
        }
    }
}
