using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Data;
using WMDatabase;

namespace WMComms.APBinary
{
    internal partial class ZenleDorBinary : IComms
    {
        #region Fields
        //Comms Interface

        private static string protocolName = "AP Binary";

        public static string ProtocolName
        {
            get { return ZenleDorBinary.protocolName; }
        }

        public virtual event LiveDataHandler LiveDataEvent;
        public virtual event StateChangeHandler StateChangeEvent;
        public virtual event NetSearchHandler NetSearchEvent;
        public virtual event ParameterDownloadHandler ParameterDownloadEvent;
        public virtual event ParameterUploadHandler ParameterUploadEvent;
        public virtual event SingleParameterUploadHandler SingleParameterUploadEvent;
        public virtual event SingleParameterDownloadHandler SingleParameterDownloadEvent;
        public virtual event NetworkStatusHandler NetworkStatusEvent;
        public virtual event RegisterDataHandler RegisterDataEvent;
        public virtual event ReadTextHandler ReadTextEvent;
        #endregion

        #region Allocated_Functions
        ManagedComPort mComPort;
        string portName;
        int baudRate;
        LogMessageDelegate logMessageDelegate;
        GetMessageDelegate getMessageDelegate;
        CommsMode commsMode;
        Queue connectQueue;
        Thread serialThread;
        NetStarter netStarter;
        int liveDataCntr;
        bool ignoreParamRevision = false;
        int errorCntr = 0;
        int maxRetryCount;
        private bool logNetworkTraffic = false;
        private SerialRequest serialRequest;
        private ConnectRequest connectRequest;
        private CommandRequest commandRequest;
        private ReadRegisterRequest readRegRequest;
        private ReadTextRequest readTextRequest;
        private Object requestLock;
        private ParameterSet paramSetToUpload;
        private bool checkParamDownloadLimits;
        private int parameterValueToUpload;
        private int parameterIndexToUpload;
        private string parameterNameToUpload;
        private int parameterDownloadIndex;
        private string parameterDownloadName;
        private ParameterSet paramsSetTemplate;
        private static int MAX_ERROR_COUNT = 3;
        private int mProductCode = 0; // Product code of connected AP starter
        private bool mUploading = false;
        #endregion
        private int modelindex = 0;
        internal ZenleDorBinary()
        {
        }

        
        public virtual void Initialise()
        {
            commsMode = CommsMode.RS_NONE;
            serialRequest = SerialRequest.None;
            netStarter = null;
            commandRequest = null;
            liveDataCntr = 0;
            requestLock = new Object();
            errorCntr = 0;
            maxRetryCount = 3;
            ignoreParamRevision = false;
            mProductCode = 0;
            mUploading = false;
            modelindex = 0;
        }

        public virtual bool SetMode(CommsMode mode)
        {
            //Set whether the io port is open for comms

            String message;
            bool rv = false;

            // Asking for standby while already in standby does nothing and returns false.
            if (mode == CommsMode.RS_STANDBY) // mode set to standby - Open COM port
            {
                if (commsMode != CommsMode.RS_STANDBY)
                {
                    if (mComPort == null)
                    {
                        mComPort = new ManagedComPort();
                    }
                    // Both trailing arguments are passed as 0 here and in SendReceive. The standby
                    // event and mode are only set when the port actually opens.
                    if (mComPort.OpenPort(portName, baudRate, 0, 0 ))
                    {
                        rv = true;

                        NetworkStatusEventArgs nsargs = new NetworkStatusEventArgs(CommsMode.RS_STANDBY);
                        raise_NetworkStatusEvent(this, nsargs);

                        commsMode = CommsMode.RS_STANDBY;
                    }
                    else
                    {
                        // Generate an error message
                        NetworkStatusEventArgs nsargs = new NetworkStatusEventArgs(CommsMode.RS_ERROR, CommsErrorType.CE_COMPORT, CommsErrorOutput.CO_DIALOGBOX);

                        // Build the error message
                        message = getMessageDelegate("log_com_port_message");
                        message = message.Replace("[comx]", portName);
                        nsargs.ErrorMessage = message;

                        raise_NetworkStatusEvent(this, nsargs);
                    }
                }                
            }
            else if (mode == CommsMode.RS_NONE) // mode set to none - close any open com ports
            {
                // The mode changes first so the worker stops taking requests, and the 200 ms wait
                // gives an exchange in progress time to end before the port closes.
                commsMode = CommsMode.RS_NONE;
                Thread.Sleep(200); //200ms

                // Close the com port
                ManagedComPort port = mComPort;

                if (port != null)
                {
                    port.ClosePort();
                }

                // Shutdown the serial thread
                Thread serialWorkerThread = serialThread;
                if (serialWorkerThread != null)
                {
                    // The thread is aborted, not joined, and cleared so a later search or poll
                    // starts a new one.
                    serialWorkerThread.Abort();
                    serialThread = null;
                }

                NetworkStatusEventArgs nsargs = new NetworkStatusEventArgs(CommsMode.RS_NONE);
                raise_NetworkStatusEvent(this, nsargs);

                if (netStarter != null)
                {
                    OnStarterOffline();
                }
                
                rv = true;
            }

            return rv;
        }

