/*
 * A DataGridView text-box column whose cells are DataGridViewDoubleTextBoxCell instances,
 * right-aligned by default. It holds a numeric display format, bounds, and enabled and hide-zero
 * flags. Changing DisplayFormat to fewer decimals can round the values in the bound DataTable
 * column when auto-rounding is on; any real change then raises DisplayFormatChanged with the old
 * format. BeforeCellPaint and KeyPressedRefused are raised only through the internal On...
 * methods.
 */
#region using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using MercatorApi;
using RennoRio;
using DevComponents.DotNetBar.Controls;

#endregion

namespace RennoRio.GridPro
{
    public class DataGridViewDoubleTextBoxColumn : DataGridViewTextBoxColumn
    {
        #region Event Handler Delegates

        /// <summary>
        /// Raised through OnKeyPressedRefused with the row index and the refused character.
        /// </summary>
        public event KeyPressedRefusedHandler KeyPressedRefused;

        public event DisplayFormatChangedHandler DisplayFormatChanged;

        #endregion

        #region Display and Format

        string displayFormat = "### ### ### ##0.00";
        /// <summary>
        /// Indicates Numeric String Format that is used to format the numeric value entered for display purpose.
        /// </summary>
        [Description("Indicates Numeric String Format that is used to format the numeric value entered for display purpose.")]
        [DefaultValue("### ### ### ##0.00")]
        public string DisplayFormat
        {
            get
            {
                return displayFormat;
            }
            set
            {
                // The old format is kept so it can be compared, used to work out the old decimal
                // count, and passed to DisplayFormatChanged.
                string oldValue = displayFormat;
                displayFormat = value;
 
                // Assigning the same format again does nothing more: no rounding and no event.
                if (oldValue != value)
                {
                    // Rounding needs all of these: the flag is on, the column is in a grid, the
                    // grid is bound to a DataTable, DataPropertyName names an existing column, and
                    // neither format is null.
                    if(mayAutoRoundValuesWhenDisplayFormatChanges)
                    {
                        if(this.DataGridView != null)
                        {
                            if(this.DataGridView.DataSource is DataTable)
                            {
                                if (string.IsNullOrEmpty(this.DataPropertyName) == false){
                                    if(((DataTable)this.DataGridView.DataSource).Columns.Contains(this.DataPropertyName) 
                                        && oldValue != null && value != null)
                                    {
                                        int oldDisplayNbOfDecimal = Api.DecFromDisplayFormat(oldValue);
                                        int newDisplayNbOfDecimal = Api.DecFromDisplayFormat(value);
                                        // Only narrowing rounds values. If
                                        // Api.DecFromDisplayFormat gives 2 for the old format and
                                        // 0 for the new one, a stored 3.46 becomes
                                        // Math.Round(3.46, 0) = 3. Math.Round rounds halves to
                                        // even, so 2.5 becomes 2.
                                        if (newDisplayNbOfDecimal < oldDisplayNbOfDecimal)
                                        {
                                            // Each row's value is written back through
                                            // Api.SmartReplace, together with the old decimal
                                            // count.
                                            foreach (DataRow dataRow in ((DataTable)this.DataGridView.DataSource).Rows)
                                                Api.SmartReplace(dataRow, this.DataPropertyName,
                                                    Math.Round(Convert.ToDouble(dataRow[this.DataPropertyName]), newDisplayNbOfDecimal),
                                                    oldDisplayNbOfDecimal);
                                        }   
                                    }
                                }
                            }
                        }
                    }

                    // The event fires after the field is updated, so handlers read the new format
                    // from the column and the old one from the event args.
                    if (DisplayFormatChanged != null)
                        DisplayFormatChanged(this, new DisplayFormatChangedEventArgs(oldValue));
                }
            }
        }

        /// <summary>
        /// Only toggles the flag checked by the DisplayFormat setter; it must be set before the
        /// format changes for rounding to happen.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoRoundValuesWhenDisplayFormatChanges
        {
            get
            {
                return mayAutoRoundValuesWhenDisplayFormatChanges;
            }
            set
            {
                mayAutoRoundValuesWhenDisplayFormatChanges = value;
            }
        }

        bool mayAutoRoundValuesWhenDisplayFormatChanges = false;

        #endregion
 
        #region Behavior

        bool enabled = true;
        /// <summary>
        /// Indicates whether the control can respond to user interaction.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether the control can respond to user interaction.")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        bool hideZero = false;
        [DefaultValue(false)]
        [Description("Indicates cell content is hidden when containing zero")]
        [Browsable(true)]
        [Category("Behavior")]
        public bool HideZero
        {
            get
            {
                return hideZero;
            }

            set
            {
                hideZero = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cell has up-down buttons.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this cell has up-down buttons; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(false)]
        public bool ShowUpDown
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the increment which will be added or subtracted when the user
        /// presses the cell up and down arrows respectively.
        /// </summary>
        /// <value> The increment added or subtracted when the user presses the cell up and down arrows</value>
        [DefaultValue(0d)]
        public double Increment
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// By default the bounds span the full double range.
        /// </summary>
        double maxValue = double.MaxValue;
        /// <summary>
        /// Indicates maximum value that can be entered.
        /// </summary>
        [DefaultValue(double.MaxValue)]
        [Description("Indicates maximum value that can be entered.")]
        public double MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
            }
        }

        double minValue = double.MinValue;
        /// <summary>
        /// Indicates minimum value that can be entered.
        /// </summary>
        [Description("Indicates minimum value that can be entered.")]
        [DefaultValue(double.MinValue)]
        public double MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs right before a DoubleInput Cell is painted.
        /// </summary>
        [Description("Occurs right before a DoubleInput Cell is painted.")]
        public event EventHandler<BeforeCellPaintEventArgs> BeforeCellPaint;
        #endregion

        #region Internal Implementation

        /// <summary>
        /// Initializes a new instance of the DataGridViewDoubleTextBoxColumn class.
        /// </summary>
        public DataGridViewDoubleTextBoxColumn()
        {
            // Every new cell in this column is cloned from this template, so it is a
            // DataGridViewDoubleTextBoxCell.
            this.CellTemplate = new DataGridViewDoubleTextBoxCell();
            this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        /// <summary>
        /// With no subscribers nothing happens; otherwise a new args object carrying the row and
        /// column indices is created for each call.
        /// </summary>
        internal void OnBeforeCellPaint(int rowIndex, int columnIndex)
        {
            if (BeforeCellPaint != null)
            {
                BeforeCellPaint(this, new BeforeCellPaintEventArgs(rowIndex, columnIndex));
            }
        }

        /// <summary>
        /// Virtual, so a derived column can replace or add to the notification for a refused key.
        /// </summary>
        internal virtual void OnKeyPressedRefused(int rowIndex, char chCar)
        {
            if (KeyPressedRefused != null)
                KeyPressedRefused(this, new KeyPressedRefusedEventArgs(rowIndex, chCar));
        }

        #endregion
    }
}
