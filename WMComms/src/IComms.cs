using System;
using System.Collections.Generic;
using System.Text;

using WMDatabase;

namespace WMComms
{
    #region Enums

    /// <summary>
    /// This enumeration defines the operating modes available within the Starter Comms module
    /// </summary>
    public enum CommsMode
    {
        /// <summary>
        /// No values are given, so the members take 0, 1, 2, 3 in declaration order. Inserting or
        /// reordering members changes any number already stored for a mode.
        /// </summary>
        Online,
        Offline,
        Simulation,
        /// <summary>
        /// NoChange is not one of the three modes that SetMode's documentation names (online,
        /// offline, simulation).
        /// </summary>
        NoChange,
        Error,
        // Other spellings of the same modes used by the protocols and WinMaster
        Standby = Online, CommsOnline = Online, RS_STANDBY = Online, PollingMode = Online,
        Normal = Offline, CommsOffline = Offline, RS_NONE = Offline, SetupMode = Offline,
        CommsError = Error, RS_ERROR = Error
    }

    /// <summary>
    /// These enumerations contain the different serial port parity settings
    /// </summary>
    public enum ParitySetting
    {
        /// <summary>
        /// The implicit values run 0 to 3 in this order. Reordering changes the meaning of any
        /// stored number.
        /// </summary>
        NoParity,
        Even,
        Odd,
        TenBit,
        // Other spellings of the same settings
        None = NoParity, NONE = NoParity, ParityOFF = NoParity,
        EVEN = Even, ParityEVEN = Even,
        ODD = Odd, ParityODD = Odd,
        ONE = TenBit, ParityMARK = TenBit
    }

    /// <summary>
    /// This enumeration defines the different operating states a starter can have
    /// </summary>
    public enum StarterStatus
    {
        /// <summary>
        /// Unknown is first, so it has the value zero and is what an unassigned StarterStatus field
        /// or default(StarterStatus) holds.
        /// </summary>
        Unknown,
        Connecting,
        Online,
        Waiting,
        Starting,
        Running,
        Stopping,
        PreStartDelay,
        Tripped,
        Programming,
        JogForward,
        JogReverse,
        RestartDelay,
        Offline,
        Ready,
        QuickStarting,
        Recovering,
        Disabled,
        // Other spellings of the same states
        OffLine = Offline, OFFLINE = Offline, CS_OFFLINE = Offline,
        Stopped = Ready, Off = Ready,
        RUNNING_KICK = QuickStarting,
        Resetting = Recovering, RESETTING = Recovering,
        Indeterminate = Unknown, NO_SUCH_STARTER = Unknown,
        Scanning = Connecting,
        StandBy = Waiting,
        STARTING = Starting, Rising = Starting, RUNNING_LIMITED = Starting,
        RUNNING_FULL = Running, UP_TO_SPEED = Running, BypassRun = Running, OverloadLimit = Running,
        STOPPING = Stopping, Decelerating = Stopping, Braking = Stopping, DCINJECTING = Stopping, StoppingMode1 = Stopping, StoppingMode2 = Stopping,
        TRIPPED = Tripped, Faulted = Tripped,
        ConfigurationAboutToStart = Programming
    }

    /// <summary>
    /// This enumeration defines the local user requests that can be sent to a starter
    /// </summary>
    public enum StarterCommand
    {
        /// <summary>
        /// The implicit values run 0 to 4 in declaration order. Append new commands at the end to
        /// keep existing values unchanged.
        /// </summary>
        Start,
        Stop,
        Reset,
        QuickStop,
        ForceTrip,
        OverrideStarter,
        RESET_LIVEPARAMS,
        // Other spellings of the same commands
        START = Start, RUN = Start, StartStarter = Start,
        STOP = Stop, StopStarter = Stop,
        RESET = Reset, ResetStarter = Reset,
        QUICK_STOP = QuickStop, QUICKSTOP = QuickStop, Kickstart = QuickStop,
        FORCE_TRIP = ForceTrip, Trip = ForceTrip, KlixonTrip = ForceTrip
    }

