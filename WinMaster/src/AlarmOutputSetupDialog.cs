/*
 * A dialog for setting what happens when an alarm fires: a message window with colours, font and
 * flashing, a wave file that depends on that window, and a command line process. Each constructor
 * resets the controls to defaults, then loads either a stored AlarmOutput or a default message,
 * and then LoadText replaces the captions with strings from DatabaseManager. The colour, font and
 * sound path live in fields that the picker buttons update, and the CheckedChanged handlers enable
 * or disable each section's controls. OK validates each checked section and builds a new
 * AlarmOutput, readable through Output, before closing with DialogResult.OK.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using WinMaster.Alarms;

namespace WinMaster
{
	public class AlarmOutputSetupDialog : Form
	{
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox grpBoxTriggerName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.GroupBox groupBoxWindow;
		private System.Windows.Forms.CheckBox checkBoxWindow;
		private System.Windows.Forms.TextBox textBoxCustomMssg;
		private System.Windows.Forms.Label lblAlarmMessage;
		private System.Windows.Forms.Label lblWindowPreview;
		private System.Windows.Forms.Button btnWindowFont;
		private System.Windows.Forms.Button btnTextColour;
		private System.Windows.Forms.Button btnBackColour;
		private System.Windows.Forms.GroupBox groupBoxSound;
		private System.Windows.Forms.CheckBox checkBoxSound;
		private System.Windows.Forms.GroupBox groupBoxCmndLine;
		private System.Windows.Forms.CheckBox checkBoxCmndLine;
		private System.Windows.Forms.TextBox textBoxCmndLine;
		private System.Windows.Forms.Label lblCommandLine;
		private System.Windows.Forms.CheckBox checkBoxFlashWindow;
		private System.Windows.Forms.Button btnSoundFile;
		private System.Windows.Forms.RadioButton radioBtnLoop;
		private System.Windows.Forms.RadioButton radioBtnPlayOnce;
		private System.Windows.Forms.Label lblSoundFilePath;
		private System.Windows.Forms.TextBox textBoxCmndLineArgs;
		private System.Windows.Forms.Label lblCmndLineArguments;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The alarm output values stored for this alarm
		/// </summary>
		private AlarmOutput	output;
		/// <summary>
		/// Working colours for the alarm window. The defaults or the loaded output set them, the
		/// colour pickers change them, and SetupAlarmWindow copies them into output.
		/// </summary>
		private Color windowBackColor;
		private Color windowTextColor;
		/// <summary>
		/// Working font, kept alongside the preview label's font and copied into output by
		/// SetupAlarmWindow.
		/// </summary>
		private Font windowFont;
		/// <summary>
		/// Full path of the chosen wave file. Null means no file has been chosen yet.
		/// </summary>
		private String soundFilePath;

		// do we want to setup a starter trip alarm or a condition alarm?
		private AlarmTriggerType triggerType;

		/// <summary>
		/// Builds the dialog from an existing AlarmOutput. InitializeComponent must run first
		/// because SetExistingAlarmOutputs writes into the controls. Setting checkBoxWindow.Checked
		/// there fires checkBoxWindow_CheckedChanged, so the dependent controls become enabled to
		/// match the loaded settings.
		/// </summary>
		public AlarmOutputSetupDialog(String alarmName, AlarmOutput pOutput, AlarmTriggerType alarmTriggerType)
		{
			InitializeComponent();

			// LoadText never touches lblName, so this localized prefix plus the alarm name stays
			// as built here.
			this.lblName.Text = DatabaseManager.GetString("dlg_alarm_output_name_lbl") + " " + alarmName;

			// Defaults come first, so every control that SetExistingAlarmOutputs skips still holds
			// a known value.
			SetDefaultAlarmOutputs();

			// tell UI controls about existing settings
			SetExistingAlarmOutputs(pOutput);

			// triggerType is not read while the controls are filled. It is only used when OK
			// builds the new AlarmOutput.
			this.triggerType = alarmTriggerType;

			LoadText();
		}
		
		/// <summary>
		/// Builds the dialog for an alarm with no stored output. The defaults are applied first,
		/// then the caller's message replaces the empty message text.
		/// </summary>
		public AlarmOutputSetupDialog(String alarmName, String defaultMessage, AlarmTriggerType alarmTriggerType)
		{
			InitializeComponent();

			this.lblName.Text = DatabaseManager.GetString("dlg_alarm_output_name_lbl") + " " + alarmName;

			SetDefaultAlarmOutputs();

			// The window box stays unchecked, so this message box stays disabled until the user
			// checks it.
			textBoxCustomMssg.Text = defaultMessage;

			this.triggerType = alarmTriggerType;

			LoadText();
		}

		/// <summary>
		/// Summary text for the chosen outputs. Only the sound and command line parts are prefixed
		/// with " + ". With window and sound chosen, the result is "&lt;cfg&gt; &lt;window hdr&gt;
		/// + &lt;sound hdr&gt;".
		/// </summary>
		public static String GetAlarmOutputText(bool showWindow, bool playSound, bool runCmndLine)
		{
			// The configuration prefix is always present, even with all three flags false. With
			// only runCmndLine true the result is "<cfg>  + <cmnd hdr>", with two spaces, because
			// the prefix's trailing space is followed by " + ".
			String alarmOutput = DatabaseManager.GetString("dlg_starter_trip_alarm_output_cfg") + " ";
			if (showWindow == true)
			{
				alarmOutput += DatabaseManager.GetString("dlg_alarm_output_window_hdr");
			}
			if (playSound == true)
			{
				alarmOutput += " + " + DatabaseManager.GetString("dlg_alarm_output_sound_hdr");
			}
			if (runCmndLine == true)
			{
				alarmOutput += " + " + DatabaseManager.GetString("dlg_alarm_ouptut_cmnd_line_hdr");
			}

			return alarmOutput;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the form. Every window, sound and command sub-control starts disabled, and so
		/// does checkBoxSound; only the CheckedChanged handlers enable them. The captions set here
		/// are later replaced by LoadText, and radioBtnLoop starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpBoxTriggerName = new System.Windows.Forms.GroupBox();
			this.lblName = new System.Windows.Forms.Label();
			this.groupBoxWindow = new System.Windows.Forms.GroupBox();
			this.checkBoxFlashWindow = new System.Windows.Forms.CheckBox();
			this.btnWindowFont = new System.Windows.Forms.Button();
			this.btnTextColour = new System.Windows.Forms.Button();
			this.btnBackColour = new System.Windows.Forms.Button();
			this.lblWindowPreview = new System.Windows.Forms.Label();
			this.textBoxCustomMssg = new System.Windows.Forms.TextBox();
			this.lblAlarmMessage = new System.Windows.Forms.Label();
			this.checkBoxWindow = new System.Windows.Forms.CheckBox();
			this.groupBoxSound = new System.Windows.Forms.GroupBox();
			this.radioBtnLoop = new System.Windows.Forms.RadioButton();
			this.radioBtnPlayOnce = new System.Windows.Forms.RadioButton();
			this.lblSoundFilePath = new System.Windows.Forms.Label();
			this.btnSoundFile = new System.Windows.Forms.Button();
			this.checkBoxSound = new System.Windows.Forms.CheckBox();
			this.groupBoxCmndLine = new System.Windows.Forms.GroupBox();
			this.textBoxCmndLineArgs = new System.Windows.Forms.TextBox();
			this.lblCmndLineArguments = new System.Windows.Forms.Label();
			this.textBoxCmndLine = new System.Windows.Forms.TextBox();
			this.lblCommandLine = new System.Windows.Forms.Label();
			this.checkBoxCmndLine = new System.Windows.Forms.CheckBox();
			this.grpBoxTriggerName.SuspendLayout();
			this.groupBoxWindow.SuspendLayout();
			this.groupBoxSound.SuspendLayout();
			this.groupBoxCmndLine.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point( 365, 530 );
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size( 90, 23 );
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "&OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler( this.btnOk_Click );
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point( 461, 530 );
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size( 90, 23 );
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler( this.btnCancel_Click );
			// 
			// grpBoxTriggerName
			// 
			this.grpBoxTriggerName.Controls.Add( this.lblName );
			this.grpBoxTriggerName.Location = new System.Drawing.Point( 12, 12 );
			this.grpBoxTriggerName.Name = "grpBoxTriggerName";
			this.grpBoxTriggerName.Size = new System.Drawing.Size( 539, 48 );
			this.grpBoxTriggerName.TabIndex = 2;
			this.grpBoxTriggerName.TabStop = false;
			this.grpBoxTriggerName.Text = "Alarm Name";
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point( 13, 22 );
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size( 38, 13 );
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name:";
			// 
			// groupBoxWindow
			// 
			this.groupBoxWindow.Controls.Add( this.checkBoxFlashWindow );
			this.groupBoxWindow.Controls.Add( this.btnWindowFont );
			this.groupBoxWindow.Controls.Add( this.btnTextColour );
			this.groupBoxWindow.Controls.Add( this.btnBackColour );
			this.groupBoxWindow.Controls.Add( this.lblWindowPreview );
			this.groupBoxWindow.Controls.Add( this.textBoxCustomMssg );
			this.groupBoxWindow.Controls.Add( this.lblAlarmMessage );
			this.groupBoxWindow.Controls.Add( this.checkBoxWindow );
			this.groupBoxWindow.Location = new System.Drawing.Point( 12, 66 );
			this.groupBoxWindow.Name = "groupBoxWindow";
			this.groupBoxWindow.Size = new System.Drawing.Size( 539, 223 );
			this.groupBoxWindow.TabIndex = 3;
			this.groupBoxWindow.TabStop = false;
			this.groupBoxWindow.Text = "Alarm Window";
			// 
			// checkBoxFlashWindow
			// 
			this.checkBoxFlashWindow.AutoSize = true;
			this.checkBoxFlashWindow.Enabled = false;
			this.checkBoxFlashWindow.Location = new System.Drawing.Point( 19, 188 );
			this.checkBoxFlashWindow.Name = "checkBoxFlashWindow";
			this.checkBoxFlashWindow.Size = new System.Drawing.Size( 416, 17 );
			this.checkBoxFlashWindow.TabIndex = 9;
			this.checkBoxFlashWindow.Text = "Show a flashing window (Text and background colours will be periodically inverted" +
				")";
			this.checkBoxFlashWindow.UseVisualStyleBackColor = true;
			// 
			// btnWindowFont
			// 
			this.btnWindowFont.Enabled = false;
			this.btnWindowFont.Location = new System.Drawing.Point( 19, 151 );
			this.btnWindowFont.Name = "btnWindowFont";
			this.btnWindowFont.Size = new System.Drawing.Size( 256, 23 );
			this.btnWindowFont.TabIndex = 8;
			this.btnWindowFont.Text = "Set window font";
			this.btnWindowFont.UseVisualStyleBackColor = true;
			this.btnWindowFont.Click += new System.EventHandler( this.btnWindowFont_Click );
			// 
			// btnTextColour
			// 
			this.btnTextColour.Enabled = false;
			this.btnTextColour.Location = new System.Drawing.Point( 19, 120 );
			this.btnTextColour.Name = "btnTextColour";
			this.btnTextColour.Size = new System.Drawing.Size( 256, 23 );
			this.btnTextColour.TabIndex = 7;
			this.btnTextColour.Text = "Set window text colour";
			this.btnTextColour.UseVisualStyleBackColor = true;
			this.btnTextColour.Click += new System.EventHandler( this.btnTextColour_Click );
			// 
			// btnBackColour
			// 
			this.btnBackColour.Enabled = false;
			this.btnBackColour.Location = new System.Drawing.Point( 19, 89 );
			this.btnBackColour.Name = "btnBackColour";
			this.btnBackColour.Size = new System.Drawing.Size( 256, 23 );
			this.btnBackColour.TabIndex = 6;
			this.btnBackColour.Text = "Set window background colour";
			this.btnBackColour.UseVisualStyleBackColor = true;
			this.btnBackColour.Click += new System.EventHandler( this.btnBackColour_Click );
			// 
			// lblWindowPreview
			// 
			this.lblWindowPreview.BackColor = System.Drawing.Color.White;
			this.lblWindowPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblWindowPreview.Enabled = false;
			this.lblWindowPreview.Location = new System.Drawing.Point( 296, 89 );
			this.lblWindowPreview.Name = "lblWindowPreview";
			this.lblWindowPreview.Size = new System.Drawing.Size( 229, 85 );
			this.lblWindowPreview.TabIndex = 5;
			this.lblWindowPreview.Text = "Example";
			this.lblWindowPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxCustomMssg
			// 
			this.textBoxCustomMssg.Enabled = false;
			this.textBoxCustomMssg.Location = new System.Drawing.Point( 153, 54 );
			this.textBoxCustomMssg.MaxLength = 100;
			this.textBoxCustomMssg.Name = "textBoxCustomMssg";
			this.textBoxCustomMssg.Size = new System.Drawing.Size( 372, 20 );
			this.textBoxCustomMssg.TabIndex = 4;
			// 
			// lblAlarmMessage
			// 
			this.lblAlarmMessage.AutoSize = true;
			this.lblAlarmMessage.Location = new System.Drawing.Point( 65, 57 );
			this.lblAlarmMessage.Name = "lblAlarmMessage";
			this.lblAlarmMessage.Size = new System.Drawing.Size( 81, 13 );
			this.lblAlarmMessage.TabIndex = 3;
			this.lblAlarmMessage.Text = "Alarm message:";
			// 
			// checkBoxWindow
			// 
			this.checkBoxWindow.AutoSize = true;
			this.checkBoxWindow.Location = new System.Drawing.Point( 21, 19 );
			this.checkBoxWindow.Name = "checkBoxWindow";
			this.checkBoxWindow.Size = new System.Drawing.Size( 230, 17 );
			this.checkBoxWindow.TabIndex = 0;
			this.checkBoxWindow.Text = "Show a window when the alarm is triggered";
			this.checkBoxWindow.UseVisualStyleBackColor = true;
			this.checkBoxWindow.CheckedChanged += new System.EventHandler( this.checkBoxWindow_CheckedChanged );
			// 
			// groupBoxSound
			// 
			this.groupBoxSound.Controls.Add( this.radioBtnLoop );
			this.groupBoxSound.Controls.Add( this.radioBtnPlayOnce );
			this.groupBoxSound.Controls.Add( this.lblSoundFilePath );
			this.groupBoxSound.Controls.Add( this.btnSoundFile );
			this.groupBoxSound.Controls.Add( this.checkBoxSound );
			this.groupBoxSound.Location = new System.Drawing.Point( 12, 295 );
			this.groupBoxSound.Name = "groupBoxSound";
			this.groupBoxSound.Size = new System.Drawing.Size( 539, 118 );
			this.groupBoxSound.TabIndex = 4;
			this.groupBoxSound.TabStop = false;
			this.groupBoxSound.Text = "Alarm Sound";
			// 
			// radioBtnLoop
			// 
			this.radioBtnLoop.AutoSize = true;
			this.radioBtnLoop.Checked = true;
			this.radioBtnLoop.Enabled = false;
			this.radioBtnLoop.Location = new System.Drawing.Point( 16, 73 );
			this.radioBtnLoop.Name = "radioBtnLoop";
			this.radioBtnLoop.Size = new System.Drawing.Size( 157, 17 );
			this.radioBtnLoop.TabIndex = 5;
			this.radioBtnLoop.TabStop = true;
			this.radioBtnLoop.Text = "Loop until alarm is dismissed";
			this.radioBtnLoop.UseVisualStyleBackColor = true;
			// 
			// radioBtnPlayOnce
			// 
			this.radioBtnPlayOnce.AutoSize = true;
			this.radioBtnPlayOnce.Enabled = false;
			this.radioBtnPlayOnce.Location = new System.Drawing.Point( 16, 94 );
			this.radioBtnPlayOnce.Name = "radioBtnPlayOnce";
			this.radioBtnPlayOnce.Size = new System.Drawing.Size( 72, 17 );
			this.radioBtnPlayOnce.TabIndex = 4;
			this.radioBtnPlayOnce.TabStop = true;
			this.radioBtnPlayOnce.Text = "Play once";
			this.radioBtnPlayOnce.UseVisualStyleBackColor = true;
			// 
			// lblSoundFilePath
			// 
			this.lblSoundFilePath.Enabled = false;
			this.lblSoundFilePath.Location = new System.Drawing.Point( 186, 49 );
			this.lblSoundFilePath.Name = "lblSoundFilePath";
			this.lblSoundFilePath.Size = new System.Drawing.Size( 260, 18 );
			this.lblSoundFilePath.TabIndex = 3;
			this.lblSoundFilePath.Text = "File name:";
			// 
			// btnSoundFile
			// 
			this.btnSoundFile.Enabled = false;
			this.btnSoundFile.Location = new System.Drawing.Point( 16, 44 );
			this.btnSoundFile.Name = "btnSoundFile";
			this.btnSoundFile.Size = new System.Drawing.Size( 157, 23 );
			this.btnSoundFile.TabIndex = 2;
			this.btnSoundFile.Text = "Select wave file";
			this.btnSoundFile.UseVisualStyleBackColor = true;
			this.btnSoundFile.Click += new System.EventHandler( this.btnSoundFile_Click );
			// 
			// checkBoxSound
			// 
			this.checkBoxSound.AutoSize = true;
			this.checkBoxSound.Enabled = false;
			this.checkBoxSound.Location = new System.Drawing.Point( 16, 21 );
			this.checkBoxSound.Name = "checkBoxSound";
			this.checkBoxSound.Size = new System.Drawing.Size( 394, 17 );
			this.checkBoxSound.TabIndex = 1;
			this.checkBoxSound.Text = "Play a wave file when the alarm is triggered (An alarm window must be set first)";
			this.checkBoxSound.UseVisualStyleBackColor = true;
			this.checkBoxSound.CheckedChanged += new System.EventHandler( this.checkBoxSound_CheckedChanged );
			// 
			// groupBoxCmndLine
			// 
			this.groupBoxCmndLine.Controls.Add( this.textBoxCmndLineArgs );
			this.groupBoxCmndLine.Controls.Add( this.lblCmndLineArguments );
			this.groupBoxCmndLine.Controls.Add( this.textBoxCmndLine );
			this.groupBoxCmndLine.Controls.Add( this.lblCommandLine );
			this.groupBoxCmndLine.Controls.Add( this.checkBoxCmndLine );
			this.groupBoxCmndLine.Location = new System.Drawing.Point( 12, 419 );
			this.groupBoxCmndLine.Name = "groupBoxCmndLine";
			this.groupBoxCmndLine.Size = new System.Drawing.Size( 539, 105 );
			this.groupBoxCmndLine.TabIndex = 5;
			this.groupBoxCmndLine.TabStop = false;
			this.groupBoxCmndLine.Text = "Command Line";
			// 
			// textBoxCmndLineArgs
			// 
			this.textBoxCmndLineArgs.Enabled = false;
			this.textBoxCmndLineArgs.Location = new System.Drawing.Point( 153, 70 );
			this.textBoxCmndLineArgs.Name = "textBoxCmndLineArgs";
			this.textBoxCmndLineArgs.Size = new System.Drawing.Size( 372, 20 );
			this.textBoxCmndLineArgs.TabIndex = 5;
			// 
			// lblCmndLineArguments
			// 
			this.lblCmndLineArguments.AutoSize = true;
			this.lblCmndLineArguments.Enabled = false;
			this.lblCmndLineArguments.Location = new System.Drawing.Point( 86, 77 );
			this.lblCmndLineArguments.Name = "lblCmndLineArguments";
			this.lblCmndLineArguments.Size = new System.Drawing.Size( 60, 13 );
			this.lblCmndLineArguments.TabIndex = 4;
			this.lblCmndLineArguments.Text = "Arguments:";
			// 
			// textBoxCmndLine
			// 
			this.textBoxCmndLine.Enabled = false;
			this.textBoxCmndLine.Location = new System.Drawing.Point( 153, 44 );
			this.textBoxCmndLine.Name = "textBoxCmndLine";
			this.textBoxCmndLine.Size = new System.Drawing.Size( 372, 20 );
			this.textBoxCmndLine.TabIndex = 3;
			// 
			// lblCommandLine
			// 
			this.lblCommandLine.AutoSize = true;
			this.lblCommandLine.Enabled = false;
			this.lblCommandLine.Location = new System.Drawing.Point( 99, 47 );
			this.lblCommandLine.Name = "lblCommandLine";
			this.lblCommandLine.Size = new System.Drawing.Size( 48, 13 );
			this.lblCommandLine.TabIndex = 2;
			this.lblCommandLine.Text = "Process:";
			// 
			// checkBoxCmndLine
			// 
			this.checkBoxCmndLine.AutoSize = true;
			this.checkBoxCmndLine.Location = new System.Drawing.Point( 16, 21 );
			this.checkBoxCmndLine.Name = "checkBoxCmndLine";
			this.checkBoxCmndLine.Size = new System.Drawing.Size( 283, 17 );
			this.checkBoxCmndLine.TabIndex = 1;
			this.checkBoxCmndLine.Text = "Run command line process when the alarm is triggered";
			this.checkBoxCmndLine.UseVisualStyleBackColor = true;
			this.checkBoxCmndLine.CheckedChanged += new System.EventHandler( this.checkBoxCmndLine_CheckedChanged );
			// 
			// AlarmOutputSetupDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 563, 565 );
			this.Controls.Add( this.groupBoxCmndLine );
			this.Controls.Add( this.groupBoxSound );
			this.Controls.Add( this.groupBoxWindow );
			this.Controls.Add( this.grpBoxTriggerName );
			this.Controls.Add( this.btnCancel );
			this.Controls.Add( this.btnOk );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AlarmOutputSetupDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Alarm Output Setup";
			this.grpBoxTriggerName.ResumeLayout( false );
			this.grpBoxTriggerName.PerformLayout();
			this.groupBoxWindow.ResumeLayout( false );
			this.groupBoxWindow.PerformLayout();
			this.groupBoxSound.ResumeLayout( false );
			this.groupBoxSound.PerformLayout();
			this.groupBoxCmndLine.ResumeLayout( false );
			this.groupBoxCmndLine.PerformLayout();
			this.ResumeLayout( false );
		}
	
		/// <summary>
		/// Stays null until OK passes validation at least once. Cancel leaves it as it was.
		/// </summary>
		public AlarmOutput Output
		{
			get { return this.output; }
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult before Close lets the ShowDialog caller see Cancel. No output
			// is built here.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// The sound check box is only usable while a window is chosen. Its sub-controls are
		/// enabled only when both boxes are checked. Unchecking the window disables the sound
		/// controls but leaves checkBoxSound.Checked unchanged.
		/// </summary>
		private void checkBoxWindow_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkBoxWindow.CheckState == CheckState.Checked)
			{
				btnBackColour.Enabled = true;
				btnTextColour.Enabled = true;
				btnWindowFont.Enabled = true;
				lblWindowPreview.Enabled = true;
				textBoxCustomMssg.Enabled = true;
				checkBoxFlashWindow.Enabled = true;
				checkBoxSound.Enabled = true;
				// The sound sub-controls come back only if the sound box was still checked, so
				// re-checking the window restores the earlier sound state.
				if (checkBoxSound.Checked == true)
				{
					btnSoundFile.Enabled = true;
					lblSoundFilePath.Enabled = true;
					radioBtnLoop.Enabled = true;
					radioBtnPlayOnce.Enabled = true;
				}
			}
			else
			{
				textBoxCustomMssg.Enabled = false;
				btnBackColour.Enabled = false;
				btnTextColour.Enabled = false;
				btnWindowFont.Enabled = false;
				lblWindowPreview.Enabled = false;
				checkBoxFlashWindow.Enabled = false;
				// Disabling checkBoxSound leaves its Checked value as it was. This is why
				// btnOk_Click also requires the window box before it stores sound settings.
				checkBoxSound.Enabled = false;
				btnSoundFile.Enabled = false;
				lblSoundFilePath.Enabled = false;
				radioBtnLoop.Enabled = false;
				radioBtnPlayOnce.Enabled = false;
			}
		}

		/// <summary>
		/// A fresh AlarmOutput is made on every OK. All three flags start false, so only the
		/// sections that pass their checks below are switched on.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// The new output carries the trigger type passed to the constructor.
			this.output = new AlarmOutput(this.triggerType);

			this.output.ShowWindow = false;
			this.output.PlaySound = false;
			this.output.RunCommandLine = false;

			// Alarm window
			if (checkBoxWindow.Checked == true)
			{
				// A failed check returns early and the dialog stays open for correction.
				if (!SetupAlarmWindow()) return;
			}

			// Check a sound file is set
			if ((checkBoxSound.Checked == true) && (soundFilePath == null))
			{
				// This check looks only at the sound box, not the window box. A sound box still
				// checked under an unchecked window therefore needs a file before OK can close the
				// dialog.
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_select_alarm_sound"));
				return;
			}

			// Check sound
			if ((checkBoxSound.Checked == true) && (checkBoxWindow.Checked == true))
			{
				// Sound is stored only when the window is also checked, so a checked sound box
				// under an unchecked window is dropped. LoopSound follows radioBtnLoop, and Play
				// once is its opposite.
				output.PlaySound = true;
				output.SoundFilePath = this.soundFilePath;
				output.LoopSound = radioBtnLoop.Checked;
			}

			if (checkBoxCmndLine.Checked == true)
			{
				// make sure process name is not empty
				if (textBoxCmndLine.Text.Length == 0)
				{
					WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_cmnd_line"));
					return;
				}
				output.RunCommandLine = true;
				// Process and arguments are both trimmed. The arguments may be empty, because only
				// the process text is checked.
				output.CommandLineProcess = textBoxCmndLine.Text.Trim();
				output.CommandLineArguments = textBoxCmndLineArgs.Text.Trim();
			}

			// Reached only when every checked section passed its check.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Copies the window settings into output and returns true. An empty message shows a
		/// warning, changes nothing and returns false.
		/// </summary>
		private bool SetupAlarmWindow()
		{
			bool result = true;
			if (textBoxCustomMssg.Text.Length == 0)
			{
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_alarm_message"));
				result = false;
			}
			else
			{
				output.AlarmMessage = textBoxCustomMssg.Text.Trim();
				output.WindowBackgroundColour = windowBackColor;
				output.WindowTextColour = windowTextColor;
				// Colours and font come from the fields that the picker buttons update, not from
				// the preview label.
				output.WindowFont = windowFont;
				output.FlashWindow = checkBoxFlashWindow.Checked;
				output.ShowWindow = true;
			}
			return result;
		}

		/// <summary>
		/// Setup form default alarm settings
		/// </summary>
		private void SetDefaultAlarmOutputs()
		{
			// These boxes are already unchecked on a fresh form, so setting them false raises no
			// CheckedChanged, and the dependent controls keep their disabled designer state.
			this.checkBoxWindow.Checked = false;
			this.checkBoxSound.Checked = false;
			this.checkBoxCmndLine.Checked = false;

			// Flashing starts checked even though the window itself starts off.
			this.checkBoxFlashWindow.Checked = true;
			this.windowBackColor = Color.White;
			this.windowTextColor = Color.Black;
			// Default preview font is Verdana 16 pt bold, shown on a white background with black
			// text.
			this.windowFont = new Font("Verdana", 16F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblWindowPreview.BackColor = windowBackColor;
			this.lblWindowPreview.ForeColor = windowTextColor;
			this.lblWindowPreview.Font = windowFont;

			// Null makes btnOk_Click warn if the sound box is checked without a file.
			this.soundFilePath = null;
			// Loop is the default sound mode.
			this.radioBtnLoop.Checked = true;
		}


		/// <summary>
		/// Setup form existing alarm settings
		/// </summary>
		private void SetExistingAlarmOutputs(AlarmOutput pOutput)
		{
			// Window and sound settings are read only when ShowWindow is true. When
			// ShowWindow is false, those controls keep their current state.
			if (pOutput.ShowWindow == true)
			{
				// Setting Checked raises checkBoxWindow_CheckedChanged. The sound box is still
				// unchecked at this point, so only the window controls and checkBoxSound are
				// enabled.
				checkBoxWindow.Checked = true;
				if (pOutput.AlarmMessage != null)
				{
					textBoxCustomMssg.Text = pOutput.AlarmMessage;
				}

				windowBackColor = pOutput.WindowBackgroundColour;
				windowTextColor = pOutput.WindowTextColour;
				windowFont = pOutput.WindowFont;
				lblWindowPreview.BackColor = windowBackColor;
				lblWindowPreview.ForeColor = windowTextColor;
				lblWindowPreview.Font = windowFont;

				checkBoxFlashWindow.Checked = pOutput.FlashWindow;

				if (pOutput.PlaySound == true)
				{
					// This raises checkBoxSound_CheckedChanged, which enables the file button,
					// file label and radio buttons now that the window is on.
					checkBoxSound.Checked = true;
					String soundFilePath = pOutput.SoundFilePath;
					this.soundFilePath = soundFilePath;
					// This prefix is a fixed English string, while btnSoundFile_Click uses the
					// localized one. LoadText does not replace either.
					lblSoundFilePath.Text = "File name: " + Path.GetFileName(soundFilePath);

					radioBtnLoop.Checked = pOutput.LoopSound;
					// LoopSound true gives 0, so Play once is unchecked. LoopSound false gives 1,
					// so Play once is checked. The two radio buttons always end up opposite.
					byte loop = (byte)( (pOutput.LoopSound == true) ? 0 : 1);
					radioBtnPlayOnce.Checked = (loop == 1);
				}
			}
			// Command line settings load whatever ShowWindow is, because that section does not
			// depend on the window.
			if (pOutput.RunCommandLine == true)
			{
				checkBoxCmndLine.Checked = true;
				// Arguments are copied only when not null; otherwise the box keeps its empty
				// designer text.
				textBoxCmndLine.Text = pOutput.CommandLineProcess;
				if (pOutput.CommandLineArguments != null)
				{
					textBoxCmndLineArgs.Text = pOutput.CommandLineArguments;
				}
			}
			else
			{
				// The box is already unchecked from the defaults, so this raises no event and the
				// command controls stay disabled.
				checkBoxCmndLine.Checked = false;
			}
		}

		/// <summary>
		/// The new colour is kept in the field and shown in the preview. It reaches output only
		/// when OK is accepted.
		/// </summary>
		private void btnBackColour_Click(object sender, System.EventArgs e)
		{
			// The picker opens on the current colour. Cancelling it leaves both the field and the
			// preview unchanged.
			ColorDialog cd = new ColorDialog();
			cd.Color = windowBackColor;
			if (cd.ShowDialog() == DialogResult.OK)
			{
				this.windowBackColor = cd.Color;
				this.lblWindowPreview.BackColor = windowBackColor;
			}
		}

		private void btnTextColour_Click(object sender, System.EventArgs e)
		{
			// Same flow as the background colour, but for the preview's text colour.
			ColorDialog cd = new ColorDialog();
			cd.Color = windowTextColor;
			if (cd.ShowDialog() == DialogResult.OK)
			{
				this.windowTextColor = cd.Color;
				this.lblWindowPreview.ForeColor = windowTextColor;
			}
		}

		/// <summary>
		/// A cancelled font dialog keeps the previous font.
		/// </summary>
		private void btnWindowFont_Click(object sender, System.EventArgs e)
		{
			FontDialog fd = new FontDialog();
			fd.Font = windowFont;
			if (fd.ShowDialog() == DialogResult.OK)
			{
				// The field and the preview share the chosen Font, so the preview always shows
				// what SetupAlarmWindow will store.
				Font newFont = fd.Font;
				this.windowFont = newFont;
				this.lblWindowPreview.Font = newFont;
			}
		}

		private void btnSoundFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fileDlg = new OpenFileDialog();

			fileDlg.Title = DatabaseManager.GetString("dlg_global_alarm_sound_file");
			// Only .wav files are offered in the picker.
			fileDlg.Filter = "Wav Files (*.wav)|*.wav";
			fileDlg.FilterIndex = 2 ;
			fileDlg.RestoreDirectory = true ;
			// Preselects the current file so reopening the picker starts from it.
			if (soundFilePath != null)
			{
				fileDlg.FileName = soundFilePath;
			}

			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				// The full path is stored. The label shows only the file name.
				this.soundFilePath = fileDlg.FileName;
				// Unlike the load path, the prefix here comes from the localized string store.
				this.lblSoundFilePath.Text = DatabaseManager.GetString("dlg_global_alarm_file_name") + " " + Path.GetFileName(fileDlg.FileName);
			}
		}

		private void checkBoxSound_CheckedChanged(object sender, System.EventArgs e)
		{
			// The sound box can only be toggled while it is enabled, which needs the window box
			// checked, so this never enables the sub-controls under an unchecked window.
			if (checkBoxSound.Checked == true)
			{
				btnSoundFile.Enabled = true;
				lblSoundFilePath.Enabled = true;
				radioBtnLoop.Enabled = true;
				radioBtnPlayOnce.Enabled = true;
			}
			else
			{
				btnSoundFile.Enabled = false;
				lblSoundFilePath.Enabled = false;
				radioBtnLoop.Enabled = false;
				radioBtnPlayOnce.Enabled = false;
			}
		}

		private void checkBoxCmndLine_CheckedChanged(object sender, System.EventArgs e)
		{
			// The command line section works on its own and does not depend on the window or sound
			// boxes.
			if (checkBoxCmndLine.Checked == true)
			{
				lblCommandLine.Enabled = true;
				textBoxCmndLine.Enabled = true;
				lblCmndLineArguments.Enabled = true;
				textBoxCmndLineArgs.Enabled = true;
			}
			else
			{
				lblCommandLine.Enabled = false;
				textBoxCmndLine.Enabled = false;
				lblCmndLineArguments.Enabled = false;
				textBoxCmndLineArgs.Enabled = false;
			}
		}

		#region UI Translation
		/// <summary>
		/// Replaces the designer captions with strings from the store. It runs after the settings
		/// are loaded; the loaded file name label is not overwritten here.
		/// </summary>
		private void LoadText()
		{
			// Main
			this.Text = DatabaseManager.GetString("dlg_alarm_output_title");

			// Name
			this.grpBoxTriggerName.Text = DatabaseManager.GetString("dlg_alarm_output_name_hdr");

			// Window
			this.groupBoxWindow.Text = DatabaseManager.GetString("dlg_alarm_output_window_hdr");
			// The new captions may be wider or narrower than the designer text, which is why the
			// labels next to text boxes are moved below.
			this.checkBoxWindow.Text = DatabaseManager.GetString("dlg_alarm_output_wind_show");
			this.lblAlarmMessage.Text = DatabaseManager.GetString("dlg_alarm_output_alarm_mssg");
			
			// Move the label so that it stays right-aligned against its text box
			Point lblAlarmMessageLoc = lblAlarmMessage.Location;
			Point textBoxCustomMssgLoc = textBoxCustomMssg.Location;
			// The AutoSize label has already resized to its new text here. Its right edge is
			// placed 6 px left of the text box. For example, box X 153 minus 6 minus width 81
			// gives X 66.
			int xPos = textBoxCustomMssgLoc.X - 6 - lblAlarmMessage.Width;
			// Only X changes. Y keeps the designer value, so the label stays level with its text
			// box.
			lblAlarmMessage.Location = new Point(xPos, lblAlarmMessageLoc.Y);

			// These buttons have fixed sizes, so long translations are not re-laid out.
			this.btnBackColour.Text = DatabaseManager.GetString("dlg_alarm_output_back_color_btn");
			this.btnTextColour.Text = DatabaseManager.GetString("dlg_alarm_output_text_color_btn");
			this.btnWindowFont.Text = DatabaseManager.GetString("dlg_alarm_output_font_btn");
			this.checkBoxFlashWindow.Text = DatabaseManager.GetString("dlg_alarm_output_flash_show");

			// Sound
			this.groupBoxSound.Text = DatabaseManager.GetString("dlg_alarm_output_sound_hdr");
			this.checkBoxSound.Text = DatabaseManager.GetString("dlg_alarm_output_play_wave");
			this.btnSoundFile.Text = DatabaseManager.GetString("dlg_alarm_output_wavefile_btn");
			this.radioBtnLoop.Text = DatabaseManager.GetString("dlg_alarm_output_loop");
			this.radioBtnPlayOnce.Text = DatabaseManager.GetString("dlg_alarm_output_play_once");

			// Command Line
			this.groupBoxCmndLine.Text = DatabaseManager.GetString("dlg_alarm_ouptut_cmnd_line_hdr");
			// The check box is AutoSize, so it grows with its new caption from its fixed left
			// edge.
			this.checkBoxCmndLine.Text = DatabaseManager.GetString("dlg_alarm_output_run_cmnd_line");
			this.lblCommandLine.Text = DatabaseManager.GetString("dlg_alarm_output_process");
			Point lblCmdLinelLoc = lblCommandLine.Location;
			Point txtCmdLineLoc = textBoxCmndLine.Location;
			// Same right alignment against the process text box.
			xPos = txtCmdLineLoc.X - 6 - lblCommandLine.Width;
			// For example, box X 153 minus 6 minus label width 48 gives X 99, which matches the
			// designer position for the English text.
			lblCommandLine.Location = new Point(xPos, lblCmdLinelLoc.Y);

			this.lblCmndLineArguments.Text = DatabaseManager.GetString("dlg_alarm_output_args");
			Point lblCmdLineArgsLoc = lblCmndLineArguments.Location;
			Point txtCmdLineArgsLoc = textBoxCmndLineArgs.Location;
			// Same right alignment against the arguments text box.
			xPos = txtCmdLineArgsLoc.X - 6 - lblCmndLineArguments.Width;
			// With the designer width 60, box X 153 minus 6 minus 60 gives X 87, one pixel right
			// of the designer X 86.
			lblCmndLineArguments.Location = new Point(xPos, lblCmdLineArgsLoc.Y);

			// Buttons
			this.btnOk.Text = DatabaseManager.GetString("dlg_ok");
			// The OK and Cancel captions are localized last. Their click handlers are unchanged.
			this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
		}
		#endregion
	}
}
