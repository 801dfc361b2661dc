/*
 * Main window: opens a picture, applies edits and writes G-code. The constructor connects the size
 * boxes and both sliders to imageHandle's handlers. Each edit button replaces the working image
 * through ApplyEdit, and ImageShow puts imageHandle.g_currentImage into the picture box.
 * Generation crops the working image to the typed width-to-height ratio, turns it into G-code with
 * the constants below, and saves the text only when a file is chosen.
 */
using OpenCvSharp;          // 引入 OpenCvSharp
using OpenCvSharp.Extensions; // 用於轉換 Mat 和 Bitmap
using System;
using System.Drawing;        // 引入 Bitmap
using System.IO;
using System.Windows.Forms;

namespace next_cut
{
    public partial class MyFrom : Form
    {
        internal ImageHandle imageHandle = new ImageHandle();
        internal Gcode gcode = new Gcode();

        // G-code 參數：每單位取樣數、起點與雷射功率
        private const int rho = 10;
        private const double startX = 0;
        private const double startY = 0;
        private const int laserPower = 1000;

        public MyFrom()
        {
            InitializeComponent();
            comboBox1.SelectedIndex = 0; // 預設繁體中文
            // Both sliders share one handler, trackBarContrast_Scroll.
            textBox1.TextChanged += imageHandle.WidthTextChanged;
            textBox2.TextChanged += imageHandle.HightTextChanged;
            trackBar1.Scroll += imageHandle.trackBarContrast_Scroll;
            trackBar2.Scroll += imageHandle.trackBarContrast_Scroll;
        }

        /// <summary>
        /// 寬度輸入框；空白或不是數字時讀作 0。
        /// </summary>
        public int SetWidth
        {
            get { return int.TryParse(textBox1.Text, out int value) ? value : 0; }
            set { textBox1.Text = value.ToString(); }
        }

        /// <summary>
        /// Follows the same rule as SetWidth, for the height box: empty or non-numeric text reads
        /// 0, while "-5" parses as -5.
        /// </summary>
        public int SetHightM
        {
            get { return int.TryParse(textBox2.Text, out int value) ? value : 0; }
            set { textBox2.Text = value.ToString(); }
        }

        // 對比與亮度，100 為不變
        public int ContrastValue => trackBar1.Value;
        public int brightessValue => trackBar2.Value;

        /// <summary>
        /// 選擇的語言，即 Luaguage.LanguaLibrary 的欄。
        /// </summary>
        public int LuauageSwitchH => comboBox1.SelectedIndex;

        public void button9_Switch(bool enabled)
        {
            button9.Enabled = enabled;
        }

        /// <summary>
        /// The picture box holds the same Bitmap reference as g_currentImage, so this must be
        /// called again whenever that field is replaced.
        /// </summary>
        public void ImageShow()
        {
            pictureBox1.Image = imageHandle.g_currentImage;
        }

        // 編輯結果成為工作圖像，滑桿之後以它為基準
        private void ApplyEdit(Func<Bitmap, Bitmap> edit)
        {
            // The edit reads the working image before both fields are overwritten. Because
            // _originalImage also becomes the result, later slider moves start from the edited
            // picture rather than the opened one.
            Bitmap result = edit(imageHandle.g_currentImage);
            imageHandle.g_currentImage = result;
            imageHandle._originalImage = result;
            ImageShow();
        }

        // 開啟圖片
        private void button1_Click(object sender, EventArgs e)
        {
            // The editing controls are enabled only while g_currentImage is non-null, so a failed
            // or empty open disables them again.
            imageHandle.OpenImage();
            ImageShow();
            // 有圖片後才能編輯
            foreach (Control control in new Control[] { textBox1, textBox2, trackBar1, trackBar2, button2, button3, button4, button5, button6, button7, button8 })
                control.Enabled = imageHandle.g_currentImage != null;
        }

        // 灰階
        private void button2_Click(object sender, EventArgs e)
        {
            ApplyEdit(imageHandle.ImageTurnGray);
            // The flag is set after the edit and is passed to generateGCode0 when G-code is
            // generated.
            imageHandle.g_isGrayFlag = true;
        }

        // 二值化
        private void button3_Click(object sender, EventArgs e)
        {
            // BitmapConverter.ToMat accepts only 8bpp indexed, 24bpp and 32bpp bitmaps, and throws
            // NotSupportedException for any other format.
            ApplyEdit(image => imageHandle.ImageBinarization(BitmapConverter.ToMat(image)));
        }

        // 模糊
        private void button4_Click(object sender, EventArgs e)
        {
            ApplyEdit(image => imageHandle.GaussianBlur(BitmapConverter.ToMat(image)));
        }

        // 反色
        private void button5_Click(object sender, EventArgs e)
        {
            ApplyEdit(image => imageHandle.InvertImageColors(BitmapConverter.ToMat(image)));
        }

        // 網點
        private void button6_Click(object sender, EventArgs e)
        {
            ApplyEdit(image => gcode.ApplyHalftoneEffect(image));
        }

        // 原圖
        private void button7_Click(object sender, EventArgs e)
        {
            // The current image is ignored here; OriginalDrawing's result becomes both the working
            // image and the base image.
            ApplyEdit(image => imageHandle.OriginalDrawing());
        }

        // 取消編輯
        private void button8_Click(object sender, EventArgs e)
        {
            // This does not go through ApplyEdit, so imageHandle alone decides which image fields
            // change; the picture box is refreshed afterwards.
            imageHandle.CancelEditing();
            ImageShow();
        }

        // 產生 G-code：依輸入的寬高比裁切，再存檔
        private void button9_Click(object sender, EventArgs e)
        {
            // With the designer size of 600 by 500, this ratio is 1.2.
            float whiteboardAspectRatio = (float)pictureBox1.Width / pictureBox1.Height;
            Mat cropped = gcode.cropGCode(BitmapConverter.ToMat(imageHandle.g_currentImage), SetWidth, SetHightM, whiteboardAspectRatio);
            string text = gcode.generateGCode0(BitmapConverter.ToBitmap(cropped), rho, SetWidth, SetHightM, startX, startY, laserPower, imageHandle.g_isGrayFlag);

            SaveFileDialog saveFile = new SaveFileDialog
            {
                Filter = "G-code|*.gcode|ALL|*.*"
            };
            if (saveFile.ShowDialog() == DialogResult.OK)
                File.WriteAllText(saveFile.FileName, text);
        }
    }
}
