/*
 * A panel that enables double buffering, transparent back colours and user painting in its
 * constructor, disposing itself if that setup throws.
 */
using System.Windows.Forms;

namespace WinMaster
{
	public class FlickerFreePanel : Panel
	{
		public FlickerFreePanel()
		{
			bool OK = false;

			try
			{
				SetStyle(ControlStyles.DoubleBuffer, true);
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				UpdateStyles();

				OK = true;

			}

			finally
			{
				if (OK == false)
				{
					Dispose(true);
				}
			}

		}

	}
}
