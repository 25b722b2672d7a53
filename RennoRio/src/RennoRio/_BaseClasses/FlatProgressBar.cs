/*
 * A progress bar that paints itself, filling the completed fraction with its ForeColor over the
 * themed track.
 */
namespace RennoRio._BaseClasses
{
	using System.Windows.Forms;
	using System.Drawing;

	/// <summary>
	/// https://connect.microsoft.com/VisualStudio/feedback/details/363029/progressbar-doesnt-support-forecolor-under-vista-or-windows-7
	/// </summary>
	public class FlatProgressBar : System.Windows.Forms.ProgressBar
	{
		public FlatProgressBar() : base()
		{
			// UserPaint routes drawing through OnPaint below, so the ForeColor fill takes effect.
			this.SetStyle(ControlStyles.UserPaint, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = e.ClipRectangle;

			// The width scales by Value/Maximum, less 4 for 2-pixel side margins: 200 wide at
			// 50/100 gives 96.
			rect.Width = (int)(rect.Width * ((double)Value / (double)Maximum)) - 4;

			if (ProgressBarRenderer.IsSupported)
				ProgressBarRenderer.DrawHorizontalBar(e.Graphics, e.ClipRectangle);

			rect.Height = rect.Height -4;
			SolidBrush _brush = new SolidBrush(this.ForeColor);
			e.Graphics.FillRectangle(_brush, 2, 2, rect.Width, rect.Height);
			_brush.Dispose();
		}
	}
}
