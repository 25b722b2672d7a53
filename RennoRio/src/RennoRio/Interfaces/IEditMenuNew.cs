/*
 * Edit menu New command, built on the shared New/Duplicate/Delete button contract.
 */
namespace RennoRio.Interfaces {
	using System.Windows.Forms;

	public interface IEditMenuNew : IEditMenuNewDuplicateDelete {
	void EditMenuNew();
}
}
