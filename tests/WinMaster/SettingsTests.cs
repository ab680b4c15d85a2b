/*
 * Tests that Settings stores and reads each setting under a fixed name in the current user's
 * registry key. The constructor snapshots every value already under that key, and Dispose deletes
 * values the test added and writes the snapshot back. The tests share the "UI" collection with the
 * start tests.
 */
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
    public class SettingsTests : System.IDisposable
    {
        /// <summary>
        /// The key lies under HKEY_CURRENT_USER, so these tests change the settings of the user
        /// running them.
        /// </summary>
        private const string KeyPath = @"Software\WinMaster\Settings";
        private readonly Settings settings = new Settings();
        private readonly System.Collections.Generic.Dictionary<string, object> saved = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>The user's own settings are put back after each test.</summary>
        public SettingsTests()
        {
            // CreateSubKey opens the key, or creates it if it is missing, so the snapshot works on
            // a machine where the program has never run.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
                foreach (string name in key.GetValueNames())
                    saved[name] = key.GetValue(name);
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                // Names that were absent before the test are removed, and then every saved value
                // is written back over whatever the test left.
                foreach (string name in key.GetValueNames())
                    if (!saved.ContainsKey(name))
                        key.DeleteValue(name);
                foreach (var value in saved)
                    key.SetValue(value.Key, value.Value);
            }
        }

        [Fact]
        public void SettingsRoundTripUnderTheirOwnNames()
        {
            settings.SetStringSetting(WinMasterSetting.Protocol, "Modbus TCP");
            settings.SetStringSetting(WinMasterSetting.ComPort, "localhost:1502");
            // Parity goes through the integer accessors and must come back as the same number.
            settings.SetIntegerSetting(WinMasterSetting.Parity, 2);
            settings.SetBinarySetting(WinMasterSetting.LogNetworkTraffic, true);

            Assert.Equal("Modbus TCP", settings.GetStringSetting(WinMasterSetting.Protocol));
            Assert.Equal("localhost:1502", settings.GetStringSetting(WinMasterSetting.ComPort));
            Assert.Equal(2, settings.GetIntegerSetting(WinMasterSetting.Parity));
            Assert.True(settings.GetBinarySetting(WinMasterSetting.LogNetworkTraffic));
            // Writing false after true checks that a binary setting can be cleared, not only set.
            settings.SetBinarySetting(WinMasterSetting.LogNetworkTraffic, false);
            Assert.False(settings.GetBinarySetting(WinMasterSetting.LogNetworkTraffic));
        }

        [Fact]
        public void StartOnlineIsKeptWhereTheStartReadsIt()
        {
            // The value must be stored under the name "AutoOnline" as the string "True", which is
            // what the start reads.
            settings.SetBinarySetting(WinMasterSetting.AutoOnline, true);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
                Assert.Equal("True", key.GetValue("AutoOnline"));
        }

        [Fact]
        public void StartWithTheSystemCanBeSwitchedOffForANewUser()
        {
            // Writing false must read back as false, even if the key held no value for this
            // setting before the test.
            settings.SetBinarySetting(WinMasterSetting.WinStartup, false);
            Assert.False(settings.GetBinarySetting(WinMasterSetting.WinStartup));
        }
    }
}
