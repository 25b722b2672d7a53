/*
 * Text box cell for doubles that takes its display format, minimum, maximum and enabled state from
 * its owning DataGridViewDoubleTextBoxColumn. GetFormattedValue and Paint apply the same display
 * rules. DBNull shows blank, near-zero values show blank when HideZero is set, and values outside
 * the column's range show as the bound they pass. InitializeEditingControl copies the column's
 * settings onto the editing control, and ParseFormattedValue strips spaces so that formatted text
 * parses back. Paint, InitializeEditingControl and KeyEntersEditMode call the column's
 * OnBeforeCellPaint for the cell before they read its settings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace RennoRio.GridPro
{
    public class DataGridViewDoubleTextBoxCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Per-cell flag: when set, values that round to zero at five decimals display as empty
        /// text.
        /// </summary>
        private bool _HideZero;

        public DataGridViewDoubleTextBoxCell()
        {
            // Takes the column's HideZero only if an owning DataGridViewDoubleTextBoxColumn is
            // already set during construction; otherwise the flag starts false.
            if (this.OwningColumn is DataGridViewDoubleTextBoxColumn)
            {
                _HideZero = ((DataGridViewDoubleTextBoxColumn)OwningColumn).HideZero;
            }
        }

        [System.ComponentModel.Description("Indicates cell content is hidden when containing zero")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        public bool HideZero
        {            get { return _HideZero; }            set { _HideZero = value; }      }

        #region DataGridViewCell

        // Override the Clone method so that the HideZero property is copied.
        public override object Clone()
        {
            // base.Clone yields a cell of this type whose private flag holds only what the
            // constructor set, so a clone without the next line could lose this cell's HideZero.
            DataGridViewDoubleTextBoxCell cell = (DataGridViewDoubleTextBoxCell)base.Clone();
            cell._HideZero = this._HideZero;
            return cell;
        }

        public override System.Type EditType
        {
            get
            {
                // The grid hosts an editing control of this type when the cell enters edit mode.
                return typeof(DataGridViewDoubleTextBoxEditingControl);
            }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            DetachEditingControl();

            // Set the value of the editing control to the current cell value.
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewDoubleTextBoxEditingControl ctl = DataGridView.EditingControl as DataGridViewDoubleTextBoxEditingControl;
            DataGridViewDoubleTextBoxColumn col = this.OwningColumn as DataGridViewDoubleTextBoxColumn;
            if (col != null)
            {
                if (ctl != null)
                {
                    col.OnBeforeCellPaint(rowIndex, this.ColumnIndex);
                    // The control gets the column's format, bounds and enabled state, plus the row
                    // and column it edits.
                    ctl.DisplayFormat = col.DisplayFormat;
                    ctl.MinValue = col.MinValue;
                    ctl.MaxValue = col.MaxValue;
                    ctl.Enabled = col.Enabled;
                    ctl.Row = rowIndex;
                    ctl.Column = col;
                    // The control starts at 0 unless the initial text parses. TryParse leaves v at
                    // 0 on failure, so text such as "abc" or a non-string value both edit as 0,
                    // while "1 234,5" is parsed as "1234,5" under the current culture.
                    double v = 0d;
                    if (initialFormattedValue is string)
                    {
                        if (initialFormattedValue != DBNull.Value)
                        {
                            // on rend le textBox editable sans les espaces du formatName
                            Double.TryParse(initialFormattedValue.ToString().Replace(" ", ""), out v);
                        }
                    }
                    ctl.Value = v;
                }
            }
        }

        #region Affichage

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            DataGridViewDoubleTextBoxColumn col = this.OwningColumn as DataGridViewDoubleTextBoxColumn;
            if (col != null)
            {
                base.GetFormattedValue(
                      value, rowIndex, ref cellStyle,
                      valueTypeConverter, formattedValueTypeConverter,
                      context);

                // DBNull shows blank whatever the format or range.
                if (value == DBNull.Value)
                {
                    return "";
                }
                else
                {
                    double dVal = Convert.ToDouble(value);
                    // Rounding to five decimals makes tiny remainders count as zero: 0.000004
                    // rounds to 0 and is hidden, while 0.00001 is shown.
                    if (_HideZero && Math.Round(dVal, 5) == 0d)
                    {
                        return "";
                    }

                    // Out-of-range values display the bound, not the stored value. With MaxValue
                    // 100, a value of 150 shows as 100 in the column's format, and the stored 150
                    // is left unchanged.
                    if (dVal > col.MaxValue)
                    {
                        // The format is spliced into the pattern, so DisplayFormat "N2" gives
                        // "{0:N2}". TrimStart removes any leading spaces the format produces.
                        return string.Format("{0:" + col.DisplayFormat + "}", col.MaxValue).TrimStart();
                    }

                    else if (dVal < col.MinValue)
                    {
                        return string.Format("{0:" + col.DisplayFormat + "}", col.MinValue).TrimStart();
                    }

                    return string.Format("{0:" + col.DisplayFormat + "}", value).TrimStart();
                }
            }
            else
            {
                // Cells whose column is of another type keep the stock formatting.
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context); ;
            }
        }
        #endregion
        #region Saisie utilisateur
        public override object ParseFormattedValue(
                  object formattedValue, DataGridViewCellStyle cellStyle,
                  TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (formattedValue is string)
            {
                // Spaces are removed so that text shown with space group separators, such as "1
                // 234", converts back as 1234.
                formattedValue = formattedValue.ToString().Replace(" ", "");
            }

            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        protected override void Paint(
                  Graphics graphics, Rectangle clipBounds,
                  Rectangle cellBounds, int rowIndex,
                  DataGridViewElementStates cellState, object value,
                  object formattedValue, string errorText,
                  DataGridViewCellStyle cellStyle,
                  DataGridViewAdvancedBorderStyle advancedBorderStyle,
                  DataGridViewPaintParts paintParts)
        {            
            DataGridViewDoubleTextBoxColumn col = this.OwningColumn as DataGridViewDoubleTextBoxColumn;
            if (col != null)
            {
                // Only data rows 0 to RowCount - 1 are reformatted; in every other case the
                // incoming formattedValue is painted unchanged.
                if (rowIndex >= 0)
                {
                    if (rowIndex < DataGridView.RowCount)
                    {
                        col.OnBeforeCellPaint(rowIndex, this.ColumnIndex);
                        // These branches repeat the GetFormattedValue rules so painted text and
                        // formatted value agree; changing one set of rules without the other would
                        // make them differ.
                        if (value == DBNull.Value)
                        {
                            formattedValue = "";
                        }
                        else
                        {
                            double dVal = Convert.ToDouble(value);
                            if (_HideZero && Math.Round(dVal, 5) == 0d)
                            {
                                formattedValue = "";
                            }
                            else if (dVal > col.MaxValue)
                            {
                                formattedValue = string.Format("{0:" + col.DisplayFormat + "}", col.MaxValue).TrimStart();
                            }
                            else if (dVal < col.MinValue)
                            {
                                formattedValue = string.Format("{0:" + col.DisplayFormat + "}", col.MinValue).TrimStart();
                            }
                            else
                            {
                                formattedValue = string.Format("{0:" + col.DisplayFormat + "}", value).TrimStart();
                            }
                        }
                    }
                }
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        #endregion

        public override bool KeyEntersEditMode(KeyEventArgs e)
        {
            // est verrouillé ?
            DataGridViewDoubleTextBoxColumn col = this.OwningColumn as DataGridViewDoubleTextBoxColumn;
            if (col != null)
            {
                col.OnBeforeCellPaint(this.RowIndex, this.ColumnIndex);
                // When the column is disabled, keystrokes do not start editing; Enabled is read
                // only after OnBeforeCellPaint has run for this cell.
                if (!col.Enabled)
                {
                    return false;
                }
            }
            return base.KeyEntersEditMode(e);
        }
        #endregion
    }
}
