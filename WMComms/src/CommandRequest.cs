/*
 * Holds a command number and starter address, both fixed at construction, plus three flags that
 * start false and may be set afterward; SerialRequest wraps one of these as a SendCommand request.
 */
using System.Runtime.InteropServices;

namespace WMComms
{
    class CommandRequest
    {
        private int cmndNum;
        private int addr;
        private bool lowSpeed;
        private bool emergencyStart;
        private bool quickStop;

        public CommandRequest(int command, int address)
        {
            quickStop = false;
            lowSpeed = false;
            emergencyStart = false;
            cmndNum = command;
            addr = address;
        }

        public int Command { get { return cmndNum; } }
        public int Address { get { return addr; } }
        /// <summary>
        /// Each flag setter marshals its bool argument as a one-byte unsigned value when called
        /// through interop.
        /// </summary>
        public bool LowSpeed { get { return lowSpeed; }  [param: MarshalAsAttribute(UnmanagedType.U1)] set { lowSpeed = value; } }
        public bool EmergencyStart { get { return emergencyStart; }  [param: MarshalAsAttribute(UnmanagedType.U1)] set { emergencyStart = value; } }
        public bool QuickStop { get { return quickStop; }  [param: MarshalAsAttribute(UnmanagedType.U1)] set { quickStop = value; } }
    }
}
