using System;
using System.Data;
using System.IO;

namespace StarterTripEventLogger_LV2012
{
    /// <summary>
    /// Reads a comma separated file into a DataTable: the header row names the columns and every
    /// column holds text.
    /// </summary>
    public class ExcelDataReader
    {
        private readonly string folder;

        public ExcelDataReader(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Reads file (a bare name in the reader's folder, or a full path); null when the file
        /// can't be read.
        /// </summary>
        public DataTable GetCSVFile(string file)
        {
            try
            {
                string[] lines = File.ReadAllLines(Path.Combine(folder, file));
                DataTable table = new DataTable(Path.GetFileNameWithoutExtension(file));
                foreach (string name in lines[0].Split(','))
                {
                    table.Columns.Add(name.Trim(), typeof(string));
                }
                for (int i = 1; i < lines.Length; i++)
                {
                    if (lines[i].Trim().Length == 0)
                        continue;
                    string[] values = lines[i].Split(',');
                    DataRow row = table.NewRow();
                    for (int col = 0; col < values.Length && col < table.Columns.Count; col++)
                    {
                        row[col] = values[col].Trim();
                    }
                    table.Rows.Add(row);
                }
                return table;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
