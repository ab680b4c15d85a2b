/*
 * Shows one starter's parameters in three parts: a gradient header strip with the starter's name
 * and network address, a second strip with its group and an inside-delta checkbox, and below them
 * a tab control with one ParameterTab per parameter group. SetStarter fills the labels, builds the
 * tabs from the starter's primary parameter set and sets the checkbox from the matching product
 * record. The checkbox handler rebuilds the tabs and reports the starter through the six-wire
 * delegate. When a tab reports an edited group, OnGroupChanged stores a copy of the primary set
 * with that group replaced on the starter, then passes it to updatePrimaryParamSet.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace WinMaster
{
    public class ParameterPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Callback raised after a group edit. The group and starter names identify the starter,
        /// primarySet is the whole updated set, and changedGroupIndex is the position of the edited
        /// group within its ParameterGroups array.
        /// </summary>
        public delegate void UpdatePrimaryParamSetDelegate(string GroupName, string StarterName, WMDatabase.ParameterSet primarySet, int changedGroupIndex);
        public delegate void SixWireChangedDelegate(StarterRecord starter);
        /// <summary>
        /// Assigned by the owner after construction. If it is left null, edits are still stored on
        /// the starter record but nothing outside the panel is told.
        /// </summary>
        public UpdatePrimaryParamSetDelegate updatePrimaryParamSet;

        #region initialisation
        /// <summary>
        /// Lays out the header strip at y 0 (30 high), the info strip at y 30 (24 high) and the tab
        /// control from y 55. The delegate passed in is called after each handled change of the
        /// inside-delta checkbox.
        /// </summary>
        public ParameterPanel(Size PanelSize, WMDatabase.DistributorRecord distributorRcrd, SixWireChangedDelegate dlgt)
        {
            Size = PanelSize;
            distributor = distributorRcrd;
            sixWireChangedDelegate = dlgt;
            // Stays true until SetStarter finishes, so checkbox events raised before a starter is
            // loaded are ignored. Otherwise the handler would use starterRecord while it is still
            // unassigned.
            ignore6WireChange = true;
            headerPanel = new Panel();
            headerPanel.Width = PanelSize.Width;
            headerPanel.Height = HEADER_PANEL_HEIGHT;
            headerPanel.BackColor = Color.Black;
            headerPanel.Location = new Point(0, 0);
            headerPanel.Paint += new PaintEventHandler(this.headerPanel_Paint);

            infoPanel = new Panel();
            infoPanel.Width = PanelSize.Width;
            infoPanel.Height = INFO_PANEL_HEIGHT;
            infoPanel.BackColor = Color.Black;
            infoPanel.Location = new Point(0, 30);
            infoPanel.Paint += new PaintEventHandler(this.infoPanel_Paint);

            lblStarterName = new Label();
            lblStarterName.Font = new Font("Microsoft Sans Serif", 14, FontStyle.Regular);
            lblStarterName.ForeColor = distributor.UpperHeaderTextColour;
            lblStarterName.BackColor = Color.Transparent;
            lblStarterName.Text = "";
            lblStarterName.AutoSize = true;
            lblStarterName.Location = new Point(2, 2);

            lblStarterGroupText = new Label();
            lblStarterGroupText.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Regular);
            lblStarterGroupText.ForeColor = distributor.LowerHeaderTextColour;
            lblStarterGroupText.BackColor = Color.Transparent;
            lblStarterGroupText.Text = DatabaseManager.GetString("param_panel_starter_grp");
            lblStarterGroupText.AutoSize = true;
            lblStarterGroupText.Location = new Point(4, 3);

            lblStarterGroup = new Label();
            lblStarterGroup.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
            lblStarterGroup.ForeColor = distributor.LowerHeaderTextColour;
            lblStarterGroup.BackColor = Color.Transparent;
            lblStarterGroup.Text = "";
            lblStarterGroup.AutoSize = true;
            lblStarterGroup.Location = new Point(100, 3);

            lblStarterAddressText = new Label();
            lblStarterAddressText.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Regular);
            lblStarterAddressText.ForeColor = distributor.UpperHeaderTextColour;
            lblStarterAddressText.BackColor = Color.Transparent;
            lblStarterAddressText.Text = DatabaseManager.GetString("param_panel_network_address");
            lblStarterAddressText.AutoSize = true;
            lblStarterAddressText.Location = new Point(470, 6);

            lblStarterAddress = new Label();
            lblStarterAddress.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
            lblStarterAddress.ForeColor = distributor.UpperHeaderTextColour;
            lblStarterAddress.BackColor = Color.Transparent;
            lblStarterAddress.Text = "20";
            lblStarterAddress.AutoSize = true;
            lblStarterAddress.Location = new Point(586, 6);

            chkBxSixWire = new System.Windows.Forms.CheckBox();
            chkBxSixWire.Text = DatabaseManager.GetString("global_inside_delta_con");
            chkBxSixWire.Font = new Font("Microsoft Sans Serif", 10.0f, FontStyle.Regular);
            chkBxSixWire.AutoSize = true;
            chkBxSixWire.TextAlign = ContentAlignment.MiddleRight;
            chkBxSixWire.Location = new Point(428, 3);
            chkBxSixWire.ForeColor = distributor.LowerHeaderTextColour;
            chkBxSixWire.BackColor = System.Drawing.Color.Transparent;
            chkBxSixWire.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            // CheckedChanged also fires when code sets Checked, which is why SetStarter raises
            // ignore6WireChange around its own updates.
            chkBxSixWire.CheckedChanged += new System.EventHandler(this.OnChkBxSixWireCheckChange);
            

            headerPanel.Controls.Add(this.lblStarterName);
            headerPanel.Controls.Add(this.lblStarterAddress);
            headerPanel.Controls.Add(lblStarterAddressText);
            infoPanel.Controls.Add(this.lblStarterGroupText);
            infoPanel.Controls.Add(this.lblStarterGroup);
            
            infoPanel.Controls.Add(this.chkBxSixWire);
            this.Controls.Add(headerPanel);
            this.Controls.Add(infoPanel);

            tabControlParams = new TabControl();
            tabControlParams.Location = new Point(0, 55);
            tabControlParams.Multiline = true;
            tabControlParams.SelectedIndex = 0;
            // The tab control fills the rest of the panel. For example, a panel 500 high gives a
            // tab control 447 high starting at y 55.
            tabControlParams.Size = new Size(this.Width, this.Height - 53);
            this.Controls.Add(tabControlParams);

            sixWireActive = false;
        } // end initialisation
        #endregion

        #region public methods
        /// <summary>
        /// Order matters here. The guard is raised first, the tabs are built from the starter's
        /// primary set with its stored six-wire flag, and then the checkbox is set to match. Only
        /// then is the guard lowered, so later clicks are handled.
        /// </summary>
        public void SetStarter(StarterRecord Starter, string StarterGroupName)
        {
            ignore6WireChange = true;
            starterRecord = Starter;
            GroupName = StarterGroupName;
            StarterName = Starter.StarterName;
            // set up the labels
            lblStarterName.Text = Starter.StarterName;
            lblStarterAddress.Text = Starter.StarterAddress.ToString();
            lblStarterGroup.Text = GroupName;

            // load up the param groups
            this.LoadParameterGroups(Starter.GetPrimaryParamSet(), Starter.SixWireEnabled);
            WMDatabase.ProductRecord[] prodRecs = DatabaseManager.ProductRecords;

            // here we are looking through our database records 
            // this is to determine if we have a six wire starter selected
            for (int i = 0; i < prodRecs.Length; i++)
            {
                // Every product record whose code equals the starter's product type is checked. A
                // six-wire product enables the checkbox and mirrors SixWireEnabled; any other
                // product disables it. If no record matches, the checkbox keeps the Enabled state
                // left by the previous starter.
                if (prodRecs[i].ProductCode == Starter.ProductTypeCode)
                {
                    if (prodRecs[i].SixWire)
                    {
                        this.chkBxSixWire.Enabled = true;
                        if (Starter.SixWireEnabled)
                        {
                            chkBxSixWire.Checked = true;
                        }
                        else
                        {
                            chkBxSixWire.Checked = false;
                        }

                    }
                    else
                    {
                        this.chkBxSixWire.Enabled = false;
                    }
                }
            }

            ignore6WireChange = false;
        }

        /// <summary>
        /// Rebuilds the tabs from the set and flag last passed to LoadParameterGroups. Before the
        /// first SetStarter, activeParamSet is still null and nothing happens.
        /// </summary>
        public void ReloadParameters()
        {
            WMDatabase.ParameterSet primarySet = this.activeParamSet;
            if (primarySet != null)
            {
                LoadParameterGroups(primarySet,sixWireActive);
            }
        }

        /// <summary>
        /// Returns true only if every ParameterTab in the tab control reports its parameters valid.
        /// </summary>
        public Boolean ValidateParameters()
        {
            Boolean validParams = true;
            // get each tab to validate its parameters - and the results together
            foreach (TabPage tp in this.tabControlParams.TabPages)
            {
                try
                {
                    // The tab is called first and the result combined afterwards, so each tab is
                    // still validated after an earlier one fails. Writing validParams first would
                    // let short-circuit evaluation skip the remaining tabs.
                    validParams = ((ParameterTab)tp).VaildateParameters() && validParams;
                }
                catch (Exception)
				{
                    // not a parameter tab - move on
				}
            } // end foreach
            return (validParams);
        }

        /// <summary>
        /// Re-reads the localised captions and moves controls so that captions of a different
        /// length still line up.
        /// </summary>
        public void LoadText()
        {
            lblStarterAddressText.Text = DatabaseManager.GetString("param_panel_network_address");
            // Right-aligns the caption against the address value. For example, an address label at
            // X 586 and a caption 116 wide put the caption at X 470.
            Point pnt = new Point((int)lblStarterAddress.Location.X - lblStarterAddressText.Width, lblStarterAddressText.Location.Y);

            // right align against the address
            lblStarterAddressText.Location = pnt;
            chkBxSixWire.Text = DatabaseManager.GetString("global_inside_delta_con");
            // Keeps the checkbox's right edge 10 pixels inside the info strip. For example, a
            // strip 700 wide and a checkbox 150 wide give X 540.
            double rightAlign = -10 - chkBxSixWire.Width;
            
            pnt = new Point(infoPanel.Width + (int)rightAlign, chkBxSixWire.Location.Y);
            chkBxSixWire.Location = pnt;
            
            lblStarterGroupText.Text = DatabaseManager.GetString("param_panel_starter_grp");
            // Places the group value right after its caption. For example, a caption at X 4 that
            // is 96 wide puts the value at X 100.
            pnt = new Point(lblStarterGroupText.Width + (int)lblStarterGroupText.Location.X, lblStarterGroup.Location.Y);
            lblStarterGroup.Location = pnt;
        }
        #endregion

        /// <summary>
        /// Acts only on changes made after SetStarter has finished. Both branches write the new
        /// flag to the starter, re-read its primary set, rebuild the tabs and notify the owner with
        /// the starter.
        /// </summary>
        private void OnChkBxSixWireCheckChange(System.Object sender, System.EventArgs args)
        {
            if (!ignore6WireChange)
            {
                if (this.chkBxSixWire.Checked == true)
                {
                    starterRecord.SixWireEnabled = true;
                    sixWireActive = true;
                    // The set is taken from the starter after SixWireEnabled has been written,
                    // instead of reusing activeParamSet. The rebuilt tabs therefore show the
                    // starter as it is after the change.
                    activeParamSet = starterRecord.GetPrimaryParamSet();
                    ReloadParameters();

                    if (sixWireChangedDelegate != null)
                    {
                        sixWireChangedDelegate(starterRecord);
                    }
                }
                else
                {
                    starterRecord.SixWireEnabled = false;
                    sixWireActive = false;
                    activeParamSet = starterRecord.GetPrimaryParamSet();
                    ReloadParameters();

                    if (sixWireChangedDelegate != null)
                    {
                        sixWireChangedDelegate(starterRecord);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the whole header strip with a top-to-bottom gradient between the distributor's two
        /// upper header colours. The labels on it have transparent backgrounds, so the gradient
        /// shows through.
        /// </summary>
        private void headerPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;

            // This is the area we are drawing on
            Rectangle drawingSpaceRect = new Rectangle(0, 0, headerPanel.Width, headerPanel.Height);

            // paint the distributor's upper header gradient onto the above space in the y direction
            System.Drawing.Drawing2D.LinearGradientBrush headerBrush = new System.Drawing.Drawing2D.LinearGradientBrush(drawingSpaceRect, distributor.UpperHeaderTopColour, distributor.UpperHeaderBottomColour, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            graphics.FillRectangle(headerBrush, drawingSpaceRect);
        }
        /// <summary>
        /// Does the same as the header painter for the info strip, using the distributor's lower
        /// header colours behind the group labels and checkbox.
        /// </summary>
        private void infoPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;

            // This is the area we are drawing on
            Rectangle drawingSpaceRect = new Rectangle(0, 0, infoPanel.Width, infoPanel.Height);

            // paint the distributor's lower header gradient onto the above space in the y direction
            System.Drawing.Drawing2D.LinearGradientBrush headerBrush = new System.Drawing.Drawing2D.LinearGradientBrush(drawingSpaceRect, distributor.LowerHeaderTopColour, distributor.LowerHeaderBottomColour, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            graphics.FillRectangle(headerBrush, drawingSpaceRect);
        }

        // load the param groups - replaces the tab pages with new ones containing the new param groups
        private void LoadParameterGroups(WMDatabase.ParameterSet paramSet, Boolean sixWireFlag)
        {
            // Recorded before any tab is built, so ReloadParameters and each new ParameterTab work
            // from the same six-wire flag.
            sixWireActive = sixWireFlag;
            activeParamSet = paramSet;
            WMDatabase.ParamGroupRecord[] paramGroupRecords = paramSet.ParameterGroups;
            // Hidden before the old groups go, so that a focused grid on them takes the focus out
            // of the tab control instead of onto a tab control with no pages.
            tabControlParams.Hide();
            // remove the old groups
            tabControlParams.TabPages.Clear();
            // Each tab page gets the tab control's width less 10 and a fixed height of 352,
            // whatever the panel's height.
            Size size = tabControlParams.Size;
            size.Width = size.Width - 10;
            size.Height = 352;
            // Layout is suspended for the panel and the tab control while the pages are rebuilt.
            // Both are resumed after the try/catch, so they are resumed even when a group throws.
            this.SuspendLayout();
            tabControlParams.SuspendLayout();

            // keep the group details for the error message if something goes wrong
            String StgGroupNameTrans = null;
            String StgGroupName = null;
            String StgGroupNumber = null;
            
            // Any exception stops the loop. Tabs added before it stay in place, and the message
            // reports the details recorded for the last group reached.
            try
            {
            // for each group record 
            foreach (WMDatabase.ParamGroupRecord pgRcrd in paramGroupRecords)
            {
                // we always have a group number
                    StgGroupNumber = pgRcrd.GroupNumber;
                    if (pgRcrd.GroupName != null) StgGroupName = pgRcrd.GroupName;

                    // if not null and count > 0, get the first translation and initialise the index to zero
                    // if there are no translations, report that back to the user
                    if (pgRcrd.GroupNameTranslations != null && pgRcrd.GroupNameTranslations.Count != 0)
                    {
                        // The first translation is both the default choice (index 0) and the
                        // English name shown if an exception follows.
                        StgGroupNameTrans = pgRcrd.GroupNameTranslations[0];
                        int transIndex = 0;

                        //this bool decides if we have a translation for the
                        // culture we are looking for
                        bool foundSpecificCulture = false;

                        // For each culture we have an index location
                        foreach (System.Globalization.CultureInfo Cult in paramSet.LanguageCultures)
                        {

                            // Looks for an exact match on the thread's current UI culture. The
                            // loop does not break, so if several entries match, the last index
                            // wins.
                            if (Cult == System.Threading.Thread.CurrentThread.CurrentUICulture)
                            {
                                transIndex = paramSet.LanguageCultures.IndexOf(Cult);
                                foundSpecificCulture = true;
                            }
                        }

                        // We couldnt find an exact culture match so lets strip back 
                        // the culture to lang code (MS Naming) again and check that.
                        if (!foundSpecificCulture)
                        {
                            foreach (System.Globalization.CultureInfo Cult in paramSet.LanguageCultures)
                            {

                                // The fallback compares only the two-letter language code, so a UI
                                // culture of fr-CA matches a listed fr-FR. The last match wins;
                                // with no match, transIndex stays 0 and the first translation is
                                // used.
                                if (Cult.TwoLetterISOLanguageName == System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                                {
                                    transIndex = paramSet.LanguageCultures.IndexOf(Cult);
                                }
                            }
                        }
                        

                        
                        // Each tab is given its group record, the page size, the chosen
                        // translation index and the current six-wire flag.
                        ParameterTab subPanel = new ParameterTab(pgRcrd, size, transIndex, sixWireActive);

                        // Edits made inside the tab come back to this panel through
                        // OnGroupChanged.
                        subPanel.groupChangedDelegate += new ParameterTab.GroupChangedDelegate(this.OnGroupChanged);

                        tabControlParams.TabPages.Add(subPanel);
                        // Skips the error report below. That report is reached only by a group
                        // without translations, and such a group gets no tab.
                        continue;
                    }
                // there are no group name translations
                if (StgGroupName != null)
                {
                    // The reported name falls back from the internal group name to the group
                    // number, then to fixed text.
                    WinMasterMessage.ShowError("No group name translations available for " + StgGroupName);
                }
                else
                {
                    // no group name - output using only the group number
                        if (StgGroupNumber != null)
                        {
                            WinMasterMessage.ShowError("No group name translations available for " + StgGroupNumber);
                        }
                        else
                        {
                            WinMasterMessage.ShowError("No group name translations available for unknown group");
                        }
                }
            } // end foreach group record
            }
            catch (Exception ex)
            {
                // Null details are replaced with "unknown" so the message always carries all three
                // fields.
                if (StgGroupName == null) StgGroupName = "unknown";
                if (StgGroupNameTrans == null) StgGroupNameTrans = "unknown";
                if (StgGroupNumber == null) StgGroupNumber = "unknown";
                // Show us the crashing info
                WinMasterMessage.ShowError("Param group exception - " + ex.Message +
                    "\r\nInternal group name - " + StgGroupName + "\r\nEnglish group name - " + StgGroupNameTrans + "\r\nGroup number - " + StgGroupNumber );
            }

            
            // Runs whether or not the loop threw, so the tab control is shown again after being
            // hidden above.
            tabControlParams.ResumeLayout();
            this.ResumeLayout();
            tabControlParams.Show();
        }

        /// <summary>
        /// Copies the starter's current primary set and replaces the group with the edited group's
        /// name by a new record built from it. The result is stored on the starter and then passed
        /// to updatePrimaryParamSet.
        /// </summary>
        private void OnGroupChanged(WMDatabase.ParamGroupRecord ParamGroup)
        {
            // make a new param set
            WMDatabase.ParameterSet primarySet = new WMDatabase.ParameterSet(starterRecord.GetPrimaryParamSet());

            // update the param group
            int changedIndex = 0;
            // Every group is compared. If several share the name, all are replaced and
            // changedIndex is the last one; if none match, nothing is replaced and changedIndex
            // stays 0.
            for (int p = 0; p < primarySet.ParameterGroups.Length; p++)
            {
                if (primarySet.ParameterGroups[p].GroupName == ParamGroup.GroupName)
                {
                    primarySet.ParameterGroups[p] = null;
                    primarySet.ParameterGroups[p] = new WMDatabase.ParamGroupRecord(ParamGroup);

                    changedIndex = p;
                }
            }
            
            // back to the main form to store it - store this into the starter panel & database
            this.starterRecord.UpdatePrimaryParamSet(primarySet);

            // update the DB
            if (this.updatePrimaryParamSet != null)
            {
                // Runs after the starter has been updated, so the starter already holds the new
                // set when the owner receives it.
                this.updatePrimaryParamSet(this.GroupName, this.StarterName, primarySet, changedIndex);
            }
        }

        // declaration of everything
        private Panel headerPanel;
        private Panel infoPanel;
        private System.Windows.Forms.Label lblStarterName;
        private System.Windows.Forms.Label lblStarterGroupText;
        private System.Windows.Forms.Label lblStarterGroup;
        private System.Windows.Forms.Label lblStarterAddressText;
        private System.Windows.Forms.Label lblStarterAddress;

        /// <summary>
        /// Heights of the two header strips. The tab control's y of 55 sits just below their
        /// combined 54.
        /// </summary>
        private static int HEADER_PANEL_HEIGHT = 30;
        private static int INFO_PANEL_HEIGHT = 24;

        /// <summary>
        /// Set by SetStarter. The checkbox handler and OnGroupChanged both use it, so neither may
        /// do its work before a starter is loaded.
        /// </summary>
        private StarterRecord starterRecord;
        private System.Windows.Forms.TabControl tabControlParams;
        private string GroupName;
        private string StarterName;
        private System.Windows.Forms.Label lblParamDescription;
        private WMDatabase.DistributorRecord distributor;
        /// <summary>
        /// The set last passed to LoadParameterGroups; ReloadParameters rebuilds from it.
        /// </summary>
        private WMDatabase.ParameterSet activeParamSet;
        private System.Boolean sixWireActive;
        private System.Windows.Forms.CheckBox chkBxSixWire;
        /// <summary>
        /// While true, checkbox events are ignored. It is true from construction and during
        /// SetStarter, and false once SetStarter finishes.
        /// </summary>
        private bool ignore6WireChange;
        /// <summary>
        /// Called with the starter after each handled checkbox change; a null value is skipped.
        /// </summary>
        private SixWireChangedDelegate sixWireChangedDelegate;	
    
    }


}
