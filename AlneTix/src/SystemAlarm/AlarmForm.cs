using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlneTix.SystemAlarm
{
    /// <summary>
    /// The alarm window that names a suspected URL: the strict alarm for a known or confirmed
    /// phishing page, the soft alarm for a page that only looks like a protected one.
    /// </summary>
    public class AlarmForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblAlarm;
        private System.Windows.Forms.TextBox txtURL;
        private System.Windows.Forms.Button btnOK;

        public AlarmForm(string title, string message, string url, Color color)
        {
            InitializeComponent();
            this.Text = title;
            this.lblAlarm.Text = message;
            this.lblAlarm.BackColor = color;
            this.txtURL.Text = url;
        }

        private void InitializeComponent()
        {
            this.lblAlarm = new System.Windows.Forms.Label();
            this.txtURL = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAlarm
            // 
            this.lblAlarm.Font = new System.Drawing.Font("Verdana", 9.75f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblAlarm.ForeColor = System.Drawing.Color.White;
            this.lblAlarm.Location = new System.Drawing.Point(8, 8);
            this.lblAlarm.Size = new System.Drawing.Size(376, 48);
            this.lblAlarm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtURL
            // 
            this.txtURL.Location = new System.Drawing.Point(8, 64);
            this.txtURL.ReadOnly = true;
            this.txtURL.Size = new System.Drawing.Size(376, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(160, 96);
            this.btnOK.Size = new System.Drawing.Size(72, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // AlarmForm
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(392, 128);
            this.Controls.Add(this.lblAlarm);
            this.Controls.Add(this.txtURL);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        public static void ShowStrictAlarm(string url)
        {
            new AlarmForm("Phishing Alarm", "Phishing page! Do not enter any personal information here.", url, Color.Red).Show();
        }

        public static void ShowSoftAlarm(string url)
        {
            new AlarmForm("Phishing Warning", "This page looks like a protected page. Take care.", url, Color.DarkOrange).Show();
        }
    }
}
