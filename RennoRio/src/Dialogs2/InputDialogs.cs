using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using DevComponents.Editors.DateTimeAdv;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
	/// <summary>
	/// Common layout of the small question dialogs of Dialogs: an icon, the message, the input
	/// controls stacked under it, and OK / Cancel buttons. Enter validates, Escape cancels.
	/// </summary>
	internal abstract class SimpleInputDialog : BaseForm2007
	{
		private const int MarginLeft = 53, InputWidth = 225;
		private int nextTop = 78;
		protected readonly PanelEx Message;
		protected readonly ButtonX Ok;
		protected readonly ButtonX Cancel;

		protected SimpleInputDialog()
		{
			PictureBox icon = new PictureBox { Location = new Point(10, 10), Size = new Size(32, 32), BackColor = Color.Transparent, SizeMode = PictureBoxSizeMode.Zoom };
			Message = new PanelEx { Location = new Point(MarginLeft, 17), Size = new Size(InputWidth, 53), CanvasColor = SystemColors.Control };
			Message.Style.WordWrap = true;
			Message.Style.LineAlignment = StringAlignment.Near;
			Ok = new ButtonX { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(77, 24), ColorTable = eButtonColor.Office2007WithBackground };
			Cancel = new ButtonX { Text = "Annuler", DialogResult = DialogResult.Cancel, Size = new Size(77, 24), ColorTable = eButtonColor.Office2007WithBackground };
			Controls.AddRange(new Control[] { icon, Message, Ok, Cancel });
			AcceptButton = Ok;
			base.CancelButton = Cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowIcon = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(MarginLeft + InputWidth + 10, nextTop + 40);
			PlaceButtons();
			if (!Globals.DesignModeFlag)
			{
				icon.Image = SystemIcons.Question.ToBitmap();
				_Divers.ChangeForeColor(Message);
			}
		}

		/// <summary>Adds an input control under the previous one, the whole width of the message.</summary>
		protected T AddInput<T>(T input, int height = 20) where T : Control
		{
			input.Location = new Point(MarginLeft, nextTop);
			input.Size = new Size(InputWidth, height);
			input.TabIndex = Controls.Count;
			Controls.Add(input);
			nextTop += height + 8;
			ClientSize = new Size(ClientSize.Width, nextTop + 40);
			PlaceButtons();
			return input;
		}

		protected static DateTimeInput NewDateInput(string customFormat)
		{
			DateTimeInput input = new DateTimeInput { Value = DateTime.Today };
			if (customFormat != null)
			{
				input.Format = eDateTimePickerFormat.Custom;
				input.CustomFormat = customFormat;
			}
			else
			{
				input.Format = eDateTimePickerFormat.Short;
			}
			return input;
		}

		private void PlaceButtons()
		{
			Cancel.Location = new Point(ClientSize.Width - Cancel.Width - 10, ClientSize.Height - 34);
			Ok.Location = new Point(Cancel.Left - Ok.Width - 6, Cancel.Top);
		}
	}

	/// <summary>Asks for a whole number within MinValue and MaxValue.</summary>
	internal class IntegerInputDialog : SimpleInputDialog
	{
		internal readonly PanelEx messagePanel;
		internal readonly ButtonX cancelButton;
		internal readonly IntegerInput integerInput;

		public IntegerInputDialog()
		{
			messagePanel = Message;
			cancelButton = Cancel;
			integerInput = AddInput(new IntegerInput());
		}
	}

	/// <summary>Asks for two whole numbers.</summary>
	internal class TwoIntsDialog : SimpleInputDialog
	{
		internal readonly PanelEx MessagePanel;
		internal readonly ButtonX CancelActionButton;
		internal readonly IntegerInput FirstNumberInput;
		internal readonly IntegerInput SecondNumberInput;

		public TwoIntsDialog()
		{
			MessagePanel = Message;
			CancelActionButton = Cancel;
			FirstNumberInput = AddInput(new IntegerInput());
			SecondNumberInput = AddInput(new IntegerInput());
		}
	}

	/// <summary>Asks for a decimal number shown with DisplayFormat.</summary>
	internal class DoubleInputDialog : SimpleInputDialog
	{
		internal readonly PanelEx messagePanel;
		internal readonly ButtonX cancelButton;
		internal readonly DoubleInput doubleInput;

		public DoubleInputDialog()
		{
			messagePanel = Message;
			cancelButton = Cancel;
			doubleInput = AddInput(new DoubleInput());
		}
	}

	/// <summary>Asks for a date.</summary>
	internal class DateSelectDialog : SimpleInputDialog
	{
		internal readonly PanelEx headerPanel;
		internal readonly ButtonX cancelButton;
		internal readonly DateTimeInput dateInput;

		public DateSelectDialog()
		{
			headerPanel = Message;
			cancelButton = Cancel;
			dateInput = AddInput(NewDateInput(null));
		}
	}

	/// <summary>Asks for a date and time, in the format the caller sets (CustomFormat).</summary>
	internal class DateTimeDialog : SimpleInputDialog
	{
		internal readonly PanelEx MessagePanel;
		internal readonly ButtonX CancelActionButton;
		internal readonly DateTimeInput DateInput;

		public DateTimeDialog()
		{
			MessagePanel = Message;
			CancelActionButton = Cancel;
			DateInput = AddInput(NewDateInput("dd/MM/yyyy HH:mm"));
		}
	}

	/// <summary>Asks for a period: a start and an end date; OK is refused while the end is before the start.</summary>
	internal class DateRangeDialog : SimpleInputDialog
	{
		internal readonly PanelEx MessagePanel;
		internal readonly ButtonX CancelActionButton;
		internal readonly DateTimeInput StartDateInput;
		internal readonly DateTimeInput EndDateInput;

		public DateRangeDialog()
		{
			MessagePanel = Message;
			CancelActionButton = Cancel;
			StartDateInput = AddInput(NewDateInput("dd/MM/yyyy"));
			EndDateInput = AddInput(NewDateInput("dd/MM/yyyy"));
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK && EndDateInput.Value < StartDateInput.Value)
			{
				e.Cancel = true;
				EndDateInput.Focus();
				return;
			}
			base.OnFormClosing(e);
		}
	}

	/// <summary>Asks for one item of a list.</summary>
	internal class SelectionDialog2 : SimpleInputDialog
	{
		internal readonly PanelEx infoPanel;
		internal readonly ButtonX okButton;
		internal readonly ButtonX cancelButton;
		internal readonly ComboBoxEx itemComboBox;

		public SelectionDialog2()
		{
			infoPanel = Message;
			okButton = Ok;
			cancelButton = Cancel;
			itemComboBox = AddInput(new ComboBoxEx { DropDownStyle = ComboBoxStyle.DropDownList });
		}
	}

	/// <summary>Asks for two items of lists.</summary>
	internal class ComboSelectDialog : SimpleInputDialog
	{
		internal readonly PanelEx headerPanel;
		internal readonly ButtonX cancelButton;
		internal readonly ComboBoxEx firstCombo;
		internal readonly ComboBoxEx secondCombo;

		public ComboSelectDialog()
		{
			headerPanel = Message;
			cancelButton = Cancel;
			firstCombo = AddInput(new ComboBoxEx { DropDownStyle = ComboBoxStyle.DropDownList });
			secondCombo = AddInput(new ComboBoxEx { DropDownStyle = ComboBoxStyle.DropDownList });
		}
	}
}
