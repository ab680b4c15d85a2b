/*
 * Three access levels for a starter, declared from monitoring only to full control.
 */
namespace WinMaster.Security
{
    public enum StarterAccess
    {
        MonitorOnly, ControlOnce, FullControl
    }
}