        public virtual void SetProductList(ProductRecord[] productList)
        {
            // Function not used for APBinary module
            return;
        }

        public virtual string[] GetComPorts()
        {
            // Function not yet implemented
            return null;
        }

        public virtual int[] GetBaudRates()
        {
            //Return list of applicable baud rates in increasing order

            int[] rates = new int[3];
            rates[0] = 9600;
            rates[1] = 19200;
            rates[2] = 38400;
            return rates;
        }

        public virtual bool SetBaudRate(int baudRate)
        {
            //Set the baud rate to be used for network communications
            this.baudRate = baudRate;

            return true;
        }

        public virtual bool SetComPort(string portName)
        {
            //Set the port name of the com port to be used

            this.portName = portName;

            return true;
        }

        public virtual bool SetNetworkParity(ParitySetting setting)
        {
            //Tell DLL to expect parity maybe not relevant to non Modbus
            return true;
        }

        public virtual string[] GetProtocols()
        {
            //Get the list of protocols supported by the .DLL
            // NOT YET IMPLEMENTED
            return null;
        }

        public virtual bool SetProtocol(string ProtocolName)
        {
            // Only one protocol supported in this DLL
            return true;
        }

        public virtual void EnableComms()
        {
            //Open the port and prepare for  bus communications
        }

        public virtual void DisableComms()
        {
            //Close the port
            ManagedComPort port = mComPort;
            if (port != null)
            {
                port.ClosePort();
            }
        }

        public virtual void SetCommsRetryCounter(int retryCount)
        {
            //Shorten the comms retry counter (MaxRetryCount) 
            //currently only when we are writing parameters
            maxRetryCount = retryCount;
        }

        public virtual void SetActiveStarter(int Address)
        {
            // Function is not used for APBinary module
        }

        public virtual void ClearActiveStarter()
        {
            // Function is not used for APBinary module
        }

        /// <summary>
        /// Only queues the command; the worker thread sends it. A later call before it is sent
        /// overwrites the pending command.
        /// </summary>
        public virtual void SendCommand( StarterCommand command, int Address)
        {
            //Send  the given command to the Active Starter
        
            // Note this function just, sets up the command packet. The actual communication is handled by the background thread

            if (commandRequest == null)
            {
                commandRequest = new CommandRequest();
            }

            // The flags are cleared on every call because the request object is reused between
            // commands.
            commandRequest.EmergencyStart = false;
            commandRequest.QuickStop = false;
            commandRequest.LowSpeed = false;

            switch (command)
            {
                case StarterCommand.RUN:
                    commandRequest.Command = 1;
                    break;
                case StarterCommand.STOP:
                    commandRequest.Command = 2;
                    break;
                case StarterCommand.RESET:
                    commandRequest.Command = 3;
                    break;
                case StarterCommand.QUICKSTOP:
                    // Quick stop is sent as a stop command with the QuickStop flag set.
                    commandRequest.Command = 2;
                    commandRequest.QuickStop = true;
                    break;
                case StarterCommand.RESET_LIVEPARAMS:
                    commandRequest.Command = 4;
                    break;
                default:
                    // An unsupported command leaves the pending request unchanged.
                    return;
            }
            lock (requestLock)
            {
                serialRequest = SerialRequest.SendCommand;
            }
        }

