/*
 * Prepares pictures for engraving and turns them into raster laser G-code. cropGCode cuts the
 * largest centred region of a Mat that has the target width-to-height proportion, going through a
 * Bitmap and back. generateGCode0 greys the picture unless gray_flag says it already is, resizes
 * it to rho samples per output unit and scans the rows in alternating directions. For each dark
 * run it emits an S0 rapid move to the run's start and a G1 move at laserPower to its end.
 * ApplyHalftoneEffect greys the picture with toGrayscale and draws one black dot per grid cell,
 * sized by how dark that cell is.
 */
using OpenCvSharp;          // 引入 OpenCvSharp
using OpenCvSharp.Extensions; // 用於轉換 Mat 和 Bitmap
using System.Drawing;        // 引入 Bitmap
using System.Text;          // 引入 StringBuilder

namespace next_cut
{
    internal class Gcode
    {
        /// <summary>
        /// Copies the given rectangle in the source's own pixel format; Bitmap.Clone rejects a
        /// rectangle that extends past the source, so callers must keep x, y, width and height
        /// inside it.
        /// </summary>
        private Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            // 創建矩形對象，指定啟始點和大小
            Rectangle rectCut = new Rectangle(x, y, width, height);

            // 使用 Clone 方法從原始圖像複製指定區域
            Bitmap newBitmap = source.Clone(rectCut, source.PixelFormat);
            return newBitmap;
        }

        /// <summary>
        /// targetHeight must be non-zero. The branch is chosen by whiteboardAspectRatio, not by the
        /// image's own proportion, and the inner clamps keep the crop inside the image either way.
        /// Example: a 400x300 image, target 100x50 (ratio 2.0) and whiteboard ratio 1.0 take the
        /// else branch, giving 400x200 at (0, 50).
        /// </summary>
        public Mat cropGCode(Mat image, int targetWidth, int targetHeight, float whiteboardAspectRatio)
        {
            Bitmap bmp = BitmapConverter.ToBitmap(image);

            // 獲取圖像的寬度和高度
            int width = bmp.Width;
            int height = bmp.Height;

            // 計算目標的長寬比
            float targetAspectRatio = (float)targetWidth / targetHeight;

            int newWidth, newHeight;

            // 根據原始圖像和目標寬高比的比較來確保裁剪區域不大於原圖像
            if (whiteboardAspectRatio > targetAspectRatio)
            {
                // 以高度為基準裁剪寬度
                newHeight = height;
                // Example with whiteboard ratio 3.0 on the same image: the height stays 300 and
                // the width becomes 600, which is too wide, so the clamp below reduces the crop to
                // 400x200.
                newWidth = (int)(newHeight * targetAspectRatio);

                // 確保裁剪寬度不超過原圖寬度
                if (newWidth > width)
                {
                    newWidth = width;
                    newHeight = (int)(newWidth / targetAspectRatio);
                }
            }
            else
            {
                // 以寬度為基準裁剪高度
                newWidth = width;
                newHeight = (int)(newWidth / targetAspectRatio);

                // 確保裁剪高度不超過原圖高度
                if (newHeight > height)
                {
                    newHeight = height;
                    newWidth = (int)(newHeight * targetAspectRatio);
                }
            }

            // 確保裁剪的區塊完全在圖片範圍內
            int cropX = (width - newWidth) / 2;
            int cropY = (height - newHeight) / 2;

            // 使用 Clone 方法從原始圖像複製指定區域
            using (Bitmap cropped = CreateBitmap(bmp, cropX, cropY, newWidth, newHeight))
            {
                bmp.Dispose();
                return BitmapConverter.ToMat(cropped);
            }
        }


