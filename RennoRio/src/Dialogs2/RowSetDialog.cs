/*
 * Edits one DataRow that stores a boolean flag, a count and up to MAX_TVA numbered slots of three
 * values each, where slot i lives in three columns whose names end in i. The constructor copies
 * the first N slots into a private three-column DataTable bound to GridTva.
 * IntTvaCount_ValueChanged grows or shrinks that table to match the count. BtnOk_Click writes the
 * flag, the count and every slot back into the same DataRow. Only the OK path writes, so closing
 * with Cancel leaves the row as it was.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DevComponents.Editors;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using System.Data;

namespace Dialogs2
{
    partial class RowSetDialog : RennoRio._BaseClasses.BaseForm
    {
        /// <summary>
        /// Upper bound for probing numbered slot columns, shared by the constructor and
        /// BtnOk_Click.
        /// </summary>
        private const int MAX_TVA = 32;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="row">Row holding the settings being edited</param>
        public RowSetDialog(DataRow row, string baseFormat, string currency, bool readOnly)
        {
            dataRow = row;
            InitializeComponent();
            BtnCancel.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
            BtnOk.Enabled = ! readOnly;
            DataTable drvx = new DataTable();
            DataColumn dDrvTaux = drvx.Columns.Add(StringPool.GetString(539), typeof(double));
            DataColumn dDrvBase = drvx.Columns.Add(StringPool.GetString(4661), typeof(double));
            drvx.Columns.Add(StringPool.GetString(153784), typeof(decimal));
            // Convert.ToBoolean accepts the stored value whether it is a bool or a convertible
            // type such as an integer.
            SwitchActive.Value = Convert.ToBoolean(dataRow[StringPool.GetString(153754)]);
            SwitchActive.Enabled = !readOnly;
            // Finds the highest slot i for which all three suffixed columns exist. It stops at the
            // first gap, so slots after a missing column are never shown or written. If slot 1 is
            // incomplete, MaxValue stays at the designer's 0.
            for (int i = 1; i <= MAX_TVA; i++)
            {
                if (!dataRow.Table.Columns.Contains(StringPool.GetString(539) + i.ToString()))
                {
                    break;
                }
                if (!dataRow.Table.Columns.Contains(StringPool.GetString(4661) + i.ToString()))
                {
                    break;
                }
                if (!dataRow.Table.Columns.Contains(StringPool.GetString(153784) + i.ToString()))
                {
                    break;
                }
                IntTvaCount.MaxValue = i;
            }
            // Clamps the stored count to the slots that exist. For example, with columns for slots
            // 1 to 5 and a stored count of 7, Value becomes 5 and the grid gets 5 rows.
            IntTvaCount.Value = Math.Min(Convert.ToInt32(dataRow[StringPool.GetString(153767)]), IntTvaCount.MaxValue);
            IntTvaCount.Enabled = !readOnly;
            // Slot i of the source row becomes grid row i-1. The same index mapping is used in
            // BtnOk_Click.
            for (int i = 1; i <= IntTvaCount.Value; i++)
            {
                DataRow r = drvx.NewRow();
                r[StringPool.GetString(539)] = dataRow[StringPool.GetString(539) + i];
                r[StringPool.GetString(4661)] = dataRow[StringPool.GetString(4661) + i];
                r[StringPool.GetString(153784)] = dataRow[StringPool.GetString(153784) + i];
                drvx.Rows.Add(r);
            }
            // Turning auto-generation off before setting DataSource means only the three columns
            // added below appear. Each one binds to the matching drvx column through
            // DataPropertyName.
            GridTva.AutoGenerateColumns = false;
            GridTva.ReadOnly = readOnly;
            GridTva.DataSource = drvx;
            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn colTaux = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
            colTaux.Name = StringPool.GetString(539);
            colTaux.HeaderText = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(885820), StringPool.GetString(885827), StringPool.GetString(885838));
            colTaux.Width = 85;
            colTaux.DisplayFormat = RennoRio.Globals.PictQ;
            colTaux.DataPropertyName = StringPool.GetString(539);
            colTaux.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colTaux.SortMode = DataGridViewColumnSortMode.NotSortable;
            colTaux.Increment = 0;
            GridTva.Columns.Add(colTaux);
            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn colBase = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
            colBase.Name = StringPool.GetString(4661);
            // The currency text is appended to the localized header. baseFormat, set a few lines
            // below, controls how this column's values are displayed.
            colBase.HeaderText = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(850118), StringPool.GetString(850129), StringPool.GetString(267490)) + " " + currency;
            colBase.Width = 100;
            colBase.DisplayFormat = baseFormat;
            colBase.DataPropertyName = StringPool.GetString(4661);
            colBase.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colBase.SortMode = DataGridViewColumnSortMode.NotSortable;
            colBase.Increment = 0;
            int i3 = GridTva.Columns.Add(colBase);
            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn colMt = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
            colMt.Name = StringPool.GetString(153784);
            colMt.HeaderText = "Montant TVA";
            colMt.Width = 55;
            colMt.DisplayFormat = "#,0";
            colMt.DataPropertyName = StringPool.GetString(153784);
            colMt.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colMt.SortMode = DataGridViewColumnSortMode.NotSortable;
            colMt.Increment = 0;
            int i4 = GridTva.Columns.Add(colMt);
            // The handler is attached only after the initial Value is set. At that point
            // DataSource was still null, so the handler's cast and Rows access would have failed.
            IntTvaCount.ValueChanged += new EventHandler(IntTvaCount_ValueChanged); 
            // Both switch states use the OK button's text colour.
            SwitchActive.OnTextColor = BtnOk.ForeColor;
            SwitchActive.OffTextColor = BtnOk.ForeColor; 
        }

        /// <summary>
        /// Keeps the number of rows in the bound table equal to IntTvaCount.Value.
        /// </summary>
        void IntTvaCount_ValueChanged(object sender, EventArgs e)
        {
            DataTable drv = (DataTable)GridTva.DataSource;
            int iSavNr = drv.Rows.Count;
            if (IntTvaCount.Value < drv.Rows.Count)
            {
                // Rows are removed from the end, so earlier indices stay valid. Shrinking from 5
                // to 3 calls RemoveAt(4) and then RemoveAt(3).
                for (int i = iSavNr; i > IntTvaCount.Value; i--)
                {
                    drv.Rows.RemoveAt(i - 1);
                }
            }
            else
            {
                if (IntTvaCount.Value > iSavNr)
                {
                    // Growing from 3 to 5 appends two rows with all three values set to 0.
                    // Existing rows keep their edits.
                    for (int i = 1; i <= IntTvaCount.Value - iSavNr; i++)
                    {
                        DataRow r = drv.NewRow();
                        r[StringPool.GetString(539)] = 0;
                        r[StringPool.GetString(4661)] = 0;
                        r[StringPool.GetString(153784)] = 0;
                        drv.Rows.Add(r);
                    }
                }
            }
        }

        /// <summary>
        /// Runs before the form closes with the OK result that the designer set on BtnOk. It writes
        /// directly into the caller's DataRow.
        /// </summary>
        void BtnOk_Click(object sender, EventArgs e)
        {
            DataTable drv = (DataTable)GridTva.DataSource;
            // Each field is compared first and assigned only when it differs, so fields that
            // already match are never set.
            if (Convert.ToInt32(dataRow[StringPool.GetString(153767)]) != IntTvaCount.Value)
            {
                dataRow[StringPool.GetString(153767)] = IntTvaCount.Value;
            }
            if (Convert.ToBoolean(dataRow[StringPool.GetString(153754)]) != SwitchActive.Value)
            {
                dataRow[StringPool.GetString(153754)] = SwitchActive.Value;
            }
            // Probes slots with the same three-column test as the constructor. This way it visits
            // exactly the slots the count could reach.
            for (int i = 1; i <= MAX_TVA; i++)
            {
                if (!dataRow.Table.Columns.Contains(StringPool.GetString(539) + i.ToString()))
                {
                    break;
                }
                if (!dataRow.Table.Columns.Contains(StringPool.GetString(4661) + i.ToString()))
                {
                    break;
                }
                if (!dataRow.Table.Columns.Contains(StringPool.GetString(153784) + i.ToString()))
                {
                    break;
                }
                // Slots covered by a grid row take that row's values. Doubles and decimals are
                // compared after conversion, so a stored value of a different numeric type is not
                // counted as a change.
                if (i <= drv.Rows.Count)
                {
                    if (Convert.ToDouble(dataRow[StringPool.GetString(539) + i.ToString()]) != Convert.ToDouble(drv.Rows[i - 1][StringPool.GetString(539)]))
                    {
                        dataRow[StringPool.GetString(539) + i.ToString()] = drv.Rows[i - 1][StringPool.GetString(539)];
                    }
                    if (Convert.ToDouble(dataRow[StringPool.GetString(4661) + i.ToString()]) != Convert.ToDouble(drv.Rows[i - 1][StringPool.GetString(4661)]))
                    {
                        dataRow[StringPool.GetString(4661) + i.ToString()] = drv.Rows[i - 1][StringPool.GetString(4661)];
                    }
                    if (Convert.ToDecimal(dataRow[StringPool.GetString(153784) + i.ToString()]) != Convert.ToDecimal(drv.Rows[i - 1][StringPool.GetString(153784)]))
                    {
                        dataRow[StringPool.GetString(153784) + i.ToString()] = drv.Rows[i - 1][StringPool.GetString(153784)];
                    }
                }
                else
                {
                    // Slots beyond the chosen count are reset to 0, so values left over from a
                    // larger earlier count do not remain in the row.
                    if (Convert.ToDouble(dataRow[StringPool.GetString(539) + i.ToString()]) != 0)
                    {
                        dataRow[StringPool.GetString(539) + i.ToString()] = 0;
                    }
                    if (Convert.ToDouble(dataRow[StringPool.GetString(4661) + i.ToString()]) != 0)
                    {
                        dataRow[StringPool.GetString(4661) + i.ToString()] = 0;
                    }
                    if (Convert.ToDecimal(dataRow[StringPool.GetString(153784) + i.ToString()]) != 0)
                    {
                        dataRow[StringPool.GetString(153784) + i.ToString()] = 0;
                    }
                }
            }
        }
    }
}
