/*
 * Explicitly implements IExternalForm's Close and Name by forwarding them to the form's own Close
 * method and Name property.
 */
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;



namespace RennoRio.Forms.Param
{
    public partial class ParamUsersForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        void IExternalForm.Close()      => Close();
        /// <summary>
        /// Both accessors forward to the form's Name, so reading through IExternalForm shows the
        /// form's current name.
        /// </summary>
        string IExternalForm.Name       { get => Name; set => Name = value; }
    }
}
