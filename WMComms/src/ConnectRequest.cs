/*
 * Bundles the settings for connecting to a starter, all supplied by the constructor: address,
 * product code, model index, parameter set, and flags for ignoring the detected parameter revision
 * and enabling six-wire mode. SerialRequest wraps one of these as a Connect request.
 */
using WMDatabase;

namespace WMComms
{
    class ConnectRequest
    {
        /// <summary>
        /// These fields are public and writable, so their values can change after construction even
        /// though the matching properties are read-only.
        /// </summary>
        public int starterAddress;
        public int starterProductCode;
        public int starterModelIndex;
        public ParameterSet starterParamSet;
        public bool ignoreDetectedParamRev;
        public bool sixWireEnabled;

        public ConnectRequest(int address, int productCode, int modelIndex, ParameterSet paramSet, bool ignoreParamRev, bool sixWireFlag)
        {
            starterAddress = address;
            starterProductCode = productCode;
            starterModelIndex = modelIndex;
            starterParamSet = paramSet;
            ignoreDetectedParamRev = ignoreParamRev;
            sixWireEnabled = sixWireFlag;
        }

        public int Address { get { return starterAddress; } }
        public int ProductCode { get { return starterProductCode; } }
        public int ModelIndex { get { return starterModelIndex; } }
        public ParameterSet ParamSet { get { return starterParamSet; } }
        public bool IgnoreDetectedParamRev { get { return ignoreDetectedParamRev; } }
        public bool SixWireEnabled { get { return sixWireEnabled; } }
    }
}
