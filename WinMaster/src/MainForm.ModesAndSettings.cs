/*
 * Handles the main window's menu, mode and settings work. It answers data requests from the comms
 * layer out of the database manager, switches the comms controller between offline, online and
 * simulation modes, enables and disables starters and groups, and keeps menu items in step with
 * the selection and mode. Going online reads the protocol, port, baud rate and parity stored in
 * wmSettings, so the settings dialog must have saved them first; the combined "AP Binary or AP
 * ASCII" choice is resolved to a concrete protocol kept under ZenleDorProtocol. Enabling a starter
 * saves CommsEnabled through the database manager and registers the starter with the comms
 * controller for polling, and disabling removes it again. The exit paths go through SafeShutdown,
 * which hides the form and shuts comms down before any close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using WMComms;
using WMDatabase;

namespace WinMaster
{
    /// <summary>
    /// Main Form class for the application
    /// </summary>
    public partial class MainForm : Form
    {
        #region WMComms Event Handlers
        /// <summary>
        /// Responds to Product Code Validation Request from WMComms.
        /// </summary>
        /// <param name="ProductCode">Product Type Code</param>
        /// <returns>Validated or Invalid</returns>
        private bool ValidateProductCodeRequest(int ProductCode)
        {
            // Passes the code straight to the database manager and returns whatever it reports for
            // that code.
            return this.databaseManager.ValidateProductCode(ProductCode);
        }
        #endregion

        /// <summary>
        /// Responds to request for all starter groups from WMComms.
        /// </summary>
        /// <returns>Array of Starter Groups</returns>
        private ArrayList OnGetStarterGroupsRequest()
        {
            // Builds one StarterGroupRecord per name in StarterGroupNames, in the same order. An
            // empty name list yields an empty ArrayList rather than null.
            ArrayList record = new ArrayList();
            string[] StarterGroupNames = this.databaseManager.StarterGroupNames;
            foreach (string starterGroup in StarterGroupNames)
            {
                record.Add(this.databaseManager.GetStarterGroupRecord(starterGroup));
            }
            return record;
        }

        /// <summary>
        /// Gets product name from code
        /// </summary>
        /// <param name="ProductCode">Product Code</param>
        /// <returns>Product Name</returns>
        private String OnGetProductNameRequest(int ProductCode)
        {
            // Stays null when no product record has a matching code, so callers receive null for
            // unknown codes.
            String productName = null;
            // ProductRecords is read from the DatabaseManager type itself, not from the
            // databaseManager instance used elsewhere in this class.
            ProductRecord[] ProductRecords = DatabaseManager.ProductRecords;
             // The loop does not stop at the first match, so with duplicate codes the name of the
             // last matching record wins. Example: records (5, "A") then (5, "B") with code 5 give
             // "B".
             foreach (ProductRecord product in ProductRecords)
                 {
                     if (product.ProductCode == ProductCode)
                     {
                         productName = product.ProductName;
                     }
               }
            return productName;
        }

        /// <summary>
        /// Saves the parameter set copy
        /// </summary>
        /// <param name="selectedGroup">group selected</param>
        /// <param name="starter">starter selected</param>
        /// <param name="paramSetCopy">parameter set in form</param>
        /// <returns>saved or not</returns>
        bool OnSaveParamSet(String selectedGroup, String starter, ParameterSet paramSetCopy)
        {
            // Returns whatever SaveParameterSet reports; the copy taken from the form is passed on
            // as given.
            return (this.databaseManager.SaveParameterSet(selectedGroup, starter, paramSetCopy));
        }

        #region Comms menus code
        /// <summary>
        /// Displays the comms settings dialog.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string[] portsAvailable;
            int[] baudRates;
            List<String> protocols;
            List<String> allProtocols;

            // Gathers what the comms controller offers, so the dialog only lists ports, baud rates
            // and protocols that the controller can use.
            portsAvailable = this.commsController.GetComPorts();
            baudRates = this.commsController.GetBaudRates();
            allProtocols = new List<string>(this.commsController.GetProtocols());

            // The two has flags record which AP protocols really exist, so the combined choice can
            // be mapped back to a real protocol after the dialog closes.
            bool hasAPASCII = false;
            bool hasAPBinary = false;
            bool hasAPBinaryOrAscii = false;
            protocols = new List<string>();

            // Collapses the two AP protocols into a single "AP Binary or AP ASCII" entry. Example:
            // {"X", "AP ASCII", "AP Binary"} gives protocols {"X", "AP Binary or AP ASCII"} with
            // both flags true. The combined entry takes the list position of whichever AP protocol
            // appears first.
            foreach (string protocol in allProtocols)
            {
                if (protocol != "AP ASCII" && protocol != "AP Binary")
                    protocols.Add(protocol);
                else if (protocol == "AP ASCII" ||
                    protocol == "AP Binary")
                {
                    if (protocol == "AP ASCII")
                        hasAPASCII = true;
                    if (protocol == "AP Binary")
                        hasAPBinary = true;

                    // hasAPBinaryOrAscii keeps the combined entry from being added twice when both
                    // AP protocols are present.
                    if (hasAPBinaryOrAscii == false)
                    {
                        protocols.Add("AP Binary or AP ASCII");
                        hasAPBinaryOrAscii = true;
                    }
                }
            }

            // The dialog is seeded from the stored settings. A stored protocol of "AP Binary or AP
            // ASCII" matches the combined entry built above.
            NetworkSettingsDialog settings = new NetworkSettingsDialog(portsAvailable, baudRates, protocols);
            settings.SetInitialPort(this.wmSettings.GetStringSetting(WinMasterSetting.ComPort));
            settings.SetInitialBaudRate(this.wmSettings.GetStringSetting(WinMasterSetting.BaudRate));
            string protocol_setting = this.wmSettings.GetStringSetting(WinMasterSetting.Protocol);
            settings.SetInitialProtocol(protocol_setting);

            // Parity falls back to None when none has ever been stored, so the dialog always has
            // an initial value.
            if (this.wmSettings.DoesIntegerSettingExist(WinMasterSetting.Parity) == true)
                settings.SetInitialParity((ParitySetting)this.wmSettings.GetIntegerSetting(WinMasterSetting.Parity));
            else
                settings.SetInitialParity(ParitySetting.None);

            // Nothing is written to the settings if the dialog is cancelled.
            if (settings.ShowDialog() == DialogResult.OK)
            {
                //save dialog settings
                this.wmSettings.SetStringSetting(WinMasterSetting.ComPort, settings.SelectedPort);
                this.wmSettings.SetIntegerSetting(WinMasterSetting.BaudRate, settings.SelectedBaudRate);

                //There exists the possibility that AP Binary or AP ASCII hide choices will be selected
                //Therefore we need to see what protocols are actually available. The picked selection
                //will be the first one available. If neither is available, we will default to AP Binary.
                if(settings.SelectedProtocol == "AP Binary or AP ASCII")
                {
                    // Gives AP Binary whenever Binary exists or when neither exists, and AP ASCII
                    // only when ASCII exists without Binary. Example: only "AP ASCII" offered
                    // gives "AP ASCII"; both offered gives "AP Binary".
                    if (hasAPASCII)
                    {
                        if (hasAPBinary)
                            this.wmSettings.SetStringSetting(WinMasterSetting.ZenleDorProtocol, "AP Binary");
                        else
                            this.wmSettings.SetStringSetting(WinMasterSetting.ZenleDorProtocol, "AP ASCII");
                    }
                    else
                        this.wmSettings.SetStringSetting(WinMasterSetting.ZenleDorProtocol, "AP Binary");
                }

                // The dialog's choice is stored as shown, combined label included. ChangeMode
                // later sees that label and reads ZenleDorProtocol instead.
                this.wmSettings.SetStringSetting(WinMasterSetting.Protocol, settings.SelectedProtocol);
                this.wmSettings.SetIntegerSetting(WinMasterSetting.Parity, (int)settings.SelectedParity);

                //update the panel to reflect the change
                this.UpdatePanelProtocol();

                //restart the network if we are online
                if (this.OperatingState == OperatingStates.Online)
                {
                    // The restart prompt only appears when already online; offline or simulation
                    // pick up the new settings on the next switch to online.
                    try
                    {
                        // The warning text is fetched by key through DatabaseManager.GetString,
                        // like the other messages in this class.
                        if (WinMasterMessage.ShowWarningYesNo(DatabaseManager.GetString("mb_net_restart_mssg")) == DialogResult.Yes)
                        {
                            // RestartNetwork itself only logs, sets restartActive and switches to
                            // offline.
                            this.RestartNetwork();
                        }
                    }
                    catch (Exception a)
                    {
                        // Any exception from the prompt or the restart is shown in a message box
                        // rather than leaving the click handler.
                        MessageBox.Show("There is error: " + a.Message + ". Previous comms settings will be used/or restart application");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the operating mode to offline
        /// </summary>
        private void offlineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Goes through ChangeMode even when already offline, so sync mode is stopped and
            // protocol detection cleared again.
            this.ChangeMode(OperatingStates.Offline);
        }

        /// <summary>
        /// Sets the operating mode to online
        /// </summary>
        private void onlineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // autoDetectAttempts is zeroed on every click, even when the mode does not change.
            autoDetectAttempts = 0;
            if (this.OperatingState != OperatingStates.Online)
            {
               this.ChangeMode(OperatingStates.Online);
            }
        }

        /// <summary>
        /// Starts the simulation
        /// </summary>
        private void simulationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The switch is skipped when already in simulation, so the comms mode is not set
            // twice.
            if (this.OperatingState != OperatingStates.Simulation)
            {
                this.ChangeMode(OperatingStates.Simulation);
            }
        }
        #endregion

        /// <summary>
        /// Sets the different mode of operation
        /// </summary>
        /// <param name="newMode">new Mode</param>
        private void ChangeMode(OperatingStates newMode)
        {
            // OperatingState is not assigned in this method; each case only passes a mode to the
            // comms controller or shows a warning.
            switch (newMode)
            {
                case OperatingStates.Offline:
                    {
                        // Sync mode is stopped before comms go offline.
                        if (this.syncModeActive)
                        {
                            this.StopSyncMode();
                        }

                        // Clears protocol detection; only the combined AP choice in the Online
                        // case sets it back to true.
                        this.protocolDetectActive = false;
                        // The null-conditional call makes the comms step a no-op when no
                        // controller exists.
                        this.commsController?.SetMode(CommsMode.Offline);
                        break;
                    }
                case OperatingStates.Online:
                    {
                        // Without a controller the Online case does nothing and shows no warning.
                        if (commsController != null)
                        {
                            string protocol = wmSettings.GetStringSetting(WinMasterSetting.Protocol);
                            // For the combined AP label, the concrete protocol saved by the
                            // settings dialog is used and protocolDetectActive is set. The flag
                            // stays set even if a later check fails.
                            if (protocol == "AP Binary or AP ASCII")
                            {
                                protocol = wmSettings.GetStringSetting(WinMasterSetting.ZenleDorProtocol);
                                this.protocolDetectActive = true;
                            }
                            // A null protocol means none has been stored, which leads to the
                            // select-protocol warning at the end of this case.
                            if (protocol != null)
                            {
                                bool protoInList = false;
                               
                                IList<String> atemp = this.commsController.GetProtocols();
                                // Does an exact, case-sensitive string comparison against each
                                // protocol the controller offers. The loop keeps running after a
                                // match, which changes nothing but time.
                                for (int i = 0; i < atemp.Count; i++)
                                {
                                    string dateTemp = atemp[i];
                                    if (protocol.Equals(dateTemp))
                                    {
                                        protoInList = true;
                                    }
                                 }
                                 
                                 // The order matters: protocol first, then port, baud rate, parity
                                 // and logging, and only then SetMode(Online), so the controller
                                 // is configured before it starts. A missing setting ends the
                                 // sequence with a warning and leaves the mode unchanged, while
                                 // the steps already applied stay on the controller.
                                 if (protoInList)
                                 {
                                     this.commsController.SetProtocol(protocol);
                                     StatusLog.LogStatus(
                                     DatabaseManager.GetString("log_protocol_set_to") +
                                     " " +
                                     protocol);
                                     string strSettingPort = wmSettings.GetStringSetting(WinMasterSetting.ComPort);
                                     if (strSettingPort != null)
                                    {
                                        commsController.SetComPort(strSettingPort);
                                        if (wmSettings.DoesIntegerSettingExist(WinMasterSetting.BaudRate) == true)
                                        {
                                            commsController.SetBaudRate(wmSettings.GetIntegerSetting(WinMasterSetting.BaudRate));

                                            // A missing parity is stored as None before use, so
                                            // the cast below always reads an existing setting.
                                            if (!wmSettings.DoesIntegerSettingExist(WinMasterSetting.Parity))
                                                wmSettings.SetIntegerSetting(WinMasterSetting.Parity, (int)ParitySetting.None);

                                            commsController.SetNetworkParity((ParitySetting)wmSettings.GetIntegerSetting(WinMasterSetting.Parity));
                                            // The traffic-logging flag is refreshed on each online
                                            // start, so changes made while offline take effect
                                            // here.
                                            commsController.LogNetworkTraffic = wmSettings.GetBinarySetting(WinMasterSetting.LogNetworkTraffic);
                                            commsController.SetMode(CommsMode.Online);
                                         }
                                        else
                                            WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_select_baud_rate"));
                                    }
                                    else
                                        WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_select_com_port"));
                                }
                                else
                                {
                                    String protocolString = DatabaseManager.GetString("mb_protocol_not_available");
                                    // The "[pp]" marker in the text is replaced with the protocol
                                    // that the controller does not offer, for example a stored
                                    // protocol that is no longer in its list.
                                    protocolString = protocolString.Replace("[pp]", protocol);

                                    WinMasterMessage.ShowWarning(protocolString);
                                 }

                            }
                            else
                                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_select_protocol_before"));
                        }
                        break;
                    }

                    case OperatingStates.Simulation:
                    {
                        if (commsController != null)
                        {
                            // Simulation needs no port, baud or protocol settings; only the mode
                            // is passed on.
                            commsController?.SetMode(CommsMode.Simulation);
                        }
                        break;
                    }
                // Any other OperatingStates value is ignored.
                default:
                    break;
            }
        }

        /// <summary>
        /// flashes the simulation mode icon
        /// </summary>
        private void SimLEDFlashTick(object sender, EventArgs eventArgs)
        {
            DatabaseManager databaseObj = databaseManager;

            // The images are compared by reference with the database manager's objects, so any
            // other image counts as off and the next tick shows the on image. Each image stays
            // until the next tick, giving 700 ms on and 300 ms off, a one-second cycle.
            if (this.toolStripStatusLabel.Image == databaseObj.SimulationOnImage)
            {
                this.toolStripStatusLabel.Image = databaseObj.SimulationOffImage;
                this.simFlashTimer.Interval = 300;
            }
            else
            {
                this.toolStripStatusLabel.Image = databaseObj.SimulationOnImage;
                this.simFlashTimer.Interval = 700;
            }
        }
        

        /// <summary>
        /// Shuts down the network and restarts automatically
        /// </summary>
        private void RestartNetwork()
        {
            // Logs first, then sets restartActive before going offline, so the flag is already set
            // while the offline switch is processed.
            StatusLog.LogStatus(DatabaseManager.GetString("log_network_restart"));
            this.restartActive = true;
            this.ChangeMode(OperatingStates.Offline);
        }

        /// <summary>
        /// Opens the Options Dialog
        /// </summary>
        private void optionsMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog reads and writes settings only through the four delegates, so its changes
            // pass through OnSetBinarySetting and OnSetStringSetting and their side effects.
            OptionsDialog optionsDialog = new OptionsDialog(databaseManager.GetLanguageCultureList());
            optionsDialog.getBinarySettingDelegate = this.OnGetBinarySetting;
            optionsDialog.getStringSettingDelegate = this.OnGetStringSetting;
            optionsDialog.setBinarySettingDelegate = this.OnSetBinarySetting;
            optionsDialog.setStringSettingDelegate = this.OnSetStringSetting;
            optionsDialog.ShowDialog();
            // The logging flag is copied again after the dialog closes, whatever the dialog
            // result, so the controller matches the stored setting.
            if(this.commsController != null)
                commsController.LogNetworkTraffic = wmSettings.GetBinarySetting(WinMasterSetting.LogNetworkTraffic);
        }
        #region WinMaster exit code

        /// <summary>
        /// Loads network starters
        /// </summary>
        void LoadNetworkStarters()
        {
            //poll each starter in each group
            String[] groupNames = this.databaseManager.StarterGroupNames;
            // Walks every starter in every group, whether or not the group is enabled. For each
            // comms-enabled starter it builds a NetStarterInfo and hands it to PollStarter;
            // starters with CommsEnabled false are skipped.
            foreach (String group in groupNames)
            {
                StarterGroupRecord fullGroupRecord = this.databaseManager.GetStarterGroupRecord(group);
                foreach (StarterRecord starter in fullGroupRecord.Starters)
                {
                    if (starter.CommsEnabled)
                    {
                        // The fields go into NetStarterInfo in the same order as in EnableStarter,
                        // and the model index is looked up by starter address.
                        NetStarterInfo netStarter = new NetStarterInfo(starter.StarterAddress, starter.ProductTypeCode,
                            this.databaseManager.GetModelIndex(starter.StarterAddress), starter.GetPrimaryParamSet(),
                            starter.OverrideDetectedParamRev, starter.SixWireEnabled);
                        commsController.PollStarter(netStarter);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Only applies for the first form of winmaster
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
           // Passes false because the form is already closing; SafeShutdown then hides the form
           // and shuts comms down without calling Close again.
           this.SafeShutdown(false); 

            // Comms shutdown comes first, then the database close-down, then the status log is
            // saved.
            this.databaseManager.WinMasterClosing();	// we need to do this if we allow multiple running iso we can release any files
            // The log is saved last, so entries written during shutdown are included.
            StatusLog.SaveLogFile();
        }

        #region Starter Tree view menus code 
        private void enableStarterMenuItem_Click(object sender, EventArgs e)
        {
            //First, let's check if another starter is already enabled!!
            // GetEnabledStarterAddresses should retrieve all addresses enabled regardless Group Name.
            StarterRecord starterToEnable;
            String currentGroup;
            String starterNameSelected; 

            // The starter name is looked up within the selected group. A null record from
            // GetStarterRecord leaves the menus unchanged.
            starterNameSelected = this.treeViewManager.SelectedStarterName;
            currentGroup = this.treeViewManager.SelectedGroupName;
            starterToEnable = this.databaseManager.GetStarterRecord(starterNameSelected, currentGroup);
            if (starterToEnable != null)
            {
                //check no other starters are enabled
                if (this.databaseManager.IsAddressEnabled(starterToEnable.StarterAddress) == true)
                {
                    int addToEnable = starterToEnable.StarterAddress;
                    String strMsg = "There is already a starter enabled at address " + addToEnable.ToString();
                    strMsg += ". Please disable this starter first.";
                    WinMasterMessage.ShowWarning(strMsg);
                     return;
                }

                EnableStarter(starterToEnable, currentGroup);
                
    
                // The menu state flips only after EnableStarter returns without throwing.
                this.enableStarterMainMenuItem.Enabled = false;
                this.enableStarterMenuItem.Enabled = false;
    
                this.disableStarterMainMenuItem.Enabled = true;
                this.disableStarterMenuItem.Enabled = true;
            }
        }

        private void disableStarterMenuItem_Click(object sender, EventArgs e)
        {
            StarterRecord starterToDisable;
            String currentGroup, starterNameSelected;

            starterNameSelected = this.treeViewManager.SelectedStarterName;
            currentGroup = this.treeViewManager.SelectedGroupName;
            // Uses the same lookup as the enable handler; a null record changes nothing.
            starterToDisable = this.databaseManager.GetStarterRecord(starterNameSelected, currentGroup);
            if (starterToDisable != null)
            {
                DisableStarter(starterToDisable, currentGroup);
                
                this.enableStarterMainMenuItem.Enabled = true;
                this.enableStarterMenuItem.Enabled = true;

                this.disableStarterMainMenuItem.Enabled = false;
                this.disableStarterMenuItem.Enabled = false;

                // Disabling also turns off the sync, upload, download, command and trip items,
                // which act on a starter with comms.
                this.toolStripButtonSyncMode.Enabled = false;
                this.toolStripButtonDownload.Enabled = false;
                this.toolStripButtonUpload.Enabled = false;

                this.uploadParamSetMainMenuItem.Enabled = false;
                this.downloadParamSetMainMenuItem.Enabled = false;

                this.sendCommandMainMenuItem.Enabled = false;
                this.simulateTripMainMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the starter
        /// </summary>
        /// <param name="sr"></param>
        /// <param name="groupName"></param>
        private void EnableStarter(StarterRecord sr, String groupName)
        {
            // CommsEnabled is set on the record before it is saved, so the database copy carries
            // the new flag.
            sr.CommsEnabled = true;
            this.databaseManager.UpdateStarterRecord(groupName, sr, sr.StarterName);
            // The tree node is shown as Offline rather than Online at this point.
            this.treeViewManager.UpdateStarterState(groupName, sr.StarterName, StarterNodeState.Offline);
            NetStarterInfo netStarter = new NetStarterInfo(sr.StarterAddress, sr.ProductTypeCode, databaseManager.GetModelIndex(sr.StarterAddress), sr.GetPrimaryParamSet(), sr.OverrideDetectedParamRev, sr.SixWireEnabled);
 
            // Registers the starter for polling and then makes it the active starter, using the
            // same address.
            commsController.PollStarter(netStarter);

            commsController.SetActiveStarter(sr.StarterAddress);
            // The starter panel is only refreshed when it is the active view.
            if (this.StarterViewActive)
            {
                this.starterPanel.SetStarter(sr, groupName);
            }

            // Stores this starter's address in lastSelectedAddress for use elsewhere in the form.
            this.lastSelectedAddress = sr.StarterAddress;

        }

        /// <summary>
        /// Disables the starter, and changes UI
        /// </summary>
        /// <param name="sr"></param>
        /// <param name="groupName"></param>
        private void DisableStarter(StarterRecord sr, String groupName)
        {
            // Mirrors EnableStarter: it sets the flag, saves the record, updates the tree state,
            // then removes the starter from the comms controller by address.
            sr.CommsEnabled = false;
            this.databaseManager.UpdateStarterRecord(groupName, sr, sr.StarterName);
            this.treeViewManager.UpdateStarterState(groupName, sr.StarterName, StarterNodeState.CommsDisabled);
            this.commsController.RemoveNetStarter(sr.StarterAddress);
            this.treeViewManager.UpdateStarterState(groupName, sr.StarterName, StarterNodeState.CommsDisabled);

            //unhide start stop on starter panel
            this.starterPanel.SetStarterState(StarterStatus.Stopped);
        }
        #endregion
        
        #region Starter Group Tree view menus code

        /// <summary>
        /// When enabling a StarterGroup, go online with the first Starter belonging to the group
        /// </summary>
        private void enableGroupMenuItem_Click(object sender, EventArgs e)
        {
            StarterGroupRecord groupToEnable;
            String groupToDisable;

            // The variable named groupToDisable holds the selected group name, which here is the
            // group being enabled.
            groupToDisable = this.treeViewManager.SelectedGroupName;
            groupToEnable = this.databaseManager.GetStarterGroupRecord(groupToDisable);

            if (groupToEnable != null)
            {
                if (groupToEnable.Starters != null)
                {
                    // A missing address list is replaced with an empty one, so the loops below run
                    // zero times instead of failing.
                    if (groupToEnable.EnabledStarterAddresses == null)
                        groupToEnable.EnabledStarterAddresses = new List<int>(0);

                    // Only starters whose addresses are in EnabledStarterAddresses are enabled.
                    // For each listed address, every starter in the group with that address goes
                    // to EnableStarter. Example: list {3} with starters at 3 and 5 enables only
                    // the one at 3.
                    foreach (int strAddress in groupToEnable.EnabledStarterAddresses)
                    {
                        foreach (StarterRecord starter in groupToEnable.Starters)
                        {
                            if (starter.StarterAddress == strAddress)
                                EnableStarter(starter, groupToDisable);
                        }
                    }
                }
            }
            // The group flag, tree node and menus are updated, and the record is saved, after the
            // starters have been handled.
            groupToEnable.GroupEnabled = true;
            this.treeViewManager.UpdateGroupState(groupToDisable, true);

            this.disableGroupMainMenuItem.Enabled = true;
            this.enableGroupMainMenuItem.Enabled = false;
            this.databaseManager.UpdateStarterGroupRecord(groupToEnable);

            // Called after the record has been saved with GroupEnabled set.
            TryEnableGroupCommandMenuItems();
        }

        /// <summary>
        /// When disabling a StarterGroup, go offline with all Starters belonging to the group
        /// </summary>
        private void disableGroupMenuItem_Click(object sender, EventArgs e)
        {
            String groupToDisable = this.treeViewManager.SelectedGroupName;
            // The database's DisableGroup runs first, and the group record is read after it.
            this.databaseManager.DisableGroup(groupToDisable);

            StarterGroupRecord groupToDisableRecord = this.databaseManager.GetStarterGroupRecord(groupToDisable);
            if (groupToDisableRecord != null)
            {
                if (groupToDisableRecord.Starters != null)
                {
                    // Every starter in the group is disabled, whatever its current state. Each
                    // call saves its record and removes its address from the comms controller.
                    foreach (StarterRecord starter in groupToDisableRecord.Starters)
                    {
                        DisableStarter(starter, groupToDisable);
                    }
                }
            }

            this.treeViewManager.UpdateGroupState(groupToDisable, false);

            this.disableGroupMainMenuItem.Enabled = false;
            this.enableGroupMainMenuItem.Enabled = true;

            // Both copies of the group command item are turned off, in the main menu and in the
            // tree menu.
            this.sendGroupCommandMainMenuItem.Enabled = false;
            this.sendGroupCommandToolStripMenuItem.Enabled = false;
        }
        #endregion

        #region Command Menu code
        /// <summary>
        /// Sends the command to the selected commands to the starter
        /// </summary>
        private void commandMenuItem_Click(object sender, EventArgs e)
        {
            //check a starter is selected, if not, return (No command sent).
            if (this.treeViewManager.SelectedLevel == 0)
            {
                String groupName, starterName;
                StarterRecord starterRecord;
                //Get the address.

                starterName = this.treeViewManager.SelectedStarterName;
                groupName = this.treeViewManager.SelectedGroupName;
                // Commands are only sent when the selected starter has comms enabled; otherwise
                // the click is ignored without a message.
                starterRecord = databaseManager.GetStarterRecord(starterName, groupName);
                if (starterRecord.CommsEnabled)
                {
                    try
                    {
                        // cast the sender to a menu item
                        string send = ((ToolStripMenuItem)sender).Name;
                        // The command is picked from the clicked item's Name, so each main-menu
                        // and context-menu pair shares this handler. A renamed item, or any name
                        // not listed, sends nothing.
                        if (send == "startMainMenuItem" || send == "startContextMenuItem")
                            { starterControl.SendCommand(StarterCommand.Start, starterRecord.StarterAddress); }
                        else if (send == "stopMainMenuItem" || send == "stopContextMenuItem")
                            { starterControl.SendCommand(StarterCommand.Stop, starterRecord.StarterAddress); }
                        else if (send == "resetMainMenuItem" || send == "resetContextMenuItem")
                            { starterControl.SendCommand(StarterCommand.Reset, starterRecord.StarterAddress); }
                        else if (send == "quickStopMainMenuItem" || send == "quickStopContextMenuItem")
                            { starterControl.SendCommand(StarterCommand.QuickStop, starterRecord.StarterAddress); }
                        else if (send == "tripMainMenuItem" || send == "tripContextMenuItem")
                            { starterControl.SendCommand(StarterCommand.Trip, starterRecord.StarterAddress); }
                    }
                    catch (Exception comm)
                    {
                        // Exceptions, including a failed cast of the sender to ToolStripMenuItem,
                        // are shown as an error rather than thrown.
                        WinMasterMessage.ShowError("Menu command exception - " + comm.Message);
                    }

                }
            }
        }
        #endregion
        
        #region Enable/Disable Enabled Menu Items
        /// <summary>
        /// Enables Menu item depending on the level of the treeview or the level of the panel.
        /// </summary>
        /// <param name="starter">Selected starter</param>
        void EnableStarterMenuItems(StarterRecord starter)
        {
            this.editStarterMainMenuItem.Enabled = true;
            // Simulate trip is offered only in simulation mode with a starter-level selection.
            if (this.OperatingState == OperatingStates.Simulation && this.treeViewManager.SelectedLevel == 0)
            {
                this.simulateTripMainMenuItem.Enabled = true;
            }
            else
            {
                this.simulateTripMainMenuItem.Enabled = false;
            }

            // The parameter reset, file, clipboard and print items follow SupportsParameters, and
            // the main and context copies are set together.
            this.resetStarterToDefaultParametersToolStripMenuItem.Enabled = starter.SupportsParameters;
            this.loadStarterParametersFromFileToolStripMenuItem.Enabled = starter.SupportsParameters;
            this.saveStarterParametersToFileToolStripMenuItem.Enabled = starter.SupportsParameters;
            this.resetStarterToDefaultParametersToolStripMenuItem1.Enabled = starter.SupportsParameters;
            this.loadStarterParametersFromFileToolStripMenuItem1.Enabled = starter.SupportsParameters;
            this.saveStarterParametersToFileToolStripMenuItem1.Enabled = starter.SupportsParameters;
            this.copyParametersToClipboardToolStripMenuItem.Enabled = starter.SupportsParameters;
            this.printParametersToolStripMenuItem.Enabled = starter.SupportsParameters;
            this.copyParametersToClipboardToolStripMenuItem2.Enabled = starter.SupportsParameters;
            this.printParametersToolStripMenuItem2.Enabled = starter.SupportsParameters;

            this.moveToGroupMainMenuItem.Enabled = true;
            this.deleteStarterMainMenuItem.Enabled = true;
            this.StarterOnlyModeMenuItem.Enabled = true;
            this.starterPanelToolStripMenuItem.Enabled = true;
            
            this.parametersToolStripMenuItem.Enabled = starter.SupportsParameters;
        }

        /// <summary>
        /// Disables all Menu Items relating to Starters.
        /// </summary>
        void DisableStarterMenuItems()
        {
            // Also turns off the enable and disable starter items, which EnableStarterMenuItems
            // leaves untouched.
            this.sendCommandMainMenuItem.Enabled = false;

            this.uploadParamSetMainMenuItem.Enabled = false;
            this.downloadParamSetMainMenuItem.Enabled = false;
            this.editStarterMainMenuItem.Enabled = false;
            this.simulateTripMainMenuItem.Enabled = false;

            this.resetStarterToDefaultParametersToolStripMenuItem.Enabled = false;
            this.loadStarterParametersFromFileToolStripMenuItem.Enabled = false;
            this.saveStarterParametersToFileToolStripMenuItem.Enabled = false;
            this.copyParametersToClipboardToolStripMenuItem.Enabled = false;
            this.copyParametersToClipboardToolStripMenuItem2.Enabled = false;
            this.printParametersToolStripMenuItem2.Enabled = false;
            this.printParametersToolStripMenuItem.Enabled = false;

            this.enableStarterMainMenuItem.Enabled = false;
            this.disableStarterMainMenuItem.Enabled = false;

            this.moveToGroupMainMenuItem.Enabled = false;
            this.deleteStarterMainMenuItem.Enabled = false;
            this.StarterOnlyModeMenuItem.Enabled = false;
            this.starterPanelToolStripMenuItem.Enabled = false;
            
            this.parametersToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Disables the starter online menu items
        /// </summary>
        /// <param name="DisableViewItems">disables the badger and the eye</param>
        void DisableStarterOnlineMenuItems(StarterRecord starter, bool DisableViewItems)
        {
            // disable is a fixed true, so the first branch runs exactly when DisableViewItems is
            // true.
            bool disable = true;

            this.sendCommandMainMenuItem.Enabled = false;
            this.sendCommandContextMenuItem.Enabled = false;
            
            
            this.uploadParamSetMainMenuItem.Enabled = false;
            this.downloadParamSetMainMenuItem.Enabled = false;
            this.uploadParamSetContextMenuItem.Enabled = false;
            this.downloadParamSetContextMenuItem.Enabled = false;
            this.toolStripButtonSyncMode.Enabled = false;
            this.toolStripButtonUpload.Enabled = false;
            this.toolStripButtonDownload.Enabled = false;

            if (DisableViewItems == disable)
            {
                this.toolStripButtonParamView.Enabled = false;
                this.toolStripButtonStarterView.Enabled = false;
                this.toolStripButtonStarterOnlyView.Enabled = false;
            }
            else
            {
                // With the view items kept, the parameter view follows SupportsParameters and both
                // starter views stay available. The starter argument is only read in this branch.
                this.toolStripButtonParamView.Enabled = starter.SupportsParameters;
                this.toolStripButtonStarterView.Enabled = true;
                this.toolStripButtonStarterOnlyView.Enabled = true;
            }
        }

        /// <summary>
        /// Same effect as DisableStarterOnlineMenuItems ONLY not disabling Parameter View and Starter View
        /// </summary>
        void DisableAllStarterMenuItems()
        {
            // Turns off the same items as DisableStarterOnlineMenuItems with DisableViewItems
            // true, including the three view buttons, but needs no starter record.
            this.sendCommandMainMenuItem.Enabled = false;
            this.sendCommandContextMenuItem.Enabled = false;

            this.uploadParamSetMainMenuItem.Enabled = false;
            this.downloadParamSetMainMenuItem.Enabled = false;
            this.uploadParamSetContextMenuItem.Enabled = false;
            this.downloadParamSetContextMenuItem.Enabled = false;
            this.toolStripButtonUpload.Enabled = false;
            this.toolStripButtonSyncMode.Enabled = false;
            this.toolStripButtonDownload.Enabled = false;
            this.toolStripButtonParamView.Enabled = false;
            this.toolStripButtonStarterView.Enabled = false;
            this.toolStripButtonStarterOnlyView.Enabled = false;

        }

        /// <summary>
        /// Enables starter menu items for functioning comms mode
        /// </summary>
        void EnableStarterOnlineMenuItems(StarterRecord starter)
        {
            // The command items are on for any starter; upload, download, sync and parameter view
            // follow SupportsParameters.
            this.sendCommandMainMenuItem.Enabled = true;
            this.sendCommandContextMenuItem.Enabled = true;
            this.uploadParamSetMainMenuItem.Enabled = starter.SupportsParameters;
            this.downloadParamSetMainMenuItem.Enabled = starter.SupportsParameters;
            this.uploadParamSetContextMenuItem.Enabled = starter.SupportsParameters;
            this.downloadParamSetContextMenuItem.Enabled = starter.SupportsParameters;

            this.toolStripButtonSyncMode.Enabled = starter.SupportsParameters;
            this.toolStripButtonUpload.Enabled = starter.SupportsParameters;
            this.toolStripButtonDownload.Enabled = starter.SupportsParameters;
            this.toolStripButtonParamView.Enabled = starter.SupportsParameters;
            this.toolStripButtonStarterView.Enabled = true;
            this.toolStripButtonStarterOnlyView.Enabled = true;
        }
        #endregion

        #region EnableDisable Group Menu Items
        /// <summary>
        /// Enables Group Level Menu Items
        /// </summary>
        void EnableGroupMenuItems()
        {
            // enable is a fixed true, used only in the GroupEnabled comparison below.
            bool enable = true;
            // Group commands are only offered outside offline mode, and then only if
            // TryEnableGroupCommandMenuItems turns them on.
            if (this.OperatingState != OperatingStates.Offline)
            {
                TryEnableGroupCommandMenuItems();
            }
            else
            {
                sendGroupCommandMainMenuItem.Enabled = false;
                sendGroupCommandToolStripMenuItem.Enabled = false;
            }
            this.simulateTripMainMenuItem.Enabled = false;
            
            this.createGroupStarterMainMenuItem.Enabled = true;
            
            // Enable group is offered only when a group is selected, its record exists and it is
            // not already enabled.
            if (this.treeViewManager.SelectedGroupName != null)
            {
                StarterGroupRecord record = this.databaseManager.GetStarterGroupRecord(this.treeViewManager.SelectedGroupName);
                if (record != null)
                {
                    if (record.GroupEnabled == enable)
                    {
                        this.enableGroupMainMenuItem.Enabled = false;
                    }
                    else
                    {
                        this.enableGroupMainMenuItem.Enabled = true;
                    }
                }
                else
                    this.enableGroupMainMenuItem.Enabled = false;

            }
            else
            {
                this.enableGroupMainMenuItem.Enabled = false;
            }


            // These items, disable group included, are switched on whatever the group's state.
            this.disableGroupMainMenuItem.Enabled = true;
            this.renameStarterGroupToolStripMenuItem.Enabled = true;
            this.exportGroupMainMenuItem.Enabled = true;
            this.deleteGroupMainMenuItem.Enabled = true;
        }

        /// <summary>
        /// Disables Group Level Menu Items
        /// </summary>
        void DisableGroupMenuItems()
        {
            // Only the main menu's group command item is turned off here; the tree menu copy keeps
            // its state.
            this.sendGroupCommandMainMenuItem.Enabled = false;
            this.createGroupStarterMainMenuItem.Enabled = false;
            this.enableGroupMainMenuItem.Enabled = false;
            this.disableGroupMainMenuItem.Enabled = false;
            this.renameStarterGroupToolStripMenuItem.Enabled = false;
            this.exportGroupMainMenuItem.Enabled = false;
            this.deleteGroupMainMenuItem.Enabled = false;
        }
        #endregion

        #region Upload/Download Menu Items
        /// <summary>
        /// Uploads the parameter set
        /// </summary>
        private void uploadParamSetMenuItem_Click(object sender, EventArgs e)
        {
            bool validated = true;

            // The panel validates its parameters first; invalid values stop the upload before any
            // comms work.
            if (this.parameterPanel.ValidateParameters() == validated)
            {
                // The transfer manager is created on the first upload or download and reused after
                // that. Both handlers register OnParamSetChanged as its ParamSetDownloadHandler.
                if (this.paramTransferManager == null)
                {
                    this.paramTransferManager = new ParamTransferManager(commsController);
                    this.paramTransferManager.ParamSetDownloadHandler = this.OnParamSetChanged;
                }

                StarterRecord starterSelected;
                String selectedGroup, selectedStarter;

                selectedStarter = treeViewManager.SelectedStarterName;
                selectedGroup = treeViewManager.SelectedGroupName;
                starterSelected =  this.databaseManager.GetStarterRecord(selectedStarter, selectedGroup);
                if (starterSelected != null)
                {
                    // Sends the starter's primary parameter set to its address.
                    this.paramTransferManager.UploadParamSet(starterSelected.StarterAddress, starterSelected.GetPrimaryParamSet());
                }
            }
        }

        /// <summary>
        /// Downloads the parameter set
        /// </summary>
       private void downloadParamSetMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike upload, no panel validation runs before a download.
            if (this.paramTransferManager == null)
            {
                this.paramTransferManager = new ParamTransferManager(commsController);
                this.paramTransferManager.ParamSetDownloadHandler = this.OnParamSetChanged;
            }
            StarterRecord starterSelected;
            String selectedGroup, selectedStarter;

            selectedStarter = treeViewManager.SelectedStarterName;
            selectedGroup = treeViewManager.SelectedGroupName;
            starterSelected = this.databaseManager.GetStarterRecord(selectedStarter, selectedGroup);
            if (starterSelected != null)
            {
                // The starter's primary parameter set is passed in along with its address;
                // OnParamSetChanged is the handler registered for downloads.
                this.paramTransferManager.DownloadParamSet(starterSelected.StarterAddress, starterSelected.GetPrimaryParamSet());
            }
        }
        #endregion

        /// <summary>
        /// Shows the AboutDialog
        /// </summary>
        private void aboutMainMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is given the distributor record held by the database manager.
            TransparentAboutDialog aboutDialog = new TransparentAboutDialog(this.databaseManager.DistributorRcrd);
            aboutDialog.ShowDialog();
        }

        /// <summary>
        /// Displays the errors to the User from WMCommsAPI
        /// </summary>
        /// <param name="errorMessage">Message</param>
        private void WinMasterErrorHandler(String errorMessage)
        {
            // Comms errors force offline mode before the message is shown; when already offline,
            // only the message appears.
            if (this.OperatingState != OperatingStates.Offline)
            {                
                this.ChangeMode(OperatingStates.Offline);
            }
            WinMasterMessage.ShowError(errorMessage);
        }

        /// <summary>
        /// Moves a starter to another group
        /// </summary>
        private void moveToGroupMainMenuItem_Click(object sender, EventArgs e)
        {
            //get selected starter
            //get selected starter's group
            //create a list of all groups excluding the one currently containing the starter

            //----------- code to create group names list
            string[] allGroups = new string[] { };
            // Builds the list of every group except the selected one, growing the array by one
            // slot per name. Example: groups {A, B, C} with B selected gives {A, C}. An empty
            // result skips the dialog and shows a warning instead.
            String[] groupNames = this.databaseManager.StarterGroupNames;
            foreach (String group in groupNames)
            {
                if (group != this.treeViewManager.SelectedGroupName)
                {
                    Array.Resize<string>(ref allGroups, allGroups.Length + 1);
                    allGroups[allGroups.Length - 1] = group;
                }
            }
            //-----------list of all groups complete
            if (allGroups.Length > 0)
            {
                //show the form to get group to add to
                SelectGroupDialog selectGroupDialog = new SelectGroupDialog(allGroups);
                // Nothing changes if the selection dialog is cancelled.
                if (selectGroupDialog.ShowDialog() == DialogResult.OK)
                {
                    String groupToAddTo = selectGroupDialog.SelectedGroupName;
                    String currentGroup = this.treeViewManager.SelectedGroupName;
                    String starter = this.treeViewManager.SelectedStarterName;

                    // refactored implementation for Desktop treeview update.
                    StarterRecord record= this.databaseManager.GetStarterRecord(starter, currentGroup);

                    //add starter to group
                    String uniqueName = this.databaseManager.MoveStarter(starter, currentGroup, groupToAddTo);
                    // The record is read before MoveStarter, so CommsEnabled is taken from the
                    // starter as it was before the move. MoveStarter returns the name the starter
                    // has in the target group, which is used for the new node.
                    StarterNodeState status = StarterNodeState.Online;

                    // The node state is CommsDisabled if comms are off, otherwise Offline when the
                    // form is offline, otherwise Online. In simulation an enabled starter
                    // therefore shows Online.
                    if(record.CommsEnabled ==false)
                    {
                        status= StarterNodeState.CommsDisabled; 
                    }
                    else if(this.OperatingState == OperatingStates.Offline)
                    {
                        status= StarterNodeState.Offline;
                    } 

                    // The old node is removed under its old name, and the new one added under the
                    // returned name in the target group.
                    this.treeViewManager.DeleteStarterNode(currentGroup, starter);                                
                    this.treeViewManager.AddStarterNode(uniqueName, groupToAddTo, status);
                }
            }
            else
            {
                //no groups available - alert user
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_no_groups_available"));
            }

        }

        /// <summary>
        /// Simulates tripping the selected starter
        /// </summary>
        private void simulateTripMainMenuItem_Click(object sender, EventArgs e)
        {
            StarterRecord starterSelected;
            String currentGroup, selectedStarter;

            selectedStarter = treeViewManager.SelectedStarterName;
            currentGroup = treeViewManager.SelectedGroupName;
            starterSelected = this.databaseManager.GetStarterRecord(selectedStarter, currentGroup);
            if (starterSelected != null)
            {
                // get all trips available for that selected starter
                List<String> tripNames = DatabaseManager.GetAllTripNames(starterSelected.ProductTypeCode);
                // A null trip list shows no dialog.
                if (tripNames != null)
                {
                    SimulateTripDialog simTripDlg = new SimulateTripDialog(tripNames);
                    if (simTripDlg.ShowDialog() == DialogResult.OK)
                    {
                        // send to starter that chosen trip
                        int tripCode;
                        // Turns the chosen trip name back into a code for this product type, then
                        // sends it to the starter's address.
                        tripCode = this.databaseManager.GetTripCode(simTripDlg.SelectedTrip, starterSelected.ProductTypeCode);
                        this.commsController.SimulateTrip(starterSelected.StarterAddress, tripCode);
                    }
                }
            }
        }

        /// <summary>
        /// Changes the windows state
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            bool minimizeToTray = true;
            Microsoft.Win32.RegistryKey HKLMregKey = null;
            try
            {
                HKLMregKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\WinMaster\Settings");
            }
            catch (Exception)
            {
            }
            // The taskbar button is hidden only when minimise-to-tray is set and the window is
            // minimised; restoring it is left to RestoreWindow.
            if(this.wmSettings.GetBinarySetting(WinMasterSetting.MinToSysTray) == minimizeToTray)
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.ShowInTaskbar = false;
                }
            }   
        }


        /// <summary>
        /// Restores the window upon double clicking onto the notify icon
        /// </summary>
        private void notifyIconSysTray_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the tray icon restores the window through the same path as the tray
            // menu item.
            this.RestoreWindow();
        }

        /// <summary>
        /// Restores the window
        /// </summary>
        private void RestoreWindow()
        {
            // Turns ShowInTaskbar back on before changing the state, undoing what MainForm_Resize
            // did. A window that is not minimised is left alone.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.ShowInTaskbar = true;
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Gets the necessary setting
        /// </summary>
        private bool OnGetBinarySetting(WinMasterSetting setting)
        {
            // These four get and set methods are the delegates handed to OptionsDialog.
            return wmSettings.GetBinarySetting(setting);
        }

        /// <summary>
        /// Sets the necessary setting
        /// </summary>
        private void OnSetBinarySetting(WinMasterSetting setting, bool value)
        {
            // The logging flag is pushed to a live controller right away, before it is stored.
            if(setting == WinMasterSetting.LogNetworkTraffic)
            {
                if (this.commsController != null)
                    commsController.LogNetworkTraffic = value;
            }
            wmSettings.SetBinarySetting(setting, value);
        }

        /// <summary>
        /// Gets the necessary setting
        /// </summary>
        private String OnGetStringSetting(WinMasterSetting setting)
        {
            return wmSettings.GetStringSetting(setting);
        }

        /// <summary>
        /// Sets the necessary setting
        /// </summary>
        private void OnSetStringSetting(WinMasterSetting setting, String value)
        {
            wmSettings.SetStringSetting(setting, value);

            // A language change re-applies the application text and reloads the parameter panel
            // after the new value is stored, so both run with the new setting already saved.
            if(setting == WinMasterSetting.LanguageCulture)
            {
                SetApplicationText();

                // need to redraw parameters in case there are special characters to show
                parameterPanel.ReloadParameters();
            }
        }

        /// <summary>
        /// Restores the window from the notify icon context menu item
        /// </summary>
        private void restoreWinMasterCntxtMenuItem_Click(object sender, EventArgs e)
        {
            this.RestoreWindow();
        }

        /// <summary>
        /// Closes the window from the notify icon context menu item
        /// </summary>
        private void closeWinMasterCntxtMenuItem_Click(object sender, EventArgs e)
        {
            // Asks for confirmation; on Yes, SafeShutdown(true) hides the form, shuts comms down
            // and closes it.
            if(WinMasterMessage.ShowWarningYesNo(DatabaseManager.GetString("mb_app_close_confirm")) == DialogResult.Yes)
            {
                this.SafeShutdown(true);
            }
        }

        /// <summary>
        /// Closes the window from the exit menu item
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
           // Unlike the tray menu, the exit item asks for no confirmation.
           this.SafeShutdown(true);
        }

        /// <summary>
        /// Hides the form, shuts the comms controller down if one exists, and calls Close only when
        /// callClose is true. Close raises FormClosing, and MainForm_FormClosing calls this method
        /// again with false, so the menu exits run the comms shutdown twice and then reach the
        /// database and log steps there.
        /// </summary>
        private void SafeShutdown(bool callClose)
        {
            // yep is a fixed true, so the check below simply tests callClose.
            bool yep = true;

            // never show the form
            this.Hide();

            // close down any threads and release any comm ports
            this.commsController?.Shutdown();

            // and exit the app if someone clicked on the X
            if (callClose == yep) { 
                this.Close(); }
        }
    }//end class

    }//end namespace
