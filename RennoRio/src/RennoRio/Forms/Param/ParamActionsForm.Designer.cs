namespace RennoRio.Forms.Param
{
    public partial class ParamActionsForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IExternalForm, System.IDisposable, RennoRio.Interfaces.IEditMenuNew, RennoRio.Interfaces.IEditMenuDuplicate, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete
    {
        void RennoRio.Interfaces.IExternalForm.Close()
        {
            Close();
        }

        string RennoRio.Interfaces.IExternalForm.Name
        {
            get => Name;
            set => Name = value;
        }
    }
}
