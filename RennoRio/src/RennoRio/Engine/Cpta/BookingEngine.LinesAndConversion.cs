/*
 * Keeps the lines of a booking engine consistent and answers questions about them. It gives a line
 * a new identifier in the database and in the tables linked to it, appends new lines pre-filled
 * from the PIEDS_C header and the customer or supplier row, and works out conversion rates for the
 * header or for a line. It also adds unique constraints, writes the data set to XML and builds a
 * diagnostic string. The members share PIEDS_C, LIGNES_C, the converInv flag and errorMessage, and
 * the per-line GetConversion overloads fall back to the Conversion property.
 */
namespace RennoRio.Engine.Cpta {
    using MercatorApi;
    using RennoRio;
    using RennoRio.Interfaces;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Text;

    public partial class BookingEngine : IEngine, IDisposable {

        /// <summary>
        /// The engine is read from the row's own DataSet extended properties, not from this
        /// instance, so the SQL choice, the identifier prefix and the tables searched all belong to
        /// whichever engine owns the row.
        /// </summary>
        private void RenewLineIdentifier(DataRow lineRow) {
            DataSet ownerDataSet = lineRow.Table.DataSet;
            BookingEngine engine = (BookingEngine)ownerDataSet.ExtendedProperties[StringTable.StringPool.GetString(27655)];
            string oldId = lineRow[StringTable.StringPool.GetString(27911)].ToString();
            string sql;
            // The statement depends on whether the owning engine is new; both run with the same
            // single parameter.
            if (!engine.IsNew) {
                sql = StringTable.StringPool.GetString(27922);
            }
            else {
                sql = StringTable.StringPool.GetString(28031);
            }
            // The SQL runs before the row gets its new identifier, because the parameter is built
            // from the old one (EngineIdentifier followed by oldId); renaming first would target
            // the wrong key.
            using (SqlCommand command = new SqlCommand(sql)) {
                command.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), engine.EngineIdentifier + oldId).SqlDbType = SqlDbType.VarChar;
                Api.SqlExec(Globals.RepDataValue, command);
            }
            // If LIGNES_C carries the unique constraint from AddUniqueConstraints on this column,
            // an Ident value equal to another line's would raise a ConstraintException here.
            string newId = Api.Ident();
            lineRow[StringTable.StringPool.GetString(27911)] = newId;
            // Every row in any table whose name starts with the same pooled string that
            // AddUniqueConstraints checks before constraining LIGNES_C_ANA is moved from the old
            // identifier to the new one; the DBNull test skips rows with no link, so they are
            // never matched against oldId.
            foreach (DataTable table in engine.Data.Tables) {
                if (table.TableName.StartsWith(StringTable.StringPool.GetString(26628))) {
                    foreach (DataRow row in table.Rows) {
                        if (row[StringTable.StringPool.GetString(27911)] != DBNull.Value) {
                            if (row[StringTable.StringPool.GetString(27911)].ToString() == oldId) {
                                row[StringTable.StringPool.GetString(27911)] = newId;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing Data makes a later AppendLine return -1 at its first check, since that check
        /// requires Data to be non-null.
        /// </summary>
        private void SetErrorAndStop(string message) {
            this.errorMessage = message;
            this.Data = null;
            // The blocking stop dialog is shown only outside web mode; on the web the message is
            // only kept in errorMessage.
            if (!Api.IsWeb) {
                Dialogs.Stop(message);
            }
        }

        /// <summary>
        /// Each section is added only when it carries information: strings that are non-null and
        /// non-empty, flags that are true, and levels that are not zero, so an engine with nothing
        /// set yields just the identifier header.
        /// </summary>
        public override string ToString() {
            StringBuilder builder = new StringBuilder(StringTable.StringPool.GetString(28124) + this.EngineIdentifier + StringTable.StringPool.GetString(28133));
            if (this.IsReadOnlyMode) {
                builder.Append(StringTable.StringPool.GetString(28144));
            }
            if (!string.IsNullOrEmpty(this.accountCode)) {
                builder.Append(StringTable.StringPool.GetString(28189) + this.accountCode + StringTable.StringPool.GetString(28226));
            }
            if (!string.IsNullOrEmpty(this.accountLibDefault)) {
                builder.Append(StringTable.StringPool.GetString(28265)
                        + this.accountLibDefault + StringTable.StringPool.GetString(28304));
            }
            if (!string.IsNullOrEmpty(this.accountSigDefault)) {
                builder.Append(StringTable.StringPool.GetString(28345) +
                         this.accountSigDefault + StringTable.StringPool.GetString(28386));
            }
            if (!string.IsNullOrEmpty(this.VatCode)) {
                builder.Append(StringTable.StringPool.GetString(28429) +
                         this.VatCode + StringTable.StringPool.GetString(28458));
            }
            if (!string.IsNullOrEmpty(this.istatCodeDefault)) {
                builder.Append(StringTable.StringPool.GetString(28489) + this.istatCodeDefault + StringTable.StringPool.GetString(28526));
            }
            if (!string.IsNullOrEmpty(this.istatLibDefault)) {
                builder.Append(StringTable.StringPool.GetString(28565) + this.istatLibDefault + StringTable.StringPool.GetString(28600));
            }
            if (this.istatQDefault) {
                builder.Append(StringTable.StringPool.GetString(28637));
            }
            if (this.isNew) {
                builder.Append(StringTable.StringPool.GetString(28702));
            }
            if (this.converInv) {
                builder.Append(StringTable.StringPool.GetString(28735));
            }
            if (!string.IsNullOrEmpty(this.dlIdHeader)) {
                builder.Append(StringTable.StringPool.GetString(28784) + this.dlIdHeader + StringTable.StringPool.GetString(28809));
            }
            if (this.blockModifHeaderMatching) {
                builder.Append(StringTable.StringPool.GetString(28836));
            }
            if (this.blockVatCash) {
                builder.Append(StringTable.StringPool.GetString(28945));
            }
            if (!string.IsNullOrEmpty(this.idImmRealis)) {
                builder.Append(StringTable.StringPool.GetString(29006) + this.idImmRealis + StringTable.StringPool.GetString(29033));
            }
            if (!string.IsNullOrEmpty(this.JournalCode)) {
                builder.Append(StringTable.StringPool.GetString(29062) + this.JournalCode + StringTable.StringPool.GetString(29085));
            }
            if (!string.IsNullOrEmpty(this.PartyVatCode)) {
                builder.Append(StringTable.StringPool.GetString(29110) + this.PartyVatCode + StringTable.StringPool.GetString(29133));
            }
            if (!string.IsNullOrEmpty(this.idGescomWhenOpen)) {
                builder.Append(StringTable.StringPool.GetString(29158)
                        + this.idGescomWhenOpen + StringTable.StringPool.GetString(29195));
            }
            if (this.niveauWhenOpen != 0) {
                builder.Append(StringTable.StringPool.GetString(29234) + this.niveauWhenOpen.ToString() + StringTable.StringPool.GetString(29267));
            }
            if (this.nivPaiemWhenOpen != 0) {
                builder.Append(StringTable.StringPool.GetString(29302) + this.nivPaiemWhenOpen.ToString() + StringTable.StringPool.GetString(29339));
            }
            if (this.nivDomWhenOpen != 0) {
                builder.Append(StringTable.StringPool.GetString(29378)
                        + this.nivDomWhenOpen.ToString() + StringTable.StringPool.GetString(29411));
            }
            return builder.ToString();
        }

        /// <summary>
        /// The schema is written with the data so the file can be read back with its column types,
        /// and the false argument overwrites any existing file instead of appending.
        /// </summary>
        public void DataSetToXmlFile(string fileName) {
            StreamWriter writer = new StreamWriter(fileName, false, Encoding.Default);
            this.dataSetStore.WriteXml(writer, XmlWriteMode.WriteSchema);
            writer.Close();
            writer.Dispose();
        }

        /// <summary>
        /// Each constraint is added only if its table is in dataSetStore. Under ADO.NET rules,
        /// adding one fails if the column already holds duplicates, or if a constraint of the same
        /// name is already on that table.
        /// </summary>
        internal void AddUniqueConstraints() {
            if (this.dataSetStore.Tables.Contains(StringTable.StringPool.GetString(26611))) {
                UniqueConstraint linesConstraint = new UniqueConstraint(StringTable.StringPool.GetString(29446),
                                     this.LIGNES_C.Columns[StringTable.StringPool.GetString(27911)]);
                this.LIGNES_C.Constraints.Add(linesConstraint);
            }
            if (this.dataSetStore.Tables.Contains(StringTable.StringPool.GetString(26628))) {
                UniqueConstraint analyticConstraint = new UniqueConstraint(StringTable.StringPool.GetString(29469),
                                     this.LIGNES_C_ANA.Columns[StringTable.StringPool.GetString(29500)]);
                this.LIGNES_C_ANA.Constraints.Add(analyticConstraint);
            }
        }

        public double Conversion {
            get {
                // With no header row the rate is 0.0 rather than an exception.
                if (this.PIEDS_C == null) {
                    return 0.0;
                }
                if (!this.converInv) {
                    return Convert.ToDouble(this.PIEDS_C[StringTable.StringPool.GetString(29513)]);
                }
                // With converInv the stored rate is inverted, so 0.8 gives 1.25. A rate that
                // rounds to zero at 10 decimals returns 999.99 instead of dividing by zero.
                if (Math.Round(Convert.ToDouble(this.PIEDS_C[StringTable.StringPool.GetString(29513)]), 10) != 0.0) {
                    return (1.0 / Convert.ToDouble(this.PIEDS_C[StringTable.StringPool.GetString(29513)]));
                }
                return 999.99;
            }
        }

        /// <summary>
        /// The line's own rate is used only when LIGNES_C and the row exist, the header's pooled
        /// numeric column is above 2, and FieldListLignes of this.Accounting holds the rate key.
        /// </summary>
        public double GetConversion(DataRow drLignesC) {
            int num = (this.PIEDS_C == null) ? 0 : Convert.ToInt32(this.PIEDS_C[StringTable.StringPool.GetString(9782)]);
            // For example, with that header value at 2, or no such key, the header's Conversion is
            // returned whatever the line holds.
            if ((((this.LIGNES_C != null) && (drLignesC != null)) && ((num > 2) && this.Accounting.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(29534))))) {
                double num2 = Convert.ToDouble(drLignesC[StringTable.StringPool.GetString(29513)]);
                // Same orientation rule as Conversion: the value is returned as is, or inverted in
                // inverted mode, so 2 becomes 0.5.
                if ((Math.Round(num2, 10) > 0.0) && !this.converInv) {
                    return num2;
                }
                if ((Math.Round(num2, 10) > 0.0) && this.converInv) {
                    return (1.0 / num2);
                }
            }
            return this.Conversion;
        }

        /// <summary>
        /// Follows the same rules as the DataRow overload, but it checks the key in
        /// Globals.EngineCpta.FieldListLignes rather than this.Accounting, and an index outside
        /// 0..Rows.Count-1 falls back to Conversion. With 3 rows, index 3 returns the header rate.
        /// </summary>
        public double GetConversion(int rowIndex) {
            int num = (this.PIEDS_C == null) ? 0 : Convert.ToInt32(this.PIEDS_C[StringTable.StringPool.GetString(9782)]);
            if ((((this.LIGNES_C != null) && (num > 2)) && (Globals.EngineCpta.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(29534)) && ((rowIndex >= 0) && (rowIndex < this.LIGNES_C.Rows.Count))))) {
                double num2 = Convert.ToDouble(this.LIGNES_C.Rows[rowIndex][StringTable.StringPool.GetString(29513)]);
                if ((Math.Round(num2, 10) > 0.0) && !this.converInv) {
                    return num2;
                }
                if ((Math.Round(num2, 10) > 0.0) && this.converInv) {
                    return (1.0 / num2);
                }
            }
            return this.Conversion;
        }

        /// <summary>
        /// The ParamsMap key is the pooled prefix plus one of two suffixes: one for variant 1 and
        /// another for every other value, including 0 and negatives.
        /// </summary>
        private static void AppendParameterSection(StringBuilder builder, int variant, string indent) {
            string prefix = StringTable.StringPool.GetString(29555);
            string suffix;
            if (variant != 1) {
                suffix = StringTable.StringPool.GetString(10194);
            }
            else {
                suffix = StringTable.StringPool.GetString(29574);
            }
            string key = prefix + suffix;
            builder.AppendFormat(StringTable.StringPool.GetString(29577) + indent + StringTable.StringPool.GetString(29660), key);
            // The message is picked by Globals.Langue from three pooled variants and then joined
            // with the parameter's current value from Globals.ParamsMap.
            string text = _Divers.Iif_langue(Globals.Langue,
                                    StringTable.StringPool.GetString(29725), StringTable.StringPool.GetString(29784), StringTable.StringPool.GetString(29855))
                                    + StringTable.StringPool.GetString(29920) + Globals.ParamsMap[key]
                                    + StringTable.StringPool.GetString(17223);
            // Only outside web mode is the text wrapped in the extra pooled prefix and suffix.
            if (!Api.IsWeb) {
                text = StringTable.StringPool.GetString(29929) + text + StringTable.StringPool.GetString(29950);
            }
            builder.AppendLine(StringTable.StringPool.GetString(2123));
            builder.AppendFormat(StringTable.StringPool.GetString(29973), text);
            builder.AppendLine(StringTable.StringPool.GetString(2257));
            builder.AppendLine(StringTable.StringPool.GetString(2278));
        }

        /// <summary>
        /// Returns the index of the new line in LIGNES_C, or -1 with errorMessage set; errorMessage
        /// and InsertFailed are reset first so an earlier failure does not leak into this call.
        /// </summary>
        public int AppendLine() {
            this.errorMessage = null;
            this.InsertFailed = false;
            // Both pooled tables must exist in Data, which is null after SetErrorAndStop.
            if ((this.Data == null) ||
                    (!this.Data.Tables.Contains(StringTable.StringPool.GetString(26596)) ||
                     !this.Data.Tables.Contains(StringTable.StringPool.GetString(26678)))) {
                this.errorMessage = StringTable.StringPool.GetString(30030);
                return -1;
            }
            if (this.IsClosed) {
                this.errorMessage = StringTable.StringPool.GetString(30157);
                return -1;
            }
            if (this.LIGNES_C == null) {
                this.errorMessage = StringTable.StringPool.GetString(30232);
                return -1;
            }
            this.RaiseRefreshed();
            // The row is built fully before Rows.Add, so any handler on that table sees it
            // complete.
            DataRow row2 = this.LIGNES_C.NewRow();
            Api.DataRowResetContent(row2);
            // Three key columns are copied from the header row so the new line belongs to the
            // current entry.
            row2[StringTable.StringPool.GetString(26547)] = this.PIEDS_C[StringTable.StringPool.GetString(26547)];
            row2[StringTable.StringPool.GetString(23601)] = this.PIEDS_C[StringTable.StringPool.GetString(23601)];
            row2[StringTable.StringPool.GetString(26560)] = this.PIEDS_C[StringTable.StringPool.GetString(26560)];
            row2[StringTable.StringPool.GetString(27911)] = Api.Ident();
            // This column is set only when the table has it, so data sets without it still work.
            if (row2.Table.Columns.Contains(StringTable.StringPool.GetString(30311))) {
                row2[StringTable.StringPool.GetString(30311)] = false;
            }
            // Type 1 or 2 sets only the pooled string column, type 3 sets only the byte flag, and
            // type 4 or above sets both.
            int type = this.Type;
            if (type != 3) {
                row2[StringTable.StringPool.GetString(30338)] = StringTable.StringPool.GetString(30349);
            }
            if (type >= 3) {
                row2[StringTable.StringPool.GetString(30352)] = ((byte)1);
            }
            // The SEQUENC mode picks the default line text: 2 uses the header text, 3 uses the
            // customer (type 1) or supplier (type 2) name, 4 uses header then name, and 5 uses
            // name then header. Any other mode, or a missing party row, leaves the text as reset.
            int num2 = Convert.ToInt32(this.SEQUENC[StringTable.StringPool.GetString(30371)]);
            if (num2 == 2) {
                row2[StringTable.StringPool.GetString(30386)] = Api.Left(this.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString(), this.Accounting.maxTextLength);
            }
            else if (num2 == 3) {
                if ((this.Type == 1) && (this.CustomerRow != null)) {
                    row2[StringTable.StringPool.GetString(30386)] = Api.Left(this.CustomerRow[StringTable.StringPool.GetString(30426)].ToString(), this.Accounting.maxTextLength);
                }
                else if ((this.Type == 2) && (this.SupplierRow != null)) {
                    row2[StringTable.StringPool.GetString(30386)] = Api.Left(this.SupplierRow[StringTable.StringPool.GetString(30437)].ToString(), this.Accounting.maxTextLength);
                }
            }
            else if (num2 == 4) {
                if ((this.Type == 1) && (this.CustomerRow != null)) {
                    // Trailing whitespace is trimmed from both parts before they are joined with
                    // the pooled separator, and the result is then cut to maxTextLength. For
                    // example, header "H  " and name "N" give "H", the separator, then "N".
                    row2[StringTable.StringPool.GetString(30386)] = Api.Left(this.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]) + StringTable.StringPool.GetString(30448)
                                                + this.CustomerRow[StringTable.StringPool.GetString(30426)].ToString().TrimEnd(new char[0]), this.Accounting.maxTextLength);
                }
                else if ((this.Type == 2) && (this.SupplierRow != null)) {
                    row2[StringTable.StringPool.GetString(30386)] = Api.Left(this.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]) + StringTable.StringPool.GetString(30448)
                                                + this.SupplierRow[StringTable.StringPool.GetString(30437)].ToString().TrimEnd(new char[0]), this.Accounting.maxTextLength);
                }
            }
            else if (num2 == 5) {
                if ((this.Type == 1) && (this.CustomerRow != null)) {
                    row2[StringTable.StringPool.GetString(30386)] = Api.Left(this.CustomerRow[StringTable.StringPool.GetString(30426)].ToString().TrimEnd(new char[0]) + StringTable.StringPool.GetString(30448)
                                                + this.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]), this.Accounting.maxTextLength);
                }
                else if ((this.Type == 2) && (this.SupplierRow != null)) {
                    row2[StringTable.StringPool.GetString(30386)] = Api.Left(this.SupplierRow[StringTable.StringPool.GetString(30437)].ToString().TrimEnd(new char[0]) + StringTable.StringPool.GetString(30448)
                                                + this.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd(new char[0]), this.Accounting.maxTextLength);
                }
            }
            // Rows.Add appends at the end, so Count - 1 after it is the new row's index; the
            // after-append event fires only once the row is in the table.
            this.LIGNES_C.Rows.Add(row2);
            this.RaiseAfterAppendLine(row2);
            return (this.LIGNES_C.Rows.Count - 1);
        }

        /// <summary>
        /// Looks the party up by identifier through ValidateEntry, with both flags false.
        /// </summary>
        public bool ApplyCustomerSupplier(string id_cli_or_fou) {
            return this.ValidateEntry(id_cli_or_fou, false, false);
        }

        /// <summary>
        /// Passes the row itself to ValidateEntry with no identifier, while the overload below
        /// sends the same row to ApplyCustomerSupplier2 along with the currency flag.
        /// </summary>
        public bool ApplyCustomerSupplier(DataRow drSig) {
            return this.ValidateEntry(null, false, drSig);
        }

        public bool ApplyCustomerSupplier(DataRow drSig, bool ignoreCurrency) {
            return this.ApplyCustomerSupplier2(null, false, drSig, ignoreCurrency);
        }
    }
}
