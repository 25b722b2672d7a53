using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	/// <summary>Text panel (messages, error details) with a small button that copies its text to the clipboard.</summary>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class TextPanelWithCopy : DevComponents.DotNetBar.PanelEx
	{
		private readonly Button copyButton;

		public TextPanelWithCopy()
		{
			copyButton = new Button
			{
				Size = new Size(18, 18),
				FlatStyle = FlatStyle.Flat,
				Text = "⎘",
				Font = new Font(FontFamily.GenericSansSerif, 7f),
				Anchor = AnchorStyles.Top | AnchorStyles.Right,
				TabStop = false,
				Cursor = Cursors.Hand,
			};
			copyButton.FlatAppearance.BorderSize = 0;
			copyButton.Click += (s, e) => { if (!string.IsNullOrEmpty(Text)) Clipboard.SetText(Text); };
			Controls.Add(copyButton);
			PlaceButton();
		}

		/// <summary>Wrapped multi-line text, aligned top-left, like a label.</summary>
		public void ApplyLabelStyle()
		{
			Style.Alignment = StringAlignment.Near;
			Style.LineAlignment = StringAlignment.Near;
			Style.WordWrap = true;
			Invalidate();
		}

		/// <summary>The size needed to show the whole text at the given width.</summary>
		public Size GetAutoSize(int width)
		{
			Size text = TextRenderer.MeasureText(Text ?? "", Style.Font ?? Font, new Size(Math.Max(1, width - copyButton.Width - 4), int.MaxValue), TextFormatFlags.WordBreak);
			return new Size(width, Math.Max(text.Height + Padding.Vertical + 4, copyButton.Height + 4));
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			PlaceButton();
		}

		private void PlaceButton()
		{
			if (copyButton != null) copyButton.Location = new Point(ClientSize.Width - copyButton.Width - 2, 2);
		}
	}
}
