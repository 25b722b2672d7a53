/*
 * Print or preview hook for a Form in a PrintPrevEnum mode, returning a bool.
 */
namespace RennoRio.ICustomizers {
	using System.Windows.Forms;

	public interface IPrintPrevCustomizer {
	bool PrintPrevCustomize(Form WindowsForm, PrintPrevEnum PrintMode);
}
}
