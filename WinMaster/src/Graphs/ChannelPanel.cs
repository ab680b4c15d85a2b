/*
 * Builds a 200-pixel-wide settings strip for one graph channel and writes each user edit straight
 * back into the ChannelSetting it was given. The constructor creates a colour swatch, a name
 * label, a units-per-division spinner with its unit label, a data-type combo box and an on/off
 * check box. It seeds each control from the setting before attaching its handler, so construction
 * raises no change events. Choosing a combo entry copies colour, division, data type and name from
 * the matching DefaultChannelList entry, while the other handlers each update one field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WinMaster;
using WinMaster.Graphs;
using WMComms;

namespace WinMaster.Graphs
{
	public class ChannelPanel : RaisedPanel
	{
		private ChannelSetting channelSetting;

		private Panel panelChnlColour;

		private Label lblChannelName;

		private NumericUpDown numUpDownUnitDiv;

		private Label lblUnitsPerDiv;

		private ComboBox comoboBoxDataOptions;

		private CheckBox chkBxChannelOn;

		private int dataIndex;

		public ChannelSetting ChannelSettings => channelSetting;

		public ChannelPanel(ChannelSetting chSetting, Panel parent)
		{
			Width = 200;
			// Only the parent's height is read; the panel is not attached to the parent here.
			Height = parent.Height - 1;
			channelSetting = chSetting;
			Panel panel = new Panel();
			panelChnlColour = panel;
			panel.Parent = this;
			panelChnlColour.Location = new Point(8, 8);
			panelChnlColour.Size = new Size(14, 14);
			panelChnlColour.BorderStyle = BorderStyle.Fixed3D;
			panelChnlColour.Click += PanelChnlColour_Click;
			panelChnlColour.BackColor = channelSetting.PlotColour;
			panelChnlColour.MouseEnter += OnPanelChnlColourMouseEnter;
			panelChnlColour.MouseLeave += OnPanelChnlColourMouseLeave;
			Label label = new Label();
			lblChannelName = label;
			label.Parent = this;
			lblChannelName.Location = new Point(24, 8);
			lblChannelName.Text = channelSetting.Name;
			NumericUpDown numericUpDown = new NumericUpDown();
			numUpDownUnitDiv = numericUpDown;
			numericUpDown.Parent = this;
			numUpDownUnitDiv.Location = new Point(8, 32);
			numUpDownUnitDiv.Width = 40;
			numUpDownUnitDiv.UpDownAlign = LeftRightAlignment.Left;
			numUpDownUnitDiv.Minimum = 1m;
			numUpDownUnitDiv.Maximum = 200m;
			// NumericUpDown rejects values outside Minimum..Maximum, so the stored division is
			// clamped first, e.g. 500 shows as 200 and 0 as 1; the clamped value is not written
			// back because ValueChanged is attached afterwards.
			numUpDownUnitDiv.Value = Math.Max(numUpDownUnitDiv.Minimum, Math.Min(numUpDownUnitDiv.Maximum, (decimal)channelSetting.DivisionSetting));
			numUpDownUnitDiv.ValueChanged += OnNumUpDownUnitValueChange;
			Label label2 = new Label();
			lblUnitsPerDiv = label2;
			label2.Parent = this;
			lblUnitsPerDiv.Location = new Point(54, 35);
			SetUnitDivLabel(channelSetting.ChannelDataType);
			ComboBox comboBox = new ComboBox();
			comoboBoxDataOptions = comboBox;
			comboBox.Parent = this;
			comoboBoxDataOptions.Location = new Point(8, 64);
			// Items are added in list order, so the combo index is later used directly as a
			// DefaultChannelList index; only the three known data types add an item.
			foreach (ChannelSetting defaultChannel in channelSetting.DefaultChannelList)
			{
				switch (defaultChannel.ChannelDataType)
				{
				case DataType.Current:
					comoboBoxDataOptions.Items.Add(DatabaseManager.GetString("dlg_graphs_current"));
					break;
				case DataType.Voltage:
					comoboBoxDataOptions.Items.Add(DatabaseManager.GetString("dlg_graphs_voltage"));
					break;
				case DataType.Temperature:
					comoboBoxDataOptions.Items.Add(DatabaseManager.GetString("dlg_graphs_temperature"));
					break;
				}
			}
			// Set before the handler is attached, so the initial selection does not overwrite the
			// setting.
			comoboBoxDataOptions.SelectedIndex = channelSetting.ChannelDataIndex;
			comoboBoxDataOptions.SelectedIndexChanged += ComoboBoxDataOptions_SelectedIndexChanged;
			CheckBox checkBox = new CheckBox();
			chkBxChannelOn = checkBox;
			checkBox.Parent = this;
			chkBxChannelOn.Location = new Point(140, 67);
			chkBxChannelOn.AutoSize = true;
			chkBxChannelOn.Text = DatabaseManager.GetString("dlg_graphs_on");
			chkBxChannelOn.TextAlign = ContentAlignment.MiddleLeft;
			chkBxChannelOn.Checked = channelSetting.Enabled;
			chkBxChannelOn.CheckedChanged += OnChkBxChannelOnCheckChange;
		}

		private void SetUnitDivLabel(DataType dataType)
		{
			switch (dataType)
			{
			case DataType.Current:
				lblUnitsPerDiv.Text = DatabaseManager.GetString("dlg_graphs_amps_div");
				break;
			case DataType.Voltage:
				lblUnitsPerDiv.Text = DatabaseManager.GetString("dlg_graphs_volts_div");
				break;
			case DataType.Temperature:
				lblUnitsPerDiv.Text = DatabaseManager.GetString("dlg_graphs_degc_div");
				break;
			}
		}

		private void ComoboBoxDataOptions_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The selected index is stored in both the field and the setting, then used to read
			// the matching default channel.
			dataIndex = (channelSetting.ChannelDataIndex = comoboBoxDataOptions.SelectedIndex);
			panelChnlColour.BackColor = channelSetting.DefaultChannelList[dataIndex].PlotColour;
			channelSetting.PlotColour = panelChnlColour.BackColor;
			lblChannelName.Text = channelSetting.DefaultChannelList[dataIndex].Name;
			// Assigning Value raises ValueChanged only when the value differs, so DivisionSetting
			// is also written explicitly for the unchanged case; the decimal to int cast truncates
			// toward zero.
			numUpDownUnitDiv.Value = (decimal)channelSetting.DefaultChannelList[dataIndex].DivisionSetting;
			decimal value = numUpDownUnitDiv.Value;
			channelSetting.DivisionSetting = (int)value;
			channelSetting.ChannelDataType = channelSetting.DefaultChannelList[dataIndex].ChannelDataType;
			SetUnitDivLabel(channelSetting.DefaultChannelList[dataIndex].ChannelDataType);
			// The default channel's name set above is replaced with the localised data-type text;
			// a type outside these three keeps the default channel's name.
			switch (channelSetting.ChannelDataType)
			{
			case DataType.Current:
				lblChannelName.Text = DatabaseManager.GetString("dlg_graphs_current");
				break;
			case DataType.Voltage:
				lblChannelName.Text = DatabaseManager.GetString("dlg_graphs_voltage");
				break;
			case DataType.Temperature:
				lblChannelName.Text = DatabaseManager.GetString("dlg_graphs_temperature");
				break;
			}
			channelSetting.Name = lblChannelName.Text;
		}

		private void PanelChnlColour_Click(object sender, EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = channelSetting.PlotColour;
			// On Cancel the colour stays as it was.
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				channelSetting.PlotColour = colorDialog.Color;
				panelChnlColour.BackColor = channelSetting.PlotColour;
			}
		}

		private void OnNumUpDownUnitValueChange(object sender, EventArgs e)
		{
			decimal value = numUpDownUnitDiv.Value;
			channelSetting.DivisionSetting = (int)value;
		}

		/// <summary>
		/// Mirrors the check box into Enabled on every toggle.
		/// </summary>
		private void OnChkBxChannelOnCheckChange(object sender, EventArgs e)
		{
			if (chkBxChannelOn.Checked)
			{
				channelSetting.Enabled = true;
			}
			else
			{
				channelSetting.Enabled = false;
			}
		}

		/// <summary>
		/// Sets the cursor of the whole ChannelPanel; the swatch has no cursor of its own, so it
		/// shows the hand while the mouse is over it.
		/// </summary>
		private void OnPanelChnlColourMouseEnter(object sender, EventArgs e)
		{
			Cursor = Cursors.Hand;
		}

		private void OnPanelChnlColourMouseLeave(object sender, EventArgs e)
		{
			Cursor = Cursors.Default;
		}
	}
}
