using System.Windows.Forms;
using RennoRio.Interfaces;

namespace RennoRio.Interfaces {
	public interface IExternalModalForm : IExternalForm {
	/// <summary>
	/// Blocking show; the owner overload keeps the dialog above that window.
	/// </summary>
	void ShowModal();
	void ShowModal(IWin32Window owner);
}
}
