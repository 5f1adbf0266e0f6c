using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRix
{
    /// <summary>
    /// Names the program, its licence state and its release.
    /// </summary>
    public class About : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblCaption;
        public System.Windows.Forms.Label LicenseLabel;
        public System.Windows.Forms.Label ReleaseLabel;
        private System.Windows.Forms.Button btnOK;

        public About()
        {
            InitializeComponent();

            StylerUtility.SetButtonStyle(this.btnOK, "okButton");
            this.lblCaption.Text = LanguageConfigurationManager.GetInstance().GetText("Appcaption");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("about");
        }

        private void InitializeComponent()
        {
            this.lblCaption = new System.Windows.Forms.Label();
            this.LicenseLabel = new System.Windows.Forms.Label();
            this.ReleaseLabel = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblCaption.Font = new System.Drawing.Font("Verdana", 12f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(8, 8);
            this.lblCaption.Size = new System.Drawing.Size(336, 32);
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ReleaseLabel.Location = new System.Drawing.Point(8, 48);
            this.ReleaseLabel.Size = new System.Drawing.Size(336, 20);
            this.ReleaseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LicenseLabel.Location = new System.Drawing.Point(8, 72);
            this.LicenseLabel.Size = new System.Drawing.Size(336, 20);
            this.LicenseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOK.Location = new System.Drawing.Point(140, 104);
            this.btnOK.Size = new System.Drawing.Size(72, 23);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(352, 136);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.ReleaseLabel);
            this.Controls.Add(this.LicenseLabel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
