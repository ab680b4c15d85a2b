/*
 * Lets the user choose destination starters for a copy of a parameter set, and reports the choice
 * back as list positions. The constructor fills the group combo and source details, then lists
 * every compatible starter. The two radio buttons switch between all groups and a single group,
 * and either way the list is rebuilt from starterGroups through ShowStartersForGroup. After Copy
 * closes the dialog with OK, the caller reads CheckedIndices and passes each one to
 * GetCheckedStarterName and GetCheckedGroupName.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using WMComms;
using WMDatabase;

namespace WinMaster
{
	public class ParamCopyDialog : System.Windows.Forms.Form
	{
		private ParameterSet sourceParamSet;
		private System.Collections.ArrayList starterGroups;
		/// <summary>
		/// Runs parallel to checkedListBoxStarters.Items: entry i is the group of the starter shown
		/// at item i, because both are appended together in ShowStartersForGroup.
		/// </summary>
		private System.Collections.ArrayList listBoxGroupNames;
		/// <summary>
		/// Stays null until Copy succeeds, so it is only meaningful when the dialog returned OK.
		/// </summary>
		private int[] checkedIndices;
		private string sourceGroupName;
		private string sourceStarterName;
		private System.Windows.Forms.Label lblMssg;
		private System.Windows.Forms.Button btnAll;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Label lblPSRevision;
		private System.Windows.Forms.GroupBox grpBxDestinationStarters;
		private System.Windows.Forms.CheckedListBox checkedListBoxStarters;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.RadioButton radioBtnSelectGroup;
		private System.Windows.Forms.RadioButton radioBtnShowAll;
		private System.Windows.Forms.GroupBox groupBoxDetails;
		private System.Windows.Forms.ComboBox comboBoxGroup;
		private System.Windows.Forms.Label lblNameText;
		private System.Windows.Forms.Label lblProductText;
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ParamCopyDialog(ParameterSet ps, ArrayList starterGroupsRecords, string productName, string sourceGroup, string sourceStarter)
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			this.sourceParamSet = ps;
			this.starterGroups = starterGroupsRecords;
			this.sourceGroupName = sourceGroup;
			this.sourceStarterName = sourceStarter;

			foreach (StarterGroupRecord sgr in starterGroupsRecords)
				this.comboBoxGroup.Items.Add(sgr.GroupName);

			this.lblNameText.Text = ps.Name;
			this.lblProductText.Text = productName;
			this.lblPSRevision.Text = "Parameters revision: " + ps.VersionNumberStr;

			// radioBtnSelectGroup stays unchecked, so its CheckedChanged handler does not run
			// here; the initial list is filled by the explicit call below.
			this.radioBtnShowAll.Checked = true;
			this.comboBoxGroup.Enabled = false;
			ShowAllStarters();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.grpBxDestinationStarters = new System.Windows.Forms.GroupBox();
			this.lblMssg = new System.Windows.Forms.Label();
			this.btnAll = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.comboBoxGroup = new System.Windows.Forms.ComboBox();
			this.radioBtnSelectGroup = new System.Windows.Forms.RadioButton();
			this.radioBtnShowAll = new System.Windows.Forms.RadioButton();
			this.checkedListBoxStarters = new System.Windows.Forms.CheckedListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.groupBoxDetails = new System.Windows.Forms.GroupBox();
			this.lblPSRevision = new System.Windows.Forms.Label();
			this.lblNameText = new System.Windows.Forms.Label();
			this.lblProductText = new System.Windows.Forms.Label();
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.grpBxDestinationStarters.SuspendLayout();
			this.groupBoxDetails.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpBxDestinationStarters
			// 
			this.grpBxDestinationStarters.Controls.Add(this.lblMssg);
			this.grpBxDestinationStarters.Controls.Add(this.btnAll);
			this.grpBxDestinationStarters.Controls.Add(this.btnClear);
			this.grpBxDestinationStarters.Controls.Add(this.comboBoxGroup);
			this.grpBxDestinationStarters.Controls.Add(this.radioBtnSelectGroup);
			this.grpBxDestinationStarters.Controls.Add(this.radioBtnShowAll);
			this.grpBxDestinationStarters.Controls.Add(this.checkedListBoxStarters);
			this.grpBxDestinationStarters.Location = new System.Drawing.Point(12, 88);
			this.grpBxDestinationStarters.Name = "grpBxDestinationStarters";
			this.grpBxDestinationStarters.Size = new System.Drawing.Size(370, 280);
			this.grpBxDestinationStarters.TabIndex = 0;
			this.grpBxDestinationStarters.TabStop = false;
			this.grpBxDestinationStarters.Text = "Select Destination Starter(s)";
			// 
			// lblMssg
			// 
			this.lblMssg.AutoSize = true;
			this.lblMssg.Location = new System.Drawing.Point(5, 20);
			this.lblMssg.Name = "lblMssg";
			this.lblMssg.Size = new System.Drawing.Size(346, 13);
			this.lblMssg.TabIndex = 6;
			this.lblMssg.Text = "Compatible starters must match the product type and parameters revision.";
			// 
			// btnAll
			// 
			this.btnAll.Location = new System.Drawing.Point(15, 247);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(90, 23);
			this.btnAll.TabIndex = 5;
			this.btnAll.Text = "Select &All";
			this.btnAll.UseVisualStyleBackColor = true;
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			// 
			// btnClear
			// 
			this.btnClear.Location = new System.Drawing.Point(111, 247);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(90, 23);
			this.btnClear.TabIndex = 4;
			this.btnClear.Text = "C&lear All";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// comboBoxGroup
			// 
			this.comboBoxGroup.FormattingEnabled = true;
			this.comboBoxGroup.Location = new System.Drawing.Point(15, 85);
			this.comboBoxGroup.Name = "comboBoxGroup";
			this.comboBoxGroup.Size = new System.Drawing.Size(231, 21);
			this.comboBoxGroup.TabIndex = 3;
			this.comboBoxGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroup_SelectedIndexChanged);
			// 
			// radioBtnSelectGroup
			// 
			this.radioBtnSelectGroup.AutoSize = true;
			this.radioBtnSelectGroup.Location = new System.Drawing.Point(15, 61);
			this.radioBtnSelectGroup.Name = "radioBtnSelectGroup";
			this.radioBtnSelectGroup.Size = new System.Drawing.Size(231, 17);
			this.radioBtnSelectGroup.TabIndex = 2;
			this.radioBtnSelectGroup.TabStop = true;
			this.radioBtnSelectGroup.Text = "Show compatible starters for selected group";
			this.radioBtnSelectGroup.UseVisualStyleBackColor = true;
			this.radioBtnSelectGroup.CheckedChanged += new System.EventHandler(this.radioBtnSelectGroup_CheckedChanged);
			// 
			// radioBtnShowAll
			// 
			this.radioBtnShowAll.AutoSize = true;
			this.radioBtnShowAll.Location = new System.Drawing.Point(15, 40);
			this.radioBtnShowAll.Name = "radioBtnShowAll";
			this.radioBtnShowAll.Size = new System.Drawing.Size(156, 17);
			this.radioBtnShowAll.TabIndex = 1;
			this.radioBtnShowAll.TabStop = true;
			this.radioBtnShowAll.Text = "Show all compatible starters";
			this.radioBtnShowAll.UseVisualStyleBackColor = true;
			// 
			// checkedListBoxStarters
			// 
			this.checkedListBoxStarters.CheckOnClick = true;
			this.checkedListBoxStarters.FormattingEnabled = true;
			this.checkedListBoxStarters.Location = new System.Drawing.Point(15, 114);
			this.checkedListBoxStarters.Name = "checkedListBoxStarters";
			this.checkedListBoxStarters.Size = new System.Drawing.Size(340, 124);
			this.checkedListBoxStarters.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(292, 377);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnCopy
			// 
			this.btnCopy.Location = new System.Drawing.Point(140, 377);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(146, 23);
			this.btnCopy.TabIndex = 2;
			this.btnCopy.Text = "Copy to &Selected Starters";
			this.btnCopy.UseVisualStyleBackColor = true;
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// groupBoxDetails
			// 
			this.groupBoxDetails.Controls.Add(this.lblPSRevision);
			this.groupBoxDetails.Controls.Add(this.lblNameText);
			this.groupBoxDetails.Controls.Add(this.lblProductText);
			this.groupBoxDetails.Controls.Add(this.lblProduct);
			this.groupBoxDetails.Controls.Add(this.lblName);
			this.groupBoxDetails.Location = new System.Drawing.Point(12, 6);
			this.groupBoxDetails.Name = "groupBoxDetails";
			this.groupBoxDetails.Size = new System.Drawing.Size(370, 76);
			this.groupBoxDetails.TabIndex = 3;
			this.groupBoxDetails.TabStop = false;
			this.groupBoxDetails.Text = "Source Parameter Set Details";
			// 
			// lblPSRevision
			// 
			this.lblPSRevision.AutoSize = true;
			this.lblPSRevision.Location = new System.Drawing.Point(204, 50);
			this.lblPSRevision.Name = "lblPSRevision";
			this.lblPSRevision.Size = new System.Drawing.Size(102, 13);
			this.lblPSRevision.TabIndex = 4;
			this.lblPSRevision.Text = "Parameters Revision:";
			// 
			// lblNameText
			// 
			this.lblNameText.AutoSize = true;
			this.lblNameText.Location = new System.Drawing.Point(65, 26);
			this.lblNameText.Name = "lblNameText";
			this.lblNameText.Size = new System.Drawing.Size(83, 13);
			this.lblNameText.TabIndex = 3;
			this.lblNameText.Text = "Parameter Set 1";
			// 
			// lblProductText
			// 
			this.lblProductText.AutoSize = true;
			this.lblProductText.Location = new System.Drawing.Point(65, 50);
			this.lblProductText.Name = "lblProductText";
			this.lblProductText.Size = new System.Drawing.Size(37, 13);
			this.lblProductText.TabIndex = 2;
			this.lblProductText.Text = "GM3K";
			// 
			// lblProduct
			// 
			this.lblProduct.AutoSize = true;
			this.lblProduct.Location = new System.Drawing.Point(12, 50);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(47, 13);
			this.lblProduct.TabIndex = 1;
			this.lblProduct.Text = "Product:";
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(12, 26);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(38, 13);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name:";
			// 
			// ParamCopyDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(394, 408);
			this.Controls.Add(this.groupBoxDetails);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpBxDestinationStarters);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParamCopyDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Parameter Set Copy";
			this.grpBxDestinationStarters.ResumeLayout(false);
			this.grpBxDestinationStarters.PerformLayout();
			this.groupBoxDetails.ResumeLayout(false);
			this.groupBoxDetails.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public int[] CheckedIndices
		{
			get { return this.checkedIndices; }
		}
		
		#region Added Event Handler methods

		private void radioBtnSelectGroup_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.radioBtnSelectGroup.Checked == true) 
			{
				this.comboBoxGroup.Enabled = true;
				// Going through -1 makes SelectedIndexChanged fire even when index 0 was already
				// selected, so the list is always rebuilt for the first group.
				this.comboBoxGroup.SelectedIndex = -1;
				this.comboBoxGroup.SelectedIndex = 0;
			}
			else
			{
				this.comboBoxGroup.Enabled = false;
				// ShowAllStarters resets the group names but not the list items, so the items must
				// be cleared first to keep the two lists aligned.
				this.checkedListBoxStarters.Items.Clear();
				ShowAllStarters();
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#endregion
		
		#region Custom methods

		private void ShowAllStarters()
		{
			// The list box is not cleared here, so callers must have emptied it beforehand.
			if (this.listBoxGroupNames == null) 
				this.listBoxGroupNames = new ArrayList();
			else 
				this.listBoxGroupNames.Clear();

			foreach (StarterGroupRecord sgr in this.starterGroups)
				ShowStartersForGroup(sgr);
		}


		private void ShowStartersForGroup(StarterGroupRecord sgr)
		{
			foreach (StarterRecord star in sgr.Starters)
			{
				// A starter is compatible only if both its product type code and its parameter set
				// version string equal the source set's.
				if (star.ProductTypeCode == sourceParamSet.ProductTypeCode
					&& star.StarterParamSetVer == sourceParamSet.VersionNumberStr)
				{
					// Only the source starter itself is skipped; a starter with the same name in
					// another group is still listed, e.g. source "A"/"S1" hides "A"/"S1" but shows
					// "B"/"S1".
					if (this.sourceGroupName != sgr.GroupName
						|| this.sourceStarterName != star.StarterName)
					{
						this.listBoxGroupNames.Add(sgr.GroupName);
						this.checkedListBoxStarters.Items.Add(star.StarterName);
					}
				}
			}
		}

		private void btnAll_Click(object sender, System.EventArgs e)
		{
			for (int i=0; i<this.checkedListBoxStarters.Items.Count; i++)
				this.checkedListBoxStarters.SetItemChecked(i, true);
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			for (int i=0; i<this.checkedListBoxStarters.Items.Count; i++)
				this.checkedListBoxStarters.SetItemChecked(i, false);
		}

		private void comboBoxGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.comboBoxGroup.SelectedIndex >= 0)
			{
				string selGroupName = this.comboBoxGroup.SelectedItem.ToString();
				this.checkedListBoxStarters.Items.Clear();

				if (this.listBoxGroupNames == null) 
					this.listBoxGroupNames = new ArrayList();
				else 
					this.listBoxGroupNames.Clear();

				foreach (StarterGroupRecord sgr in this.starterGroups)
				{
					// Every group carrying the selected name is shown, so duplicate group names
					// add their starters together.
					if (sgr.GroupName == selGroupName)
						ShowStartersForGroup(sgr);
				}
			}
		}

		public string GetCheckedStarterName(int index)
		{
			string starName = null;
			// An index past the end yields null rather than throwing.
			if (index < this.checkedListBoxStarters.Items.Count)
			{
				starName = this.checkedListBoxStarters.Items[index].ToString();
			}
			return starName;
		}

		public string GetCheckedGroupName(int index)
		{
			string groupName = null;
			if (index < this.listBoxGroupNames.Count)
			{
				groupName = (string)this.listBoxGroupNames[index];
			}
			return groupName;
		}

		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			if (this.checkedListBoxStarters.CheckedItems.Count == 0)
			{
				WinMasterMessage.ShowWarning("Please select at least one destination starter.");
			}
			else
			{
				// Each stored value is a position in the current list, valid for both
				// GetCheckedStarterName and GetCheckedGroupName because the lists are aligned.
				this.checkedIndices = new int[this.checkedListBoxStarters.CheckedItems.Count];
				for (int i=0; i<this.checkedListBoxStarters.CheckedItems.Count; i++)
				{
					this.checkedIndices[i] = this.checkedListBoxStarters.CheckedIndices[i];
				}
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			
		}
		#endregion
	}
}
