/*
 * Drives a CommsManager in Simulation mode against one simulated starter and checks the states it
 * reports. The constructor subscribes to the network status, state change and live data events
 * before Initialise and SetProductList, so every report lands in the shared fields. Both
 * state-carrying events go through Report, which keeps the latest state and trip code and appends
 * to states. Each test first calls StartSimulation and then waits with WaitFor, which pumps the
 * message loop so the simulator's answers can arrive.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using WMComms;
using WMDatabase;
using Xunit;

namespace WinMaster.Tests.WMComms
{
    /// <summary>
    /// CommsManager in Simulation mode, as WinMaster drives it: the simulated starters answer
    /// through the WinForms timer of SimStarterManager, so the tests pump messages while they wait.
    /// </summary>
    [Collection("UI")]
    public class SimulationTests
    {
        /// <summary>
        /// Bus address of the one simulated starter: StartSimulation polls it, and every command,
        /// trip and online check targets it.
        /// </summary>
        private const int Address = 3;
        private readonly CommsManager comms = new CommsManager();
        private readonly List<NetworkStatusEventArgs> networkStatus = new List<NetworkStatusEventArgs>();
        /// <summary>
        /// Every state reported by either event, in order; tests check its first entry and its
        /// members, and WaitFor prints it when a wait fails.
        /// </summary>
        private readonly List<StarterStatus> states = new List<StarterStatus>();
        private LiveDataEventArgs lastLiveData;

        public SimulationTests()
        {
            comms.NetworkStatusEvent += (s, e) => networkStatus.Add(e);
            comms.StateChangeEvent += (s, e) => Report(e.State, e.TripCode);
            comms.LiveDataEvent += (s, e) => { lastLiveData = e; Report(e.StarterState, e.TripCode); };
            // Log messages are dropped, and text lookups hand the key back unchanged, so no text
            // database is needed.
            comms.RegisterLogMessageDelegate(m => { });
            comms.RegisterGetMessageDelegate(k => k);
            comms.Initialise();
            comms.SetProductList(new[] { Product() });
        }

        /// <summary>A product whose simulated starters use the simulator's default settings.</summary>
        private static ProductRecord Product()
        {
            // The 7 here matches the 7 that ParamSet and StartSimulation pass, so the polled
            // starter belongs to this product.
            ProductRecord product = new ProductRecord("D1", "Test Starter", 7);
            product.ModelRecords = new[] { new ModelRecord("M1") { DefaultFLC = 100 } };
            return product;
        }

        /// <summary>
        /// Builds one group holding parameters P0, P1, … with the given settings and a maximum of
        /// 1000; for example, ParamSet(5, 6, 7) gives P0=5, P1=6 and P2=7.
        /// </summary>
        private static ParameterSet ParamSet(params int[] settings)
        {
            ParameterSet set = new ParameterSet("Primary", 7);
            ParamGroupRecord group = new ParamGroupRecord("Setup", "1");
            group.ParameterList = new ParameterRecord[settings.Length];
            for (int i = 0; i < settings.Length; i++)
                group.ParameterList[i] = new ParameterRecord { Name = "P" + i, Setting = settings[i], Maximum = 1000 };
            set.ParameterGroups = new[] { group };
            return set;
        }

        /// <summary>
        /// Pumps messages every 20 ms until the condition holds or time runs out, then asserts the
        /// condition once more, so a success on the last check still passes. With a time-only
        /// condition it works as a plain pumped delay.
        /// </summary>
        private void WaitFor(Func<bool> condition, int seconds = 10)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition(), "condition not reached in time: " + string.Join(",", states));
        }

        /// <summary>The starter's state and trip code as last reported, by either event.</summary>
        private StarterStatus State = StarterStatus.Unknown;
        private int TripCode;

        private void Report(StarterStatus state, int tripCode)
        {
            State = state;
            TripCode = tripCode;
            states.Add(state);
        }

        /// <summary>
        /// The mode is set before the starter is polled and made active; SetMode must report
        /// success.
        /// </summary>
        private void StartSimulation(ParameterSet paramSet)
        {
            Assert.True(comms.SetMode(CommsMode.Simulation));
            comms.PollStarter(new NetStarterInfo(Address, 7, 1, paramSet, false, false));
            comms.SetActiveStarter(Address);
        }

        [Fact]
        public void SimulationModeBringsPolledStarterOnline()
        {
            StartSimulation(ParamSet(1, 2));

            // The newest network status event must carry the Simulation mode.
            Assert.Equal(CommsMode.Simulation, networkStatus[networkStatus.Count - 1].Mode);
            WaitFor(() => State == StarterStatus.Ready);
            // Online must be reported before Ready.
            Assert.Equal(StarterStatus.Online, states[0]);
            Assert.True(comms.IsStarterOnline(Address));
        }

        [Fact]
        public void OfflineStopsTheSimulatorAndSimulationStartsItAgain()
        {
            StartSimulation(ParamSet(1, 2));
            WaitFor(() => State == StarterStatus.Ready);

            Assert.True(comms.SetMode(CommsMode.Offline));
            Assert.Equal(StarterStatus.OffLine, State);
            // lastLiveData is cleared and the loop is pumped for 1.5 s; any live data arriving
            // while Offline would fill it again.
            lastLiveData = null;
            DateTime quiet = DateTime.Now.AddSeconds(1.5);
            WaitFor(() => DateTime.Now > quiet);
            Assert.Null(lastLiveData);

            // WinMaster polls its starters again when it goes back to Simulation.
            StartSimulation(ParamSet(1, 2));
            WaitFor(() => lastLiveData != null && lastLiveData.StarterState == StarterStatus.Ready);
        }

        [Fact]
        public void StartRampsThroughStartingToRunningAndStopReturnsToReady()
        {
            StartSimulation(ParamSet(1, 2));
            WaitFor(() => State == StarterStatus.Ready);

            comms.SendCommand(StarterCommand.Start, Address);
            WaitFor(() => State == StarterStatus.Running);
            // Starting must have been passed through on the way to Running.
            Assert.Contains(StarterStatus.Starting, states);
            // Live data must agree with the event and show a current above zero once running.
            WaitFor(() => lastLiveData != null && lastLiveData.StarterState == StarterStatus.Running && lastLiveData.Current > 0);

            // The simulator's stop time is SimStarterDefaults.StopTime (10 s).
            comms.SendCommand(StarterCommand.Stop, Address);
            WaitFor(() => State == StarterStatus.Stopping);
            // 15 s leaves a margin over the simulator's stop time.
            WaitFor(() => State == StarterStatus.Ready, 15);
            WaitFor(() => lastLiveData.Current == 0);
        }

        [Fact]
        public void SimulatedTripShowsTrippedWithCodeUntilReset()
        {
            StartSimulation(ParamSet(1, 2));
            WaitFor(() => State == StarterStatus.Ready);

            // The trip code passed here must come back through the state events unchanged.
            comms.SimulateTrip(Address, 12);
            WaitFor(() => State == StarterStatus.Tripped);
            Assert.Equal(12, TripCode);

            comms.SendCommand(StarterCommand.Reset, Address);
            WaitFor(() => State == StarterStatus.Ready);
        }

        [Fact]
        public void ParameterDownloadAndUploadComplete()
        {
            // The polled starter starts with 5, 6, 7; only completion events are kept, and the
            // handlers are attached before any transfer begins.
            StartSimulation(ParamSet(5, 6, 7));
            ParamDownloadEventArgs downloaded = null;
            ParamUploadEventArgs uploaded = null;
            comms.ParameterDownloadEvent += (s, e) => { if (e.DownloadComplete) downloaded = e; };
            comms.ParameterUploadEvent += (s, e) => { if (e.UploadComplete) uploaded = e; };

            comms.UploadParameters(ParamSet(8, 9, 10), Address);
            WaitFor(() => uploaded != null);
            // The set passed here holds zeros, so the 8, 9, 10 asserted below can only come from
            // what the upload wrote to the simulated starter.
            comms.DownloadParameters(ParamSet(0, 0, 0), Address, true);
            WaitFor(() => downloaded != null);

            Assert.Equal(Address, downloaded.StarterAddress);
            Assert.Equal(new[] { 8, 9, 10 }, Array.ConvertAll(downloaded.ParamSet.ParameterGroups[0].ParameterList, p => p.Setting));
        }
    }
}
