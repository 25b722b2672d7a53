/*
 * Customizer hook that receives a Form when the form loads.
 */
namespace RennoRio.ICustomizers {
	using System.Windows.Forms;

	public interface IFormLoadCustomizer {
	void FormLoadCustomize(Form WindowsForm);
}
}
