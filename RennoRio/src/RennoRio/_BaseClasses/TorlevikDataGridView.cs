/*
 * A DataGridView that limits typing in numeric cells and writes zero into the bound DataTable row
 * when such a cell is left empty. A cell counts as integer or decimal by its value type, or by its
 * column name appearing in ForceIntegerFormat or ForceDecimalFormat; names are compared
 * case-insensitively after trimming. The constructor sets the culture from Globals and hooks the
 * two handlers. EditingControlShowing attaches the key filter to each editing control, and
 * CellValidating performs the zero replacement.
 */
namespace RennoRio._BaseClasses
{
	[System.ComponentModel.ToolboxItem(false)]
	[System.ComponentModel.DesignerCategory("")]
	public class TorlevikDataGridView: System.Windows.Forms.DataGridView
	{
	    /// <summary>
	    /// When true, an empty numeric cell is left as it is instead of being set to 0.
	    /// </summary>
	    private bool ignoreReplaceZero = false;
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("Don't replace cell content by zero in empty numeric cells"), System.ComponentModel.DefaultValue(false)]
        public bool IgnoreReplaceZero
        {
            get { return ignoreReplaceZero; }
            set { ignoreReplaceZero = value; }
        }

        /// <summary>
        /// These names are consulted only when the value type is not already integer, which lets
        /// string columns accept digits only.
        /// </summary>
        private string[] forceIntegerFormat;
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("Force integer format (only for string columns)"), System.ComponentModel.DefaultValue((string)null)]
        public string[] ForceIntegerFormat
        {
            get { return forceIntegerFormat; }
            set { forceIntegerFormat = value; }
        }

        private string[] forceDecimalFormat;
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("Force decimal format (only for string columns)"), System.ComponentModel.DefaultValue((string)null)]
        public string[] ForceDecimalFormat
        {
            get { return forceDecimalFormat; }
            set { forceDecimalFormat = value; }
        }
		public TorlevikDataGridView()
		{
            // The culture is applied each time a grid is constructed, based on Globals.Langue and
            // Globals.DateMdyFlag.
            _Divers.SetCultureFromLangue(Globals.Langue, Globals.DateMdyFlag);
			BackgroundColor=System.Drawing.Color.White;
			this.EditingControlShowing+=new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(TorlevikDataGridView_EditingControlShowing);
            this.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(TorlevikDataGridView_CellValidating);
		}

        private void TorlevikDataGridView_EditingControlShowing(object sender, System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses editing controls across cells, so removing the handler before adding
            // it keeps exactly one subscription; otherwise each cell edit would stack another
            // handler.
            e.Control.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(EditingControl_KeyPress);
            e.Control.KeyPress += new System.Windows.Forms.KeyPressEventHandler(EditingControl_KeyPress);
        }

        private void EditingControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Control characters such as backspace always pass, so editing keys keep working.
            if (char.IsControl(e.KeyChar) || CurrentCell==null)
                return;

            System.Type type = CurrentCell.ValueType;
            // The decimal test runs first, so a column listed in both name arrays is treated as
            // decimal.
            if (IsDecimal(CurrentCell))
            {
                // char.IsNumber accepts '²' and '³', so these are rejected explicitly; '.' is the
                // only non-digit let through, which means ',' is blocked.
                if (!char.IsNumber(e.KeyChar) || e.KeyChar=='²' || e.KeyChar=='³')
                    if (e.KeyChar != '.')
                    {
                        e.Handled = true;
                        return;
                    }
                // A second '.' is refused: with "12.5" already typed, pressing '.' finds index 2
                // and the key is handled.
                if (e.KeyChar=='.')
                    if (this.CurrentCell.EditedFormattedValue.ToString().IndexOf('.') > -1)
                        e.Handled = true;
            }
            else if (IsInteger(CurrentCell))
            {
                // Integer cells accept digits only; signs and separators are blocked.
                if (!char.IsNumber(e.KeyChar) || e.KeyChar=='²' || e.KeyChar=='³')
                    e.Handled = true;
            }
            return;
        }

        private void TorlevikDataGridView_CellValidating(object sender, System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
        {
            System.Type type = CurrentCell.ValueType;
            if (IsInteger(CurrentCell) || IsDecimal(CurrentCell))
            {
                // Blank text, or text equal to the pooled value, counts as empty.
                if (e.FormattedValue.ToString().Trim() == "" || e.FormattedValue.ToString().Trim() == StringTable.StringPool.GetString(4744))
                {
                    // The zero is written only when DataSource is itself a DataTable; with any
                    // other source nothing is changed, and validation is never cancelled.
                    if (!ignoreReplaceZero)
                        if ((DataSource is System.Data.DataTable))
                        {
                            // Resolves the table row through the grid row's bound item, so sorting
                            // and filtering of the view do not change which record is written.
                            System.Data.DataRowView drv = Rows[e.RowIndex].DataBoundItem as System.Data.DataRowView;
                            if (drv != null)
                                drv.Row[Columns[e.ColumnIndex].Name] = 0;
                        }
                }
            }
        }

        /// <summary>
        /// The type is read from CurrentCell while the name lookup uses the parameter; every caller
        /// passes CurrentCell, so both refer to the same cell.
        /// </summary>
        private bool IsInteger(System.Windows.Forms.DataGridViewCell cell)
        {
            System.Type type = CurrentCell.ValueType;
            // Only short, int and long count by type; other integer types qualify only through
            // ForceIntegerFormat.
            if (type == typeof(short) || type == typeof(int) || type == typeof(long))
                return true;

            if (forceIntegerFormat != null)
                foreach (string n in forceIntegerFormat)
                    if (n.ToUpper().Trim() == cell.DataGridView.Columns[cell.ColumnIndex].Name.ToUpper().Trim())
                        return true;
            return false;
        }

        private bool IsDecimal(System.Windows.Forms.DataGridViewCell cell)
        {
            System.Type type = CurrentCell.ValueType;
            // Only double and decimal count by type; float qualifies only through
            // ForceDecimalFormat.
            if (type == typeof(double) || type == typeof(decimal))
                return true;

            if (forceDecimalFormat != null)
                foreach (string n in forceDecimalFormat)
                    if (n.ToUpper().Trim() == cell.DataGridView.Columns[cell.ColumnIndex].Name.ToUpper().Trim())
                        return true;
            return false;
        }
	}
}
