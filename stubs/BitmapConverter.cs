/*
 * Stand-in for OpenCvSharp.Extensions.BitmapConverter (package OpenCvSharp4.Extensions), which no
 * registry here serves. Written from its callers in src/: only ToBitmap(Mat) and ToMat(Bitmap),
 * copying the pixels of 8-bit pictures of 1, 3 and 4 channels row by row. Mat keeps BGR / BGRA
 * order, as GDI+ does in memory for 24bppRgb and 32bppArgb; one channel is an 8bppIndexed
 * Bitmap with a grey palette.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        public static Bitmap ToBitmap(Mat src)
        {
            PixelFormat format;
            switch (src.Type().Channels)
            {
                case 1: format = PixelFormat.Format8bppIndexed; break;
                case 3: format = PixelFormat.Format24bppRgb; break;
                case 4: format = PixelFormat.Format32bppArgb; break;
                default: throw new NotSupportedException("Mat of " + src.Type() + " is not supported");
            }
            if (src.Depth() != MatType.CV_8U)
                throw new NotSupportedException("Mat of " + src.Type() + " is not supported");

            Bitmap dst = new Bitmap(src.Width, src.Height, format);
            if (format == PixelFormat.Format8bppIndexed)
            {
                ColorPalette palette = dst.Palette;
                for (int i = 0; i < 256; i++)
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                dst.Palette = palette;
            }
            Copy(dst, ImageLockMode.WriteOnly, src, toMat: false);
            return dst;
        }

        public static Mat ToMat(Bitmap src)
        {
            MatType type;
            switch (src.PixelFormat)
            {
                case PixelFormat.Format8bppIndexed: type = MatType.CV_8UC1; break;
                case PixelFormat.Format24bppRgb: type = MatType.CV_8UC3; break;
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppRgb: type = MatType.CV_8UC4; break;
                default: throw new NotSupportedException("Bitmap of " + src.PixelFormat + " is not supported");
            }
            Mat dst = new Mat(src.Height, src.Width, type);
            Copy(src, ImageLockMode.ReadOnly, dst, toMat: true);
            return dst;
        }

        // 逐列複製：Bitmap 與 Mat 的列寬（stride / step）可能不同
        private static void Copy(Bitmap bitmap, ImageLockMode mode, Mat mat, bool toMat)
        {
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), mode, bitmap.PixelFormat);
            try
            {
                int rowBytes = bitmap.Width * mat.Type().Channels;
                byte[] row = new byte[rowBytes];
                for (int y = 0; y < bitmap.Height; y++)
                {
                    IntPtr bitmapRow = data.Scan0 + y * data.Stride;
                    IntPtr matRow = mat.Ptr(y);
                    Marshal.Copy(toMat ? bitmapRow : matRow, row, 0, rowBytes);
                    Marshal.Copy(row, 0, toMat ? matRow : bitmapRow, rowBytes);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
    }
}
