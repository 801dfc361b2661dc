/*
 * Checks generateGCode0 on tiny grey pictures with one sample per unit, where each pixel becomes
 * one sample, and checks cropGCode on a three-band picture. Each expected string pins the exact
 * G-code text.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

namespace next_cut.Tests
{
    /// <summary>generateGCode0 的門檻與邊界，cropGCode 的裁切。</summary>
    public class GcodeTests
    {
        public GcodeTests()
        {
            // On Unix this loads the OpenCV native library before any Mat is created.
            Program.LoadOpenCvNative();
        }

        // 4x2 的灰階圖，每個值是一個像素
        private static Bitmap Grey(int[,] values)
        {
            // GetLength(1) is the column count and becomes the width; a 24bpp bitmap converts to a
            // three-channel Mat.
            Bitmap bitmap = new Bitmap(values.GetLength(1), values.GetLength(0), PixelFormat.Format24bppRgb);
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    bitmap.SetPixel(x, y, Color.FromArgb(values[y, x], values[y, x], values[y, x]));
            return bitmap;
        }

        // 每一列都是低於 218 燒，灰色區域不會一列燒一列不燒
        [Theory]
        [InlineData(200, true)]
        [InlineData(230, false)]
        public void Threshold_SameOnEveryRow(int grey, bool burns)
        {
            int[,] values = { { grey, grey, grey, grey }, { grey, grey, grey, grey } };

            string text = new Gcode().generateGCode0(Grey(values), 1, 4, 2, 0, 0, 1000, true);

            // With width 4 and height 2, the top row (Y2) runs right and ends at X3.00, and the
            // next row (Y1) runs left and ends at X0.00. Checking both rows shows that the
            // threshold holds in either direction.
            Assert.Equal(burns, text.Contains("G1 X3.00 Y2.00"));
            Assert.Equal(burns, text.Contains("G1 X0.00 Y1.00"));
        }

        [Fact]
        public void RunsOpenAtTheEdges_AreClosedThere()
        {
            // The top row's dark run touches the right edge and closes at X3.00. The bottom row,
            // read leftward, has a run that touches the left edge and closes at X0.00.
            int[,] values = { { 255, 0, 0, 0 }, { 0, 0, 255, 255 } };

            string text = new Gcode().generateGCode0(Grey(values), 1, 4, 2, 0, 0, 1000, true);

            Assert.Equal("M4 S0\n" +
                "G0 X-4.00 Y2.00 S0\nG0 X1.00 Y2.00 S0\nG1 X3.00 Y2.00S1000\nG0 X8.00 Y2.00 S0\n" +
                "G0 X6.00 Y1.00 S0\nG0 X1.00 Y1.00 S0\nG1 X0.00 Y1.00 S1000\nG0 X-5.00 Y1.00 S0\n" +
                "M5\n", text);
        }

        [Fact]
        public void Crop_KeepsTheMiddleOfAWidePicture()
        {
            // Red fills columns 0 to 99, lime fills 100 to 299 and blue fills 300 to 399.
            Bitmap wide = new Bitmap(400, 100, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(wide))
            {
                g.Clear(Color.Red);
                g.FillRectangle(Brushes.Lime, 100, 0, 200, 100);
                g.FillRectangle(Brushes.Blue, 300, 0, 100, 100);
            }

            // Width 2 and height 1 give a 200 by 100 result, and lime at both corners shows that
            // columns 100 to 299 are kept.
            Mat cropped = new Gcode().cropGCode(BitmapConverter.ToMat(wide), 2, 1, 1.2f);

            Assert.Equal(new OpenCvSharp.Size(200, 100), cropped.Size());
            Assert.Equal(new Vec3b(0, 255, 0), cropped.Get<Vec3b>(0, 0));
            Assert.Equal(new Vec3b(0, 255, 0), cropped.Get<Vec3b>(99, 199));
        }
    }
}
