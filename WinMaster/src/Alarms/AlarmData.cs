/*
 * Defines alarm trigger kinds and alarm output states, plus delegate signatures through which a
 * list of alarms is fetched and saved.
 */
using System;
using System.Collections.Generic;

using WMComms;

namespace WinMaster.Alarms
{
    public delegate List<Alarm> GetAlarmListDelegate();
    public delegate void SaveAlarmListDelegate(List<Alarm> alarmList);

    [Serializable]
    public enum AlarmTriggerType
    {
        IndividualTrip,
        GlobalTrip,
        NetworkError,
        StarterCurrent,
        StarterTemperature
    }

    [Serializable]
    public enum AlarmOutputState
    {
        Off, Active, Dismissed
    }
}
