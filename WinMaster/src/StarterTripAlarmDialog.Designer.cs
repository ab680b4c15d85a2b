using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using WMDatabase;
using WMComms;
using WinMaster.Alarms;

namespace WinMaster
{
    public class StarterTripAlarmDialog : System.Windows.Forms.Form
    {
    #region Data members
        private Button btnOK;
        private Button btnCancel;
        private GroupBox grpBxAlarmOutput;
        private GroupBox groupBoxNAme;
        private TextBox textBoxName;
        private Label lblName;
        private AlarmOutput alarmOutput;
        private Alarm tripAlarm;
        private GroupBox groupBoxTrip;
        private GroupBox groupBoxAddress;
        private Label lblAddresMssg;
        private Label lblTrip;
        private ComboBox comboBoxTrips;
        private Label lblAddress;
        private ComboBox comboBoxAddress;
        private Label lblAlarmOutputMssg;
        private Label lblOutput;
        private Button btnAlarmOutput;
        private GetStarterRecordDelegate getStarterRecordDelegate;
        private List<TripRecord> productTrips;
        private RadioButton radioBtnTriggerIndividual;
        private RadioButton radioBtnTriggerAny;
        #endregion  

        /// <summary>
        /// Constructor for editing an existing starter trip alarm 
        /// </summary>
        public StarterTripAlarmDialog(int[] activeAddresses, GetStarterRecordDelegate pGetStarterRecordDelegate, Alarm existingAlarm)
        {
            InitializeComponent();
            
            //Set the name field to the existing alarm's
            this.textBoxName.Text = existingAlarm.Name;

            //Save a reference to the starter record delegate
            this.getStarterRecordDelegate = pGetStarterRecordDelegate;

            //Set the addresses
            this.comboBoxAddress.DataSource = activeAddresses;
            
            //Populate the starter trip list
            StarterRecord starterRecord = pGetStarterRecordDelegate(existingAlarm.StarterAddress);            
            FillTripsListBox(starterRecord.ProductTypeCode);

            int selectStarterIndex = 0;
            int starterIndex = 0;
            int numStarters = activeAddresses.Length;
           
            //Set the starter address
            while (starterIndex < numStarters)
            {
                if (activeAddresses[starterIndex] == existingAlarm.StarterAddress)
                    selectStarterIndex = starterIndex;
                starterIndex++;
            }

            this.comboBoxAddress.SelectedIndex = selectStarterIndex;

            //Set the selected trip 
            int productTripIndex = 0;
            while (productTripIndex < this.productTrips.Count)
            {
                if (this.productTrips[ productTripIndex].TripCode == existingAlarm.Trigger.TripCode)
                {
                    //Get the language index for the trip             
                    int languageIndex = DatabaseManager.GetTripLanguageIndex(starterRecord.ProductTypeCode);

                    //Select that trip in the dialog
                    for (int tripIndex = 0; tripIndex < this.comboBoxTrips.Items.Count; tripIndex++)
                    {
                        if (this.comboBoxTrips.Items[tripIndex].ToString() == productTrips[productTripIndex].TripNameTranslations[languageIndex])
                            this.comboBoxTrips.SelectedIndex = tripIndex;
                    }    
                }

                productTripIndex++;
            }

            //Set alarm trigger condition
            if (existingAlarm.Trigger.TriggerOnAnyTrip == true)
            {
                this.radioBtnTriggerAny.Checked = true;
                this.radioBtnTriggerIndividual.Checked = false;
            }
            else
            {
                this.radioBtnTriggerAny.Checked = false;
                this.radioBtnTriggerIndividual.Checked = true;
            }    

            //Set the output
            AlarmOutput output = existingAlarm.Output;
            this.alarmOutput = output;
            this.lblOutput.Text = AlarmOutputSetupDialog.GetAlarmOutputText(output.ShowWindow, output.PlaySound, output.RunCommandLine);

            //Save as the current alarm
            this.tripAlarm = existingAlarm;

            LoadText();
        }

