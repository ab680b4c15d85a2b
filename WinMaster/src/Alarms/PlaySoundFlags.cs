/*
 * Bit flags for the Win32 PlaySound call, combined with bitwise OR.
 */
using System;

namespace WinMaster.Alarms
{
    [Flags]
    public enum PlaySoundFlags
    {
        SND_SYNC = 0x0000,
        SND_ASYNC = 0x0001,
        SND_NODEFAULT = 0x0002,
        SND_MEMORY = 0x0004,
        SND_LOOP = 0x0008,
        SND_NOSTOP = 0x0010,
        SND_PURGE = 0x0040,   // stop all instances of the specified sound
        SND_NOWAIT = 0x00002000,
        SND_ALIAS = 0x00010000,
        SND_ALIAS_ID = 0x00110000,
        SND_FILENAME = 0x00020000,
        /// <summary>
        /// This value also carries the SND_MEMORY bit, so HasFlag(SND_MEMORY) is true for it.
        /// </summary>
        SND_RESOURCE = 0x00040004
    }
}
