using System;
using System.Collections.Generic;
using WMDatabase;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using Timer = System.Windows.Forms.Timer;

namespace WMComms
{
    /// <summary>
    /// Simulated IComms back end. Holds a list of SimStarter objects keyed by address and drives
    /// them from two WinForms timers: a status timer for polling and live data, and a transfer
    /// timer for parameter progress.
    /// </summary>
    class SimStarterManager : IComms
    {
        public LogMessageDelegate logMessageDelegate;

        private List<SimStarter> simStarters;
        private int netPollIndex, liveDataCntr;
        private SimStarter activeStarter;
        private Timer statusTimer;
        private ProductRecord[] productRecords;
        private ParamDownloadEventArgs paramDownloadEventArgs;
        private ParamUploadEventArgs paramUploadEventArgs;
        private Timer paramTransferTimer;
        private ParameterSet uploadParamSet;
        private bool ParamUploadActive;
        private int NumUploadParams;
        private int ParamUploadCntr;
        private bool ParamDownloadActive;
        private int NumDownloadParams;
        private int ParamDownloadCntr;
        private bool commsEnabled;

        internal SimStarterManager()
        { }

        /// <summary>
        /// Must run before PollStarter, because PollStarter adds to simStarters without checking it
        /// for null. Comms start disabled, and the status timer only starts on the first poll.
        /// </summary>
        public void Initialise()
        {
            simStarters = new List<SimStarter>();
            activeStarter = null;
            netPollIndex = 0;
            liveDataCntr = 0;
            commsEnabled = false;
        }
        // called when operating mode changed
        public bool SetMode(CommsMode mode)
        {
            // if leaving simulation then stop live data sent by simulated starter
            if (mode != CommsMode.Simulation)
            {
                DisableComms();
            }

            return (true);
        }

        public void SetProductList(ProductRecord[] productList)
        {
            // set product list - used for retrieving parameter values form SimStarter
            productRecords = productList;
        }

        //--------- Com Port functions -------------
        public string[] GetComPorts()
        {
            return (null);
        }

        public int[] GetBaudRates()
        {
            return (null);
        }

        public bool SetBaudRate(int baudRate)
        {
            return (true);
        }
        public bool SetComPort(string portName)
        {
            return (true);
        }

        // ------ Network functions-----------
        public bool SetNetworkParity(ParitySetting setting)
        {
            return (true);
        }

        public string[] GetProtocols()
        {
            return (null);
        }

        public bool SetProtocol(string ProtocolName)
        {
            return (true);
        }

        public void EnableComms()
        {
            // The timer and its Tick handler are created once. Repeated calls only reset the
            // counters and restart the timer, so the handler is never attached twice.
            if (statusTimer == null)
            {
                statusTimer = new Timer();
                // At 100 ms a tick, live data for the active starter goes out about every 500 ms,
                // because it fires after five ticks.
                statusTimer.Interval = 100;
                statusTimer.Tick += new EventHandler(OnStatusTmrTick);
            }

            netPollIndex = 0;
            liveDataCntr = 0;
            commsEnabled = true;
            statusTimer.Start();
        }

        // disables comms - entire network
        public void DisableComms()
        {
            // DisableComms can be called before EnableComms has ever run, for example from SetMode
            // or Shutdown, so the timer may not exist yet.
            if (statusTimer != null)
            {
                statusTimer.Stop();
            }
            // the next PollStarter enables comms again
            commsEnabled = false;

            if (simStarters != null)
            {
                foreach (SimStarter simStarter in simStarters)
                {
                    // LastState is set to OffLine so that, when comms restart, the first poll of
                    // each starter sees a change and reports Stopping rather than the real state.
                    simStarter.LastState = StarterStatus.OffLine;
                    StarterStateChangeEventArgs eventArgs = new StarterStateChangeEventArgs();
                    eventArgs.Address = simStarter.Address;
                    eventArgs.State = StarterStatus.OffLine;
                    eventArgs.ModelNumberAvailable = true;
                    // raise state change event to stop on-line watchdogs
                    this.raise_StateChangeEvent(this, eventArgs);
                }
            }
        }

        public void SetCommsRetryCounter(int retryCount)
        {}

