/*
 * Creates or edits a global trip alarm in a modal dialog. The user names the alarm, picks a
 * starter product, chooses between any trip and one trip code for that product, and sets up an
 * output through a separate dialog. Either constructor fills the controls, then LoadText replaces
 * the captions with strings from DatabaseManager. Product combo indexes line up with
 * DatabaseManager.ProductRecords, while trips are matched to productTrips by translated name.
 * alarmOutput is shared between the output button and OK, and OK builds a new Alarm that the
 * caller reads through TripAlarm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using WMDatabase;

namespace WinMaster
{
	public class GlobalTripAlarmDialog : System.Windows.Forms.Form
	{
		#region Private Fields

		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBoxName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.GroupBox groupBoxProduct;
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.ComboBox comboBoxProducts;
		private System.Windows.Forms.Label lblProductMssg;
		private System.Windows.Forms.GroupBox groupBoxTrip;
		private System.Windows.Forms.Label lblTripCode;
		private System.Windows.Forms.ComboBox comboBoxTrip;
		private System.Windows.Forms.RadioButton radioBtnTripCode;
		private System.Windows.Forms.RadioButton radioBtnAnyTrip;
		private System.Windows.Forms.GroupBox groupBoxOutput;
		private System.Windows.Forms.Label lblOutput;
		private System.Windows.Forms.Button btnAlarmOutput;
		private System.Windows.Forms.Label lblOutputMessage;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Null until an output is set up or taken from an existing alarm; OK will not build the
		/// alarm while it is null.
		/// </summary>
		private WinMaster.Alarms.AlarmOutput alarmOutput;
		/// <summary>
		/// Trip records of the selected product, replaced by FillTripsListBox and null if none are
		/// returned. Its indexes do not line up with comboBoxTrip, since empty names are left out
		/// of the combo.
		/// </summary>
		private List<TripRecord> productTrips;
		private WinMaster.Alarms.Alarm tripAlarm;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Whatever SetExistingAlarm throws, the half-built form is disposed before rethrowing, so
		/// the caller never gets a form that failed to initialise.
		/// </summary>
		public GlobalTripAlarmDialog(WinMaster.Alarms.Alarm existingAlarm)
		{
			try
			{
				InitializeComponent();

				SetExistingAlarm(existingAlarm);
				// LoadText runs after SetExistingAlarm, so it sees alarmOutput already set and
				// keeps the output summary that SetExistingAlarm wrote to lblOutput.
				LoadText();
			}
			catch
			{
				Dispose();
				throw;
			}
		}

		public GlobalTripAlarmDialog()
		{
			try
			{
				InitializeComponent();

				SetDefaultAlarm();
				LoadText();
			}
			catch
			{
				Dispose();
				throw;
			}
		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null here and this
				// check is what lets disposal go ahead.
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
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBoxName = new System.Windows.Forms.GroupBox();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.groupBoxProduct = new System.Windows.Forms.GroupBox();
			this.lblProduct = new System.Windows.Forms.Label();
			this.comboBoxProducts = new System.Windows.Forms.ComboBox();
			this.lblProductMssg = new System.Windows.Forms.Label();
			this.groupBoxTrip = new System.Windows.Forms.GroupBox();
			this.radioBtnTripCode = new System.Windows.Forms.RadioButton();
			this.radioBtnAnyTrip = new System.Windows.Forms.RadioButton();
			this.lblTripCode = new System.Windows.Forms.Label();
			this.comboBoxTrip = new System.Windows.Forms.ComboBox();
			this.groupBoxOutput = new System.Windows.Forms.GroupBox();
			this.lblOutput = new System.Windows.Forms.Label();
			this.btnAlarmOutput = new System.Windows.Forms.Button();
			this.lblOutputMessage = new System.Windows.Forms.Label();
			this.groupBoxName.SuspendLayout();
			this.groupBoxProduct.SuspendLayout();
			this.groupBoxTrip.SuspendLayout();
			this.groupBoxOutput.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(294, 404);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(90, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "&OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(390, 404);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(90, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// groupBoxName
			// 
			this.groupBoxName.Controls.Add(this.textBoxName);
			this.groupBoxName.Controls.Add(this.lblName);
			this.groupBoxName.Location = new System.Drawing.Point(14, 12);
			this.groupBoxName.Name = "groupBoxName";
			this.groupBoxName.Size = new System.Drawing.Size(466, 62);
			this.groupBoxName.TabIndex = 7;
			this.groupBoxName.TabStop = false;
			this.groupBoxName.Text = "Alarm Name";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(189, 25);
			this.textBoxName.MaxLength = 40;
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(262, 20);
			this.textBoxName.TabIndex = 1;
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(145, 28);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(38, 13);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name:";
			// 
			// groupBoxProduct
			// 
			this.groupBoxProduct.Controls.Add(this.lblProduct);
			this.groupBoxProduct.Controls.Add(this.comboBoxProducts);
			this.groupBoxProduct.Controls.Add(this.lblProductMssg);
			this.groupBoxProduct.Location = new System.Drawing.Point(13, 80);
			this.groupBoxProduct.Name = "groupBoxProduct";
			this.groupBoxProduct.Size = new System.Drawing.Size(467, 83);
			this.groupBoxProduct.TabIndex = 8;
			this.groupBoxProduct.TabStop = false;
			this.groupBoxProduct.Text = "Starter Product";
			// 
			// lblProduct
			// 
			this.lblProduct.AutoSize = true;
			this.lblProduct.Location = new System.Drawing.Point(137, 48);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(47, 13);
			this.lblProduct.TabIndex = 2;
			this.lblProduct.Text = "Product:";
			// 
			// comboBoxProducts
			// 
			this.comboBoxProducts.FormattingEnabled = true;
			this.comboBoxProducts.Location = new System.Drawing.Point(190, 45);
			this.comboBoxProducts.Name = "comboBoxProducts";
			this.comboBoxProducts.Size = new System.Drawing.Size(262, 21);
			this.comboBoxProducts.TabIndex = 1;
			this.comboBoxProducts.SelectedIndexChanged += new System.EventHandler(this.comboBoxProducts_SelectedIndexChanged);
			// 
			// lblProductMssg
			// 
			this.lblProductMssg.AutoSize = true;
			this.lblProductMssg.Location = new System.Drawing.Point(15, 18);
			this.lblProductMssg.Name = "lblProductMssg";
			this.lblProductMssg.Size = new System.Drawing.Size(280, 13);
			this.lblProductMssg.TabIndex = 0;
			this.lblProductMssg.Text = "Select the type of starter product that will trigger the alarm:";
			// 
			// groupBoxTrip
			// 
			this.groupBoxTrip.Controls.Add(this.radioBtnTripCode);
			this.groupBoxTrip.Controls.Add(this.radioBtnAnyTrip);
			this.groupBoxTrip.Controls.Add(this.lblTripCode);
			this.groupBoxTrip.Controls.Add(this.comboBoxTrip);
			this.groupBoxTrip.Location = new System.Drawing.Point(14, 169);
			this.groupBoxTrip.Name = "groupBoxTrip";
			this.groupBoxTrip.Size = new System.Drawing.Size(466, 108);
			this.groupBoxTrip.TabIndex = 9;
			this.groupBoxTrip.TabStop = false;
			this.groupBoxTrip.Text = "Global Trip Condition";
			// 
			// radioBtnTripCode
			// 
			this.radioBtnTripCode.AutoSize = true;
			this.radioBtnTripCode.Location = new System.Drawing.Point(17, 42);
			this.radioBtnTripCode.Name = "radioBtnTripCode";
			this.radioBtnTripCode.Size = new System.Drawing.Size(265, 17);
			this.radioBtnTripCode.TabIndex = 4;
			this.radioBtnTripCode.TabStop = true;
			this.radioBtnTripCode.Text = "Trigger alarm on trip code for selected product type";
			this.radioBtnTripCode.UseVisualStyleBackColor = true;
			this.radioBtnTripCode.CheckedChanged += new System.EventHandler(this.radioBtnTripCode_CheckedChanged);
			// 
			// radioBtnAnyTrip
			// 
			this.radioBtnAnyTrip.AutoSize = true;
			this.radioBtnAnyTrip.Location = new System.Drawing.Point(17, 19);
			this.radioBtnAnyTrip.Name = "radioBtnAnyTrip";
			this.radioBtnAnyTrip.Size = new System.Drawing.Size(258, 17);
			this.radioBtnAnyTrip.TabIndex = 3;
			this.radioBtnAnyTrip.TabStop = true;
			this.radioBtnAnyTrip.Text = "Trigger alarm on any trip for selected product type";
			this.radioBtnAnyTrip.UseVisualStyleBackColor = true;
			// 
			// lblTripCode
			// 
			this.lblTripCode.AutoSize = true;
			this.lblTripCode.Enabled = false;
			this.lblTripCode.Location = new System.Drawing.Point(127, 74);
			this.lblTripCode.Name = "lblTripCode";
			this.lblTripCode.Size = new System.Drawing.Size(56, 13);
			this.lblTripCode.TabIndex = 2;
			this.lblTripCode.Text = "Trip Code:";
			// 
			// comboBoxTrip
			// 
			this.comboBoxTrip.Enabled = false;
			this.comboBoxTrip.FormattingEnabled = true;
			this.comboBoxTrip.Location = new System.Drawing.Point(189, 71);
			this.comboBoxTrip.Name = "comboBoxTrip";
			this.comboBoxTrip.Size = new System.Drawing.Size(262, 21);
			this.comboBoxTrip.TabIndex = 1;
			// 
			// groupBoxOutput
			// 
			this.groupBoxOutput.Controls.Add(this.lblOutput);
			this.groupBoxOutput.Controls.Add(this.btnAlarmOutput);
			this.groupBoxOutput.Controls.Add(this.lblOutputMessage);
			this.groupBoxOutput.Location = new System.Drawing.Point(14, 283);
			this.groupBoxOutput.Name = "groupBoxOutput";
			this.groupBoxOutput.Size = new System.Drawing.Size(466, 108);
			this.groupBoxOutput.TabIndex = 10;
			this.groupBoxOutput.TabStop = false;
			this.groupBoxOutput.Text = "Alarm Output";
			// 
			// lblOutput
			// 
			this.lblOutput.AutoSize = true;
			this.lblOutput.Location = new System.Drawing.Point(18, 79);
			this.lblOutput.Name = "lblOutput";
			this.lblOutput.Size = new System.Drawing.Size(102, 13);
			this.lblOutput.TabIndex = 5;
			this.lblOutput.Text = "Output type: Not set";
			// 
			// btnAlarmOutput
			// 
			this.btnAlarmOutput.Location = new System.Drawing.Point(16, 45);
			this.btnAlarmOutput.Name = "btnAlarmOutput";
			this.btnAlarmOutput.Size = new System.Drawing.Size(156, 23);
			this.btnAlarmOutput.TabIndex = 4;
			this.btnAlarmOutput.Text = "&Setup Alarm Output";
			this.btnAlarmOutput.UseVisualStyleBackColor = true;
			this.btnAlarmOutput.Click += new System.EventHandler(this.btnAlarmOutput_Click);
			// 
			// lblOutputMessage
			// 
			this.lblOutputMessage.AutoSize = true;
			this.lblOutputMessage.Location = new System.Drawing.Point(13, 20);
			this.lblOutputMessage.Name = "lblOutputMessage";
			this.lblOutputMessage.Size = new System.Drawing.Size(245, 13);
			this.lblOutputMessage.TabIndex = 3;
			this.lblOutputMessage.Text = "Setup an output to run when the alarm is triggered:";
			// 
			// GlobalTripAlarmDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 438);
			this.Controls.Add(this.groupBoxOutput);
			this.Controls.Add(this.groupBoxTrip);
			this.Controls.Add(this.groupBoxProduct);
			this.Controls.Add(this.groupBoxName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GlobalTripAlarmDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Global Trip Alarm";
			this.groupBoxName.ResumeLayout(false);
			this.groupBoxName.PerformLayout();
			this.groupBoxProduct.ResumeLayout(false);
			this.groupBoxProduct.PerformLayout();
			this.groupBoxTrip.ResumeLayout(false);
			this.groupBoxTrip.PerformLayout();
			this.groupBoxOutput.ResumeLayout(false);
			this.groupBoxOutput.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Null for a new alarm until OK succeeds. For an edited alarm it starts as the alarm
		/// passed in and is replaced by a new instance on OK. Cancel leaves it as it was.
		/// </summary>
		public WinMaster.Alarms.Alarm TripAlarm
		{
			get { return tripAlarm; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The radio is checked before the products are filled. Selecting index 0 assumes
		/// ProductRecords has at least one entry; an empty list throws here.
		/// </summary>
		private void SetDefaultAlarm()
		{
			radioBtnAnyTrip.Checked = true;
			FillProductsCombobox();
			this.comboBoxProducts.SelectedIndex = 0;
		}

		private void SetExistingAlarm(WinMaster.Alarms.Alarm existingAlarm)
		{
			textBoxName.Text = existingAlarm.Name;

			// Setting SelectedIndex in the loop below also fires
			// comboBoxProducts_SelectedIndexChanged, which fills the trip combo and selects its
			// first entry.
			FillProductsCombobox();
			for (int i = 0; i < DatabaseManager.ProductRecords.Length; ++i)
			{
				// If several records share the product code, the last one wins. If none match, the
				// selection stays as it was.
				if (DatabaseManager.ProductRecords[i].ProductCode == existingAlarm.Trigger.ProductCode)
					comboBoxProducts.SelectedIndex = i;
			}

			if (existingAlarm.Trigger.TriggerOnTripCode)
			{
				// Checking this radio fires radioBtnTripCode_CheckedChanged, which enables the
				// trip label and combo.
				radioBtnTripCode.Checked = true;
				// Refilling clears the trip combo and its selection, so the stored trip must be
				// found again below. If no name matches, no trip is selected.
				FillTripsListBox(existingAlarm.Trigger.ProductCode);
				for (int i = 0; i < this.productTrips.Count; ++i)
				{
					if (productTrips[i].TripCode == existingAlarm.Trigger.TripCode)
					{
						int langIndex = DatabaseManager.GetTripLanguageIndex(existingAlarm.Trigger.ProductCode);
						for (int j = 0; j < this.comboBoxTrip.Items.Count; ++j)
						{
							// Combo positions differ from productTrips positions because empty
							// names are skipped, so the stored trip is matched by its translated
							// name instead.
							if (comboBoxTrip.Items[j].ToString() == productTrips[i].TripNameTranslations[langIndex]) 
								comboBoxTrip.SelectedIndex = j;
						}
					}
				}
			}
			else
			{
				radioBtnAnyTrip.Checked = true;
			}

			// set up the output
			WinMaster.Alarms.AlarmOutput output = existingAlarm.Output;
			this.alarmOutput = output;
			// The existing output is kept, so OK can succeed without opening the output dialog
			// again.
			lblOutput.Text = AlarmOutputSetupDialog.GetAlarmOutputText(output.ShowWindow, output.PlaySound, output.RunCommandLine);

			tripAlarm = existingAlarm;
		}

		private void FillProductsCombobox()
		{
			ProductRecord[] products = DatabaseManager.ProductRecords;
			
			// Names are added in ProductRecords order, so combo index i stands for
			// ProductRecords[i]; the change handler and OK rely on this. Nothing is cleared first,
			// and each constructor calls this once.
			for (int i = 0; i < products.Length; ++i)
			{
				ProductRecord prod = (ProductRecord)products[i];
				comboBoxProducts.Items.Add(prod.ProductName);

			}
		}

		/// <summary>
		/// productTrips keeps every record, including those with empty names. The combo shows only
		/// the names that are not empty.
		/// </summary>
		private void FillTripsListBox(int productCode)
		{
			this.productTrips = DatabaseManager.GetProductTripRecords(productCode);
			this.comboBoxTrip.Items.Clear();
			if (productTrips != null)
			{
				string tripDescr;
				// One language index per product picks the same translation slot for every trip
				// record of that product.
				int langIndex = DatabaseManager.GetTripLanguageIndex(productCode);
				foreach (TripRecord tr in productTrips)
				{
					tripDescr = tr.TripNameTranslations[langIndex];
					if (tripDescr.Length > 0)
						comboBoxTrip.Items.Add(tripDescr);
				}
			}
		}
		#endregion

		#region Event Handlers
		private void btnAlarmOutput_Click(object sender, System.EventArgs e)
		{
			// The alarm name is required because it is passed to the output dialog.
			if (textBoxName.Text.Length > 0)
			{
				string alarmMssg;
				// The message is a localised template. [pp] becomes the product name and, for a
				// trip code alarm, [tt] becomes the selected trip name.
				if (radioBtnAnyTrip.Checked)
				{
					alarmMssg = DatabaseManager.GetString("dlg_global_alarm_active_mssg1");
					alarmMssg = alarmMssg.Replace("[pp]", comboBoxProducts.Items[comboBoxProducts.SelectedIndex].ToString());
				}
				else
				{
					alarmMssg = DatabaseManager.GetString("dlg_global_alarm_active_mssg2");
					alarmMssg = alarmMssg.Replace("[pp]", comboBoxProducts.Items[comboBoxProducts.SelectedIndex].ToString());
					alarmMssg = alarmMssg.Replace("[tt]", comboBoxTrip.Items[comboBoxTrip.SelectedIndex].ToString());
				}

				AlarmOutputSetupDialog dlgAlarmOutput;
				// With no output yet, the output dialog starts from the message; otherwise it
				// edits the current output.
				if (alarmOutput == null)
					dlgAlarmOutput = new AlarmOutputSetupDialog(textBoxName.Text, alarmMssg, 
						WinMaster.Alarms.AlarmTriggerType.GlobalTrip);
				else
					dlgAlarmOutput = new AlarmOutputSetupDialog(textBoxName.Text, alarmOutput, 
						WinMaster.Alarms.AlarmTriggerType.GlobalTrip);

				// Only OK in the output dialog replaces alarmOutput; cancelling it keeps the
				// previous output and label text.
				if (dlgAlarmOutput.ShowDialog() == DialogResult.OK)
				{
					WinMaster.Alarms.AlarmOutput output = dlgAlarmOutput.Output;
					this.alarmOutput = output;
					lblOutput.Text = AlarmOutputSetupDialog.GetAlarmOutputText(output.ShowWindow, output.PlaySound, output.RunCommandLine);
				}
			}
			else
			{
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_alarm_name"));
			}
		}

		private void comboBoxProducts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int prodIndex = comboBoxProducts.SelectedIndex;

			// The combo index maps straight into ProductRecords. After the refill the first trip
			// is selected when any exist. For example, a product whose trips are named A, blank
			// and B shows A and B, and A is selected.
			FillTripsListBox(DatabaseManager.ProductRecords[prodIndex].ProductCode);
			if (comboBoxTrip.Items.Count > 0)
				comboBoxTrip.SelectedIndex = 0;
		}

		private void radioBtnTripCode_CheckedChanged(object sender, System.EventArgs e)
		{
			// The two radios share groupBoxTrip, so checking the any-trip radio unchecks this one
			// and fires this handler too, which disables the trip controls.
			if (radioBtnTripCode.Checked)
			{
				lblTripCode.Enabled = true;
				comboBoxTrip.Enabled = true;
			}
			else
			{
				lblTripCode.Enabled = false;
				comboBoxTrip.Enabled = false;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The caller sees Cancel, and TripAlarm keeps its earlier value.
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Checks run in order, the name first and then the output. Each failure shows a
			// warning and leaves the dialog open.
			if (textBoxName.Text.Length == 0)
			{
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_alarm_name"));
				return;
			}
			else if(alarmOutput == null)
			{
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_configure_alarm_output"));
				return;
			}
			else
			{
				// A new trigger is built on each OK, so an edited alarm's old trigger object is
				// not changed.
				WinMaster.Alarms.AlarmTrigger trigger = new WinMaster.Alarms.AlarmTrigger(WinMaster.Alarms.AlarmTriggerType.GlobalTrip);

				int index;
				index = comboBoxProducts.SelectedIndex;
				trigger.ProductCode = DatabaseManager.ProductRecords[index].ProductCode;

				if (radioBtnAnyTrip.Checked)
				{
					// Both branches set the two flags as opposites, so exactly one of them is
					// true.
					trigger.TriggerOnTripCode = false;
					trigger.TriggerOnAnyTrip = true;
				}
				else
				{
					int langIndex = DatabaseManager.GetTripLanguageIndex(trigger.ProductCode);
					// The trip code is found by its translated name. If two trips share a name,
					// the last one wins. If nothing matches, TripCode keeps the AlarmTrigger
					// default.
					foreach (TripRecord tr in productTrips)
					{
						if (tr.TripNameTranslations[langIndex] == 
							comboBoxTrip.Items[comboBoxTrip.SelectedIndex].ToString()) 
						{
							trigger.TripCode = tr.TripCode;
						}
					}
					trigger.TriggerOnTripCode = true;
					trigger.TriggerOnAnyTrip = false;
				}

				// Only the stored name is trimmed; the text in the box stays as typed.
				tripAlarm = new WinMaster.Alarms.Alarm(textBoxName.Text.Trim(), trigger, alarmOutput);
				// The caller checks for DialogResult.OK before reading TripAlarm.
				this.DialogResult = DialogResult.OK;
				Close();
			}
			
		}
		#endregion

		private void LoadText()
		{
			this.Text = DatabaseManager.GetString("dlg_global_alarm_title");
			groupBoxName.Text = DatabaseManager.GetString("dlg_global_alarm_name_hdr");
			lblName.Text = DatabaseManager.GetString("dlg_global_alarm_name_lbl");
			// The label is right-aligned so its right edge sits 6 px left of the box, whatever the
			// length of the translated text. For example, X 189 minus 6 minus width 38 gives 145,
			// the designer position.
			lblName.Location = new Point(textBoxName.Location.X - 6 - lblName.Width, lblName.Location.Y);

			groupBoxProduct.Text = DatabaseManager.GetString("dlg_global_alarm_product_hdr");
			lblProductMssg.Text = DatabaseManager.GetString("dlg_global_alarm_product_mssg");
			lblProduct.Text = DatabaseManager.GetString("dlg_global_alarm_product_lbl");
			lblProduct.Location = new Point(comboBoxProducts.Location.X - 6 - lblProduct.Width, lblProduct.Location.Y);

			groupBoxTrip.Text = DatabaseManager.GetString("dlg_global_alarm_trip_cond_hdr");
			radioBtnAnyTrip.Text = DatabaseManager.GetString("dlg_global_alarm_trig_any");
			radioBtnTripCode.Text = DatabaseManager.GetString("dlg_global_alarm_trig_code");
			lblTripCode.Text = DatabaseManager.GetString("dlg_global_alarm_trip_code");
			lblTripCode.Location = new Point(comboBoxTrip.Location.X - 6 - lblTripCode.Width, lblTripCode.Location.Y);

			groupBoxOutput.Text = DatabaseManager.GetString("dlg_global_alarm_output_hdr");
			lblOutputMessage.Text = DatabaseManager.GetString("dlg_global_alarm_ouptut_mssg");
			btnAlarmOutput.Text = DatabaseManager.GetString("dlg_global_alarm_output_btn");
			// For an existing alarm lblOutput already holds the output summary, so the
			// not-configured text is written only when no output exists yet.
			if (alarmOutput == null)
				lblOutput.Text = DatabaseManager.GetString("dlg_global_alarm_output_cfg");

			this.btnOk.Text = DatabaseManager.GetString("dlg_ok");
			this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");

		}
	}
}
