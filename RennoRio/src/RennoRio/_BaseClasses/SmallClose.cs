using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	/// <summary>Small close picture button: a hand cursor and a lighter look while the mouse is over it.</summary>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class SmallClose : PictureBox
	{
		public SmallClose()
		{
			Cursor = Cursors.Hand;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			BorderStyle = BorderStyle.FixedSingle;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			BorderStyle = BorderStyle.None;
		}
	}
}
