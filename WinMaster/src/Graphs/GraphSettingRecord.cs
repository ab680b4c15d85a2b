/*
 * Stores the graph display settings: whether the grid is shown, the grid colour, the background
 * colour and a time base. These are serialized as part of the saved database. The public static
 * fields give default values (grid shown, dim gray grid, black background, time base 10) for
 * callers to pass into the constructor, which sets all four fields at once.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;


namespace WinMaster.Graphs
{
    /// <summary>
    /// Class holds settings for graphs.
    /// </summary>
    [Serializable()]
    public class GraphSettingRecord
    {
        /// <summary>
        /// These statics are public and writable, so any change to them affects every record
        /// created with them afterwards.
        /// </summary>
        public static bool DefaultGridSetting = true;
        public static System.Drawing.Color DefaultGridColor = System.Drawing.Color.DimGray;
        public static System.Drawing.Color DefaultBackgColor = System.Drawing.Color.Black;
        /// <summary>
        /// The unit of the time base is not defined in this class. It is stored and returned
        /// unchanged.
        /// </summary>
        public static int DefaultTimeBase = 10;


        private bool showGrid;
        private Color gridColor;
        private Color backColor;
        private int timeBase;

        /// <summary>
        /// There is no parameterless constructor, so every record must be built with all four
        /// values supplied.
        /// </summary>
        public GraphSettingRecord(bool showGrid, Color gridColor, Color backColor, int timeBase)
        {
            this.showGrid = showGrid;
            this.gridColor = gridColor;
            this.backColor = backColor;
            this.timeBase = timeBase;
        }

        public bool ShowGrid
        {
            get { return this.showGrid; }
            set { this.showGrid = value; }
        }
        public Color GridColor
        {
            get { return this.gridColor; }
            set { this.gridColor = value; }
        }
        public Color BackColor
        {
            get { return this.backColor; }
            set { this.backColor = value; }
        }
        public int TimeBase
        {
            get { return this.timeBase; }
            set { this.timeBase = value; }
        }

    }
}
