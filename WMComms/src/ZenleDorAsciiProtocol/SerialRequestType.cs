namespace WMComms.ZenleDorAsciiProtocol
{
    /// <summary>
    /// The kinds of work the serial worker of the AP ASCII and Modbus protocols takes from its queue.
    /// </summary>
    internal enum SerialRequestType
    {
        None,
        Connect,
        Disconnect,
        SendCommand,
        WriteParameters,
        ReadParameters,
        NetSearch,
        WriteSingleParameter,
        Command = SendCommand
    }
}
