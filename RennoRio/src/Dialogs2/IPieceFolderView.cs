namespace Dialogs2
{
    using RennoRio._BaseClasses;

    /// <summary>
    /// A view of a document's folder, with the combo of linked documents whose folders it can show.
    /// </summary>
    public interface IPieceFolderView
    {
        ComboBoxExReadOnly ComboBoxPieceLiees { get; }

        void SetCurrentFolder(string currentFolder);
    }
}
