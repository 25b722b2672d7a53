/*
 * Edit menu Delete command, built on the shared New/Duplicate/Delete button contract.
 */
namespace RennoRio.Interfaces {
	using System.Windows.Forms;

	public interface IEditMenuDelete : IEditMenuNewDuplicateDelete {
	void EditMenuDelete();
}
}
