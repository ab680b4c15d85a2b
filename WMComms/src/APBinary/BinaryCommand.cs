namespace WMComms.APBinary
{
    /// <summary>
    /// The AP Binary frames' bytes, in one place. A request is the starter's fixed address as its
    /// header, a command byte, its data and the LRC (CalcBinaryLRC) of all bytes before it. Replies
    /// start with Response, or Text for a text reply (length, text, LRC), or Error followed by the
    /// error code; command and write replies are Response and the command byte, without LRC.
    /// Registers are 16 bit, high byte first (Registers.cs).
    /// </summary>
    internal static class BinaryCommand
    {
        public const int Address = 20;

        public const byte ReadRegisters = 82;   // start register, count -> Response, count, registers, LRC
        public const byte Command = 67;         // command (1 run, 2 stop, 3 reset, 4 reset live data), flags -> Response, Command
        public const byte ReadParameter = 80;   // index -> Response, index, value high, value low, LRC
        public const byte WriteParameter = 87;  // index, value high, value low -> Response, WriteParameter
        public const byte ReadText = 84;        // primary pointer, supplementary index, start register, secondary pointer -> Text reply

        public const byte Response = 6;
        public const byte Error = 7;
        public const byte Text = 29;

        public const byte FlagQuickStop = 1;
        public const byte FlagLowSpeed = 2;
        public const byte FlagEmergencyStart = 4;

        // Values of the STATUS register
        public const int StateReady = 0;
        public const int StateStarting = 1;
        public const int StateRunning = 2;
        public const int StateStopping = 3;
        public const int StateTripped = 4;
        public const int StateResetting = 5;

        public const int FirstAddress = 1;
        public const int LastAddress = 99;
    }
}
