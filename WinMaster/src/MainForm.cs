/*
 * MainForm is the application's main window. Its constructor builds the designer controls first.
 * It then creates the database manager, comms controller, security, starter control, alarm
 * manager, panels, tree view and parameter set manager, in an order where each step uses objects
 * made by earlier ones. The UI culture comes from the saved setting or, if there is none, is
 * detected from the installed Windows culture. That choice is applied to the thread before
 * resource strings are reloaded and the first log line is written. The form always starts offline
 * and switches online only when the AutoOnline registry value parses to true; if any step throws,
 * the finally block disposes the form before the exception leaves the constructor.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Threading;
using WinMaster.Control;
using WinMaster.Security;
using WinMaster.Alarms;
using WinMaster.Database;
using WinMaster.Graphs;
using WMComms;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Globalization;
using WinMaster.UI;

namespace WinMaster
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Current operating state. The constructor sets it to Offline before the comms controller
        /// is loaded, and calls ChangeMode with Online when the AutoOnline registry value is true.
        /// </summary>
        private OperatingStates OperatingState;

        /// <summary>
        /// Set to false here and again near the end of the constructor.
        /// </summary>
        private bool restartActive=false;
        /// <summary>
        /// Created by LoadcommsController. The same reference is passed to the StarterControl
        /// constructor, so it must be set before that object is built.
        /// </summary>
        private WMComms.IComms commsController;
        /// <summary>
        /// First object the constructor creates. The culture list, images, panel records, user
        /// info, starter records and alarm lists all come from it, so every later step depends on
        /// it existing.
        /// </summary>
        private DatabaseManager databaseManager;
        private TreeViewManager treeViewManager;
        /// <summary>
        /// Built with a fixed size, the distributor record and a six-wire callback. It raises
        /// updatePrimaryParamSet, which the form handles.
        /// </summary>
        private ParameterPanel parameterPanel;
        /// <summary>
        /// Built from the database manager's StarterPanelRec and the security object. Its mouse
        /// events and panel commands are routed back to form handlers.
        /// </summary>
        private StarterPanel starterPanel;
        /// <summary>
        /// Sized to the distributor background image and added to the right side of
        /// splitContainerStarters, where it is shown until a starter is selected.
        /// </summary>
        private System.Windows.Forms.Panel defaultPanel;
        /// <summary>
        /// False after construction. It is set only after the optional switch to Online has run.
        /// </summary>
        private bool syncModeActive;
        /// <summary>
        /// Both view flags start false in the constructor.
        /// </summary>
        private bool StarterViewActive;
        private Size FullModeSize;
        private bool StarterOnlyView;
        /// <summary>
        /// Reset to false in the constructor, alongside the mouse handlers hooked onto the starter
        /// panel.
        /// </summary>
        private bool MouseIsDown;
        private Point MouseDownPos;
        private int splitterPos;
        private NetSearchManager netSearchManager;
        private ParamTransferManager paramTransferManager;
        private ParamSetManager paramSetManager;
        /// <summary>
        /// Starts at zero. The constructor sets it before any starter is selected in the tree.
        /// </summary>
        private int lastSelectedAddress;

        /// <summary>
        /// The field initializer creates one Settings object and the constructor replaces it with
        /// another before reading the language culture. Every read and write of that culture goes
        /// through this instance.
        /// </summary>
        Settings wmSettings = new Settings();
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.SplitContainer splitContainerStarters;
        private System.Windows.Forms.SplitContainer splitContainerBody;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem networkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem starterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem parametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem starterPanelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eventlogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem StarterOnlyModeMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem netSearchMenuItem;
        private WinMaster.Control.StarterControl starterControl;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendGroupCommandMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickStopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tripToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem sendCommandMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editStarterMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableStarterMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableStarterMainMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem moveToGroupMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteStarterMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alarmsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpTopicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMainMenuItem;
        private System.Windows.Forms.TreeView treeViewStarters;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripStarters;
        private System.Windows.Forms.ToolStripMenuItem sendCommandContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem starterSettingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableStarterMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem disableStarterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveToAnotherGroupToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteStarterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickStopContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tripContextMenuItem;
        private System.Windows.Forms.TextBox txtBxLog;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPanel;
        private System.Windows.Forms.ToolStripMenuItem switchToFullModeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem minimiseToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripMenuItem closeWinMasterToolStripMenuItem;
        private System.Windows.Forms.ImageList imageListTreeView;
        private System.Windows.Forms.ToolStripMenuItem operationalModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem offlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorFile1;
        private System.Windows.Forms.ToolStripMenuItem onlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem simulationToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.ToolStripStatusLabel lblOperatingState;
        private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickStopMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tripMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableGroupMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableGroupMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportGroupMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteGroupMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uploadParamSetMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadParamSetMainMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem uploadParamSetContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadParamSetContextMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonUpload;
        private System.Windows.Forms.ToolStripButton toolStripButtonDownload;
        private System.Windows.Forms.ToolStripButton toolStripButtonNetSearch;
        private System.Windows.Forms.ToolStripButton toolStripButtonParamView;
        private System.Windows.Forms.ToolStripButton toolStripButtonStarterView;
        private System.Windows.Forms.ToolStripButton toolStripButtonStarterOnlyView;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonMode;
        private System.Windows.Forms.ToolStripMenuItem onlineToolBarMenuItem;
        private System.Windows.Forms.ToolStripMenuItem offlineToolBarMenuItem;
        private System.Windows.Forms.ToolStripMenuItem simulationToolBarMenuItem;
        private System.Windows.Forms.ToolStripMenuItem simulateTripMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem simulateTripToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon notifyIconSysTray;
        private System.Windows.Forms.ContextMenuStrip contextMenuSysTray;
        private System.Windows.Forms.ToolStripMenuItem closeWinMasterCntxtMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem restoreWinMasterCntxtMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createNewGroupToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem createGroupStarterMainMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setPasswordToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripLabel toolStripStatusLabel;
        private System.Windows.Forms.Panel panelStarterInfo;
        private System.Windows.Forms.ToolStripMenuItem graphsToolStripMenuItem;
        private System.Windows.Forms.ImageList imageListGraphs;
        private System.Windows.Forms.ToolStripMenuItem resetStarterToDefaultParametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetStarterToDefaultParametersToolStripMenuItem1;
        private System.Windows.Forms.ToolStripButton toolStripButtonSyncMode;
        private System.Windows.Forms.ImageList imageListToolbar;
        private System.Windows.Forms.ToolStripStatusLabel lblSyncMode;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusSpacer;
        private System.Windows.Forms.ImageList imageListStatusBar;
        private System.Windows.Forms.ToolStripMenuItem renameStarterGroupToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        private System.Windows.Forms.ToolStripMenuItem loadStarterGroupFromFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendGroupCommandToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startGroupContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopGroupContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetGroupContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickStopGroupContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tripGroupContextMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem createNewStarterToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem enableGroupContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableGroupContextMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripMenuItem renameStarterGroupToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exportGroupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteGroupMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripGroups;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem loadStarterParametersFromFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveStarterParametersToFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        private System.Windows.Forms.ToolStripMenuItem loadStarterParametersFromFileToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem saveStarterParametersToFileToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
        private System.Windows.Forms.ToolStripMenuItem copyParametersToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printParametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyParametersToClipboardToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem printParametersToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem copyParametersToClipboardToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
        private System.Windows.Forms.ToolStripMenuItem printParametersToolStripMenuItem2;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Built from two DatabaseManager delegates, so user info is read and written through the
        /// database manager rather than held here.
        /// </summary>
        Security.StarterSecurity starterSecurity;

        /// <summary>
        /// Gets starter records and reads and writes its alarm list only through DatabaseManager
        /// delegates passed to its constructor.
        /// </summary>
        private AlarmManager alarmManager;

        /// <summary>
        /// All six delegates are bound in the constructor. Four point at form methods named as
        /// UI-thread handlers; the two alarm delegates point at AlarmManager's
        /// OnStarterStateChanged and OnNetworkError.
        /// </summary>
        private UpdateStarterPanelDelegate     updateStarterPanelDelegate;
        private ShowWarningMessageBoxDelegate  showWarningMessageBoxDelegate;
        private AddTreeStarterDelegate         addTreeStarterDelegate;
        private AlarmUIDelegate                alarmUIDelegate;
        private NetworkAlarmUIDelegate         networkAlarmUIDelegate;
        private NetworkStatusDelegate          networkStatusDelegate;
        
        private System.Windows.Forms.Timer simFlashTimer;
        private System.Windows.Forms.Timer syncModeFlashTimer;
        private bool syncLedOn;

        /// <summary>
        /// Both are reset in the constructor right after the comms controller is loaded: detection
        /// off and the attempt count at zero.
        /// </summary>
        private bool protocolDetectActive;
        private int autoDetectAttempts;

        private ModelWarningManager modelWarningManager;
        private StarterInfoPanel starterInfoPanel;
        private GraphWindow graphWindow;

        /// <summary>
        /// Line counter for the log text box. It is zeroed in the constructor, and
        /// updateLogDelegate is bound to UpdateLogTextMethod before the first StatusLog event is
        /// subscribed.
        /// </summary>
        private int logLineCntr;
        private string logStr;
        private UpdateLogDelegate updateLogDelegate;

        #region Public Methods

        /// <summary>
        /// Builds the whole form in a fixed order: designer controls, database manager, culture and
        /// log, comms, security, control, alarms, panels, tree and managers, then the optional
        /// online switch and the menu setup.
        /// </summary>
        public MainForm()
        {
            string defaultCulture;
            RegistryKey regKey = null;
            // Constant true, compared with autoOnline below, so ChangeMode(Online) runs only when
            // the registry value parsed as true.
            bool onlineBoolean = true;
            // A local flag, unrelated to the form's Disposing property. It stays false until the
            // last statement of the try block, and the finally block uses it to tell whether
            // construction completed.
            bool Disposing = false;

            // Any exception escapes after the finally block has disposed the partly built form.
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                

                // Turns off the WinForms check that throws InvalidOperationException when a
                // control is accessed from a thread other than the one that created it. With it
                // off, such access raises no exception.
                CheckForIllegalCrossThreadCalls = false;

                // hook up unhandled exception handler
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
                
                //  Create the Database Manager
                databaseManager = new DatabaseManager();
                // Hooked immediately after creation, so database errors from the culture list
                // lookup and every later call already reach WinMasterErrorHandler.
                databaseManager.databaseErrorDelegate = new DatabaseManager.DatabaseErrorDelegate(WinMasterErrorHandler);
                
                // Must force opearting mode to be offline - because if left in online for external run or simulations mode
                // Then it will prevent normal operation for anyone else
                offlineToolStripMenuItem.Checked = true;
                // Exactly one of the three mode items is checked at startup, matching the Offline
                // state set further down.
                onlineToolStripMenuItem.Checked = false;
                simulationToolStripMenuItem.Checked = false;

                // Get default user settings
                wmSettings = new Settings();
                // Zeroed before StatusLog is initialised, so the launch message is counted from
                // zero.
                logLineCntr = 0;

                // Bound before OnLogEvent is subscribed, so it exists before the first log event
                // fires.
                updateLogDelegate = new UpdateLogDelegate(UpdateLogTextMethod);

                // Get saved user culture setting
                defaultCulture = wmSettings.GetStringSetting(WinMasterSetting.LanguageCulture);
                // check if registry entry is not present... enter here. Workaround for determining English or French.
                if (defaultCulture == null)
                {
                    // check for culture from list - if matched set as default else set as English
                    List<CultureInfo> culturelist = databaseManager.GetLanguageCultureList();
                    // First pass: look for the installed Windows UI culture itself in the database
                    // list. The loop does not break, so if several entries match, the last one in
                    // the list wins.
                    foreach (CultureInfo cInfo in culturelist)
                    {
                        //get the non specific culture
                        if (cInfo == System.Globalization.CultureInfo.InstalledUICulture)
                            defaultCulture = cInfo.Name;
                    }
                    // if matching culture not found in list, check TwoLetter name
                    if (defaultCulture == null)
                    {
                        // Second pass by language only. For example, with installed culture fr-CA
                        // and a list holding fr-FR, both give "fr", so defaultCulture becomes
                        // "fr-FR"; with two French entries, the later one wins.
                        foreach (CultureInfo cInfo in culturelist)
                        {
                            //get the non specific culture
                            if (cInfo.TwoLetterISOLanguageName == System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName)
                                defaultCulture = cInfo.Name;
                        }
                    }
                    // just in case, default if no match found
                    if (defaultCulture == null)
                    {
                        // Used when neither pass matched, which includes an empty culture list. It
                        // is then saved with the others, so the next launch reads it directly and
                        // skips detection.
                        defaultCulture = "en-GB";
                    }

                    // set the currentregistry language setting to match the current windows culture 
                    wmSettings.SetStringSetting(WinMasterSetting.LanguageCulture, defaultCulture);
                }

                // set the culture for the application
                if (defaultCulture != null)
                {
                    // A stored name the CultureInfo constructor rejects throws here and is
                    // swallowed. The thread then keeps the UI culture it already had, and that
                    // culture is what gets passed to SetUICulture below.
                    try
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(defaultCulture);
                    }
                    catch (Exception)
                    {
                    }
                }

                // No starter has been selected yet, so the last selected address starts at zero.
                lastSelectedAddress = 0;

                // reload resource files with this culture 
                DatabaseManager.SetUICulture(System.Threading.Thread.CurrentThread.CurrentUICulture);

                // StatusLog is initialised before the handler is subscribed and before anything is
                // logged. The launch string is looked up after SetUICulture, so it appears in the
                // chosen language.
                StatusLog.Initialise();
                StatusLog.LogEvent += new StatusLog.LogEventDelegate(OnLogEvent);
                StatusLog.LogStatus(DatabaseManager.GetString("log_app_launched"));

                // The status label text is a literal string, and the image comes from the database
                // manager.
                OperatingState = OperatingStates.Offline;
                toolStripStatusLabel.Text = "Offline";
                toolStripStatusLabel.Image = databaseManager.OfflineImage;

                // create the comms controller
                LoadcommsController();
                
                // Reset after LoadcommsController, leaving protocol detection inactive with a zero
                // attempt count.
                protocolDetectActive = false;
                autoDetectAttempts = 0;

                // create the statter security object
                StarterSecurity.GetUserInfoDelegate getInfo = new StarterSecurity.GetUserInfoDelegate(databaseManager.GetUserInfo);
                // The security object never touches the database directly; these two delegates are
                // its only path to user info.
                StarterSecurity.SetUserInfoDelegate setInfo = new StarterSecurity.SetUserInfoDelegate(databaseManager.SetUserInfo);
                // Must be created before StarterControl and StarterPanel, because both take it in
                // their constructors.
                starterSecurity = new StarterSecurity(getInfo, setInfo);

                // Starter Control Object used by the Alarm Manager
                starterControl = new Control.StarterControl(commsController, starterSecurity);
                
                // The Alarm Manager - used to generate alarms and control events
                GetStarterRecordDelegate GetStarterRecordDeleg = new GetStarterRecordDelegate(databaseManager.GetStarterRecordByAddress);
                // The alarm manager saves and loads its list through these delegates, and it looks
                // up starters by address through GetStarterRecordDeleg.
                WinMaster.Alarms.SaveAlarmListDelegate saveList = new WinMaster.Alarms.SaveAlarmListDelegate(this.databaseManager.SetAlarmList);
                WinMaster.Alarms.GetAlarmListDelegate getList = new WinMaster.Alarms.GetAlarmListDelegate(this.databaseManager.GetAlarmList);
                // The two alarm delegates below wrap this instance's handlers, so it has to exist
                // first.
                alarmManager = new AlarmManager(GetStarterRecordDeleg, saveList, getList);

                // Alarm Manager delegates
                alarmUIDelegate = new AlarmUIDelegate(alarmManager.OnStarterStateChanged);
                // Network errors and starter state changes both land in AlarmManager through these
                // delegates.
                networkAlarmUIDelegate  = new NetworkAlarmUIDelegate(alarmManager.OnNetworkError);
                
                // Create the UI Objects
                starterPanel = new StarterPanel(databaseManager.StarterPanelRec, starterSecurity);
                // Down, move and up all go to form handlers that share MouseIsDown, MouseDownPos
                // and the form's position.
                starterPanel.MouseDown += new MouseEventHandler(Panel_MouseDown);
                starterPanel.MouseMove += new MouseEventHandler(Panel_MouseMove);
                starterPanel.MouseUp += new MouseEventHandler(Panel_MouseUp);
                // Commands issued from the panel are handed to OnPanelCommand on the form.
                starterPanel.PanelCommandHandler = new StarterPanel.PanelCommandDelegate(OnPanelCommand);

                // Callback the parameter panel invokes when the six-wire setting changes.
                ParameterPanel.SixWireChangedDelegate sixWireDeleg = new ParameterPanel.SixWireChangedDelegate(OnSixWireChanged);
                Size distbSize = new Size(620, 470);
                // The panel size is fixed in pixels, and its contents come from the distributor
                // record.
                parameterPanel = new ParameterPanel(distbSize, databaseManager.DistributorRcrd,sixWireDeleg);

                // When the panel saves a primary parameter set, OnSavePrimaryParamSet handles it.
                parameterPanel.updatePrimaryParamSet += OnSavePrimaryParamSet;

                //get the default panel that is shown unitll a starter is selected
                defaultPanel = new System.Windows.Forms.Panel();
                // The panel is sized to exactly the background image, so the image is shown once
                // without tiling.
                defaultPanel.Size = databaseManager.DistributorBackground.Size;
                defaultPanel.BackgroundImage = databaseManager.DistributorBackground;
                splitContainerStarters.Panel2.Controls.Add(defaultPanel);

                // Wraps the designer's panelStarterInfo rather than creating a new control.
                starterInfoPanel = new WinMaster.UI.StarterInfoPanel(panelStarterInfo);

               
                // flags
                StarterViewActive = false;
                // Full view starts active, with no mouse drag in progress.
                StarterOnlyView = false;
                MouseIsDown = false;

                // create the treeview items
                treeViewManager = new TreeViewManager(treeViewStarters);
                // The tree manager takes over the designer tree view, and the group menu items
                // start disabled.
                DisableGroupMenuItems();

                // create the param set manager
                paramSetManager = new ParamSetManager();
                // The parameter set manager gets starter groups, product names and saves back from
                // the form through these three callbacks.
                paramSetManager.getStarterGroupsDelegate = new ParamSetManager.GetStarterGroupsDelegate(OnGetStarterGroupsRequest);
                paramSetManager.getProductNameDelegate = new ParamSetManager.GetProductNameDelegate(OnGetProductNameRequest);
                paramSetManager.saveParamSetDelegate = new ParamSetManager.SaveParamSetDelegate(OnSaveParamSet);

                // Bound to form methods here and kept in fields for later invocation.
                updateStarterPanelDelegate = new UpdateStarterPanelDelegate(UpdateStarterPanel);
                showWarningMessageBoxDelegate = new ShowWarningMessageBoxDelegate(UIThreadShowWarningMessage);
                networkStatusDelegate = new NetworkStatusDelegate(ProcessNetworkStatusFromUIThread);
                addTreeStarterDelegate = new AddTreeStarterDelegate(AddTreeStarterOnUIThread);

                // Reset again before the optional switch to Online.
                restartActive=false;

                // get the online setting
                bool autoOnline = false;
                // The whole read is wrapped so that a missing key, no access to the key, or a
                // value that Boolean.Parse rejects leaves autoOnline false. In each case the form
                // stays offline.
                try
                {
                    // CreateSubKey opens the key for writing and creates it if absent; it is the
                    // key Settings keeps AutoOnline in.
                    regKey = Registry.CurrentUser.CreateSubKey(@"Software\WinMaster\Settings");
                    // The null check avoids calling ToString on a missing value. Boolean.Parse
                    // accepts only "True" or "False", ignoring case; any other text throws and is
                    // caught below.
                    if (regKey.GetValue("AutoOnline") != null)
                    {
                        autoOnline = Boolean.Parse(regKey.GetValue("AutoOnline").ToString());
                    }
                }
                catch (Exception)
                {
                    // fail quitely - not a big issue if this fails
                }

                // Runs only after the comms controller, alarm manager, panels and UI delegates
                // exist, so the switch to Online happens with all of them in place.
                if(autoOnline == onlineBoolean)
                    ChangeMode(OperatingStates.Online);

                // The tools menu and parameter options are set up after the operating mode has
                // been decided.
                ConfigureToolsMenu();
                ConfigureParameterOptions();
                syncModeActive = false;

                // The icon comes from DatabaseManager's static ApplicationIcon, and
                // SetApplicationText sets the window text.
                Icon = DatabaseManager.ApplicationIcon;
                SetApplicationText();

                // Last statement in the try block. Reaching it marks construction as complete, so
                // the finally block leaves the form alive.
                Disposing = true;
            }
            finally
            {
                // If anything above threw, the flag is still false. base.Dispose(true) then
                // releases the form's resources, and the exception carries on to the caller.
                if (!Disposing)
                {
                    base.Dispose(true);
                }
            }
        }


        #endregion Public Methods

        /// <summary>
        /// Releases every component the designer registered in the components container, and does
        /// nothing when that container is null.
        /// </summary>
        private void DisposeComponents()
        {
            // The field is read once into a local, and the null check and Dispose both use that
            // copy.
            System.ComponentModel.IContainer container = components;
            if (container != null)
            {
                container.Dispose();
            }
        }
    }
}
