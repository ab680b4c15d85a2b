using WMDatabase;
using WMComms.ZenleDorAsciiProtocol;

namespace WMComms.ModbusProtocol
{
    /// <summary>
    /// One queued request. Which fields hold meaningful values depends on the constructor used, and
    /// every field a constructor does not set keeps its default: zero, false or null.
    /// </summary>
    class SerialRequest
    {
        private CommandRequest cmndRequest;
        private ConnectRequest connectReq;
        private SerialRequestType requestType;
        private int addr;
        private int paramIndex;
        private int paramValue;
        private string paramName;
        private ParameterSet paramSet;

        //Constructor used for the single parameter set command
        public SerialRequest(SerialRequestType request, int parameterIndex, int parameterValue, string parameterName, int starterAddress)
        {
            requestType = request;
            paramIndex = parameterIndex;
            paramValue = parameterValue;
            paramName = parameterName;
            addr = starterAddress;
        }

        //Constructor used for the entire parameter set command
        public SerialRequest(SerialRequestType request, ParameterSet parameterSet, int address)
        {
            requestType = request;
            paramSet = parameterSet;
            addr = address;
        }

        /// <summary>
        /// Address reads as zero here, so only request types that need no starter address should
        /// use this form.
        /// </summary>
        public SerialRequest(SerialRequestType request)
        {
            requestType = request;
        }

        public SerialRequest(SerialRequestType request, int address)
        {
            requestType = request;
            addr = address;
        }

        /// <summary>
        /// The type is always Connect here, and Address reads as zero. The address lives in the
        /// ConnectRequest.
        /// </summary>
        public SerialRequest(ConnectRequest connectRequest)
        {
            connectReq = connectRequest;
            requestType = SerialRequestType.Connect;
        }

        /// <summary>
        /// The type is always SendCommand here, and Address reads as zero. The address lives in the
        /// CommandRequest.
        /// </summary>
        public SerialRequest(CommandRequest commandRequest)
        {
            cmndRequest = commandRequest;
            requestType = SerialRequestType.SendCommand;
        }

        //Get function to return the command request
        public CommandRequest CommandReq
        {
            get
            {
                return cmndRequest;
            }
        }

        //Get function to return the connect request
        public ConnectRequest ConnectReq
        {
            get
            {
                return connectReq;
            }
        }

        //Get function to return the request
        public SerialRequestType RequestType
        {
            get
            {
                return requestType;
            }
        }

        //Get function to return the starter address
        public int Address
        {
            get
            {
                return addr;
            }
        }

        //Get function to return the parameter index
        public int ParamIndex
        {
            get
            {
                return paramIndex;
            }
        }

        //Get function to return the parameter value
        public int ParamValue
        {
            get
            {
                return paramValue;
            }
        }

        //Get function to return the parameter name
        public string ParamName
        {
            get
            {
                return paramName;
            }
        }
        
        //Get function to return the parameter set
        public ParameterSet ParamSet
        {
            get
            {
                return paramSet;
            }
        }
    }
}
