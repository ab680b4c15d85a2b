/*
 * Lets the user pick one trip name to simulate. The constructor fills a list box with the given
 * names and selects the first, and LoadText replaces the designer captions with strings from
 * DatabaseManager. The two buttons close the form with a DialogResult of OK or Cancel. After OK,
 * SelectedTrip returns the highlighted name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace WinMaster
{
    public class SimulateTripDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnSimulate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpBxSelectTrip;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ListBox listBoxTrips;
        private System.ComponentModel.Container components;

        /// <summary>
        /// tripNames must be non-empty, since selecting index 0 on an empty list box throws
        /// ArgumentOutOfRangeException. The preselection keeps SelectedTrip readable when the user
        /// confirms without clicking a name.
        /// </summary>
        public SimulateTripDialog(List<string> tripNames)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            foreach (string tripName in tripNames)
            {
                listBoxTrips.Items.Add(tripName);
            }
            listBoxTrips.SelectedIndex = 0;

            LoadText();
        }

        /// <summary>
        /// Returns the first selected item cast to string; the only items are the trip names added
        /// in the constructor.
        /// </summary>
        public string SelectedTrip
        {
            get
            {
                string trip = (string) listBoxTrips.SelectedItems[0];
                return trip;
            }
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

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Form Designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSimulate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBxSelectTrip = new System.Windows.Forms.GroupBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.listBoxTrips = new System.Windows.Forms.ListBox();
            this.grpBxSelectTrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSimulate
            // 
            this.btnSimulate.Location = new System.Drawing.Point(21, 313);
            this.btnSimulate.Name = "btnSimulate";
            this.btnSimulate.Size = new System.Drawing.Size(199, 23);
            this.btnSimulate.TabIndex = 0;
            this.btnSimulate.Text = "&Simulate Trip";
            this.btnSimulate.UseVisualStyleBackColor = true;
            this.btnSimulate.Click += new System.EventHandler(this.btnSimulate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(226, 313);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpBxSelectTrip
            // 
            this.grpBxSelectTrip.Controls.Add(this.lblMessage);
            this.grpBxSelectTrip.Controls.Add(this.listBoxTrips);
            this.grpBxSelectTrip.Location = new System.Drawing.Point(12, 12);
            this.grpBxSelectTrip.Name = "grpBxSelectTrip";
            this.grpBxSelectTrip.Size = new System.Drawing.Size(310, 294);
            this.grpBxSelectTrip.TabIndex = 2;
            this.grpBxSelectTrip.TabStop = false;
            this.grpBxSelectTrip.Text = "Select Trip";
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(6, 21);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(172, 13);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "Select the trip you wish to simulate:";
            // 
            // listBoxTrips
            // 
            this.listBoxTrips.FormattingEnabled = true;
            this.listBoxTrips.Location = new System.Drawing.Point(6, 46);
            this.listBoxTrips.Name = "listBoxTrips";
            this.listBoxTrips.Size = new System.Drawing.Size(298, 238);
            this.listBoxTrips.TabIndex = 0;
            // 
            // SimulateTripDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 348);
            this.Controls.Add(this.grpBxSelectTrip);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSimulate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimulateTripDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Simulate Trip";
            this.grpBxSelectTrip.ResumeLayout(false);
            this.grpBxSelectTrip.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// OK marks SelectedTrip as the user's choice, while btnCancel_Click closes with Cancel.
        /// </summary>
        private void btnSimulate_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion

        /// <summary>
        /// Runs after InitializeComponent, so the database strings replace the designer's fixed
        /// captions. The simulate button reuses the dialog title key.
        /// </summary>
        private void LoadText()
        {
            Text = DatabaseManager.GetString("dlg_simulate_trip_title");
            grpBxSelectTrip.Text = DatabaseManager.GetString("dlg_simulate_trip_select_trip_hdr");
            lblMessage.Text = DatabaseManager.GetString("dlg_simulate_trip_select_message");
            btnSimulate.Text = DatabaseManager.GetString("dlg_simulate_trip_title");
            btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
        }
    }
}
