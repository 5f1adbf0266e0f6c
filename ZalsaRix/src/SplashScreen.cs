using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SplashScreen
{
    /// <summary>
    /// The window shown while the program starts. It runs on a thread of its own, so the start can
    /// go on behind it until CloseForm.
    /// </summary>
    public class SplashScreen : System.Windows.Forms.Form
    {
        private static SplashScreen splash;
        private System.Windows.Forms.Label lblCaption;

        public SplashScreen()
        {
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCaption.Font = new System.Drawing.Font("Verdana", 14.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCaption.Text = ZalsaRix.LanguageConfigurationManager.GetInstance().GetText("Appcaption");
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 160);
            this.Controls.Add(this.lblCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
        }

        public static void ShowSplashScreen()
        {
            splash = new SplashScreen();
            Thread splashThread = new Thread(new ThreadStart(delegate { Application.Run(splash); }));
            splashThread.IsBackground = true;
            splashThread.SetApartmentState(ApartmentState.STA);
            splashThread.Start();
        }

        /// <summary>
        /// Closes the splash screen if it is shown; a second call does nothing.
        /// </summary>
        public static void CloseForm()
        {
            SplashScreen shown = splash;
            splash = null;
            if (shown != null && shown.IsHandleCreated)
            {
                shown.Invoke(new MethodInvoker(shown.Close));
            }
        }
    }
}
