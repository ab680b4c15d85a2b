/*
 * Panel that paints through a back buffer to reduce drawing flicker.
 */
using System.Windows.Forms;

namespace WinMaster
{
	public class DoubleBufferedPanel : Panel
	{
		public DoubleBufferedPanel()
		{
			DoubleBuffered = true;
			UpdateStyles();
		}
	}
}
