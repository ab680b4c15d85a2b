using System;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace WMComms
{
    /// <summary>
    /// The serial port behind ManagedComPort, over System.IO.Ports.SerialPort. A port name of the
    /// form host:port (Modbus TCP) opens a TCP connection instead: each Modbus RTU frame written
    /// goes out with the MBAP header in place of its address byte and CRC, and each reply comes
    /// back as an RTU frame.
    /// </summary>
    internal class ComPort
    {
        /// <summary>How long a read waits for the bytes it asks for.</summary>
        public const int ReadTimeoutMilliseconds = 200;

        private SerialPort port;
        private System.Net.Sockets.TcpClient tcp;
        // A terminal device that SerialPort cannot drive (a pseudo-terminal has no modem
        // lines): read and written as a file, with a thread that collects what arrives.
        private System.IO.FileStream device, deviceIn;
        private readonly System.Collections.Generic.Queue<byte> received = new System.Collections.Generic.Queue<byte>();
        private ushort transactionId;

        /// <summary>
        /// Opens the named port; parity 2 is odd, 3 even, anything else none; stopBits 2 is two
        /// stop bits, anything else one.
        /// </summary>
        public unsafe bool open(sbyte* portName, int baudRate, int parity, int stopBits)
        {
            string name = new string(portName);
            // The Win32 device namespace prefix has no meaning for SerialPort.
            if (name.StartsWith(@"\\.\"))
                name = name.Substring(4);
            close();
            try
            {
                int colon = name.LastIndexOf(':');
                int tcpPort;
                if (colon > 0 && int.TryParse(name.Substring(colon + 1), out tcpPort))
                {
                    tcp = new System.Net.Sockets.TcpClient(name.Substring(0, colon), tcpPort);
                    tcp.ReceiveTimeout = ReadTimeoutMilliseconds;
                    return true;
                }
                port = new SerialPort(name, baudRate > 0 ? baudRate : 9600,
                    parity == 2 ? Parity.Odd : parity == 3 ? Parity.Even : Parity.None, 8,
                    stopBits == 2 ? StopBits.Two : StopBits.One);
                port.ReadTimeout = ReadTimeoutMilliseconds;
                try
                {
                    port.Open();
                }
                catch (System.IO.IOException)
                {
                    port = null;
                    openDevice(name);
                }
                return true;
            }
            catch (Exception)
            {
                port = null;
                tcp = null;
                return false;
            }
        }

        private void openDevice(string name)
        {
            // Separate streams for reading and writing: one stream for both writes back what it
            // has read.
            device = new System.IO.FileStream(name, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite, 1);
            System.IO.FileStream stream = deviceIn = new System.IO.FileStream(name, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite, 1);
            lock (received)
                received.Clear();
            System.Threading.Thread reader = new System.Threading.Thread(() =>
            {
                try
                {
                    int b;
                    while ((b = stream.ReadByte()) >= 0)
                    {
                        lock (received)
                        {
                            received.Enqueue((byte)b);
                            System.Threading.Monitor.PulseAll(received);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
            reader.IsBackground = true;
            reader.Start();
        }

        public bool close()
        {
            bool wasOpen = isOpen();
            if (port != null)
            {
                port.Close();
                port = null;
            }
            if (tcp != null)
            {
                tcp.Close();
                tcp = null;
            }
            if (device != null)
            {
                device.Close();
                deviceIn.Close();
                device = null;
            }
            return wasOpen;
        }

        public bool isOpen()
        {
            return (port != null && port.IsOpen) || (tcp != null && tcp.Connected) || device != null;
        }

        public unsafe bool writeBuffer(byte* data, int dataLength)
        {
            if (!isOpen())
                return false;
            byte[] bytes = new byte[dataLength];
            Marshal.Copy((IntPtr)data, bytes, 0, dataLength);
            try
            {
                if (tcp != null)
                {
                    // MBAP header: transaction, protocol 0, length of unit id and PDU, unit id
                    int pduLength = dataLength - 3;
                    byte[] frame = new byte[7 + pduLength];
                    transactionId++;
                    frame[0] = (byte)(transactionId >> 8);
                    frame[1] = (byte)transactionId;
                    frame[4] = (byte)((pduLength + 1) >> 8);
                    frame[5] = (byte)(pduLength + 1);
                    frame[6] = bytes[0];
                    Array.Copy(bytes, 1, frame, 7, pduLength);
                    System.Net.Sockets.NetworkStream stream = tcp.GetStream();
                    while (stream.DataAvailable)
                        stream.ReadByte();
                    stream.Write(frame, 0, frame.Length);
                    return true;
                }
                if (device != null)
                {
                    lock (received)
                        received.Clear();
                    device.Write(bytes, 0, dataLength);
                    device.Flush();
                    return true;
                }
                port.DiscardInBuffer();
                port.Write(bytes, 0, dataLength);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads exactly length bytes; false when they do not all arrive within the read timeout.
        /// </summary>
        public unsafe bool read(byte* buffer, int length)
        {
            if (!isOpen())
                return false;
            if (tcp != null)
                return readTcp(buffer, length);
            if (device != null)
                return readDevice(buffer, length);
            byte[] bytes = new byte[length];
            int count = 0;
            DateTime until = DateTime.Now.AddMilliseconds(ReadTimeoutMilliseconds);
            try
            {
                while (count < length && DateTime.Now < until)
                {
                    count += port.Read(bytes, count, length - count);
                }
            }
            catch (TimeoutException)
            {
            }
            catch (Exception)
            {
                return false;
            }
            Marshal.Copy(bytes, 0, (IntPtr)buffer, count);
            return count == length;
        }

        private unsafe bool readDevice(byte* buffer, int length)
        {
            DateTime until = DateTime.Now.AddMilliseconds(ReadTimeoutMilliseconds);
            int count = 0;
            lock (received)
            {
                while (count < length)
                {
                    if (received.Count > 0)
                    {
                        buffer[count++] = received.Dequeue();
                        continue;
                    }
                    int wait = (int)(until - DateTime.Now).TotalMilliseconds;
                    if (wait <= 0)
                        break;
                    System.Threading.Monitor.Wait(received, wait);
                }
            }
            return count == length;
        }

        /// <summary>
        /// Reads one Modbus TCP reply and gives it as the RTU frame of length bytes: unit id, PDU
        /// and the CRC-16 of both.
        /// </summary>
        private unsafe bool readTcp(byte* buffer, int length)
        {
            byte[] header = new byte[7];
            if (!readFully(header, 0, 7))
                return false;
            int pduLength = (header[4] << 8 | header[5]) - 1;
            if (pduLength < 1 || pduLength + 3 != length)
                return false;
            byte[] frame = new byte[length];
            frame[0] = header[6];
            if (!readFully(frame, 1, pduLength))
                return false;
            ushort crc = 0xFFFF;
            for (int i = 0; i < length - 2; i++)
            {
                crc ^= frame[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            frame[length - 2] = (byte)crc;
            frame[length - 1] = (byte)(crc >> 8);
            Marshal.Copy(frame, 0, (IntPtr)buffer, length);
            return true;
        }

        private bool readFully(byte[] bytes, int offset, int length)
        {
            try
            {
                System.Net.Sockets.NetworkStream stream = tcp.GetStream();
                int count = 0;
                while (count < length)
                {
                    int read = stream.Read(bytes, offset + count, length - count);
                    if (read <= 0)
                        return false;
                    count += read;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
