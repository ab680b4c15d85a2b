/*
 * Exercises WinMaster's database, comms, security and dialog code the way MainForm wires it, each
 * test starting with a fresh DatabaseManager that holds group Pumps with starter P1 at address 3
 * of product 10. The constructor points XDG_DATA_HOME at a new temporary folder before it creates
 * the DatabaseManager, so the starters database is written there. Dispose restores the old value
 * and deletes the folder. Modal message boxes and file dialogs are answered through UiInput.Run,
 * whose inputs must follow the order in which the dialogs open. Tests that wait on timers or comms
 * pump the message loop with Pump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WinMaster;
using WinMaster.Control;
using WinMaster.Database;
using WinMaster.Security;
using WMComms;
using WMDatabase;
using Xunit;

namespace WinMaster.Tests.WinMasterApp
{
    /// <summary>
    /// WinMaster's jobs through DatabaseManager and the managers MainForm joins to it, with the
    /// program's own message boxes and file dialogs answered as a user answers them.
    /// </summary>
    [Collection("UI")]
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A new random folder per test instance keeps tests from seeing each other's saved groups.
        /// </summary>
        private readonly string dataHome = Path.Combine(Path.GetTempPath(), "wmjob_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly DatabaseManager database;

        public JobTests()
        {
            Directory.CreateDirectory(dataHome);
            // This must happen before the DatabaseManager is created, so the starters database is
            // read and written under the temporary folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            database = new DatabaseManager();
            database.CreateStarterGroupRecord("Pumps");
            Assert.True(database.SaveStarter(Starter("P1", 3), "Pumps"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            Directory.Delete(dataHome, true);
        }

        /// <summary>A starter of the shipped product 10, as CreateStarterDialog fills it in.</summary>
        private static StarterRecord Starter(string name, int address)
        {
            // Takes the last parameter set listed for product 10; the starter's version string and
            // model come from that set, and the model is the set's first one.
            ProductRecord product = Array.Find(DatabaseManager.ProductRecords, p => p.ProductCode == 10);
            ParameterSet revision = product.ParameterSets[product.ParameterSets.Count - 1];
            StarterRecord starter = new StarterRecord(10) { StarterName = name, StarterAddress = address, CommsEnabled = true };
            starter.StarterParamSetVer = revision.VersionNumberStr;
            starter.Model = revision.ModelRecords[0];
            return starter;
        }

        /// <summary>
        /// Read from the database on every access, so it shows what was last saved for P1 rather
        /// than a copy held by the test.
        /// </summary>
        private ParameterRecord FLC
        {
            get { return database.GetStarterRecord("P1", "Pumps").GetPrimaryParamSet().ParameterGroups[0].ParameterList[0]; }
        }

        [Fact]
        public void DuplicateGroupNameIsRefusedAndAMovedStarterStaysMoved()
        {
            bool unique = true;
            // The duplicate name opens a message box, which Return dismisses.
            UiInput.Run(() => unique = database.ValidateGroupName("Pumps"), "key:Return");
            Assert.False(unique);

            database.CreateStarterGroupRecord("Fans");
            database.MoveStarter("P1", "Pumps", "Fans");

            // A second DatabaseManager reads the stored file, so the move must already have been
            // saved.
            DatabaseManager next = new DatabaseManager();
            Assert.Contains("P1", next.GetStarterNames("Fans"));
            Assert.DoesNotContain("P1", next.GetStarterNames("Pumps"));
        }

        [Fact]
        public void GroupSavedToAFileLoadsBackAfterItWasDeleted()
        {
            string file = Path.Combine(dataHome, "pumps.sgr");
            // ctrl+a selects the file name already in the save dialog, so the typed path replaces
            // it.
            UiInput.Run(() => database.ExportStarterGroup("Pumps"), "key:ctrl+a", file + "\n");
            Assert.True(File.Exists(file));
            database.DeleteGroupRecord("Pumps");
            Assert.DoesNotContain("Pumps", database.StarterGroupNames);

            // The path goes into the open dialog, then Return dismisses the message box shown
            // after the import.
            UiInput.Run(() => database.ImportStarterGroup(), file + "\n", "key:Return");
            Assert.Equal(3, database.GetStarterRecord("P1", "Pumps").StarterAddress);

            // A group file that holds a type WinMaster does not write is refused.
            StarterGroupRecord foreign = database.GetStarterGroupRecord("Pumps");
            foreign.GroupName = "Foreign";
            foreign.Starters[0].ParameterSets.Add(new Version(1, 0));
            using (FileStream stream = File.Create(file))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, foreign);
            UiInput.Run(() => database.ImportStarterGroup(), file + "\n", "key:Return");
            Assert.DoesNotContain("Foreign", database.StarterGroupNames);
        }

        [Fact]
        public void ResetToDefaultsPutsTheDefaultBackIntoThePrimarySet()
        {
            StarterRecord starter = database.GetStarterRecord("P1", "Pumps");
            ParameterSet set = starter.GetPrimaryParamSet();
            // The stored setting is moved 20 away from its default, so the reset must change it
            // back; Return answers the confirmation.
            set.ParameterGroups[0].ParameterList[0].Setting = FLC.Default + 20;
            database.UpdatePrimaryParamSet("Pumps", "P1", set);

            UiInput.Run(() => database.ResetToDefaultParams("Pumps", "P1"), "key:Return");
            Assert.Equal(FLC.Default, FLC.Setting);
        }

        [Fact]
        public void OptionPickedInTheParameterGridIsStoredAsItsPosition()
        {
            ParamGroupRecord group = database.GetStarterRecord("P1", "Pumps").GetPrimaryParamSet().ParameterGroups[0];
            // The grid type is looked up by name and built through reflection with a size, the
            // group, 0 and false.
            Type gridType = typeof(DatabaseManager).Assembly.GetType("WinMaster.ParameterDataGrid");
            using (DataGridView grid = (DataGridView)Activator.CreateInstance(gridType, new System.Drawing.Size(600, 300), group, 0, false))
            {
                // Picking the second option by its text must store 1 in Setting.
                grid.Rows[1].Cells["ColSetting"].Value = "In-line";
                Assert.Equal(1, group.ParameterList[1].Setting);
            }
        }

        [Fact]
        public void CopiedParametersAreOnTheClipboardWithTheirValues()
        {
            // Return dismisses the message box shown after copying. The clipboard must hold the
            // starter name, the parameter name and the default divided by ten with one decimal;
            // for example, a default of 215 would appear as 21.5.
            UiInput.Run(() => CopyPrintManager.CopyParameters(database.GetStarterRecord("P1", "Pumps")), "key:Return");
            string text = Clipboard.GetText();
            Assert.Contains("P1", text);
            Assert.Contains("Motor Full Load Current", text);
            Assert.Contains((FLC.Default / 10.0).ToString("0.0"), text);
        }

        [Fact]
        public void StarterTripAlarmDialogListsTheTripsOfTheChosenStarter()
        {
            // The dialog gets the address list {3} and a lookup from address to starter record.
            // Its private trip list is read through reflection.
            using (StarterTripAlarmDialog dialog = new StarterTripAlarmDialog(new[] { 3 }, address => database.GetStarterRecordByAddress(address)))
            {
                ComboBox trips = (ComboBox)typeof(StarterTripAlarmDialog).GetField("comboBoxTrips", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
                Assert.Contains("Motor Overload", trips.Items.Cast<object>().Select(o => o.ToString()));
            }
        }

        [Fact]
        public void AlarmTriggerDialogOffersTheNetworkErrorTrigger()
        {
            using (AlarmTriggersDialog dialog = new AlarmTriggersDialog())
            {
                ComboBox triggers = (ComboBox)typeof(AlarmTriggersDialog).GetField("comboBoxTriggers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
                // The third trigger is chosen before the dialog is shown, and Return then closes
                // it with that choice.
                triggers.SelectedIndex = 2;
                UiInput.Run(() => dialog.ShowDialog(), "key:Return");
                Assert.Equal(WinMaster.Alarms.AlarmTriggerType.NetworkError, dialog.TriggerType);
            }
        }

        [Fact]
        public void AlarmOutputEditedWithoutAWindowKeepsItsCommandLine()
        {
            WinMaster.Alarms.AlarmOutput output = new WinMaster.Alarms.AlarmOutput(WinMaster.Alarms.AlarmTriggerType.IndividualTrip);
            output.RunCommandLine = true;
            output.CommandLineProcess = "touch";
            using (AlarmOutputSetupDialog dialog = new AlarmOutputSetupDialog("Pump trip", output, WinMaster.Alarms.AlarmTriggerType.IndividualTrip))
            {
                // OK pressed without changing anything
                typeof(AlarmOutputSetupDialog).GetMethod("btnOk_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
                Assert.True(dialog.Output.RunCommandLine);
                Assert.Equal("touch", dialog.Output.CommandLineProcess);
            }
        }

        [Fact]
        public void NetSearchSavesTheFoundStarterIntoTheChosenGroup()
        {
            using (WinMaster.Tests.WMComms.DeviceLine line = new WinMaster.Tests.WMComms.DeviceLine("binary", "20"))
            {
                CommsManager comms = NewComms();
                // The port settings are made before SetMode, and switching to Online must succeed.
                comms.SetProtocol("AP Binary");
                comms.SetComPort(line.HostPort);
                comms.SetBaudRate(9600);
                comms.SetNetworkParity(ParitySetting.NoParity);
                Assert.True(comms.SetMode(CommsMode.Online));

                // wired as MainForm wires it; 3 is known, the stand-in answers at 20
                NetSearchManager search = new NetSearchManager(comms, new Settings());
                // These delegates join the search to the database as MainForm does, so a found
                // starter is saved through SaveStarter.
                search.GetModelRecord = database.GetModelRecord;
                search.GetGroupNames = () => database.StarterGroupNames;
                search.SaveNetStarter = (starter, group, last) => database.SaveStarter(starter, group);
                search.ValidateProductCode = database.ValidateProductCode;
                // Waits until NetSearchResultsDialog is the newest form before pressing Return, so
                // no earlier form takes the key.
                UiInput.Run(() => search.StartNetSearch(new[] { 3 }), "NetSearchResultsDialog|key:Return");
                comms.SetMode(CommsMode.Offline);
                // The starter found at address 20 must now be stored in Pumps under the name "20".
                Assert.NotNull(database.GetStarterRecord("20", "Pumps"));
            }
        }

        [Fact]
        public void DownloadedParametersReplaceTheTabsWhileAGridHasTheFocus()
        {
            using (Form form = new Form())
            {
                // The panel sits on a shown form, so the grid can really take focus before the
                // second SetStarter call.
                ParameterPanel panel = new ParameterPanel(new System.Drawing.Size(620, 470), database.DistributorRcrd, changed => { });
                form.Controls.Add(panel);
                form.Show();
                StarterRecord starter = database.GetStarterRecord("P1", "Pumps");
                panel.SetStarter(starter, "Pumps");
                DataGridView grid = FindGrid(panel);
                grid.Focus();
                Application.DoEvents();
                // as MainForm does once a download has ended
                panel.SetStarter(starter, "Pumps");
                Application.DoEvents();
                Assert.NotNull(FindGrid(panel));
            }
        }

        /// <summary>
        /// Depth-first search that returns the first DataGridView found among the descendants, or
        /// null when there is none.
        /// </summary>
        private static DataGridView FindGrid(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control child in parent.Controls)
            {
                DataGridView grid = child as DataGridView ?? FindGrid(child);
                if (grid != null)
                    return grid;
            }
            return null;
        }

        [Fact]
        public void StarterControlSendsNothingWhileLockedAndOneCommandOnControlOnce()
        {
            List<StarterStatus> states = new List<StarterStatus>();
            CommsManager comms = NewComms();
            // The handler and seen both lock the list, so a read never overlaps an add.
            comms.StateChangeEvent += (s, e) => { lock (states) states.Add(e.State); };
            Assert.True(comms.SetMode(CommsMode.Simulation));
            // The simulated starter is polled with product 10 and P1's primary set, matching the
            // stored starter.
            comms.PollStarter(new NetStarterInfo(3, 10, 0, database.GetStarterRecord("P1", "Pumps").GetPrimaryParamSet(), false, false));
            comms.SetActiveStarter(3);
            Func<StarterStatus, bool> seen = state => { lock (states) return states.Contains(state); };
            Pump(() => seen(StarterStatus.Ready));

            // The test later sets ControlOnce on this object and expects MonitorOnly on it after
            // one command. The test therefore relies on GetUserInfo returning the record that the
            // security code changes.
            UserInformation user = database.GetUserInfo();
            StarterControl control = new StarterControl(comms, new StarterSecurity(database.GetUserInfo, database.SetUserInfo));
            // While the user is locked, the command opens a message box instead of being sent. Two
            // seconds of pumping must then show no Starting state.
            UiInput.Run(() => control.SendCommand(StarterCommand.Start, 3), "key:Return");
            Pump(() => false, 2);
            Assert.False(seen(StarterStatus.Starting));

            // ControlOnce allows exactly one command, after which access falls back to
            // MonitorOnly.
            user.UserAccessLevel = StarterAccess.ControlOnce;
            control.SendCommand(StarterCommand.Start, 3);
            Pump(() => seen(StarterStatus.Starting));
            Assert.Equal(StarterAccess.MonitorOnly, user.UserAccessLevel);
            // Going Offline stops the simulator so it does not keep running after the test.
            comms.SetMode(CommsMode.Offline);
        }

        [Fact]
        public void RefusedCommandShowsTheLockedMessageOnlyUntilItsTimeout()
        {
            StarterPanel panel = new StarterPanel(database.StarterPanelRec, new StarterSecurity(database.GetUserInfo, database.SetUserInfo));
            panel.SetStarterState(StarterStatus.Ready);
            // live data keeps reporting the same state, as MainForm passes it on
            using (Timer liveData = new Timer { Interval = 100 })
            {
                // Ready is reported again every 100 ms, the way live data keeps repeating the
                // state.
                liveData.Tick += (s, e) => panel.SetStarterState(StarterStatus.Ready);
                liveData.Start();
                // Start_Click is invoked through reflection while the starter is locked, and
                // Return dismisses the refusal. After two seconds of pumping, the panel must show
                // the ready text again.
                UiInput.Run(() => typeof(StarterPanel).GetMethod("Start_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(panel, new object[] { null, EventArgs.Empty }), "key:Return");
                Pump(() => false, 2);
            }
            Assert.Equal(DatabaseManager.GetString("starter_state_ready"), panel.StarterState);
        }

        /// <summary>A CommsManager set up as MainForm sets it up, before a mode is chosen.</summary>
        private static CommsManager NewComms()
        {
            // Set up in the same order as the simulation tests, but with the real text lookup and
            // every shipped product.
            CommsManager comms = new CommsManager();
            comms.RegisterLogMessageDelegate(m => { });
            comms.RegisterGetMessageDelegate(DatabaseManager.GetString);
            comms.Initialise();
            comms.SetProductList(DatabaseManager.ProductRecords);
            return comms;
        }

        /// <summary>
        /// Pumps messages every 20 ms like WaitFor but asserts nothing, so with a condition that is
        /// always false it is a fixed pumped delay.
        /// </summary>
        private static void Pump(Func<bool> condition, int seconds = 10)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void UnlockTakesOnlyThePasswordAndGivesOneCommand()
        {
            UserInformation user = database.GetUserInfo();
            StarterSecurity security = new StarterSecurity(database.GetUserInfo, database.SetUserInfo);

            // The stored hash must be the MD5 of "softstarter" with the stored salt, and the user
            // must start at MonitorOnly.
            Assert.Equal(user.Hash, StarterSecurity.GetMD5Hash("softstarter", user.Salt));
            Assert.NotEqual(user.Hash, StarterSecurity.GetMD5Hash("wrong", user.Salt));
            Assert.Equal(StarterAccess.MonitorOnly, security.AccessLevel);

            bool unlocked = false;
            // The password is typed with Return, then Return dismisses the message that follows;
            // unlocking must grant ControlOnce.
            UiInput.Run(() => unlocked = security.UnlockStarter(), "softstarter\n", "key:Return");
            Assert.True(unlocked);
            Assert.Equal(StarterAccess.ControlOnce, user.UserAccessLevel);
        }
    }
}