        /// <summary>
        /// rho is the number of samples per output unit, targetWidth and targetHeight are in output
        /// units, and startX and startY shift every coordinate. The program is wrapped in M4 S0 at
        /// the start and M5 at the end, and every travel move carries S0 so it does not burn.
        /// </summary>
        public string generateGCode0(Bitmap image, int rho, int targetWidth, int targetHeight, double startX, double startY, int laserPower, bool gray_flag)
        {
            // Run-in and run-out distance in output units: each row approaches over_trip before
            // its first burn and leaves over_trip past its last, both as S0 rapid moves.
            int over_trip = 5;
            // Both scan directions count a sample as dark below this, so grey areas are not striped.
            int dark_threshold = 218;
            StringBuilder gcode = new StringBuilder(); // 儲存生成的 G-code
            Bitmap equalized = image;
            gcode.Append("M4 S0\n");

            // When the picture is not yet grey, ImageHandle.ImageTurnGray flattens it onto white
            // as 32-bit ARGB.
            if (!gray_flag)
                equalized = imageHandle.ImageTurnGray(image);

            // 將 Bitmap 轉換為 Mat
            Mat mat = BitmapConverter.ToMat(equalized);

            // 計算縮放後的尺寸
            int newWidth = targetWidth * rho;
            int newHeight = targetHeight * rho;

            // 縮放圖片
            Mat resizedMat = new Mat();
            Cv2.Resize(mat, resizedMat, new OpenCvSharp.Size(newWidth, newHeight), 0, 0, InterpolationFlags.Linear);

            double xScale = 1.0 / rho;
            double yScale = 1.0 / rho;

            for (int y = 0; y < newHeight; y++)
            {
                // 圖片 Y 軸反轉
                double originalY = startY + targetHeight - y * yScale;
                // Per-row state: isEngraving marks that a dark run is open, move_task marks that
                // the run-in move was already written, and lastXPosition stays -1 until a run
                // closes.
                bool isEngraving = false;
                bool move_task = false; //for over_trip
                double startSegmentX = -1;
                double lastXPosition = -1; // 儲存當前列的最後 X 位置
                // Even rows run left to right and odd rows right to left, so each row starts near
                // where the previous one ended.
                if (y % 2 == 0) // 偶數行
                {
                    for (int x = 0; x < newWidth; x++)
                    {
                        byte pixelValue = resizedMat.Get<byte>(y, x);
                        bool beginEngraving = pixelValue < dark_threshold; // 黑色像素

                        if (beginEngraving && !isEngraving)
                        {
                            startSegmentX = x * xScale;
                            if (move_task == false)
                            {
                                // The first run of the row is approached from over_trip units to
                                // its left.
                                gcode.Append($"G0 X{(startSegmentX - over_trip + startX):F2} Y{originalY:F2} S0\n");
                                move_task = true;
                            }
                            gcode.Append($"G0 X{(startSegmentX + startX):F2} Y{originalY:F2} S0\n");
                            isEngraving = true;
                        }
                        else if (!beginEngraving && isEngraving)
                        {
                            // The run ended at the previous column, so the burn stops at x - 1
                            // rather than at the light pixel.
                            lastXPosition = (x - 1) * xScale;
                            gcode.Append($"G1 X{(lastXPosition + startX):F2} Y{originalY:F2} S{laserPower}\n");
                            isEngraving = false;
                        }
                    }

                    // A run still open at the right edge is closed at the last column.
                    if (isEngraving)
                    {
                        lastXPosition = (newWidth - 1) * xScale;
                        gcode.Append($"G1 X{(lastXPosition + startX):F2} Y{originalY:F2}S{laserPower}\n");
                        isEngraving = false;
                    }
                    // The run-out is only written for rows that burned something; rows with no
                    // dark samples produce no moves at all.
                    if (move_task && lastXPosition >= 0)
                        gcode.Append($"G0 X{(lastXPosition + over_trip + startX):F2} Y{originalY:F2} S0\n");
                }
                else // 奇數行
                {
                    for (int x = newWidth - 1; x >= 0; x--)
                    {
                        byte pixelValue = resizedMat.Get<byte>(y, x);
                        bool beginEngraving = pixelValue < dark_threshold; // 黑色像素
                        if (beginEngraving && !isEngraving)
                        {
                            startSegmentX = x * xScale;
                            if (move_task == false)
                            {
                                // Moving leftwards, the run-in starts over_trip units to the right
                                // of the first run.
                                gcode.Append($"G0 X{(startSegmentX + over_trip + startX):F2} Y{originalY:F2} S0\n");
                                move_task = true;
                            }
                            
                            gcode.Append($"G0 X{(startSegmentX + startX):F2} Y{originalY:F2} S0\n");
                            isEngraving = true;
                        }
                        else if (!beginEngraving && isEngraving)
                        {
                            // Scanning leftwards, the previous column is x + 1, so that is where
                            // the burn stops.
                            lastXPosition = (x + 1) * xScale;
                            gcode.Append($"G1 X{(lastXPosition + startX):F2} Y{originalY:F2} S{laserPower}\n");
                            isEngraving = false;
                        }
                    }
                    if (isEngraving)
                    {
                        // A run still open at the left edge is closed at X 0, relative to startX.
                        lastXPosition = 0;
                        gcode.Append($"G1 X{(lastXPosition + startX):F2} Y{originalY:F2} S{laserPower}\n");
                        isEngraving = false;
                    }
                    if (move_task && lastXPosition >= 0)
                        gcode.Append($"G0 X{(lastXPosition - over_trip + startX):F2} Y{originalY:F2} S0\n");
                }
            }
            gcode.Append("M5\n");
            // 釋放資源
            resizedMat.Release();
            mat.Release();
            if (!gray_flag)
                equalized.Dispose(); // ImageTurnGray 產生的副本
            return gcode.ToString(); // 返回生成的 G-code
        }

