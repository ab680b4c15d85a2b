/*
 * Delegate signatures for reporting a network error, or a starter's new state and trip code by
 * address.
 */
using System;
using System.Windows.Forms;

using WMComms;

namespace WinMaster.Alarms
{
    delegate void NetworkAlarmUIDelegate(CommsErrorType commsError);
    delegate void AlarmUIDelegate(Int32 address, StarterStatus newState, Int32 tripCode);
}
