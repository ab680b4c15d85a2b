// Stand-in for soft starter devices, which are not rebuilt here. It answers the requests that
// WinMaster's protocols (WMComms) send, over one end of a serial line (a pseudo-terminal made with
// socat) or on a Modbus TCP port, for one or more starters at different addresses. Each answer is
// computed from the request and the starters' own state: product, model, version, parameter
// revision, state, trip code, current, temperature and a set of parameters; Start, Stop, Reset,
// Quick stop and Trip change the state as a starter does.
//
//   mono StarterDevice.exe --protocol ascii|binary|modbus|tcp --port PATH|TCPPORT
//        [--addresses 3,7] [--product 10] [--register NAME]
//
// --register NAME makes NAME (WinMaster's end of the line, or host:port for tcp) known as a serial
// port in HKLM\HARDWARE\DEVICEMAP\SERIALCOMM, where WinMaster lists ports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace StarterDevice
{
    /// <summary>One simulated starter on the line.</summary>
    class Starter
    {
        public enum Status { Ready, Starting, Running, Stopping, Tripped }

        public const int ParameterCount = 12;
        const double RampSeconds = 2;

        public int Address;
        public int ProductCode;
        public int ModelIndex = 1;
        public int Version = 3;
        public int ParamRevision = 1;
        public int Temperature = 40;
        public int TripCode;
        public int[] Parameters = new int[ParameterCount];
        Status status = Status.Ready;
        DateTime changed = DateTime.Now;

        public Starter(int address, int productCode)
        {
            Address = address;
            ProductCode = productCode;
            int[] defaults = { 184, 0, 350, 300, 5, 0, 4, 1, 20, 1, 10, 2 };
            Array.Copy(defaults, Parameters, ParameterCount);
        }

        /// <summary>The state now: a start or stop ramp ends after RampSeconds.</summary>
        public Status State
        {
            get
            {
                double seconds = (DateTime.Now - changed).TotalSeconds;
                if (status == Status.Starting && seconds >= RampSeconds)
                    Set(Status.Running);
                else if (status == Status.Stopping && seconds >= RampSeconds)
                    Set(Status.Ready);
                return status;
            }
        }

        /// <summary>Current in percent of full load current.</summary>
        public int Current
        {
            get
            {
                switch (State)
                {
                    case Status.Starting: return 300;
                    case Status.Running: return 100;
                    case Status.Stopping: return 50;
                    default: return 0;
                }
            }
        }

        void Set(Status s)
        {
            status = s;
            changed = DateTime.Now;
        }

        public void Start() { if (State == Status.Ready) Set(Status.Starting); }
        public void Stop() { Status s = State; if (s == Status.Starting || s == Status.Running) Set(Status.Stopping); }
        public void QuickStop() { if (State != Status.Tripped) Set(Status.Ready); }
        public void Reset() { if (State == Status.Tripped) { TripCode = 0; Set(Status.Ready); } }
        public void Trip(int code) { TripCode = code; Set(Status.Tripped); }
    }

    static class Program
    {
        const int TripCode = 11;
        static readonly Dictionary<int, Starter> starters = new Dictionary<int, Starter>();
        static Stream line, lineOut;

        static int Main(string[] args)
        {
            string protocol = "modbus", port = null, register = null;
            string addresses = "3,7";
            int product = 10;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--protocol": protocol = args[i + 1]; break;
                    case "--port": port = args[i + 1]; break;
                    case "--addresses": addresses = args[i + 1]; break;
                    case "--product": product = int.Parse(args[i + 1]); break;
                    case "--register": register = args[i + 1]; break;
                }
            }
            foreach (string a in addresses.Split(','))
                starters[int.Parse(a)] = new Starter(int.Parse(a), product);
            if (register != null)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
                    key.SetValue("StarterDevice " + register, register);
            }
            Console.WriteLine("StarterDevice: " + protocol + " on " + port + ", starters at " + addresses);

            if (protocol == "tcp")
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(port));
                listener.Start();
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => ServeTcp(client)) { IsBackground = true }.Start();
                }
            }
            // The device's end of the line (a pseudo-terminal that socat set raw) is read and
            // written as a file, through two streams: one stream for both would write back
            // what it has read.
            line = new FileStream(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            lineOut = new FileStream(port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            while (true)
            {
                try
                {
                    if (protocol == "ascii") ServeAscii();
                    else if (protocol == "binary") ServeBinary();
                    else ServeModbus();
                }
                catch (IOException) { Thread.Sleep(50); }
            }
        }

        static byte ReadByte()
        {
            int b = line.ReadByte();
            if (b < 0) throw new IOException("end of line");
            return (byte)b;
        }

        static byte[] Read(int count)
        {
            byte[] bytes = new byte[count];
            for (int i = 0; i < count; i++)
                bytes[i] = ReadByte();
            return bytes;
        }

        static void Write(byte[] bytes)
        {
            lineOut.Write(bytes, 0, bytes.Length);
            lineOut.Flush();
        }

        // ---------------- AP ASCII ----------------

        const byte STX = 2, ETX = 3, ACK = 6, NAK = 0x15;
        static int selected = -1, pendingWrite = -1;

        /// <summary>Two hex digits: 256 less the low byte of the sum of the bytes.</summary>
        static string AsciiLrc(byte[] b, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++) sum += b[i];
            return ((0x100 - (sum & 0xFF)) & 0xFF).ToString("X2");
        }

        static void ServeAscii()
        {
            while (ReadByte() != STX) { }
            List<byte> frame = new List<byte> { STX };
            byte b;
            while ((b = ReadByte()) != ETX && frame.Count < 16) frame.Add(b);
            frame.Add(ETX);
            byte[] f = frame.ToArray();
            int body = f.Length - 3;
            if (body < 1 || AsciiLrc(f, body) != Encoding.ASCII.GetString(f, body, 2))
            {
                Write(new[] { NAK });
                return;
            }
            string text = Encoding.ASCII.GetString(f, 1, body - 1);
            if (pendingWrite >= 0 && text.Length == 4)
            {
                Starter s = Selected();
                if (s != null) s.Parameters[pendingWrite] = Convert.ToInt32(text, 16);
                pendingWrite = -1;
                Write(new[] { ACK });
                return;
            }
            if (text.Length != 3) { Write(new[] { NAK }); return; }
            if (text[0] == 'A')
            {
                int address = int.Parse(text.Substring(1));
                selected = starters.ContainsKey(address) ? address : -1;
                if (selected >= 0) Write(new[] { ACK });   // an empty address stays silent
                return;
            }
            Starter st = Selected();
            if (st == null) return;
            int index;
            switch (text[0])
            {
                case 'B':
                    if (text == "B10") st.Start(); else if (text == "B12") st.Stop(); else if (text == "B14") st.Reset();
                    else if (text == "B16") st.QuickStop(); else if (text == "B18") st.Trip(TripCode);
                    else { Write(new byte[] { 7 }); return; }
                    Write(new[] { ACK });
                    return;
                case 'C':
                    int[] codes = { 0, 1, 3, 8, 7 };   // Ready, Starting, Running full, Stopping, Tripped
                    int value;
                    switch (text)
                    {
                        case "C01": value = codes[(int)st.State]; break;
                        case "C02": value = st.TripCode; break;
                        case "C03": value = st.Current; break;
                        case "C04": value = st.Temperature; break;
                        case "C05": value = st.ProductCode; break;
                        case "C06": value = st.ModelIndex; break;
                        case "C07": value = st.ParamRevision; break;
                        default: Write(new byte[] { 7 }); return;
                    }
                    AsciiValue(value);
                    return;
                case 'P':
                    index = Convert.ToInt32(text.Substring(1), 16);
                    if (index >= Starter.ParameterCount) { Write(new byte[] { 7 }); return; }
                    AsciiValue(st.Parameters[index]);
                    return;
                case 'W':
                    index = Convert.ToInt32(text.Substring(1), 16);
                    if (index >= Starter.ParameterCount) { Write(new byte[] { 7 }); return; }
                    pendingWrite = index;
                    Write(new[] { ACK });
                    return;
            }
            Write(new byte[] { 7 });
        }

        static Starter Selected()
        {
            Starter s;
            return starters.TryGetValue(selected, out s) ? s : null;
        }

        static void AsciiValue(int value)
        {
            byte[] reply = new byte[8];
            reply[0] = STX;
            Encoding.ASCII.GetBytes((value & 0xFFFF).ToString("X4"), 0, 4, reply, 1);
            Encoding.ASCII.GetBytes(AsciiLrc(reply, 5), 0, 2, reply, 5);
            reply[7] = ETX;
            Write(reply);
        }

        // ---------------- AP Binary ----------------

        static byte BinaryLrc(byte[] b, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++) sum += b[i];
            return (byte)(256 - (sum & 0xFF));
        }

        static void BinaryError(int code)
        {
            byte[] reply = { 7, (byte)code, 0 };
            reply[2] = BinaryLrc(reply, 2);
            Write(reply);
        }

        static void ServeBinary()
        {
            while (ReadByte() != 20) { }
            byte command = ReadByte();
            int dataLength;
            switch (command)
            {
                case 82: case 67: dataLength = 2; break;     // read registers, command
                case 80: dataLength = 1; break;              // read parameter
                case 87: dataLength = 3; break;              // write parameter
                case 84: dataLength = 4; break;              // read text
                default: BinaryError(1); return;
            }
            byte[] frame = new byte[dataLength + 3];
            frame[0] = 20;
            frame[1] = command;
            Array.Copy(Read(dataLength + 1), 0, frame, 2, dataLength + 1);
            if (BinaryLrc(frame, frame.Length - 1) != frame[frame.Length - 1]) { BinaryError(2); return; }
            Starter st = null;
            foreach (Starter s in starters.Values) { st = s; break; }   // the line's one starter
            byte[] reply;
            switch (command)
            {
                case 82:
                    int start = frame[2], count = frame[3];
                    int[] states = { 0, 1, 2, 3, 4 };
                    int[] registers = new int[21];
                    registers[0] = 1;                                      // protocol revision
                    registers[1] = st.ProductCode << 8 | st.ModelIndex;
                    registers[4] = states[(int)st.State];
                    registers[5] = st.Current;
                    registers[7] = st.Temperature;
                    registers[17] = st.ParamRevision;
                    registers[19] = st.TripCode;
                    if (start + count > registers.Length) { BinaryError(3); return; }
                    reply = new byte[3 + 2 * count];
                    reply[0] = 6;
                    reply[1] = (byte)count;
                    for (int i = 0; i < count; i++)
                    {
                        reply[2 + 2 * i] = (byte)(registers[start + i] >> 8);
                        reply[3 + 2 * i] = (byte)registers[start + i];
                    }
                    break;
                case 67:
                    bool quick = (frame[3] & 1) != 0;
                    switch (frame[2])
                    {
                        case 1: st.Start(); break;
                        case 2: if (quick) st.QuickStop(); else st.Stop(); break;
                        case 3: st.Reset(); break;
                        case 4: break;
                        default: BinaryError(8); return;
                    }
                    Write(new byte[] { 6, 67 });
                    return;
                case 80:
                    if (frame[2] >= Starter.ParameterCount) { BinaryError(4); return; }
                    int v = st.Parameters[frame[2]];
                    reply = new byte[] { 6, frame[2], (byte)(v >> 8), (byte)v, 0 };
                    break;
                case 87:
                    if (frame[2] >= Starter.ParameterCount) { BinaryError(4); return; }
                    st.Parameters[frame[2]] = frame[3] << 8 | frame[4];
                    Write(new byte[] { 6, 87 });
                    return;
                default:
                    byte[] text = Encoding.ASCII.GetBytes("Starter " + st.ProductCode);
                    reply = new byte[text.Length + 3];
                    reply[0] = 29;
                    reply[1] = (byte)text.Length;
                    Array.Copy(text, 0, reply, 2, text.Length);
                    break;
            }
            reply[reply.Length - 1] = BinaryLrc(reply, reply.Length - 1);
            Write(reply);
        }

        // ---------------- Modbus RTU and TCP ----------------

        static ushort Crc16(byte[] b, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= b[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            return crc;
        }

        static void ServeModbus()
        {
            byte address = ReadByte();
            byte function = ReadByte();
            byte[] rest;
            if (function == 3 || function == 6) rest = Read(6);
            else if (function == 16)
            {
                byte[] head = Read(5);
                byte[] tail = Read(head[4] + 2);
                rest = new byte[7 + head[4]];
                Array.Copy(head, rest, 5);
                Array.Copy(tail, 0, rest, 5, tail.Length);
            }
            else return;   // not a frame start: skip the byte
            byte[] frame = new byte[2 + rest.Length];
            frame[0] = address;
            frame[1] = function;
            Array.Copy(rest, 0, frame, 2, rest.Length);
            ushort crc = Crc16(frame, frame.Length - 2);
            if (frame[frame.Length - 2] != (byte)crc || frame[frame.Length - 1] != (byte)(crc >> 8))
                return;    // a bad CRC gets no answer
            Starter st;
            if (!starters.TryGetValue(address, out st))
                return;    // no starter at this address
            byte[] pdu = new byte[frame.Length - 3];
            Array.Copy(frame, 1, pdu, 0, pdu.Length);
            byte[] answer = ModbusAnswer(st, pdu);
            byte[] reply = new byte[answer.Length + 3];
            reply[0] = address;
            Array.Copy(answer, 0, reply, 1, answer.Length);
            crc = Crc16(reply, reply.Length - 2);
            reply[reply.Length - 2] = (byte)crc;
            reply[reply.Length - 1] = (byte)(crc >> 8);
            Write(reply);
        }

        static void ServeTcp(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                byte[] header = new byte[7];
                try
                {
                    while (ReadFully(stream, header, 7))
                    {
                        byte[] pdu = new byte[(header[4] << 8 | header[5]) - 1];
                        if (!ReadFully(stream, pdu, pdu.Length)) return;
                        Starter st;
                        if (!starters.TryGetValue(header[6], out st)) continue;
                        byte[] answer;
                        lock (starters) answer = ModbusAnswer(st, pdu);
                        byte[] reply = new byte[7 + answer.Length];
                        Array.Copy(header, reply, 4);
                        reply[4] = (byte)((answer.Length + 1) >> 8);
                        reply[5] = (byte)(answer.Length + 1);
                        reply[6] = header[6];
                        Array.Copy(answer, 0, reply, 7, answer.Length);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException) { }
            }
        }

        static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>
        /// The reply PDU for a request PDU: registers 1-4 product, model, version, parameter
        /// revision; 5-8 state, trip code, current, temperature; 10 command; 100 + n parameter n.
        /// </summary>
        static byte[] ModbusAnswer(Starter st, byte[] pdu)
        {
            int function = pdu[0], register = pdu[1] << 8 | pdu[2], value = pdu[3] << 8 | pdu[4];
            if (function == 3)
            {
                // The register count is not checked here, whereas a Modbus server answers a count
                // outside 1..125 with exception 3 (illegal data value).
                byte[] reply = new byte[2 + 2 * value];
                reply[0] = 3;
                reply[1] = (byte)(2 * value);
                for (int i = 0; i < value; i++)
                {
                    int r;
                    if (!ReadRegister(st, register + i, out r)) return new byte[] { 0x83, 2 };
                    reply[2 + 2 * i] = (byte)(r >> 8);
                    reply[3 + 2 * i] = (byte)r;
                }
                return reply;
            }
            if (function == 6)
            {
                if (!WriteRegister(st, register, value)) return new byte[] { 0x86, 2 };
                return (byte[])pdu.Clone();
            }
            for (int i = 0; i < value; i++)
            {
                if (!WriteRegister(st, register + i, pdu[6 + 2 * i] << 8 | pdu[7 + 2 * i]))
                    return new byte[] { 0x90, 2 };
            }
            return new byte[] { 16, pdu[1], pdu[2], pdu[3], pdu[4] };
        }

        static bool ReadRegister(Starter st, int register, out int value)
        {
            int[] states = { 0, 1, 2, 4, 7 };   // Off, start, full load running, stopping, tripped
            value = 0;
            switch (register)
            {
                case 1: value = st.ProductCode; return true;
                case 2: value = st.ModelIndex; return true;
                case 3: value = st.Version; return true;
                case 4: value = st.ParamRevision; return true;
                case 5: value = states[(int)st.State]; return true;
                case 6: value = st.TripCode; return true;
                case 7: value = st.Current; return true;
                case 8: value = st.Temperature; return true;
            }
            if (register >= 100 && register < 100 + Starter.ParameterCount)
            {
                value = st.Parameters[register - 100];
                return true;
            }
            return false;
        }

        static bool WriteRegister(Starter st, int register, int value)
        {
            if (register == 10)
            {
                switch (value)
                {
                    case 1: st.Reset(); return true;
                    case 2: st.Stop(); return true;
                    case 3: st.Start(); return true;
                    case 4: return true;
                    case 5: st.Trip(TripCode); return true;
                }
                return false;
            }
            if (register >= 100 && register < 100 + Starter.ParameterCount)
            {
                st.Parameters[register - 100] = value;
                return true;
            }
            return false;
        }
    }
}
