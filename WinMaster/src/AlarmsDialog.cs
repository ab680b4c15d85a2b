/*
 * Modal editor for the alarm list that AlarmManager owns. It edits the passed List<Alarm> directly
 * and keeps listBoxAlarms in step, so list box index i always shows alarm i. Add asks
 * AlarmTriggersDialog for a trigger type and opens the matching setup dialog. Edit picks the
 * dialog from the selected alarm's trigger type and stores whatever alarm that dialog returns at
 * the same index. Enable, Disable, Test and Remove act on the selected entry. OK only closes the
 * form, since every change is already in the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WinMaster.Alarms;

namespace WinMaster
{
    public class AlarmsDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox grpBxAlarms;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListBox listBoxAlarms;
        private System.Windows.Forms.Button btnDisable;
        private System.Windows.Forms.Button btnEnable;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnTest;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Stores the list of running motors so that starter alarms can be checked
        /// </summary>
        private int[] activeAddresses;

        /// <summary>
        /// The caller's own list reference; every add, replace and remove made here is seen by the
        /// caller once the dialog closes.
        /// </summary>
        private List<Alarm> alarmList;

        /// <summary>
        /// Passed on to the starter trip dialogs and used to check that an edited alarm's starter
        /// still resolves to a record.
        /// </summary>
        private GetStarterRecordDelegate getStarterRecordDelegate;

        public AlarmsDialog(List<Alarm> pAlarms, int[] pActiveAddresses, GetStarterRecordDelegate pGetStarterRecordDelegate)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            alarmList = pAlarms;

            // Items are added in list order so list box positions match alarmList positions, which
            // every handler below relies on.
            foreach (Alarm item in pAlarms)
            {
                // Disabled entries show the name plus a localized suffix; btnEnable_Click and
                // btnDisable_Click rewrite the item text the same way.
                if (item.Enabled == true)
                    listBoxAlarms.Items.Add(item.Name);
                else
                    listBoxAlarms.Items.Add(item.Name + " - " + DatabaseManager.GetString("dlg_alarm_disabled"));
            }

            activeAddresses = pActiveAddresses;
            getStarterRecordDelegate = pGetStarterRecordDelegate;


            // The localized strings replace the designer's default captions, so this must run
            // after InitializeComponent has created the controls.
            Text = DatabaseManager.GetString("dlg_alarms_title");
            grpBxAlarms.Text = DatabaseManager.GetString("dlg_alarms_setup_hdr");
            btnAdd.Text = DatabaseManager.GetString("dlg_alarms_add_btn");
            btnRemove.Text = DatabaseManager.GetString("dlg_alarms_remove_btn");
            btnEdit.Text = DatabaseManager.GetString("dlg_alarms_edit_btn");
            btnEnable.Text = DatabaseManager.GetString("dlg_alarms_enable_btn");
            btnDisable.Text = DatabaseManager.GetString("dlg_alarms_disable_btn");
            btnTest.Text = DatabaseManager.GetString("dlg_alarms_test_btn");
            btnOk.Text = DatabaseManager.GetString("dlg_ok");

        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBxAlarms = new System.Windows.Forms.GroupBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnDisable = new System.Windows.Forms.Button();
            this.btnEnable = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.listBoxAlarms = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpBxAlarms.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBxAlarms
            // 
            this.grpBxAlarms.Controls.Add(this.btnTest);
            this.grpBxAlarms.Controls.Add(this.btnDisable);
            this.grpBxAlarms.Controls.Add(this.btnEnable);
            this.grpBxAlarms.Controls.Add(this.btnEdit);
            this.grpBxAlarms.Controls.Add(this.btnRemove);
            this.grpBxAlarms.Controls.Add(this.btnAdd);
            this.grpBxAlarms.Controls.Add(this.listBoxAlarms);
            this.grpBxAlarms.Location = new System.Drawing.Point(12, 12);
            this.grpBxAlarms.Name = "grpBxAlarms";
            this.grpBxAlarms.Size = new System.Drawing.Size(471, 281);
            this.grpBxAlarms.TabIndex = 0;
            this.grpBxAlarms.TabStop = false;
            this.grpBxAlarms.Text = "Alarm Setup";
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(358, 178);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(100, 23);
            this.btnTest.TabIndex = 6;
            this.btnTest.Text = "&Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnDisable
            // 
            this.btnDisable.Location = new System.Drawing.Point(358, 147);
            this.btnDisable.Name = "btnDisable";
            this.btnDisable.Size = new System.Drawing.Size(100, 23);
            this.btnDisable.TabIndex = 5;
            this.btnDisable.Text = "Di&sable";
            this.btnDisable.UseVisualStyleBackColor = true;
            this.btnDisable.Click += new System.EventHandler(this.btnDisable_Click);
            // 
            // btnEnable
            // 
            this.btnEnable.Location = new System.Drawing.Point(358, 116);
            this.btnEnable.Name = "btnEnable";
            this.btnEnable.Size = new System.Drawing.Size(100, 23);
            this.btnEnable.TabIndex = 4;
            this.btnEnable.Text = "E&nable";
            this.btnEnable.UseVisualStyleBackColor = true;
            this.btnEnable.Click += new System.EventHandler(this.btnEnable_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(358, 85);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(100, 23);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "&Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(358, 54);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(100, 23);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(358, 23);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // listBoxAlarms
            // 
            this.listBoxAlarms.FormattingEnabled = true;
            this.listBoxAlarms.Location = new System.Drawing.Point(16, 23);
            this.listBoxAlarms.Name = "listBoxAlarms";
            this.listBoxAlarms.Size = new System.Drawing.Size(329, 238);
            this.listBoxAlarms.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(373, 309);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // AlarmsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 345);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpBxAlarms);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Alarms";
            this.grpBxAlarms.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        private void btnOk_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            AlarmTriggersDialog alarmTrigsDialog = new AlarmTriggersDialog();
            if (alarmTrigsDialog.ShowDialog() == DialogResult.OK)
            {
                // A trigger type not listed here adds nothing.
                switch (alarmTrigsDialog.TriggerType)
                {
                    case WinMaster.Alarms.AlarmTriggerType.IndividualTrip:
                        SetupStarterTripAlarm();
                        break;
                    case WinMaster.Alarms.AlarmTriggerType.NetworkError:
                        SetupNetworkErrorAlarm();
                        break;
                    case WinMaster.Alarms.AlarmTriggerType.GlobalTrip:
                        SetupGlobalTripAlarm();
                        break;
                }
            }
        }

        private void SetupNetworkErrorAlarm()
        {
            NetworkErrorAlarmDialog dialog = new NetworkErrorAlarmDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                alarmList.Add(dialog.NetworkAlarm);
                listBoxAlarms.Items.Add(dialog.NetworkAlarm.Name);
                // Selecting the new last item highlights the alarm just added, whose index is also
                // the last in alarmList.
                listBoxAlarms.SelectedIndex = listBoxAlarms.Items.Count - 1;
            }
        }

        private void SetupStarterTripAlarm()
        {
            // Starter trip alarms need at least one active address to choose from; with null or
            // empty addresses only a warning is shown.
            if (activeAddresses != null && activeAddresses.Length > 0)
            {
                StarterTripAlarmDialog dialog = new StarterTripAlarmDialog(activeAddresses, getStarterRecordDelegate);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    alarmList.Add(dialog.TripAlarm);
                    listBoxAlarms.Items.Add(dialog.TripAlarm.Name);
                    listBoxAlarms.SelectedIndex = listBoxAlarms.Items.Count - 1;
                }
            }
            else
            {
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_alarm_no_enabled_starters"));
            }
        }

        private void EditNetworkAlarm(Alarm alarm)
        {
            NetworkErrorAlarmDialog dialog = new NetworkErrorAlarmDialog(alarm);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The dialog's alarm replaces the entry at the selected index in both the list and
                // the list box.
                alarmList[listBoxAlarms.SelectedIndex] = dialog.NetworkAlarm;
                listBoxAlarms.Items[listBoxAlarms.SelectedIndex] = dialog.NetworkAlarm.Name;
            }
        }

        private void EditStarterTripAlarm(Alarm alarm)
        {
            // A null record means the alarm's address no longer resolves, so the edit is refused
            // and the address is appended to the message, e.g. the localized text then " 12" for
            // address 12.
            StarterRecord record = getStarterRecordDelegate(alarm.StarterAddress);
            if (record != null)
            {
                StarterTripAlarmDialog dialog = new StarterTripAlarmDialog(activeAddresses, getStarterRecordDelegate, alarm);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    alarmList[listBoxAlarms.SelectedIndex] = dialog.TripAlarm;
                    listBoxAlarms.Items[listBoxAlarms.SelectedIndex] = dialog.TripAlarm.Name;
                }
            }
            else
            {
                int address = alarm.StarterAddress;
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_alarm_edit_fail") + " " + address.ToString());
            }

        }

        private void SetupGlobalTripAlarm()
        {
            // Global trip alarms carry no starter address, so unlike starter trip alarms they need
            // no active starters.
            GlobalTripAlarmDialog dialog = new GlobalTripAlarmDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                alarmList.Add(dialog.TripAlarm);
                listBoxAlarms.Items.Add(dialog.TripAlarm.Name);
                listBoxAlarms.SelectedIndex = listBoxAlarms.Items.Count - 1;
            }
        }

        private void EditGlobalTripAlarm(Alarm alarm)
        {
            GlobalTripAlarmDialog dialog = new GlobalTripAlarmDialog(alarm);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                alarmList[listBoxAlarms.SelectedIndex] = dialog.TripAlarm;
                listBoxAlarms.Items[listBoxAlarms.SelectedIndex] = dialog.TripAlarm.Name;
            }
        }

        private void btnTest_Click(object sender, System.EventArgs e)
        {
            if (listBoxAlarms.SelectedItem != null)
            {
                // Resetting before TestAlarm means the test starts from a reset output even if the
                // alarm was already active.
                string name = alarmList[listBoxAlarms.SelectedIndex].Name;
                alarmList[listBoxAlarms.SelectedIndex].Output.ResetAlarm();
                alarmList[listBoxAlarms.SelectedIndex].Output.TestAlarm(name);
            }
        }

        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            // Trigger types other than the three below leave the alarm unedited.
            if (listBoxAlarms.SelectedIndex >= 0)
            {
                Alarm alarm = alarmList[listBoxAlarms.SelectedIndex];
                switch (alarm.Trigger.TriggerType)
                {
                    case WinMaster.Alarms.AlarmTriggerType.IndividualTrip:
                        EditStarterTripAlarm(alarm);
                        break;
                    case WinMaster.Alarms.AlarmTriggerType.NetworkError:
                        EditNetworkAlarm(alarm);
                        break;
                    case WinMaster.Alarms.AlarmTriggerType.GlobalTrip:
                        EditGlobalTripAlarm(alarm);
                        break;
                }
            }
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            if (listBoxAlarms.SelectedItem != null)
            {
                string name = alarmList[listBoxAlarms.SelectedIndex].Name;

                string msgRemove = DatabaseManager.GetString("mb_alarm_remove_confirm");
                // The [aa] placeholder in the localized confirmation is replaced with the alarm's
                // name.
                msgRemove = msgRemove.Replace("[aa]", name);
                if (WinMasterMessage.ShowWarningYesNo(msgRemove) == DialogResult.Yes)
                {
                    int index = listBoxAlarms.SelectedIndex;
                    // Removing at the same index from both lists keeps them aligned.
                    alarmList.RemoveAt(index);
                    listBoxAlarms.Items.RemoveAt(index);

                    // Reselects the entry that moved into the removed slot, or else the new last
                    // one; e.g. with three alarms, removing index 2 leaves two, so 1 >= 2 fails
                    // and index 1 is selected; removing the only alarm selects nothing here.
                    if (listBoxAlarms.Items.Count - 1 >= index)
                    {
                        listBoxAlarms.SelectedIndex = index;
                    }
                    else if (listBoxAlarms.Items.Count > 0)
                    {
                        listBoxAlarms.SelectedIndex = listBoxAlarms.Items.Count - 1;
                    }
                }
            }
        }

        private void btnEnable_Click(object sender, System.EventArgs e)
        {
            if (listBoxAlarms.SelectedIndex >= 0)
            {
                Alarm alarm = alarmList[listBoxAlarms.SelectedIndex];
                // Enabling only changes the flag and the text; the output is left as is until the
                // manager activates it.
                alarm.Enabled = true;
                listBoxAlarms.Items[listBoxAlarms.SelectedIndex] = alarm.Name;

            }
        }

        private void btnDisable_Click(object sender, System.EventArgs e)
        {
            if (listBoxAlarms.SelectedIndex >= 0)
            {
                Alarm alarm = alarmList[listBoxAlarms.SelectedIndex];
                // The output is reset before disabling so a disabled alarm is not left active,
                // since the manager's activation checks skip disabled alarms.
                alarm.Output.ResetAlarm();
                alarm.Enabled = false;
                listBoxAlarms.Items[listBoxAlarms.SelectedIndex] = alarm.Name + " - " + DatabaseManager.GetString("dlg_alarm_disabled");
            }
        }


    }
}
