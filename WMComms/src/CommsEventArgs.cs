/*
 * Defines the event-argument classes that carry starter live data, state changes, network search
 * progress, parameter transfer progress, comms errors and network status to event handlers. Most
 * are mutable property bags that the raiser fills in after construction. A few values are fixed by
 * a constructor and exposed read-only: the starter address of a transfer, the error type of a
 * comms error, and the mode and error details of a network status change. Only the live data and
 * state change classes carry the Serializable attribute.
 */
using System;

namespace WMComms
{
    #region LiveDataEventArgs Class

    /// <summary>
    /// Every field is an int, bool, string or StarterStatus enum, so instances can be serialized
    /// with the attribute alone.
    /// </summary>
    [Serializable]
    public class LiveDataEventArgs : System.EventArgs
    {
        private int address;
        private int crrnt;
        private int temp;
        private bool fwdPhaseRot;
        private bool warningOn;
        private StarterStatus strtrState;
        private bool stateChanged;
        private int tripCode;
        private string parametersRevision;
        private int protocolRevision;
        private bool modelNumberAvailable;

        /// <summary>
        /// Nothing is initialised, so a fresh instance holds 0, false and a null
        /// ParametersRevision. StarterState is StarterStatus.Unknown, because Unknown is the first
        /// enum member with value 0.
        /// </summary>
        public LiveDataEventArgs()
        {
        }

        public int Address
        {
            get { return address; }
            set { address = value; }
        }

        public int Current
        {
            get { return crrnt; }
            set { crrnt = value; }
        }

        public int Temperature
        {
            get { return temp; }
            set { temp = value; }
        }

        public bool ForwardPhaseRotation
        {
            get { return fwdPhaseRot; }
            set { fwdPhaseRot= value; }
        }

        public bool WarningOn
        {
            get { return warningOn; }
            set { warningOn = value; }
        }

        public StarterStatus StarterState
        {
            get { return strtrState; }
            set { strtrState = value; }
        }

        /// <summary>
        /// This is a plain flag set by whoever raises the event, and nothing here compares it
        /// against StarterState.
        /// </summary>
        public bool StateChanged
        {
            get { return stateChanged; }
            set { stateChanged = value; }
        }
        public int TripCode
        {
            get { return tripCode; }
            set { tripCode = value; }
        }

        /// <summary>
        /// The parameters revision is a string here but an int in StarterStateChangeEventArgs, so
        /// passing it between the two needs a conversion.
        /// </summary>
        public string ParametersRevision
        {
            get { return parametersRevision; }
            set { parametersRevision = value; }
        }

        public int ProtocolRevision
        {
            get { return protocolRevision; }
            set { protocolRevision = value; }
        }

        public bool ModelNumberAvailable
        {
            get { return modelNumberAvailable; }
            set { modelNumberAvailable = value; }
        }
    }
    #endregion

    #region StarterStateChangeEventArgs Class
    /// <summary>
    /// Serializable for the same reason as LiveDataEventArgs: all of its fields are value types or
    /// an enum.
    /// </summary>
    [Serializable]
    public class StarterStateChangeEventArgs : System.EventArgs
    {
        private int address;
        private StarterStatus state;
        private int tripCode;
        private int parametersRevision;
        private int protocolRevision;
        private bool modelNumberAvailable;

        /// <summary>
        /// All fields keep their defaults, so State starts as StarterStatus.Unknown and TripCode as
        /// 0 until the raiser sets them.
        /// </summary>
        public StarterStateChangeEventArgs()
        {
        }

        public int Address
        {
            get { return address; }
            set { address = value; }
        }

        public StarterStatus State
        {
            get { return state; }
            set { state = value; }
        }

        public int TripCode
        {
            get { return tripCode; }
            set { tripCode = value; }
        }

        public int ParametersRevision
        {
            get { return parametersRevision; }
            set { parametersRevision = value; }
        }

        public int ProtocolRevision
        {
            get { return protocolRevision; }
            set { protocolRevision = value; }
        }

        public bool ModelNumberAvailable
        {
            get { return modelNumberAvailable; }
            set { modelNumberAvailable = value; }
        }

    }
    #endregion

    #region NetSearchEventArgs Class

    public class NetSearchEventArgs : System.EventArgs
    {
        private int address;
        private bool starterFound;
        private bool searchComplete;
        private int productCode;
        private string paramSetRevision;
        private int modelIndex;

        /// <summary>
        /// The three assignments set the values the fields would hold anyway. ProductCode and
        /// ModelIndex stay 0 and ParamSetRevision stays null until set.
        /// </summary>
        public NetSearchEventArgs()
        {
            address = 0;
            starterFound = false;
            searchComplete = false;
        }

        /// <summary>
        /// The last address probed by the search is exposed under a different name from its backing
        /// field.
        /// </summary>
        public int LastAddress
        {
            get { return address; }
            set { address = value; }
        }

        public bool StarterFound
        {
            get { return starterFound; }
            set { starterFound = value; }
        }

        public bool SearchComplete
        {
            get { return searchComplete; }
            set { searchComplete = value; }
        }

        public int ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }

        public string ParamSetRevision
        {
            get { return paramSetRevision; }
            set { paramSetRevision = value; }
        }

