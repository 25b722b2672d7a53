/*
 * One-method contract for the File menu Import command.
 */
namespace RennoRio.Interfaces {
	public interface IFileMenuImport {
	void FileMenuImport();
}
}
