/*
 * Edits one DataTable row through a panel with a title, a caption, one input for the field and a
 * note box. The constructor shows either a text box or a number box. Each input's Validated
 * handler passes the row at rowIndex, a field key and the input's content to
 * MercatorApi.Api.SmartReplace. Only the table and the index are stored, so the row is looked up
 * again on each edit.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Dialogs2
{
	internal class RowFieldEditor : UserControl
	{
		public RowFieldEditor(DataTable table, int rowIndex, bool showText, string caption, string title, double value, string text, string note)
		{
			this.table = table;
			this.rowIndex = rowIndex;
			InitializeComponent();
			// Put the text box exactly over the number box, so whichever one stays visible fills
			// the same slot.
			TextInput.Location = ValueInput.Location;
			TextInput.Size = ValueInput.Size;
			// When showText is true the text box stays visible and the number box is hidden, so
			// text is shown and value is never used.
			if (showText)
			{
				ValueInput.Visible = false;
				TextInput.Text = text;
			}
			else
			{
				TextInput.Visible = false;
				ValueInput.Value = value;
			}
			fieldLabel.Text = caption;
			titleLabel.Text = title;
			noteInput.Text = note;
		}

		private void TextInput_Validated(object sender, EventArgs e)
		{
			MercatorApi.Api.SmartReplace(table.Rows[rowIndex], StringPool.GetString(1172440), TextInput.Text);
		}

		private void ValueInput_Validated(object sender, EventArgs e)
		{
			MercatorApi.Api.SmartReplace(table.Rows[rowIndex], StringPool.GetString(1172461), ValueInput.Value);
		}

		private void NoteInput_Validated(object sender, EventArgs e)
		{
			MercatorApi.Api.SmartReplace(table.Rows[rowIndex], StringPool.GetString(12650), noteInput.Text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			titleLabel = new RennoRio._BaseClasses.LabelX();
			noteInput = new DevComponents.DotNetBar.Controls.TextBoxX();
			TextInput = new DevComponents.DotNetBar.Controls.TextBoxX();
			fieldLabel = new RennoRio._BaseClasses.LabelX();
			ValueInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			((ISupportInitialize)ValueInput).BeginInit();
			SuspendLayout();
			titleLabel.BackgroundStyle.Class = "";
			titleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			titleLabel.Location = new Point(55, 4);
			titleLabel.Name = StringPool.GetString(725089);
			titleLabel.Size = new Size(372, 23);
			titleLabel.TabIndex = 1;
			titleLabel.Text = StringPool.GetString(725100);
			noteInput.Border.Class = StringPool.GetString(9106);
			noteInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			noteInput.Location = new Point(249, 30);
			noteInput.Name = StringPool.GetString(12625);
			noteInput.Size = new Size(157, 20);
			noteInput.TabIndex = 4;
			noteInput.Validated += new EventHandler(NoteInput_Validated);
			TextInput.Border.Class = StringPool.GetString(9106);
			TextInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			TextInput.Location = new Point(104, 20);
			TextInput.Name = StringPool.GetString(1172482);
			TextInput.Size = new Size(157, 20);
			TextInput.TabIndex = 3;
			TextInput.Validated += new EventHandler(TextInput_Validated);
			fieldLabel.BackgroundStyle.Class = "";
			fieldLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			fieldLabel.Location = new Point(8, 17);
			fieldLabel.Name = StringPool.GetString(1172507);
			fieldLabel.Size = new Size(36, 23);
			fieldLabel.TabIndex = 0;
			fieldLabel.Text = StringPool.GetString(725100);
			ValueInput.Border.Class = StringPool.GetString(9106);
			ValueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			ValueInput.Location = new Point(95, 30);
			ValueInput.Name = StringPool.GetString(1172524);
			ValueInput.Size = new Size(123, 20);
			ValueInput.TabIndex = 2;
			ValueInput.TextAlign = HorizontalAlignment.Right;
			ValueInput.Validated += new EventHandler(ValueInput_Validated);
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(fieldLabel);
			Controls.Add(TextInput);
			Controls.Add(noteInput);
			Controls.Add(ValueInput);
			Controls.Add(titleLabel);
			Name = StringPool.GetString(1172557);
			Size = new Size(418, 56);
			((ISupportInitialize)ValueInput).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Position of the edited row in table; each Validated handler fetches the row by this
		/// index.
		/// </summary>
		private int rowIndex;
		private DataTable table;
		private IContainer components;
		private RennoRio._BaseClasses.LabelX titleLabel;
		private DevComponents.DotNetBar.Controls.TextBoxX noteInput;
		private RennoRio._BaseClasses.LabelX fieldLabel;
		internal RennoRio._BaseClasses.DoubleInputReadOnlyPro ValueInput;
		internal DevComponents.DotNetBar.Controls.TextBoxX TextInput;
	}
}