        // command received after just SetActiveStarter - to poll and display range of live data
        public void SetActiveStarter(int Address)
        {
            activeStarter = GetSimStarter(Address);
        }

        // clears current active starter - used when closeing a tab page
        public void ClearActiveStarter()
        {
            activeStarter = null;
        }

        // sends specified command to specified starter
        public void SendCommand(StarterCommand command, int Address)
        {
            SimStarter simStarter = GetSimStarter(Address);
            if (simStarter != null)
            {
                simStarter.RunCommand(command);
            }
        }

        /// <summary>
        /// This blocks the calling thread for 200 ms per address. On the UI thread the form freezes
        /// for the whole group, and any timer ticks are held until it finishes.
        /// </summary>
        public void SendGroupCommand(StarterCommand Command, List<int> Addresses)
        {
            // send command to each address 
            foreach (int Address in Addresses)
            {
                // give time for command to reset
                Thread.Sleep(200);
                this.SendCommand(Command, Address);
            }
        }

        public void DownloadParameters(ParameterSet psTemplate, int StarterAddress, bool checkParamLimits)
        {
            // Assumes the address is present: simStarter is used without a null check.
            SimStarter simStarter = GetSimStarter(StarterAddress);

            // count number of parameters for progress reporting
            NumDownloadParams = 0;
            // The progress total is the sum of parameters across all groups. The transfer timer
            // advances one parameter per tick.
            foreach (ParamGroupRecord pgRecord in simStarter.ParamSet.ParameterGroups)
                NumDownloadParams += pgRecord.ParameterList.Length;

            // set up transfer timer to simulate data transfer delays
            ParamDownloadCntr = 0;
            // Only one transfer runs at a time, because both directions share paramTransferTimer.
            // Starting a download clears any upload flag.
            ParamUploadActive = false;
            ParamDownloadActive = true;
            paramDownloadEventArgs = new ParamDownloadEventArgs(StarterAddress);

            if (paramTransferTimer == null)
            {
                paramTransferTimer = new Timer();
                paramTransferTimer.Tick += new EventHandler(this.OnParamTransferTmrTick);
            }

            // 20 ms per parameter, so for example 250 parameters take about 5 s to reach 100%.
            paramTransferTimer.Interval = 20;
            paramTransferTimer.Start();
        }

        // cancels parameter download - used when stopping SHF download
        public void CancelParamDownload()
        {
            // The timer is created only in DownloadParameters or UploadParameters, so this must
            // not be called before one of them.
            paramTransferTimer.Stop();
            ParamDownloadActive = false;
        }

        // uploads parameter set
        public void UploadParameters(ParameterSet ps, int StarterAddress)
        {
            uploadParamSet = ps;

            // count number of parameters for progress reporting
            NumUploadParams = 0;
            ParamUploadCntr = 0;
            // The count comes from the incoming set, not from the starter's current set. The
            // incoming set replaces the starter's set when the count is reached.
            foreach (ParamGroupRecord pgRecord in ps.ParameterGroups)
                NumUploadParams += pgRecord.ParameterList.Length;

            paramUploadEventArgs = new ParamUploadEventArgs(StarterAddress);

            // This clears the download flag, because the tick handler checks upload before
            // download and both share the same timer.
            ParamDownloadActive = false;
            ParamUploadActive = true;

            // set up transfer timer for simulated transfer
            if (paramTransferTimer == null)
            {
                paramTransferTimer = new Timer();
                paramTransferTimer.Tick += new EventHandler(this.OnParamTransferTmrTick);
            }

            paramTransferTimer.Interval = 20;
            paramTransferTimer.Start();
        }

