/*
 * Read-only-capable combo box that holds the control passed to its constructor.
 */
using System.ComponentModel;
using System.Windows.Forms;
using RennoRio._BaseClasses;

namespace RennoRio.MovableControls.Tools
{
	[ToolboxItem(false)]
	[DesignerCategory("")]
	class ComboBoxNote : ComboBoxExReadOnly
	{
		internal Control _associatedNote;

		internal ComboBoxNote(Control associatedNote)
		{
			this._associatedNote = associatedNote;
		}
	}
}
