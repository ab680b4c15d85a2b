/*
 * A custom-drawn clickable control that paints one image normally and a second image while a mouse
 * button is held down over it. The mouse handlers update the public pressed and hover flags and
 * swap the cursor on enter and leave. Each calls Invalidate so OnPaint redraws with the new state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinMaster
{
	/// <summary>
	/// Summary description for PictureButton.
	/// </summary>
	public class PictureButton : System.Windows.Forms.Control
	{
		public bool pressed;
		public bool hover;
		
		private Image mouseHoverImage ;
		private Image pressedImage ;
		private Image backgroundImage;

		public PictureButton () 
		{
			pressed = false;
			hover = false;
				
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
 
		}

		public override Image BackgroundImage 
		{ 
			get 
			{ 
				return this.backgroundImage; 
			} 
			set 
			{
				this.backgroundImage = value;
			} 
		}

		public Image PressedImage 
		{ 
			get 
			{ 
				return this.pressedImage; 
			} 
			set 
			{
				this.pressedImage = value;
			} 
		}

		public Image MouseHoverImgage 
		{ 
			get 
			{ 
				return this.mouseHoverImage; 
			} 
			set 
			{
				this.mouseHoverImage = value;
			} 
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.pressed = true;
			// Invalidate schedules a repaint so OnPaint picks up the changed flag. The base call
			// still raises the MouseDown event for subscribers.
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			this.pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}
		
		protected override void OnMouseEnter(EventArgs e)
		{
			this.hover = true; 
			Invalidate(); 
			this.Cursor = System.Windows.Forms.Cursors.Hand; 
			base.OnMouseHover(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.hover = false;
			this.Cursor = System.Windows.Forms.Cursors.Default; 
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{

			// Both images are drawn at one size, the larger of each dimension. For example, a
			// 40x20 background with a 30x32 pressed image gives a 40x32 area. The background image
			// must be set before the control paints, since its size is read here.
			int height = backgroundImage.Height;
			if (PressedImage != null && PressedImage.Height > height) height = PressedImage.Height;
			int width = backgroundImage.Width;
			if (PressedImage != null && PressedImage.Width > width) width = PressedImage.Width;

			Image tmp = this.pressedImage;
			if ( pressed && tmp != null ) 
			{
				e.Graphics.DrawImage (tmp, 0, 0, width, height);
			}
			else 
			{
				e.Graphics.DrawImage (this.backgroundImage, 0, 0, width, height);
			}

			base.OnPaint(e);
		}
	}
}
