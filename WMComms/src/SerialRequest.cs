/*
 * Describes one serial operation as a protocol request type plus whatever data that type needs.
 * Each constructor fills only its own subset of fields, and the rest keep their defaults of null
 * or zero. Consumers should therefore read only the fields that match RequestType. Connect and
 * SendCommand requests carry their data in wrapped ConnectRequest and CommandRequest objects.
 */
using WMDatabase;

namespace WMComms
{
    class SerialRequest
    {
        private CommandRequest cmndRequest;
        private ConnectRequest connectReq;
        private ZenleDorAsciiProtocol.SerialRequestType requestType;

        private int addr;
        private int paramIndex;
        private int paramValue;
        private string paramName;
        private WMDatabase.ParameterSet paramSet;

        /// <summary>
        /// Single-parameter request: carries the parameter's index, value and name, and the address
        /// of the target starter.
        /// </summary>
        public SerialRequest(ZenleDorAsciiProtocol.SerialRequestType request, int parameterIndex, int parameterValue,
                            string parameterName, int starterAddress)
        {
            requestType = request;
            paramIndex = parameterIndex;
            paramValue = parameterValue;
            paramName = parameterName;
            addr = starterAddress;
        }

        /// <summary>
        /// Carries a whole parameter set for one address; index and value read as zero and name as
        /// null.
        /// </summary>
        public SerialRequest(ZenleDorAsciiProtocol.SerialRequestType request, ParameterSet parameterSet, int address)
        {
            requestType = request;
            paramSet = parameterSet;
            addr = address;
        }

        /// <summary>
        /// Type-only request, so Address reads as zero.
        /// </summary>
        public SerialRequest(ZenleDorAsciiProtocol.SerialRequestType request)
        {
            requestType = request;
        }

        public SerialRequest(ZenleDorAsciiProtocol.SerialRequestType request, int address)
        {
            requestType = request;
            addr = address;
        }

        /// <summary>
        /// The type is forced to Connect, and Address stays zero, so the starter address is read
        /// from ConnectReq instead.
        /// </summary>
        public SerialRequest(ConnectRequest connectRequest)
        {
            connectReq = connectRequest;
            requestType = ZenleDorAsciiProtocol.SerialRequestType.Connect;
        }

        public SerialRequest(CommandRequest commandRequest)
        {
            cmndRequest = commandRequest;
            requestType = ZenleDorAsciiProtocol.SerialRequestType.SendCommand;
        }

        public CommandRequest CommandReq { get { return cmndRequest; } }
        public ConnectRequest ConnectReq { get { return connectReq; } }
        public ZenleDorAsciiProtocol.SerialRequestType RequestType { get { return requestType; } }
        public int Address { get { return addr; } }
        public int ParamIndex { get { return paramIndex; } }
        public int ParamValue { get { return paramValue; } }
        public string ParamName { get { return paramName; } }
        public ParameterSet ParamSet { get { return paramSet; } }
    }
}
