/*
 * Carries one starter command for the ASCII protocol: a command string and target address, both
 * fixed at construction. Three option flags start false and may be set afterwards. SerialRequest
 * wraps an instance as a SendCommand request.
 */
namespace WMComms.ZenleDorAsciiProtocol
{
    class CommandRequest
    {
        private string cmndStr;
        private int addr;

        private bool lowSpeed;
        private bool emergencyStart;
        private bool quickStop;

        /// <summary>
        /// All three flags start false, so a caller sets only the options that apply after building
        /// the request.
        /// </summary>
        public CommandRequest(string commandString, int address)
        {            
            this.quickStop = false;
            this.lowSpeed = false;
            this.emergencyStart = false;

            this.cmndStr = commandString;
            this.addr = address;
        }

        /// <summary>
        /// Command string and address have getters only, so they cannot change once the request
        /// exists.
        /// </summary>
        public string CommandString
        {
            get
            {
                return this.cmndStr;
            }
        }

        public int Address
        {
            get
            {
                return this.addr;
            }
        }

        public bool LowSpeed
        {
            get
            {
                return this.lowSpeed;
            }
            set
            {
                this.lowSpeed = value;
            }
        }

        public bool EmergencyStart
        {
            get
            {
                return this.emergencyStart;
            }
            set
            {
                this.emergencyStart = value;
            }
        }

        public bool QuickStop
        {
            get
            {
                return this.quickStop;
            }
            set
            {
                this.quickStop = value;
            }
        }
    }
}
