using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;

namespace RennoRio._Dialogs
{
	/// <summary>
	/// Asks for two dates under a message; OK (Enter) accepts them, Button2 (Escape) cancels.
	/// </summary>
	public class DialogAskDates : BaseForm2007
	{
		internal PanelEx TextPanel = new PanelEx();
		internal MercatorDateTimeInput dateTimeInput1 = new MercatorDateTimeInput();
		internal MercatorDateTimeInput dateTimeInput2 = new MercatorDateTimeInput();
		internal ButtonX Button1 = new ButtonX();
		internal ButtonX Button2 = new ButtonX();

		public DialogAskDates()
		{
			ClientSize = new Size(360, 150);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			TextPanel.Location = new Point(12, 12);
			TextPanel.Size = new Size(336, 50);
			TextPanel.Style.WordWrap = true;
			dateTimeInput1.Location = new Point(60, 75);
			dateTimeInput2.Location = new Point(190, 75);
			dateTimeInput1.Size = dateTimeInput2.Size = new Size(110, 20);
			Button1.Text = "OK";
			Button1.DialogResult = DialogResult.OK;
			Button1.Location = new Point(190, 114);
			Button2.DialogResult = DialogResult.Cancel;
			Button2.Location = new Point(271, 114);
			foreach (ButtonX b in new[] { Button1, Button2 })
			{
				b.Size = new Size(77, 24);
				b.ColorTable = eButtonColor.Office2007WithBackground;
			}
			Controls.AddRange(new Control[] { TextPanel, dateTimeInput1, dateTimeInput2, Button1, Button2 });
			AcceptButton = Button1;
			CancelButton = Button2;
		}
	}
}
