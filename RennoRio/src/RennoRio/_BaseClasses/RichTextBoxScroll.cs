using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	/// <summary>Rich text box that reports its scrolling: the Scroll event and the vertical position ScrollPos, in pixels.</summary>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class RichTextBoxScroll : RichTextBox
	{
		public delegate void ScrollEventHandler(object sender, EventArgs e);

		public event ScrollEventHandler Scroll;

		[Browsable(false)]
		public int ScrollPos
		{
			get { return TextLength == 0 ? 0 : Math.Max(0, -GetPositionFromCharIndex(0).Y); }
		}

		protected override void OnVScroll(EventArgs e)
		{
			base.OnVScroll(e);
			Scroll?.Invoke(this, e);
		}

		protected override void OnHScroll(EventArgs e)
		{
			base.OnHScroll(e);
			Scroll?.Invoke(this, e);
		}
	}
}
