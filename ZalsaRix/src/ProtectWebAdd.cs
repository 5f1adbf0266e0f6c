/*
 * Takes one page address in a small top-most dialog and files it under the keyword selected in the
 * owner's keyword list box (listBox7). The owner passes in its database and its own controls. The
 * dialog writes straight into that keyword's URL set and the shared white list, and updates the
 * owner's page list (listBox6) and the controls that act on it. The OK button and the Enter key
 * both go through AddProtectWebOK, which checks the input, adds the page and closes on success.
 * Any exception there is shown in a warning box rather than thrown.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AlneTix.LocalDB;

namespace ZalsaRix
{
    /// <summary>
    /// Dialog that adds a protected page under the keyword selected in the owner's keyword list
    /// box.
    /// </summary>
    public class ProtectWebAdd : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components;
        private System.Windows.Forms.GroupBox gpbProtectWebAdd;
        private System.Windows.Forms.TextBox txtProtectWebAdd;
        private System.Windows.Forms.Label lblProtectWebAdd;
        private System.Windows.Forms.Button btnProtectWebAddCancel;
        private System.Windows.Forms.Button btnProtectWebAddOK;
        AlneTixConsole console;
        /// <summary>
        /// Belongs to the owner and is not created here. Adds go into its sen_word_url_list sets
        /// and its white_list.
        /// </summary>
        private AlneTix.LocalDB.DataBase database;
        private System.Windows.Forms.ListBox listBox6;
        private System.Windows.Forms.ListBox listBox7;
        private System.Windows.Forms.Button btnProtectEdit;
        private System.Windows.Forms.Button btnProtectDelete;
        private System.Windows.Forms.TrackBar trackBar2;
        private System.Windows.Forms.NumericUpDown numericUpDown2;


        /// <summary>
        /// Keeps only the console reference and leaves the database and owner controls unset,
        /// though AddProtectWebOK needs them.
        /// </summary>
        public ProtectWebAdd(AlneTixConsole console1)
        {
            console = console1;            
            InitializeComponent();
            // The styling calls need the controls that InitializeComponent creates, so they must
            // come after it.
            StylerUtility.SetGroupBoxStyle(this.gpbProtectWebAdd, "addProtectedGroupBox");
            StylerUtility.SetLabelStyle(this.lblProtectWebAdd, "addProtecedLabel");
            StylerUtility.SetButtonStyle(this.btnProtectWebAddCancel, "cancelButton");
            StylerUtility.SetButtonStyle(this.btnProtectWebAddOK, "okButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("protectedWebPage");
           
        }

        public ProtectWebAdd()
        {
            InitializeComponent();

            StylerUtility.SetGroupBoxStyle(this.gpbProtectWebAdd, "addProtectedGroupBox");
            StylerUtility.SetLabelStyle(this.lblProtectWebAdd, "addProtecedLabel");
            StylerUtility.SetButtonStyle(this.btnProtectWebAddCancel, "cancelButton");
            StylerUtility.SetButtonStyle(this.btnProtectWebAddOK, "okButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("protectedWebPage");
        }

        /// <summary>
        /// Only this constructor sets the database, both list boxes and the four owner controls
        /// that AddProtectWebOK reads and enables.
        /// </summary>
        public ProtectWebAdd(AlneTix.LocalDB.DataBase database, System.Windows.Forms.ListBox listbox6, System.Windows.Forms.ListBox listbox7,
            System.Windows.Forms.Button btnProtectEdit, System.Windows.Forms.Button btnProtectDelete, System.Windows.Forms.TrackBar trackBar2, 
            System.Windows.Forms.NumericUpDown numericUpDown2)
        {
            InitializeComponent();

            StylerUtility.SetGroupBoxStyle(this.gpbProtectWebAdd, "addProtectedGroupBox");
            StylerUtility.SetLabelStyle(this.lblProtectWebAdd, "addProtecedLabel");
            StylerUtility.SetButtonStyle(this.btnProtectWebAddCancel, "cancelButton");
            StylerUtility.SetButtonStyle(this.btnProtectWebAddOK, "okButton");
            this.Text = LanguageConfigurationManager.GetInstance().GetText("protectedWebPage");
            this.database = database;
            this.listBox6 = listbox6;
            this.listBox7 = listbox7;
            this.btnProtectEdit = btnProtectEdit;
            this.btnProtectDelete = btnProtectDelete;
            this.trackBar2 = trackBar2;
            this.numericUpDown2 = numericUpDown2;

            // Lowest tab index, so the text box gets first focus.
            this.txtProtectWebAdd.TabIndex = 0;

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
        /// <summary>
        /// Builds only the dialog's own group box, label, text box and two buttons. The owner
        /// controls come from the constructor. No AcceptButton is set, so Enter is handled by the
        /// text box's KeyDown handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProtectWebAdd));
            this.gpbProtectWebAdd = new System.Windows.Forms.GroupBox();
            this.txtProtectWebAdd = new System.Windows.Forms.TextBox();
            this.lblProtectWebAdd = new System.Windows.Forms.Label();
            this.btnProtectWebAddCancel = new System.Windows.Forms.Button();
            this.btnProtectWebAddOK = new System.Windows.Forms.Button();
            this.gpbProtectWebAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpbProtectWebAdd
            // 
            this.gpbProtectWebAdd.Controls.Add(this.txtProtectWebAdd);
            this.gpbProtectWebAdd.Controls.Add(this.lblProtectWebAdd);
            this.gpbProtectWebAdd.Controls.Add(this.btnProtectWebAddCancel);
            this.gpbProtectWebAdd.Controls.Add(this.btnProtectWebAddOK);
            this.gpbProtectWebAdd.Location = new System.Drawing.Point(16, 8);
            this.gpbProtectWebAdd.Size = new System.Drawing.Size(432, 96);
            // 
            // txtProtectWebAdd
            // 
            this.txtProtectWebAdd.Location = new System.Drawing.Point(190, 24);
            this.txtProtectWebAdd.Name = "txtProtectWebAdd";
            this.txtProtectWebAdd.Size = new System.Drawing.Size(234, 20);
            this.txtProtectWebAdd.TabIndex = 5;
            this.txtProtectWebAdd.Text = "";
            this.txtProtectWebAdd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtProtectWebAdd_KeyDown);
            // 
            // lblProtectWebAdd
            // 
            this.lblProtectWebAdd.Location = new System.Drawing.Point(8, 28);
            this.lblProtectWebAdd.Size = new System.Drawing.Size(170, 16);
            // 
            // btnProtectWebAddCancel
            // 
            this.btnProtectWebAddCancel.Location = new System.Drawing.Point(280, 56);
            this.btnProtectWebAddCancel.Click += new System.EventHandler(this.btnProtectWebAddCancel_Click);
            // 
            // btnProtectWebAddOK
            // 
            this.btnProtectWebAddOK.Location = new System.Drawing.Point(176, 56);
            this.btnProtectWebAddOK.Click += new System.EventHandler(this.btnProtectWebAddOK_Click);
            // 
            // ProtectWebAdd
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(466, 120);
            this.Controls.Add(this.gpbProtectWebAdd);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProtectWebAdd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.gpbProtectWebAdd.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("www.vendor.example");
        }       

        private void btnProtectWebAddOK_Click(object sender, System.EventArgs e)
        {
            this.AddProtectWebOK();
            // Clicking OK closes the dialog even after the empty-input warning. The Enter key path
            // leaves it open in that case.
            this.Close();
        }

        /// <summary>
        /// On success it closes the dialog itself. On empty input it warns and returns focus to the
        /// text box. Any exception, including no selected keyword or no URL set for it, ends in a
        /// warning box showing the exception's message.
        /// </summary>
        private void AddProtectWebOK()
        {            
            try
            {
                // Trimming makes a blank entry count as empty, and the trimmed text is what gets
                // stored, so " news " is stored as "news".
                string strProtectedWeb = this.txtProtectWebAdd.Text.Trim();
                if (!strProtectedWeb.Equals(String.Empty))
                {
                    // The URL set is keyed by the selected keyword's text. With no keyword
                    // selected, this line throws and the catch shows the error with nothing added.
                    ProtectedURLSet urlSet = this.database.sen_word_url_list[this.listBox7.SelectedItem.ToString()] as ProtectedURLSet;

                    // Created before the duplicate check, so it is dropped when the page is
                    // already present.
                    ProtectedURL url = new ProtectedURL(strProtectedWeb, 20, true);
                    // A page already under this keyword is left as it is, and no controls change.
                    if (urlSet.Contains(strProtectedWeb))
                    {
                        return;
                    }
                    urlSet.Add(strProtectedWeb, url);
                    // The owner's page list gets the new entry and selects it, matching the key
                    // just added to urlSet.
                    this.listBox6.Items.Add(strProtectedWeb);
                    this.listBox6.SelectedItem = strProtectedWeb;
                    // The page list now has an entry, so the owner's edit, delete, slider and
                    // numeric controls become usable.
                    this.btnProtectEdit.Enabled = true;
                    this.btnProtectDelete.Enabled = true;
                    this.trackBar2.Enabled = true;
                    this.numericUpDown2.Enabled = true;

                    
                    // The white list is shared by all keywords. This check stops a page from being
                    // listed twice when it is also protected under another keyword.
                    if (!database.white_list.Contains(strProtectedWeb))
                    {
                        database.white_list.Add(strProtectedWeb);
                    }
                   
                    // Runs only after every change above. The OK button's own Close call comes
                    // after this one.
                    Close();
                }
                else
                {
                    // Nothing is written on empty input. After the warning, focus goes back to the
                    // text box for another try.
                    if (MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hitTip6"), LanguageConfigurationManager.GetInstance().GetText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        this.txtProtectWebAdd.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                // Nothing is rolled back. Steps that ran before the exception keep their effect,
                // so a failure after urlSet.Add leaves the page added but may skip the white list.
                MessageBox.Show(ex.Message, LanguageConfigurationManager.GetInstance().GetText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Closes without touching the database or the owner's controls.
        /// </summary>
        private void btnProtectWebAddCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Lets Enter submit without a mouse click. On success AddProtectWebOK closes the dialog.
        /// </summary>
        private void txtProtectWebAdd_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                this.AddProtectWebOK();
        }
    }
}
