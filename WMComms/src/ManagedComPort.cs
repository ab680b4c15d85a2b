using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WMComms
{
    // this class encapulates the native methods for com port access
    public class ManagedComPort
    {
        public delegate void PortTimeoutDelegate();

        public PortTimeoutDelegate portTimeoutDelegate;
        private ComPort comPort;
        private string lastError;
        private System.Timers.Timer comPortTimeoutTmr;

        public ManagedComPort()
        {
            // A one-shot timer: it fires once per start. It raises Elapsed on a thread-pool
            // thread, so the delegate does not run on the UI thread.
            comPortTimeoutTmr = new System.Timers.Timer();
            comPortTimeoutTmr.Elapsed += new System.Timers.ElapsedEventHandler(this.OnComPortTimeout);
            comPortTimeoutTmr.AutoReset = false;
        }

        // find all available comms ports - returned as string array.
        public static string[] GetPortNames()
        {
            string[] PortNames = null;
            string[] DeviceNames;
            RegistryKey COMPortsKey = null;

            try
            {
                // CreateSubKey opens the key if it exists and creates it otherwise. Each value
                // under the key maps a device name to a port name such as COM3.
                COMPortsKey = Registry.LocalMachine.CreateSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM", RegistryKeyPermissionCheck.ReadSubTree);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Registry CreateSubKey Exception - " + ex.Message);
            }

            // Returns null if the key could not be opened. Entries whose value fails to read stay
            // null inside the array.
            if (COMPortsKey != null)
            {
                DeviceNames = COMPortsKey.GetValueNames();
                PortNames = new string[DeviceNames.Length];
                for (int i = 0; i < DeviceNames.Length; i++)
                {
                    try
                    {
                        PortNames[i] = COMPortsKey.GetValue(DeviceNames[i]).ToString();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Registry GetValue Exception - " + ex.Message);
                    }
                }
            }

            return PortNames;
        }

        /// <summary>
        /// Opens com port. Parameters are port name, baud rate, parity, stopbits.
        /// baudRate = 19200, 38400, 115200 etc
        /// parity = 1=none, 2=odd, 3=even
        /// stopBits = 1, 1.5, 2
        /// Returns true if device opened OK.
        /// </summary>
        public unsafe bool OpenPort(string portName, int baudRate, int parity, int stopBits)
        {
            bool h;

            if (this.comPort == null)
                this.comPort = new ComPort();

            // Names of five or more characters, such as COM10, need the device-namespace prefix
            // for the Win32 open. Shorter names like COM1 are passed unchanged.
            if (portName.Length >= 5)
                portName = "\\\\.\\" + portName;

            // An ANSI copy in unmanaged memory for the native open. It is freed right after, so
            // the native side must not keep the pointer.
            IntPtr ipPortName = Marshal.StringToHGlobalAnsi(portName);

            //
            // Cast the IntPtr to an SByte pointer.
            //
            sbyte* ppPortName = (sbyte*)ipPortName.ToPointer();

            h = this.comPort.open(ppPortName, baudRate, parity, stopBits);

            //
            // Make sure to free the memory.
            //    
            Marshal.FreeHGlobal(ipPortName);

            return h;
        }

        // closes com port - - returns true if comport open before closing
        public bool ClosePort()
        {
            // A port that was never created reports success.
            if (this.comPort != null)
                return (this.comPort.close());

            // just return true if never been open
            return (true);
        }

        //----------comms functions------------
        // writes notl characters to com port
        public unsafe bool Write(byte* data, int dataLength)
        {
            // Returns false without writing if the port has never been opened.
            if (this.comPort != null)
                return (this.comPort.writeBuffer(data, dataLength));
            else
                return (false);
        }

        // reads exactly dataLength characters from com port - false if they do not arrive in time
        public unsafe bool Read(byte* data, int dataLength)
        {
            if (this.comPort != null)
                return (this.comPort.read(data, dataLength));
            else
                return (false);
        }

        // determines if comport is open - returns true if open
        public bool IsPortOpen()
        {
            if (this.comPort != null)
                return (this.comPort.isOpen());
            else
                return (false);
        }

        /// <summary>
        /// Only one delegate is kept. A second bind replaces the first.
        /// </summary>
        public void BindPortTimeoutDelegate(PortTimeoutDelegate dlgt)
        {
            this.portTimeoutDelegate = dlgt;
        }

        // used to display comms timeouts immediately if no data yet received
        private void OnComPortTimeout(object source, System.Timers.ElapsedEventArgs e)
        {
            // check delegate is bound to client object before using it
            if (this.portTimeoutDelegate != null)
                this.portTimeoutDelegate();
        }
    }
}
