using Microsoft.Win32;
using WinMaster;
using Xunit;

namespace WinMaster.Tests.WinMasterApp
{
    /// <summary>
    /// Settings keeps each setting under one stored name, so that what the Network settings and
    /// Options dialogs write is what the start and the comms read back.
    /// </summary>
    [Collection("UI")]
    public class SettingsTests
    {
        private readonly Settings settings = new Settings();

        [Fact]
        public void SettingsRoundTripUnderTheirOwnNames()
        {
            settings.SetStringSetting(WinMasterSetting.Protocol, "Modbus TCP");
            settings.SetStringSetting(WinMasterSetting.ComPort, "localhost:1502");
            settings.SetIntegerSetting(WinMasterSetting.Parity, 2);
            settings.SetBinarySetting(WinMasterSetting.LogNetworkTraffic, true);

            Assert.Equal("Modbus TCP", settings.GetStringSetting(WinMasterSetting.Protocol));
            Assert.Equal("localhost:1502", settings.GetStringSetting(WinMasterSetting.ComPort));
            Assert.Equal(2, settings.GetIntegerSetting(WinMasterSetting.Parity));
            Assert.True(settings.GetBinarySetting(WinMasterSetting.LogNetworkTraffic));
            settings.SetBinarySetting(WinMasterSetting.LogNetworkTraffic, false);
            Assert.False(settings.GetBinarySetting(WinMasterSetting.LogNetworkTraffic));
        }

        [Fact]
        public void StartOnlineIsKeptWhereTheStartReadsIt()
        {
            settings.SetBinarySetting(WinMasterSetting.AutoOnline, true);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\WinMaster\Settings"))
                Assert.Equal("True", key.GetValue("AutoOnline"));
            settings.SetBinarySetting(WinMasterSetting.AutoOnline, false);
        }

        [Fact]
        public void StartWithTheSystemCanBeSwitchedOffForANewUser()
        {
            settings.SetBinarySetting(WinMasterSetting.WinStartup, false);
            Assert.False(settings.GetBinarySetting(WinMasterSetting.WinStartup));
        }
    }
}
