using Microsoft.Win32;

namespace StarterTripEventLogger_LV2012
{
    /// <summary>
    /// Keeps the LogViewer's settings (Language, CSV_Path) under the current user's registry key.
    /// </summary>
    public class RegistryReadWrite
    {
        private const string KeyPath = @"Software\StarterTripEventLogger_LV2012";

        public bool ReadRegistry(string name, ref string value)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                object stored = key == null ? null : key.GetValue(name);
                if (stored == null)
                    return false;
                value = stored.ToString();
                return true;
            }
        }

        public void WriteRegistry(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(name, value);
            }
        }
    }
}
