/*
 * Shows a modal WinForms dialog that collects a name for a new starter group and, optionally, a
 * grid of starters, each with a name, a network address from 1 to 99, a product, a parameter
 * revision and a model. The constructor fills the address and product dropdowns from the supplied
 * ProductRecord array and sets up the grid. Picking a product or revision in a row refills that
 * row's revision and model dropdowns from the matching ProductRecord, ParameterSet and ModelRecord
 * data. Pressing Create checks the group name through the caller-supplied ValidateGroupName
 * delegate. When manual entry is chosen, it then checks that rows are filled and that names and
 * addresses are unique before building StarterRecord objects. The caller reads GroupName,
 * UserStarters and Starters once the dialog returns DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WMDatabase;

namespace WinMaster
{
    public class CreateStarterGroupDialog : System.Windows.Forms.Form
    {        
        #region Delegates
        /// <summary>
        /// The owner assigns this before the user can press Create. CheckGroupName invokes it
        /// directly with the trimmed group name, and a false result keeps the dialog open. If it is
        /// unassigned, a non-empty name makes the call throw a NullReferenceException.
        /// </summary>
        public ValidateGroupNameDelegate ValidateGroupName;

        public delegate bool ValidateGroupNameDelegate(string groupName);
        #endregion
               
        #region Class Fields
        /// <summary>
        /// The product array passed to the constructor. Its order matches ProductNames, so an index
        /// in the product dropdown selects the same product in both arrays.
        /// </summary>
        ProductRecord[] ProductRecords;

        /// <summary>
        /// Product names in constructor order, bound as the Product column's list. ProductSelected
        /// maps a combo's SelectedIndex back into this array to find the ProductRecord.
        /// </summary>
        String[] ProductNames;

        DataGridViewTextBoxColumn colName;
        DataGridViewComboBoxColumn colAddress;
        DataGridViewComboBoxColumn colProduct;
        DataGridViewComboBoxColumn colPSRevision;
        DataGridViewComboBoxColumn colModel;
        /// <summary>
        /// Stays null until CreateStarterRecords runs, which happens only on a valid Create with
        /// manual entry selected. The Starters property returns it as is.
        /// </summary>
        StarterRecord[] StarterRecords;

        private System.Windows.Forms.GroupBox grpBxGroupName;
        private System.Windows.Forms.GroupBox grpBxSetupOptions;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtBxGrpName;
        private System.Windows.Forms.Label lblGrpName;
        private System.Windows.Forms.RadioButton radBtnManualEnter;
        private System.Windows.Forms.RadioButton radBtnEmptyGrp;
        private System.Windows.Forms.CheckBox chkBxEnableStarters;
        private System.Windows.Forms.DataGridView dataGridViewStarters;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.ComponentModel.Container components;
        private NumOnlyColumn numOnlyCol;

        #endregion

        #region Constructor
        public CreateStarterGroupDialog(ProductRecord[] Products)
        {
            // Becomes true only after every setup step succeeds. If any step throws, the finally
            // block disposes the half-built form while the exception still propagates to the
            // caller.
            bool constructed = false;
            try
            {
                InitializeComponent();

                ProductNames = new String[0];

                // Slot i-1 holds the text of i, so addressList[0] is "1" and addressList[98] is
                // "99". CreateStarterRecords later parses the chosen text back to an int.
                String[] addressList = new String[99];
                colAddress.DataSource = addressList;

                for (int i = 1; i <= 99; i++)
                {
                    addressList[i - 1] = i.ToString();
                }

                // ProductNames grows by one per product, so three products give three names in the
                // same order as Products.
                for (int i = 0; i < Products.Length; i++)
                {
                    ProductRecord tmp = Products[i];
                    Array.Resize(ref ProductNames, ProductNames.Length + 1);
                    ProductNames[ProductNames.Length - 1] = tmp.ProductName;
                }
                colProduct.DataSource = ProductNames;

                // Removing and reinserting the column puts the name column at index 0.
                // ValidateStarterRows and CreateStarterRecords depend on this, because they read
                // row.Cells[0] as the starter name.
                dataGridViewStarters.Columns.Remove(this.colName);
                dataGridViewStarters.Columns.Insert(0, this.colName);
                // Hooks every editing control the grid shows, so combo cells get the
                // SelectedIndexChanged and LostFocus handlers that drive the dependent dropdowns.
                dataGridViewStarters.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(ParamDataGrid_EditingControlShowing);

                // With header visual styles off, the header ForeColor set in
                // radBtnManualEnter_CheckedChanged is actually drawn.
                dataGridViewStarters.EnableHeadersVisualStyles = false;
                
                // Both buttons sit in the same group box, so checking the second one unchecks the
                // first. radBtnManualEnter_CheckedChanged therefore runs on both changes. The
                // result is a disabled grid with grey headers and the empty-group option selected.
                radBtnManualEnter.Checked = true;
                radBtnEmptyGrp.Checked = true;             

                ProductRecords = Products;

                this.colName.MaxInputLength = 40;
                this.txtBxGrpName.MaxLength = 40;

                // LoadText replaces the designer text with strings from DatabaseManager and
                // realigns the group name label to the new label width.
                LoadText();
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    base.Dispose(true);
                }
            }
        }
        #endregion
        
        #region Interface Methods
        /// <summary>
        /// Returns the group name input by the user
        /// </summary>
        public string GroupName
        {
            get
            {
                // Trimmed, so this matches the value that CheckGroupName passed to
                // ValidateGroupName.
                return txtBxGrpName.Text.Trim();
            }
        }

        /// <summary>
        /// Gets whether the user has entered the starters manually.
        /// </summary>
        public bool UserStarters
        {
            get
            {
                // True when manual entry was chosen. Only in that case does a successful Create
                // fill Starters.
                return radBtnManualEnter.Checked;
            }
        }

        /// <summary>
        /// Returns starters if the user supplied them
        /// </summary>
        public StarterRecord[] Starters
        {
            get
            {
                return StarterRecords;
            }
        }
        #endregion

        #region Form Methods
        /// <summary>
        /// Initialises the form
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle cellStyle1 = new DataGridViewCellStyle();
            this.grpBxGroupName = new System.Windows.Forms.GroupBox();
            this.txtBxGrpName = new System.Windows.Forms.TextBox();
            this.lblGrpName = new System.Windows.Forms.Label();
            this.grpBxSetupOptions = new System.Windows.Forms.GroupBox();
            this.dataGridViewStarters = new System.Windows.Forms.DataGridView();
            this.colAddress = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colProduct = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colPSRevision = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colModel = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.chkBxEnableStarters = new System.Windows.Forms.CheckBox();
            this.radBtnManualEnter = new System.Windows.Forms.RadioButton();
            this.radBtnEmptyGrp = new System.Windows.Forms.RadioButton();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grpBxGroupName.SuspendLayout();
            this.grpBxSetupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStarters)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBxGroupName
            // 
            this.grpBxGroupName.Controls.Add(this.txtBxGrpName);
            this.grpBxGroupName.Controls.Add(this.lblGrpName);
            this.grpBxGroupName.Location = new System.Drawing.Point(10, 12);
            this.grpBxGroupName.Name = "grpBxGroupName";
            this.grpBxGroupName.Size = new System.Drawing.Size(792, 58);
            this.grpBxGroupName.TabIndex = 0;
            this.grpBxGroupName.TabStop = false;
            this.grpBxGroupName.Text = "1. Enter group name";
            // 
            // txtBxGrpName
            // 
            this.txtBxGrpName.Location = new System.Drawing.Point(111, 25);
            this.txtBxGrpName.MaxLength = 40;
            this.txtBxGrpName.Name = "txtBxGrpName";
            this.txtBxGrpName.Size = new System.Drawing.Size(250, 20);
            this.txtBxGrpName.TabIndex = 1;
            // 
            // lblGrpName
            // 
            this.lblGrpName.AutoSize = true;
            this.lblGrpName.Location = new System.Drawing.Point(35, 28);
            this.lblGrpName.Name = "lblGrpName";
            this.lblGrpName.Size = new System.Drawing.Size(70, 13);
            this.lblGrpName.TabIndex = 0;
            this.lblGrpName.Text = "Group Name:";
            // 
            // grpBxSetupOptions
            // 
            this.grpBxSetupOptions.Controls.Add(this.dataGridViewStarters);
            this.grpBxSetupOptions.Controls.Add(this.chkBxEnableStarters);
            this.grpBxSetupOptions.Controls.Add(this.radBtnManualEnter);
            this.grpBxSetupOptions.Controls.Add(this.radBtnEmptyGrp);
            this.grpBxSetupOptions.Location = new System.Drawing.Point(10, 76);
            this.grpBxSetupOptions.Name = "grpBxSetupOptions";
            this.grpBxSetupOptions.Size = new System.Drawing.Size(792, 395);
            this.grpBxSetupOptions.TabIndex = 1;
            this.grpBxSetupOptions.TabStop = false;
            this.grpBxSetupOptions.Text = "2. Setup Options";
            // 
            // dataGridViewStarters
            // 
            this.dataGridViewStarters.AllowUserToResizeColumns = false;
            this.dataGridViewStarters.AllowUserToResizeRows = false;
            cellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle1.BackColor = System.Drawing.SystemColors.Control;
            cellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle1.ForeColor = System.Drawing.SystemColors.GrayText;
            cellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewStarters.ColumnHeadersDefaultCellStyle = cellStyle1;
            this.dataGridViewStarters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewStarters.Columns.AddRange(new DataGridViewColumn[] {
            this.colName,
            this.colAddress,
            this.colProduct,
            this.colPSRevision,
            this.colModel});
            this.dataGridViewStarters.Enabled = false;
            this.dataGridViewStarters.Location = new System.Drawing.Point(10, 98);
            this.dataGridViewStarters.Name = "dataGridViewStarters";
            this.dataGridViewStarters.Size = new System.Drawing.Size(771, 268);
            this.dataGridViewStarters.TabIndex = 4;
            this.dataGridViewStarters.Leave += new System.EventHandler(this.dataGridViewStarters_Leave);
            // 
            // colAddress
            // 
            this.colAddress.HeaderText = "Network Address";
            this.colAddress.Name = "colAddress";
            this.colAddress.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colAddress.Width = 130;
            // 
            // colProduct
            // 
            this.colProduct.HeaderText = "Product";
            this.colProduct.Name = "colProduct";
            this.colProduct.Width = 130;
            // 
            // colPSRevision
            // 
            this.colPSRevision.HeaderText = "Parameters Revision";
            this.colPSRevision.Name = "colPSRevision";
            this.colPSRevision.Width = 130;
            // 
            // colModel
            // 
            this.colModel.HeaderText = "Model";
            this.colModel.Name = "colModel";
            this.colModel.Width = 130;
            // 
            // chkBxEnableStarters
            // 
            this.chkBxEnableStarters.AutoSize = true;
            this.chkBxEnableStarters.Checked = true;
            this.chkBxEnableStarters.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBxEnableStarters.Enabled = false;
            this.chkBxEnableStarters.Location = new System.Drawing.Point(18, 69);
            this.chkBxEnableStarters.Name = "chkBxEnableStarters";
            this.chkBxEnableStarters.Size = new System.Drawing.Size(597, 17);
            this.chkBxEnableStarters.TabIndex = 3;
            this.chkBxEnableStarters.Text = "Enable manually entered starters after group is created. WinMaster will attempt to" +
                " communicate with the specified starters.";
            this.chkBxEnableStarters.UseVisualStyleBackColor = true;
            // 
            // radBtnManualEnter
            // 
            this.radBtnManualEnter.AutoSize = true;
            this.radBtnManualEnter.Location = new System.Drawing.Point(18, 45);
            this.radBtnManualEnter.Name = "radBtnManualEnter";
            this.radBtnManualEnter.Size = new System.Drawing.Size(134, 17);
            this.radBtnManualEnter.TabIndex = 2;
            this.radBtnManualEnter.Text = "Manually enter starters ";
            this.radBtnManualEnter.UseVisualStyleBackColor = true;
            this.radBtnManualEnter.CheckedChanged += new System.EventHandler(this.radBtnManualEnter_CheckedChanged);
            // 
            // radBtnEmptyGrp
            // 
            this.radBtnEmptyGrp.AutoSize = true;
            this.radBtnEmptyGrp.Location = new System.Drawing.Point(18, 24);
            this.radBtnEmptyGrp.Name = "radBtnEmptyGrp";
            this.radBtnEmptyGrp.Size = new System.Drawing.Size(130, 17);
            this.radBtnEmptyGrp.TabIndex = 0;
            this.radBtnEmptyGrp.Text = "Start with empty group";
            this.radBtnEmptyGrp.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(538, 483);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(168, 23);
            this.btnCreate.TabIndex = 2;
            this.btnCreate.Text = "Create Starter Group";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(712, 483);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.FillWeight = 120F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Starter Name";
            this.dataGridViewTextBoxColumn1.MaxInputLength = 30;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colName.HeaderText = "Starter Name";
            this.colName.MaxInputLength = 40;
            this.colName.Name = "colName";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.FillWeight = 40F;
            this.dataGridViewTextBoxColumn2.HeaderText = "Network Address";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // CreateStarterGroupDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(814, 526);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.grpBxSetupOptions);
            this.Controls.Add(this.grpBxGroupName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateStarterGroupDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Starter Group";
            this.grpBxGroupName.ResumeLayout(false);
            this.grpBxGroupName.PerformLayout();
            this.grpBxSetupOptions.ResumeLayout(false);
            this.grpBxSetupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStarters)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Click event for the cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that a ShowDialog caller receives Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        
        /// <summary>
        /// Event to handle check changed on the manual and empty radio buttons.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radBtnManualEnter_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the grid and the enable checkbox when manual entry is chosen, and disables
            // them otherwise. Header text turns WindowText or GrayText to match. Only the name
            // column's cell text colour is changed here; the combo columns keep their own cell
            // styles.
            bool isManual = this.radBtnManualEnter.Checked;
            if (isManual)
            {
                this.chkBxEnableStarters.Enabled = true;
                this.dataGridViewStarters.Enabled = true;
               
                // One new style object is shared by all five header cells. Only ForeColor is set,
                // so its other properties fall back to the grid's ColumnHeadersDefaultCellStyle.
                DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
                headerStyle.ForeColor = SystemColors.WindowText;
                this.colName.HeaderCell.Style = headerStyle;
                this.colAddress.HeaderCell.Style = headerStyle;
                this.colProduct.HeaderCell.Style = headerStyle;
                this.colPSRevision.HeaderCell.Style = headerStyle;
                this.colModel.HeaderCell.Style = headerStyle;

                this.colName.DefaultCellStyle.ForeColor = SystemColors.WindowText;
                
            }
            else
            {
                this.chkBxEnableStarters.Enabled = false;
                this.dataGridViewStarters.Enabled = false;

                DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
                headerStyle.ForeColor = SystemColors.GrayText;
                this.colName.HeaderCell.Style = headerStyle;
                this.colAddress.HeaderCell.Style = headerStyle;
                this.colProduct.HeaderCell.Style = headerStyle;
                this.colPSRevision.HeaderCell.Style = headerStyle;
                this.colModel.HeaderCell.Style = headerStyle;                

                this.colName.DefaultCellStyle.ForeColor = SystemColors.GrayText;             
            }
        }

        /// <summary>
        /// Event to handle the Leaving of the data grid. This makes sure cells are no longer highlighted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewStarters_Leave(object sender, EventArgs e)
        {
            this.dataGridViewStarters.ClearSelection();
        }

        /// <summary>
        /// Handling of the create button. Makes sure the group name is valid and if manual entry is slected.
        /// If that is the case the method will check correct information has been entered.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            // The group name is checked first. If it fails, no row checks run and the dialog stays
            // open.
            bool allValid = CheckGroupName();

            if (allValid)
            {
                if (radBtnManualEnter.Checked)
                {
                    // Row completeness is checked before uniqueness, because CheckUniqueValues
                    // calls ToString on the name and address cell values and needs them non-null.
                    allValid = ValidateStarterRows();

                    if (allValid)
                    {
                        allValid = this.CheckUniqueValues();
                    }
                }

                // On the manual path, the records are built before Close, so Starters is ready
                // when ShowDialog returns.
                if (allValid && radBtnManualEnter.Checked)
                {
                    this.CreateStarterRecords();
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }

            // On the empty-group path, only the group name check applies and Starters stays null.
            // When manual entry is checked this block is skipped, so a failed row check leaves the
            // dialog open.
            if (!radBtnManualEnter.Checked && allValid)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void ParamDataGrid_EditingControlShowing(object sender,
                System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e)
        {

            // Only combo columns produce a ComboBox editing control. The TextBox of the name
            // column falls through untouched.
            ComboBox cb = e.Control as ComboBox;

            if (cb != null)
            {
                // first remove event handler to keep from
                // attaching multiple:
                cb.SelectedIndexChanged -=
                    new EventHandler(ComboBox_SelectedIndexChanged);

                // now attach the event handler
                cb.SelectedIndexChanged +=
                    new EventHandler(ComboBox_SelectedIndexChanged);

                // LostFocus uses the same remove-then-add pattern, so comboBoxCell_Leave runs once
                // per focus loss and commits the chosen item to the cell.
                cb.LostFocus -= new EventHandler(comboBoxCell_Leave);

                cb.LostFocus +=
                    new EventHandler(comboBoxCell_Leave);
            }

        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // The row and column come from the first selected cell, which during editing is the
            // cell that owns this combo.
            int currentRowInDataGrid = this.dataGridViewStarters.SelectedCells[0].RowIndex;

            if (cb != null)
            {
                // Need this if to avoid the -1 issue that's encountered when pressing
                // the down arrow on the combobox cells when the box is not expanded
                if (cb.SelectedIndex >= 0)
                {
                    // Product and revision changes refill the dependent lists in the same row.
                    // Address and model changes need no further work.
                    if (dataGridViewStarters.SelectedCells[0].ColumnIndex == colProduct.Index)
                    {
                        ProductSelected(cb, currentRowInDataGrid);
                    }
                    else if (dataGridViewStarters.SelectedCells[0].ColumnIndex == colPSRevision.Index)
                    {
                        ParamSetSelected(cb, currentRowInDataGrid);
                    }
                }
            }
        }

        /// <summary>
        /// The handling for when a new product is selected. This is placed here to try and make the method
        /// smaller. The method will set the Product parameter on the data grid and also the parameter sets for that
        /// product.
        /// If the product has models it will call the SetModelNames method.
        /// </summary>
        /// <param name="combo"></param>
        /// <param name="RowIndex"></param>
        private void ProductSelected(ComboBox combo, int RowIndex)
        {
            string[] tmp;
            // Comparing against ProductNames[SelectedIndex] works because the combo's list is
            // ProductNames itself. The loop does not stop at the first match, so duplicate product
            // names would each be applied in turn.
            foreach (ProductRecord tmpPR in ProductRecords)
            {
                if (tmpPR.ProductName == ProductNames[combo.SelectedIndex])
                {
                    DataGridViewComboBoxCell paraSetCB = this.dataGridViewStarters.Rows[RowIndex].Cells[this.colPSRevision.Index] as DataGridViewComboBoxCell;

                    // A product with null ModelRecords keeps its models inside each parameter set.
                    // CreateStarterRecords also gives such products a parameter set.
                    if (tmpPR.ModelRecords == null)
                    {
                        ParameterSet tmpPS = null;

                        // Versions are listed in ParameterSets order, and the last one becomes the
                        // default. For example, versions "1.0", "1.1" and "2.0" fill the dropdown
                        // with all three, select "2.0", and leave tmpPS as the "2.0" set whose
                        // models fill the Model cell.
                        tmp = new string[tmpPR.ParameterSets.Count];
                        for (int count = 0; count < tmpPR.ParameterSets.Count; count++)
                        {

                            tmp[count] = tmpPR.ParameterSets[count].VersionNumberStr;
                            if (count == tmpPR.ParameterSets.Count - 1)
                            {
                                tmpPS = tmpPR.ParameterSets[count];
                            }
                        }

                        if (paraSetCB != null)
                        {
                            // The list is replaced before the value, so the assigned value is one
                            // of the new items.
                            paraSetCB.DataSource = tmp;
                            paraSetCB.Value = tmp[tmp.Length - 1];
                        }

                        SetModelNames(tmpPS.ModelRecords, RowIndex);
                    }
                    else
                    {
                        // Products with their own models have no parameter revisions. The model
                        // list comes from the product, and the revision cell gets a single "N/A"
                        // entry.
                        SetModelNames(tmpPR.ModelRecords, RowIndex);
                        tmp = new string[1];
                        tmp[0] = "N/A";
                        paraSetCB.DataSource = tmp;
                        paraSetCB.Value = tmp[0];
                    }
                }
            }
        }

        /// <summary>
        /// The handling for when a new parameter set is selected. This is placed here to try and 
        /// make the method smaller. This method will simply call the method that sets the model names
        /// if the product has models, this method simply passes the information in the form of a ModelRecord
        /// array to that method.
        /// </summary>
        /// <param name="combo"></param>
        /// <param name="RowIndex"></param>
        private void ParamSetSelected(ComboBox combo, int RowIndex)
        {
            // Reads the product chosen earlier in the same row. Value.ToString is called directly,
            // so this expects a product to be selected before a revision.
            string currentProduct = (this.dataGridViewStarters.Rows[RowIndex].Cells[this.colProduct.Index]
                                     as DataGridViewComboBoxCell).Value.ToString();
            foreach (ProductRecord tmpPR in ProductRecords)
            {
                if (tmpPR.ProductName == currentProduct)
                {
                    // The selected text comes from the combo (the cell's list is its DataSource),
                    // then is matched to a parameter set by VersionNumberStr.
                    string selectedParamSet = combo.SelectedItem.ToString();
                    // Finds the set whose version text equals the chosen item. Its models replace
                    // the row's Model list, and the first model is selected.
                    foreach (ParameterSet tmpPS in tmpPR.ParameterSets)
                    {
                        if (tmpPS.VersionNumberStr == selectedParamSet)
                        {
                            SetModelNames(tmpPS.ModelRecords, RowIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to set the list of models for the selected product and parameter set.
        /// </summary>
        /// <param name="modelRecords"></param>
        /// <param name="rowIndex"></param>
        private void SetModelNames(ModelRecord[] modelRecords, int rowIndex)
        {
            // Names are collected in record order, growing the array by one each time. For
            // example, models "A", "B" and "C" give a three-item list with "A" shown in the cell.
            String[] tmpArr = new String[0];

            for (int i = 0; i < modelRecords.Length; i++)
            {
                ModelRecord tmpMR = modelRecords[i];
                Array.Resize(ref tmpArr, tmpArr.Length + 1);
                tmpArr[tmpArr.Length - 1] = tmpMR.ModelName;
            }

            DataGridViewComboBoxCell modelCell = this.dataGridViewStarters.Rows[rowIndex].Cells[this.colModel.Index]
                                                 as DataGridViewComboBoxCell;

            if (modelCell != null)
            {
                modelCell.DataSource = tmpArr;
                // Selecting the first name replaces any model name left over from the previous
                // product or revision.
                modelCell.Value = tmpArr[0];
            }
        }

        /// <summary>
        /// Method to check the group name
        /// </summary>
        /// <returns></returns>
        private bool CheckGroupName()
        {
            bool bReturn = true;

            // Tests the untrimmed length. A name made only of spaces passes this test and reaches
            // the delegate as an empty string.
            if (txtBxGrpName.Text.Length == 0)
            {
                // Warning texts are looked up by key through DatabaseManager.GetString, like every
                // visible string in this dialog.
                WinMasterMessage.ShowWarning(
                    DatabaseManager.GetString("mb_enter_group_name"));
                bReturn = false;
            }
            else if (!ValidateGroupName(txtBxGrpName.Text.Trim()))
            {
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Will check that all of the rows have a starter name, network address, product and model.
        /// Will simply exit if an issue is detected informing the user.
        /// </summary>
        /// <returns></returns>
        private bool ValidateStarterRows()
        {
            bool bReturn = true;
            string rowNo;

            // The last row is skipped because it is the grid's new-row placeholder;
            // AllowUserToAddRows is left at its default of true. Rows are reported from 1, so
            // row.Index 0 shows as "1". Cells 0 to 3 are checked in column order, and the loop
            // stops at the first empty cell, so each press shows at most one warning.
            foreach (DataGridViewRow row in dataGridViewStarters.Rows)
            {
                if (row.Index != (dataGridViewStarters.Rows.Count - 1))
                {
                    rowNo = (row.Index + 1).ToString();
                    if (row.Cells[0].Value == null)
                    {
                        WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_no_starter_on_row") + " " + rowNo);
                        bReturn = false;
                        break;
                    }

                    if (row.Cells[1].Value == null)
                    {
                        WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_no_address_on_row") + " " + rowNo);
                        bReturn = false;
                        break;
                    }

                    if (row.Cells[2].Value == null)
                    {
                        WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_no_product_on_row") + " " + rowNo);
                        bReturn = false;
                        break;
                    }

                    if (row.Cells[3].Value == null)
                    {
                        WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_no_model_on_row") + " " + rowNo);
                        bReturn = false;
                        break;
                    }
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Will check that the starter names and their addresses are unique.
        /// </summary>
        /// <returns></returns>
        private bool CheckUniqueValues()
        {
            // Every pair of real rows is compared, again excluding the placeholder row. Names are
            // compared after trimming and addresses as plain text. The last duplicate found is the
            // one reported, and the address pass runs only when all names are unique.
            int i, j;
            string checkName, checkAddress, tmpInfo, starterName;
            bool bReturn = true;

            starterName = null;

            // Checking the names for uniqueness
            for (i = 0; i < (dataGridViewStarters.Rows.Count - 1); i++)
            {
                // For example, rows "Pump", "Fan " and "Fan" trim to match at i=1 and j=2, so
                // starterName becomes "Fan".
                checkName = dataGridViewStarters.Rows[i].Cells[colName.Index].Value.ToString().Trim();

                for (j = 0; j < (dataGridViewStarters.Rows.Count - 1); j++)
                {
                    string tmp = dataGridViewStarters.Rows[j].Cells[colName.Index].Value.ToString().Trim();

                    if (checkName == tmp)
                    {
                        if (i != j)
                        {
                            starterName = checkName;
                        }
                    }
                }
            }

            if (starterName != null)
            {
                tmpInfo = DatabaseManager.GetString("mb_starter_name_unique");
                string qc = "'";
                // The message text carries a [nn] marker, which is replaced by the quoted name,
                // for example 'Fan'.
                tmpInfo = tmpInfo.Replace("[nn]", qc + starterName + qc);
                WinMasterMessage.ShowWarning(tmpInfo);
                bReturn = false;
            }
            else
            {
                // Checking the addresses for uniqueness
                string starterAddress = null;
                for (i = 0; i < (dataGridViewStarters.Rows.Count - 1); i++)
                {
                    // Address texts come from the fixed "1" to "99" list, so string equality is
                    // the same as numeric equality here.
                    checkAddress = dataGridViewStarters.Rows[i].Cells[colAddress.Index].Value.ToString();

                    for (j = 0; j < (dataGridViewStarters.Rows.Count - 1); j++)
                    {
                        string tmp = dataGridViewStarters.Rows[j].Cells[colAddress.Index].Value.ToString();
                        if (checkAddress == tmp)
                        {
                            if (i != j)
                            {
                                starterAddress = checkAddress;
                            }
                        }
                    }
                }

                if (starterAddress != null)
                {
                    tmpInfo = DatabaseManager.GetString("mb_address_unique");
                    string qc = "'";
                    tmpInfo = tmpInfo.Replace("[nn]", qc + starterAddress + qc);
                    WinMasterMessage.ShowWarning(tmpInfo);
                    bReturn = false;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Creates the starter records and puts them in the global array. This array
        /// is returned to the parent in the end.
        /// </summary>
        private void CreateStarterRecords()
        {
            // Starts from an empty array when null. A successful Create closes the dialog, so this
            // normally runs once per dialog.
            if (StarterRecords == null)
            {
                StarterRecords = new StarterRecord[0];
            }

            StarterRecord starter;

            foreach (DataGridViewRow row in dataGridViewStarters.Rows)
            {
                if (row.Index != (dataGridViewStarters.Rows.Count - 1))
                {
                    // The slot is added first, and the starter built for this row is stored in the
                    // last index at the end of the iteration.
                    Array.Resize(ref StarterRecords, StarterRecords.Length + 1);
                    starter = null;

                    foreach (ProductRecord tmpProd in ProductRecords)
                    {
                        // The product is matched by name, and its ProductCode seeds the new
                        // StarterRecord.
                        if (tmpProd.ProductName == row.Cells[2].Value.ToString())
                        {
                            starter = new StarterRecord(tmpProd.ProductCode);
                            starter.StarterName = row.Cells[0].Value.ToString();
                            // The address text comes from the fixed list, so "12" parses to 12.
                            starter.StarterAddress = Int32.Parse(row.Cells[1].Value.ToString());
                            starter.CommsEnabled = true;

                            if (tmpProd.ModelRecords == null)
                            {
                                starter.SupportsParameters = true;
                                string tmpPS = (row.Cells[this.colPSRevision.Index] as DataGridViewComboBoxCell).Value.ToString();
                                ParameterSet psToCopy = null;
                                // The last parameter set whose version matches the revision cell
                                // is used.
                                foreach (ParameterSet tmpParmSet in tmpProd.ParameterSets)
                                {
                                    if (tmpParmSet.VersionNumberStr == tmpPS)
                                    {
                                        psToCopy = tmpParmSet;
                                    }
                                }

                                foreach (ModelRecord tmp in psToCopy.ModelRecords)
                                {
                                    if (tmp.ModelName == row.Cells[colModel.Index].Value.ToString())
                                    {
                                        starter.Model = tmp;
                                    }
                                }

                                // A new ParameterSet is built from the chosen one, renamed and
                                // marked primary. Its FLC parameters are then tuned to the
                                // selected model.
                                ParameterSet tmpParamSet = new ParameterSet(psToCopy);
                                tmpParamSet.Name = "Parameter set 1";
                                tmpParamSet.PrimaryParamSet = true;

                                ParamGroupRecord[] tmpGroups = tmpParamSet.ParameterGroups;
                                // In each group flagged ContainsFLC, every parameter index in
                                // FLCIndexList takes the model's default FLC as both default and
                                // setting. It also takes the model's FLC limits, decimal places
                                // and multiplier.
                                for (int i = 0; i < tmpGroups.Length; i++)
                                {
                                    ParamGroupRecord tmpGroup = tmpGroups[i];
                                    if (tmpGroup.ContainsFLC)
                                    {
                                        foreach (int loc in tmpGroup.FLCIndexList)
                                        {
                                            tmpGroup.ParameterList[loc].Default = starter.Model.DefaultFLC;
                                            tmpGroup.ParameterList[loc].Setting = starter.Model.DefaultFLC;
                                            tmpGroup.ParameterList[loc].Maximum = starter.Model.MaxFLC;
                                            tmpGroup.ParameterList[loc].Minimum = starter.Model.MinFLC;
                                            tmpGroup.ParameterList[loc].DisplayDP = starter.Model.DecimalPlaces;
                                            tmpGroup.ParameterList[loc].Multiplier = starter.Model.Multiplier;
                                        }
                                    }
                                }

                                starter.AddParameterSet(tmpParamSet);
                                // The starter records the version string of the parameter set it
                                // now carries.
                                starter.StarterParamSetVer = tmpParamSet.VersionNumberStr;
                            }
                            else
                            {
                                // Products with their own models carry no parameter set; only the
                                // model is matched by name.
                                starter.SupportsParameters = false;
                                foreach (ModelRecord tmp in tmpProd.ModelRecords)
                                {
                                    if (tmp.ModelName == row.Cells[colModel.Index].Value.ToString())
                                    {
                                        starter.Model = tmp;
                                    }
                                }
                            }
                        }
                    }

                    // The checkbox decides CommsEnabled for every starter, replacing the true
                    // value set when the record was created.
                    if (this.chkBxEnableStarters.Checked)
                    {
                        starter.CommsEnabled = true;
                    }
                    else
                    {
                        starter.CommsEnabled = false;
                    }

                    StarterRecords[(StarterRecords.Length - 1)] = starter;
                }
            }
        }

        /// <summary>
        /// Event handler to set the values of the cells after leaving a combo box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxCell_Leave(object sender, EventArgs e)
        {
            // When a combo editor loses focus, this commits its current text as the cell value if
            // that text is one of the cell's items. Column 0 is the name text column, so it is
            // skipped.
            if (dataGridViewStarters.SelectedCells.Count > 0)
            {
                if (dataGridViewStarters.SelectedCells[0].ColumnIndex > 0)
                {
                    DataGridViewComboBoxCell cbc = null;
                    try
                    {
                        // For a cell that is not a combo cell, the cast throws. The catch swallows
                        // it and leaves cbc null, so nothing is changed.
                        cbc = (DataGridViewComboBoxCell)this.dataGridViewStarters.SelectedCells[0];
                    }
                    catch (Exception) { }

                    if (cbc != null)
                    {
                        // Only text found in the cell's item list is committed, so Value always
                        // matches an entry in its dropdown.
                        if (cbc.Items.Contains(cbc.EditedFormattedValue))
                        {
                            cbc.Value = cbc.EditedFormattedValue.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads all window text
        /// </summary>
        private void LoadText()
        {
            // Every visible string is fetched by key, overriding the text set in
            // InitializeComponent.
            this.Text = DatabaseManager.GetString("dlg_create_group_title");

            this.grpBxGroupName.Text = DatabaseManager.GetString("dlg_create_group_enter_name");
            this.lblGrpName.Text = DatabaseManager.GetString("dlg_create_group_grp_name");

            // Right-aligns the label 6 pixels left of the text box. The label is AutoSize, so
            // Width reflects the new text. With the designer sizes this gives X = 111 - 6 - 70 =
            // 35.
            Point tmpOldPos = this.lblGrpName.Location;
            Point txtPos = this.txtBxGrpName.Location;
            int posOffset = -6 - this.lblGrpName.Width;
            Point tmpNewPos = new Point(txtPos.X + posOffset, tmpOldPos.Y);

            this.lblGrpName.Location = tmpNewPos;

            this.grpBxSetupOptions.Text = DatabaseManager.GetString("dlg_create_group_setup_opt");
            this.radBtnEmptyGrp.Text = DatabaseManager.GetString("dlg_create_group_empty_grp");
            this.radBtnManualEnter.Text = DatabaseManager.GetString("dlg_create_group_enter_starters");
            this.chkBxEnableStarters.Text = DatabaseManager.GetString("dlg_create_group_enable_mssg");
            this.colName.HeaderText = DatabaseManager.GetString("dlg_create_group_starter_name");
            this.colAddress.HeaderText = DatabaseManager.GetString("dlg_create_group_net_address");
            this.colProduct.HeaderText = DatabaseManager.GetString("dlg_create_group_product");
            this.colPSRevision.HeaderText = DatabaseManager.GetString("dlg_create_group_param_rev");
            this.colModel.HeaderText = DatabaseManager.GetString("dlg_create_group_model");

            this.btnCreate.Text = DatabaseManager.GetString("dlg_create_group_create_btn");
            this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing, components are disposed first, and the finally block makes sure
            // base.Dispose still runs if that throws. The non-disposing call goes straight to the
            // base class.
            if (disposing)
            {
                try
                {
                    if (this.components != null)
                        this.components.Dispose();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
                base.Dispose(disposing);
        }
        #endregion

    }
}
