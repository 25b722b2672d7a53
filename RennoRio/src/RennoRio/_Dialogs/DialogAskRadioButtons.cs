/*
 * Presents a list of items as a modal choice of radio buttons and returns the one picked. The
 * constructor keeps the list and the preselected index. The Load handler turns each item into an
 * ItemRadioButton, sets the tab order, checks the preselected button and resizes the form. The OK
 * handler reads the checked button's item back into result and closes with DialogResult.OK. Cancel
 * closes through its own DialogResult.Cancel and leaves result null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;

namespace RennoRio._Dialogs
{
	/// <summary>
	/// Shows one radio button per item and, on OK, stores the checked item's identifier and
	/// description in result.
	/// </summary>
	public class DialogAskRadioButtons : BaseForm2007
	{
		private List<TorlevikComboItem> items;

		/// <summary>
		/// Filled by the Load handler in list order, so index i holds the button for items[i]; the
		/// OK handler scans it and the preselection indexes into it.
		/// </summary>
		private List<ItemRadioButton> radioButtons;

		private int selectedIndex;

		/// <summary>
		/// Stays null unless OK is clicked while a button is checked.
		/// </summary>
		internal DialogAskComboRet result;

		private IContainer components;

		internal PanelEx panel;

		private PictureBox pictureBox;

		internal ButtonX cancelButton;

		private ButtonX okButton;

		private RennoRio._BaseClasses.LabelX styleLabel;

		/// <summary>
		/// selectedItem is a zero-based index; out-of-range values leave every button unchecked.
		/// </summary>
		public DialogAskRadioButtons(List<TorlevikComboItem> listOfItems, int selectedItem)
		{
			items = listOfItems;
			selectedIndex = selectedItem;
			radioButtons = new List<ItemRadioButton>();
			// Must run before the following lines, since it creates pictureBox, panel and
			// cancelButton.
			InitializeComponent();
			pictureBox.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(panel);
			// Replaces the cancel caption set in InitializeComponent with the text for the current
			// language.
			cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
		}

		private void DialogAskRadioButtons_Load(object sender, EventArgs e)
		{
			int count = 0;
			TorlevikComboItem mercatorComboItem;
			foreach (TorlevikComboItem item in items)
			{
				mercatorComboItem = item;
				ItemRadioButton radioButton = new ItemRadioButton(mercatorComboItem);
				radioButton.AutoSize = true;
				// Buttons stack 25 pixels apart from y=88, so the third sits at y=138.
				radioButton.Location = new Point(149, 88 + count * 25);
				radioButton.Name = Dialogs2.StringPool.GetString(24472) + count.ToString();
				radioButton.Size = new Size(85, 17);
				// Tab order follows list order, starting after the panel at index 0.
				radioButton.TabIndex = count + 1;
				radioButton.TabStop = true;
				radioButton.Text = mercatorComboItem.Description;
				radioButton.UseVisualStyleBackColor = true;
				// The hidden label only supplies themed colours for the generated buttons.
				radioButton.ForeColor = styleLabel.ForeColor;
				radioButton.BackColor = styleLabel.BackColor;
				base.Controls.Add(radioButton);
				radioButtons.Add(radioButton);
				count++;
			}
			// OK, Cancel and the label follow the last radio button, e.g. 3 items take tab indexes
			// 1 to 3, so OK gets 4 and Cancel 5.
			okButton.TabIndex = count + 1;
			cancelButton.TabIndex = count + 2;
			styleLabel.TabIndex = count + 3;
			styleLabel.Visible = false;
			if (selectedIndex >= 0 && selectedIndex < radioButtons.Count)
			{
				radioButtons[selectedIndex].Checked = true;
			}
			// Grows the form to fit the last button plus 127 for the buttons below, e.g. 3 items
			// give 88+50+127=265. An empty list gives 190.
			base.Height = 88 + (count - 1) * 25 + 127;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// All buttons sit directly on the form, so they form one group with at most one
			// checked.
			foreach (ItemRadioButton radioButton in radioButtons)
			{
				if (radioButton.Checked)
				{
					// Identifier precedence: ShortNumber when not negative, then Id when not null,
					// else ByteNumber widened to short.
					if (radioButton.item.ShortNumber > -1)
					{
						result = new DialogAskComboRet(radioButton.item.ShortNumber, radioButton.item.Description);
					}
					else if (radioButton.item.Id != null)
					{
						result = new DialogAskComboRet(radioButton.item.Id, radioButton.item.Description);
					}
					else
					{
						result = new DialogAskComboRet((short)radioButton.item.ByteNumber, radioButton.item.Description);
					}
					break;
				}
			}
			// With nothing checked the dialog stays open, since DialogResult is left unset.
			if (result != null)
			{
				// Setting DialogResult on a modal form closes it.
				base.DialogResult = DialogResult.OK;
			}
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
			panel = new DevComponents.DotNetBar.PanelEx();
			pictureBox = new System.Windows.Forms.PictureBox();
			cancelButton = new DevComponents.DotNetBar.ButtonX();
			okButton = new DevComponents.DotNetBar.ButtonX();
			styleLabel = new RennoRio._BaseClasses.LabelX();
			((System.ComponentModel.ISupportInitialize)(pictureBox)).BeginInit();
			base.SuspendLayout();
			panel.AntiAlias = false;
			panel.CanvasColor = System.Drawing.SystemColors.Control;
			panel.Location = new System.Drawing.Point(53, 17);
			panel.Name = Dialogs2.StringPool.GetString(22087);
			panel.Size = new System.Drawing.Size(287, 53);
			panel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			panel.Style.BorderWidth = 0;
			panel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			panel.Style.GradientAngle = 90;
			panel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			panel.Style.WordWrap = true;
			panel.TabIndex = 0;
			pictureBox.BackColor = System.Drawing.Color.Transparent;
			pictureBox.Location = new System.Drawing.Point(10, 10);
			pictureBox.Name = Dialogs2.StringPool.GetString(22106);
			pictureBox.Size = new System.Drawing.Size(32, 32);
			pictureBox.TabIndex = 11;
			pictureBox.TabStop = false;
			cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(176, 137);
			cancelButton.Name = Dialogs2.StringPool.GetString(8806);
			cancelButton.Size = new System.Drawing.Size(77, 24);
			cancelButton.TabIndex = 10;
			cancelButton.Text = Dialogs2.StringPool.GetString(8831);
			okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			okButton.Location = new System.Drawing.Point(93, 137);
			okButton.Name = Dialogs2.StringPool.GetString(8846);
			okButton.Size = new System.Drawing.Size(77, 24);
			okButton.TabIndex = 100;
			okButton.Text = Dialogs2.StringPool.GetString(8863);
			okButton.Click += new System.EventHandler(this.okButton_Click);
			styleLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			styleLabel.BackgroundStyle.Class = Dialogs2.StringPool.GetString(169);
			styleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			styleLabel.Location = new System.Drawing.Point(276, 153);
			styleLabel.Name = Dialogs2.StringPool.GetString(24495);
			styleLabel.Size = new System.Drawing.Size(75, 23);
			styleLabel.TabIndex = 101;
			styleLabel.Text = Dialogs2.StringPool.GetString(24516);
			styleLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			base.AcceptButton = (System.Windows.Forms.IButtonControl)okButton;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = (System.Windows.Forms.IButtonControl)cancelButton;
			base.ClientSize = new System.Drawing.Size(352, 177);
			base.Controls.Add(this.styleLabel);
			base.Controls.Add(this.panel);
			base.Controls.Add(this.pictureBox);
			base.Controls.Add(this.cancelButton);
			base.Controls.Add(this.okButton);
			base.DoubleBuffered = true;
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = Dialogs2.StringPool.GetString(24527);
			base.Load += new System.EventHandler(this.DialogAskRadioButtons_Load);
			((System.ComponentModel.ISupportInitialize)(pictureBox)).EndInit();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Carries its source item so the OK handler can build the result from the checked button.
		/// </summary>
		internal class ItemRadioButton : RadioButton
		{
			internal TorlevikComboItem item;

			internal ItemRadioButton(TorlevikComboItem comboItem)
			{
				item = comboItem;
			}
		}
	}
}
