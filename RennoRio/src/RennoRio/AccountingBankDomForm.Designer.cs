using System;
using RennoRio.GridPro;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.BoutonsPro;
using MercatorHtml;
using MercatorTunnel;
using System.Management;
using RennoRio.Sig;

namespace RennoRio
{
    namespace Forms.Accounting
    {
        public partial class AccountingBankDomForm : BaseForm, IPrintableForm, IStandardPrintableForm
        {
            void HandleEscapeKey(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    e.Handled = true;
                }
            }

            void OnMasterGridDataError(object sender, DataGridViewDataErrorEventArgs e)
            {
            }

            void OnMasterCellClickShowSignature(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex > -1)
                    {
                        if (detailGrids.GridMaster.Columns[e.ColumnIndex].Name == 
    "BTN")
                        {
                            SigBase sig = _SigsStatic.SigByAccountType(Convert.ToInt32(detailGrids.GridMaster.Rows[e.RowIndex].Cells["AccountType"].Value));
                            sig.Show(detailGrids.GridMaster.Rows[e.RowIndex].Cells["AccountMask"].Value.ToString());
                        }
                    }
                }
            }

            void OnDetailsCellClickRecalculate(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex > -1)
                    {
                        if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == 
    "Amount")
                        {
                            RecalculateDetailTotals();
                        }
                    }
                }
            }

            void OnDetailsCellClickShowBooking(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex > -1)
                    {
                        if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == 
    "BTN")
                        {
                            int dataSourceId = Convert.ToInt32(detailGrids.GridDetails.Rows[e.RowIndex].Cells["DataSourceId"].Value);
                            int dataSliceId = Convert.ToInt32(detailGrids.GridDetails.Rows[e.RowIndex].Cells["DataSliceId"].Value);
                            string bookingNumber = detailGrids.GridDetails.Rows[e.RowIndex].Cells["BookingNumber"].Value.ToString();
                            long bookingId = Convert.ToInt64(detailGrids.GridDetails.Rows[e.RowIndex].Cells["BookingId"].Value);
                            Globals.MainInstance.ShowBookingExisting(dataSourceId, dataSliceId, bookingNumber, bookingId, "", null);
                        }
                    }
                }
            }

            void OnMasterCheckChangedSelectAll(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex > -1 && !isModified)
                    {
                        if (detailGrids.GridMaster.CurrentRow != null)
                        {
                            if (detailGrids.GridMaster.Columns[e.ColumnIndex].Name == 
    "Select")
                            {
                                isPrintRequested = true;
                                foreach (DataGridViewRow row in detailGrids.GridDetails.Rows)
                                {
                                    row.Cells["Select"].Value = Convert.ToBoolean(detailGrids.GridMaster.CurrentRow.Cells["Select"].Value) && !(Convert.ToInt32(row.Cells["GridDataMode"].Value) == -1);
                                }
                                isPrintRequested = false;
                                RecalculateDetailTotals();
                            }
                        }
                    }
                }
            }

            void OnDetailsCheckChangedUpdateMaster(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex > -1 && !isPrintRequested)
                    {
                        if (detailGrids.GridMaster.CurrentRow != null)
                        {
                            if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == 
    "Select")
                            {
                                bool anySelected = false;
                                bool noneSelected = true;
                                foreach (DataGridViewRow row in detailGrids.GridDetails.Rows)
                                {
                                    anySelected |= Convert.ToBoolean(row.Cells["Select"].Value);
                                    noneSelected &= !Convert.ToBoolean(row.Cells["Select"].Value);
                                }
                                if (anySelected)
                                {
                                    isModified = true;
                                    detailGrids.GridMaster.CurrentRow.Cells["Select"].Value = true;
                                    isModified = false;
                                }
                                else if (noneSelected)
                                {
                                    isModified = true;
                                    detailGrids.GridMaster.CurrentRow.Cells["Select"].Value = false;
                                    isModified = false;
                                }
                                RecalculateDetailTotals();
                            }
                        }
                    }
                }
            }

            void OnDetailsCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex > -1)
                    {
                        if (Convert.ToInt32(detailGrids.GridDetails.Rows[e.RowIndex].Cells["GridDataMode"].Value) == -1)
                        {
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
                        }

                        if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == 
    "ExternalDate")
                        {
                            if (Convert.ToDateTime(e.Value) == new DateTime(1900, 1, 1))
                            {
                                e.Value = DateTime.MinValue;
                                return;
                            }
                        }
                        else if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == 
    "BTN")
                        {
                            ((DataGridViewHidableButtonXCell)detailGrids.GridDetails.Rows[e.RowIndex].Cells[e.ColumnIndex]).Disable = detailGrids.GridDetails.Rows[e.RowIndex].Cells["BookingNumber"].Value.ToString() == "";
                        }
                    }
                }
            }

            void OnDetailsGridDataError(object sender, DataGridViewDataErrorEventArgs e)
            {
            }

            void OnSelectAllMenuClick(object sender, EventArgs e)
            {
                ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
                bool select = !toolStripMenuItem.Name.Contains("Unselect");
                isModified = true;
                isPrintRequested = true;
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    dataRow["Select"] = select;
                }
                foreach (DataRow dataRow2 in dataSet.Tables[1].Rows)
                {
                    dataRow2["Select"] = select;
                }
                isModified = false;
                isPrintRequested = false;
                RecalculateMasterTotals();
            }

            void OnSelectAllDetailsMenuClick(object sender, EventArgs e)
            {
                ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
                bool select = !toolStripMenuItem.Name.Contains("Unselect");
                foreach (DataGridViewRow dataGridViewRow in detailGrids.GridDetails.Rows)
                {
                    dataGridViewRow.Cells["Select"].Value = select;
                }
            }

            void OnUnmarkDetailRow(object sender, EventArgs e)
            {
                if (detailGrids.GridDetails.CurrentRow != null)
                {
                    detailGrids.GridDetails.CurrentRow.Cells["GridDataMode"].Value = -1;
                    detailGrids.GridDetails.CurrentRow.Cells["Select"].Value = false;
                    RecalculateDetailTotals();
                    detailGrids.GridDetails.InvalidateRow(detailGrids.GridDetails.CurrentRow.Index);
                }
            }

            void OnMarkDetailRowValid(object sender, EventArgs e)
            {
                if (detailGrids.GridDetails.CurrentRow != null)
                {
                    detailGrids.GridDetails.CurrentRow.Cells["GridDataMode"].Value = 0;
                    detailGrids.GridDetails.CurrentRow.Cells["Select"].Value = true;
                    RecalculateDetailTotals();
                    detailGrids.GridDetails.InvalidateRow(detailGrids.GridDetails.CurrentRow.Index);
                }
            }

            void OnDetailsContextMenuOpening(object sender, CancelEventArgs e)
            {
                if (detailGrids.GridDetails.CurrentRow != null)
                {
                    string b = detailGrids.GridDetails.CurrentRow.Cells["BookingNumber"].Value.ToString();
                    int c = Convert.ToInt32(detailGrids.GridDetails.CurrentRow.Cells["GridDataMode"].Value);
                    detailGrids.GridDetails.ContextMenuStripGrid.Items["Edit"].Enabled = (b != "" && !(c == -1));
                    detailGrids.GridDetails.ContextMenuStripGrid.Items["DTERemove"].Enabled = ((b != "") ? (c == -1) : false);
                    return;
                }
                detailGrids.GridDetails.ContextMenuStripGrid.Items["Edit"].Enabled = false;
                detailGrids.GridDetails.ContextMenuStripGrid.Items["DTERemove"].Enabled = false;
            }

            void OnFormResizeLayoutButtons(object sender, EventArgs e)
            {
                actionButtonFour.Left = (base.Width - actionButtonFour.Width) / 2;
                actionButtonTwo.Left = base.Width - 
    285;
                saveButton.Left = base.Width - 
    153;
            }

            void RecalculateMasterTotals()
            {
                isModified = true;
                double num = 0.0;
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    string text = Api.UnquoteSql(dataRow["AccountMask"].ToString());
                    double num2 = 0.0;
                    foreach (DataRow dataRow2 in dataSet.Tables[1].Select(string.Format("(AccountType = {0}) AND(AccountMask = '{1}')", dataRow["AccountType"], text)))
                    {
                        if (Convert.ToBoolean(dataRow2["Select"]))
                        {
                            num2 += Api.ConvertToDouble(dataRow2["Amount"]);
                        }
                    }
                    Api.SmartReplace(dataRow, "Amount", num2);
                    num += num2;
                }
                amountInput.Value = num;
                isModified = false;
            }

            void RecalculateDetailTotals()
            {
                isModified = true;
                double num = 0.0;
                foreach (DataGridViewRow dataGridViewRow in detailGrids.GridDetails.Rows)
                {
                    if (Convert.ToBoolean(dataGridViewRow.Cells["Select"].Value))
                    {
                        num += Convert.ToDouble(dataGridViewRow.Cells["Amount"].Value);
                    }
                }
                amountInput.Value = amountInput.Value - Convert.ToDouble(detailGrids.GridMaster.CurrentRow.Cells["Amount"].Value) + num;
                detailGrids.GridMaster.CurrentRow.Cells["Amount"].Value = num;
                isModified = false;
            }
        }
    }
}
