using System.Windows.Forms;

namespace WinMaster {
    partial class ParameterDataGrid : DataGridView {

        #region Component Designer generated code

        private void InitializeComponent() {
            this.ColParamNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColParamName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUnits = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDefault = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSetting = new System.Windows.Forms.DataGridViewTextBoxColumn();
            // 
            // ColParamNum
            // 
            this.ColParamNum.FillWeight = 60F;
            this.ColParamNum.HeaderText = global::WinMaster.DatabaseManager.GetString("param_panel_number");
            this.ColParamNum.Name = "ColParamNum";
            this.ColParamNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColParamNum.ToolTipText = global::WinMaster.DatabaseManager.GetString("tooltip_param_ref");
            this.ColParamNum.ReadOnly = true;
            // 
            // ColParamName
            // 
            this.ColParamName.FillWeight = 160F;
            this.ColParamName.HeaderText = global::WinMaster.DatabaseManager.GetString("param_panel_name");
            this.ColParamName.Name = "ColParamName";
            this.ColParamName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColParamName.ToolTipText = global::WinMaster.DatabaseManager.GetString("tooltip_param_name");
            this.ColParamName.ReadOnly = true;
            // 
            // ColUnits
            // 
            this.ColUnits.FillWeight = 110F;
            this.ColUnits.HeaderText = global::WinMaster.DatabaseManager.GetString("param_panel_units");
            this.ColUnits.Name = "ColUnits";
            this.ColUnits.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColUnits.ToolTipText = global::WinMaster.DatabaseManager.GetString("tooltip_param_units");
            this.ColUnits.ReadOnly = true;
            // 
            // ColMin
            // 
            this.ColMin.FillWeight = 90F;
            this.ColMin.HeaderText = global::WinMaster.DatabaseManager.GetString("param_panel_min");
            this.ColMin.Name = "ColMin";
            this.ColMin.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColMin.ToolTipText = global::WinMaster.DatabaseManager.GetString("tooltip_param_min");
            this.ColMin.ReadOnly = true;
            // 
            // ColMax
            // 
            this.ColMax.FillWeight = 90F;
            this.ColMax.HeaderText = global::WinMaster.DatabaseManager.GetString("param_panel_max");
            this.ColMax.Name = "ColMax";
            this.ColMax.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColMax.ToolTipText = global::WinMaster.DatabaseManager.GetString("tooltip_param_max");
            this.ColMax.ReadOnly = true;
            // 
            // ColDefault
            // 
            this.ColDefault.FillWeight = 90F;
            this.ColDefault.HeaderText = global::WinMaster.DatabaseManager.GetString("param_panel_default");
            this.ColDefault.Name = "ColDefault";
            this.ColDefault.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColDefault.ToolTipText = global::WinMaster.DatabaseManager.GetString("tooltip_param_default");
            this.ColDefault.ReadOnly = true;
            // 
            // ColSetting
            // 
            this.ColSetting.FillWeight = 90F;
            this.ColSetting.HeaderText = global::WinMaster.DatabaseManager.GetString("param_panel_setting");
            this.ColSetting.Name = "ColSetting";
            this.ColSetting.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColSetting.ToolTipText = global::WinMaster.DatabaseManager.GetString("tooltip_param_setting");
            this.ColSetting.ReadOnly = false;
            // 
            // ParameterDataGrid
            // 
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.MultiSelect = false;
            this.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColParamNum,
            this.ColParamName,
            this.ColUnits,
            this.ColMin,
            this.ColMax,
            this.ColDefault,
            this.ColSetting});
            this.Dock = System.Windows.Forms.DockStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "dataGridViewParams";
            this.RowHeadersVisible = false;
            this.RowTemplate.Height = 20;
            this.TabIndex = 0;
        }

        #endregion

        private System.Windows.Forms.DataGridViewTextBoxColumn ColParamNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColParamName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColUnits;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColMin;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColMax;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDefault;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColSetting;
    }
}
