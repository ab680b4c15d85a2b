/*
 * Drives a Modbus RTU link to a set of starters over one serial port, implementing IComms. Most
 * public calls run on the caller's thread and only wrap the work in a SerialRequest, which they
 * enqueue while holding a lock on requestQueue. A single background thread, SerialWorker, wakes
 * every 100 ms and takes one request at a time. It connects, disconnects, sends commands, reads
 * and writes parameters and searches, and when the queue is idle it polls live data from the
 * active starter. Frames are built in raw byte buffers with a CRC appended and are sent with
 * retries; replies are checked for address, function code and CRC. Initialise must run first, and
 * SetMode(CommsOnline) must open the port before the worker does any work; results go back to
 * listeners through the events raised here.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using WMComms.ZenleDorAsciiProtocol;
using WMDatabase;
using System.Text;

namespace WMComms.ModbusProtocol
{
    internal partial class Modbus : IComms
    {
        /// <summary>
        /// Byte positions of the first data word in a read-registers reply. The reply carries
        /// address, function code and byte count at positions 0 to 2, so the high byte sits at 3
        /// and the low byte at 4.
        /// </summary>
        public static int MODBUS_DATA_OFFSET_LOW = 4;
        public static int MODBUS_DATA_OFFSET_HIGH = 3;
        public static int MAX_MESSAGE_RETRIES = 5;
        private static string protocolName = "Modbus";

        /// <summary>
        /// Sets up nothing. Every working field is created by Initialise, which must be called
        /// before any other member.
        /// </summary>
        internal Modbus()
        {
        }

        public static string ProtocolName
        {
            get
            {
                return protocolName;
            }
        }

        /// <summary>
        /// Resets all shared state to an offline, empty start. Without this call requestQueue and
        /// activeStarterLock stay null, so the first enqueue or SetActiveStarter would throw from
        /// Monitor. Calling it again while the worker runs replaces the queue and starter list
        /// under it, so any pending requests are dropped.
        /// </summary>
        public virtual void Initialise()
        {
            commsMode = CommsMode.CommsOffline;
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
            mLoading = false;
            mConnect = false;
            mErrorCode = 0;
            paramVersion = "";
            mParamList = new List<int>();
            ProductCode_Global = 0;
        }

        /// <summary>
        /// Switches the link on or off. Going online acts only when the mode actually changes, and
        /// it does not start the worker; StartNetSearch or PollStarter do that. Going offline runs
        /// even when already offline, and it ends with every known starter reported offline and the
        /// list emptied.
        /// </summary>
        public virtual bool SetMode(CommsMode mode)
        {
            string msg;
            Thread sThread;
            ManagedComPort cPort;
            NetworkStatusEventArgs e;
            NetworkStatusEventArgs e1;
            switch (mode)
            {
                case CommsMode.CommsOnline:
                    {
                        // A second online request while already online does nothing, so the port
                        // is not reopened.
                        if (this.commsMode != mode)
                        {
                            // The port object and its timeout callback are created once and reused
                            // across later online and offline cycles.
                            if (mComPort == null)
                            {
                                mComPort = new ManagedComPort();
                                ManagedComPort.PortTimeoutDelegate del = new ManagedComPort.PortTimeoutDelegate(OnComPortTimeout);
                                mComPort.BindPortTimeoutDelegate(del);
                            }

                            // Port name, baud rate, parity and stop bits come from earlier
                            // SetComPort, SetBaudRate and SetNetworkParity calls. If those never
                            // ran, the field defaults are passed.
                            if (mComPort.OpenPort(portName, baudRate, parity, stopBits))
                            {
                                // The worker serves requests only after commsMode is set two lines
                                // below, so a handler that enqueues work during this event has it
                                // picked up on a later cycle.
                                e1 = new NetworkStatusEventArgs(CommsMode.CommsOnline);
                                raise_NetworkStatusEvent(this, e1);
                                this.commsMode = CommsMode.CommsOnline;
                            }
                            else
                            {
                                // Failure is reported as an alert built from localized text, with
                                // the [comx] placeholder replaced by the port name.
                                // getMessageDelegate must already be registered, otherwise
                                // invoking it throws.
                                e1 = new NetworkStatusEventArgs(CommsMode.CommsError, CommsErrorType.Rfl0001, CommsErrorOutput.AlertBox);
                                msg = getMessageDelegate("log_com_port_message");
                                msg = msg.Replace("[comx]", portName);
                                e1.ErrorMessage = msg;
                                raise_NetworkStatusEvent(this, e1);
                                this.commsMode = CommsMode.CommsOffline;
                            }
                        }
                        break;
                    }

                case CommsMode.CommsOffline:
                    {
                        // Setting the mode first stops the worker from taking new requests on its
                        // next cycle, since it only does serial work while online.
                        this.commsMode = CommsMode.CommsOffline;
                        // Give the thread plenty of time to release the port before trying to close
                        Thread.Sleep(200);

                        // The field is read once into a local, so the null check and the call use
                        // the same reference even if another thread replaces the field.
                        cPort = mComPort;
                        if (cPort != null)
                        {
                            cPort.ClosePort();
                        }

                        sThread = serialThread;
                        if (sThread != null)
                        {
                            // The field is cleared so that StartNetSearch, PollStarter or
                            // CheckSerialThread create a fresh worker on their next call.
                            sThread.Abort();
                            this.serialThread = null;
                        }

                        // Listeners get the offline status first, then one Offline state change
                        // per known starter from OnNetworkOffline.
                        e = new NetworkStatusEventArgs(CommsMode.CommsOffline);
                        raise_NetworkStatusEvent(this, e);
                        OnNetworkOffline();
                        break;
                    }
            }

            return false;
        }

        public virtual void SetProductList(ProductRecord[] productList)
        {
        }
        public virtual string[] GetComPorts()
        {
            // Not supported by Modbus as com ports are an
            // all or nothing item
            return null;
        }

        /// <summary>
        /// Lists the three rates offered for this link. A new array is built on each call, so a
        /// caller may change it without affecting later calls.
        /// </summary>
        public virtual int[] GetBaudRates()
        {
            int[] baudRates = new int[3];

            baudRates[0] = 9600;
            baudRates[1] = 19200;
            baudRates[2] = 38400;

            return baudRates;
        }

        public virtual bool SetBaudRate(int baudRate)
        {
            // No range check is made. Any value is stored and is only used when SetMode next opens
            // the port.
            this.baudRate = baudRate;
            return true;
        }

        public virtual bool SetComPort(string portName)
        {
            // Store this here so it can be used to open the port
            this.portName = portName;

            return true;
        }

        /// <summary>
        /// Stores numeric parity and stop-bit codes that are handed to OpenPort on the next online
        /// switch; a port that is already open is not changed. ParityOFF pairs parity 0 with
        /// stop-bit code 2, while EVEN, ODD and MARK all use stop-bit code 0, and MARK shares
        /// parity code 0 with OFF. A setting outside these four cases leaves both fields as they
        /// were.
        /// </summary>
        public virtual bool SetNetworkParity(ParitySetting setting)
        {
            switch (setting)
            {
                case ParitySetting.ParityOFF:
                    parity = 0;
                    stopBits = 2;
                    break;
                case ParitySetting.ParityEVEN:
                    parity = 2;
                    stopBits = 0;
                    break;
                case ParitySetting.ParityODD:
                    parity = 1;
                    stopBits = 0;
                    break;
                case ParitySetting.ParityMARK:
                    parity = 0;
                    stopBits = 0;
                    break;
            }
            return true;
        }

        public virtual string[] GetProtocols()
        {
            // Not supported as there is only one protocol
            return null;
        }

        public virtual bool SetProtocol(string ProtocolName)
        {
            // Only one supported
            return true;
        }

        public virtual void EnableComms()
        {
        }

        /// <summary>
        /// Closes the port without touching commsMode. If the mode is still online and the worker
        /// is running, its next cycle finds the port closed, reports it, marks every starter
        /// offline and calls Shutdown.
        /// </summary>
        public virtual void DisableComms()
        {
            ManagedComPort cPort = mComPort;
            if (cPort != null)
            {
                cPort.ClosePort();
            }
        }

        public virtual void SetCommsRetryCounter(int retryCount)
        {
            // Parameter retained for interface compatibility as this
            // is not used for Modbus RTU as there is always a response.
        }

        /// <summary>
        /// Makes the starter with this address the one the worker polls for live data. The lock
        /// wait is capped at 6000 ms, and if the lock cannot be taken in time the choice silently
        /// stays unchanged. An address not in netStarters leaves activeStarter as it was, and if
        /// several entries share the address the last one wins.
        /// </summary>
        public virtual void SetActiveStarter(int Address)
        {
            foreach (NetStarter starter in netStarters)
            {
                if (starter.Address == Address)
                {
                    if (Monitor.TryEnter(activeStarterLock, 6000))
                    {

                        activeStarter = starter;
                        Monitor.Exit(activeStarterLock);
                    }
                }
            }
        }

        /// <summary>
        /// Stops idle live-data polling. The same 6000 ms lock wait applies, and on a timeout the
        /// starter stays active.
        /// </summary>
        public virtual void ClearActiveStarter()
        {
            if (Monitor.TryEnter(activeStarterLock, 6000))
            {
                activeStarter = null;
                Monitor.Exit(activeStarterLock);
            }
        }

        /// <summary>
        /// Maps the command to a numeric code and queues it for the worker rather than sending it
        /// at once: Reset 1, Stop 2, Start 3, Override 4, anything else 5. The worker sends it on a
        /// later cycle through SendStarterCommand. Nothing here checks that the address is known or
        /// that the link is online.
        /// </summary>
        public virtual void SendCommand(StarterCommand command, int Address)
        {
            int modbusPart;
            switch (command)
            {
                case StarterCommand.ResetStarter:
                    {
                        modbusPart = 1;
                        break;
                    }

                case StarterCommand.StopStarter:
                    {
                        modbusPart = 2;
                        break;
                    }

                case StarterCommand.StartStarter:
                    {
                        modbusPart = 3;
                        break;
                    }

                case StarterCommand.OverrideStarter:
                    {
                        modbusPart = 4;
                        break;
                    }

                default:
                    {
                        modbusPart = 5;
                        break;
                    }
            }

            // The queue is a non-generic Queue. Every producer and the worker lock on the queue
            // object itself so that an enqueue and a dequeue never interleave.
            var req = new SerialRequest(new CommandRequest(modbusPart, Address));
            Monitor.Enter(requestQueue);
            requestQueue.Enqueue(req);
            Monitor.Exit(requestQueue);
        }

        /// <summary>
        /// Queues the command once per address, and only for starters that are known and neither
        /// Offline nor about to start configuration. Unknown addresses are skipped. An address
        /// listed twice, or one that matches two starters, is queued twice.
        /// </summary>
        public virtual void SendGroupCommand(StarterCommand Command, List<int> Addresses)
        {
            foreach (int addr in Addresses)
            {
                foreach (NetStarter starter in netStarters)
                {
                    if (starter.Address == addr && starter.StarterState != StarterStatus.Offline && starter.StarterState != StarterStatus.ConfigurationAboutToStart)
                    {
                        SendCommand(Command, addr);
                    }
                }
            }
        }

        /// <summary>
        /// Reading the starter's parameters into psTemplate is queued for the worker.
        /// CancelParamDownload can clear the flag set here while the request waits or runs.
        /// </summary>
        public virtual void DownloadParameters(ParameterSet psTemplate, int StarterAddress, bool checkParamLimits)
        {
            var request = new SerialRequest(SerialRequestType.ReadParameters, psTemplate, StarterAddress);

            paramDownloadActive = true;
            Monitor.Enter(requestQueue);
            requestQueue.Enqueue(request);
            Monitor.Exit(requestQueue);
        }

        public virtual void CancelParamDownload()
        {
            paramDownloadActive = false;
        }

        /// <summary>
        /// Writing the set to the starter is queued for the worker. There it reaches
        /// WriteParameters, which clears paramUploadActive and raises ParameterUploadEvent when it
        /// finishes.
        /// </summary>
        public virtual void UploadParameters(ParameterSet ps, int StarterAddress)
        {
            var request = new SerialRequest(SerialRequestType.WriteParameters, ps, StarterAddress);

            paramUploadActive = true;
            Monitor.Enter(requestQueue);
            requestQueue.Enqueue(request);
            Monitor.Exit(requestQueue);
        }

        /// <summary>
        /// Queues one parameter write. Unlike the full upload, this sets no activity flag.
        /// </summary>
        public virtual void UploadParameter(int parameterIndex, int parameterValue, string parameterName, int starterAddress)
        {
            var request = new SerialRequest(SerialRequestType.WriteSingleParameter, parameterIndex, parameterValue, parameterName, starterAddress);

            Monitor.Enter(requestQueue);
            requestQueue.Enqueue(request);
            Monitor.Exit(requestQueue);
        }
      
        public virtual void DownloadParameter(int parameterIndex, int starterAddress, string parameterName)
        {
        }

        public virtual void ReadRegisters(int starterAddress, int startingRegister, int registerCount)
        {
        }

        public virtual void ReadText(int starterAddress, int primaryAddressPntr, int supplementaryIndex, int startingRegister, int secondaryAddressPntr, Encoding encoding)
        {
        }

        public virtual void CancelParamUpload()
        {
            paramUploadActive = false;
        }

        /// <summary>
        /// Starts the worker if none exists, then queues a network search. The worker only
        /// processes the search once the mode is online, so a call made before SetMode(CommsOnline)
        /// leaves the request waiting in the queue.
        /// </summary>
        public virtual void StartNetSearch()
        {
            if (serialThread == null)
            {
                var sThread = new Thread(SerialWorker);
                serialThread = sThread;
                sThread.Start();
            }

            netSearchActive = true;
            var request = new SerialRequest(SerialRequestType.NetSearch);
            Monitor.Enter(requestQueue);
            requestQueue.Enqueue(request);
            Monitor.Exit(requestQueue);
        }

        /// <summary>
        /// Only clears the flag. A search request that is already queued or running is not removed
        /// here.
        /// </summary>
        public virtual void CancelNetSearch()
        {
            netSearchActive = false;
        }

        /// <summary>
        /// Requests a connection to one starter unless its address is already in netStarters. The
        /// model index and product code are copied into Module1's static fields before queuing. The
        /// request is also kept in connectReq, so the worker can reuse it to reconnect when the
        /// active starter goes offline.
        /// </summary>
        public virtual void PollStarter(NetStarterInfo netStarterInfo)
        {

            bool addStarter = true;

            if (serialThread == null)
            {
                var sThread = new Thread(SerialWorker);
                serialThread = sThread;
                sThread.Start();
            }

            foreach (var net in netStarters)
            {
                if (net.Address == netStarterInfo.Address)
                {
                    addStarter = false;
                }
            }

            if (addStarter)
            {
                Module1.ModelIndexWM_var = netStarterInfo.ModelIndex;
                Module1.ProductTypeCodeWM_var = netStarterInfo.ProductCode;

                var conReq = new ConnectRequest(netStarterInfo.Address, netStarterInfo.ProductCode, netStarterInfo.ModelIndex, netStarterInfo.ParamSet, netStarterInfo.OverrideDetectedParamRev, netStarterInfo.SixWireConnection);
                // Only the latest request is kept, so a reconnect always targets the last starter
                // passed to this method.
                connectReq = conReq;
                var request = new SerialRequest(conReq);
                Monitor.Enter(requestQueue);
                requestQueue.Enqueue(request);
                Monitor.Exit(requestQueue);
            }
        }

        /// <summary>
        /// The worker does the removal in DisconnectFromStarter. That method reports the address
        /// offline even when the address was not in the list.
        /// </summary>
        public virtual void RemoveNetStarter(int address)
        {
            var request = new SerialRequest(SerialRequestType.Disconnect, address);
            Monitor.Enter(requestQueue);
            requestQueue.Enqueue(request);
            Monitor.Exit(requestQueue);
        }
        /// <summary>
        /// Changes the flag on every known starter with this address; unknown addresses are
        /// ignored. GetParameterRecordList reads the flag on the next parameter write to decide
        /// whether to collect FLC parameters separately.
        /// </summary>
        public virtual void UpdateSixWireFlag(int address, bool sixWireEnabled)
        {
            var list = netStarters;
            if (list != null)
            {
                foreach (var item in list)
                {
                    if (item.Address == address)
                    {
                        item.SixWireEnabled = sixWireEnabled;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true if any known starter with this address is in a state other than Offline. An
        /// unknown address gives false.
        /// </summary>
        public virtual bool IsStarterOnline(int address)
        {
            bool result = false;
            foreach (var net in netStarters)
            {
                if (net.Address == address && net.StarterState != StarterStatus.Offline)
                {
                    result = true;
                }
            }
            return result;
        }
        public virtual void SimulateTrip(int address, int tripCode)
        {
        }

        /// <summary>
        /// The delegate is called from the worker thread for traffic, CRC and error logging. It is
        /// invoked without a null check, so it must be set before those paths run.
        /// </summary>
        public virtual void RegisterLogMessageDelegate(LogMessageDelegate logCallback)
        {
            logMessageDelegate = logCallback;
        }

        /// <summary>
        /// Supplies localized text by key. For example, the [mm] placeholder in "log_sent_message"
        /// is replaced with the frame bytes. It is also called without a null check.
        /// </summary>
        public virtual void RegisterGetMessageDelegate(GetMessageDelegate logCallback)
        {
            getMessageDelegate = logCallback;
        }

        /// <summary>
        /// Closes the port and aborts the worker without raising any events or emptying the starter
        /// list.
        /// </summary>
        public virtual void Shutdown()
        {
            commsMode = CommsMode.CommsOffline;
            ManagedComPort cPort = mComPort;
            if (cPort != null)
            {
                cPort.ClosePort();
            }

            Thread sThread = serialThread;
            if (sThread != null)
            {
                // When this runs on the worker thread, which happens when it is called from
                // SerialWorker or OnCommsError, it aborts the worker itself, so no code after the
                // Shutdown call on that thread runs.
                sThread.Abort();
            }
        }

        /// <summary>
        /// Each event is raised on whichever thread calls its raise_ helper. For the results of
        /// queued work that is the worker thread, so handlers run there. Every helper below skips
        /// raising when no handler is attached.
        /// </summary>
        public virtual event LiveDataHandler LiveDataEvent;

        protected virtual void raise_LiveDataEvent(object value0, LiveDataEventArgs value1)
        {
            if (LiveDataEvent != null)
            {
                LiveDataEvent(value0, value1);
            }
        }

        public virtual event StateChangeHandler StateChangeEvent;

        protected virtual void raise_StateChangeEvent(object value0, StarterStateChangeEventArgs value1)
        {
            if (StateChangeEvent != null)
            {
                StateChangeEvent(value0, value1);
            }
        }

        public virtual event NetSearchHandler NetSearchEvent;

        protected virtual void raise_NetSearchEvent(object value0, NetSearchEventArgs value1)
        {
            if (NetSearchEvent != null)
            {
                NetSearchEvent(value0, value1);
            }
        }

        public virtual event ParameterDownloadHandler ParameterDownloadEvent;

        protected virtual void raise_ParameterDownloadEvent(object value0, ParamDownloadEventArgs value1)
        {
            if (ParameterDownloadEvent != null)
            {
                ParameterDownloadEvent(value0, value1);
            }
        }

        public virtual event ParameterUploadHandler ParameterUploadEvent;

        protected virtual void raise_ParameterUploadEvent(object value0, ParamUploadEventArgs value1)
        {
            if (ParameterUploadEvent != null)
            {
                ParameterUploadEvent(value0, value1);
            }
        }

        public virtual event SingleParameterUploadHandler SingleParameterUploadEvent;

        protected virtual void raise_SingleParameterUploadEvent(object value0, ParamUploadEventArgs value1)
        {
            if (SingleParameterUploadEvent != null)
            {
                SingleParameterUploadEvent(value0, value1);
            }
        }

        public virtual event SingleParameterDownloadHandler SingleParameterDownloadEvent;

        protected virtual void raise_SingleParameterDownloadEvent(object value0, ParamDownloadEventArgs value1)
        {
            if (SingleParameterDownloadEvent != null)
            {
                SingleParameterDownloadEvent(value0, value1);
            }
        }

        /// <summary>
        /// Carries online, offline and error status. It is raised from SetMode, the worker's port
        /// check, OnStarterOffline and OnCommsError.
        /// </summary>
        public virtual event NetworkStatusHandler NetworkStatusEvent;

        protected virtual void raise_NetworkStatusEvent(object value0, NetworkStatusEventArgs value1)
        {
            if (NetworkStatusEvent != null)
            {
                NetworkStatusEvent(value0, value1);
            }
        }

        public virtual event RegisterDataHandler RegisterDataEvent;

        protected virtual void raise_RegisterDataEvent(object value0, RegisterEventArgs value1)
        {
            if (RegisterDataEvent != null)
            {
                RegisterDataEvent(value0, value1);
            }
        }

        public virtual event ReadTextHandler ReadTextEvent;

        protected virtual void raise_ReadTextEvent(object value0, ReadTextEventArgs value1)
        {
            if (ReadTextEvent != null)
            {
                ReadTextEvent(value0, value1);
            }
        }

        /// <summary>
        /// A write-only switch. When it is true, each sent and received frame is logged as decimal
        /// bytes in brackets; for example, the bytes 1 and 3 appear as "[1] [3] ".
        /// </summary>
        public virtual bool LogNetworkTraffic
        {
            set
            {
                logNetworkTraffic = value;
            }
        }

        /// <summary>
        /// Starts the worker only if no thread is referenced, using the same check as
        /// StartNetSearch and PollStarter.
        /// </summary>
        private void CheckSerialThread()
        {
            if (serialThread == null)
            {
                var sThread = new Thread(SerialWorker);
                serialThread = sThread;
                sThread.Start();
            }
        }

        /// <summary>
        /// This is the only consumer of requestQueue and the only thread that drives the serial
        /// line, so frames never overlap. Every 100 ms it checks the mode and does nothing while
        /// offline. While online it takes one request, or a synthetic None request when the queue
        /// is empty, runs it, and then checks that the port is still open.
        /// </summary>
        private void SerialWorker()
        {
            while (true)
            {
                if (this.commsMode == CommsMode.CommsOnline)
                {
                    SerialRequest req;
                    // An empty queue yields a None request, and that request is what drives idle
                    // live-data polling.
                    if (requestQueue.Count > 0)
                    {
                        Monitor.Enter(requestQueue);
                        req = (SerialRequest)requestQueue.Dequeue();
                        Monitor.Exit(requestQueue);
                    }
                    else
                    {
                        req = new SerialRequest(SerialRequestType.None);
                    }

                    if (req != null)
                    {
                        switch (req.RequestType)
                        {
                            case SerialRequestType.None:
                                {
                                    // Live data is polled on every 15th idle cycle, which is
                                    // roughly every 1.5 s when the 100 ms sleep is the only delay.
                                    // The counter is reset only when an active starter exists and
                                    // no parameter write is in progress. Otherwise it keeps
                                    // climbing, and the poll happens on the first cycle where both
                                    // conditions hold. A local copy of activeStarter is used so
                                    // that a concurrent ClearActiveStarter cannot null it between
                                    // the checks.
                                    liveDataCntr += 1;
                                    if (liveDataCntr >= 15)
                                    {
                                        NetStarter tmpActiveStarter = activeStarter;
                                        if (tmpActiveStarter != null)
                                        {
                                            if (mLoading == false)
                                            {
                                                // An active starter marked Offline triggers a
                                                // reconnect with the last request stored by
                                                // PollStarter instead of a data read.
                                                if (tmpActiveStarter.StarterState == StarterStatus.Offline)
                                                {
                                                    // Lost connection with the starter. Try to reconnect
                                                    ConnectToStarter(connectReq);
                                                }
                                                else
                                                {
                                                    ReadLiveData(tmpActiveStarter, false);
                                                }
                                                liveDataCntr = 0;
                                            }
                                        }
                                    }
                                    break;
                                }

                            case SerialRequestType.Connect:
                                {
                                    // ConnectToStarter runs synchronously here, so later requests
                                    // wait until it returns.
                                    ConnectToStarter(req.ConnectReq);
                                    break;
                                }

                            case SerialRequestType.Disconnect:
                                {
                                    DisconnectFromStarter(req.Address);
                                    break;
                                }

                            case SerialRequestType.SendCommand:
                                {
                                    SendStarterCommand(req.CommandReq);
                                    break;
                                }

                            case SerialRequestType.WriteParameters:
                                {
                                    WriteParameters(req.ParamSet, req.Address);
                                    // Parameter transfers reset the counter, so live polling waits
                                    // another 15 idle cycles after them.
                                    liveDataCntr = 0;
                                    break;
                                }
                            case SerialRequestType.ReadParameters:
                                {
                                    // Check if new protocol is OK
                                    bool newProtocolOk = ReadParameters_multi(req.ParamSet, req.Address);

                                    // If not, try the old way
                                    if (!newProtocolOk)
                                    {
                                        string multiReadFailMsg = getMessageDelegate("log_download_error");
                                        ReadParameters(req.ParamSet, req.Address);
                                    }
                                    liveDataCntr = 0;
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
                                    liveDataCntr = 0;
                                    break;
                                }
                        }
                    }

                    // This check runs after each request while online. If the OS or DisableComms
                    // has closed the port, listeners get an Offline status with an alert, every
                    // starter is reported offline, and Shutdown aborts this thread.
                    if (!mComPort.IsPortOpen())
                    {
                        string portErrorMsg = portName + " has been closed or has an error";
                        // Com port has been closed or killed by the OS
                        NetworkStatusEventArgs e = new NetworkStatusEventArgs(CommsMode.CommsOffline, CommsErrorType.Rfl0001, CommsErrorOutput.AlertBox);
                        e.ErrorMessage = portErrorMsg;
                        raise_NetworkStatusEvent(this, e);
                        OnNetworkOffline();
                        Shutdown();
                    }
                }

                // The pause applies in every mode, so an offline worker just sleeps and checks
                // again.
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Sends one Offline state change per known starter, then swaps in a new empty list. A
        /// single event-args object is reused and its fields are overwritten each time. Replacing
        /// the list rather than clearing it leaves any loop that is already iterating the old list
        /// unaffected.
        /// </summary>
        private void OnNetworkOffline()
        {
            var eChange = new StarterStateChangeEventArgs();
            foreach (NetStarter ns in netStarters)
            {
                eChange.Address = ns.Address;
                eChange.State = StarterStatus.Offline;
                eChange.ModelNumberAvailable = ns.ModelNumAvailable;
                raise_StateChangeEvent(this, eChange);
            }

            netStarters = new List<NetStarter>();
        }

        /// <summary>
        /// Reports one starter offline. For each known entry with the address it raises a Wmc0014
        /// error alert with fixed text, then it raises a single Offline state change. An address
        /// not in the list still gets the state change, with ModelNumberAvailable left at the event
        /// args' default.
        /// </summary>
        private void OnStarterOffline(int starterAddress)
        {
            var eChange = new StarterStateChangeEventArgs();
            foreach (NetStarter ns in netStarters)
            {
                if (ns.Address == starterAddress)
                {
                    // Notify of no response
                    string lostRespText = "Starter offline";
                    var err = new NetworkStatusEventArgs(CommsMode.CommsError, CommsErrorType.Wmc0014, CommsErrorOutput.AlertBox);
                    err.ErrorMessage = lostRespText;
                    raise_NetworkStatusEvent(this, err);

                    eChange.ModelNumberAvailable = ns.ModelNumAvailable;
                }
            }

            eChange.Address = starterAddress;
            eChange.State = StarterStatus.Offline;
            raise_StateChangeEvent(this, eChange);
        }

        /// <summary>
        /// Marks the starter object Offline before notifying. When this is the active starter, that
        /// mark is what makes the worker's idle cycle call ConnectToStarter.
        /// </summary>
        private void OnNoStarterResponse(NetStarter starter, string errorMessage)
        {
            starter.StarterState = StarterStatus.Offline;

            // Notify of no response
            OnStarterOffline(starter.Address);
        }

        /// <summary>
        /// Removes the starter with this address and clears activeStarter if it was that one, which
        /// stops live polling. It always reports the address offline. FindAll builds a new list
        /// rather than removing in place, so code holding the previous list reference keeps a
        /// stable snapshot.
        /// </summary>
        private void DisconnectFromStarter(int starterAddress)
        {
            NetStarter removeStarter = null;
            foreach (NetStarter starter in netStarters)
            {
                if (starter.Address == starterAddress)
                {
                    removeStarter = starter;
                }
            }

            if (removeStarter != null)
            {
                if (removeStarter == activeStarter)
                {
                    activeStarter = null;
                }

                netStarters = netStarters.FindAll(s => s != removeStarter);
            }

            OnStarterOffline(starterAddress);
        }

        /// <summary>
        /// Runs on the worker. mLoading stays true for the whole write, which stops the idle
        /// live-data poll from sending frames in between. The flattened list goes to
        /// WriteParameters_New, and six-wire FLC parameters are also gathered into
        /// sixWireFlcParameters. When it returns, one upload event reports completion and the
        /// upload flag is cleared.
        /// </summary>
        private void WriteParameters(ParameterSet parameterSet, int address)
        {
            mLoading = true;
            var eParamUpload = new ParamUploadEventArgs(address);

            eParamUpload.UploadComplete = false;

            ParamGroupRecord[] paramGroups = parameterSet.ParameterGroups;
            List<ParameterRecord> paramList = GetParameterRecordList(parameterSet, address);
            WriteParameters_New(paramList, address);
            eParamUpload.UploadComplete = true;

            raise_ParameterUploadEvent(this, eParamUpload);
            mLoading = false;
            paramUploadActive = false;
        }

        /// <summary>
        /// Raises a state change for one starter, carrying the trip code and model-number flag
        /// along with the new state.
        /// </summary>
        private void FireStateChangeEvent(int address, StarterStatus state, int tripCode, bool modelNumAvailable)
        {
            var eChange = new StarterStateChangeEventArgs();
            eChange.Address = address;
            eChange.State = state;
            eChange.TripCode = tripCode;
            eChange.ModelNumberAvailable = modelNumAvailable;

            raise_StateChangeEvent(this, eChange);
        }

        /// <summary>
        /// Fills an 8-byte read-registers frame: address, function code, register high and low
        /// bytes, a register count whose high byte is always 0, then the two CRC bytes from
        /// CalcCRC. Example: starter 5, register 258 and 10 registers give 5, READREGISTERS, 1, 2,
        /// 0, 10, CRC low, CRC high. Only the low byte of the address and of the count is sent, so
        /// a count of 300 goes out as 44. The buffer must hold at least 8 bytes.
        /// </summary>
        private unsafe void BuildRequestMessage(byte* txBuf, int starterAddr, int registerAddr, int numRegisters)
        {
            txBuf[0] = (byte)starterAddr;
            txBuf[1] = (byte)ModbusCommand.READREGISTERS;
            txBuf[2] = (byte)(registerAddr >> 8);
            txBuf[3] = (byte)registerAddr;
            txBuf[4] = 0;
            txBuf[5] = (byte)numRegisters;

            CalcCRC(txBuf, 6);
        }

        /// <summary>
        /// Fills an 8-byte write-register frame aimed at the register held in Module1.Command_var,
        /// not at a parameter. The value's high byte is 0 and its low byte is commandNum, so
        /// commandNum 3 puts 0 and 3 in bytes 4 and 5; the CRC follows. The buffer must hold at
        /// least 8 bytes.
        /// </summary>
        private unsafe void BuildCommandMessage(byte* txBuf, int starterAddr, int commandNum)
        {
            txBuf[0] = (byte)starterAddr;
            txBuf[1] = (byte)ModbusCommand.WRITEREGISTER;
            txBuf[2] = (byte)(Module1.Command_var >> 8);
            txBuf[3] = (byte)(Module1.Command_var);
            txBuf[4] = 0;
            txBuf[5] = (byte)commandNum;

            CalcCRC(txBuf, 6);
        }

        /// <summary>
        /// Translates a state number read from the starter into the application's status. Any value
        /// not listed is treated as Offline.
        /// </summary>
        private StarterStatus ModbusStateToWinMasterState(int asciiState)
        {
            switch (asciiState)
            {
                case (int)ModbusState.FullLoadRunning:
                    return StarterStatus.Running;
                case (int)ModbusState.StartMode1:
                    return StarterStatus.Starting;
                case (int)ModbusState.OverCurrentRunning:
                    return StarterStatus.OverloadLimit;
                case (int)ModbusState.EL34StopRampDown:
                    return StarterStatus.Stopping;
                case (int)ModbusState.Tripped:
                    return StarterStatus.Tripped;
                case (int)ModbusState.Off:
                    return StarterStatus.Off;
                case (int)ModbusState.Standby:
                    return StarterStatus.StandBy;
                case (int)ModbusState.StoppingMode1:
                    return StarterStatus.StoppingMode1;
                case (int)ModbusState.StoppingMode2:
                    return StarterStatus.StoppingMode2;
                default:
                    return StarterStatus.Offline;
            }
        }

        /// <summary>
        /// Reads exactly readLength bytes and classifies the reply. A matching address and function
        /// code means a normal reply, which is accepted only if the CRC matches. A wrong address is
        /// logged and rejected. A matching address with a different function code is treated as an
        /// error reply: the code is stored in mErrorCode, turned into a text message and logged.
        /// mConnect records whether the read itself succeeded.
        /// </summary>
        private unsafe bool ReadResult(byte* readBuffer, int readLength, byte* txBuf)
        {
            string msg;
            bool result = true;

            if (mComPort.Read(readBuffer, readLength))
            {
                // Clear any comms errors
                mConnect = true;

                if (logNetworkTraffic)
                {
                    string dataByte = "";
                    for (int i = 0; i < readLength; i += 1)
                    {
                        dataByte += "[" + readBuffer[i] + "] ";
                    }
                    var logMessage = getMessageDelegate("log_received_message");
                    logMessage = logMessage.Replace("[mm]", dataByte);
                    logMessageDelegate(logMessage);
                }

                // readLength - 2 is the position of the CRC low byte, so an 8-byte reply is
                // checked over bytes 0 to 5.
                if (readBuffer[0] == txBuf[0] && readBuffer[1] == txBuf[1])
                {
                    // Response is good
                    result = CheckCRC(readBuffer, readLength - 2);
                }
                else if (readBuffer[0] != txBuf[0])
                {
                    logMessageDelegate("Modbus address response error. Expected = " + txBuf[0] + ". Result = " + readBuffer[0]);
                    result = false;
                }
                else
                {
                    if (readBuffer[1] != txBuf[1])
                    {
                        msg = "Modbus";
                        // Masking with 127 clears bit 7; for example, a byte of 132 gives 4.
                        mErrorCode = (byte)(readBuffer[1] & 127);
                        switch ((ModbusErrorCode)mErrorCode)
                        {
                            case ModbusErrorCode.ILLEGALCOMMAND:
                                {
                                    msg += " illegal function code";
                                    break;
                                }
                            case ModbusErrorCode.ILLEGALADDRESS:
                                {
                                    msg += " illegal boundary fault";
                                    break;
                                }
                            case ModbusErrorCode.NOTREADABLE:
                                {
                                    msg += " not readable data";
                                    break;
                                }
                            case ModbusErrorCode.NOTWRITABLE:
                                {
                                    msg += " not writable data";
                                    break;
                                }
                            case ModbusErrorCode.DATABOUNDARY:
                                {
                                    msg += " data boundary fault";
                                    break;
                                }
                            case ModbusErrorCode.ILLEGALCOMMANDCODE:
                                {
                                    msg += " illegal command code";
                                    break;
                                }
                            case ModbusErrorCode.ILLEGALPARAMETERREAD:
                                {
                                    msg += " illegal parameter read";
                                    break;
                                }
                            case ModbusErrorCode.ILLEGALPARAMETERWRITE:
                                {
                                    msg += " illegal parameter write";
                                    break;
                                }
                            case ModbusErrorCode.UNSUPPORTEDCOMMAND:
                                {
                                    msg += " unsupported command";
                                    break;
                                }
                            case ModbusErrorCode.LOCALCOMMSREMOTEDEVICE:
                                {
                                    msg += " local comms error";
                                    break;
                                }
                            default:
                                {
                                    msg += " unknown";
                                    break;
                                }
                        }

                        msg += " (" + mErrorCode + ") error response";
                        result = false;
                        logMessageDelegate(msg);
                    }
                }
            }
            else
            {
                mConnect = false;
            }

            return result;
        }

        /// <summary>
        /// Sends a frame and reads a fixed-length reply without the flush, the settle delay or the
        /// address and function checks that SendReceive and ReadResult apply. It returns true only
        /// if the write succeeds, rxLen bytes are read, and the CRC over the first rxLen - 2 bytes
        /// matches.
        /// </summary>
        private unsafe bool ReadSerialParameter(byte* txBuf, int txLen, byte* rxBuf, int rxLen)
        {
            bool result = true;
            int i;
            string msg;
            string logMessage;
            bool RetVal = false;
            if (WriteMessage(txBuf, txLen))
            {
                if (logNetworkTraffic == true)
                {
                    string dataByte = null;
                    for (i = 0; i < txLen; i += 1)
                    {
                        dataByte += "[" + txBuf[i] + "] ";
                    }
                    logMessage = getMessageDelegate("log_sent_message");
                    logMessage = logMessage.Replace("[mm]", dataByte);
                    logMessageDelegate(logMessage);
                }

                // Check for read failure
                if (mComPort.Read(rxBuf, rxLen))
                {
                    if (logNetworkTraffic)
                    {
                        string dataByte = "";
                        for (i = 0; i < rxLen; i += 1)
                        {
                            dataByte += "[" + rxBuf[i] + "] ";
                        }

                        logMessage = getMessageDelegate("log_received_message");
                        logMessage = logMessage.Replace("[mm]", dataByte);
                        logMessageDelegate(logMessage);
                    }

                    if (CheckCRC(rxBuf, rxLen - 2))
                    {
                        RetVal = true;
                    }
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Writes the whole frame, retrying after a failure with a 10 ms pause. The post-increment
        /// test lets retry reach 8 before giving up, so the write is tried 9 times in all; nine
        /// failures return false after about 90 ms of pauses. Only a successful write is logged.
        /// </summary>
        private unsafe bool WriteMessage(byte* data, int dataLength)
        {
            bool result = true;
            int i;
            string msg;
            int retry = 0;
            bool resultSendReceive;

            while (true)
            {
                resultSendReceive = mComPort.Write(data, dataLength);

                if (resultSendReceive)
                {
                    break;
                }
                Thread.Sleep(10);
                if (retry++ >= 8)
                {
                    // We've tried a few times. something is awry so exit
                    return resultSendReceive;
                }
            }

            if (logNetworkTraffic == true)
            {
                string dataByte = null;
                for (i = 0; i < dataLength; i += 1)
                {
                    dataByte += "[" + data[i] + "] ";
                }
                msg = getMessageDelegate("log_sent_message");
                msg = msg.Replace("[mm]", dataByte);
                logMessageDelegate(msg);
            }

            return resultSendReceive;
        }

        /// <summary>
        /// Does one request and response exchange. The first read discards its result, and rxBuf is
        /// then overwritten by the real reply. After a successful write it waits before reading:
        /// 2000 ms after a multi-register write, 1000 ms after a register read that asks for more
        /// than 50 registers (0x32), and 300 ms otherwise.
        /// </summary>
        private unsafe bool SendReceive(byte* txBuf, int txLen, byte* rxBuf, int rxLen)
        {
            bool result = false;
            ModbusCommand bCmd;

            // Flush any data from the port
            mComPort.Read(rxBuf, rxLen);

            // Sent
            if (WriteMessage(txBuf, txLen))
            {
                // Byte 1 of every frame built here is the function code, so that byte chooses the
                // wait, and for a register read byte 5 is the low byte of the count.
                bCmd = (ModbusCommand)txBuf[1];
                if (bCmd == ModbusCommand.WRITEMANYREGISTERS)
                {
                    // The reset for some models presented issues with leaving password UI, so give
                    // it longer to boot up.
                    Thread.Sleep(2000);
                }
                else if (bCmd == ModbusCommand.READREGISTERS && (long)txBuf[5] > 0x32L)
                {
                    Thread.Sleep(1000);
                }
                else
                {
                    Thread.Sleep(300);
                }

                // Check for response
                result = ReadResult(rxBuf, rxLen, txBuf);
            }

            return result;
        }

        /// <summary>
        /// Recomputes the CRC over the first bufferPos bytes and compares it with the two bytes
        /// stored right after them, read low byte first; stored bytes 0x34 and 0x12 read as 0x1234.
        /// The calculation is the same as CalcCRC: start at 65535, XOR in each byte, then take
        /// eight steps, each XORing 81922 before the right shift when bit 0 is set. A mismatch is
        /// logged with both values and gives false. The buffer must hold bufferPos + 2 bytes.
        /// </summary>
        private unsafe bool CheckCRC(byte* buffer, int bufferPos)
        {
            int calcCrc, i;
            uint buffCrc;
            bool result = true;

            buffCrc = (uint)(buffer[bufferPos + 1] << 8 | buffer [bufferPos]);
            calcCrc = 65535;
            for (i = 0; i < bufferPos; ++i)
            {
                calcCrc = calcCrc ^ buffer[i];
                if ((calcCrc & 1) != 0)
                {
                    calcCrc = (calcCrc ^ 81922) >> 1;
                }
                else
                {
                    calcCrc >>= 1;
                }

                if ((calcCrc & 1) != 0)
                {
                    calcCrc = (calcCrc ^ 81922) >> 1;
                }
                else
                {
                    calcCrc >>= 1;
                }

                if ((calcCrc & 1) != 0)
                {
                    calcCrc = (calcCrc ^ 81922) >> 1;
                }
                else
                {
                    calcCrc >>= 1;
                }

                if ((calcCrc & 1) != 0)
                {
                    calcCrc = (calcCrc ^ 81922) >> 1;
                }
                else
                {
                    calcCrc >>= 1;
                }

                if ((calcCrc & 1) != 0)
                {
                    calcCrc = (calcCrc ^ 81922) >> 1;
                }
                else
                {
                    calcCrc >>= 1;
                }

                if ((calcCrc & 1) != 0)
                {
                    calcCrc = (calcCrc ^ 81922) >> 1;
                }
                else
                {
                    calcCrc >>= 1;
                }

                if ((calcCrc & 1) != 0)
                {
                    calcCrc = (calcCrc ^ 81922) >> 1;
                }
                else
                {
                    calcCrc >>= 1;
                }

                if ((calcCrc & 1) != 0)
                {
                    calcCrc = (calcCrc ^ 81922) >> 1;
                }
                else
                {
                    calcCrc >>= 1;
                }
            }

            if ((int)buffCrc != calcCrc)
            {
                logMessageDelegate("CRC fail! Network CRC = " + "" + buffCrc + ". Expected CRC = " + calcCrc + ".");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Computes the CRC of the first numBytes bytes and appends it at positions numBytes and
        /// numBytes + 1, low byte first, which is the order CheckCRC reads back. The buffer must
        /// have two spare bytes. The eight unrolled blocks are the eight per-bit steps for one
        /// byte.
        /// </summary>
        private unsafe void CalcCRC(byte* buffer, int numBytes)
        {
            int i;

            int crc = 65535;
            for (i = 0; i < numBytes; ++i)
            {
                crc = crc ^ buffer[i];

                if ((crc & 1) != 0)
                {
                    crc = (crc ^ 81922) >> 1;
                }
                else
                {
                    crc >>= 1;
                }
                if ((crc & 1) != 0)
                {
                    crc = (crc ^ 81922) >> 1;
                }
                else
                {
                    crc >>= 1;
                }
                if ((crc & 1) != 0)
                {
                    crc = (crc ^ 81922) >> 1;
                }
                else
                {
                    crc >>= 1;
                }
                if ((crc & 1) != 0)
                {
                    crc = (crc ^ 81922) >> 1;
                }
                else
                {
                    crc >>= 1;
                }
                if ((crc & 1) != 0)
                {
                    crc = (crc ^ 81922) >> 1;
                }
                else
                {
                    crc >>= 1;
                }
                if ((crc & 1) != 0)
                {
                    crc = (crc ^ 81922) >> 1;
                }
                else
                {
                    crc >>= 1;
                }
                if ((crc & 1) != 0)
                {
                    crc = (crc ^ 81922) >> 1;
                }
                else
                {
                    crc >>= 1;
                }
                if ((crc & 1) != 0)
                {
                    crc = (crc ^ 81922) >> 1;
                }
                else
                {
                    crc >>= 1;
                }
            }
            // The value stays within 16 bits because it starts at 65535 and every XOR with 81922
            // is followed by a right shift. The two casts therefore lose nothing.
            buffer[numBytes] = (byte)crc;
            buffer[numBytes + 1] = (byte)(crc >> 8);
        }
        /// <summary>
        /// Initialise resets these two public fields to an empty list and 0.
        /// </summary>
        public List<int> mParamList;
        public int ProductCode_Global;

        /// <summary>
        /// Flattens every group's parameters into one list in group order, keeping each parameter
        /// once. For a starter flagged six-wire it also collects into sixWireFlcParameters each
        /// parameter whose position in its group appears in that group's FLCIndexList; for any
        /// other starter that field is set to null. Example: a group with FLCIndexList {2} adds its
        /// third parameter to both lists. If no known starter has the address, it is treated as not
        /// six-wire.
        /// </summary>
        private List<ParameterRecord> GetParameterRecordList(ParameterSet paramSet, int address)
        {
            bool isSixWire = false;
            var list = this.netStarters;
            if (list != null)
            {
                foreach (var item in list)
                {
                    // If several entries share the address, the flag of the last one is used.
                    if (item.Address == address)
                    {
                        isSixWire = item.SixWireEnabled;
                    }
                }
            }
            if (!isSixWire)
            {
                sixWireFlcParameters = null;
            }
            else
            {
                sixWireFlcParameters = new List<ParameterRecord>();
            }

            List<ParameterRecord> paramList = new List<ParameterRecord>();

            foreach (ParamGroupRecord pgr in paramSet.ParameterGroups)
            {
                for (int j = 0; j < pgr.ParameterList.Length; j += 1)
                {
                    ParameterRecord paramRec = pgr.ParameterList[j];
                    // Need to write F.L.C. parameters now
                    // before any connected devices "see" the new motor FLC
                    bool flcParam = false;
                    if (pgr.ContainsFLC)
                    {
                        foreach (int flcIndex in pgr.FLCIndexList)
                        {
                            if (flcIndex == j)
                            {
                                flcParam = true;
                            }
                        }
                    }

                    if (isSixWire && flcParam)
                    {
                        
                        this.sixWireFlcParameters.Add(paramRec);
                    }
                    paramList.Add(paramRec);
                }
            }

            return paramList;
        }

        /// <summary>
        /// Reports a comms error and, when goOffline is set, takes the whole link down. The local
        /// commsMode only chooses the status sent in the event; the field itself is changed by
        /// Shutdown. With goOffline the status is Offline, every starter is reported offline and
        /// the list is emptied, and Shutdown closes the port and aborts the worker. On the worker
        /// thread that abort also ends the caller.
        /// </summary>
        private void OnCommsError(string message, CommsErrorType error, CommsErrorOutput errorOutput, bool goOffline)
        {
            var commsMode = CommsMode.CommsError;
            if (goOffline)
            {
                commsMode = CommsMode.CommsOffline;
            }

            var errEvent = new NetworkStatusEventArgs(commsMode, error, errorOutput);
            errEvent.ErrorMessage = message;

            raise_NetworkStatusEvent(this, errEvent);
            if (goOffline)
            {
                OnNetworkOffline();
                Shutdown();
            }
        }

        /// <summary>
        /// Bound to the port in SetMode. It only logs and changes no state.
        /// </summary>
        private void OnComPortTimeout()
        {
            logMessageDelegate("COM port receive timeout!");
        }

        /// <summary>
        /// Created on the first switch online and kept afterwards. SetMode, DisableComms and
        /// Shutdown open and close it.
        /// </summary>
        private ManagedComPort mComPort;
        private string portName;
        private int baudRate;
        private LogMessageDelegate logMessageDelegate;
        private GetMessageDelegate getMessageDelegate;
        /// <summary>
        /// The worker reads this on each cycle and only does serial work while it is CommsOnline.
        /// </summary>
        private CommsMode commsMode;
        private int parity;
        private int stopBits;
        /// <summary>
        /// The starter polled for live data when idle. The public setters guard it with
        /// activeStarterLock, and the worker reads it through a local copy.
        /// </summary>
        private NetStarter activeStarter;
        /// <summary>
        /// Known starters. The list is replaced rather than changed in place when a starter is
        /// removed or the link goes offline.
        /// </summary>
        private List<NetStarter> netStarters;
        private object activeStarterLock;
        /// <summary>
        /// Pending SerialRequest items. Every access locks on the queue object itself.
        /// </summary>
        private Queue requestQueue;
        /// <summary>
        /// Counts idle cycles since the last live-data poll; a poll is due at 15.
        /// </summary>
        private int liveDataCntr;
        private int netStarterIndex;
        /// <summary>
        /// The worker thread. StartNetSearch, PollStarter or CheckSerialThread create it on demand,
        /// and only SetMode(CommsOffline) clears it.
        /// </summary>
        private Thread serialThread;
        private bool netSearchActive;
        private bool paramUploadActive;
        private bool paramDownloadActive;
        private bool ignoreParamRevision;
        private bool logNetworkTraffic;
        /// <summary>
        /// Six-wire FLC parameters from the last GetParameterRecordList call, or null when that
        /// starter is not six-wire.
        /// </summary>
        private List<ParameterRecord> sixWireFlcParameters;
        /// <summary>
        /// True while WriteParameters runs; it blocks idle live-data polling.
        /// </summary>
        private bool mLoading;
        /// <summary>
        /// Set by ReadResult: true after a successful read, false after a failed one.
        /// </summary>
        private bool mConnect;
        /// <summary>
        /// The last error-reply code, taken from byte 1 of the reply with bit 7 cleared.
        /// </summary>
        private byte mErrorCode;
        private string paramVersion;
        /// <summary>
        /// The last connection request from PollStarter, reused by the worker to reconnect an
        /// active starter that has gone offline.
        /// </summary>
        private ConnectRequest connectReq;
    }
}
