using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WMDatabase;

namespace WMComms.ZenleDorAsciiProtocol
{
  internal partial class ZenleDorASCII : IComms
  {
    internal ZenleDorASCII()
    {

    }

    public static string ProtocolName
    {
      get { return protocolName; }
    }

    /// <summary>
    /// Called to initialise the comms module.
    /// </summary>
    public virtual void Initialise()
    {
      // Must run before any other member, because the starter list, request queue and lock object
      // used everywhere else are only created here.
      commsMode = CommsMode.Offline;
      // Replacing the list drops every known starter without raising any offline events for them.
      netStarters = new List<NetStarter>();
      requestQueue = new Queue();
      activeStarter = null;
      activeStarterLock = new object();
      liveDataCntr = 0;
      netStarterIndex = 0;
      netSearchActive = false;
      paramUploadActive = false;
      paramDownloadActive = false;
      ignoreParamRevision = false;
    }

    /// <summary>
    /// Called to set the interface mode.
    /// </summary>
    /// <param name="mode">the comms mode to apply i.e. offline or online</param>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool SetMode(CommsMode mode)
    {

      // Requesting Online while already online does nothing and raises no event.
      if (mode == CommsMode.Online)
      {
        if (commsMode != CommsMode.Online)
        {
          if (mComPort == null)
          {
            // The port object is created once and reused, so later online/offline cycles reopen
            // the same instance.
            mComPort = new ManagedComPort();
          }
          // Opening the port does not start the serial thread; that only happens on the first
          // StartNetSearch or PollStarter.
          if (mComPort.OpenPort(portName, baudRate, parity, stopBits))
          {
            // The Online event is raised before commsMode changes, so a handler that queues work
            // sees the module still offline until it returns.
            NetworkStatusEventArgs netofflineArgs = new NetworkStatusEventArgs(CommsMode.Online);
            raise_NetworkStatusEvent(this, netofflineArgs);
            commsMode = CommsMode.Online;
          }
          else
          {
            NetworkStatusEventArgs netofflineArgs = new NetworkStatusEventArgs(CommsMode.Error, CommsErrorType.NONE, CommsErrorOutput.COMPORT);

            //Replace 'comx' with the actual comm port name
            string message = this.getMessageDelegate("log_com_port_message");
            // Only the literal token "[comx]" in the localised text is replaced; if the text has
            // no token, the port name does not appear.
            message = message.Replace("[comx]", portName);

            netofflineArgs.ErrorMessage = message;
            raise_NetworkStatusEvent(this, netofflineArgs);
            commsMode = CommsMode.Offline;
          }
        }
      }
      else if (mode == CommsMode.Offline)
      {
        // The mode is set first so the worker loop stops issuing new requests on its next pass.
        commsMode = CommsMode.Offline;

        // The 200 ms pause lets an exchange already in progress finish before the port is closed
        // under it.
        Thread.Sleep(200);          // clear down comms before closing port
        var closemComPort = mComPort;
        if (closemComPort != null)
        {
          closemComPort.ClosePort();
        }
        var stopserialworker = serialThread;
        if (stopserialworker != null)
        {
          // The thread is aborted rather than signalled; setting it to null lets the next
          // StartNetSearch or PollStarter start a fresh worker.
          stopserialworker.Abort();
          serialThread = null;
        }

        NetworkStatusEventArgs netter = new NetworkStatusEventArgs(CommsMode.Offline);
        raise_NetworkStatusEvent(this, netter);
        // Raises an OFFLINE state change for every known starter and then empties the list, so
        // starters must be polled again after reconnecting.
        OnNetworkOffline();
      }
      // Always returns false, in both the success and failure paths.
      return false;
    }

    public virtual void SetProductList(ProductRecord[] productList)
    {
    }

    public virtual string[] GetComPorts()
    {
      return null;
    }

