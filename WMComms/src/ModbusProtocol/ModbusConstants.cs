namespace WMComms.ModbusProtocol
{
    /// <summary>Modbus function codes the protocol uses.</summary>
    internal enum ModbusCommand
    {
        READREGISTERS = 0x03,
        WRITEREGISTER = 0x06,
        WRITEMANYREGISTERS = 0x10
    }

    /// <summary>The starter's state register values.</summary>
    internal enum ModbusState
    {
        Off = 0,
        StartMode1 = 1,
        FullLoadRunning = 2,
        OverCurrentRunning = 3,
        StoppingMode1 = 4,
        StoppingMode2 = 5,
        EL34StopRampDown = 6,
        Tripped = 7,
        Standby = 8
    }

    /// <summary>Exception codes of a Modbus error reply (function code with the top bit set).</summary>
    internal enum ModbusErrorCode
    {
        ILLEGALCOMMAND = 1,
        ILLEGALADDRESS = 2,
        NOTREADABLE = 3,
        NOTWRITABLE = 4,
        DATABOUNDARY = 5,
        ILLEGALCOMMANDCODE = 6,
        ILLEGALPARAMETERREAD = 7,
        ILLEGALPARAMETERWRITE = 8,
        UNSUPPORTEDCOMMAND = 9,
        LOCALCOMMSREMOTEDEVICE = 10
    }

    /// <summary>
    /// The starter's holding registers and the product and model of the starter being connected,
    /// in one place. Parameter n of the set (its position across all groups) is register
    /// PARAMETER_BASE_REG + n.
    /// </summary>
    internal static class Module1
    {
        public static int ModelIndexWM_var;
        public static int ProductTypeCodeWM_var;

        public const int PRODUCT_CODE_REG = 1;   // then model index, version, parameter revision
        public const int STATE_REG = 5;          // then trip code, current, temperature
        public const int Command_var = 10;       // written with SendCommand's 1 (reset) to 5 (quick stop, trip)
        public const int PARAMETER_BASE_REG = 100;
        public const int MAX_BLOCK = 32;         // registers per multiple read or write
        public const int FIRST_ADDRESS = 1;
        public const int LAST_ADDRESS = 99;
    }
}
