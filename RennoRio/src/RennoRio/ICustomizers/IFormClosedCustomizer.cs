/*
 * Customizer hook that receives a Form when the form closes.
 */
namespace RennoRio.ICustomizers {
	using System.Windows.Forms;

	public interface IFormClosedCustomizer {
	void FormClosedCustomize(Form WindowsForm);
}
}
