/*
 * Shows a live strip chart of a starter's graph channels, with a starter info panel, grid and
 * colour options, a time base control and one panel per channel. Callers push values through
 * SetChannelData, which only stores the latest value in each matching ChannelSetting. A 500 ms
 * timer samples those values into each channel's PlotData and calls RenderGraph, which draws into
 * the shared bmp that the data panel's Paint handler copies to the screen. bmpLock guards bmp
 * while it is reallocated, painted or measured for printing and saving. ReferenceGrip controls set
 * each channel's reference line when dragged, and RenderGraph(true) redraws into printBmp for
 * print or save, painting the grips itself.
 */
namespace WinMaster
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.Threading;
    using System.Windows.Forms;
    using WinMaster.Graphs;
    using WMComms;

    /// <summary>
    /// Most child controls are built in code by the Init methods rather than in
    /// InitializeComponent, so the fields below stay null until the constructor has run
    /// InitOptionsPanel, InitStarterPanel and InitGraph in that order.
    /// </summary>
    public class GraphWindow : Form
    {
        private Container components = null;
        private ToolStrip toolStrip1;
        private ToolStripSeparator toolStripSeparator1;
        private Panel panelLeftMain;
        private Panel panelGraph;
        private Panel panelBottom;
        private Panel panelMain;
        private ToolStripButton toolStripButtonPlayPause;
        private ToolStripButton toolStripButtonPrint;
        private ToolStripButton toolStripButtonSave;
        private StatusStrip statusStrip1;
        private string timeLabelText;
        /// <summary>
        /// Source of the channel settings list and the name used for the default save file name;
        /// replaced by SetStarterInfo.
        /// </summary>
        private StarterRecord selectedStarter;
        private WMDatabase.DistributorRecord activeDistributor;
        private Panel panelGraphContainer;
        private DoubleBufferedPanel panelGraphData;
        private RaisedPanel panelTimeBase;
        private RaisedPanel panelStarter;
        private RaisedPanel panelOptions;
        private Panel panelChannels;
        private Label lblTimeBaseHdr;
        private Label lblXaxis;
        private Label lblYaxis;
        /// <summary>
        /// One panel per graph channel, kept in creation order so LoadChannels can place each new
        /// panel after the last one.
        /// </summary>
        private System.Collections.Generic.List<ChannelPanel> channels;
        /// <summary>
        /// One draggable grip per channel, parented to panelGraphContainer and kept in the same
        /// order as the channel settings.
        /// </summary>
        private System.Collections.Generic.List<ReferenceGrip> refGrips;
        private System.Collections.Generic.List<ChannelSetting> channelSettings;
        private System.Windows.Forms.Timer plotTimer;
        /// <summary>
        /// Screen bitmap the timer redraws and the data panel paints; it is reallocated whenever
        /// panelGraph changes size.
        /// </summary>
        private Bitmap bmp;
        /// <summary>
        /// Off-screen bitmap sized for the page or the save file, filled by RenderGraph(true).
        /// </summary>
        private Bitmap printBmp;
        /// <summary>
        /// Held around every reallocation and read of bmp so a paint never draws a bitmap that is
        /// being disposed.
        /// </summary>
        private object bmpLock;
        /// <summary>
        /// Plot area in pixels, rounded down by RenderGraph to a multiple of 10 wide and 8 high;
        /// PositionRefGrips and the grip drag handler depend on these values.
        /// </summary>
        private int graphWidth;
        private int graphHeight;
        private const int graphPadding = 6;
        /// <summary>
        /// False after LoadChannels rebuilds the grips; the next RenderGraph then positions them
        /// once and sets it true.
        /// </summary>
        private bool refGripsInitialised;
        private ImageList imageListGraphs;
        private NumericUpDown numUpDownTimeBase;
        private Image starterImage;
        /// <summary>
        /// While false the timer still renders but appends no new samples, which freezes the trace.
        /// </summary>
        private bool graphRunning;
        private PictureBox pictBxStarterImage;
        private Label lblStarterName;
        private Label lblModel;
        private Label lblAddress;
        private Label lblMtrConnection;
        private CheckBox chkBxShowGrid;
        private Panel panelBackColour;
        private Panel panelGridColour;
        private Label debugLabel;

        private const int PauseImgIndex = 0;
        private const int PlayImgIndex = 1;
        /// <summary>
        /// X position of every grip; the colour swatches also use it as their 14-pixel side.
        /// </summary>
        private const int RefGripXPos = 14;


        private static int INFO_HEADER_HEIGHT = 25;
        // Timer refresh speed in milliseconds
        static int REFRESH_INTERVAL = 500;

        private GraphSettingRecord graphSettings;

        public GraphWindow(StarterRecord starterRecord,
                            WMDatabase.DistributorRecord distributorRcrd,
                            ImageList imgListGraphs,
                            Image starterImg,
                            GraphSettingRecord graphSettings)
        {
            // Set only after every step succeeds, so the finally block disposes the partly built
            // form if any initialisation throws, and the exception still reaches the caller.
            bool fSucceeded = false;
            try
            {
                this.InitializeComponent();
                this.Icon = DatabaseManager.ApplicationIcon;
                bmpLock = new object();
                this.graphSettings = graphSettings;

                // Potential failsafe
                //
                if (graphSettings == null)
                    this.graphSettings = new GraphSettingRecord(GraphSettingRecord.DefaultGridSetting,
                                                                GraphSettingRecord.DefaultGridColor,
                                                                GraphSettingRecord.DefaultBackgColor,
                                                                GraphSettingRecord.DefaultTimeBase);
                channels = new System.Collections.Generic.List<ChannelPanel>(0);
                refGrips = new System.Collections.Generic.List<ReferenceGrip>(0);
                refGripsInitialised = false;
                selectedStarter = starterRecord;
                activeDistributor = distributorRcrd;
                imageListGraphs = imgListGraphs;
                starterImage = starterImg;

                // InitOptionsPanel creates panelStarter, panelTimeBase and panelChannels, and
                // InitStarterPanel and SizePanels need all three, so it must run first.
                this.InitOptionsPanel(starterRecord, distributorRcrd);
                this.InitStarterPanel();
                this.InitGraph();
                this.SizePanels();

                // Loads the channels again now that InitGraph has created panelGraphContainer; the
                // earlier load reached through InitStarterPanel ran before that container existed,
                // so its grips had no parent.
                this.LoadChannels(selectedStarter);

                this.plotTimer = new System.Windows.Forms.Timer();
                // Each tick appends one sample per channel, so the time base arithmetic in
                // RenderGraph assumes two samples per second.
                this.plotTimer.Interval = 500;
                this.plotTimer.Tick += new EventHandler(this.OnPlotTimerTick);
                this.plotTimer.Start();

                // Sizes the panels again once the form has its real on-screen size.
                this.Shown += new System.EventHandler(this.OnWindowShown);

                this.graphRunning = true;
                this.toolStripButtonPlayPause.Image = imageListGraphs.Images[PauseImgIndex];

                fSucceeded = true;
            }
            finally
            {
                if (!fSucceeded)
                    base.Dispose(true);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphWindow));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPlayPause = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.panelLeftMain = new System.Windows.Forms.Panel();
            this.panelGraph = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.toolStrip1.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSave,
            this.toolStripButtonPrint,
            this.toolStripSeparator1,
            this.toolStripButtonPlayPause});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(792, 31);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.MouseEnter += new System.EventHandler(this.toolStrip1_MouseEnter);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonSave.Text = "Save as image";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripButtonPrint
            // 
            this.toolStripButtonPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPrint.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPrint.Image")));
            this.toolStripButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPrint.Name = "toolStripButtonPrint";
            this.toolStripButtonPrint.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonPrint.Text = "Print";
            this.toolStripButtonPrint.Click += new System.EventHandler(this.toolStripButtonPrint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // toolStripButtonPlayPause
            // 
            this.toolStripButtonPlayPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPlayPause.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPlayPause.Image")));
            this.toolStripButtonPlayPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPlayPause.Name = "toolStripButtonPlayPause";
            this.toolStripButtonPlayPause.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonPlayPause.Text = "Start/Pause";
            this.toolStripButtonPlayPause.Click += new System.EventHandler(this.toolStripButtonPlayPause_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 564);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(792, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // panelLeftMain
            // 
            this.panelLeftMain.Location = new System.Drawing.Point(0, 3);
            this.panelLeftMain.Name = "panelLeftMain";
            this.panelLeftMain.Size = new System.Drawing.Size(223, 424);
            this.panelLeftMain.TabIndex = 2;
            // 
            // panelGraph
            // 
            this.panelGraph.AutoScroll = true;
            this.panelGraph.AutoScrollMinSize = new System.Drawing.Size(10, 0);
            this.panelGraph.BackColor = System.Drawing.SystemColors.Control;
            this.panelGraph.Location = new System.Drawing.Point(229, 3);
            this.panelGraph.Name = "panelGraph";
            this.panelGraph.Size = new System.Drawing.Size(560, 424);
            this.panelGraph.TabIndex = 3;
            // 
            // panelBottom
            // 
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 433);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(792, 100);
            this.panelBottom.TabIndex = 4;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelGraph);
            this.panelMain.Controls.Add(this.panelBottom);
            this.panelMain.Controls.Add(this.panelLeftMain);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 31);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(792, 533);
            this.panelMain.TabIndex = 5;
            // 
            // GraphWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.ClientSize = new System.Drawing.Size(792, 586);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(650, 500);
            this.Name = "GraphWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WinMaster Graphs";
            this.Load += new System.EventHandler(this.GraphWindow_Load);
            this.SizeChanged += new System.EventHandler(this.GraphWindow_SizeChanged);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Stores the value in every channel whose data type matches, so duplicate channel types
        /// all receive it; a type with no channel is ignored. Nothing is drawn here, because the
        /// next timer tick samples the stored value.
        /// </summary>
        public void SetChannelData(double data, DataType dataType)
        {
            // If the data type exists in our channel settings then update accordingly
            //
            foreach (ChannelSetting cs in channelSettings)
            {
                if (cs.ChannelDataType == dataType)
                {
                    cs.LiveData = data;
                }
            }
        }

        /// <summary>
        /// Switches the window to another starter: rebuilds the channels and grips, then refreshes
        /// the picture and text labels. selectedStarter is assigned first because LoadChannels
        /// reads its channel list from that field.
        /// </summary>
        public void SetStarterInfo(Image starterImg, StarterRecord starter)
        {
            this.selectedStarter = starter;
            this.starterImage = starterImg;

            this.LoadChannels(starter);

            this.pictBxStarterImage.Image = starterImg;
            this.lblStarterName.Text = starter.StarterName;
            this.lblModel.Text = starter.Model.ModelName;
            int address = starter.StarterAddress;
            // The address is appended to the localised caption as a decimal number.
            this.lblAddress.Text = DatabaseManager.GetString("starter_panel_address") + " " + address;
            // Six-wire starters are shown as inside-delta connected and all others as inline.
            if (starter.SixWireEnabled)
            {
                this.lblMtrConnection.Text = DatabaseManager.GetString("global_inside_delta_con");
            }
            else
            {
                this.lblMtrConnection.Text = DatabaseManager.GetString("global_inline_con");
            }
        }

        /// <summary>
        /// Builds the left column (a starter panel with a fixed height of 170 and the options panel
        /// below it) and the bottom row (the time base panel, then the channels panel to its
        /// right). The settings controls are loaded from graphSettings.
        /// </summary>
        private void InitOptionsPanel(StarterRecord starterRecord, WMDatabase.DistributorRecord distributor)
        {
            int mininum = 1;
            int maximum = 100;

            this.panelLeftMain.Width = 240;

            // Create backing panel
            //
            this.panelStarter = new RaisedPanel();
            this.panelStarter.Parent = this.panelLeftMain;
            this.panelStarter.Width = this.panelLeftMain.Width;
            this.panelStarter.Height = panelStarter.Height = 170;
            this.panelStarter.Location = new System.Drawing.Point(0, 0);
            this.panelStarter.BackColor = System.Drawing.Color.White;

            // Create backing panel
            //
            this.panelOptions = new RaisedPanel();
            this.panelOptions.Parent = this.panelLeftMain;
            this.panelOptions.Width = this.panelLeftMain.Width;
            // Sits directly below the starter panel; SizePanels later stretches its height to fill
            // the rest of the left column.
            this.panelOptions.Location = new System.Drawing.Point(0, this.panelStarter.Height);

            this.debugLabel = new Label();
            this.debugLabel.Parent = this.panelOptions;
            this.debugLabel.Location = new System.Drawing.Point(20, 200);

            // Create Options header
            //
            Label lbl = new Label();
            lbl.Parent = this.panelOptions;
            lbl.Text = DatabaseManager.GetString("dlg_graphs_options");
            lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lbl.Width = this.panelOptions.Width - 4;
            lbl.Location = new Point(2, 2);
            lbl.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Regular, GraphicsUnit.Point);

            // Create checkbox show grid
            //
            this.chkBxShowGrid = new CheckBox();
            this.chkBxShowGrid.Parent = this.panelOptions;
            this.chkBxShowGrid.Text = DatabaseManager.GetString("dlg_graphs_show_grid");
            this.chkBxShowGrid.Location = new Point(12, 34);
            this.chkBxShowGrid.Checked = graphSettings.ShowGrid;

            // Create grid colour panel
            //
            this.panelGridColour = new Panel();
            this.panelGridColour.Parent = this.panelOptions;
            this.panelGridColour.Location = new Point(12, 64);
            // A small swatch whose BackColor is the grid colour; RenderGraph reads the colour back
            // from this panel, so the panel is where the colour is stored.
            this.panelGridColour.Size = new System.Drawing.Size(RefGripXPos, RefGripXPos);
            this.panelGridColour.BorderStyle = BorderStyle.Fixed3D;
            this.panelGridColour.Click += new EventHandler(this.PanelGridColour_Click);
            this.panelGridColour.BackColor = graphSettings.GridColor;
            this.panelGridColour.MouseEnter += new EventHandler(OnPanelColourMouseEnter);
            this.panelGridColour.MouseLeave += new EventHandler(OnPanelColourMouseLeave);

            // Create grid colour label
            //
            Label lblGridColour = new Label();
            lblGridColour.Parent = this.panelOptions;
            lblGridColour.Text = DatabaseManager.GetString("dlg_graphs_grid_colour");
            lblGridColour.Location = new Point(29, 64);

            // Create graph colour panel
            //
            this.panelBackColour = new Panel();
            this.panelBackColour.Parent = this.panelOptions;
            this.panelBackColour.Location = new Point(12, 88);
            this.panelBackColour.Size = new System.Drawing.Size(RefGripXPos, RefGripXPos);
            this.panelBackColour.BorderStyle = BorderStyle.Fixed3D;
            this.panelBackColour.Click += new EventHandler(this.PanelBackColour_Click);
            // The graph background colour is held the same way, as this swatch's BackColor.
            this.panelBackColour.BackColor = graphSettings.BackColor;
            this.panelBackColour.MouseEnter += new EventHandler(OnPanelColourMouseEnter);
            this.panelBackColour.MouseLeave += new EventHandler(OnPanelColourMouseLeave);

            // Create graph colour label
            //
            Label lblBackColour = new Label();
            lblBackColour.Parent = this.panelOptions;
            lblBackColour.Text = DatabaseManager.GetString("dlg_graphs_back_colour");
            lblBackColour.AutoSize = true;
            lblBackColour.Location = new Point(29, 88);

            // Create time base panel
            //
            this.panelTimeBase = new RaisedPanel();
            this.panelTimeBase.Parent = this.panelBottom;
            this.panelTimeBase.Width = this.panelLeftMain.Width;
            this.panelTimeBase.Height = this.panelBottom.Height;
            this.panelTimeBase.Location = new System.Drawing.Point(0, 0);

            // Create time base control
            //
            this.numUpDownTimeBase = new NumericUpDown();
            this.numUpDownTimeBase.Parent = this.panelTimeBase;
            this.numUpDownTimeBase.Location = new System.Drawing.Point(20, 50);
            this.numUpDownTimeBase.Width = 60;
            this.numUpDownTimeBase.Minimum = (decimal)mininum;
            this.numUpDownTimeBase.Maximum = (decimal)maximum;
            // Setting Value outside the range 1 to 100 throws ArgumentOutOfRangeException, so a
            // stored time base outside that range aborts construction.
            this.numUpDownTimeBase.Value = (decimal)graphSettings.TimeBase;

            // Create seconds per division label
            //
            Label lblUpDownTimeBase = new Label();
            lblUpDownTimeBase.Parent = this.panelTimeBase;
            lblUpDownTimeBase.Text = DatabaseManager.GetString("dlg_graphs_sec_div");
            lblUpDownTimeBase.AutoSize = true;
            lblUpDownTimeBase.Location = new Point(88, 53);

            // Create time base header
            //
            this.lblTimeBaseHdr = new Label();
            this.lblTimeBaseHdr.Parent = this.panelTimeBase;
            this.lblTimeBaseHdr.Width = this.panelTimeBase.Width - 6;
            this.lblTimeBaseHdr.Height = 25;
            this.lblTimeBaseHdr.Location = new Point(4, 4);
            this.lblTimeBaseHdr.ForeColor = System.Drawing.Color.Black;
            this.lblTimeBaseHdr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTimeBaseHdr.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Regular, GraphicsUnit.Point);
            this.lblTimeBaseHdr.Text = DatabaseManager.GetString("dlg_graphs_time_base");


            // Create channels panel
            //
            this.panelChannels = new Panel();
            this.panelChannels.Parent = this.panelBottom;
            // Starts where the time base panel ends, so the channel panels fill the rest of the
            // bottom row.
            this.panelChannels.Location = new System.Drawing.Point(this.panelTimeBase.Width, 0);
            this.panelChannels.Width = this.panelBottom.Width - this.panelTimeBase.Width;
            this.panelChannels.Height = this.panelBottom.Height;
        }

        /// <summary>
        /// Nests a bordered, scrollable container inside panelGraph and a double-buffered data
        /// panel inside that container. The data panel's Paint handler copies bmp onto it. The
        /// grips are later parented to the container so they can float over the data panel.
        /// </summary>
        private void InitGraph()
        {
            this.panelGraph.Width = this.Width - this.panelLeftMain.Width;

            Point loc = this.panelGraph.Location;
            loc = new Point(this.panelLeftMain.Width + 1, loc.Y);
            this.panelGraph.Location = loc;
            this.panelGraph.AutoScroll = false;


            Panel panelProper = new Panel();
            this.panelGraphContainer = panelProper;

            panelProper.Parent = this.panelGraph;
            panelProper.BorderStyle = BorderStyle.Fixed3D;
            panelProper.Location = new Point(0, 0);
            panelProper.AutoScroll = true;  //refers to graph data panel
            panelProper.BackColor = Color.Black;
            panelProper.SizeChanged += new EventHandler(this.PanelGraphContainer_SizeChanged);


            DoubleBufferedPanel panelGraph = new DoubleBufferedPanel();
            this.panelGraphData = panelGraph;
            panelGraph.Parent = this.panelGraphContainer;
            panelGraph.BorderStyle = BorderStyle.None;
            panelGraph.Location = new Point(0, 0);
            panelGraph.BackColor = Color.Black;
            // This width is temporary; the SizePanels call below resets it to the container size
            // minus 6.
            panelGraph.Width = this.panelGraphContainer.Width + 200;
            panelGraph.Paint += new PaintEventHandler(this.OnGraphDataPanelPaint);

            this.SizePanels();
        }

        /// <summary>
        /// Creates the starter name, picture, model, address and connection labels inside
        /// panelStarter, then fills them through SetStarterInfo. That call also performs the first
        /// LoadChannels.
        /// </summary>
        private void InitStarterPanel()
        {
            this.lblStarterName = new Label();
            this.panelStarter.Controls.Add(lblStarterName);
            lblStarterName.Height = 23;
            lblStarterName.Width = this.panelStarter.Width - 4;
            lblStarterName.Location = new Point(2, 6);
            lblStarterName.BorderStyle = BorderStyle.None;
            lblStarterName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblStarterName.ForeColor = System.Drawing.Color.Black;
            lblStarterName.Font = new System.Drawing.Font(lblStarterName.Font.Name, 10, FontStyle.Bold);


            this.pictBxStarterImage = new PictureBox();
            this.panelStarter.Controls.Add(pictBxStarterImage);
            pictBxStarterImage.Width = 80;
            pictBxStarterImage.Height = 110;
            pictBxStarterImage.Location = new Point(5, 30);

            this.lblModel = new Label();
            this.panelStarter.Controls.Add(lblModel);
            lblModel.Height = 23;
            lblModel.Width = 108;
            lblModel.Location = new Point(100, 41);
            lblModel.BorderStyle = BorderStyle.None;
            lblModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblModel.ForeColor = System.Drawing.Color.Black;

            this.lblAddress = new Label();
            this.panelStarter.Controls.Add(lblAddress);
            lblAddress.Height = 23;
            lblAddress.Width = 108;
            lblAddress.Location = new Point(100, 61);
            lblAddress.BorderStyle = BorderStyle.None;
            lblAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblAddress.ForeColor = System.Drawing.Color.Black;

            this.lblMtrConnection = new Label();
            this.panelStarter.Controls.Add(lblMtrConnection);
            lblMtrConnection.Height = 23;
            lblMtrConnection.Width = 112;
            lblMtrConnection.Location = new Point(100, 81);
            lblMtrConnection.BorderStyle = BorderStyle.None;
            lblMtrConnection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblMtrConnection.ForeColor = System.Drawing.Color.Black;

            this.SetStarterInfo(this.starterImage, this.selectedStarter);
        }

        /// <summary>
        /// Recomputes the layout from panelMain. For example, with panelMain at 792 by 533, a
        /// 240-wide left column and a 100-high bottom panel, panelGraph becomes 552 by 432 and the
        /// data panel 546 by 426. It needs panelGraphContainer, panelOptions, panelTimeBase and
        /// panelChannels to exist.
        /// </summary>
        private void SizePanels()
        {
            this.panelGraph.Width = this.panelMain.Width - this.panelLeftMain.Width;

            // Set graph panel size
            // 
            int OffsetY = -1 - this.panelBottom.Height;
            this.panelGraph.Height = this.panelMain.Height + OffsetY;

            this.panelGraphContainer.Width = this.panelGraph.Width;
            this.panelGraphContainer.Height = this.panelGraph.Height;

            this.panelGraphData.Width = this.panelGraphContainer.Width - 6;
            this.panelGraphData.Height = this.panelGraphContainer.Height - 6;

            this.panelLeftMain.Height = this.panelGraphContainer.Height;

            // Fills the left column below the starter panel, leaving a 2-pixel gap.
            this.panelOptions.Height = this.panelGraphContainer.Height + (-2 - this.panelStarter.Height);
            this.panelOptions.Invalidate();

            int OffsetX = -1 - this.panelTimeBase.Width;
            this.panelChannels.Width = this.panelBottom.Width + OffsetX;

            this.panelGraphData.Update();
            this.panelGraphContainer.Update();
            // Scrolls the container fully right, so if the data panel is ever wider than its
            // container the newest part stays in view.
            if (this.panelGraphContainer.HorizontalScroll != null)
            {
                this.panelGraphContainer.HorizontalScroll.Value = this.panelGraphContainer.HorizontalScroll.Maximum;
            }
        }

        /// <summary>
        /// Makes every grip visible and centres it on its channel's reference line. The reference
        /// position is a percentage measured up from the bottom of the plot area, and the plot area
        /// starts 6 pixels down. For example, with graphHeight 384 and reference 50, the line is at
        /// y = 384 - 192 + 6 = 198, and a 12-high grip is placed at y 192.
        /// </summary>
        private void PositionRefGrips()
        {
            foreach (ReferenceGrip grip in refGrips)
            {
                grip.Visible = true;

                int height = graphHeight;
                int y = (height - (int)(grip.GraphChannel.ReferencePosition * height / 100d)) + 6;
                y = (grip.Height / -2) + y;

                grip.Location = new Point(RefGripXPos, y);
            }
        }

        /// <summary>
        /// Draws the background, the optional grid, the time label and the trace of each enabled
        /// channel into bmp, or into printBmp when printerRender is true. The plot area's top-left
        /// corner is at (26, 6). The screen render ends by invalidating the data panel so it
        /// repaints. The printer render paints the grips as triangles instead, because the grip
        /// controls are not part of the bitmap.
        /// </summary>
        private void RenderGraph(bool printerRender)
        {
            // Get width and height of graph panel
            int timeBase = (int)this.numUpDownTimeBase.Value;
            int w = this.panelGraph.Width;
            int h = this.panelGraph.Height;
            if (printerRender)
            {
                w = this.printBmp.Width;
                h = this.printBmp.Height;
            }

            // Set graph size to 10 divisions width, 8 divisions height
            this.graphWidth = (w - 36);

            // Shrinks the width to the nearest multiple of 10 so the 10 divisions are whole
            // pixels: a 560-wide panel gives 524, which becomes 520 with divWidth 52.
            if (this.graphWidth % 10 != 0)
            {
                do
                {
                    this.graphWidth = this.graphWidth - 1;
                }
                while (this.graphWidth % 10 != 0);
            }
            
            this.graphHeight = (h - 38);
            // The same for 8 vertical divisions: 424 gives 386, which becomes 384 with divHeight
            // 48.
            if (this.graphHeight % 8 != 0)
            {
                do
                {
                    this.graphHeight = this.graphHeight - 1;
                }
                while (this.graphHeight % 8 != 0);
            }


            // Calculate division width and height
            //
            int divHeight = graphHeight / 8;
            int divWidth = graphWidth / 10;

            // 
            // Start drawing
            //

            // Perform bitmap intitialization if first time
            if (this.bmp == null)
            {
                this.bmp = new System.Drawing.Bitmap(w, h);
            }
            // Perform bitmap re-allocation if panel resized
            else if (this.bmp.Width != w || this.bmp.Height != h)
            {

                // Grab the lock as late as possible and ensure it's released
                if (w > 0 && h > 0 && Monitor.TryEnter(this.bmpLock))
                {
                    if (this.bmp != null)
                        this.bmp.Dispose();

                    GC.Collect();
                    this.bmp = new System.Drawing.Bitmap(w, h);

                    Monitor.Exit(this.bmpLock);
                }
            }

            // Pick which item to draw to
            Graphics g;
            if (printerRender)
                g = Graphics.FromImage(this.printBmp);
            else
                g = Graphics.FromImage(this.bmp);


            // Draw background
            //
            SolidBrush background = new SolidBrush(this.panelBackColour.BackColor);
            g.FillRectangle(background, 0, 0, w, h);

            // Draw graph divisions
            //
            if (this.chkBxShowGrid.Checked)
            {
                Pen p = new Pen(this.panelGridColour.BackColor);
                p.Width = 1;

                // Divisions (x axis)
                for (int i = 26; i <= graphWidth + 26; i += divWidth)
                {
                    g.DrawLine(p, i, 6, i, graphHeight + 6);
                }
                // Divisions (y axis)
                for (int i = 6; i <= graphHeight + 6; i += divHeight)
                {
                    g.DrawLine(p, 26, i, graphWidth + 26, i);
                }
            }
            

            // Draw x axis header
            //
            SolidBrush textBrush = new SolidBrush(this.panelGridColour.BackColor);
            System.Drawing.Font font = new System.Drawing.Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point);

            SizeF stringSz = g.MeasureString(this.timeLabelText, font);
            g.DrawString(this.timeLabelText, font, textBrush, (w / 2 - ((float)stringSz.Width * 0.5f)) + 13, this.graphHeight + 10);

            // Positions the grips only on the first render after LoadChannels; after that,
            // dragging moves them directly.
            if (refGripsInitialised == false)
            {
                this.PositionRefGrips();
                refGripsInitialised = true;
            }

            // Each grip gets at most one correction per render, in this order: a repaint when its
            // channel colour changed, then resetting its X position, then matching the background.
            // Any remaining difference is fixed on later ticks.
            foreach (ReferenceGrip grip in this.refGrips)
            {
                Color gripColor = grip.LastDisplayColor;
                if (grip.GraphChannel.PlotColour != gripColor)
                {
                    grip.Invalidate();
                }
                else if (grip.Location.X != RefGripXPos)
                {
                    // Needed when dynamically updating graph positions
                    //
                    Point loc = grip.Location;
                    grip.Location = new Point(RefGripXPos, loc.Y);
                }
                else if (grip.BackColor != this.panelBackColour.BackColor)
                {
                    grip.BackColor = this.panelBackColour.BackColor;
                }
            }

            // Draw channels
            //
            foreach (ChannelSetting cs in channelSettings)
            {
                if (cs.Enabled == true)
                {
                    Pen p = new Pen(cs.PlotColour);
                    p.Width = 1;

                    // X position will be based on index
                    float previousX = 27;

                    // Y position will be based on temperature / reference position
                    float ySize = (float)divHeight / (float)cs.DivisionSetting;
                    double yHeight = graphHeight;
                    // Baseline for a value of zero: the reference line, measured like
                    // PositionRefGrips. Reference 50 on a 384-high plot puts it at y 198, so a
                    // value of 20 is drawn at 198 - 96 = 102.
                    float yOffset = (float)(yHeight - cs.ReferencePosition * yHeight / 100d + 6);

                    // Number of samples shown across the width: ten divisions times the seconds
                    // per division times two samples per second. A time base of 1 shows 20
                    // samples, each 520 / 20 = 26 pixels apart.
                    int plotDataAddJ2 = (int)(timeBase * 10) * 2;
                    int startIndex = 0;
                    // Shows only the newest samples. With 50 samples and a window of 20, drawing
                    // starts at index 30 and produces 19 segments, from 30-31 up to 48-49. Fewer
                    // samples start at index 0 and fill only part of the width.
                    if (cs.PlotData.Count > plotDataAddJ2)
                    {
                        startIndex = cs.PlotData.Count - plotDataAddJ2;
                    }

                    int index = startIndex + 1;
                    while (index < cs.PlotData.Count)
                    {
                        // Starting 1 pixel right of the plot's left edge, each segment joins the
                        // previous sample to the current one.
                        float currentX = (float)(previousX + (float)graphWidth / plotDataAddJ2);
                        g.DrawLine(p, previousX, (float)(yOffset - (float)cs.PlotData[index - 1] * ySize), currentX, (float)(yOffset - (float)cs.PlotData[index] * ySize));

                        // Set previous x to current
                        previousX = currentX;
                        index++;
                    }
                }
            }

            if (!printerRender)
            {
                this.panelGraphData.Invalidate();
            }
            else
            {
                // Draw reference grips
                //
                foreach (ReferenceGrip grip in this.refGrips)
                {
                    SolidBrush refBrush = new System.Drawing.SolidBrush(grip.GraphChannel.PlotColour);

                    int height = graphHeight;
                    int y = (height - (int)(grip.GraphChannel.ReferencePosition * height / 100d)) + 6;
                    y = (grip.Height / -2) + y;

                    Point[] pts = new Point[4];
                    pts[0] = new Point(RefGripXPos, y);
                    // A right-pointing triangle 12 pixels high and 7 wide, at the same place the
                    // on-screen grip would occupy.
                    pts[1] = new Point(21, y + 6);
                    pts[2] = new Point(RefGripXPos, y + 12);
                    pts[3] = new Point(RefGripXPos, y);

                    GraphicsPath path = new GraphicsPath();
                    path.AddLines(pts);

                    g.FillPath(refBrush, path);
                }
            }
        }


        /// <summary>
        /// Rebuilds the channel panels and grips for a starter. Sampling is paused during the
        /// rebuild and the previous running state is restored afterwards. Old grips are unhooked
        /// and removed from the container, and refGripsInitialised is reset so the next render
        /// repositions the new grips.
        /// </summary>
        private void LoadChannels(StarterRecord starter)
        {
            // Load channels
            //
            this.channelSettings = this.selectedStarter.GraphChannels;

            bool running = this.graphRunning;
            this.graphRunning = false;

            if (this.channels.Count > 0)
            {
                this.channels.Clear();
            }
            this.panelChannels.Controls.Clear();

            foreach (ReferenceGrip grip in this.refGrips)
            {
                this.panelGraphContainer.Controls.Remove(grip);
                grip.MouseMove -= new MouseEventHandler(this.OnRefGridMouseMove);
            }
            this.refGrips.Clear();
            this.refGripsInitialised = false;

            foreach (ChannelSetting cs in starter.GraphChannels)
            {
                ChannelPanel channelPanel = new ChannelPanel(cs, panelChannels);
                channelPanel.Parent = this.panelChannels;

                // Calculate position based on previous channel panel width
                //
                if (this.channels.Count == 0)
                {
                    channelPanel.Location = new Point(0, 1);
                }
                else
                {
                    ChannelPanel lastPanel = this.channels[this.channels.Count - 1];
                    Point lastLocation = lastPanel.Location;
                    channelPanel.Location = new Point(lastLocation.X + lastPanel.Width + 1, 1);
                }

                this.channels.Add(channelPanel);

                // Add reference grips
                //
                ReferenceGrip refGrip = new ReferenceGrip(cs, System.Drawing.Color.Black);
                refGrip.Parent = this.panelGraphContainer;
                // Grips are brought to the front so they sit above the data panel in the same
                // container. They stay hidden until PositionRefGrips places them, so none appears
                // at the origin first.
                refGrip.BringToFront();
                refGrip.MouseMove += new MouseEventHandler(OnRefGridMouseMove);
                refGrip.Visible = false;
                this.refGrips.Add(refGrip);
            }
            this.graphRunning = running;
        }

        private void StarterPanelHdr_Paint(object sender, PaintEventArgs e)
        {
        }

        #region Eventhandlers
        /// <summary>
        /// Updates the plot data from the live channel values and renders the graph.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlotTimerTick(object sender, EventArgs e)
        {
            // Update plot arrays from live data arrays

            foreach (ChannelSetting cs in channelSettings)
            {
                // Creates the sample list lazily, so each channel has one before RenderGraph reads
                // it.
                if (cs.PlotData == null)
                    cs.PlotData = new System.Collections.Generic.List<double>();

                if (this.graphRunning)
                {
                    // Limit the number of plot samples kept
                    if (cs.PlotData.Count >= 4096)
                    {
                        cs.PlotData.RemoveAt(0);
                    }

                    // The stored value is sampled whether or not a new one arrived, so a channel
                    // with no updates repeats its last value as a flat line.
                    cs.PlotData.Add(cs.LiveData);
                }
            }

            // Render the graph based on the collected data
            //
            this.RenderGraph(false);
        }

        private void OnWindowShown(object sender, EventArgs e)
        {
            SizePanels();
        }

        private void PanelGraphContainer_SizeChanged(object sender, EventArgs e)
        {
        }

        private void OnGraphDataPanelPaint(object sender, PaintEventArgs e)
        {
            // Skips this paint without waiting if the bitmap is being reallocated; the timer's
            // next Invalidate produces another paint.
            if (this.bmp != null && Monitor.TryEnter(this.bmpLock))
            {
                Point loc = new Point(0, 0);
                e.Graphics.DrawImage(this.bmp, loc);

                // Release the bitmap
                Monitor.Exit(this.bmpLock);
            }
        }

        /// <summary>
        /// Lets the user pick the graph background. The grid colour is offered as the one custom
        /// colour. The graph is re-rendered at once, and every grip's background is matched to the
        /// new colour.
        /// </summary>
        private void PanelBackColour_Click(object sender, System.EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            int[] custColours = new int[1];
            // ColorDialog.CustomColors takes integers in the red-lowest layout that ColorToRGB
            // produces.
            custColours[0] = ColorToRGB(this.panelGridColour.BackColor);
            cd.CustomColors = custColours;

            cd.Color = this.panelBackColour.BackColor;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                this.panelBackColour.BackColor = cd.Color;
                this.RenderGraph(false);
                foreach (ReferenceGrip grip in refGrips)
                {
                    grip.BackColor = this.panelBackColour.BackColor;
                    grip.Invalidate();
                }
            }
        }

        private void PanelGridColour_Click(object sender, System.EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            int[] custColours = new int[1];
            custColours[0] = ColorToRGB(this.panelGridColour.BackColor);
            cd.CustomColors = custColours;

            cd.Color = this.panelGridColour.BackColor;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                // No render here; the next timer tick draws the grid in the new colour.
                this.panelGridColour.BackColor = cd.Color;
            }
        }

        /// <summary>
        /// Only the grip that raised the event is moved, and only while the left button is held.
        /// Its centre follows the cursor's Y within the plot area, and the resulting position is
        /// written back to the channel as a percentage.
        /// </summary>
        private void OnRefGridMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                foreach (ReferenceGrip grip in this.refGrips)
                {
                    if (sender == grip)
                    {
                        Point p = Cursor.Position;

                        // Convert to panel coordinates
                        p = this.panelGraphContainer.PointToClient(p);

                        // Get Y coordinate
                        int y = p.Y;

                        // Adjust y for origin (top left) of grid to 0,0
                        int offset = grip.Height / 2;
                        y = y - offset;

                        // If within the bounds of the graph move it
                        int offsetY = -offset;
                        // Accepts the move only when the cursor's Y, before the half-grip offset
                        // is taken away, is strictly between 5 and graphHeight + 7, which keeps
                        // the grip's centre on the plot area.
                        if (y < offsetY + this.graphHeight + 7 && y > offsetY + 5)
                        {
                            Point loc = grip.Location;
                            grip.Location = new Point(loc.X, y);

                            // set grip % position
                            grip.GraphChannel.ReferencePosition = 100 - (((y + offset) - 6.0) * 100.0 / this.graphHeight);

                            // Render the graph based on the new reference point
                            this.RenderGraph(false);
                        }
                    }
                }
            }
        }

        private void OnPanelColourMouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void OnPanelColourMouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }
        #endregion

        #region Properties
        public System.Collections.Generic.List<ChannelSetting> ChannelSettings
        {
            get { return this.channelSettings; }
        }

        /// <summary>
        /// Copies the current control values back into the shared settings record before returning
        /// it, so each read reflects the live grid, colour and time base choices.
        /// </summary>
        public GraphSettingRecord GraphSettings
        {
            get
            {
                // Update colours
                graphSettings.BackColor = this.panelBackColour.BackColor;
                graphSettings.GridColor = this.panelGridColour.BackColor;
                graphSettings.ShowGrid = this.chkBxShowGrid.Checked;
                graphSettings.TimeBase = (int)this.numUpDownTimeBase.Value;
                return this.graphSettings; 
            }
        }

        #endregion

        /// <summary>
        /// Re-lays out the panels, renders when the graph area has a size, and re-places the grips
        /// for the new plot height.
        /// </summary>
        private void GraphWindow_SizeChanged(object sender, EventArgs e)
        {
            // Autoscaling (Mono, other fonts) resizes the form inside InitializeComponent, before
            // the constructor has built the channel panels; there is nothing to size yet.
            if (this.panelChannels == null)
                return;

            // Size panels and if successful, render graph
            this.SizePanels();

            if (this.panelGraph.Width > 0 && this.panelGraph.Height > 0)
            {
                this.RenderGraph(false);
            }

            this.PositionRefGrips();
        }

        /// <summary>
        /// Toggles sampling and swaps the button icon: it shows the pause image while running and
        /// the play image while paused.
        /// </summary>
        private void toolStripButtonPlayPause_Click(object sender, EventArgs e)
        {
            if (this.graphRunning)
            {
                this.graphRunning = false;
                this.toolStripButtonPlayPause.Image = imageListGraphs.Images[PlayImgIndex];
            }
            else
            {
                this.graphRunning = true;
                this.toolStripButtonPlayPause.Image = imageListGraphs.Images[PauseImgIndex];
            }
        }

        /// <summary>
        /// Packs a colour as R + G * 256 + B * 65536; for example, R 1, G 2, B 3 gives 197121.
        /// </summary>
        public static int ColorToRGB(Color colour)
        {
            return colour.R + (colour.G + (colour.B * 256)) * 256;
        }

        private void toolStrip1_MouseEnter(object sender, EventArgs e)
        {
            // Activates the form when the pointer reaches the toolbar, so the first click on a
            // button acts on the already active window.
            this.Activate();
        }

        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            // Printing is offered only after the first render has created bmp, because the page
            // layout is derived from that bitmap's size.
            if (this.bmp != null)
            {
                PrintDocument docToPrint = new PrintDocument();
                docToPrint.PrintPage += new PrintPageEventHandler(this.PrintDoc_PrintPage);
                
                PrintDialog printDlg = new PrintDialog();
                printDlg.Document = docToPrint;

                if (printDlg.ShowDialog() == DialogResult.OK)
                {
                    docToPrint.Print();
                }
            }
        }

        /// <summary>
        /// Renders the graph image within the printable area of the page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Check image lock, exit if window does not release in 1000ms
            //
            if (Monitor.TryEnter(this.bmpLock, 1000))
            {
                // Printable width is the paper width minus the left and right margins, in the page
                // settings' units.
                int pgW = e.PageSettings.PaperSize.Width - e.PageSettings.Margins.Left - e.PageSettings.Margins.Right;

                // Scale to the page width, maintaining ratio
                int widthRatio = pgW * 100 / this.bmp.Width;
                int destWidth = pgW;
                int destHeight = this.bmp.Height * widthRatio / 100;

                // In landscape, the printable width is matched to the image height instead. With
                // 750 and a 560 by 424 bitmap, the ratio is 176, giving a 985 width. If that
                // exceeds a printable height of 900, both sides are scaled down: the width becomes
                // 900 and the height 900 * 100 / 985 * 750 / 100 = 682.
                if (e.PageSettings.Landscape)
                {
                    destHeight = pgW;
                    int heightRatio = pgW * 100 / this.bmp.Height;
                    destWidth = this.bmp.Width * heightRatio / 100;

                    // Shrink to the page height if needed
                    int pgH = e.PageSettings.PaperSize.Height - e.PageSettings.Margins.Top - e.PageSettings.Margins.Bottom;
                    if (destWidth > pgH)
                    {
                        destHeight = pgH * 100 / destWidth * destHeight / 100;
                        destWidth = pgH;
                    }
                }

                // Release lock
                Monitor.Exit(this.bmpLock);

                this.printBmp = new Bitmap(destWidth, destHeight);
                this.RenderGraph(true);
                // The graph is placed at the top-left corner of the page's margin bounds.
                e.Graphics.DrawImage(this.printBmp, e.MarginBounds.Left, e.MarginBounds.Top);

                if (this.printBmp != null)
                    this.printBmp.Dispose();
            }
        }

        /// <summary>
        /// Renders a copy of the current graph at bmp's size, then offers to save it, suggesting
        /// the starter name followed by _Graph. A failed save is reported in a message box and
        /// leaves the window open.
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            // Check image lock, exit if window does not release in 1000ms
            //
            if (Monitor.TryEnter(this.bmpLock, 1000))
            {
                this.printBmp = new Bitmap(this.bmp.Width, this.bmp.Height);

                Monitor.Exit(this.bmpLock);

                this.RenderGraph(true);

                // Save image
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                saveFileDlg.DefaultExt = "png";
                saveFileDlg.FileName = selectedStarter.StarterName + "_Graph";
                saveFileDlg.Filter = "Portable Network Graphics (*.png)|*.png;";

                if (saveFileDlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        this.printBmp.Save(saveFileDlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the designer texts with localised strings. timeLabelText is first set here, so
        /// the x axis label appears once the form has loaded.
        /// </summary>
        private void GraphWindow_Load(object sender, EventArgs e)
        {
            this.Text = DatabaseManager.GetString("dlg_graphs_title");

            // Toolbar button text
            this.toolStripButtonSave.Text = DatabaseManager.GetString("dlg_graphs_save_image");
            this.toolStripButtonPrint.Text = DatabaseManager.GetString("dlg_graphs_print");
            this.toolStripButtonPlayPause.Text = DatabaseManager.GetString("dlg_graphs_start_pause");

            this.timeLabelText = DatabaseManager.GetString("dlg_graphs_time_s");
        }

        /// <summary>
        /// Disposing through Dispose(true) stops the timer before the base form disposes its
        /// controls, so no tick renders into controls that are being torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
            return;
        }

        /// <summary>
        /// Stops the timer and detaches its handler before disposing it; components stays null
        /// here, so only the timer is released.
        /// </summary>
        private void DisposeComponents()
        {
            if (this.plotTimer != null)
            {
                this.plotTimer.Stop();
                this.plotTimer.Tick -= new EventHandler(this.OnPlotTimerTick);
                this.plotTimer.Dispose();
            }
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }
    }
}
