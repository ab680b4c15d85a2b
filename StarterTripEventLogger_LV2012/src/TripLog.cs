using System.Collections.Generic;
using System.Windows.Forms;

namespace StarterTripEventLogger_LV2012
{
    /// <summary>
    /// One translated event of the log, as the grid shows it.
    /// </summary>
    public class TripLog
    {
        public string EventType { get; set; }
        public string EventSource { get; set; }
        public string TimeAndDate { get; set; }
        public string Current1 { get; set; }
        public string Current2 { get; set; }
        public string Current3 { get; set; }
        public string Frequency { get; set; }
        public string State { get; set; }
        public string Voltage { get; set; }
        public string PowerFactor { get; set; }
    }

    /// <summary>
    /// Reads the trip logs of a report from the rows of the LogViewer's grid.
    /// </summary>
    public class TripLogRepository
    {
        private readonly DataGridView grid;
        private readonly string name;

        public TripLogRepository(DataGridView grid, string name)
        {
            this.grid = grid;
            this.name = name;
        }

        public List<TripLog> GetTripLogs()
        {
            List<TripLog> logs = new List<TripLog>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                logs.Add(new TripLog
                {
                    EventType = Cell(row, "Event Type"),
                    EventSource = Cell(row, "Event Source"),
                    TimeAndDate = Cell(row, "Time & Date"),
                    Current1 = Cell(row, "Current 1 (A)"),
                    Current2 = Cell(row, "Current 2 (A)"),
                    Current3 = Cell(row, "Current 3 (A)"),
                    Frequency = Cell(row, "Frequency (Hz)"),
                    State = Cell(row, "State"),
                    Voltage = Cell(row, "Voltage (V)"),
                    PowerFactor = Cell(row, "pF")
                });
            }
            return logs;
        }

        /// <summary>
        /// The text of the row's cell under the column headed header, or "" where the grid has no
        /// such column.
        /// </summary>
        private string Cell(DataGridViewRow row, string header)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                if (string.Equals(column.HeaderText, header, System.StringComparison.OrdinalIgnoreCase))
                {
                    object value = row.Cells[column.Index].Value;
                    return value == null ? "" : value.ToString();
                }
            }
            return "";
        }
    }
}