    /// <summary>
    /// This enumeration defines the types of status request messages that can be sent to
    /// the starter.
    /// </summary>
    public enum StatusRequest
    {
        /// <summary>
        /// The implicit values run 0 to 9 in declaration order. Reordering shifts every value after
        /// the change.
        /// </summary>
        Version,
        TripCode,
        ProductType,
        ModelIndex,
        StarterState,
        Current,
        Temperature,
        CurrentPercent,
        ReadParameters,
        WriteParameters
    }

    /// <summary>
    /// This enumeration defines the operating modes of the simulated starter
    /// </summary>
    public enum SimStarterMode
    {
        Master,
        Slave
    }

    /// <summary>
    /// This enumeration defines a type of comms error event that has occured
    /// </summary>
    [Serializable]
    public enum CommsErrorType
    {
        /// <summary>
        /// This type is serialized by its underlying value (SerialPort is 0, IncompatibleStarter is
        /// 4). Reordering would change what previously serialized data means.
        /// </summary>
        SerialPort,
        StarterOffline,
        ConnectionFailure,
        CommandFailure,
        IncompatibleStarter,
        // Other spellings of the same errors
        NONE = SerialPort, Rfl0001 = SerialPort, CE_COMPORT = SerialPort, CommsWarning = SerialPort,
        STARTER_ERROR = StarterOffline, Wmc0014 = StarterOffline, StatusMessage = StarterOffline,
        CommsTimeout = ConnectionFailure,
        CommsError = CommandFailure, CE_COMMS_ACTION = CommandFailure
    }

    /// <summary>
    /// This enumeration defines the method the comms error handling routines use to 'display' the error message.  The message
    /// can either be shown as a msgbox or written to the error log displayed at the bottom of the application GUI.
    /// </summary>
    public enum CommsErrorOutput
    {
        /// <summary>
        /// The values are given explicitly, so the numbers stay 0 and 1 even if the members are
        /// reordered.
        /// </summary>
        ShowMessageBox = 0,
        LogOnly = 1,
        // Other spellings of the same outputs
        AlertBox = ShowMessageBox, CO_DIALOGBOX = ShowMessageBox, COMPORT = ShowMessageBox, CommsMsgBox = ShowMessageBox,
        CO_LOGFILE = LogOnly
    }


    public enum TestBoraw
    {
        /// <summary>
        /// The values are fixed explicitly at 0, 1 and 2.
        /// </summary>
        Tomoy = 0,
        Bayot = 1,
        Pusa = 2
    }

    #endregion

    #region Delegate handlers

    /// <summary>
    /// Functional prototype for the state change event.  This event is used to trigger the updating of the MicroStart+ network status display.
    /// </summary>
    /// <param name="sender">Object raising the event</param> 
    /// <param name="e">StarterStateChangeEventArgs class containing the event data</param>
    public delegate void StateChangeHandler(object sender, StarterStateChangeEventArgs e);

    /// <summary>
    /// Functional prototype for the net search event.  This event is used to trigger the updating of the MicroStart+ network search status display.
    /// </summary>
    /// <param name="sender">Object raising the event</param>
    /// <param name="e">NetSearchEventArgs class containing the event data</param>
    public delegate void NetSearchHandler(object sender, NetSearchEventArgs e);

    /// <summary>
    /// Functional prototype for the param download event.  This event is triggered when the state of the parameter download process changes.
    /// </summary>
    /// <param name="sender">Object raising the event</param>
    /// <param name="e">ParamDownloadEventArgs class containing the event data</param>
    public delegate void ParameterDownloadHandler(object sender, ParamDownloadEventArgs e);

    /// <summary>
    /// Functional prototype for the param upload event.  This event is triggered when the state of the parameter upload process changes.
    /// </summary>
    /// <param name="sender">Object raising the event</param>
    /// <param name="e">ParamUploadEventArgs class containing the event data</param>
    public delegate void ParameterUploadHandler(object sender, ParamUploadEventArgs e);

    /// <summary>
    /// Functional prototype for the live data event.  This event is triggered when the live data messages are received from the starter.
    /// </summary>
    /// <param name="sender">Object raising the event</param>
    /// <param name="e">LiveDataEventArgs class containing the event data</param>
    public delegate void LiveDataHandler(object sender, LiveDataEventArgs e);

