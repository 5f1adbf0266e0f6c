using System;
using System.Drawing;
using System.Windows.Forms;
using AlneTix.LocalDB;

namespace ZalsaRix
{
    /// <summary>
    /// Asks for the licence owner and code and writes them into the database it is given.
    /// </summary>
    public class LicenseDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblOwner;
        private System.Windows.Forms.Label lblLicense;
        private System.Windows.Forms.TextBox txtOwner;
        private System.Windows.Forms.TextBox txtLicense;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private DataBase database;

        public LicenseDialog(DataBase database)
        {
            this.database = database;
            InitializeComponent();

            StylerUtility.SetLabelStyle(this.lblOwner, "ownerLabel");
            StylerUtility.SetLabelStyle(this.lblLicense, "licenseLabel");
            StylerUtility.SetButtonStyle(this.btnOK, "okButton");
            StylerUtility.SetButtonStyle(this.btnCancel, "cancelButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("licenseTabPage");
        }

        private void InitializeComponent()
        {
            this.lblOwner = new System.Windows.Forms.Label();
            this.lblLicense = new System.Windows.Forms.Label();
            this.txtOwner = new System.Windows.Forms.TextBox();
            this.txtLicense = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblOwner.Location = new System.Drawing.Point(8, 16);
            this.lblOwner.Size = new System.Drawing.Size(112, 20);
            this.txtOwner.Location = new System.Drawing.Point(128, 16);
            this.txtOwner.Name = "txtOwner";
            this.txtOwner.Size = new System.Drawing.Size(224, 20);
            this.txtOwner.TabIndex = 0;
            this.lblLicense.Location = new System.Drawing.Point(8, 48);
            this.lblLicense.Size = new System.Drawing.Size(112, 20);
            this.txtLicense.Location = new System.Drawing.Point(128, 48);
            this.txtLicense.Name = "txtLicense";
            this.txtLicense.Size = new System.Drawing.Size(224, 20);
            this.txtLicense.TabIndex = 1;
            this.btnOK.Location = new System.Drawing.Point(112, 88);
            this.btnOK.Size = new System.Drawing.Size(72, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(200, 88);
            this.btnCancel.Size = new System.Drawing.Size(72, 23);
            this.btnCancel.TabIndex = 3;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(368, 128);
            this.Controls.Add(this.lblOwner);
            this.Controls.Add(this.txtOwner);
            this.Controls.Add(this.lblLicense);
            this.Controls.Add(this.txtLicense);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            database.LicenseOwner = this.txtOwner.Text.Trim();
            database.LicenseCode = this.txtLicense.Text.Trim();
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
