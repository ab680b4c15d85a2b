namespace WinMaster
{
    /// <summary>
    /// The settings WinMaster keeps in the registry (Settings.GetKeyName gives each its stored name).
    /// </summary>
    public enum WinMasterSetting
    {
        WinStartup,
        MinToSysTray,
        ShowSplash,
        AutoOnline,
        ComPort,
        BaudRate,
        Protocol,
        ZenleDorProtocol,
        Parity,
        LogNetworkTraffic,
        LanguageCulture
    }
}