    /// <summary>
    /// Functional prototype for the single param upload event.  This event is triggered when the upload result for a single parameter upload is ready to be sent
    /// to the upper level application
    /// </summary>
    /// <param name="sender">Object raising the event</param>
    /// <param name="e">ParamUploadEventArgs class containing the event data</param>
    public delegate void SingleParameterUploadHandler(object sender, ParamUploadEventArgs e);

    /// <summary>
    /// Functional prototype for the single param download event. This event is triggered when a paramter download using the 'download a
    /// single parameter' command is completed.
    /// </summary>
    /// <param name="sender">Object raising the event</param>
    /// <param name="e">ParamDownloadEventArgs class containing the event data</param>
    public delegate void SingleParameterDownloadHandler(object sender, ParamDownloadEventArgs e);

    /// <summary>
    /// Functional prototype for the network status event.  This event is triggered when the network status message sent by the network
    /// master has been received, decoded by the comms module and is ready to be sent to the upper level application.  It contains the
    /// flame icon state and packet error rate value.
    /// </summary>
    /// <param name="sender">Object raising the event</param>
    /// <param name="e">NetworkStatusEventArgs class containing the event data</param>
    public delegate void NetworkStatusHandler(object sender, NetworkStatusEventArgs e);

    /// <summary>
    /// Functional prototype for the register read event.  This event is trigged when one or more registers are read from the starter.
    /// </summary>
    /// <param name="sender">Object raising the event</param> 
    /// <param name="e">RegisterEventArgs class containing the event data</param>
    public delegate void RegisterDataHandler(object sender, RegisterEventArgs e);

    /// <summary>
    /// Functional prototype for the read text event. This event is trigged when a text string is read from the starter.
    /// </summary>
    /// <param name="sender">Object raising the event</param> 
    /// <param name="e">ReadTextEventArgs class containing the event data</param>
    public delegate void ReadTextHandler(object sender, ReadTextEventArgs e);

    /// <summary>
    /// Function prototype for the comms error handling.  The method(s) that handle various comms errors must be registered with the
    /// callback created by this function.
    /// </summary>
    /// <param name="sender">Object raising the event</param> 
    /// <param name="e">CommsErrorEventArgs class containing the event data</param>
    public delegate void CommsErrorHandler(object sender, CommsErrorEventArgs e);

    /// <summary>
    /// Function prototype for the callback routines that handle diagnostic log messages.  The method(s) that handle log messages
    /// must be registered with the callback created by this function.
    /// </summary>
    /// <param name="message">String containing the diagnostic log message</param>
    public delegate void LogMessageDelegate(string message);

    /// <summary>
    /// Functional prototype for the translation callback.  The method(s) that handle translation of text messages must be registered
    /// with the callback created by this function.
    /// </summary>
    /// <param name="key">Key identifying the text string that needs to be translated</param>
    /// <returns>String containing the translated text message.</returns>
    public delegate string GetMessageDelegate(string key);

    #endregion

    /// <summary>
    /// Public interface for the Starter Comms module.  This interface exposes all of the methods and events required to communicate
    /// with and control MicroStart+, SMC and Ultra Vision starters.
    /// </summary>
    public interface IComms
    {
        #region Public Events

        /// <summary>
        /// This event is triggered when updated live data is received from the starter.  It contains the information shown on the
        /// main GUI screen such as voltages, currents, phase numbers, phase difference, frequency.
        /// </summary>
        event LiveDataHandler LiveDataEvent;

        /// <summary>
        /// This event is triggered when the operating state of the starter connected to the PC changes.  It contains information necessary
        /// to control the display of the flame icon and operating state.
        /// </summary>
        event StateChangeHandler StateChangeEvent;

        /// <summary>
        /// This event is triggered when the state of the network search operation changes and contains information about the current state
        /// of the search, the negotiated slot time and a list of search results indicating starters that are now connected.
        /// </summary>
        event NetSearchHandler NetSearchEvent;

        /// <summary>
        /// This event is triggered when the state of the parameter download process changes.  When triggered it contains the number of parameters
        /// in the download and the index of the next parameter to be written.  Once the download has completed it contains a flag indicating the success
        /// or failure of the transfer and a list of parameter indices and names of parameters out of range for the starter that has been connected to.
        /// </summary>
        event ParameterDownloadHandler ParameterDownloadEvent;