        /// <summary>
        /// Constructor for creating a new trip alarm
        /// </summary>
        public StarterTripAlarmDialog(int[] activeAddresses, GetStarterRecordDelegate pGetStarterRecordDelegate)
        {
            InitializeComponent();

            this.getStarterRecordDelegate = pGetStarterRecordDelegate;

            this.comboBoxAddress.DataSource = activeAddresses;
            this.comboBoxAddress.SelectedIndex = 0;

            SetDefaultTrip(activeAddresses[0]);

            this.radioBtnTriggerAny.Checked = true;
           
            //No output is defined
            alarmOutput = null;

            //Dialog hasn't been closed yet, so no alarm has been 
            //created or edited
            tripAlarm = null;

            LoadText();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;  
          
        #region Designer generated code
        private void InitializeComponent()
        {
            //Instantiate data members
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBxAlarmOutput = new System.Windows.Forms.GroupBox();
            this.lblOutput = new System.Windows.Forms.Label();
            this.btnAlarmOutput = new System.Windows.Forms.Button();
            this.lblAlarmOutputMssg = new System.Windows.Forms.Label();
            this.groupBoxNAme = new System.Windows.Forms.GroupBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.groupBoxTrip = new System.Windows.Forms.GroupBox();
            this.radioBtnTriggerIndividual = new System.Windows.Forms.RadioButton();
            this.radioBtnTriggerAny = new System.Windows.Forms.RadioButton();
            this.lblTrip = new System.Windows.Forms.Label();
            this.comboBoxTrips = new System.Windows.Forms.ComboBox();
            this.groupBoxAddress = new System.Windows.Forms.GroupBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.comboBoxAddress = new System.Windows.Forms.ComboBox();
            this.lblAddresMssg = new System.Windows.Forms.Label();
            this.grpBxAlarmOutput.SuspendLayout();
            this.groupBoxNAme.SuspendLayout();
            this.groupBoxTrip.SuspendLayout();
            this.groupBoxAddress.SuspendLayout();
            this.SuspendLayout();
        
            //Set button positions and text
            this.btnOK.Location = new System.Drawing.Point(219, 402);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            this.btnCancel.Location = new System.Drawing.Point(315, 402);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            //grpBxAlarmOutput
            this.grpBxAlarmOutput.Controls.Add(this.lblOutput); 
            this.grpBxAlarmOutput.Controls.Add(this.btnAlarmOutput);
            this.grpBxAlarmOutput.Controls.Add(this.lblAlarmOutputMssg);
            this.grpBxAlarmOutput.Location = new System.Drawing.Point(14, 280);
            this.grpBxAlarmOutput.Name = "grpBxAlarmOutput";
            this.grpBxAlarmOutput.Size = new System.Drawing.Size(391, 108);
            this.grpBxAlarmOutput.TabIndex = 5;
            this.grpBxAlarmOutput.TabStop = false;
            this.grpBxAlarmOutput.Text = "Alarm Output";

            //lblOutput
            this.lblOutput.AutoSize = true;
            this.lblOutput.Location = new System.Drawing.Point(18, 79);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(102, 13);
            this.lblOutput.TabIndex = 5;
            this.lblOutput.Text = "Output type: Not set";

            //btnAlarmOutput
            this.btnAlarmOutput.Location = new System.Drawing.Point(16, 45);
            this.btnAlarmOutput.Name = "btnAlarmOutput";
            this.btnAlarmOutput.Size = new System.Drawing.Size(180, 23);
            this.btnAlarmOutput.TabIndex = 4;
            this.btnAlarmOutput.Text = "&Setup Alarm Output";
            this.btnAlarmOutput.UseVisualStyleBackColor = true;
            this.btnAlarmOutput.Click += new System.EventHandler(this.btnAlarmOutput_Click);

            //lblAlarmOutputMssg
            this.lblAlarmOutputMssg.AutoSize = true;
            this.lblAlarmOutputMssg.Location = new System.Drawing.Point(13, 20);
            this.lblAlarmOutputMssg.Name = "lblAlarmOutputMssg";
            this.lblAlarmOutputMssg.Size = new System.Drawing.Size(245, 13);
            this.lblAlarmOutputMssg.TabIndex = 3;
            this.lblAlarmOutputMssg.Text = "Setup an output to run when the alarm is triggered:";
            
            //groupBoxNAme
            this.groupBoxNAme.Controls.Add(this.textBoxName);
            this.groupBoxNAme.Controls.Add(this.lblName);
            this.groupBoxNAme.Location = new System.Drawing.Point(14, 12);
            this.groupBoxNAme.Name = "groupBoxNAme";
            this.groupBoxNAme.Size = new System.Drawing.Size(391, 62);
            this.groupBoxNAme.TabIndex = 6;
            this.groupBoxNAme.TabStop = false;
            this.groupBoxNAme.Text = "Alarm Name";

            //textBoxName
            this.textBoxName.Location = new System.Drawing.Point(92, 25);
            this.textBoxName.MaxLength = 40;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(274, 20);
            this.textBoxName.TabIndex = 1;
            
            //lblName
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(47, 28);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            
            //groupBoxTrip
            this.groupBoxTrip.Controls.Add(this.radioBtnTriggerIndividual);
            this.groupBoxTrip.Controls.Add(this.radioBtnTriggerAny);
            this.groupBoxTrip.Controls.Add(this.lblTrip);
            this.groupBoxTrip.Controls.Add(this.comboBoxTrips);
            this.groupBoxTrip.Location = new System.Drawing.Point(14, 165);
            this.groupBoxTrip.Name = "groupBoxTrip";
            this.groupBoxTrip.Size = new System.Drawing.Size(391, 109);
            this.groupBoxTrip.TabIndex = 7;
            this.groupBoxTrip.TabStop = false;
            this.groupBoxTrip.Text = "Starter Trip";
            
            //RadioBtnTriggerIndividual
            this.radioBtnTriggerIndividual.AutoSize = true;
            this.radioBtnTriggerIndividual.Location = new System.Drawing.Point(21, 43);
            this.radioBtnTriggerIndividual.Name = "radioBtnTriggerIndividual";
            this.radioBtnTriggerIndividual.Size = new System.Drawing.Size(163, 17);
            this.radioBtnTriggerIndividual.TabIndex = 5;
            this.radioBtnTriggerIndividual.TabStop = true;
            this.radioBtnTriggerIndividual.Text = "Trigger alarm on indvidual trip";
            this.radioBtnTriggerIndividual.UseVisualStyleBackColor = true;
            this.radioBtnTriggerIndividual.CheckedChanged += new System.EventHandler(this.radioBtnTriggerIndividual_CheckedChanged);

            //RadioBtnTriggerAny
            this.radioBtnTriggerAny.AutoSize = true;
            this.radioBtnTriggerAny.Location = new System.Drawing.Point(21, 20);
            this.radioBtnTriggerAny.Name = "radioBtnTriggerAny";
            this.radioBtnTriggerAny.Size = new System.Drawing.Size(141, 17);
            this.radioBtnTriggerAny.TabIndex = 4;
            this.radioBtnTriggerAny.TabStop = true;
            this.radioBtnTriggerAny.Text = "Trigger alarm on any trip ";
            this.radioBtnTriggerAny.UseVisualStyleBackColor = true;
            this.radioBtnTriggerAny.CheckedChanged += new System.EventHandler(this.radioBtnTriggerAny_CheckedChanged);

            //lblTrip
            this.lblTrip.AutoSize = true;
            this.lblTrip.Location = new System.Drawing.Point(109, 77);
            this.lblTrip.Name = "lblTrip";
            this.lblTrip.Size = new System.Drawing.Size(28, 13);
            this.lblTrip.TabIndex = 3;
            this.lblTrip.Text = "Trip:";
            
            //comboboxTrips
            this.comboBoxTrips.FormattingEnabled = true;
            this.comboBoxTrips.Location = new System.Drawing.Point(143, 74);
            this.comboBoxTrips.Name = "comboBoxTrips";
            this.comboBoxTrips.Size = new System.Drawing.Size(223, 21);
            this.comboBoxTrips.TabIndex = 2;

            //groupBoxAddress
            this.groupBoxAddress.Controls.Add(this.lblAddress);
            this.groupBoxAddress.Controls.Add(this.comboBoxAddress);
            this.groupBoxAddress.Controls.Add(this.lblAddresMssg);
            this.groupBoxAddress.Location = new System.Drawing.Point(14, 80);
            this.groupBoxAddress.Name = "groupBoxAddress";
            this.groupBoxAddress.Size = new System.Drawing.Size(391, 78);
            this.groupBoxAddress.TabIndex = 8;
            this.groupBoxAddress.TabStop = false;
            this.groupBoxAddress.Text = "Starter Address";

            //lblAddress
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(89, 49);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(48, 13);
            this.lblAddress.TabIndex = 2;
            this.lblAddress.Text = "Address:";

            //comboAddress
            this.comboBoxAddress.FormattingEnabled = true;
            this.comboBoxAddress.Location = new System.Drawing.Point(143, 45);
            this.comboBoxAddress.Name = "comboBoxAddress";
            this.comboBoxAddress.Size = new System.Drawing.Size(223, 21);
            this.comboBoxAddress.TabIndex = 1;
            this.comboBoxAddress.SelectedIndexChanged += new System.EventHandler(this.comboBoxAddress_SelectedIndexChanged);

            //lblAddressMssg
            this.lblAddresMssg.AutoSize = true;
            this.lblAddresMssg.Location = new System.Drawing.Point(13, 19);
            this.lblAddresMssg.Name = "lblAddresMssg";
            this.lblAddresMssg.Size = new System.Drawing.Size(276, 13);
            this.lblAddresMssg.TabIndex = 0;
            this.lblAddresMssg.Text = "Select the address of the starter that will trigger the alarm:";

            //Form configuration
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            //Set window dimenstions
            this.ClientSize = new System.Drawing.Size(417, 438);

            //Add controls to the form 
            this.Controls.Add(this.groupBoxAddress);     
            this.Controls.Add(this.groupBoxTrip);
            this.Controls.Add(this.groupBoxNAme);
            this.Controls.Add(this.grpBxAlarmOutput);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StarterTripAlarmDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Starter Trip Alarm";

            //Signal that the form has been modified
            this.grpBxAlarmOutput.ResumeLayout(false);
            this.grpBxAlarmOutput.PerformLayout();
            this.groupBoxNAme.ResumeLayout(false);
            this.groupBoxNAme.PerformLayout();
            this.groupBoxTrip.ResumeLayout(false);
            this.groupBoxTrip.PerformLayout();
            this.groupBoxAddress.ResumeLayout(false);
            this.groupBoxAddress.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
       
        #region Clean up resources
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
        #endregion

        #region Exposed properties
        public Alarm TripAlarm
        {
            get
            {
                return this.tripAlarm;
            }
        }


        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel; 
            this.Close();
        }

        private void comboBoxAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            //get the address
            int address = int.Parse(comboBoxAddress.Items[comboBoxAddress.SelectedIndex].ToString());

            //Use the default trip codes
            SetDefaultTrip(address);
        }

