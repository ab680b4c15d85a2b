using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text; 
using System.Windows.Forms; 
using WMDatabase;
 
 
namespace WinMaster
{ 
	/// <summary>
	/// Dialog that edits one starter's name, bus address, model, parameter revision and
	/// inside-delta option. The caller reads the chosen values from the properties after the dialog
	/// returns OK.
	/// </summary>
	public class StarterSettingsDialog : Form 
	{ 
		// Properties
		public string StarterName 
		{ 
			get
			{
				return this.txtBxName.Text;
			}  
		} 
 
 
		/// <summary>
		/// Null until Apply succeeds. Apply sets it to the ModelRecord whose name matches the
		/// selected model entry.
		/// </summary>
		public ModelRecord Model
		{
			get
			{
				return this.selectedModel;
			}  
		} 
 
 
		/// <summary>
		/// Holds the value from the last Apply; it is only meaningful after the dialog returns OK.
		/// </summary>
		public int Address
		{
			get
			{
				return this.address;
			}  
		} 
 
 
		/// <summary>
		/// Set by Apply only when the starter supports parameters; otherwise it stays null.
		/// </summary>
		public string ParamSetRevision
		{
			get
			{
				return this.paramSetRevision;
			}  
		} 
 


		public bool OverrideDetectedParametersRev
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.checkBoxOverrideParamRev.Checked;
			}  
		} 
 
 
		public bool SixWireConnection
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.checkBoxSixWire.Checked;
			}  
		}

		// Methods
		public StarterSettingsDialog (StarterRecord starter, ProductRecord product, int[] existingAddressList)
		{ 
			// The flag is set only after construction completes. If any step throws, the finally
			// block disposes the half-built form.
			bool flag = false;
			int num1;
			try
			{
				this.InitializeComponent ();
				this.lblProductSetting.Text = product.ProductName;
				this.txtBxName.Text = starter.StarterName;
				this.selectedProduct = product;
				this.existingAddresses = existingAddressList;
				this.OriginalAddress = starter.StarterAddress;
				this.supportsParameters = starter.SupportsParameters;
				if (product.SixWire)
				{
					this.checkBoxSixWire.Enabled = true;
					this.checkBoxSixWire.Checked = starter.SixWireEnabled;
				} 
				else
				{
					this.checkBoxSixWire.Enabled = false;
					this.checkBoxSixWire.Checked = false;
				} 
				// Fills the address list with "1" to "99", so entry i holds address i + 1. Apply
				// and the manual-entry check both rely on that mapping and on the count of 99.
				num1 = 1;
				do
				{
					int num = num1;
					this.comboBoxAddress.Items.Add(num.ToString());
					// Preselects the starter's current address. An address outside 1..99 leaves
					// the combo with no selection.
					if (num1 == starter.StarterAddress)
					{
						this.comboBoxAddress.SelectedIndex = num1 - 1;
					} 
					int num2 = 1;
					num1 = num1 + num2;
				}
				while (num1 < 100);
				// Only starters that support parameters take their model list from the primary
				// parameter set. The others use the product's own model list and have the revision
				// controls disabled.
				if (starter.SupportsParameters == true)
				{
					ParameterSet set = starter.GetPrimaryParamSet ();
					this.primaryPS = set;
					// The starting revision is kept so Apply can ask for confirmation if the user
					// switches to a different set.
					this.initialPSRevNum = set.VersionNumberStr;
					this.checkBoxOverrideParamRev.Checked = starter.OverrideDetectedParamRev; 
					int num3 = 0;
					if (0 < product.ParameterSets.Count)
					{
						do
						{
							this.comboBoxPSRevision.Items.Add(product.ParameterSets[num3].VersionNumberStr);
							// Preselects the revision that matches the starter's primary set. If
							// none matches, nothing is selected.
							if (product.ParameterSets[num3].VersionNumberStr == this.primaryPS.VersionNumberStr)
							{
								this.comboBoxPSRevision.SelectedIndex = num3;
							} 	
							num3 = num3 + 1;
						}
						while (num3 < product.ParameterSets.Count);
					} 	
					this.FillModelsComboBox (this.primaryPS.ModelRecords, starter.Model);
				} 
				else
				{
					this.comboBoxPSRevision.Enabled = false;
					this.lblParamSet.Enabled = false;
					this.checkBoxOverrideParamRev.Enabled = false;
					this.FillModelsComboBox (product.ModelRecords, starter.Model);
				} 
				// Caps the name at 40 characters.
				this.txtBxName.MaxLength = 40;
				// LoadText comes last because it moves labels using widths measured after the
				// localized text is set.
				this.LoadText (); 
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					// Disposes the form only on the failure path of the constructor.
					base.Dispose (true);
				} 
			} 
		} 
 

		private void DisposeComponents ()
		{
			Container container = this.components;
			if (container != null)
			{
				container.Dispose ();
			}
		}


		[DebuggerNonUserCode()]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeComponents ();
				}
				finally
				{
					base.Dispose (true);
				}
			} 
			else
			{
				base.Dispose (false);
			}
		} 
 



		[DebuggerStepThrough()]
		private void InitializeComponent ()
		{
			this.btnApply = new Button ();
			this.btnCancel = new Button ();
			this.grpBxSettings = new GroupBox ();
			this.checkBoxSixWire = new CheckBox ();
			this.checkBoxOverrideParamRev = new CheckBox ();
			this.lblParamSet = new Label ();
			this.comboBoxPSRevision = new ComboBox ();
			this.txtBxName = new TextBox ();
			this.comboBoxModel = new ComboBox ();
			this.comboBoxAddress = new ComboBox ();
			this.lblName = new Label ();
			this.lblAddress = new Label ();
			this.lblModel = new Label ();
			this.lblProductSetting = new Label ();
			this.label1 = new Label ();
			this.grpBxSettings.SuspendLayout ();
			this.SuspendLayout ();
			this.btnApply.Location = new Point (163, 260);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new Size (90, 23);
			this.btnApply.TabIndex = 0;
			this.btnApply.Text = "&Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new EventHandler (this.btnApply_Click);
			this.btnCancel.Location = new Point (259, 260);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size (90, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler (this.btnCancel_Click);
			this.grpBxSettings.Controls.Add (this.checkBoxSixWire);
			this.grpBxSettings.Controls.Add (this.checkBoxOverrideParamRev);
			this.grpBxSettings.Controls.Add (this.lblParamSet);
			this.grpBxSettings.Controls.Add (this.comboBoxPSRevision);
			this.grpBxSettings.Controls.Add (this.txtBxName);
			this.grpBxSettings.Controls.Add (this.comboBoxModel);
			this.grpBxSettings.Controls.Add (this.comboBoxAddress);
			this.grpBxSettings.Controls.Add (this.lblName);
			this.grpBxSettings.Controls.Add (this.lblAddress);
			this.grpBxSettings.Controls.Add (this.lblModel);
			this.grpBxSettings.Controls.Add (this.lblProductSetting);
			this.grpBxSettings.Controls.Add (this.label1);
			this.grpBxSettings.Location = new Point (12, 12);
			this.grpBxSettings.Name = "grpBxSettings";
			this.grpBxSettings.Size = new Size (337, 237);
			this.grpBxSettings.TabIndex = 3;
			this.grpBxSettings.TabStop = false;
			this.grpBxSettings.Text = "Settings";
			this.checkBoxSixWire.AutoSize = true;
			this.checkBoxSixWire.CheckAlign = ContentAlignment.MiddleRight;
			this.checkBoxSixWire.Location = new Point (180, 214);
			this.checkBoxSixWire.Name = "checkBoxSixWire";
			this.checkBoxSixWire.Size = new Size (139, 17);
			this.checkBoxSixWire.TabIndex = 11;
			this.checkBoxSixWire.Text = "Inside Delta Connection";
			this.checkBoxSixWire.UseVisualStyleBackColor = true;
			this.checkBoxOverrideParamRev.AutoSize = true;
			this.checkBoxOverrideParamRev.CheckAlign = ContentAlignment.MiddleRight;
			this.checkBoxOverrideParamRev.Location = new Point (114, 189);
			this.checkBoxOverrideParamRev.Name = "checkBoxOverrideParamRev";
			this.checkBoxOverrideParamRev.Size = new Size (205, 17);
			this.checkBoxOverrideParamRev.TabIndex = 10;
			this.checkBoxOverrideParamRev.Text = "Override detected parameters revision";
			this.checkBoxOverrideParamRev.UseVisualStyleBackColor = true;
			this.lblParamSet.AutoSize = true;
			this.lblParamSet.Location = new Point (57, 156);
			this.lblParamSet.Name = "lblParamSet";
			this.lblParamSet.Size = new Size (107, 13);
			this.lblParamSet.TabIndex = 9;
			this.lblParamSet.Text = "Parameters Revision:";
			this.comboBoxPSRevision.FormattingEnabled = true;
			this.comboBoxPSRevision.Location = new Point (198, 153);
			this.comboBoxPSRevision.Name = "comboBoxPSRevision";
			this.comboBoxPSRevision.Size = new Size (121, 21);
			this.comboBoxPSRevision.TabIndex = 8;
			this.comboBoxPSRevision.SelectedIndexChanged += new EventHandler (this.comboBoxPSRevision_SelectedIndexChanged);
			this.txtBxName.Location = new Point (98, 48);
			this.txtBxName.Name = "txtBxName";
			this.txtBxName.Size = new Size (221, 20);
			this.txtBxName.TabIndex = 7;
			this.comboBoxModel.FormattingEnabled = true;
			this.comboBoxModel.Location = new Point (198, 117);
			this.comboBoxModel.Name = "comboBoxModel";
			this.comboBoxModel.Size = new Size (121, 21);
			this.comboBoxModel.TabIndex = 6;
			this.comboBoxAddress.FormattingEnabled = true;
			this.comboBoxAddress.Location = new Point (198, 82);
			this.comboBoxAddress.Name = "comboBoxAddress";
			this.comboBoxAddress.Size = new Size (121, 21);
			this.comboBoxAddress.TabIndex = 5;
			this.lblName.AutoSize = true;
			this.lblName.Location = new Point (54, 51);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size (38, 13);
			this.lblName.TabIndex = 4;
			this.lblName.Text = "Name:";
			this.lblAddress.AutoSize = true;
			this.lblAddress.Location = new Point (116, 85);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new Size (48, 13);
			this.lblAddress.TabIndex = 3;
			this.lblAddress.Text = "Address:";
			this.lblModel.AutoSize = true;
			this.lblModel.Location = new Point (125, 121);
			this.lblModel.Name = "lblModel";
			this.lblModel.Size = new Size (39, 13);
			this.lblModel.TabIndex = 2;
			this.lblModel.Text = "Model:";
			this.lblProductSetting.AutoSize = true;
			this.lblProductSetting.Location = new Point (98, 24);
			this.lblProductSetting.Name = "lblProductSetting";
			this.lblProductSetting.Size = new Size (36, 13);
			this.lblProductSetting.TabIndex = 1;
			this.lblProductSetting.Text = "EMX3";
			this.label1.AutoSize = true;
			this.label1.Location = new Point (45, 24);
			this.label1.Name = "label1";
			this.label1.Size = new Size (47, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Product:";
			this.AutoScaleDimensions = new SizeF (6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size (361, 294);
			base.Controls.Add (this.grpBxSettings);
			base.Controls.Add (this.btnCancel);
			base.Controls.Add (this.btnApply);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "StarterSettingsDialog";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Starter Settings";
			this.grpBxSettings.ResumeLayout (false);
			this.grpBxSettings.PerformLayout ();
			this.ResumeLayout (false);
		} 
 

		/// <summary>
		/// Validates the model, then the address, then the name, then the revision change. It
		/// closes with OK only when every check passes or the user confirms each warning.
		/// </summary>
		private void btnApply_Click (object sender, EventArgs e)
		{
			this.selectedModel = null;
			bool flag2;
			int num1;
			int num4;
			ModelRecord[] recordArray;
			if (this.supportsParameters == true)
			{
				recordArray = this.primaryPS.ModelRecords;
			} 
			else
			{
				recordArray = this.selectedProduct.ModelRecords;
			} 
			num4 = 0;
			string text2;
			int[] numArray;
			bool flag3;
			int num2;
			int num5;
			int num3;
			if (0 < recordArray.Length)
			{
				do
				{
					ModelRecord record = recordArray[num4];
					// Compares by model name against the selected combo text. If no model is
					// selected, SelectedIndex is -1 and no record matches.
					if ((this.comboBoxModel.SelectedIndex >= 0) && (record.ModelName == this.comboBoxModel.Items[this.comboBoxModel.SelectedIndex].ToString()))
					{
						this.selectedModel = record;
					} 	
					num4 = num4 + 1;
				}
				while (num4 < recordArray.Length);
			} 	
			if (this.selectedModel == null)
			{
				WinMasterMessage.ShowWarning (DatabaseManager.GetString ("mb_invalid_model_text"));
				return;
			} 
			flag2 = true;
			try
			{
				// Any parse failure or missing selection makes the address count as invalid, which
				// triggers the fallback to the typed text below.
				this.address = int.Parse (this.comboBoxAddress.Items[this.comboBoxAddress.SelectedIndex].ToString ());
			}
			catch (Exception)
			{
				flag2 = false;
			} 
			if (this.address < 0)
			{
				flag2 = false;
			} 
			if (!flag2)
			{
				try
				{
					// The typed text is accepted when it lies between 1 and the item count. With
					// 99 items, "42" is accepted and "150" or "0" is rejected.
					num1 = int.Parse (this.comboBoxAddress.Text);
					if ((num1 <= this.comboBoxAddress.Items.Count) && (num1 > 0))
					{
						this.address = num1;
						flag2 = true;
					} 
				}
				catch (Exception)
				{
				} 
			}
			flag3 = false;
			if (flag2 == true)
			{
				numArray = this.existingAddresses;
				num4 = 0;
				num5 = numArray.Length;
				if (0 < num5)
				{
					num2 = this.address;
					do
					{
						num3 = numArray[num4];
						// An address counts as a clash only when another starter already uses it.
						// Keeping the starter's own original address never triggers the warning.
						if ((num3 == num2) && (num3 != this.OriginalAddress))
						{
							flag3 = true;
						} 
						num4 = num4 + 1;
					}
					while (num4 < num5);
				} 
				if (flag3 == true)
				{
					text2 = DatabaseManager.GetString ("mb_starter_exists_at_address");
					int num6 = this.address;
					// "[nn]" in the localized text is replaced with the address. Choosing Cancel
					// keeps the dialog open, and choosing OK accepts the duplicate.
					if (WinMasterMessage.ShowWarningOkCancel (text2.Replace ("[nn]", num6.ToString ())) == DialogResult.Cancel)
					{
						return;
					} 
				} 
			} 
			else
			{
				int count = this.comboBoxAddress.Items.Count;
				// The warning text is followed by the highest valid address, which is the item
				// count of 99.
				WinMasterMessage.ShowWarning (DatabaseManager.GetString ("mb_enter_valid_address") + " " + count.ToString ());
				return;
			} 
			// An empty name only warns, leaving the dialog open without setting a result.
			if (this.txtBxName.Text.Length == 0)
			{
				WinMasterMessage.ShowWarning (DatabaseManager.GetString ("mb_enter_starter_name"));
			} 
			else
			{
				if (this.supportsParameters == true)
				{
					this.paramSetRevision = (this.comboBoxPSRevision.SelectedIndex >= 0) ? this.comboBoxPSRevision.Items[this.comboBoxPSRevision.SelectedIndex].ToString () : this.primaryPS.VersionNumberStr;
					// primaryPS may already have been replaced by the revision combo handler, so
					// this compares it against the revision captured at construction.
					if ((this.initialPSRevNum != this.primaryPS.VersionNumberStr) && (WinMasterMessage.ShowWarningOkCancel (DatabaseManager.GetString ("mb_param_rev_changed")) == DialogResult.Cancel))
					{
						return;
					} 
				} 
				this.DialogResult = DialogResult.OK;
				this.Close ();
			} 
		} 

		private void btnCancel_Click (object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close ();
		} 
 

		/// <summary>
		/// Switching revision rebinds primaryPS and reloads the models, with the first model
		/// selected. Reselecting the current revision does nothing.
		/// </summary>
		private void comboBoxPSRevision_SelectedIndexChanged (object sender, EventArgs e)
		{
			ParameterSet set;
			IEnumerator<ParameterSet> enumerator;
			string text1 = this.comboBoxPSRevision.Items[this.comboBoxPSRevision.SelectedIndex].ToString ();
			if (this.primaryPS.VersionNumberStr != text1)
			{
				enumerator = this.selectedProduct.ParameterSets.GetEnumerator ();
				if (enumerator.MoveNext ())
				{
					do
					{
						set = enumerator.Current;
						if (set.VersionNumberStr == text1)
						{
							this.primaryPS = set;
							this.FillModelsComboBox (set.ModelRecords, null);
							WinMasterMessage.ShowInfo (DatabaseManager.GetString ("mb_default_params_set"));
						} 
					}
					while (enumerator.MoveNext ());
				} 
			} 
		} 
 

		/// <summary>
		/// Rebuilds the model list. When model is null the first entry is selected. Otherwise the
		/// entry with the same name is selected, or nothing if no name matches.
		/// </summary>
		private void FillModelsComboBox (ModelRecord[] modelRecords, ModelRecord model)
		{
			this.comboBoxModel.Items.Clear ();
			int num1 = 0;
			if (0 < modelRecords.Length)
			{
				do
				{
					ModelRecord record = modelRecords[num1];
					this.comboBoxModel.Items.Add(record.ModelName);
					if (!(model == null))
					{
						if (record.ModelName == model.ModelName)
						{
							this.comboBoxModel.SelectedIndex = num1;
						} 
					} 
					else
					{
						this.comboBoxModel.SelectedIndex = 0;
					} 
					num1 = num1 + 1;
				}
				while (num1 < modelRecords.Length);
			} 
		} 
 

		/// <summary>
		/// Applies localized strings, then right-aligns each label 6 pixels to the left of its
		/// control, since translated text changes the widths. For example, a label 50 wide beside a
		/// control at X=198 is placed at X=142.
		/// </summary>
		private void LoadText ()
		{
			int num5;
			Point point4;
			Point point5;
			Point point6;
			int num7;
			Point point7;
			Point point8;
			int num9;
			Point point9;
			Point point10;
			int num11;
			Point point11;
			Point point12;
			int num13;
			Point point13;
			Point point14;
			int num15;
			Point point15;
			Point point16;
			int num16;
			Point point17;
			this.Text = DatabaseManager.GetString ("dlg_starter_settings_title");
			this.grpBxSettings.Text = DatabaseManager.GetString ("dlg_starter_settings_hdr");
			this.label1.Text = DatabaseManager.GetString ("dlg_starter_settings_product");
			point17 = this.label1.Location;
			point16 = this.lblProductSetting.Location;
			num16 = (-6 - this.label1.Width);
			Point point18 = new Point (point16.X + num16, point17.Y);
			this.label1.Location = point18;
			this.lblName.Text = DatabaseManager.GetString ("dlg_starter_settings_name");
			point15 = this.lblName.Location;
			point14 = this.txtBxName.Location;
			num15 = (-6 - this.lblName.Width);
			Point point19 = new Point (point14.X + num15, point15.Y);
			this.lblName.Location = point19;
			this.lblAddress.Text = DatabaseManager.GetString ("dlg_starter_settings_address");
			point13 = this.lblAddress.Location;
			point12 = this.comboBoxAddress.Location;
			num13 = (-6 - this.lblAddress.Width);
			Point point20 = new Point (point12.X + num13, point13.Y);
			this.lblAddress.Location = point20;
			this.lblModel.Text = DatabaseManager.GetString ("dlg_starter_settings_model");
			point11 = this.lblModel.Location;
			point10 = this.comboBoxModel.Location;
			num11 = (-6 - this.lblModel.Width);
			Point point21 = new Point (point10.X + num11, point11.Y);
			this.lblModel.Location = point21;
			this.lblParamSet.Text = DatabaseManager.GetString ("dlg_starter_settings_param_rev");
			point9 = this.lblParamSet.Location;
			point8 = this.comboBoxPSRevision.Location;
			num9 = (-6 - this.lblParamSet.Width);
			Point point22 = new Point (point8.X + num9, point9.Y);
			this.lblParamSet.Location = point22;
			this.checkBoxOverrideParamRev.Text = DatabaseManager.GetString ("dlg_starter_settings_override_rev");
			point7 = this.checkBoxOverrideParamRev.Location;
			point6 = this.comboBoxPSRevision.Location;
			// The two checkboxes are right-aligned to the right edge of the revision combo. That
			// combo is at X=198 and 121 wide, so its right edge is 319; a 205-wide checkbox is
			// placed at X=114.
			num7 = (point6.X - this.checkBoxOverrideParamRev.Width);
			Point point23 = new Point (this.comboBoxPSRevision.Width + num7, point7.Y);
			this.checkBoxOverrideParamRev.Location = point23;
			this.checkBoxSixWire.Text = DatabaseManager.GetString ("dlg_starter_settings_inside_delta");
			point5 = this.checkBoxSixWire.Location;
			point4 = this.comboBoxPSRevision.Location;
			num5 = (point4.X - this.checkBoxSixWire.Width);
			Point point24 = new Point (this.comboBoxPSRevision.Width + num5, point5.Y);
			this.checkBoxSixWire.Location = point24;
			this.btnApply.Text = DatabaseManager.GetString ("dlg_apply");
			this.btnCancel.Text = DatabaseManager.GetString ("dlg_cancel");
		} 
 

		private Button btnApply; 
		private Button btnCancel; 
		private GroupBox grpBxSettings; 
		private Label lblAddress; 
		private Label lblModel; 
		private Label lblProductSetting; 
		private Label label1; 
		private ComboBox comboBoxModel; 
		private ComboBox comboBoxAddress; 
		private Label lblName; 
		private TextBox txtBxName; 
		private Label lblParamSet; 
		private ComboBox comboBoxPSRevision; 
		private CheckBox checkBoxOverrideParamRev; 
		private CheckBox checkBoxSixWire; 
		private Container components; 
		private ProductRecord selectedProduct; 
		private ParameterSet primaryPS; 
		private int address; 
		private ModelRecord selectedModel; 
		private int[] existingAddresses; 
		private int OriginalAddress; 
		private string paramSetRevision; 
		private string initialPSRevNum; 
		private bool supportsParameters; 
	}
} 