        /// <summary>
        /// This event is triggered when the state of the parameter upload process changes.  When triggered it contains the number of parameters
        /// in the upload and the index of the next parameter to be read.  Once the upload has completed it contains a flag indicating the success
        /// or failure of the transfer and a list of parameters whose revision code indicates the starter's revision is not 100% supported.
        /// </summary>
        event ParameterUploadHandler ParameterUploadEvent;

        /// <summary>
        /// This event is triggered when the upload result for a single parameter upload is ready to be sent
        /// to the upper level application.  It contains the value of the parameter just read and a flag indicating the
        /// success or failure of the upload.
        /// </summary>
        event SingleParameterUploadHandler SingleParameterUploadEvent;

        /// <summary>
        /// This event is triggered when a paramter download using the 'download a single parameter' command is completed.
        /// It contains the value of the parameter just read and a flag indicating the
        /// success or failure of the download.
        /// </summary>
        event SingleParameterDownloadHandler SingleParameterDownloadEvent;

        /// <summary>
        /// This event is triggered when the network status message sent by the network
        /// master has been received, decoded by the comms module and is ready to be sent to the upper level application.  It contains the
        /// flame icon state and packet error rate value.
        /// </summary>
        event NetworkStatusHandler NetworkStatusEvent;

        /// <summary>
        /// This event is trigged when one or more registers are read from the starter.  It contains the flag indicating whether the register
        /// read was successful or not and the registers that were read from the connected starter.
        /// </summary>
        event RegisterDataHandler RegisterDataEvent;

        /// <summary>
        /// This event is trigged when a string of text is read from the starter.  It contains the flag indicating whether the text
        /// read was successful or not and the text that was read from the connected starter.
        /// </summary>
        event ReadTextHandler ReadTextEvent;

        #endregion

        #region Public Methods

        /// <summary>
        /// The Initialise method does any first time setup of the starter comms module such as loading the operating mode from the user setting and creating
        /// the net search, param tx and param rx state machine classes.  It also configures any callbacks used with other modules.
        /// </summary>
        void Initialise();

        /// <summary>
        /// This method sets the operating mode of the starter comms module to online, offline or simulation mode.
        /// </summary>
        /// <param name="mode">Mode to change the comms module to, either online, offline or simulation</param>
        /// <returns>True if the mode change was successful, false otherwise</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetMode(CommsMode mode);

        /// <summary>
        /// This method copies a list of starters (ProductRecord objects) to its own internal list which is then used during new connection
        /// requests.
        /// </summary>
        /// <param name="productList">Array of ProductRecord objects containing the new list of products</param>
        void SetProductList(ProductRecord[] productList);

        /// <summary>
        /// This method returns a list of available com ports on the PC.
        /// </summary>
        /// <returns>String containing details of com ports available for use</returns>
        string[] GetComPorts();

        /// <summary>
        /// This method returns the available baud rate settings of the serial port.
        /// </summary>
        /// <returns>Integer array containing the available comms baud rates</returns>
        int[] GetBaudRates();

        /// <summary>
        /// This method sets the com port to be used with the comms module.
        /// </summary>
        /// <param name="portName">Name of the com port to be used.</param>
        /// <returns>True if the port name could be found on the PC and the port set, false otherwise.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetComPort(string portName);

        /// <summary>
        /// This method sets the parity of the serial port used to communicate with the starter.
        /// </summary>
        /// <param name="setting">Parity setting of the comms module serial port</param>
        /// <returns>True if the parity was changed, false otherwise</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetNetworkParity(ParitySetting setting);

        /// <summary>
        /// This method sets the comms baud rate to the value passed as an argument.
        /// </summary>
        /// <param name="baudRate">Baud rate value to use with the serial port.</param>
        /// <returns>True if baud rate was changed, false otherwise.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetBaudRate(int baudRate);

        /// <summary>
        /// This method returns a string array of available serial port protocols.
        /// </summary>
        /// <returns>String array of available protocol names</returns>
        string[] GetProtocols();

        /// <summary>
        /// This method sets the serial protocol to use with the active network.
        /// </summary>
        /// <param name="ProtocolName">Name of the protocol to use</param>
        /// <returns>True if the protocol is changed, false otherwise (i.e. unrecognised protocol string)</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetProtocol(string ProtocolName);

