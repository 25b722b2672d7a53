using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	/// <summary>Panel that shows Image2 fading in over Image1: Blend goes from 0 (Image1 only) to 1 (Image2 only).</summary>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class BlendPanel : Panel
	{
		private float blend;

		public BlendPanel()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		[DefaultValue(null)]
		public Image Image1 { get; set; }

		[DefaultValue(null)]
		public Image Image2 { get; set; }

		[DefaultValue(0f)]
		public float Blend
		{
			get { return blend; }
			set
			{
				blend = Math.Max(0f, Math.Min(1f, value));
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle area = ClientRectangle;
			if (Image1 != null) Draw(e.Graphics, Image1, area, 1f - blend);
			if (Image2 != null) Draw(e.Graphics, Image2, area, blend);
		}

		private static void Draw(Graphics g, Image image, Rectangle area, float alpha)
		{
			if (alpha <= 0f) return;
			using (ImageAttributes attributes = new ImageAttributes())
			{
				attributes.SetColorMatrix(new ColorMatrix { Matrix33 = alpha });
				g.DrawImage(image, area, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
		}
	}
}
