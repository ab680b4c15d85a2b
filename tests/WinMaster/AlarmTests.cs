/*
 * Drives AlarmManager with starter state changes and network errors and checks which alarm outputs
 * turn on. Every alarm's output runs "touch" on its own file in a per-test temporary folder, and
 * Fired polls for that file. The manager is given a lookup from starter address to StarterRecord,
 * a callback whose argument is ignored, and a source that returns this test's alarm list. Tests
 * then read each alarm's OutputState.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using WinMaster;
using WinMaster.Alarms;
using WMComms;
using Xunit;

namespace WinMaster.Tests.WinMasterApp
{
    /// <summary>
    /// AlarmManager as MainForm feeds it state changes and network errors: an alarm's command
    /// line output leaves a file behind, so each test can see which alarms fired.
    /// </summary>
    public class AlarmTests : IDisposable
    {
        /// <summary>
        /// A new folder name is made for each test class instance, so the files from one test never
        /// show up in another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wmalarm_" + Guid.NewGuid().ToString("N"));
        private readonly List<Alarm> alarms = new List<Alarm>();
        private readonly AlarmManager manager;

        public AlarmTests()
        {
            Directory.CreateDirectory(folder);
            // This alarm is for address 3 and fires only on trip code 12.
            alarms.Add(new Alarm("Pump trip", 3, Trigger(AlarmTriggerType.IndividualTrip, t => { t.TriggerOnTripCode = true; t.TripCode = 12; }), Output("pump")));
            // This alarm is for any starter whose record carries 20, whatever its address.
            alarms.Add(new Alarm("Any 20 trip", Trigger(AlarmTriggerType.GlobalTrip, t => { t.TriggerOnAnyTrip = true; t.ProductCode = 20; }), Output("global")));
            alarms.Add(new Alarm("Offline", Trigger(AlarmTriggerType.NetworkError, t => t.CommsErrorTrigger = CommsErrorType.StarterOffline), Output("network")));
            // Address 3 gives a record built with 10 and any other address gives 20, which is what
            // the global alarm's ProductCode 20 is compared with.
            manager = new AlarmManager(address => new StarterRecord(address == 3 ? 10 : 20) { StarterName = "S" + address }, list => { }, () => alarms);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static AlarmTrigger Trigger(AlarmTriggerType type, Action<AlarmTrigger> setup)
        {
            AlarmTrigger trigger = new AlarmTrigger(type);
            setup(trigger);
            return trigger;
        }

        private AlarmOutput Output(string name)
        {
            AlarmOutput output = new AlarmOutput(AlarmTriggerType.IndividualTrip);
            output.RunCommandLine = true;
            // The output runs the "touch" command on the alarm's file, so a fired alarm leaves
            // that file behind.
            output.CommandLineProcess = "touch";
            output.CommandLineArguments = Path.Combine(folder, name);
            return output;
        }

        /// <summary>
        /// The command runs outside the call that fired it, so this waits in 50 ms steps for up to
        /// 5 seconds. It returns whether the file exists at the end.
        /// </summary>
        private bool Fired(string name)
        {
            DateTime until = DateTime.Now.AddSeconds(5);
            while (!File.Exists(Path.Combine(folder, name)) && DateTime.Now < until)
                Thread.Sleep(50);
            return File.Exists(Path.Combine(folder, name));
        }

        [Fact]
        public void StarterTripFiresItsAlarmWithTheTripCodeAndResetClearsIt()
        {
            // Address 3 with code 12 matches the pump alarm, but its record carries 10, so the
            // global alarm stays off.
            manager.OnStarterStateChanged(3, StarterStatus.Tripped, 12);
            Assert.True(Fired("pump"));
            Assert.Equal(AlarmOutputState.Active, alarms[0].Output.OutputState);
            Assert.Equal(AlarmOutputState.Off, alarms[1].Output.OutputState);

            // Returning to Ready clears the output that the trip turned on.
            manager.OnStarterStateChanged(3, StarterStatus.Ready, 0);
            Assert.Equal(AlarmOutputState.Off, alarms[0].Output.OutputState);
        }

        [Fact]
        public void GlobalTripAlarmMatchesTheProductNotTheAddress()
        {
            // Address 5 is not the pump alarm's address, so only the global alarm fires, even
            // though the trip code differs from 12.
            manager.OnStarterStateChanged(5, StarterStatus.Tripped, 11);
            Assert.True(Fired("global"));
            Assert.Equal(AlarmOutputState.Off, alarms[0].Output.OutputState);

            // a second trip before the reset: the reset clears both
            manager.OnStarterStateChanged(5, StarterStatus.Tripped, 12);
            manager.OnStarterStateChanged(5, StarterStatus.Ready, 0);
            Assert.Equal(AlarmOutputState.Off, alarms[1].Output.OutputState);
        }

        [Fact]
        public void NetworkErrorAlarmFiresOnlyForItsError()
        {
            // A serial port error does not match the StarterOffline trigger. The state can be
            // checked at once because it is read directly, not through the command's file.
            manager.OnNetworkError(CommsErrorType.SerialPort);
            Assert.Equal(AlarmOutputState.Off, alarms[2].Output.OutputState);
            manager.OnNetworkError(CommsErrorType.StarterOffline);
            Assert.True(Fired("network"));
        }
    }
}
