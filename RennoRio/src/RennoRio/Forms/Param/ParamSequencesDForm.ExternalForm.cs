/*
 * Exposes the form through IExternalForm by explicitly implementing Close and Name, each
 * forwarding to the form's own Close method and Name property.
 */
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param {
    public partial class ParamSequencesDForm : BaseForm,IExternalForm {
        private enum FormulaEnum { FirstFormula,SecondFormula,ThirdFormula }
        
        #region Implementation of IExternalForm

        /// <summary>
        /// Explicit implementation, so this member is callable only through an IExternalForm
        /// reference.
        /// </summary>
        void IExternalForm.Close() {
            Close();
        }

        string IExternalForm.Name {
            get { return Name; }
            set { Name = value; }
        }

        #endregion
    }
}
