using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace StarterTripEventLogger_LV2012
{
    /// <summary>
    /// Export Data and Print: shows the trip logs in a table and prints them.
    /// </summary>
    public class ReportTripLog : Form
    {
        private readonly List<TripLog> tripLogs;
        private readonly PrintDocument printDocument = new PrintDocument();
        private int nextPrintRow;

        /// <summary>
        /// Called with the report's progress texts.
        /// </summary>
        public Action<string> ReportGenerationDelegate { get; set; }

        public ReportTripLog(List<TripLog> tripLogs)
        {
            this.tripLogs = tripLogs;
            Text = "Trip Log Report";
            ClientSize = new Size(900, 500);
            StartPosition = FormStartPosition.CenterScreen;

            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            grid.DataSource = new BindingSource(tripLogs, null);

            Button printButton = new Button();
            printButton.Text = "Print";
            printButton.Dock = DockStyle.Bottom;
            printButton.Click += new EventHandler(printButton_Click);

            Controls.Add(grid);
            Controls.Add(printButton);
            printDocument.DocumentName = Text;
            printDocument.BeginPrint += delegate { nextPrintRow = 0; };
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
            Shown += delegate { Report(Environment.NewLine + "Report holds " + tripLogs.Count + " events"); };
        }

        private void Report(string message)
        {
            if (ReportGenerationDelegate != null)
                ReportGenerationDelegate(message);
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            Report(Environment.NewLine + "Printing report ....");
            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                preview.Document = printDocument;
                preview.ShowDialog(this);
            }
        }

        /// <summary>
        /// Writes one line per event, as many as fit on the page, and asks for another page for
        /// the rest.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Font font = new Font(FontFamily.GenericMonospace, 8f))
            {
                float y = e.MarginBounds.Top;
                float lineHeight = font.GetHeight(e.Graphics);
                while (nextPrintRow < tripLogs.Count && y + lineHeight <= e.MarginBounds.Bottom)
                {
                    TripLog log = tripLogs[nextPrintRow++];
                    string line = string.Join(" | ", new string[] { log.TimeAndDate, log.EventType, log.EventSource, log.State,
                        log.Current1, log.Current2, log.Current3, log.Frequency, log.Voltage, log.PowerFactor });
                    e.Graphics.DrawString(line, font, Brushes.Black, e.MarginBounds.Left, y);
                    y += lineHeight;
                }
            }
            e.HasMorePages = nextPrintRow < tripLogs.Count;
        }
    }
}
