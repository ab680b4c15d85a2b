/*
 * Maintains the main window's tree of starter groups and starters, the menu commands that act on
 * the selected node, and which of three panels (starter, parameters, default) fills the right side
 * of the starter splitter. Most handlers read the tree manager's selected group and starter names,
 * fetch the matching record from the database manager, and then update the database, the tree, the
 * panels and the comms controller from that record. Form fields such as StarterViewActive,
 * StarterOnlyView, lastSelectedAddress, splitterPos and FullModeSize carry choices between
 * handlers, which lets the compact starter-only mode and the full layout be swapped back and
 * forth. Net search callbacks save records directly but route tree changes through Invoke onto the
 * form's thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WMComms;
using WMDatabase;

namespace WinMaster
{
    public partial class MainForm : Form
    {
        #region Toolstrip events

        /// <summary>
        /// Creates a new group, adds it to the tree, and starts polling any comms-enabled starters
        /// the new record already holds.
        /// </summary>
        private void createNewGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Groups are capped at 30. With 30 groups already present, the message's [nn]
            // placeholder becomes "30" and nothing is created.
            if (databaseManager.StarterGroupNames.Length >= 30)
            {
                String message = DatabaseManager.GetString("mb_create_group_fail");
                message = message.Replace("[nn]", 30.ToString());
                WinMasterMessage.ShowWarning(message);
            }
            else
            {
                // A null record means the database manager did not create a group, so the tree and
                // menus are left untouched.
                StarterGroupRecord groupRecord = databaseManager.CreateStarterGroupRecord();

                if (groupRecord != null)
                {
                    EnableGroupMenuItems();

                    treeViewManager.AddGroupNode(groupRecord.GroupName, true);
                    // The enable-group item is switched off here, so a freshly created group is
                    // not offered for enabling.
                    this.enableGroupMainMenuItem.Enabled = false;

                    if (groupRecord.Starters != null)
                    {
                        foreach (StarterRecord sr in groupRecord.Starters)
                        {
                            if (sr.CommsEnabled == true)
                            {
                                // Comms-enabled starters enter the tree as Offline. Their node
                                // state is left for the polling started below to change.
                                treeViewManager.AddStarterNode(sr.StarterName, groupRecord.GroupName, StarterNodeState.Offline);
                                // The poll descriptor bundles address, product code, model index,
                                // primary parameter set, revision override and six-wire flag. The
                                // same bundle is built in every place in this file that starts a
                                // poll.
                                WMComms.NetStarterInfo nsi = new WMComms.NetStarterInfo(sr.StarterAddress, sr.ProductTypeCode, databaseManager.GetModelIndex(sr.StarterAddress),
                                    sr.GetPrimaryParamSet(), sr.OverrideDetectedParamRev, sr.SixWireEnabled);
                                commsController.PollStarter(nsi);
                            }
                            else
                            {
                                // Starters with comms switched off are shown as CommsDisabled and
                                // are never handed to the comms controller.
                                treeViewManager.AddStarterNode(sr.StarterName, groupRecord.GroupName, StarterNodeState.CommsDisabled);
                            }
                        }
                    }
                }
            }
        }
                
        /// <summary>
        /// Sets up the context menu and the enabled state of menu items for whatever node lies
        /// under the mouse. This runs before the menu opens, so the menu matches the node that was
        /// clicked.
        /// </summary>
        private void treeViewStarters_MouseDown(object sender, MouseEventArgs e)
        {     
            if (e.Button == MouseButtons.Right)
            {
                // A right click normally does not change the tree's selection. Selecting the node
                // under the cursor makes the selected-name properties used by the menu handlers
                // point at the clicked node.
                treeViewStarters.SelectedNode = treeViewStarters.GetNodeAt(e.Location);
                treeViewStarters.Focus();
            }

            // The hit test is done again for every button, so a left click also refreshes the menu
            // state.
            TreeNode selectedNode = treeViewStarters.GetNodeAt(e.X, e.Y);

            if (selectedNode != null)
            {
                if (selectedNode.Parent == null) // we have a group node
                {
                    this.EnableGroupMenuItems();
                    this.DisableStarterMenuItems();

                    // With no groups in the database, no context menu is attached, even over a
                    // group node.
                    if (databaseManager.StarterGroupNames.Length == 0)
                    {
                        this.treeViewStarters.ContextMenuStrip = null;
                    }
                    else
                    {
                        this.treeViewStarters.ContextMenuStrip = contextMenuStripGroups;

                        string groupName = selectedNode.Text;

                        StarterGroupRecord gr = databaseManager.GetStarterGroupRecord(groupName);

                        // The context and main-menu enable/disable pairs are kept mirror images.
                        // Only the action that changes the group's current state is offered.
                        if (gr.GroupEnabled == true)
                        {
                            this.enableGroupContextMenuItem.Enabled = false;
                            this.enableGroupMainMenuItem.Enabled = false;
                            this.disableGroupContextMenuItem.Enabled = true;
                            this.disableGroupMainMenuItem.Enabled = true;
                        }
                        else
                        {
                            this.enableGroupContextMenuItem.Enabled = true;
                            this.enableGroupMainMenuItem.Enabled = true;
                            this.disableGroupContextMenuItem.Enabled = false;
                            this.disableGroupMainMenuItem.Enabled = false;
                        }
                    }                    
                 }
                else
                {
                    // Level 0 is a starter node, as in the after-select handler, which reads
                    // e.Node.Parent for this level. Other non-root levels leave the context menu
                    // unchanged.
                    if (treeViewManager.SelectedLevel == 0) // Starter but not group selected
                    {
                        string starterName = treeViewManager.SelectedStarterName;
                        string groupName = treeViewManager.SelectedGroupName;
                        StarterRecord sr = databaseManager.GetStarterRecord(starterName, groupName);
                        treeViewStarters.ContextMenuStrip = contextMenuStripStarters;
                        EnableStarterMenuItems(sr);
                    }
                }
            }
            else
            {
                // Clicking empty space removes the context menu, so right-clicking blank tree area
                // shows nothing.
                this.treeViewStarters.ContextMenuStrip = null;
            }            
        }

        /// <summary>
        /// Switches the right pane to the parameter panel for the selected starter.
        /// </summary>
        private void parametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeViewManager.SelectedLevel == 0) // we have a starter node
            {                                
                string starterName = treeViewManager.SelectedStarterName;
                string groupName = treeViewManager.SelectedGroupName;
                StarterRecord sr = databaseManager.GetStarterRecord(starterName, groupName);
                parameterPanel.SetStarter(sr, groupName);

                this.SelectParametersPanel();
            }

            // The active comms starter is cleared and StarterViewActive reset even when no starter
            // is selected. Later tree selections then open the parameter panel instead of the
            // starter panel.
            commsController.ClearActiveStarter();
            StarterViewActive = false; // Parameters panel now visible
        }

        /// <summary>
        /// Shows the starter panel for the selected starter. StarterViewActive is set either way,
        /// so the next starter selection in the tree opens the starter panel.
        /// </summary>
        private void starterPanelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeViewManager.SelectedLevel == 0) // we have a starter node
            {
                OnStarterPanelSelect();
                this.SelectStarterPanel();                
            }

            StarterViewActive = true;
        }

        /// <summary>
        /// Loads the selected starter into the starter panel. It also makes that starter the comms
        /// controller's active starter, but only if its comms are enabled.
        /// </summary>
        private void OnStarterPanelSelect()
        {
            String starterName = treeViewManager.SelectedStarterName;
            String groupName = treeViewManager.SelectedGroupName;
            StarterRecord sr = databaseManager.GetStarterRecord(starterName, groupName);

            // A null record, for example when no starter is selected, leaves both the panel and
            // the active starter unchanged.
            if (sr != null)
            {
                if (sr.CommsEnabled == true)
                {
                    commsController.SetActiveStarter(sr.StarterAddress);
                }
              
                starterPanel.SetStarter(sr, groupName);
            }
        }
        
        #endregion Toolstrip events

        #region Treeview Events

        /// <summary>
        /// Central handler for a tree selection. It refreshes the info panel and the menu items,
        /// keeps the comms controller's active starter in step with the panel, and chooses which
        /// right-hand panel to show. Each branch also sets the group-command and online-only menu
        /// items.
        /// </summary>
        private void treeViewStarters_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeViewManager.SelectedLevel == 0) // we have a starter node
            {
                // Retrieve starter information                
                String starterName = e.Node.Text;
                // A starter node's parent is its group node, so the parent's text is the group
                // name used to look up both records.
                String groupName = e.Node.Parent.Text;
                StarterGroupRecord gr = databaseManager.GetStarterGroupRecord(groupName);
                StarterRecord sr = databaseManager.GetStarterRecord(starterName, groupName);

                // Update starter information panel               
                starterInfoPanel.SetStarterInfo(databaseManager.GetProductImage(sr.ProductTypeCode), sr);

                this.EnableStarterMenuItems(sr);
                                               
                // Group-command items can only be enabled while the form is not in the Offline
                // operating state. In that state they are forced off.
                if (this.OperatingState != OperatingStates.Offline)
                {
                    this.TryEnableGroupCommandMenuItems();                  
                }
                else
                {
                    sendGroupCommandMainMenuItem.Enabled = false;
                    sendGroupCommandToolStripMenuItem.Enabled = false;
                }

                // Inside a disabled group, a starter cannot be enabled on its own, and its
                // online-only items are turned off.
                if (gr.GroupEnabled == true)
                {                   
                    if (sr.CommsEnabled == true)
                    {
                        enableStarterMenuItem.Enabled = false;
                        enableStarterMainMenuItem.Enabled = false;

                        disableStarterMenuItem.Enabled = true;
                        disableStarterMainMenuItem.Enabled = true;
                        
                        UpdatePanelProtocol();
                        EnableStarterOnlineMenuItems(sr);                       
                    }
                    else // starter is disabled
                    {
                        enableStarterMenuItem.Enabled = true;
                        enableStarterMainMenuItem.Enabled = true;

                        disableStarterMainMenuItem.Enabled = false;
                        disableStarterMenuItem.Enabled = false;
                        
                        starterPanel.Protocol = ""; // this forces a blank "Protocol:" label for disabled starters.
                        DisableStarterOnlineMenuItems(sr, false);
                    }
                }
                else
                {
                    enableStarterMenuItem.Enabled = false;
                    enableStarterMainMenuItem.Enabled = false;
                    DisableStarterOnlineMenuItems(sr, false);                                      
                }

                // Outside Offline state, the active starter follows the selection. Clearing or
                // setting it is skipped when the same address is reselected. Setting it also
                // requires the starter panel to be the visible view.
                if (this.OperatingState != OperatingStates.Offline) // Manages which starter is currently displayed on the comms simulator watchpanel.           
                {
                    if (sr.CommsEnabled == false)
                    {
                        if (lastSelectedAddress != sr.StarterAddress) // check required to prevent clearing comms simulator watch panel if same starter is reselected.
                        {
                            commsController.ClearActiveStarter();                            
                        }
                    }
                    else // commsEnabled on selected starter is true.
                    {
                        if (lastSelectedAddress != sr.StarterAddress)// check required to prevent clearing comms simulator watch panel if same starter is reselected.
                        {
                            if (this.StarterViewActive == true || this.StarterOnlyView == true)
                            {
                                commsController.SetActiveStarter(sr.StarterAddress);                                                            
                            }
                        }
                    }
                }

                // The address is recorded after the comparisons above, so the next selection is
                // compared with this one.
                lastSelectedAddress = sr.StarterAddress;

                // StarterViewActive decides which panel a starter selection opens. It is set by
                // the starter-panel and parameters menu handlers.
                if (this.StarterViewActive == true)
                {
                    starterPanel.SetStarter(sr, groupName);

                    // A starter whose comms are disabled, or which the controller does not report
                    // as online, is shown in the Disabled state with its online-only items off.
                    if (sr.CommsEnabled == false || commsController.IsStarterOnline(sr.StarterAddress) == false)
                    {
                        starterPanel.SetStarterState(StarterStatus.Disabled);
                        DisableStarterOnlineMenuItems(sr, false);
                    }

                    SelectStarterPanel();
                }
                else // Parameter panel is active.
                {
                    // The null check on commsController appears only in this branch. Earlier lines
                    // in this method call it without one.
                    if (commsController != null && commsController.IsStarterOnline(sr.StarterAddress) == false)
                    {
                        DisableStarterOnlineMenuItems(sr, false);                        
                    }
                    
                    // Starters without parameter support cannot show the parameter panel, so the
                    // default panel is shown even though the parameters view is active.
                    if (sr.SupportsParameters == true)
                    {
                        parameterPanel.SetStarter(sr, groupName);
                        SelectParametersPanel();
                    }
                    else
                    {
                        SelectDefaultPanel();
                    }
                }               
            }
            else if (treeViewManager.SelectedLevel == 1) // Must have selected a group node
            {
                // Update toolbar, status bar and panels for groups only.
                DisableStarterMenuItems();

                // Group branch: the starter info is cleared. Group-command items are offered only
                // when the group holds at least one starter and the form is not Offline.
                String groupName = e.Node.Text;

                starterInfoPanel.ClearPanel();
                StarterGroupRecord gr = databaseManager.GetStarterGroupRecord(groupName);

                if (gr.Starters != null)
                {
                    if(gr.Starters.Length > 0)
                    {
                        if (this.OperatingState != OperatingStates.Offline)
                        {
                            this.TryEnableGroupCommandMenuItems();                         
                        }   
                    }
                    else
                    {
                        sendGroupCommandMainMenuItem.Enabled = false;
                        sendGroupCommandToolStripMenuItem.Enabled = false;
                    }
                   
                }
                else
                {
                    sendGroupCommandMainMenuItem.Enabled = false;
                    sendGroupCommandToolStripMenuItem.Enabled = false;
                }

                DisableAllStarterMenuItems();
                SelectDefaultPanel();
            }

            // Runs for every selection, starter or group, so the graph follows the tree selection.
            this.SetGraphStarter();
        }

        #endregion Treeview events

        #region menu events

        private void eventlogToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            StatusLog.ShowLogWindow();
        }

        /// <summary>
        /// Saves an edited primary parameter set. When sync mode is on, it also uploads the one
        /// changed parameter to the starter. Parameters are matched by position between the old and
        /// new sets.
        /// </summary>
        private void OnSavePrimaryParamSet(String GroupName, String StarterName, WMDatabase.ParameterSet psToUpdate, int changedGroupIndex)
        {
            StarterRecord sRecord = databaseManager.GetStarterRecord(StarterName, GroupName);
            WMDatabase.ParameterSet oldParamSet = sRecord.GetPrimaryParamSet();
            WMDatabase.ParamGroupRecord prg = psToUpdate.ParameterGroups[changedGroupIndex];
            int arrayPos = 0;
            String paramName;
            String logMssg;

            // Picks the index of the changed parameter within the edited group. If several
            // settings differ, the last one wins. If none differ, arrayPos stays 0.
            for (int i = 0; i < prg.ParameterList.Length; i++)
            {
                if (prg.ParameterList[i].Setting != oldParamSet.ParameterGroups[changedGroupIndex].ParameterList[i].Setting)
                {
                    arrayPos = i;
                }
            }

            if (syncModeActive == true)
            {
                int convArrayPos = 0;

                // Converts the in-group index to a position in the flattened list of all
                // parameters by adding the lengths of the earlier groups. Example: groups of 5 and
                // 8 parameters and a change at index 3 of group 2 give 5 + 8 + 3 = 16.
                for (int i = 0; i < changedGroupIndex; i++)
                {
                    convArrayPos += oldParamSet.ParameterGroups[i].ParameterList.Length;
                }

                WMDatabase.ParameterRecord param = prg.ParameterList[arrayPos];
                int index = param.Setting;
                paramName = param.Name;
                logMssg = DatabaseManager.GetString("log_single_param_upload");
                logMssg = logMssg.Replace("[nn]", paramName);
                logMssg = logMssg.Replace("[aa]", sRecord.StarterAddress.ToString());
                StatusLog.LogStatus(logMssg);
                // The value uploaded is the parameter's Setting, passed as the index argument
                // together with the flattened position.
                commsController.UploadParameter(convArrayPos + arrayPos, index, paramName, sRecord.StarterAddress);
            }

            // The database is updated whether or not an upload was sent.
            databaseManager.UpdatePrimaryParamSet(GroupName, StarterName, psToUpdate);
        }

        /// <summary>
        /// Puts the parameter panel in the right pane, but only while a starter node is selected.
        /// Each of the three Select methods relies on the pane holding at most one of the three
        /// panels, so at most one is removed.
        /// </summary>
        private void SelectParametersPanel()
        {
            if (treeViewManager.SelectedLevel == 0)
            {
                if (splitContainerStarters.Panel2.Controls.Contains(starterPanel) == true)
                {
                    splitContainerStarters.Panel2.Controls.Remove(starterPanel);
                }
                else if (splitContainerStarters.Panel2.Controls.Contains(defaultPanel) == true)
                {
                    splitContainerStarters.Panel2.Controls.Remove(defaultPanel);
                }

                if (splitContainerStarters.Panel2.Controls.Contains(parameterPanel) == false)
                {
                    splitContainerStarters.Panel2.Controls.Add(parameterPanel);
                }
            }
        }

        /// <summary>
        /// Same swap as SelectParametersPanel, with the starter panel as the target. A group
        /// selection leaves the pane unchanged.
        /// </summary>
        private void SelectStarterPanel()
        {
            if (treeViewManager.SelectedLevel == 0)
            {
                if (splitContainerStarters.Panel2.Controls.Contains(parameterPanel) == true)
                {
                    splitContainerStarters.Panel2.Controls.Remove(parameterPanel);
                }
                else if (splitContainerStarters.Panel2.Controls.Contains(defaultPanel) == true)
                {
                    splitContainerStarters.Panel2.Controls.Remove(defaultPanel);
                }

                if (splitContainerStarters.Panel2.Controls.Contains(starterPanel) == false)
                {
                    splitContainerStarters.Panel2.Controls.Add(starterPanel);
                }
            }
        }

        /// <summary>
        /// Unlike the other two, this swap has no selection check. Group selections and starters
        /// without parameter support can always fall back to the default panel.
        /// </summary>
        private void SelectDefaultPanel()
        {
            if (splitContainerStarters.Panel2.Controls.Contains(parameterPanel) == true)
            {
                splitContainerStarters.Panel2.Controls.Remove(parameterPanel);
            }
            else if (splitContainerStarters.Panel2.Controls.Contains(starterPanel) == true)
            {
                splitContainerStarters.Panel2.Controls.Remove(starterPanel);
            }

            if (splitContainerStarters.Panel2.Controls.Contains(defaultPanel) == false)
            {
                splitContainerStarters.Panel2.Controls.Add(defaultPanel);
            }
        }

        /// <summary>
        /// Deletes the selected starter after a yes/no confirmation, with its names placed into the
        /// [ss] and [gg] placeholders.
        /// </summary>
        private void deleteStarterMenuItem_Click(object sender, EventArgs e)
        {
            String starterName = treeViewManager.SelectedStarterName;
            String groupName = treeViewManager.SelectedGroupName;

            String message = DatabaseManager.GetString("mb_delete_starter_confirm");
            message = message.Replace("[ss]", starterName);
            message = message.Replace("[gg]", groupName);

            if (WinMasterMessage.ShowWarningYesNo(message) == DialogResult.Yes)
            {
                StarterRecord sRecord = databaseManager.GetStarterRecord(starterName, groupName);

                // The starter is removed from the comms controller before the database delete, so
                // polling of its address stops even if the delete then fails.
                if (sRecord.CommsEnabled == true)
                {
                    commsController.RemoveNetStarter(sRecord.StarterAddress);
                }

                // The tree node is removed only when the database reports a successful delete,
                // which keeps the tree in step with the stored records.
                if (databaseManager.DeleteStarterRecord(groupName, starterName))
                {
                    treeViewManager.DeleteStarterNode(groupName, starterName);
                }
            }
        }

        /// <summary>
        /// Deletes the selected group after confirmation. It first detaches every comms-enabled
        /// starter in the group from the comms controller.
        /// </summary>
        private void deleteGroupMenuItem_Click(object sender, EventArgs e)
        {
            String groupName = treeViewManager.SelectedGroupName;
            String message = DatabaseManager.GetString("mb_delete_group_confirm");
            message = message.Replace("[gg]", groupName);
          
            if (WinMasterMessage.ShowWarningYesNo(message) == DialogResult.Yes)
            {
                StarterRecord[] starters = databaseManager.GetStarterGroupRecord(groupName).Starters;

                for (int i = 0; i < starters.Length; i++)
                {
                    StarterRecord sRecord = starters[i];

                    if (sRecord.CommsEnabled == true)
                    {
                        commsController.RemoveNetStarter(sRecord.StarterAddress);
                    }
                }

                // The tree node is removed only on a successful database delete. The group name is
                // read again from the selection, which is still the same node.
                if (databaseManager.DeleteGroupRecord(groupName))
                {
                    treeViewManager.DeleteGroupNode(treeViewManager.SelectedGroupName);
                }                                               

                // Once the last group is gone, the group and starter-creation main-menu items are
                // disabled, since none of them have a group to act on.
                if (databaseManager.StarterGroupNames.Length == 0)
                {
                    createGroupStarterMainMenuItem.Enabled = false;
                    enableGroupMainMenuItem.Enabled = false;
                    disableGroupMainMenuItem.Enabled = false;

                    renameStarterGroupToolStripMenuItem.Enabled = false;
                    exportGroupMainMenuItem.Enabled = false;
                    deleteGroupMainMenuItem.Enabled = false;
                }               
            }
        }
                     
        /// <summary>
        /// Lets the user build a parameter set for the selected group. It is then saved either to
        /// every matching starter or to the starters picked in the dialog.
        /// </summary>
        private void createGroupParamSetMenuItem_Click(object sender, EventArgs e)
        {
            String groupName = treeViewManager.SelectedGroupName; // get the currently selected group
            StarterGroupRecord sgr = databaseManager.GetStarterGroupRecord(groupName); // get the starter group record       
            CreateParamSetDialog createParam = new CreateParamSetDialog(DatabaseManager.ProductRecords, sgr);// Create an instance of the create param set dialog class and pass it the group record
            
            if (createParam.ShowDialog() == DialogResult.OK)
            {       
                // With AddToAllStarters, only starters whose product code and parameter-set
                // version both equal the new set's receive it.
                if (createParam.AddToAllStarters == true)
                {
                    StarterRecord[] starters = sgr.Starters;

                    foreach (StarterRecord sr in starters)
                    {
                        if (sr.ProductTypeCode == createParam.ParameterSetResult.ProductTypeCode && sr.StarterParamSetVer == createParam.ParameterSetResult.VersionNumberStr)
                        {
                            // A separate ParameterSet object is built for each starter, so no two
                            // starters are given the same instance.
                            WMDatabase.ParameterSet ps = new WMDatabase.ParameterSet(createParam.ParameterSetResult);
                            databaseManager.SaveParameterSet(groupName, sr.StarterName, ps);                                                                                                          
                        }
                    }
                }
                else
                {
                    // Otherwise the set goes to each starter name the dialog returns, with no
                    // product or version check here.
                    String[] selectedStarters = createParam.SelectedStarters;

                     foreach (String starterName in selectedStarters)
                     {
                         WMDatabase.ParameterSet ps = new WMDatabase.ParameterSet(createParam.ParameterSetResult);
                         databaseManager.SaveParameterSet(groupName, starterName, ps);
                     }               
                }
            }
        }

        /// <summary>
        /// Opens the parameter-set editor for the selected starter, then saves any edited
        /// collection.
        /// </summary>
        private void starterParamSetsMenuItem_Click(object sender, EventArgs e)
        {
            string groupName = treeViewManager.SelectedGroupName;
            string starterName = treeViewManager.SelectedStarterName;
            StarterRecord sr = databaseManager.GetStarterRecord(starterName, groupName);                            

            if (sr.SupportsParameters == true)
            {
                WMDatabase.ProductRecord product = null;
                WMDatabase.ProductRecord[] proRecords = DatabaseManager.ProductRecords;

                // The product whose code matches the starter's is chosen. If none match, product
                // stays null when it is passed to the editor.
                foreach (WMDatabase.ProductRecord pr in proRecords)
                {
                    if (sr.ProductTypeCode == pr.ProductCode)
                    {
                        product = pr;
                    }
                }

                System.Collections.ArrayList paramSetCollection = paramSetManager.EditStarterParamSets(sr, product, groupName);

                // A null collection from the editor leaves the stored sets untouched.
                if (paramSetCollection != null)
                {
                    databaseManager.UpdateParamSetCollection(groupName, starterName, paramSetCollection);
                }

                // When the primary set changed, the record is re-read so the parameter panel shows
                // the saved values.
                if (paramSetManager.PrimaryParamSetUpdated)
                {
                    sr = databaseManager.GetStarterRecord(starterName, groupName);
                    parameterPanel.SetStarter(sr, groupName);
                }
            }
            else
            {
                WinMasterMessage.ShowInfo("The selected starter does not support parameter sets.");
            }
        }

        /// <summary>
        /// Switches to a compact, borderless window that holds only the starter panel. The
        /// full-mode size and splitter position are stored first so SwitchToFullMode can restore
        /// them.
        /// </summary>
        private void StarterOnlyModeMenuItem_Click(object sender, EventArgs e)
        {
            OnStarterPanelSelect();
            FullModeSize = this.Size;
            // The form stays hidden while controls are hidden and resized, and is shown again once
            // the new layout is in place.
            this.Hide();
            toolStripMain.Hide();
            menuStripMain.Hide();

            splitterPos = splitContainerStarters.SplitterDistance;

            splitContainerMain.Hide();
            
            this.FormBorderStyle = FormBorderStyle.None;           
            this.Width = starterPanel.Width;
            this.Height = starterPanel.Height;
                        
            // Adding the panel to the form's own controls moves it out of the splitter pane,
            // because a WinForms control has only one parent.
            this.Controls.Add(starterPanel);
            this.Show();
           
            StarterOnlyView = true;

            // In compact mode the panel carries its own context menu, the only menu access once
            // the menu strip is hidden.
            starterPanel.ContextMenuStrip = contextMenuStripPanel;
            starterPanel.PanelMenuLabelVisible = true;
        }

        private void switchToFullModeMenuItem_Click(object sender, EventArgs e)
        {
            SwitchToFullMode();
        }

        /// <summary>
        /// Reverses StarterOnlyModeMenuItem_Click using the stored splitterPos and FullModeSize.
        /// </summary>
        private void SwitchToFullMode()
        {
            this.Hide();

            toolStripMain.Show();
            menuStripMain.Show();
            
            this.Controls.Remove(starterPanel);
            splitContainerStarters.SplitterDistance = splitterPos;

            // The starter panel goes back into the pane only if it was the active view. Otherwise
            // the pane keeps whichever panel it already held.
            if (StarterViewActive == true)
            {
                splitContainerStarters.Panel2.Controls.Add(starterPanel);
            }

            splitContainerMain.Show();
                                  
            this.FormBorderStyle = FormBorderStyle.FixedSingle;

            this.Size = FullModeSize;
            this.Show();

            StarterOnlyView = false;
            starterPanel.ContextMenuStrip = null;
            // The splitter distance is applied again after the form is resized and shown. The
            // resize can move the splitter away from the value set before.
            splitContainerStarters.SplitterDistance = splitterPos;
            starterPanel.PanelMenuLabelVisible = false;
        }

        private void closeWinMasterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void minimiseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Drag-to-move is armed only in starter-only view, where the borderless form has no title
        /// bar to drag.
        /// </summary>
        private void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            if (StarterOnlyView == true)
            {
                this.MouseIsDown = true;
                this.MouseDownPos = e.Location;
            }
            else
            {
                this.MouseIsDown = false;
            }
        }

        private void Panel_MouseUp(object sender, MouseEventArgs e)
        {
            this.MouseIsDown = false;
        }

        /// <summary>
        /// Moves the form by how far the mouse travelled from the press point. Example: pressed at
        /// (10,10) and now at (15,12), the form moves by (5,2). The panel moves with the form, so
        /// the cursor is back at (10,10) relative to the panel and the next move is measured from
        /// there.
        /// </summary>
        private void Panel_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseIsDown == true)
            {
                int diffX = e.Location.X - MouseDownPos.X;
                int diffY = e.Location.Y - MouseDownPos.Y;

                Point loc = this.Location;
                loc.X += diffX;
                loc.Y += diffY;
                this.Location = loc;
            }
        }
            
        /// <summary>
        /// Applies the settings dialog's changes to the selected starter. If anything changed, it
        /// writes the record back, refreshes the panels and tree, and restarts polling when
        /// address, model or parameters changed.
        /// </summary>
        private void starterSettingsMenuItem_Click(object sender, EventArgs e)
        {
            String groupName = treeViewManager.SelectedGroupName;
            String starterName = treeViewManager.SelectedStarterName;
            StarterRecord selectedStarter = databaseManager.GetStarterRecord(starterName, groupName);

            WMDatabase.ProductRecord product = null;
            foreach (WMDatabase.ProductRecord pr in DatabaseManager.ProductRecords)
            {
                if (pr.ProductCode == selectedStarter.ProductTypeCode)
                {
                    product = pr;
                }
            }

            // The active addresses go to the dialog. The clash check below still runs for the
            // address it returns.
            StarterSettingsDialog ssd = new StarterSettingsDialog(selectedStarter, product, databaseManager.GetActiveStarterAddresses());
            

            if (ssd.ShowDialog() == DialogResult.OK)
            {
                StarterRecord clashStarter = databaseManager.GetStarterRecordByAddress(ssd.Address);
                bool resetComms = false;
                bool resetModel = false;
                bool resetParams = false;
                bool resetSwitchMode = false;
                bool updateNetSearchCache = false;

                int oldAddress = selectedStarter.StarterAddress;

                // When the address changes and another comms-enabled starter already uses the new
                // address, that starter is disabled in its own group first.
                if (ssd.Address != selectedStarter.StarterAddress)
                {
                    if (clashStarter != null)
                    {
                        StarterGroupRecord grp = databaseManager.GetGroupRecordByAddress(clashStarter.StarterAddress);
                        if ((clashStarter.CommsEnabled == true) && (grp != null))
                        {
                            DisableStarter(clashStarter, grp.GroupName);
                        }
                    }
                    
                    resetComms = true; // Reconnect starter

                    selectedStarter.StarterAddress = ssd.Address;
                    updateNetSearchCache = true;
                }

                if (ssd.Model.ModelName != selectedStarter.Model.ModelName)
                {
                    selectedStarter.Model = ssd.Model;
                    resetModel = true; // require different params                   
                    updateNetSearchCache = true;
                }

                if (ssd.StarterName != selectedStarter.StarterName)
                {
                    selectedStarter.StarterName = ssd.StarterName;
                    updateNetSearchCache = true;
                }

                if (ssd.OverrideDetectedParametersRev != selectedStarter.OverrideDetectedParamRev)
                {
                    selectedStarter.OverrideDetectedParamRev = ssd.OverrideDetectedParametersRev;                    
                    updateNetSearchCache = true;
                }

                if (ssd.SixWireConnection != selectedStarter.SixWireEnabled)
                {
                    selectedStarter.SixWireEnabled = ssd.SixWireConnection;
                    updateNetSearchCache = true;
                    resetSwitchMode = true;
                }

                // A new parameter-set revision replaces all of the starter's sets with a single
                // "Default" primary set, built from the product's set with that revision. If
                // several match, the last one is used.
                if (selectedStarter.SupportsParameters == true && ssd.ParamSetRevision != selectedStarter.GetPrimaryParamSet().VersionNumberStr)
                {
                    resetParams = true;
                    selectedStarter.ParameterSets.Clear();
                    WMDatabase.ParameterSet ps = null;

                    foreach (WMDatabase.ParameterSet pSet in product.ParameterSets)
                    {
                        if (pSet.VersionNumberStr == ssd.ParamSetRevision)
                        {
                            ps = new WMDatabase.ParameterSet(pSet);
                        }
                    }                                      

                    // ps is a copy of the product's set, so these edits, including the FLC limits
                    // below, are made on the starter's set only.
                    ps.Name = "Default";
                    ps.PrimaryParamSet = true;
                    // Every FLC parameter in the new set takes its default, setting, limits,
                    // decimal places and multiplier from the starter's model. The set then suits
                    // the model's current range.
                    foreach (WMDatabase.ParamGroupRecord prg in ps.ParameterGroups)
                    {
                        if (prg.ContainsFLC == true)
                        {
                            foreach (int flcIndex in prg.FLCIndexList)
                            {
                                prg.ParameterList[flcIndex].Default = selectedStarter.Model.DefaultFLC;
                                prg.ParameterList[flcIndex].Setting = selectedStarter.Model.DefaultFLC;
                                prg.ParameterList[flcIndex].Maximum = selectedStarter.Model.MaxFLC;
                                prg.ParameterList[flcIndex].Minimum = selectedStarter.Model.MinFLC;
                                prg.ParameterList[flcIndex].DisplayDP = selectedStarter.Model.DecimalPlaces;
                                prg.ParameterList[flcIndex].Multiplier = selectedStarter.Model.Multiplier;
                            }
                        }
                    }

                    selectedStarter.AddParameterSet(ps);
                    selectedStarter.StarterParamSetVer = ssd.ParamSetRevision;
                } 
                else if (updateNetSearchCache == false) // No changes have been made so EXIT.
                {
                    return; 
                }

                // A model change on a parameter-capable starter needs confirmation. Cancel returns
                // before the record is written back.
                if (resetModel == true && selectedStarter.SupportsParameters == true)
                {
                    String message = DatabaseManager.GetString("mb_new_model_size");

                    if (WinMasterMessage.ShowWarningOkCancel(message) == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // The old name is passed so the existing record can be found. The record is then
                // re-read under its possibly new name.
                databaseManager.UpdateStarterRecord(groupName, selectedStarter, starterName);
                          
                StarterRecord updatedStarter = databaseManager.GetStarterRecord(selectedStarter.StarterName, groupName);

                starterInfoPanel.SetStarterInfo(databaseManager.GetProductImage(updatedStarter.ProductTypeCode), updatedStarter);

                if (selectedStarter.SupportsParameters == true)
                {
                    parameterPanel.SetStarter(updatedStarter, groupName);
                }

                starterPanel.SetStarter(updatedStarter, groupName);

                // The tree node is renamed from the old name to the new one inside the same group.
                treeViewManager.UpdateStarterNode(starterName, updatedStarter.StarterName, groupName);

                bool isOnline = false;

                if (this.OperatingState != OperatingStates.Offline)
                {
                    if (!commsController.IsStarterOnline(updatedStarter.StarterAddress))
                    {
                        isOnline = true;
                    }
                }               
                               
                // Re-polling removes the old address from the comms controller, marks the node
                // Offline, and greys out the starter panel if it was showing the old address. A
                // poll is then started with the updated record.
                if (resetComms == true || isOnline == true ||resetModel == true || resetParams == true)
                {
                    commsController.RemoveNetStarter(oldAddress);

                    this.treeViewManager.UpdateStarterState(groupName, updatedStarter.StarterName, StarterNodeState.Offline);

                    StarterPanel panel = starterPanel;
                    if (panel.ActiveStarter != null && panel.ActiveStarter.StarterAddress == oldAddress)
                    {
                        panel.SetStarterState(StarterStatus.Disabled);
                    }

                    WMComms.NetStarterInfo nsi = new WMComms.NetStarterInfo(updatedStarter.StarterAddress, updatedStarter.ProductTypeCode, databaseManager.GetModelIndex(updatedStarter.StarterAddress), updatedStarter.GetPrimaryParamSet(), updatedStarter.OverrideDetectedParamRev, updatedStarter.SixWireEnabled); 
                    commsController.PollStarter(nsi);
                }

                // A change of six-wire setting is also passed to OnSixWireChanged after the other
                // updates.
                if (resetSwitchMode == true)
                {
                    this.OnSixWireChanged(selectedStarter);
                }
            }
        }

        /// <summary>
        /// Adds a new starter to the selected group through the create dialog. Any comms-enabled
        /// starter already using the new address is disabled first.
        /// </summary>
        private void createGroupStarterMenuItem_Click(object sender, EventArgs e)
        {
            String groupName = treeViewManager.SelectedGroupName;                       
            CreateStarterDialog csd = new CreateStarterDialog(DatabaseManager.ProductRecords, databaseManager.GetStarterGroupRecord(groupName), databaseManager.GetActiveStarterAddresses());
            
            if (csd.ShowDialog() == DialogResult.OK)
            {
                StarterRecord clashStarter = databaseManager.GetStarterRecordByAddress(csd.NewStarter.StarterAddress);
                
                if (clashStarter != null && clashStarter.CommsEnabled == true)
                {
                    StarterGroupRecord grp = databaseManager.GetGroupRecordByAddress(clashStarter.StarterAddress);
                    if (grp != null) 
                    {
                        DisableStarter(clashStarter, grp.GroupName);
                    }
                }
                                    
                // The tree node and polling depend on the save succeeding. Polling starts only
                // when the form is not Offline.
                if (databaseManager.SaveStarter(csd.NewStarter, groupName))
                {
                    treeViewManager.AddStarterNode(csd.NewStarter.StarterName, groupName, StarterNodeState.Offline); // Always add as offline now.
                    
                    if (this.OperatingState != OperatingStates.Offline)
                    {                       
                        // The record is re-read from the database so the poll uses the stored
                        // values, not the dialog's object.
                        StarterRecord sr = databaseManager.GetStarterRecord(csd.NewStarter.StarterName, groupName);
                        WMComms.NetStarterInfo nsi = new WMComms.NetStarterInfo(sr.StarterAddress, sr.ProductTypeCode, databaseManager.GetModelIndex(sr.StarterAddress),
                                   sr.GetPrimaryParamSet(), sr.OverrideDetectedParamRev, sr.SixWireEnabled);

                        commsController.PollStarter(nsi);
                    }
                }
            }
        }

        private void netSearchMenuItem_Click(object sender, EventArgs e)
        {
            // Net search can only be carried out when in online mode.
            if (this.OperatingState == OperatingStates.Offline)           
            {
                WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_online_sim_mssg"));
                return;
            }            

            // The net search manager is created once and reused. Its delegates route model
            // lookups, group listing, saving and group creation back through this form.
            if (netSearchManager == null)
            {
                netSearchManager = new NetSearchManager(commsController, wmSettings);
                netSearchManager.GetModelRecord = new NetSearchManager.GetModeRecordDelegate(ModelRecordRequest);
                netSearchManager.GetGroupNames = new NetSearchManager.GetGroupNamesDelegate(GroupNamesRequest);
                netSearchManager.SaveNetStarter = new NetSearchManager.SaveNetStarterDelegate(SaveStarterRequest);
                netSearchManager.CreateGroup = new NetSearchManager.CreateGroupDelegate(CreateGroupRequest);
                netSearchManager.ValidateProductCode = new NetSearchManager.ValidateProductCodeDelegate(ValidateProductCodeRequest);
            } 

            // All known starter addresses are passed in when each search starts.
            netSearchManager.StartNetSearch(databaseManager.GetAllStarterAddresses());
        }

        /// <summary>
        /// Resolves a model record for net search. For model index 13 the user is asked a yes/no
        /// question: yes swaps the index to 24, no keeps 13.
        /// </summary>
        private WMDatabase.ModelRecord ModelRecordRequest(int ProductCode, int ModelIndex, string paramSetRevision)
        {
            if (ModelIndex == 13)
            {
                // Use the internal bypass model index if the starter is internal bypass.
                if (MessageBox.Show("Is this starter internal bypass?",
                    "Select the model",
                     MessageBoxButtons.YesNo,
                     MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    ModelIndex = 24;
                }
                else
                {
                    ModelIndex = 13;
                }
            }

            return databaseManager.GetModelRecord(ProductCode, ModelIndex, paramSetRevision);           
        }

        private string[] GroupNamesRequest()
        {
            return databaseManager.StarterGroupNames;
        }

        /// <summary>
        /// Saves a starter found by net search. Only a successful save adds its tree node, and the
        /// node is added on the form's thread through Invoke.
        /// </summary>
        private bool SaveStarterRequest(StarterRecord sr, String groupName, bool lastStarter)
        {
            bool ret = false;

            if (databaseManager.SaveStarter(sr, groupName))
            {
                ret = true;
               
                object[] args = {sr, groupName, lastStarter};    
                this.Invoke(this.addTreeStarterDelegate, args); // We have to make this call on the GUI thread since this net search request comes from a background thread. 
                                                                // GUI calls are not thread safe.   
            }

            return ret;
        }       

        /// <summary>
        /// AutoSelect is true only for the call flagged as the last starter of the search. The node
        /// is added as Online here, unlike the Offline state used for manually created starters.
        /// </summary>
        private void AddTreeStarterOnUIThread(StarterRecord sr, String groupName, bool lastStarter)
        {            
            treeViewManager.AutoSelect = lastStarter;
            treeViewManager.AddStarterNode(sr.StarterName, groupName, StarterNodeState.Online); // Add starter as online here.
        }

        private void AddTreeGroupOnUIThread(String groupName)
        {         
            treeViewManager.AddGroupNode(groupName, true);

        }

        /// <summary>
        /// Net-search version of group creation. It uses the same 30-group limit and warning as the
        /// menu command, and reports success so the caller knows whether the group exists.
        /// </summary>
        private bool CreateGroupRequest(String groupName)
        {
            bool ret = false;

            if (databaseManager.StarterGroupNames.Length >= 30)
            {
                String message = DatabaseManager.GetString("mb_create_group_fail");
                message = message.Replace("[nn]", 30.ToString());
                WinMasterMessage.ShowWarning(message);
            }
            else
            {
                StarterGroupRecord groupRecord = databaseManager.CreateStarterGroupRecord(groupName);

                if (groupRecord != null)
                {
                    ret = true;
                    AddTreeGroupDelegate atgd = new AddTreeGroupDelegate(AddTreeGroupOnUIThread);

                    object[] args = { groupRecord.GroupName };
                    // Invoke blocks until the UI thread has added the node, so the group is in the
                    // tree before true is returned.
                    this.Invoke(atgd, args); // We have to make this call on the GUI thread since this net search request comes from a background thread. 
                                                // GUI calls are not thread safe.  
                }
            }

            return ret;
        }
        
        #endregion menu events
    }
}
