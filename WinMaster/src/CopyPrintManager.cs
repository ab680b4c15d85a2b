using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Globalization;

namespace WinMaster
{
    public static class CopyPrintManager
    {
        #region Static Fields

        private static string printText;
        private static StringReader streamToPrint;

        #endregion


        #region Methods

        /// <summary>
        /// Copy the current set of parameters into the clipboard as text
        /// </summary>
        public static void CopyParameters(StarterRecord starter)
        {
            string parameterText = GetParameterText(starter);
            // Clipboard access needs the calling thread to be STA, as the Windows Forms UI thread
            // is.
            Clipboard.SetDataObject(parameterText);
            WinMasterMessage.ShowInfo(DatabaseManager.GetString("dlg_params_clipboard"));
        }

        /// <summary>
        /// Print the current set of parameters
        /// </summary>
        public static void PrintParameters(StarterRecord starter)
        {
            // Make a reader out of the paragraph for printing
            printText = GetParameterText(starter);
            // The reader is static so that PrintHandler, called once per page, resumes reading
            // where the previous page stopped. It is rebuilt here on each print request, so every
            // print starts from the first line.
            streamToPrint = new StringReader(printText);

            // Make a locatl variable to assign event handler to
            PrintDocument pdPtr = new PrintDocument();

            // Any exception from the dialog or from printing is discarded here, and the caller
            // gets no error.
            try
            {
                // Hook the printpage event
                pdPtr.PrintPage += new PrintPageEventHandler(PrintHandler);
                pdPtr.DocumentName = starter.StarterName + " " + DatabaseManager.GetString("menu_parameters");

                // Setup printer dialog
                PrintDialog pd = new PrintDialog();

                // Assign your printer dialog box to the print document
                pd.Document = pdPtr;
                // Page ranges are turned off, so the whole listing is always printed.
                pd.AllowSomePages = false;

                // Display print dialog box
                DialogResult result = pd.ShowDialog();

                // Determine if OK was clicked to print
                if (result == DialogResult.OK)
                {
                    pdPtr.Print();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a string cotaining the starter name, address and the parameter groups with names and settings.
        /// Groups have not been sorted
        /// </summary>
        private static string GetParameterText(StarterRecord starter)
        {
            string text;

            text = DatabaseManager.GetString("dlg_create_group_starter_name")+": " + starter.StarterName + " " + Environment.NewLine;
            text += DatabaseManager.GetString("param_panel_network_address") + ": " + starter.StarterAddress.ToString() + Environment.NewLine + Environment.NewLine;

            // Only the primary parameter set is listed.
            WMDatabase.ParameterSet ps = starter.GetPrimaryParamSet();

            int groupIndex, languageIndex, index;
            WMDatabase.ParameterRecord parameterRecord;
            WMDatabase.ParamGroupRecord paramGroupRecord;

            // Get the index for the current culture into the list of available cultures
            languageIndex = GetLanguageIndex(ps.LanguageCultures);

            WMDatabase.ParamGroupRecord[] paramGroupList = ps.ParameterGroups;
            // Groups are listed in the order the parameter set stores them, without sorting.
            for (groupIndex = 0; groupIndex < paramGroupList.Length; groupIndex++)
            {
                paramGroupRecord = paramGroupList[groupIndex];

                // Add group name to sting
                text += (paramGroupRecord.GroupNameTranslations[languageIndex] + Environment.NewLine);

                // Add list of parameter names and setting to string. Parameters under FLC control get a 1 d.p.
                WMDatabase.ParameterRecord[] paramList = paramGroupRecord.ParameterList;
                for (index = 0; index < paramList.Length; index++)
                {
                    parameterRecord = paramList[index];

                    // Hidden parameters are left out of the listing. They still take up an index
                    // position for the FLC check.
                    if (!parameterRecord.Hidden)
                    {
                        if (parameterRecord.Units != WMDatabase.ParamUnits.OPTION_TEXT)
                        {
                            // Check if it's an FLC variable
                            bool isFLCParameter = false;
                            if (paramGroupRecord.ContainsFLC)
                            {
                                // FLCIndexList holds positions within ParameterList, not parameter
                                // numbers. Index counts hidden entries too, so positions must be
                                // taken over the full list.
                                foreach (int number in paramGroupRecord.FLCIndexList)
                                {
                                    if (index == number)
                                        isFLCParameter = true;
                                }

                                // If it's an FLC parameter, use 1 dp
                                if (isFLCParameter)
                                {
                                    // The stored setting is scaled down by the multiplier before
                                    // it is shown with one decimal place.
                                    double flcValue = (parameterRecord.Setting / parameterRecord.Multiplier);

                                    // This writes 1 to the record's DisplayDP, so the change stays
                                    // on the parameter set after the listing is built.
                                    parameterRecord.DisplayDP = 1;

                                    text += "[ " + parameterRecord.Number + " ] " + parameterRecord.NameTranslations[languageIndex] + " [ " + flcValue.ToString("F1") + " ] " + DatabaseManager.GetUnitText(parameterRecord.Units) + Environment.NewLine;
                                    continue;
                                }
                            }

                            // Convert T056 seconds value to timespan for printr. Otherise display the value to N dp
                            switch (parameterRecord.Units)
                            {
                                // Minutes and Time settings are both formatted by GetTimeText,
                                // which chooses the layout from the unit.
                                case WMDatabase.ParamUnits.MINUTES:
                                case WMDatabase.ParamUnits.HOURS_MINS:
                                    text += "[ " + parameterRecord.Number + " ] " + parameterRecord.NameTranslations[languageIndex] + " [ " + GetTimeText(parameterRecord.Setting, parameterRecord.Units) + " ] " + DatabaseManager.GetUnitText(parameterRecord.Units) + Environment.NewLine;
                                    break;

                                default:
                                    text += "[ " + parameterRecord.Number + " ] " + parameterRecord.NameTranslations[languageIndex] + " [ " + parameterRecord.Setting.ToString() + " ] " + DatabaseManager.GetUnitText(parameterRecord.Units) + Environment.NewLine;
                                    break;
                            }
                        }
                        else
                        {
                            // For Text units, the setting is used as an index into the option list
                            // of the chosen language. It must therefore lie within that list's
                            // range.
                            text += "[ " + parameterRecord.Number + " ] " + parameterRecord.NameTranslations[languageIndex] + " [ " + parameterRecord.TextOptionTranslations[languageIndex][parameterRecord.Setting] + " ] " + DatabaseManager.GetUnitText(parameterRecord.Units) + Environment.NewLine;
                        }
                    }
                }

                // A blank line separates each group from the next one.
                text += Environment.NewLine;
            }
            return text;
        }

        /// <summary>
        /// Get the index for the most satisfactory language
        /// </summary>
        private static int GetLanguageIndex(List<CultureInfo> availableCultures)
        {
            int index = 0;
            CultureInfo tempCulture;
            bool found = false;

            // See if there is an exact match of language AND country
            foreach (CultureInfo ci in availableCultures)
            {
                tempCulture = ci;
                // CultureInfo does not overload ==, so this compares object references. It matches
                // only when the list holds the same instance as the current UI culture.
                if (tempCulture == Thread.CurrentThread.CurrentUICulture)
                {
                    index = availableCultures.IndexOf(tempCulture);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // See if there is a match of language
                foreach (CultureInfo ci in availableCultures)
                {
                    tempCulture = ci;
                    // There is no break here, so when several cultures share the language, the
                    // last one in the list wins. With no match at all, index stays 0 and the first
                    // culture is used.
                    if (tempCulture.TwoLetterISOLanguageName == Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                    {
                        index = availableCultures.IndexOf(tempCulture);
                    }
                }
            }

            return index;
        }


        /// <summary>
        /// Return a text string showing the numerical time value in either CC:SS or hh:mm depending on the value and preferred units
        /// Prefer CC:SS for values < one hr, prefer hh:mm for values > one hr
        /// </summary>
        private static string GetTimeText(int value, int units)
        {
            string text = "";

            int hrs, totalSecs, remSecs, remMins;
            DateTime dtms, dthm;

            if (units == WMDatabase.ParamUnits.HOURS_MINS)
            {
                    // Do hh:mm
                    hrs = value / 3600;
                    // Value is taken as seconds and split into hours and minutes; leftover
                    // seconds are dropped.
                    remMins = (value % 3600) / 60;
                    text = hrs.ToString("00") + ":" + remMins.ToString("00");
            }
            else if (units == WMDatabase.ParamUnits.MINUTES)
            {
                // Values of 3600 seconds and above are shown as hours and minutes, and the
                // leftover seconds are dropped. For example, 3725 gives hrs 1, remMins 2, remSecs
                // 5, which prints "01:02".
                if (value > (3600 - 1))
                {
                    // Do hh:mm
                    hrs = value / 3600;
                    totalSecs = value - (hrs * 3600);
                    remSecs = totalSecs % 60;
                    remMins = totalSecs / 60;
                    dthm = new DateTime(2007, 1, 1, (hrs), remMins, remSecs);
                    text = dthm.ToString("HH:mm");
                }
                else
                {
                    // Do mm:ss
                    remMins = value / 60;
                    // Below one hour the value is shown as minutes and seconds. For example, 125
                    // gives "02:05".
                    remSecs = value - (remMins * 60);
                    dtms = new DateTime(2007, 1, 1, 0, remMins, remSecs);
                    text = dtms.ToString("mm:ss");
                }
            }
            return text;
        }
        #endregion


        #region Printing Handler


        private static void PrintHandler(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            // The font
            Font printFont  = new Font("Arial", 10, System.Drawing.FontStyle.Regular);

            // Initalize the top left offset into which we'll print
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;

            // No of the line we are on
            int pageLine = 0;

            // String body to print          
            String line = null;

            // Tab template for text string
            StringFormat TabFormat = new StringFormat();
            float[] tabrule = new float[4];
            tabrule[0] = 20;
            tabrule[1] = 80;
            tabrule[2] = 80;
            tabrule[3] = 60;
            // Tab stops are relative offsets. Each value is the distance from the previous stop,
            // and the first is measured from the left margin.
            TabFormat.SetTabStops(0, tabrule);

            // The amount of lines we can fit on a page
            double linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

            // LinesPerPage is fractional, so this loop also prints a line for a part-filled last
            // row. For example, 12.5 gives 13 lines.
            while (pageLine < linesPerPage)
            {
                // Get a line, if null, we've got nothing else to print
                line = streamToPrint.ReadLine();
                if (line == null)
                    break;

                // Calculate the height for the next line
                float yPos = printFont.GetHeight(ev.Graphics) * pageLine + topMargin;

                // Do the next line
                ev.Graphics.DrawString(line, printFont, System.Drawing.Brushes.Black, leftMargin, yPos, TabFormat);

                // Increment the line number
                pageLine++;
            }

            // Page done, are there more lines?
            if (line != null)
                ev.HasMorePages = true;
            else
                ev.HasMorePages = false;
        }
        #endregion
    }
}
