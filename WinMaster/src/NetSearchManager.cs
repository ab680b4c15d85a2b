/*
 * Runs a network search for starters through an IComms object and turns the starters it finds into
 * saved records. StartNetSearch may switch the protocol setting to AP Binary and then calls
 * StartNetSearch2, which shows a modal NetSearchDialog whose Shown event starts the comms search.
 * OnNetSearchUpdate handles each result on the dialog's thread, builds StarterRecords for
 * addresses outside the active list, and closes the dialog when the search completes. After the
 * dialog returns, bad product codes are removed, the user picks a group in NetSearchResultsDialog,
 * and each starter is saved and added to polling. Database work goes through the public delegate
 * fields, which are invoked without null checks and so must be assigned before a search.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using WMDatabase;
using WMComms;

namespace WinMaster
{
	public class NetSearchManager
	{
		// delegates
		public delegate WMDatabase.ModelRecord GetModeRecordDelegate(int ProductCode, int ModelIndex, string paramSetRevision);
		public delegate bool SaveNetStarterDelegate(StarterRecord sr, string GroupName, bool LastStarter);
		public delegate string[] GetGroupNamesDelegate();
		public delegate bool CreateGroupDelegate(string groupName);
		public delegate bool ValidateNameDelegate(string newName);
		public delegate bool ValidateProductCodeDelegate(int ProductCode);

		/// <summary>
		/// Looks up the model for each found starter; a null return keeps that starter out of
		/// netStarters.
		/// </summary>
		public GetModeRecordDelegate GetModelRecord;
		/// <summary>
		/// Called once per starter with the chosen group name and whether this is the final record;
		/// only starters it returns true for are passed to polling.
		/// </summary>
		public SaveNetStarterDelegate SaveNetStarter;
		public GetGroupNamesDelegate GetGroupNames;
		public CreateGroupDelegate CreateGroup;
		public ValidateNameDelegate ValidateName;
		/// <summary>
		/// A false return marks a starter's product code as unsupported, and ValidateNetStarters
		/// removes that starter.
		/// </summary>
		public ValidateProductCodeDelegate ValidateProductCode;

		private IComms wmCommsRef;
		private Settings winMasterSettings;
		/// <summary>
		/// Blocks StartNetSearch from starting a second search while one is running; it is cleared
		/// on cancel, abort or completion.
		/// </summary>
		private bool NetSearchActive;
		/// <summary>
		/// Starter count after validation; it is passed to NetSearchResultsDialog for its message.
		/// </summary>
		private int NumNewStarters;
		/// <summary>
		/// Addresses that already hold known starters; a starter found at one of these is reported
		/// as existing, not new.
		/// </summary>
		private int[] activeAddresses;
		private NetSearchDialog netSearchDialog;
		/// <summary>
		/// Created on the first found starter and cleared at the start of each search. It stays
		/// null when nothing is found, and StartNetSearch2 treats that as no starters.
		/// </summary>
		private ArrayList netStarters;

		// class constructor
		public NetSearchManager(IComms iCommsObjectRef, Settings settingsRef)
		{
			wmCommsRef = iCommsObjectRef;
			winMasterSettings = settingsRef;
			// The handler is attached once per manager and serves every later search.
			wmCommsRef.NetSearchEvent += new WMComms.NetSearchHandler(OnNetSearchUpdate);

			this.NetSearchActive = false;
		}

		// public functions
		public bool StartNetSearch(int[] activeAddressList)
		{
			if (this.NetSearchActive == false)
			{
				StatusLog.LogStatus(DatabaseManager.GetString("log_net_search_start"));
				bool APBinaryOnline = false;
				// Every address is checked, so APBinaryOnline is true if at least one active
				// starter is online.
				foreach (int sa in activeAddressList)
				{
					if (wmCommsRef.IsStarterOnline(sa) == true)
					{
						APBinaryOnline = true;
					}
				}

				this.NetSearchActive = true;
				this.activeAddresses = activeAddressList;
				if (netSearchDialog == null)
					netSearchDialog = new NetSearchDialog();
				if (netStarters != null)
					netStarters.Clear();

				bool apBinaryActive = false;
				// With the combined protocol setting and no active starter online, the search is
				// treated as an AP Binary attempt; apBinaryActive is set even when the protocol
				// was already AP Binary.
				if ((winMasterSettings.GetStringSetting(WinMasterSetting.Protocol) == "AP Binary or AP ASCII") &&
					(APBinaryOnline == false))
				{
					if (winMasterSettings.GetStringSetting(WinMasterSetting.ZenleDorProtocol) == "AP ASCII")
					{
						winMasterSettings.SetStringSetting(WinMasterSetting.ZenleDorProtocol, "AP Binary");
						StatusLog.LogStatus(DatabaseManager.GetString("log_protocol_set_to") + " AP Binary");
						// Comms goes into setup mode and waits 300 ms, then protocol, port, baud
						// rate, parity and traffic logging are reapplied from settings before
						// polling resumes.
						this.wmCommsRef.SetMode(WMComms.CommsMode.SetupMode);
						System.Threading.Thread.Sleep(300);
						this.wmCommsRef.SetProtocol("AP Binary");
						this.wmCommsRef.SetComPort(winMasterSettings.GetStringSetting(WinMasterSetting.ComPort));
						this.wmCommsRef.SetBaudRate(winMasterSettings.GetIntegerSetting(WinMasterSetting.BaudRate));
						this.wmCommsRef.SetNetworkParity((ParitySetting)winMasterSettings.GetIntegerSetting(WinMasterSetting.Parity));
						this.wmCommsRef.LogNetworkTraffic = winMasterSettings.GetBinarySetting(WinMasterSetting.LogNetworkTraffic);
						this.wmCommsRef.SetMode(WMComms.CommsMode.PollingMode);
					}
					apBinaryActive = true;
				}

				// StartNetSearch2 returns false whenever no starters reached the results dialog,
				// including after a cancel, and in the AP Binary case that leads to AP ASCII being
				// restored and a second search run.
				if (StartNetSearch2(activeAddressList, apBinaryActive) == false)
				{
					if (apBinaryActive == true)
					{
						// restore AP ASCII if AP Binary was temporarily activated
						winMasterSettings.SetStringSetting(WinMasterSetting.ZenleDorProtocol, "AP ASCII");
						StatusLog.LogStatus(DatabaseManager.GetString("log_protocol_set_to") + " AP ASCII");
						this.wmCommsRef.SetMode(WMComms.CommsMode.SetupMode);
						System.Threading.Thread.Sleep(300);
						this.wmCommsRef.SetProtocol("AP ASCII");
						this.wmCommsRef.SetComPort(winMasterSettings.GetStringSetting(WinMasterSetting.ComPort));
						this.wmCommsRef.SetBaudRate(winMasterSettings.GetIntegerSetting(WinMasterSetting.BaudRate));
						this.wmCommsRef.SetNetworkParity((ParitySetting)winMasterSettings.GetIntegerSetting(WinMasterSetting.Parity));
						this.wmCommsRef.LogNetworkTraffic = winMasterSettings.GetBinarySetting(WinMasterSetting.LogNetworkTraffic);
						this.wmCommsRef.SetMode(WMComms.CommsMode.PollingMode);
						StartNetSearch2(activeAddressList, false);	// ignore result
					}
				}
			}
			bool retVal=false;
			return retVal;
		}

		private bool StartNetSearch2(int[] activeAddressList, bool apBinaryActive)
		{
			bool retVal = false;
			// A new dialog is made on each call and replaces any dialog created in StartNetSearch.
			netSearchDialog = new NetSearchDialog();
			// The search starts once the dialog shows, so that its end cannot close the dialog
			// before it is open.
			netSearchDialog.Shown += delegate { this.wmCommsRef.StartNetSearch(); };
			DialogResult dResult = netSearchDialog.ShowDialog();

			// Setting netSearchDialog to null makes OnNetSearchUpdate ignore any further events
			// from the cancelled search.
			if (dResult == DialogResult.Cancel)
			{
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_net_search_cancelled"));
				StatusLog.LogStatus(DatabaseManager.GetString("mb_net_search_cancelled"));
				wmCommsRef.CancelNetSearch();
				this.netSearchDialog = null;
				this.NetSearchActive = false;
			}
			else if (netStarters != null)
			{
				// An abort stops the search early but keeps the starters found up to that point.
				if (dResult == DialogResult.Abort)
				{
					// cancel the search (stop WMComms sending any more requests)
					this.wmCommsRef.CancelNetSearch();
					this.NetSearchActive = false;
				}

				if (netStarters.Count > 0)
				{
					retVal = true;

					// After a completed search, OnNetSearchUpdate has already validated and
					// counted the starters, so only an aborted search does that here.
					if (dResult == DialogResult.Abort)
					{
						ValidateNetStarters();
						NumNewStarters = netStarters.Count;
					}

					NetSearchResultsDialog nrDialog = new NetSearchResultsDialog(GetGroupNames(), this.NumNewStarters);
					nrDialog.CreateGroupRequest = new NetSearchResultsDialog.NewGroupDelegate(OnCreateGroupRequest);
					if (nrDialog.ShowDialog() == DialogResult.OK)
					{
						int count=0;
						bool lastStarter = false;
						// The counter marks the final record: with 3 starters, only the third
						// SaveNetStarter call gets lastStarter true.
						foreach (StarterRecord sr in netStarters)
						{
							count++;
							if (count == netStarters.Count)
								lastStarter = true;

							sr.ParameterSets = null;
							// Only starters that save successfully are given to comms for polling,
							// with their address, product, model, primary parameter set and flags.
							if (SaveNetStarter(sr, nrDialog.TargetGroupName, lastStarter))
							{
								// add net starter to polling loop
								WMComms.NetStarterInfo nsi = new WMComms.NetStarterInfo(sr.StarterAddress,
																	sr.ProductTypeCode,
																	sr.Model.ModelNumber,
																	sr.GetPrimaryParamSet(),
																	sr.OverrideDetectedParamRev,
																	sr.SixWireEnabled);	
								this.wmCommsRef.PollStarter(nsi);
							}
						}
					}
				}
				else
				{
					// No warning is shown after an AP Binary attempt, because StartNetSearch then
					// retries in AP ASCII and that run reports the outcome.
					if (apBinaryActive == false)
						WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_net_search_no_starters"));
				}
			}
			else
			{
				if (dResult == DialogResult.Abort)
				{
					// cancel the search (stop WMComms sending any more requests)
					this.wmCommsRef.CancelNetSearch();
					this.NetSearchActive = false;
				}
				if (apBinaryActive == false)
					WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_net_search_no_starters"));
			}

			return retVal;
		}

		private void OnNetSearchUpdate(Object sender, NetSearchEventArgs e)
		{
			// Raised on the comms thread; the dialog is only used on its own thread, as MainForm
			// does with its controls.
			NetSearchDialog dialog = netSearchDialog;
			// Invoke runs this handler again synchronously on the dialog's thread, where
			// InvokeRequired is false, so the code below runs only on that thread.
			if (dialog != null && dialog.InvokeRequired)
			{
				dialog.Invoke(new WMComms.NetSearchHandler(OnNetSearchUpdate), sender, e);
				return;
			}
			try
			{
				// A null dialog means the search was cancelled or no search is running, so the
				// event is dropped.
				if (netSearchDialog != null)
				{
					if (e.StarterFound)
					{
						if (netStarters == null)
						{
							netStarters = new ArrayList();
						}

						bool activeAddress = false;
						// The address is compared with every active address; a match counts as an
						// existing starter, not a new one.
						foreach (int sa in this.activeAddresses)
						{
							if (sa == e.LastAddress)
							{
								activeAddress = true;
							}
						}

						if (activeAddress == true)
						{
							this.netSearchDialog.AddressSearched(e.LastAddress, false, true);
						}
						else
						{
							StarterRecord sr = new StarterRecord(e.ProductCode);

							sr.CommsEnabled = true;
							sr.StarterName = e.LastAddress.ToString();
							sr.StarterAddress = e.LastAddress;
							sr.StarterParamSetVer= e.ParamSetRevision;
							sr.Model = GetModelRecord(e.ProductCode, e.ModelIndex, e.ParamSetRevision);
							// A starter with no model record is still shown as new in the dialog
							// but is not added to netStarters.
							if (sr.Model != null)
								netStarters.Add(sr);
							this.netSearchDialog.AddressSearched(e.LastAddress, true, false);
						}
					}
					else
					{
						netSearchDialog.AddressSearched(e.LastAddress, false, false);
					}

					// On completion with new starters, invalid ones are removed and the log line
					// fills [nn] with the new count and [ee] with the existing count. Closing the
					// dialog with OK makes ShowDialog in StartNetSearch2 return.
					if ((e.SearchComplete == true) &&
						(netSearchDialog.NewStarterCount > 0))
					{
						ValidateNetStarters();
						NumNewStarters = netStarters.Count;
						string theString = DatabaseManager.GetString("log_net_search_results");
						theString = theString.Replace("[nn]", NumNewStarters.ToString());
						int num = netSearchDialog.ExistingStarterCount;
						theString = theString.Replace("[ee]", num.ToString());
						StatusLog.LogStatus(theString);
						netSearchDialog.DialogResult = DialogResult.OK;
						this.netSearchDialog.Close();
						this.NetSearchActive = false;
					}
					else if (e.SearchComplete == true)
					{
						this.netSearchDialog.DialogResult = DialogResult.OK;
						this.netSearchDialog.Close();
						this.NetSearchActive = false;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from handling an event is shown in a message box and is not passed
				// back to the code that raised the event.
				System.Windows.Forms.MessageBox.Show("Net search exception "+ ex.Message);
			}
		}

		/// <summary>
		/// Connects the results dialog's create-group button to the owner's CreateGroup delegate.
		/// </summary>
		private bool OnCreateGroupRequest(string groupName)
		{
			return CreateGroup(groupName);
		}

		private void ValidateNetStarters()
		{
			string theString;
			// Bad starters are collected first and removed afterwards, because removing items from
			// netStarters while enumerating it would throw.
			ArrayList badStarters = new ArrayList();
			foreach (StarterRecord sr in netStarters)
			{
				if (ValidateProductCode(sr.ProductTypeCode) == false)
				{
					badStarters.Add(sr);
				}
			}

			if (badStarters.Count > 0)
			{
				// One bad starter fills [aa] with its address and [cc] with its code. Several fill
				// [nn] with the count and [aa] with a list such as "5 = code 12, 9 = code 3, ",
				// which keeps its trailing separator.
				if (badStarters.Count == 1)
				{
					StarterRecord badStarter = badStarters[0] as StarterRecord;
					netStarters.Remove(badStarters[0]);
					theString = DatabaseManager.GetString("mb_net_search_error1");
					theString = theString.Replace("[aa]", badStarter.StarterAddress.ToString());
					theString = theString.Replace("[cc]", badStarter.ProductTypeCode.ToString());
				}
				else
				{
					theString = DatabaseManager.GetString("mb_net_search_error2");
					theString = theString.Replace("[nn]", badStarters.Count.ToString());
					string addrList="";
					foreach (StarterRecord sr in badStarters)
					{
						int productCode = sr.ProductTypeCode;
						int starterAddress = sr.StarterAddress;
						addrList += starterAddress.ToString() + " = code " + productCode.ToString() + ", ";
						netStarters.Remove(sr);
					}
					theString = theString.Replace("[aa]", addrList);
				}
				WinMasterMessage.ShowWarning(theString);
				badStarters.Clear();
			}
		}
	}
}
