/*
 * Keeps the alarm list and switches alarm outputs on or off as starters fault and recover or
 * network errors arrive. The constructor loads the list through a delegate and resets each output.
 * SetupAlarms hands that same list to AlarmsDialog for editing and then saves it through a second
 * delegate. OnStarterStateChanged records each fault as a TrippedStarterRecord and activates
 * matching individual or global trip alarms. A non-fault state drops that starter's records and
 * resets alarms, keeping a global alarm on while another recorded trip still matches it.
 * OnNetworkError activates enabled alarms whose trigger names the reported comms error.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using WMComms;

namespace WinMaster.Alarms
{
    /// <summary>
    /// Read-only snapshot of one fault, built in AddTrippedStarter from the starter record looked
    /// up at trip time, so global alarm resets can be decided later without looking starters up
    /// again.
    /// </summary>
    public class TrippedStarterRecord
    {
        private int productCode;
        private int tripCode;
        private int address;
        private string starterName;

        public TrippedStarterRecord(string pName, int pAddress, int pTripCode, int pProductCode)
        {
            starterName = pName;
            address = pAddress;
            tripCode = pTripCode;
            productCode = pProductCode;
        }

        public int ProductCode
        {
            get { return this.productCode; }
        }

        public int TripCode
        {
            get { return this.tripCode; }
        }

        public int Address
        {
            get { return this.address; }
        }

        public string StarterName
        {
            get { return starterName; }
        }
    }

    public class AlarmManager
    {
        /// <summary>
        /// Shared with AlarmsDialog during SetupAlarms, which adds, replaces and removes entries in
        /// this same list, so edits take effect here without reloading.
        /// </summary>
        private List<Alarm> alarms;
        
        /// <summary>
        /// Stays null until the first fault, and may hold several records for one address, one per
        /// fault reported while that starter stayed faulted.
        /// </summary>
        private List<TrippedStarterRecord> trippedStarters;

        private GetStarterRecordDelegate getStarterRecordDelegate;
        private SaveAlarmListDelegate saveAlarmListDelegate;
        private GetAlarmListDelegate getAlarmListDelegate;

        public AlarmManager(GetStarterRecordDelegate pGetStarterRecordDelegate, 
                            SaveAlarmListDelegate pSaveAlarmsDelegate,
                            GetAlarmListDelegate pGetAlarmsDelegate)
        {
            getStarterRecordDelegate = pGetStarterRecordDelegate;
            saveAlarmListDelegate = pSaveAlarmsDelegate;
            getAlarmListDelegate = pGetAlarmsDelegate;

            // Resetting each loaded output means every alarm starts reset when the manager is
            // created.
            alarms = pGetAlarmsDelegate();
            foreach (Alarm item in alarms)
            {
                item.Output.ResetAlarm();
            }
        }

        public void SetupAlarms(int[] pActiveAddresses)
        {            
            AlarmsDialog dialog = new AlarmsDialog(alarms, pActiveAddresses, getStarterRecordDelegate);
            dialog.ShowDialog();

            // Saves after the dialog closes whatever its result, because the dialog has already
            // changed the list in place.
            saveAlarmListDelegate(alarms);
        }

        #region Methods to detect alarms

        /// <summary>
        /// The tripCode argument is only used when newState is Faulted; any other state takes the
        /// reset path for that address.
        /// </summary>
        public void OnStarterStateChanged(int address, StarterStatus newState, int tripCode)
        {
            if (alarms != null)
            {
                if (newState == StarterStatus.Faulted)
                {
                    // The record supplies the name and product code kept for this trip, and the
                    // product code that global alarms compare.
                    StarterRecord record = getStarterRecordDelegate(address);
                    this.AddTrippedStarter(record.StarterName, address, tripCode, record.ProductTypeCode);

                    foreach (Alarm alarm in alarms)
                    {
                        if (alarm.Enabled)
                        {
                            if (alarm.StarterAddress == address && alarm.Trigger.TriggerType == AlarmTriggerType.IndividualTrip)
                            {
                                // An individual alarm fires when it watches this exact trip code
                                // and the codes match, or when it watches any trip; e.g. an alarm
                                // on address 3 for code 7 ignores code 9 from address 3 unless
                                // TriggerOnAnyTrip is set.
                                if (alarm.Trigger.TriggerOnTripCode && alarm.Trigger.TripCode == tripCode)
                                {
                                    alarm.Output.ActivateAlarm(alarm.Name);
                                }
                                else if (alarm.Trigger.TriggerOnAnyTrip)
                                {
                                    alarm.Output.ActivateAlarm(alarm.Name);
                                }
                            }
                            else if (alarm.Trigger.TriggerType == AlarmTriggerType.GlobalTrip)
                            {
                                // Global alarms ignore the address and match on the starter's
                                // product type first, then on any trip or on the exact trip code.
                                if (record.ProductTypeCode == alarm.Trigger.ProductCode)
                                {
                                    if (alarm.Trigger.TriggerOnAnyTrip)
                                    {
                                        alarm.Output.ActivateAlarm(alarm.Name);
                                    }
                                    else if (tripCode == alarm.Trigger.TripCode)
                                    {
                                        alarm.Output.ActivateAlarm(alarm.Name);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    this.RemoveTrippedStarter(address);
                    // In this case starter is not faulted, all current alarms are cleared as
                    // this would indicate that all trips have been cleared.
                    foreach (Alarm alarm in alarms)
                    {
                        if (alarm.Trigger.TriggerType == AlarmTriggerType.IndividualTrip)
                        {
                            // IndividualTrip alarms reset here whether or not they are enabled.
                            if (alarm.StarterAddress == address && alarm.Output.OutputState != AlarmOutputState.Off)
                            {
                                if (alarm.Trigger.TriggerOnTripCode ||
                                    alarm.Trigger.TriggerOnAnyTrip)
                                {
                                    alarm.Output.ResetAlarm();
                                }
                            }
                        }
                        else if (alarm.Trigger.TriggerType == AlarmTriggerType.GlobalTrip && alarm.Output.OutputState != AlarmOutputState.Off)
                        {
                            // True means no remaining tripped starter matches this alarm; it is
                            // cleared when one does, and the alarm is then skipped so it stays
                            // active.
                            bool locatedEqualAlarm = true;
                            if (this.trippedStarters != null)
                            {
                                foreach (TrippedStarterRecord tripped in this.trippedStarters)
                                {
                                    // An any-trip global alarm is held on by a remaining trip of
                                    // its product code, an exact-code one by a remaining trip with
                                    // its trip code, whatever that starter's product.
                                    if (alarm.Trigger.TriggerOnAnyTrip)
                                    {
                                        if (tripped.ProductCode == alarm.Trigger.ProductCode)
                                        {
                                            locatedEqualAlarm = false;
                                        }
                                    }
                                    else if (tripped.TripCode == alarm.Trigger.TripCode)
                                    {
                                        locatedEqualAlarm = false;
                                    }
                                }

                                if (!locatedEqualAlarm)
                                    continue;
                            }

                            // Reached when no fault has been recorded yet or no remaining record
                            // matched, e.g. after the last tripped starter clears.
                            alarm.Output.ResetAlarm();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only enabled NetworkError alarms whose CommsErrorTrigger equals commsError are
        /// activated; nothing in this class resets them on a later event.
        /// </summary>
        public void OnNetworkError(CommsErrorType commsError)
        {
            foreach (Alarm alarm in alarms)
            {
                if (alarm.Enabled)
                {
                    if (alarm.Trigger.TriggerType == AlarmTriggerType.NetworkError)
                    {
                        if (alarm.Trigger.CommsErrorTrigger == commsError)
                        {
                            alarm.Output.ActivateAlarm(alarm.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends without checking for an existing record, so repeated faults from one address
        /// accumulate until RemoveTrippedStarter clears them all.
        /// </summary>
        private void AddTrippedStarter(string starterName, int address, int tripCode, int productCode)
        {
            if (this.trippedStarters == null)
            {
                this.trippedStarters = new List<TrippedStarterRecord>(0);
            }

            TrippedStarterRecord newRecord = new TrippedStarterRecord(starterName, address, tripCode, productCode);
            this.trippedStarters.Add(newRecord);
        }

        private void RemoveTrippedStarter(int address)
        {
            if(this.trippedStarters != null)
            {
                // Find the tripped record based on starter address, 
                // note the starter address is the primary, as there may be multiple
                // faults on a single starter
                // Every record with this address is removed, so a starter faulted more than once
                // keeps no earlier record.
                this.trippedStarters.RemoveAll(delegate(TrippedStarterRecord r) { return r.Address == address; });
            }
        }

        #endregion
    }
}