        /// <summary>
        /// This method enables the comms module.  No communications from this module will occur until this method is called.
        /// </summary>
        void EnableComms();

        /// <summary>
        /// This method disables the comms module.  No communications from the this module will occur until the EnableComms() method is called.
        /// </summary>
        void DisableComms();

        /// <summary>
        /// Sets the number of send attempts allowed when a comms error has occurred.
        /// </summary>
        /// <param name="retryCount">New retry count, 0 = retries disabled.</param>
        void SetCommsRetryCounter(int retryCount);

        /// <summary>
        /// This method sets the address of the starter to communicate with.  This address is added to the connect, reset, stop, start and status poll messages.
        /// </summary>
        /// <param name="Address">Address to be stored and used with all starter messages from the comms module</param>
        void SetActiveStarter(int Address);

        /// <summary>
        /// This method clears the address of the starter to communicate with.  This address is used with all the comms module's starter messages, setting it to zero
        /// stops its use in later messages.
        /// </summary>
        void ClearActiveStarter();

        /// <summary>
        /// This method builds and sends a command message such as reset, stop or start to the starter with the specified address.
        /// </summary>
        /// <param name="Command">Command to be sent to the starter expressed in the StarterCommand enum</param>
        /// <param name="Address">Address of the starter to send the command to</param>
        void SendCommand(StarterCommand Command, int Address);

        /// <summary>
        /// This method builds and sends a group command of the type specified in the Command parameter to all the starters in the Addresses parameter.
        /// </summary>
        /// <param name="Command">Command to be sent the list of starters</param>
        /// <param name="Addresses">List of address to send the command to</param>
        void SendGroupCommand(StarterCommand Command, List<int> Addresses);

        /// <summary>
        /// This method sets the object reference and address to be used in the param download messages to the specified values.  2 downloads
        /// can be perfomed in parallel to different starters but only if they are not sharing the same parameter set object as well.
        /// </summary>
        /// <param name="psTemplate">Parameter set object containing the parameter indices and values to download to the starter</param>
        /// <param name="StarterAddress">Address of the starter to download the parameter set object to</param>
        /// <param name="checkParamLimits">Test and report parameters in the parameter set that are out of range for the starter</param>
        void DownloadParameters(ParameterSet psTemplate, int StarterAddress, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool checkParamLimits);

        /// <summary>
        /// This method cancels any currently running param download to the starter.
        /// </summary>
        void CancelParamDownload();

        /// <summary>
        /// This method sets the parameter set object reference and address to be used in the param upload messages to the specified values.  3 uploads
        /// can be performed in parallel to different starters but only if they are not sharing the same parameter set object as well, a check is performed
        /// to enforce this restriction.  The parameter set objects used for uploads cannot be concurrently downloading as well.
        /// </summary>
        /// <param name="ps">Set of parameters to be updated during the parameter upload</param>
        /// <param name="StarterAddress">Address of the starter update the parameter set object from</param>
        void UploadParameters(ParameterSet ps, int StarterAddress);

        /// <summary>
        /// This method sends a single parameter to a starter using the new 'download single parameter' command.
        /// </summary>
        /// <param name="parameterIndex">Index of the parameter to download</param>
        /// <param name="parameterValue">Value of the parameter</param>
        /// <param name="parameterName">Name of the parameter</param>
        /// <param name="starterAddress">Address of the starter to download the parameter to</param>
        void UploadParameter(int parameterIndex, int parameterValue, string parameterName, int starterAddress);

        /// <summary>
        /// This method downloads a single parameter from a starter using the new 'download single parameter' command.
        /// </summary>
        /// <param name="parameterIndex">Index of the parameter to download</param>
        /// <param name="starterAddress">Address of the starter to download the parameter from</param>
        /// <param name="parameterName">Name of the parameter.</param>
        void DownloadParameter(int parameterIndex, int starterAddress, string parameterName);

        /// <summary>
        /// This method cancels any currently running param upload from the starter.
        /// </summary>
        void CancelParamUpload();

