using System;
using System.IO;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using WMComms;
using WMDatabase;

using WinMaster.Alarms;
using WinMaster.Security;
using WinMaster.UI;
using WinMaster.Control;
using System.Globalization;


using Microsoft.VisualBasic.ApplicationServices;


namespace WinMaster
{
	/// <summary>
	/// This is the main controlling class in Winmaster. It creates all of the other
	/// required controls and controls the message passing between them.
	/// </summary>

	public partial class MainForm : System.Windows.Forms.Form
	{
		public enum OperatingStates {	/// <summary> Winmaster is attempting to connect and there is no communications </summary>
										Offline,
										/// <summary> Winmaster is communicating with the network normally</summary>
										Online,
										/// <summary> Winmaster is in simulation mode</summary>
										Simulation };

		private delegate void AddTreeGroupDelegate(string groupName);
		private delegate void AddTreeStarterDelegate(StarterRecord sr, string GroupName, bool LastStarter);
		private delegate void UpdateStarterPanelDelegate(StarterStatus status, int commsVersion, string extendedText, string warningText);
		private delegate void UpdateParamPanelDelegate(StarterRecord selectedStarter,string grpName);
		private delegate void ShowWarningMessageBoxDelegate(string warningMessage);
		private delegate void NetworkStatusDelegate(NetworkStatusEventArgs e);
		private delegate void UpdateLogDelegate(string logMessage);

		#region Control button handlers
		private void startGroupContextMenuItem_Click(object sender, System.EventArgs e)
		{
			StarterGroupRecord grpRecord = databaseManager.GetStarterGroupRecord(treeViewManager.SelectedGroupName);
			starterControl.SendGroupCommand(StarterCommand.Start, grpRecord );
		}

		private void stopGroupContextMenuItem_Click(object sender, System.EventArgs e)
		{
			StarterGroupRecord grpRecord = databaseManager.GetStarterGroupRecord(treeViewManager.SelectedGroupName);
			starterControl.SendGroupCommand(StarterCommand.Stop, grpRecord );
		}

		private void resetGroupContextMenuItem_Click(object sender, System.EventArgs e)
		{
			StarterGroupRecord grpRecord = databaseManager.GetStarterGroupRecord(treeViewManager.SelectedGroupName);
			starterControl.SendGroupCommand(StarterCommand.Reset,  grpRecord);
		}

		private void quickStopGroupContextMenuItem_Click(object sender, System.EventArgs e)
		{
			StarterGroupRecord grpRecord = databaseManager.GetStarterGroupRecord(treeViewManager.SelectedGroupName);
			starterControl.SendGroupCommand(StarterCommand.QuickStop, grpRecord);
		}

		private void tripGroupContextMenuItem_Click(object sender, System.EventArgs e)
		{
			StarterGroupRecord grpRecord = databaseManager.GetStarterGroupRecord(treeViewManager.SelectedGroupName);
			starterControl.SendGroupCommand(StarterCommand.Trip, grpRecord);
		}
		#endregion


		private void TryEnableGroupCommandMenuItems()
		{
			//This function checks the selected starter group to see if the group start, stop, reset, quick stop and trip commands should all be enabled or disabled...they stay enabled when no group is selected
			if (this.treeViewManager.SelectedGroupName == null || this.databaseManager.GetStarterGroupRecord(this.treeViewManager.SelectedGroupName).GroupEnabled == true) 
			{
				sendGroupCommandMainMenuItem.Enabled = true;
				sendGroupCommandToolStripMenuItem.Enabled = true;
			}
			else
			{
				sendGroupCommandMainMenuItem.Enabled = false;
				sendGroupCommandToolStripMenuItem.Enabled = false;
			}
		}

		private void exportStarterGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			databaseManager.ExportStarterGroup(treeViewManager.SelectedGroupName);
		}

		private void importStarterGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool bConnected = true;
			StarterGroupRecord grpRecord = databaseManager.ImportStarterGroup();

