/*
 * Forwards IExternalForm's explicitly implemented Close and Name to the form's own Close and Name,
 * and declares the VAT code version choices.
 */
using System;
using System.Windows.Forms;

using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
    public partial class ParamVatCodesForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuImport, IFileMenuExport
    {
        #region IExternalForm Members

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

        public enum VatCodeVersion
        {
            /// <summary>
            /// As the first member, this is the enum's default value.
            /// </summary>
            _none,
            LuBefore2015,
            LuFrom2015,
        }
    }
}