        /// <summary>
        /// Each cell's centre pixel sets the dot radius as gridSize * maxDotSize / 2 times its
        /// darkness (1 - brightness). With the defaults, a black pixel gives radius 0.7. Dots of
        /// radius 0.1 or less are skipped, which is darkness up to about 0.14. gridSize must be
        /// positive, or the loops never advance.
        /// </summary>
        public Bitmap ApplyHalftoneEffect(Bitmap originalImage, int gridSize = 2, float maxDotSize = 0.7f)
        {
            // 轉成灰階
            Bitmap copy = new Bitmap(originalImage);
            Bitmap grayscale = toGrayscale(copy);
            copy.Dispose();

            // 最終的網點圖像
            Bitmap halftoneImage = new Bitmap(originalImage.Width, originalImage.Height);
            using (Graphics g = Graphics.FromImage(halftoneImage))
            {
                g.Clear(Color.White); // 清除背景
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // 計算網格中圓點的最大半徑
                float maxDotRadius = gridSize * maxDotSize / 2;

                // 遍歷灰階圖像，根據亮度生成圓點
                for (int y = gridSize / 2; y < grayscale.Height; y += gridSize)
                {
                    for (int x = gridSize / 2; x < grayscale.Width; x += gridSize)
                    {
                        // 計算亮度值並轉換為黑點密度
                        float brightness = 1f - grayscale.GetPixel(x, y).GetBrightness();
                        float dotRadius = maxDotRadius * brightness;

                        // 如果密度足夠，繪製圓點
                        if (dotRadius > 0.1f)
                        {
                            g.FillEllipse(Brushes.Black, x - dotRadius, y - dotRadius, dotRadius * 2, dotRadius * 2);
                        }
                    }
                }
            }
            grayscale.Dispose();
            return halftoneImage;
        }

        // 轉成灰階圖像
        private Bitmap toGrayscale(Bitmap original)
        {
            // The weights 0.3, 0.59 and 0.11 sum to 1, so white stays 255. Color.FromArgb with
            // three values makes every output pixel opaque, which drops any transparency.
            Bitmap grayscale = new Bitmap(original.Width, original.Height);
            for (int y = 0; y < original.Height; y++)
            {
                for (int x = 0; x < original.Width; x++)
                {
                    var pixel = original.GetPixel(x, y);
                    int gray = (int)(pixel.R * 0.3 + pixel.G * 0.59 + pixel.B * 0.11); // 灰階算式
                    grayscale.SetPixel(x, y, Color.FromArgb(gray, gray, gray));
                }
            }
            return grayscale;
        }

        /// <summary>
        /// Supplies ImageTurnGray to generateGCode0.
        /// </summary>
        ImageHandle imageHandle = new ImageHandle();
    }



}
