/*
 * A modal dialog that gathers a new starter's name, network address, product, model and parameter
 * revision, and builds a StarterRecord from them when confirmed. The constructor fills the address
 * list with "1" to "99" and the product list with product names. When the product changes, its
 * handler fills the revision and model lists, and a change of revision refills the models. The OK
 * handler checks the entries, sets DialogResult.OK and stores the record, which the caller then
 * reads through NewStarter. The selectedPS field is shared by the product, revision and OK
 * handlers, and LoadText swaps in captions from the database and realigns the labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using WMDatabase;

namespace WinMaster
{
    public class CreateStarterDialog : Form
    {
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpBxStarter;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.TextBox txtBxName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.ComboBox comboBoxModel;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.ComboBox comboBoxProduct;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.ComboBox comboBoxAddress;
        private System.Windows.Forms.Label lblParamSet;
        private System.Windows.Forms.ComboBox comboBoxPSRevision;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Stays null unless the OK handler gets through all of its checks, so NewStarter returns
        /// null after Cancel or after the window is closed.
        /// </summary>
        private StarterRecord starterResult;
        private ProductRecord[] ProductRecords;
        /// <summary>
        /// The parameter set whose models fill the model list. The product handler sets it to the
        /// product's last set, the revision handler replaces it, and the OK handler matches the
        /// chosen model name against its ModelRecords.
        /// </summary>
        private ParameterSet selectedPS;
        private StarterGroupRecord starterGroup;
        /// <summary>
        /// Used only to warn about a clash with an existing starter's address; the user can still
        /// confirm a duplicate.
        /// </summary>
        private int[] activeAddresses;

        public CreateStarterDialog(ProductRecord[] Products, StarterGroupRecord group, int[] activeStarterAddresses)
        {
            InitializeComponent();

            this.ProductRecords = Products;
            this.starterGroup = group;
            this.activeAddresses = activeStarterAddresses;

            // Add items for network addresses
            string[] noms = new string[99];
            for (int num = 1; num <= 99; ++num)
            {
                noms[num - 1] = num.ToString();
            }
            this.comboBoxAddress.DataSource = noms;
            // Index 19 holds the string "20", because item i is the text of i + 1.
            this.comboBoxAddress.SelectedIndex = 19; // address 20 selected

            //Fill product list box
            string[] prodItems = new string[Products.Length];
            foreach (ProductRecord prod in Products)
            {
                prodItems[Array.IndexOf(Products, prod)] = prod.ProductName;
            }
            this.comboBoxProduct.DataSource = prodItems;
            // Setting SelectedIndex to 0 requires Products to hold at least one record; an empty
            // list makes this line fail.
            this.comboBoxProduct.SelectedIndex = 0;

            // set number of chars allowed in name entry
            this.txtBxName.MaxLength = 40;

            // Runs after the product list is bound, so the label widths it measures come from the
            // final captions.
            LoadText();
        }

        public StarterRecord NewStarter
        {
            get { return starterResult; }
        }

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
        /// Builds the controls and wires Click on both buttons and SelectedIndexChanged on the
        /// product and revision lists; the address and model lists have no handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBxStarter = new System.Windows.Forms.GroupBox();
            this.lblParamSet = new System.Windows.Forms.Label();
            this.comboBoxPSRevision = new System.Windows.Forms.ComboBox();
            this.comboBoxModel = new System.Windows.Forms.ComboBox();
            this.lblModel = new System.Windows.Forms.Label();
            this.comboBoxProduct = new System.Windows.Forms.ComboBox();
            this.lblProduct = new System.Windows.Forms.Label();
            this.comboBoxAddress = new System.Windows.Forms.ComboBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.txtBxName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.grpBxStarter.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(99, 226);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(123, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Create &Starter";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(228, 226);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpBxStarter
            // 
            this.grpBxStarter.Controls.Add(this.lblParamSet);
            this.grpBxStarter.Controls.Add(this.comboBoxPSRevision);
            this.grpBxStarter.Controls.Add(this.comboBoxModel);
            this.grpBxStarter.Controls.Add(this.lblModel);
            this.grpBxStarter.Controls.Add(this.comboBoxProduct);
            this.grpBxStarter.Controls.Add(this.lblProduct);
            this.grpBxStarter.Controls.Add(this.comboBoxAddress);
            this.grpBxStarter.Controls.Add(this.lblAddress);
            this.grpBxStarter.Controls.Add(this.txtBxName);
            this.grpBxStarter.Controls.Add(this.lblName);
            this.grpBxStarter.Location = new System.Drawing.Point(12, 12);
            this.grpBxStarter.Name = "grpBxStarter";
            this.grpBxStarter.Size = new System.Drawing.Size(316, 206);
            this.grpBxStarter.TabIndex = 2;
            this.grpBxStarter.TabStop = false;
            this.grpBxStarter.Text = "Starter details";
            // 
            // lblParamSet
            // 
            this.lblParamSet.AutoSize = true;
            this.lblParamSet.Location = new System.Drawing.Point(67, 171);
            this.lblParamSet.Name = "lblParamSet";
            this.lblParamSet.Size = new System.Drawing.Size(107, 13);
            this.lblParamSet.TabIndex = 9;
            this.lblParamSet.Text = "Parameters Revision:";
            // 
            // comboBoxPSRevision
            // 
            this.comboBoxPSRevision.FormattingEnabled = true;
            this.comboBoxPSRevision.Location = new System.Drawing.Point(180, 168);
            this.comboBoxPSRevision.Name = "comboBoxPSRevision";
            this.comboBoxPSRevision.Size = new System.Drawing.Size(121, 21);
            this.comboBoxPSRevision.TabIndex = 8;
            this.comboBoxPSRevision.SelectedIndexChanged += new System.EventHandler(this.comboBoxPSRevision_SelectedIndexChanged);
            // 
            // comboBoxModel
            // 
            this.comboBoxModel.FormattingEnabled = true;
            this.comboBoxModel.Location = new System.Drawing.Point(180, 133);
            this.comboBoxModel.Name = "comboBoxModel";
            this.comboBoxModel.Size = new System.Drawing.Size(121, 21);
            this.comboBoxModel.TabIndex = 7;
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(135, 136);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(39, 13);
            this.lblModel.TabIndex = 6;
            this.lblModel.Text = "Model:";
            // 
            // comboBoxProduct
            // 
            this.comboBoxProduct.FormattingEnabled = true;
            this.comboBoxProduct.Location = new System.Drawing.Point(180, 98);
            this.comboBoxProduct.Name = "comboBoxProduct";
            this.comboBoxProduct.Size = new System.Drawing.Size(121, 21);
            this.comboBoxProduct.TabIndex = 5;
            this.comboBoxProduct.SelectedIndexChanged += new System.EventHandler(this.comboBoxProduct_SelectedIndexChanged);
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Location = new System.Drawing.Point(127, 101);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(47, 13);
            this.lblProduct.TabIndex = 4;
            this.lblProduct.Text = "Product:";
            // 
            // comboBoxAddress
            // 
            this.comboBoxAddress.FormattingEnabled = true;
            this.comboBoxAddress.Location = new System.Drawing.Point(180, 61);
            this.comboBoxAddress.Name = "comboBoxAddress";
            this.comboBoxAddress.Size = new System.Drawing.Size(121, 21);
            this.comboBoxAddress.TabIndex = 3;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(84, 64);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(90, 13);
            this.lblAddress.TabIndex = 2;
            this.lblAddress.Text = "Network address:";
            // 
            // txtBxName
            // 
            this.txtBxName.Location = new System.Drawing.Point(126, 27);
            this.txtBxName.Name = "txtBxName";
            this.txtBxName.Size = new System.Drawing.Size(175, 20);
            this.txtBxName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(50, 30);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(70, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Starter name:";
            // 
            // CreateStarterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 262);
            this.Controls.Add(this.grpBxStarter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateStarterDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Starter";
            this.grpBxStarter.ResumeLayout(false);
            this.grpBxStarter.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Leaves starterResult unset, so the caller sees a null NewStarter.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            int netAddress = 0;
            bool workingInt = true;
            try
            {
                // Items are the strings "1".."99", so this parse succeeds whenever a list item is
                // selected. Typed text that matches no item leaves SelectedIndex at -1, and the
                // indexer throws, which leads to the fallback below.
                netAddress = int.Parse(this.comboBoxAddress.Items[comboBoxAddress.SelectedIndex].ToString());
            }
            catch (Exception)
            {
                workingInt = false;
            }

            if (!workingInt)
            {
                try
                {
                    netAddress = int.Parse(this.comboBoxAddress.Text);
                    // Typed text is accepted only up to the item count, e.g. 99; a typed 0 passes
                    // here and is caught by the lower-bound check below.
                    if (netAddress <= this.comboBoxAddress.Items.Count)
                        workingInt = true;
                }
                catch (Exception)
                {
                }
            }

            // check against existing and non valid addresses - display error message if occurs
            bool inExisting = false;
            if (workingInt == true)
            {
                // Runs only for a parsed address; duplicates only trigger the warning below and do
                // not block creation.
                foreach (int st in this.activeAddresses)
                    if (st == netAddress)
                        inExisting = true;
            }

            // Catches an address of 0 or below, for example a typed "0" or "-3", and also the
            // default 0 left when both parses fail.
            if (netAddress < 1)
                workingInt = false;

            String tempString = this.txtBxName.Text.Trim();

            // This warning comes before the name and address checks. Choosing OK carries on to
            // those checks, while Cancel leaves the dialog open so the number can be changed.
            if (inExisting == true)
            {
                String displayStr = DatabaseManager.GetString("mb_starter_exists_at_address");
                displayStr = displayStr.Replace("[nn]", netAddress.ToString());
                if (WinMasterMessage.ShowWarningOkCancel(displayStr) == DialogResult.Cancel)
                    return;  // quit and change number
            }

            // The checks run in order: empty name, duplicate name, then invalid address. Only the
            // first failure is shown, and the dialog stays open.
            if (tempString.Length == 0)
            {
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_starter_name"));
            }
            else if (!CheckStarterName(tempString))
            {
                String showstr = DatabaseManager.GetString("mb_enter_unique_starter_name");
                showstr = showstr.Replace("[nn]", tempString);
                WinMasterMessage.ShowWarning(showstr);
            }
            else if (!workingInt)
            {
                int maxAddress = this.comboBoxAddress.Items.Count;
                // The item count is appended as the upper limit, so the message ends with "99".
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_valid_address") + " " + maxAddress.ToString());
            }
            else
            {
                ProductRecord product = this.GetSelectedProduct();
                this.starterResult = new StarterRecord(product.ProductCode);

                this.starterResult.StarterName = this.txtBxName.Text.Trim();
                this.starterResult.StarterAddress = netAddress;
                this.starterResult.CommsEnabled = true;

                // For products with parameter sets, the model comes from the chosen revision's
                // models, and only the revision's version string is stored on the record. Other
                // products take the model from their own ModelRecords. In both branches the last
                // model whose name matches wins.
                if (product.ParameterSets != null && product.ParameterSets.Count > 0)
                {
                    starterResult.SupportsParameters = true;

                    String modelName = this.comboBoxModel.Items[comboBoxModel.SelectedIndex].ToString() as string;
                    foreach (ModelRecord model in selectedPS.ModelRecords)
                    {
                        if (model.ModelName == modelName)
                            this.starterResult.Model = model;
                    }
                    this.starterResult.ParameterSets = null;
                    this.starterResult.StarterParamSetVer = comboBoxPSRevision.Items[comboBoxPSRevision.SelectedIndex].ToString();
                }
                else
                {
                    starterResult.SupportsParameters = false;

                    String modelName = comboBoxModel.Items[comboBoxModel.SelectedIndex].ToString() as string;
                    foreach (ModelRecord model in product.ModelRecords)
                    {
                        if (model.ModelName == modelName)
                            this.starterResult.Model = model;
                    }
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void comboBoxProduct_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Skips the case where the selection is -1, where GetSelectedProduct would fail on the
            // indexer.
            if (this.comboBoxProduct.SelectedIndex >= 0)
            {
                ProductRecord product = this.GetSelectedProduct();

                if (product.ParameterSets != null && product.ParameterSets.Count > 0)
                {
                    //Enable and populate PS Revision Combobox
                    this.comboBoxPSRevision.Enabled = true;
                    lblParamSet.Enabled = true;
                    this.comboBoxPSRevision.Items.Clear();
                    for (int i = 0; i < product.ParameterSets.Count; i++)
                    {
                        this.comboBoxPSRevision.Items.Add(product.ParameterSets[i].VersionNumberStr);
                        if (i == product.ParameterSets.Count - 1)
                            selectedPS = product.ParameterSets[i];
                    }
                    this.comboBoxPSRevision.SelectedIndex = this.comboBoxPSRevision.Items.Count - 1;

                    //Enable and populate Model Combobox
                    this.comboBoxModel.Enabled = true;
                    lblModel.Enabled = true;
                    this.comboBoxModel.Items.Clear();
                    foreach (ModelRecord model in selectedPS.ModelRecords)
                    {
                        this.comboBoxModel.Items.Add(model.ModelName);
                    }
                    // Assumes the chosen set has at least one model; an empty list makes index 0
                    // out of range.
                    this.comboBoxModel.SelectedIndex = 0;
                }
                else
                {
                    //Populate Model Combobox
                    this.comboBoxModel.Items.Clear();
                    foreach (ModelRecord model in product.ModelRecords)
                    {
                        this.comboBoxModel.Items.Add(model.ModelName);
                    }
                    this.comboBoxModel.SelectedIndex = 0;

                    this.comboBoxPSRevision.Items.Clear();
                    // Clears any leftover revision text from a previous product, so no stale
                    // version is shown for a product without sets.
                    this.comboBoxPSRevision.Text = "";
                    this.comboBoxPSRevision.Enabled = false;
                    this.lblParamSet.Enabled = false;
                }
            }
        }

        private void comboBoxPSRevision_SelectedIndexChanged(object sender, EventArgs e)
        {
            String versionNumberStr = this.comboBoxPSRevision.Items[comboBoxPSRevision.SelectedIndex].ToString() as string;
            // Skips the refill when the chosen version is already current, for example the
            // selection just made by the product handler.
            if (selectedPS.VersionNumberStr != versionNumberStr)
            {
                foreach (ParameterSet paramSet in GetSelectedProduct().ParameterSets)
                {
                    // On a match, the set becomes selectedPS and the model list is refilled from
                    // it, with the first model selected.
                    if (paramSet.VersionNumberStr == versionNumberStr)
                    {
                        selectedPS = paramSet;
                        FillModelsComboBox(paramSet, null);
                    }
                }
            }
        }

        private ProductRecord GetSelectedProduct()
        {
            // The product is found by its display name. If two products share a name the last one
            // wins, and if none matches the result is null.
            String productName = this.comboBoxProduct.Items[comboBoxProduct.SelectedIndex].ToString() as string;

            ProductRecord selectedProduct = null;
            foreach (ProductRecord product in this.ProductRecords)
            {
                if (product.ProductName == productName)
                {
                    selectedProduct = product;
                };
            }
            return selectedProduct;
        }

        /// <summary>
        /// When model is given, this selects the index of the matching name in
        /// paramSet.ModelRecords; when it is null, the first entry is selected. The only caller
        /// here passes null.
        /// </summary>
        private void FillModelsComboBox(ParameterSet paramSet, ModelRecord model)
        {
            this.comboBoxModel.Items.Clear();
            foreach (ModelRecord sModel in paramSet.ModelRecords)
            {
                this.comboBoxModel.Items.Add(sModel.ModelName);
                if (model != null)
                {
                    if (sModel.ModelName == model.ModelName)
                        comboBoxModel.SelectedIndex = Array.IndexOf(paramSet.ModelRecords, sModel);
                }
                else
                    comboBoxModel.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Compares the trimmed name exactly and case-sensitively against the stored names in the
        /// group, so "Pump" and "pump" both pass.
        /// </summary>
        private bool CheckStarterName(String starterName)
        {
            bool result = true;
            foreach (StarterRecord starter in this.starterGroup.Starters)
            {
                if (starter.StarterName == starterName)
                    result = false;
            }
            return result;
        }

        /// <summary>
        /// Each label is placed 6 pixels left of its control: X = control.X - 6 - label.Width,
        /// using the width after the caption is replaced. For example, the name box at X 126 with a
        /// label 70 wide gives X 50.
        /// </summary>
        private void LoadText()
        {
            this.Text = DatabaseManager.GetString("dlg_create_starter_title");
            this.grpBxStarter.Text = DatabaseManager.GetString("dlg_create_starter_hdr");
            this.lblName.Text = DatabaseManager.GetString("dlg_create_starter_str_name");
            Point namepoint = this.lblName.Location;
            Point boxpoint = this.txtBxName.Location;
            Point newPointn = new Point((boxpoint.X - 6) - this.lblName.Width, namepoint.Y);
            this.lblName.Location = newPointn;
            this.lblAddress.Text = DatabaseManager.GetString("dlg_create_starter_net_addr");
            namepoint = this.lblAddress.Location;
            boxpoint = this.comboBoxAddress.Location;
            Point newPoint = new Point((boxpoint.X - 6) - this.lblAddress.Width, namepoint.Y);
            this.lblAddress.Location = newPoint;
            this.lblProduct.Text = DatabaseManager.GetString("dlg_create_starter_product");
            namepoint = this.lblProduct.Location;
            boxpoint = this.comboBoxProduct.Location;
            Point newPointp = new Point((boxpoint.X - 6) - this.lblProduct.Width, namepoint.Y);
            this.lblProduct.Location = newPointp;
            this.lblModel.Text = DatabaseManager.GetString("dlg_create_starter_model");
            namepoint = this.lblModel.Location;
            boxpoint = this.comboBoxModel.Location; ;
            Point newPointm = new Point((boxpoint.X - 6) - this.lblModel.Width, namepoint.Y);
            this.lblModel.Location = newPointm;
            this.lblParamSet.Text = DatabaseManager.GetString("dlg_create_starter_param_rev");
            namepoint = this.lblParamSet.Location;
            boxpoint = this.comboBoxPSRevision.Location; ;
            Point newPointd = new Point((boxpoint.X - 6) - this.lblParamSet.Width, namepoint.Y);
            this.lblParamSet.Location = newPointd;
            this.btnOk.Text = DatabaseManager.GetString("dlg_create_starter_create_btn");
            this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
        }
    }
}
