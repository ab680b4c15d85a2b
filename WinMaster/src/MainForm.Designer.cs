#region Namespace Declarations

using System;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion

namespace WinMaster
{
    public partial class MainForm : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripSplitButtonMode = new System.Windows.Forms.ToolStripSplitButton();
            this.onlineToolBarMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.offlineToolBarMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simulationToolBarMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonNetSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUpload = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSyncMode = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonParamView = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStarterView = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStarterOnlyView = new System.Windows.Forms.ToolStripButton();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripLabel();
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.operationalModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.offlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simulationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorFile1 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setPasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.parametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.starterPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventlogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.StarterOnlyModeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.networkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.netSearchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendGroupCommandMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickStopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tripToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.enableGroupMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableGroupMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.createNewGroupToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.renameStarterGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.exportGroupMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadStarterGroupFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteGroupMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.starterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendCommandMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickStopMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tripMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simulateTripMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.enableStarterMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableStarterMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.createGroupStarterMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.editStarterMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetStarterToDefaultParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.downloadParamSetMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadParamSetMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveStarterParametersToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadStarterParametersFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyParametersToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.moveToGroupMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteStarterMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainerBody = new System.Windows.Forms.SplitContainer();
            this.splitContainerStarters = new System.Windows.Forms.SplitContainer();
            this.panelStarterInfo = new System.Windows.Forms.Panel();
            this.treeViewStarters = new System.Windows.Forms.TreeView();
            this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.lblSyncMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusSpacer = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblOperatingState = new System.Windows.Forms.ToolStripStatusLabel();
            this.txtBxLog = new System.Windows.Forms.TextBox();
            this.contextMenuStripStarters = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sendCommandContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickStopContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tripContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simulateTripToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.enableStarterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableStarterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.starterSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetStarterToDefaultParametersToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.uploadParamSetContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadParamSetContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.saveStarterParametersToFileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.loadStarterParametersFromFileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyParametersToClipboardToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.printParametersToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.moveToAnotherGroupToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteStarterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPanel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.switchToFullModeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.minimiseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.closeWinMasterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconSysTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuSysTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeWinMasterCntxtMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.restoreWinMasterCntxtMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListGraphs = new System.Windows.Forms.ImageList(this.components);
            this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
            this.imageListStatusBar = new System.Windows.Forms.ImageList(this.components);
            this.sendGroupCommandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickStopGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tripGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.createNewStarterToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.enableGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.renameStarterGroupToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripGroups = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyParametersToClipboardToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.printParametersToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.menuStripMain.SuspendLayout();
            this.splitContainerBody.Panel1.SuspendLayout();
            this.splitContainerBody.Panel2.SuspendLayout();
            this.splitContainerBody.SuspendLayout();
            this.splitContainerStarters.Panel1.SuspendLayout();
            this.splitContainerStarters.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            this.contextMenuStripStarters.SuspendLayout();
            this.contextMenuStripPanel.SuspendLayout();
            this.contextMenuSysTray.SuspendLayout();
            this.contextMenuStripGroups.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.IsSplitterFixed = true;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.toolStripMain);
            this.splitContainerMain.Panel1.Controls.Add(this.menuStripMain);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerBody);
            this.splitContainerMain.Size = new System.Drawing.Size(830, 632);
            this.splitContainerMain.SplitterDistance = 55;
            this.splitContainerMain.TabIndex = 0;
            this.splitContainerMain.TabStop = false;
            // 
            // toolStripMain
            // 
            this.toolStripMain.AutoSize = false;
            this.toolStripMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonMode,
            this.toolStripButtonNetSearch,
            this.toolStripButtonUpload,
            this.toolStripButtonDownload,
            this.toolStripButtonSyncMode,
            this.toolStripButtonParamView,
            this.toolStripButtonStarterView,
            this.toolStripButtonStarterOnlyView,
            this.toolStripStatusLabel});
            this.toolStripMain.Location = new System.Drawing.Point(0, 24);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(830, 31);
            this.toolStripMain.TabIndex = 0;
            this.toolStripMain.Text = "toolStrip1";
            // 
            // toolStripSplitButtonMode
            // 
            this.toolStripSplitButtonMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlineToolBarMenuItem,
            this.offlineToolBarMenuItem,
            this.simulationToolBarMenuItem});
            this.toolStripSplitButtonMode.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonMode.Image")));
            this.toolStripSplitButtonMode.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripSplitButtonMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonMode.Name = "toolStripSplitButtonMode";
            this.toolStripSplitButtonMode.Size = new System.Drawing.Size(40, 28);
            this.toolStripSplitButtonMode.Text = "WinMaster Operational Mode";
            this.toolStripSplitButtonMode.ToolTipText = "WinMaster Operational Mode";
            // 
            // onlineToolBarMenuItem
            // 
            this.onlineToolBarMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("onlineToolBarMenuItem.Image")));
            this.onlineToolBarMenuItem.Name = "onlineToolBarMenuItem";
            this.onlineToolBarMenuItem.Size = new System.Drawing.Size(122, 22);
            this.onlineToolBarMenuItem.Text = "Online";
            this.onlineToolBarMenuItem.Click += new System.EventHandler(this.onlineToolStripMenuItem_Click);
            // 
            // offlineToolBarMenuItem
            // 
            this.offlineToolBarMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("offlineToolBarMenuItem.Image")));
            this.offlineToolBarMenuItem.Name = "offlineToolBarMenuItem";
            this.offlineToolBarMenuItem.Size = new System.Drawing.Size(122, 22);
            this.offlineToolBarMenuItem.Text = "Offline";
            this.offlineToolBarMenuItem.Click += new System.EventHandler(this.offlineToolStripMenuItem_Click);
            // 
            // simulationToolBarMenuItem
            // 
            this.simulationToolBarMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("simulationToolBarMenuItem.Image")));
            this.simulationToolBarMenuItem.Name = "simulationToolBarMenuItem";
            this.simulationToolBarMenuItem.Size = new System.Drawing.Size(122, 22);
            this.simulationToolBarMenuItem.Text = "Simulation";
            this.simulationToolBarMenuItem.Click += new System.EventHandler(this.simulationToolStripMenuItem_Click);
            // 
            // toolStripButtonNetSearch
            // 
            this.toolStripButtonNetSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNetSearch.Enabled = false;
            this.toolStripButtonNetSearch.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNetSearch.Image")));
            this.toolStripButtonNetSearch.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonNetSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNetSearch.Name = "toolStripButtonNetSearch";
            this.toolStripButtonNetSearch.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonNetSearch.Text = "Search for Network Starters";
            this.toolStripButtonNetSearch.Click += new System.EventHandler(this.netSearchMenuItem_Click);
            // 
            // toolStripButtonUpload
            // 
            this.toolStripButtonUpload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUpload.Enabled = false;
            this.toolStripButtonUpload.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonUpload.Image")));
            this.toolStripButtonUpload.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.toolStripButtonUpload.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonUpload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonUpload.Name = "toolStripButtonUpload";
            this.toolStripButtonUpload.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonUpload.Text = "Upload Parameters to Starter";
            this.toolStripButtonUpload.ToolTipText = "Upload Parameters To Starter";
            this.toolStripButtonUpload.Click += new System.EventHandler(this.uploadParamSetMenuItem_Click);
            // 
            // toolStripButtonDownload
            // 
            this.toolStripButtonDownload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDownload.Enabled = false;
            this.toolStripButtonDownload.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDownload.Image")));
            this.toolStripButtonDownload.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDownload.Name = "toolStripButtonDownload";
            this.toolStripButtonDownload.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonDownload.Text = "Download Parameters From Starter";
            this.toolStripButtonDownload.Click += new System.EventHandler(this.downloadParamSetMenuItem_Click);
            // 
            // toolStripButtonSyncMode
            // 
            this.toolStripButtonSyncMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSyncMode.Enabled = false;
            this.toolStripButtonSyncMode.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSyncMode.Image")));
            this.toolStripButtonSyncMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSyncMode.Name = "toolStripButtonSyncMode";
            this.toolStripButtonSyncMode.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonSyncMode.Text = "toolStripButtonSyncMode";
            this.toolStripButtonSyncMode.ToolTipText = "Start parameter sync mode";
            this.toolStripButtonSyncMode.Click += new System.EventHandler(this.toolStripButtonSyncMode_Click);
            // 
            // toolStripButtonParamView
            // 
            this.toolStripButtonParamView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonParamView.Enabled = false;
            this.toolStripButtonParamView.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonParamView.Image")));
            this.toolStripButtonParamView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonParamView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonParamView.Name = "toolStripButtonParamView";
            this.toolStripButtonParamView.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonParamView.Text = "toolStripButton1";
            this.toolStripButtonParamView.ToolTipText = "Parameter View";
            this.toolStripButtonParamView.Click += new System.EventHandler(this.parametersToolStripMenuItem_Click);
            // 
            // toolStripButtonStarterView
            // 
            this.toolStripButtonStarterView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStarterView.Enabled = false;
            this.toolStripButtonStarterView.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStarterView.Image")));
            this.toolStripButtonStarterView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStarterView.Name = "toolStripButtonStarterView";
            this.toolStripButtonStarterView.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonStarterView.Text = "Starter view";
            this.toolStripButtonStarterView.ToolTipText = "Starter View";
            this.toolStripButtonStarterView.Click += new System.EventHandler(this.starterPanelToolStripMenuItem_Click);
            // 
            // toolStripButtonStarterOnlyView
            // 
            this.toolStripButtonStarterOnlyView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStarterOnlyView.Enabled = false;
            this.toolStripButtonStarterOnlyView.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStarterOnlyView.Image")));
            this.toolStripButtonStarterOnlyView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonStarterOnlyView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStarterOnlyView.Name = "toolStripButtonStarterOnlyView";
            this.toolStripButtonStarterOnlyView.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonStarterOnlyView.Text = "Starter only view";
            this.toolStripButtonStarterOnlyView.ToolTipText = "Switch to Starter Only View";
            this.toolStripButtonStarterOnlyView.Click += new System.EventHandler(this.StarterOnlyModeMenuItem_Click);
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripStatusLabel.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.toolStripStatusLabel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripStatusLabel.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Padding = new System.Windows.Forms.Padding(1, 1, 20, 1);
            this.toolStripStatusLabel.Size = new System.Drawing.Size(84, 31);
            this.toolStripStatusLabel.Text = "Offline";
            this.toolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripStatusLabel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.networkToolStripMenuItem,
            this.groupToolStripMenuItem,
            this.starterToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(830, 24);
            this.menuStripMain.TabIndex = 1;
            this.menuStripMain.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.operationalModeToolStripMenuItem,
            this.toolStripSeparatorFile1,
            this.optionsMenuItem,
            this.setPasswordToolStripMenuItem,
            this.toolStripSeparator23,
            this.copyParametersToClipboardToolStripMenuItem2,
            this.printParametersToolStripMenuItem2,
            this.toolStripSeparator7,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // operationalModeToolStripMenuItem
            // 
            this.operationalModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.offlineToolStripMenuItem,
            this.onlineToolStripMenuItem,
            this.simulationToolStripMenuItem});
            this.operationalModeToolStripMenuItem.Name = "operationalModeToolStripMenuItem";
            this.operationalModeToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.operationalModeToolStripMenuItem.Text = "Operational &Mode";
            // 
            // offlineToolStripMenuItem
            // 
            this.offlineToolStripMenuItem.Checked = true;
            this.offlineToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.offlineToolStripMenuItem.Name = "offlineToolStripMenuItem";
            this.offlineToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.offlineToolStripMenuItem.Text = "O&ffline";
            this.offlineToolStripMenuItem.Click += new System.EventHandler(this.offlineToolStripMenuItem_Click);
            // 
            // onlineToolStripMenuItem
            // 
            this.onlineToolStripMenuItem.Name = "onlineToolStripMenuItem";
            this.onlineToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.onlineToolStripMenuItem.Text = "&Online";
            this.onlineToolStripMenuItem.Click += new System.EventHandler(this.onlineToolStripMenuItem_Click);
            // 
            // simulationToolStripMenuItem
            // 
            this.simulationToolStripMenuItem.Name = "simulationToolStripMenuItem";
            this.simulationToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.simulationToolStripMenuItem.Text = "&Simulation";
            this.simulationToolStripMenuItem.Click += new System.EventHandler(this.simulationToolStripMenuItem_Click);
            // 
            // toolStripSeparatorFile1
            // 
            this.toolStripSeparatorFile1.Name = "toolStripSeparatorFile1";
            this.toolStripSeparatorFile1.Size = new System.Drawing.Size(215, 6);
            // 
            // optionsMenuItem
            // 
            this.optionsMenuItem.Name = "optionsMenuItem";
            this.optionsMenuItem.Size = new System.Drawing.Size(218, 22);
            this.optionsMenuItem.Text = "&Options";
            this.optionsMenuItem.Click += new System.EventHandler(this.optionsMenuItem_Click);
            // 
            // setPasswordToolStripMenuItem
            // 
            this.setPasswordToolStripMenuItem.Name = "setPasswordToolStripMenuItem";
            this.setPasswordToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.setPasswordToolStripMenuItem.Text = "Set &Password";
            this.setPasswordToolStripMenuItem.Click += new System.EventHandler(this.setPasswordToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(215, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.parametersToolStripMenuItem,
            this.starterPanelToolStripMenuItem,
            this.eventlogToolStripMenuItem,
            this.toolStripSeparator4,
            this.StarterOnlyModeMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // parametersToolStripMenuItem
            // 
            this.parametersToolStripMenuItem.Name = "parametersToolStripMenuItem";
            this.parametersToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.parametersToolStripMenuItem.Text = "&Parameters";
            this.parametersToolStripMenuItem.Click += new System.EventHandler(this.parametersToolStripMenuItem_Click);
            // 
            // starterPanelToolStripMenuItem
            // 
            this.starterPanelToolStripMenuItem.Name = "starterPanelToolStripMenuItem";
            this.starterPanelToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.starterPanelToolStripMenuItem.Text = "&Starter Panel";
            this.starterPanelToolStripMenuItem.Click += new System.EventHandler(this.starterPanelToolStripMenuItem_Click);
            // 
            // eventlogToolStripMenuItem
            // 
            this.eventlogToolStripMenuItem.Name = "eventlogToolStripMenuItem";
            this.eventlogToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.eventlogToolStripMenuItem.Text = "WinMaster &Log";
            this.eventlogToolStripMenuItem.Click += new System.EventHandler(this.eventlogToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(204, 6);
            // 
            // StarterOnlyModeMenuItem
            // 
            this.StarterOnlyModeMenuItem.Name = "StarterOnlyModeMenuItem";
            this.StarterOnlyModeMenuItem.Size = new System.Drawing.Size(207, 22);
            this.StarterOnlyModeMenuItem.Text = "S&witch to Starter only mode";
            this.StarterOnlyModeMenuItem.Click += new System.EventHandler(this.StarterOnlyModeMenuItem_Click);
            // 
            // networkToolStripMenuItem
            // 
            this.networkToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.netSearchMenuItem,
            this.settingsToolStripMenuItem});
            this.networkToolStripMenuItem.Name = "networkToolStripMenuItem";
            this.networkToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
            this.networkToolStripMenuItem.Text = "&Network";
            // 
            // netSearchMenuItem
            // 
            this.netSearchMenuItem.Name = "netSearchMenuItem";
            this.netSearchMenuItem.Size = new System.Drawing.Size(166, 22);
            this.netSearchMenuItem.Text = "&Search for Starters";
            this.netSearchMenuItem.Click += new System.EventHandler(this.netSearchMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.settingsToolStripMenuItem.Text = "Se&ttings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // groupToolStripMenuItem
            // 
            this.groupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendGroupCommandMainMenuItem,
            this.toolStripSeparator5,
            this.enableGroupMainMenuItem,
            this.disableGroupMainMenuItem,
            this.toolStripSeparator20,
            this.createNewGroupToolStripMenuItem2,
            this.renameStarterGroupToolStripMenuItem,
            this.toolStripSeparator8,
            this.exportGroupMainMenuItem,
            this.loadStarterGroupFromFileToolStripMenuItem,
            this.toolStripSeparator21,
            this.deleteGroupMainMenuItem});
            this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
            this.groupToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.groupToolStripMenuItem.Text = "&Group";
            // 
            // sendGroupCommandMainMenuItem
            // 
            this.sendGroupCommandMainMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.resetToolStripMenuItem,
            this.quickStopToolStripMenuItem,
            this.tripToolStripMenuItem});
            this.sendGroupCommandMainMenuItem.Name = "sendGroupCommandMainMenuItem";
            this.sendGroupCommandMainMenuItem.Size = new System.Drawing.Size(208, 22);
            this.sendGroupCommandMainMenuItem.Text = "Send Group &Command";
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.startToolStripMenuItem.Text = "&Start";
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startGroupContextMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.stopToolStripMenuItem.Text = "Sto&p";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopGroupContextMenuItem_Click);
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            this.resetToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.resetToolStripMenuItem.Text = "&Reset";
            this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetGroupContextMenuItem_Click);
            // 
            // quickStopToolStripMenuItem
            // 
            this.quickStopToolStripMenuItem.Name = "quickStopToolStripMenuItem";
            this.quickStopToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.quickStopToolStripMenuItem.Text = "&Quick Stop";
            this.quickStopToolStripMenuItem.Click += new System.EventHandler(this.quickStopGroupContextMenuItem_Click);
            // 
            // tripToolStripMenuItem
            // 
            this.tripToolStripMenuItem.Name = "tripToolStripMenuItem";
            this.tripToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.tripToolStripMenuItem.Text = "&Trip";
            this.tripToolStripMenuItem.Click += new System.EventHandler(this.tripGroupContextMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(205, 6);
            // 
            // enableGroupMainMenuItem
            // 
            this.enableGroupMainMenuItem.Name = "enableGroupMainMenuItem";
            this.enableGroupMainMenuItem.Size = new System.Drawing.Size(208, 22);
            this.enableGroupMainMenuItem.Text = "&Enable Group";
            this.enableGroupMainMenuItem.Click += new System.EventHandler(this.enableGroupMenuItem_Click);
            // 
            // disableGroupMainMenuItem
            // 
            this.disableGroupMainMenuItem.Name = "disableGroupMainMenuItem";
            this.disableGroupMainMenuItem.Size = new System.Drawing.Size(208, 22);
            this.disableGroupMainMenuItem.Text = "Disa&ble Group";
            this.disableGroupMainMenuItem.Click += new System.EventHandler(this.disableGroupMenuItem_Click);
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            this.toolStripSeparator20.Size = new System.Drawing.Size(205, 6);
            // 
            // createNewGroupToolStripMenuItem2
            // 
            this.createNewGroupToolStripMenuItem2.Name = "createNewGroupToolStripMenuItem2";
            this.createNewGroupToolStripMenuItem2.Size = new System.Drawing.Size(208, 22);
            this.createNewGroupToolStripMenuItem2.Text = "Create Starter &Group";
            this.createNewGroupToolStripMenuItem2.Click += new System.EventHandler(this.createNewGroupToolStripMenuItem_Click);
            // 
            // renameStarterGroupToolStripMenuItem
            // 
            this.renameStarterGroupToolStripMenuItem.Name = "renameStarterGroupToolStripMenuItem";
            this.renameStarterGroupToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.renameStarterGroupToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.renameStarterGroupToolStripMenuItem.Text = "Re&name Starter Group";
            this.renameStarterGroupToolStripMenuItem.Click += new System.EventHandler(this.renameStarterGroupToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(205, 6);
            // 
            // exportGroupMainMenuItem
            // 
            this.exportGroupMainMenuItem.Name = "exportGroupMainMenuItem";
            this.exportGroupMainMenuItem.Size = new System.Drawing.Size(208, 22);
            this.exportGroupMainMenuItem.Text = "&Save Starter Group to file";
            this.exportGroupMainMenuItem.Click += new System.EventHandler(this.exportStarterGroupToolStripMenuItem_Click);
            // 
            // loadStarterGroupFromFileToolStripMenuItem
            // 
            this.loadStarterGroupFromFileToolStripMenuItem.Name = "loadStarterGroupFromFileToolStripMenuItem";
            this.loadStarterGroupFromFileToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.loadStarterGroupFromFileToolStripMenuItem.Text = "&Load Starter Group from file";
            this.loadStarterGroupFromFileToolStripMenuItem.Click += new System.EventHandler(this.importStarterGroupToolStripMenuItem_Click);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            this.toolStripSeparator21.Size = new System.Drawing.Size(205, 6);
            // 
            // deleteGroupMainMenuItem
            // 
            this.deleteGroupMainMenuItem.Name = "deleteGroupMainMenuItem";
            this.deleteGroupMainMenuItem.Size = new System.Drawing.Size(208, 22);
            this.deleteGroupMainMenuItem.Text = "&Delete";
            this.deleteGroupMainMenuItem.Click += new System.EventHandler(this.deleteGroupMenuItem_Click);
            // 
            // starterToolStripMenuItem
            // 
            this.starterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendCommandMainMenuItem,
            this.simulateTripMainMenuItem,
            this.toolStripSeparator9,
            this.enableStarterMainMenuItem,
            this.disableStarterMainMenuItem,
            this.toolStripSeparator14,
            this.createGroupStarterMainMenuItem,
            this.toolStripSeparator11,
            this.editStarterMainMenuItem,
            this.resetStarterToDefaultParametersToolStripMenuItem,
            this.toolStripSeparator10,
            this.downloadParamSetMainMenuItem,
            this.uploadParamSetMainMenuItem,
            this.toolStripSeparator2,
            this.saveStarterParametersToFileToolStripMenuItem,
            this.loadStarterParametersFromFileToolStripMenuItem,
            this.copyParametersToClipboardToolStripMenuItem,
            this.printParametersToolStripMenuItem,
            this.toolStripSeparator3,
            this.moveToGroupMainMenuItem,
            this.deleteStarterMainMenuItem});
            this.starterToolStripMenuItem.Name = "starterToolStripMenuItem";
            this.starterToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.starterToolStripMenuItem.Text = "&Starter";
            // 
            // sendCommandMainMenuItem
            // 
            this.sendCommandMainMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startMainMenuItem,
            this.stopMainMenuItem,
            this.resetMainMenuItem,
            this.quickStopMainMenuItem,
            this.tripMainMenuItem});
            this.sendCommandMainMenuItem.Name = "sendCommandMainMenuItem";
            this.sendCommandMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.sendCommandMainMenuItem.Text = "Send &Command";
            // 
            // startMainMenuItem
            // 
            this.startMainMenuItem.Name = "startMainMenuItem";
            this.startMainMenuItem.Size = new System.Drawing.Size(125, 22);
            this.startMainMenuItem.Text = "&Start";
            this.startMainMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // stopMainMenuItem
            // 
            this.stopMainMenuItem.Name = "stopMainMenuItem";
            this.stopMainMenuItem.Size = new System.Drawing.Size(125, 22);
            this.stopMainMenuItem.Text = "Sto&p";
            this.stopMainMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // resetMainMenuItem
            // 
            this.resetMainMenuItem.Name = "resetMainMenuItem";
            this.resetMainMenuItem.Size = new System.Drawing.Size(125, 22);
            this.resetMainMenuItem.Text = "&Reset";
            this.resetMainMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // quickStopMainMenuItem
            // 
            this.quickStopMainMenuItem.Name = "quickStopMainMenuItem";
            this.quickStopMainMenuItem.Size = new System.Drawing.Size(125, 22);
            this.quickStopMainMenuItem.Text = "&Quick Stop";
            this.quickStopMainMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // tripMainMenuItem
            // 
            this.tripMainMenuItem.Name = "tripMainMenuItem";
            this.tripMainMenuItem.Size = new System.Drawing.Size(125, 22);
            this.tripMainMenuItem.Text = "&Trip";
            this.tripMainMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // simulateTripMainMenuItem
            // 
            this.simulateTripMainMenuItem.Name = "simulateTripMainMenuItem";
            this.simulateTripMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.simulateTripMainMenuItem.Text = "&Simulate Trip";
            this.simulateTripMainMenuItem.Click += new System.EventHandler(this.simulateTripMainMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(254, 6);
            // 
            // enableStarterMainMenuItem
            // 
            this.enableStarterMainMenuItem.Name = "enableStarterMainMenuItem";
            this.enableStarterMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.enableStarterMainMenuItem.Text = "&Enable Starter Comms";
            this.enableStarterMainMenuItem.Click += new System.EventHandler(this.enableStarterMenuItem_Click);
            // 
            // disableStarterMainMenuItem
            // 
            this.disableStarterMainMenuItem.Name = "disableStarterMainMenuItem";
            this.disableStarterMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.disableStarterMainMenuItem.Text = "Disa&ble Starter Comms";
            this.disableStarterMainMenuItem.Click += new System.EventHandler(this.disableStarterMenuItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(254, 6);
            // 
            // createGroupStarterMainMenuItem
            // 
            this.createGroupStarterMainMenuItem.Name = "createGroupStarterMainMenuItem";
            this.createGroupStarterMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.createGroupStarterMainMenuItem.Text = "Create &New Starter";
            this.createGroupStarterMainMenuItem.Click += new System.EventHandler(this.createGroupStarterMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(254, 6);
            // 
            // editStarterMainMenuItem
            // 
            this.editStarterMainMenuItem.Name = "editStarterMainMenuItem";
            this.editStarterMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.editStarterMainMenuItem.Text = "Edit Starter Se&ttings";
            this.editStarterMainMenuItem.Click += new System.EventHandler(this.starterSettingsMenuItem_Click);
            // 
            // resetStarterToDefaultParametersToolStripMenuItem
            // 
            this.resetStarterToDefaultParametersToolStripMenuItem.Name = "resetStarterToDefaultParametersToolStripMenuItem";
            this.resetStarterToDefaultParametersToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.resetStarterToDefaultParametersToolStripMenuItem.Text = "Reset Starter to De&fault Parameters";
            this.resetStarterToDefaultParametersToolStripMenuItem.Click += new System.EventHandler(this.resetStarterToDefaultParametersToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(254, 6);
            // 
            // downloadParamSetMainMenuItem
            // 
            this.downloadParamSetMainMenuItem.Name = "downloadParamSetMainMenuItem";
            this.downloadParamSetMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.downloadParamSetMainMenuItem.Text = "Do&wnload Parameter Set From Starter";
            this.downloadParamSetMainMenuItem.Click += new System.EventHandler(this.downloadParamSetMenuItem_Click);
            // 
            // uploadParamSetMainMenuItem
            // 
            this.uploadParamSetMainMenuItem.Name = "uploadParamSetMainMenuItem";
            this.uploadParamSetMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.uploadParamSetMainMenuItem.Text = "&Upload Parameter Set To Starter";
            this.uploadParamSetMainMenuItem.Click += new System.EventHandler(this.uploadParamSetMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(254, 6);
            // 
            // saveStarterParametersToFileToolStripMenuItem
            // 
            this.saveStarterParametersToFileToolStripMenuItem.Name = "saveStarterParametersToFileToolStripMenuItem";
            this.saveStarterParametersToFileToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.saveStarterParametersToFileToolStripMenuItem.Text = "Sa&ve Starter Parameters to file";
            this.saveStarterParametersToFileToolStripMenuItem.Click += new System.EventHandler(this.saveStarterParametersToFileToolStripMenuItem_Click);
            // 
            // loadStarterParametersFromFileToolStripMenuItem
            // 
            this.loadStarterParametersFromFileToolStripMenuItem.Name = "loadStarterParametersFromFileToolStripMenuItem";
            this.loadStarterParametersFromFileToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.loadStarterParametersFromFileToolStripMenuItem.Text = "L&oad Starter Parameters from file";
            this.loadStarterParametersFromFileToolStripMenuItem.Click += new System.EventHandler(this.loadStarterParametersFromFileToolStripMenuItem_Click);
            // 
            // copyParametersToClipboardToolStripMenuItem
            // 
            this.copyParametersToClipboardToolStripMenuItem.Name = "copyParametersToClipboardToolStripMenuItem";
            this.copyParametersToClipboardToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.copyParametersToClipboardToolStripMenuItem.Text = "Co&py Parameters to Clipboard";
            this.copyParametersToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyParametersToClipboardToolStripMenuItem_Click);
            // 
            // printParametersToolStripMenuItem
            // 
            this.printParametersToolStripMenuItem.Name = "printParametersToolStripMenuItem";
            this.printParametersToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
            this.printParametersToolStripMenuItem.Text = "P&rint Parameters";
            this.printParametersToolStripMenuItem.Click += new System.EventHandler(this.printParametersToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(254, 6);
            // 
            // moveToGroupMainMenuItem
            // 
            this.moveToGroupMainMenuItem.Name = "moveToGroupMainMenuItem";
            this.moveToGroupMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.moveToGroupMainMenuItem.Text = "&Move to Another Group";
            this.moveToGroupMainMenuItem.Click += new System.EventHandler(this.moveToGroupMainMenuItem_Click);
            // 
            // deleteStarterMainMenuItem
            // 
            this.deleteStarterMainMenuItem.Name = "deleteStarterMainMenuItem";
            this.deleteStarterMainMenuItem.Size = new System.Drawing.Size(257, 22);
            this.deleteStarterMainMenuItem.Text = "&Delete";
            this.deleteStarterMainMenuItem.Click += new System.EventHandler(this.deleteStarterMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.alarmsToolStripMenuItem,
            this.graphsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // alarmsToolStripMenuItem
            // 
            this.alarmsToolStripMenuItem.Name = "alarmsToolStripMenuItem";
            this.alarmsToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            this.alarmsToolStripMenuItem.Text = "&Alarms...";
            this.alarmsToolStripMenuItem.Click += new System.EventHandler(this.alarmsToolStripMenuItem_Click);
            // 
            // graphsToolStripMenuItem
            // 
            this.graphsToolStripMenuItem.Name = "graphsToolStripMenuItem";
            this.graphsToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            this.graphsToolStripMenuItem.Text = "Graphs...";
            this.graphsToolStripMenuItem.Click += new System.EventHandler(this.graphsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpTopicsToolStripMenuItem,
            this.aboutMainMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpTopicsToolStripMenuItem
            // 
            this.helpTopicsToolStripMenuItem.Name = "helpTopicsToolStripMenuItem";
            this.helpTopicsToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.helpTopicsToolStripMenuItem.Text = "&Help Topics";
            this.helpTopicsToolStripMenuItem.Click += new System.EventHandler(this.helpTopicsToolStripMenuItem_Click);
            // 
            // aboutMainMenuItem
            // 
            this.aboutMainMenuItem.Name = "aboutMainMenuItem";
            this.aboutMainMenuItem.Size = new System.Drawing.Size(157, 22);
            this.aboutMainMenuItem.Text = "&About WinMaster";
            this.aboutMainMenuItem.Click += new System.EventHandler(this.aboutMainMenuItem_Click);
            // 
            // splitContainerBody
            // 
            this.splitContainerBody.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerBody.IsSplitterFixed = true;
            this.splitContainerBody.Location = new System.Drawing.Point(0, 0);
            this.splitContainerBody.Name = "splitContainerBody";
            this.splitContainerBody.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerBody.Panel1
            // 
            this.splitContainerBody.Panel1.Controls.Add(this.splitContainerStarters);
            // 
            // splitContainerBody.Panel2
            // 
            this.splitContainerBody.Panel2.Controls.Add(this.statusStripMain);
            this.splitContainerBody.Panel2.Controls.Add(this.txtBxLog);
            this.splitContainerBody.Size = new System.Drawing.Size(830, 570);
            this.splitContainerBody.SplitterDistance = 470;
            this.splitContainerBody.TabIndex = 0;
            // 
            // splitContainerStarters
            // 
            this.splitContainerStarters.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerStarters.IsSplitterFixed = true;
            this.splitContainerStarters.Location = new System.Drawing.Point(0, 0);
            this.splitContainerStarters.Name = "splitContainerStarters";
            // 
            // splitContainerStarters.Panel1
            // 
            this.splitContainerStarters.Panel1.Controls.Add(this.panelStarterInfo);
            this.splitContainerStarters.Panel1.Controls.Add(this.treeViewStarters);
            this.splitContainerStarters.Size = new System.Drawing.Size(830, 470);
            this.splitContainerStarters.SplitterDistance = 206;
            this.splitContainerStarters.TabIndex = 0;
            // 
            // panelStarterInfo
            // 
            this.panelStarterInfo.BackColor = System.Drawing.Color.White;
            this.panelStarterInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStarterInfo.ForeColor = System.Drawing.Color.Black;
            this.panelStarterInfo.Location = new System.Drawing.Point(0, 330);
            this.panelStarterInfo.Name = "panelStarterInfo";
            this.panelStarterInfo.Size = new System.Drawing.Size(206, 140);
            this.panelStarterInfo.TabIndex = 1;
            // 
            // treeViewStarters
            // 
            this.treeViewStarters.Dock = System.Windows.Forms.DockStyle.Top;
            this.treeViewStarters.ImageIndex = 0;
            this.treeViewStarters.ImageList = this.imageListTreeView;
            this.treeViewStarters.Location = new System.Drawing.Point(0, 0);
            this.treeViewStarters.Name = "treeViewStarters";
            this.treeViewStarters.SelectedImageIndex = 0;
            this.treeViewStarters.Size = new System.Drawing.Size(206, 331);
            this.treeViewStarters.TabIndex = 0;
            this.treeViewStarters.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewStarters_AfterSelect);
            this.treeViewStarters.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewStarters_MouseDown);
            this.treeViewStarters.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewStarters_BeforeSelect);
            // 
            // imageListTreeView
            // 
            this.imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeView.ImageStream")));
            this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTreeView.Images.SetKeyName(0, "folder16x16.png");
            this.imageListTreeView.Images.SetKeyName(1, "network.png");
            this.imageListTreeView.Images.SetKeyName(2, "net_error.png");
            this.imageListTreeView.Images.SetKeyName(3, "net_disable.png");
            this.imageListTreeView.Images.SetKeyName(4, "folder16x16-gray.png");
            // 
            // statusStripMain
            // 
            this.statusStripMain.AutoSize = false;
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblSyncMode,
            this.toolStripStatusSpacer,
            this.lblOperatingState});
            this.statusStripMain.Location = new System.Drawing.Point(0, 76);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.statusStripMain.Size = new System.Drawing.Size(830, 20);
            this.statusStripMain.SizingGrip = false;
            this.statusStripMain.TabIndex = 1;
            this.statusStripMain.Text = "statusStripMain";
            // 
            // lblSyncMode
            // 
            this.lblSyncMode.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.lblSyncMode.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.lblSyncMode.Image = ((System.Drawing.Image)(resources.GetObject("lblSyncMode.Image")));
            this.lblSyncMode.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblSyncMode.Margin = new System.Windows.Forms.Padding(8, 2, 0, 0);
            this.lblSyncMode.Name = "lblSyncMode";
            this.lblSyncMode.Size = new System.Drawing.Size(154, 18);
            this.lblSyncMode.Text = "Parameter sync mode: Off";
            // 
            // toolStripStatusSpacer
            // 
            this.toolStripStatusSpacer.Name = "toolStripStatusSpacer";
            this.toolStripStatusSpacer.Size = new System.Drawing.Size(521, 15);
            this.toolStripStatusSpacer.Spring = true;
            // 
            // lblOperatingState
            // 
            this.lblOperatingState.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.lblOperatingState.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.lblOperatingState.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblOperatingState.Name = "lblOperatingState";
            this.lblOperatingState.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.lblOperatingState.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblOperatingState.Size = new System.Drawing.Size(132, 18);
            this.lblOperatingState.Text = "WinMaster mode: Offline";
            this.lblOperatingState.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // txtBxLog
            // 
            this.txtBxLog.BackColor = System.Drawing.Color.White;
            this.txtBxLog.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBxLog.Location = new System.Drawing.Point(0, 0);
            this.txtBxLog.MaxLength = 32535;
            this.txtBxLog.Multiline = true;
            this.txtBxLog.Name = "txtBxLog";
            this.txtBxLog.ReadOnly = true;
            this.txtBxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBxLog.Size = new System.Drawing.Size(832, 76);
            this.txtBxLog.TabIndex = 0;
            // 
            // contextMenuStripStarters
            // 
            this.contextMenuStripStarters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendCommandContextMenuItem,
            this.simulateTripToolStripMenuItem,
            this.toolStripSeparator12,
            this.enableStarterMenuItem,
            this.disableStarterMenuItem,
            this.toolStripSeparator16,
            this.starterSettingsMenuItem,
            this.resetStarterToDefaultParametersToolStripMenuItem1,
            this.toolStripSeparator6,
            this.uploadParamSetContextMenuItem,
            this.downloadParamSetContextMenuItem,
            this.toolStripSeparator13,
            this.saveStarterParametersToFileToolStripMenuItem1,
            this.loadStarterParametersFromFileToolStripMenuItem1,
            this.copyParametersToClipboardToolStripMenuItem1,
            this.printParametersToolStripMenuItem1,
            this.toolStripSeparator22,
            this.moveToAnotherGroupToolStripMenuItem1,
            this.deleteStarterMenuItem});
            this.contextMenuStripStarters.Name = "contextMenuStripStarters";
            this.contextMenuStripStarters.Size = new System.Drawing.Size(249, 342);
            // 
            // sendCommandContextMenuItem
            // 
            this.sendCommandContextMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startContextMenuItem,
            this.stopContextMenuItem,
            this.resetContextMenuItem,
            this.quickStopContextMenuItem,
            this.tripContextMenuItem});
            this.sendCommandContextMenuItem.Name = "sendCommandContextMenuItem";
            this.sendCommandContextMenuItem.Size = new System.Drawing.Size(248, 22);
            this.sendCommandContextMenuItem.Text = "Send &Command";
            // 
            // startContextMenuItem
            // 
            this.startContextMenuItem.Name = "startContextMenuItem";
            this.startContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.startContextMenuItem.Text = "&Start";
            this.startContextMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // stopContextMenuItem
            // 
            this.stopContextMenuItem.Name = "stopContextMenuItem";
            this.stopContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.stopContextMenuItem.Text = "Sto&p";
            this.stopContextMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // resetContextMenuItem
            // 
            this.resetContextMenuItem.Name = "resetContextMenuItem";
            this.resetContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.resetContextMenuItem.Text = "&Reset";
            this.resetContextMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // quickStopContextMenuItem
            // 
            this.quickStopContextMenuItem.Name = "quickStopContextMenuItem";
            this.quickStopContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.quickStopContextMenuItem.Text = "&Quick Stop";
            this.quickStopContextMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // tripContextMenuItem
            // 
            this.tripContextMenuItem.Name = "tripContextMenuItem";
            this.tripContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.tripContextMenuItem.Text = "&Trip";
            this.tripContextMenuItem.Click += new System.EventHandler(this.commandMenuItem_Click);
            // 
            // simulateTripToolStripMenuItem
            // 
            this.simulateTripToolStripMenuItem.Name = "simulateTripToolStripMenuItem";
            this.simulateTripToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.simulateTripToolStripMenuItem.Text = "&Simulate Trip";
            this.simulateTripToolStripMenuItem.Click += new System.EventHandler(this.simulateTripMainMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(245, 6);
            // 
            // enableStarterMenuItem
            // 
            this.enableStarterMenuItem.Name = "enableStarterMenuItem";
            this.enableStarterMenuItem.Size = new System.Drawing.Size(248, 22);
            this.enableStarterMenuItem.Text = "&Enable Starter Comms";
            this.enableStarterMenuItem.Click += new System.EventHandler(this.enableStarterMenuItem_Click);
            // 
            // disableStarterMenuItem
            // 
            this.disableStarterMenuItem.Name = "disableStarterMenuItem";
            this.disableStarterMenuItem.Size = new System.Drawing.Size(248, 22);
            this.disableStarterMenuItem.Text = "&Disable Starter Comms";
            this.disableStarterMenuItem.Click += new System.EventHandler(this.disableStarterMenuItem_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(245, 6);
            // 
            // starterSettingsMenuItem
            // 
            this.starterSettingsMenuItem.Name = "starterSettingsMenuItem";
            this.starterSettingsMenuItem.Size = new System.Drawing.Size(248, 22);
            this.starterSettingsMenuItem.Text = "Edit Starter Se&ttings";
            this.starterSettingsMenuItem.Click += new System.EventHandler(this.starterSettingsMenuItem_Click);
            // 
            // resetStarterToDefaultParametersToolStripMenuItem1
            // 
            this.resetStarterToDefaultParametersToolStripMenuItem1.Name = "resetStarterToDefaultParametersToolStripMenuItem1";
            this.resetStarterToDefaultParametersToolStripMenuItem1.Size = new System.Drawing.Size(248, 22);
            this.resetStarterToDefaultParametersToolStripMenuItem1.Text = "Reset Starter to De&fault Parameters";
            this.resetStarterToDefaultParametersToolStripMenuItem1.Click += new System.EventHandler(this.resetStarterToDefaultParametersToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(245, 6);
            // 
            // uploadParamSetContextMenuItem
            // 
            this.uploadParamSetContextMenuItem.Name = "uploadParamSetContextMenuItem";
            this.uploadParamSetContextMenuItem.Size = new System.Drawing.Size(248, 22);
            this.uploadParamSetContextMenuItem.Text = "&Upload Parameter Set";
            this.uploadParamSetContextMenuItem.Click += new System.EventHandler(this.uploadParamSetMenuItem_Click);
            // 
            // downloadParamSetContextMenuItem
            // 
            this.downloadParamSetContextMenuItem.Name = "downloadParamSetContextMenuItem";
            this.downloadParamSetContextMenuItem.Size = new System.Drawing.Size(248, 22);
            this.downloadParamSetContextMenuItem.Text = "Do&wnload Parameter Set";
            this.downloadParamSetContextMenuItem.Click += new System.EventHandler(this.downloadParamSetMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(245, 6);
            // 
            // saveStarterParametersToFileToolStripMenuItem1
            // 
            this.saveStarterParametersToFileToolStripMenuItem1.Name = "saveStarterParametersToFileToolStripMenuItem1";
            this.saveStarterParametersToFileToolStripMenuItem1.Size = new System.Drawing.Size(248, 22);
            this.saveStarterParametersToFileToolStripMenuItem1.Text = "Sa&ve Starter Parameters to file";
            this.saveStarterParametersToFileToolStripMenuItem1.Click += new System.EventHandler(this.saveStarterParametersToFileToolStripMenuItem_Click);
            // 
            // loadStarterParametersFromFileToolStripMenuItem1
            // 
            this.loadStarterParametersFromFileToolStripMenuItem1.Name = "loadStarterParametersFromFileToolStripMenuItem1";
            this.loadStarterParametersFromFileToolStripMenuItem1.Size = new System.Drawing.Size(248, 22);
            this.loadStarterParametersFromFileToolStripMenuItem1.Text = "L&oad Starter Parameters from file";
            this.loadStarterParametersFromFileToolStripMenuItem1.Click += new System.EventHandler(this.loadStarterParametersFromFileToolStripMenuItem_Click);
            // 
            // copyParametersToClipboardToolStripMenuItem1
            // 
            this.copyParametersToClipboardToolStripMenuItem1.Name = "copyParametersToClipboardToolStripMenuItem1";
            this.copyParametersToClipboardToolStripMenuItem1.Size = new System.Drawing.Size(248, 22);
            this.copyParametersToClipboardToolStripMenuItem1.Text = "Co&py Parameters to Clipboard";
            this.copyParametersToClipboardToolStripMenuItem1.Click += new System.EventHandler(this.copyParametersToClipboardToolStripMenuItem_Click);
            // 
            // printParametersToolStripMenuItem1
            // 
            this.printParametersToolStripMenuItem1.Name = "printParametersToolStripMenuItem1";
            this.printParametersToolStripMenuItem1.Size = new System.Drawing.Size(248, 22);
            this.printParametersToolStripMenuItem1.Text = "P&rint Parameters";
            this.printParametersToolStripMenuItem1.Click += new System.EventHandler(this.printParametersToolStripMenuItem_Click);
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            this.toolStripSeparator22.Size = new System.Drawing.Size(245, 6);
            // 
            // moveToAnotherGroupToolStripMenuItem1
            // 
            this.moveToAnotherGroupToolStripMenuItem1.Name = "moveToAnotherGroupToolStripMenuItem1";
            this.moveToAnotherGroupToolStripMenuItem1.Size = new System.Drawing.Size(248, 22);
            this.moveToAnotherGroupToolStripMenuItem1.Text = "&Move to Another Group";
            this.moveToAnotherGroupToolStripMenuItem1.Click += new System.EventHandler(this.moveToGroupMainMenuItem_Click);
            // 
            // deleteStarterMenuItem
            // 
            this.deleteStarterMenuItem.Name = "deleteStarterMenuItem";
            this.deleteStarterMenuItem.Size = new System.Drawing.Size(248, 22);
            this.deleteStarterMenuItem.Text = "D&elete";
            this.deleteStarterMenuItem.Click += new System.EventHandler(this.deleteStarterMenuItem_Click);
            // 
            // contextMenuStripPanel
            // 
            this.contextMenuStripPanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.switchToFullModeMenuItem,
            this.minimiseToolStripMenuItem,
            this.toolStripSeparator19,
            this.closeWinMasterToolStripMenuItem});
            this.contextMenuStripPanel.Name = "contextMenuStripPanel";
            this.contextMenuStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStripPanel.ShowImageMargin = false;
            this.contextMenuStripPanel.Size = new System.Drawing.Size(142, 76);
            // 
            // switchToFullModeMenuItem
            // 
            this.switchToFullModeMenuItem.Name = "switchToFullModeMenuItem";
            this.switchToFullModeMenuItem.Size = new System.Drawing.Size(141, 22);
            this.switchToFullModeMenuItem.Text = "Switch to &Full Mode";
            this.switchToFullModeMenuItem.Click += new System.EventHandler(this.switchToFullModeMenuItem_Click);
            // 
            // minimiseToolStripMenuItem
            // 
            this.minimiseToolStripMenuItem.Name = "minimiseToolStripMenuItem";
            this.minimiseToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.minimiseToolStripMenuItem.Text = "&Minimize";
            this.minimiseToolStripMenuItem.Click += new System.EventHandler(this.minimiseToolStripMenuItem_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(138, 6);
            // 
            // closeWinMasterToolStripMenuItem
            // 
            this.closeWinMasterToolStripMenuItem.Name = "closeWinMasterToolStripMenuItem";
            this.closeWinMasterToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.closeWinMasterToolStripMenuItem.Text = "&Close WinMaster";
            this.closeWinMasterToolStripMenuItem.Click += new System.EventHandler(this.closeWinMasterToolStripMenuItem_Click);
            // 
            // notifyIconSysTray
            // 
            this.notifyIconSysTray.ContextMenuStrip = this.contextMenuSysTray;
            this.notifyIconSysTray.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconSysTray.Icon")));
            this.notifyIconSysTray.Text = "WinMaster";
            this.notifyIconSysTray.Visible = true;
            this.notifyIconSysTray.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconSysTray_MouseDoubleClick);
            // 
            // contextMenuSysTray
            // 
            this.contextMenuSysTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeWinMasterCntxtMenuItem,
            this.toolStripSeparator1,
            this.restoreWinMasterCntxtMenuItem});
            this.contextMenuSysTray.Name = "contextMenuSysTray";
            this.contextMenuSysTray.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuSysTray.ShowImageMargin = false;
            this.contextMenuSysTray.Size = new System.Drawing.Size(130, 54);
            // 
            // closeWinMasterCntxtMenuItem
            // 
            this.closeWinMasterCntxtMenuItem.Name = "closeWinMasterCntxtMenuItem";
            this.closeWinMasterCntxtMenuItem.Size = new System.Drawing.Size(129, 22);
            this.closeWinMasterCntxtMenuItem.Text = "&Close WinMaster";
            this.closeWinMasterCntxtMenuItem.Click += new System.EventHandler(this.closeWinMasterCntxtMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(126, 6);
            // 
            // restoreWinMasterCntxtMenuItem
            // 
            this.restoreWinMasterCntxtMenuItem.Name = "restoreWinMasterCntxtMenuItem";
            this.restoreWinMasterCntxtMenuItem.Size = new System.Drawing.Size(129, 22);
            this.restoreWinMasterCntxtMenuItem.Text = "&Restore";
            this.restoreWinMasterCntxtMenuItem.Click += new System.EventHandler(this.restoreWinMasterCntxtMenuItem_Click);
            // 
            // imageListGraphs
            // 
            this.imageListGraphs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGraphs.ImageStream")));
            this.imageListGraphs.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGraphs.Images.SetKeyName(0, "player_pause.png");
            this.imageListGraphs.Images.SetKeyName(1, "player_play.png");
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbar.Images.SetKeyName(0, "start-sync-mode.png");
            this.imageListToolbar.Images.SetKeyName(1, "stop-sync-mode.png");
            // 
            // imageListStatusBar
            // 
            this.imageListStatusBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStatusBar.ImageStream")));
            this.imageListStatusBar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListStatusBar.Images.SetKeyName(0, "red-16.png");
            this.imageListStatusBar.Images.SetKeyName(1, "green-16.png");
            this.imageListStatusBar.Images.SetKeyName(2, "green-dim-16.png");
            // 
            // sendGroupCommandToolStripMenuItem
            // 
            this.sendGroupCommandToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startGroupContextMenuItem,
            this.stopGroupContextMenuItem,
            this.resetGroupContextMenuItem,
            this.quickStopGroupContextMenuItem,
            this.tripGroupContextMenuItem});
            this.sendGroupCommandToolStripMenuItem.Name = "sendGroupCommandToolStripMenuItem";
            this.sendGroupCommandToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.sendGroupCommandToolStripMenuItem.Text = "Send Group &Command";
            // 
            // startGroupContextMenuItem
            // 
            this.startGroupContextMenuItem.Name = "startGroupContextMenuItem";
            this.startGroupContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.startGroupContextMenuItem.Text = "&Start";
            this.startGroupContextMenuItem.Click += new System.EventHandler(this.startGroupContextMenuItem_Click);
            // 
            // stopGroupContextMenuItem
            // 
            this.stopGroupContextMenuItem.Name = "stopGroupContextMenuItem";
            this.stopGroupContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.stopGroupContextMenuItem.Text = "Sto&p";
            this.stopGroupContextMenuItem.Click += new System.EventHandler(this.stopGroupContextMenuItem_Click);
            // 
            // resetGroupContextMenuItem
            // 
            this.resetGroupContextMenuItem.Name = "resetGroupContextMenuItem";
            this.resetGroupContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.resetGroupContextMenuItem.Text = "&Reset";
            this.resetGroupContextMenuItem.Click += new System.EventHandler(this.resetGroupContextMenuItem_Click);
            // 
            // quickStopGroupContextMenuItem
            // 
            this.quickStopGroupContextMenuItem.Name = "quickStopGroupContextMenuItem";
            this.quickStopGroupContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.quickStopGroupContextMenuItem.Text = "&Quick Stop";
            this.quickStopGroupContextMenuItem.Click += new System.EventHandler(this.quickStopGroupContextMenuItem_Click);
            // 
            // tripGroupContextMenuItem
            // 
            this.tripGroupContextMenuItem.Name = "tripGroupContextMenuItem";
            this.tripGroupContextMenuItem.Size = new System.Drawing.Size(125, 22);
            this.tripGroupContextMenuItem.Text = "Force &Trip";
            this.tripGroupContextMenuItem.Click += new System.EventHandler(this.tripGroupContextMenuItem_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(194, 6);
            // 
            // createNewStarterToolStripMenuItem1
            // 
            this.createNewStarterToolStripMenuItem1.Name = "createNewStarterToolStripMenuItem1";
            this.createNewStarterToolStripMenuItem1.Size = new System.Drawing.Size(197, 22);
            this.createNewStarterToolStripMenuItem1.Text = "Create &New Starter";
            this.createNewStarterToolStripMenuItem1.Click += new System.EventHandler(this.createGroupStarterMenuItem_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(194, 6);
            // 
            // enableGroupContextMenuItem
            // 
            this.enableGroupContextMenuItem.Name = "enableGroupContextMenuItem";
            this.enableGroupContextMenuItem.Size = new System.Drawing.Size(197, 22);
            this.enableGroupContextMenuItem.Text = "&Enable Group";
            this.enableGroupContextMenuItem.Click += new System.EventHandler(this.enableGroupMenuItem_Click);
            // 
            // disableGroupContextMenuItem
            // 
            this.disableGroupContextMenuItem.Name = "disableGroupContextMenuItem";
            this.disableGroupContextMenuItem.Size = new System.Drawing.Size(197, 22);
            this.disableGroupContextMenuItem.Text = "&Disable Group";
            this.disableGroupContextMenuItem.Click += new System.EventHandler(this.disableGroupMenuItem_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(194, 6);
            // 
            // renameStarterGroupToolStripMenuItem1
            // 
            this.renameStarterGroupToolStripMenuItem1.Name = "renameStarterGroupToolStripMenuItem1";
            this.renameStarterGroupToolStripMenuItem1.Size = new System.Drawing.Size(197, 22);
            this.renameStarterGroupToolStripMenuItem1.Text = "Re&name Starter Group";
            this.renameStarterGroupToolStripMenuItem1.Click += new System.EventHandler(this.renameStarterGroupToolStripMenuItem_Click);
            // 
            // exportGroupToolStripMenuItem
            // 
            this.exportGroupToolStripMenuItem.Name = "exportGroupToolStripMenuItem";
            this.exportGroupToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.exportGroupToolStripMenuItem.Text = "&Save Starter Group to file";
            this.exportGroupToolStripMenuItem.Click += new System.EventHandler(this.exportStarterGroupToolStripMenuItem_Click);
            // 
            // deleteGroupMenuItem
            // 
            this.deleteGroupMenuItem.Name = "deleteGroupMenuItem";
            this.deleteGroupMenuItem.Size = new System.Drawing.Size(197, 22);
            this.deleteGroupMenuItem.Text = "&Dele&te";
            this.deleteGroupMenuItem.Click += new System.EventHandler(this.deleteGroupMenuItem_Click);
            // 
            // contextMenuStripGroups
            // 
            this.contextMenuStripGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendGroupCommandToolStripMenuItem,
            this.toolStripSeparator15,
            this.createNewStarterToolStripMenuItem1,
            this.toolStripSeparator17,
            this.enableGroupContextMenuItem,
            this.disableGroupContextMenuItem,
            this.toolStripSeparator18,
            this.renameStarterGroupToolStripMenuItem1,
            this.exportGroupToolStripMenuItem,
            this.deleteGroupMenuItem});
            this.contextMenuStripGroups.Name = "contextMenuStripGroups";
            this.contextMenuStripGroups.Size = new System.Drawing.Size(198, 176);
            // 
            // copyParametersToClipboardToolStripMenuItem2
            // 
            this.copyParametersToClipboardToolStripMenuItem2.Name = "copyParametersToClipboardToolStripMenuItem2";
            this.copyParametersToClipboardToolStripMenuItem2.Size = new System.Drawing.Size(218, 22);
            this.copyParametersToClipboardToolStripMenuItem2.Text = "Co&py Parameters to Clipboard";
            this.copyParametersToClipboardToolStripMenuItem2.Click += new System.EventHandler(this.copyParametersToClipboardToolStripMenuItem_Click);
            // 
            // printParametersToolStripMenuItem2
            // 
            this.printParametersToolStripMenuItem2.Name = "printParametersToolStripMenuItem2";
            this.printParametersToolStripMenuItem2.Size = new System.Drawing.Size(218, 22);
            this.printParametersToolStripMenuItem2.Text = "P&rint Parameters";
            this.printParametersToolStripMenuItem2.Click += new System.EventHandler(this.printParametersToolStripMenuItem_Click);
            // 
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            this.toolStripSeparator23.Size = new System.Drawing.Size(215, 6);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(830, 632);
            this.Controls.Add(this.splitContainerMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripMain;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WinMaster";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Resize += new EventHandler(this.MainForm_Resize);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.splitContainerBody.Panel1.ResumeLayout(false);
            this.splitContainerBody.Panel2.ResumeLayout(false);
            this.splitContainerBody.Panel2.PerformLayout();
            this.splitContainerBody.ResumeLayout(false);
            this.splitContainerStarters.Panel1.ResumeLayout(false);
            this.splitContainerStarters.ResumeLayout(false);
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.contextMenuStripStarters.ResumeLayout(false);
            this.contextMenuStripPanel.ResumeLayout(false);
            this.contextMenuSysTray.ResumeLayout(false);
            this.contextMenuStripGroups.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
