/*
 * Runs a tray-resident console window for an anti-phishing client built around one ClientKernal,
 * which supplies the local databases and raises events as it works. The Load handler fills the
 * word and URL lists from those databases, binds the detected-phishing grid, reads the Run
 * registry key to set the autostart menu items, starts the kernel, subscribes to its events and
 * arms a timer that runs definition updates on worker threads. Kernel event handlers check
 * InvokeRequired and re-post themselves with BeginInvoke before touching controls. Closing the
 * window only hides it unless systemShutDown has been set, and text is retranslated by control
 * Name when the language changes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Timers;
using System.ComponentModel;
using System.Windows.Forms;
using AlneTix.LocalDB;
using Obvevia;
using System.Reflection;
using System.Data;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;
using AlneTix.SystemAlarm;
using System.Text.RegularExpressions;

namespace ZalsaRix
{
	/// <summary>
	/// The form owns a single ClientKernal and all the UI state around it. Several tray menu items
	/// work in pairs where only one of each pair is visible at a time: start and stop, enable and
	/// disable autostart, and open and hide.
	/// </summary>
	[Serializable]
	public class AlneTixConsole : System.Windows.Forms.Form
	{
		/// <summary>
		/// Tray icon. A double-click toggles the window, and the icon carries the context menu
		/// below.
		/// </summary>
		private System.Windows.Forms.NotifyIcon alnetix_notifyIcon1;
		/// <summary>
		/// Items are added in Index order 0 to 11. Indexes 5 and 8 are separators.
		/// </summary>
		private System.Windows.Forms.ContextMenu alnetix_contextMenu1;
		/// <summary>
		/// Start protection (Index 0). It is shown only while the kernel is stopped, and it pairs
		/// with menuItem10.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// About (Index 7). It opens a non-modal About dialog.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Open window (Index 10). It is visible while the window is hidden, and it pairs with
		/// menuItem9.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem3;
		/// <summary>
		/// Separator (Index 5).
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem4;
		/// <summary>
		/// Update definitions (Index 4).
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem5;
		/// <summary>
		/// Exit (Index 11). It saves both databases and ends the process.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem6;
		/// <summary>
		/// Separator (Index 8).
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem7;
		/// <summary>
		/// Help (Index 6). It opens the compiled help file.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem8;
		/// <summary>
		/// Hide window (Index 9). It is visible while the window is shown, and its visibility
		/// doubles as the shown flag in the tray double-click handler.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem9;
		/// <summary>
		/// Stop protection (Index 1). It pairs with menuItem1.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem10;

		private System.Windows.Forms.TabControl tabControl1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TabPage tabPage8;

		/// <summary>
		/// Windows message id that WndProc compares against before logoff or shutdown.
		/// </summary>
		private static int WM_QUERYENDSESSION = 0x11;
		/// <summary>
		/// While this is false, AlneTixConsole_Closing cancels every close and only hides the
		/// window. The Exit menu and WM_QUERYENDSESSION set it to true. Because it is static, all
		/// instances share it.
		/// </summary>
		private static bool systemShutDown = false;


		/// <summary>
		/// Sensitive words from the auto-protected database. Selecting one fills listBox5.
		/// </summary>
		private System.Windows.Forms.ListBox listBox4;
		/// <summary>
		/// Protected URLs for the word selected in listBox4. Selecting one moves trackBar1.
		/// </summary>
		private System.Windows.Forms.ListBox listBox5;
		private System.Windows.Forms.GroupBox gpbProtectWeb;
		private System.Windows.Forms.GroupBox gpbSenWord;
		/// <summary>
		/// Threshold display for the auto-protected database, ranging from 0 to 100. It stays
		/// disabled except after a click on listBox5 while that list has a selection.
		/// </summary>
		private System.Windows.Forms.TrackBar trackBar1;
		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.LinkLabel lnkAbout;
		private System.Windows.Forms.DataGrid dgURL;

		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Mirrors trackBar1. Nothing here writes the auto database back from it.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.LinkLabel lnkHelp;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox comboBox1;

		/// <summary>
		/// Created in the constructor. Every handler reaches the databases through kernal.localDB.
		/// </summary>
		private ClientKernal kernal;
		private System.Windows.Forms.TabPage tabPage1;
		
		/// <summary>
		/// Shared tooltip. dgURL_MouseMove retargets it to the text of the hovered grid cell.
		/// </summary>
		private ToolTip tooltip=new ToolTip();
		/// <summary>
		/// Help file path next to the executable. The help menu item, the help link and
		/// helpProvider1 all use it.
		/// </summary>
		private string strHelpLink = Application.StartupPath + "\\Reasonable Anti-Phishing Help.chm";

		/// <summary>
		/// HTTP suspected URLs (channel code 1). It is public, and it is capped at 50 entries by
		/// AddURLToListBox.
		/// </summary>
		public System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.LinkLabel lnkHTTPShow;
		private System.Windows.Forms.LinkLabel lnkHTTPHide;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage languageTabPage;
		/// <summary>
		/// POP3 suspected URLs (channel code 2).
		/// </summary>
		public System.Windows.Forms.ListBox listBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TabPage tabPage3;
		/// <summary>
		/// SMTP suspected URLs (channel code 3).
		/// </summary>
		public System.Windows.Forms.ListBox listBox3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage UpdateDB;
		/// <summary>
		/// Starts a definition update. It stays disabled until a progress line starting with
		/// "Current Version:" arrives.
		/// </summary>
		private System.Windows.Forms.Button button5;
		/// <summary>
		/// Update progress log. kernal_OnNewUpdateProgressInfo appends to it.
		/// </summary>
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TabPage tabPage5;
		/// <summary>
		/// Disabled while a report thread runs. It is re-enabled by a progress line containing
		/// "Reported at" or starting with "Fail to report".
		/// </summary>
		private System.Windows.Forms.Button btnPhishingReport;
		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.TextBox textBoxOwner;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxLicenseCode;
		private System.Windows.Forms.Button btnLicenseSave;
		private System.Windows.Forms.TextBox textBoxReportedURL;
		/// <summary>
		/// Read-only log of report progress and of validation failures.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxReportInfo;
		/// <summary>
		/// While true, WndProc forces the window hidden on every message. Opening the window from
		/// the tray or an update reminder clears it.
		/// </summary>
		private bool isHideLayout;
		private System.Windows.Forms.TabPage tabPage9;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Customized threshold slider, ranging from 50 to 100. Its value is stored as emd = 100 -
		/// value on the selected ProtectedURL.
		/// </summary>
		private System.Windows.Forms.TrackBar trackBar2;
		/// <summary>
		/// Protected URLs for the word selected in listBox7, taken from the customized database.
		/// </summary>
		private System.Windows.Forms.ListBox listBox6;
		/// <summary>
		/// Mirrors trackBar2 over the same range: its minimum is 50 and its maximum is the default
		/// of 100. The two controls update each other.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox5;
		/// <summary>
		/// Sensitive words from the customized database. This list is editable through the buttons
		/// around it.
		/// </summary>
		private System.Windows.Forms.ListBox listBox7;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button btnSenEdit;
		private System.Windows.Forms.Button btnSenDelete;
		private System.Windows.Forms.Button btnProtectAdd;
		private System.Windows.Forms.Button btnProtectDelete;
		private System.Windows.Forms.Button btnProtectEdit;
		/// <summary>
		/// Destroys the licence after four confirmations. It stays disabled after a destroy
		/// succeeds.
		/// </summary>
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label LicenseExpire;
		/// <summary>
		/// Offers "en-US", "zh-HK" and "jp-JP". Changing the selection calls LanguageChanged.
		/// </summary>
		private System.Windows.Forms.ComboBox languageChoose;

		/// <summary>
		/// Initialization
		/// </summary>
		public void Initialize()
		{
			// InitializeComponent must run first, because every styling call below touches
			// controls that it creates. The constructor does not call it, so Initialize has to be
			// called before the form is shown or loaded.
			InitializeComponent();


			//Get NotifyIcon style by Id
			StylerUtility.SetNotifyIconStyle(this.alnetix_notifyIcon1,"Appcaption");  //系统托盘

			//Get MenuItem style by index【0~11】
			StylerUtility.SetInvisibleMenuItemStyle(this.menuItem1, "startMenuItem", 0);
			StylerUtility.SetInvisibleMenuItemStyle(this.menuItem10,"stopMenuItem", 1);
			StylerUtility.SetInvisibleMenuItemStyle(this.menuItem12, "disableAutoStartMenuItem", 2);
			StylerUtility.SetInvisibleMenuItemStyle(this.menuItem11, "enableAutoStartMenuItem", 3);
			StylerUtility.SetInvisibleMenuItemStyle(this.menuItem5, "updatePhDefMenuItem", 4);
			// Index 5 is a separator, so styling resumes at 6.
			StylerUtility.SetVisibleMenuItemStyle(this.menuItem8, "help", 6);
			StylerUtility.SetVisibleMenuItemStyle(this.menuItem2, "about", 7);
			// Index 8 is the second separator and is skipped.
			StylerUtility.SetInvisibleMenuItemStyle(this.menuItem9,"hideMenuItem", 9);
			StylerUtility.SetVisibleMenuItemStyle(this.menuItem3, "openMenuItem", 10);
			StylerUtility.SetVisibleMenuItemStyle(this.menuItem6, "exitMenuItem", 11);

			//Get TabPage, GroupBox, Label, Button, ListBox style by Id
			StylerUtility.SetTabPageStyle(tabPage9, "customizedPage"); //自定义 [选项卡]						
			StylerUtility.SetGroupBoxStyle(groupBox1, "protectedWebPage"); //受保护页 [groupBox]
			StylerUtility.SetButtonStyle(btnProtectDelete, "delete");  //删除
			StylerUtility.SetButtonStyle(btnProtectEdit, "edit");  //编辑
			StylerUtility.SetButtonStyle(btnProtectAdd, "add");  //添加				
			
			StylerUtility.SetLabelStyle(label6, "thresholdLabel"); //阈值 [label]
			StylerUtility.SetListBoxStyle(listBox6, ""); //列表框[自定义/受保护页/list]
			StylerUtility.SetLabelStyle(label7, ""); //百分比 [label]
			StylerUtility.SetGroupBoxStyle(groupBox5, "senWord");  //敏感词 [groupBox]
			StylerUtility.SetButtonStyle(btnSenDelete, "delete");  //删除
			StylerUtility.SetButtonStyle(btnSenEdit, "edit");  //编辑
			StylerUtility.SetButtonStyle(button1, "add"); //添加
			StylerUtility.SetListBoxStyle(listBox7, ""); //列表框[自定义/敏感词/list]
				
			// The auto-protected tab mirrors the customized tab's layout but has no edit buttons.
			// Its lists are views of the auto database.
			StylerUtility.SetGroupBoxStyle(gpbProtectWeb, "protectedPage"); //受保护页 [groupBox]
			StylerUtility.SetLabelStyle(label3, "thresholdLabel"); //阈值 [label]
			StylerUtility.SetListBoxStyle(listBox5, ""); //列表框[自定义/受保护页/list]
			StylerUtility.SetLabelStyle(label1, ""); //百分比 [label]
			StylerUtility.SetGroupBoxStyle(gpbSenWord, "senWord"); //敏感词 [groupBox]
			StylerUtility.SetListBoxStyle(listBox4, ""); //列表框[自定义/敏感词/list]
			StylerUtility.SetTabPageStyle(tabPage4, "detectedPhTabPage");  //检测到钓鱼网页 [选项卡]		

			StylerUtility.SetGridStyler(dgURL, "urlDataGrid"); //网址列表 [dataGrid]

			StylerUtility.SetTabPageStyle(tabPage6, "optionsTabPage");  //选项 [选项卡]
			StylerUtility.SetTabPageStyle(tabPage8, "autoProtectedTabPage");

			//update DB
			StylerUtility.SetOptionTabPageStyle(UpdateDB, "updateDBTabPage"); //更新定义库 [选项卡]
			StylerUtility.SetReadOnlyTextBoxStyle(textBox1, ""); //文本框[选项卡/更新定义库/textBox]
			StylerUtility.SetButtonStyle(button5, "updateButton");	//按钮[选项卡/更新定义库/button]
			//reportTabPage
			StylerUtility.SetOptionTabPageStyle(tabPage5, "phReportTabPage"); //钓鱼网址报告中心 [选项卡]
			StylerUtility.SetReadOnlyTextBoxStyle(textBoxReportInfo, ""); //文本框[选项卡/钓鱼网址报告中心/textBox]
			StylerUtility.SetButtonStyle(btnPhishingReport, "reportButton");	//按钮[选项卡/钓鱼网址报告中心/button]
			//license
			StylerUtility.SetTabPageStyle(tabPage7, "licenseTabPage"); //授权信息 [选项卡]
			StylerUtility.SetLabelStyle(LicenseExpire, "LicenseExpire"); //licenseCode [label]
			StylerUtility.SetButtonStyle(button2, "destroyLicenseButton");	//按钮[选项卡/授权信息/button]
			StylerUtility.SetButtonStyle(btnLicenseSave, "saveLicenseButton"); //按钮[选项卡/授权信息]
			StylerUtility.SetLabelStyle(label5, "ownerLabel"); //所属者 [label]
			StylerUtility.SetLabelStyle(label4, "licenseLabel"); //许可证 [label]
			//http monitor
			StylerUtility.SetOptionTabPageStyle(tabPage1, "httpTabPage"); //Http监视器 [选项卡]
			StylerUtility.SetListBoxStyle(listBox1, "");	//列表框[选项卡/http/list]
			StylerUtility.SetGroupBoxStyle(groupBox4, "httpGroupBox");	//groupBox[选项卡/http/groupBox]
			StylerUtility.SetLinkLabelStyle(lnkHTTPShow, "showLink");	//显示[选项卡/http/LinkLabel]
			StylerUtility.SetLinkLabelStyle(lnkHTTPHide, "hideLink");	//隐藏[选项卡/http/LinkLabel]
			//language
			StylerUtility.SetOptionTabPageStyle(languageTabPage, "language"); //语言 [选项卡]
			//pop3 monitor
			StylerUtility.SetOptionTabPageStyle(tabPage2, "pop3TabPage"); //Pop3监视器 [选项卡]
			StylerUtility.SetListBoxStyle(listBox2, "");	//列表框[选项卡/pop3/list]
			StylerUtility.SetGroupBoxStyle(groupBox3, "pop3GroupBox");	//groupBox[选项卡/pop3/group]
			//smtp monitor
			StylerUtility.SetTabPageStyle(tabPage3, "smtpTabPage"); //Smtp监视器 [选项卡]
			StylerUtility.SetListBoxStyle(listBox3, "");	//列表框[选项卡/smtp/list]
			StylerUtility.SetGroupBoxStyle(groupBox2, "smtpGroupBox");	//groupBox[选项卡/smtp/groupBox]
			StylerUtility.SetLinkLabelStyle(lnkAbout, "about"); //关于 [关于LinkLable]
		
			StylerUtility.SetLinkLabelStyle(lnkHelp, "helpLink"); //帮助 [帮助LinkLable]

			// This replaces the "AlneTixConsole" name that InitializeComponent assigned.
			this.Name = "Appcaption";
			this.Text = LanguageConfigurationManager.GetInstance().GetText("Appcaption");
			// Keeps the window hidden through WndProc until the user opens it from the tray.
			isHideLayout = true;
			// Relies on kernal, which the constructor created before Initialize runs.
			updateReportList();
		}
		
	

		/// <summary>
		/// Only creates the kernel. Controls come from Initialize, and the kernel is started later
		/// in the Load handler.
		/// </summary>
		public AlneTixConsole(bool isHideLayout)
		{
			kernal = new ClientKernal();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container, which holds the tray icon, only on an explicit
			// dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AlneTixConsole));
			this.alnetix_notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.alnetix_contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage9 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnProtectDelete = new System.Windows.Forms.Button();
			this.btnProtectEdit = new System.Windows.Forms.Button();
			this.btnProtectAdd = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.trackBar2 = new System.Windows.Forms.TrackBar();
			this.listBox6 = new System.Windows.Forms.ListBox();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.btnSenDelete = new System.Windows.Forms.Button();
			this.btnSenEdit = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.listBox7 = new System.Windows.Forms.ListBox();
			this.tabPage8 = new System.Windows.Forms.TabPage();
			this.gpbProtectWeb = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.listBox5 = new System.Windows.Forms.ListBox();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.gpbSenWord = new System.Windows.Forms.GroupBox();
			this.listBox4 = new System.Windows.Forms.ListBox();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.dgURL = new System.Windows.Forms.DataGrid();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.UpdateDB = new System.Windows.Forms.TabPage();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button5 = new System.Windows.Forms.Button();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxReportInfo = new System.Windows.Forms.TextBox();
			this.btnPhishingReport = new System.Windows.Forms.Button();
			this.textBoxReportedURL = new System.Windows.Forms.TextBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.listBox2 = new System.Windows.Forms.ListBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.listBox3 = new System.Windows.Forms.ListBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.lnkHTTPShow = new System.Windows.Forms.LinkLabel();
			this.lnkHTTPHide = new System.Windows.Forms.LinkLabel();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.LicenseExpire = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			this.btnLicenseSave = new System.Windows.Forms.Button();
			this.textBoxLicenseCode = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxOwner = new System.Windows.Forms.TextBox();
			this.languageTabPage = new System.Windows.Forms.TabPage();
			this.languageChoose = new System.Windows.Forms.ComboBox();
			this.lnkAbout = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.lnkHelp = new System.Windows.Forms.LinkLabel();
			this.tabControl1.SuspendLayout();
			this.tabPage9.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			this.groupBox5.SuspendLayout();
			this.tabPage8.SuspendLayout();
			this.gpbProtectWeb.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.gpbSenWord.SuspendLayout();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgURL)).BeginInit();
			this.tabPage6.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.UpdateDB.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tabPage7.SuspendLayout();
			this.languageTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// alnetix_notifyIcon1
			// 
			this.alnetix_notifyIcon1.ContextMenu = this.alnetix_contextMenu1;
			this.alnetix_notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("alnetix_notifyIcon1.Icon")));
			this.alnetix_notifyIcon1.Text = "";
			this.alnetix_notifyIcon1.DoubleClick += new System.EventHandler(this.alnetix_notifyIcon1_DoubleClick);
			// 
			// alnetix_contextMenu1
			// 
			this.alnetix_contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.menuItem1,
																									  this.menuItem10,
																									  this.menuItem12,
																									  this.menuItem11,
																									  this.menuItem5,
																									  this.menuItem4,
																									  this.menuItem8,
																									  this.menuItem2,
																									  this.menuItem7,
																									  this.menuItem9,
																									  this.menuItem3,
																									  this.menuItem6});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 2;
			this.menuItem12.Text = "";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 3;
			this.menuItem11.Text = "";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 5;
			this.menuItem4.Text = "-";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 6;
			this.menuItem8.Text = "";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 7;
			this.menuItem2.Text = "";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 8;
			this.menuItem7.Text = "-";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 9;
			this.menuItem9.Text = "";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 10;
			this.menuItem3.Text = "";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 11;
			this.menuItem6.Text = "";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage9);
			this.tabControl1.Controls.Add(this.tabPage8);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Controls.Add(this.tabPage6);
			this.tabControl1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabControl1.Location = new System.Drawing.Point(16, 64);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(586, 306);
			this.tabControl1.TabIndex = 1;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged_1);
			// 
			// tabPage9
			// 
			this.tabPage9.Controls.Add(this.groupBox1);
			this.tabPage9.Controls.Add(this.groupBox5);
			this.tabPage9.Location = new System.Drawing.Point(4, 22);
			this.tabPage9.Name = "tabPage9";
			this.tabPage9.Size = new System.Drawing.Size(578, 280);
			this.tabPage9.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnProtectDelete);
			this.groupBox1.Controls.Add(this.btnProtectEdit);
			this.groupBox1.Controls.Add(this.btnProtectAdd);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.trackBar2);
			this.groupBox1.Controls.Add(this.listBox6);
			this.groupBox1.Controls.Add(this.numericUpDown2);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Location = new System.Drawing.Point(233, 11);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 256);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// btnProtectDelete
			// 
			this.btnProtectDelete.Location = new System.Drawing.Point(176, 224);
			this.btnProtectDelete.Name = "btnProtectDelete";
			this.btnProtectDelete.Size = new System.Drawing.Size(56, 23);
			this.btnProtectDelete.TabIndex = 0;
			this.btnProtectDelete.Click += new System.EventHandler(this.btnProtectDelete_Click);
			// 
			// btnProtectEdit
			// 
			this.btnProtectEdit.Location = new System.Drawing.Point(106, 224);
			this.btnProtectEdit.Name = "btnProtectEdit";
			this.btnProtectEdit.Size = new System.Drawing.Size(54, 23);
			this.btnProtectEdit.TabIndex = 1;
			this.btnProtectEdit.Click += new System.EventHandler(this.btnProtectEdit_Click);
			// 
			// btnProtectAdd
			// 
			this.btnProtectAdd.Location = new System.Drawing.Point(40, 224);
			this.btnProtectAdd.Name = "btnProtectAdd";
			this.btnProtectAdd.Size = new System.Drawing.Size(48, 23);
			this.btnProtectAdd.TabIndex = 2;
			this.btnProtectAdd.Click += new System.EventHandler(this.btnProtectAdd_Click);
			// 
			// label6
			// 
			this.label6.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.label6.Location = new System.Drawing.Point(256, 192);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(72, 24);
			this.label6.TabIndex = 3;
			// 
			// trackBar2
			// 
			this.trackBar2.LargeChange = 1;
			this.trackBar2.Location = new System.Drawing.Point(272, 16);
			this.trackBar2.Maximum = 100;
			this.trackBar2.Minimum = 50;
			this.trackBar2.Name = "trackBar2";
			this.trackBar2.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.trackBar2.Size = new System.Drawing.Size(42, 176);
			this.trackBar2.TabIndex = 1;
			this.trackBar2.TickFrequency = 2;
			this.trackBar2.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.trackBar2.Value = 80;
			this.trackBar2.ValueChanged += new System.EventHandler(this.trackBar2_ValueChanged);
			this.trackBar2.Scroll += new System.EventHandler(this.trackBar2_Scroll);
			// 
			// listBox6
			// 
			this.listBox6.Location = new System.Drawing.Point(16, 24);
			this.listBox6.Name = "listBox6";
			this.listBox6.Size = new System.Drawing.Size(240, 173);
			this.listBox6.TabIndex = 4;
			this.listBox6.SelectedIndexChanged += new System.EventHandler(this.listBox6_SelectedIndexChanged);
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.BackColor = System.Drawing.SystemColors.Info;
			this.numericUpDown2.Location = new System.Drawing.Point(264, 216);
			this.numericUpDown2.Minimum = new decimal(new int[] {
																	50,
																	0,
																	0,
																	0});
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(48, 21);
			this.numericUpDown2.TabIndex = 9;
			this.numericUpDown2.Value = new decimal(new int[] {
																  80,
																  0,
																  0,
																  0});
			this.numericUpDown2.ValueChanged += new System.EventHandler(this.numericUpDown2_ValueChanged);
			// 
			// label7
			// 
			this.label7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label7.Location = new System.Drawing.Point(309, 219);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(16, 16);
			this.label7.TabIndex = 10;
			this.label7.Text = "%";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.btnSenDelete);
			this.groupBox5.Controls.Add(this.btnSenEdit);
			this.groupBox5.Controls.Add(this.button1);
			this.groupBox5.Controls.Add(this.listBox7);
			this.groupBox5.Location = new System.Drawing.Point(17, 11);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(200, 256);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.TabStop = false;
			// 
			// btnSenDelete
			// 
			this.btnSenDelete.Location = new System.Drawing.Point(132, 224);
			this.btnSenDelete.Name = "btnSenDelete";
			this.btnSenDelete.Size = new System.Drawing.Size(52, 23);
			this.btnSenDelete.TabIndex = 0;
			this.btnSenDelete.Click += new System.EventHandler(this.btnSenDelete_Click);
			// 
			// btnSenEdit
			// 
			this.btnSenEdit.Location = new System.Drawing.Point(76, 224);
			this.btnSenEdit.Name = "btnSenEdit";
			this.btnSenEdit.Size = new System.Drawing.Size(44, 23);
			this.btnSenEdit.TabIndex = 1;
			this.btnSenEdit.Click += new System.EventHandler(this.btnSenEdit_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(20, 224);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(52, 23);
			this.button1.TabIndex = 2;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// listBox7
			// 
			this.listBox7.BackColor = System.Drawing.Color.White;
			this.listBox7.Location = new System.Drawing.Point(16, 24);
			this.listBox7.Name = "listBox7";
			this.listBox7.Size = new System.Drawing.Size(168, 173);
			this.listBox7.TabIndex = 3;
			this.listBox7.SelectedIndexChanged += new System.EventHandler(this.listBox7_SelectedIndexChanged);
			// 
			// tabPage8
			// 
			this.tabPage8.Controls.Add(this.gpbProtectWeb);
			this.tabPage8.Controls.Add(this.gpbSenWord);
			this.tabPage8.Location = new System.Drawing.Point(4, 22);
			this.tabPage8.Name = "tabPage8";
			this.tabPage8.Size = new System.Drawing.Size(578, 280);
			this.tabPage8.TabIndex = 1;
			// 
			// gpbProtectWeb
			// 
			this.gpbProtectWeb.Controls.Add(this.label3);
			this.gpbProtectWeb.Controls.Add(this.trackBar1);
			this.gpbProtectWeb.Controls.Add(this.listBox5);
			this.gpbProtectWeb.Controls.Add(this.numericUpDown1);
			this.gpbProtectWeb.Controls.Add(this.label1);
			this.gpbProtectWeb.Location = new System.Drawing.Point(232, 8);
			this.gpbProtectWeb.Name = "gpbProtectWeb";
			this.gpbProtectWeb.Size = new System.Drawing.Size(328, 256);
			this.gpbProtectWeb.TabIndex = 0;
			this.gpbProtectWeb.TabStop = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(256, 192);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 24);
			this.label3.TabIndex = 0;
			// 
			// trackBar1
			// 
			this.trackBar1.LargeChange = 1;
			this.trackBar1.Location = new System.Drawing.Point(272, 16);
			this.trackBar1.Maximum = 100;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.trackBar1.Size = new System.Drawing.Size(42, 176);
			this.trackBar1.TabIndex = 1;
			this.trackBar1.TickFrequency = 2;
			this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.Both;
			// 
			// listBox5
			// 
			this.listBox5.Location = new System.Drawing.Point(16, 24);
			this.listBox5.Name = "listBox5";
			this.listBox5.Size = new System.Drawing.Size(240, 212);
			this.listBox5.TabIndex = 2;
			this.listBox5.SelectedIndexChanged += new System.EventHandler(this.listBox5_SelectedIndexChanged);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.BackColor = System.Drawing.SystemColors.Info;
			this.numericUpDown1.Location = new System.Drawing.Point(264, 216);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(48, 21);
			this.numericUpDown1.TabIndex = 9;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(309, 219);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(16, 16);
			this.label1.TabIndex = 10;
			this.label1.Text = "%";
			// 
			// gpbSenWord
			// 
			this.gpbSenWord.Controls.Add(this.listBox4);
			this.gpbSenWord.Location = new System.Drawing.Point(16, 8);
			this.gpbSenWord.Name = "gpbSenWord";
			this.gpbSenWord.Size = new System.Drawing.Size(200, 256);
			this.gpbSenWord.TabIndex = 1;
			this.gpbSenWord.TabStop = false;
			// 
			// listBox4
			// 
			this.listBox4.BackColor = System.Drawing.Color.White;
			this.listBox4.Location = new System.Drawing.Point(16, 24);
			this.listBox4.Name = "listBox4";
			this.listBox4.Size = new System.Drawing.Size(168, 212);
			this.listBox4.TabIndex = 0;
			this.listBox4.SelectedIndexChanged += new System.EventHandler(this.listBox4_SelectedIndexChanged);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.dgURL);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(578, 280);
			this.tabPage4.TabIndex = 2;
			this.tabPage4.Click += new System.EventHandler(this.tabPage4_Click);
			// 
			// dgURL
			// 
			this.dgURL.DataMember = "";
			this.dgURL.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgURL.Location = new System.Drawing.Point(17, 15);
			this.dgURL.Name = "dgURL";
			this.dgURL.Size = new System.Drawing.Size(544, 248);
			this.dgURL.TabIndex = 0;
			this.dgURL.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dgURL_Navigate);
			this.dgURL.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dgURL_MouseMove);
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.tabControl2);
			this.tabPage6.Location = new System.Drawing.Point(4, 22);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Size = new System.Drawing.Size(578, 280);
			this.tabPage6.TabIndex = 3;
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.Add(this.UpdateDB);
			this.tabControl2.Controls.Add(this.tabPage5);
			this.tabControl2.Controls.Add(this.tabPage2);
			this.tabControl2.Controls.Add(this.tabPage3);
			this.tabControl2.Controls.Add(this.tabPage1);
			this.tabControl2.Controls.Add(this.tabPage7);
			this.tabControl2.Controls.Add(this.languageTabPage);
			this.tabControl2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabControl2.ItemSize = new System.Drawing.Size(86, 22);
			this.tabControl2.Location = new System.Drawing.Point(0, 0);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(570, 280);
			this.tabControl2.TabIndex = 0;
			// 
			// UpdateDB
			// 
			this.UpdateDB.Controls.Add(this.textBox1);
			this.UpdateDB.Controls.Add(this.button5);
			this.UpdateDB.Location = new System.Drawing.Point(4, 26);
			this.UpdateDB.Name = "UpdateDB";
			this.UpdateDB.Size = new System.Drawing.Size(562, 250);
			this.UpdateDB.TabIndex = 4;
			this.UpdateDB.Text = "UpdateDB";
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.textBox1.Location = new System.Drawing.Point(0, 42);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(562, 208);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(24, 8);
			this.button5.Name = "button5";
			this.button5.TabIndex = 1;
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.comboBox1);
			this.tabPage5.Controls.Add(this.label9);
			this.tabPage5.Controls.Add(this.label2);
			this.tabPage5.Controls.Add(this.textBoxReportInfo);
			this.tabPage5.Controls.Add(this.btnPhishingReport);
			this.tabPage5.Controls.Add(this.textBoxReportedURL);
			this.tabPage5.Location = new System.Drawing.Point(4, 26);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(562, 250);
			this.tabPage5.TabIndex = 5;
			this.tabPage5.Text = "Phishing Report Center";
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(140, 15);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(293, 21);
			this.comboBox1.TabIndex = 10;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(13, 48);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(114, 16);
			this.label9.TabIndex = 9;
			this.label9.Text = "Report URL";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(13, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(114, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Protected Web";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxReportInfo
			// 
			this.textBoxReportInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.textBoxReportInfo.Location = new System.Drawing.Point(0, 75);
			this.textBoxReportInfo.Multiline = true;
			this.textBoxReportInfo.Name = "textBoxReportInfo";
			this.textBoxReportInfo.ReadOnly = true;
			this.textBoxReportInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxReportInfo.Size = new System.Drawing.Size(562, 175);
			this.textBoxReportInfo.TabIndex = 3;
			this.textBoxReportInfo.Text = "";
			// 
			// btnPhishingReport
			// 
			this.btnPhishingReport.Location = new System.Drawing.Point(448, 48);
			this.btnPhishingReport.Name = "btnPhishingReport";
			this.btnPhishingReport.Size = new System.Drawing.Size(75, 23);
			this.btnPhishingReport.TabIndex = 4;
			this.btnPhishingReport.Click += new System.EventHandler(this.btnPhishingReport_Click);
			// 
			// textBoxReportedURL
			// 
			this.textBoxReportedURL.Location = new System.Drawing.Point(140, 48);
			this.textBoxReportedURL.Name = "textBoxReportedURL";
			this.textBoxReportedURL.Size = new System.Drawing.Size(293, 21);
			this.textBoxReportedURL.TabIndex = 0;
			this.textBoxReportedURL.Text = "";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.listBox2);
			this.tabPage2.Controls.Add(this.groupBox3);
			this.tabPage2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabPage2.Location = new System.Drawing.Point(4, 26);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(562, 250);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "POP3 Monitor";
			// 
			// listBox2
			// 
			this.listBox2.ItemHeight = 14;
			this.listBox2.Location = new System.Drawing.Point(24, 48);
			this.listBox2.Name = "listBox2";
			this.listBox2.Size = new System.Drawing.Size(520, 172);
			this.listBox2.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point(10, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(552, 240);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.listBox3);
			this.tabPage3.Controls.Add(this.groupBox2);
			this.tabPage3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabPage3.Location = new System.Drawing.Point(4, 26);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(562, 250);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "SMTP Monitor";
			// 
			// listBox3
			// 
			this.listBox3.ItemHeight = 14;
			this.listBox3.Location = new System.Drawing.Point(24, 48);
			this.listBox3.Name = "listBox3";
			this.listBox3.Size = new System.Drawing.Size(520, 172);
			this.listBox3.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(10, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(552, 240);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.listBox1);
			this.tabPage1.Controls.Add(this.groupBox4);
			this.tabPage1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabPage1.Location = new System.Drawing.Point(4, 26);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(562, 250);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "HTTP Monitor";
			// 
			// listBox1
			// 
			this.listBox1.ItemHeight = 14;
			this.listBox1.Location = new System.Drawing.Point(20, 45);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(520, 158);
			this.listBox1.TabIndex = 0;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.lnkHTTPShow);
			this.groupBox4.Controls.Add(this.lnkHTTPHide);
			this.groupBox4.Location = new System.Drawing.Point(10, 0);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(552, 240);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			// 
			// lnkHTTPShow
			// 
			this.lnkHTTPShow.Location = new System.Drawing.Point(448, 16);
			this.lnkHTTPShow.Name = "lnkHTTPShow";
			this.lnkHTTPShow.TabIndex = 0;
			this.lnkHTTPShow.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHTTPShow_LinkClicked);
			// 
			// lnkHTTPHide
			// 
			this.lnkHTTPHide.Location = new System.Drawing.Point(448, 16);
			this.lnkHTTPHide.Name = "lnkHTTPHide";
			this.lnkHTTPHide.Size = new System.Drawing.Size(88, 23);
			this.lnkHTTPHide.TabIndex = 1;
			this.lnkHTTPHide.Visible = false;
			this.lnkHTTPHide.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHTTPHide_LinkClicked);
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.LicenseExpire);
			this.tabPage7.Controls.Add(this.button2);
			this.tabPage7.Controls.Add(this.btnLicenseSave);
			this.tabPage7.Controls.Add(this.textBoxLicenseCode);
			this.tabPage7.Controls.Add(this.label5);
			this.tabPage7.Controls.Add(this.label4);
			this.tabPage7.Controls.Add(this.textBoxOwner);
			this.tabPage7.Location = new System.Drawing.Point(4, 26);
			this.tabPage7.Name = "tabPage7";
			this.tabPage7.Size = new System.Drawing.Size(562, 250);
			this.tabPage7.TabIndex = 6;
			this.tabPage7.Text = "License Info";
			// 
			// LicenseExpire
			// 
			this.LicenseExpire.Location = new System.Drawing.Point(320, 19);
			this.LicenseExpire.Name = "LicenseExpire";
			this.LicenseExpire.Size = new System.Drawing.Size(248, 16);
			this.LicenseExpire.TabIndex = 0;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(312, 88);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(120, 23);
			this.button2.TabIndex = 1;
			this.button2.Click += new System.EventHandler(this.button2_Click_1);
			// 
			// btnLicenseSave
			// 
			this.btnLicenseSave.Location = new System.Drawing.Point(104, 88);
			this.btnLicenseSave.Name = "btnLicenseSave";
			this.btnLicenseSave.Size = new System.Drawing.Size(112, 23);
			this.btnLicenseSave.TabIndex = 2;
			this.btnLicenseSave.Click += new System.EventHandler(this.btnLicenseSave_Click);
			// 
			// textBoxLicenseCode
			// 
			this.textBoxLicenseCode.Location = new System.Drawing.Point(104, 48);
			this.textBoxLicenseCode.Name = "textBoxLicenseCode";
			this.textBoxLicenseCode.Size = new System.Drawing.Size(320, 21);
			this.textBoxLicenseCode.TabIndex = 3;
			this.textBoxLicenseCode.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(50, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 23);
			this.label5.TabIndex = 4;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 16);
			this.label4.TabIndex = 5;
			// 
			// textBoxOwner
			// 
			this.textBoxOwner.Location = new System.Drawing.Point(104, 16);
			this.textBoxOwner.Name = "textBoxOwner";
			this.textBoxOwner.Size = new System.Drawing.Size(208, 21);
			this.textBoxOwner.TabIndex = 0;
			this.textBoxOwner.Text = "";
			// 
			// languageTabPage
			// 
			this.languageTabPage.Controls.Add(this.languageChoose);
			this.languageTabPage.Location = new System.Drawing.Point(4, 26);
			this.languageTabPage.Name = "languageTabPage";
			this.languageTabPage.TabIndex = 0;
			// 
			// languageChoose
			// 
			this.languageChoose.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageChoose.Items.AddRange(new object[] {
																"en-US",
																"zh-HK",
																"jp-JP"});
			this.languageChoose.Location = new System.Drawing.Point(0, 0);
			this.languageChoose.Name = "languageChoose";
			this.languageChoose.Size = new System.Drawing.Size(121, 20);
			this.languageChoose.TabIndex = 0;
			this.languageChoose.SelectedIndexChanged += new System.EventHandler(this.LanguageChanged);
			// 
			// lnkAbout
			// 
			this.lnkAbout.Location = new System.Drawing.Point(16, 376);
			this.lnkAbout.Name = "lnkAbout";
			this.lnkAbout.Size = new System.Drawing.Size(216, 23);
			this.lnkAbout.TabIndex = 9;
			this.lnkAbout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAbout_LinkClicked);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(408, 40);
			this.pictureBox1.TabIndex = 8;
			this.pictureBox1.TabStop = false;
			// 
			// lnkHelp
			// 
			this.lnkHelp.Location = new System.Drawing.Point(544, 376);
			this.lnkHelp.Name = "lnkHelp";
			this.lnkHelp.Size = new System.Drawing.Size(72, 16);
			this.lnkHelp.TabIndex = 0;
			this.lnkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
			// 
			// AlneTixConsole
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(623, 399);
			this.Controls.Add(this.lnkHelp);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lnkAbout);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider1.SetHelpKeyword(this, "");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetHelpString(this, "");
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "AlneTixConsole";
			this.helpProvider1.SetShowHelp(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AlneTixConsole_Closing);
			this.Load += new System.EventHandler(this.AlneTixConsole_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage9.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.tabPage8.ResumeLayout(false);
			this.gpbProtectWeb.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.gpbSenWord.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgURL)).EndInit();
			this.tabPage6.ResumeLayout(false);
			this.tabControl2.ResumeLayout(false);
			this.UpdateDB.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.tabPage7.ResumeLayout(false);
			this.languageTabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Add a suspected url to listbox
		/// </summary>
		internal void AddSuspectedURL(string url)
		{
			string type = url.Substring(0, 1);
			if(type == "1")
			{
				AddURLToListBox(this.listBox1, url.Substring(url.IndexOf(">") + 1));
			}
			else if(type == "2")
			{
				AddURLToListBox(this.listBox2, url.Substring(url.IndexOf(">") + 1));
			}
			else if(type == "3")
			{
				AddURLToListBox(this.listBox3, url.Substring(url.IndexOf(">") + 1));
			}
		}

		/// <summary>
		/// Keeps each monitor list free of duplicates and at most 50 long. Selecting the last item
		/// scrolls it into view.
		/// </summary>
		private void AddURLToListBox(ListBox listBox, string url)
		{
			// A repeated URL is not added again, but the last item is still selected below.
			if(!listBox.Items.Contains(url))
			{
				listBox.Items.Add(url);
			}

			// The check runs after the add, so adding a 51st entry drops the oldest one at index 0
			// and leaves 50.
			if(listBox.Items.Count == 51)
			{
				listBox.Items.RemoveAt(0);
			}
			listBox.SelectedIndex = listBox.Items.Count - 1;
		}
		/// <summary>
		/// Add a detected phising url to listbox
		/// </summary>
		internal void AddDetectedPhishingURL(string protectedUrl, string phishingUrl)
		{
			// A null or empty protected URL is shown as "UnAssigned".
			if(protectedUrl == null || protectedUrl == ""){
				protectedUrl = "UnAssigned";
			}

			// Requires AlneTixConsole_Load to have run, since it bound dgURL to a DataTable with
			// exactly these two column names. Before that, DataSource is null.
			DataTable dt = (DataTable)this.dgURL.DataSource;
			DataRow dr = dt.NewRow();
			dr["Protected URL"] = protectedUrl;
			dr["Phishing URL"] = phishingUrl;
			// The grid is bound to this table, so the new row appears without a refresh.
			dt.Rows.Add(dr);
		}

		/// <summary>
		/// Update the UI to the latest DB
		/// </summary>
		internal void RefreshConsoleData()
		{
			// The first pass rebuilds listBox4 from the auto database's word keys and hides the
			// "@UnAssigned@" key.
			if(kernal.localDB.getAutoProtectedDataBase().sen_word_url_list != null){
				int size = kernal.localDB.getAutoProtectedDataBase().sen_word_url_list.Count;
				this.listBox4.Items.Clear();
				for(int i=0; i<size; i++)
				{
                    string key = kernal.localDB.getAutoProtectedDataBase().sen_word_url_list.GetKey(i).ToString();
                    if (key != "@UnAssigned@")
                    {
                        this.listBox4.Items.Add(key);
                    }
				}
			}

            // The second pass moves every protected URL of the auto database into white_list,
            // adding it if absent, and takes it out of black_list. After this, no protected URL is
            // in both lists. The null check sits in the loop condition, so a null table simply
            // skips the pass.
            for (int i = 0; kernal.localDB.getAutoProtectedDataBase().sen_word_url_list != null && i < kernal.localDB.getAutoProtectedDataBase().sen_word_url_list.Count; i++)
                {
                    ProtectedURLSet protectedURLSet = kernal.localDB.getAutoProtectedDataBase().sen_word_url_list.GetByIndex(i) as ProtectedURLSet;
                    for (int k = 0; k < protectedURLSet.Count; k++)
                    {
                        ProtectedURL purl = protectedURLSet.GetByIndex(k) as ProtectedURL;
                        // if our system defines a legitmate URL, our system will not monitor it
                        if (!kernal.localDB.getAutoProtectedDataBase().white_list.Contains(purl.URL))
                        {
                            kernal.localDB.getAutoProtectedDataBase().white_list.Add(purl.URL);
                        }

                        // if this legitmate URL is monitored by our systemand be updated lately
                        // this legitmate URL reside merely in one list 
                        // if it appears in both these two list, it will be deleted
                        if (kernal.localDB.getAutoProtectedDataBase().black_list.Contains(purl.URL))
                        {
                            kernal.localDB.getAutoProtectedDataBase().black_list.Remove(purl.URL);
                        }
                    }

                }
            


            // The third pass rebuilds listBox7 from the customized database's keys. No key is
            // filtered here.
            if(kernal.localDB.getCustomizedDataBase().sen_word_url_list != null){
				int size = kernal.localDB.getCustomizedDataBase().sen_word_url_list.Count;
				this.listBox7.Items.Clear();
				for(int i=0; i<size; i++)
				{
					string key = kernal.localDB.getCustomizedDataBase().sen_word_url_list.GetKey(i).ToString();
					this.listBox7.Items.Add(key);
				}
			}
		}

		/// <summary>
		/// Runs once when the form loads. The grid must be bound before any kernel event calls
		/// AddDetectedPhishingURL, and the kernel starts before its events are subscribed.
		/// </summary>
		private void AlneTixConsole_Load(object sender, System.EventArgs e)
		{
			RefreshConsoleData();

			// trackBar1 still holds its designer value of 0 here, because no listBox5 item has
			// been selected yet.
			numericUpDown1.Value = trackBar1.Value;

            // These Click handlers are attached here rather than in the designer. A second
            // SelectedIndexChanged handler is added to tabControl1.
            listBox4.Click += listBox4_Click;
            listBox5.Click += listBox5_Click;
            listBox6.Click += listBox6_Click;
            listBox7.Click += listBox7_Click;
            tabControl1.SelectedIndexChanged += tabControl1_SelectedIndexChanged;

			// The column names must match the keys that AddDetectedPhishingURL writes.
			DataTable tbCustomizedPhishing = new DataTable();
			tbCustomizedPhishing.Columns.Add("Protected URL");
			tbCustomizedPhishing.Columns.Add("Phishing URL");
			this.dgURL.DataSource = tbCustomizedPhishing;
			// Create a new DataGridTableStyle object.
			DataGridTableStyle ts = new DataGridTableStyle();
			ts.AllowSorting = false;

			ts.SelectionBackColor=Color.Coral;
			ts.SelectionForeColor=Color.Black;

			// Splits the grid width between the two columns, minus the row header and 4 pixels.
			// For example, with a 544-pixel grid and a 35-pixel header, targetSize is 505. Column
			// 0 gets 505/2 = 252, and column 1 gets 505 - (1*505)/2 = 253, so column 1 takes the
			// leftover pixel.
			int rs = this.dgURL.RowHeaderWidth;
			int targetSize = this.dgURL.Size.Width - rs - 4;
			int totalColum = tbCustomizedPhishing.Columns.Count;
			for(int i = 0; i < totalColum ; i++)
			{
				// Each column uses the no-edit style, so clicking a cell selects its row instead
				// of opening an editor.
				DataGridNoActiveCellColumn zs = new DataGridNoActiveCellColumn();
				zs.HeaderText = tbCustomizedPhishing.Columns[i].ColumnName; 
				zs.MappingName = tbCustomizedPhishing.Columns[i].ColumnName;
				ts.GridColumnStyles.Add(zs);
			}
			ts.GridColumnStyles[0].Width = targetSize/totalColum;
			
			ts.GridColumnStyles[1].Width = targetSize - (totalColum - 1) * targetSize/totalColum;
			
			this.dgURL.TableStyles.Add(ts);
			ts.DataGrid.Refresh();


			// All three monitor lists start visible, with the HTTP "hide" link showing.
			this.listBox1.Visible = true;
			this.lnkHTTPHide.Visible = true;
			this.lnkHTTPShow.Visible = false;
			this.listBox2.Visible = true;
			this.listBox3.Visible = true;

			// Disabled until a click on listBox5 with a selection enables it.
			this.trackBar1.Enabled = false;
			this.numericUpDown1.Enabled = false;
	

			//帮助文件
			this.helpProvider1.HelpNamespace = strHelpLink;

			//提示显示时间设置
			tooltip.InitialDelay = 1000;
			// Tips appear after 1 second and disappear after 5 seconds.
			tooltip.AutoPopDelay = 5000;
			tooltip.Active = true;

			// Opens HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Run for writing. If the
			// autostart value exists, it is rewritten to this executable's current path and
			// "disable autostart" is shown. Otherwise "enable autostart" is shown. Any exception,
			// including a null key from OpenSubKey, is swallowed, and both items then keep their
			// previous visibility.
			try
			{
				using(RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("SOFTWARE",true) )
				using(RegistryKey microsoftKey = softwareKey.OpenSubKey("Microsoft",true) )
				{
					using(RegistryKey windowsKey = microsoftKey.OpenSubKey("Windows",true) )
					{
						using(RegistryKey currentVersionKey = windowsKey.OpenSubKey("CurrentVersion",true) )
						{
							using(RegistryKey runKey = currentVersionKey.OpenSubKey("Run",true) )
							{
								if(runKey.GetValue("ReasonableAntiPhishing") != null)
								{
									runKey.SetValue("ReasonableAntiPhishing", System.Windows.Forms.Application.StartupPath + "\\ZalsaRix.exe"); 
									menuItem12.Visible=true;
									menuItem11.Visible=false;
								}
								else
								{
									menuItem12.Visible=false;
									menuItem11.Visible=true;
								}
					
							}
						}
					}
				}
			}
			catch
			{
			}
			kernal.Start();
			// Protection runs from here on, so the tray menu offers to stop it.
			this.menuItem10.Visible = true;
			// The licence fields are read-only until the user presses the re-enter button.
			textBoxOwner.Text = kernal.localDB.getDataBase().LicenseOwner;
			textBoxLicenseCode.Text = kernal.localDB.getDataBase().LicenseCode;
			textBoxOwner.Enabled = false;
			textBoxLicenseCode.Enabled = false;
			// The button's caption doubles as its state. btnLicenseSave_Click compares it against
			// the "reEnter" text.
			btnLicenseSave.Text = LanguageConfigurationManager.GetInstance().GetText("reEnter");


			// These handlers may be raised off the UI thread. Most re-post themselves with
			// BeginInvoke before touching controls.
			kernal.OnAddSuspectedURL += new ClientKernal.OnAddSuspectedURLHandle(kernal_OnAddSuspectedURL);
			kernal.OnAddDetectedPhishingURL += new ClientKernal.OnAddDetectedPhishingURLHandle(kernal_OnAddDetectedPhishingURL);
			kernal.OnNewUpdateProgressInfo += new ClientKernal.OnNewUpdateProgressInfoHandle(kernal_OnNewUpdateProgressInfo);
			kernal.OnRefreshConsoleData += new ClientKernal.OnRefreshConsoleDataHandle(kernal_OnRefreshConsoleData);
			kernal.OnNewPhishingReportProgressInfo += new ClientKernal.OnNewPhishingReportProgressInfoHandle(kernal_OnNewPhishingReportProgressInfo);
			kernal.OnNoNetworkCard+=new ClientKernal.OnNoNetworkCardHandler(kernal_OnNoNetworkCard);
			kernal.OnCheckLicense+=new ClientKernal.OnCheckLicenseHandler(kernal_OnCheckLicense);
			kernal.OnShowStrictAlarm += new ClientKernal.onShowStrictAlarmHandler(kernal_OnShowStrictAlarm);
			kernal.OnShowSoftAlarm += new ClientKernal.onShowSoftAlarmHandler(kernal_OnShowSoftAlarm);
			kernal.OnRemindUpdate+=new ClientKernal.onRemindUpdateHandler(kernal_OnRemindUpdate);

			// The timer fires once, 5 s after load, because AutoReset is false. Its handler then
			// turns AutoReset on and sets Interval to one hour. Assigning Interval on a stopped
			// System.Timers.Timer arms it again, so an update runs every 3,600,000 ms from then on.
			updateTrigger = new System.Timers.Timer(5000);
			// Setting Enabled already starts the timer. AutoReset is turned off well within the 5
			// seconds before the first tick, and the Start call below changes nothing.
			updateTrigger.Enabled = true;
			updateTrigger.AutoReset = false;
			updateTrigger.Elapsed += new ElapsedEventHandler(this.updateTrigger_Elapsed);
			updateTrigger.Start();
		}
		/// <summary>
		/// Always runs on a worker thread, started by button5 or the timer. It sends the customized
		/// URLs, checks the licence, updates the definitions, and then rebuilds the report combo.
		/// updateReportList marshals itself to the UI thread.
		/// </summary>
		private void UpdatePhishingDefDB()
		{
			kernal.SendCustomizedProtectedURLs();
			kernal.CheckLicense();
			kernal.UpdatePhishingDefDB();
			this.updateReportList();
		}
		/// <summary>
		/// Shows the full text of the hovered cell as a tooltip, which helps with long URLs in
		/// narrow columns. Hits outside the cells leave the current tip unchanged.
		/// </summary>
		private void dgURL_MouseMove(object sender, MouseEventArgs e)
		{
			System.Windows.Forms.DataGrid grid=(System.Windows.Forms.DataGrid)sender;
			System.Windows.Forms.DataGrid.HitTestInfo myHit;
			myHit=grid.HitTest(new Point(e.X,e.Y));
			if(myHit.Type==System.Windows.Forms.DataGrid.HitTestType.Cell)
			{
				string tipString=grid[myHit.Row,myHit.Column].ToString();
				tooltip.SetToolTip(grid,tipString);
			}
		}

		/// <summary>
		/// Clearing isHideLayout must happen before showing the window, or WndProc would hide it
		/// again.
		/// </summary>
		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			isHideLayout = false;
			this.Visible = true;
			this.menuItem9.Visible = true;
			this.menuItem3.Visible = false;
		}

		/// <summary>
		/// Both databases are saved to files relative to the current directory before the kernel
		/// stops. systemShutDown lets any Closing event pass. Kill ends the process at once, so
		/// Application.Exit in the finally block is a fallback for when Kill throws.
		/// </summary>
		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			Obvevia.Serializer.SerializeObject(kernal.localDB.getAutoProtectedDataBase(),"AutoProtecedDataBase.dat",true);
			Obvevia.Serializer.SerializeObject(kernal.localDB.getCustomizedDataBase(),"CustomizedDataBase.dat",true);
			kernal.Stop();
			// Hiding the icon first keeps a stale icon from staying in the tray after the process
			// dies.
			this.alnetix_notifyIcon1.Visible = false;
			systemShutDown = true;
			try
			{
				System.Diagnostics.Process currentProcess=System.Diagnostics.Process.GetCurrentProcess();
				currentProcess.Kill();
			}
			catch{}
			finally
			{
				System.Windows.Forms.Application.Exit();
			}
		}

		/// <summary>
		/// Swaps the start item for the stop item, restarts the kernel and shows the tabs again.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.menuItem1.Visible = false;
			this.menuItem10.Visible = true;
			// The icon file is loaded from a path relative to the working directory.
			alnetix_notifyIcon1.Icon = new Icon("Resources\\SW.ico");
			kernal.Start();
			tabControl1.Visible = true;
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// This dialog is non-modal and shows the assembly version. The About link instead opens a
		/// modal dialog with the kernel's date.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{	
			About aboutdlg=new About();
			aboutdlg.LicenseLabel.Text = this.LicenseExpire.Text;
			aboutdlg.ReleaseLabel.Text = "Build "+Assembly.GetExecutingAssembly().GetName().Version.ToString();
			aboutdlg.Visible = true;
		}

		/// <summary>
		/// The visibility of menuItem9 stands in for "window shown", so a double-click hides a
		/// shown window and shows a hidden one.
		/// </summary>
		private void alnetix_notifyIcon1_DoubleClick(object sender, System.EventArgs e)
		{
			isHideLayout = false;
			if(!this.menuItem9.Visible) 
			{
				this.Visible = true;
				this.menuItem9.Visible = true;
				this.menuItem3.Visible = false;
			}
			else
			{
				this.Visible = false;
				this.menuItem9.Visible = false;
				this.menuItem3.Visible = true;
			}
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			this.Visible = false;
			this.menuItem9.Visible = false;
			this.menuItem3.Visible = true;
		}

		/// <summary>
		/// Stopping the kernel also hides the tabs until protection is started again.
		/// </summary>
		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			this.menuItem10.Visible = false;
			this.menuItem1.Visible = true;
			alnetix_notifyIcon1.Icon = new Icon("Resources\\SW.ico");
			kernal.Stop();
			tabControl1.Visible = false;	
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			// listBox4 serves only as the parent control for the help window.
			System.Windows.Forms.Help.ShowHelp(this.listBox4, this.strHelpLink);
		}

		/// <summary>
		/// Any close that is not a shutdown, such as the title-bar X, only hides the window to the
		/// tray. During a shutdown the kernel is stopped and the close goes ahead.
		/// </summary>
		private void AlneTixConsole_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!systemShutDown) 
			{
				e.Cancel = true;
				this.Visible = false;
				this.menuItem9.Visible = false;
				this.menuItem3.Visible = true;
			}
			else
			{
				kernal.Stop();
				
			}
		}

		/// <summary>
		/// Focus is on the word list, so the threshold controls are locked.
		/// </summary>
		private void listBox4_Click(object sender, System.EventArgs e)
		{
			listBox4.BackColor = Color.LightGray;
			listBox5.BackColor = Color.White;

			trackBar1.Enabled = false;
			numericUpDown1.Enabled = false;
		}

		/// <summary>
		/// The threshold controls unlock only when a URL is actually selected.
		/// </summary>
		private void listBox5_Click(object sender, System.EventArgs e)
		{
			listBox4.BackColor = Color.White;
			listBox5.BackColor = Color.LightGray;

			if(listBox5.SelectedItem == null)
			{
				trackBar1.Enabled = false;
				numericUpDown1.Enabled = false;
			}
			else
			{
				trackBar1.Enabled = true;
				numericUpDown1.Enabled = true;
			}

		}

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 4)
            {
                this.listBox4.Items.Clear();
                for (int i = 0; i < kernal.localDB.getAutoProtectedDataBase().sen_word_url_list.Count; i++)
                {
                    this.listBox4.Items.Add(kernal.localDB.getAutoProtectedDataBase().sen_word_url_list.GetKey(i).ToString());
                }
            }
        }

		//Click sen_word_protected_url
		private void listBox4_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Fills listBox5 with the URLs of the selected word. Selecting the first URL raises
			// listBox5_SelectedIndexChanged, which moves trackBar1. An empty set leaves listBox5
			// cleared with nothing selected.
			if(listBox4.SelectedItem != null && !listBox4.SelectedItem.ToString().Equals("")) 
			{
				string senWord = listBox4.SelectedItem.ToString();
				ProtectedURLSet protectedWebList = ((ProtectedURLSet)this.kernal.localDB.getAutoProtectedDataBase().sen_word_url_list[senWord]);
				this.listBox5.Items.Clear();
				for(int u = 0; u < protectedWebList.Count; u++)
				{
					ProtectedURL protectedWeb = (ProtectedURL)protectedWebList.GetByIndex(u);
					this.listBox5.Items.Add(protectedWeb.URL);
				}
				if(protectedWebList.Count != 0) 
				{
					this.listBox5.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Looks up the URL under the word selected in listBox4, so it assumes listBox4 has a
		/// selection.
		/// </summary>
		private void listBox5_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.listBox5.SelectedItem != null)
			{
				ProtectedURLSet protectedWebList = (ProtectedURLSet)this.kernal.localDB.getAutoProtectedDataBase().sen_word_url_list[this.listBox4.SelectedItem.ToString()];
				ProtectedURL protectedWeb = (ProtectedURL)protectedWebList[this.listBox5.SelectedItem.ToString()];


				if(listBox5.SelectedItem != null)
				{
					// Shows the threshold as 100 - emd, so emd 20 gives 80. emd must lie between 0
					// and 100, or the assignment throws.
					this.trackBar1.Value = 100 - protectedWeb.emd;
					this.numericUpDown1.Value = trackBar1.Value;
				}
			}
		}

		private void lnkAbout_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			About aboutdlg=new About();
			aboutdlg.LicenseLabel.Text = this.LicenseExpire.Text;
			aboutdlg.ReleaseLabel.Text = kernal.version.ToShortDateString();
			aboutdlg.ShowDialog();
			this.lnkAbout.LinkVisited = true;
		}

		/// <summary>
		/// Both links share one location, and exactly one of them is visible at a time.
		/// </summary>
		private void lnkHTTPHide_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.listBox1.Visible = false;
			this.lnkHTTPHide.Visible = false;
			this.lnkHTTPShow.Visible = true;
		}

		private void lnkHTTPShow_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.listBox1.Visible = true;
			this.lnkHTTPHide.Visible = true;
			this.lnkHTTPShow.Visible = false;
		}

		private void lnkHelp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(this.listBox4, this.strHelpLink);
		}

		/// <summary>
		/// CreateSubKey opens each key or creates it if missing. The menu items switch in the
		/// finally block even when the write fails.
		/// </summary>
		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			try
			{
				using(RegistryKey softwareKey = Registry.LocalMachine.CreateSubKey("SOFTWARE") )
				using(RegistryKey microsoftKey =softwareKey.CreateSubKey("Microsoft") )
				{
					using(RegistryKey windowsKey = microsoftKey.CreateSubKey("Windows") )
					{
						using(RegistryKey currentVersionKey = windowsKey.CreateSubKey("CurrentVersion") )
						{
							using(RegistryKey runKey = currentVersionKey.CreateSubKey("Run") )
							{
								runKey.SetValue("ReasonableAntiPhishing", System.Windows.Forms.Application.StartupPath + "\\ZalsaRix.exe"); 
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				menuItem12.Visible=true;
				menuItem11.Visible=false;
			}
		}

		/// <summary>
		/// DeleteValue throws if the value is missing. The exception is swallowed, and the items
		/// still switch.
		/// </summary>
		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			try
			{
				using(RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("SOFTWARE",true) )
				using(RegistryKey microsoftKey = softwareKey.OpenSubKey("Microsoft",true) )
				{
					using(RegistryKey windowsKey = microsoftKey.OpenSubKey("Windows",true) )
					{
						using(RegistryKey currentVersionKey = windowsKey.OpenSubKey("CurrentVersion",true) )
						{
							using(RegistryKey runKey = currentVersionKey.OpenSubKey("Run",true) )
							{
								runKey.DeleteValue("ReasonableAntiPhishing"); 
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				menuItem12.Visible=false;
				menuItem11.Visible=true;
			}
		}

        protected override void WndProc(ref Message m)
        {
            // Windows sends WM_QUERYENDSESSION before logoff or shutdown. Setting systemShutDown
            // here lets AlneTixConsole_Closing allow the close instead of cancelling it, which
            // would otherwise hold up the session end.
            if (m.Msg == WM_QUERYENDSESSION)
            {
                systemShutDown = true;
            }
            // Runs on every message, so any attempt to show the window before the user opens it is
            // undone at once.
            if (isHideLayout)
            {
                this.Visible = false;
            }

            base.WndProc(ref m);
        }
		/// <summary>
		/// Used by kernal_OnRemindUpdate to bring the window to the front.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd); 

		/// <summary>
		/// Grid column that never opens a text editor. Edit instead selects the clicked row and
		/// unselects the row this column selected before.
		/// </summary>
		public class DataGridNoActiveCellColumn: DataGridTextBoxColumn
		{
			/// <summary>
			/// Each column instance tracks its own last row, starting with -1 for none.
			/// </summary>
			int SelectedRow = -1;
			protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
			{
				// Unselects only when the stored row is 0 or more and at most the list count, then
				// records and selects the new row.
				if(SelectedRow>-1 && SelectedRow<(source.List.Count)+1)
					this.DataGridTableStyle.DataGrid.UnSelect(SelectedRow);
				SelectedRow = rowNum;
				this.DataGridTableStyle.DataGrid.Select(SelectedRow);
			}
		}

		/// <summary>
		/// The update runs off the UI thread, and the button stays disabled until the "Current
		/// Version:" progress line.
		/// </summary>
		private void button5_Click(object sender, System.EventArgs e)
		{
			this.button5.Enabled = false;
			Thread UpdatePhDef = new Thread(new ThreadStart(UpdatePhishingDefDB));
			UpdatePhDef.Start();
		}

		/// <summary>
		/// In the first state the press unlocks the fields and switches the caption. In the second
		/// state it checks the code online. "INVALID" and "EXPIRED" abort with a message, and any
		/// other reply is taken as expiry text, shown between hintTip13Pre and hintTip13Post. Any
		/// exception shows "Network Problems." and changes nothing.
		/// </summary>
		private void btnLicenseSave_Click(object sender, System.EventArgs e)
		{
			if(this.btnLicenseSave.Text == LanguageConfigurationManager.GetInstance().GetText("reEnter"))
			{
				this.textBoxOwner.Enabled = true;
				this.textBoxLicenseCode.Enabled = true;
				btnLicenseSave.Text = LanguageConfigurationManager.GetInstance().GetText("saveLicense");
			}
			else
			{
				try
				{
					// The service call runs on the UI thread, so the window waits for the reply.
					LocalDB.RalleTiaAlneTix.PhishingDefService serv = new LocalDB.RalleTiaAlneTix.PhishingDefService();
					string ret = serv.CheckLicense(this.textBoxLicenseCode.Text);
					if(ret == "INVALID")
					{
						MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip10"));
						return;
					}
					else if(ret == "EXPIRED")
					{
						MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip11"));
						return;
					}
					else
					{
						kernal.localDB.getAutoProtectedDataBase().LicenseOwner = this.textBoxOwner.Text;
						kernal.localDB.getAutoProtectedDataBase().LicenseCode = this.textBoxLicenseCode.Text;
						this.textBoxOwner.Enabled = false;
						this.textBoxLicenseCode.Enabled = false;
						btnLicenseSave.Text = LanguageConfigurationManager.GetInstance().GetText("reEnter");
						// Only the auto-protected database is saved here, after the new owner and
						// code have been stored in it.
						Obvevia.Serializer.SerializeObject(kernal.localDB.getAutoProtectedDataBase(),"AutoProtecedDataBase.dat",true);
						MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip13Pre")
							 + ret + LanguageConfigurationManager.GetInstance().GetText("hintTip13Post")); 
						// This re-enables licence destruction, which destroyLicense leaves
						// disabled after it succeeds.
						this.button2.Enabled = true;
					}
				}
				catch
				{
					MessageBox.Show("Network Problems.");
					return;
				}
			}
		}

		
	

		private void btnPhishingReport_Click(object sender, System.EventArgs e)
		{
			_reportedURL = this.textBoxReportedURL.Text.Trim();
			string pattern = @"^((ht|f)tp(s?)\:\/\/|~/|/)?([\w]+:\w+@)?(([a-zA-Z]{1}([\w\-]+\.)+([\w]{2,6})))((:[\d]{1,5})?)?((/?\w+/)+|/?)([\w\-]+\.[\w]{3,4})?([,]\w+)*((\?\w+=\w+)?(&\w+=\w+)*([,]\w*)*)?$";
			Regex regex = new Regex(pattern, RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture);
			Match m = regex.Match(_reportedURL);
			if(m.Success == true) 
			{
				if(comboBox1.SelectedItem == null ||comboBox1.SelectedItem.ToString().Trim() == "") 
				{
					System.Windows.Forms.MessageBox.Show("The protected url can't be empty");
					return;
				}
				else
				{
					// Must be set before report() starts the worker thread that reads it.
					setReportProtectedURL(comboBox1.SelectedItem.ToString());
				}
				report();
			}
			else 
			{
				// This failure is written directly to the log, so the button was never disabled
				// and needs no re-enabling.
				this.textBoxReportInfo.AppendText("Fail to report\r\n \"" + _reportedURL + "\" is not an URL!\r\n");
			}

		}
		public void clearReport()
		{
			textBoxReportedURL.Text = "";
		}
		public void setReportProtectedURL(string str)
		{
			_reportedProtectedURL = str;
		}
		public void setReportSensitiveWord(string str)
		{
			_reportedSensitiveWord = str;
		}
		public void report()
		{
			// The report runs on its own thread and reads the fields set just before. Both have to
			// be assigned before report() is called, on the UI thread, which disables the button.
			this.btnPhishingReport.Enabled = false;
			Thread PhishingReportThread = new Thread(new ThreadStart(PhishingReport));
			PhishingReportThread.Start();
		}
		/// <summary>
		/// Runs on the report thread and reads the fields the UI thread set before starting it.
		/// </summary>
		private void PhishingReport()
		{
			kernal.PhishingReport(_reportedURL, _reportedProtectedURL);
		}


		private string _reportedURL;
		private string _reportedProtectedURL;
		private string _reportedSensitiveWord;
		/// <summary>
		/// Delegate shapes used to re-post kernel events to the UI thread with BeginInvoke.
		/// </summary>
		public delegate void OutDelegateForOneText(string text);
		public delegate void OutDelegateForTwoText(string text1,string text2);

		/// <summary>
		/// Created in the Load handler. It first fires after 5 seconds and then hourly.
		/// </summary>
		private System.Timers.Timer updateTrigger;
		private void updateTrigger_Elapsed(object sender, System.Timers.ElapsedEventArgs e) 
		{
			// The 5000 check holds only on the first firing, which makes the timer repeat hourly.
			if(updateTrigger.Interval == 5000) 
			{
				updateTrigger.AutoReset = true;
				updateTrigger.Interval = 60*60*1000;
			}
			// Each tick starts a new update thread, even if an earlier update is still running.
			Thread UpdatePhDef = new Thread(new ThreadStart(UpdatePhishingDefDB));
			UpdatePhDef.Start();
		}

		private void kernal_OnAddSuspectedURL(string suspectedURL)
		{
			// The form is asked too: a control whose tab was never shown has no handle yet, and
			// under Mono it then answers false on any thread.
			if(this.InvokeRequired || this.listBox1.InvokeRequired ||
				this.listBox2.InvokeRequired ||
				this.listBox3.InvokeRequired)
			{
				OutDelegateForOneText  od=new OutDelegateForOneText(this.kernal_OnAddSuspectedURL);
				this.BeginInvoke(od,new object[]{suspectedURL});
				return;
			}
			// At this point the call is on the UI thread.
			this.AddSuspectedURL(suspectedURL);
		}
		private void kernal_OnAddDetectedPhishingURL(string protectedURL, string detectedURL)
		{
			if(this.InvokeRequired || this.dgURL.InvokeRequired)
			{
				OutDelegateForTwoText od=new OutDelegateForTwoText(this.kernal_OnAddDetectedPhishingURL);
				this.BeginInvoke(od,new object[]{protectedURL,detectedURL});
				return;
			}
			this.AddDetectedPhishingURL(protectedURL, detectedURL);
		}
		private void kernal_OnNewUpdateProgressInfo(string progressInfo)
		{
			if(this.InvokeRequired || this.textBox1.InvokeRequired || 
				this.button5.InvokeRequired)
			{
				OutDelegateForOneText  od=new OutDelegateForOneText(this.kernal_OnNewUpdateProgressInfo);
				this.BeginInvoke(od,new object[]{progressInfo});
				return;
			}
			this.textBox1.AppendText(progressInfo);
			// Only the line starting with "Current Version:" ends an update and re-enables the
			// button.
			if(progressInfo.StartsWith("Current Version:")) 
			{
				this.button5.Enabled = true;
			}
		}
		private void kernal_OnRefreshConsoleData()
		{
			if(this.InvokeRequired || this.listBox4.InvokeRequired || 
				this.listBox7.InvokeRequired)
			{
				MethodInvoker od=new MethodInvoker(this.kernal_OnRefreshConsoleData);
				this.BeginInvoke(od,null);
				return;
			}
			// Rebuilds both word lists on the UI thread after the kernel changes a database.
			this.RefreshConsoleData();
		}
		private void kernal_OnNewPhishingReportProgressInfo(string progressInfo)
		{
			if(this.InvokeRequired || this.textBoxReportInfo.InvokeRequired ||
				this.btnPhishingReport.InvokeRequired)
			{
				OutDelegateForOneText  od=new OutDelegateForOneText(this.kernal_OnNewPhishingReportProgressInfo);
				this.BeginInvoke(od,new object[]{progressInfo});
				return;
			}
			this.textBoxReportInfo.AppendText(progressInfo);
			// IndexOf must return more than 0, so "Reported at" counts only when some text
			// precedes it. A line that begins with it does not re-enable the button.
			if(progressInfo.IndexOf("Reported at") > 0 || progressInfo.StartsWith("Fail to report")) 
			{
				this.btnPhishingReport.Enabled = true;
			}
		}
        /// <summary>
        /// Fills listBox6 from the customized database for the chosen word and selects the first
        /// URL. That selection raises listBox6_SelectedIndexChanged, which moves trackBar2.
        /// </summary>
        private void listBox7_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listBox7.SelectedItem != null && !listBox7.SelectedItem.ToString().Equals(""))
            {
                string senWord = listBox7.SelectedItem.ToString();
                ProtectedURLSet protectedWebs = ((ProtectedURLSet)this.kernal.localDB.getCustomizedDataBase().sen_word_url_list[senWord]);
                this.listBox6.Items.Clear();
                for (int u = 0; u < protectedWebs.Count; u++)
                {
                    ProtectedURL protectedWeb = (ProtectedURL)protectedWebs.GetByIndex(u);
                    this.listBox6.Items.Add(protectedWeb.URL);
                }
                if (protectedWebs.Count != 0)
                {
                    this.listBox6.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Returns early when no word is selected, because the URL lookup is keyed by that word.
        /// </summary>
        private void listBox6_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            if (listBox6.SelectedItem != null)
            {
                if (listBox7.SelectedItem == null || listBox7.SelectedItem.ToString() == "")
                {
                    return;
                }
                ProtectedURLSet protectedWebs = (ProtectedURLSet)this.kernal.localDB.getCustomizedDataBase().sen_word_url_list[listBox7.SelectedItem.ToString()];
                ProtectedURL protectedWeb = (ProtectedURL)protectedWebs[this.listBox6.SelectedItem.ToString()];

                if (listBox6.SelectedItem != null)
                {
                    // trackBar2 spans 50 to 100, so emd must lie between 0 and 50. For example,
                    // emd 20 gives 80. Setting the value raises trackBar2_ValueChanged, which
                    // syncs numericUpDown2 and writes the same emd back.
                    this.trackBar2.Value = 100 - protectedWeb.emd;
                }
            }
        }
		//当右侧值改变时触发
		private void numericUpDown2_ValueChanged(object sender, System.EventArgs e)
		{
			// The two controls set each other, but assigning an equal value raises no event, so
			// the exchange stops after one round.
			trackBar2.Value = (int)numericUpDown2.Value;
			changeThresholdValue();
		}

		//当左侧滑块变更时触发
		private void changeThresholdValue()
		{
			// Stores emd = 100 - slider on the selected customized URL, so a slider value of 80
			// stores emd 20. It assumes listBox7 has a selection whenever listBox6 does.
			if(listBox6.SelectedItem != null) 
			{
				ProtectedURLSet urls = (ProtectedURLSet)this.kernal.localDB.getCustomizedDataBase().sen_word_url_list[this.listBox7.SelectedItem.ToString()];
				ProtectedURL url = (ProtectedURL)urls[this.listBox6.SelectedItem.ToString()];
				url.emd = 100 - trackBar2.Value; 
			}
		}

		private void trackBar2_ValueChanged(object sender, System.EventArgs e)
		{
			numericUpDown2.Value = trackBar2.Value;
			changeThresholdValue();
		}

		/// <summary>
		/// The dialog is non-modal and receives the word list and buttons so that it can update
		/// them itself.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			SenWordAdd dialogSenWordAdd = new SenWordAdd(this.listBox7,this.kernal.localDB.getCustomizedDataBase(), btnSenEdit, btnSenDelete);
			dialogSenWordAdd.Show();
		}

		private void btnSenEdit_Click(object sender, System.EventArgs e)
		{
			if((listBox7 == null)  ||(listBox7.SelectedItem == null))
			{
				return;
			}
			// Non-modal edit of the selected word against the customized database.
			SenWordEdit dialogSenWordEdit = new SenWordEdit(this.kernal.localDB.getCustomizedDataBase(),listBox7);
			dialogSenWordEdit.Show();
		}

		/// <summary>
		/// After a Yes, the word's URL set is cleared from listBox6. The word is then removed from
		/// sen_word_url_list, sen_word_list and listBox7, and the word-level buttons are enabled
		/// only if words remain.
		/// </summary>
		private void btnSenDelete_Click(object sender, System.EventArgs e)
		{
			if(listBox7.SelectedItem != null)
			{
				if(MessageBox.Show("Are you sure to delete the selected sensitive word?", "Delete Sensitive Word", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					if(!listBox7.SelectedItem.ToString().Equals(""))
					{
						string senWord = listBox7.SelectedItem.ToString();
						ProtectedURLSet protectedWebList = ((ProtectedURLSet)this.kernal.localDB.getCustomizedDataBase().sen_word_url_list[senWord]);
						if(protectedWebList.Count != 0) 
						{
							this.listBox6.SelectedIndex = 0;
						}
						this.listBox6.Items.Clear();
						// Nulls the entry before the Remove calls below delete the key.
						this.kernal.localDB.getCustomizedDataBase().sen_word_url_list[senWord] = null;
					}
					if(listBox7.SelectedItem != null)
					{
						this.kernal.localDB.getCustomizedDataBase().sen_word_url_list.Remove(listBox7.SelectedItem.ToString());
						this.kernal.localDB.getCustomizedDataBase().sen_word_list.Remove(listBox7.SelectedItem.ToString());
						this.listBox7.Items.Remove(listBox7.SelectedItem);
					}

					if(listBox7.SelectedIndex - 1 >= 0)
					{
						listBox7.SelectedIndex = listBox7.SelectedIndex - 1;
					}

					// An empty word list disables editing, deleting and adding URLs.
					bool hasItem = listBox7.Items.Count > 0;
					btnSenEdit.Enabled = hasItem;
					btnSenDelete.Enabled = hasItem;
					btnProtectAdd.Enabled = hasItem;
				}
			}
		}

		private void btnProtectAdd_Click(object sender, System.EventArgs e)
		{
			// The dialog receives the lists, buttons and threshold controls that it updates after
			// adding.
			ProtectWebAdd dialogProtectWebAdd = new ProtectWebAdd(this.kernal.localDB.getCustomizedDataBase(),this.listBox6, this.listBox7, btnProtectEdit, btnProtectDelete, trackBar2, numericUpDown2);
			dialogProtectWebAdd.Show();
		}

		private void btnProtectEdit_Click(object sender, System.EventArgs e)
		{
			if((listBox6 == null) || (listBox6.SelectedItem == null) || (listBox7 == null) || (listBox7.SelectedItem == null))
			{
				return;
			}
			// Needs both a word and a URL selected, since the dialog edits that pair.
			ProtectWebEdit dialogProtectWebEdit=new ProtectWebEdit(this.kernal.localDB.getCustomizedDataBase(), this.listBox6, this.listBox7, numericUpDown2, trackBar2);
			dialogProtectWebEdit.Show();
		}

		/// <summary>
		/// Removes the selected URL from the set of the word selected in listBox7 and from the
		/// list. The URL-level controls are then enabled only if URLs remain.
		/// </summary>
		private void btnProtectDelete_Click(object sender, System.EventArgs e)
		{
			if(listBox6.SelectedItem != null)
			{
				if(MessageBox.Show("Are you sure to delete the selected Protected Webpage?", "Delete Protected Web Page", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					ProtectedURLSet protectedWebList = ((ProtectedURLSet)this.kernal.localDB.getCustomizedDataBase().sen_word_url_list[listBox7.SelectedItem.ToString()]);
					protectedWebList.Remove(listBox6.SelectedItem);
					this.listBox6.Items.Remove(listBox6.SelectedItem);

					if(listBox6.SelectedIndex - 1 >= 0)
					{
						listBox6.SelectedIndex = listBox6.SelectedIndex - 1;
					}

					bool hasItem = listBox6.Items.Count > 0;
					btnProtectEdit.Enabled = hasItem;
					btnProtectDelete.Enabled = hasItem;
					trackBar2.Enabled = hasItem; 
					numericUpDown2.Enabled = hasItem;
				}
			}
		}

		/// <summary>
		/// Focus moves to the URL list, so the word buttons are disabled. Adding a URL needs a
		/// selected word, and editing needs a selected URL.
		/// </summary>
		private void listBox6_Click(object sender, System.EventArgs e)
		{
			listBox7.BackColor = Color.White;
			listBox6.BackColor = Color.LightGray;
			
			bool hasItem = !(listBox6.SelectedItem == null);
			btnSenEdit.Enabled = false;
			btnSenDelete.Enabled = false;
			btnProtectAdd.Enabled = !(listBox7.SelectedItem == null);
			btnProtectEdit.Enabled = hasItem;
			btnProtectDelete.Enabled = hasItem;
			trackBar2.Enabled = hasItem; 
			numericUpDown2.Enabled = hasItem; 
		}

		/// <summary>
		/// Focus moves to the word list, so the URL-level controls are disabled and the word
		/// buttons follow the selection.
		/// </summary>
		private void listBox7_Click(object sender, System.EventArgs e)
		{
			listBox7.BackColor = Color.LightGray;
			listBox6.BackColor = Color.White;

			bool hasItem = !(listBox7.SelectedItem == null);
			btnSenEdit.Enabled = hasItem;
			btnSenDelete.Enabled = hasItem;
			btnProtectAdd.Enabled = hasItem;
			btnProtectEdit.Enabled = false;
			btnProtectDelete.Enabled = false;
			trackBar2.Enabled = false; 
			numericUpDown2.Enabled = false; 
		}


		/// <summary>
		/// Keeps the splash screen up for 3 seconds on every path before closing it. With no stored
		/// code, it asks for one in a modal dialog. It returns false when none is entered, when the
		/// service answers "INVALID", or when the call throws. "EXPIRED" shows a message but
		/// returns true. Any other reply saves the licence, merges the two databases and returns
		/// true.
		/// </summary>
		public bool CheckLicense()
		{
			if(this.kernal.localDB.getAutoProtectedDataBase().LicenseCode == null ||this.kernal.localDB.getAutoProtectedDataBase().LicenseCode.Trim().Length == 0) 
			{
				Thread.Sleep(3000);
				SplashScreen.SplashScreen.CloseForm();
				Form licenseDialog = new LicenseDialog(kernal.localDB.getAutoProtectedDataBase());
				licenseDialog.ShowDialog();
				if(this.kernal.localDB.getAutoProtectedDataBase().LicenseCode == null || this.kernal.localDB.getAutoProtectedDataBase().LicenseCode.Trim().Length == 0) 
				{
					return false;
				}
				else
				{
					LocalDB.RalleTiaAlneTix.PhishingDefService serv = new LocalDB.RalleTiaAlneTix.PhishingDefService();
					try
					{
						string ret = serv.CheckLicense(this.kernal.localDB.getAutoProtectedDataBase().LicenseCode);
						Thread.Sleep(3000);
						SplashScreen.SplashScreen.CloseForm();
						if(ret == "INVALID")
						{
							MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip10"));
							return false;
						}
						else if(ret == "EXPIRED")
						{
							MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip11"));
							return true;
						}
						else
						{
							// The auto database is serialized and its licence saved before the
							// merge, and the code is then confirmed to the user.
							Obvevia.Serializer.SerializeObject(kernal.localDB.getAutoProtectedDataBase(),"AutoProtecedDataBase.dat",true);
							kernal.localDB.getAutoProtectedDataBase().SaveLicense();
							//merge protected list
							kernal.localDB.MergeCustomizedAndAutoDB();
							MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip13Pre")
								+ ret + LanguageConfigurationManager.GetInstance().GetText("hintTip13Post")); 
							return true;
						}
					}
					catch
					{
						SplashScreen.SplashScreen.CloseForm();
						MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip19"));
						return false;
					}
				}
			}
			else 
			{
				Thread.Sleep(3000);
				SplashScreen.SplashScreen.CloseForm();
				return true;
			}
		}

		/// <summary>
		/// Without a network card the client shows a message and ends the process, hiding the tray
		/// icon first.
		/// </summary>
		private void kernal_OnNoNetworkCard()
		{
			MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip18"));
			this.alnetix_notifyIcon1.Visible = false;
			try
			{
				System.Diagnostics.Process currentProcess=System.Diagnostics.Process.GetCurrentProcess();
				currentProcess.Kill();
			}
			catch
			{}
			finally
			{
				System.Windows.Forms.Application.Exit();
			}
		}

		/// <summary>
		/// Runs on a worker thread. The service is told first, then both local copies of the
		/// licence are cleared. If anything throws, the error is shown, button2 is re-enabled and
		/// the local licence may be left in place.
		/// </summary>
		private void destroyLicense()
		{
			LocalDB.RalleTiaAlneTix.PhishingDefService serv = new LocalDB.RalleTiaAlneTix.PhishingDefService();
			try
			{
				serv.DestroyLicense(this.kernal.localDB.getAutoProtectedDataBase().LicenseCode);
				kernal.localDB.getAutoProtectedDataBase().DestroyLicense();
				kernal.localDB.getDataBase().DestroyLicense();
				textBoxOwner.Text = "";
				textBoxLicenseCode.Text = "";
				LicenseExpire.Text = LanguageConfigurationManager.GetInstance().GetText("hintTip10");
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				this.button2.Enabled = true;
				return;
			}
		}

		/// <summary>
		/// Four Yes answers in a row are needed before the destroy thread starts and the button is
		/// disabled.
		/// </summary>
		private void button2_Click_1(object sender, System.EventArgs e)
		{
			if(MessageBox.Show(this, LanguageConfigurationManager.GetInstance().GetText("hintTip14"),
				LanguageConfigurationManager.GetInstance().GetText("destroyLicense"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				if(MessageBox.Show(this, LanguageConfigurationManager.GetInstance().GetText("hintTip14")
					+ LanguageConfigurationManager.GetInstance().GetText("hintTip15"),
					LanguageConfigurationManager.GetInstance().GetText("destroyLicense"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) 
				{
					if(MessageBox.Show(this, LanguageConfigurationManager.GetInstance().GetText("hintTip14")
						+ LanguageConfigurationManager.GetInstance().GetText("hintTip16"), 
						LanguageConfigurationManager.GetInstance().GetText("destroyLicense"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) 
					{
						if(MessageBox.Show(this, LanguageConfigurationManager.GetInstance().GetText("hintTip17"),
							LanguageConfigurationManager.GetInstance().GetText("destroyLicense"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
						{
							this.button2.Enabled = false;
							Thread clientThread = new Thread(new ThreadStart(destroyLicense));
							clientThread.Start();
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps the kernel's licence reply to the expiry label. "INVALID" and "EXPIRED" map to
		/// their own hints, and "0" maps to hintTip12. Any other reply is shown as expiry text
		/// between hintTip13Pre and hintTip13Post.
		/// </summary>
		private void kernal_OnCheckLicense(string ret)
		{
			if(ret == "INVALID")
			{
				LicenseExpire.Text = LanguageConfigurationManager.GetInstance().GetText("hintTip10");
				return;
			}
			else if(ret == "EXPIRED")
			{
				LicenseExpire.Text = LanguageConfigurationManager.GetInstance().GetText("hintTip11");
				return;
			}
			else if(ret == "0")
			{
				LicenseExpire.Text = LanguageConfigurationManager.GetInstance().GetText("hintTip12");
				return;
			}
			else
			{
				LicenseExpire.Text = LanguageConfigurationManager.GetInstance().GetText("hintTip13Pre")
					+ ret + LanguageConfigurationManager.GetInstance().GetText("hintTip13Post"); 
				return;
			}
		}
		/// <summary>
		/// Shows the blocking alarm for a suspected URL on the UI thread.
		/// </summary>
		private void kernal_OnShowStrictAlarm(string suspectedURL)
		{
			if(this.InvokeRequired)
			{
				OutDelegateForOneText  od=new OutDelegateForOneText(this.kernal_OnShowStrictAlarm);
				this.BeginInvoke(od,new object[]{suspectedURL});
				return;
			}
			this.ShowStrictAlarm(suspectedURL);
		}

		/// <summary>
		/// Shows the non-blocking alarm for a suspected URL on the UI thread.
		/// </summary>
		private void kernal_OnShowSoftAlarm(string suspectedURL)
		{
			if(this.InvokeRequired)
			{
				OutDelegateForOneText  od=new OutDelegateForOneText(this.kernal_OnShowSoftAlarm);
				this.BeginInvoke(od,new object[]{suspectedURL});
				return;
			}
			this.ShowSoftAlarm(suspectedURL);
		}


		/// <summary>
		/// isHideLayout must be cleared before showing the window, or WndProc would hide it again.
		/// The window is then brought to the front before the message box.
		/// </summary>
		private void kernal_OnRemindUpdate()
		{
			if(this.InvokeRequired)
			{
				MethodInvoker  od=new MethodInvoker(this.kernal_OnRemindUpdate);
				this.BeginInvoke(od);
				return;
			}
			this.isHideLayout = false;
			this.Visible = true;
			SetForegroundWindow(this.Handle); 
			MessageBox.Show(LanguageConfigurationManager.GetInstance().GetText("hintTip9"));
		}

		private void ShowStrictAlarm(string suspectedURL)
		{
			AlneTix.SystemAlarm.AlarmForm.ShowStrictAlarm(suspectedURL);
		}
		private void ShowSoftAlarm(string suspectedURL)
		{
			AlneTix.SystemAlarm.AlarmForm.ShowSoftAlarm(suspectedURL);
		}

		private void dgURL_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		}

		private void tabPage4_Click(object sender, System.EventArgs e)
		{
		
		}
		//Language 
		private void ChangeControlLanguage(Control control)
		{
			// Controls are translated by Name, so the form's Name is set to "Appcaption" in
			// Initialize. An empty text means no translation, and the current text is kept.
			string text = LanguageConfigurationManager.GetInstance().GetText(control.Name);
			if(text.Length != 0)
			{
				control.Text = text;
			}
			// Recurses through every child, so controls inside tab pages and group boxes are
			// reached. Menu items are not controls, which is why LanguageChanged sets them one by
			// one.
			for(int i = 0; i < control.Controls.Count; i++)
			{
				ChangeControlLanguage(control.Controls[i]);
			}
		}

		public void LanguageChanged(Object sender, EventArgs e)
		{
			// The items hold culture strings such as "en-US", which are passed unchanged to the
			// language manager.
			string language= languageChoose.Items[languageChoose.SelectedIndex] as string;
			//Set Language
			LanguageConfigurationManager.GetInstance().SetLanguage(language);
			//Change Controls text
			ChangeControlLanguage(this);
			// LicenseExpire is filled by kernal_OnCheckLicense from translated hint texts, so the
			// licence check is repeated after switching language.
			this.kernal.CheckLicense();
			menuItem1.Text = LanguageConfigurationManager.GetInstance().GetText("startMenuItem");
			menuItem10.Text = LanguageConfigurationManager.GetInstance().GetText("stopMenuItem");
			menuItem12.Text = LanguageConfigurationManager.GetInstance().GetText("disableAutoStartMenuItem");
			menuItem11.Text = LanguageConfigurationManager.GetInstance().GetText("enableAutoStartMenuItem");
			menuItem5.Text = LanguageConfigurationManager.GetInstance().GetText("updatePhDefMenuItem");
			menuItem8.Text = LanguageConfigurationManager.GetInstance().GetText("help");
			menuItem2.Text = LanguageConfigurationManager.GetInstance().GetText("about");
			menuItem9.Text = LanguageConfigurationManager.GetInstance().GetText("hideMenuItem");
			menuItem3.Text = LanguageConfigurationManager.GetInstance().GetText("openMenuItem");
			menuItem6.Text = LanguageConfigurationManager.GetInstance().GetText("exitMenuItem");
			// Saves the chosen language after all texts have been switched.
			LanguageConfigurationManager.GetInstance().SaveLanguage();
		}

		private void tabPage5_Click(object sender, System.EventArgs e)
		{
		
		}
		/// <summary>
		/// Rebuilds the report combo from "UnAssigned", then the auto white_list, then the
		/// customized white_list. A URL in both lists appears twice. A new list is bound on each
		/// call, which resets the selection.
		/// </summary>
		public void updateReportList()
		{
			if(this.InvokeRequired || this.comboBox1.InvokeRequired)
			{
				MethodInvoker  od=new MethodInvoker(this.updateReportList);
				this.BeginInvoke(od);
				return;
			}
			ArrayList al = new ArrayList();
			al.Add("UnAssigned");
			al.AddRange(this.kernal.localDB.getAutoProtectedDataBase().white_list);
			al.AddRange(this.kernal.localDB.getCustomizedDataBase().white_list);
			this.comboBox1.DataSource = al;
		}

		private void trackBar2_Scroll(object sender, System.EventArgs e)
		{
		
		}

		private void tabControl1_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
		
		}
	}
}
