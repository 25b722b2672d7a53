/*
 * Adds an on/off switch to the grid header that shows or hides the grid and its button bar. When
 * the switch turns on, the grid's data is refilled only if the form's current record differs from
 * the last one filled. The base constructor runs first and creates the label, which this class's
 * InitializeComponent then moves to the right of the switch. getVisibility reports the switch
 * state instead of a fixed true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using RennoRio.Forms.Sig;
using MercatorApi;

namespace RennoRio.MovableControls.Tools
{
	[ToolboxItem(false)]
	public class GridHeaderVisibilitySwitch : GridHeaderText
	{
		private MovableGrid _movableGrid;
		private System.ComponentModel.IContainer components = null;
		internal DevComponents.DotNetBar.Controls.SwitchButton switchButton;

		public GridHeaderVisibilitySwitch(MovableGrid movableGrid)
			: base(movableGrid)
		{
			_movableGrid = movableGrid;
			this.InitializeComponent();
			// The handler is attached after the initial value is set, so setting up the switch
			// never triggers a refill or hides the grid.
			this.switchButton.Value = (movableGrid.Visibility == GridVisibilityEnum.ManualShown);
			this.switchButton.ValueChanged += new EventHandler(switchButton_ValueChanged);
		}

		private void switchButton_ValueChanged(object sender, EventArgs e)
		{
			SigForm sigForm = (SigForm)_movableGrid.Form;
			if (this.switchButton.Value)
			{
				// Data is refilled only when the current record id differs from the last one
				// filled. Toggling on the same record just shows the grid again.
				if (_movableGrid._lastIdFilled != sigForm.DataSourceRow[sigForm.Smodule.Substring(0, 1) + Api.Str_Id].ToString())
				{
					_movableGrid.FillWithData();
				}
				_movableGrid._grid.Visible = true;
				if (_movableGrid.buttons != null) _movableGrid.buttons.Visible = true;
			}
			else
			{
				// Turning off only hides the grid and its buttons. The loaded rows and
				// _lastIdFilled stay, so turning the switch on again for the same record skips the
				// refill.
				_movableGrid._grid.Visible = false;
				if (_movableGrid.buttons != null) _movableGrid.buttons.Visible = false;
			}
		}

		internal override bool getVisibility()
		{
			return this.switchButton.Value;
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
			this.switchButton = new DevComponents.DotNetBar.Controls.SwitchButton();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.BackgroundStyle.Class = "";
			this.label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label.Location = new System.Drawing.Point(94, 10);
			this.label.Size = new System.Drawing.Size(78, 15);
			// 
			// switchButton
			// 
			this.switchButton.BackgroundStyle.Class = "";
			this.switchButton.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.switchButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
			this.switchButton.Location = new System.Drawing.Point(15, 8);
			this.switchButton.Name = "switchButton";
			this.switchButton.OffBackColor = System.Drawing.Color.IndianRed;
			this.switchButton.OffText = "";
			this.switchButton.OnBackColor = System.Drawing.Color.LightGreen;
			this.switchButton.OnText = "";
			this.switchButton.Size = new System.Drawing.Size(57, 18);
			this.switchButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.switchButton.TabIndex = 2;
			// 
			// GridHeaderVisibilitySwitch
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.switchButton);
			this.Name = "GridHeaderVisibilitySwitch";
			this.Size = new System.Drawing.Size(239, 35);
			this.Controls.SetChildIndex(this.switchButton, 0);
			this.Controls.SetChildIndex(this.label, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