        private void SetDefaultTrip(int starterAddress)
        {
            //Get the starter record
            StarterRecord starterRecord = getStarterRecordDelegate(starterAddress);

            //Fill the trip combobox
            FillTripsListBox(starterRecord.ProductTypeCode);

            if (comboBoxTrips.Items.Count > 0)
                comboBoxTrips.SelectedIndex = 0;
        }

        private void FillTripsListBox(int productCode)
        {
            this.productTrips = DatabaseManager.GetProductTripRecords(productCode);

            comboBoxTrips.Items.Clear();

            if (productTrips != null)
            {
                string tripName;

                int languageIndex = DatabaseManager.GetTripLanguageIndex(productCode);

                foreach( TripRecord tripRecord in productTrips)
                {
                    tripName = tripRecord.TripNameTranslations[languageIndex];
                    if (tripName.Length > 0)
                        comboBoxTrips.Items.Add(tripName);
                }
            }
        }

        private void btnAlarmOutput_Click(object sender, EventArgs e)
        {
            AlarmOutputSetupDialog dialog;
            AlarmOutput output;

            if (this.textBoxName.Text.Length > 0)
            {
                string outputMssg;

                if (this.radioBtnTriggerIndividual.Checked == true)
                    outputMssg = this.comboBoxTrips.Items[this.comboBoxTrips.SelectedIndex].ToString() + " " + DatabaseManager.GetString("dlg_alarm_output_alarm_active_mssg").ToLower() + " " + this.comboBoxAddress.Items[this.comboBoxAddress.SelectedIndex].ToString();
                else            
                    outputMssg = DatabaseManager.GetString("dlg_alarm_output_alarm_active_mssg") + " " + this.comboBoxAddress.Items[this.comboBoxAddress.SelectedIndex].ToString();
                
                //Use default text if this is a new alarm, or existing if we're editing
                if ( alarmOutput == null )
                    dialog = new AlarmOutputSetupDialog(this.textBoxName.Text, outputMssg, AlarmTriggerType.IndividualTrip);
                else
                    dialog = new AlarmOutputSetupDialog(this.textBoxName.Text, this.alarmOutput, AlarmTriggerType.IndividualTrip);
                
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    output = dialog.Output;

                    this.alarmOutput = output;
                    this.lblOutput.Text = AlarmOutputSetupDialog.GetAlarmOutputText(output.ShowWindow, output.PlaySound, output.RunCommandLine);
                }
            }
            else
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_alarm_name"));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.textBoxName.Text.Length == 0)
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_alarm_name"));
            else if (this.alarmOutput == null)
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_configure_alarm_output"));
            else
            {                
                //Create the trigger
                AlarmTrigger trigger;
                
                int address = int.Parse(this.comboBoxAddress.Items[this.comboBoxAddress.SelectedIndex].ToString());

                trigger = new AlarmTrigger(AlarmTriggerType.IndividualTrip);

                if (this.radioBtnTriggerIndividual.Checked == true)
                {
                    //Get language index to know how to interpate trip names
                    int languageIndex = DatabaseManager.GetTripLanguageIndex(getStarterRecordDelegate(address).ProductTypeCode);

                    //Find the trip code that matches the trip name 
                    int tripCode = 0;

                    foreach (TripRecord tripRecord in this.productTrips)
                    {
                        if (tripRecord.TripNameTranslations[languageIndex] == this.comboBoxTrips.Items[this.comboBoxTrips.SelectedIndex].ToString())
                            tripCode = tripRecord.TripCode;
                    }

                    trigger.TripCode = tripCode;
                    trigger.TriggerOnTripCode = true; 
                    trigger.TriggerOnAnyTrip = false;
                }
                else
                {
                    trigger.TriggerOnTripCode = false; 
                    trigger.TriggerOnAnyTrip = true;     
                }

                //Create an alarm.
                this.tripAlarm = new Alarm(this.textBoxName.Text.Trim(), address, trigger, this.alarmOutput);

                this.DialogResult = DialogResult.OK;
                this.Close(); 
            }
        }

