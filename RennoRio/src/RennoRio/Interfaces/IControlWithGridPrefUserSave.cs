/*
 * Control that saves its grid user preferences when asked to.
 */
namespace RennoRio.Interfaces {
	public interface IControlWithGridPrefUserSave {
	void DoPrefUserSave();
}
}
