using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WinMaster
{
    /// <summary>
    /// Settings class development to return WinMaster setting parameters from registry
    /// </summary>
    public class Settings
    {
        //Path used to store settings in registry
        private static string regKeyPath = "Software\\WinMaster\\Settings";

        /// <summary>
        /// Settings constructor
        /// </summary>
        public Settings()
        {
        }

        /// <summary>
        /// GetBinarySetting method returns a boolean value of the queried setting
        /// </summary>
        /// <param name="setting">Setting to query from registry</param>
        /// <returns>boolean value.
        /// true - setting is true
        /// false - setting is false</returns>
        public bool GetBinarySetting(WinMasterSetting setting)
        {
            // Every value is held as a string under HKCU\Software\WinMaster\Settings. CreateSubKey
            // opens the key for writing or creates it.
            RegistryKey regKey = null;
            bool value = false;
            string key = GetKeyName(setting);

            try
            {
                //Access WinMaster settings key will be created if it does not exist
                regKey = Registry.CurrentUser.CreateSubKey(regKeyPath);
                if (regKey.GetValue(key) != null)
                {
                    // Only text that Boolean.Parse accepts, such as "True" or "False", is read;
                    // other text throws and the catch below returns false.
                    value = Boolean.Parse(regKey.GetValue(key).ToString());
                }
                else
                {
                    //If the value does not exit the default value is used
                    bool defaultSetting = GetDefaultBooleanSetting(setting);

                    //Then store it to avoid getting default each time
                    regKey.SetValue(key, defaultSetting.ToString());

                    value = defaultSetting;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }

            // Any registry or parse failure returns false.
            return value;
        }

        /// <summary>
        /// SetBinarySetting method used to write WinMaster settings to registry
        /// </summary>
        /// <param name="setting">Setting name used for registry key</param>
        /// <param name="value">boolean value to be written for setting
        /// true - value is enabled
        /// false - value is disabled</param>
        public void SetBinarySetting(WinMasterSetting setting, bool value)
        {
            RegistryKey regKey = null;
            string startupPath = null; ;

            //Set the registy entry first
            string key = GetKeyName(setting);
            try
            {
                //Access WinMaster settings key will be created if it does not exist
                regKey = Registry.CurrentUser.CreateSubKey(regKeyPath);
                bool newValue = value;
                // bool.ToString stores "True" or "False", which GetBinarySetting parses back.
                regKey.SetValue(key, newValue.ToString());
            }
            catch (Exception)
            {
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }

            //Finally deal with specific settings particularly with regards to WinMaster Start-Up
            if (key == "WinLaunch")
            {
                //Get WinMaster install path
                startupPath = null;
                try
                {
                    regKey = Registry.CurrentUser.CreateSubKey("Software\\WinMaster");
                    // If InstallPath is missing, ToString throws and the catch leaves startupPath
                    // null.
                    startupPath = regKey.GetValue("InstallPath").ToString();
                    regKey.Close();
                }
                catch (Exception)
                {
                    //do nothing
                }
                // For example, InstallPath C:\Tools and ApplicationName WinMaster give
                // C:\Tools\WinMaster.exe.
                startupPath = startupPath + "\\" + DatabaseManager.ApplicationName + ".exe";

                if (startupPath != null)
                {
                    //Deal with startup disable/enable
                    if (value == true)
                    {
                        // The Run calls are outside any try, so registry errors here reach the
                        // caller.
                        regKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                        // The value name is the application name. The /Startup argument lets a
                        // launch at login be told apart from a normal launch.
                        regKey.SetValue(DatabaseManager.ApplicationName, startupPath + " /Startup");
                        regKey.Close();
                    }
                    else
                    {
                        // CreateSubKey also opens the key where it does not exist yet (a new user).
                        regKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                        // Passing false means a missing value is not an error.
                        regKey.DeleteValue(DatabaseManager.ApplicationName, false);
                        regKey.Close();
                    }
                }
            }
        }

        /// <summary>
        /// GetIntegerSetting method used to retrieve a numericalWinMaster setting from registry
        /// </summary>
        /// <param name="setting">Setting to be retrieved</param>
        /// <returns>The numerical setting from registry</returns>
        public int GetIntegerSetting(WinMasterSetting setting)
        {
            //All Integer settings are stored as strings in the registry so a simple conversion
            //will get the numeric value
            string strIntegerValue = GetStringSetting(setting);

            // TryParse leaves 0 on failure, so 0 is returned after the error is shown. An absent
            // value also fails, so call DoesIntegerSettingExist first where absence is expected.
            int intValue = 0;
            
            //Attempt parse, if this fails registry may be corrupt for the value
            if (Int32.TryParse(strIntegerValue, out intValue) == false)
            {
                string settingName = GetKeyName(setting);
                string errMsg;

                if (settingName != null)
                {
                    errMsg = "Failed to load " + settingName + " setting. The registry may be corrupt";
                }
                else
                {
                    errMsg = "A requested setting is unknown";
                }
                WinMasterMessage.ShowError(errMsg);
            }

            return intValue;
        }

        /// <summary>
        /// SetIntegerSetting used to store a WinMaster setting which has a numerical value as opposed to true/false
        /// </summary>
        /// <param name="setting">Setting name to be recorded</param>
        /// <param name="value">Numeric value associated with setting</param>
        public void SetIntegerSetting(WinMasterSetting setting, int value)
        {
            SetStringSetting(setting, value.ToString());
        }

        /// <summary>
        /// Method used to determine if a WinMaster setting is present
        /// </summary>
        /// <param name="setting">Setting name to be recorded</param>
        /// <returns>True if exists, false if not</returns>
        public bool DoesIntegerSettingExist(WinMasterSetting setting)
        {
            bool bValueExists = false;

            try
            {
                // A null string means the value is absent from the registry.
                if ((GetKeyName(setting) != null) && (GetStringSetting(setting) != null))
                {
                    bValueExists = true;
                }
            }
            catch(Exception)
            {
                bValueExists = false;
            }

            return bValueExists;
        }

        /// <summary>
        /// GetStringSetting method used to retrieve a string setting from registry
        /// </summary>
        /// <param name="setting">Setting name used for registry key</param>
        /// <returns>String value retrieved from registry</returns>
        public string GetStringSetting(WinMasterSetting setting)
        {
            RegistryKey regKey = null;
            string key;
            string value = null;

            //Set the registy entry first
            key = GetKeyName(setting);
            try
            {
                //Access WinMaster settings key will be created if it does not exist
                regKey = Registry.CurrentUser.CreateSubKey(regKeyPath);
                if (regKey.GetValue(key) != null)
                {
                    // Any stored value kind is returned through ToString.
                    value = regKey.GetValue(key).ToString();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }

            return value;
        }

        /// <summary>
        /// SetStringSetting method used to write WINMaster setting to registry
        /// </summary>
        /// <param name="setting">Setting name used for registry key</param>
        /// <param name="value">String value for setting</param>
        public void SetStringSetting(WinMasterSetting setting, string value)
        {
            RegistryKey regKey = null;
            Exception exception = null;

            if (setting == WinMasterSetting.LanguageCulture)
            {
                //If this is the language culture, update culture for DB
                try
                {
                    // The culture is applied before the value is written. An invalid culture name
                    // shows a message, but the name is still stored.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(value);
                    DatabaseManager.SetUICulture(System.Threading.Thread.CurrentThread.CurrentUICulture);
                }
                catch(Exception e)
                {
                    exception = e;
                    MessageBox.Show("Failed to set language - " + exception.Message);
                }
            }

            //Set the registry entry
            string key = GetKeyName(setting);
            try
            {
                //Access WinMaster settings key will be created if it does not exist
                regKey = Registry.CurrentUser.CreateSubKey(regKeyPath);
                // A null value makes SetValue throw, so nothing is stored.
                regKey.SetValue(key, value);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }

        /// <summary>
        /// GetKeyName method used to return a string used to form a registry key from a setting
        /// </summary>
        /// <param name="setting">Setting for which a key name is required</param>
        /// <returns>Registry key</returns>
        private string GetKeyName(WinMasterSetting setting)
        {
            // A setting with no case below returns null.
            string keyName = null;

            //Set what the registry key looks like
            switch (setting)
            {
                case WinMasterSetting.WinStartup:
                    {
                        keyName = "WinLaunch";
                        break;
                    }

                case WinMasterSetting.MinToSysTray:
                    {
                        keyName = "MinToSysTray";
                        break;
                    }
                case WinMasterSetting.ShowSplash:
                    {
                        keyName = "ShowSplash";
                        break;
                    }

                case WinMasterSetting.AutoOnline:
                    {
                        keyName = "AutoOnline";
                        break;
                    }
                case WinMasterSetting.ComPort:
                    {
                        keyName = "ComPort";
                        break;
                    }
                case WinMasterSetting.BaudRate:
                    {
                        keyName = "BaudRate";
                        break;
                    }
                case WinMasterSetting.Protocol:
                    {
                        keyName = "Protocol";
                        break;
                    }
                case WinMasterSetting.ZenleDorProtocol:
                    {
                        keyName = "ZenleDorProtocol";
                        break;
                    }
                case WinMasterSetting.Parity:
                    {
                        keyName = "Parity";
                        break;
                    }
                case WinMasterSetting.LogNetworkTraffic:
                    {
                        keyName = "LogNetworkTraffic";
                        break;
                    }
                case WinMasterSetting.LanguageCulture:
                    {
                        keyName = "LanguageCulture";
                        break;
                    }
            }

            return keyName;
        }

        /// <summary>
        /// GetDefaultBooleanSetting method used to return a default boolean setting.
        /// </summary>
        /// <param name="setting">Setting for which a key name is required</param>
        /// <returns>Default setting value</returns>
        private bool GetDefaultBooleanSetting(WinMasterSetting setting)
        {
            // Settings without a boolean meaning fall back to false.
            bool defaultSetting = false;

            switch (setting)
            {
                case WinMasterSetting.WinStartup:
                    {
                        defaultSetting = false;
                        break;
                    }
                case WinMasterSetting.MinToSysTray:
                    {
                        defaultSetting = false;
                        break;
                    }
                case WinMasterSetting.ShowSplash:
                    {
                        defaultSetting = true;
                        break;
                    }
                case WinMasterSetting.AutoOnline:
                    {
                        defaultSetting = false;
                        break;
                    }
                case WinMasterSetting.ComPort:
                    {
                        break;
                    }
                case WinMasterSetting.BaudRate:
                    {
                        break;
                    }
                case WinMasterSetting.Protocol:
                    {
                        break;
                    }
                case WinMasterSetting.ZenleDorProtocol:
                    {
                        break;
                    }
                case WinMasterSetting.Parity:
                    {
                        break;
                    }
                case WinMasterSetting.LogNetworkTraffic:
                    {
                        defaultSetting = false;
                        break;
                    }
            }

            return defaultSetting;
        }
    }
}
