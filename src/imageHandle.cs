/*
 * Holds the loaded picture and its edit state and keeps the form's width and height inputs in
 * proportion. OpenImage fills g_currentImage and _originalImage, sets the width to 60 and calls
 * Update_pixels. The two text-changed handlers wait 300 ms through the shared cts, so only the
 * latest edit is acted on. They then write the other dimension from the picture's aspect ratio.
 * WidthMutual and HeightMutual make the next handler of the written box skip recalculating once,
 * and keepButton9Enabled keeps button9 enabled after Update_pixels. Contrast and brightness are always
 * recomputed from _originalImage, so repeated slider moves do not build up.
 */
using OpenCvSharp;          // 引入 OpenCvSharp
using OpenCvSharp.Extensions; // 用於轉換 Mat 和 Bitmap
using System;
using System.Drawing;        // 引入 Bitmap
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace next_cut
{
    internal class ImageHandle
    {
        /// <summary>
        /// The working picture; its width and height supply the aspect ratio for the size inputs.
        /// </summary>
        public Bitmap g_currentImage;
        /// <summary>
        /// Base for contrast and brightness. After OpenImage or CancelEditing it is the same Bitmap
        /// object as g_currentImage, until AdjustContrastBrightness replaces g_currentImage with a
        /// new one.
        /// </summary>
        public Bitmap _originalImage;
        private string g_flieName;
        /// <summary>
        /// When true, the next WidthTextChanged only clears the flag instead of recalculating the
        /// height; it is set by HightTextChanged and Update_pixels.
        /// </summary>
        private bool WidthMutual = false;
        private bool HeightMutual = false;
        private Luaguage Luaguage = new Luaguage();
        public bool g_isGrayFlag = false;
        /// <summary>
        /// Shared by all three async methods, so any new call cancels whichever delay is still
        /// pending, including one started by the other box.
        /// </summary>
        private CancellationTokenSource? cts;
        /// <summary>
        /// Set by Update_pixels so that the next text-changed handler leaves button9 enabled; that
        /// handler then clears it.
        /// </summary>
        private bool keepButton9Enabled = false;

        /// <summary>
        /// Example: on an 800x600 picture, a width of 60 becomes a height of 44 once 300 ms pass
        /// with no further edits; the float ratio 1.3333334 gives 44.99..., which the cast truncates.
        /// </summary>
        public async void WidthTextChanged(object sender, EventArgs e)
        {
            MyFrom mainForm = Application.OpenForms["MyFrom"] as MyFrom;
            if (keepButton9Enabled == false)
                mainForm.button9_Switch(false);
            else
                keepButton9Enabled = false;

            cts?.Cancel(); // 取消之前的延遲任務
            cts = new CancellationTokenSource();
            try
            {
                // A newer edit within 300 ms cancels this wait; the exception is caught below and
                // this call does nothing more.
                await Task.Delay(300, cts.Token);
                if (WidthMutual == false)
                {

                    double aspectRatio = (float)g_currentImage.Width / g_currentImage.Height;
                    int userWidthInput = mainForm.SetWidth;
                    if (userWidthInput != 0)
                    {
                        double heightValue = userWidthInput / aspectRatio;
                        // The flag is raised before the height is written, so the height handler
                        // skips its own recalculation instead of writing the width back.
                        HeightMutual = true;
                        mainForm.SetHightM = (int)heightValue;
                        mainForm.button9_Switch(true);
                    }
                    else
                    {
                        // A width of zero leaves button9 disabled and shows the localized failure
                        // message.
                        MessageBox.Show(Luaguage.LanguaLibrary[(int)LanguageState.SetWidthFail, (int)mainForm.LuauageSwitchH]);
                    }
                }
                else
                    WidthMutual = false;
            }
            catch (TaskCanceledException)
            {

            }
        }

        /// <summary>
        /// Recalculates the height at once, with no debounce, and raises both mutual flags. After
        /// 800 ms it clears them, unless another call cancels the shared token first. A zero width
        /// returns early with button9 left disabled.
        /// </summary>
        public async void Update_pixels()
        {
            MyFrom mainForm = Application.OpenForms["MyFrom"] as MyFrom;
            mainForm.button9_Switch(false);
            
            cts?.Cancel(); // 取消之前的延遲任務
            cts = new CancellationTokenSource();

            double aspectRatio = (float)g_currentImage.Width / g_currentImage.Height;
            int userWidthInput = mainForm.SetWidth;
            if (userWidthInput == 0)
            {
                return;
            }

            // Example: a 1000x500 picture (ratio 2) with width 60 gives height 30; the cast
            // truncates any fraction.
            double heightValue = userWidthInput / aspectRatio;
            HeightMutual = true;
            WidthMutual = true;
            mainForm.SetHightM = (int)heightValue;

            mainForm.button9_Switch(true);
            keepButton9Enabled = true;
            try
            {
                await Task.Delay(800, cts.Token);
                WidthMutual = false;
                HeightMutual = false;
            }
            catch (TaskCanceledException)
            {

            }
        }

            

        public async void HightTextChanged(object sender, EventArgs e)
        {
            MyFrom mainForm = Application.OpenForms["MyFrom"] as MyFrom;
            if (keepButton9Enabled == false)
                mainForm.button9_Switch(false);
            else
                keepButton9Enabled = false;

            cts?.Cancel(); // 取消之前的延遲任務
            cts = new CancellationTokenSource();
            
            try
            {
                await Task.Delay(300, cts.Token);
                if (HeightMutual == false)
                {
                    // Here the ratio is height over width, so dividing the typed height by it
                    // gives the width. For 800x600 the ratio is 0.75, and 45 gives 60.
                    double aspectRatio = (float)g_currentImage.Height / g_currentImage.Width;
                    int userHeightInput = mainForm.SetHightM;
                    if (userHeightInput != 0)
                    {
                        double widthValue = userHeightInput / aspectRatio;
                        WidthMutual = true;
                        mainForm.SetWidth = (int)widthValue;
                        mainForm.button9_Switch(true);
                    }
                    else
                    {
                        MessageBox.Show(Luaguage.LanguaLibrary[(int)LanguageState.SetHeigthFail, (int)mainForm.LuauageSwitchH]);
                    }
                }
                else
                    HeightMutual = false;
            }
            catch (TaskCanceledException)
            {

            }
        }

        /// <summary>
        /// Reapplies both slider values to the untouched original, then redraws; nothing happens if
        /// the form is not open.
        /// </summary>
        public void trackBarContrast_Scroll(object sender, EventArgs e)
        {
            MyFrom mainForm = Application.OpenForms["MyFrom"] as MyFrom;
            if (mainForm != null)
            {
                AdjustContrastBrightness(mainForm.ContrastValue, mainForm.brightessValue);
                mainForm.ImageShow(); // 刷新圖像顯示
            }
        }

        /// <summary>
        /// Slider values are divided by 100, so 100 on both is neutral. The temporary copy is
        /// disposed after AdjustContrastBrightnessDirect has written its result into a new Bitmap.
        /// </summary>
        public void AdjustContrastBrightness(int contrast, int brightness)
        {
            float contrastValue = contrast / 100.0f;
            float brightnessValue = brightness / 100.0f;

            Bitmap previous = g_currentImage;
            using (Bitmap tempBitmap = new Bitmap(_originalImage))
            {
                g_currentImage = AdjustContrastBrightnessDirect(tempBitmap, contrastValue, brightnessValue);
            }
            // The previous adjusted copy is no longer shown or used; the original is kept.
            if (previous != _originalImage)
                previous.Dispose();
        }

        /// <summary>
        /// Works on raw bytes and assumes at least three bytes per pixel. The first three bytes of
        /// each pixel are transformed, and a fourth (alpha) byte is copied unchanged. Row offsets
        /// use Stride because rows can be padded beyond width times bytesPerPixel.
        /// </summary>
        public unsafe Bitmap AdjustContrastBrightnessDirect(Bitmap original, float contrast, float brightness)
        {
            Bitmap newBitmap = new Bitmap(original.Width, original.Height, original.PixelFormat);
            BitmapData srcData = original.LockBits(new Rectangle(0, 0, original.Width, original.Height), ImageLockMode.ReadOnly, original.PixelFormat);
            BitmapData destData = newBitmap.LockBits(new Rectangle(0, 0, newBitmap.Width, newBitmap.Height), ImageLockMode.WriteOnly, newBitmap.PixelFormat);

            int bytesPerPixel = Image.GetPixelFormatSize(original.PixelFormat) / 8;
            int heightInPixels = original.Height;
            int widthInBytes = original.Width * bytesPerPixel;
            byte* ptrFirstPixel = (byte*)srcData.Scan0;
            byte* ptrDestPixel = (byte*)destData.Scan0;

            for (int y = 0; y < heightInPixels; y++)
            {
                for (int x = 0; x < widthInBytes; x += bytesPerPixel)
                {
                    // 處理每個顏色通道
                    for (int c = 0; c < 3; c++)
                    {
                        float pixel = ptrFirstPixel[y * srcData.Stride + x + c];
                        // Contrast scales the distance from mid grey 128, and brightness adds
                        // (brightness - 1) * 255. Example: contrast 1.5 and brightness 1.2 turn
                        // 200 into 72 * 1.5 + 128 + 51 = 287, which is clamped to 255.
                        pixel = (pixel - 128) * contrast + 128 + (brightness - 1f) * 255;
                        ptrDestPixel[y * destData.Stride + x + c] = (byte)Math.Max(0, Math.Min(255, pixel));
                    }

                    // 如果有 alpha 通道，保持不变
                    if (bytesPerPixel == 4)
                    {
                        ptrDestPixel[y * destData.Stride + x + 3] = ptrFirstPixel[y * srcData.Stride + x + 3];
                    }
                }
            }

            original.UnlockBits(srcData);
            newBitmap.UnlockBits(destData);

            return newBitmap;
        }

        /// <summary>
        /// Each column of the matrix makes an output channel equal to 0.299R + 0.587G + 0.114B, and
        /// alpha passes through. Drawing over a white-cleared canvas means transparent areas come
        /// out white.
        /// </summary>
        public Bitmap ImageTurnGray(Bitmap original)
        {
            Bitmap newBitmap = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                // 清除背景
                g.Clear(Color.White); // 使用白色清除背景，或可以替换為其他背景色

                // 提升繪圖質量
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                ColorMatrix grayscaleMatrix = new ColorMatrix(new float[][]
                {
                    new float[] {0.299f, 0.299f, 0.299f, 0, 0},
                    new float[] {0.587f, 0.587f, 0.587f, 0, 0},
                    new float[] {0.114f, 0.114f, 0.114f, 0, 0},
                    new float[] {0,      0,      0,      1, 0},
                    new float[] {0,      0,      0,      0, 1}
                });

                ImageAttributes attributes = new ImageAttributes();
                attributes.SetColorMatrix(grayscaleMatrix);

                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                            0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
            }
            return newBitmap;
        }


        /// <summary>
        /// Reloads the file from disk, dropping every edit; afterwards both image fields point to
        /// the same new Bitmap.
        /// </summary>
        public void CancelEditing()
        {
            using (Image tempImage = Image.FromFile(g_flieName))
                g_currentImage = new Bitmap(tempImage);
            _originalImage = g_currentImage;
        }

        /// <summary>
        /// Each channel above 170 becomes 255 and every other value becomes 0, so 171 turns white
        /// and 170 turns black.
        /// </summary>
        public Bitmap ImageBinarization(Mat param_mat)
        {
            // 使用閾值進行二值化
            Mat output_mat = new Mat();
            double lowThreshold = 170; // 二值化閾值
            double highThreshold = 255; // 超過閾值時設定的值
            Cv2.Threshold(param_mat, output_mat, lowThreshold, highThreshold, ThresholdTypes.Binary);
            return BitmapConverter.ToBitmap(output_mat);
        }

        /// <summary>
        /// A sigma of 0 lets OpenCV derive sigma from the 7x7 kernel; Reflect101 mirrors the image
        /// at its borders without repeating the edge pixel.
        /// </summary>
        public Bitmap GaussianBlur(Mat param_mat)
        {
            // 使用高斯模糊
            Mat output_mat = new Mat();
            OpenCvSharp.Size kernel = new OpenCvSharp.Size(7, 7);
            Cv2.GaussianBlur(param_mat, output_mat, kernel, 0, 0, BorderTypes.Reflect101);
            return BitmapConverter.ToBitmap(output_mat);
        }

        /// <summary>
        /// The -1 diagonal together with the final row of 1s gives each colour channel out = 1 -
        /// in, so 200 becomes 55, while alpha is kept.
        /// </summary>
        public Bitmap InvertImageColors(Mat param_mat)
        {
            Bitmap originalImage = BitmapConverter.ToBitmap(param_mat);
            Bitmap invertedImage = new Bitmap(originalImage.Width, originalImage.Height, originalImage.PixelFormat);

            // 定義反色變換矩陣
            ColorMatrix colorMatrix = new ColorMatrix(new float[][]
            {
                new float[]{ -1, 0, 0, 0, 0 }, // 红色通道反转
                new float[]{ 0, -1, 0, 0, 0 }, // 绿色通道反转
                new float[]{ 0, 0, -1, 0, 0 }, // 蓝色通道反转
                new float[]{ 0, 0, 0, 1, 0 }, // alpha 值保持不变
                new float[]{ 1, 1, 1, 0, 1 }  // 白色加法
            });

            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorMatrix(colorMatrix);

            using (Graphics graphics = Graphics.FromImage(invertedImage))
            {
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;

                graphics.DrawImage(originalImage,
                                   new Rectangle(0, 0, originalImage.Width, originalImage.Height),
                                   0, 0, originalImage.Width, originalImage.Height,
                                   GraphicsUnit.Pixel,
                                   attributes);
            }
            originalImage.Dispose();

            return invertedImage;
        }

        /// <summary>
        /// Reads the file again as three-channel colour, which drops any alpha and ignores the
        /// current edits.
        /// </summary>
        public Bitmap OriginalDrawing()
        {
            Mat bgrImage = Cv2.ImRead(g_flieName, ImreadModes.Color);
            return BitmapConverter.ToBitmap(bgrImage);
        }

        /// <summary>
        /// ImreadModes.Unchanged keeps the file's alpha channel. Any read or conversion exception
        /// is shown in a message box. If the main form is not open, only the file name is stored.
        /// </summary>
        public void OpenImage()
        {
            OpenFileDialog openFile = new OpenFileDialog
            {
                Filter = "PNG|*.png|JPEG|*.jpg|ALL|*.*",
                ShowHelp = true
            };
            MyFrom mainForm = Application.OpenForms["MyFrom"] as MyFrom;

            if (openFile.ShowDialog() == DialogResult.OK)
            {
                g_flieName = openFile.FileName;
                try
                {
                    if (mainForm != null)
                    {
                        Mat imgOne = Cv2.ImRead(g_flieName, ImreadModes.Unchanged);
                        g_currentImage = BitmapConverter.ToBitmap(imgOne);
                        _originalImage = g_currentImage;
                        g_isGrayFlag = false;
                        mainForm.SetWidth = 60;
                        Update_pixels();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
