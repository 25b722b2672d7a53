/*
 * A Control that paints a single straight line, diagonal either way, horizontal or vertical, with
 * a chosen pen width and colour. Each property setter repaints only when the value really changes
 * and the control has a parent. The background follows the parent's BackColor. Resizing repaints,
 * so the line is redrawn to the new bounds.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using RennoRio;

namespace RennoRio._BaseClasses
{
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class MercatorLine:Control
	{
		private LineOrientation internalOrientation;
		private int internalLineSize = 1;
		private Color internalLineColor = Color.Black;

		public MercatorLine()
		{
			// A line takes no part in tab navigation.
			TabStop = false;
		}

		#region Public_Properties

		[DefaultValue(typeof(int), "1")]
		public int LineSize
		{
			get
			{
				return this.internalLineSize;
			}
			set
			{
				if(value != this.internalLineSize)
				{
					this.internalLineSize = value;
					// MinimumSize keeps the control at least LineSize pixels each way so the pen
					// still fits; for example, LineSize 4 gives a minimum of 4 by 4.
					MinimumSize = new Size(this.internalLineSize,this.internalLineSize);
					if(Parent != null) Invalidate();
				}
			}
		}

		[DefaultValue(typeof(LineOrientation), "Diag1")]
		public LineOrientation Orientation
		{
			get
			{
				return this.internalOrientation;
			}
			set
			{
				if(value != this.internalOrientation)
				{
					this.internalOrientation = value;
					if(Parent != null) Invalidate(); 
				}
			}
		}

		[DefaultValue(typeof(Color), "Black")]
		public Color LineColor
		{
			get
			{
				return this.internalLineColor;
			}
			set
			{
				if(value != this.internalLineColor)
				{
					this.internalLineColor = value;
					if(Parent != null) Invalidate();
				}
			}
		}
		#endregion

		#region Overrides
		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);
			// Copying the parent's colour makes the control's rectangle blend in, so only the line
			// shows.
			if(Parent != null) BackColor = Parent.BackColor;
		}

		protected override void OnParentBackColorChanged(System.EventArgs e)
		{
			base.OnParentBackColorChanged(e);
			BackColor = Parent.BackColor;
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			using(Pen penObject = new Pen(this.internalLineColor, this.internalLineSize))
			{
				if(this.internalOrientation == LineOrientation.Diag1)
				{
					// Endpoints are inset by the pen width. With LineSize 3, Width 100 and Height
					// 40, the line runs from (2,2) to (97,37).
					e.Graphics.DrawLine(penObject, this.internalLineSize-1, this.internalLineSize-1, Width-this.internalLineSize, Height-this.internalLineSize);
				}
				else if(this.internalOrientation == LineOrientation.Diag2)
				{
					e.Graphics.DrawLine(penObject, this.internalLineSize-1, Height-this.internalLineSize, Width-this.internalLineSize, this.internalLineSize-1);
				}
				else if(this.internalOrientation == LineOrientation.Horiz)
				{
					// Integer division centres the line: with Height 40 and LineSize 3, y is 37/2,
					// which is 18. An orientation outside these four draws nothing beyond the
					// background.
					e.Graphics.DrawLine(penObject, this.internalLineSize-1, (Height-this.internalLineSize)/2, Width-this.internalLineSize, (Height-this.internalLineSize)/2);
				}
				else if(this.internalOrientation == LineOrientation.Vert)
				{
					e.Graphics.DrawLine(penObject, (Width-this.internalLineSize)/2, Height-this.internalLineSize, (Width-this.internalLineSize)/2, this.internalLineSize-1);
				}
			}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}
		#endregion
	}
}
