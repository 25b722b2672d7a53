/*
 * Text box whose only change is that command keys are ignored while it is read-only.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	[ToolboxItem(false), DesignerCategory("")]
	public class TextBoxX : DevComponents.DotNetBar.Controls.TextBoxX
	{
		public TextBoxX()
		{
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool result;
			// Returning false without calling the base leaves the keystroke unhandled here.
			if (base.ReadOnly)
			{
				result = false;
			}
			else
			{
				result = base.ProcessCmdKey(ref msg, keyData);
			}
			return result;
		}
	}
}