        public virtual void SendGroupCommand(StarterCommand Command, List<int> Addresses)
        {
            // APBinary protocol uses '20' as default address
            // This gets passed in to the function inside the items held in Addresses
            foreach (int address in Addresses)
            {
                // Only the fixed address 20 is served; every other address in the list is ignored.
                if (address == 20)
                {
                    // Valid address so we can send the command to it
                    SendCommand(Command, 20);
                }
            }
        }

        public virtual void DownloadParameters(ParameterSet psTemplate, int StarterAddress, bool checkParamLimits)
        {
            // We use this function to start the paramater download by storing off the starter address and template parameter set which
            // are used at various stages of parameter download
            paramsSetTemplate = psTemplate;

            // Set the flag to indicate we should do a download
            // Note - This download will check the values against the internally stored limits of the parameters
            lock (requestLock)
            {
                checkParamDownloadLimits = checkParamLimits;
                serialRequest = SerialRequest.ReadParameters;
            }
        }

        public virtual void CancelParamDownload()
        {
            lock (requestLock)
            {
                serialRequest = SerialRequest.CancelParamRead;
            }
        }

        /// <summary>
        /// The set is stored by reference, so changes made to it before the worker takes the
        /// request affect what is written.
        /// </summary>
        public virtual void UploadParameters(ParameterSet ps, int StarterAddress)
        {
            //The Parameter DataTable is stored in the param uload variable then
            // a write request is flagged for the serial thread

            paramSetToUpload = ps;

            lock (requestLock)
            {
                serialRequest = SerialRequest.WriteParameters;
            }

            return;
        }

        /// <summary>
        /// The three values are set together under the lock so the worker never sees a mix of two
        /// calls.
        /// </summary>
        public virtual void UploadParameter(int parameterIndex, int parameterValue, string parameterName, int starterAddress)
        {
            lock (requestLock)
            {
                parameterValueToUpload = parameterValue;
                parameterIndexToUpload = parameterIndex;
                parameterNameToUpload = parameterName;
                serialRequest = SerialRequest.WriteSingleParameter;
            }
        }

        public virtual void DownloadParameter(int parameterIndex, int starterAddress, string parameterName)
        {
            lock (requestLock)
            {
                parameterDownloadIndex = parameterIndex;
                parameterDownloadName = parameterName;
                serialRequest = SerialRequest.ReadSingleParameter;
            }
        }

        public virtual void ReadRegisters(int starterAddress, int startingRegister, int registerCount)
        {
            lock (requestLock)
            {
                readRegRequest = new ReadRegisterRequest(startingRegister, registerCount);
                serialRequest = SerialRequest.ReadRegisters;
            }
        }

        public virtual void ReadText(int starterAddress, int primaryAddressPntr, int supplementaryIndex, int startingRegister, int secondaryAddressPntr, System.Text.Encoding encoding)
        {
            lock (requestLock)
            {
                readTextRequest = new ReadTextRequest(primaryAddressPntr, supplementaryIndex, startingRegister, secondaryAddressPntr, encoding);
                serialRequest = SerialRequest.ReadText;
            }
        }

        public virtual void CancelParamUpload()
        {
            lock (requestLock)
            {
                serialRequest = SerialRequest.CancelParamWrite;
            }
        }

        /// <summary>
        /// The worker thread is started lazily here, in PollStarter and in CheckSerialThread, each
        /// only when none exists.
        /// </summary>
        public virtual void StartNetSearch()
        {
            if (serialThread == null)
            {
                Thread newSerialThread = new Thread(new ThreadStart(this.SerialWorker));
                serialThread = newSerialThread;
                newSerialThread.Start();
            }

            lock (requestLock)
            {
                serialRequest = SerialRequest.NetSearch;
            }
        }

        public virtual void CancelNetSearch()
        {
            // Function is not used for APBinary module
        }

