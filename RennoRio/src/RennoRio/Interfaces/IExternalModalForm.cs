/*
 * Adds a modal ShowDialog to IExternalForm, optionally given an owner, and returns the
 * DialogResult.
 */
using System.Windows.Forms;
using RennoRio.Interfaces;

namespace RennoRio.Interfaces {
	public interface IExternalModalForm : IExternalForm {
	DialogResult ShowDialog();
	DialogResult ShowDialog(IWin32Window owner);
}
}