        private void radioBtnTriggerIndividual_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioBtnTriggerIndividual.Checked == true)
            {
                this.comboBoxTrips.Enabled = true;

                if (this.comboBoxTrips.SelectedIndex < 0)
                    this.comboBoxTrips.SelectedIndex = 0;
            }
            else
                this.comboBoxTrips.Enabled = false;
        }

        private void radioBtnTriggerAny_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioBtnTriggerAny.Checked == true)
            {
                this.comboBoxTrips.Enabled = false;       
            }
            else
                this.comboBoxTrips.Enabled = true;
        }

        private void LoadText()
        {
            // Load text from database
            this.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_title");
            this.groupBoxNAme.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_name_hdr");
            this.lblName.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_name");
            Point p = lblName.Location;
            int h = textBoxName.Location.X +(-6 - lblName.Width); 
            Point pTemp = new Point(h, p.Y);
            lblName.Location = pTemp;
            this.groupBoxAddress.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_name_hdr");
            this.lblAddresMssg.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_addr_mssg");
            this.lblAddress.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_addr_lbl");
            Point pA = lblAddress.Location;
            int hA = comboBoxAddress.Location.X + (-6 - lblAddress.Width);
            Point pTempA = new Point(hA, pA.Y);
            lblAddress.Location = pTempA;
            this.groupBoxTrip.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_trip_hdr");
            this.radioBtnTriggerAny.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_trig_any");
            this.radioBtnTriggerIndividual.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_trig_individual");
            this.lblTrip.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_trip_lbl");
            Point pT = lblTrip.Location;
            int hT = comboBoxTrips.Location.X + (-6 - lblTrip.Width);
            Point pTempT = new Point(hT, pT.Y);
            lblTrip.Location = pTempT;
            this.grpBxAlarmOutput.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_output_hdr");
            this.lblAlarmOutputMssg.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_mssg");
            this.btnAlarmOutput.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_output_btn");
            if (this.alarmOutput == null)
                this.lblOutput.Text = DatabaseManager.GetString("dlg_starter_trip_alarm_output_cfg");
            this.btnOK.Text = DatabaseManager.GetString("dlg_ok");
            this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
        }
    }
}
