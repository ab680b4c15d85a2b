namespace WMComms
{
    /// <summary>
    /// Modbus over TCP: the Modbus protocol with a port name of the form host:port, for which
    /// ComPort sends each frame with the MBAP header in place of the address byte and CRC.
    /// </summary>
    internal class Modbus_TCP : ModbusProtocol.Modbus
    {
        private static string protocolName = "Modbus TCP";

        public static new string ProtocolName
        {
            get { return protocolName; }
        }
    }
}
