/*
 * Acts as a single IComms front that owns at most one active protocol object and passes most calls
 * on to it. With no protocol set, those calls do nothing and return false, or true for the setters
 * that always report success. SetProtocol shuts down the current protocol and builds the requested
 * one by name. It then gives the new protocol the stored product list and the log and message
 * delegates, subscribes to its events and initialises it. Events from the protocol are re-raised
 * with the manager as sender, so listeners subscribe once and keep working across protocol
 * changes. SetMode handles the simulator through a flag that the Normal and Standby paths use to
 * stop it first, so SetProductList and the Register delegate methods must run before SetProtocol
 * for their values to reach the protocol.
 */
using System.Collections.Generic;
using System.Text;
using WMDatabase;

namespace WMComms
{
    public class CommsManager : IComms
    {
        /// <summary>
        /// Target of every forwarded call. It is null until SetProtocol or SetMode(Simulation)
        /// runs, which is why each forwarding method checks it first.
        /// </summary>
        private IComms activeProtocol;
        /// <summary>
        /// Name given to the last SetProtocol call, where "SimStarter" means the simulator.
        /// SetProtocol compares against it to skip rebuilding when the same name is asked for
        /// again.
        /// </summary>
        private string activeProtocolName;

        /// <summary>
        /// Last port name passed to SetComPort, recorded even when no protocol was active to
        /// receive it.
        /// </summary>
        private string comPort;
        
        /// <summary>
        /// Product list handed to each protocol built by SetProtocol. It stays null until
        /// SetProductList is called, and in that case a protocol built earlier receives null.
        /// </summary>
        private WMDatabase.ProductRecord[] winMasterProducts;

        /// <summary>
        /// Both delegates are only stored here and passed on inside SetProtocol. Registering one
        /// after a protocol is built does not reach that protocol.
        /// </summary>
        private LogMessageDelegate logMessageDelegate;
        private GetMessageDelegate getMessageDelegate;

        /// <summary>
        /// True after SetMode(Simulation) until a later Normal or Standby request. It tells those
        /// paths that the active protocol is the simulator, which must be told Normal to stop.
        /// </summary>
        private bool simStarterActive;

        #region Construction
        /// <summary>
        /// Starts with no protocol, so forwarding calls are no-ops until SetProtocol or
        /// SetMode(Simulation) creates one.
        /// </summary>
        public CommsManager()
        {
            this.activeProtocol = null;
            this.activeProtocolName = "";

            this.simStarterActive = false;
        }
        #endregion

        #region Class Interface
        /// <summary>
        /// Deliberately empty; the per-protocol Initialise is called by SetProtocol once the
        /// protocol is wired up.
        /// </summary>
        public virtual void Initialise()
        {

        }

        /// <summary>
        /// Returns true for Simulation. For Normal and Standby it returns what the protocol
        /// reports, and false when there is no protocol or the mode is any other value.
        /// </summary>
        public virtual bool SetMode(CommsMode mode)
        {
            bool result = false;

            IComms protocol;
            NetworkStatusEventArgs e;

            if (mode == CommsMode.Simulation)
            {
                // Both branches call SetProtocol("SimStarter"), so the call is skipped only when
                // the simulator is already the active protocol. Repeated Simulation requests
                // therefore keep the existing simulator object.
                if (this.activeProtocol != null && this.activeProtocolName != "SimStarter")
                {
                    this.SetProtocol("SimStarter");                    
                }
                else if (this.activeProtocol == null)
                {
                    this.SetProtocol("SimStarter");
                }
                NetworkStatusEventArgs args;
                
                args = new NetworkStatusEventArgs(CommsMode.Simulation);
                // The flag is set before the event is raised, so a listener that calls back into
                // SetMode during the event already sees simulation as active.
                this.simStarterActive = true; 
                
                // The Simulation status is announced here by the manager itself, not by waiting
                // for the simulator to report it.
                this.raise_NetworkStatusEvent(this, args);

                result = true;
            }
            else if (mode == CommsMode.Normal)
            {
                // When leaving simulation this asks the simulator itself, which is still the
                // active protocol, to go Normal, which stops it; SetProtocol puts the real protocol
                // in its place when WinMaster goes online.
                if (this.simStarterActive) //then switch off SimStarter
                {
                    e = new NetworkStatusEventArgs(CommsMode.Normal);
                    
                    // This relies on the flag being set only after SetProtocol("SimStarter") has
                    // created a protocol, since activeProtocol is not null-checked on this path.
                    result = this.activeProtocol.SetMode(CommsMode.Normal);
                    this.simStarterActive = false;

                    // The Normal status event is raised whatever the simulator's SetMode returned.
                    this.raise_NetworkStatusEvent(this, e);                                        
                }
                else
                {
                    // Outside simulation, Normal goes straight to the real protocol; result stays
                    // false when none is set.
                    protocol = activeProtocol;

                    if (protocol != null)
                    {
                        result = protocol.SetMode(CommsMode.Normal);
                    }
                }
            }
            else if (mode == CommsMode.Standby)
            {
                protocol = activeProtocol;

                if (protocol != null)
                {
                    // Going to Standby from simulation first tells the simulator Normal to stop
                    // it, ignoring that call's result. The same protocol object is then asked for
                    // Standby, and that result is what is returned.
                    if (this.simStarterActive)
                    {
                        protocol.SetMode(CommsMode.Normal);
                        this.simStarterActive = false;
                    }
                    result = this.activeProtocol.SetMode(CommsMode.Standby);
                }
            }

            return result;
        }

