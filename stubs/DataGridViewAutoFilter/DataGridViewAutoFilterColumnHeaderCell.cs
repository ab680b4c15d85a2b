// Stand-in for the outside DataGridViewAutoFilter library, which no package registry serves: a column
// header cell that filters the grid's BindingSource by one of the column's values. Only the members
// the LogViewer calls are here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace DataGridViewAutoFilter
{
    public class DataGridViewAutoFilterColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        private const string AllItems = "(All)";

        /// <summary>The list the last ShowDropDownList opened.</summary>
        private ContextMenuStrip dropDownList;

        /// <summary>The value this column is filtered on, or null when it is not filtered.</summary>
        private string filterValue;

        public DataGridViewAutoFilterColumnHeaderCell(DataGridViewColumnHeaderCell oldHeaderCell)
        {
            ContextMenuStrip = oldHeaderCell.ContextMenuStrip;
            ErrorText = oldHeaderCell.ErrorText;
            Tag = oldHeaderCell.Tag;
            ToolTipText = oldHeaderCell.ToolTipText;
            Value = oldHeaderCell.Value;
            ValueType = oldHeaderCell.ValueType;
            if (oldHeaderCell.HasStyle)
                Style = oldHeaderCell.Style;
            DataGridViewAutoFilterColumnHeaderCell filterCell = oldHeaderCell as DataGridViewAutoFilterColumnHeaderCell;
            if (filterCell != null)
                filterValue = filterCell.filterValue;
        }

        public DataGridViewAutoFilterColumnHeaderCell()
        {
        }

        public override object Clone()
        {
            return new DataGridViewAutoFilterColumnHeaderCell(this);
        }

        private static BindingSource GetBindingSource(DataGridView grid)
        {
            return grid == null ? null : grid.DataSource as BindingSource;
        }

        /// <summary>
        /// Opens the list of the column's distinct values below the header; picking one filters
        /// the grid on it, picking (All) clears this column's filter.
        /// </summary>
        public void ShowDropDownList()
        {
            BindingSource source = GetBindingSource(DataGridView);
            if (source == null || OwningColumn == null)
                return;

            if (dropDownList != null)
                dropDownList.Dispose();
            ContextMenuStrip menu = dropDownList = new ContextMenuStrip();
            menu.Items.Add(AllItems).Click += delegate { ApplyFilter(null); };
            foreach (string value in DistinctValues(source))
            {
                string picked = value;
                ToolStripItem item = menu.Items.Add(value.Length == 0 ? "(Blanks)" : value);
                item.Click += delegate { ApplyFilter(picked); };
            }
            Rectangle header = DataGridView.GetCellDisplayRectangle(OwningColumn.Index, -1, false);
            menu.Show(DataGridView, new Point(header.Left, header.Bottom));
        }

        /// <summary>
        /// The values of this column in the whole table, sorted, each once.
        /// </summary>
        private List<string> DistinctValues(BindingSource source)
        {
            SortedSet<string> values = new SortedSet<string>(StringComparer.CurrentCulture);
            DataTable table = source.DataSource as DataTable;
            string column = OwningColumn.DataPropertyName;
            if (table != null && table.Columns.Contains(column))
            {
                foreach (DataRow row in table.Rows)
                    values.Add(row[column].ToString());
            }
            return new List<string>(values);
        }

        /// <summary>
        /// Sets this column's filter and gives the BindingSource the filters of all columns.
        /// </summary>
        private void ApplyFilter(string value)
        {
            filterValue = value;
            BindingSource source = GetBindingSource(DataGridView);
            List<string> parts = new List<string>();
            foreach (DataGridViewColumn column in DataGridView.Columns)
            {
                DataGridViewAutoFilterColumnHeaderCell cell = column.HeaderCell as DataGridViewAutoFilterColumnHeaderCell;
                if (cell != null && cell.filterValue != null)
                {
                    parts.Add(string.Format("[{0}] = '{1}'", column.DataPropertyName.Replace("]", "\\]"), cell.filterValue.Replace("'", "''")));
                }
            }
            if (parts.Count == 0)
                source.RemoveFilter();
            else
                source.Filter = string.Join(" AND ", parts.ToArray());
            BindingCompleted(DataGridView);
        }

        /// <summary>
        /// Tells the grid's DataBindingComplete handlers that the rows changed, as .NET does after
        /// a filter and Mono does not.
        /// </summary>
        private static void BindingCompleted(DataGridView grid)
        {
            typeof(DataGridView).GetMethod("OnDataBindingComplete", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new DataGridViewBindingCompleteEventArgs(System.ComponentModel.ListChangedType.Reset) });
        }

        private DataGridView attachedGrid;

        /// <summary>
        /// Once the cell stands in a grid, a click on its header opens the filter list, so the
        /// column no longer sorts on its own.
        /// </summary>
        private void AttachToGrid()
        {
            if (DataGridView != null && OwningColumn != null && attachedGrid != DataGridView)
            {
                attachedGrid = DataGridView;
                OwningColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                attachedGrid.ColumnHeaderMouseClick += DataGridView_ColumnHeaderMouseClick;
            }
        }

        private void DataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (OwningColumn != null && e.ColumnIndex == OwningColumn.Index && e.Button == MouseButtons.Left
                && OwningColumn.HeaderCell == this)
            {
                ShowDropDownList();
            }
        }

        private const int DropDownButtonWidth = 16;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            AttachToGrid();
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts);
            Rectangle button = new Rectangle(cellBounds.Right - DropDownButtonWidth - 1, cellBounds.Top + 2, DropDownButtonWidth - 2, cellBounds.Height - 5);
            ControlPaint.DrawComboButton(graphics, button, ButtonState.Normal);
            if (filterValue != null)
                graphics.DrawRectangle(Pens.Blue, button);
        }

        /// <summary>
        /// "Filter: N of M records" while the grid is filtered, else an empty string.
        /// </summary>
        public static string GetFilterStatus(DataGridView dataGridView)
        {
            BindingSource source = GetBindingSource(dataGridView);
            if (source == null || string.IsNullOrEmpty(source.Filter))
                return string.Empty;
            DataTable table = source.DataSource as DataTable;
            int total = table != null ? table.Rows.Count : source.Count;
            return string.Format("Filter: {0} of {1} records", source.Count, total);
        }

        /// <summary>
        /// Clears the filters of every column of the grid.
        /// </summary>
        public static void RemoveFilter(DataGridView dataGridView)
        {
            BindingSource source = GetBindingSource(dataGridView);
            if (source == null)
                return;
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                DataGridViewAutoFilterColumnHeaderCell cell = column.HeaderCell as DataGridViewAutoFilterColumnHeaderCell;
                if (cell != null)
                    cell.filterValue = null;
            }
            source.RemoveFilter();
            BindingCompleted(dataGridView);
        }
    }
}
