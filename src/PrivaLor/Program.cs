/*
 * Starts the WinForms application; Lang is initialised and languageflag set to 0 before Form1 is
 * built, so text read through Lang in form constructors sees that setting.
 */
using System;
using System.Windows.Forms;

namespace PrivaLor
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ResxEdit.Lang.Init();
            ResxEdit.Lang.languageflag = 0;
            Application.Run(new Form1());
        }
    }
}
