/*
 * Shows the login dialog modally, then runs the main form as the message loop, whatever result the
 * dialog returns.
 */
using System;
using System.Windows.Forms;

namespace seltanix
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
            formLogin ld = new formLogin();
            ld.ShowDialog();
            Application.Run(new formMain());
        }
    }
}
