/*
 * Tests for the LogViewer's MainForm. Each test writes its own event log CSV, and sometimes a
 * version file, into a temporary folder. It then runs a private menu handler by reflection and
 * checks the grid, the log text box or the written file. The dialogs those handlers open are
 * answered through UiInput. Belonging to the "UI" collection keeps these tests from running in
 * parallel with others in that collection, which share the form-driving message loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataGridViewAutoFilter;
using StarterTripEventLogger_LV2012;
using WinMaster.Tests;
using Xunit;

namespace LogViewer.Tests
{
    /// <summary>
    /// Drives the LogViewer's MainForm through its own menu handlers; the dialogs they open are
    /// answered with keystrokes, as a user answers them.
    /// </summary>
    [Collection("UI")]
    public class LogViewerTests : IDisposable
    {
        /// <summary>
        /// The header names the CSV columns; the grid columns checked below ("Event Type", "Current
        /// 1 (A)" and so on) are the names MainForm gives after translating.
        /// </summary>
        private const string Header = "Event Type,Event Source,Seconds,Minutes,Hours,Day,Month,Year,Type Low,Type High,Data Low,Data High,P1 High,P1 Low,P2 High,P2 Low,P3 High,P3 Low,Freq High,Freq Low,State,Heatsink Temp,Mtr Thermistor,Mtr Therm Mdl,Bypass Mdl,Rating Capacity,Spare1,Spare2,V High,V Low,PF";
        /// <summary>
        /// Three events, each row matching the header's order. Rows[2] is the protection event the
        /// tests expect to read as "Overcurrent" and "Trip Status Tripped".
        /// </summary>
        private static readonly string[] Rows =
        {
            "0,0,9,5,14,7,3,2023,0,0,12,0,1,44,1,44,1,44,1,244,3,35,25,10,20,45,0,0,1,159,85",
            "1,1,30,10,14,7,3,2023,1,0,0,0,0,0,0,0,0,0,1,244,5,36,25,12,0,0,0,0,1,159,0",
            "4,7,0,0,9,8,3,2023,1,0,0,0,4,176,4,176,4,176,1,244,9,40,30,60,80,95,0,0,1,150,70"
        };

        /// <summary>
        /// A new GUID per instance gives each test its own folder, so the version files of one test
        /// are never seen by another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lvtest_" + Guid.NewGuid().ToString("N"));
        private readonly MainForm form = new MainForm();

        public LogViewerTests()
        {
            Directory.CreateDirectory(folder);
            // The form is shown and its messages pumped before any handler runs, so the grid and
            // menus exist as they would for a user.
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            // The deletion is recursive because the folder holds the CSV, the version file and any
            // exported PDF.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes "&lt;name&gt;_EventLogs.csv". With a versionLine it also writes
        /// "&lt;name&gt;_Version.txt", whose fourth line carries the rating, next to it. A null
        /// versionLine leaves the loader with no version file for that name.
        /// </summary>
        private string WriteLog(string name, string versionLine, params string[] rows)
        {
            string csv = Path.Combine(folder, name + "_EventLogs.csv");
            File.WriteAllLines(csv, new[] { Header }.Concat(rows));
            if (versionLine != null)
                File.WriteAllLines(Path.Combine(folder, name + "_Version.txt"), new[] { "Starter", "Software 1.2", "Serial " + name, versionLine });
            return csv;
        }

        /// <summary>
        /// Reads a private field of the form by name; a misspelt name makes GetField return null
        /// and the cast or GetValue fail.
        /// </summary>
        private T Field<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>Runs a menu handler, answering the dialogs it opens (UiInput).</summary>
        private void Click(string handler, params string[] inputs)
        {
            MethodInfo method = typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            // Parameterless handlers get null arguments; event handlers get the form as sender and
            // EventArgs.Empty. Each input string answers the next dialog, in order: a path ending
            // in "\n" fills a file dialog, and "key:..." presses keys.
            UiInput.Run(() => method.Invoke(form, method.GetParameters().Length == 0 ? null : new object[] { form, EventArgs.Empty }), inputs);
        }

        private DataGridView Grid
        {
            get { return Field<DataGridView>("dataGridViewTrip"); }
        }

        /// <summary>
        /// Reads a cell by its translated column name, so these asserts follow MainForm's column
        /// names and not the CSV header.
        /// </summary>
        private string Cell(int row, string column)
        {
            return Grid.Rows[row].Cells[column].Value.ToString();
        }

        [Fact]
        public void LoadTranslatesTheLogWithTheVersionFileRating()
        {
            string csv = WriteLog("ABCD123456", "Rating 0350 A", Rows);
            // With a version file present the loader asks nothing more than the file name.
            Click("loadCSVFileToolStripMenuItem_Click", csv + "\n");

            Assert.Equal(3, Grid.Rows.Count);
            Assert.Equal("Start", Cell(0, "Event Type"));
            Assert.Equal("Keypad", Cell(0, "Event Source"));
            Assert.Equal("02:05:09 PM 7/3/2023", Cell(0, "Time & Date"));
            // The same row reads 30.0 here under a 350 A rating and 300.0 under a 750 A one, so
            // ratings of 600 A or more give whole amps.
            Assert.Equal("30.0", Cell(0, "Current 1 (A)"));
            Assert.Equal("50.0", Cell(0, "Frequency (Hz)"));
            Assert.Equal("Starting", Cell(0, "State"));
            Assert.Equal("415", Cell(0, "Voltage (V)"));
            Assert.Equal("0.85", Cell(0, "pF"));
            Assert.Equal("Overcurrent", Cell(2, "Event Source"));
            Assert.Equal("Trip Status Tripped", Cell(2, "Type Low"));
            Assert.IsType<DataGridViewAutoFilterColumnHeaderCell>(Grid.Columns[0].HeaderCell);
        }

        [Fact]
        public void RatingOfSixHundredOrMoreReadsWholeAmps()
        {
            string csv = WriteLog("EFGH000001", "Rating 0750 A", Rows);
            Click("loadCSVFileToolStripMenuItem_Click", csv + "\n");

            Assert.Equal("300.0", Cell(0, "Current 1 (A)"));
        }

        [Fact]
        public void WithoutVersionFileTheUserChoosesTheDivisor()
        {
            // With no version file the loader asks about the rating. Tab moves from the default
            // "Yes" button to "No" before Return presses it.
            string csv = WriteLog("IJKL000002", null, Rows);
            // "No": the rating is 600 A or more, so currents are whole amps.
            Click("loadCSVFileToolStripMenuItem_Click", csv + "\n", "key:Tab Return");

            Assert.Equal("300.0", Cell(0, "Current 1 (A)"));
        }

        [Fact]
        public void WrongCsvIsRefusedAndTheGridStaysEmpty()
        {
            // This row differs from Rows[0] only in Type Low, which is 7 here instead of 0. The
            // loader refuses the file, and "key:Return" dismisses its message.
            string csv = WriteLog("MNOP000003", "Rating 0350 A", "0,0,9,5,14,7,3,2023,7,0,12,0,1,44,1,44,1,44,1,244,3,35,25,10,20,45,0,0,1,159,85");
            Click("loadCSVFileToolStripMenuItem_Click", csv + "\n", "key:Return");

            Assert.Equal(0, Grid.Rows.Count);
            // A refused load must neither fill the grid nor log that a file was loaded.
            Assert.DoesNotContain("loaded", Field<TextBox>("textBoxLog").Text);
        }

        [Fact]
        public void FileNameWithoutUnderscoreLoadsWithTheDivisorTheUserChooses()
        {
            string csv = Path.Combine(folder, "nounderscore.csv");
            // Without an underscore there is no "<name>_" prefix, so the lone "Version.txt" is not
            // taken as this log's version file and the rating question appears.
            File.WriteAllLines(csv, new[] { Header, Rows[0] });
            // a version file of no starter, whose name has no prefix
            File.WriteAllLines(Path.Combine(folder, "Version.txt"), new[] { "notes" });

            // "Yes": the rating is below 600 A.
            Click("loadCSVFileToolStripMenuItem_Click", csv + "\n", "key:Return");
            Assert.Equal("30.0", Cell(0, "Current 1 (A)"));
        }

        [Fact]
        public void RowWithUnreadableTimeAndCurrentsShowsThemAsRead()
        {
            // The second row leaves Hours and every current and frequency byte blank.
            string csv = WriteLog("CDEF000007", "Rating 0350 A", Rows[0], "1,1,30,10,,7,3,2023,1,0,0,0,,,,,,,,,5,36,25,12,0,0,0,0,1,159,0");
            Click("loadCSVFileToolStripMenuItem_Click", csv + "\n");

            // The blank hour leaves the time as its remaining parts, ":10:30", instead of failing
            // the row.
            Assert.Equal(":10:30 7/3/2023", Cell(1, "Time & Date"));
            Assert.Equal("", Cell(1, "Current 1 (A)"));
            Assert.Equal("", Cell(1, "Frequency (Hz)"));
        }

        [Fact]
        public void ExportToPdfWritesTheGridRows()
        {
            Click("loadCSVFileToolStripMenuItem_Click", WriteLog("UVWX000005", "Rating 0350 A", Rows) + "\n");
            string pdf = Path.Combine(folder, "log.pdf");
            // The first input names the PDF file; Return answers the dialog shown after the
            // export.
            Click("exportToPDFToolStripMenuItem_Click", pdf + "\n", "key:Return");

            byte[] bytes = File.ReadAllBytes(pdf);
            // "%PDF" is the header every PDF file begins with; the size check rules out an empty
            // or header-only file.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            Assert.True(bytes.Length > 1000);
        }

        [Fact]
        public void ReportOfTheGridRowsIsShownAndLogged()
        {
            Click("loadCSVFileToolStripMenuItem_Click", WriteLog("YZAB000006", "Rating 0350 A", Rows) + "\n");
            // The repository reads the events back from the grid, so the report shows the same
            // translated values.
            List<TripLog> logs = new TripLogRepository(Grid, "report").GetTripLogs();
            Assert.Equal(new[] { "Start", "Stop", "Protection" }, logs.Select(l => l.EventType));
            Assert.Equal("415", logs[0].Voltage);

            // UiInput.Close shuts the report window that PrintReport_Trip opens, letting the
            // handler return.
            Click("PrintReport_Trip", UiInput.Close);
            Assert.Contains("Report holds 3 events", Field<TextBox>("textBoxLog").Text);
            Assert.Contains("Report generated", Field<TextBox>("textBoxLog").Text);
        }

        [Fact]
        public void LanguageChoiceChangesTextsAndIsKeptForTheNextStart()
        {
            Click("toolStripMenuItemGerman_Click");
            Assert.Equal("Optionen", Field<ToolStripMenuItem>("programToolStripMenuItem").Text);

            // A fresh form must read the stored language choice when it is created.
            using (MainForm next = new MainForm())
            {
                next.Show();
                ToolStripMenuItem menu = (ToolStripMenuItem)typeof(MainForm).GetField("loadCSVFileToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(next);
                Assert.Equal("CSV-Datei laden", menu.Text);
            }
            // Switching back to English resets the kept choice, so later tests and later starts
            // begin in English.
            Click("toolStripMenuItemEnglish_Click");
            Assert.Equal("Options", Field<ToolStripMenuItem>("programToolStripMenuItem").Text);
        }

        [Fact]
        public void FilterShowsOnlyPickedValueAndRemoveFilterShowsAll()
        {
            Click("loadCSVFileToolStripMenuItem_Click", WriteLog("QRST000004", "Rating 0350 A", Rows) + "\n");
            BindingSource source = (BindingSource)Grid.DataSource;

            // The drop-down list of the Event Source column: (All), Digital, Keypad, Overcurrent.
            DataGridViewAutoFilterColumnHeaderCell cell = (DataGridViewAutoFilterColumnHeaderCell)Grid.Columns["Event Source"].HeaderCell;
            // The values come sorted under the current culture after (All), so index 2 is Keypad.
            ContextMenuStrip list = ShowList(cell);
            list.Items[2].PerformClick();
            // Pumping messages lets the grid redraw its rows after the BindingSource filter
            // changes.
            Application.DoEvents();

            Assert.Equal(1, Grid.Rows.Count);
            Assert.Equal("Keypad", Cell(0, "Event Source"));
            Assert.Equal("Filter: 1 of 3 records", DataGridViewAutoFilterColumnHeaderCell.GetFilterStatus(Grid));
            // The "show all" label appears only while a filter is on, and showAllLabel_Click
            // clears it.
            Assert.True(Field<ToolStripStatusLabel>("showAllLabel").Visible);

            typeof(MainForm).GetMethod("showAllLabel_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
            Assert.Equal(3, Grid.Rows.Count);
            Assert.Equal("", DataGridViewAutoFilterColumnHeaderCell.GetFilterStatus(Grid));
            Assert.False(Field<ToolStripStatusLabel>("showAllLabel").Visible);
        }

        /// <summary>
        /// ShowDropDownList returns nothing, so the list it just opened is read from the cell's
        /// private dropDownList field.
        /// </summary>
        private static ContextMenuStrip ShowList(DataGridViewAutoFilterColumnHeaderCell cell)
        {
            cell.ShowDropDownList();
            return (ContextMenuStrip)typeof(DataGridViewAutoFilterColumnHeaderCell)
                .GetField("dropDownList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cell);
        }
    }
}
