/*
 * Connects the main window to the comms layer and keeps the window's display in step with what
 * that layer reports. LoadcommsController loads WMComms.dll and creates its IComms implementation.
 * It subscribes to the live-data, state-change, network-status and single-parameter events,
 * initialises the controller and hands it the product list and two callbacks. Event data may
 * arrive off the UI thread, so it reaches panels, tree nodes, menus and the status log through
 * Invoke. Network status switches the form between Offline, Online and Simulation. That includes
 * protocol fallback on timeouts and the return to Online after a restart. SetApplicationText,
 * PopulateTreeView and MainForm_Load set up text, the starter tree and menu state when the form
 * loads.
 */
namespace WinMaster
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Reflection;

    using WinMaster.Graphs;

    using WMComms;
	using WMDatabase;

	public partial class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Reads the form icon from MainForm's designer resources under "$this.Icon", the key the
        /// Windows Forms designer uses for a form's own Icon. The method is static, so other
        /// windows can reuse the icon without a MainForm instance. A missing key gives null. The
        /// cast throws if the stored object is not an Icon.
        /// </summary>
        public static Icon GetWinMasterIcon()
        {
            ComponentResourceManager resourceManager;
            Icon winMasterIcon;

            resourceManager = new ComponentResourceManager(typeof(MainForm));

            winMasterIcon = (Icon)resourceManager.GetObject ("$this.Icon");

            return winMasterIcon;
        }

        /// <summary>
        /// Pushes text from DatabaseManager.GetString onto the title, every menu and context-menu
        /// item, toolbar tooltips and status labels. Running it again relabels everything from the
        /// current string table. The mode and sync labels are chosen from OperatingState and
        /// syncModeActive, so those must already hold their current values or the labels show the
        /// wrong mode.
        /// </summary>
        private void SetApplicationText()
        {
            this.Text = DatabaseManager.ApplicationName;

            // Menus are used to calculate widths, do initially
            this.fileToolStripMenuItem.Text = DatabaseManager.GetString ("menu_file");
            this.operationalModeToolStripMenuItem.Text = DatabaseManager.GetString ("menu_operation_mode");
            this.offlineToolStripMenuItem.Text = DatabaseManager.GetString ("menu_offline");
            this.onlineToolStripMenuItem.Text = DatabaseManager.GetString ("menu_online");
            this.simulationToolStripMenuItem.Text = DatabaseManager.GetString ("menu_simulation");
            this.optionsMenuItem.Text = DatabaseManager.GetString ("menu_options");
            this.setPasswordToolStripMenuItem.Text = DatabaseManager.GetString ("menu_set_password");
            this.exitToolStripMenuItem.Text = DatabaseManager.GetString ("menu_exit");
            this.viewToolStripMenuItem.Text = DatabaseManager.GetString ("menu_view");
            this.parametersToolStripMenuItem.Text = DatabaseManager.GetString ("menu_parameters");
            this.starterPanelToolStripMenuItem.Text = DatabaseManager.GetString ("menu_starter_panel");
            this.eventlogToolStripMenuItem.Text = DatabaseManager.GetString ("menu_log");
            this.StarterOnlyModeMenuItem.Text = DatabaseManager.GetString ("menu_starter_only_mode");
            this.networkToolStripMenuItem.Text = DatabaseManager.GetString ("menu_network");
            this.netSearchMenuItem.Text = DatabaseManager.GetString ("menu_starter_search");
            this.settingsToolStripMenuItem.Text = DatabaseManager.GetString ("menu_network_settings");
            this.groupToolStripMenuItem.Text = DatabaseManager.GetString ("menu_group");
            this.sendGroupCommandMainMenuItem.Text = DatabaseManager.GetString ("menu_send_group_cmnd");
            // Keys such as menu_start, menu_stop and menu_reset are reused by the group menu, the
            // starter menu and both context menus, so changing one string changes every matching
            // item.
            this.startToolStripMenuItem.Text = DatabaseManager.GetString ("menu_start");
            this.stopToolStripMenuItem.Text = DatabaseManager.GetString ("menu_stop");
            this.resetToolStripMenuItem.Text = DatabaseManager.GetString ("menu_reset");
            this.quickStopToolStripMenuItem.Text = DatabaseManager.GetString ("menu_quick_stop");
            this.tripToolStripMenuItem.Text = DatabaseManager.GetString ("menu_trip");
            this.enableGroupMainMenuItem.Text = DatabaseManager.GetString ("menu_enable_group");
            this.disableGroupMainMenuItem.Text = DatabaseManager.GetString ("menu_disable_group");
            this.createNewGroupToolStripMenuItem2.Text = DatabaseManager.GetString ("menu_create_group");
            this.renameStarterGroupToolStripMenuItem.Text = DatabaseManager.GetString ("menu_rename_group");
            this.exportGroupMainMenuItem.Text = DatabaseManager.GetString ("menu_save_group_file");
            this.loadStarterGroupFromFileToolStripMenuItem.Text = DatabaseManager.GetString ("menu_load_group_file");
            this.deleteGroupMainMenuItem.Text = DatabaseManager.GetString ("menu_delete_group");
            this.starterToolStripMenuItem.Text = DatabaseManager.GetString ("menu_starter");
            this.sendCommandMainMenuItem.Text = DatabaseManager.GetString ("menu_send_starter_cmnd");
            this.startMainMenuItem.Text = DatabaseManager.GetString ("menu_start");
            this.stopMainMenuItem.Text = DatabaseManager.GetString ("menu_stop");
            this.resetMainMenuItem.Text = DatabaseManager.GetString ("menu_reset");
            this.quickStopMainMenuItem.Text = DatabaseManager.GetString ("menu_quick_stop");
            this.tripMainMenuItem.Text = DatabaseManager.GetString ("menu_trip");
            this.simulateTripMainMenuItem.Text = DatabaseManager.GetString ("menu_sim_trip");
            this.enableStarterMainMenuItem.Text = DatabaseManager.GetString ("menu_enable_starter");
            this.disableStarterMainMenuItem.Text = DatabaseManager.GetString ("menu_disable_starter");
            this.createGroupStarterMainMenuItem.Text = DatabaseManager.GetString ("menu_create_starter");
            this.editStarterMainMenuItem.Text = DatabaseManager.GetString ("menu_edit_starter");
            this.resetStarterToDefaultParametersToolStripMenuItem.Text = DatabaseManager.GetString ("menu_reset_default_params");
            this.downloadParamSetMainMenuItem.Text = DatabaseManager.GetString ("menu_download_params");
            this.uploadParamSetMainMenuItem.Text = DatabaseManager.GetString ("menu_upload_params");
            this.saveStarterParametersToFileToolStripMenuItem.Text = DatabaseManager.GetString ("menu_save_params_file");
            this.loadStarterParametersFromFileToolStripMenuItem.Text = DatabaseManager.GetString ("menu_load_params_file");
            this.moveToGroupMainMenuItem.Text = DatabaseManager.GetString ("menu_move_to_group");
            this.deleteStarterMainMenuItem.Text = DatabaseManager.GetString ("menu_delete_starter");
            this.copyParametersToClipboardToolStripMenuItem.Text = DatabaseManager.GetString ("menu_copy_params_clipboard");
            this.printParametersToolStripMenuItem.Text = DatabaseManager.GetString ("menu_print_params");
            this.copyParametersToClipboardToolStripMenuItem2.Text = DatabaseManager.GetString ("menu_copy_params_clipboard");
            this.printParametersToolStripMenuItem2.Text = DatabaseManager.GetString ("menu_print_params");
            this.toolsToolStripMenuItem.Text = DatabaseManager.GetString ("menu_tools");
            this.alarmsToolStripMenuItem.Text = DatabaseManager.GetString ("menu_alarms");
            this.graphsToolStripMenuItem.Text = DatabaseManager.GetString ("menu_graphs");
            this.onlineToolBarMenuItem.Text = DatabaseManager.GetString ("menu_online");
            this.offlineToolBarMenuItem.Text = DatabaseManager.GetString ("menu_offline");
            this.simulationToolBarMenuItem.Text = DatabaseManager.GetString ("menu_simulation");
            this.helpToolStripMenuItem.Text = DatabaseManager.GetString ("menu_help");
            this.helpTopicsToolStripMenuItem.Text = DatabaseManager.GetString ("menu_help_topics");
            this.aboutMainMenuItem.Text = DatabaseManager.GetString ("menu_about");

            // Only the status labels depend on the mode. A state outside the three listed cases
            // leaves both labels as they were.
            switch (OperatingState)
            {
                case OperatingStates.Offline:
                    this.toolStripStatusLabel.Text = DatabaseManager.GetString ("menu_offline");
                    // The status-bar text is built as "<mode label>: <mode name>" from two keys.
                    // ProcessNetworkStatusFromUIThread writes the same shape on a mode change, so
                    // both places must use the same keys.
                    lblOperatingState.Text = DatabaseManager.GetString ("status_bar_mode") + ": " + DatabaseManager.GetString ("menu_offline");
                    break;
                case OperatingStates.Online:
                    this.toolStripStatusLabel.Text = DatabaseManager.GetString ("menu_online");
                    lblOperatingState.Text = DatabaseManager.GetString ("status_bar_mode") + ": " + DatabaseManager.GetString ("menu_online");
                    break;
                case OperatingStates.Simulation:
                    this.toolStripStatusLabel.Text = DatabaseManager.GetString ("menu_simulation");
                    lblOperatingState.Text = DatabaseManager.GetString ("status_bar_mode") + ": " + DatabaseManager.GetString ("menu_simulation");
                    break;
            }

            this.toolStripSplitButtonMode.ToolTipText = DatabaseManager.GetString ("tooltip_operation_mode");
            this.toolStripButtonNetSearch.ToolTipText = DatabaseManager.GetString ("tooltip_net_search");
            this.toolStripButtonUpload.ToolTipText = DatabaseManager.GetString ("tooltip_param_upload");
            this.toolStripButtonDownload.ToolTipText = DatabaseManager.GetString ("tooltip_param_download");
            this.toolStripButtonParamView.ToolTipText = DatabaseManager.GetString ("tooltip_param_view");
            this.toolStripButtonStarterView.ToolTipText = DatabaseManager.GetString ("tooltip_starter_view");
            this.toolStripButtonStarterOnlyView.ToolTipText = DatabaseManager.GetString ("tooltip_starter_only_view");

            // Each panel loads its own strings through LoadText, so their keys are kept in those
            // panel classes and not here.
            starterInfoPanel.LoadText();
            starterPanel.LoadText();
            parameterPanel.LoadText();

            // The tooltip describes the opposite action to the label: while sync mode is off it
            // offers to start it, and while it is on it offers to stop it.
            if (!syncModeActive)
            {
                lblSyncMode.Text = DatabaseManager.GetString ("status_bar_sync_mode_off");
                toolStripButtonSyncMode.ToolTipText = DatabaseManager.GetString ("tooltip_start_sync_mode");
            }
            else
            {
                lblSyncMode.Text = DatabaseManager.GetString ("status_bar_sync_mode_on");
                toolStripButtonSyncMode.ToolTipText = DatabaseManager.GetString ("tooltip_stop_sync_mode");
            }

            // The single-starter context menu reuses the same keys as the main Starter menu, item
            // for item.
            this.sendCommandContextMenuItem.Text = DatabaseManager.GetString ("menu_send_starter_cmnd");
            this.startContextMenuItem.Text = DatabaseManager.GetString ("menu_start");
            this.stopContextMenuItem.Text = DatabaseManager.GetString ("menu_stop");
            this.resetContextMenuItem.Text = DatabaseManager.GetString ("menu_reset");
            this.quickStopContextMenuItem.Text = DatabaseManager.GetString ("menu_quick_stop");
            this.tripContextMenuItem.Text = DatabaseManager.GetString ("menu_trip");
            this.simulateTripToolStripMenuItem.Text = DatabaseManager.GetString ("menu_sim_trip");
            this.enableStarterMenuItem.Text = DatabaseManager.GetString ("menu_enable_starter");
            this.disableStarterMenuItem.Text = DatabaseManager.GetString ("menu_disable_starter");
            this.starterSettingsMenuItem.Text = DatabaseManager.GetString ("menu_edit_starter");
            this.resetStarterToDefaultParametersToolStripMenuItem1.Text = DatabaseManager.GetString ("menu_reset_default_params");
            this.uploadParamSetContextMenuItem.Text = DatabaseManager.GetString ("menu_upload_params");
            this.downloadParamSetContextMenuItem.Text = DatabaseManager.GetString ("menu_download_params");
            this.saveStarterParametersToFileToolStripMenuItem1.Text = DatabaseManager.GetString ("menu_save_params_file");
            this.loadStarterParametersFromFileToolStripMenuItem1.Text = DatabaseManager.GetString ("menu_load_params_file");
            this.moveToAnotherGroupToolStripMenuItem1.Text = DatabaseManager.GetString ("menu_move_to_group");
            this.deleteStarterMenuItem.Text = DatabaseManager.GetString ("menu_delete_starter");
            this.copyParametersToClipboardToolStripMenuItem1.Text = DatabaseManager.GetString ("menu_copy_params_clipboard");
            this.printParametersToolStripMenuItem1.Text = DatabaseManager.GetString ("menu_print_params");

            // The group context menu likewise mirrors the main Group menu keys.
            this.sendGroupCommandToolStripMenuItem.Text = DatabaseManager.GetString ("menu_send_group_cmnd");
            this.startGroupContextMenuItem.Text = DatabaseManager.GetString ("menu_start");
            this.stopGroupContextMenuItem.Text = DatabaseManager.GetString ("menu_stop");
            this.resetGroupContextMenuItem.Text = DatabaseManager.GetString ("menu_reset");
            this.quickStopGroupContextMenuItem.Text = DatabaseManager.GetString ("menu_quick_stop");
            this.tripGroupContextMenuItem.Text = DatabaseManager.GetString ("menu_trip");
            this.createNewStarterToolStripMenuItem1.Text = DatabaseManager.GetString ("menu_create_starter");
            this.enableGroupContextMenuItem.Text = DatabaseManager.GetString ("menu_enable_group");
            this.disableGroupContextMenuItem.Text = DatabaseManager.GetString ("menu_disable_group");
            this.renameStarterGroupToolStripMenuItem1.Text = DatabaseManager.GetString ("menu_rename_group");
            this.exportGroupToolStripMenuItem.Text = DatabaseManager.GetString ("menu_save_group_file");
            this.deleteGroupMenuItem.Text = DatabaseManager.GetString ("menu_delete_group");

            this.switchToFullModeMenuItem.Text = DatabaseManager.GetString ("menu_switch_full_mode");
            this.minimiseToolStripMenuItem.Text = DatabaseManager.GetString ("menu_minimise");
            this.closeWinMasterToolStripMenuItem.Text = DatabaseManager.GetString ("menu_close_winmaster");
        }

        /// <summary>
        /// Returns false only when loading the file, listing its types or constructing a class
        /// throws. A DLL with no public IComms class still returns true and leaves commsController
        /// unchanged, so callers also need to check commsController for null. The four events are
        /// hooked before Initialise, so anything the controller raises during Initialise already
        /// reaches this form.
        /// </summary>
        private bool LoadcommsController()
        {
            bool retVal = true;
            int i;
            string filename;
            Type assemblyType;
            Type[] types;
            object createdClass;

            // create full path to assembly file
            filename = Path.GetDirectoryName(Application.ExecutablePath);
            // GetDirectoryName returns the folder without a trailing separator, so the backslash
            // is added here. The DLL must sit beside the running executable, and a missing file
            // makes LoadFrom throw into the catch below.
            filename = filename + @"\WMComms.dll";

            try
            {
                // Loads WMComms.dll from the executable's folder and scans every type. Each public
                // type that implements IComms is instantiated, so if several exist, the last one
                // found becomes the comms controller. LoadFrom gives the copy WinMaster itself was
                // built against, so its IComms is the one tested below.
                types = Assembly.LoadFrom(filename).GetTypes();

                for (i=0; i < types.Length; i++)
                {
                    assemblyType = types[i];

                    // is this class public? (IComms itself is public too, but no class)
                    if (assemblyType.IsPublic && assemblyType.IsClass)
                    {
                        // does the class implement the IComms interface

                        if (typeof(IComms).IsAssignableFrom(assemblyType))

                        {
                            // CreateInstance needs a public parameterless constructor. If it
                            // throws, the scan stops at that type, but a controller assigned from
                            // an earlier type stays set. The registration below then still runs
                            // even though false is returned.
                            createdClass = Activator.CreateInstance (assemblyType);

                            // The as cast cannot give null here, because IsAssignableFrom has
                            // already confirmed that the type implements IComms.
                            commsController = createdClass as IComms;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception text is shown, and the method falls through to the null check
                // instead of returning at once.
                MessageBox.Show ("Error loading WMComms - " + ex.Message);
                retVal = false;
            }

            if (commsController != null)
            {
                // register our delegate functions for receiving data
                commsController.LiveDataEvent += new LiveDataHandler(OnLiveData);
                commsController.StateChangeEvent += new StateChangeHandler(OnStarterStateChange);
                commsController.NetworkStatusEvent += new NetworkStatusHandler(OnNetworkStatusEvent);
                commsController.SingleParameterUploadEvent += new SingleParameterUploadHandler(OnSingleParameterUploaded);

                // Initialise runs after the events are hooked but before SetProductList and the
                // two delegate registrations, so during Initialise the comms layer has neither the
                // product list nor the log and message callbacks yet.
                commsController.Initialise();

                commsController.SetProductList (DatabaseManager.ProductRecords);

                // The comms layer writes log lines through OnWMCommsLogMessage and looks up
                // display text through OnWMCommsGetMessage. Its messages therefore come from the
                // same string table as the UI.
                LogMessageDelegate logDelegate = new LogMessageDelegate (this.OnWMCommsLogMessage);
                commsController.RegisterLogMessageDelegate (logDelegate);

                GetMessageDelegate getMsgDelegate = new GetMessageDelegate (this.OnWMCommsGetMessage);
                commsController.RegisterGetMessageDelegate(getMsgDelegate);
            }

            return retVal;
        }

        /// <summary>
        /// Callback handed to the comms layer. It resolves any string key against DatabaseManager's
        /// table, exactly as the form's own labels do.
        /// </summary>
        private string OnWMCommsGetMessage (string key)
        {
            return DatabaseManager.GetString (key);
        }

        /// <summary>
        /// Shows a warning through WinMasterMessage and does no thread marshalling itself, so a
        /// caller on another thread has to Invoke it.
        /// </summary>
        private void UIThreadShowWarningMessage (string message)
        {
            WinMasterMessage.ShowWarning (message);
        }

        /// <summary>
        /// Handles one live-data sample from the comms layer, and samples whose address has no
        /// starter record are dropped. When neither starter view is showing, only state changes are
        /// passed on. Otherwise, for the panel's active starter with comms enabled, it updates the
        /// panel state, the warning or trip text, current, temperature and any open graph.
        /// Panel-state updates go through Invoke, but the Current, Temperature and graph calls are
        /// made directly on the calling thread.
        /// </summary>
        private void OnLiveData(object sender, LiveDataEventArgs e)
        {
            // isOnline is never changed, so the view test below compares both view flags against
            // false.
            bool isOnline = false;

            StarterRecord starterRecord;

            starterRecord = databaseManager.GetStarterRecordByAddress (e.Address);

            if (starterRecord != null)
            {
                // The flag is cleared before the request, so a missing model number gives one
                // warning per record however many samples arrive, until something sets the flag
                // again. ModelWarningManager is created on first need and is shared with
                // StarterStateChanged.
                if ((e.ModelNumberAvailable == false) && (starterRecord.ShowModelUnavailableWarning == true))
                {
                    starterRecord.ShowModelUnavailableWarning = false;

                    if (this.modelWarningManager == null)
                    {
                        this.modelWarningManager = new ModelWarningManager();
                    }

                    this.modelWarningManager.RequestModelNumWarning(starterRecord);
                }

                // True only when both StarterViewActive and StarterOnlyView are false. The panel
                // is then left alone, but a state change is still forwarded so the tree, alarms
                // and status log stay current.
                if ((this.StarterViewActive == isOnline) && (this.StarterOnlyView == isOnline)) // starter view hidden
                {
                    if (e.StateChanged == true)
                    {
                        this.StarterStateChanged(e.Address, e.StarterState, e.TripCode, e.ModelNumberAvailable);
                    }
                }
                else
                {
                    // Samples for any starter other than the one shown in the panel, or for a
                    // panel starter whose comms are disabled, change nothing here beyond the model
                    // warning above.
                    if (this.starterPanel.ActiveStarter.CommsEnabled == true)
                    {
                        if (this.starterPanel.ActiveStarter.StarterAddress == e.Address)
                        {
                            // The two branches match UpdateStarterPanel's parameters. A
                            // non-tripped sample passes warning text, or null, as the fourth
                            // argument, warningText. A tripped sample passes the trip description
                            // as the third, extendedText.
                            if (e.StarterState != StarterStatus.Tripped)
                            {
                                if (e.WarningOn == true)
                                {
                                    string description;

                                    // Warning text is looked up in the same GetTripText table used
                                    // for trips, keyed by TripCode and the starter's product type
                                    // code.
                                    description = databaseManager.GetTripText (e.TripCode, starterRecord.ProductTypeCode);

                                    Object[] objectArgs = {e.StarterState, e.ProtocolRevision, null, description};
                                    // Invoke blocks this thread until the delegate has run on the
                                    // UI thread. The array maps in order to starterState,
                                    // protocolRevision, extendedText and warningText.
                                    this.Invoke(this.updateStarterPanelDelegate, objectArgs);
                                }
                                else
                                {
                                    Object[] objectArgs = {e.StarterState, e.ProtocolRevision, null, null};
                                    this.Invoke(this.updateStarterPanelDelegate, objectArgs);
                                }
                            }
                            else if (e.StarterState == StarterStatus.Tripped)
                            {
                                StarterRecord starterRec;
                                string tripDesc;

                                // This reads the record for the same address as starterRecord
                                // above, and only its product type code is used for the trip text.
                                starterRec = databaseManager.GetStarterRecordByAddress (e.Address);
                                tripDesc = databaseManager.GetTripText (e.TripCode, starterRec.ProductTypeCode);

                                Object[] objectArgs = {e.StarterState, e.ProtocolRevision, tripDesc, null};
                                this.Invoke(this.updateStarterPanelDelegate, objectArgs);
                            }

                            // The state change is forwarded after the panel update, so
                            // StarterStateChanged runs with the panel already showing the new
                            // state.
                            if (e.StateChanged == true)
                            {
                                this.StarterStateChanged(e.Address, e.StarterState, e.TripCode, e.ModelNumberAvailable);
                            }

                            // Offline samples skip the readings, so the last current and
                            // temperature shown stay on the panel.
                            if (e.StarterState != StarterStatus.Offline)
                            {
                                string fmt;

                                double current;

                                // F0 is the default. A DecimalPlaces value of 0, of 3 or more, or
                                // a negative value all show whole numbers, while 1 and 2 give F1
                                // and F2.
                                fmt = "F0";

                                if (starterRecord.Model.DecimalPlaces == 0)
                                {
                                    fmt = "F0";
                                }
                                else if (starterRecord.Model.DecimalPlaces == 1)
                                {
                                    fmt = "F1";
                                }
                                else if (starterRecord.Model.DecimalPlaces == 2)
                                {
                                    fmt = "F2";
                                }

                                // The displayed current is the raw value divided by the model's
                                // Multiplier, formatted with fmt. The graph receives the same
                                // scaled value, but temperature is shown and graphed unscaled.
                                current = e.Current / starterRecord.Model.Multiplier;
                                starterPanel.Current = current.ToString(fmt);

                                int temp;
                                temp = e.Temperature;
                                starterPanel.Temperature = temp.ToString();

                                // The field is read once into gWin, which is used for the null
                                // check and for the current channel.
                                GraphWindow gWin = this.graphWindow;

                                if (gWin != null)
                                {
                                    gWin.SetChannelData(current, DataType.Current);
                                    graphWindow.SetChannelData(e.Temperature, DataType.Temperature);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one live-data update to the starter panel on the UI thread. Non-null
        /// extendedText selects the extended state display that carries trip text; otherwise the
        /// plain state is set. Null warningText clears any shown warning, so every sample either
        /// refreshes the warning or removes it. The protocol revision is written each time as
        /// decimal text.
        /// </summary>
        private void UpdateStarterPanel(StarterStatus starterState, int protocolRevision, String extendedText, String warningText)
        {
            if (extendedText == null)
            {
                starterPanel.SetStarterState(starterState);
            }
            else
            {
                starterPanel.SetExtendedStarterState(starterState, extendedText);
            }

            if (warningText != null)
            {
                starterPanel.ShowWarning(warningText);
            }
            else
            {
                starterPanel.ClearWarning();
            }

            int rev = protocolRevision;
            starterPanel.CommsVersion = rev.ToString();
        }

        /// <summary>
        /// Entry point for the comms layer's state-change event. StarterStateChanged does its own
        /// thread marshalling, so this handler forwards the event unchanged.
        /// </summary>
        private void OnStarterStateChange(object sender, StarterStateChangeEventArgs e)
        {
            this.StarterStateChanged(e.Address, e.State, e.TripCode, e.ModelNumberAvailable);
        }

        /// <summary>
        /// Shared state-change handler for both the state-change event and live data. It refreshes
        /// the panel protocol and alarms, and enables online menu items when the changed starter is
        /// the selected one. It raises the model warning once, sets the tree node for Online and
        /// unrecognised states, and writes one status-log line. Addresses with no starter record
        /// get only the protocol refresh and the alarm update.
        /// </summary>
        private void StarterStateChanged(int Address, StarterStatus newState, int tripCode, bool modelNumAvailable)
        {
            string strState;
            StarterRecord starterRecord;
            StarterRecord activeStarterRecord;
            string auditString;
            StarterGroupRecord groupRecord;

            // Invoke is synchronous, so the calling thread waits until the UI-thread run finishes.
            // The return stops the remaining steps from running a second time on this thread.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate { this.StarterStateChanged(Address, newState, tripCode, modelNumAvailable); });
                return;
            }

            this.UpdatePanelProtocol();

            // Alarms are updated only once an alarmManager exists. This code already runs on the
            // UI thread here, so Invoke calls alarmUIDelegate directly with the address, state and
            // trip code.
            if (this.alarmManager != null)
            {
                object[] objectArgs = {Address, newState, tripCode};
                this.Invoke(this.alarmUIDelegate, objectArgs);
            }

            starterRecord = databaseManager.GetStarterRecordByAddress (Address);

            activeStarterRecord = null;

            if (starterRecord != null)
            {
                // SelectedLevel 0 is treated as a starter node being selected, as in the
                // simulation branch below. Online menu items are enabled only when the new state
                // is not Offline and the selected starter's address equals the changed address.
                if ((newState != StarterStatus.Offline) && (treeViewManager.SelectedLevel == 0))
                {
                    // enable menu items if this is the active starter

                    string selectedStarterName = this.treeViewManager.SelectedStarterName;
                    string selectedGroupName = this.treeViewManager.SelectedGroupName;

                    activeStarterRecord = databaseManager.GetStarterRecord (selectedStarterName, selectedGroupName);

                    if (activeStarterRecord != null)
                    {
                        if (activeStarterRecord.StarterAddress == Address)
                        {
                            EnableStarterOnlineMenuItems (activeStarterRecord);
                        }
                    }
                }

                if ((modelNumAvailable == false) && (starterRecord.ShowModelUnavailableWarning == true))
                {
                    starterRecord.ShowModelUnavailableWarning = false;

                    if (this.modelWarningManager == null)
                    {
                        this.modelWarningManager = new ModelWarningManager();
                    }

                    this.modelWarningManager.RequestModelNumWarning(starterRecord);
                }

                // Only Online and the default branch touch the tree. Online marks the node online.
                // Every state without its own case, Offline included, marks it offline and sets
                // the panel to Offline if the panel shows this address. Other states only choose
                // the log text.
                switch (newState)
                {
                    case StarterStatus.Online:
                        // Any Online report ends protocol detection, so later timeouts in
                        // ProcessNetworkStatusFromUIThread no longer switch protocols.
                        this.protocolDetectActive = false;

                        groupRecord = databaseManager.GetGroupRecordByAddress (Address);

                        // activeStarterRecord is non-null only when the selected starter was
                        // looked up above. The comms layer is told the active starter only when
                        // that starter has this address and the address has a group.
                        if ((groupRecord != null) && (activeStarterRecord != null))
                        {
                            if (activeStarterRecord.StarterAddress == Address)
                            {
                                commsController.SetActiveStarter (Address);
                            }
                        }

                        if (groupRecord != null)
                        {
                            treeViewManager.UpdateStarterState(groupRecord.GroupName, starterRecord.StarterName, StarterNodeState.Online);
                        }

                        strState = DatabaseManager.GetString("starter_state_online");
                        break;
                    case StarterStatus.Ready:
                        strState = DatabaseManager.GetString("starter_state_ready");
                        break;
                    case StarterStatus.Starting:
                    // Starting and Recovering share the same log label.
                    case StarterStatus.Recovering:
                        strState = DatabaseManager.GetString("starter_state_starting");
                        break;
                    case StarterStatus.Running:
                        strState = DatabaseManager.GetString("starter_state_running");
                        break;
                    case StarterStatus.Stopping:
                        strState = DatabaseManager.GetString("starter_state_stopping");
                        break;
                    case StarterStatus.Tripped:
                        starterRecord = databaseManager.GetStarterRecordByAddress (Address);
                        string trpDesc = databaseManager.GetTripText (tripCode, starterRecord.ProductTypeCode);
                        // A trip is logged as "<tripped label> (<trip description>)", with the
                        // description looked up from the trip code and product type.
                        strState = DatabaseManager.GetString("starter_state_tripped") + " (" + trpDesc + ")";
                        break;
                    case StarterStatus.Programming:
                        strState = DatabaseManager.GetString("starter_state_programming");
                        break;
                    case StarterStatus.JogForward:
                        strState = DatabaseManager.GetString("starter_state_jog_forward");
                        break;
                    case StarterStatus.JogReverse:
                        strState = DatabaseManager.GetString("starter_state_jog_reverse");
                        break;
                    case StarterStatus.RestartDelay:
                        strState = DatabaseManager.GetString("starter_state_restart_delay");
                        break;
                    default:
                        strState = DatabaseManager.GetString("starter_state_unknown");

                        // Both records are read again here, and the tree and panel change only if
                        // both exist.
                        starterRecord = databaseManager.GetStarterRecordByAddress (Address);
                        groupRecord = databaseManager.GetGroupRecordByAddress (Address);

                        if ((starterRecord != null) && (groupRecord != null))
                        {
                            treeViewManager.UpdateStarterState(groupRecord.GroupName, starterRecord.StarterName, StarterNodeState.Offline);

                            StarterPanel panel = this.starterPanel;

                            if (panel.ActiveStarter != null)
                            {
                                if (panel.ActiveStarter.StarterAddress == starterRecord.StarterAddress)
                                {
                                    panel.SetStarterState(StarterStatus.Offline);
                                }
                            }
                        }

                        break;
                }

                // update status log
                auditString = DatabaseManager.GetString("log_starter_state_change");
                auditString = auditString.Replace("[nn]", Address.ToString());
                auditString = auditString.Replace("[ss]", strState);
                StatusLog.LogStatus(auditString);
            }
        }

        /// <summary>
        /// Passes the event to networkStatusDelegate on the UI thread with a blocking Invoke, so
        /// the comms thread waits until the status has been handled.
        /// </summary>
        private void OnNetworkStatusEvent(object sender, NetworkStatusEventArgs e)
        {
            Object[] selectionArgs = {e};
            this.Invoke(this.networkStatusDelegate, selectionArgs);
        }

        /// <summary>
        /// Acts on one network-status event on the UI thread. A timeout during protocol
        /// auto-detection switches protocol and restarts the network. Any other event sets the
        /// operating mode and its menus, toolbar and status labels, or reports an error. After
        /// that, any event flagged as a comms error goes to the alarms.
        /// </summary>
        private void ProcessNetworkStatusFromUIThread (NetworkStatusEventArgs e)
        {
            bool TRUE = true;

            // Auto-detect applies only when the Protocol setting is the combined "AP Binary or AP
            // ASCII" choice, detection is still active and the error is a timeout. In that case
            // the other protocol is tried and the mode handling below is skipped for this event.
            // Detection ends once a starter reports Online.
            if ((e.ErrorType != CommsErrorType.CommsWarning) && (wmSettings.GetStringSetting(WinMasterSetting.Protocol) == "AP Binary or AP ASCII") && (this.protocolDetectActive == TRUE) && (e.ErrorType == CommsErrorType.CommsTimeout))
            {
                // try next protocol

                if (wmSettings.GetStringSetting(WinMasterSetting.ZenleDorProtocol) == "AP Binary")
                {
                    // The log line is written before the setting changes and the network restarts,
                    // and it names the protocol about to be tried.
                    StatusLog.LogStatus(DatabaseManager.GetString("log_change_protocol") + " AP ASCII");

                    wmSettings.SetStringSetting(WinMasterSetting.ZenleDorProtocol, "AP ASCII");

                    this.RestartNetwork();
                }
                else if (wmSettings.GetStringSetting(WinMasterSetting.ZenleDorProtocol) == "AP ASCII")
                {
                    StatusLog.LogStatus(DatabaseManager.GetString("log_change_protocol") + " AP Binary");

                    wmSettings.SetStringSetting(WinMasterSetting.ZenleDorProtocol, "AP Binary");

                    this.RestartNetwork();
                }

            }
            else
            {
                // Each mode case sets OperatingState, the three mode menu checks, the status label
                // and the toolbar image.
                switch (e.Mode)
                {
                    case CommsMode.Online:
                        // Leaving Simulation stops and drops the flash timer. A new one is built
                        // on the next Simulation status.
                        if (simFlashTimer != null)
                        {
                            simFlashTimer.Stop();
                            simFlashTimer = null;
                        }

                        // OperatingState is set before LoadNetworkStarters, so that method sees
                        // the new mode.
                        OperatingState = OperatingStates.Online;

                        // configure starter panel
                        this.LoadNetworkStarters();

                        onlineToolStripMenuItem.Checked = true;
                        offlineToolStripMenuItem.Checked = false;
                        simulationToolStripMenuItem.Checked = false;

                        StatusLog.LogStatus (DatabaseManager.GetString("log_mode_change_online"));

                        lblOperatingState.Text = DatabaseManager.GetString("status_bar_mode") + ": " + DatabaseManager.GetString("menu_online");
                        toolStripStatusLabel.Text = DatabaseManager.GetString("menu_online");
                        this.toolStripSplitButtonMode.Image = onlineToolBarMenuItem.Image;
                        this.toolStripStatusLabel.Image = this.databaseManager.OnlineImage;

                        // In Online and Simulation the group command items are left to
                        // TryEnableGroupCommandMenuItems, whereas Offline switches them off
                        // directly.
                        TryEnableGroupCommandMenuItems();

                        // enable net search
                        this.toolStripButtonNetSearch.Enabled = true;
                        this.netSearchMenuItem.Enabled = true;

                        // disable simulate trip
                        this.simulateTripToolStripMenuItem.Enabled = false;
                        this.simulateTripMainMenuItem.Enabled = false;

                        break;
                    case CommsMode.Offline:
                        if (simFlashTimer != null)
                        {
                            simFlashTimer.Stop();
                            simFlashTimer = null;
                        }

                        // Offline turns off the sync, upload, download and net-search buttons and
                        // the group-command and simulate-trip items.
                        this.toolStripStatusLabel.Image = this.databaseManager.OfflineImage;

                        OperatingState = OperatingStates.Offline;

                        this.toolStripButtonSyncMode.Enabled = false;
                        this.toolStripButtonUpload.Enabled = false;
                        this.toolStripButtonDownload.Enabled = false;
                        this.toolStripButtonNetSearch.Enabled = false;

                        offlineToolStripMenuItem.Checked = true;
                        onlineToolStripMenuItem.Checked = false;
                        simulationToolStripMenuItem.Checked = false;
                        lblOperatingState.Text = DatabaseManager.GetString("status_bar_mode") + ": " + DatabaseManager.GetString("menu_offline");

                        StatusLog.LogStatus(DatabaseManager.GetString("log_mode_change_offline"));
                        toolStripStatusLabel.Text = DatabaseManager.GetString("menu_offline");
                        this.toolStripSplitButtonMode.Image = offlineToolBarMenuItem.Image;

                        this.sendGroupCommandMainMenuItem.Enabled = false;
                        this.sendGroupCommandToolStripMenuItem.Enabled = false;

                        // disable simulate trip
                        this.simulateTripToolStripMenuItem.Enabled = false;
                        this.simulateTripMainMenuItem.Enabled = false;

                        // A set restartActive makes this Offline report part of a restart. The
                        // flag is cleared before ChangeMode, so a later Offline report does not
                        // switch back to Online again.
                        if (this.restartActive == TRUE)
                        {
                            this.restartActive = false;

                            this.ChangeMode (OperatingStates.Online);
                        }

                        break;
                    case CommsMode.Simulation:
                        toolStripStatusLabel.Text = DatabaseManager.GetString("menu_simulation");

                        if (this.simFlashTimer == null)
                        {
                            // The timer is created and its Tick handler hooked only while the
                            // field is null, so repeated Simulation reports do not stack handlers.
                            // It ticks every 300 ms and is stopped on Online or Offline.
                            this.simFlashTimer = new Timer();
                            this.simFlashTimer.Tick += new EventHandler (this.SimLEDFlashTick);
                            this.simFlashTimer.Interval = 300;
                        }

                        toolStripStatusLabel.Image = this.databaseManager.SimulationOnImage;
                        this.simFlashTimer.Start();

                        OperatingState = OperatingStates.Simulation;
                        // LoadNetworkStarters runs after OperatingState is set to Simulation, as
                        // in the Online case.
                        this.LoadNetworkStarters();
                        simulationToolStripMenuItem.Checked = true;
                        onlineToolStripMenuItem.Checked = false;
                        offlineToolStripMenuItem.Checked = false;
                        lblOperatingState.Text = DatabaseManager.GetString("status_bar_mode") + ": " + DatabaseManager.GetString("menu_simulation");
                        this.toolStripSplitButtonMode.Image = simulationToolBarMenuItem.Image;
                        StatusLog.LogStatus(DatabaseManager.GetString("log_mode_change_simulation"));

                        this.TryEnableGroupCommandMenuItems();

                        // disable net search
                        this.toolStripButtonNetSearch.Enabled = false;
                        this.netSearchMenuItem.Enabled = false;

                        // if starter only is selected, enable menu items
                        if (treeViewManager.SelectedLevel == 0)
                        {
                            // The main-menu simulate-trip item needs a starter node selected,
                            // while the context-menu item is enabled in Simulation whatever is
                            // selected.
                            simulateTripMainMenuItem.Enabled = true;
                        }

                        // enable simulate trip
                        simulateTripToolStripMenuItem.Enabled = true;

                        break;
                    case CommsMode.Error:
                        // CommsError always shows a box, using the comms layer's message or the
                        // generic command-failure text when none is given. CommsWarning and
                        // StatusMessage are logged, and are shown in a box only when ErrorOutput
                        // asks for one. A CommsWarning with a null message does nothing.
                        if (e.ErrorType == CommsErrorType.CommsError)
                        {
                            string messageStr = DatabaseManager.GetString("mb_command_fail");

                            if (e.ErrorMessage != null)
                            {
                                messageStr = e.ErrorMessage;
                            }

                            WinMasterMessage.ShowWarning (messageStr);

                        }
                        else if (e.ErrorType == CommsErrorType.CommsWarning) // comms error
                        {
                            if (e.ErrorMessage != null)
                            {
                                StatusLog.LogStatus(e.ErrorMessage);

                                if (e.ErrorOutput == CommsErrorOutput.CommsMsgBox)
                                {
                                    WinMasterMessage.ShowWarning (e.ErrorMessage);
                                }
                            }
                        }
                        else if (e.ErrorType == CommsErrorType.StatusMessage)
                        {
                            StatusLog.LogStatus(e.ErrorMessage);

                            if (e.ErrorOutput == CommsErrorOutput.CommsMsgBox)
                            {
                                WinMasterMessage.ShowWarning (e.ErrorMessage);
                            }
                        }

                        break;
                }

                // This runs after the mode switch for any event flagged as a comms error and
                // passes its ErrorType to the alarms, but only while an alarmManager exists.
                // Events handled by the protocol switch above never reach it.
                if (e.CommsError == true)
                {
                    if (this.alarmManager != null)
                    {
                        Object[] selectionArgs = {e.ErrorType};
                        this.Invoke(this.networkAlarmUIDelegate, selectionArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the tree in the order StarterGroupNames and GetStarterNames return. Each group is
        /// added as enabled or disabled, followed by its starters. Comms-enabled starters start as
        /// Offline and the rest as CommsDisabled, and StarterStateChanged later applies live
        /// states. A group with null starter names gets no child nodes, and an empty database
        /// leaves nothing selected.
        /// </summary>
        private void PopulateTreeView()
        {
            bool TRUE = true;

            string[] groupNames = databaseManager.StarterGroupNames;

            for (int i=0; i<groupNames.Length;i++)
            {
                string groupName = groupNames[i];

                if (databaseManager.GetStarterGroupRecord(groupName).GroupEnabled == TRUE)
                {
                    treeViewManager.AddGroupNode (groupName, true);
                }
                else
                {
                    treeViewManager.AddGroupNode (groupName, false);
                }

                string[] starterNames = databaseManager.GetStarterNames (groupName);

                if (starterNames != null)
                {
                    for (int j=0; j<starterNames.Length; j++)
                    {
                        string starterName = starterNames[j];

                        if (databaseManager.GetStarterRecord(starterName, groupName).CommsEnabled == TRUE)
                        {
                            // set state to offline until recognised
                            treeViewManager.AddStarterNode (starterName, groupName, StarterNodeState.Offline);
                        }
                        else
                        {
                            // starter comms is disabled
                            treeViewManager.AddStarterNode (starterName, groupName, StarterNodeState.CommsDisabled);
                        }
                    }
                }
            }

            if (this.treeViewStarters.Nodes.Count > 0)
            {
                // Setting SelectedNode raises the TreeView's selection events, so any selection
                // handler runs before EnableGroupMenuItems.
                treeViewStarters.SelectedNode = treeViewStarters.Nodes[0];
                EnableGroupMenuItems();
            }

        }

        /// <summary>
        /// Sends a panel command only when the mode is Online or Simulation, the address has a
        /// starter record, that starter's comms are enabled and the comms layer reports it online.
        /// If any check fails, the command is dropped with no message or log entry.
        /// </summary>
        private void OnPanelCommand(PanelCommands command, int address)
        {
            bool TRUE = true;

            if ((this.OperatingState ==  OperatingStates.Online) || (this.OperatingState ==  OperatingStates.Simulation))
            {
                StarterRecord starter;

                starter = databaseManager.GetStarterRecordByAddress (address);

                if (starter != null)
                {
                    if (starter.CommsEnabled == TRUE)
                    {
                        bool onlineStatus;
                        onlineStatus = this.commsController.IsStarterOnline(address);

                        if (onlineStatus == TRUE)
                        {
                            // send it
                            starterControl.SendCommand(command, address);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores a new parameter set as the starter's primary set in the database. The parameter
        /// panel is refreshed through a blocking Invoke only when the tree's selected starter and
        /// group are the ones that changed. The names are compared with ==, which is ordinal and
        /// case-sensitive.
        /// </summary>
        private void OnParamSetChanged (int address, ParameterSet ps)
        {
            StarterGroupRecord groupRecord;

            StarterRecord starterRecord = databaseManager.GetStarterRecordByAddress (address);

            groupRecord = databaseManager.GetGroupRecordByAddress (address);

            databaseManager.UpdatePrimaryParamSet (groupRecord.GroupName, starterRecord.StarterName, ps);

            string starterName = treeViewManager.SelectedStarterName;
            string groupName = treeViewManager.SelectedGroupName;

            if ((starterName == starterRecord.StarterName) && (groupName == groupRecord.GroupName))
            {
                StarterRecord starterRec;

                // The record is read again after UpdatePrimaryParamSet, so the panel receives the
                // starter as it is now stored.
                starterRec = databaseManager.GetStarterRecord (starterRecord.StarterName, groupRecord.GroupName);

                UpdateParamPanelDelegate del = new UpdateParamPanelDelegate(this.UpdateParameterPanel);

                Object[] objectArgs = {starterRec, groupRecord.GroupName};
                this.Invoke(del, objectArgs);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Any exception from SetStarter is shown in a plain message box
        /// here instead of propagating out of Invoke to the calling thread.
        /// </summary>
        private void UpdateParameterPanel(StarterRecord starterRecord, string groupName)
        {
            try
            {
                parameterPanel.SetStarter (starterRecord, groupName);
            }
            catch (Exception exp)
            {
                MessageBox.Show (exp.Message);
            }
        }

        /// <summary>
        /// PopulateTreeView runs before DisableStarterMenuItems, so the group items it enables stay
        /// on while starter items start disabled. args[0] is the program path, so args[1] is the
        /// first real argument. Only an exact, case-sensitive "/Startup" starts the window
        /// minimised.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            PopulateTreeView();
            DisableStarterMenuItems();

            string[] args = Environment.GetCommandLineArgs();

            if ((args != null) && (args.Length > 1))
            {
                if (args[1] == "/Startup")
                {
                    this.WindowState = FormWindowState.Minimized;
                }
            }
        }
    }
}
