using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	/// <summary>
	/// Busy indicator: NumberSpoke spokes between InnerCircleRadius and OuterCircleRadius, the lit
	/// spoke turning every RotationSpeed milliseconds while Active.
	/// </summary>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class LoadingCircle : Control
	{
		public enum StylePresets { MacOSX, Firefox, IE7, Custom }

		private readonly Timer timer = new Timer();
		private int position;
		private int numberSpoke = 12;
		private StylePresets stylePreset = StylePresets.Custom;

		public LoadingCircle()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			timer.Interval = 80;
			timer.Tick += (s, e) =>
			{
				position = (position + 1) % Math.Max(1, numberSpoke);
				Invalidate();
			};
		}

		public Color Color { get; set; } = Color.DarkGray;
		public int InnerCircleRadius { get; set; } = 6;
		public int OuterCircleRadius { get; set; } = 10;
		public int SpokeThickness { get; set; } = 2;

		public int NumberSpoke
		{
			get { return numberSpoke; }
			set { numberSpoke = Math.Max(1, value); Invalidate(); }
		}

		/// <summary>Milliseconds between two steps.</summary>
		public int RotationSpeed
		{
			get { return timer.Interval; }
			set { timer.Interval = Math.Max(1, value); }
		}

		public bool Active
		{
			get { return timer.Enabled; }
			set { timer.Enabled = value; Invalidate(); }
		}

		/// <summary>Sets the sizes of a known look; Custom keeps them.</summary>
		public StylePresets StylePreset
		{
			get { return stylePreset; }
			set
			{
				stylePreset = value;
				switch (value)
				{
					case StylePresets.MacOSX: SetSizes(13, 5, 12, 2); break;
					case StylePresets.Firefox: SetSizes(8, 6, 7, 4); break;
					case StylePresets.IE7: SetSizes(9, 7, 24, 4); break;
				}
			}
		}

		private void SetSizes(int outer, int inner, int spokes, int thickness)
		{
			OuterCircleRadius = outer;
			InnerCircleRadius = inner;
			NumberSpoke = spokes;
			SpokeThickness = thickness;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			PointF centre = new PointF(Width / 2f, Height / 2f);
			for (int i = 0; i < numberSpoke; i++)
			{
				double angle = 2 * Math.PI * i / numberSpoke;
				// Spokes fade behind the lit one.
				int age = (position - i + numberSpoke) % numberSpoke;
				int alpha = Active ? 255 - age * 200 / numberSpoke : 60;
				using (Pen pen = new Pen(Color.FromArgb(alpha, Color), SpokeThickness) { StartCap = LineCap.Round, EndCap = LineCap.Round })
					e.Graphics.DrawLine(pen,
						centre.X + (float)(InnerCircleRadius * Math.Cos(angle)), centre.Y + (float)(InnerCircleRadius * Math.Sin(angle)),
						centre.X + (float)(OuterCircleRadius * Math.Cos(angle)), centre.Y + (float)(OuterCircleRadius * Math.Sin(angle)));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
