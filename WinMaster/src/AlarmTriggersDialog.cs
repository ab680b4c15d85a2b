/*
 * Shows a fixed-size modal dialog that lists three translated trigger names in a combo box. The
 * constructor fills the box, preselects the first entry and replaces the designer captions with
 * DatabaseManager strings. Setup stores the selected index as the trigger type and closes with OK.
 * Cancel closes with Cancel and leaves the stored type as it was, so callers check the dialog
 * result before reading TriggerType.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace WinMaster
{
    /// <summary>
    /// Lets the operator pick an alarm trigger type. TriggerType is read after ShowDialog returns
    /// OK.
    /// </summary>
    public class AlarmTriggersDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnSetup;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBoxTrigger;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label lblType;
        /// <summary>
        /// Written only in btnSetup_Click and read through TriggerType.
        /// </summary>
        private Alarms.AlarmTriggerType triggerType;
        private System.Windows.Forms.ComboBox comboBoxTriggers;
        private System.ComponentModel.Container components;

        public AlarmTriggersDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Item order is the enum mapping. btnSetup_Click casts the selected index straight to
            // AlarmTriggerType, so indexes 0 to 2 must match that enum's values.
            comboBoxTriggers.Items.Add(DatabaseManager.GetString("dlg_alarm_trigger_starter_trip"));
            comboBoxTriggers.Items.Add(DatabaseManager.GetString("dlg_alarm_trigger_global_trip"));
            comboBoxTriggers.Items.Add(DatabaseManager.GetString("dlg_alarm_trigger_network_error"));

            // Preselecting the first entry means clicking Setup at once casts index 0 to the
            // trigger type.
            comboBoxTriggers.SelectedIndex = 0;

            //Setup the language
            Text = DatabaseManager.GetString("dlg_alarm_trigger_title");
            groupBoxTrigger.Text = DatabaseManager.GetString("dlg_alarm_trigger_hdr");
            labelMessage.Text = DatabaseManager.GetString("dlg_alarm_trigger_message");
            lblType.Text = DatabaseManager.GetString("dlg_alarm_trigger_label");
            // Right-aligns the label 6 px left of the combo box after the translated text resizes
            // it, so it must follow the Text assignment. With the designer sizes: 144 - 6 - 66 =
            // 72.
            lblType.Location = new Point(comboBoxTriggers.Location.X - 6 - lblType.Width, lblType.Location.Y);
            // These assignments replace the designer texts "&Cancel" and "&Setup Alarm", so any
            // access key now comes from the translated string.
            btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
            btnSetup.Text = DatabaseManager.GetString("dlg_alarm_trigger_setup_btn");
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose(true). The base form then
        /// releases its own controls.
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

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Form Designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSetup = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBoxTrigger = new System.Windows.Forms.GroupBox();
            this.lblType = new System.Windows.Forms.Label();
            this.comboBoxTriggers = new System.Windows.Forms.ComboBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.groupBoxTrigger.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSetup
            // 
            this.btnSetup.Location = new System.Drawing.Point(172, 123);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(105, 23);
            this.btnSetup.TabIndex = 0;
            this.btnSetup.Text = "&Setup Alarm";
            this.btnSetup.UseVisualStyleBackColor = true;
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(283, 123);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBoxTrigger
            // 
            this.groupBoxTrigger.Controls.Add(this.lblType);
            this.groupBoxTrigger.Controls.Add(this.comboBoxTriggers);
            this.groupBoxTrigger.Controls.Add(this.labelMessage);
            this.groupBoxTrigger.Location = new System.Drawing.Point(12, 12);
            this.groupBoxTrigger.Name = "groupBoxTrigger";
            this.groupBoxTrigger.Size = new System.Drawing.Size(361, 95);
            this.groupBoxTrigger.TabIndex = 2;
            this.groupBoxTrigger.TabStop = false;
            this.groupBoxTrigger.Text = "Trigger Type";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(72, 58);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(66, 13);
            this.lblType.TabIndex = 2;
            this.lblType.Text = "Trigger type:";
            // 
            // comboBoxTriggers
            // 
            this.comboBoxTriggers.FormattingEnabled = true;
            this.comboBoxTriggers.Location = new System.Drawing.Point(144, 55);
            this.comboBoxTriggers.Name = "comboBoxTriggers";
            this.comboBoxTriggers.Size = new System.Drawing.Size(202, 21);
            this.comboBoxTriggers.TabIndex = 1;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(16, 25);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(198, 13);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "Please select a trigger type for the alarm:";
            // 
            // AlarmTriggersDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 159);
            this.Controls.Add(this.groupBoxTrigger);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmTriggersDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Alarm Trigger";
            this.groupBoxTrigger.ResumeLayout(false);
            this.groupBoxTrigger.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // A Cancel result tells the caller that TriggerType was not set by this dialog.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        public Alarms.AlarmTriggerType TriggerType
        {
            get
            {
                // Holds the enum default until Setup is clicked, so it is meaningful only after an
                // OK result.
                return triggerType;
            }
        }

        private void btnSetup_Click(object sender, EventArgs e)
        {
            // The value is stored before DialogResult is set, so it is already in place when
            // ShowDialog returns OK. For example, picking the third entry, index 2, gives the enum
            // member whose value is 2.
            triggerType = (Alarms.AlarmTriggerType)comboBoxTriggers.SelectedIndex;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
