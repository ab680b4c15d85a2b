namespace WMComms.APBinary
{
    /// <summary>
    /// The request the AP Binary serial worker carries out next.
    /// </summary>
    internal enum SerialRequest
    {
        None,
        Connect,
        Disconnect,
        SendCommand,
        WriteParameters,
        CancelParamWrite,
        ReadParameters,
        CancelParamRead,
        NetSearch,
        WriteSingleParameter,
        ReadSingleParameter,
        ReadRegisters,
        ReadText
    }
}
