/*
 * Names three measured quantities: current, voltage and temperature.
 */
using WMComms;

namespace WinMaster.Graphs
{
    public enum DataType
    {
        Current, Voltage, Temperature
    }
}
