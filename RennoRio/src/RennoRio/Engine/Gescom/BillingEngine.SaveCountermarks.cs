/*
 * Turns the current sale document into purchase documents. After checking the document's state, it
 * bulk-copies the sale lines into a temporary table named after the connection's TempIdent and
 * queries that table. It then takes the distinct values of one result column as groups. For each
 * group it creates a type 4 purchase engine on the chosen journal, seeds its footer from this
 * document, applies the group value as its customer or supplier, appends one line per matching
 * query row, and saves. The number of saved documents and their number range are returned through
 * the ref parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using MercatorPayTerm;
using RennoRio._Dialogs;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.Wait;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, MercatorController.IBillingEngine
    {
        /// <summary>
        /// Returns false, with lastError set, when a precondition, the journal lookup, the bulk
        /// copy or the query fails, and also when an abort occurs inside the group loop. Once the
        /// loop ends it returns true, even if some saves failed, because a failed save only shows a
        /// dialog. journal may be filled in on return. count grows by one per saved document.
        /// firstNumber and lastNumber only move outward, so the caller's starting values decide
        /// whether they end up as the true minimum and maximum.
        /// </summary>
        internal bool SaveCountermarks(MercatorSqlConnection connection, ref string journal, ref long firstNumber, ref long lastNumber, ref int count, bool silent)
        {
            // Cleared so a message from an earlier call is not reported. The dialog-cancel path
            // further down returns false with lastError still null.
            this.lastError = null;
            this.hasError = false;
            // Both the lines table, whose name is a pool string plus typeVa, and a second table
            // must already be loaded in WorkingData before anything can be copied.
            if (this.WorkingData == null || (!this.WorkingData.Tables.Contains(StringTable.StringPool.GetString(122198) + this.typeVa.ToString()) || !this.WorkingData.Tables.Contains(StringTable.StringPool.GetString(26678))))
            {
                this.lastError = StringTable.StringPool.GetString(122211);
                return false;
            }
            if (this.isClosed)
            {
                this.lastError = StringTable.StringPool.GetString(122338);
                return false;
            }
            // A journal must come either from the argument or from the parameter map entry. An
            // empty entry with no argument leaves no source, so the call stops.
            if (string.IsNullOrEmpty(journal) && Globals.ParamsMap[StringTable.StringPool.GetString(130688)] == "")
            {
                this.lastError = StringTable.StringPool.GetString(130707);
                return false;
            }
            // Only documents of Type 3 whose typeVa is Sale are accepted.
            if (this.Type != 3 || this.typeVa != Billing.TypeVAEnum.Sale)
            {
                this.lastError = StringTable.StringPool.GetString(130760);
                return false;
            }
            if (this.Client == null)
            {
                this.lastError = StringTable.StringPool.GetString(75268);
                return false;
            }
            // This footer flag is the same one set further down in interactive mode, so a document
            // already processed that way is refused here.
            if (Convert.ToBoolean(this.PIEDS[StringTable.StringPool.GetString(130863)]))
            {
                this.lastError = StringTable.StringPool.GetString(130882);
                return false;
            }
            // Read-only documents are refused only in interactive mode. Silent mode carries on and
            // makes LIGNES writable before the copy.
            if (this.ReadOnly && !silent)
            {
                this.lastError = StringTable.StringPool.GetString(130973);
                return false;
            }
            // With no journal argument and the parameter equal to one specific value, the user
            // picks a journal in a dialog, and cancelling returns false. In every other case an
            // empty argument falls back to the parameter value itself.
            if (string.IsNullOrEmpty(journal) && Globals.ParamsMap[StringTable.StringPool.GetString(130688)] == StringTable.StringPool.GetString(131040))
            {
                DialogAskPieceRet dialogAskPieceRet = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(131047), StringTable.StringPool.GetString(131080), StringTable.StringPool.GetString(131115)), AskPieceEnum.A, 4, false, StringTable.StringPool.GetString(131150), 4, 4);
                if (dialogAskPieceRet == null)
                {
                    return false;
                }
                journal = dialogAskPieceRet.Journal;
            }
            else
            {
                if (string.IsNullOrEmpty(journal))
                {
                    journal = Globals.ParamsMap[StringTable.StringPool.GetString(130688)];
                }
            }
            // The resolved journal is checked by a lookup. A blank result after trimming stops the
            // call with a message in the current language.
            if (xFunctions.xLookUpString(StringTable.StringPool.GetString(131163), StringTable.StringPool.GetString(23601), journal, StringTable.StringPool.GetString(23601), StringTable.StringPool.GetString(131178)).TrimEnd(new char[0]) == "")
            {
                this.lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(131251), StringTable.StringPool.GetString(131352), StringTable.StringPool.GetString(131455));
                return false;
            }
            // TempIdent is created once per connection and then reused, so later calls on the same
            // connection build the same temporary table name.
            if (string.IsNullOrEmpty(connection.TempIdent))
            {
                connection.TempIdent = MercatorApi.Api.Ident();
            }
            if (silent)
            {
                MercatorApi.Api.DataReadOnly(this.LIGNES, false);
            }
            // Copies every current line into a table named with a pool prefix plus TempIdent. The
            // query built below uses a placeholder that is swapped for this same name.
            if (!MercatorApi.Api.BulkDataTable(this.LIGNES, StringTable.StringPool.GetString(131554) + connection.TempIdent, connection.Connection, null, StringTable.StringPool.GetString(131583)))
            {
                this.lastError = StringTable.StringPool.GetString(131600) + MercatorApi.Api.GetLastError();
                return false;
            }
            using (SqlCommand sqlCommand = new SqlCommand("", connection.Connection, null))
            {
                // The query is assembled from pool fragments, with Globals.N_DEC_Q inserted as
                // text between the first two.
                sqlCommand.CommandText = StringTable.StringPool.GetString(131651) + Globals.N_DEC_Q.ToString() + StringTable.StringPool.GetString(131724);
                // The middle fragment depends on whether the sale line field list holds a given
                // field. When it does, that fragment goes through two string replacements before
                // it is appended.
                if (!this.billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(131735)))
                {
                    sqlCommand.CommandText += StringTable.StringPool.GetString(131756);
                }
                else
                {
                    sqlCommand.CommandText += StringTable.StringPool.GetString(132460).Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));
                }
                sqlCommand.CommandText += StringTable.StringPool.GetString(135532);
                // Swaps the placeholder for the real temporary table name, so the query reads
                // exactly the rows the bulk copy wrote.
                sqlCommand.CommandText = sqlCommand.CommandText.Replace(StringTable.StringPool.GetString(135589), StringTable.StringPool.GetString(131554) + connection.TempIdent);
                DataSet dataSet = MercatorApi.Api.Zselect(connection.Connection, sqlCommand);
                // A failed query only records lastError here, and control falls through to the
                // final return false.
                if (dataSet == null)
                {
                    this.lastError = StringTable.StringPool.GetString(135616) + MercatorApi.Api.GetLastError();
                }
                else
                {
                    MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);
                    // The distinct projection of one column defines the groups, while
                    // dataSet.Tables[0] keeps every detail row. For example, five rows keyed X, X,
                    // Y, Y, Y give two groups and at most two purchase documents.
                    DataTable dataTable = new DataView(dataSet.Tables[0]).ToTable(true, new string[]
                    {
                        StringTable.StringPool.GetString(83541)
                    });
                    if (!silent)
                    {
                        // The progress bar is sized to the number of groups, not the number of
                        // detail rows.
                        Progress.ProgressCreate(dataTable.Rows.Count);
                    }
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        if (!silent)
                        {
                            Progress.ProgressIncrement(1);
                        }
                        WaitStatic.WaitWindow(xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(12802), 4, Globals.Langue) + StringTable.StringPool.GetString(5243) + dataRow[StringTable.StringPool.GetString(83541)].ToString() + StringTable.StringPool.GetString(4518));
                        // A new engine is created for each group, and the using block disposes it
                        // on every exit from the iteration, including the early returns.
                        using (BillingEngine sales = CreateEngine(Billing.TypeVAEnum.Purchase, 4, journal, BillingEngine.ContextEnum.Countermark))
                        {
                            // A null dataSet means the engine could not be set up. Its error is
                            // copied and the whole run stops, but documents already saved in
                            // earlier iterations stay saved.
                            if (sales.dataSet == null)
                            {
                                this.lastError = sales.lastError;
                                Progress.ProgressDestroy();
                                WaitStatic.WaitClear();
                                Dialogs.Stop(this.lastError);
                                return false;
                            }
                            // Merges footer values from this document into the new one, passing a
                            // list of nine column names whose role is decided by DataRowMerge.
                            MercatorApi.Api.DataRowMerge(sales.PIEDS, this.PIEDS, true, new string[]
                            {
                                StringTable.StringPool.GetString(4610),
                                StringTable.StringPool.GetString(23601),
                                StringTable.StringPool.GetString(26560),
                                StringTable.StringPool.GetString(9782),
                                StringTable.StringPool.GetString(33195),
                                StringTable.StringPool.GetString(70131),
                                StringTable.StringPool.GetString(135691),
                                StringTable.StringPool.GetString(135710),
                                StringTable.StringPool.GetString(135729)
                            });
                            sales.PIEDS[StringTable.StringPool.GetString(70291)] = Globals.UserIdValue;
                            // Resets 27 numbered footer fields to zero before any line is added:
                            // three name prefixes, each with suffixes 1 through 9.
                            for (int num = 1; num <= 9; num++)
                            {
                                string text = num.ToString();
                                sales.PIEDS[StringTable.StringPool.GetString(135736) + text] = 0;
                                sales.PIEDS[StringTable.StringPool.GetString(135755) + text] = 0;
                                sales.PIEDS[StringTable.StringPool.GetString(135774) + text] = 0;
                            }
                            sales.PIEDS[StringTable.StringPool.GetString(135789)] = 0;
                            MercatorPayTerm.PayTerm.SetPiedToEmpty(sales.PIEDS);
                            sales.PIEDS[StringTable.StringPool.GetString(135800)] = 0;
                            // These optional fields are reset only when the purchase field list
                            // defines them, since writing a column a DataRow lacks throws.
                            if (sales.billing.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135817)))
                            {
                                sales.PIEDS[StringTable.StringPool.GetString(135828)] = 0;
                            }
                            if (sales.billing.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135839)))
                            {
                                sales.PIEDS[StringTable.StringPool.GetString(135854)] = 0;
                            }
                            if (sales.billing.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135869)))
                            {
                                sales.PIEDS[StringTable.StringPool.GetString(135884)] = 0;
                            }
                            sales.PIEDS[StringTable.StringPool.GetString(135899)] = "";
                            sales.PIEDS[StringTable.StringPool.GetString(135912)] = "";
                            sales.PIEDS[StringTable.StringPool.GetString(135933)] = 0;
                            sales.PIEDS[StringTable.StringPool.GetString(135946)] = 0;
                            // The group value is applied to the new engine. If
                            // ApplyCustomerSupplier returns false, the group is skipped with no
                            // document and no message.
                            if (sales.ApplyCustomerSupplier(dataRow[StringTable.StringPool.GetString(83541)].ToString()))
                            {
                                // If the signature defines this field and the header flag is true,
                                // the whole run aborts, and the message quotes the header value
                                // between two pool strings.
                                if (sales.signature.FieldList.ContainsKey(StringTable.StringPool.GetString(135959)) && Convert.ToBoolean(sales.Header[StringTable.StringPool.GetString(135978)]))
                                {
                                    this.lastError = string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(135997), StringTable.StringPool.GetString(136058), StringTable.StringPool.GetString(136119)), StringTable.StringPool.GetString(15361) + sales.Header[StringTable.StringPool.GetString(136190)].ToString() + StringTable.StringPool.GetString(15361));
                                    Progress.ProgressDestroy();
                                    WaitStatic.WaitClear();
                                    Dialogs.Stop(this.lastError);
                                    return false;
                                }
                                // Each of these three fields is written only if the purchase
                                // footer has it, linking the new document to this document's
                                // client value, Journal and Piece.
                                if (sales.billing.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(78909)))
                                {
                                    sales.PIEDS[StringTable.StringPool.GetString(78909)] = this.Client[StringTable.StringPool.GetString(136201)];
                                }
                                if (sales.billing.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(136210)))
                                {
                                    sales.PIEDS[StringTable.StringPool.GetString(136210)] = this.Journal;
                                }
                                if (sales.billing.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(136225)))
                                {
                                    sales.PIEDS[StringTable.StringPool.GetString(136225)] = this.Piece;
                                }
                                // Picks this group's detail rows from the full query result. The
                                // group value goes through UnquoteSql before it is formatted into
                                // the filter.
                                foreach (DataRow dataRow2 in dataSet.Tables[0].Select(string.Format(StringTable.StringPool.GetString(136244), MercatorApi.Api.UnquoteSql(dataRow[StringTable.StringPool.GetString(83541)].ToString()))))
                                {
                                    // AppendLine returns the index of the new row in sales.LIGNES,
                                    // and every write below targets that index.
                                    int num2 = sales.AppendLine();
                                    // Looks up the originating sale line using a key taken from
                                    // the query row. With no match, the new line is filled only by
                                    // InsertItem.
                                    DataRow[] array = this.LIGNES.Select(string.Format(StringTable.StringPool.GetString(61813), MercatorApi.Api.UnquoteSql(dataRow2[StringTable.StringPool.GetString(27911)].ToString())));
                                    if (array.Length > 0)
                                    {
                                        foreach (DataColumn dataColumn in sales.LIGNES.Columns)
                                        {
                                            string text2 = dataColumn.ColumnName.ToUpper();
                                            // A column is copied only if it is not in the excluded
                                            // names or prefix, exists in the sale field list, and
                                            // is the same kind on both sides: boolean, datetime,
                                            // string or numeric. Columns whose kinds differ are
                                            // skipped, not converted.
                                            if (text2 != StringTable.StringPool.GetString(33219)
                                                && text2 != StringTable.StringPool.GetString(94174)
                                                && text2 != StringTable.StringPool.GetString(94189)
                                                && text2 != StringTable.StringPool.GetString(94101)
                                                && text2 != StringTable.StringPool.GetString(136269)
                                                && text2 != StringTable.StringPool.GetString(136290)
                                                && text2 != StringTable.StringPool.GetString(136311)
                                                && text2 != StringTable.StringPool.GetString(136332)
                                                && text2 != StringTable.StringPool.GetString(136335)
                                                && text2 != StringTable.StringPool.GetString(136340)
                                                && text2 != StringTable.StringPool.GetString(136351)
                                                && text2 != StringTable.StringPool.GetString(136364)
                                                && !text2.StartsWith(StringTable.StringPool.GetString(136383))
                                                && this.billing.FieldListLignes.ContainsKey(text2)
                                                && ((sales.billing.FieldListLignes[text2].IsBoolean && this.billing.FieldListLignes[text2].IsBoolean) || (sales.billing.FieldListLignes[text2].IsDatetime && this.billing.FieldListLignes[text2].IsDatetime) || (sales.billing.FieldListLignes[text2].IsString && this.billing.FieldListLignes[text2].IsString) || (sales.billing.FieldListLignes[text2].IsNumeric && this.billing.FieldListLignes[text2].IsNumeric)))
                                            {
                                                try
                                                {
                                                    // An exception for a single column is swallowed, so
                                                    // the remaining columns are still copied.
                                                    MercatorApi.Api.SmartReplace(sales.LIGNES.Rows[num2], text2, array[0][text2]);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    // InsertItem receives a code from the query row, the new line,
                                    // a quantity converted to double and four true flags. The
                                    // extra field writes below happen only when it succeeds.
                                    if (sales.InsertItem(dataRow2[StringTable.StringPool.GetString(4670)].ToString(), sales.LIGNES.Rows[num2], Convert.ToDouble(dataRow2[StringTable.StringPool.GetString(539)]), true, true, true, true))
                                    {
                                        // One field of the new line takes a query value only when
                                        // a boolean in the query row is true. The next field is
                                        // copied whenever InsertItem succeeds.
                                        if (Convert.ToBoolean(dataRow2[StringTable.StringPool.GetString(136396)]))
                                        {
                                            sales.LIGNES.Rows[num2][StringTable.StringPool.GetString(4546)] = dataRow2[StringTable.StringPool.GetString(4593)];
                                        }
                                        sales.LIGNES.Rows[num2][StringTable.StringPool.GetString(20389)] = dataRow2[StringTable.StringPool.GetString(20389)];
                                    }
                                }
                                // Interactive mode marks this document in memory: it sets the
                                // footer flag tested at the start and a flag on the lines matched
                                // by a pool filter. This runs once per group, before Save,
                                // whatever the save result.
                                if (!silent)
                                {
                                    this.PIEDS[StringTable.StringPool.GetString(130863)] = true;
                                    DataRow[] array2 = this.LIGNES.Select(StringTable.StringPool.GetString(136415));
                                    for (int j = 0; j < array2.Length; j++)
                                    {
                                        DataRow dataRow3 = array2[j];
                                        dataRow3[StringTable.StringPool.GetString(136434)] = true;
                                    }
                                }
                                else
                                {
                                    // Silent mode instead attaches a command to the new engine,
                                    // carrying this document's lock ident, Id, Journal and Piece,
                                    // plus the session SPID.
                                    sales.LockCommand = new SqlCommand();
                                    sales.LockCommand.CommandText = StringTable.StringPool.GetString(136455);
                                    // The first three parameters are typed Char explicitly. Piece
                                    // and SpId keep the type that AddWithValue infers.
                                    sales.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), this.DocLockIdent).SqlDbType = SqlDbType.Char;
                                    sales.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(30963), this.Id).SqlDbType = SqlDbType.Char;
                                    sales.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(58946), this.Journal).SqlDbType = SqlDbType.Char;
                                    sales.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(58963), this.Piece);
                                    sales.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(26502), Globals.SpIdValue);
                                }
                                // Totals are recomputed once every line exists and before the
                                // save.
                                sales.UpdateAmounts();
                                // The flag is true whenever the parameter differs from one fixed
                                // pool value.
                                sales.PIEDS[StringTable.StringPool.GetString(137131)] = Globals.ParamsMap[StringTable.StringPool.GetString(137152)] != StringTable.StringPool.GetString(1878);
                                // A failed save shows the group value and the engine's error, and
                                // the loop moves on to the next group without changing the return
                                // value.
                                if (!sales.Save())
                                {
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(30970), StringTable.StringPool.GetString(137173), StringTable.StringPool.GetString(137196)) + string.Format(StringTable.StringPool.GetString(137219), dataRow[StringTable.StringPool.GetString(83541)], sales.lastError));
                                }
                                else
                                {
                                    count++;
                                    // This is a plain minimum and maximum over the saved numbers.
                                    // For example, if the caller passes firstNumber 0, a saved
                                    // number 1205 never lowers it, so firstNumber must start high
                                    // and lastNumber low to capture the real range.
                                    if (sales.SavedNumber < firstNumber)
                                    {
                                        firstNumber = sales.SavedNumber;
                                    }
                                    if (sales.SavedNumber > lastNumber)
                                    {
                                        lastNumber = sales.SavedNumber;
                                    }
                                }
                            }
                        }
                    }
                    // Progress and wait windows are torn down here only in interactive mode.
                    if (!silent)
                    {
                        Progress.ProgressDestroy();
                        WaitStatic.WaitClear();
                    }
                    return true;
                }
            }
            // Reached only when the query returned no DataSet.
            return false;
        }
    }
}
