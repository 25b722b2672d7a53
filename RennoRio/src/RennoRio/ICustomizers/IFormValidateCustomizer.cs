/*
 * Validation hook for a Form that answers with a bool.
 */
namespace RennoRio.ICustomizers {
	using System.Windows.Forms;

	public interface IFormValidateCustomizer {
	bool FormValidateCustomize(Form WindowsForm);
}
}