        /// <summary>
        /// Reads one or more registers from the starter with the specified address and raises a register data event when the data is received.
        /// </summary>
        /// <param name="starterAddress">Address of the starter to read the registers from.</param>
        /// <param name="startingRegister">Index of the first register to read.</param>
        /// <param name="registerCount">Number of registers to read.</param>
        void ReadRegisters(int starterAddress, int startingRegister, int registerCount);

        /// <summary>
        /// This method reads a character string from the starter and raises an event with the result when the text is returned.
        /// BWT77605 Software Platform Interface v1 5a.doc (sheet on TG Ultra) described the operation of this service.
        /// </summary>
        /// <param name="starterAddress">Address of the starter to read the string from.</param>
        /// <param name="primaryAddressPntr">Primary address of the text tables in the starter.  This is typically 25 for UltraVision top terminal text 
        /// or 30 for UltraVision power terminal text.</param>
        /// <param name="supplementaryIndex">Index of the register that contains the string list table start address.</param>
        /// <param name="startingRegister">Index of the register that contains the string pointer index.  The string pointer index is used to lookup the string 
        /// table start address and must be between 0 and 64</param>
        /// <param name="secondaryAddressPntr">Index of the register that contains the index of the string to be read</param>
        /// <param name="encoding">Encoding used to convert the register data to text.</param>
        void ReadText(int starterAddress, int primaryAddressPntr, int supplementaryIndex, int startingRegister, int secondaryAddressPntr, System.Text.Encoding encoding);

        /// <summary>
        /// This method sets the net search state machine class to the ongoing state so that the transmit method of the state machine
        /// can then be called from the main data tx method.
        /// </summary>
        void StartNetSearch();

        /// <summary>
        /// This method clears the ongoing state of the net search state machine to prevent it being run during the comms module's data tx cycle.
        /// </summary>
        void CancelNetSearch();

        /// <summary>
        /// This method passes the necessary data to the comms state machine class to allow it to poll a newly connected starter.
        /// </summary>
        /// <param name="netStarterInfo">NetStarterInfo class containing all the information needed to poll a newly connected starter</param>
        void PollStarter(NetStarterInfo netStarterInfo);

        /// <summary>
        /// This method removes a starter from the comms module's list of connected starters, removes it from the data tx class and sends a command to 
        /// the starter to force it back into the unconnected state.
        /// </summary>
        /// <param name="address">Address of the starter to be removed</param>
        void RemoveNetStarter(int address);

        /// <summary>
        /// This method updates the six wire comms flag for the starter with the specified address.
        /// </summary>
        /// <param name="address">Address of the starter to update the six wire status for</param>
        /// <param name="sixWireEnabled">Flag indicating whether the starter six wire comms mode is enabled or not</param>
        void UpdateSixWireFlag(int address, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool sixWireEnabled);

        /// <summary>
        /// This method checks the operating status of the starter with the specified address.
        /// </summary>
        /// <param name="address">Address of the starter to check the operating status of</param>
        /// <returns>True if the starter is online, false otherwise</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool IsStarterOnline(int address);

        /// <summary>
        /// This method causes a starter to trip on Max Time Starting or Max Current during current starting with the trip code from the value of the tripCode parameter.
        /// </summary>
        /// <param name="address">Address of the starter to trip.</param>
        /// <param name="tripCode">Trip code to be used.</param>
        void SimulateTrip(int address, int tripCode);

        /// <summary>
        /// This method registers the function to used to handle logging with the comms layer
        /// </summary>
        /// <param name="logCallback">Reference to the callback function to be used</param>
        void RegisterLogMessageDelegate(LogMessageDelegate logCallback);

        /// <summary>
        /// This method registers the callback used to translate text messages generated by the module.
        /// </summary>
        /// <param name="messageCallback">Translation callback.</param>
        void RegisterGetMessageDelegate(GetMessageDelegate messageCallback);

        /// <summary>
        /// This method shuts down the comms module and starter hashtable.
        /// </summary>
        void Shutdown();

        #endregion

        #region Public Properties

        /// <summary>
        /// A flag used to indicate whether logging of Tx and Rx network traffic has been enabled or not
        /// </summary>
        bool LogNetworkTraffic
        {
            // The property has only a setter, so callers can switch traffic logging but cannot
            // read it back through this interface. U1 marshals the bool as one byte, matching the
            // bool returns and parameters elsewhere in the interface.
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }

        #endregion
    }
}