			if(grpRecord != null)
			{
				treeViewManager.AddGroupNode(grpRecord.GroupName, grpRecord.GroupEnabled);

				if(grpRecord.Starters != null)
				{
					foreach(StarterRecord sRec in grpRecord.Starters)
					{
						if(sRec.CommsEnabled == bConnected)
						{
							treeViewManager.AddStarterNode(sRec.StarterName, grpRecord.GroupName, StarterNodeState.Offline);
						}
						else
						{
							treeViewManager.AddStarterNode(sRec.StarterName, grpRecord.GroupName, StarterNodeState.CommsDisabled);
						}
					}
					string msg = DatabaseManager.GetString("mb_group_import_ok");
					msg = msg.Replace("[gg]", grpRecord.GroupName);
			
					WinMasterMessage.ShowInfo(msg);
				}
			}
		}

		private void setPasswordToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			starterSecurity.SetPassword();
		}

		private void alarmsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			alarmManager.SetupAlarms(databaseManager.GetActiveStarterAddresses());
		}

		private void OnLogEvent(Object sender, string message)
		{
			// A null log is treated as empty so the first message is stored without a leading line
			// break.
			if (logStr == null) logStr = "";
			if (logStr.Length == 0)
			{
				logStr = message;
			}
			else
			{
				logStr = logStr + "\r\n" + message;
			}

			// The first 21 messages only grow the counter; after that each new message drops the
			// oldest line, so the text box keeps the last 21 lines plus the newest one.
			if(logLineCntr>20)
			{
				// The lines are joined with "\r\n", so cutting up to and including the first '\n'
				// removes the oldest whole line and its separator.
				int f = logStr.IndexOf('\n');
				logStr = logStr.Remove(0, f+1 );
			}
			else
			{
				logLineCntr = logLineCntr + 1;
			}		
			// The update is posted to the UI thread, which owns the text box, so this call returns
			// at once and the log text is passed as a snapshot of the string at this moment.
			if (this.IsHandleCreated)
				this.BeginInvoke(updateLogDelegate, logStr);
			else
				UpdateLogTextMethod(logStr);
		}

		private void UpdateLogTextMethod(string message)
		{
			this.txtBxLog.Text = message;
			this.txtBxLog.SelectionStart = this.txtBxLog.Text.Length;
			this.txtBxLog.ScrollToCaret();
		}

		private void OnWMCommsLogMessage(System.String message)
		{
			if (message != null) StatusLog.LogStatus(message);
		}

		private void UpdatePanelProtocol()
		{
			string protocol;

			// Determine default protocol
			protocol = wmSettings.GetStringSetting(WinMasterSetting.Protocol);
			// This combined setting names no single protocol, so the failover protocol setting is
			// shown in its place.
			if(protocol == "AP Binary or AP ASCII") 
				protocol = wmSettings.GetStringSetting(WinMasterSetting.ZenleDorProtocol);

			// A null result from either setting falls back to the localized "not set" text.
			if(protocol == null)
				protocol = DatabaseManager.GetString("starter_panel_protocol_notset");

			// Update starter panel
			if(starterPanel != null)
				starterPanel.Protocol = protocol;
		}

		private void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs args)
		{
			string stackTrace;
			// The exception object is cast to Exception; a non-Exception object thrown from other
			// code would make this cast throw inside the handler.
			Exception e = (Exception)args.ExceptionObject;
			stackTrace = e.StackTrace;
			// The stack trace can be null, so fixed text keeps the message readable.
			if(stackTrace == null) stackTrace = "Stack trace unavailable";
			WinMasterMessage.ShowError(DatabaseManager.ApplicationName + " has caught an unhandled exception. Please contact customer support with the following error details: \r\n" + e.Message + "\r\n" + stackTrace);
		}

		private void helpTopicsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			//User Manual
			string fileName = null;
			//Get path to check
			string startFold = Application.StartupPath;


			startFold = startFold + @"\help";
			if(Directory.Exists(startFold))
			{	
				CultureInfo clutInfoCurrent = Thread.CurrentThread.CurrentUICulture;
				//Get all files in directory
				string[] fileArray = Directory.GetFiles(startFold);
				// Every file name containing the full culture name (for example "de-DE") is
				// checked, and the last match in the list returned by GetFiles wins.
				foreach(string s in fileArray)
				{
					//Test file containing full Culture name
					if(s.Contains(clutInfoCurrent.Name))
					{
						fileName = s;
					}
				}
				//Test to see if the file was not found
                if (fileName == null)
                {
                    // If no file names the full culture, the two-letter language code (for example
                    // "de") is tried next.
                    foreach (string s in fileArray)
                    {
                        //Test file containing two letter abbreviation of culture
                        if (s.Contains(clutInfoCurrent.TwoLetterISOLanguageName))
                        {
                            fileName = s;
                        }
                    }
                }

				//Define default English help file
				CultureInfo clutInfoEnglish = new CultureInfo("en");

                //Test to see if the file was not found to get the default English File
                
                    if (fileName == null)
                    {
                        // English is the last fallback; if no file contains "en" either, no help
                        // is opened.
                        foreach (string s in fileArray)
                        {
                            //Test file containing two letter abbreviation of culture
                            if (s.Contains(clutInfoEnglish.TwoLetterISOLanguageName))
                            {
                                fileName = s;
                            }
                        }
                    }
                
			}
            //Open relevant help if we found something
            if (fileName != null)
            {
                // Nothing happens when the help folder is missing or no file matched.
                Help.ShowHelp(this, fileName);
            }
		}


		/// <summary>
		/// Creates and shows a graph window for the selected starter
		/// </summary>
		private void graphsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if (graphWindow != null)
			{
				graphWindow.Activate();
				return;
			}
			StarterRecord starter = GetSelectedStarter();
			if (starter != null)
			{
				Image starterImage = databaseManager.GetProductImage(starter.ProductTypeCode);
				graphWindow = new GraphWindow(starter, databaseManager.DistributorRcrd, imageListGraphs, starterImage, databaseManager.GetGraphSettings());
				// The handler saves the graph settings when the window closes, so it must be
				// attached before Show.
				graphWindow.Closed += new EventHandler(OnGraphWindowClosed);
				graphWindow.Show();
			}
			else
			{
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_select_starter_graph"));
			}
		}

		/// <summary>
		/// Cleares up any links to the graph window 
		/// </summary>
		private void OnGraphWindowClosed(object sender, EventArgs e)
		{
			// Channel settings are saved against whatever starter is selected when the window
			// closes; with no starter selected only the general graph settings are saved.
			StarterRecord starter = GetSelectedStarter();
			string groupName = treeViewManager.SelectedGroupName;
			if (starter != null)
				databaseManager.SaveGraphChannelSettings(groupName, starter.StarterName, graphWindow.ChannelSettings);
			databaseManager.SaveGraphSettings(graphWindow.GraphSettings);
			// Detaching the handler and clearing the field let other code use a null check to tell
			// whether a graph window is open.
			graphWindow.Closed -= new EventHandler(OnGraphWindowClosed);
			graphWindow = null;
		}

		/// <summary>
		/// Gets the currently selelcted starter
		/// </summary>
		/// <returns>Starter</returns>
		private StarterRecord GetSelectedStarter()
		{
			// Returns null unless both a group and a starter are selected in the tree.
			StarterRecord selectedStarter=null;
			string starterName, grpName;
            grpName = treeViewManager.SelectedGroupName;
			starterName = treeViewManager.SelectedStarterName;
			if(grpName != null && starterName != null) 
				selectedStarter = (StarterRecord)databaseManager.GetStarterRecord(starterName, grpName);
			return selectedStarter;
		}

		/// <summary>
		/// Removed de-selected options from the tools menu.
		/// </summary>
		private void ConfigureToolsMenu()
		{
			DistributorRecord distRecord = databaseManager.DistributorRcrd;
			
			// With both options off, the whole Tools menu is removed instead of leaving it empty.
			if(distRecord.AlarmsToolsOption == false && distRecord.GraphsToolsOption == false)
			{
                this.menuStripMain.Items.Remove(this.toolsToolStripMenuItem);
			}
			else
			{
				if(distRecord.AlarmsToolsOption == false)
					this.toolsToolStripMenuItem.DropDown.Items.Remove(this.alarmsToolStripMenuItem);
				if(distRecord.GraphsToolsOption == false)
					this.toolsToolStripMenuItem.DropDown.Items.Remove(this.graphsToolStripMenuItem);
			}
		}
		
		/// <summary>
		/// Removed de-selected options from the parameter menu/options.
		/// </summary>
		private void ConfigureParameterOptions()
		{
			DistributorRecord distRecord = databaseManager.DistributorRcrd;
			if(distRecord.SyncModeEnabled == false)
			{
                this.toolStripMain.Items.Remove(this.toolStripButtonSyncMode);
                this.statusStripMain.Items.Remove(this.lblSyncMode);
			}
		}

		private void resetStarterToDefaultParametersToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			StarterRecord starter = GetSelectedStarter();
			string grpName = treeViewManager.SelectedGroupName;
			// The starter is fetched again after the reset so the panel shows the values now held
			// by the database, not the old object.
			if(databaseManager.ResetToDefaultParams(grpName, starter.StarterName))
			{
				starter = GetSelectedStarter();
				parameterPanel.SetStarter(starter, grpName);
			}
		}

		/// <summary>
		/// Called when the six wire flag has changed on the starter panel
		/// </summary>
		private void OnSixWireChanged(StarterRecord starter)
		{

			// Update image
			starterInfoPanel.SetStarterInfo(databaseManager.GetProductImage(starter.ProductTypeCode), starter);

			// Update starter record
			StarterRecord dbStarterRec = databaseManager.GetStarterRecordByAddress(starter.StarterAddress);
			// Only the six wire flag is copied into the stored record here; the inline branch
			// below also writes the whole record back.
			dbStarterRec.SixWireEnabled = starter.SixWireEnabled;

			//Update starter parameters if Inside Delta Connection has been enabled
			if (starter.SixWireEnabled)
			{
				if (commsController != null) commsController.UpdateSixWireFlag(starter.StarterAddress, true);
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_max_flc_increased"));
				StatusLog.LogStatus(DatabaseManager.GetString("log_inside_delta_con_enabled"));
			}
			else
			{			
				// Update max FLC if necessary
				starter.Check3WireMaxFLC();

				// Update database
				databaseManager.UpdateStarterRecord(treeViewManager.SelectedGroupName, starter, starter.StarterName);

				// Update parameter panel
				parameterPanel.SetStarter(starter, treeViewManager.SelectedGroupName);
				
				if (commsController != null) commsController.UpdateSixWireFlag(starter.StarterAddress, false);
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_max_flc_decreased"));
				StatusLog.LogStatus(DatabaseManager.GetString("log_inline_con_enabled"));
			}
			
			// Update starter panel on graph
			SetGraphStarter();
		}

		/// <summary>
		/// Called when the tree view selection is about to change
		/// </summary>
		private void treeViewStarters_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// Save graph channel settings of old starter if graph window is open
			if(graphWindow != null)
			{
				// This runs before the selection changes, so the selected starter is still the old
				// one whose channel settings are being saved.
				StarterRecord starter = GetSelectedStarter();
				string groupName = treeViewManager.SelectedGroupName;
				if(starter != null)
					databaseManager.SaveGraphChannelSettings(groupName, starter.StarterName, graphWindow.ChannelSettings);
			}			
		}



		/// <summary>
		/// Sets sync mode to inactive, updates the sync mode toolbar intake and flash LED image and stops the timer
		/// </summary>
		private void StopSyncMode()
		{
			//Set the toolbar button's image and tool tip to show the offline image
			toolStripButtonSyncMode.Image = imageListToolbar.Images[0];
			toolStripButtonSyncMode.ToolTipText = DatabaseManager.GetString("tooltip_start_sync_mode");
			
			//Set sync mode to inactive
			syncModeActive = false;

            //Set the sync mode status and flash LED status bar icons to show the off images and stop the flash timer
            lblSyncMode.Text = DatabaseManager.GetString("status_bar_sync_mode_off");
            lblSyncMode.Image = imageListStatusBar.Images[0];
			if(syncModeFlashTimer != null) syncModeFlashTimer.Stop();
			StatusLog.LogStatus(DatabaseManager.GetString("log_sync_mode_stopped"));
            WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_sync_mode_stopped"));
		}

		/// <summary>
		/// Sets sync mode to active, updates the toolbar, flash LED images, starts the sync mode flash LED timer
		/// </summary>
		private void StartSyncMode()
		{
			//Set the synch mode image and tool tip text of the sync mode toolbar(the intake gauge)
			toolStripButtonSyncMode.Image = imageListToolbar.Images[1];
			toolStripButtonSyncMode.ToolTipText = DatabaseManager.GetString("tooltip_stop_sync_mode");

			//Set the sync mode active flag to true
			syncModeActive = true;

            //Set the sync mode text and image of the sync mode status bar image to show the sync mode intake and flash LED images
            lblSyncMode.Text = DatabaseManager.GetString("status_bar_sync_mode_on");
            lblSyncMode.Image = imageListStatusBar.Images[1];

			// The timer and its Tick handler are created once and reused, so stopping and starting
			// sync mode never adds a second handler.
			if (syncModeFlashTimer == null)
			{
				syncModeFlashTimer = new System.Windows.Forms.Timer();
				syncModeFlashTimer.Tick += new EventHandler(SyncLEDFlashTick);			
			}

			// Each start begins with the LED on for 700 ms, whatever state the last run ended in.
			syncModeFlashTimer.Interval = 700;
			syncLedOn = true;
			syncModeFlashTimer.Start();
			StatusLog.LogStatus(DatabaseManager.GetString("log_sync_mode_started"));
            WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_sync_mode_started"));
		}


		private void toolStripButtonSyncMode_Click(object sender, System.EventArgs e)
		{
			if (syncModeActive == true)
				StopSyncMode();
			else
				StartSyncMode();
		}

		/// <summary>
		/// Called when the sync mode flash LED timer fired to toggle/flash the LED.
		/// </summary>
		private void SyncLEDFlashTick(object sender, EventArgs eventArgs)
		{
            //Check the state of the syncLedOn flag and update the sync mode status bar accordingly
            if (syncLedOn)
			{
                //If the syncLedOn flag is true turn the LED off using the second flash LED image and make the timer shorter
                lblSyncMode.Image = imageListStatusBar.Images[2];
				// The LED alternates between 700 ms on and 300 ms off, so one flash cycle lasts 1
				// second.
				syncModeFlashTimer.Interval = 300;
				syncLedOn = false;
			}
			else
			{
                //If the syncLedOn flag is false turn the LED on using the first flash LED image
                lblSyncMode.Image = imageListStatusBar.Images[1];
                //Increase the interval at which the timer fires
				syncModeFlashTimer.Interval = 700;
				syncLedOn = true;
			}
		}

		/// <summary>
		/// Updates the graph window if it is open
		/// Passes the image of the Selected Starter to the graph window
		/// </summary>
		private void SetGraphStarter()
		{
			if (graphWindow != null)
			{
				StarterRecord starter = GetSelectedStarter();
				if (starter != null)
				{
					Image starterImage = databaseManager.GetProductImage(starter.ProductTypeCode);
					graphWindow.SetStarterInfo(starterImage, starter);
				}
			}
		}



		/// <summary>
		/// Event handler for single parameter upload which logs upload go or fail to the
		/// status tab.
		/// </summary>
		private void OnSingleParameterUploaded(object sender, ParamUploadEventArgs e)
		{
			string logMessage;
			// Anything other than a completed upload without an error is logged as a failure,
			// including an upload that has not completed.
			if (e.UploadComplete && e.UploadError == false)
			{
				//Log upload go
				logMessage = DatabaseManager.GetString("log_single_param_upload_ok");
				logMessage = logMessage.Replace("[nn]", e.ParameterName);
				logMessage = logMessage.Replace("[aa]", e.StarterAddress.ToString());
				StatusLog.LogStatus(logMessage);
			}
			else
			{ 
				//Log upload fail
				logMessage = DatabaseManager.GetString("log_single_param_upload_fail");
				logMessage = logMessage.Replace("[nn]", e.ParameterName);
				logMessage = logMessage.Replace("[aa]", e.StarterAddress.ToString());
				StatusLog.LogStatus(logMessage);
			}
		}

		private void renameStarterGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string grpName = treeViewManager.SelectedGroupName;
			string newGrpName = databaseManager.RenameGroup(grpName);
			// If the rename is cancelled and returns the same name, the tree is left unchanged.
			if(newGrpName != grpName)
			{
				treeViewManager.RenameGroupNode(grpName, newGrpName);
			}

		}

		private void loadStarterParametersFromFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StarterRecord starter = GetSelectedStarter();
			// The database and panel are updated only when the import reports success.
			if(paramSetManager.ImportParameterSet(starter))
			{
				// Update database with imported parameters
				databaseManager.UpdateStarterRecord(treeViewManager.SelectedGroupName, starter, starter.StarterName);

				// Update parameter panel
				parameterPanel.SetStarter(starter, treeViewManager.SelectedGroupName);
			}
		}

		private void saveStarterParametersToFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StarterRecord starter = GetSelectedStarter();
			//Create and export the parameter set
			paramSetManager.ExportParameterSet(starter);
		}

		private void copyParametersToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Parameters are copied only when the panel values pass validation; the starter is
			// then read from the database, not from the panel.
			if(parameterPanel.ValidateParameters())
			{	
				//Need to pass through starter record
				string starterName = treeViewManager.SelectedStarterName;
				string grpName = treeViewManager.SelectedGroupName;
				StarterRecord starter = databaseManager.GetStarterRecord(starterName, grpName);
				CopyPrintManager.CopyParameters(starter);
			}
		}

		private void printParametersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(parameterPanel.ValidateParameters())
			{	
				//Need to pass through starter record
				string starterName = treeViewManager.SelectedStarterName;
				string grpName = treeViewManager.SelectedGroupName;
				StarterRecord starter = databaseManager.GetStarterRecord(starterName, grpName);
				CopyPrintManager.PrintParameters(starter);
			}
		}

        protected override void Dispose(bool disposing)
        {            
            if (disposing)
            {
                try
                {
                    // The finally block makes sure base.Dispose still runs when DisposeComponents
                    // throws.
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }
	}

    /////////////////////////////////////////////////////////////////////////////////////////////
   
    public class SingleInstanceController : WindowsFormsApplicationBase
    {
        
        public SingleInstanceController()
        {
           
            // Single instance mode makes a second launch raise StartupNextInstance in the running
            // instance instead of opening another window.
            this.IsSingleInstance = true;
            this.StartupNextInstance += 
                new StartupNextInstanceEventHandler(this_StartupNextInstance);
        }

        public void this_StartupNextInstance(object sender, 
            StartupNextInstanceEventArgs e)
        {
            MainForm form = (MainForm)(this.MainForm);
        }

        protected override void OnCreateMainForm()
        {           
            // The base class shows this form and keeps the application running until it closes.
            this.MainForm = new MainForm();
        }
    }
}
