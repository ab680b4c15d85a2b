/*
 * Small hand-cursor control that paints a right-pointing triangle in a graph channel's plot
 * colour. It remembers the colour it last painted, so a caller can compare LastDisplayColor with
 * the channel's current PlotColour.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WinMaster.Graphs
{
    public class ReferenceGrip : System.Windows.Forms.Control
    {
        private ChannelSetting graphChannel;

        /// <summary>
        /// Set to the channel colour at construction and updated after each paint.
        /// </summary>
        private Color lastDisplayColor;

        public ReferenceGrip(ChannelSetting channelSetting, Color backColor)
            : base()
        {
            this.graphChannel = channelSetting;
            lastDisplayColor = channelSetting.PlotColour;

            this.BackColor = backColor;
            // The 7 by 12 size matches the triangle's points in OnPaint.
            this.Height = 12;
            this.Width = 7;

            this.DoubleBuffered = true;

            this.Paint += new PaintEventHandler(OnPaint);
            this.MouseEnter += new EventHandler(OnMouseEnter);
            this.MouseLeave += new EventHandler(OnMouseLeave);
        }


        # region Public Properties

        /// <summary>
        /// Gets and sets the Channel settings
        /// </summary>
        public ChannelSetting GraphChannel
        {
            get { return graphChannel; }
            set { graphChannel = value; }
        }

        /// <summary>
        /// Gets the color that was last displayed on the control
        /// </summary>
        public Color LastDisplayColor
        {
            get { return this.lastDisplayColor;  }
        }

        # endregion


        # region EventDelegates

        private void OnPaint(Object sender, PaintEventArgs e)
        {
            // The path runs from the top-left corner to the tip at (7, 6), halfway down the right
            // edge, then to the bottom-left corner and back, so the triangle spans the whole
            // control.
            Point[] points = new Point[4];
            points[0] = new Point(0, 0);
            points[1] = new Point(7, 6);
            points[2] = new Point(0, 12);
            points[3] = new Point(0, 0);

            using (SolidBrush brush = new SolidBrush(graphChannel.PlotColour))
            using (GraphicsPath gp = new GraphicsPath())
            {
                gp.AddLines(points);

                e.Graphics.FillPath(brush, gp);
            }

            // Recorded after drawing, read from the same channel setting the brush used.
            this.lastDisplayColor = this.graphChannel.PlotColour;
        }

        private void OnMouseEnter(Object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void OnMouseLeave(Object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        # endregion

    }
}
