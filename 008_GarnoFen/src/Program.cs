/*
 * Starts the Windows Forms application and runs FormGarnoFen as its main window until that window
 * closes.
 */
using System;
using System.Windows.Forms;

namespace GarnoFen
{
    static class Program
    {
        /// <summary>
        /// 応用アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must be called before any window is created, so it comes before Application.Run.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormGarnoFen());
        }
    }
}
