/*
 * Runs CommsManager against a starter device process started for each test, over a socat
 * pseudo-terminal pair or a loopback TCP port. DeviceLine starts the external processes and hands
 * the test the port to open; Dispose kills them and removes the temporary folder. Each DeviceTests
 * instance attaches handlers to a fresh CommsManager that store the latest status, state and
 * transfer events in volatile fields and append errors, search results and log lines to locked
 * lists. Tests then drive the manager and poll those fields through DeviceLine.Wait. The order is
 * always protocol and port settings, then Online, then polling a starter before commanding or
 * transferring with it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WMComms;
using WMDatabase;
using Xunit;

namespace WinMaster.Tests.WMComms
{
    /// <summary>
    /// The starter device stand-in (stubs/StarterDevice) on one end of a socat pseudo-terminal
    /// pair, or on a loopback TCP port; the test is WinMaster's end.
    /// </summary>
    public sealed class DeviceLine : IDisposable
    {
        /// <summary>
        /// Every process started for this line, in start order, so that Dispose can stop all of
        /// them.
        /// </summary>
        private readonly List<Process> processes = new List<Process>();
        /// <summary>
        /// A GUID makes the temporary folder unique to each instance; it is created only for
        /// pseudo-terminal lines, which is why Dispose checks that it exists first.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wmline_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The value the test passes to SetComPort: "localhost:port" for TCP, or the path of the
        /// host-side pseudo-terminal link.
        /// </summary>
        public readonly string HostPort;

        public DeviceLine(string protocol, string addresses)
        {
            // Climbs four folders from the test binary folder to reach the device's Debug net48
            // build output.
            string device = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "StarterDevice", "bin", "Debug", "net48", "StarterDevice.exe"));
            string port;
            if (protocol == "tcp")
            {
                // Binding port 0 makes the OS pick a free loopback port. The listener is stopped
                // again so the device process can bind that port itself.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
                probe.Stop();
                HostPort = "localhost:" + port;
            }
            else
            {
                Directory.CreateDirectory(folder);
                port = Path.Combine(folder, "device");
                HostPort = Path.Combine(folder, "host");
                // socat joins two raw pseudo-terminals with echo off, with symlinks at the two
                // paths. Bytes written at the device end come out at the host end, and the other
                // way round.
                Start("socat", "pty,raw,echo=0,link=" + port + " pty,raw,echo=0,link=" + HostPort);
                // The links appear only once socat is running, and the device is given its path,
                // so its start waits for both links.
                Wait(() => File.Exists(port) && File.Exists(HostPort));
            }
            // Addresses are a comma-separated list such as "3,7". Product 10 matches the product
            // code that Template uses and that the net search test expects.
            Start("mono", "\"" + device + "\" --protocol " + protocol + " --port " + port + " --addresses " + addresses + " --product 10");
            // A fixed pause gives the device process time to open its port before the test
            // connects.
            Thread.Sleep(1500);
        }

        private void Start(string program, string arguments)
        {
            // Standard output is redirected, so the processes' output is not printed in the test
            // run.
            processes.Add(Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true }));
        }

        /// <summary>
        /// Polls every 50 ms until the condition holds or the deadline passes. It then checks once
        /// more and asserts, so a timeout fails the test with a message instead of returning
        /// quietly.
        /// </summary>
        public static void Wait(Func<bool> condition, int seconds = 15)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until)
                Thread.Sleep(50);
            Assert.True(condition(), "condition not reached in time");
        }

        /// <summary>
        /// Kills any process still running and waits for each, including ones that exited early,
        /// then removes the pseudo-terminal folder and its links.
        /// </summary>
        public void Dispose()
        {
            foreach (Process p in processes)
            {
                if (!p.HasExited)
                    p.Kill();
                p.WaitForExit();
            }
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// CommsManager online as WinMaster drives it, for each protocol, against the stand-in. One
    /// test at a time with the UI tests, whose net search runs the stand-in too.
    /// </summary>
    [Collection("UI")]
    public class DeviceTests
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test gets its own manager and
        /// empty recordings.
        /// </summary>
        private readonly CommsManager comms = new CommsManager();
        private readonly List<string> log = new List<string>();
        /// <summary>
        /// Volatile because the handlers set these fields from the manager's threads while the test
        /// thread polls them.
        /// </summary>
        private volatile NetworkStatusEventArgs lastStatus;
        private volatile StarterStateChangeEventArgs lastState;
        private volatile ParamDownloadEventArgs downloaded;
        private volatile ParamUploadEventArgs singleUpload;
        private readonly List<NetSearchEventArgs> search = new List<NetSearchEventArgs>();
        private readonly List<CommsErrorType> errors = new List<CommsErrorType>();

        public DeviceTests()
        {
            // lastStatus keeps only the newest status, while errors keeps the error type of every
            // status, so a test can ask whether a type occurred at any point.
            comms.NetworkStatusEvent += (s, e) => { lastStatus = e; lock (errors) errors.Add(e.ErrorType); };
            comms.StateChangeEvent += (s, e) => lastState = e;
            // Progress events are ignored; only a completed or failed download is stored.
            comms.ParameterDownloadEvent += (s, e) => { if (e.DownloadComplete || e.DownloadError) downloaded = e; };
            comms.SingleParameterUploadEvent += (s, e) => singleUpload = e;
            comms.NetSearchEvent += (s, e) => { lock (search) search.Add(e); };
            comms.RegisterLogMessageDelegate(m => { lock (log) log.Add(m); });
            // The lookup returns each key unchanged.
            comms.RegisterGetMessageDelegate(k => k);
            // Called after every handler is attached.
            comms.Initialise();
        }

        private static ParameterSet Template()
        {
            // A new set on each call: product 10, one group "All" of twelve parameters P0 to P11,
            // each with a maximum of 1000.
            ParameterSet set = new ParameterSet("Primary", 10);
            ParamGroupRecord group = new ParamGroupRecord("All", "1");
            group.ParameterList = new ParameterRecord[12];
            for (int i = 0; i < 12; i++)
                group.ParameterList[i] = new ParameterRecord { Name = "P" + i, Maximum = 1000 };
            set.ParameterGroups = new[] { group };
            return set;
        }

        /// <summary>
        /// Uses 9600 baud with no parity, and returns only after a status event reports Online
        /// mode.
        /// </summary>
        private void GoOnline(string protocol, string port)
        {
            comms.SetProtocol(protocol);
            comms.SetComPort(port);
            comms.SetBaudRate(9600);
            comms.SetNetworkParity(ParitySetting.NoParity);
            comms.SetMode(CommsMode.Online);
            DeviceLine.Wait(() => lastStatus != null && lastStatus.Mode == CommsMode.Online);
        }

        private void ConnectStartAndTransferParameters(string protocol, DeviceLine line, int address)
        {
            // Adds the last status, the last state and the whole log to the failure message, so a
            // timeout shows how far the connection got.
            try { ConnectStartAndTransfer(protocol, line, address); }
            catch (Exception e)
            {
                throw new Exception(e.Message + " status=" + (lastStatus == null ? "-" : lastStatus.Mode + "/" + lastStatus.ErrorMessage)
                    + " state=" + (lastState == null ? "-" : lastState.Address + "/" + lastState.State) + " log=" + string.Join(" | ", log.ToArray()), e);
            }
        }

        private void ConnectStartAndTransfer(string protocol, DeviceLine line, int address)
        {
            GoOnline(protocol, line.HostPort);
            comms.PollStarter(new NetStarterInfo(address, 10, 1, Template(), false, false));
            // as WinMaster does when the starter comes online
            DeviceLine.Wait(() => comms.IsStarterOnline(address));
            comms.SetActiveStarter(address);
            // Waits for Ready from this address, since a state event may refer to another starter.
            DeviceLine.Wait(() => lastState != null && lastState.Address == address && lastState.State == StarterStatus.Ready);

            comms.SendCommand(StarterCommand.Start, address);
            // Gives the start command up to 20 seconds to reach Running.
            DeviceLine.Wait(() => lastState.State == StarterStatus.Running, 20);

            comms.DownloadParameters(Template(), address, false);
            DeviceLine.Wait(() => downloaded != null);
            Assert.True(downloaded.DownloadComplete);
            // Before any write, the device is expected to report 350 for P2, the third parameter.
            Assert.Equal(350, downloaded.ParamSet.ParameterGroups[0].ParameterList[2].Setting);

            // Writes 420 to P2, then reads all parameters again to check that the device kept the
            // value.
            comms.UploadParameter(2, 420, "P2", address);
            DeviceLine.Wait(() => singleUpload != null);
            Assert.True(singleUpload.UploadComplete);
            // Cleared so that the wait below sees the second download and not the first.
            downloaded = null;
            comms.DownloadParameters(Template(), address, false);
            DeviceLine.Wait(() => downloaded != null);
            Assert.Equal(420, downloaded.ParamSet.ParameterGroups[0].ParameterList[2].Setting);
            comms.SetMode(CommsMode.Offline);
        }

        [Theory]
        [InlineData("modbus", "Modbus")]
        [InlineData("ascii", "AP ASCII")]
        public void StarterThatDoesNotAnswerIsReportedOffline(string device, string protocol)
        {
            // The device answers only at address 3, so polling address 9 gets no reply.
            using (DeviceLine line = new DeviceLine(device, "3"))
            {
                GoOnline(protocol, line.HostPort);
                comms.PollStarter(new NetStarterInfo(9, 10, 1, Template(), false, false));
                // Expects Offline for address 9 and a StarterOffline error, with the address still
                // not online.
                DeviceLine.Wait(() => lastState != null && lastState.Address == 9 && lastState.State == StarterStatus.Offline);
                lock (errors)
                    Assert.Contains(CommsErrorType.StarterOffline, errors);
                Assert.False(comms.IsStarterOnline(9));
            }
        }

        [Fact]
        public void AsciiSilentStarterAheadOfAnAnsweringOneKeepsTheProtocol()
        {
            using (DeviceLine line = new DeviceLine("ascii", "3"))
            {
                GoOnline("AP ASCII", line.HostPort);
                // The silent address 9 is polled ahead of 3. Address 3 must still come online with
                // no CommsTimeout recorded.
                comms.PollStarter(new NetStarterInfo(9, 10, 1, Template(), false, false));
                comms.PollStarter(new NetStarterInfo(3, 10, 1, Template(), false, false));
                DeviceLine.Wait(() => comms.IsStarterOnline(3));
                lock (errors)
                    Assert.DoesNotContain(CommsErrorType.CommsTimeout, errors);

                // going offline reports each starter with its model flag, as read at connect
                comms.SetMode(CommsMode.Offline);
                // Setting Offline should report address 3 as offline with its model number flag
                // still set.
                DeviceLine.Wait(() => lastState.Address == 3 && lastState.State == StarterStatus.Offline);
                Assert.True(lastState.ModelNumberAvailable);
            }
        }

        [Fact]
        public void BinaryStarterAtAnotherAddressIsLoggedWithoutTakingTheNetworkOffline()
        {
            // No device or Online mode here. The asserts run right after PollStarter with no wait,
            // so the error status must already have been raised during that call.
            comms.SetProtocol("AP Binary");
            comms.PollStarter(new NetStarterInfo(3, 10, 1, Template(), false, false));
            Assert.True(lastStatus.CommsError);
            Assert.NotEqual(CommsMode.Offline, lastStatus.Mode);
        }

        [Fact]
        public void BinaryErrorReplyFailsTheParameterWrite()
        {
            using (DeviceLine line = new DeviceLine("binary", "20"))
            {
                GoOnline("AP Binary", line.HostPort);
                comms.PollStarter(new NetStarterInfo(20, 10, 1, Template(), false, false));
                DeviceLine.Wait(() => comms.IsStarterOnline(20));

                // Parameter 40 lies beyond the twelve in the template. The device's error reply
                // must fail the write and log "Invalid parameter number (4)".
                comms.UploadParameter(40, 5, "P40", 20);
                DeviceLine.Wait(() => singleUpload != null);
                Assert.True(singleUpload.UploadError);
                lock (log)
                    Assert.Contains(log, m => m.StartsWith("Invalid parameter number (4)"));
            }
        }

        [Fact]
        public void ModbusRtuConnectsCommandsAndTransfersParameters()
        {
            using (DeviceLine line = new DeviceLine("modbus", "3,7"))
                ConnectStartAndTransferParameters("Modbus", line, 3);
        }

        [Fact]
        public void NetSearchFindsEachStarterAndSkipsEmptyAddresses()
        {
            using (DeviceLine line = new DeviceLine("modbus", "3,7"))
            {
                GoOnline("Modbus", line.HostPort);
                comms.StartNetSearch();
                // A full search can take up to 60 seconds.
                DeviceLine.Wait(() => { lock (search) return search.Exists(e => e.SearchComplete); }, 60);
                lock (search)
                {
                    // Found events must arrive for addresses 3 and then 7, in that order, with
                    // nothing found in between.
                    Assert.Equal(new[] { 3, 7 }, search.FindAll(e => e.StarterFound).ConvertAll(e => e.LastAddress).ToArray());
                    Assert.Equal(10, search.Find(e => e.StarterFound).ProductCode);
                    // The search must raise exactly 100 events in all.
                    Assert.Equal(100, search.Count);
                }
                comms.SetMode(CommsMode.Offline);
            }
        }

        [Fact]
        public void ModbusTcpConnectsCommandsAndTransfersParameters()
        {
            // Over TCP the test uses address 7, the second address the device answers.
            using (DeviceLine line = new DeviceLine("tcp", "3,7"))
                ConnectStartAndTransferParameters("Modbus TCP", line, 7);
        }

        [Fact]
        public void AsciiConnectsCommandsAndTransfersParameters()
        {
            using (DeviceLine line = new DeviceLine("ascii", "3,7"))
                ConnectStartAndTransferParameters("AP ASCII", line, 3);
        }

        [Fact]
        public void BinaryConnectsCommandsAndTransfersParameters()
        {
            using (DeviceLine line = new DeviceLine("binary", "20"))
                ConnectStartAndTransferParameters("AP Binary", line, 20);
        }
    }
}
