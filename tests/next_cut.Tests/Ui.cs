/*
 * 測試輔助：像 Program 一樣建立 MyFrom，處理 Mono 的對話框（檔案、MessageBox），並畫出測試用的小圖。
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace next_cut.Tests
{
    /// <summary>
    /// Test helpers that start the main form as the program does, drive its controls by name, pump
    /// the message loop until a condition holds, answer modal dialogs through a timer, and write
    /// small temporary images to open. NewForm must run first on the test thread, because WaitFor
    /// and Pump can only run posted continuations through DoEvents on that thread. OnDialog must be
    /// armed before the click that shows a dialog, because that click blocks inside the dialog's
    /// own loop.
    /// </summary>
    internal static class Ui
    {
        public static MyFrom NewForm()
        {
            Program.LoadOpenCvNative();
            // await 的延續回到這個執行緒，由 Pump 執行
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            MyFrom form = new MyFrom();
            form.Show();
            return form;
        }

        public static T Get<T>(this Form form, string name) where T : Control
        {
            // Find searches nested containers too; [0] throws IndexOutOfRangeException when no
            // control has the name, and the cast throws if the type differs.
            return (T)form.Controls.Find(name, true)[0];
        }

        public static void Press(this Form form, string button)
        {
            form.Get<Button>(button).PerformClick();
        }

        public static Color PixelAt(this Form form, int x, int y)
        {
            // The cast requires the picture box to hold a Bitmap; x and y are image pixels, not
            // control coordinates.
            return ((Bitmap)form.Get<PictureBox>("pictureBox1").Image).GetPixel(x, y);
        }

        /// <summary>處理視窗訊息，直到條件成立；逾時則失敗。</summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition is checked before the timeout, so one that is already true returns
            // without pumping; the 10 ms sleep keeps the loop from spinning.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The extra second lets the elapsed check succeed before the timeout; e.g. Pump(200)
            // waits about 200 ms under a 1200 ms limit.
            WaitFor(() => watch.ElapsedMilliseconds >= milliseconds, milliseconds + 1000);
        }

        /// <summary>下一個出現的對話框交給 answer；計時器在對話框自己的訊息迴圈中觸發。</summary>
        public static void OnDialog(Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The first visible form that isn't MyFrom counts as the dialog; if none is open
                // yet, the tick returns and retries 50 ms later.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is MyFrom) && f.Visible);
                if (dialog == null)
                    return;
                // Disposing before answering stops later ticks from also answering a dialog that
                // the answer itself opens.
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary>在開啟 / 儲存對話框的檔名欄填入 path，再按下確定。</summary>
        public static void AnswerFile(string path)
        {
            OnDialog(dialog =>
            {
                // The editable DropDown combo box is taken as the file-name field, and All finds
                // it however deeply it is nested.
                ComboBox fileName = All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                fileName.Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            });
        }

        /// <summary>Mono 的 MessageBoxForm 把訊息存在 msgbox_text。</summary>
        public static string MessageText(Form messageBox)
        {
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(messageBox);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Depth-first pre-order: each control comes before its descendants.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All(child))
                    yield return grandchild;
            }
        }

        public static void OpenPicture(this MyFrom form, string path)
        {
            // The answer is armed first because, while a modal dialog is open, PerformClick
            // doesn't return until that dialog closes.
            AnswerFile(path);
            form.Press("button1");
        }

        /// <summary>畫一張小圖存成 PNG 或 JPEG，回傳檔名。</summary>
        public static string Picture(string extension, int width, int height, Action<Graphics> draw)
        {
            // The "N" format gives 32 hex digits without dashes, so each call gets a distinct file
            // in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), "next_cut_" + Guid.NewGuid().ToString("N") + extension);
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    draw(g);
                // Only ".jpg" selects JPEG; any other extension, ".jpeg" included, is saved as PNG
                // data.
                bitmap.Save(path, extension == ".jpg" ? ImageFormat.Jpeg : ImageFormat.Png);
            }
            return path;
        }

        public static string Picture(int width, int height, Color color)
        {
            // For example, Picture(4, 2, Color.Red) writes a 4×2 solid red PNG and returns its
            // path.
            return Picture(".png", width, height, g => g.Clear(color));
        }
    }
}
