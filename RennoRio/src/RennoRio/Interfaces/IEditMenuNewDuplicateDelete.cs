/*
 * Base of the New, Duplicate and Delete menu contracts; it exposes their shared ButtonXPro.
 */
using RennoRio.BoutonsPro;

namespace RennoRio.Interfaces {
	using System.Windows.Forms;

	public interface IEditMenuNewDuplicateDelete {
	ButtonXPro ButtonXProForNewDuplicateDelete { get; }
}
}
