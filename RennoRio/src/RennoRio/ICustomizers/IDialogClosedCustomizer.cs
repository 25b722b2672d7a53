/*
 * Customizer hook that receives a dialog's Form when the dialog closes.
 */
namespace RennoRio.ICustomizers {
	using System.Windows.Forms;

	public interface IDialogClosedCustomizer {
	void DialogClosedCustomize(Form WindowsForm);
}
}
