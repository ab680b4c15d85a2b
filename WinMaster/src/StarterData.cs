/*
 * Shared starter types: a delegate that looks up a record by address, panel command names, and
 * node connection states.
 */
using System;

using WMComms;
using WMDatabase;

namespace WinMaster
{
    public delegate StarterRecord GetStarterRecordDelegate(Int32 address);

    public enum PanelCommands
    {
        Start, Stop, Reset, QuickStop, Trip
    }

    public enum StarterNodeState
    {
        Offline, Online, CommsDisabled
    }
}
