/*
 * Builds an editable grid with one row per ParameterRecord of a ParamGroupRecord and writes the
 * user's edits back into those records. The constructor fills the rows through AddParameter or
 * AddFLCParameter, and these choose what kind of cell the setting column gets. Entries listed in
 * FLCIndexList get scaled one-decimal numbers, time units get DateTime cells, option units get a
 * combo box, and all other units get plain numbers. When a setting cell changes, CheckParamValue
 * range-checks it. It then either calls UpdateParamSetting, which turns the cell back into the
 * record's integer Setting and raises OnDataChange, or restores the cell from the record. Row
 * index and ParameterList index stay equal throughout, because rows are added in list order and
 * cannot be sorted, added or deleted.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using WMDatabase;

namespace WinMaster
{
    partial class ParameterDataGrid : DataGridView
    {
        /// <summary>
        /// Type of OnParamSelect, which receives the index of the row the user enters; that index
        /// is also the parameter's position in ParameterList.
        /// </summary>
        public delegate void ParamSelectDelegate(int rowIndex);
        /// <summary>
        /// Raised through RaiseDataChange after every write to a record's Setting made by
        /// UpdateParamSetting.
        /// </summary>
        public EventHandler OnDataChange;
        public ParamSelectDelegate OnParamSelect;
        /// <summary>
        /// Group being edited. Its ParameterRecords are changed in place, and row i always shows
        /// ParameterList[i].
        /// </summary>
        private ParamGroupRecord ParameterGroup;

        public ParameterDataGrid(Size GridSize, ParamGroupRecord ParamGroup, int langIndex, bool sixWireFlag)
        {
            // Must be set before any rows are added, because AddFLCParameter reads it to widen the
            // displayed maximum.
            sixWireActive = sixWireFlag;
            InitializeComponent();

            this.Size = new Size(GridSize.Width, GridSize.Height);
            ParameterGroup = ParamGroup;
            // Used by the Add methods to pick name and option translations. A translation list
            // shorter than languageIndex + 1 falls back to entry 0.
            languageIndex = langIndex;

            ParameterRecord[] paramList = ParamGroup.ParameterList;

            for (int i = 0; i < paramList.Length; ++i)
            {
                ParameterRecord pr = paramList[i];
                bool IsFlcParam = false;
                ParamGroupRecord PGR = ParameterGroup;
                // Only groups flagged ContainsFLC are searched. A parameter counts as FLC when its
                // list position i appears in FLCIndexList.
                if (PGR.ContainsFLC) 
                {
                    foreach (int FLCIndex in PGR.FLCIndexList)
                    {
                        if (i == FLCIndex)
                        {
                            IsFlcParam = true;
                        }
                    }
                    if (IsFlcParam)
                    {
                        AddFLCParameter(pr);
                    }
                    else
                    {
                        AddParameter(pr);
                    }
                }
                else
                {
                    AddParameter(pr);
                }
            }

            ColMin.ReadOnly = true;
            ColMax.ReadOnly = true;
            ColDefault.ReadOnly = true;

            // The handlers are attached only after all rows are filled, so the programmatic cell
            // values written above never run CheckParamValue or fire OnParamSelect.
            this.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.ParamDataGrid_CellValueChanged);
            this.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnRowEnter);
        }

        /// <summary>
        /// Only the first selected cell is checked after Select(true, true), and no range message
        /// is shown. The result is true when no cell is selected or when the selected cell is
        /// outside the setting column.
        /// </summary>
        public bool ValidateParameters()
        {
            bool completeValidation = true;

            Select(true, true);

            if (SelectedCells.Count > 0 && SelectedCells[0] != null)
            {
                completeValidation = CheckParamValue(SelectedCells[0].ColumnIndex, SelectedCells[0].RowIndex, false);
            }

            return completeValidation;
        }

        public void RaiseDataChange()
        {
            // The delegate is copied to a local before the null test, then invoked with this grid
            // as sender and empty event arguments.
            EventHandler handler = this.OnDataChange;
            EventArgs e = new EventArgs();
            if (handler != null) handler(this, e);
        }

        public ParamGroupRecord ParamGroup
        {
            get { return ParameterGroup; }
        }

        /// <summary>
        /// Adds a row for an FLC parameter. Minimum, Maximum, Default and Setting are divided by
        /// Multiplier and shown with one decimal. With six-wire active the shown maximum is 1.5
        /// times larger, so a scaled maximum of 20.0 shows as 30.0. CheckParamValue applies the
        /// same widening when it checks entries.
        /// </summary>
        private void AddFLCParameter
        (
            ParameterRecord pr
        )
        {
            double setting = pr.Setting / pr.Multiplier;
            double defaultValue;
            double minimum = pr.Minimum / pr.Multiplier;
            double maximum = pr.Maximum / pr.Multiplier;

            defaultValue = pr.Default / pr.Multiplier;

            if (sixWireActive)
            {
                maximum = maximum * 1.5;
            }

            // DisplayDP on the record is forced to 1 so that it matches the F1 text used here and
            // in CheckParamValue.
            pr.DisplayDP = 1;
            string format = "F1";
            string paramName = pr.NameTranslations[0];
            int langindex = languageIndex;
            if (pr.NameTranslations.Count >= langindex + 1)
            {
                paramName = pr.NameTranslations[langindex];
            }

            int addRow = Rows.Add(new object[] {pr.Number, 
                                          paramName, 
                                          DatabaseManager.GetUnitText(pr.Units),
                                          minimum.ToString(format),
                                          maximum.ToString(format),
                                          defaultValue.ToString(format),
                                          setting.ToString(format)});

            // Replacing the cell object discards the value given to Rows.Add, so the setting text
            // is written again into the new NumOnlyDataGridCell.
            Rows[addRow].Cells[this.ColSetting.Index] = new NumOnlyDataGridCell();
            Rows[addRow].Cells[this.ColSetting.Index].Value = setting.ToString(format);

            // Hidden rows stay in the grid, which keeps row indices and list indices aligned for
            // CheckParamValue.
            if (pr.Hidden == true)
            {
                Rows[addRow].Visible = false;
            }
        }

        /// <summary>
        /// Adds a row for a non-FLC parameter with raw integer values, then swaps cells according
        /// to Units. Time units get DateTime cells, option units get a combo box, and any other
        /// unit gets a NumOnlyDataGridCell for the setting.
        /// </summary>
        private void AddParameter
        (
            ParameterRecord pr
        )
        {
            string paramName = pr.NameTranslations[0];
            int langindex = languageIndex;
            if (pr.NameTranslations.Count >= langindex + 1)
            {
                paramName = pr.NameTranslations[langindex];
            }

            int addRow = Rows.Add(new object[] {pr.Number, 
                                          paramName, 
                                          DatabaseManager.GetUnitText(pr.Units),
                                          pr.Minimum.ToString(),
                                          pr.Maximum.ToString(),
                                          pr.Default.ToString(),
                                          pr.Setting.ToString()});

            // Check for minutes and seconds (numTime) parameter & seconds parameter
            int units = pr.Units;

            if (units == UNIT_INDEX_MIN_SEC ||
                units == UNIT_INDEX_SECONDS)
            {
                AddTimeCells(addRow, pr.Minimum, pr.Maximum, pr.Default, pr.Setting, units);
                Rows[addRow].Cells["colMin"].ReadOnly = false;
                Rows[addRow].Cells["colMax"].ReadOnly = false;
            }
            else if (units == UNIT_INDEX_OPTION)
            {
                int langIndex = 0;
                langindex = languageIndex;
                // Option texts come from the list for the current language when that list exists,
                // and from list 0 otherwise. They are copied into an array that becomes the
                // combo's data source.
                if (pr.TextOptionTranslations.Count >= langindex + 1)
                {
                    langIndex = langindex;
                }
                string[] textOptionList = new string[pr.TextOptionTranslations[langIndex].Count];
                for (int i = 0; i < textOptionList.Length; ++i)
                {
                    textOptionList[i] = pr.TextOptionTranslations[langIndex][i];
                }

                // Stored option values start at Minimum, so subtracting it turns them into list
                // positions. For example, Minimum 1, Default 2 and Setting 3 select list entries 1
                // and 2; UpdateParamSetting adds Minimum back.
                int offsetIndex = pr.Minimum;
                AddOptionList(addRow, textOptionList, pr.Default - offsetIndex, pr.Setting - offsetIndex);
            }
            else
            {
            	// Replacing the cell drops the value given to Rows.Add, so the Setting text is
            	// written again.
            	Rows[addRow].Cells[this.ColSetting.Index] = new NumOnlyDataGridCell();
                Rows[addRow].Cells[this.ColSetting.Index].Value = pr.Setting.ToString();
            }

            if (pr.Hidden == true)
            {
                Rows[addRow].Visible = false;
            }
        }

        // Replaces the min, max, default and setting cells of the given row with time cells
        private void AddTimeCells
        (
            int RowIndex,
            int minSeconds,
            int maxTime,      // Maximum Time in seconds
            int dfltTime,     // Default Time in seconds
            int setting,
            int Units
        )
        {
            // These are shared across the four conversions below; hours is reset to zero for any
            // value under 3600 s.
            int minutes = 0;
            int seconds = 0;
            int hours = 0;

            // Each of the four values gets its own DateTime cell. Only a cell whose value is 3600
            // s or more switches its AdjustFormat to HH:mm:ss.
            DataGridViewDateTimeCell minMins = new DataGridViewDateTimeCell();

            // minimum time
            if (Units == UNIT_INDEX_MIN_SEC)
            {
                // Splits into minutes and seconds, so 125 s gives 2 min 5 s. The hour is not set
                // here, and a value of 3600 s or more would give minutes above 59, which the
                // DateTime constructor rejects with an exception.
                minutes = minSeconds / 60;
                seconds = minSeconds - (minutes * 60);

            }
            else if (Units == UNIT_INDEX_SECONDS)
            {
                // For seconds units, a value of 3600 or more also yields hours. For example, 3725
                // s gives 1 h with 125 s left over, which is 2 min 5 s.
                if (minSeconds > 3599)
                {
                    hours = minSeconds / 3600;
                    int minHourSec = minSeconds - (hours * 3600);
                    minutes = minHourSec / 60;
                    seconds = minHourSec % 60;
                    minMins.AdjustFormat = "HH:mm:ss";
                }
                else
                {
                    minutes = minSeconds / 60;
                    seconds = minSeconds - (minutes * 60);
                }
            }

            // The value is carried only by the time of day on a fixed date. GetTime reads it back
            // from Hour, Minute and Second.
            minMins.Value = new DateTime(2007, 1, 1, hours, minutes, seconds);
            

            this.Rows[RowIndex].Cells["colMin"] = minMins;

            // maximum time
            DataGridViewDateTimeCell maxMins = new DataGridViewDateTimeCell();

            // Same split as for the minimum, applied to maxTime.
            if (Units == UNIT_INDEX_MIN_SEC)
            {
                minutes = maxTime / 60;
                seconds = maxTime - (minutes * 60);
            }
            else if (Units == UNIT_INDEX_SECONDS)
            {
                if (maxTime > 3599)
                {
                    hours = maxTime / 3600;
                    int maxHourSec = maxTime - (hours * 3600);
                    minutes = maxHourSec / 60;
                    seconds = maxHourSec % 60;
                    maxMins.AdjustFormat = "HH:mm:ss";
                }
                else
                {
                    hours = 0;
                    minutes = maxTime / 60;
                    seconds = maxTime - (minutes * 60);
                }
            }

            maxMins.Value = new DateTime(2007, 1, 1, hours, minutes, seconds);
            
            this.Rows[RowIndex].Cells["colMax"] = maxMins;

            // default time
            DataGridViewDateTimeCell defMins = new DataGridViewDateTimeCell();
            // Same split again, applied to the default time.
            if (Units == UNIT_INDEX_MIN_SEC)
            {
                minutes = dfltTime / 60;
                seconds = dfltTime - (minutes * 60);
            }
            else if (Units == UNIT_INDEX_SECONDS)
            {
                if (dfltTime > 3599)
                {
                    hours = dfltTime / 3600;
                    int minHourSec = dfltTime - (hours * 3600);
                    minutes = minHourSec / 60;
                    seconds = minHourSec % 60;
                    defMins.AdjustFormat = "HH:mm:ss";
                }
                else
                {
                    hours = 0;
                    minutes = dfltTime / 60;
                    seconds = dfltTime - (minutes * 60);
                }
            }

            defMins.Value = new DateTime(2007, 1, 1, hours, minutes, seconds);
            
            this.Rows[RowIndex].Cells["colDefault"] = defMins;

            // setting time
            DataGridViewDateTimeCell setMins = new DataGridViewDateTimeCell();
            // Same split again, applied to the setting. The resulting cell is the one that
            // CheckParamValue and UpdateParamSetting cast back to a DateTime.
            if (Units == UNIT_INDEX_MIN_SEC)
            {
                minutes = setting / 60;
                seconds = setting - (minutes * 60);
            }
            else if (Units == UNIT_INDEX_SECONDS)
            {
                if (setting > 3599)
                {
                    hours = setting / 3600;
                    int minHourSec = setting - (hours * 3600);
                    minutes = minHourSec / 60;
                    seconds = minHourSec % 60;
                    setMins.AdjustFormat = "HH:mm:ss";
                }
                else
                {
                    hours = 0;
                    minutes = setting / 60;
                    seconds = setting - (minutes * 60);
                }
            }

            setMins.Value = new DateTime(2007, 1, 1, hours, minutes, seconds);
      
            Rows[RowIndex].Cells["ColSetting"] = setMins;
        }

        // Creates a combobox cell with values from the passed in list
        private void AddOptionList(int RowIndex, string[] OptionList, int DefaultIndex, int SettingIndex)
        {
            // The combo's value is taken from OptionList[SettingIndex], so SettingIndex must lie
            // within the list; an index outside it throws IndexOutOfRangeException.
            DataGridViewComboBoxCell cb = new DataGridViewComboBoxCell();
            cb.DataSource = OptionList;
            cb.Value = OptionList[SettingIndex];

            // Min and max are fixed to N/A and locked for option rows, and the default is shown as
            // its option text.
            Rows[RowIndex].Cells["colMin"].Value = "N/A";
            Rows[RowIndex].Cells["colMin"].ReadOnly = true;

            Rows[RowIndex].Cells["colMax"].Value = "N/A";
            Rows[RowIndex].Cells["colMax"].ReadOnly = true;

            Rows[RowIndex].Cells["colDefault"].Value = OptionList[DefaultIndex];

            Rows[RowIndex].Cells["ColSetting"] = cb;
        }

        /// <summary>
        /// Every cell change runs through here with messages on. CheckParamValue ignores any column
        /// other than the setting column.
        /// </summary>
        private void ParamDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            CheckParamValue(e.ColumnIndex, e.RowIndex, true);
        }

        /// <summary>
        /// Writes the setting cell back into pr.Setting in the record's stored integer form, then
        /// raises OnDataChange. OnDataChange is raised on every path, including after a caught
        /// time-cell exception.
        /// </summary>
        private void UpdateParamSetting(ParameterRecord pr, int RowIndex)
        {
            switch (pr.Units)
            {
                case UNIT_INDEX_MIN_SEC:
                case UNIT_INDEX_SECONDS:
                    try
                    {
                        // If the cast fails or the value is null, the exception is caught and
                        // shown in a message box, and Setting keeps its old value.
                        DataGridViewDateTimeCell setDataTime = (DataGridViewDateTimeCell)Rows[RowIndex].Cells[ColSetting.Index];
                        DateTime dt = (DateTime)setDataTime.Value;
                        pr.Setting = GetTime(dt, pr.Units);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }
                    
                    break;
                case UNIT_INDEX_OPTION:

                    DataGridViewComboBoxCell cb = Rows[RowIndex].Cells[ColSetting.Index] as DataGridViewComboBoxCell;
                    // The selected text's position in the cell's list (its DataSource) is turned
                    // back into a stored value by adding Minimum, which undoes the offset applied
                    // in AddParameter.
                    int newSetting = ((System.Collections.IList)cb.DataSource).IndexOf(cb.Value.ToString());
                    pr.Setting = newSetting;

                    pr.Setting = pr.Minimum + newSetting;
                    
                    break;
                default:
                    // FLC text is scaled back by Multiplier and rounded by Convert.ToInt32. For
                    // example, text 12.3 with Multiplier 10 stores 123.
                    if (IsFLCParameter(pr))
                    {
                        double uiSetting = System.Double.Parse((Rows[RowIndex].Cells[ColSetting.Index].Value).ToString());
                        int PSetting = 0;

                        uiSetting = (pr.Multiplier * uiSetting);
                        
                        PSetting = System.Convert.ToInt32(uiSetting);

                        pr.Setting = PSetting;
                    }
                    else
                    {
                        // Convert.ToInt32 rounds to the nearest integer with halves going to even,
                        // so 12.6 stores 13 and 12.5 stores 12.
                        double settingVal = System.Double.Parse((Rows[RowIndex].Cells[ColSetting.Index].Value).ToString());

                        pr.Setting = System.Convert.ToInt32(settingVal);
                        
                        // The rounded value is written back with the handler detached, so this
                        // write does not run CheckParamValue again.
                        CellValueChanged -= new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                        Rows[RowIndex].Cells[ColSetting.Index].Value = pr.Setting.ToString();
                        CellValueChanged += new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                    }
                    break;
            }
            RaiseDataChange();
        }

        // gets time in seconds from DateTime object
        private int GetTime(DateTime dt, int Units)
        {
            int totalSeconds;
            if (Units == UNIT_INDEX_MIN_SEC)
            {
                int mins = dt.Minute;
                totalSeconds = dt.Second + (mins * 60);
            }
            else
            {
                int mins = dt.Minute;
                totalSeconds = dt.Second + (mins * 60) + (dt.Hour * 3600);
            }
            return totalSeconds;
        }

        private void OnRowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The entered row's index is passed on only when a handler is set.
            if (OnParamSelect != null)
            {
                OnParamSelect(e.RowIndex);
            }
        }

        /// <summary>
        /// Checks one setting cell against its record. It either stores the value through
        /// UpdateParamSetting or puts the record's current value back into the cell. It returns
        /// false when a time or number is out of range or a time cell throws; option cells are
        /// always accepted. showErrorMessage controls only the range warnings.
        /// </summary>
        private bool CheckParamValue(int columnIndex, int rowIndex, bool showErrorMessage)
        {
            bool completeValidation = true;

            if (columnIndex == ColSetting.Index)
            {
                // The row index is used directly as the list index, which relies on rows matching
                // ParameterList order.
                ParameterRecord pr = ParameterGroup.ParameterList[rowIndex];

                if (pr.Units == UNIT_INDEX_OPTION)
                {
                    UpdateParamSetting(pr, rowIndex);
                }
                else if (pr.Units == UNIT_INDEX_MIN_SEC ||
                           pr.Units == UNIT_INDEX_SECONDS)
                {
                    try
                    {
                        DataGridViewDateTimeCell dataGridSetting = Rows[rowIndex].Cells["ColSetting"] as DataGridViewDateTimeCell;
                        DateTime setting = (DateTime)dataGridSetting.Value;
                        int timeInSecs = GetTime(setting, pr.Units);
                        int minVal = pr.Minimum;
                        int maxVal = pr.Maximum;

                        // Both bounds are inclusive and are raw seconds.
                        if (timeInSecs >= minVal && timeInSecs <= maxVal)
                        {
                            UpdateParamSetting(ParameterGroup.ParameterList[rowIndex], rowIndex);
                        }
                        else if (pr.Units == UNIT_INDEX_MIN_SEC)
                        {
                            // The message shows both bounds as mm:ss, so Minimum 30 and Maximum
                            // 600 give 00:30 and 10:00.
                            int timeMax = pr.Maximum;
                            int min = timeMax / 60;
                            int sec = timeMax % 60;
                            int minMin = minVal / 60;
                            int minSec = minVal % 60;

                            completeValidation = false;
                            if (showErrorMessage)
                            {
                                string errorString = DatabaseManager.GetString("mb_time_param_outof_range");
                                errorString = errorString.Replace("[t1]", minMin.ToString("D2") + ":" + minSec.ToString("D2"));
                                errorString = errorString.Replace("[t2]", min.ToString("D2") + ":" + sec.ToString("D2"));
                                WinMasterMessage.ShowWarning(errorString);
                            }

                            // The cell is reset from the stored Setting with the handler detached,
                            // so the reset is not checked again.
                            int timeSettingMin = pr.Setting;
                            int minutesSetting = timeSettingMin / 60;
                            int secondsSetting = timeSettingMin % 60;
                            CellValueChanged -= new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                            dataGridSetting.Value = new DateTime(2007, 1, 1, 0, minutesSetting, secondsSetting);
                            CellValueChanged += new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                        }
                        else
                        {
                            int min = 0;
                            int sec = 0;
                            int hour = 0;

                            int timeMax = pr.Maximum;

                            // The maximum is split into hours, minutes and seconds the same way as
                            // in AddTimeCells.
                            if (timeMax > 3599)
                            {
                                hour = timeMax / 3600;
                                int maxHourSec = timeMax - (hour * 3600);

                                min = maxHourSec / 60;
                                sec = maxHourSec % 60;
                            }
                            else
                            {
                                min = timeMax / 60;
                                sec = timeMax % 60;
                            }

                            // The minimum text uses the same minute and second split as the
                            // maximum.
                            int minHourSecMin = (minVal % 3600) / 60;
                            int minHourSecSec = (minVal % 60) % 60;

                            completeValidation = false;
                            if (showErrorMessage)
                            {
                            	string errorString = DatabaseManager.GetString("mb_time_param_outof_range");
                            	errorString = errorString.Replace("[t1]", minHourSecMin.ToString("D2") + ":" + minHourSecSec.ToString("D2"));
                            	errorString = errorString.Replace("[t2]", min.ToString("D2") + ":" + sec.ToString("D2"));
                                WinMasterMessage.ShowWarning(errorString);
                            }

                            // The cell is restored from Setting split into hours, minutes and
                            // seconds, so 3725 gives 01:02:05. The handler is detached during the
                            // write.
                            int timeSetting = pr.Setting;
                            int hoursSetting = timeSetting / 3600;
                            int minutesSetting = (timeSetting % 3600) / 60;
                            int secondsSetting = timeSetting % 60;
                            CellValueChanged -= new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
							dataGridSetting.Value = new DateTime(2007, 1, 1, hoursSetting, minutesSetting, secondsSetting);
                            CellValueChanged += new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                        completeValidation = false;
                    }
                }
                else
                {
                    double settingVal = 0;
                    bool parsed = true;
                    try
                    {
                        // Text that does not parse as a double gives a warning whether or not
                        // showErrorMessage is set, and the cell gets back its stored value,
                        // divided by Multiplier for FLC rows.
                        settingVal = System.Double.Parse((Rows[rowIndex].Cells["ColSetting"].Value).ToString());
                    }
                    catch (Exception)
                    {
                        WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_enter_number"));
                        CellValueChanged -= new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                        if (IsFLCParameter(pr))
                        {
                            double originalSetting = pr.Setting / pr.Multiplier;
                            Rows[rowIndex].Cells["ColSetting"].Value = originalSetting.ToString();
                        }
                        else
                        {
                            int originalSetting = pr.Setting;
                            Rows[rowIndex].Cells["ColSetting"].Value = originalSetting.ToString();
                        }
                        CellValueChanged += new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                        parsed = false;
                    }
                    
                    if (parsed)
                    {
                        double minVal = 0;
                        double maxVal = 0;

                        // FLC bounds use the same scaling and six-wire widening as
                        // AddFLCParameter. The entry is rewritten with one decimal before the
                        // range test, so 12.34 shows as 12.3, and if it is in range
                        // UpdateParamSetting stores it from that rounded text.
                        if (IsFLCParameter(pr))
                        {
                            minVal = pr.Minimum / pr.Multiplier;
                            maxVal = pr.Maximum / pr.Multiplier;

                            if (sixWireActive)
                            {
                                maxVal = maxVal * 1.5;
                            }
                            pr.DisplayDP = 1;
                            string format = "F1";
                            CellValueChanged -= new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                            Rows[rowIndex].Cells["ColSetting"].Value = settingVal.ToString(format);
                            CellValueChanged += new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                        }
                        else
                        {
                            minVal = pr.Minimum;
                            maxVal = pr.Maximum;
                        }

                        // The range test uses the parsed value, not the one-decimal text written
                        // above.
                        if (settingVal > maxVal || settingVal < minVal || Rows[rowIndex].Cells["ColSetting"].Value == null)
                        {
                            completeValidation = false;
                            if (showErrorMessage)
                            {
                                string errorString = DatabaseManager.GetString("mb_int_param_outof_range");
                                errorString = errorString.Replace("[i1]", minVal.ToString());
                                errorString = errorString.Replace("[i2]", maxVal.ToString());
                                WinMasterMessage.ShowWarning(errorString);
                            }
                            // An out-of-range entry is replaced by the stored setting, divided by
                            // Multiplier for FLC rows, with the handler detached.
                            CellValueChanged -= new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                            if (IsFLCParameter(pr))
                            {
                                double originalSetting = pr.Setting / pr.Multiplier;
                                Rows[rowIndex].Cells["ColSetting"].Value = originalSetting.ToString();
                            }
                            else
                            {
                                int originalSetting = pr.Setting;
                                Rows[rowIndex].Cells["ColSetting"].Value = originalSetting.ToString();
                            }
                            CellValueChanged += new DataGridViewCellEventHandler(ParamDataGrid_CellValueChanged);
                        }
                        else
                        {
                            UpdateParamSetting(ParameterGroup.ParameterList[rowIndex], rowIndex);
                        }
                    }
                }
            }

            return completeValidation;
        }

        /// <summary>
        /// A record counts as FLC when it is the same object as a ParameterList entry at a position
        /// listed in FLCIndexList. Groups without ContainsFLC have no FLC records.
        /// </summary>
        private bool IsFLCParameter(ParameterRecord pr)
        {
            bool IsFlcParam = false;
            ParamGroupRecord PGR = ParameterGroup;
            if (PGR.ContainsFLC)
            {
                foreach (int FLCIndex in PGR.FLCIndexList)
                {
                    if (ParameterGroup.ParameterList[FLCIndex] == pr)
                    {
                        IsFlcParam = true;
                    }
                }
            }
            return IsFlcParam;
        }


        # region private variables
        /// <summary>
        /// Values of ParameterRecord.Units that select time or option handling. All other units are
        /// treated as plain numbers.
        /// </summary>
        private const int UNIT_INDEX_MIN_SEC = 6;
        private const int UNIT_INDEX_SECONDS = 13;
        private const int UNIT_INDEX_OPTION = 15;

        private bool sixWireActive;
        private int languageIndex;
        #endregion
    }
}
