using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using AlneTix.LocalDB;

namespace ZalsaRix
{
    /// <summary>
    /// Dialog that changes the address of the protected page selected in the owner's page list
    /// box, under the keyword selected in its keyword list box. The page keeps its threshold.
    /// </summary>
    public class ProtectWebEdit : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox gpbProtectWebEdit;
        private System.Windows.Forms.TextBox txtProtectWebEdit;
        private System.Windows.Forms.Label lblProtectWebEdit;
        private System.Windows.Forms.Button btnProtectWebEditCancel;
        private System.Windows.Forms.Button btnProtectWebEditOK;
        private AlneTix.LocalDB.DataBase database;
        private System.Windows.Forms.ListBox listBox6;
        private System.Windows.Forms.ListBox listBox7;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        private System.Windows.Forms.TrackBar trackBar2;
        private string oldProtectedWeb;

        public ProtectWebEdit(AlneTix.LocalDB.DataBase database, System.Windows.Forms.ListBox listBox6, System.Windows.Forms.ListBox listBox7,
            System.Windows.Forms.NumericUpDown numericUpDown2, System.Windows.Forms.TrackBar trackBar2)
        {
            this.database = database;
            this.listBox6 = listBox6;
            this.listBox7 = listBox7;
            this.numericUpDown2 = numericUpDown2;
            this.trackBar2 = trackBar2;
            this.oldProtectedWeb = listBox6.SelectedItem.ToString();

            InitializeComponent();

            StylerUtility.SetGroupBoxStyle(this.gpbProtectWebEdit, "edit");
            StylerUtility.SetLabelStyle(this.lblProtectWebEdit, "addProtecedLabel");
            StylerUtility.SetButtonStyle(this.btnProtectWebEditCancel, "cancelButton");
            StylerUtility.SetButtonStyle(this.btnProtectWebEditOK, "okButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("protectedWebPage");
            this.txtProtectWebEdit.Text = oldProtectedWeb;
        }

        private void InitializeComponent()
        {
            this.gpbProtectWebEdit = new System.Windows.Forms.GroupBox();
            this.txtProtectWebEdit = new System.Windows.Forms.TextBox();
            this.lblProtectWebEdit = new System.Windows.Forms.Label();
            this.btnProtectWebEditCancel = new System.Windows.Forms.Button();
            this.btnProtectWebEditOK = new System.Windows.Forms.Button();
            this.gpbProtectWebEdit.SuspendLayout();
            this.SuspendLayout();
            this.gpbProtectWebEdit.Controls.Add(this.txtProtectWebEdit);
            this.gpbProtectWebEdit.Controls.Add(this.lblProtectWebEdit);
            this.gpbProtectWebEdit.Controls.Add(this.btnProtectWebEditCancel);
            this.gpbProtectWebEdit.Controls.Add(this.btnProtectWebEditOK);
            this.gpbProtectWebEdit.Location = new System.Drawing.Point(16, 8);
            this.gpbProtectWebEdit.Size = new System.Drawing.Size(432, 96);
            this.txtProtectWebEdit.Location = new System.Drawing.Point(190, 24);
            this.txtProtectWebEdit.Name = "txtProtectWebEdit";
            this.txtProtectWebEdit.Size = new System.Drawing.Size(234, 20);
            this.txtProtectWebEdit.TabIndex = 0;
            this.lblProtectWebEdit.Location = new System.Drawing.Point(8, 28);
            this.lblProtectWebEdit.Size = new System.Drawing.Size(170, 16);
            this.btnProtectWebEditCancel.Location = new System.Drawing.Point(280, 56);
            this.btnProtectWebEditCancel.Click += new System.EventHandler(this.btnProtectWebEditCancel_Click);
            this.btnProtectWebEditOK.Location = new System.Drawing.Point(176, 56);
            this.btnProtectWebEditOK.Click += new System.EventHandler(this.btnProtectWebEditOK_Click);
            this.AcceptButton = this.btnProtectWebEditOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(466, 120);
            this.Controls.Add(this.gpbProtectWebEdit);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProtectWebEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.gpbProtectWebEdit.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnProtectWebEditCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// An empty address keeps the dialog open with a warning; an address already under this
        /// keyword changes nothing, as in ProtectWebAdd.
        /// </summary>
        private void btnProtectWebEditOK_Click(object sender, System.EventArgs e)
        {
            string strProtectedWeb = this.txtProtectWebEdit.Text.Trim();
            if (strProtectedWeb.Equals(String.Empty))
            {
                MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hitTip6"), LanguageConfigurationManager.GetInstance().GetText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.txtProtectWebEdit.Focus();
                return;
            }
            ProtectedURLSet urlSet = this.database.sen_word_url_list[this.listBox7.SelectedItem.ToString()] as ProtectedURLSet;
            if (!urlSet.Contains(strProtectedWeb))
            {
                ProtectedURL url = urlSet[oldProtectedWeb] as ProtectedURL;
                urlSet.Remove(oldProtectedWeb);
                url.URL = strProtectedWeb;
                urlSet.Add(strProtectedWeb, url);
                if (!database.white_list.Contains(strProtectedWeb))
                {
                    database.white_list.Add(strProtectedWeb);
                }
                this.listBox6.Items[this.listBox6.Items.IndexOf(oldProtectedWeb)] = strProtectedWeb;
                this.listBox6.SelectedItem = strProtectedWeb;
                // The kept threshold is shown again, as 100 - emd.
                this.trackBar2.Value = 100 - url.emd;
                this.numericUpDown2.Value = this.trackBar2.Value;
            }
            Close();
        }
    }
}
