using System;
using System.Windows.Forms;

namespace ZalsaRix
{
    public class Program
    {
        /// <summary>
        /// Shows the splash screen, passes the licence gate, then runs the console in the tray.
        /// </summary>
        [STAThread]
        static void Main()
        {
            SplashScreen.SplashScreen.ShowSplashScreen();
            AlneTixConsole console = new AlneTixConsole(true);
            if (console.CheckLicense())
            {
                console.Initialize();
                Application.Run(console);
            }
        }
    }
}
