/*
 * One-method contract for objects that build their columns when CreateColumns is called.
 */
namespace RennoRio.GridPro {
	using System.Windows.Forms;

	public interface ICreateColumns {
	void CreateColumns();
}
}
