/*
 * Customizer hook that receives a Form so its grids can be adjusted.
 */
namespace RennoRio.ICustomizers {
	using System.Windows.Forms;

	public interface IFormGridCustomizer {
	void FormGridCustomize(Form WindowsForm);
}
}
