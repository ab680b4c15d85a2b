/*
 * Dialog that creates or edits a parameter set, in one of three modes chosen by the constructor.
 * The modes are editing an existing set, creating a set for a known product and revision, or
 * picking a product, revision and model and sending the set to starters of a group. In the last
 * mode the selections cascade: product, then revision, then model. Each step refills the next
 * combo box, and the model step rebuilds ParamGroups from the chosen revision. LoadParameterTabs
 * shows one ParameterTab per group, and each tab's change callback writes the edited group back
 * into ParamGroups. The finished set is read through ParameterSetResult, SelectedStarters and
 * AddToAllStarters once DialogResult is OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using WMDatabase;

namespace WinMaster
{
	public class CreateParamSetDialog : Form
	{
		/// <summary>
		/// Returns false when the proposed name may not be used; btnCreate_Click treats false as a
		/// duplicate name.
		/// </summary>
		public delegate bool ValidateNameDelegate(string newName);

		private ComboBox comboBoxPSVersion;
		private Label label1;
		/// <summary>
		/// Invoked by btnCreate_Click for a new name, or for a renamed set in edit mode, so the
		/// owner sets it before showing the dialog in those modes.
		/// </summary>
		public ValidateNameDelegate ValidateName;
		private Button btnAddToAll;
		private Button btnAddtoSelected;
		private Button btnCancel;
		private NumericUpDown numUpDownVersion;
		private NumericUpDown numericUpDown1;
		private GroupBox grpBxStarterModel;
		private Label lblStarter;
		private ComboBox comboBoxModels;
		private ComboBox comboBoxStarters;
		private Label lblModel;
		private GroupBox grpBxParameters;
		private GroupBox grpBxTargetStarters;
		private GroupBox grpBxName;
		private TextBox txtBxName;
		private Label lblName;
		private TabControl tabControlParams;
		private CheckedListBox checkListBxStarters;
		private Button btnCreate;
		private Container components;
		private ParameterDataGrid paramDataGrid;

		private ProductRecord[] ProductRecords;
		private ProductRecord selectedProduct;
		/// <summary>
		/// Working list of groups: tabs edit it through OnGroupChanged, and the create paths hand
		/// this array to the result.
		/// </summary>
		private ParamGroupRecord[] ParamGroups;
		private StarterGroupRecord selectedStarterGroup;
		private ParameterSet paramSetResult;
		private string[] selectedStarterNames;
		private bool addToAll;
		private int productCode;
		/// <summary>
		/// Null means create mode; otherwise it holds the original name, so keeping that name skips
		/// ValidateName.
		/// </summary>
		private string existingName;
		private ParameterSet selectedParamSet;
		private string selectedPSRevision;
		private List<CultureInfo> languageCultures;
		private bool sixWireActive;

		/// <summary>
		/// Edit mode: the tabs work on new ParamGroupRecord objects built from the passed set's
		/// groups, and paramSetResult is prepared up front so btnCreate_Click only renames it and
		/// attaches the groups.
		/// </summary>
		public CreateParamSetDialog(ParameterSet paramSet, bool sixWireFlag)
		{
			InitializeComponent();
			sixWireActive = sixWireFlag;
			// Runs after sixWireActive is set and before the tabs load; it hides the product,
			// model and starter controls this mode does not use.
			ResizeForSingleStarter();
			txtBxName.Text = paramSet.Name;
			existingName = paramSet.Name;
			btnCreate.Text = "&Update Parameter Set";
			Text = "Edit Parameter Set";
			languageCultures = paramSet.LanguageCultures;
			paramSetResult = new ParameterSet(paramSet);
			ParamGroups = new ParamGroupRecord[paramSet.ParameterGroups.Length];
			for (int i = 0; i < paramSet.ParameterGroups.Length; i++)
			{
				ParamGroups[i] = new ParamGroupRecord(paramSet.ParameterGroups[i]);
			}
			LoadParameterTabs();
		}

		/// <summary>
		/// Create mode for one product: btnCreate_Click builds the result from prodCode and
		/// psRevision after ValidateName accepts the name.
		/// </summary>
		public CreateParamSetDialog(ParamGroupRecord[] defaultGroups, List<CultureInfo> langCultures, int prodCode, string psRevision, bool sixWireFlag)
		{
			InitializeComponent();
			sixWireActive = sixWireFlag;
			languageCultures = langCultures;
			selectedPSRevision = psRevision;
			ResizeForSingleStarter();
			existingName = null;
			ParamGroups = new ParamGroupRecord[defaultGroups.Length];
			for (int i = 0; i < defaultGroups.Length; i++)
			{
				ParamGroups[i] = new ParamGroupRecord(defaultGroups[i]);
			}
			productCode = prodCode;
			LoadParameterTabs();
		}

		/// <summary>
		/// Multi-starter mode: only products whose ModelRecords is null are offered, and the create
		/// button is hidden, so the Add buttons are the only way to confirm.
		/// </summary>
		public CreateParamSetDialog(ProductRecord[] Products, StarterGroupRecord selectedGroup)
		{
			InitializeComponent();
			sixWireActive = false;
			selectedStarterGroup = selectedGroup;
			ProductRecords = Products;
			foreach (ProductRecord product in Products)
			{
				if (product.ModelRecords == null)
				{
					comboBoxStarters.Items.Add(product.ProductName);
				}
			}
			btnCreate.Hide();
		}

		public ParameterSet ParameterSetResult
		{
			get { return paramSetResult; }
		}

		public string[] SelectedStarters
		{
			get { return selectedStarterNames; }
		}

		public bool AddToAllStarters
		{
			get { return addToAll; }
		}

		/// <summary>
		/// Shrinks the form by 190 pixels: Cancel moves from (563,589) to (563,399), Create takes
		/// Cancel's new Y at the Add button's X (407,399), and the parameters group moves up to
		/// (12,80).
		/// </summary>
		private void ResizeForSingleStarter()
		{
			grpBxStarterModel.Hide();
			grpBxTargetStarters.Hide();
			btnAddToAll.Hide();
			btnAddtoSelected.Hide();
			Point location = btnCancel.Location;
			location.Y -= 190;
			btnCancel.Location = location;
			location.X = btnAddtoSelected.Location.X;
			btnCreate.Location = location;
			grpBxParameters.Location = grpBxStarterModel.Location;
			grpBxParameters.Text = "2. Edit parameter settings";
			Height -= 190;
		}

		private void InitializeComponent()
		{
			btnAddToAll = new Button();
			btnAddtoSelected = new Button();
			btnCancel = new Button();
			grpBxStarterModel = new GroupBox();
			comboBoxPSVersion = new ComboBox();
			label1 = new Label();
			lblModel = new Label();
			lblStarter = new Label();
			comboBoxModels = new ComboBox();
			comboBoxStarters = new ComboBox();
			grpBxParameters = new GroupBox();
			tabControlParams = new TabControl();
			grpBxTargetStarters = new GroupBox();
			checkListBxStarters = new CheckedListBox();
			grpBxName = new GroupBox();
			lblName = new Label();
			txtBxName = new TextBox();
			btnCreate = new Button();
			grpBxStarterModel.SuspendLayout();
			grpBxParameters.SuspendLayout();
			grpBxTargetStarters.SuspendLayout();
			grpBxName.SuspendLayout();
			SuspendLayout();
			// btnAddToAll
			btnAddToAll.Location = new Point(251, 589);
			btnAddToAll.Name = "btnAddToAll";
			btnAddToAll.Size = new Size(150, 23);
			btnAddToAll.TabIndex = 0;
			btnAddToAll.Text = "&Add to all Starters";
			btnAddToAll.UseVisualStyleBackColor = true;
			btnAddToAll.Click += new EventHandler(btnAddToAll_Click);
			// btnAddtoSelected
			btnAddtoSelected.Location = new Point(407, 589);
			btnAddtoSelected.Name = "btnAddtoSelected";
			btnAddtoSelected.Size = new Size(150, 23);
			btnAddtoSelected.TabIndex = 1;
			btnAddtoSelected.Text = "Add to &Selected Starters";
			btnAddtoSelected.UseVisualStyleBackColor = true;
			btnAddtoSelected.Click += new EventHandler(btnAddtoSelected_Click);
			// btnCancel
			btnCancel.Location = new Point(563, 589);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 2;
			btnCancel.Text = "&Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new EventHandler(btnCancel_Click);
			// grpBxStarterModel
			grpBxStarterModel.Controls.Add(comboBoxPSVersion);
			grpBxStarterModel.Controls.Add(label1);
			grpBxStarterModel.Controls.Add(lblModel);
			grpBxStarterModel.Controls.Add(lblStarter);
			grpBxStarterModel.Controls.Add(comboBoxModels);
			grpBxStarterModel.Controls.Add(comboBoxStarters);
			grpBxStarterModel.Location = new Point(12, 80);
			grpBxStarterModel.Name = "grpBxStarterModel";
			grpBxStarterModel.Size = new Size(630, 58);
			grpBxStarterModel.TabIndex = 3;
			grpBxStarterModel.TabStop = false;
			grpBxStarterModel.Text = "2. Select starter parameters revision and model";
			// comboBoxPSVersion
			comboBoxPSVersion.FormattingEnabled = true;
			comboBoxPSVersion.Location = new Point(320, 26);
			comboBoxPSVersion.Name = "comboBoxPSVersion";
			comboBoxPSVersion.Size = new Size(110, 21);
			comboBoxPSVersion.TabIndex = 5;
			comboBoxPSVersion.SelectedIndexChanged += new EventHandler(comboBoxPSVersion_SelectedIndexChanged);
			// label1
			label1.AutoSize = true;
			label1.Location = new Point(195, 29);
			label1.Name = "label1";
			label1.Size = new Size(107, 13);
			label1.TabIndex = 4;
			label1.Text = "Parameters Revision:";
			// lblModel
			lblModel.AutoSize = true;
			lblModel.Location = new Point(443, 30);
			lblModel.Name = "lblModel";
			lblModel.Size = new Size(39, 13);
			lblModel.TabIndex = 3;
			lblModel.Text = "Model:";
			// lblStarter
			lblStarter.AutoSize = true;
			lblStarter.Location = new Point(8, 28);
			lblStarter.Name = "lblStarter";
			lblStarter.Size = new Size(41, 13);
			lblStarter.TabIndex = 2;
			lblStarter.Text = "Starter:";
			// comboBoxModels
			comboBoxModels.FormattingEnabled = true;
			comboBoxModels.Location = new Point(487, 26);
			comboBoxModels.Name = "comboBoxModels";
			comboBoxModels.Size = new Size(130, 21);
			comboBoxModels.TabIndex = 1;
			comboBoxModels.SelectedIndexChanged += new EventHandler(comboBoxModels_SelectedIndexChanged);
			// comboBoxStarters
			comboBoxStarters.FormattingEnabled = true;
			comboBoxStarters.Location = new Point(53, 25);
			comboBoxStarters.Name = "comboBoxStarters";
			comboBoxStarters.Size = new Size(130, 21);
			comboBoxStarters.TabIndex = 0;
			comboBoxStarters.SelectedIndexChanged += new EventHandler(comboBoxStarters_SelectedIndexChanged);
			// grpBxParameters
			grpBxParameters.Controls.Add(tabControlParams);
			grpBxParameters.Location = new Point(12, 148);
			grpBxParameters.Name = "grpBxParameters";
			grpBxParameters.Size = new Size(630, 297);
			grpBxParameters.TabIndex = 4;
			grpBxParameters.TabStop = false;
			grpBxParameters.Text = "3. Edit parameter settings";
			// tabControlParams
			tabControlParams.Location = new Point(6, 19);
			tabControlParams.Multiline = true;
			tabControlParams.Name = "tabControlParams";
			tabControlParams.SelectedIndex = 0;
			tabControlParams.Size = new Size(620, 268);
			tabControlParams.TabIndex = 0;
			// grpBxTargetStarters
			grpBxTargetStarters.Controls.Add(checkListBxStarters);
			grpBxTargetStarters.Location = new Point(12, 451);
			grpBxTargetStarters.Name = "grpBxTargetStarters";
			grpBxTargetStarters.Size = new Size(630, 120);
			grpBxTargetStarters.TabIndex = 5;
			grpBxTargetStarters.TabStop = false;
			grpBxTargetStarters.Text = "4. Select starters to receive parameter set (Only starters that match the selected product and parameters revision are displayed)";
			// checkListBxStarters
			checkListBxStarters.CheckOnClick = true;
			checkListBxStarters.FormattingEnabled = true;
			checkListBxStarters.Location = new Point(6, 20);
			checkListBxStarters.Name = "checkListBxStarters";
			checkListBxStarters.Size = new Size(618, 94);
			checkListBxStarters.TabIndex = 0;
			// grpBxName
			grpBxName.Controls.Add(lblName);
			grpBxName.Controls.Add(txtBxName);
			grpBxName.Location = new Point(12, 12);
			grpBxName.Name = "grpBxName";
			grpBxName.Size = new Size(630, 58);
			grpBxName.TabIndex = 6;
			grpBxName.TabStop = false;
			grpBxName.Text = "1. Enter parameter set name";
			// lblName
			lblName.AutoSize = true;
			lblName.Location = new Point(16, 29);
			lblName.Name = "lblName";
			lblName.Size = new Size(38, 13);
			lblName.TabIndex = 1;
			lblName.Text = "Name:";
			// txtBxName
			txtBxName.Location = new Point(60, 26);
			txtBxName.Name = "txtBxName";
			txtBxName.Size = new Size(207, 20);
			txtBxName.TabIndex = 0;
			txtBxName.TextChanged += new EventHandler(txtBxName_TextChanged);
			// btnCreate
			btnCreate.Location = new Point(95, 589);
			btnCreate.Name = "btnCreate";
			btnCreate.Size = new Size(150, 23);
			btnCreate.TabIndex = 7;
			btnCreate.Text = "Create &Parameter Set";
			btnCreate.UseVisualStyleBackColor = true;
			btnCreate.Click += new EventHandler(btnCreate_Click);
			// CreateParamSetDialog
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(654, 628);
			Controls.Add(btnCreate);
			Controls.Add(grpBxName);
			Controls.Add(grpBxTargetStarters);
			Controls.Add(grpBxParameters);
			Controls.Add(grpBxStarterModel);
			Controls.Add(btnCancel);
			Controls.Add(btnAddtoSelected);
			Controls.Add(btnAddToAll);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CreateParamSetDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Create Parameter Set";
			grpBxStarterModel.ResumeLayout(false);
			grpBxStarterModel.PerformLayout();
			grpBxParameters.ResumeLayout(false);
			grpBxTargetStarters.ResumeLayout(false);
			grpBxName.ResumeLayout(false);
			grpBxName.PerformLayout();
			ResumeLayout(false);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Lists every revision of the chosen product and selects the last. Setting SelectedIndex
		/// fires comboBoxPSVersion_SelectedIndexChanged, which fills the models and the matching
		/// starters.
		/// </summary>
		private void comboBoxStarters_SelectedIndexChanged(object sender, EventArgs e)
		{
			selectedProduct = GetSelectedProduct();
			comboBoxPSVersion.Items.Clear();
			int count = selectedProduct.ParameterSets.Count;
			for (int i = 0; i < count; i++)
			{
				comboBoxPSVersion.Items.Add(selectedProduct.ParameterSets[i].VersionNumberStr);
				if (i == count - 1)
				{
					selectedParamSet = selectedProduct.ParameterSets[i];
				}
			}
			comboBoxPSVersion.SelectedIndex = comboBoxPSVersion.Items.Count - 1;
		}

		/// <summary>
		/// Takes the last model with the chosen name and the last revision whose version string
		/// matches. It then rebuilds ParamGroups from a new ParameterSet made from that revision.
		/// FLC parameters take the model's default, setting, limits, decimal places and multiplier:
		/// with FLCIndexList {2,5}, parameters 2 and 5 of that group get the model values.
		/// </summary>
		private void comboBoxModels_SelectedIndexChanged(object sender, EventArgs e)
		{
			ModelRecord selectedModel = null;
			string modelName = comboBoxModels.SelectedItem.ToString();
			foreach (ModelRecord model in selectedParamSet.ModelRecords)
			{
				if (model.ModelName == modelName)
				{
					selectedModel = model;
				}
			}

			ParamGroups = new ParamGroupRecord[0];
			ParameterSet revisionSet = null;
			foreach (ParameterSet paramSet in selectedProduct.ParameterSets)
			{
				if (paramSet.VersionNumberStr == GetSelectedPSRevision())
				{
					revisionSet = new ParameterSet(paramSet);
				}
			}

			foreach (ParamGroupRecord group in revisionSet.ParameterGroups)
			{
				if (group.ContainsFLC)
				{
					foreach (int index in group.FLCIndexList)
					{
						group.ParameterList[index].Default = selectedModel.DefaultFLC;
						group.ParameterList[index].Setting = selectedModel.DefaultFLC;
						group.ParameterList[index].Maximum = selectedModel.MaxFLC;
						group.ParameterList[index].Minimum = selectedModel.MinFLC;
						group.ParameterList[index].DisplayDP = selectedModel.DecimalPlaces;
						group.ParameterList[index].Multiplier = selectedModel.Multiplier;
					}
				}
				// Grows the array by one per group, so n groups take n resizes, starting from the
				// empty array set above.
				Array.Resize(ref ParamGroups, ParamGroups.Length + 1);
				ParamGroups[ParamGroups.Length - 1] = new ParamGroupRecord(group);
			}
			// Tabs use the revision's cultures to choose the display language.
			languageCultures = revisionSet.LanguageCultures;
			LoadParameterTabs();
		}

		/// <summary>
		/// Rebuilds every tab from ParamGroups, so edits made in earlier tabs are dropped whenever
		/// the groups are replaced.
		/// </summary>
		private void LoadParameterTabs()
		{
			tabControlParams.TabPages.Clear();
			// Pages are 10 pixels narrower and 70 shorter than the control: 620x268 gives 610x198.
			Size tabSize = new Size(tabControlParams.Width - 10, tabControlParams.Height - 70);
			foreach (ParamGroupRecord group in ParamGroups)
			{
				int languageIndex = 0;
				foreach (CultureInfo culture in languageCultures)
				{
					// Compares by reference, so only the same CultureInfo instance counts as an
					// exact match.
					if ((object)culture == (object)Thread.CurrentThread.CurrentUICulture)
					{
						languageIndex = languageCultures.IndexOf(culture);
					}
				}
				// Index 0 also means no match, so the two-letter pass runs even after an exact
				// match at position 0, and the last culture with the same language code wins. With
				// [en-GB, en-US] that gives 1.
				if (languageIndex == 0)
				{
					foreach (CultureInfo culture in languageCultures)
					{
						if (culture.TwoLetterISOLanguageName == Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
						{
							languageIndex = languageCultures.IndexOf(culture);
						}
					}
				}
				ParameterTab tab = new ParameterTab(group, tabSize, languageIndex, sixWireActive);
				tab.groupChangedDelegate += new ParameterTab.GroupChangedDelegate(OnGroupChanged);
				tabControlParams.TabPages.Add(tab);
			}
		}

		/// <summary>
		/// Swaps in the edited group by GroupName; every entry with that name is replaced.
		/// </summary>
		private void OnGroupChanged(ParamGroupRecord ParamGroup)
		{
			for (int i = 0; i < ParamGroups.Length; i++)
			{
				if (ParamGroups[i].GroupName == ParamGroup.GroupName)
				{
					ParamGroups[i] = ParamGroup;
				}
			}
		}

		/// <summary>
		/// Names are collected before CreateParamSet runs, and the dialog stays open if creation
		/// fails.
		/// </summary>
		private void btnAddtoSelected_Click(object sender, EventArgs e)
		{
			if (checkListBxStarters.CheckedItems.Count == 0)
			{
				WinMasterMessage.ShowWarning("Please select at least one starter to recieve the parameter set.");
				return;
			}
			selectedStarterNames = new string[checkListBxStarters.CheckedItems.Count];
			for (int i = 0; i < checkListBxStarters.CheckedItems.Count; i++)
			{
				selectedStarterNames[i] = checkListBxStarters.CheckedItems[i].ToString();
			}
			if (CreateParamSet())
			{
				addToAll = false;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void btnAddToAll_Click(object sender, EventArgs e)
		{
			if (CreateParamSet())
			{
				addToAll = true;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Resets paramSetResult, so a failed attempt leaves it null. The name must be non-empty
		/// and a product chosen; ValidateName is not consulted here. Model records are rebuilt from
		/// the revision whose version string matches, and ParamGroups is attached as is.
		/// </summary>
		private bool CreateParamSet()
		{
			paramSetResult = null;
			bool created = true;
			if (txtBxName.Text.Length == 0)
			{
				created = false;
				WinMasterMessage.ShowWarning("Please enter a parameter set name.");
			}
			else if (comboBoxStarters.SelectedItem == null)
			{
				created = false;
				WinMasterMessage.ShowWarning("Please select a starter.");
			}
			else
			{
				paramSetResult = new ParameterSet(txtBxName.Text, selectedProduct.ProductCode);
				paramSetResult.LanguageCultures = languageCultures;
				paramSetResult.VersionNumberStr = GetSelectedPSRevision();
				ProductRecord product = GetSelectedProduct();
				ParameterSet revisionSet = null;
				foreach (ParameterSet paramSet in product.ParameterSets)
				{
					if (paramSet.VersionNumberStr == paramSetResult.VersionNumberStr)
					{
						revisionSet = paramSet;
					}
				}
				paramSetResult.ModelRecords = new ModelRecord[revisionSet.ModelRecords.Length];
				for (int i = 0; i < revisionSet.ModelRecords.Length; i++)
				{
					paramSetResult.ModelRecords[i] = new ModelRecord(revisionSet.ModelRecords[i]);
				}
				paramSetResult.ParameterGroups = ParamGroups;
				paramSetResult.PrimaryParamSet = false;
			}
			return created;
		}

		/// <summary>
		/// Checks a non-empty name first. In edit mode ValidateName runs only if the name changed;
		/// in create mode it always runs, and a new set is made only when the name passes.
		/// </summary>
		private void btnCreate_Click(object sender, EventArgs e)
		{
			if (txtBxName.Text.Length == 0)
			{
				WinMasterMessage.ShowWarning("Please enter a parameter set name.");
				return;
			}

			bool nameValid = true;
			if (existingName != null)
			{
				if (txtBxName.Text != existingName)
				{
					nameValid = ValidateName(txtBxName.Text);
				}
			}
			else
			{
				nameValid = ValidateName(txtBxName.Text);
				if (nameValid)
				{
					paramSetResult = new ParameterSet(txtBxName.Text, productCode);
					paramSetResult.LanguageCultures = languageCultures;
					paramSetResult.VersionNumberStr = selectedPSRevision;
				}
			}

			if (nameValid)
			{
				// Applied in both modes, so a renamed edit takes the new name.
				paramSetResult.Name = txtBxName.Text;
				paramSetResult.ParameterGroups = ParamGroups;
				paramSetResult.PrimaryParamSet = false;
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				WinMasterMessage.ShowWarning("The parameter set name '" + txtBxName.Text + "' is already used. Please enter a unique parameter set name.");
			}
		}

		private void txtBxName_TextChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Ignores changes made before a product is chosen. The revision is looked up by index,
		/// which relies on the combo box having been filled in ParameterSets order.
		/// </summary>
		private void comboBoxPSVersion_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBoxStarters.SelectedItem == null)
			{
				return;
			}
			selectedParamSet = selectedProduct.ParameterSets[comboBoxPSVersion.SelectedIndex];
			comboBoxModels.Items.Clear();
			foreach (ModelRecord model in selectedParamSet.ModelRecords)
			{
				comboBoxModels.Items.Add(model.ModelName);
			}
			// Fires comboBoxModels_SelectedIndexChanged, which rebuilds ParamGroups and the tabs
			// for the first model.
			comboBoxModels.SelectedIndex = 0;
			checkListBxStarters.Items.Clear();
			string revision = GetSelectedPSRevision();
			// Offers only starters whose product code and parameter-set version both match the
			// current choice.
			foreach (StarterRecord starter in selectedStarterGroup.Starters)
			{
				if (starter.ProductTypeCode == selectedProduct.ProductCode && starter.StarterParamSetVer == revision)
				{
					checkListBxStarters.Items.Add(starter.StarterName);
				}
			}
		}

		/// <summary>
		/// Returns the last product whose name matches the chosen text, or null when none does.
		/// </summary>
		private ProductRecord GetSelectedProduct()
		{
			ProductRecord result = null;
			string productName = comboBoxStarters.SelectedItem.ToString();
			foreach (ProductRecord product in ProductRecords)
			{
				if (product.ProductName == productName)
				{
					result = product;
				}
			}
			return result;
		}

		/// <summary>
		/// Uses the combo box text, which matches the VersionNumberStr it was filled from.
		/// </summary>
		private string GetSelectedPSRevision()
		{
			return comboBoxPSVersion.Items[comboBoxPSVersion.SelectedIndex].ToString();
		}

		/// <summary>
		/// Disposes the components container when disposing, then lets the base form release its
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
