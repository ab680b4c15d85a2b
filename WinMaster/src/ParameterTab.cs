/*
 * Builds a tab page for one ParamGroupRecord, holding a ParameterDataGrid sized to the page. Each
 * stored setting change in the grid reaches OnParamDataChange, which passes the edited group to
 * groupChangedDelegate when one is set. VaildateParameters hands validation over to the grid.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using WMDatabase;

namespace WinMaster {
    /// <summary>
    /// a dynamically generated tab representing a single ParamGroupRecord
    /// contains a list of parameters.
    /// </summary>
    public class ParameterTab : System.Windows.Forms.TabPage {


        private static int DATA_GRID_HEIGHT = 283;
        public delegate void GroupChangedDelegate(ParamGroupRecord ParamGroup);
        /// <summary>
        /// Set by the owner to receive the group after each change to one of its settings.
        /// </summary>
        public GroupChangedDelegate groupChangedDelegate;


        # region private variables
        private ParameterDataGrid paramDataGrid;
        private TextBox paramDescription;
        private int languageIndex;
        # endregion

        /// <summary>
        /// Tab text comes from the translation at langIndex, or else from entry 0. With no
        /// translations an error is shown and the text is left unset.
        /// </summary>
        public ParameterTab(ParamGroupRecord ParamGroup, Size tabPageSize, int langIndex, bool sixWireFlag) {
            // set the name of the tab
            if (ParamGroup.GroupNameTranslations != null && ParamGroup.GroupNameTranslations.Count >= langIndex + 1)
            {
                this.Text = ParamGroup.GroupNameTranslations[langIndex];
            }
            else if (ParamGroup.GroupNameTranslations != null && ParamGroup.GroupNameTranslations.Count > 0)
            {
                this.Text = ParamGroup.GroupNameTranslations[0];
            }
            else
            {
                WinMasterMessage.ShowError("No group name translations are available for " + ParamGroup.GroupName);
            }
            this.Size = tabPageSize;

            Size dataGridSize = new Size(this.Width, this.Height);

            // The grid gets the whole page size and sits 2 pixels below the top of the page.
            paramDataGrid = new ParameterDataGrid(dataGridSize, ParamGroup, langIndex, sixWireFlag);
            paramDataGrid.OnDataChange += new EventHandler(OnParamDataChange);
            paramDataGrid.OnParamSelect += new ParameterDataGrid.ParamSelectDelegate(ParamSelectedHandler);

            Point gridLocation = new Point(0, 2);
            paramDataGrid.Location = gridLocation;

            this.Controls.Add(paramDataGrid);
        }

        public void OnParamDataChange(Object sender, EventArgs e) {
            if (groupChangedDelegate != null) {
                groupChangedDelegate(paramDataGrid.ParamGroup);
            }
        }

        public void ParamSelectedHandler(int rowIndex) {
        }

        /// <summary>
        /// Returns the grid's result, which covers only its first selected cell.
        /// </summary>
        public bool VaildateParameters() {
            return paramDataGrid.ValidateParameters();
        }
    }
}