        public void UploadParameter(int parameterIndex, int parameterValue, string parameterName, int starterAddress)
        {
            int i = 0;

            ParamUploadEventArgs eventArgs = new ParamUploadEventArgs(starterAddress);
            eventArgs.ParameterName = parameterName;

            // default to storage error
            eventArgs.UploadComplete = false;
            // Stays at error if the address is unknown or no parameter in the scanned groups has
            // the given name.
            eventArgs.UploadError = true;

            // set parameter in sim starter
            SimStarter simStarter = GetSimStarter(starterAddress);
            if (simStarter != null)
            {
                foreach (ParamGroupRecord pgRecord in simStarter.ParamSet.ParameterGroups)
                {
                    // i is the running total of parameters up to and including this group. Name
                    // matching only begins in the group where that total first reaches
                    // parameterIndex, and continues in every later group. Example: with groups of
                    // 10 and 8, index 12 skips the first group and searches the second.
                    i += pgRecord.ParameterList.Length;
                    if (i >= parameterIndex)
                    {
                        foreach (ParameterRecord paramRecord in pgRecord.ParameterList)
                        {
                            if (paramRecord.Name == parameterName)
                            {
                                paramRecord.Setting = parameterValue;
                                eventArgs.UploadComplete = true;        // flag ack of single param set
                                eventArgs.UploadError = false;
                            }
                        }
                    }
                }
            }
            
            // Raised in every case, so the caller always gets an acknowledgement or an error for
            // this name.
            raise_SingleParameterUploadEvent(this, eventArgs);

        }

        // download single parameter
        public void DownloadParameter(int parameterIndex, int starterAddress, string parameterName)
        { }

        // sets 16 bit register values on starter
        public void ReadRegisters(int starterAddress, int startingRegister, int registerCount)
        { }

        //reads a block of 8 bit numeric characters from a pair of pointers
        public void ReadText(int starterAddress, int primaryAddressPntr, int supplementaryIndex,
                              int startingRegister, int secondaryAddressPntr, Encoding encoding)
        { }

        public void CancelParamUpload()
        {
            paramTransferTimer.Stop();
            ParamUploadActive = false;
        }

        public void StartNetSearch()
        {
        }
        public void CancelNetSearch()
        {
        }

        // same as NetSearch except limited to single device to allow polling of known devices
        public void PollStarter(NetStarterInfo netStarterInfo)
        {
            bool thisStarterAdded = false;

            // just poll if its already added
            if (GetSimStarter(netStarterInfo.Address) != null)
                thisStarterAdded = true;

            // PollStarter is called repeatedly for known devices. An address already in the list
            // is not added again, so each address appears at most once.
            GetParamValueDelegate paramValueDelegate = new GetParamValueDelegate(this.GetParamValue);

            if (!thisStarterAdded)
            {
                // create a simulated starter 
                simStarters.Add(new SimStarter(netStarterInfo.Address, netStarterInfo.ModelIndex,
                    netStarterInfo.ProductCode, netStarterInfo.ParamSet, paramValueDelegate));

                // the simulated starter is connected, as a real one is when it first answers
                StarterStateChangeEventArgs onlineArgs = new StarterStateChangeEventArgs();
                onlineArgs.Address = netStarterInfo.Address;
                onlineArgs.State = StarterStatus.Online;
                onlineArgs.ModelNumberAvailable = true;
                this.raise_StateChangeEvent(this, onlineArgs);
            }

            // this ensures that comms enabled at beginning of simulation
            if (!commsEnabled)
                EnableComms();
        }

        public void RemoveNetStarter(int address)
        {
            SimStarter simStarter = GetSimStarter(address);
            if (simStarter != null)
            {
                // remove it from list
                simStarters.Remove(simStarter);
            }

            // stop polling it if this address was the active starter
            if (activeStarter != null)
            {
                if (activeStarter.Address == address)
                {
                    activeStarter = null;
                }
            }

            // OffLine is raised even when the address was not in the list, so watchdogs are always
            // told to stop.
            StarterStateChangeEventArgs eventArgs = new StarterStateChangeEventArgs();
            eventArgs.Address = address;
            eventArgs.State = StarterStatus.OffLine;
            eventArgs.ModelNumberAvailable = true;
            // raise state change event to stop on-line watchdogs
            this.raise_StateChangeEvent(this, eventArgs);
        }

        public void UpdateSixWireFlag(int address, bool sixWireEnabled)
        {
        }

        // checks state of network watchdog - returns true if comms still OK
        public bool IsStarterOnline(int address)
        {
            // A simulated starter counts as online exactly while it is present in the list.
            if (GetSimStarter(address) != null)
                return (true);
            else
                return (false);
        }

