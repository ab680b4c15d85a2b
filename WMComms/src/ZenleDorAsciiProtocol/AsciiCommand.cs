namespace WMComms.ZenleDorAsciiProtocol
{
    /// <summary>
    /// The AP ASCII protocol's control characters and request strings, in one place. A request is
    /// STX, three characters, a two character LRC and ETX. Each exchange first selects the starter
    /// with Address and its two digit address; the starter answers ACK. Commands and parameter
    /// writes are answered ACK, reads with STX, four hex digits, LRC and ETX; NAK reports a bad
    /// LRC.
    /// </summary>
    internal static class AsciiCommand
    {
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte ACK = 0x06;
        public const byte NAK = 0x15;

        public const string Address = "A";
        public const string Start = "B10";
        public const string Stop = "B12";
        public const string Reset = "B14";
        public const string QuickStop = "B16";
        public const string ForceTrip = "B18";

        public const string ReadState = "C01";
        public const string ReadTripCode = "C02";
        public const string ReadCurrent = "C03";
        public const string ReadTemperature = "C04";
        public const string ReadProductCode = "C05";
        public const string ReadModelIndex = "C06";
        public const string ReadParamRevision = "C07";

        /// <summary>Followed by the parameter's position in the set, two hex digits.</summary>
        public const string ReadParameter = "P";
        public const string WriteParameter = "W";

        /// <summary>The state value of a stopped starter that is ready to start.</summary>
        public const int StateReady = 0;

        public const int FirstAddress = 1;
        public const int LastAddress = 99;
    }
}
