/*
 * Handles line-level work for the booking lines grid, using the shared booking engine, the grid
 * and the editor's Mode and HasFeet state. A two-step history search takes its amount and side
 * from the current row, and the chosen result goes to ApplyHistorySearch for that row. A checked
 * row is reopened through EditBookingRow. BuildLineParameters puts together the default values for
 * a line from the header row PIEDS_C, the account data, the tax codes, the mode and the
 * description option. A one-time grid Enter handler adds a first line when the grid is empty.
 */
namespace RennoRio.Forms.Booking.BookingObjects
{
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using MercatorTunnel;
    using RennoRio;
    using RennoRio.Engine.Cpta;
    using RennoRio.Forms.Hist;
    using RennoRio.Forms.Hist.HistDialogs;
    using RennoRio.GridPro;
    using RennoRio.MovableControls.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;

    public partial class LinesEditor : UserControl, IMovableControl, IDisposable, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        /// <summary>
        /// Runs only when the engine is editable, a cell is current and the grid has the amount
        /// column named by string 60286. The user first enters search criteria, then picks from the
        /// query results, and only a confirmed pick is applied to the row.
        /// </summary>
        private void OpenBookingSearch(object sender, EventArgs e)
        {
            // The negated expression is true only when all three conditions hold: not read-only, a
            // current cell exists, and the amount column is present.
            if (!(this.bookingEngine.IsReadOnlyMode || (this.grid.CurrentCell == null) || !this.grid.Columns.Contains(StringTable.StringPool.GetString(60286))))
            {
                int rowIndex = this.grid.CurrentCell.RowIndex;
                // A current cell with a negative row index is not on a data row, so nothing opens.
                if (rowIndex > -1)
                {
                    int bookingType = this.bookingEngine.Type;
                    double amount = Convert.ToDouble(this.grid.CurrentCell.OwningColumn.Name == StringTable.StringPool.GetString(60286) ? this.grid.CurrentCell.Value : this.grid.Rows[rowIndex].Cells[StringTable.StringPool.GetString(60286)].Value);
                    // For booking type 3 the sign of the amount picks the side: -50 gives string
                    // 29574 and 50 gives string 30349. An amount of 0, or any other type, falls to
                    // the row's side column, and the search asks for the opposite of the row's
                    // current side. With no side column the side is empty.
                    string searchedSide = (amount < 0.0) && (bookingType == 3) ? StringTable.StringPool.GetString(29574) : ((amount > 0.0) && (bookingType == 3) ? StringTable.StringPool.GetString(30349) : (this.grid.Columns.Contains(StringTable.StringPool.GetString(30338)) ? ((this.grid.Rows[rowIndex].Cells[StringTable.StringPool.GetString(30338)].Value.ToString() == StringTable.StringPool.GetString(30349)) ? StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(30349)) : ""));
                    using (HistAskSearchBooking booking = new HistAskSearchBooking(amount, amount, this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33167)].ToString(), searchedSide, true))
                    {
                        if (booking.ShowDialog(Globals.iw) == DialogResult.OK)
                        {
                            // The query uses the where clause built by the first dialog; a null
                            // result skips the rest without any message.
                            DataSet data = MercatorApi.Api.Zselect(Globals.RepData, booking.whereClause);
                            if (data != null)
                            {
                                if (data.Tables[0].Rows.Count == 0)
                                {
                                    // An empty result shows a stop message with language text 7
                                    // instead of the results dialog.
                                    Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                                }
                                else
                                {
                                    MercatorApi.Api.TrimEndDataTable(data.Tables[0]);
                                    using (HistSearchBooking booking2 = new HistSearchBooking(data.Tables[0], booking.whereClause, true))
                                    {
                                        // The replaceMarkers choice from the criteria dialog
                                        // carries over to the results dialog.
                                        booking2.hasConfirmedSelection = booking.replaceMarkers;
                                        if (booking2.ShowDialog(Globals.iw) == DialogResult.OK)
                                        {
                                            this.ApplyHistorySearch(booking2, rowIndex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while the owner form is loading. Otherwise it reopens the current row for
        /// editing when its check column (string 72163) converts to true; Convert.ToBoolean of a
        /// null value gives false.
        /// </summary>
        private void ApplyCheckedRow(object sender, EventArgs e)
        {
            if (!this.OwnerForm.isLoading)
            {
                if (((this.grid.CurrentCell != null) && !this.bookingEngine.IsReadOnlyMode) && ((this.grid.CurrentRow != null) && (this.grid.CurrentRow.Index > -1)))
                {
                    if (Convert.ToBoolean(this.grid.Rows[this.grid.CurrentRow.Index].Cells[StringTable.StringPool.GetString(72163)].Value))
                    {
                        this.EditBookingRow(this.grid.CurrentCell.RowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a key/value map of default line fields for the given row index. Entries are
        /// added in order and several later steps overwrite earlier keys through the indexer. The
        /// rowIndex is used only for the field from string 33195.
        /// </summary>
        private Dictionary<string, object> BuildLineParameters(int rowIndex)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // These three values are copied from the header row under the same keys.
            dictionary.Add(StringTable.StringPool.GetString(26547), this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26547)]);
            dictionary.Add(StringTable.StringPool.GetString(23601), this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(23601)]);
            dictionary.Add(StringTable.StringPool.GetString(26560), this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26560)]);
            dictionary.Add(StringTable.StringPool.GetString(27911), MercatorApi.Api.Ident());
            dictionary.Add(StringTable.StringPool.GetString(30311), false);
            // Both values must be non-null here, but the per-slot lookup below also needs a
            // non-empty account code.
            if ((this.bookingEngine.AccountCode != null) && (this.bookingEngine.accountLibDefault != null))
            {
                dictionary.Add(StringTable.StringPool.GetString(27826), this.bookingEngine.AccountCode);
                dictionary.Add(StringTable.StringPool.GetString(71970), this.bookingEngine.accountLibDefault);
                // The per-slot defaults are filled only when option 46543 is listed in
                // OptionsValue.
                if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)) && !string.IsNullOrEmpty(this.bookingEngine.AccountCode))
                {
                    // The account code goes in as a Char parameter; only the first returned row is
                    // read.
                    DataSet data = MercatorApi.Api.Zselect(Globals.RepDataValue, StringTable.StringPool.GetString(1440145), new MercatorApi.MercatorSqlParam[] { new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(27559), this.bookingEngine.AccountCode, SqlDbType.Char) });
                    if (data != null)
                    {
                        if (data.Tables[0].Rows.Count > 0)
                        {
                            // Slots 1 to 9: the slot number is appended to each base key, so slot
                            // 3 uses string 72431 + "3".
                            for (int i = 1; i <= 9; i++)
                            {
                                string index = i.ToString();
                                // A slot whose ParamsMap entry is an empty string is skipped
                                // entirely.
                                if (Globals.ParamsMap[StringTable.StringPool.GetString(60348) + index] != "")
                                {
                                    // The slot is on only when the account's value for it is 1 or
                                    // 2; any other value turns it off.
                                    bool flag = (Convert.ToInt32(data.Tables[0].Rows[0][StringTable.StringPool.GetString(72420) + index]) == 1) || (Convert.ToInt32(data.Tables[0].Rows[0][StringTable.StringPool.GetString(72420) + index]) == 2);
                                    // Each slot key is added only if LIGNES_C has a column of that
                                    // name, so the map carries no slot fields the lines table
                                    // lacks.
                                    if (this.bookingEngine.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72431) + index))
                                    {
                                        dictionary.Add(StringTable.StringPool.GetString(72431) + index, flag);
                                    }
                                    // When the slot is on but the column for string 72461 is
                                    // missing, str stays empty and the name field below is set to
                                    // an empty string.
                                    string str = "";
                                    if (flag && this.bookingEngine.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72461) + index))
                                    {
                                        str = data.Tables[0].Rows[0][StringTable.StringPool.GetString(72444) + index].ToString();
                                        dictionary.Add(StringTable.StringPool.GetString(72461) + index, str);
                                    }
                                    if (flag && this.bookingEngine.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72474) + index))
                                    {
                                        if (str == "")
                                        {
                                            dictionary.Add(StringTable.StringPool.GetString(72474) + index, "");
                                        }
                                        else
                                        {
                                            // The name comes from xNom using option key 46543 and
                                            // the code read just above.
                                            dictionary.Add(StringTable.StringPool.GetString(72474) + index, xFunctions.xNom(StringTable.StringPool.GetString(46543), str));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The VAT code is passed on only when it exists among the tax codes, which the
            // amount split below relies on.
            if (((this.bookingEngine.VatCode != null) && (this.bookingEngine.TVACODES != null)) && (this.bookingEngine.TVACODES.Select(string.Format(StringTable.StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(this.bookingEngine.VatCode))).Length > 0))
            {
                dictionary.Add(StringTable.StringPool.GetString(61836), this.bookingEngine.VatCode);
            }
            // Mode 3 gets no side entry at all. In other modes the account's default side is used,
            // and it is swapped when HasFeet is set.
            string newValue = string.Empty;
            if (this.Mode != 3)
            {
                newValue = this.bookingEngine.accountSigDefault;
                if (string.IsNullOrEmpty(newValue))
                {
                    // With no account default: Mode 1 gives 29574 and Mode 2 gives 30349 without
                    // feet. With feet the two are reversed. Any other mode, such as 4, gives
                    // 30349.
                    if ((this.Mode == 1) && !this.HasFeet)
                    {
                        newValue = StringTable.StringPool.GetString(29574);
                    }
                    else if ((this.Mode == 2) && !this.HasFeet)
                    {
                        newValue = StringTable.StringPool.GetString(30349);
                    }
                    else if ((this.Mode == 1) && this.HasFeet)
                    {
                        newValue = StringTable.StringPool.GetString(30349);
                    }
                    else if ((this.Mode == 2) && this.HasFeet)
                    {
                        newValue = StringTable.StringPool.GetString(29574);
                    }
                    else
                    {
                        newValue = StringTable.StringPool.GetString(30349);
                    }
                }
                else if (this.HasFeet)
                {
                    // The swap maps 30349 to 29574, and any other value, including an unknown one,
                    // to 30349.
                    if (newValue == StringTable.StringPool.GetString(30349))
                    {
                        newValue = StringTable.StringPool.GetString(29574);
                    }
                    else
                    {
                        newValue = StringTable.StringPool.GetString(30349);
                    }
                }
                // This is the same side column that OpenBookingSearch reads from the grid rows.
                dictionary.Add(StringTable.StringPool.GetString(30338), newValue);
            }
            if (this.Mode <= 2)
            {
                // Pending edits on the bound form are committed to its data source before the
                // header values are read.
                this.Form.BindingContext[this.Form.DataSource].EndCurrentEdit();
                // The header total is negated, so a header value of 120 becomes -120 and later
                // yields a negative net.
                double total = -Convert.ToDouble(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(72334)]);
                double taxRate = 0.0;
                bool taxIncluded = true;
                // Tax data is used only when the VAT code matched a tax-code row above;
                // otherwise the rate stays 0 and the whole amount becomes net with zero tax.
                if (dictionary.ContainsKey(StringTable.StringPool.GetString(61836)))
                {
                    DataRow[] rowArray = this.bookingEngine.TVACODES.Select(string.Format(StringTable.StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(this.bookingEngine.VatCode)));
                    if (rowArray.Length > 0)
                    {
                        // The rate is read from the first matching tax-code row.
                        taxRate = Convert.ToDouble(rowArray[0][StringTable.StringPool.GetString(72325)]);
                        if (this.Mode == 2)
                        {
                            // Only Mode 2 can switch the tax to excluded. The sign of header field
                            // 26526 picks which tax-code column is read, and an empty value there
                            // means the tax is included. Mode 1 always treats it as included.
                            string column = Convert.ToDouble(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26526)]) >= 0.0 ? StringTable.StringPool.GetString(72272) : StringTable.StringPool.GetString(72251);
                            taxIncluded = rowArray[0][column].ToString() == "";
                        }
                    }
                }
                // The amount is split into net and tax at the document's rounding precision. When
                // the tax is included (taxIncluded true), net = total / (1 + rate/100) and tax is the
                // remainder, so net + tax always equals the total; for a total of 120 at 20 % and
                // 2 decimals, net is 100 and tax is 20. When the tax is not included, the full
                // total is the net and the tax is computed on top of it.
                double net = Math.Round((total / (1.0 + (!taxIncluded ? 0.0 : (taxRate / 100.0)))), Convert.ToInt32(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26571)]));
                // When excluded, a total of 100 at 20 % gives net 100 and tax 20, so net + tax is
                // 120 rather than the total.
                double tax = taxIncluded ? (total - net) : Math.Round(((net * taxRate) / 100.0), Convert.ToInt32(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26571)]));
                // A negative net is made positive and the side is set to match. Header 120 at 20 %
                // included gives -100 and -20, which become 100 and 20. In Mode 1 the side is then
                // 30349, or 29574 with feet; other modes get the reverse.
                if (net < 0.0)
                {
                    net = -net;
                    tax = -tax;
                    if (this.Mode == 1)
                    {
                        dictionary[StringTable.StringPool.GetString(30338)] = !this.HasFeet ? StringTable.StringPool.GetString(30349) : StringTable.StringPool.GetString(29574);
                    }
                    else
                    {
                        dictionary[StringTable.StringPool.GetString(30338)] = !this.HasFeet ? StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(30349);
                    }
                }
                dictionary.Add(StringTable.StringPool.GetString(60286), net);
                dictionary.Add(StringTable.StringPool.GetString(60733), tax);
            }
            if ((this.Mode == 3) || (this.Mode == 4))
            {
                // Modes 3 and 4 set the flag for string 30352 to byte 1. The indexer is used, so
                // an earlier entry would be replaced rather than cause an error.
                dictionary[StringTable.StringPool.GetString(30352)] = (byte) 1;
            }
            // The description option picks the text. 2 uses the header text. 3 uses the customer
            // name in Mode 1 or the supplier name in Mode 2. 4 is header text, separator, then
            // name. 5 is name, separator, then header text. Option 2 applies in every mode;
            // options 3 to 5 add nothing when the mode or party row does not match. Each part is
            // trimmed of trailing whitespace and the whole is cut to maxTextLength.
            int descriptionOption = Convert.ToInt32(this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(30371)]);
            if (descriptionOption == 2)
            {
                dictionary.Add(StringTable.StringPool.GetString(30386), MercatorApi.Api.Left(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]), Globals.EngineCptaInstance.maxTextLength));
            }
            else
            {
                if (((descriptionOption == 3) && (this.Mode == 1)) && (this.bookingEngine.CustomerRow != null))
                {
                    dictionary.Add(StringTable.StringPool.GetString(30386), MercatorApi.Api.Left(this.bookingEngine.CustomerRow[StringTable.StringPool.GetString(30426)].ToString().TrimEnd(new char[0]), Globals.EngineCptaInstance.maxTextLength));
                }
                else if (((descriptionOption == 3) && (this.Mode == 2)) && (this.bookingEngine.SupplierRow != null))
                {
                    dictionary.Add(StringTable.StringPool.GetString(30386), MercatorApi.Api.Left(this.bookingEngine.SupplierRow[StringTable.StringPool.GetString(30437)].ToString().TrimEnd(new char[0]), Globals.EngineCptaInstance.maxTextLength));
                }
                else if (((descriptionOption == 4) && (this.Mode == 1)) && (this.bookingEngine.CustomerRow != null))
                {
                    dictionary.Add(StringTable.StringPool.GetString(30386), MercatorApi.Api.Left(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]) + StringTable.StringPool.GetString(30448) + this.bookingEngine.CustomerRow[StringTable.StringPool.GetString(30426)].ToString().TrimEnd(new char[0]), Globals.EngineCptaInstance.maxTextLength));
                }
                else if (((descriptionOption == 4) && (this.Mode == 2)) && (this.bookingEngine.SupplierRow != null))
                {
                    dictionary.Add(StringTable.StringPool.GetString(30386), MercatorApi.Api.Left(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]) + StringTable.StringPool.GetString(30448) + this.bookingEngine.SupplierRow[StringTable.StringPool.GetString(30437)].ToString().TrimEnd(new char[0]), Globals.EngineCptaInstance.maxTextLength));
                }
                else if (((descriptionOption == 5) && (this.Mode == 1)) && (this.bookingEngine.CustomerRow != null))
                {
                    dictionary.Add(StringTable.StringPool.GetString(30386), MercatorApi.Api.Left(this.bookingEngine.CustomerRow[StringTable.StringPool.GetString(30426)].ToString().TrimEnd(new char[0]) + StringTable.StringPool.GetString(30448) + this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]), Globals.EngineCptaInstance.maxTextLength));
                }
                else if (((descriptionOption == 5) && (this.Mode == 2)) && (this.bookingEngine.SupplierRow != null))
                {
                    dictionary.Add(StringTable.StringPool.GetString(30386), MercatorApi.Api.Left(this.bookingEngine.SupplierRow[StringTable.StringPool.GetString(30437)].ToString().TrimEnd(new char[0]) + StringTable.StringPool.GetString(30448) + this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]), Globals.EngineCptaInstance.maxTextLength));
                }
            }
            // Added only when the grid shows this column. It is taken from the header when there
            // are no lines or rowIndex is negative, for example -1; otherwise it comes from that
            // row of LIGNES_C.
            if (this.grid.Columns.Contains(StringTable.StringPool.GetString(33195)))
            {
                if ((this.bookingEngine.LIGNES_C.Rows.Count == 0) || (rowIndex < 0))
                {
                    dictionary.Add(StringTable.StringPool.GetString(33195), this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33195)]);
                }
                else
                {
                    dictionary.Add(StringTable.StringPool.GetString(33195), this.bookingEngine.LIGNES_C.Rows[rowIndex][StringTable.StringPool.GetString(33195)]);
                }
            }
            return dictionary;
        }

        private void OnGridEnterOnce(object sender, EventArgs e)
        {
            // The handler removes itself first, so it runs on the grid's first Enter only and
            // later focus changes never add lines.
            this.grid.Enter -= new EventHandler(this.OnGridEnterOnce);
            // A line is added only when the grid has no rows at that moment.
            if (this.grid.Rows.Count == 0)
            {
                this.AddLine(null, null);
            }
        }
    }
}
