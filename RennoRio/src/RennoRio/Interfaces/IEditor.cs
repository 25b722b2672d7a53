/*
 * Editor control with a settable ReadOnly switch and a replaceable default context menu.
 */
namespace RennoRio.Interfaces {
	using System.Windows.Forms;

	public interface IEditor : IControl {
	bool ReadOnly { get; set; }
	ContextMenuStrip DefaultMenu { get; set; }
}
}
