/*
 * Dialog that takes one new word from the user and adds it to the in-memory word lists of a shared
 * database object and to a list box owned by the calling form. Pressing Enter or clicking OK runs
 * SenWordAddOK, which trims the input, rejects empty text, and asks IsSenWordContains for a
 * case-insensitive match before adding anything. A new word goes into sen_word_url_list, paired
 * with a fresh ProtectedURLSet, and into sen_word_list, which is then re-sorted so the next lookup
 * can stop early. The three constructors apply the same localized styling, but only one supplies
 * the database and list box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AlneTix.LocalDB;

namespace ZalsaRix
{
    public class SenWordAdd : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components;
        private System.Windows.Forms.GroupBox gpbSenWordAdd;
        private System.Windows.Forms.TextBox txtSenWordAdd;
        private System.Windows.Forms.Label lblSenWordAdd;
        private System.Windows.Forms.Button btnSenWordAddCancel;
        private System.Windows.Forms.Button btnSenWordAddOK;
        private AlneTixConsole console;
        private AlneTix.LocalDB.DataBase database;
        /// <summary>
        /// Not created by InitializeComponent: this list box belongs to the calling form and is
        /// updated in place when a word is added.
        /// </summary>
        private System.Windows.Forms.ListBox listBox7;
        private System.Windows.Forms.Button btnSenEdit;
        private System.Windows.Forms.Button btnSenDelete;

        public SenWordAdd(AlneTixConsole console1)
        {
            console = console1;
            InitializeComponent();

            StylerUtility.SetGroupBoxStyle(this.gpbSenWordAdd, "addSenWord");
            StylerUtility.SetLabelStyle(this.lblSenWordAdd, "newSenWord");
            StylerUtility.SetButtonStyle(this.btnSenWordAddCancel, "cancelButton");
            StylerUtility.SetButtonStyle(this.btnSenWordAddOK, "okButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("senWord");
            
        }

        public SenWordAdd()
        {
            InitializeComponent();

            StylerUtility.SetGroupBoxStyle(this.gpbSenWordAdd, "addSenWord");
            StylerUtility.SetLabelStyle(this.lblSenWordAdd, "newSenWord");
            StylerUtility.SetButtonStyle(this.btnSenWordAddCancel, "cancelButton");
            StylerUtility.SetButtonStyle(this.btnSenWordAddOK, "okButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("senWord");
        }


        /// <summary>
        /// The fields are assigned before InitializeComponent, which creates only the dialog's own
        /// controls and leaves these references alone. SenWordAddOK and IsSenWordContains read
        /// listBox7 and database, and only this constructor sets them.
        /// </summary>
        public SenWordAdd(System.Windows.Forms.ListBox listBox7, AlneTix.LocalDB.DataBase database, System.Windows.Forms.Button btnSenEdit, System.Windows.Forms.Button btnSenDelete)
        {
            this.listBox7 = listBox7;
            this.database = database;
            this.btnSenEdit = btnSenEdit;
            this.btnSenDelete = btnSenDelete;
            
            InitializeComponent();

            StylerUtility.SetGroupBoxStyle(this.gpbSenWordAdd, "addSenWord");
            StylerUtility.SetLabelStyle(this.lblSenWordAdd, "newSenWord");
            StylerUtility.SetButtonStyle(this.btnSenWordAddCancel, "cancelButton");
            StylerUtility.SetButtonStyle(this.btnSenWordAddOK, "okButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("senWord");

            try
            {
                // The designer gave the text box tab index 5 inside the group box, so this moves
                // it ahead of its siblings and typing starts there.
                this.txtSenWordAdd.TabIndex = 0;

            }
            catch
            {
            }
        }

        

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SenWordAdd));
            this.gpbSenWordAdd = new System.Windows.Forms.GroupBox();
            this.txtSenWordAdd = new System.Windows.Forms.TextBox();
            this.lblSenWordAdd = new System.Windows.Forms.Label();
            this.btnSenWordAddCancel = new System.Windows.Forms.Button();
            this.btnSenWordAddOK = new System.Windows.Forms.Button();
            this.gpbSenWordAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpbSenWordAdd
            // 
            this.gpbSenWordAdd.Controls.Add(this.txtSenWordAdd);
            this.gpbSenWordAdd.Controls.Add(this.lblSenWordAdd);
            this.gpbSenWordAdd.Controls.Add(this.btnSenWordAddCancel);
            this.gpbSenWordAdd.Controls.Add(this.btnSenWordAddOK);
            this.gpbSenWordAdd.Location = new System.Drawing.Point(16, 8);
            this.gpbSenWordAdd.Name = "gpbSenWordAdd";
            this.gpbSenWordAdd.Size = new System.Drawing.Size(352, 96);
            this.gpbSenWordAdd.TabIndex = 0;
            this.gpbSenWordAdd.TabStop = false;
            // 
            // txtSenWordAdd
            // 
            this.txtSenWordAdd.Location = new System.Drawing.Point(180, 24);
            this.txtSenWordAdd.Name = "txtSenWordAdd";
            this.txtSenWordAdd.Size = new System.Drawing.Size(150, 26);
            this.txtSenWordAdd.TabIndex = 5;
            this.txtSenWordAdd.Text = "";
            this.txtSenWordAdd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSenWordAdd_KeyDown);
            // 
            // lblSenWordAdd
            // 
            this.lblSenWordAdd.Location = new System.Drawing.Point(8, 28);
            this.lblSenWordAdd.Name = "lblSenWordAdd";
            this.lblSenWordAdd.Size = new System.Drawing.Size(160, 16);
            this.lblSenWordAdd.TabIndex = 6;
            // 
            // btnSenWordAddCancel
            // 
            this.btnSenWordAddCancel.Location = new System.Drawing.Point(200, 56);
            this.btnSenWordAddCancel.Name = "btnSenWordAddCancel";
            this.btnSenWordAddCancel.Size = new System.Drawing.Size(64, 23);
            this.btnSenWordAddCancel.TabIndex = 7;
            this.btnSenWordAddCancel.Click += new System.EventHandler(this.btnSenWordAddCancel_Click);
            // 
            // btnSenWordAddOK
            // 
            this.btnSenWordAddOK.Location = new System.Drawing.Point(120, 56);
            this.btnSenWordAddOK.Name = "btnSenWordAddOK";
            this.btnSenWordAddOK.Size = new System.Drawing.Size(50, 23);
            this.btnSenWordAddOK.TabIndex = 8;
            this.btnSenWordAddOK.Click += new System.EventHandler(this.btnSenWordAddOK_Click);
            // 
            // SenWordAdd
            // 
            this.AcceptButton = this.btnSenWordAddOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(386, 120);
            this.Controls.Add(this.gpbSenWordAdd);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SenWordAdd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.gpbSenWordAdd.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("www.vendor.example");
        }

        private void btnSenWordAddCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnSenWordAddOK_Click(object sender, System.EventArgs e)
        {
            SenWordAddOK();
        }

        /// <summary>
        /// Only a successful add closes the dialog; an empty or duplicate word leaves it open with
        /// focus back in the text box, and any exception is shown in a warning box instead of being
        /// thrown on.
        /// </summary>
        private void SenWordAddOK()
        {
            
            try
            {
                string strSenWord = this.txtSenWordAdd.Text.Trim();
                if (!strSenWord.Equals(String.Empty))
                {
                    ProtectedURLSet urlSet = new ProtectedURLSet();
                    String containSenWord = string.Empty;
                    
                    // A non-null result is the already stored spelling of the same word, compared
                    // without regard to case.
                    if ((containSenWord = IsSenWordContains(strSenWord)) != null)
                    {
                        
                        if (MessageBox.Show("\"" + strSenWord + "\"" + LanguageConfigurationManager.GetInstance().GetText("hintTip7"), LanguageConfigurationManager.GetInstance().GetText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
                        {
                            
                            // Selects the stored spelling, so entering "BAD" highlights an
                            // existing "Bad" entry.
                            listBox7.SelectedItem = containSenWord;
                            this.txtSenWordAdd.Focus();
                        }
                    }
                    else
                    {
                        
                        // The word is the key, and its URL set starts out empty.
                        database.sen_word_url_list.Add(strSenWord, urlSet);
                        // IsSenWordContains reads sen_word_list, ordered by first letter.
                        database.sen_word_list.Add(strSenWord);
                        // The invariant case-insensitive sort keeps the entries grouped by first
                        // letter whatever their case, which the early exit in IsSenWordContains
                        // relies on.
                        database.sen_word_list.Sort(CaseInsensitiveComparer.DefaultInvariant);
                        this.listBox7.Items.Add(strSenWord);
                        this.listBox7.SelectedItem = strSenWord;
                        Close();
                    }  
                }
                else
                {
                    // Reached when the input is empty or only whitespace after trimming.
                    if (MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip8"), LanguageConfigurationManager.GetInstance().GetText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        this.txtSenWordAdd.Focus();
                    }
                }
            }
            catch(Exception oe)
            {
                MessageBox.Show(oe.Message, LanguageConfigurationManager.GetInstance().GetText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Walks the sorted list and compares upper-cased first letters. Example with
        /// ["apple","Bad","cat"] and input "bee": 'A' and 'B' are below 'B' and neither word
        /// matches, then 'C' is above 'B', so the scan stops and returns null. The input "BAD"
        /// would match at index 1 and return "Bad".
        /// </summary>
        private string IsSenWordContains(string strSenWord)
        {
            ArrayList arraylist = database.sen_word_list;
            int count = arraylist.Count;
            string tmpSenWord = "";

            strSenWord.Substring(0, 1);
            int nTmp = 0;
            for (int i = 0; i < count; i++)
            {
                tmpSenWord = "";
                tmpSenWord = arraylist[i] as string;
                tmpSenWord = tmpSenWord.ToUpper();
                nTmp = tmpSenWord.Substring(0, 1).CompareTo(strSenWord.Substring(0, 1).ToUpper());
                if (nTmp > 0)
                {
                    // Setting i to count ends the loop, because once an entry's first letter sorts
                    // after the input's, no later entry can share it.
                    i = count;
                }
                else if (tmpSenWord.Equals(strSenWord.ToUpper()))
                {
                    return (arraylist[i] as string);
                }
            }
            return null;
        }

        /// <summary>
        /// Enter runs the same add path as the OK button.
        /// </summary>
        private void txtSenWordAdd_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                this.SenWordAddOK();
        }
    }
}
