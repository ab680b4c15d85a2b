/*
 * Shows a modal dialog for editing one starter's name, bus address, model, parameter-set revision,
 * six-wire flag and revision-override flag. The constructor fills the controls from a
 * StarterRecord and ProductRecord. The model list comes from the starter's primary parameter set
 * when the starter supports parameters, and from the product otherwise. Picking another revision
 * swaps that parameter set and refills the model list. Apply checks the model, the address and the
 * name, then closes the dialog with OK, and callers read the choices through the read-only
 * properties.
 */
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
	/// Model and Address are written only by btnApply_Click, so callers should read them after the
	/// dialog has closed with DialogResult.OK.
	/// </summary>
	public class StarterSettingsDialog : Form 
	{ 
		// Properties
		public string StarterName 
		{ 
			get
			{
				// Reads the text box live; the constructor limits it to 40 characters through
				// MaxLength.
				return this.txtBxName.Text;
			}  
		} 
 
 
		public ModelRecord Model
		{
			get
			{
				// Apply first resets this to null and sets it only on a name match, so a rejected
				// Apply leaves it null.
				return this.selectedModel;
			}  
		} 
 
 
		public int Address
		{
			get
			{
				// Holds whatever the last Apply attempt parsed, even when a later check in the
				// same attempt kept the dialog open; it is zero before any Apply.
				return this.address;
			}  
		} 
 
 
		public string ParamSetRevision
		{
			get
			{
				// Stays null unless the starter supports parameters and Apply got past the model,
				// address and name checks.
				return this.paramSetRevision;
			}  
		} 
 


		public bool OverrideDetectedParametersRev
		{
			// Marshals the bool as a single byte.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Starts from starter.OverrideDetectedParamRev only in parameter mode; otherwise
				// the box stays unchecked and disabled.
				return this.checkBoxOverrideParamRev.Checked;
			}  
		} 
 
 
		public bool SixWireConnection
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Always false when the product has no six-wire option, because the constructor
				// unchecks and disables the box.
				return this.checkBoxSixWire.Checked;
			}  
		}

		// Methods
		public StarterSettingsDialog (StarterRecord starter, ProductRecord product, int[] existingAddressList)
		{ 
			// The constructed is set only after construction completes. If any step throws, the finally
			// block disposes the half-built form.
			bool constructed = false;
			int listAddress;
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
				// Adds the items "1" to "99", so item index = address - 1. For example,
				// StarterAddress 5 selects index 4, and an address outside 1..99 leaves nothing
				// selected.
				listAddress = 1;
				do
				{
					this.comboBoxAddress.Items.Add(listAddress.ToString());
					if (listAddress == starter.StarterAddress)
					{
						this.comboBoxAddress.SelectedIndex = listAddress - 1;
					} 
					listAddress = listAddress + 1;
				}
				while (listAddress < 100);
				if (starter.SupportsParameters == true)
				{
					ParameterSet set = starter.GetPrimaryParamSet ();
					// primaryPS must be assigned before the revision combo is filled, because
					// setting SelectedIndex below raises SelectedIndexChanged, and that handler
					// reads primaryPS.
					this.primaryPS = set;
					// Kept so Apply can tell whether the user switched to another revision.
					this.initialPSRevNum = set.VersionNumberStr;
					this.checkBoxOverrideParamRev.Checked = starter.OverrideDetectedParamRev; 
					int setIndex = 0;
					// Each product parameter set becomes one revision item. The item equal to the
					// primary set's version is selected, and the handler then sees no change, so
					// the models are not refilled here.
					if (0 < product.ParameterSets.Count)
					{
						do
						{
							this.comboBoxPSRevision.Items.Add(product.ParameterSets[setIndex].VersionNumberStr);
							if (product.ParameterSets[setIndex].VersionNumberStr == this.primaryPS.VersionNumberStr)
							{
								this.comboBoxPSRevision.SelectedIndex = setIndex;
							} 	
							setIndex = setIndex + 1;
						}
						while (setIndex < product.ParameterSets.Count);
					} 	
					// Passing starter.Model selects that model's name if it is in the list.
					this.FillModelsComboBox (this.primaryPS.ModelRecords, starter.Model);
				} 
				else
				{
					// Without parameter support, the revision controls are disabled and primaryPS
					// stays null; every later use of primaryPS is guarded by supportsParameters.
					this.comboBoxPSRevision.Enabled = false;
					this.lblParamSet.Enabled = false;
					this.checkBoxOverrideParamRev.Enabled = false;
					this.FillModelsComboBox (product.ModelRecords, starter.Model);
				} 
				this.txtBxName.MaxLength = 40;
				// Runs after every control is filled, and replaces the designer texts with
				// localized strings.
				this.LoadText (); 
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					// Calls the Form base directly instead of the override below.
					base.Dispose (true);
				} 
			} 
		} 
 

		/// <summary>
		/// components is never assigned in the code here, so the null check decides whether
		/// anything is disposed.
		/// </summary>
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
				// The finally block makes sure the Form base is disposed even if disposing the
				// container throws.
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
 



		/// <summary>
		/// Builds the control tree while layout is suspended; LoadText later replaces most of the
		/// texts set here.
		/// </summary>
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
			this.lblProduct = new Label ();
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
			this.grpBxSettings.Controls.Add (this.lblProduct);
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
			// The constructor overwrites this with product.ProductName.
			this.lblProductSetting.Text = "EMX3";
			this.lblProduct.AutoSize = true;
			this.lblProduct.Location = new Point (45, 24);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new Size (47, 13);
			this.lblProduct.TabIndex = 0;
			this.lblProduct.Text = "Product:";
			// Scales the layout against a 6x13 font unit, so positions follow the system font.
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
		/// Checks run in this order: model, address, address collision, name, revision-change
		/// confirmation. Any failure or Cancel returns early and leaves the dialog open.
		/// </summary>
		private void btnApply_Click (object sender, EventArgs e)
		{
			this.selectedModel = null;
			bool addressValid;
			int typedAddress;
			int index;
			ModelRecord[] recordArray;
			// Searches the same list that filled the model combo; in parameter mode that is the
			// current primaryPS, which may have been swapped by a revision change.
			if (this.supportsParameters == true)
			{
				recordArray = this.primaryPS.ModelRecords;
			} 
			else
			{
				recordArray = this.selectedProduct.ModelRecords;
			} 
			index = 0;
			string message;
			int[] addresses;
			bool addressUsed;
			int addressCount;
			int existingAddress;
			// The loop does not stop at the first match, so if two records share a name the later
			// one wins.
			if (0 < recordArray.Length)
			{
				do
				{
					ModelRecord record = recordArray[index];
					// Compares by model name against the selected combo text. If no model is
					// selected, SelectedIndex is -1 and no record matches.
					if ((this.comboBoxModel.SelectedIndex >= 0) && (record.ModelName == this.comboBoxModel.Items[this.comboBoxModel.SelectedIndex].ToString()))
					{
						this.selectedModel = record;
					} 	
					index = index + 1;
				}
				while (index < recordArray.Length);
			} 	
			// With no matching model, the user is warned and the dialog stays open.
			if (this.selectedModel == null)
			{
				WinMasterMessage.ShowWarning (DatabaseManager.GetString ("mb_invalid_model_text"));
				return;
			} 
			addressValid = true;
			try
			{
				// Any parse failure or missing selection makes the address addressCount as invalid, which
				// triggers the fallback to the typed text below.
				this.address = int.Parse (this.comboBoxAddress.Items[this.comboBoxAddress.SelectedIndex].ToString ());
			}
			catch (Exception)
			{
				addressValid = false;
			} 
			// Any negative value, however it was reached, counts as invalid.
			if (this.address < 0)
			{
				addressValid = false;
			} 
			// Falls back to the typed text, which covers an address entered in the combo's edit
			// box instead of picked from the list.
			if (!addressValid)
			{
				try
				{
					// The typed text is accepted when it lies between 1 and the item addressCount. With
					// 99 items, "42" is accepted and "150" or "0" is rejected.
					typedAddress = int.Parse (this.comboBoxAddress.Text);
					if ((typedAddress <= this.comboBoxAddress.Items.Count) && (typedAddress > 0))
					{
						this.address = typedAddress;
						addressValid = true;
					} 
				}
				catch (Exception)
				{
				} 
			}
			// The collision check ignores the starter's own original address. With existing {3, 5}
			// and original 5, choosing 5 passes silently and choosing 3 asks for confirmation.
			addressUsed = false;
			if (addressValid == true)
			{
				addresses = this.existingAddresses;
				index = 0;
				addressCount = addresses.Length;
				if (0 < addressCount)
				{
					do
					{
						existingAddress = addresses[index];
						if ((existingAddress == this.address) && (existingAddress != this.OriginalAddress))
						{
							addressUsed = true;
						} 
						index = index + 1;
					}
					while (index < addressCount);
				} 
				if (addressUsed == true)
				{
					message = DatabaseManager.GetString ("mb_starter_exists_at_address");
					// "[nn]" in the localized message is replaced by the chosen address. OK keeps
					// the duplicate address and continues; Cancel leaves the dialog open.
					if (WinMasterMessage.ShowWarningOkCancel (message.Replace ("[nn]", this.address.ToString ())) == DialogResult.Cancel)
					{
						return;
					} 
				} 
			} 
			else
			{
				// Appends the item count (99) to the message as the upper bound.
				int count = this.comboBoxAddress.Items.Count;
				WinMasterMessage.ShowWarning (DatabaseManager.GetString ("mb_enter_valid_address") + " " + count.ToString ());
				return;
			} 
			// An empty name only warns; because of the else below, the dialog stays open.
			if (this.txtBxName.Text.Length == 0)
			{
				WinMasterMessage.ShowWarning (DatabaseManager.GetString ("mb_enter_starter_name"));
			} 
			else
			{
				if (this.supportsParameters == true)
				{
					// Uses the selected revision item, or the primary set's version when nothing
					// is selected.
					this.paramSetRevision = (this.comboBoxPSRevision.SelectedIndex >= 0) ? this.comboBoxPSRevision.Items[this.comboBoxPSRevision.SelectedIndex].ToString () : this.primaryPS.VersionNumberStr;
					// primaryPS changes only through SelectedIndexChanged, so a difference from
					// initialPSRevNum means the user picked another revision and must confirm it.
					if ((this.initialPSRevNum != this.primaryPS.VersionNumberStr) && (WinMasterMessage.ShowWarningOkCancel (DatabaseManager.GetString ("mb_param_rev_changed")) == DialogResult.Cancel))
					{
						return;
					} 
				} 
				// Setting DialogResult is what the caller checks; Close then ends the modal loop.
				this.DialogResult = DialogResult.OK;
				this.Close ();
			} 
		} 

		/// <summary>
		/// Cancel sets no properties; Model and Address keep whatever earlier Apply attempts left
		/// in them.
		/// </summary>
		private void btnCancel_Click (object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close ();
		} 
 

		/// <summary>
		/// Runs when the revision combo's selection changes, including the programmatic change made
		/// in the constructor.
		/// </summary>
		private void comboBoxPSRevision_SelectedIndexChanged (object sender, EventArgs e)
		{
			ParameterSet set;
			IEnumerator<ParameterSet> enumerator;
			string revision = this.comboBoxPSRevision.Items[this.comboBoxPSRevision.SelectedIndex].ToString ();
			// Only a revision different from the current primary set triggers a swap, which is why
			// the constructor's own selection causes no refill.
			if (this.primaryPS.VersionNumberStr != revision)
			{
				enumerator = this.selectedProduct.ParameterSets.GetEnumerator ();
				if (enumerator.MoveNext ())
				{
					// Scans every product parameter set without stopping; each set whose version
					// matches becomes primaryPS, refills the models and shows the info message.
					do
					{
						set = enumerator.Current;
						if (set.VersionNumberStr == revision)
						{
							this.primaryPS = set;
							// Passing null for the model makes FillModelsComboBox select the first
							// item, so the user's earlier model choice is dropped.
							this.FillModelsComboBox (set.ModelRecords, null);
							WinMasterMessage.ShowInfo (DatabaseManager.GetString ("mb_default_params_set"));
						} 
					}
					while (enumerator.MoveNext ());
				} 
			} 
		} 
 

		/// <summary>
		/// Clearing the items also clears the selection. When model is null, the first item is
		/// selected. Otherwise the item with the same ModelName is selected, and when none matches
		/// nothing is selected and Apply later rejects the empty choice.
		/// </summary>
		private void FillModelsComboBox (ModelRecord[] modelRecords, ModelRecord model)
		{
			this.comboBoxModel.Items.Clear ();
			int index = 0;
			if (0 < modelRecords.Length)
			{
				do
				{
					ModelRecord record = modelRecords[index];
					this.comboBoxModel.Items.Add(record.ModelName);
					if (!(model == null))
					{
						if (record.ModelName == model.ModelName)
						{
							this.comboBoxModel.SelectedIndex = index;
						} 
					} 
					else
					{
						this.comboBoxModel.SelectedIndex = 0;
					} 
					index = index + 1;
				}
				while (index < modelRecords.Length);
			} 
		} 
 

		/// <summary>
		/// Right-aligns each label 6 pixels left of its control so localized texts of any width
		/// line up. For example, txtBxName at X 98 and a 38-pixel label give X 54.
		/// </summary>
		private void LoadText ()
		{
			this.Text = DatabaseManager.GetString ("dlg_starter_settings_title");
			this.grpBxSettings.Text = DatabaseManager.GetString ("dlg_starter_settings_hdr");
			this.lblProduct.Text = DatabaseManager.GetString ("dlg_starter_settings_product");
			this.lblProduct.Location = new Point (this.lblProductSetting.Location.X - 6 - this.lblProduct.Width, this.lblProduct.Location.Y);
			this.lblName.Text = DatabaseManager.GetString ("dlg_starter_settings_name");
			this.lblName.Location = new Point (this.txtBxName.Location.X - 6 - this.lblName.Width, this.lblName.Location.Y);
			this.lblAddress.Text = DatabaseManager.GetString ("dlg_starter_settings_address");
			this.lblAddress.Location = new Point (this.comboBoxAddress.Location.X - 6 - this.lblAddress.Width, this.lblAddress.Location.Y);
			this.lblModel.Text = DatabaseManager.GetString ("dlg_starter_settings_model");
			this.lblModel.Location = new Point (this.comboBoxModel.Location.X - 6 - this.lblModel.Width, this.lblModel.Location.Y);
			this.lblParamSet.Text = DatabaseManager.GetString ("dlg_starter_settings_param_rev");
			this.lblParamSet.Location = new Point (this.comboBoxPSRevision.Location.X - 6 - this.lblParamSet.Width, this.lblParamSet.Location.Y);
			this.checkBoxOverrideParamRev.Text = DatabaseManager.GetString ("dlg_starter_settings_override_rev");
			// Right-aligns the checkbox with the revision combo's right edge: 198 + 121 - 205 =
			// 114 at designer sizes; the six-wire box below works out the same way, 319 - 139 =
			// 180.
			this.checkBoxOverrideParamRev.Location = new Point (this.comboBoxPSRevision.Location.X + this.comboBoxPSRevision.Width - this.checkBoxOverrideParamRev.Width, this.checkBoxOverrideParamRev.Location.Y);
			this.checkBoxSixWire.Text = DatabaseManager.GetString ("dlg_starter_settings_inside_delta");
			this.checkBoxSixWire.Location = new Point (this.comboBoxPSRevision.Location.X + this.comboBoxPSRevision.Width - this.checkBoxSixWire.Width, this.checkBoxSixWire.Location.Y);
			this.btnApply.Text = DatabaseManager.GetString ("dlg_apply");
			this.btnCancel.Text = DatabaseManager.GetString ("dlg_cancel");
		} 
 

		private Button btnApply; 
		private Button btnCancel; 
		private GroupBox grpBxSettings; 
		private Label lblAddress; 
		private Label lblModel; 
		private Label lblProductSetting; 
		private Label lblProduct; 
		private ComboBox comboBoxModel; 
		private ComboBox comboBoxAddress; 
		private Label lblName; 
		private TextBox txtBxName; 
		private Label lblParamSet; 
		private ComboBox comboBoxPSRevision; 
		private CheckBox checkBoxOverrideParamRev; 
		private CheckBox checkBoxSixWire; 
		private Container components; 
		/// <summary>
		/// Keeps the product so the revision handler can search its parameter sets and Apply can
		/// use its model list.
		/// </summary>
		private ProductRecord selectedProduct; 
		/// <summary>
		/// In parameter mode, the set whose models fill the model combo; it is replaced whenever
		/// another revision is selected.
		/// </summary>
		private ParameterSet primaryPS; 
		private int address; 
		private ModelRecord selectedModel; 
		/// <summary>
		/// Addresses that are already taken; Apply reads this array and needs it to be non-null.
		/// </summary>
		private int[] existingAddresses; 
		/// <summary>
		/// The starter's own address when the dialog opened, which is excluded from the collision
		/// check.
		/// </summary>
		private int OriginalAddress; 
		private string paramSetRevision; 
		/// <summary>
		/// The revision in use when the dialog opened, compared at Apply to detect a change.
		/// </summary>
		private string initialPSRevNum; 
		/// <summary>
		/// Copied from the starter at construction, and picks which model list and which revision
		/// steps Apply uses.
		/// </summary>
		private bool supportsParameters; 
	}
} 
