/*
 * Picture box that restyles itself to match the active _Divers.Profile theme each time it gets a
 * new parent. When that parent is a Form or UserControl, it also widens to 200 pixels more than
 * the parent.
 */
using System.ComponentModel;
using System.Drawing;
using System;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class Bleu : PictureBox
	{
		private System.ComponentModel.IContainer components;

		public Bleu()
		{
			this.InitializeComponent();
			this.Image = Dialogs2.Resources2.bleu;
			this.SizeMode = PictureBoxSizeMode.StretchImage;
		}
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// The back color is cleared first so a theme that keeps an image does not inherit the
			// flat color set for an earlier profile.
			this.BackColor = System.Drawing.Color.Empty;
			if (_Divers.Profile == "DevComponents")
			{

				this.Image = null;
				this.BackColor = Color.FromArgb(113, 113, 113);
			}
			else if (_Divers.Profile == "Windows XP" || _Divers.Profile == "Vista")
			{
				this.Image = null;
				this.BackColor = Color.White;
			}
			else if (_Divers.Profile == "Blue")
			{
				this.Image = Dialogs2.Resources2.bleu;
			}
			else if (_Divers.Profile == "Silver")
			{
				this.Image = Dialogs2.Resources2.silver;
			}
			else
			{
				// Any profile not named above, including an empty one, gets the black image.
				this.Image = Dialogs2.Resources2.black;
			}

			if (this.Parent != null)
			{
				// A parent that is neither a Form nor a UserControl leaves Width as it is.
				if (this.Parent is System.Windows.Forms.Form)
				{
					System.Windows.Forms.Form fo = (System.Windows.Forms.Form)this.Parent;
					this.Width = fo.Width + 200;
				}
				if (this.Parent is System.Windows.Forms.UserControl)
				{
					System.Windows.Forms.UserControl fo = (System.Windows.Forms.UserControl)this.Parent;
					this.Width = fo.Width + 200;
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
