using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace next_cut
{
    internal static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            LoadOpenCvNative();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MyFrom());
        }

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int mode);

        /// <summary>
        /// Linux 上 libOpenCvSharpExtern.so 內含自己的 libjpeg (版本 70)、libpng，與 libgdiplus 所用的系統程式庫同名。
        /// 先讓 System.Drawing 載入 libgdiplus 及其程式庫，再以 RTLD_DEEPBIND 載入 OpenCV：
        /// OpenCV 用自己的，System.Drawing 用系統的，兩邊都能讀 JPEG。
        /// </summary>
        internal static void LoadOpenCvNative()
        {
            const int RTLD_LAZY = 1, RTLD_DEEPBIND = 8;
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return;
            new Bitmap(1, 1).Dispose();
            dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libOpenCvSharpExtern.so"), RTLD_LAZY | RTLD_DEEPBIND);
        }
    }
}
