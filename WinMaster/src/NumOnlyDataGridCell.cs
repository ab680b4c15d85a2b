using Microsoft.VisualBasic;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace WinMaster
{
    class NumOnlyDataGridControl : DataGridViewTextBoxEditingControl
    {
        /// <summary>
        /// A culture name containing "fr" gets a comma; other cultures get their own decimal
        /// separator.
        /// </summary>
        public static string GetDecimalSeparator()
        {
            if (CultureInfo.CurrentCulture.Name.Contains("fr")) return ",";
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }
    }

    class NumOnlyDataGridCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Makes cells of this column edit through NumOnlyDataGridControl.
        /// </summary>
        public override Type EditType
        {
            get { return typeof(NumOnlyDataGridControl); }
        }   
    }

    class NumOnlyColumn : DataGridViewColumn
    {
        public NumOnlyColumn() : base(new NumOnlyDataGridCell())
        {}
    }
}
