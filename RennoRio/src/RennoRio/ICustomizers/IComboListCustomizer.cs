/*
 * Customizer hook that is handed a combo box or tree to adjust its list.
 */
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.ICustomizers {
	public interface IComboListCustomizer {
	void ComboListCustomize(IMovableComboBoxOrTree combo);
}
}
