/*
 * Lets the user view and change the application's on/off options and its language culture. The
 * dialog holds no settings itself. Its owner assigns the public delegates; the dialog reads
 * current values through the getters when it loads and writes the controls' state back through the
 * setters on Apply or OK. Any checkbox or language change enables Apply, and applying disables it
 * again.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace WinMaster
{
	/// <summary>
	/// Summary description for OptionsDialog.
	/// </summary>
	public class OptionsDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Callbacks through which the owner reads or stores one setting per call. The getters are
		/// used in Load and the setters in ApplyOptions.
		/// </summary>
		public delegate string GetStringSettingDelegate(WinMasterSetting setting);
		public delegate bool GetBinarySettingDelegate(WinMasterSetting setting);
		public delegate void SetStringSettingDelegate(WinMasterSetting setting, string value);
		public delegate void SetBinarySettingDelegate(WinMasterSetting setting, bool value);

		/// <summary>
		/// These must be assigned before the dialog loads, because Load invokes both getters and
		/// applying invokes both setters.
		/// </summary>
		public GetBinarySettingDelegate getBinarySettingDelegate;
		public GetStringSettingDelegate getStringSettingDelegate;
		public SetBinarySettingDelegate setBinarySettingDelegate;
		public SetStringSettingDelegate setStringSettingDelegate;

		#region Controls
		private CheckBox chkBxLogNetworkTraffic;
		private Label lblLanguage;
		private ComboBox comboBoxLanguage;
		/// <summary>
		/// Holds the caller's list object itself, not a copy.
		/// </summary>
		private List<CultureInfo> langCultureList;
		#endregion
		#region Buttons
		private Button btnOK;
		private Button btnApply;
		private Button btnCancel;
		#endregion

		private CheckBox chkBxMinimizeSysTray;
		private CheckBox chkBxWindowsStart;
		private CheckBox chkBxShowSplash;
		private GroupBox grpBxGeneral;
		private CheckBox chkBxOnlineMode;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OptionsDialog (List<CultureInfo> languageCultureList)
		{
			InitializeComponent();

			chkBxOnlineMode.Text = String.Format("Change to online mode when {0} starts", DatabaseManager.ApplicationName);
			chkBxWindowsStart.Text = String.Format("Launch {0} when windows starts", DatabaseManager.ApplicationName);

			// Display names are added in list order. Load and ApplyOptions rely on this to
			// translate between a combo box index and a culture.
			foreach (CultureInfo culture in languageCultureList)
			{
				comboBoxLanguage.Items.Add(culture.DisplayName);
			}
			langCultureList = languageCultureList;
			LoadText();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnOK = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkBxWindowsStart = new System.Windows.Forms.CheckBox();
            this.chkBxMinimizeSysTray = new System.Windows.Forms.CheckBox();
            this.chkBxShowSplash = new System.Windows.Forms.CheckBox();
            this.grpBxGeneral = new System.Windows.Forms.GroupBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            this.chkBxLogNetworkTraffic = new System.Windows.Forms.CheckBox();
            this.chkBxOnlineMode = new System.Windows.Forms.CheckBox();
            this.grpBxGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(85, 193);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnApply
            // 
            this.btnApply.Enabled = false;
            this.btnApply.Location = new System.Drawing.Point(180, 193);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(90, 23);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(277, 193);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkBxWindowsStart
            // 
            this.chkBxWindowsStart.AutoSize = true;
            this.chkBxWindowsStart.Location = new System.Drawing.Point(15, 52);
            this.chkBxWindowsStart.Name = "chkBxWindowsStart";
            this.chkBxWindowsStart.Size = new System.Drawing.Size(217, 17);
            this.chkBxWindowsStart.TabIndex = 0;
            this.chkBxWindowsStart.Text = "Launch WinMaster when windows starts";
            this.chkBxWindowsStart.UseVisualStyleBackColor = true;
            this.chkBxWindowsStart.CheckedChanged += new System.EventHandler(this.chkBxWindowsStart_CheckedChanged);
            // 
            // chkBxMinimizeSysTray
            // 
            this.chkBxMinimizeSysTray.AutoSize = true;
            this.chkBxMinimizeSysTray.Location = new System.Drawing.Point(15, 98);
            this.chkBxMinimizeSysTray.Name = "chkBxMinimizeSysTray";
            this.chkBxMinimizeSysTray.Size = new System.Drawing.Size(133, 17);
            this.chkBxMinimizeSysTray.TabIndex = 1;
            this.chkBxMinimizeSysTray.Text = "Minimize to system tray";
            this.chkBxMinimizeSysTray.UseVisualStyleBackColor = true;
            this.chkBxMinimizeSysTray.CheckedChanged += new System.EventHandler(this.chkBxMinimizeSysTray_CheckedChanged);
            // 
            // chkBxShowSplash
            // 
            this.chkBxShowSplash.AutoSize = true;
            this.chkBxShowSplash.Location = new System.Drawing.Point(15, 121);
            this.chkBxShowSplash.Name = "chkBxShowSplash";
            this.chkBxShowSplash.Size = new System.Drawing.Size(121, 17);
            this.chkBxShowSplash.TabIndex = 2;
            this.chkBxShowSplash.Text = "Show splash screen";
            this.chkBxShowSplash.UseVisualStyleBackColor = true;
            this.chkBxShowSplash.CheckedChanged += new System.EventHandler(this.chkBxShowSplash_CheckedChanged);
            // 
            // grpBxGeneral
            // 
            this.grpBxGeneral.Controls.Add(this.lblLanguage);
            this.grpBxGeneral.Controls.Add(this.comboBoxLanguage);
            this.grpBxGeneral.Controls.Add(this.chkBxLogNetworkTraffic);
            this.grpBxGeneral.Controls.Add(this.chkBxOnlineMode);
            this.grpBxGeneral.Controls.Add(this.chkBxShowSplash);
            this.grpBxGeneral.Controls.Add(this.chkBxWindowsStart);
            this.grpBxGeneral.Controls.Add(this.chkBxMinimizeSysTray);
            this.grpBxGeneral.Location = new System.Drawing.Point(12, 12);
            this.grpBxGeneral.Name = "grpBxGeneral";
            this.grpBxGeneral.Size = new System.Drawing.Size(355, 172);
            this.grpBxGeneral.TabIndex = 3;
            this.grpBxGeneral.TabStop = false;
            this.grpBxGeneral.Text = "Option settings";
            // 
            // lblLanguage
            // 
            this.lblLanguage.Location = new System.Drawing.Point(15, 26);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(101, 13);
            this.lblLanguage.TabIndex = 6;
            this.lblLanguage.Text = "Language:";
            this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.FormattingEnabled = true;
            this.comboBoxLanguage.Location = new System.Drawing.Point(122, 23);
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Size = new System.Drawing.Size(208, 21);
            this.comboBoxLanguage.TabIndex = 5;
            this.comboBoxLanguage.SelectedIndexChanged += new System.EventHandler(this.comboBoxLanguage_SelectedIndexChanged);
            // 
            // chkBxLogNetworkTraffic
            // 
            this.chkBxLogNetworkTraffic.AutoSize = true;
            this.chkBxLogNetworkTraffic.Location = new System.Drawing.Point(15, 144);
            this.chkBxLogNetworkTraffic.Name = "chkBxLogNetworkTraffic";
            this.chkBxLogNetworkTraffic.Size = new System.Drawing.Size(114, 17);
            this.chkBxLogNetworkTraffic.TabIndex = 4;
            this.chkBxLogNetworkTraffic.Text = "Log network traffic";
            this.chkBxLogNetworkTraffic.UseVisualStyleBackColor = true;
            this.chkBxLogNetworkTraffic.CheckedChanged += new System.EventHandler(this.chkBxLogNetworkTraffic_CheckedChanged);
            // 
            // chkBxOnlineMode
            // 
            this.chkBxOnlineMode.AutoSize = true;
            this.chkBxOnlineMode.Location = new System.Drawing.Point(15, 75);
            this.chkBxOnlineMode.Name = "chkBxOnlineMode";
            this.chkBxOnlineMode.Size = new System.Drawing.Size(246, 17);
            this.chkBxOnlineMode.TabIndex = 3;
            this.chkBxOnlineMode.Text = "Change to online mode when WinMaster starts";
            this.chkBxOnlineMode.UseVisualStyleBackColor = true;
            this.chkBxOnlineMode.CheckedChanged += new System.EventHandler(this.chkBxOnlineMode_CheckedChanged);
            // 
            // OptionsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(379, 229);
            this.Controls.Add(this.grpBxGeneral);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsDialog_Load);
            this.grpBxGeneral.ResumeLayout(false);
            this.grpBxGeneral.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Marks the result as Cancel before closing, so a caller using ShowDialog sees Cancel.
			// No setter is called on this path.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void chkBxWindowsStart_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each change handler only enables Apply. Values are not written until ApplyOptions
			// runs.
			this.btnApply.Enabled = true;
		}

		private void chkBxMinimizeSysTray_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnApply.Enabled = true;
		}

		private void chkBxOnlineMode_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnApply.Enabled = true;
		}

		private void chkBxShowSplash_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnApply.Enabled = true;
		}

		private void numUpDownLogSize_ValueChanged(object sender, System.EventArgs e)
		{
			this.btnApply.Enabled = true;
		}

		private void chkBxLogNetworkTraffic_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnApply.Enabled = true;
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// Disabled again after writing, so Apply stays off until another control changes.
			ApplyOptions();
			this.btnApply.Enabled = false;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			ApplyOptions();
			Close();
		}

		private void ApplyOptions()
		{
			// All five checkbox states are written on every apply, whether or not each one
			// changed.
			this.setBinarySettingDelegate(WinMasterSetting.WinStartup, chkBxWindowsStart.Checked);
			this.setBinarySettingDelegate(WinMasterSetting.AutoOnline, chkBxOnlineMode.Checked);
			this.setBinarySettingDelegate(WinMasterSetting.MinToSysTray, chkBxMinimizeSysTray.Checked);
			this.setBinarySettingDelegate(WinMasterSetting.ShowSplash, chkBxShowSplash.Checked);
			this.setBinarySettingDelegate(WinMasterSetting.LogNetworkTraffic, chkBxLogNetworkTraffic.Checked);

			// Store the selected language.
			int selectedIdx = comboBoxLanguage.SelectedIndex;
			// SelectedIndex is -1 when nothing is selected, for example when Load found no culture
			// matching the stored name. The language setting is then left as it is.
			if (selectedIdx >= 0)
			{
				// The culture Name, such as en-US, is stored rather than the display name shown in
				// the combo box. Load compares against this same Name.
				string selLang = langCultureList[selectedIdx].Name;
				this.setStringSettingDelegate(WinMasterSetting.LanguageCulture, selLang);
			}
			// Change the language label texts in the dialog.
			LoadText();
		}

		// Event handler for the load event of the this dialog.
		private void OptionsDialog_Load(object sender, EventArgs e)
		{
			// Set the appearance of the dialog to reflect the current setting of WinMaster.
			chkBxOnlineMode.Checked = this.getBinarySettingDelegate(WinMasterSetting.AutoOnline);
			// Setting Checked raises the CheckedChanged handlers, which enable Apply. That is why
			// Load disables Apply again at its end.
			chkBxWindowsStart.Checked = this.getBinarySettingDelegate(WinMasterSetting.WinStartup);
			chkBxMinimizeSysTray.Checked = this.getBinarySettingDelegate(WinMasterSetting.MinToSysTray);
			chkBxShowSplash.Checked = this.getBinarySettingDelegate(WinMasterSetting.ShowSplash);
			chkBxLogNetworkTraffic.Checked = this.getBinarySettingDelegate(WinMasterSetting.LogNetworkTraffic);

			// Load the dropdown list of user language cultures and select the current culture.
			string curCultureName = this.getStringSettingDelegate(WinMasterSetting.LanguageCulture);
			// If no culture matches, nothing is selected. Setting SelectedIndex also raises
			// SelectedIndexChanged, which enables Apply.
			foreach (CultureInfo culture in langCultureList)
			{
				if (culture.Name == curCultureName)
				{
					comboBoxLanguage.SelectedIndex = langCultureList.IndexOf(culture);
				}
			}

			// Disable the apply button because no changes are made.
			btnApply.Enabled = false;
		}

		private void comboBoxLanguage_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Enable the apply button because something has changed.
			btnApply.Enabled = true;
		}

		/// <summary>
		/// Sets every caption from DatabaseManager.GetString by key. It runs at construction and
		/// again at the end of ApplyOptions, after the language setting has been passed to the
		/// setter.
		/// </summary>
		private void LoadText()
		{
			// Window title and dialog header.
			this.Text = DatabaseManager.GetString("dlg_options_title");
            grpBxGeneral.Text = DatabaseManager.GetString("dlg_options_settings");

			// Scales language label.
			lblLanguage.Text = DatabaseManager.GetString("dlg_options_language");

			// Application option checkbuttons.
			chkBxWindowsStart.Text = DatabaseManager.GetString("dlg_options_launch_start");
			chkBxOnlineMode.Text = DatabaseManager.GetString("dlg_options_online_start");
			chkBxMinimizeSysTray.Text = DatabaseManager.GetString("dlg_options_min_systray");
			chkBxShowSplash.Text = DatabaseManager.GetString("dlg_options_show_splash");
			chkBxLogNetworkTraffic.Text = DatabaseManager.GetString("dlg_options_log_net_traffic");

			// Button texts.
			btnOK.Text = DatabaseManager.GetString("dlg_ok");
			btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
			btnApply.Text = DatabaseManager.GetString("dlg_apply");
		}
	}
}
