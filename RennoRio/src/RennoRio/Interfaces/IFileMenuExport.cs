/*
 * One-method contract for the File menu Export command.
 */
namespace RennoRio.Interfaces {
	public interface IFileMenuExport {
	void FileMenuExport();
}
}