        public int ModelIndex
        {
            get { return modelIndex; }
            set { modelIndex = value; }
        }

    }
    #endregion

    #region ParamDownloadEventArgs Class

    /// <summary>
    /// The target starter address is fixed when the instance is created. Progress, completion and
    /// error flags are updated through setters as the download runs.
    /// </summary>
    public class ParamDownloadEventArgs : System.EventArgs
    {
        private WMDatabase.ParameterSet paramSet;
        private int singleDownloadParamValue;
        /// <summary>
        /// Percent is stored as given, with no clamping to 0..100.
        /// </summary>
        private int percent;
        private bool downloadComplete;
        private bool downloadError;
        private int starterAddress;

        /// <summary>
        /// Completion and error both start false, so a new instance reads as a download still in
        /// progress.
        /// </summary>
        public ParamDownloadEventArgs(int address)
        {
            starterAddress = address;
            downloadComplete = false;
            downloadError = false;
        }

        public WMDatabase.ParameterSet ParamSet
        {
            get { return paramSet; }
            set { paramSet= value; }
        }

        public int SingleDownloadParamValue
        {
            get { return singleDownloadParamValue; }
            set { singleDownloadParamValue = value; }
        }
        public int Percent
        {
            get { return percent; }
            set { percent = value; }
        }

        public bool DownloadComplete
        {
            get { return downloadComplete; }
            set { downloadComplete = value; }
        }

        public bool DownloadError
        {
            get { return downloadError; }
            set { downloadError = value; }
        }

        /// <summary>
        /// There is no setter, so a handler cannot retarget the event to another starter.
        /// </summary>
        public int StarterAddress
        {
            get { return starterAddress; }
        }
    }

    #endregion

    #region ParamUploadEventArgs Class

    /// <summary>
    /// This mirrors ParamDownloadEventArgs but carries a parameter name instead of a parameter set
    /// or single value.
    /// </summary>
    public class ParamUploadEventArgs : System.EventArgs
    {
        private int percent;
        private bool uploadComplete;
        private bool uploadError;
        private int starterAddress;
        private string parameterName;

        /// <summary>
        /// Both flags start false, so a new instance reads as an upload in progress. ParameterName
        /// stays null until set.
        /// </summary>
        public ParamUploadEventArgs(int address)
        {
            starterAddress = address;
            uploadComplete = false;
            uploadError = false;
        }

        public int Percent
        {
            get { return percent; }
            set { percent = value; }
        }

        public bool UploadComplete
        {
            get { return uploadComplete; }
            set { uploadComplete = value; }
        }

        public bool UploadError
        {
            get { return uploadError; }
            set { uploadError = value; }
        }

        public int StarterAddress
        {
            get { return starterAddress; }
        }

        public string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value; }
        }
    }

    #endregion

    #region CommsErrorEventArgs Class

    /// <summary>
    /// The error type and starter address can only be supplied through a constructor. The message
    /// is attached afterwards through its setter.
    /// </summary>
    public class CommsErrorEventArgs : System.EventArgs
    {
        private CommsErrorType error;
        private int starterAddress;
        private string errorMessage;
        /// <summary>
        /// This overload leaves StarterAddress at 0, so a handler cannot tell it apart from an
        /// explicit address of 0.
        /// </summary>
        public CommsErrorEventArgs(CommsErrorType errorType)
        {
            error = errorType;
        }

        public CommsErrorEventArgs(CommsErrorType errorType, int address)
        {
            error = errorType;
            starterAddress = address;
        }

        public CommsErrorType Error
        {
            get { return error; }
        }

        public int StarterAddress
        {
            get { return starterAddress; }
        }

        /// <summary>
        /// This stays null unless the raiser assigns it after construction.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
    }

    #endregion

    #region NetworkStatusEventArgs Class

    /// <summary>
    /// The two constructors separate a plain mode change from a mode change caused by an error.
    /// CommsError records which constructor was used.
    /// </summary>
    public class NetworkStatusEventArgs : System.EventArgs
    {
        private CommsMode commsMode;
        private bool commsError;
        private CommsErrorType errorType;
        private CommsErrorOutput errorOutput;
        private string errorMessage;

        /// <summary>
        /// CommsError is set to true whatever error type is passed, including
        /// CommsErrorType.SerialPort.
        /// </summary>
        public NetworkStatusEventArgs(CommsMode newMode, CommsErrorType commsErrorType, CommsErrorOutput commsErrorOutput)
        {
            commsMode = newMode;
            errorType = commsErrorType;
            commsError = true;
            errorOutput = commsErrorOutput;
        }

        /// <summary>
        /// Only the mode is set here. For example, new NetworkStatusEventArgs(CommsMode.Offline)
        /// gives CommsError false, ErrorType SerialPort and ErrorOutput ShowMessageBox, because
        /// both enums have value 0 as their first member. Handlers must therefore check CommsError
        /// before trusting the other two values.
        /// </summary>
        public NetworkStatusEventArgs(CommsMode newMode)
        {
            commsMode = newMode;
        }

        public CommsMode Mode
        {
            get { return commsMode; }
        }

        public bool CommsError
        {
            get { return commsError; }
        }

        public CommsErrorType ErrorType
        {
            get { return errorType; }
        }

        public CommsErrorOutput ErrorOutput
        {
            get { return errorOutput; }
        }

        /// <summary>
        /// As in CommsErrorEventArgs, the message is null unless set after construction.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
    }

    #endregion


}
