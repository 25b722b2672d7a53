/*
 * Feeds an editor form its syntax type together with a file, text content, or database content.
 */
namespace RennoRio.Interfaces {
	public interface IPromptEditorForm {
	void PassFile(string syntaxEditorType, string defaultFile);
	void PassContent(string syntaxEditorType, string defaultContent);
	void PassDbContent(string syntaxEditorType, string defaultDbName, string defaultDbContent);
}
}
