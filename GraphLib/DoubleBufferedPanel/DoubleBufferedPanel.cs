/*
 * A Panel whose constructor turns on buffered painting, with the background erase folded into
 * WM_PAINT, so each repaint is drawn once off screen and then shown.
 */
using System.Windows.Forms;

namespace DoubleBufferedPanel
{
	/// <summary>
	/// ちらつきを抑えるため、ダブルバッファで描画するパネル
	/// </summary>
	public class DoubleBufferedPanel : Panel
	{
		public DoubleBufferedPanel()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}
	}
}
