/*
 * Customizer hook that receives a dialog's Form when the dialog loads.
 */
namespace RennoRio.ICustomizers {
	using System.Windows.Forms;

	public interface IDialogLoadCustomizer {
	void DialogLoadCustomize(Form WindowsForm);
}
}
