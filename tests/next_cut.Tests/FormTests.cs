/*
 * Drives MyFrom through its controls and checks the shown pixels, the size boxes, the message
 * texts and the saved G-code. The assembly attribute turns off parallel test runs, so each test's
 * form and dialogs run alone.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace next_cut.Tests
{
    /// <summary>每個工作經由 MyFrom 的按鈕、輸入框與滑桿，如同使用者操作。</summary>
    public class FormTests
    {
        [Fact]
        public void Open_ShowsJpegAndSetsProportionalSize()
        {
            // A 200 by 100 picture has a 2:1 ratio, so the boxes read 60 and 30. The yellow check
            // allows some tolerance because JPEG encoding is lossy.
            string path = Ui.Picture(".jpg", 200, 100, g => g.Clear(Color.Yellow));
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(path);

                Color shown = form.PixelAt(100, 50);
                Assert.Equal(new Size(200, 100), form.Get<PictureBox>("pictureBox1").Image.Size);
                Assert.True(shown.R > 240 && shown.G > 240 && shown.B < 20, shown.ToString());
                Assert.Equal("60", form.Get<TextBox>("textBox1").Text);
                Assert.Equal("30", form.Get<TextBox>("textBox2").Text);
                Assert.True(form.Get<Button>("button9").Enabled);
            }
        }

        /// <summary>
        /// With a 200 by 100 picture, typing 80 as the width gives a height of 40, and typing 10 as
        /// the height gives a width of 20; either box keeps the 2:1 ratio.
        /// </summary>
        [Theory]
        [InlineData("textBox1", "80", "textBox2", "40")]
        [InlineData("textBox2", "10", "textBox1", "20")]
        public void SizeBox_OtherFollowsProportion(string typed, string value, string other, string expected)
        {
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(Ui.Picture(200, 100, Color.White));
                Ui.Pump(1000);

                form.Get<TextBox>(typed).Text = value;

                Ui.WaitFor(() => form.Get<TextBox>(other).Text == expected);
                Assert.True(form.Get<Button>("button9").Enabled);
            }
        }

        /// <summary>
        /// The language index picks the column of Luaguage.LanguaLibrary. The dialog is read and
        /// closed in its callback, so the test continues instead of waiting on it.
        /// </summary>
        [Theory]
        [InlineData(0, "textBox1", "寬度不可為 0")]
        [InlineData(1, "textBox1", "The width must not be 0")]
        [InlineData(0, "textBox2", "高度不可為 0")]
        [InlineData(1, "textBox2", "The height must not be 0")]
        public void SizeZero_ShowsMessageInChosenLanguage(int language, string box, string expected)
        {
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(Ui.Picture(200, 100, Color.White));
                Ui.Pump(1000);
                form.Get<ComboBox>("comboBox1").SelectedIndex = language;
                string message = null;
                Ui.OnDialog(dialog => { message = Ui.MessageText(dialog); dialog.Close(); });

                form.Get<TextBox>(box).Text = "0";

                Ui.WaitFor(() => message != null);
                Assert.Equal(expected, message);
            }
        }

        [Fact]
        public void Sliders_RecomputeFromOriginal()
        {
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(Ui.Picture(4, 4, Color.FromArgb(100, 100, 100)));
                // Setting TrackBar.Value does not raise Scroll, which WinForms raises only for
                // user moves, so OnScroll is invoked through reflection.
                MethodInfo onScroll = typeof(TrackBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic);

                form.Get<TrackBar>("trackBar2").Value = 120;
                onScroll.Invoke(form.Get<TrackBar>("trackBar2"), new object[] { EventArgs.Empty });
                // For this line, brightness 120 adds 0.2 × 255 = 51 to the grey value of 100.
                Assert.Equal(151, form.PixelAt(1, 1).R); // 100 + 0.2 * 255
                Bitmap first = form.imageHandle.g_currentImage;

                form.Get<TrackBar>("trackBar1").Value = 200;
                onScroll.Invoke(form.Get<TrackBar>("trackBar1"), new object[] { EventArgs.Empty });
                // Contrast 200 doubles the distance from 128, giving (100 − 128) × 2 + 128 + 51 =
                // 123. The result starts from the original value of 100; starting from 151 would
                // give 225 instead.
                Assert.Equal(123, form.PixelAt(1, 1).G); // (100 - 128) * 2 + 128 + 51
                Assert.Throws<ArgumentException>(() => first.Width); // 上一份調整結果已釋放
            }
        }

        // 灰階、二值化、反色：結果成為工作圖像，也是滑桿的基準
        [Theory]
        [InlineData("button2", 255, 0, 0, 76)]
        [InlineData("button3", 171, 171, 171, 255)]
        [InlineData("button3", 170, 170, 170, 0)]
        [InlineData("button5", 200, 200, 200, 55)]
        public void Edit_MapsEachPixel(string button, int r, int g, int b, int expected)
        {
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(Ui.Picture(4, 4, Color.FromArgb(r, g, b)));

                form.Press(button);

                Color shown = form.PixelAt(2, 2);
                Assert.Equal(new[] { expected, expected, expected }, new int[] { shown.R, shown.G, shown.B });
                // After each edit the working image and the slider base are the same object. Only
                // button2 sets the grey flag.
                Assert.Same(form.imageHandle.g_currentImage, form.imageHandle._originalImage);
                Assert.Equal(button == "button2", form.imageHandle.g_isGrayFlag);
            }
        }

        [Fact]
        public void Blur_SpreadsADot()
        {
            // A single black pixel sits in the middle of a white 15 by 15 picture.
            string path = Ui.Picture(".png", 15, 15, g => { g.Clear(Color.White); g.FillRectangle(Brushes.Black, 7, 7, 1, 1); });
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(path);

                form.Press("button4");

                // The centre and its right neighbour become partly grey, while the corner seven
                // pixels away stays white.
                Assert.InRange(form.PixelAt(7, 7).R, 1, 254);
                Assert.InRange(form.PixelAt(8, 7).R, 1, 254);
                Assert.Equal(255, form.PixelAt(0, 0).R);
            }
        }

        [Fact]
        public void Halftone_DrawsDotsWhereDark()
        {
            // The left 8 by 8 half is black and the right half is white, so a dot appears at (1,1)
            // and (12,4) stays white.
            string path = Ui.Picture(".png", 16, 8, g => { g.Clear(Color.White); g.FillRectangle(Brushes.Black, 0, 0, 8, 8); });
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(path);

                form.Press("button6");

                Assert.InRange(form.PixelAt(1, 1).R, 1, 200);
                Assert.Equal(255, form.PixelAt(12, 4).R);
            }
        }

        [Fact]
        public void OriginalAndCancel_DropTheEdits()
        {
            string path = Ui.Picture(".jpg", 8, 8, g => g.Clear(Color.Yellow));
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(path);

                // The same form runs both buttons in turn. Grey is applied first, which makes R
                // equal to B; each button must then bring the yellow back and leave the working
                // and base images identical.
                foreach (string button in new[] { "button7", "button8" })
                {
                    form.Press("button2");
                    Assert.Equal(form.PixelAt(4, 4).R, form.PixelAt(4, 4).B);

                    form.Press(button);

                    Color shown = form.PixelAt(4, 4);
                    Assert.True(shown.R > 240 && shown.G > 240 && shown.B < 20, button + " " + shown);
                    Assert.Same(form.imageHandle.g_currentImage, form.imageHandle._originalImage);
                }
            }
        }

        [Fact]
        public void GenerateGcode_SavesBurnsWhereDark()
        {
            string path = Ui.Picture(".png", 20, 10, g => { g.Clear(Color.White); g.FillRectangle(Brushes.Black, 0, 0, 10, 10); });
            // A fresh Guid gives each run its own output file.
            string saved = Path.Combine(Path.GetTempPath(), "next_cut_" + Guid.NewGuid().ToString("N") + ".gcode");
            using (MyFrom form = Ui.NewForm())
            {
                form.OpenPicture(path);
                Ui.Pump(1000);
                // Width 4 on a 20 by 10 picture gives a height of 2.
                form.Get<TextBox>("textBox1").Text = "4";
                Ui.WaitFor(() => form.Get<TextBox>("textBox2").Text == "2" && form.Get<Button>("button9").Enabled);
                Ui.AnswerFile(saved);

                form.Press("button9");

                string text = File.ReadAllText(saved);
                Assert.StartsWith("M4 S0\n", text);
                Assert.EndsWith("M5\n", text);
                string[] burns = text.Split('\n').Where(line => line.StartsWith("G1")).ToArray();
                // Rows alternate direction, so each burn ends at X2.00 (the middle of width 4)
                // going right, or at X0.00 going left.
                Assert.Equal(20, burns.Length); // 每列一段：左半邊，邊界的內插樣本也算暗
                Assert.All(burns, line => Assert.True(line.StartsWith("G1 X2.00") || line.StartsWith("G1 X0.00"), line));
            }
        }
    }
}
