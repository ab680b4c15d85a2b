/*
 * Defines four plain request objects that bundle values so they can be handed on as a single unit.
 * Each constructor copies its arguments into fields and checks nothing, so null, zero, negative or
 * duplicate values are stored exactly as given. Except for CommandRequest and the
 * IncompatibleStarterDetected flag, values are only read back through get-only properties. None of
 * the classes hold shared state or need their members called in any order.
 */
using System;
using System.Text;

namespace WMComms.APBinary
{
    /// <summary>
    /// Class for passing items to the connection handler to inform it
    /// of a valid starter to connect to and starter details
    /// </summary>
    internal class ConnectRequest
    {
        /// <summary>
        /// These fields are public, so callers can overwrite them directly even though the matching
        /// properties are get-only.
        /// </summary>
        public int starterAddress;
        public int starterProductCode;
        public int starterModelIndex;
        public WMDatabase.ParameterSet starterParamSet;
        public Boolean ignoreDetectedParamSetRev;
        /// <summary>
        /// The constructor never assigns this flag, so it starts as false and changes only through
        /// its setter or by writing the public field.
        /// </summary>
        public Boolean incompatibleStarterDetected;
        public Boolean sixWireEnabled;

        /// <summary>
        /// The constructor stores the parameter set reference as passed and does not check any of
        /// its arguments.
        /// </summary>
        public ConnectRequest(int address, int productCode,
            int modelIndex, WMDatabase.ParameterSet paramSet,
            Boolean ignoreParamRev, Boolean sixWireFlag)
        {
            starterAddress = address;
            starterProductCode = productCode;
            starterModelIndex = modelIndex;
            starterParamSet = paramSet;
            ignoreDetectedParamSetRev = ignoreParamRev;
            sixWireEnabled = sixWireFlag;
        }

        public int Address
        {
            get { return starterAddress;}
        }

        public int ProductCode
        {
            get { return starterProductCode; }
        }

        public int ModelIndex
        {
            get { return starterModelIndex; }
        }

        public WMDatabase.ParameterSet ParamSet
        {
            get { return starterParamSet; }
        }

        public Boolean IgnoreDetectedParamSetRev
        {
            get { return ignoreDetectedParamSetRev; }
        }

        /// <summary>
        /// This is the only property of ConnectRequest with a setter, so the flag can be updated
        /// after construction while the starter details stay fixed.
        /// </summary>
        public Boolean IncompatibleStarterDetected
        {
            get { return incompatibleStarterDetected; }
            set { incompatibleStarterDetected = value; }
        }

        public Boolean SixWireEnabled
        {
            get { return sixWireEnabled; }
        }
    }

    /// <summary>
    /// Class for passing items to the selfclear handler to inform it
    /// of the command details that need to be communicated to the starter
    /// </summary>
    internal class CommandRequest
    {
        private byte command;
        private Boolean lowSpeed;
        private Boolean emergencyStart;
        private Boolean quickStop;

        /// <summary>
        /// These assignments repeat the default field values: command 0 and all three options off.
        /// </summary>
        public CommandRequest()
        {
            command = 0;
            quickStop = false;
            lowSpeed = false;
            emergencyStart = false;
        }

        /// <summary>
        /// Being a byte, the command can only hold 0 to 255, and any value in that range is
        /// accepted.
        /// </summary>
        public byte Command
        {
            get { return command; }
            set { command = value; }
        }

        /// <summary>
        /// The three option flags are independent, so any combination of them, including all set at
        /// once, can be stored.
        /// </summary>
        public Boolean LowSpeed
        {
            get { return lowSpeed; }
            set { lowSpeed = value; }
        }

        public Boolean EmergencyStart
        {
            get { return emergencyStart; }
            set { emergencyStart = value; }
        }

        public Boolean QuickStop
        {
            get { return quickStop; }
            set { quickStop = value; }
        }
    }

    /// <summary>
    /// Class for passing a normal register read request to
    /// the normalreadhandler thread
    /// </summary>
    internal class ReadRegisterRequest
    {
        private int startReg;
        private int regCount;
        
        /// <summary>
        /// A zero or negative count is not rejected.
        /// </summary>
        public ReadRegisterRequest(int startRegisterIndex, int registerCount)
        {
            startReg = startRegisterIndex;
            regCount = registerCount;
        }

        public int StartRegisterIndex
        {
            get { return startReg; }
        }

        public int RegisterCount
        {
            get { return regCount; }
        }
    }

    /// <summary>
    /// Class for passing an ASCII Text Block Read to the read text
    /// handler thread
    /// </summary>
    internal class ReadTextRequest
    {
        private int primaryAddressPntr;
        private int supplementaryIndex;
        private int startingRegister;
        private int secondaryAddressPntr;
        /// <summary>
        /// The encoding is stored as given and can be null, because the constructor performs no
        /// check.
        /// </summary>
        private System.Text.Encoding enc;

        /// <summary>
        /// The two address pointers, the supplementary index and the starting register are all
        /// stored as separate, unchecked integers.
        /// </summary>
        public ReadTextRequest(int prmryAddrPntr, int suppIndex, 
            int startReg, int secondaryAddrPntr, System.Text.Encoding encoding)
        {
            primaryAddressPntr = prmryAddrPntr;
            supplementaryIndex = suppIndex;
            startingRegister = startReg;
            secondaryAddressPntr = secondaryAddrPntr;
            enc = encoding;
        }

        public int PrimaryAddressPntr
        {
            get { return primaryAddressPntr; }
        }

        public int SupplementaryIndex
        {
            get {return supplementaryIndex;}
        }

        public int StartingRegister
        {
            get {return startingRegister;}
        }

        public int SecondaryAddressPntr
        {
            get { return secondaryAddressPntr; }
        }

        public System.Text.Encoding Encoding
        {
            get { return enc; }
        }
    }
}
