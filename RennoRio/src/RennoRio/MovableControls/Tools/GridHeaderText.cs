/*
 * Copies the grid's Text into the label once, at construction, so later changes to the grid's Text
 * do not reach the header. Subclasses reuse the protected label and move or restyle it in their
 * own InitializeComponent.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using RennoRio.Forms.Sig;
using MercatorApi;

namespace RennoRio.MovableControls.Tools
{
	/// <summary>
	/// Grid header that shows the grid's text in a label.
	/// </summary>
	[ToolboxItem(false)]
	public class GridHeaderText : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		protected RennoRio._BaseClasses.LabelX label;

		public GridHeaderText(MovableGrid movableGrid)
		{
			// Must run first, because it creates the label that the next line writes to.
			this.InitializeComponent();
			this.label.Text = movableGrid.Text;
		}

		/// <summary>
		/// The plain header is always visible. GridHeaderVisibilitySwitch overrides this to return
		/// its switch state.
		/// </summary>
		internal virtual bool getVisibility()
		{
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label = new RennoRio._BaseClasses.LabelX();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.AutoSize = true;
			this.label.BackgroundStyle.Class = "";
			this.label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label.Location = new System.Drawing.Point(12, 10);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(78, 15);
			this.label.TabIndex = 3;
			this.label.Text = "label";
			// 
			// GridHeaderText
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.label);
			this.Name = "GridHeaderText";
			this.Size = new System.Drawing.Size(150, 35);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
