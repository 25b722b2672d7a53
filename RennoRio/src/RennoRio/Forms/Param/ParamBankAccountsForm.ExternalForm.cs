/*
 * Lets callers holding this form as IExternalForm close and rename it by forwarding to the form's
 * own Close and Name.
 */
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
    public partial class ParamBankAccountsForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        #region Interface IExternalForm

        void IExternalForm.Close()
        {
            // Unqualified Close resolves to the form's method, not this explicit interface member,
            // so it does not recurse.
            Close();
        }

        string IExternalForm.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        #endregion
    }
}
