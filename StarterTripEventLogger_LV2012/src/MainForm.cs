/*
 * Loads a starter event-log CSV, turns its numeric codes into text, and reshapes its rows into a
 * display table bound to a grid with auto-filter column headers. MainForm_Load fills the code
 * dictionaries and applies the saved language. The CSV load reads those dictionaries, so it only
 * works after Load has run. The divisor for the three currents is shared state inside the load: it
 * is 10 or 1, taken from a matching Version text file or from the user's Yes/No answer. The
 * language menu items refresh the resource-backed captions and store an index in the registry for
 * the next start. Exit and closing append the session text box to log files, and export writes the
 * grid to a PDF or hands it to a report dialog on a separate thread.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.Resources;
using System.Threading;
using System.Diagnostics;
using DataGridViewAutoFilter;
using System.Reflection;

namespace StarterTripEventLogger_LV2012
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Raw table returned by the CSV reader. The first pass of a load overwrites its code cells
        /// with text in place, and the second pass copies them into a new display table.
        /// </summary>
        private DataTable dataCSV;

        /// <summary>
        /// Assigned in MainForm_Load; every language lookup before that point would find it null.
        /// </summary>
        private ResourceManager languagesResource;
        /// <summary>
        /// Stays null until a language is read from the registry or picked from the menu.
        /// ResourceManager.GetString treats a null culture as the current UI culture.
        /// </summary>
        private CultureInfo languageInfo;
        /// <summary>
        /// Maps the event type code in CSV column 0 to its name. The keys are strings because cells
        /// are read with ToString.
        /// </summary>
        private Dictionary<string, string> eventType_Dictionay;
        /// <summary>
        /// Maps the event source in column 1 for every event type except 4 and 6, which have their
        /// own tables below.
        /// </summary>
        private Dictionary<string, string> eventSource_Dictionary;
        /// <summary>
        /// Source names used only when the event type is 4.
        /// </summary>
        private Dictionary<string, string> eventSource_eventType4_Dictionary;
        /// <summary>
        /// Source names used only when the event type is 6.
        /// </summary>
        private Dictionary<string, string> eventSource_eventType6_Dictionary;
        /// <summary>
        /// The outer key is the raw event type. The inner table translates column 8 for that type.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> typeLow_Dictionary;
        /// <summary>
        /// Maps the state code in column 20 to a name. Codes not found are kept as read.
        /// </summary>
        private Dictionary<string, string> state_Dictionary;

        /// <summary>
        /// Built in code rather than in the designer, and added to the form in the constructor. It
        /// shows the active auto-filter summary.
        /// </summary>
        private StatusStrip statusStrip1 = new StatusStrip();
        /// <summary>
        /// Text is set from the auto-filter status in dataGridViewTrip_DataBindingComplete.
        /// </summary>
        private ToolStripStatusLabel filterStatusLabel = new ToolStripStatusLabel();
        /// <summary>
        /// Link-style label that clears all grid filters. The ampersand gives it an Alt+A mnemonic.
        /// </summary>
        private ToolStripStatusLabel showAllLabel = new ToolStripStatusLabel("Show &All");

        /// <summary>
        /// InitializeComponent must run first, because the lines below and every handler use the
        /// controls it creates. The dictionaries start empty and are filled in PopulateDictionaries
        /// during Load.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            dataCSV = new DataTable();
            eventType_Dictionay = new Dictionary<string, string>();
            eventSource_Dictionary = new Dictionary<string, string>();
            eventSource_eventType4_Dictionary = new Dictionary<string, string>();
            eventSource_eventType6_Dictionary = new Dictionary<string, string>();
            Dictionary<string, string> typeLow = new Dictionary<string, string>();
            typeLow_Dictionary = new Dictionary<string, Dictionary<string, string>>();
            state_Dictionary = new Dictionary<string, string>();
            // Hooked here because the designer file does not wire FormClosing; the handler saves
            // the session log on every close, including the one caused by Application.Exit.
            this.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            // Stays hidden until a filter is active; dataGridViewTrip_DataBindingComplete toggles
            // it.
            this.showAllLabel.Visible = false;
            this.showAllLabel.IsLink = true;
            this.showAllLabel.LinkBehavior = LinkBehavior.HoverUnderline;
            this.showAllLabel.Click += new EventHandler(showAllLabel_Click);
            this.statusStrip1.Cursor = Cursors.Default;
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.filterStatusLabel, this.showAllLabel });
            // The strip is added after the designer controls, so it docks at the bottom alongside
            // the split container.
            this.Controls.Add(this.statusStrip1);
        }

        /// <summary>
        /// Runs once when the form first shows. The resource manager must exist before
        /// LoadSetLanguage, and the dictionaries must be filled before any CSV load.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Centers the form in the primary screen's working area. For a 1920-wide area and a
            // 750-wide form, x is (1920 - 750) / 2 = 585.
            this.Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2);
            // Replaces the designer title with the executing assembly's version string in four
            // parts.
            this.Text = "Starter LogViewer " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            this.WindowState = FormWindowState.Maximized;
            // Base name of the embedded resource set that supplies the translated captions.
            this.languagesResource = new ResourceManager("StarterTripEventLogger_LV2012.Translations.Res", typeof(MainForm).Assembly);
            // Uses languagesResource, so it has to follow the line above.
            this.LoadSetLanguage();
            // Uses Dictionary.Add, so a second call would throw on the duplicate keys; only Load
            // calls it.
            this.PopulateDictionaries();
        }

        /// <summary>
        /// Appends the session text box to starterTripEventLogger.txt under the user's local
        /// application data folder. On the first run only a creation timestamp is written, so that
        /// session's text is not stored.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Per-user local application data folder, for example the AppData\Local folder on
            // Windows.
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string destinationFile = folderPath + "/starterTripEventLogger";
            if (File.Exists(destinationFile))
            {
                //use this directory
            }
            else if (!Directory.Exists(destinationFile))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(destinationFile);
            }

            // The forward slash is accepted as a separator by the Windows file APIs.
            string logFile = destinationFile + "/starterTripEventLogger.txt";
            // Creating the file writes only the timestamp line; the text box content is written
            // only once the file already exists.
            if (!File.Exists(logFile))
            {
                // Create the file.
                using (StreamWriter sw = File.CreateText(logFile))
                {
                    // Timestamp as month/day/year followed by a 12-hour time with an AM/PM marker,
                    // without leading zeros on month or day.
                    sw.WriteLine("File created at " + DateTime.Now.ToString("M/d/yyyy hh:mm:ss tt"));
                }
            }
            else
            {
                // Open and append to file.
                if (textBoxLog.Text.Length > 0)
                {
                    // AppendText opens the file at its end, so earlier sessions are kept.
                    using (StreamWriter sw = File.AppendText(logFile))
                    {
                        // Writes the whole text box as one block, followed by a newline.
                        sw.WriteLine(textBoxLog.Text);
                    }
                }
            }
        }

        private void btnLoad_Click(System.Object sender, System.EventArgs e)
        {
            ExcelDataReader excelDataReader = new ExcelDataReader("C:\\Workspace\\StarterTripEventLogger_LV2012\\csv");
            dataCSV = excelDataReader.GetCSVFile("ABCD123456_EventLogs.csv");
        }

        /// <summary>
        /// Runs the whole import. It picks a CSV, decides the current divisor from a matching
        /// Version file, reads the CSV, and translates codes in place in dataCSV. It then builds
        /// pTable with renamed and merged columns, binds it to the grid, logs the result and stores
        /// the path in the registry. Cells are addressed by fixed column positions, so the CSV
        /// layout has to match those positions.
        /// </summary>
        private void loadCSVFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Used at the end of a successful load to remember the CSV path.
            RegistryReadWrite rrw = new RegistryReadWrite();
            string eventType = "";
            string eventS = "";
            string strTimeAndDate = "";
            string strDay = "";
            string strMonth = "";
            string value_p = "";

            // Scratch values reused for every byte pair: the high byte, then the low byte, then
            // the combined value.
            int p1_nodisplay = 0;
            int p2_nodisplay = 0;
            // Holds the combined value after division, before it is formatted with one decimal
            // place.
            double multiPly_Display = 0;
            int mtrTherm_low = 0;

            int voltageHigh = 0;
            int voltageLow = 0;

            // Receives each TryGetValue result; it holds no state between rows.
            string error_unknown = string.Empty;
            // Display table. Its columns are created with the default string type, so every value
            // is stored as text.
            DataTable pTable = new DataTable();

            // Divisor for the three currents: 10 for ratings under 600, otherwise 1.
            int currentVal = 0;


            // Resets the name box to the filter pattern, so the dialog does not prefill the
            // previously chosen file.
            openFileDialog1.FileName = "*.csv";
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Set to 1 once a Version file matching the CSV prefix is found.
                int found_txt = 0;
                string txtname = "";

                // File name without its folder, used to derive the prefix that the Version file
                // must share.
                string SafeFileName = openFileDialog1.SafeFileName;
                // Keeps the part of the CSV name before its last underscore; for example
                // "ABCD123456_EventLogs.csv" gives "ABCD123456". A name without an underscore is
                // kept whole.
                string myShortFileName = SafeFileName.Contains("_") ? SafeFileName.Remove(SafeFileName.LastIndexOf('_')) : SafeFileName;//.csv version extracted

                // The Version file is searched for only in the folder that holds the CSV.
                string directoryName = Path.GetDirectoryName(openFileDialog1.FileName); //Path where the selected csv exists
                DirectoryInfo dInfo = new DirectoryInfo(directoryName);
                // Lists only that folder's .txt files, without subfolders.
                FileInfo[] Files = dInfo.GetFiles("*.txt");

                // With no text files the flag stays 0, and the user is asked about the rating
                // instead.
                if (Files.Length == 0)
                {
                    found_txt = 0;
                }
                else
                {
                    // Files are checked in the order GetFiles returns them, so with several
                    // matches the first one found is used.
                    foreach (FileInfo file in Files)
                    {
                        // A version file pairs with the CSV only when its name contains "Version"
                        // and an underscore, and its prefix before the last underscore equals the
                        // CSV prefix. The first match wins.
                        if (file.Name.Contains("Version") && file.Name.Contains("_"))
                        {
                            // Prefix before the last underscore; for example
                            // "ABCD123456_Version.txt" gives "ABCD123456".
                            string my_filename = file.Name.Remove(file.Name.LastIndexOf('_'));  //This is from text version file

                            // Ordinal, case-sensitive comparison, so "abcd123456" does not pair
                            // with "ABCD123456".
                            if (myShortFileName == my_filename)
                            {
                                found_txt = 1;
                                txtname = file.Name;
                                break;
                            }
                            else
                            {
                                // Has no effect after a match, because the break above ends the
                                // loop first.
                                found_txt = 0;
                            }
                        }
                    }
                }

                // A found Version file decides the divisor from its rating; otherwise the user
                // decides.
                if (found_txt == 1)
                {
                    string sRating = "";
                    string filePath = directoryName + "/" + txtname;
                    // The whole Version file is read into memory, one element per line.
                    string[] lines = File.ReadAllLines(filePath);

                    // Only the fourth line (index 3) is examined; a file with fewer lines leaves
                    // sRating empty, which gives the default divisor.
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string str = lines[i];
                        if (i == 3)
                        {
                            // A fourth line without "Rating" also leaves sRating empty and leads
                            // to the warning below.
                            if (str.Contains("Rating"))
                            {
                                if (str.Contains("Distributor"))
                                {
                                    // A "Distributor" line sets sRating to null. IsNullOrEmpty
                                    // then treats it the same as an empty rating: warning and
                                    // divisor 10.
                                    sRating = null;
                                }
                                else
                                {
                                    if (str.Contains("MCD"))
                                    {
                                        // Takes four characters at positions 11 to 14 when the
                                        // line contains "MCD"; other rating lines use positions 7
                                        // to 10.
                                        sRating = str.Substring(11, 4);
                                    }
                                    else
                                    {
                                        sRating = str.Substring(7, 4);
                                    }
                                    
                                    break;
                                }
                            }
                        }
                    }

                    // Flag set to 1 when the rating starts with a zero.
                    int n = 0;

                    // With no usable rating, the user is warned and the load continues with
                    // divisor 10.
                    if (String.IsNullOrEmpty(sRating))
                    {
                        MessageBox.Show("Invalid Ratings, double check your Version text file. Data will continue to load with Default current devisor of 10", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        currentVal = 10;
                    }
                    else
                    {
                        //start
                        if (sRating.Substring(0, 1) == "0")
                        {
                            // A leading zero marks the rating for trimming below.
                            n = 1;
                        }
                        else
                        {
                            n = 0;
                        }

                        string currentRating = "";
                        if (n == 1)
                            currentRating = sRating.TrimStart('0');
                        else
                            currentRating = sRating;

                        // For example "0450" gives 450 < 600, so divisor 10, and a current of 1200
                        // shows as 120.0; "1200" gives divisor 1, so 1200 shows as 1200.0.
                        if (Convert.ToInt32(currentRating) < 600)
                            currentVal = 10;
                        else
                            currentVal = 1;


                    } //end

                }
                else
                {
                    // Without a Version file, Yes (rating under 600) gives divisor 10 and No gives
                    // divisor 1.
                    DialogResult dialogResult = MessageBox.Show("Starter Version file not found.Check starter rating and select YES if rating is less than 600 amps", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.Yes)
                    {
                        currentVal = 10;
                    }
                    else if (dialogResult == DialogResult.No)
                    {
                        currentVal = 1;
                    }
                    else
                    {
                        // Any other dialog result falls back to divisor 10.
                        currentVal = 10;
                    }
                }

                string fPath = Path.GetDirectoryName(openFileDialog1.FileName);
                string fileName = Path.GetFileName(openFileDialog1.FileName);

                //Stopwatch
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // The reader is given the CSV's folder, and then the full path of the chosen file.
                ExcelDataReader excelDataReader = new ExcelDataReader(fPath);
                dataCSV = excelDataReader.GetCSVFile(openFileDialog1.FileName);
                // A null result skips conversion and binding and logs a failure line, so the grid
                // keeps what it showed before.
                if (dataCSV != null)
                {
                    // Any exception in this pass, such as a non-numeric source or a column 8 value
                    // missing from its inner table, ends the whole load with the warning below.
                    try
                    {
                        // First pass: rewrites the code columns of dataCSV in place, row by row.
                        for (int index = 0; index < dataCSV.Rows.Count; index++)
                        {
                            // The raw type code is kept in eventType before the cell is
                            // overwritten, because the branches below test the code and not its
                            // name.
                            eventType = dataCSV.Rows[index][0].ToString();
                            // For example "0" becomes "Start"; a code with no entry is written
                            // back unchanged.
                            dataCSV.Rows[index][0] = (eventType_Dictionay.TryGetValue(eventType, out error_unknown)) ? error_unknown : eventType; //determine the type of the event e.g. Start,Stop. Etc

                            // Types 4 and 6 take their source names from their own tables; every
                            // other type uses eventSource_Dictionary.
                            if (eventType != "4" && eventType != "6")
                            {
                                eventS = dataCSV.Rows[index][1].ToString();
                                // Convert.ToInt16 throws on text that is not a number, which lands
                                // in the catch below. A source above the table's count, for
                                // example "47" against 46 entries, becomes "47(undefined)".
                                if (Convert.ToInt16(eventS) > eventSource_Dictionary.Count)
                                {
                                    dataCSV.Rows[index][1] = eventS + "(undefined)";
                                }
                                else
                                {
                                    // Sources within range are replaced by their name when one
                                    // exists; otherwise the raw number stays.
                                    dataCSV.Rows[index][1] = (eventSource_Dictionary.TryGetValue(eventS, out error_unknown)) ? error_unknown : eventS;
                                }

                                // Types 0 and 1 turn column 8 into a name from their inner table,
                                // for example a type 1 with "3" gives "DC Brake".
                                if ((eventType == "0") || (eventType == "1"))
                                {
                                    Dictionary<string, string> declType_type = typeLow_Dictionary[eventType];
                                    string valType_type = dataCSV.Rows[index][8].ToString();
                                    // The indexer throws KeyNotFoundException on an unlisted
                                    // value, which aborts the load through the catch.
                                    dataCSV.Rows[index][8] = declType_type[valType_type];//changed to string
                                }
                                // Type 3 only gets label text: column 8 value "12" becomes "index
                                // 12", and column 9 gets a prefix describing the count of changed
                                // parameters.
                                if (eventType == "3")
                                {
                                    dataCSV.Rows[index][8] = "index " + dataCSV.Rows[index][8];
                                    dataCSV.Rows[index][9] = "No. of parameters changed  " + dataCSV.Rows[index][9];
                                }
                            }
                            else
                            {
                                if (eventType == "4")
                                {
                                    //4 EventSources added CONTROL_POWER_LOW, INVALID_MODEL_IDENT, REG_PARAM_FAIL, CMD_FAIL
                                    eventS = dataCSV.Rows[index][1].ToString();
                                    // Same range check as above, against the type 4 table's entry
                                    // count.
                                    if (Convert.ToInt16(eventS) > eventSource_eventType4_Dictionary.Count)
                                    {
                                        dataCSV.Rows[index][1] = eventS + "(undefined)";
                                    }
                                    else
                                    {
                                        dataCSV.Rows[index][1] = (eventSource_eventType4_Dictionary.TryGetValue(eventS, out error_unknown)) ? error_unknown : eventS;//changed to string
                                    }

                                    // Type 4 also maps column 8 through its inner table, for
                                    // example "1" gives "Trip Status Tripped".
                                    Dictionary<string, string> declType_type = typeLow_Dictionary[eventType];
                                    string valType_type = dataCSV.Rows[index][8].ToString();
                                    dataCSV.Rows[index][8] = declType_type[valType_type];//changed to string
                                }
                                else
                                {
                                    // Type 6 sources are looked up in a two-entry table, where "0"
                                    // is Power-Off and "1" is Power-On.
                                    eventS = dataCSV.Rows[index][1].ToString();
                                    if (Convert.ToInt16(eventS) > eventSource_eventType6_Dictionary.Count)
                                    {
                                        dataCSV.Rows[index][1] = eventS + "(undefined)";
                                    }
                                    else
                                    {
                                        dataCSV.Rows[index][1] = (eventSource_eventType6_Dictionary.TryGetValue(eventS, out error_unknown)) ? error_unknown : eventS;//changed to string
                                    }
                                }
                            }

                            // Only type 0 keeps column 10: it gets a "Failed start " prefix when
                            // column 11 reads "255", and it is kept as is otherwise.
                            if (eventType == "0")
                            {
                                dataCSV.Rows[index][10] = dataCSV.Rows[index][11].ToString() == "255" ? "Failed start " + dataCSV.Rows[index][10].ToString() : dataCSV.Rows[index][10];
                            }
                            else
                            {
                                // Every other type blanks column 10, so its value never reaches
                                // the display table.
                                dataCSV.Rows[index][10] = "";
                            }

                            // The state in column 20 is translated last; for example "4" becomes
                            // "Running".
                            string valEventState = dataCSV.Rows[index][20].ToString();
                            dataCSV.Rows[index][20] = (state_Dictionary.TryGetValue(valEventState, out error_unknown)) ? error_unknown : valEventState;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Returns before the display table is bound, so the grid keeps its
                        // previous contents and no elapsed-time line is written.
                        MessageBox.Show("Error occurred: " + ex.Message + " it indicates that wrong csv file is selected ", "Verify selected csv file", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }


                    // Second pass: builds pTable's columns in dataCSV's order. Time parts, low
                    // bytes, spares, "data high" and "v low" get no column of their own, because
                    // the third pass folds them into other columns or drops them.
                    foreach (DataColumn dc in dataCSV.Columns)
                    {

                        if (dc.ColumnName.ToLower() != "minutes" && dc.ColumnName.ToLower() != "hours" && dc.ColumnName.ToLower() != "day"
                            && dc.ColumnName.ToLower() != "month" && dc.ColumnName.ToLower() != "year" && dc.ColumnName.ToLower() != "p1 low"
                             && dc.ColumnName.ToLower() != "p2 low" && dc.ColumnName.ToLower() != "p3 low" && dc.ColumnName.ToLower() != "freq low"
                              && dc.ColumnName.ToLower() != "spare1" && dc.ColumnName.ToLower() != "spare2" && dc.ColumnName.ToLower() != "spare3"
                               && dc.ColumnName.ToLower() != "spare4" && dc.ColumnName.ToLower() != "spare5" &&
                               dc.ColumnName.ToLower() != "data high" && dc.ColumnName.ToLower() != "v low" && dc.ColumnName.ToLower() != "spare")
                        {
                            // The seconds column becomes the single combined time-and-date column.
                            if (dc.ColumnName.ToLower() == "seconds")
                            {
                                pTable.Columns.Add("Time & Date");
                            }
                            else if (dc.ColumnName.ToLower() == "p1 high")
                            {
                                // The p1 high column becomes "Current 1 (A)", holding the combined
                                // high and low bytes.
                                pTable.Columns.Add("Current 1 (A)");
                            }
                            else if (dc.ColumnName.ToLower() == "p2 high")
                            {
                                pTable.Columns.Add("Current 2 (A)");
                            }
                            else if (dc.ColumnName.ToLower() == "p3 high")
                            {
                                pTable.Columns.Add("Current 3 (A)");
                            }
                            else if (dc.ColumnName.ToLower() == "freq high")
                            {
                                // The freq high column becomes "Frequency (Hz)".
                                pTable.Columns.Add("Frequency (Hz)");
                            }
                            else if (dc.ColumnName.ToLower() == "data low")
                            {
                                pTable.Columns.Add("Started in (s)");
                            }
                            else if (dc.ColumnName.ToLower() == "v high")
                            {
                                // The v high column becomes "Voltage (V)", holding the combined
                                // voltage bytes.
                                pTable.Columns.Add("Voltage (V)");
                            }
                            else
                            {
                                // These suffixes must match the names used in the third pass, or
                                // SetField there would not find its column.
                                if (dc.ColumnName.ToLower().Contains("temp"))
                                {
                                    pTable.Columns.Add(dc.ColumnName + " C");
                                }
                                else if (dc.ColumnName.ToLower().Contains("bypass mdl") || dc.ColumnName.ToLower().Contains("rating capacity"))
                                {
                                    pTable.Columns.Add(dc.ColumnName + " %");
                                }
                                else
                                {
                                    pTable.Columns.Add(dc.ColumnName);
                                }


                            }

                        }
                    }



                    // Third pass: adds one display row per CSV row. Columns without a pTable
                    // column are skipped, either by advancing colCnt or by the final else-if test.
                    for (int index = 0; index < dataCSV.Rows.Count; index++)
                    {
                        // Rows.Add with no values appends an empty row whose fields are filled
                        // below.
                        DataRow newRow = pTable.Rows.Add();
                        for (int colCnt = 0; colCnt < dataCSV.Columns.Count; colCnt++)
                        {
                            // A current or frequency whose bytes do not parse is shown blank.
                            value_p = "";


                            if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "seconds")
                            {
                                // Builds "H:m:s" from hours in column 4, minutes in column 3 and
                                // seconds in column 2. For example 14, 5, 9 gives "14:5:9", which
                                // is shown as "02:05:09 PM". Parts that do not form a valid
                                // 24-hour time are shown as read, like the date.
                                strTimeAndDate = dataCSV.Rows[index][4].ToString() + ":" + dataCSV.Rows[index][3].ToString() + ":" + dataCSV.Rows[index][2].ToString();
                                DateTime dt;
                                // TryParseExact with a null provider uses the current culture, and
                                // the output uses the invariant AM/PM marker, so 14:5:9 becomes
                                // "02:05:09 PM".
                                string fomatetedTime = DateTime.TryParseExact(strTimeAndDate, "H:m:s", null, System.Globalization.DateTimeStyles.None, out dt) ? dt.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture) : strTimeAndDate;

                                // Day, month and year from columns 5, 6 and 7 are joined with
                                // slashes exactly as read, without any date parsing.
                                strDay = dataCSV.Rows[index][5].ToString() + "/" + dataCSV.Rows[index][6].ToString() + "/" + dataCSV.Rows[index][7].ToString();
                                newRow.SetField<string>("Time & Date", fomatetedTime + " " + strDay);
                                // Jumps to 7, and the loop's ++ moves on to column 8, so the
                                // minutes through year columns are not visited again.
                                colCnt = 7;

                            }
                            else if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "p1 high")
                            {
                                // Columns 12 and 13 are the high and low bytes. For example 4 and
                                // 176 give (4 << 8) | 176 = 1200, which with divisor 10 shows as
                                // "120.0".
                                if (int.TryParse(dataCSV.Rows[index][12].ToString(), out p1_nodisplay) && int.TryParse(dataCSV.Rows[index][13].ToString(), out p2_nodisplay))
                                {
                                    p1_nodisplay = p1_nodisplay << 8 | p2_nodisplay;
                                    multiPly_Display = (double)p1_nodisplay / (double)currentVal;
                                    value_p = multiPly_Display.ToString("F1");

                                }
                                newRow.SetField<string>("Current 1 (A)", value_p);
                                // Skips the low-byte column, which has no display column.
                                colCnt++;

                            }
                            else if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "p2 high")
                            {
                                // Same byte-pair rule for columns 14 and 15.
                                if (int.TryParse(dataCSV.Rows[index][14].ToString(), out p1_nodisplay) && int.TryParse(dataCSV.Rows[index][15].ToString(), out p2_nodisplay))
                                {
                                    p1_nodisplay = p1_nodisplay << 8 | p2_nodisplay;
                                    multiPly_Display = (double)p1_nodisplay / (double)currentVal;
                                    value_p = multiPly_Display.ToString("F1");
                                }
                                newRow.SetField<string>("Current 2 (A)", value_p);
                                colCnt++;
                            }
                            else if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "p3 high")
                            {
                                // Same byte-pair rule for columns 16 and 17.
                                if (int.TryParse(dataCSV.Rows[index][16].ToString(), out p1_nodisplay) && int.TryParse(dataCSV.Rows[index][17].ToString(), out p2_nodisplay))
                                {
                                    p1_nodisplay = p1_nodisplay << 8 | p2_nodisplay;
                                    multiPly_Display = (double)p1_nodisplay / (double)currentVal;
                                    value_p = multiPly_Display.ToString("F1");
                                }
                                newRow.SetField<string>("Current 3 (A)", value_p);
                                colCnt++;
                            }
                            else if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "freq high")
                            {
                                // Frequency always divides by 10, whatever the rating; for example
                                // bytes 1 and 244 give 500, shown as "50.0".
                                if (int.TryParse(dataCSV.Rows[index][18].ToString(), out p1_nodisplay) && int.TryParse(dataCSV.Rows[index][19].ToString(), out p2_nodisplay))
                                {
                                    p1_nodisplay = p1_nodisplay << 8 | p2_nodisplay;
                                    multiPly_Display = (double)p1_nodisplay / 10.0;
                                    value_p = multiPly_Display.ToString("F1");
                                }
                                newRow.SetField<string>("Frequency (Hz)", value_p);
                                colCnt++;
                            }
                            else if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "data low")
                            {
                                // Copied as read; the colCnt++ below skips the column after it.
                                newRow.SetField<string>("Started in (s)", dataCSV.Rows[index][colCnt].ToString());//This is actually not a useful column
                                colCnt++;
                            }
                            else if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "mtr thermistor" || dataCSV.Columns[colCnt].ColumnName.ToLower() == "mtr therm mdl")
                            {
                                // Thermistor values are multiplied by 4, for example "25" gives
                                // "100". A non-numeric value gives a blank, and no column is
                                // skipped.
                                if (int.TryParse(dataCSV.Rows[index][colCnt].ToString(), out mtrTherm_low))
                                {
                                    mtrTherm_low = mtrTherm_low * 4;
                                    newRow.SetField<string>(dataCSV.Columns[colCnt].ColumnName, mtrTherm_low.ToString());
                                }
                                else
                                {
                                    newRow.SetField<string>(dataCSV.Columns[colCnt].ColumnName, "");
                                }
                            }
                            else if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "v high")
                            {
                                string newVal = string.Empty;
                                // Columns 28 and 29 are the voltage bytes; for example 1 and 144
                                // give 400. If column 28 does not parse, TryParse sets voltageHigh
                                // to 0 and "0" is shown.
                                if (int.TryParse(dataCSV.Rows[index][28].ToString(), out voltageHigh) && int.TryParse(dataCSV.Rows[index][29].ToString(), out voltageLow))
                                {
                                    voltageHigh = voltageHigh << 8 | voltageLow;

                                }
                                newRow.SetField<string>("Voltage (V)", voltageHigh.ToString());
                                // Skips the following column, which has no display column.
                                colCnt++;
                            }
                            else if (dataCSV.Columns[colCnt].ColumnName.ToLower() == "pf")
                            {
                                string myNewVal = string.Empty;
                                int pf_no_display = 0;
                                // Column 30 in hundredths becomes two decimals, for example 85
                                // gives "0.85"; a non-numeric value gives a blank.
                                if (int.TryParse(dataCSV.Rows[index][30].ToString(), out pf_no_display))
                                {
                                    myNewVal = (pf_no_display / 100.0).ToString("F2");
                                }
                                newRow.SetField<string>("pF", myNewVal);


                            }
                            else if (!dataCSV.Columns[colCnt].ColumnName.ToLower().Contains("spare") && dataCSV.Columns[colCnt].ColumnName.ToLower() != "data high")
                            {

                                if (dataCSV.Columns[colCnt].ColumnName.ToLower().Contains("temp"))
                                {
                                    newRow.SetField<string>(dataCSV.Columns[colCnt].ColumnName + " C", dataCSV.Rows[index].IsNull(dataCSV.Columns[colCnt]) ? "" : dataCSV.Rows[index][colCnt].ToString());
                                }
                                else if (dataCSV.Columns[colCnt].ColumnName.ToLower().Contains("bypass mdl") || dataCSV.Columns[colCnt].ColumnName.ToLower().Contains("rating capacity"))
                                {
                                    newRow.SetField<string>(dataCSV.Columns[colCnt].ColumnName + " %", dataCSV.Rows[index].IsNull(dataCSV.Columns[colCnt]) ? "" : dataCSV.Rows[index][colCnt].ToString());
                                }
                                else
                                {
                                    newRow.SetField<string>(dataCSV.Columns[colCnt].ColumnName, dataCSV.Rows[index].IsNull(dataCSV.Columns[colCnt]) ? "" : dataCSV.Rows[index][colCnt].ToString());
                                }


                            }
                        }
                    }

                    // These handlers are attached on every successful load.
                    this.dataGridViewTrip.BindingContextChanged += new System.EventHandler(this.dataGridViewTrip_BindingContextChanged);
                    this.dataGridViewTrip.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewTrip_KeyDown);

                    this.dataGridViewTrip.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridViewTrip_DataBindingComplete);

                    // The grid binds through a BindingSource over pTable rather than to the table
                    // directly.
                    BindingSource bindingSource = new BindingSource(pTable, null);
                    this.dataGridViewTrip.DataSource = bindingSource;
                    // Called directly so the auto-filter header cells are installed on the columns
                    // that the new binding has just generated.
                    this.dataGridViewTrip_BindingContextChanged(this.dataGridViewTrip, EventArgs.Empty);

                    textBoxLog.Text += ("\n" + "The csv file " + openFileDialog1.FileName + " loaded at " + DateTime.Now.ToString("M/d/yyyy hh:mm:ss tt"));
                    // Stores the full path of the loaded CSV under the "CSV_Path" name through the
                    // registry helper.
                    rrw.WriteRegistry("CSV_Path", openFileDialog1.FileName);

                     
                }
                else
                {
                    // Reached when the reader returns null; nothing is bound.
                    textBoxLog.Text += ("\nFailed to load the csv file " + openFileDialog1.FileName + " at " + DateTime.Now.ToString("M/d/yyyy hh:mm:ss tt"));
                }

                
                // Stopped here so the time also covers the grid binding.
                stopWatch.Stop();

                // Get the elapsed time as a TimeSpan value.
                TimeSpan ts = stopWatch.Elapsed;

                // Format and display the TimeSpan value.
                string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                    ts.Hours, ts.Minutes, ts.Seconds,
                    ts.Milliseconds / 10);



                // For example 1.234 s is shown as "00:00:01.23", since milliseconds are divided by
                // 10 to give hundredths.
                textBoxLog.Text += (Environment.NewLine + "Time elapsed: " + elapsedTime + "\n\n");
            }
            else
            {// openFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK

                // Cancelling the dialog shows a warning in the current language, falling back to
                // English text if the resource lookup throws.
                string caption = "";
                string errorMessage = "";
                try
                {
                    errorMessage = languagesResource.GetString("Select_CSV_File", languageInfo);
                    caption = languagesResource.GetString("Warning", languageInfo);
                }
                catch
                {
                    errorMessage = "Please select a CSV file to proceed! ";
                    caption = "Warning";
                }
                MessageBox.Show(errorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1);
                // Logs the cancellation with the same timestamp format as a successful load.
                textBoxLog.Text += ("\nUser cancels selecting of csv file\n\n at " + DateTime.Now.ToString("M/d/yyyy hh:mm:ss tt"));
            }



            // Numbers the row headers from 1. This also runs after a cancel or a failed load, and
            // then numbers whatever rows the grid already holds.
            foreach (DataGridViewRow row in this.dataGridViewTrip.Rows)
            {
                row.HeaderCell.Value = (row.Index + 1).ToString();
            }
        }

        /// <summary>
        /// Fills every lookup table used by the CSV load. The keys are strings because CSV cells
        /// are compared through ToString.
        /// </summary>
        private void PopulateDictionaries()
        {
            // Codes 10 to 15 map to their own number, so they show as digits instead of passing
            // through the unknown-code path.
            eventType_Dictionay.Add("0", "Start");
            eventType_Dictionay.Add("1", "Stop");
            eventType_Dictionay.Add("2", "Reset");
            eventType_Dictionay.Add("3", "Parameter Change");
            eventType_Dictionay.Add("4", "Protection");
            eventType_Dictionay.Add("5", "Operation");
            eventType_Dictionay.Add("6", "Control Supply");
            eventType_Dictionay.Add("7", "Jog Forward");
            eventType_Dictionay.Add("8", "Jog Reverse");
            eventType_Dictionay.Add("9", "Software Change");
            eventType_Dictionay.Add("10", "10");
            eventType_Dictionay.Add("11", "11");
            eventType_Dictionay.Add("12", "12");
            eventType_Dictionay.Add("13", "13");
            eventType_Dictionay.Add("14", "14");
            eventType_Dictionay.Add("15", "15");

            // Sources 0 to 45 give 46 entries; that count is the bound used by the "(undefined)"
            // test in the load.
            eventSource_Dictionary.Add("0", "Keypad");
            eventSource_Dictionary.Add("1", "Digital");
            eventSource_Dictionary.Add("2", "Serial");
            eventSource_Dictionary.Add("3", "Clock");
            eventSource_Dictionary.Add("4", "Digital Emergency");
            eventSource_Dictionary.Add("5", "Serial Emergency");
            eventSource_Dictionary.Add("6", "NOT USED");
            eventSource_Dictionary.Add("7", "NOT USED"); //etherNet_IP
            eventSource_Dictionary.Add("8", "Load Defaults"); //load_defaults
            eventSource_Dictionary.Add("9", "NOT USED");//load user ie USB stick memory
            eventSource_Dictionary.Add("10", "Load User");//load user
            eventSource_Dictionary.Add("11", "NOT USED"); //save user
            eventSource_Dictionary.Add("12", "Save User");
            eventSource_Dictionary.Add("13", "NOT USED");
            eventSource_Dictionary.Add("14", "Reset Hours Run");
            eventSource_Dictionary.Add("15", "Reset Starts");
            eventSource_Dictionary.Add("16", "NOT USED"); //clear_log
            eventSource_Dictionary.Add("17", "Set Date & Time");
            eventSource_Dictionary.Add("18", "Reset Thermal Model");
            eventSource_Dictionary.Add("19", "NOT USED");//reset_parameter_fail
            eventSource_Dictionary.Add("20", "NOT USED");//load_starter_params
            eventSource_Dictionary.Add("21", "NOT USED");//save_story_params
            eventSource_Dictionary.Add("22", "USB Save Params & Logs");
            eventSource_Dictionary.Add("23", "USB Save Master Params");
            eventSource_Dictionary.Add("24", "USB Load Params");
            eventSource_Dictionary.Add("25", "USB Load Custom A Text"); //usb_load_custom_texta
            eventSource_Dictionary.Add("26", "USB Load Custom B Text"); //usb_load_custom_textb
            eventSource_Dictionary.Add("27", "Thermistor Reset"); //therm_reset_com
            eventSource_Dictionary.Add("28", "Keypad Emergency");
            eventSource_Dictionary.Add("29", "Clock Emergency");
            eventSource_Dictionary.Add("30", "Card"); //or Fieldbus
            eventSource_Dictionary.Add("31", "Card/Clock");//or Fieldbus/Clock
            eventSource_Dictionary.Add("32", "Card/Emergency");//or Fieldbus/Emergency
            eventSource_Dictionary.Add("33", "Card/Clock Emergency"); //or Fieldbus/Clock Emergency 
            eventSource_Dictionary.Add("34", "Reset");
            eventSource_Dictionary.Add("35", "USB Bootloader"); // usb_bootloader
            eventSource_Dictionary.Add("36", "36");
            eventSource_Dictionary.Add("37", "37");
            eventSource_Dictionary.Add("38", "38");
            eventSource_Dictionary.Add("39", "39");
            eventSource_Dictionary.Add("40", "40");
            eventSource_Dictionary.Add("41", "41");
            eventSource_Dictionary.Add("42", "42");
            eventSource_Dictionary.Add("43", "43");
            eventSource_Dictionary.Add("44", "44");
            eventSource_Dictionary.Add("45", "45");



            // Protection sources, read only for event type 4. Codes 99 to 110 map to themselves,
            // and 255 has its own name.
            eventSource_eventType4_Dictionary.Add("0", "Shorted SCR");
            eventSource_eventType4_Dictionary.Add("1", "Excess Start Time");
            eventSource_eventType4_Dictionary.Add("2", "Thermal Model A");
            eventSource_eventType4_Dictionary.Add("3", "Motor Thermistor");
            eventSource_eventType4_Dictionary.Add("4", "Current Imbalance");
            eventSource_eventType4_Dictionary.Add("5", "Frequency");
            eventSource_eventType4_Dictionary.Add("6", "Phase Sequence");
            eventSource_eventType4_Dictionary.Add("7", "Overcurrent");
            eventSource_eventType4_Dictionary.Add("8", "Power Loss");
            eventSource_eventType4_Dictionary.Add("9", "Undercurrent");
            eventSource_eventType4_Dictionary.Add("10", "Heatsink Overtemp");
            eventSource_eventType4_Dictionary.Add("11", "Motor Connection");
            eventSource_eventType4_Dictionary.Add("12", "Aux Input Trip A");
            eventSource_eventType4_Dictionary.Add("13", "Out of Range FLC");
            eventSource_eventType4_Dictionary.Add("14", "Unsupported Option");
            eventSource_eventType4_Dictionary.Add("15", "Starter Comms");
            eventSource_eventType4_Dictionary.Add("16", "Network Comms");
            eventSource_eventType4_Dictionary.Add("17", "Internal Fault");
            eventSource_eventType4_Dictionary.Add("18", "Over Voltage");
            eventSource_eventType4_Dictionary.Add("19", "Under Voltage");
            eventSource_eventType4_Dictionary.Add("20", "Ground Fault");
            eventSource_eventType4_Dictionary.Add("21", "RTD Trip");
            eventSource_eventType4_Dictionary.Add("22", "RTD Comms Failure");
            eventSource_eventType4_Dictionary.Add("23", "EEPROM Failure");
            eventSource_eventType4_Dictionary.Add("24", "Aux Input Trip B");
            eventSource_eventType4_Dictionary.Add("25", "Bypass Fail");
            eventSource_eventType4_Dictionary.Add("26", "Phase 1 Loss");
            eventSource_eventType4_Dictionary.Add("27", "Phase 2 Loss");
            eventSource_eventType4_Dictionary.Add("28", "Phase 3 Loss");
            eventSource_eventType4_Dictionary.Add("29", "Shorted SCR Phase 1");
            eventSource_eventType4_Dictionary.Add("30", "Shorted SCR Phase 2");
            eventSource_eventType4_Dictionary.Add("31", "Shorted SCR Phase 3");
            eventSource_eventType4_Dictionary.Add("32", "Thermal Model B");
            eventSource_eventType4_Dictionary.Add("33", "Bypass Overload");
            eventSource_eventType4_Dictionary.Add("34", "SCR Overtemp");
            eventSource_eventType4_Dictionary.Add("35", "Battery Clock");
            eventSource_eventType4_Dictionary.Add("36", "Motor Thermistor Circuit");
            eventSource_eventType4_Dictionary.Add("37", "RTD Overtemp A");
            eventSource_eventType4_Dictionary.Add("38", "RTD Overtemp B (Pump Card)");
            eventSource_eventType4_Dictionary.Add("39", "RTD Overtemp C");
            eventSource_eventType4_Dictionary.Add("40", "RTD Overtemp D");
            eventSource_eventType4_Dictionary.Add("41", "RTD Overtemp E");
            eventSource_eventType4_Dictionary.Add("42", "RTD Overtemp F");
            eventSource_eventType4_Dictionary.Add("43", "RTD Overtemp G");
            eventSource_eventType4_Dictionary.Add("44", "RTD Overtemp H");
            eventSource_eventType4_Dictionary.Add("45", "RTD Fail");
            eventSource_eventType4_Dictionary.Add("46", "Analog Input Trip");
            eventSource_eventType4_Dictionary.Add("47", "Over Power");
            eventSource_eventType4_Dictionary.Add("48", "Under Power");
            eventSource_eventType4_Dictionary.Add("49", "Low Control Volts");
            eventSource_eventType4_Dictionary.Add("50", "Heat Pump Maintenance");
            eventSource_eventType4_Dictionary.Add("51", "Heat Pump Fault");
            eventSource_eventType4_Dictionary.Add("52", "RTD Overtemp I");
            eventSource_eventType4_Dictionary.Add("53", "RTD Overtemp J");
            eventSource_eventType4_Dictionary.Add("54", "RTD Overtemp K");
            eventSource_eventType4_Dictionary.Add("55", "RTD Overtemp L");
            eventSource_eventType4_Dictionary.Add("56", "HMI Disconnected");
            eventSource_eventType4_Dictionary.Add("57", "Zero Speed Detect Fault");
            eventSource_eventType4_Dictionary.Add("58", "SCR ITSM");
            eventSource_eventType4_Dictionary.Add("59", "Inst Overcurrent");
            eventSource_eventType4_Dictionary.Add("60", "Rating Capacity");
            eventSource_eventType4_Dictionary.Add("61", "Pressure Sensor (Pump Card)");
            eventSource_eventType4_Dictionary.Add("62", "Flow Sensor (Pump Card)");
            eventSource_eventType4_Dictionary.Add("63", "Depth Sensor (Pump Card)");
            eventSource_eventType4_Dictionary.Add("64", "High Pressure (Pump Card)");
            eventSource_eventType4_Dictionary.Add("65", "Low Pressure (Pump Card)");
            eventSource_eventType4_Dictionary.Add("66", "Flow Switch (Pump Card)");
            eventSource_eventType4_Dictionary.Add("67", "High Flow (Pump Card)");
            eventSource_eventType4_Dictionary.Add("68", "Low Flow (Pump Card)");
            eventSource_eventType4_Dictionary.Add("69", "Low Well Depth (Pump Card)");
            eventSource_eventType4_Dictionary.Add("70", "Current Read Error Phase A");
            eventSource_eventType4_Dictionary.Add("71", "Current Read Error Phase B");
            eventSource_eventType4_Dictionary.Add("72", "Current Read Error Phase C");
            eventSource_eventType4_Dictionary.Add("73", "Power On In Sim");
            eventSource_eventType4_Dictionary.Add("74", "MOTOR_CONNECTION_T1");
            eventSource_eventType4_Dictionary.Add("75", "MOTOR_CONNECTION_T2");
            eventSource_eventType4_Dictionary.Add("76", "MOTOR_CONNECTION_T3");
            eventSource_eventType4_Dictionary.Add("77", "SCR 1 Firing Fail");
            eventSource_eventType4_Dictionary.Add("78", "SCR 2 Firing Fail");
            eventSource_eventType4_Dictionary.Add("79", "SCR 3 Firing Fail");
            eventSource_eventType4_Dictionary.Add("80", "VZC Fail Phase 1");
            eventSource_eventType4_Dictionary.Add("81", "VZC Fail Phase 2");
            eventSource_eventType4_Dictionary.Add("82", "VZC Fail Phase 3");
            eventSource_eventType4_Dictionary.Add("83", "Control Power Low");
            eventSource_eventType4_Dictionary.Add("84", "Invalid Model Ident");
            eventSource_eventType4_Dictionary.Add("85", "Fire Pulse Overflow");
            eventSource_eventType4_Dictionary.Add("86", "Half Cycle Overflow");
            eventSource_eventType4_Dictionary.Add("87", "Fire Pulse Over 90");
            eventSource_eventType4_Dictionary.Add("88", "Internal Fault 88");
            eventSource_eventType4_Dictionary.Add("89", "Half Cycling");
            eventSource_eventType4_Dictionary.Add("90", "Osc Fail");
            eventSource_eventType4_Dictionary.Add("91", "Address Error");
            eventSource_eventType4_Dictionary.Add("92", "Stack Error");
            eventSource_eventType4_Dictionary.Add("93", "Math Error");
            eventSource_eventType4_Dictionary.Add("94", "Command Fail Error");
            eventSource_eventType4_Dictionary.Add("95", "LRC Fail Error");
            eventSource_eventType4_Dictionary.Add("96", "I2C Error");
            eventSource_eventType4_Dictionary.Add("97", "Repeat Retries Error");
            eventSource_eventType4_Dictionary.Add("98", "Write Error");
            eventSource_eventType4_Dictionary.Add("99", "99");
            eventSource_eventType4_Dictionary.Add("100", "100");
            eventSource_eventType4_Dictionary.Add("101", "101");
            eventSource_eventType4_Dictionary.Add("102", "102");
            eventSource_eventType4_Dictionary.Add("103", "103");
            eventSource_eventType4_Dictionary.Add("104", "104");
            eventSource_eventType4_Dictionary.Add("105", "105");
            eventSource_eventType4_Dictionary.Add("106", "106");
            eventSource_eventType4_Dictionary.Add("107", "107");
            eventSource_eventType4_Dictionary.Add("108", "108");
            eventSource_eventType4_Dictionary.Add("109", "109");
            eventSource_eventType4_Dictionary.Add("110", "110");
            eventSource_eventType4_Dictionary.Add("255", "Other Error");

            // Control supply sources, read only for event type 6.
            eventSource_eventType6_Dictionary.Add("0", "Power-Off");
            eventSource_eventType6_Dictionary.Add("1", "Power-On");

            // Inner table for type 0, used to turn column 8 into a name.
            typeLow_Dictionary.Add("0", new Dictionary<string, string>()
            {
                {"0", "Primary Parameters"} ,
                {"1", "Secondary Parameters"}
            });

            // Inner table for type 1; values 5 to 10 map to themselves.
            typeLow_Dictionary.Add("1", new Dictionary<string, string>()
            {
                {"0", "Coast to Stop"} ,
                {"1", "Soft Stop"} ,
                {"2", "Adaptive Control"},
                {"3", "DC Brake"} ,
                {"4", "Soft Brake"} ,
                {"5", "5"} ,
                {"6", "6"} ,
                {"7", "7"} ,
                {"8", "8"} ,
                {"9", "9"} ,
                {"10", "10"}
            });
            // The CSV load only reads the inner tables for types 0, 1 and 4; entries 2 and 3 are
            // not read there.
            typeLow_Dictionary.Add("2", new Dictionary<string, string>()
            {
                {"0", ""} ,
                {"1", ""} ,
            });
            typeLow_Dictionary.Add("3", new Dictionary<string, string>()
            {
                {"0", "Parameter Index"},
            });
            // Inner table for type 4; values 5 to 10 map to themselves.
            typeLow_Dictionary.Add("4", new Dictionary<string, string>()
            {
                {"0", "Trip Status Soft Trip"} ,
                {"1", "Trip Status Tripped"},
                {"2", "Trip Status Warn"} ,
                {"3", "Trip Status Log"} ,
                {"4", "Trip Status Stop"},
                {"5", "5"} ,
                {"6", "6"} ,
                {"7", "7"} ,
                {"8", "8"} ,
                {"9", "9"} ,
                {"10", "10"},
            });

            // States 15 to 20 map to their own number; higher codes stay as read.
            state_Dictionary.Add("0", "Initialising");
            state_Dictionary.Add("1", "Ready");
            state_Dictionary.Add("2", "MC Close");
            state_Dictionary.Add("3", "Starting"); //For soft Start
            state_Dictionary.Add("4", "Running");
            state_Dictionary.Add("5", "Stopping"); //For soft Stop
            state_Dictionary.Add("6", "Soft Braking");
            state_Dictionary.Add("7", "MC Open");
            state_Dictionary.Add("8", "Not Ready");
            state_Dictionary.Add("9", "Tripped");
            state_Dictionary.Add("10", "Jog");
            state_Dictionary.Add("11", "Run Sim");
            state_Dictionary.Add("12", "Suspended");
            state_Dictionary.Add("13", "Power Down");
            state_Dictionary.Add("14", "Pre-start");
            state_Dictionary.Add("15", "15");
            state_Dictionary.Add("16", "16");
            state_Dictionary.Add("17", "17");
            state_Dictionary.Add("18", "18");
            state_Dictionary.Add("19", "19");
            state_Dictionary.Add("20", "20");
        }

        /// <summary>
        /// Runs on the STA thread started by exportToolStripMenuItem_Click. It builds trip logs
        /// from the grid and shows them in a modal report dialog; log box writes go through
        /// AppendTextBox to reach the UI thread.
        /// </summary>
        private void PrintReport_Trip()
        {
            AppendTextBox(Environment.NewLine + "Generating report ....");
            TripLogRepository tripLogRepository = new TripLogRepository(dataGridViewTrip, "to be determined");
            List<TripLog> listTripLog = tripLogRepository.GetTripLogs();
            ReportTripLog reportTripLog = new ReportTripLog(listTripLog);
            // The report dialog calls this delegate with progress text, which is appended to the
            // log box.
            reportTripLog.ReportGenerationDelegate = ProcessReportGeneratationCallBack;
            // Blocks this worker thread until the dialog closes, so the "generated" line is
            // written only after that.
            reportTripLog.ShowDialog();
            AppendTextBox(Environment.NewLine + "Report generated at " + DateTime.Now.ToString("M/d/yyyy hh:mm:ss tt"));
        }

        /// <summary>
        /// Appends text to the log box from any thread. Off the UI thread it re-invokes itself
        /// through Invoke, which waits until the append has run.
        /// </summary>
        private void AppendTextBox(string value)
        {
            if (InvokeRequired)
            {
                this.Invoke(new Action<string>(AppendTextBox), new object[] { value });
                return;
            }
            textBoxLog.Text += value;
        }

        private void ProcessReportGeneratationCallBack(string value)
        {
            AppendTextBox(value);
        }

        /// <summary>
        /// Reloads the menu and tab captions from resources for the given culture; a null culture
        /// means the current UI culture.
        /// </summary>
        private void RefreshDisplayItems(CultureInfo languageInfo)
        {
            programToolStripMenuItem.Text = languagesResource.GetString("Options", languageInfo);
            loadCSVFileToolStripMenuItem.Text = languagesResource.GetString("Load_CSV_File", languageInfo);
            exportToolStripMenuItem.Text = languagesResource.GetString("Export_Data_and_Print", languageInfo);
            exitToolStripMenuItem.Text = languagesResource.GetString("Exit", languageInfo);
            helpToolStripMenuItem.Text = languagesResource.GetString("Help", languageInfo);
            aboutToolStripMenuItem.Text = languagesResource.GetString("About", languageInfo);
            languagesToolStripMenuItem.Text = languagesResource.GetString("Language", languageInfo);
            tabControl1.TabPages[0].Text = languagesResource.GetString("Log_Information", languageInfo);


            toolStripMenuItemEnglish.Text = languagesResource.GetString("English", languageInfo);
            toolStripMenuItemChinese.Text = languagesResource.GetString("Chinese", languageInfo);
            toolStripMenuItemSpanish.Text = languagesResource.GetString("Spanish", languageInfo);
            toolStripMenuItemGerman.Text = languagesResource.GetString("German", languageInfo);
            toolStripMenuItemPortuguese.Text = languagesResource.GetString("Portuguese", languageInfo);
            toolStripMenuItemFrench.Text = languagesResource.GetString("French", languageInfo);
            toolStripMenuItemItalian.Text = languagesResource.GetString("Italian", languageInfo);
            toolStripMenuItemRussian.Text = languagesResource.GetString("Russian", languageInfo);
        }

        /// <summary>
        /// Restores the saved language at start-up. The registry value is an index from 0 to 7 in
        /// the same order as the language menu. A missing or non-numeric value leaves the designer
        /// captions.
        /// </summary>
        private void LoadSetLanguage()
        {
            RegistryReadWrite rrw = new RegistryReadWrite();
            string language = "";
            int languageType = -1;

            if (rrw.ReadRegistry("Language", ref language))
            {
                if (int.TryParse(language, out languageType))
                {
                    // A number outside 0 to 7 leaves languageInfo unchanged, which at start-up is
                    // null, so the refresh below uses the current UI culture.
                    switch (languageType)
                    {
                        case 0:
                            languageInfo = CultureInfo.CreateSpecificCulture("en");
                            break;
                        case 1:
                            languageInfo = CultureInfo.CreateSpecificCulture("zh");
                            break;
                        case 2:
                            languageInfo = CultureInfo.CreateSpecificCulture("es");
                            break;
                        case 3:
                            languageInfo = CultureInfo.CreateSpecificCulture("de");
                            break;
                        case 4:
                            languageInfo = CultureInfo.CreateSpecificCulture("pt");
                            break;
                        case 5:
                            languageInfo = CultureInfo.CreateSpecificCulture("fr");
                            break;
                        case 6:
                            languageInfo = CultureInfo.CreateSpecificCulture("it");
                            break;
                        case 7:
                            languageInfo = CultureInfo.CreateSpecificCulture("ru");
                            break;
                    }
                    RefreshDisplayItems(languageInfo);
                }

            }

        }

        /// <summary>
        /// Starts the report only from the first tab and only when the grid has more than one row.
        /// The designer hides this menu item, so it is reachable only once it is made visible.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPage1)
            {
                if (dataGridViewTrip.Rows.Count > 1)
                {
                    // The report is shown on a new thread, so the main form stays responsive while
                    // the report dialog is open.
                    var thread = new System.Threading.Thread(new ThreadStart(PrintReport_Trip));
                    // The apartment must be set before Start; Windows Forms dialogs need an STA
                    // thread.
                    thread.TrySetApartmentState(System.Threading.ApartmentState.STA);
                    thread.Start();
                }
                else
                {
                    string caption = "";
                    string errorMessage = "";
                    try
                    {
                        errorMessage = languagesResource.GetString("No_Report_Data", languageInfo);
                        caption = languagesResource.GetString("Warning", languageInfo);
                    }
                    catch
                    {
                        errorMessage = "There is no data to be reported";
                        caption = "Warning";

                    }

                    MessageBox.Show(errorMessage + "!", caption, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                }
            }
            else
            {

            }

        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally; control returns once the box is closed.
            AboutBox1 aboutBox1 = new AboutBox1();
            aboutBox1.ShowDialog();
        }

        /// <summary>
        /// This writes the session log to a folder at the root of the program's drive (C:\ on
        /// Windows). Application.Exit then raises FormClosing, which appends the same text to the
        /// file under local application data as well.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // For a program started from C:\Tools\App, GetPathRoot gives "C:\", so the folder is
            // C:\starterTripEventLogger.
            String folder = Path.Combine(Path.GetPathRoot(Application.StartupPath), "starterTripEventLogger");
            String file = Path.Combine(folder, "starterTripEventLogger.txt");

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // As in FormClosing, the first write creates the file with only a timestamp line.
            if (!File.Exists(file))
            {
                // Create the file.
                using (StreamWriter sw = File.CreateText(file))
                {
                    sw.WriteLine("File created at " + DateTime.Now.ToString("M/d/yyyy hh:mm:ss tt"));
                }
            }
            else
            {
                // Open and append to file.
                if (textBoxLog.Text.Length > 0)
                {
                    using (StreamWriter sw = File.AppendText(file))
                    {
                        sw.WriteLine(textBoxLog.Text);
               
                    }
                }
            }

            // Application.Exit raises FormClosing, so the same text is also appended under local
            // application data.
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Each language item sets the culture, refreshes the captions, and stores its menu
        /// position as the registry index that LoadSetLanguage reads back.
        /// </summary>
        private void toolStripMenuItemEnglish_Click(object sender, EventArgs e)
        {
            languageInfo = CultureInfo.CreateSpecificCulture("en");
            RefreshDisplayItems(languageInfo);
            RegistryReadWrite rrw = new RegistryReadWrite();
            rrw.WriteRegistry("Language", "0");
        }

        /// <summary>
        /// Index 1, matching case 1 in LoadSetLanguage.
        /// </summary>
        private void toolStripMenuItemChinese_Click(object sender, EventArgs e)
        {
            languageInfo = CultureInfo.CreateSpecificCulture("zh");
            RefreshDisplayItems(languageInfo);
            RegistryReadWrite rrw = new RegistryReadWrite();
            rrw.WriteRegistry("Language", "1");

        }

        /// <summary>
        /// Index 2, matching case 2 in LoadSetLanguage.
        /// </summary>
        private void toolStripMenuItemSpanish_Click(object sender, EventArgs e)
        {
            languageInfo = CultureInfo.CreateSpecificCulture("es");
            RefreshDisplayItems(languageInfo);
            RegistryReadWrite rrw = new RegistryReadWrite();
            rrw.WriteRegistry("Language", "2");
        }

        /// <summary>
        /// Index 3, matching case 3 in LoadSetLanguage.
        /// </summary>
        private void toolStripMenuItemGerman_Click(object sender, EventArgs e)
        {
            languageInfo = CultureInfo.CreateSpecificCulture("de");
            RefreshDisplayItems(languageInfo);
            RegistryReadWrite rrw = new RegistryReadWrite();
            rrw.WriteRegistry("Language", "3");

        }

        /// <summary>
        /// Index 4, matching case 4 in LoadSetLanguage.
        /// </summary>
        private void toolStripMenuItemPortuguese_Click(object sender, EventArgs e)
        {
            languageInfo = CultureInfo.CreateSpecificCulture("pt");
            RefreshDisplayItems(languageInfo);
            RegistryReadWrite rrw = new RegistryReadWrite();
            rrw.WriteRegistry("Language", "4");

        }

        /// <summary>
        /// Index 5, matching case 5 in LoadSetLanguage.
        /// </summary>
        private void toolStripMenuItemFrench_Click(object sender, EventArgs e)
        {
            languageInfo = CultureInfo.CreateSpecificCulture("fr");
            RefreshDisplayItems(languageInfo);
            RegistryReadWrite rrw = new RegistryReadWrite();
            rrw.WriteRegistry("Language", "5");

        }

        /// <summary>
        /// Index 6, matching case 6 in LoadSetLanguage.
        /// </summary>
        private void toolStripMenuItemItalian_Click(object sender, EventArgs e)
        {
            languageInfo = CultureInfo.CreateSpecificCulture("it");
            RefreshDisplayItems(languageInfo);
            RegistryReadWrite rrw = new RegistryReadWrite();
            rrw.WriteRegistry("Language", "6");

        }

        /// <summary>
        /// Index 7, matching case 7 in LoadSetLanguage.
        /// </summary>
        private void toolStripMenuItemRussian_Click(object sender, EventArgs e)
        {
            languageInfo = CultureInfo.CreateSpecificCulture("ru");
            RefreshDisplayItems(languageInfo);
            RegistryReadWrite rrw = new RegistryReadWrite();
            rrw.WriteRegistry("Language", "7");

        }

        /// <summary>
        /// Wraps each column's existing header cell in an auto-filter header cell, so the column
        /// gets a filter drop-down, and then resizes the columns to fit.
        /// </summary>
        private void dataGridViewTrip_BindingContextChanged(object sender, EventArgs e)
        {
            // Avoid an error when the DataGridView
            // is initialized.

            if (this.dataGridViewTrip.DataSource == null) return;

            foreach (DataGridViewColumn column in this.dataGridViewTrip.Columns)
            {
                // Set the HeaderCell as DataGridViewAutoFilterColumnHeaderCell.
                column.HeaderCell =
                    new DataGridViewAutoFilterColumnHeaderCell(column.HeaderCell);
            }

            this.dataGridViewTrip.AutoResizeColumns();
        }

        /// <summary>
        /// Lets the keyboard open the filter list of the column holding the current cell.
        /// </summary>
        private void dataGridViewTrip_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up))
            {
                // Open the DropDownList when the user
                // presses ALT + Down Arrow or ALT + Up Arrow.

                DataGridViewAutoFilterColumnHeaderCell filterCell =
                    this.dataGridViewTrip.CurrentCell.OwningColumn.HeaderCell
                    as DataGridViewAutoFilterColumnHeaderCell;

                // Columns whose header is not an auto-filter cell are ignored, and the key press
                // is left unhandled.
                if (filterCell != null)
                {
                    filterCell.ShowDropDownList();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Runs after every rebinding, including each filter change. It shows or hides the filter
        /// status and renumbers the row headers, because filtering changes which rows are present.
        /// </summary>
        private void dataGridViewTrip_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Update the filter status displayed in filterStatusLabel.
            string filterStatus =
                DataGridViewAutoFilterColumnHeaderCell.GetFilterStatus(dataGridViewTrip);
            // An empty status means no filter is active, so both status labels are hidden.
            if (string.IsNullOrEmpty(filterStatus))
            {
                this.showAllLabel.Visible = false;
                this.filterStatusLabel.Visible = false;
            }
            else
            {
                this.showAllLabel.Visible = true;
                this.filterStatusLabel.Visible = true;
                this.filterStatusLabel.Text = filterStatus;
            }
            foreach (DataGridViewRow row in this.dataGridViewTrip.Rows)
            {
                row.HeaderCell.Value = string.Format("{0}", row.Index + 1);
            }
        }

        /// <summary>
        /// Hands the grid to the auto-filter library to drop its filters.
        /// </summary>
        private void showAllLabel_Click(object sender, EventArgs e)
        {
            DataGridViewAutoFilterColumnHeaderCell.RemoveFilter(this.dataGridViewTrip);
        }

        /// <summary>
        /// Writes every grid column and row into a landscape A4 PDF table, with the header texts as
        /// the first row.
        /// </summary>
        private void exportToPDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridViewTrip.Rows.Count > 0)
            {
                SaveFileDialog SFD = new SaveFileDialog();
                SFD.Filter = "PDF (*.pdf)|*.pdf";
                // The suggested name carries the current date as day-month-year.
                string currentDate = DateTime.Now.ToString("dd-MM-yyyy");
                SFD.FileName = "Logviewer_" + currentDate + ".pdf";
                bool ErrorMessage = false;

                if (SFD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // An existing file is deleted first; if that fails, a message is shown and the
                    // export is skipped.
                    if (System.IO.File.Exists(SFD.FileName))
                    {
                        try
                        {
                            System.IO.File.Delete(SFD.FileName);
                        }
                        catch (Exception ex)
                        {
                            ErrorMessage = true;
                            MessageBox.Show("Unable to wride data in disk" + ex.Message);
                        }
                    }

                    if (!ErrorMessage)
                    {
                        try
                        {
                            // One PDF column per grid column. Cells are added left to right, so
                            // they wrap into rows of that width.
                            iTextSharp.text.pdf.PdfPTable pdfTable = new iTextSharp.text.pdf.PdfPTable(dataGridViewTrip.Columns.Count);
                            pdfTable.DefaultCell.Padding = 2;
                            pdfTable.WidthPercentage = 100;
                            pdfTable.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;

                            foreach (DataGridViewColumn col in dataGridViewTrip.Columns)
                            {
                                iTextSharp.text.pdf.PdfPCell pdfCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(col.HeaderText));
                                pdfTable.AddCell(pdfCell);
                            }

                            foreach (DataGridViewRow rw in dataGridViewTrip.Rows)
                            {
                                foreach (DataGridViewCell cell in rw.Cells)
                                {
                                    // Each cell's value is added as plain text in grid order, so
                                    // the rows follow the grid's current order and filter.
                                    pdfTable.AddCell(cell.Value.ToString());
                                }
                            }

                            using (System.IO.FileStream stream = new System.IO.FileStream(SFD.FileName, System.IO.FileMode.Create))
                            {
                                // A4 turned to landscape, with margins of 8 left, 16 right, 16 top
                                // and 8 bottom points.
                                iTextSharp.text.Document pdfDoc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4.Rotate(), 8f, 16f, 16f, 8f);
                                // Connects the document to the file stream; this must happen
                                // before Open.
                                iTextSharp.text.pdf.PdfWriter.GetInstance(pdfDoc, stream);
                                pdfDoc.Open();
                                pdfDoc.Add(pdfTable);
                                // Closing the document completes the PDF content in the stream.
                                pdfDoc.Close();
                                stream.Close();
                            }

                            MessageBox.Show("Data Export Successfully", "info");
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Error while exporting Data" + ex.Message);
                        }
                    }

                }

            }
            else
            {
                MessageBox.Show("No Record Found", "Info");
            }
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {


        }
    }
}
