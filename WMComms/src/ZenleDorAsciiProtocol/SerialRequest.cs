/*
 * Describes one request for the ASCII protocol, tagged with a SerialRequestType. Each constructor
 * fills only the fields its kind of request needs, and the rest keep their defaults of null, 0 or
 * false. Readers must therefore check RequestType to know which properties hold meaning. Connect
 * and SendCommand requests carry their details inside a ConnectRequest or CommandRequest rather
 * than in the flat fields.
 */
using WMDatabase;

namespace WMComms.ZenleDorAsciiProtocol
{
    class SerialRequest
    {
        private CommandRequest cmndRequest;
        private ConnectRequest connectReq;

        private SerialRequestType requestType;

        private int addr;
        private ParameterSet paramSet;
        private int paramIndex;
        private int paramValue;
        private string paramName;

        /// <summary>
        /// Used for requests about a single parameter; ParamSet stays null for this kind.
        /// </summary>
        public SerialRequest(SerialRequestType request, int parameterIndex, int parameterValue,
                string parameterName, int starterAddress)
        {
            this.requestType = request;
            this.paramIndex = parameterIndex;
            this.paramValue = parameterValue;
            this.paramName = parameterName;
            this.addr = starterAddress;
        }

        /// <summary>
        /// Used for requests about a whole parameter set at one address; ParamIndex and ParamValue
        /// stay 0 and ParamName null.
        /// </summary>
        public SerialRequest(SerialRequestType request, ParameterSet parameterSet, int address)
        {
            this.requestType = request;
            this.paramSet = parameterSet;
            this.addr = address;
        }

        /// <summary>
        /// Carries only the type, so Address reads 0 and every other property its default.
        /// </summary>
        public SerialRequest(SerialRequestType request)
        {
            this.requestType = request;
        }

        /// <summary>
        /// Carries a type and an address only, with no parameter data.
        /// </summary>
        public SerialRequest(SerialRequestType request, int address)
        {
            this.requestType = request;
            this.addr = address;
        }

        /// <summary>
        /// The type is fixed to Connect. Address on this object reads 0, because the starter
        /// address lives in ConnectReq.Address.
        /// </summary>
        public SerialRequest(ConnectRequest connectRequest)
        {
            this.connectReq = connectRequest;
            this.requestType = SerialRequestType.Connect;
        }

        /// <summary>
        /// The type is fixed to SendCommand. As with Connect, Address here reads 0, and the target
        /// is CommandReq.Address.
        /// </summary>
        public SerialRequest(CommandRequest commandRequest)
        {
            this.cmndRequest = commandRequest;
            this.requestType = SerialRequestType.SendCommand;
        }

        public CommandRequest CommandReq
        {
            get
            {
                return this.cmndRequest;
            }
        }

        public ConnectRequest ConnectReq
        {
            get
            {
                return this.connectReq;
            }
        }

        public SerialRequestType RequestType
        {
            get
            {
                return this.requestType;
            }
        }

        public int Address
        {
            get
            {
                return this.addr;
            }
        }

        public ParameterSet ParamSet
        {
            get
            {
                return this.paramSet;
            }
        }

        public int ParamIndex
        {
            get
            {
                return this.paramIndex;
            }
        }

        public int ParamValue
        {
            get
            {
                return this.paramValue;
            }
        }

        public string ParamName
        {
            get
            {
                return this.paramName;
            }
        }
    }
}
