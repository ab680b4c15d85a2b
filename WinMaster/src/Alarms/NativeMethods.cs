using System;
using System.Media;

namespace WinMaster.Alarms
{
    /// <summary>
    /// An alarm output's sound, with the Win32 PlaySound call's shape, played through
    /// System.Media.SoundPlayer (a wave file; SND_LOOP repeats it, SND_PURGE or a null sound stops it).
    /// </summary>
    internal static class NativeMethods
    {
        private static SoundPlayer player;

        public static bool PlaySound(string soundFile, IntPtr module, PlaySoundFlags flags)
        {
            try
            {
                if (player != null)
                {
                    player.Stop();
                    player = null;
                }
                if (soundFile == null || (flags & PlaySoundFlags.SND_PURGE) != 0)
                    return true;
                player = new SoundPlayer(soundFile);
                if ((flags & PlaySoundFlags.SND_LOOP) != 0)
                    player.PlayLooping();
                else if ((flags & PlaySoundFlags.SND_ASYNC) != 0)
                    player.Play();
                else
                    player.PlaySync();
                return true;
            }
            catch (Exception)
            {
                // No sound device or an unreadable file: the alarm's other outputs still run.
                return false;
            }
        }
    }
}
