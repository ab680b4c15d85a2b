/*
 * Holds one command for a starter, to be queued by wrapping it in a SerialRequest, whose
 * constructor tags it as SendCommand. The command number and address are fixed when the object is
 * built. The low-speed, emergency-start and quick-stop flags start false and can be changed
 * afterwards.
 */
using WMComms.ZenleDorAsciiProtocol;

namespace WMComms.ModbusProtocol
{
    class CommandRequest
    {
        private int cmndNum;
        private int addr;
        private bool lowSpeed = false;
        private bool emergencyStart = false;
        private bool quickStop = false;
        /// <summary>
        /// Neither argument is range-checked; any int is stored as given.
        /// </summary>
        public CommandRequest(int command, int address)
        {
            cmndNum = command;
            addr = address;
        }

        public int Command
        {
            get
            {
                return cmndNum;
            }
        }
        public int Address
        {
            get
            {
                return addr;
            }
        }
        /// <summary>
        /// The three flags are independent, and nothing here stops several from being true at once.
        /// </summary>
        public bool LowSpeed
        {
            get
            {
                return lowSpeed;
            }
            set
            {
                lowSpeed = value;
            }
        }
        public bool EmergencyStart
        {
            get
            {
                return emergencyStart;
            }
            set
            {
                emergencyStart = value;
            }
        }
        public bool QuickStop
        {
            get
            {
                return quickStop;
            }
            set
            {
                quickStop = value;
            }
        }
    }
}