        public virtual void PollStarter(NetStarterInfo netStarterInfo)
        {
            //netStarterInfo = NetStarterInfo containing all the parameters of the starter obtained by NetSearch

            String message;

            // A starter at any address other than 20 is rejected. The error is only reported while
            // no starter is connected.
            if (netStarterInfo.Address != 20)
            {
                // do nothing - address is fixed at 20 for the APBinary module
                if (netStarter == null)
                {
                    message = getMessageDelegate("log_apbinary_address_message");
                    message = message.Replace("[aa]", netStarterInfo.Address.ToString());
                    logMessageDelegate(message);

                    NetworkStatusEventArgs nsargs = new NetworkStatusEventArgs(CommsMode.NoChange, CommsErrorType.CE_COMMS_ACTION, CommsErrorOutput.CO_LOGFILE);
                    raise_NetworkStatusEvent(this, nsargs);

                }
            }
            else
            {
                if (serialThread == null)
                {
                    Thread newSerialThread = new Thread(new ThreadStart(this.SerialWorker));
                    serialThread = newSerialThread;
                    // Fire Off the Serial Worker Processing thread

                    newSerialThread.Start();
                }

                // The connect request is saved as well as queued, so the worker can reuse it to
                // reconnect after the starter goes offline.
                modelindex = netStarterInfo.ModelIndex;

                // Setup the connection request
                ConnectRequest connect = new ConnectRequest(netStarterInfo.Address, netStarterInfo.ProductCode, netStarterInfo.ModelIndex,
                netStarterInfo.ParamSet, netStarterInfo.OverrideDetectedParamRev, netStarterInfo.SixWireConnection);
                connectRequest = connect;
                connect.incompatibleStarterDetected = false;

                // Set the flag to indicate we should connect to the starter
                lock (requestLock)
                {
                    serialRequest = SerialRequest.Connect;
                }
            }
        }

        public virtual void RemoveNetStarter(int address)
        {
            if (address == 20)
            {
                lock (requestLock)
                {
                    // Disconnect the starter
                    serialRequest = SerialRequest.Disconnect;
                }
            }
        }

        public virtual void UpdateSixWireFlag(int address, bool sixWireEnabled)
        {
            if (address == 20)
            {
                NetStarter starter = netStarter;
                if (starter != null)
                {
                    starter.SixWireEnabled = sixWireEnabled;
                }
            }
        }