    public virtual int[] GetBaudRates()
    {
      // These are the only rates offered; SetBaudRate accepts any value without checking it
      // against this list.
      return new int[] { 9600, 19200, 38400 };
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool SetBaudRate(int baudRate)
    {
      this.baudRate = baudRate;
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool SetComPort(String portName)
    {
      this.portName = portName;
      return true;
    }

    /// <summary>
    /// Called to get all parity options available in network settings
    /// </summary>
    /// <param name="setting"></param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool SetNetworkParity(ParitySetting setting)
    {
      // A setting not listed here keeps the previous parity and stop bit values.
      switch (setting)
      {
        case ParitySetting.NONE:
          parity = 0; //No Parity
          stopBits = 2; //Two Stop Bits
          break;
        case ParitySetting.ODD:
          parity = 2; //Odd Parity
          stopBits = 0; //One Stop Bit
          break;
        case ParitySetting.EVEN:
          parity = 1; //Even Parity
          stopBits = 0; //One Stop Bit
          break;
        case ParitySetting.ONE:
          parity = 0; //No Parity
          stopBits = 0; //One Stop Bit
          break;
      }
      return true;
    }

    public virtual string[] GetProtocols()
    {
      return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool SetProtocol(string ProtocolName)
    {
      return true;
    }

    public virtual void EnableComms()
    {
    }

    public virtual void DisableComms()
    {
      var discm = mComPort;
      if (discm != null)
      {
        discm.ClosePort();
      }
    }

    public virtual void SetCommsRetryCounter(int retryCount)
    {
    }

    public virtual void SetActiveStarter(int Address)
    {
      foreach (NetStarter starter in netStarters)
      {
        if (starter.Address == Address)
        {
          // If the lock is not free within 6 seconds, the active starter stays unchanged and the
          // caller is not told.
          if (Monitor.TryEnter(activeStarterLock, 6000))
          {
            activeStarter = starter;
            Monitor.Exit(activeStarterLock);
          }
        }
      }
    }

    /// <summary>
    /// Clear 'activeStarter' object when no starter is active.
    /// I.e. previously showing live data on a dialog that is no longer shown
    /// </summary>
    public virtual void ClearActiveStarter()
    {
      // On a 6 second timeout the previous active starter stays set and keeps being polled.
      if (Monitor.TryEnter(activeStarterLock, 6000))
      {
        activeStarter = null;
        Monitor.Exit(activeStarterLock);
      }
    }

    public virtual void SendCommand(StarterCommand command, int Address)
    {
      string serialCommand = null;
      // An unlisted command leaves serialCommand null, so nothing is queued.
      switch (command)
      {
        case StarterCommand.START:
          serialCommand = AsciiCommand.Start;
          break;
        case StarterCommand.STOP:
          serialCommand = AsciiCommand.Stop;
          break;
        case StarterCommand.RESET:
          serialCommand = AsciiCommand.Reset;
          break;
        case StarterCommand.QUICK_STOP:
          serialCommand = AsciiCommand.QuickStop;
          break;
        case StarterCommand.FORCE_TRIP:
          serialCommand = AsciiCommand.ForceTrip;
          break;
      }
      if (serialCommand != null)
      {
        // The command is only queued; the worker thread sends it when it next runs while online.
        SerialRequest cmdReq = new SerialRequest(new CommandRequest(serialCommand, Address));
        Monitor.Enter(requestQueue);
        requestQueue.Enqueue(cmdReq);
        Monitor.Exit(requestQueue);
      }
    }

    public virtual void SendGroupCommand(StarterCommand Command, List<int> Addresses)
    {
      foreach (int address in Addresses)
      {
        foreach (NetStarter starter in netStarters)
        {
          // Starters that are OFFLINE or NO_SUCH_STARTER are skipped; an address listed twice gets
          // the command twice.
          if (starter.Address == address && starter.StarterState != StarterStatus.OFFLINE 
            && starter.StarterState != StarterStatus.NO_SUCH_STARTER)
          {
            SendCommand(Command, address);
          }
        }
      }
    }
    
    public virtual void DownloadParameters(ParameterSet psTemplate, int StarterAddress, [MarshalAs(UnmanagedType.U1)] bool checkParamLimits)
    {
      SerialRequest readParamsReq = new SerialRequest(SerialRequestType.ReadParameters, psTemplate, StarterAddress);

      // The flag is set before queuing so a cancel made before the worker reaches the request is
      // still seen.
      paramDownloadActive = true;
      Monitor.Enter(requestQueue);
      requestQueue.Enqueue(readParamsReq);
      Monitor.Exit(requestQueue);
    }

    public virtual void CancelParamDownload()
    {
      paramDownloadActive = false;
    }

    public virtual void UploadParameters(ParameterSet ps, int StarterAddress)
    {
      SerialRequest writeParamsReq = new SerialRequest(SerialRequestType.WriteParameters, ps, StarterAddress);

      paramUploadActive = true;
      Monitor.Enter(requestQueue);
      requestQueue.Enqueue(writeParamsReq);
      Monitor.Exit(requestQueue);
    }

    public virtual void UploadParameter(int parameterIndex, int parameterValue, string parameterName, int starterAddress)
    {
      SerialRequest writeParamReq = new SerialRequest(SerialRequestType.WriteSingleParameter, parameterIndex, parameterValue, parameterName, starterAddress);

      Monitor.Enter(requestQueue);
      requestQueue.Enqueue(writeParamReq);
      Monitor.Exit(requestQueue);
    }

    /// <summary>
    /// Gets a single parameter from the starter (NOTE: THIS IS CURRENTLY UNIMPLEMENTED)
    /// </summary>
    /// <param name="parameterIndex">Parameter tag</param>
    /// <param name="starterAddress">Address of the starter</param>
    /// <param name="parameterName">Name of the parameter</param>
    public virtual void DownloadParameter(int parameterIndex, int starterAddress, string parameterName)
    {
      //Currently unimplemented
    }

    public virtual void ReadRegisters(int starterAddress, int startingRegister, int registerCount)
    {
      //Currently unimplemented
    }

    public virtual void ReadText(int starterAddress, int primaryAddressPntr, int supplementaryIndex, int startingRegister, int secondaryAddressPntr, System.Text.Encoding encoding)
    {
      //Currently unimplemented
    }

    public virtual void CancelParamUpload()
    {
      paramUploadActive = false;
    }


    /// <summary>
    /// Starts a network search for starters on the Com port.
    /// </summary>
    public virtual void StartNetSearch()
    {
      // Starts the worker lazily; it runs until aborted and only does work while commsMode is
      // Online.
      if (serialThread == null)
      {
        var sw = new Thread(SerialWorker);
        serialThread = sw;
        sw.Start();
      }
      netSearchActive = true;
      SerialRequest searchReq = new SerialRequest(SerialRequestType.NetSearch);
      Monitor.Enter(requestQueue);
      requestQueue.Enqueue(searchReq);
      Monitor.Exit(requestQueue);
    }

    public virtual void CancelNetSearch()
    {
      netSearchActive = false;
    }

    /// <summary>
    /// Adds a starter as connecting on the network.
    /// </summary>
    /// <param name="netStarterInfo">Providing information on the newly connected starter</param>
    public virtual void PollStarter(NetStarterInfo netStarterInfo)
    {
      if (serialThread == null)
      {
        var sw = new Thread(SerialWorker);
        serialThread = sw;
        sw.Start();
      }

      bool isNewEntry = true;
      //It first checks the currently connected starters to ensure it doesn't already exist.
      foreach (NetStarter netStarter in netStarters)
      {
        if (netStarter.Address == netStarterInfo.Address)
        {
          isNewEntry = false;
          break;
        }
      }
      if (isNewEntry)
      {
        SerialRequest connectReq = new SerialRequest(new ConnectRequest(
          netStarterInfo.Address, netStarterInfo.ProductCode, netStarterInfo.ModelIndex, 
          netStarterInfo.ParamSet, netStarterInfo.OverrideDetectedParamRev, netStarterInfo.SixWireConnection));
        Monitor.Enter(requestQueue);
        requestQueue.Enqueue(connectReq);
        Monitor.Exit(requestQueue);
      }
    }

    /// <summary>
    /// Removes a starter from the active network. 
    /// </summary>
    /// <param name="address">the network address of the starter to be removed</param>
    public virtual void RemoveNetStarter(int address)
    {
      // Removal happens on the worker thread, which keeps changes to netStarters on that thread,
      // apart from OnNetworkOffline.
      SerialRequest disReq = new SerialRequest(SerialRequestType.Disconnect, address);
      Monitor.Enter(requestQueue);
      requestQueue.Enqueue(disReq);
      Monitor.Exit(requestQueue);
    }

    public virtual void UpdateSixWireFlag(int address, [MarshalAs(UnmanagedType.U1)] bool sixWireEnabled)
    {
      //Find correct starter and update its 6 wire flag
      List<NetStarter> netStarterList = netStarters;
      if (netStarterList != null)
        foreach (NetStarter starter in netStarterList)
          if (starter.Address == address)
            starter.SixWireEnabled = sixWireEnabled;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool IsStarterOnline(int address)
    {
      bool retVal = false;
      foreach (NetStarter netStarter in netStarters)
      {
        if (netStarter.Address == address)
        {
          // NO_SUCH_STARTER and every other state count as online here; only OFFLINE does not.
          if (netStarter.StarterState != StarterStatus.OFFLINE)
          {
            retVal = true;
          }
        }
      }
      return retVal;
    }

    public virtual void SimulateTrip(int address, int tripCode)
    {
    }

    public virtual void RegisterLogMessageDelegate(LogMessageDelegate logCallback)
    {
      logMessageDelegate = logCallback;
    }

    public virtual void RegisterGetMessageDelegate(GetMessageDelegate logCallback)
    {
      getMessageDelegate = logCallback;
    }

    public virtual void Shutdown()
    {
      commsMode = CommsMode.Offline;
      var shutcm = mComPort;
      if (shutcm != null)
      {
        shutcm.ClosePort();
      }
      var shutserialworker = serialThread;
      if (shutserialworker != null)
      {
        // As in SetMode, serialThread is cleared, so later StartNetSearch or PollStarter
        // calls start a new worker.
        serialThread = null;
        shutserialworker.Abort();
      }
    }

    // Make sure only one thread is added to at a time
    // based on suggestions here https://stackoverflow.com/questions/4071929/how-to-create-threadsafe-event-with-event-accessors-declaration-syntax
    #region ThreadSafeEvents
    // Properties
    public virtual event LiveDataHandler LiveDataEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { liveDataHandler = (LiveDataHandler)System.Delegate.Combine(liveDataHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { liveDataHandler = (LiveDataHandler)System.Delegate.Remove(liveDataHandler, value); } }
    /// <summary>
    /// The handler is copied to a local first so a concurrent unsubscribe cannot null it between
    /// the check and the call. Handlers run on the calling thread, which is usually the serial
    /// worker rather than the UI thread.
    /// </summary>
    protected virtual void raise_LiveDataEvent(object value0, LiveDataEventArgs value1)
    {
      var le = liveDataHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event StateChangeHandler StateChangeEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { stateChangeHandler = (StateChangeHandler)System.Delegate.Combine(stateChangeHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { stateChangeHandler = (StateChangeHandler)System.Delegate.Remove(stateChangeHandler, value); } }
    protected virtual void raise_StateChangeEvent(object value0, StarterStateChangeEventArgs value1)
    {
      var le = stateChangeHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event NetSearchHandler NetSearchEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { netSearchHandler = (NetSearchHandler)System.Delegate.Combine(netSearchHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { netSearchHandler = (NetSearchHandler)System.Delegate.Remove(netSearchHandler, value); } }
    protected virtual void raise_NetSearchEvent(object value0, NetSearchEventArgs value1)
    {
      var le = netSearchHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event ParameterDownloadHandler ParameterDownloadEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { paramDownloadHandler = (ParameterDownloadHandler)System.Delegate.Combine(paramDownloadHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { paramDownloadHandler = (ParameterDownloadHandler)System.Delegate.Remove(paramDownloadHandler, value); } }
    protected virtual void raise_ParameterDownloadEvent(object value0, ParamDownloadEventArgs value1)
    {
      var le = paramDownloadHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event ParameterUploadHandler ParameterUploadEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { paramUploadHandler = (ParameterUploadHandler)System.Delegate.Combine(paramUploadHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { paramUploadHandler = (ParameterUploadHandler)System.Delegate.Remove(paramUploadHandler, value); } }
    protected virtual void raise_ParameterUploadEvent(object value0, ParamUploadEventArgs value1)
    {
      var le = paramUploadHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event SingleParameterUploadHandler SingleParameterUploadEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { singleParamUploadHandler = (SingleParameterUploadHandler)System.Delegate.Combine(singleParamUploadHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { singleParamUploadHandler = (SingleParameterUploadHandler)System.Delegate.Remove(singleParamUploadHandler, value); } }
    protected virtual void raise_SingleParameterUploadEvent(object value0, ParamUploadEventArgs value1)
    {
      var le = singleParamUploadHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event SingleParameterDownloadHandler SingleParameterDownloadEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { singleParamDownloadHandler = (SingleParameterDownloadHandler)System.Delegate.Combine(singleParamDownloadHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { singleParamDownloadHandler = (SingleParameterDownloadHandler)System.Delegate.Remove(singleParamDownloadHandler, value); } }
    protected virtual void raise_SingleParameterDownloadEvent(object value0, ParamDownloadEventArgs value1)
    {
      var le = singleParamDownloadHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event NetworkStatusHandler NetworkStatusEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { networkStatusHandler = (NetworkStatusHandler)System.Delegate.Combine(networkStatusHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { networkStatusHandler = (NetworkStatusHandler)System.Delegate.Remove(networkStatusHandler, value); } }
    protected virtual void raise_NetworkStatusEvent(object value0, NetworkStatusEventArgs value1)
    {
      var le = networkStatusHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event RegisterDataHandler RegisterDataEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { registerDataHandler = (RegisterDataHandler)System.Delegate.Combine(registerDataHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { registerDataHandler = (RegisterDataHandler)System.Delegate.Remove(registerDataHandler, value); } }
    protected virtual void raise_RegisterDataEvent(object value0, RegisterEventArgs value1)
    {
      var le = registerDataHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    public virtual event ReadTextHandler ReadTextEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { readTextHandler = (ReadTextHandler)System.Delegate.Combine(readTextHandler, value); } [MethodImpl(MethodImplOptions.Synchronized)] remove { readTextHandler = (ReadTextHandler)System.Delegate.Remove(readTextHandler, value); } }
    protected virtual void raise_ReadTextEvent(object value0, ReadTextEventArgs value1)
    {
      var le = readTextHandler;

      if (le != null)
      {
        le(value0, value1);
      }
    }
    #endregion ThreadSafeEvents

    /// <summary>
    /// Specifies whether to log TX/RX traffic.
    /// </summary>
    public virtual bool LogNetworkTraffic
    {
      [param: MarshalAs(UnmanagedType.U1)]
      set { logNetworkTraffic = value; }
    }




    //*********************************************
    // COMMS SECTION
    //*********************************************

    /// <summary>
    /// Checks serial thread is running
    /// </summary>
    private void CheckSerialThread()
    {
      if (serialThread == null)
      {
        var sw = new Thread(SerialWorker);
        serialThread = sw;
        sw.Start();
      }
    }

    /// <summary>
    /// Main serial loop that checks run for queued requests, if none will poll starters
    /// </summary>
    private void SerialWorker()
    {
      // One pass every 100 ms. A queued request always takes priority over live data polling.
      while (true)
      {
        //First ensure that the worker thread is in the online mode
        if (commsMode == CommsMode.Online)
        {
          SerialRequest req = null;

          //Process any queued requests
          if (requestQueue.Count > 0)
          {
            Monitor.Enter(requestQueue);
            req = (SerialRequest)requestQueue.Dequeue();
            Monitor.Exit(requestQueue);
          }

          //If a queued request was found, switch and process it here
          if (req != null)
          {
            switch (req.RequestType)
            {
              case SerialRequestType.Connect:
                {
                  ConnectToStarter(req.ConnectReq);
                  break;
                }
              case SerialRequestType.Disconnect:
                {
                  DisconnectFromStarter(req.Address);
                  break;
                }
              case SerialRequestType.Command:
                {
                  SendStarterCommand(req.CommandReq);
                  break;
                }
              case SerialRequestType.WriteParameters:
                {
                  WriteParameters(req.ParamSet, req.Address);
                  break;
                }
              case SerialRequestType.ReadParameters:
                {
                  ReadParameters(req.ParamSet, req.Address);
                  break;
                }
              case SerialRequestType.NetSearch:
                {
                  SearchNetwork();
                  break;
                }
              case SerialRequestType.WriteSingleParameter:
                {
                  WriteSingleParameter(req.ParamValue, req.ParamIndex, req.Address, req.ParamName);
                  break;
                }
            }
          }
          else
          {
            //Otherwise poll for live data on existing starters
            liveDataCntr++;

            //If this is a dialog with live data check for an active starter class
            //if there is one then get the live data for it.
            if (liveDataCntr >= MAX_MESSAGE_RETRIES && activeStarter != null)
            {
              // A 2 second wait, so a UI thread holding the lock cannot stall the worker for long;
              // on timeout this pass is skipped.
              if (Monitor.TryEnter(activeStarterLock, 2000))
              {
                NetStarter theStarter = activeStarter;
                if (theStarter != null)
                {
                  ReadLiveData(theStarter, false);
                  liveDataCntr = 0;
                }
                Monitor.Exit(activeStarterLock);
              }
            }
            else
            {
              //Otherwise ignore the active starter and update all
              if (netStarters.Count > 0)
              {
                //ensure value is valid
                if (netStarterIndex > netStarters.Count)
                {
                  netStarterIndex = netStarters.Count - 1;
                }

                //check that a starter is active and increment the index counter so
                //the active starter IS NOT polled
                if (Monitor.TryEnter(activeStarterLock, 2000))
                {
                  if (activeStarter != null)
                  {
                    int index = netStarterIndex;
                    if (netStarters.Count >= (index + 1))
                    {
                      if (netStarters[index] == activeStarter)
                      {
                        if (netStarters.Count > 1)
                        {
                          int temp = netStarterIndex;
                          if (temp < netStarters.Count - 1)
                          {
                            netStarterIndex = temp + 1;
                          }
                          else
                          {
                            netStarterIndex = 0;
                          }
                        }
                      }
                    }
                  }
                  //Release locked object
                  Monitor.Exit(activeStarterLock);
                }

                //Poll a starter for live data
                int localIndex = netStarterIndex;
                if (netStarters.Count >= (localIndex + 1))
                {
                  // The true argument marks this as a round-robin read, unlike the false used for
                  // the active starter.
                  ReadLiveData(netStarters[localIndex], true);
                }

                //Increment the network starter index again to move to next starter
                int localIndex2 = netStarterIndex;
                // Wraps to 0 after the last starter; for example, with 3 starters the order is 0,
                // 1, 2, 0.
                if (localIndex2 < (netStarters.Count - 1))
                {
                  netStarterIndex = localIndex2 + 1;
                }
                else
                {
                  netStarterIndex = 0;
                }
              }
            }
          }
        } 
        Thread.Sleep(100);
      }
    }


    /// <summary>
    /// Calls relevant StateChangeEvent information if there is no response from the starter to 
    /// let app know the starter is offline, then clears the local netstarters list
    /// </summary>
    private void OnNetworkOffline()
    {
      StarterStateChangeEventArgs args = new StarterStateChangeEventArgs();
      // The same args object is reused for every starter, so a handler that keeps the reference
      // will see only the last address.
      foreach (NetStarter starter in netStarters)
      {
        args.Address = starter.Address;
        args.State = StarterStatus.OFFLINE;
        args.ModelNumberAvailable = starter.ModelNumAvailable;
        raise_StateChangeEvent(this, args);
      }
      // The list is cleared only after all events are raised, so handlers can still look starters
      // up while they run.
      netStarters = new List<NetStarter>();
    }

    /// <summary>
    /// Calls relevant StateChangeEvent information if there is no response from the starter to 
    /// let app know the starter is offline
    /// (NOTE: the local netstarters list are not updated here so any changed flags are not saved)
    /// </summary>
    private void OnStarterOffline(int starterAddress)
    {
      // The state change is raised even if no starter has this address; ModelNumberAvailable then
      // keeps its default.
      StarterStateChangeEventArgs scArgs = new StarterStateChangeEventArgs();
      //NB This function does not remove the specific starter from netStarters (!). 
      //It does call the loop to find the right starter though ...
      foreach (NetStarter starter in netStarters)
      {
        if (starter.Address == starterAddress)
        {
          string message = "Starter offline";

          NetworkStatusEventArgs offlineArgs = new NetworkStatusEventArgs(CommsMode.Error, CommsErrorType.STARTER_ERROR, CommsErrorOutput.COMPORT);
          offlineArgs.ErrorMessage = message;
          raise_NetworkStatusEvent(this, offlineArgs);
          scArgs.ModelNumberAvailable = starter.ModelNumAvailable;
        }
      }
      scArgs.Address = starterAddress;
      scArgs.State = StarterStatus.OFFLINE;
      raise_StateChangeEvent(this, scArgs);
    }

    /// <summary>
    /// Called when there is no response from the starter, used to update the state of the starter
    /// </summary>
    /// <param name="starter"></param>
    private void OnNoStarterResponse(NetStarter starter, string errorMessage)
    {
      // The starter stays in netStarters as OFFLINE, so it is still in the round robin and can
      // come back on a later read.
      starter.StarterState = StarterStatus.OFFLINE;
      OnStarterOffline(starter.Address);
    }


    /// <summary>
    /// Disconnects a starter from the local list of connected starters
    /// </summary>
    /// <param name="starterAddress"></param>
    private void DisconnectFromStarter(int starterAddress)
    {
      try
      {
        NetStarter starterToDisconnect = null;
        foreach (NetStarter starter in netStarters)
        {
          if (starter.Address == starterAddress)
          {
            starterToDisconnect = starter;
          }
        }

        if (starterToDisconnect != null)
        {
          // Removal and clearing activeStarter happen under one lock so the worker never reads a
          // starter that has just been removed as the active one.
          Monitor.Enter(activeStarterLock);
          netStarters = netStarters.FindAll(s => s != starterToDisconnect);
          if (starterToDisconnect == activeStarter)
          {
            activeStarter = null;
          }
          Monitor.Exit(activeStarterLock);

          //Now update the app
          OnStarterOffline(starterAddress);
        }
      }
      catch (Exception error)
      {
        // This runs on the worker thread, so the message box blocks the loop until it is closed.
        MessageBox.Show(error.Message);
      }
    }

    /// <summary>
    /// Sends a StateChangeEvent back to the application to indicate a state change
    /// occured to one or more starters connected to the network.
    /// </summary>
    /// <param name="address">the address that the state change event occured on</param>
    /// <param name="state">the starter state for the address</param>
    private void FireStateChangeEvent(int address, StarterStatus state, int tripCode, [MarshalAs(UnmanagedType.U1)] bool modelNumAvailable)
    {
      StarterStateChangeEventArgs scArgs = new StarterStateChangeEventArgs();
      scArgs.Address = address;
      scArgs.State = state;
      scArgs.TripCode = tripCode;
      scArgs.ModelNumberAvailable = modelNumAvailable;
      raise_StateChangeEvent(this, scArgs);
    }

    /// <summary>
    /// Takes a passed request string in and wraps it round with ASCII control chars
    /// which are needed for all comms to the starter and the comms is calculated
    /// </summary>
    /// <param name="txBuf">the buffer to poput the message into for sending</param>
    /// <param name="request">the command to send</param>
    private unsafe void BuildRequestMessage(Byte* txBuf, string request)
    {
      *txBuf = AsciiCommand.STX;
      *(txBuf + 1) = (Byte)request[0];
      *(txBuf + 2) = (Byte)request[1];
      *(txBuf + 3) = (Byte)request[2];
      CalcLRC(txBuf, 4);
      *(txBuf + 6) = AsciiCommand.ETX;
    }

    /// <summary>
    /// Converts the raw starter status into a winmaster enum state
    /// </summary>
    /// <param name="asciiState"></param>
    /// <returns></returns>
    private StarterStatus ASCIIStateToWinMasterState(int asciiState)
    {
      // Any code outside 1 to 9, including 0, maps to OFFLINE.
      switch (asciiState)
      {
        case 1:
          return StarterStatus.STARTING;
        case 2:
          return StarterStatus.RUNNING_LIMITED;
        case 3:
          return StarterStatus.RUNNING_FULL;
        case 4:
          return StarterStatus.UP_TO_SPEED;
        case 5:
          return StarterStatus.RUNNING_KICK;
        case 6:
          return StarterStatus.DCINJECTING;
        case 7:
          return StarterStatus.TRIPPED;
        case 8:
          return StarterStatus.STOPPING;
        case 9:
          return StarterStatus.RESETTING;
        default:
          return StarterStatus.OFFLINE;
      }
    }

    /// <summary>
    /// Attempt to read a response from the starter
    /// </summary>
    /// <param name="readBuffer">Buffer to read message recieved</param>
    /// <param name="readLength">Length of message to read</param>
    /// <param name="responseHeader">expected response header - note the whole message is not calculated</param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool ReadResult(Byte* readBuffer, int readLength, int responseHeader)
    {
      bool retVal = false;
      // mComPort must already exist, so this can only be reached after SetMode has created it.
      if (mComPort.Read(readBuffer, readLength))
      {
        if (logNetworkTraffic)
        {
          string logmsg = "";
          for (int counter = 0; counter < readLength; counter++)
          {
            logmsg += "[" + readBuffer[counter] + "] ";
          }
          string message = this.getMessageDelegate("log_received_message");
          message = message.Replace("[mm]", logmsg);
          logMessageDelegate(message);
        }
        // A one-byte reply is an acknowledgement that carries no LRC; any other byte is logged as
        // an error code.
        if (readLength == 1)
        {
          if (*readBuffer == responseHeader)
          {
            retVal = true;
          }
          else
          {
            string message = this.getMessageDelegate("log_invalid_response");
            switch (*readBuffer)
            {
              case AsciiCommand.NAK:
                message += "Invalid LRC (NAK)";
                break;
              case 7:
                message += "Invalid command or parameter out of range (ERR)";
                break;
              default:
                message += "Unknown code (" + *readBuffer + ")";
                break;
            }
            logMessageDelegate(message);
          }
        }
        else
        {
          // A longer reply must start with the expected header and end with ETX. The two bytes
          // before ETX are the LRC, so readLength - 3 bytes are summed, header included.
          if ((*readBuffer == responseHeader) && (*(readBuffer + readLength - 1) == AsciiCommand.ETX))
          {
            if (CheckLRC(readBuffer, readLength - 3))
            {
              if (*readBuffer == responseHeader)
              {
                retVal = true;
              }
              else
              {
                logMessageDelegate("Invalid response header - " + *readBuffer);
              }
            }
            else
            {
              logMessageDelegate("LRC Fail");
            }
          }
          else
          {
            logMessageDelegate("Frame header error. Code = " + *readBuffer);
          }
        }
      }
      return (retVal);
    }

    /// <summary>
    /// Multiple tries at sending and recieivng a parameter module value for a single parameter
    /// </summary>
    /// <param name="txBuf">Message to send for parameter</param>
    /// <param name="txLen">Length of the message to send</param>
    /// <param name="rxBuf">Received </param>
    /// <param name="rxLen"></param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool ReadSerialParameter(Byte* txBuf, int txLen, Byte* rxBuf, int rxLen)
    {
      int count;
      string message;
      bool retVal = false;
      // Makes only one send and one read, with no retry, and does not check the response header.
      if (WriteMessage(txBuf, txLen) && mComPort.Read(rxBuf, rxLen))
      {
        if (logNetworkTraffic)
        {
          string logmsg = "";
          for (count = 0; count < rxLen; count++)
          {
            logmsg += "[" + rxBuf[count] + "] ";
          }
          message = this.getMessageDelegate("log_received_message");
          message = message.Replace("[mm]", logmsg);
          logMessageDelegate(message);
        }
        // Only the checksum is verified, over every byte except the trailing two LRC characters
        // and ETX.
        if (CheckLRC(rxBuf, rxLen - 3))
        {
          retVal = true;
        }
      }
      return (retVal);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool WriteMessage(Byte* data, int dataLength)
    {
      bool logComplete = true;
      bool msgSent = false;
      // Up to 9 attempts (counter 0 to 8), 10 ms apart, so a port that keeps failing adds roughly
      // 90 ms before giving up.
      for (int counter = 0; counter <= 8; counter++)
      {
        if (mComPort.Write(data, dataLength))
        {
          msgSent = true;
          break;
        }
        else
        {
          Thread.Sleep(10);
        }
      }
      // Only messages that were actually sent are logged.
      if (logNetworkTraffic == logComplete && msgSent)
      {
        string message = null;
        for (int counter = 0; counter < dataLength; counter++)
        {
          message += "[" + data[counter] + "] ";
        }
        string logMessage = this.getMessageDelegate("log_sent_message");
        logMessage = logMessage.Replace("[mm]", message);
        logMessageDelegate(logMessage);
      }

      return (msgSent);
    }

    /// <summary>
    /// Sends a message to the starter and checks for a response
    /// </summary>
    /// <param name="txBuf">Transmit buffer, the command to be send</param>
    /// <param name="txLen">Length of the message to be send</param>
    /// <param name="rxBuf">a buffer to store the data in</param>
    /// <param name="rxLen">The amount of data to try and read</param>
    /// <param name="resonseHeader">The header to be expected from the starter</param>
    /// <returns>Whether the command was successfully sent and the correct response was received</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool TrySendReceive(Byte* txBuf, int txLen, Byte* rxBuf, int rxLen, int resonseHeader)
    {
      bool retVal = false;

      if (WriteMessage(txBuf, txLen))
      {
        retVal = ReadResult(rxBuf, rxLen, resonseHeader);
      }
      return (retVal);
    }

    /// <summary>
    /// Checks the LRC is correct by summing the direct response win the calculated response
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="bufferPos"></param>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool CheckLRC(Byte* buffer, int bufferPos)
    {
      int count;
      uint Bte1 = 0, Bte2 = 0, Last = 0;

      string lrcCalc;
      uint lrcVal;
      bool retVal = true;

      Last = 0;
      //Read LRC from the buffer
      string lrcRec = ((char)(*(buffer + bufferPos))).ToString() + ((char)(*(buffer + bufferPos + 1))).ToString();

      // Even and odd bytes are summed in two running totals. If the length is odd, the loop stops
      // one short and the leftover byte is added as Last. With bufferPos 5 the loop covers bytes 0
      // to 3 and byte 4 becomes Last.
      for (count = 0; count < bufferPos - 1; count += 2)
      {
        Bte1 += *(buffer + count);
        Bte2 += *(buffer + count + 1);
      }

      if (count < bufferPos)
      {
        Last = *(buffer + count);
      }

      //Calc and make sure its 1 byte with Bitwise AND
      lrcVal = (0x100 - ((Bte2 + Bte1 + Last) & 0xFF)) & 0xFF;
      lrcCalc = lrcVal.ToString("X2");

      if (lrcRec != lrcCalc)
      {
        logMessageDelegate("LRC fail"); logMessageDelegate(lrcRec); logMessageDelegate(lrcCalc);
        retVal = false;
      }
      return retVal;
    }

    /// <summary>
    /// Calculates and writes the LRC at the end of a buffer, reads the pairs and calcualtes
    /// based on the standard LRC method - Summing all bytes
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="numBytes"></param>
    private unsafe void CalcLRC(Byte* buffer, int numBytes)
    {
      int count;
      uint Bte1 = 0, Bte2 = 0, Last = 0;

      string lrc;
      uint lrcVal;

      Last = 0;

      // Same pairing as CheckLRC, so a frame built here passes the same check. For 4 bytes the
      // loop covers 0 to 3 and Last stays 0.
      for (count = 0; count < numBytes - 1; count += 2)
      {
        Bte1 += *(buffer + count);
        Bte2 += *(buffer + count + 1);
      }

      if (count < numBytes)
      {
        Last = *(buffer + count);
      }

      lrcVal = (0x100 - ((Bte2 + Bte1 + Last) & 0xFF)) & 0xFF;
      // "X2" gives uppercase hex, which is the form CheckLRC expects from the starter.
      lrc = lrcVal.ToString("X2");

      *(buffer + numBytes + 0) = (Byte)lrc[0];
      *(buffer + numBytes + 1) = (Byte)lrc[1];
    }

    #region 6 wire parsing

    /// <summary>
    /// This has a side effect: it replaces sixWireFlcParameters, which becomes a new list when the
    /// starter has six-wire enabled and null otherwise. Callers rely on null to mean no six-wire
    /// parsing.
    /// </summary>
    private List<ParameterRecord> GetParameterRecordList(ParameterSet paramSet, int address)
    {
      //Retrieve the 6 wire setting from the correct starter based on address
      bool sixWireEnabled = false;
      List<NetStarter> netStarterList = netStarters;
      // An address with no matching starter is treated as six-wire disabled.
      if (netStarterList != null)
        foreach (NetStarter starter in netStarterList)
          if (starter.Address == address)
            sixWireEnabled = starter.SixWireEnabled;

      //Add params to FLC collection if 6 wire flag has been set
      if (sixWireEnabled)
      {
        //Initialise collection of parameter objects
        sixWireFlcParameters = new List<ParameterRecord>();
      }
      else
      {
        //else write null to the collection this will be used to indicate we shouldnt parse
        //the parameters
        sixWireFlcParameters = null;
      }

      //Extract parameter records from the parameter sets by unpacking the parameter groups into the 
      //parameter list 
      List<ParameterRecord> parameterRecordList = new List<ParameterRecord>();

      ParamGroupRecord[] paramGroups = paramSet.ParameterGroups;
      for (int paramGroupIndex = 0; paramGroupIndex < paramGroups.Length; paramGroupIndex++)
      {
        ParamGroupRecord paramGroup = paramGroups[paramGroupIndex];

        for (int paramIndex = 0; paramIndex < paramGroup.ParameterList.Length; paramIndex++)
        {
          ParameterRecord param = paramGroup.ParameterList[paramIndex];

          bool sixWire = false;
          if (paramGroup.ContainsFLC)
          {
            foreach (int flcIndex in paramGroup.FLCIndexList)
            {
              // FLCIndexList holds positions within this group's ParameterList, not global
              // parameter indexes.
              if (flcIndex == paramIndex)
              {
                sixWire = true;
              }
            }
          }

          //Add group parameter collections to the main 6 wire FLC collection if sixwire is enabled
          if (sixWireEnabled && sixWire)
          {
            sixWireFlcParameters.Add(param);
          }

          // Every parameter is returned whether or not it is an FLC one; the FLC ones are also
          // collected separately.
          parameterRecordList.Add(param);
        }
      }
      return parameterRecordList;
    }
    #endregion


    /// <summary>
    /// Function that calls the comm error delegate that is present within this file
    /// </summary>
    private void OnCommsError(string message, CommsErrorType error, CommsErrorOutput errorOutput, [MarshalAs(UnmanagedType.U1)] bool goOffline)
    {
      CommsMode errorState = CommsMode.Error;
      // goOffline reports Offline instead of Error, clears all starters and shuts down the port
      // and worker.
      if (goOffline)
      {
        errorState = CommsMode.Offline;
      }
      NetworkStatusEventArgs netter = new NetworkStatusEventArgs(errorState, error, errorOutput);
      netter.ErrorMessage = message;
      raise_NetworkStatusEvent(this, netter);
      if (goOffline)
      {
        OnNetworkOffline();
        Shutdown();
      }
    }
    #region -= variables =-

    static string protocolName = "AP ASCII";
    /// <summary>
    /// Also used as the number of idle passes between reads of the active starter.
    /// </summary>
    static int MAX_MESSAGE_RETRIES = 5;

    // Event handlers
    LiveDataHandler liveDataHandler;
    StateChangeHandler stateChangeHandler;
    NetSearchHandler netSearchHandler;
    ParameterDownloadHandler paramDownloadHandler;
    ParameterUploadHandler paramUploadHandler;
    SingleParameterUploadHandler singleParamUploadHandler;
    SingleParameterDownloadHandler singleParamDownloadHandler;
    NetworkStatusHandler networkStatusHandler;
    RegisterDataHandler registerDataHandler;
    ReadTextHandler readTextHandler;

    // Serial
    ManagedComPort mComPort;             //Used to access the standard USB2Serial class written
    string portName;                        //Serial Port Name
    int baudRate;                           //Serial BaudRate
    int parity;
    int stopBits;
    /// <summary>
    /// Guards activeStarter; it is always taken with Monitor, mostly with a timeout.
    /// </summary>
    object activeStarterLock;               //thread synch object for activeStarter object
    Thread serialThread;                    //Used for the comms thread that operates when in online mode
    bool netSearchActive;                   //Used to determine whether net search is active
    bool paramUploadActive;                 //Used to determine whether param upload is active
    bool paramDownloadActive;               //use to determine whether param download is active
    bool ignoreParamRevision;               //Used to determine whether to ignore parameter revision in param upload
    bool logNetworkTraffic;                 //Used to determine whether to log the medium level (send and receive) comms to the log file

    LogMessageDelegate logMessageDelegate;       //the logging function delegate
    GetMessageDelegate getMessageDelegate;       //the string retrieval function delegate

    CommsMode commsMode;
    NetStarter activeStarter;
    List<NetStarter> netStarters;
    Queue requestQueue;
    int liveDataCntr;
    /// <summary>
    /// Round-robin position in netStarters. It may point past the end after removals and is
    /// corrected by the worker loop.
    /// </summary>
    int netStarterIndex;

    List<ParameterRecord> sixWireFlcParameters;
    #endregion
  }
}
