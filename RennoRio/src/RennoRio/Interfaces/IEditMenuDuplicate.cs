/*
 * Edit menu Duplicate command, built on the shared New/Duplicate/Delete button contract.
 */
namespace RennoRio.Interfaces {
	using System.Windows.Forms;

	public interface IEditMenuDuplicate : IEditMenuNewDuplicateDelete {
	void EditMenuDuplicate();
}
}