        /// <summary>
        /// Only stores the list. The active protocol gets it at the next SetProtocol call with a
        /// different name, because a repeat of the same name skips the rebuild.
        /// </summary>
        public virtual void SetProductList(WMDatabase.ProductRecord[] productList)
        {
            this.winMasterProducts = productList;
        }

        public virtual string[] GetComPorts()
        {
            // Port names come straight from ManagedComPort and do not depend on any protocol being
            // set.
            return ManagedComPort.GetPortNames();
        }

        /// <summary>
        /// Returns the protocol's own result, or false when none is active. The port name is stored
        /// in either case.
        /// </summary>
        public virtual bool SetComPort(string portName)
        {
            IComms protocol;
            bool result = false;

            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                result = protocol.SetComPort(portName);
            }
            
            this.comPort = portName;

            return result;
        }

        /// <summary>
        /// A fixed set of three rates, offered whichever protocol is active.
        /// </summary>
        public virtual int[] GetBaudRates()
        {
            int[] result = new int[] { 9600, 19200, 38400 };

            return result;
        }

        /// <summary>
        /// Always reports true, whether or not a protocol exists, and the protocol's own result is
        /// ignored.
        /// </summary>
        public virtual bool SetBaudRate(int baudRate)
        {
            IComms protocol;

            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                protocol.SetBaudRate(baudRate);
            }

