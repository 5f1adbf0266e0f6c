using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using AlneTix.LocalDB;

namespace ZalsaRix
{
    /// <summary>
    /// Dialog that renames the sensitive word selected in the owner's list box. The word keeps its
    /// protected pages.
    /// </summary>
    public class SenWordEdit : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox gpbSenWordEdit;
        private System.Windows.Forms.TextBox txtSenWordEdit;
        private System.Windows.Forms.Label lblSenWordEdit;
        private System.Windows.Forms.Button btnSenWordEditCancel;
        private System.Windows.Forms.Button btnSenWordEditOK;
        private AlneTix.LocalDB.DataBase database;
        private System.Windows.Forms.ListBox listBox7;
        private string oldSenWord;

        public SenWordEdit(AlneTix.LocalDB.DataBase database, System.Windows.Forms.ListBox listBox7)
        {
            this.database = database;
            this.listBox7 = listBox7;
            this.oldSenWord = listBox7.SelectedItem.ToString();

            InitializeComponent();

            StylerUtility.SetGroupBoxStyle(this.gpbSenWordEdit, "edit");
            StylerUtility.SetLabelStyle(this.lblSenWordEdit, "newSenWord");
            StylerUtility.SetButtonStyle(this.btnSenWordEditCancel, "cancelButton");
            StylerUtility.SetButtonStyle(this.btnSenWordEditOK, "okButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("senWord");
            this.txtSenWordEdit.Text = oldSenWord;
        }

        private void InitializeComponent()
        {
            this.gpbSenWordEdit = new System.Windows.Forms.GroupBox();
            this.txtSenWordEdit = new System.Windows.Forms.TextBox();
            this.lblSenWordEdit = new System.Windows.Forms.Label();
            this.btnSenWordEditCancel = new System.Windows.Forms.Button();
            this.btnSenWordEditOK = new System.Windows.Forms.Button();
            this.gpbSenWordEdit.SuspendLayout();
            this.SuspendLayout();
            this.gpbSenWordEdit.Controls.Add(this.txtSenWordEdit);
            this.gpbSenWordEdit.Controls.Add(this.lblSenWordEdit);
            this.gpbSenWordEdit.Controls.Add(this.btnSenWordEditCancel);
            this.gpbSenWordEdit.Controls.Add(this.btnSenWordEditOK);
            this.gpbSenWordEdit.Location = new System.Drawing.Point(16, 8);
            this.gpbSenWordEdit.Size = new System.Drawing.Size(352, 96);
            this.txtSenWordEdit.Location = new System.Drawing.Point(180, 24);
            this.txtSenWordEdit.Name = "txtSenWordEdit";
            this.txtSenWordEdit.Size = new System.Drawing.Size(150, 26);
            this.txtSenWordEdit.TabIndex = 0;
            this.lblSenWordEdit.Location = new System.Drawing.Point(8, 28);
            this.lblSenWordEdit.Size = new System.Drawing.Size(160, 16);
            this.btnSenWordEditCancel.Location = new System.Drawing.Point(200, 56);
            this.btnSenWordEditCancel.Size = new System.Drawing.Size(64, 23);
            this.btnSenWordEditCancel.Click += new System.EventHandler(this.btnSenWordEditCancel_Click);
            this.btnSenWordEditOK.Location = new System.Drawing.Point(120, 56);
            this.btnSenWordEditOK.Size = new System.Drawing.Size(50, 23);
            this.btnSenWordEditOK.Click += new System.EventHandler(this.btnSenWordEditOK_Click);
            this.AcceptButton = this.btnSenWordEditOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(386, 120);
            this.Controls.Add(this.gpbSenWordEdit);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SenWordEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.gpbSenWordEdit.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnSenWordEditCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// An empty word, or one that another entry already has in any letter case, keeps the
        /// dialog open with a warning, as SenWordAdd does.
        /// </summary>
        private void btnSenWordEditOK_Click(object sender, System.EventArgs e)
        {
            string strSenWord = this.txtSenWordEdit.Text.Trim();
            if (strSenWord.Equals(String.Empty))
            {
                MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip8"), LanguageConfigurationManager.GetInstance().GetText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.txtSenWordEdit.Focus();
                return;
            }
            foreach (string senWord in database.sen_word_list)
            {
                if (senWord != oldSenWord && senWord.ToUpper().Equals(strSenWord.ToUpper()))
                {
                    MessageBox.Show("\"" + strSenWord + "\"" + LanguageConfigurationManager.GetInstance().GetText("hintTip7"), LanguageConfigurationManager.GetInstance().GetText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.txtSenWordEdit.Focus();
                    return;
                }
            }
            object urlSet = database.sen_word_url_list[oldSenWord];
            database.sen_word_url_list.Remove(oldSenWord);
            database.sen_word_url_list.Add(strSenWord, urlSet);
            database.sen_word_list.Remove(oldSenWord);
            database.sen_word_list.Add(strSenWord);
            // SenWordAdd's duplicate check expects the words ordered by first letter.
            database.sen_word_list.Sort(CaseInsensitiveComparer.DefaultInvariant);
            this.listBox7.Items[this.listBox7.Items.IndexOf(oldSenWord)] = strSenWord;
            this.listBox7.SelectedItem = strSenWord;
            Close();
        }
    }
}
