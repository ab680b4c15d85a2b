/*
 * Bundles what is needed to connect to one starter: its address, product code, model index,
 * parameter set, a flag to ignore the detected parameter revision, and a six-wire flag. Everything
 * is supplied through the single constructor. Passing the object to SerialRequest's constructor
 * tags the request as Connect. The properties are get-only, but the backing fields are public, so
 * code can still change them directly.
 */
using WMDatabase;
using WMComms.ZenleDorAsciiProtocol;

namespace WMComms.ModbusProtocol
{
    class ConnectRequest
    {
        public int starterAddress;
        public int starterProductCode;
        public int starterModelIndex;
        public ParameterSet starterParamSet;
        public bool ignoreDetectedParamRev;
        public bool sixWireEnabled;
        //Constructor used for the connect command
        public ConnectRequest(int address, int productCode, int modelIndex, ParameterSet paramSet, bool ignoreParamRev, bool sixWireFlag)
        {
            // No argument is validated, and paramSet is stored as the reference passed in, which
            // may be null.
            starterAddress = address;
            starterProductCode = productCode;
            starterModelIndex = modelIndex;
            starterParamSet = paramSet;
            ignoreDetectedParamRev = ignoreParamRev;
            sixWireEnabled = sixWireFlag;
        }
        public int Address
        {
            get
            {
                return starterAddress;
            }
        }

        public int ProductCode
        {
            get
            {
                return starterProductCode;
            }
        }
        public int ModelIndex
        {
            get
            {
                return starterModelIndex;
            }
        }
        /// <summary>
        /// Returns the ParameterSet reference passed to the constructor, or whatever was later
        /// written to the public field.
        /// </summary>
        public ParameterSet ParamSet
        {
            get
            {
                return starterParamSet;
            }
        }
        public bool IgnoreDetectedParamRev
        {
            get
            {
                return ignoreDetectedParamRev;
            }
        }
        public bool SixWireEnabled
        {
            get
            {
                return sixWireEnabled;
            }
        }
    }
}