        public void SimulateTrip(int address, int tripCode)
        {
            SimStarter simStarter = GetSimStarter(address);
            if (simStarter != null)
            {
                simStarter.ForceTrip(tripCode);
            }
        }

        public void RegisterLogMessageDelegate(LogMessageDelegate logCallback)
        {
            this.logMessageDelegate = logCallback;
        }

        public void RegisterGetMessageDelegate(GetMessageDelegate logCallback)
        {
        }

        public void Shutdown()
        {
            DisableComms();
        }

        public event LiveDataHandler LiveDataEvent;
        public event StateChangeHandler StateChangeEvent;
        public event NetSearchHandler NetSearchEvent;
        public event ParameterDownloadHandler ParameterDownloadEvent;
        public event ParameterUploadHandler ParameterUploadEvent;
        public event SingleParameterUploadHandler SingleParameterUploadEvent;
        public event SingleParameterDownloadHandler SingleParameterDownloadEvent;
        public event NetworkStatusHandler NetworkStatusEvent;
        public event RegisterDataHandler RegisterDataEvent;
        public event ReadTextHandler ReadTextEvent;

        protected virtual void raise_LiveDataEvent(object sender, LiveDataEventArgs e)
        {
            LiveDataHandler handler = LiveDataEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_StateChangeEvent(object sender, StarterStateChangeEventArgs e)
        {
            StateChangeHandler handler = StateChangeEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_NetSearchEvent(object sender, NetSearchEventArgs e)
        {
            NetSearchHandler handler = NetSearchEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_ParameterDownloadEvent(object sender, ParamDownloadEventArgs e)
        {
            ParameterDownloadHandler handler = ParameterDownloadEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_ParameterUploadEvent(object sender, ParamUploadEventArgs e)
        {
            ParameterUploadHandler handler = ParameterUploadEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_SingleParameterUploadEvent(object sender, ParamUploadEventArgs e)
        {
            SingleParameterUploadHandler handler = SingleParameterUploadEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_SingleParameterDownloadEvent(object sender, ParamDownloadEventArgs e)
        {
            SingleParameterDownloadHandler handler = SingleParameterDownloadEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_NetworkStatusEvent(object sender, NetworkStatusEventArgs e)
        {
            NetworkStatusHandler handler = NetworkStatusEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_RegisterDataEvent(object sender, RegisterEventArgs e)
        {
            RegisterDataHandler handler = RegisterDataEvent;
            if (handler != null)
                handler(sender, e);
        }

        protected virtual void raise_ReadTextEvent(object sender, ReadTextEventArgs e)
        {
            ReadTextHandler handler = ReadTextEvent;
            if (handler != null)
                handler(sender, e);
        }

        // establish file link to C# delegates - allows WinMaster to directly call file functions
        public void OnCommandReceived(StarterCommand command, int address)
        {
        }

        public void OnWinMasterClosed()
        {
        }

        public void OnLiveDataReceived(LiveDataEventArgs liveData)
        {
        }

        public void OnParamSetReceived(ParameterSet ps)
        { }

        public void OnParamSetUpload(int address, ParameterSet ps)
        { }

        public void OnParamSetRequest(int address)
        { }

        public bool LogNetworkTraffic
        {
            set 
            {
            }
        }

        // Sets up parameter transfer timer ticks to simulate transfer from starter - needed for progress bar
        void OnParamTransferTmrTick(object sender, EventArgs e)
        {
            // Upload takes priority if both flags were ever set.
            if (ParamUploadActive == true)
            {
                ParamUploadCntr++;
                // Integer percent. Example: 37 of 250 gives 14. A set with zero parameters would
                // divide by zero here.
                paramUploadEventArgs.Percent = ParamUploadCntr * 100 / NumUploadParams;
                if (ParamUploadCntr >= NumUploadParams)
                {
                    paramUploadEventArgs.UploadComplete = true;      // flag end of file
                    paramTransferTimer.Stop();
                    // copy uploaded parameter set to simulated starter
                    GetSimStarter(paramUploadEventArgs.StarterAddress).ParamSet = uploadParamSet;
                }
                else
                {
                    paramUploadEventArgs.UploadComplete = false;      
                }
                // always raise event - include parameter set if upload complete
                raise_ParameterUploadEvent(this, paramUploadEventArgs);
            }
            else if (ParamDownloadActive == true)
            {
                ParamDownloadCntr++;
                // Same integer percent as for upload. NumDownloadParams must be greater than zero.
                paramDownloadEventArgs.Percent = ParamDownloadCntr * 100 / NumDownloadParams;
                if (ParamDownloadCntr >= NumDownloadParams)
                {
                    SimStarter simStarter = GetSimStarter(paramDownloadEventArgs.StarterAddress);
                    // The parameter set is attached only on the final tick, so listeners should
                    // read ParamSet only when DownloadComplete is true.
                    paramDownloadEventArgs.ParamSet = simStarter.ParamSet;
                    paramDownloadEventArgs.DownloadComplete = true;          // flag end of file
                    paramTransferTimer.Stop();           
                }
                else
                {
                    paramDownloadEventArgs.DownloadComplete = false;
                }
                // always raise event - include parameter set if download complete
                raise_ParameterDownloadEvent(this, paramDownloadEventArgs);
            }
        }

        private SimStarter GetSimStarter(int address)
        {
            SimStarter simStarter = null;
            // A linear scan that keeps the last match. Returns null when the address is absent or
            // before Initialise has run.
            if (simStarters != null)
            {
                foreach (SimStarter s in simStarters)
                {
                    if (s.Address == address)
                        simStarter = s;
                }
            }
            return (simStarter);
        }

        // simules comms by cycling live data and changing state when starter is started.
        // also sends start state to WinMaster when active starter state changes.
        private void OnStatusTmrTick(object sender, EventArgs e)
        {
            // The active starter gets one live-data tick for every five ticks. The four ticks in
            // between are used for round-robin state polling of the other starters.
            if ((liveDataCntr >= 4) && (activeStarter != null))
            {
                LiveDataEventArgs eventArgs = new LiveDataEventArgs();
                eventArgs.Address = activeStarter.Address;
                eventArgs.Current = activeStarter.Current;
                // Temperature is a fixed value in the simulation.
                eventArgs.Temperature = 50;
                eventArgs.StarterState = activeStarter.State;
                eventArgs.ModelNumberAvailable = true;
                eventArgs.TripCode = activeStarter.TripCode;
                if (activeStarter.LastState != activeStarter.State)
                    eventArgs.StateChanged = true;
                else
                    eventArgs.StateChanged = false;
                raise_LiveDataEvent(this, eventArgs);

                // update start state (send state change to WinMaster)
                if (activeStarter.State != activeStarter.LastState)
                {
                    StarterStateChangeEventArgs stateChangedEventArgs = new StarterStateChangeEventArgs();
                    // catch restart state to allow power reset to take effect
                    if ((activeStarter.LastState == StarterStatus.OffLine) && (activeStarter.State != StarterStatus.OffLine))
                    {
                        stateChangedEventArgs.Address = activeStarter.Address;
                        stateChangedEventArgs.State = StarterStatus.Stopping;
                        stateChangedEventArgs.ModelNumberAvailable = true;
                        this.raise_StateChangeEvent(this, stateChangedEventArgs);
                    }
                    activeStarter.LastState = activeStarter.State;
                }
                liveDataCntr = 0;
            }
            else if (simStarters.Count > 0)
            {
                // cycle through all comms devices
                netPollIndex++;
                if (netPollIndex >= simStarters.Count)
                    netPollIndex = 0;

                // ignore presently active address to avoid clash with live data polls
                if (activeStarter != null)
                {
                    // With only one starter, which is the active one, no skip is attempted, and
                    // that starter is also state-polled here.
                    if (simStarters.Count > 1)
                    {
                        // decide next poll address
                        int limitCntr = 0;
                        while (simStarters[netPollIndex].Address == activeStarter.Address)
                        {
                            // increment poll address
                            netPollIndex++;
                            if (netPollIndex >= simStarters.Count)
                                netPollIndex = 0;
                            limitCntr++;
                            // stop loop if only active address in list
                            if (limitCntr > simStarters.Count)
                                break;
                        }
                    }
                }

                // sends state change to WinMaster                
                if (simStarters[netPollIndex].State != simStarters[netPollIndex].LastState)
                {
                    StarterStateChangeEventArgs stateChangedEventArgs = new StarterStateChangeEventArgs();
                    {
                        stateChangedEventArgs.Address = simStarters[netPollIndex].Address;
                        stateChangedEventArgs.State = simStarters[netPollIndex].State;
                        stateChangedEventArgs.TripCode = simStarters[netPollIndex].TripCode;
                        stateChangedEventArgs.ModelNumberAvailable = true;
                    }

                    // catch restart state to allow power reset to take effect
                    if ((simStarters[netPollIndex].LastState == StarterStatus.OffLine) && (simStarters[netPollIndex].State != StarterStatus.OffLine))
                    {
                        // Same restart rule as for the active starter: report Stopping after
                        // OffLine so that a power reset takes effect.
                        stateChangedEventArgs.State = StarterStatus.Stopping;
                        stateChangedEventArgs.ModelNumberAvailable = true;
                        this.raise_StateChangeEvent(this, stateChangedEventArgs);
                    }
                    else
                    {
                        this.raise_StateChangeEvent(this, stateChangedEventArgs);
                    }
                    simStarters[netPollIndex].LastState = simStarters[netPollIndex].State;
                }
            }

            // if an active starter is polled then wait 5 ticks before next poll to avoid clash between active device and cycling network devices
            if (activeStarter != null)
                liveDataCntr++;
        }


        // GetParamValueDelegate - used by SimulatedStarter to retrieve protection parameter values
        // searches RegisteredParameters for parameter ID to allow location of parameter in param set.
        // searches product list to find required starter.  For shf starters this simulates a database of default parameter settings.
        private int GetParamValue(RegisteredParameterID paramID, ParameterSet paramSet, int productCode, int modelIndex)
        {
            int paramValue = 0;  // default value if nothing found
            ProductRecord productRecord = null;

            // productRecords must be set through SetProductList first. If several records share
            // the product code, the last one wins. An unknown code leaves productRecord null and
            // dereferences it below.
            foreach (ProductRecord pRecord in productRecords)
            {
                if (pRecord.ProductCode == productCode)
                {
                    productRecord = pRecord;
                }
            }

            // Products without model records read the value from the starter's own set. Products
            // with model records use fixed defaults.
            if (productRecord.ModelRecords == null)
            {
                RegisteredParameter regParam = null;
                // find matching registered parameter iD
                foreach (RegisteredParameter regParamTemp in productRecord.RegisteredParameters)
                {
                    if (regParamTemp.ParameterID == paramID)
                    {
                        regParam = regParamTemp;
                    }
                }

                if (regParam == null)
                {
                    MessageBox.Show("Registered parameter not found");
                }
                else
                {
                    // GroupIndex and ParameterIndex must be in range for this parameter set.
                    paramValue = paramSet.ParameterGroups[regParam.GroupIndex].ParameterList[regParam.ParameterIndex].Setting;
                }
            }
            else  // its a shf device
            {
                switch (paramID)
                {
                    case (RegisteredParameterID.StartTime):
                        paramValue = SimStarterDefaults.StartTime;
                        break;
                    case (RegisteredParameterID.StopTime):
                        paramValue = SimStarterDefaults.StopTime;
                        break;
                    case (RegisteredParameterID.CurrentLimit):
                        paramValue = SimStarterDefaults.CurrentLimit;
                        break;
                    case (RegisteredParameterID.FLC):
                        // return default FLC value
                        if (modelIndex > 0)     // default to 0 if device not found on netfile
                            modelIndex--;
                        if (modelIndex < productRecord.ModelRecords.Length)
                            paramValue = productRecord.ModelRecords[modelIndex].DefaultFLC;
                        else
                            paramValue = 20;
                        break;
                    case (RegisteredParameterID.RestartDelay):
                        paramValue = SimStarterDefaults.RestartDelay;
                        break;
                }
            }
            // IDs not listed in the switch return 0.
            return (paramValue);
        }
        
    }
}
