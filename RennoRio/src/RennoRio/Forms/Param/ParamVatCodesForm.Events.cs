/*
 * Handles control events for the VAT codes form. A lookup reports whether the VAT codes table has
 * a row whose ColumnName matches a value. A VAT type change sets the visibility of the legislation
 * and category combo boxes. Import and export clicks go to the file menu handlers.
 */
using RennoRio.Interfaces;
using System;
using System.Data;

using RennoRio._BaseClasses;

using System.Windows.Forms;

namespace RennoRio.Forms.Param {
	public partial class ParamVatCodesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuImport, IFileMenuExport
    {

		#region Form controls
		private bool VatCodeExists(object isCol)
		{
			DataRow[] row = null;
		
			try {
				// The value is formatted straight into the DataTable.Select filter expression, so
				// it is matched as quoted text.
				row = vatCodesTable.Select(string.Format("ColumnName = '{0}'",isCol));

			} catch {
				// Any exception from Select counts as "not found".
				return false;
			}
			return row.Length>0;
		}
	
		private void OnVatTypeChanged(object sender, EventArgs e)
		{
			if (legislation == Dialogs2.StringPool.GetString(249857)) {
                // While the form is initializing, the legislation combo keeps its visibility.
                // Otherwise it is shown only when the second combo's value converts to 4.
                if (!isInitializing) comboLegislation.Visible = Convert.ToInt16(comboLegislationSecond.SelectedValue) == 4;
			}

            if (categoryComboBox != null)
            {
                // Whenever the combo exists, it is shown only for the value 1.
                categoryComboBox.Visible = Convert.ToInt16(comboLegislationSecond.SelectedValue) == 1;
            }
		}
		#endregion

		private void OnImportClicked(object sender, EventArgs e)
        {
			FileMenuImport();
		}
		
		private void OnExportClicked(object sender, EventArgs e)
        {
			FileMenuExport();        }

		/// <summary>
		///  Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
	
}
