using System;
using System.Windows.Forms;

namespace WinMaster
{
    /// <summary>
    /// Spin-style picker that edits a time as minutes and seconds inside a grid cell.
    /// </summary>
    class DateTimeEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        DataGridView dataGridView;
        bool valueChanged = false;
        int rowIndex;

        public DateTimeEditingControl()
        {
            this.Format = DateTimePickerFormat.Custom;
            this.ShowUpDown = true;
            // Only minutes and seconds are shown, so the hour and date parts of Value are carried
            // through unchanged and not editable.
            this.CustomFormat = "mm:ss";
        }

        // Implements the IDataGridViewEditingControl.EditingControlFormattedValue 
        // property.
        public virtual object EditingControlFormattedValue
        {
            get
            {
                // The long time string includes the hour, so the grid receives the full time even
                // though only mm:ss is displayed.
                return this.Value.ToLongTimeString();
            }
            set
            {
                // Non-string values are ignored and leave the picker unchanged; DateTime.Parse
                // throws on text it cannot read.
                if (value.GetType() == typeof(string))
                {
                    this.Value = DateTime.Parse((String)value);
                }
            }
        }

        // Implements the 
        // IDataGridViewEditingControl.GetEditingControlFormattedValue method.
        public virtual object GetEditingControlFormattedValue(
            DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        // Implements the 
        // IDataGridViewEditingControl.ApplyCellStyleToEditingControl method.
        public virtual void ApplyCellStyleToEditingControl(
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.CalendarForeColor = dataGridViewCellStyle.ForeColor;
            this.CalendarMonthBackground = dataGridViewCellStyle.BackColor;
        }

        // Implements the IDataGridViewEditingControl.EditingControlRowIndex 
        // property.
        public virtual int EditingControlRowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        // Implements the IDataGridViewEditingControl.EditingControlWantsInputKey 
        // method.
        public virtual bool EditingControlWantsInputKey(
            Keys key, bool dataGridViewWantsInputKey)
        {
            // Let the DateTimePicker handle keys that are relevant for date and
            // time editing.
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageDown:
                case Keys.PageUp:
                    // These keys move between and step the minute and second fields, so the grid
                    // must not take them for cell navigation.
                    return true;
                default:
                    return false;
            }
        }

        // Implements the 
        // IDataGridViewEditingControl.PrepareEditingControlForEdit method.
        public virtual void PrepareEditingControlForEdit(bool selectAll)
        {
            // No preparation needs to be done.
        }

        // Implements the IDataGridViewEditingControl
        // .RepositionEditingControlOnValueChange property.
        public virtual bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingControlDataGridView property.
        public virtual DataGridView EditingControlDataGridView
        {
            get
            {
                return dataGridView;
            }
            set
            {
                dataGridView = value;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingControlValueChanged property.
        public virtual bool EditingControlValueChanged
        {
            get
            {
                return valueChanged;
            }
            set
            {
                valueChanged = value;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingPanelCursor property.
        public virtual Cursor EditingPanelCursor
        {
            get
            {
                return base.Cursor;
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            // Notify the DataGridView that the contents of the cell have changed.
            valueChanged = true;
            // Marks the cell dirty so the grid commits the edit; this assumes the control is
            // hosted in a grid, as the property is null otherwise.
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventargs);
        }
    }

	class DataGridViewDateTimeCell : DataGridViewTextBoxCell
	{
		public DataGridViewDateTimeCell()
		{
			// The default display format matches the editor's mm:ss; AdjustFormat can replace it,
			// and the editor copies whatever format is current.
			this.Style.Format = "mm:ss"; 
		}

		public string AdjustFormat
		{
			set{ this.Style.Format = value; }
		}

		public override void InitializeEditingControl(int rowIndex, 
			object initialFormattedValue,DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl
				(rowIndex, initialFormattedValue, dataGridViewCellStyle);

			DataGridView _grdReport = new DataGridView();
			DateTimeEditingControl ctl = DataGridView.EditingControl as DateTimeEditingControl;
			// Makes the picker show the same fields as the cell's display format.
			ctl.CustomFormat = this.Style.Format; 
				
			DateTime setVal;
			TimeSpan tSpan = new System.TimeSpan();

			string theTime = this.Value.ToString();
			try
			{
				// Handles values stored as time-span text, for example "00:05:30" gives 5 minutes
				// 30 seconds on a fixed date; days in the span are dropped.
				tSpan = TimeSpan.Parse(theTime);

				setVal = new DateTime
					(2007,1,1,tSpan.Hours,tSpan.Minutes,tSpan.Seconds);

				ctl.Value = setVal;
			}
			catch (Exception)
			{
				try
				{
					// Falls back to a value already held as a DateTime; any other type shows the
					// error and leaves the picker at its previous value.
					ctl.Value = (DateTime)this.Value;
				}
				catch (Exception allohnoes)
				{
					MessageBox.Show(allohnoes.Message);
				}
			}
			
		}

		// Override the EditType property to specify a custom editing control.
		public override Type EditType
		{
			get{ return typeof(DateTimeEditingControl); }
		}

		// Override the ValueType property to specify the type of the value 
		// that the cell contains.
		public override Type ValueType
		{
			get{ return typeof(DateTime); }
		}

		// Override the DefaultNewRowValue property to specify a default value 
		// for the cell when it is added to the row.
		public override object DefaultNewRowValue
		{
			// New rows start at one hour, zero minutes, zero seconds on the same fixed date used
			// when parsing, so only the time part matters.
			get{ DateTime time = new DateTime(2007,1,1,1,0,0); return time; }
		}
	}
}
