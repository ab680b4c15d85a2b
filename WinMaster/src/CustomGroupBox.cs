using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinMaster
{
	/// <summary>
    /// GroupBox control class that paints text using MeasureString()
	/// </summary>
    public class CustomGroupBox : System.Windows.Forms.Control
    {
        //Constructors/Destructor
        public CustomGroupBox(Size GrpBxSize, String GrpBxText)
        {
            // Size must be set here because OnPaint takes the border and caption positions from
            // ClientRectangle.
            this.Size = GrpBxSize;
            this.Text = GrpBxText;
        }

        //Methods
        protected override void OnPaint(PaintEventArgs e)
        {
            int LeftLineEnd;
            int TextSize;
            int RightLineStart;
            StringFormat strFmt = null;

            //Call paint method of base control
            base.OnPaint(e);
            
            //Draw the rectangle that the whole control will appear in, this will have
            //black borders and start from 6 points below the client rectangle start.
            Rectangle DisplayRectangle = this.ClientRectangle;
            // The border starts 6 pixels down and is 7 shorter so that its top edge runs through
            // the caption. Width and height lose one pixel because DrawRectangle draws the right
            // and bottom edges outside the given size. For example, a 200x100 client area gives a
            // border from (0,6) to (199,99).
            DisplayRectangle = new Rectangle(DisplayRectangle.X, (DisplayRectangle.Y + 6),(ClientRectangle.Width - 1), (DisplayRectangle.Height - 7));           
            Pen blackPen = new Pen(Color.Black);
            e.Graphics.DrawRectangle(blackPen, DisplayRectangle);
            strFmt = new StringFormat(new StringFormat());
            try
            {
                //Calculate left hand line size
                LeftLineEnd = (DisplayRectangle.X + 8);

                //Perform measurement on the strings size
                SizeF MeasuredStringSize = e.Graphics.MeasureString(Text, Font);
                TextSize = (int)MeasuredStringSize.Width;

                // A caption that is empty or narrower than one pixel still gets a 1-pixel line.
                if (TextSize < 1)
                {
                    TextSize = 1;
                }
 
                //Calculate right hand line size
                RightLineStart = LeftLineEnd + TextSize + 1;

                //Draw group box lines
                Pen greenPen = new Pen(Color.YellowGreen);
                e.Graphics.DrawLine(greenPen, LeftLineEnd, DisplayRectangle.Y, RightLineStart, DisplayRectangle.Y);
 
                //Plot text
                SolidBrush blackBrush = new SolidBrush(Color.Black);
                // The text is drawn at y 0, so it sits over the top border line at y 6.
                e.Graphics.DrawString(Text, Font, blackBrush, LeftLineEnd, 0);               
            }
            finally
            {
                strFmt.Dispose();
            }
        }
    }
}
