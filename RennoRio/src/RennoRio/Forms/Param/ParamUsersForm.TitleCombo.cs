/*
 * Copies a value from lookupTable into the current dataTable row when the title combo's validated
 * selection changes, or clears it when nothing is selected, and releases the component container
 * on dispose.
 */
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
    public partial class ParamUsersForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        private void HandleSelectedValueChanged(object sender, ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            // The form's CurrencyManager for dataTable supplies the row being edited: its Current
            // row, since Position counts rows in the bound view and not in dataTable.Rows.
            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[dataTable];
            // Position -1 means there is no current row to write to.
            if (currencyManager.Position == -1)
                return;

            // A null selection writes an empty string into the column.
            if (this.TitleComboBox.SelectedValue == null)
            {
                MercatorApi.Api.SmartReplace(((DataRowView)currencyManager.Current).Row, StringTable.StringPool.GetString(60248), "");
            }
            else
            {
                // The selected value goes through UnquoteSql before it is formatted into the
                // Select filter.
                DataRow[] matches = this.lookupTable.Select(string.Format(StringTable.StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(this.TitleComboBox.SelectedValue.ToString())));
                // With no match the row is left as it is and no edit is committed.
                if (matches.Length > 0)
                {
                    // If several rows match, only the first is used.
                    MercatorApi.Api.SmartReplace(((DataRowView)currencyManager.Current).Row, StringTable.StringPool.GetString(60248), matches[0][StringTable.StringPool.GetString(17453)]);
                    this.BindingContext[dataTable].EndCurrentEdit();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                if (ComponentContainer != null)
                    ComponentContainer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