            return true;
        }

        /// <summary>
        /// Like SetBaudRate, this returns true regardless of whether the setting reached a
        /// protocol.
        /// </summary>
        public virtual bool SetNetworkParity(ParitySetting setting)
        {
            IComms protocol;

            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                protocol.SetNetworkParity(setting);
            }
            
            return true;
        }

        /// <summary>
        /// Lists the four selectable protocol names in fixed order. "SimStarter" is not among them;
        /// it is reached by passing that literal to SetProtocol or through SetMode(Simulation).
        /// </summary>
        public virtual string[] GetProtocols()
        {
            string[] result = new string[4];

            result[0] = WMComms.APBinary.ZenleDorBinary.ProtocolName;
            result[1] = WMComms.ZenleDorAsciiProtocol.ZenleDorASCII.ProtocolName;
            result[2] = WMComms.ModbusProtocol.Modbus.ProtocolName;
            result[3] = Modbus_TCP.ProtocolName;

            return result;
        }

        /// <summary>
        /// Always returns true. For example, with "SimStarter" active,
        /// SetProtocol(Modbus.ProtocolName) shuts down the simulator, builds a Modbus object, wires
        /// it up and initialises it, and the same call again changes nothing.
        /// </summary>
        public virtual bool SetProtocol(string protocolName)
        {
            // A repeated request for the active name leaves the existing object, its settings and
            // its subscriptions untouched.
            if (this.activeProtocol == null || this.activeProtocolName != protocolName)
            {
                IComms protocol;
                
                //Make sure all comms are stopped        
                protocol = this.activeProtocol;
                if (protocol != null)
                {
                    protocol.Shutdown();
                }

                //Start the requested one:                
                if (protocolName == "SimStarter")
                {
                    this.activeProtocol = new SimStarterManager();
                }
                else if (protocolName == WMComms.APBinary.ZenleDorBinary.ProtocolName)
                {
                    this.activeProtocol = new WMComms.APBinary.ZenleDorBinary();
                }
                else if (protocolName == WMComms.ZenleDorAsciiProtocol.ZenleDorASCII.ProtocolName)
                {
                    this.activeProtocol = new WMComms.ZenleDorAsciiProtocol.ZenleDorASCII();
                }
                else if (protocolName == WMComms.ModbusProtocol.Modbus.ProtocolName)
                {
                    this.activeProtocol = new WMComms.ModbusProtocol.Modbus();
                }
                else if (protocolName == Modbus_TCP.ProtocolName)
                {
                    this.activeProtocol = new Modbus_TCP();
                }

                // The name is recorded before wiring so that later SetProtocol and SetMode calls
                // compare against the new protocol.
                this.activeProtocolName = protocolName;

                // Passes whatever SetProductList stored, which is null if it has not been called
                // yet.
                this.activeProtocol.SetProductList(this.winMasterProducts);
                // Each subscription routes the protocol's event to a private handler below that
                // re-raises it with the manager as sender.
                this.activeProtocol.NetworkStatusEvent += new NetworkStatusHandler(this.OnNetworkStatusEvent);
                this.activeProtocol.LiveDataEvent += new LiveDataHandler(this.OnLiveData);
                this.activeProtocol.NetSearchEvent += new NetSearchHandler(this.OnNetSearchUpdate);
                this.activeProtocol.StateChangeEvent += new StateChangeHandler(this.OnStarterStateChange);                
                this.activeProtocol.RegisterDataEvent += new RegisterDataHandler(this.OnRegisterDataEvent);
                this.activeProtocol.ReadTextEvent += new ReadTextHandler(this.OnReadTextEvent);
                this.activeProtocol.ParameterUploadEvent += new ParameterUploadHandler(this.OnParamUploadEvent);
                this.activeProtocol.SingleParameterUploadEvent += new SingleParameterUploadHandler(this.OnSingleParamUploadEvent);
                this.activeProtocol.SingleParameterDownloadEvent += new SingleParameterDownloadHandler(this.OnSingleParamDownloadEvent);
                this.activeProtocol.ParameterDownloadEvent += new ParameterDownloadHandler(this.OnParamDownloadEvent);

                // The stored delegates are passed as they are, so either may be null if it was not
                // registered before this call.
                this.activeProtocol.RegisterLogMessageDelegate(this.logMessageDelegate);
                this.activeProtocol.RegisterGetMessageDelegate(this.getMessageDelegate);

                // Initialise runs last, after handlers and delegates are attached, so events or
                // log messages produced during start-up already reach the manager's listeners.
                this.activeProtocol.Initialise();
            }
            return true;
        }

        /// <summary>
        /// Like the other forwarders, this copies activeProtocol into a local and calls through it
        /// only when it is not null; otherwise nothing happens.
        /// </summary>
        public virtual void EnableComms()
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.EnableComms();
            }
        }

        public virtual void DisableComms()
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.DisableComms();
            }
        }

        public virtual void SetCommsRetryCounter(int retryCount)
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.SetCommsRetryCounter(retryCount);
            }
        }
        
        /// <summary>
        /// Forwards the address to the active protocol; the manager keeps no record of which
        /// starter is active.
        /// </summary>
        public virtual void SetActiveStarter(int Address)
        {
            IComms protocol = this.activeProtocol;

            if (protocol != null)
            {
                activeProtocol.SetActiveStarter(Address);
            }
        }

        public virtual void ClearActiveStarter()
        {
            IComms protocol = this.activeProtocol;

            if (protocol != null)
            {
                activeProtocol.ClearActiveStarter();
            }
        }

        /// <summary>
        /// The command goes to a single starter by address, and nothing is returned. Any outcome
        /// reaches callers only through events the protocol raises.
        /// </summary>
        public virtual void SendCommand(StarterCommand command, int Address)
        {
            IComms protocol;

            protocol = this.activeProtocol;

            if (protocol != null)
            {                
                protocol.SendCommand(command, Address); 
            }
        }

        /// <summary>
        /// The address list is passed on as the same object, so a caller changing it afterwards may
        /// affect the protocol.
        /// </summary>
        public virtual void SendGroupCommand(StarterCommand Command, List<int> Addresses)
        {
            IComms protocol;

            protocol = this.activeProtocol;

            if (protocol != null)
            {
                protocol.SendGroupCommand(Command, Addresses);
            }
        }

        /// <summary>
        /// The template and the limit-check flag go to the protocol unchanged; the manager does no
        /// checking itself.
        /// </summary>
        public virtual void DownloadParameters(WMDatabase.ParameterSet psTemplate, int StarterAddress, bool checkParamLimits)
        {
            IComms protocol;
            
            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                protocol.DownloadParameters(psTemplate, StarterAddress, checkParamLimits);
            }
        }
        
        public virtual void CancelParamDownload()
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.CancelParamDownload();
            }
        }

        public virtual void UploadParameters(WMDatabase.ParameterSet ps, int StarterAddress)
        {
            IComms protocol;

            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                protocol.UploadParameters(ps, StarterAddress);
            }
        }

        /// <summary>
        /// The value is sent for a single parameter, identified by index and name, to one starter
        /// address.
        /// </summary>
        public virtual void UploadParameter(int parameterIndex, int parameterValue, string parameterName, int starterAddress)
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.UploadParameter(parameterIndex, parameterValue, parameterName, starterAddress);
            }
        }

        public virtual void DownloadParameter(int parameterIndex, int starterAddress, string parameterName)
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.DownloadParameter(parameterIndex, starterAddress, parameterName);
            }
        }

        /// <summary>
        /// The register range is passed on unvalidated; any data read comes back through
        /// RegisterDataEvent as re-raised by OnRegisterDataEvent.
        /// </summary>
        public virtual void ReadRegisters(int starterAddress, int startingRegister, int registerCount)
        {
            IComms protocol = this.activeProtocol;

            if (protocol != null)
            {
                protocol.ReadRegisters(starterAddress, startingRegister, registerCount);
            }
        }

        /// <summary>
        /// All pointer and index arguments and the text encoding are passed on untouched; results
        /// arrive through ReadTextEvent.
        /// </summary>
        public virtual void ReadText(int starterAddress, int primaryAddressPntr, int supplementaryIndex, int startingRegister, int secondaryAddressPntr, System.Text.Encoding encoding)
        {
            IComms protocol = this.activeProtocol;

            if (protocol != null)
            {
                protocol.ReadText(starterAddress, primaryAddressPntr,
                        supplementaryIndex, startingRegister, secondaryAddressPntr, encoding);
            }
        }

        public virtual void CancelParamUpload()
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.CancelParamUpload();
            }
        }

        /// <summary>
        /// Search progress reaches listeners through NetSearchEvent, re-raised by
        /// OnNetSearchUpdate.
        /// </summary>
        public virtual void StartNetSearch()
        {
            IComms protocol;

            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                protocol.StartNetSearch();
            }
        }

        public virtual void CancelNetSearch()
        {
            IComms protocol;

            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                protocol.CancelNetSearch();
            }
        }

        public virtual void PollStarter(NetStarterInfo netStarterInfo)
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.PollStarter(netStarterInfo);
            }
        }

        public virtual void RemoveNetStarter(int address)
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.RemoveNetStarter(address);
            }
        }

        public virtual void UpdateSixWireFlag(int address, bool sixWireEnabled)
        {
            IComms protocol = this.activeProtocol;
            if (protocol != null)
            {
                protocol.UpdateSixWireFlag(address, sixWireEnabled);
            }
        }

        /// <summary>
        /// Returns false when no protocol is set, so callers cannot tell an offline starter from
        /// having no protocol.
        /// </summary>
        public virtual bool IsStarterOnline(int address)
        {
            IComms protocol;
            bool result = false;
            
            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                result = protocol.IsStarterOnline(address);
            }
            return result;
        }

        public virtual void SimulateTrip(int address, int tripCode)
        {
            IComms protocol = this.activeProtocol;

            if (protocol != null)
            {
                protocol.SimulateTrip(address, tripCode);
            }
        }

        /// <summary>
        /// Stored for the next protocol built by SetProtocol; the current protocol is not updated.
        /// </summary>
        public virtual void RegisterLogMessageDelegate(LogMessageDelegate logCallback)
        {
            this.logMessageDelegate = logCallback;
        }

        public virtual void RegisterGetMessageDelegate(GetMessageDelegate logCallback)
        {
            this.getMessageDelegate = logCallback;
        }

        /// <summary>
        /// The protocol is shut down, but the reference and its name are kept. A later SetProtocol
        /// with the same name therefore leaves this shut-down object in place.
        /// </summary>
        public virtual void Shutdown()
        {
            IComms protocol;

            protocol = this.activeProtocol;
            
            if (protocol != null)
            {
                protocol.Shutdown();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Listeners attach here once; the subscriptions survive protocol changes because
        /// SetProtocol subscribes the manager to each new protocol.
        /// </summary>
        public virtual event LiveDataHandler LiveDataEvent;
        public virtual event NetSearchHandler NetSearchEvent;        
        public virtual event ParameterDownloadHandler ParameterDownloadEvent;
        public virtual event ParameterUploadHandler ParameterUploadEvent;
        public virtual event SingleParameterUploadHandler SingleParameterUploadEvent;
        public virtual event SingleParameterDownloadHandler SingleParameterDownloadEvent;        
        public virtual event CommsErrorHandler CommsErrorEvent;
        public virtual event StateChangeHandler StateChangeEvent;
        public virtual event NetworkStatusHandler NetworkStatusEvent;        
        public virtual event RegisterDataHandler RegisterDataEvent;
        public virtual event ReadTextHandler ReadTextEvent;

        /// <summary>
        /// Each raise helper copies the event into a local before the null check, so a listener
        /// unsubscribing in between cannot cause a call on null.
        /// </summary>
        protected virtual void raise_LiveDataEvent(object sender, LiveDataEventArgs e)
        {
            LiveDataHandler handler = this.LiveDataEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_NetSearchEvent(object sender, NetSearchEventArgs e)
        {
            NetSearchHandler handler = this.NetSearchEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_ParameterDownloadEvent(object sender, ParamDownloadEventArgs e)
        {
            ParameterDownloadHandler handler = this.ParameterDownloadEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_ParameterUploadEvent(object sender, ParamUploadEventArgs e)
        {
            ParameterUploadHandler handler = this.ParameterUploadEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_SingleParameterUploadEvent(object sender, ParamUploadEventArgs e)
        {
            SingleParameterUploadHandler handler = this.SingleParameterUploadEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_SingleParameterDownloadEvent(object sender, ParamDownloadEventArgs e)
        {
            SingleParameterDownloadHandler handler = this.SingleParameterDownloadEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_CommsErrorEvent(object sender, CommsErrorEventArgs e)
        {
            CommsErrorHandler handler = this.CommsErrorEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_StateChangeEvent(object sender, StarterStateChangeEventArgs e)
        {
            StateChangeHandler handler = this.StateChangeEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_NetworkStatusEvent(object sender, NetworkStatusEventArgs e)
        {
            NetworkStatusHandler handler = this.NetworkStatusEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_RegisterDataEvent(object sender, RegisterEventArgs e)
        {
            RegisterDataHandler handler = this.RegisterDataEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void raise_ReadTextEvent(object sender, ReadTextEventArgs e)
        {
            ReadTextHandler handler = this.ReadTextEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Write-only and not stored, so only the protocol active at the time receives the value; a
        /// protocol built later by SetProtocol is not given it.
        /// </summary>
        public virtual bool LogNetworkTraffic
        {
            set
            {
                IComms protocol = this.activeProtocol;
                if (protocol != null)
                {
                    protocol.LogNetworkTraffic = value;
                }
            }
        }

        
        // The following methods handle the events fired by the active protocol and re-fires them as being
        // from the CommsManager.

        private void OnLiveData(object sender, LiveDataEventArgs e)
        {
            this.raise_LiveDataEvent(this, e);
        }

        private void OnNetSearchUpdate(object sender, NetSearchEventArgs e)
        {
            this.raise_NetSearchEvent(this, e);
        }

        private void OnNetworkStatusEvent(object sender, NetworkStatusEventArgs e)
        {
            // Status events from the protocol and those SetMode raises itself reach listeners
            // through the same raise_NetworkStatusEvent with the manager as sender.
            this.raise_NetworkStatusEvent(this, e);
        }

        private void OnRegisterDataEvent(object sender, RegisterEventArgs e)
        {
            this.raise_RegisterDataEvent(this, e);
        }

        private void OnReadTextEvent(object sender, ReadTextEventArgs e)
        {
            this.raise_ReadTextEvent(this, e);
        }

        private void OnParamUploadEvent(object sender, ParamUploadEventArgs e)
        {
            this.raise_ParameterUploadEvent(this, e);
        }
        
        private void OnSingleParamUploadEvent(object sender, ParamUploadEventArgs e)
        {
            this.raise_SingleParameterUploadEvent(this, e);
        }

        private void OnSingleParamDownloadEvent(object sender, ParamDownloadEventArgs e)
        {
            this.raise_SingleParameterDownloadEvent(this, e);
        }

        private void OnParamDownloadEvent(object sender, ParamDownloadEventArgs e)
        {
            this.raise_ParameterDownloadEvent(this, e);
        }

        private void OnStarterStateChange(object sender, StarterStateChangeEventArgs e)
        {
            this.raise_StateChangeEvent(this, e);
        }

        #endregion
    }
}
