/*
 * Static helpers that give Windows Forms controls a shared look. Most of them take a control and a
 * key, look up the display text for that key in the language configuration singleton, and set
 * fonts, colors, sizes and names. Callers create and own each control and call the matching helper
 * once while building it. Nothing is stored between calls, so each call changes only the control
 * passed in. Every font set here is bold Verdana at 8.25 points.
 */
namespace ZalsaRix {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	
	internal sealed class StylerUtility {
		/// <summary>
		/// The private constructor stops the class from being instantiated, so its members are
		/// reached only through the type name.
		/// </summary>
		private StylerUtility() {
		}

		/// <summary>
		/// Besides setting the tooltip text from the key, this makes the tray icon visible.
		/// </summary>
		public static void SetNotifyIconStyle(NotifyIcon icon, String name) {
		 	icon.Text=LanguageConfigurationManager.GetInstance().GetText(name);
			icon.Visible=true;
		}

		/// <summary>
		/// The item takes its place in the menu through the index but stays hidden until a caller
		/// sets Visible. The visible variant below leaves Visible as it was.
		/// </summary>
		public static void SetInvisibleMenuItemStyle(MenuItem menuItem, String name, Int32 index) {
		 	menuItem.Text=LanguageConfigurationManager.GetInstance().GetText(name);
			menuItem.Visible=false;
			menuItem.Index=index;
		}

		public static void SetVisibleMenuItemStyle(MenuItem menuItem, String name, Int32 index) {
		 	menuItem.Text=LanguageConfigurationManager.GetInstance().GetText(name);
			menuItem.Index=index;
		}

		/// <summary>
		/// The key also becomes the control Name, so one string serves as both lookup key and
		/// identifier. The 578 by 279 size is 12 wider and 29 taller than the option page size of
		/// 566 by 250.
		/// </summary>
		public static void SetTabPageStyle(TabPage tabPage, String name) {
		 	tabPage.Text=LanguageConfigurationManager.GetInstance().GetText(name);
			tabPage.Name=name;
			tabPage.Size=new System.Drawing.Size(578, 279);
		}

		public static void SetOptionTabPageStyle(TabPage tabPage, String name) {
		 	tabPage.Text=LanguageConfigurationManager.GetInstance().GetText(name);
			tabPage.Name=name;
			tabPage.Size=new System.Drawing.Size(566, 250);
		}

		public static void SetGroupBoxStyle(GroupBox groupBox, String name) {
		 	groupBox.Text=LanguageConfigurationManager.GetInstance().GetText(name);
		 	// Each call creates a new Font object for this control rather than sharing one.
		 	groupBox.Font=new System.Drawing.Font("Verdana", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		 	groupBox.ForeColor=System.Drawing.SystemColors.ControlText;
			groupBox.Name=name;
			groupBox.TabStop=false;
		}
		
		public static void SetButtonStyle(Button button, String name) {
		 	button.Text=LanguageConfigurationManager.GetInstance().GetText(name);
		 	button.Font=new System.Drawing.Font("Verdana", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		 	button.ForeColor=System.Drawing.SystemColors.ControlText;
			button.Name=name;
		}

		public static void SetLabelStyle(Label label, String name) {
		 	label.Text=LanguageConfigurationManager.GetInstance().GetText(name);
		 	label.Font=new System.Drawing.Font("Verdana", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label.Name=name;
			// A transparent back color lets the parent's background show behind the centered text.
			label.BackColor=System.Drawing.Color.Transparent;
			label.TextAlign=System.Drawing.ContentAlignment.MiddleCenter;
		}
		
		public static void SetListBoxStyle(ListBox listBox, String name) {
		 	listBox.Font=new System.Drawing.Font("Verdana", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		 	listBox.HorizontalScrollbar=true;
			listBox.ScrollAlwaysVisible=true;
		 	// An ItemHeight of 14 pixels fixes the row spacing for the 8.25-point font.
		 	listBox.ItemHeight=14;
		}

		public static void SetTextBoxStyle(TextBox textBox, String name) {
		}
		
		/// <summary>
		/// This makes a multiline, read-only box with a vertical scroll bar and clears any existing
		/// text. No language lookup is done, so the text is left empty for the caller.
		/// </summary>
		public static void SetReadOnlyTextBoxStyle(TextBox textBox, String name) {
		 	textBox.Multiline=true;
			textBox.Name=name;
			textBox.ReadOnly=true;
			textBox.ScrollBars=ScrollBars.Vertical;
			textBox.Text="";
		}

		public static void SetLinkLabelStyle(LinkLabel linkLabel, String name) {
		 	linkLabel.ActiveLinkColor=System.Drawing.SystemColors.ControlDarkDark;
		 	linkLabel.Font=new System.Drawing.Font("Verdana", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		 	// The link color is a dark gray with red, green and blue each at 64, while active and
		 	// visited links use the system ControlDarkDark color.
		 	linkLabel.LinkColor=System.Drawing.Color.FromArgb(64, 64, 64);
		 	linkLabel.VisitedLinkColor=System.Drawing.SystemColors.ControlDarkDark;
			linkLabel.Text=LanguageConfigurationManager.GetInstance().GetText(name);
			linkLabel.Name=name;
		 	// Mono's LinkLabel draws and hit-tests right-aligned text outside the control, so the
		 	// text is kept on the left.
		 	linkLabel.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
			linkLabel.TabStop=true;
			linkLabel.ImageAlign=System.Drawing.ContentAlignment.MiddleLeft;
			linkLabel.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
		}

		/// <summary>
		/// The grid is read-only, unsorted and has navigation off. Its caption is the translated
		/// key, and selected rows get a coral background with system text color.
		/// </summary>
		public static void SetGridStyler(DataGrid grid, String name) {
		 	grid.AllowNavigation=false;
			grid.AllowSorting=false;
			grid.CaptionText=LanguageConfigurationManager.GetInstance().GetText(name);
			grid.DataMember="";
		 	grid.Font=new System.Drawing.Font("Verdana", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		 	grid.HeaderForeColor=System.Drawing.SystemColors.ControlText;
			grid.Name=name;
			grid.ReadOnly=true;
			grid.SelectionBackColor=System.Drawing.Color.Coral;
		 	grid.SelectionForeColor=System.Drawing.SystemColors.ControlText;
		}
	}
}
