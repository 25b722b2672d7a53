/*
 * Earlier-stage hook that is handed a combo box or tree to adjust its list.
 */
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.ICustomizers {
	public interface IComboListPreCustomizer {
	void ComboListPreCustomize(IMovableComboBoxOrTree combo);
}
}
