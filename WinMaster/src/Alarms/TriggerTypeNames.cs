/*
 * Supplies display strings for alarm trigger kinds and network error kinds, filled once by the
 * static constructor before the class is first used.
 */
namespace WinMaster.Alarms
{
    public class TriggerTypeNames
    {
        public static string[] NetworkErrorNames;
        public static string[] Names;

        /// <summary>
        /// Names gets three entries and NetworkErrorNames gets two, and each array keeps its
        /// entries in the order they are assigned below.
        /// </summary>
        static TriggerTypeNames()
        {
            string[] triggerNames = new string[3];
            triggerNames[0] = "Starter Trip";
            triggerNames[1] = "Global Trip";
            triggerNames[2] = "Network Error";
            Names = triggerNames;
            string[] networkErrorNames = new string[2];
            networkErrorNames[0] = "Serial Port";
            networkErrorNames[1] = "Starter Offline";
            NetworkErrorNames = networkErrorNames;
        }
    }
}
