/*
 * Implements IExternalForm explicitly, so code holding only an IExternalForm reference can close
 * this form and read or set its name through the form's own Close method and Name property.
 */
#region usings

using RennoRio._BaseClasses;
using RennoRio.Interfaces;

#endregion

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, IExternalForm,
                                              IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete,
                                              IFileMenuExport, IFileMenuImport
    {
        #region FormulaEnum enum

        private enum FormulaEnum
        {
            Zero,
            One,
            Two
        }

        #endregion

        #region IExternalForm Members

        /// <summary>
        /// Explicit implementation makes this member callable only through an IExternalForm
        /// reference.
        /// </summary>
        void IExternalForm.Close()
        {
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
