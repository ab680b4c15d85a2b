/*
 * Panel that paints a raised 3D border over its whole client area and reports a display rectangle
 * shrunk by the system 3D border size on every side, so children lay out inside that border.
 */
using System.Windows.Forms;
using System.Drawing;

namespace WinMaster.Graphs
{
    public class RaisedPanel : Panel
    {
        public RaisedPanel()
            : base()
        {
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = ClientRectangle;
                Size sz = SystemInformation.Border3DSize;
                rect.Inflate(-sz.Width, -sz.Height);

                return rect;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = ClientRectangle;
            ControlPaint.DrawBorder3D(e.Graphics, rect,
                       System.Windows.Forms.Border3DStyle.Raised);
                                     
        }
    }
}