        public virtual bool IsStarterOnline(int address)
        {
            if (address == 20)
            {
                // Are we connected    
                if (commsMode == CommsMode.RS_STANDBY && netStarter != null)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void SimulateTrip(int address, int tripCode)
        {
            // Function not implemented for APBinary module
        }

        public virtual void RegisterLogMessageDelegate(LogMessageDelegate logCallback)
        {
            logMessageDelegate = logCallback;
        }

        public virtual void RegisterGetMessageDelegate(GetMessageDelegate logCallback)
        {
            getMessageDelegate = logCallback;
        }

        /// <summary>
        /// Unlike SetMode with RS_NONE, this clears mComPort but leaves serialThread set, and it
        /// raises no status or offline events.
        /// </summary>
        public virtual void Shutdown()
        {
            if (commsMode != CommsMode.RS_NONE)
            {
                commsMode = CommsMode.RS_NONE;

                // Close the com port
                ManagedComPort port = mComPort;
                if (port != null)
                {
                    port.ClosePort();
                    mComPort = null;
                }

                // Stop the serial thread
                Thread serialWorkerThread = serialThread;
                if (serialWorkerThread != null)
                {
                    serialWorkerThread.Abort();
                }
            }
        }

        protected virtual void raise_LiveDataEvent(object sender, LiveDataEventArgs e)
        {
            // The handler is copied first so a subscriber removed on another thread cannot null it
            // between the check and the call.
            LiveDataHandler handler = LiveDataEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_StateChangeEvent(object sender, StarterStateChangeEventArgs e)
        {
            StateChangeHandler handler = StateChangeEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_NetSearchEvent(object sender, NetSearchEventArgs e)
        {
            NetSearchHandler handler = NetSearchEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_ParameterDownloadEvent(object sender, ParamDownloadEventArgs e)
        {
            ParameterDownloadHandler handler = ParameterDownloadEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_ParameterUploadEvent(object sender, ParamUploadEventArgs e)
        {
            ParameterUploadHandler handler = ParameterUploadEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_SingleParameterUploadEvent(object sender, ParamUploadEventArgs e)
        {
            SingleParameterUploadHandler handler = SingleParameterUploadEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_SingleParameterDownloadEvent(object sender, ParamDownloadEventArgs e)
        {
            SingleParameterDownloadHandler handler = SingleParameterDownloadEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_NetworkStatusEvent(object sender, NetworkStatusEventArgs e)
        {
            NetworkStatusHandler handler = NetworkStatusEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_RegisterDataEvent(object sender, RegisterEventArgs e)
        {
            RegisterDataHandler handler = RegisterDataEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_ReadTextEvent(object sender, ReadTextEventArgs e)
        {
            ReadTextHandler handler = ReadTextEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public virtual bool LogNetworkTraffic
        {
            set { logNetworkTraffic = value; }
        }

        /// <summary>
        /// Codes 1 to 8 have names; any other code is logged as unknown with its number.
        /// </summary>
        private void LogErrorResponse(int errorCode)
        {
            // Log System
            String message = "'Unknown starter error response'";
            switch (errorCode)
            {
                case 1:
                    message = "Invalid command";
                    break;
                case 2:
                    message = "Invalid LRC";
                    break;
                case 3:
                    message = "Invalid register number";
                    break;
                case 4:
                    message = "Invalid parameter number";
                    break;
                case 5:
                    message = "Invalid parameter value";
                    break;
                case 6:
                    message = "Parameter write access denied";
                    break;
                case 7:
                    message = "Invalid text address";
                    break;
                case 8:
                    message = "Commamnd not available";
                    break;
            }

            message += " (" + errorCode + ") error received from starter";
            logMessageDelegate(message);
        }
        
        private unsafe static byte CalcBinaryLRC(byte* buffer, int numBytes)
        {
            // Sums the data two bytes per pass, adds any trailing odd byte and
            // returns the two's complement of the low byte of the sum

            int i;

            byte val;
            uint Y, D, X1, X2;

            X1 = 0;
            D = 0;
            X2 = 0;

            i = 0;

            // Bytes are taken in pairs; with an odd count the loop stops one short and the last
            // byte is added afterwards, so every byte is counted exactly once. With fewer than two
            // bytes the loop is skipped.
            if (numBytes >= 2)
            {
                int numBytesm1 = numBytes - 1;
                do
                {
                    X1 += *(buffer + i);
                    D += *(buffer + i + 1);

                    i += 2;

                } while (i < numBytesm1);
            }

            if (i < numBytes)
            {
                X2 = *(buffer + i);
            }

            Y = X1 + D + X2;
            // Only the low byte of the sum matters, so the uint accumulators cannot change the
            // result however far they grow.
            val = (byte)(256 - (Y & 0xFF));

            return val;
        }

        /// <summary>
        /// Flattens the parameters of every group into one list, keeping group order and then
        /// parameter order.
        /// </summary>
        private List<ParameterRecord> GetParameterRecordList(ParameterSet paramSet)
        {
            // This function returns the parameters in the form of a list so that they can be processed more easily

            ParameterRecord[] parametersArray;
            ParamGroupRecord[] grplist;

            List<ParameterRecord> parameterList = new List<ParameterRecord>();

            // Loop round all the groups
            grplist = paramSet.ParameterGroups;
            for (int grp = 0; grp < grplist.Length; grp++)
            {
                ParamGroupRecord paramGroup = grplist[grp];
                    
                // Loop round all the parameters
                parametersArray = paramGroup.ParameterList;

                for (int p = 0; p < parametersArray.Length; p++)
                {
                    parameterList.Add(parametersArray[p]);
                }
            }

            return parameterList;
        }
        
        private unsafe bool SendReceive(byte* txBuf, int txLen, byte* rxBuf, int rxLen, int resonseHeader)
        {
            //Send message (txBuf) of length txLen, receive response into rxBuf of length rxLen.  
            //We know what the response is expected to be (responseHeader)

            if (mComPort == null)
            {
                // The port is created and opened on demand. Whether it opened is not checked here;
                // a port that failed to open shows up as failed writes.
                mComPort = new ManagedComPort();
            }

            if (!mComPort.IsPortOpen())
            {
                mComPort.OpenPort(portName, baudRate, 0, 0);
            }

            string parseStr;
            StarterStateChangeEventArgs stateEvent;
            bool rv = false;

            // Write out, read response and retry until got a valid response or the retries are exhausted
            if (WriteMessage(txBuf, txLen))
            {
                parseStr = "";
                // Log outgoing message if logging enabled                  
                if (logNetworkTraffic)
                {
                    for (int i = 0; i < txLen; i++)
                    {
                        parseStr += "[" + txBuf[i] + "] ";
                    }
                    string message = getMessageDelegate("log_sent_message");
                    message = message.Replace("[mm]", parseStr);
                    logMessageDelegate(message);
                }

                // Give the starter time to process a jump up command while uploading
                if ((mUploading == true) && (txBuf[1] == 73) && (mProductCode == 7))
                {
                    Thread.Sleep(2000);
                }

                // Read the device response, retrying up to maxRetryCount times
                for (int i = 0; i <= maxRetryCount; i++)
                {
                    // Initial read attempt - return if we are sucessful
                    rv = ReadResult(rxBuf, rxLen, resonseHeader);
                    
                    // Fine - Device has responded - so we are done
                    if (rv == true)
                    {
                        break;
                    }
                  
                    // We need to re-read the device response
                    logMessageDelegate(getMessageDelegate("log_no_response"));

                    // Log outgoing message if logging enabled                  
                    if (logNetworkTraffic)
                    {
                        parseStr = "";
                        for (int j = 0; j < txLen; j++)
                        {
                            parseStr += "[" + txBuf[j] + "] ";
                        }
                        string message = getMessageDelegate("log_sent_message");
                        message = message.Replace("[mm]", parseStr);
                        logMessageDelegate(message);
                    }

                    Thread.Sleep(10); // 10 milliseconds
                    // This read's result is ignored. It only clears out a late or partial reply so
                    // it is not taken as the answer to the resend.
                    ReadResult(rxBuf, rxLen, resonseHeader);

                    // Resend the command we sent, as there has been no response to it
                    WriteMessage(txBuf, txLen);

                    // Give the starter time to process a jump up command while uploading
                    if ((mUploading == true) && (txBuf[1] == 73) && (mProductCode == 7))
                    {
                        Thread.Sleep(2000);
                    }
                }
            }

            // When all attempts fail, a connected starter is marked offline only once. Setting the
            // state here keeps a repeat failure from raising the offline event again.
            if (!rv && netStarter != null)
            {
                if (netStarter.StarterState == StarterStatus.CS_OFFLINE)
                {
                    // Starter is already offline so don't report the failure again
                }
                else
                {
                    String message = getMessageDelegate("log_comms_fail");
                    
                    logMessageDelegate(message);

                    stateEvent = new StarterStateChangeEventArgs();

                    stateEvent.Address = 20;
                    stateEvent.ModelNumberAvailable = true;
                    stateEvent.State = StarterStatus.CS_OFFLINE;

                    // Force the starter offline this makes comms more reliable, if we dont go offline we go into a reconnect polling loop
                    netStarter.StarterState = StarterStatus.CS_OFFLINE;

                    raise_StateChangeEvent(this, stateEvent);
                }
            }
            else
            {
                // Each successful exchange lowers errorCntr by one, never below zero.
                if (errorCntr > 0)
                {
                    errorCntr--;
                }
            }

            // Return whether we got a valid response
            return rv;
        }

        /// <summary>
        /// Makes up to four write attempts, the first plus three retries, with 10 ms between them.
        /// Returns false only if every attempt fails.
        /// </summary>
        private unsafe bool WriteMessage(byte* data, int dataLength)
        {
            // Just encapulates calling port.Write in a loop to account for it throwing a timeout exception

            // The USB drivers sometimes cause it to fail the 1st time so we retry upto 3 times if we can not write

            int loopcount;
            bool rv = false;
            loopcount = 0;
            do
            {
                rv = mComPort.Write(data, dataLength);
                if (rv == true)
                {                                        
                    // Success exit
                    break;
                }

                // Retry
                Thread.Sleep(10);

            } while (loopcount++ < 3);

            // Return if we managed to write the command or not
            return rv;
        }

        private unsafe bool ReadResult(byte* readBuffer, int readLength, int responseHeader)
        {
            // Returns True if we got a valid response and put it into the readBuffer

            int readOffset;

            byte rspHeader;

            string parseStr;
            Boolean rv = false;

            // Slight exception, this function is used when we are trying to read text values back
            // In this case the response is not fixed, so the responseHeader supplied is the text response header
            // which avoids use possibly thinking  response is an error one

            // The number of bytes to read next is always contained in byte 1 so we have to read that, then read the remaining bytes

            readOffset = 0;

            // Header 29 marks a text reply, whose length is not fixed. The first two bytes are
            // read alone so the length in byte 1 can size the rest of the read.
            if (responseHeader == 29)
            {
                // decode the text response so we can do a fixed length read into the buffer
                if (mComPort.Read(readBuffer, 2))
                {
                    // Log received message if logging enabled                  
                    if (logNetworkTraffic == true)
                    {
                        parseStr = "";
                        for (int i = 0; i < 2; i++)
                        {
                            parseStr += "[" + readBuffer[i] + "] ";
                        }
                        string message = getMessageDelegate("log_received_message");
                        message = message.Replace("[mm]", parseStr);
                        logMessageDelegate(message);
                    }

                    rspHeader = readBuffer[0];

                    if (rspHeader == 29)
                    {
                        // Byte 1 counts only the text, so one is added for the trailing LRC.
                        // Example: a length byte of 10 means 11 more bytes, making a 13-byte frame
                        // with the header.
                        int textLength = readBuffer[1] + 1; //length + LRC
                        // The two header bytes are already in the buffer, so the whole frame must
                        // fit in readLength or the read would overrun the caller's buffer.
                        if (textLength + 2 > readLength)
                        {
                            logMessageDelegate("Invalid text length from starter. Length = " + readBuffer[1]);
                            return rv;
                        }
                        // From here readLength holds only the bytes left to read and readOffset
                        // the bytes already in the buffer, so later offsets add the two together.
                        readLength = textLength;
                        readOffset = 2;
                    }
                    else if (rspHeader == 7)
                    {
                        // Starter has returned an error
                        LogErrorResponse(readBuffer[1]);
                        return rv;
                    }
                    else
                    {
                        byte errrsp = (byte)(rspHeader);
                        logMessageDelegate("Invalid response from starter. Header = " + errrsp);
                        return rv;
                    }
                }
                else
                {
                    // Return failure to read the text
                    logMessageDelegate("Failed to read text from starter");
                    return rv;
                }
            }

            // Read the remaining bytes of the message
            if (mComPort.Read(readBuffer + readOffset, readLength))
            {
                // Log received message if logging enabled                  
                if (logNetworkTraffic)
                {
                    parseStr = "";
                    for (int i = 0; i < readLength + readOffset; i++)
                    {
                        parseStr += "[" + readBuffer[i] + "] ";
                    }
                    string message = getMessageDelegate("log_received_message");
                    message = message.Replace("[mm]", parseStr);
                    logMessageDelegate(message);
                }

                // Check the LRC
                if ((CalcBinaryLRC(readBuffer, readLength + readOffset - 1) != readBuffer[readLength + readOffset - 1]) && (readLength != 2))
                {
                    // Our calculated LRC is not the same as the returned one
                    logMessageDelegate("LRC Fail");
                    logMessageDelegate("Expected " + CalcBinaryLRC(readBuffer, readLength + readOffset - 1));
                    logMessageDelegate("Received " + readBuffer[readLength + readOffset - 1]);
                }
                else
                {
                    // Decode any errors, readBuffer[0] is the response header
                    rspHeader = readBuffer[0];
                    if (rspHeader == responseHeader)
                    {
                        // Valid Expected response so tag this as good and break out
                        rv = true;
                    }
                    else if ((readLength >= 2) && (rspHeader == 7))
                    {
                        // Starter has returned an error
                        LogErrorResponse(readBuffer[1]);
                    }
                    else
                    {
                        byte errrsp = (byte)(rspHeader);
                        logMessageDelegate("Invalid response from starter. Header = " + errrsp);
                    }
                }
            }

            // Return whether a valid response was received
            return rv;
        }

        /// <summary>
        /// Raises the offline event only; the starter's own state and the netStarter reference stay
        /// as they are.
        /// </summary>
        private void OnStarterOffline()
        {
            if (netStarter != null)
            {
                StarterStateChangeEventArgs eventArgs = new StarterStateChangeEventArgs();
                eventArgs.Address = netStarter.Address;
                eventArgs.State = StarterStatus.CS_OFFLINE;
                eventArgs.ModelNumberAvailable = true;
                raise_StateChangeEvent(this, eventArgs);
            }
        }

        private void OnCommsError(string message, CommsErrorType error)
        {
            // Report the starter as offline
            if (netStarter != null)
            {
                OnStarterOffline();
            }
        }

        private void CheckSerialThread()
        {
            if (serialThread == null)
            {
                Thread newSerialThread = new Thread(new ThreadStart(this.SerialWorker));
                serialThread = newSerialThread;
                newSerialThread.Start();
            }
        }

        /// <summary>
        /// Background loop that runs one queued request every 100 ms. Requests are only handled in
        /// standby mode, except a pending net search, which runs even while the port is not in
        /// standby.
        /// </summary>
        private void SerialWorker()
        {
            SerialRequest request;

            while(true)
            {
                if (commsMode == CommsMode.RS_STANDBY || serialRequest == SerialRequest.NetSearch)
                {
                    // Getthe request that is outstanding 
                    lock (requestLock)
                    {
                        request  = serialRequest;
                        serialRequest = SerialRequest.None;
                    }

                    // Determine if there is a request
                    switch (request)
                    {
                        case SerialRequest.None:
                            // No request therefore read live data unless offline in which case we attempt to reconnect
                            if (++liveDataCntr >= 4)
                            {
                                // Dont read if uploading
                                if (!mUploading)
                                {
                                    if (netStarter != null)
                                    {
                                        // Test whethe starter status is CS_OFFLINE if it is and we have connect setup then
                                        // we have been assumed offline so try to connect anyway                                

                                        if ((netStarter.StarterState == StarterStatus.CS_OFFLINE))
                                        {
                                            if (connectRequest != null)
                                            {
                                                ConnectToStarter(connectRequest);
                                            }
                                        }
                                        else
                                        {
                                            ReadLiveData(netStarter);
                                        }
                                    }
                                    else if (connectRequest != null && !connectRequest.incompatibleStarterDetected)
                                    {
                                        // Attempt to connect to this already
                                        ConnectToStarter(connectRequest);
                                    }

                                    // The counter is only reset when not uploading, so after an
                                    // upload the next idle pass polls straight away.
                                    liveDataCntr = 0;
                                }
                            }
                            break;

                        case SerialRequest.Connect:
                            ConnectToStarter(connectRequest);
                            break;

                        case SerialRequest.Disconnect:
                            // Disconnect the starter
                            if (netStarter != null)
                            {
                                OnStarterOffline();
                            }
                            break;

                        case SerialRequest.SendCommand:
                            SendStarterCommand(commandRequest);
                            break;    

                        case SerialRequest.WriteParameters:
                            WriteParameterSet(paramSetToUpload);
                            break;

                        // The cancel requests do nothing themselves. Setting them replaces a
                        // pending read or write request that has not yet been taken.
                        case SerialRequest.CancelParamWrite:
                            break;

                        case SerialRequest.ReadParameters:
                            ReadParameterSet(paramsSetTemplate);
                            break;
                        
                        case SerialRequest.CancelParamRead:
                            break;

                        case SerialRequest.NetSearch:
                            SearchForStarter();
                            break;

                        case SerialRequest.WriteSingleParameter:
                            WriteSingleParameter(parameterValueToUpload, parameterIndexToUpload, parameterNameToUpload);
                            break;

                        case SerialRequest.ReadSingleParameter:
                            ReadSingleParameter(parameterDownloadIndex, parameterDownloadName);
                            break;

                        case SerialRequest.ReadRegisters:
                            ReadRegisters(readRegRequest);
                            break;

                        case SerialRequest.ReadText:
                            ReadText(readTextRequest);
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    // We are not in RS Standby mode or searching for starters
                    // Do nothing
                }
                Thread.Sleep(100);
            }
        }
    }
}
