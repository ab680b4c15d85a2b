/*
 * Holds the details needed to connect to one starter: address, product code, model index,
 * parameter set and two flags. The fields are public and are also exposed through read-only
 * properties, so both routes read the same storage. SerialRequest wraps an instance as a Connect
 * request.
 */
using WMDatabase;

namespace WMComms.ZenleDorAsciiProtocol
{
    class ConnectRequest
    {
        /// <summary>
        /// These fields are public and writable. A change made through a field shows up in the
        /// matching read-only property, since the properties only return the fields.
        /// </summary>
        public int starterAddress;
        public int starterProductCode;
        public int starterModelIndex;
        public ParameterSet starterParamSet;
        public bool ignoreDetectedParamRev;
        public bool sixWireEnabled;

        /// <summary>
        /// Each argument is copied into its field one-to-one. The parameter set is held by
        /// reference, so later changes to that object are visible through ParamSet.
        /// </summary>
        public ConnectRequest(int address, int productCode, int modelIndex, ParameterSet paramSet, bool ignoreParamRev, bool sixWireFlag)
        {
            this.starterAddress = address;
            this.starterProductCode = productCode;
            this.starterModelIndex = modelIndex;
            this.starterParamSet = paramSet;
            this.ignoreDetectedParamRev = ignoreParamRev;
            this.sixWireEnabled = sixWireFlag;
        }

        public int Address
        {
            get
            {
                return this.starterAddress;
            }
        }

        public int ProductCode
        {
            get
            {
                return this.starterProductCode;
            }
        }

        public int ModelIndex
        {
            get
            {
                return this.starterModelIndex;
            }
        }

        public ParameterSet ParamSet
        {
            get
            {
                return this.starterParamSet;
            }
        }

        public bool IgnoreDetectedParamRev
        {
            get
            {
                return this.ignoreDetectedParamRev;
            }
        }

        public bool SixWireEnabled
        {
            get
            {
                return this.sixWireEnabled;
            }
        }
    }
}
