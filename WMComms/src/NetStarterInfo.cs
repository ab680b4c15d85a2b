using System;

using WMDatabase;

namespace WMComms
{
    /// <summary>
    /// This class stores all of the information that will be used to track a starter connected via the network.  This includes the 
    /// starter's address, its product type, model index and its set of parameters.
    /// </summary>
    [Serializable]
    public class NetStarterInfo
    {
        /// <summary>
        /// The class is marked Serializable. Every field, including the ParameterSet, must
        /// therefore be serializable too, or serializing an instance throws.
        /// </summary>
        private int address;
        private int productCode;
        private int modelIndex;
        /// <summary>
        /// This is held by reference. Any other holder of the same ParameterSet sees edits made
        /// through ParamSet, and this object sees theirs.
        /// </summary>
        private ParameterSet paramSet;
        private bool overrideDetectedParamRev;
        private bool sixWireConnection;

        /// <summary>
        /// Initialiser for the class.
        /// </summary>
        /// <param name="starterAddress">Address the starter is connected to on the network</param>
        /// <param name="starterProductCode">Product type of the starter at the address on the network</param>
        /// <param name="starterModelIndex">Model index of the starter at the address on the network</param>
        /// <param name="starterParamSet">ParameterSet object containing the current parameter settings for the
        /// starter at the address on the network.</param>
        /// <param name="overrideParamRevFlag">Flag indicating whether the detected revision of the parameter set uploaded from
        /// the starter should be overridden or not</param>
        /// <param name="sixWire">Flag indicating whether the starter is connected using 6 wire comms</param>
        public NetStarterInfo(int starterAddress, int starterProductCode, int starterModelIndex, ParameterSet starterParamSet, 
            bool overrideParamRevFlag, bool sixWire)
        {
            // No argument is checked. Address, product code and model index are kept exactly as
            // passed, and a null parameter set is accepted.
            address = starterAddress;
            productCode = starterProductCode;
            modelIndex = starterModelIndex;
            paramSet = starterParamSet;
            overrideDetectedParamRev = overrideParamRevFlag;
            sixWireConnection = sixWire;
        }

        /// <summary>
        /// Address the starter is connected to on the network
        /// </summary>
        public int Address
        {
            get { return address;  }
            // Every member has a setter, so one instance can be updated in place rather than
            // rebuilt when details for the address change.
            set { address = value; }
        }
        /// <summary>
        /// Product type of the starter at the address on the network
        /// </summary>
        public int ProductCode
        {
            get { return productCode;  }
            set { productCode = value; }
        }
        /// <summary>
        /// Model index of the starter at the address on the network
        /// </summary>
        public int ModelIndex
        {
            get { return modelIndex;  }
            set { modelIndex = value; }
        }
        /// <summary>
        /// ParameterSet object containing the current parameter settings for the
        /// starter at the address on the network.
        /// </summary>
        public ParameterSet ParamSet
        {
            get { return paramSet;  }
            set { paramSet = value; }
        }
        /// <summary>
        /// Flag indicating whether the detected revision of the parameter set uploaded from
        /// the starter should be overridden or not
        /// </summary>
        public bool OverrideDetectedParamRev
        {
            get { return overrideDetectedParamRev;  }
            // Setting this only stores the flag; nothing in this class acts on it.
            set { overrideDetectedParamRev = value; }
        }
        /// <summary>
        /// Flag indicating whether the starter is connected using 6 wire comms
        /// </summary>
        public bool SixWireConnection
        {
            get { return sixWireConnection;  }
            // Like the other setters, this changes only this object's copy of the flag.
            set { sixWireConnection = value; }
        }
    }
}
