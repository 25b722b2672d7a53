/*
 * Builds new documents in a destination sequence from rows selected out of a source sequence, for
 * either sales or purchases, and returns how many it saved. The request options come from the
 * caller or from a modal dialog. After guard checks and a session lock, one SqlCommand on one
 * connection runs three kinds of query in order: a candidate query, a grouping query that yields
 * one row per document to build, and a per-row query whose multi-table result seeds a fresh
 * BillingEngine. The totals are recomputed and the engine saves the document. connection.TempIdent
 * ties the queries together, because it is appended to placeholder names in all of them. The count
 * and the lowest and highest saved numbers drive the closing message and history view.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using MercatorTunnel;
using System.Data;
using System.ComponentModel;

using MercatorApi;
using MercatorController;
using RennoRio.Wait;
using RennoRio.Sig;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Engine.Gescom;
using TypeVAEnum = RennoRio.Engine.Gescom.Billing.TypeVAEnum;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Returns the number of documents saved, and 0 on every early exit. When silent is true,
        /// the caller must supply askRet; no selection dialog or summary message is shown, and the
        /// count is returned directly.
        /// </summary>
        public static int DeliveriesInvoicing(TypeVAEnum typeVA, GescomAskDeliveriesInvoicing.GescomAskDeliveriesInvoicingRet askRet, bool silent)
        {
            // Two global settings, the site name and the option list, compared against pooled
            // values, turn the whole procedure off before anything else runs.
            if (Globals.MercatorNomSite == StringTable.StringPool.GetString(23992) || Globals.MercatorOptions.Contains(StringTable.StringPool.GetString(23985))) return 0;
            // A silent run cannot open the request dialog, so it must receive ready options;
            // without them it throws rather than returning 0.
            if (silent && askRet == null)
                throw new ApplicationException(StringTable.StringPool.GetString(590545));
            // Only caller-supplied options get this wrapping: the old clause is nested into a
            // pooled template together with the lower-case type and the SQL-unquoted source
            // sequence value. Options produced by the dialog further down skip this step.
            if (askRet != null)
                askRet.whereClause = string.Format(StringTable.StringPool.GetString(611351), typeVA.ToString().ToLower(), Api.UnquoteSql(askRet.SequencOrig[StringTable.StringPool.GetString(23601)].ToString()), askRet.whereClause);
            // Open billing forms of this type must be closed first; if closing is refused or
            // fails, the procedure stops with 0.
            if (!_Divers.CloseAllFormsByType(typeof(RennoRio.Forms.Billing.BillingForm), typeVA.ToString())) return 0;
            // With no options given, the request dialog is shown modally over the main window. Any
            // result other than OK cancels the run, and the dialog's Result becomes the options
            // for the rest of the method.
            if (askRet == null)
                using (GescomAskDeliveriesInvoicing frm = new GescomAskDeliveriesInvoicing(typeVA))
                {
                    DialogResult dr = frm.ShowDialog(Globals.ScreenWindow);
                    if (frm.DialogResult != DialogResult.OK) return 0;
                    askRet = frm.Result;
                }
            // When GroupCustNoVat is set and the source sequence row carries a non-empty value in
            // the pooled column, that value is looked up in a sales or purchase table. TrimEnd
            // with a null array strips trailing whitespace, so a blank or all-space lookup result
            // counts as missing. The run then stops with a message in the user's language.
            if (askRet.GroupCustNoVat)
            {
                if (askRet.SequencOrig[StringTable.StringPool.GetString(611468)].ToString() != "")
                {
                    if (typeVA == TypeVAEnum.Sale ? xFunctions.xLookUpString(StringTable.StringPool.GetString(26582), StringTable.StringPool.GetString(31964), askRet.SequencOrig[StringTable.StringPool.GetString(611468)], StringTable.StringPool.GetString(31964)).TrimEnd((char[])null) == "" : xFunctions.xLookUpString(StringTable.StringPool.GetString(26589), StringTable.StringPool.GetString(31955), askRet.SequencOrig[StringTable.StringPool.GetString(611468)], StringTable.StringPool.GetString(31955)).TrimEnd((char[])null) == "")
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(611487), StringTable.StringPool.GetString(611546), StringTable.StringPool.GetString(611623)));
                        return 0;
                    }
                }
            }
            // The signature module and the billing engine are both chosen by typeVA. This shared
            // engine only supplies field lists and SQL templates; each document is built in its
            // own engine2 below.
            SigBase sig = _SigsStatic.SigByModule(typeVA == TypeVAEnum.Sale ? _SigEnum.CLI : _SigEnum.FOU);
            RennoRio.Engine.Gescom.Billing engine = typeVA == TypeVAEnum.Sale ? Globals.EngineBillingV : Globals.EngineBillingA;
            // True only when the line field list contains both pooled columns; the per-line value
            // move further down depends on it.
            bool columnAmountLine = engine.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(209553)) && engine.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(611682));
            // Stays null unless the block below finds at least one matching field, and only a
            // non-null value makes each saved document get a LockCommand.
            string updateBillingHeaderString = null;
            if (!string.IsNullOrEmpty(engine.InsertPiedsOriSql))
            {
                // The same delimited section is cut out of both insert statements. The first list
                // is framed with the pooled separator at both ends, so each candidate is tested as
                // separator plus name plus separator.
                string inactiveList = StringTable.StringPool.GetString(1283) + Api.StrExtract(engine.InsertPiedsSql, StringTable.StringPool.GetString(140014), StringTable.StringPool.GetString(16911)) + StringTable.StringPool.GetString(1283);
                string activeList = Api.StrExtract(engine.InsertPiedsOriSql, StringTable.StringPool.GetString(140014), StringTable.StringPool.GetString(16911));
                StringBuilder stringbuilderActiveFields = new StringBuilder();
                // A field from the second list is kept only if that framed lookup finds it in the
                // first list and its upper-case name differs from each of four excluded pooled
                // names. Each kept field is appended with the separator in front.
                foreach (string sField in activeList.Split(','))
                    if (inactiveList.Contains(StringTable.StringPool.GetString(1283) + sField + StringTable.StringPool.GetString(1283)))
                        if (sField.ToUpper() != StringTable.StringPool.GetString(611703))
                            if (sField.ToUpper() != StringTable.StringPool.GetString(611730))
                                if (sField.ToUpper() != StringTable.StringPool.GetString(611749))
                                    if (sField.ToUpper() != StringTable.StringPool.GetString(611778))
                                        stringbuilderActiveFields.Append(StringTable.StringPool.GetString(1283) + sField);
                // The kept fields, typeVA and a sale- or purchase-specific fragment fill a pooled
                // template; this text becomes each saved document's LockCommand.
                if (stringbuilderActiveFields.Length > 0)
                    updateBillingHeaderString = string.Format(StringTable.StringPool.GetString(611803), typeVA, stringbuilderActiveFields, typeVA == TypeVAEnum.Sale ? StringTable.StringPool.GetString(171931) : StringTable.StringPool.GetString(171924));
            }
            // When the pooled footer field exists, the filter gains one more condition built from
            // the lower-case type and the unquoted destination sequence value.
            if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(151878)))
                askRet.whereClause = askRet.whereClause + string.Format(StringTable.StringPool.GetString(612205), typeVA.ToString().ToLower(), Api.UnquoteSql(askRet.SequencDest[StringTable.StringPool.GetString(23601)].ToString()));
            // idMin and idMax start at opposite extremes so the first saved number sets both. They
            // are read only when nb is at least 1.
            int nb = 0;
            long idMin = long.MaxValue;
            long idMax = long.MinValue;
            using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // If no connection could be opened, nothing has been changed yet and the run ends
                // with 0.
                if (connection.Connection == null) return 0;
                // This suffix is appended to placeholder names in every query on this connection,
                // including the LockCommand, so they all refer to the same per-run objects.
                connection.TempIdent = Api.Ident();
                // The candidate query is assembled from pooled fragments: InvoiceAccounts chooses
                // one of two middle pieces, typeVA is formatted in, and the request's WhereClause
                // is spliced in as text.
                string query =
                    StringTable.StringPool.GetString(612268) +
                    (askRet.InvoiceAccounts ? StringTable.StringPool.GetString(612769) : StringTable.StringPool.GetString(612740)) +
                    StringTable.StringPool.GetString(612798) +
                    string.Format(StringTable.StringPool.GetString(597485), typeVA) +
                    StringTable.StringPool.GetString(597518) +
                    askRet.WhereClause +
                    StringTable.StringPool.GetString(612831);
                // Two optional fragments are appended only when the engine's footer field list
                // contains the matching pooled field names.
                if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(612870)))
                {
                    query +=
                        StringTable.StringPool.GetString(612883);
                }
                query +=
                    StringTable.StringPool.GetString(612914) +
                    (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(239974)) ? StringTable.StringPool.GetString(592050) : "") +
                    StringTable.StringPool.GetString(592097);
                // Two placeholder names are rewritten to carry the per-run suffix.
                query =
                    query.Replace(StringTable.StringPool.GetString(592519), StringTable.StringPool.GetString(592544) + connection.TempIdent).
                    Replace(StringTable.StringPool.GetString(592571), StringTable.StringPool.GetString(592598) + connection.TempIdent);
                // The fragments are written for sales. For purchases, four pooled substitutions
                // rewrite them; the last pair is the same sale/purchase pair chosen by typeVA
                // elsewhere in this method.
                if (typeVA == TypeVAEnum.Purchase)
                    query = query.Replace(StringTable.StringPool.GetString(600149), StringTable.StringPool.GetString(600182)).Replace(StringTable.StringPool.GetString(600215), StringTable.StringPool.GetString(600232)).Replace(StringTable.StringPool.GetString(600249), StringTable.StringPool.GetString(600262)).Replace(StringTable.StringPool.GetString(171931), StringTable.StringPool.GetString(171924));
                // This closing fragment is appended after the purchase rewrite, so those
                // substitutions never touch it.
                query +=
                    StringTable.StringPool.GetString(613756);

                // A customizer that implements IStringUpdater may rewrite the finished query text
                // just before it runs.
                if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
                {
                    RennoRio.ICustomizers.IStringUpdater iStringUpdater = (RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer;
                    query = iStringUpdater.StringUpdate(query);
                }

                // This one command is reused for the grouping query and every per-row query; its
                // parameters are cleared before each reuse.
                using (SqlCommand command = new SqlCommand(query, connection.Connection))
                {
                    // GroupCustNoVat is passed as a typed parameter, and the same source sequence
                    // value checked earlier is passed as a 10-character char parameter.
                    command.Parameters.AddWithValue(StringTable.StringPool.GetString(613847), askRet.GroupCustNoVat);
                    command.Parameters.Add(StringTable.StringPool.GetString(613878), SqlDbType.Char, 10).Value = askRet.SequencOrig[StringTable.StringPool.GetString(611468)];
                    // Unlike the later selects, which receive connection.Connection, this select
                    // is given Globals.RepDataValue together with the command.
                    DataSet ds = Api.Zselect(Globals.RepDataValue, command);
                    // A null dataset ends the run with 0. An empty first table shows a message
                    // only in interactive mode, and also returns 0.
                    if (ds == null) return 0;
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        if (!silent)
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                        return 0;
                    }
                    // Trailing spaces are trimmed from every row before validation and display.
                    Api.TrimEndDataTable(ds.Tables[0]);
                    // ValidateVatRows receives a flag for whether the pooled footer field exists.
                    // On failure the run ends with 0 before any lock is taken.
                    if (!ValidateVatRows(engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(239974)), ds.Tables[0], typeVA, silent)) return 0;
                    // The lock key is formatted from typeVA and the source sequence value; if the
                    // lock cannot be acquired, the run ends with 0.
                    if (!AcquireSessionLock(connection, string.Format(StringTable.StringPool.GetString(613899), typeVA, askRet.SequencOrig[StringTable.StringPool.GetString(23601)]))) return 0;
                    if (!silent)
                    {
                        // The caption combines a language-dependent label with the source sequence
                        // value, plus a second label when lines are to be grouped.
                        string gridText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(613940), StringTable.StringPool.GetString(613981), StringTable.StringPool.GetString(614024)) + StringTable.StringPool.GetString(5243) + askRet.SequencOrig[StringTable.StringPool.GetString(23601)].ToString();
                        if (askRet.GroupLines)
                            gridText = gridText + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(614077), StringTable.StringPool.GetString(614114), StringTable.StringPool.GetString(614155));
                        // The selection dialog receives the candidate table, the shared command
                        // and the suffix. Cancelling it ends the run with 0 after the lock has
                        // been taken.
                        using (GescomAutomaticProceduresSelectDocs frmSelect = new GescomAutomaticProceduresSelectDocs(AutomaticProceduresEnum.DelivInvoic, typeVA, gridText, ds.Tables[0], command, connection.TempIdent, false))
                        {
                            DialogResult dr = frmSelect.ShowDialog(Globals.ScreenWindow);
                            if (frmSelect.DialogResult != DialogResult.OK) return 0;
                        }
                    }
                    // Accumulates pooled fragments that the grouping query takes as one formatted
                    // argument. Each fragment is added only when its field, option or parameter
                    // condition holds.
                    StringBuilder libelle = new StringBuilder();
                    libelle.Append(StringTable.StringPool.GetString(614200));
                    if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(307305)))
                        libelle.Append(StringTable.StringPool.GetString(614323));
                    if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(32914)))
                        libelle.Append(StringTable.StringPool.GetString(614360));
                    if (Globals.ParamsMap[StringTable.StringPool.GetString(614403)] == StringTable.StringPool.GetString(10951))
                    {
                        if (typeVA == TypeVAEnum.Sale)
                            libelle.Append(StringTable.StringPool.GetString(614424));
                        libelle.Append(StringTable.StringPool.GetString(614439));
                        // For each index from 1 to 9, a fragment is added only when the indexed
                        // footer field exists. With fields 1, 2 and 5 present, exactly three
                        // indexed fragments are added.
                        for (int iIndex = 1; iIndex <= 9; iIndex++)
                        {
                            string sIndex = iIndex.ToString();
                            if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(614468) + sIndex))
                                libelle.Append(StringTable.StringPool.GetString(614483) + sIndex);
                        }
                    }
                    // This fragment applies only to sales, and only when the parameter differs
                    // from the pooled value and the pattern field exists.
                    if (typeVA == TypeVAEnum.Sale)
                        if (Globals.ParamsMap[StringTable.StringPool.GetString(614500)] != StringTable.StringPool.GetString(1878))
                            if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(121846)))
                                libelle.Append(StringTable.StringPool.GetString(614521));
                    // A per-type parameter, when non-empty, is appended verbatim after a pooled
                    // prefix.
                    if (typeVA == TypeVAEnum.Sale && Globals.ParamsMap[StringTable.StringPool.GetString(614544)] != "")
                        libelle.Append(StringTable.StringPool.GetString(1280) + Globals.ParamsMap[StringTable.StringPool.GetString(614544)]);
                    else if (typeVA == TypeVAEnum.Purchase && Globals.ParamsMap[StringTable.StringPool.GetString(614565)] != "")
                        libelle.Append(StringTable.StringPool.GetString(1280) + Globals.ParamsMap[StringTable.StringPool.GetString(614565)]);

                    // The grouping query starts with a suffix-bearing prefix. Its second part
                    // depends on whether the signature defines the Letter1-based field: without it
                    // the fragment list is formatted in as is, and with it the list is wrapped
                    // between two pooled pieces.
                    command.CommandText =
                        string.Format(StringTable.StringPool.GetString(614586), connection.TempIdent);
                    if (!sig.FieldList.ContainsKey(sig.Letter1 + StringTable.StringPool.GetString(615132)))
                        command.CommandText +=
                            string.Format(StringTable.StringPool.GetString(615151), connection.TempIdent, libelle);
                    else
                        command.CommandText +=
                            string.Format(StringTable.StringPool.GetString(615487), connection.TempIdent, StringTable.StringPool.GetString(615919) + libelle + StringTable.StringPool.GetString(616044));
                    // The same purchase rewrite as the candidate query, limited to two of its four
                    // substitutions.
                    if (typeVA == TypeVAEnum.Purchase)
                        command.CommandText = command.CommandText.Replace(StringTable.StringPool.GetString(600249), StringTable.StringPool.GetString(600262)).Replace(StringTable.StringPool.GetString(171931), StringTable.StringPool.GetString(171924));
                    // The grouping query takes no parameters, so the earlier ones are removed.
                    command.Parameters.Clear();
                    // Each row of this result leads to one attempt to build and save a document.
                    DataSet ds1 = Api.Zselect(connection.Connection, command);
                    if (ds1 == null) return 0;
                    Api.TrimEndDataTable(ds1.Tables[0]);
                    // The pattern mode is for sales with the pooled footer field present. It adds
                    // a fragment to the per-row query and makes that query return a fifth table.
                    bool isPattern = (typeVA == TypeVAEnum.Sale) && engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(121846));
                    // The progress range equals the number of rows; the bar is advanced once per
                    // row whether or not that row is saved.
                    Progress.ProgressCreate(ds1.Tables[0].Rows.Count);
                    foreach (DataRow delivery in ds1.Tables[0].Rows)
                    {
                        Progress.ProgressIncrement(1);
                        WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(616053), StringTable.StringPool.GetString(616074), StringTable.StringPool.GetString(616097)) + delivery[StringTable.StringPool.GetString(360834)].ToString() + StringTable.StringPool.GetString(4518));
                        // Format slots: the suffix, the sale/purchase fragment, the lower-case
                        // type, the field section of the insert statement (extracted as before),
                        // the lower-case signature letter, and either a module-qualified column or
                        // a pooled fallback.
                        command.CommandText =
                            StringTable.StringPool.GetString(616122) +
                            (isPattern ? StringTable.StringPool.GetString(617688) : "");
                        command.CommandText =
                            string.Format(command.CommandText, connection.TempIdent, (typeVA == TypeVAEnum.Sale ? StringTable.StringPool.GetString(171931) : StringTable.StringPool.GetString(171924)), typeVA.ToString().ToLower(), Api.StrExtract(engine.InsertPiedsSql, StringTable.StringPool.GetString(140014), StringTable.StringPool.GetString(16911)), sig.Letter1.ToLower(), sig.FieldList.ContainsKey(sig.Letter1 + StringTable.StringPool.GetString(615132)) ? sig.Module.ToString().ToLower() + StringTable.StringPool.GetString(4744) + sig.Letter1.ToLower() + StringTable.StringPool.GetString(618082) : StringTable.StringPool.GetString(4747));
                        command.Parameters.Clear();
                        // Each row's 10-character key and 16-byte binary value are the per-row
                        // query's parameters; the LockCommand reuses the same two values.
                        command.Parameters.Add(StringTable.StringPool.GetString(618101), SqlDbType.Char, 10).Value = delivery[StringTable.StringPool.GetString(360834)];
                        command.Parameters.Add(StringTable.StringPool.GetString(618120), SqlDbType.Binary, 16).Value = delivery[StringTable.StringPool.GetString(618137)];
                        // From the way it is read: table 0 lists source documents, table 1 their
                        // lines, table 2 a single row of values shared by the whole group, table 3
                        // a table handed to the engine, and table 4 one more table in pattern
                        // mode. A null result skips the row without a message.
                        DataSet delivd = Api.Zselect(connection.Connection, command);
                        if (delivd != null)
                        {
                            // A Minimum of 0 disables the threshold. Otherwise the group value
                            // must reach it: with Minimum 100, a value of 99.5 is skipped and not
                            // counted.
                            if (askRet.Minimum == 0 || Convert.ToDouble(delivd.Tables[2].Rows[0][StringTable.StringPool.GetString(618152)]) >= askRet.Minimum)
                            {
                                // The pooled column is dropped from every table before anything is
                                // copied or merged into the engine, so no later step in this block
                                // sees it.
                                foreach (DataTable dtblTable in delivd.Tables)
                                    if (dtblTable.Columns.Contains(StringTable.StringPool.GetString(138305)))
                                        dtblTable.Columns.Remove(dtblTable.Columns[StringTable.StringPool.GetString(138305)]);
                                Api.TrimEndDataSet(delivd);
                                // A fresh engine for the destination sequence is built and
                                // disposed for each row, including rows left through continue.
                                using (BillingEngine engine2 = BillingEngine.CreateEngine(typeVA, 1, askRet.SequencDest[StringTable.StringPool.GetString(23601)].ToString(), BillingEngine.ContextEnum.DeliveriesInvoicing))
                                {
                                    if (engine2.WorkingData == null)
                                        continue;
                                    // A DataTable can belong to only one DataSet, so a copy is
                                    // added, and any table already holding that name is removed
                                    // first to avoid a duplicate-name error.
                                    delivd.Tables[3].TableName = typeVA == TypeVAEnum.Sale ? StringTable.StringPool.GetString(26582) : StringTable.StringPool.GetString(26589);
                                    if (engine2.WorkingData.Tables.Contains(delivd.Tables[3].TableName))
                                        engine2.WorkingData.Tables.Remove(delivd.Tables[3].TableName);
                                    engine2.WorkingData.Tables.Add(delivd.Tables[3].Copy());
                                    if (isPattern)
                                    {
                                        // In pattern mode, an empty pooled field on the first
                                        // source row, or the parameter matching the pooled value,
                                        // makes that field take the row's value from another
                                        // column.
                                        if (delivd.Tables[0].Rows[0][StringTable.StringPool.GetString(121825)].ToString() == "" || Globals.ParamsMap[StringTable.StringPool.GetString(614500)] == StringTable.StringPool.GetString(1878))
                                            delivd.Tables[0].Rows[0][StringTable.StringPool.GetString(121825)] = delivd.Tables[0].Rows[0][StringTable.StringPool.GetString(83528)];
                                        delivd.Tables[4].TableName = StringTable.StringPool.GetString(142622);
                                        if (engine2.WorkingData.Tables.Contains(StringTable.StringPool.GetString(142622)))
                                            engine2.WorkingData.Tables.Remove(StringTable.StringPool.GetString(142622));
                                        engine2.WorkingData.Tables.Add(delivd.Tables[4].Copy());
                                        // Table 4 is removed before table 3. Removing index 3
                                        // first would shift the former table 4 down to index 3.
                                        delivd.Tables.RemoveAt(4);
                                        // An empty pattern table, or the same parameter setting as
                                        // above, replaces its contents with a single imported copy
                                        // of the engine's Client row.
                                        if (engine2.WorkingData.Tables[StringTable.StringPool.GetString(142622)].Rows.Count == 0 || Globals.ParamsMap[StringTable.StringPool.GetString(614500)] == StringTable.StringPool.GetString(1878))
                                        {
                                            engine2.WorkingData.Tables[StringTable.StringPool.GetString(142622)].Rows.Clear();
                                            engine2.WorkingData.Tables[StringTable.StringPool.GetString(142622)].ImportRow(engine2.Client);
                                        }
                                    }
                                    delivd.Tables.RemoveAt(3);
                                    // Every source row is exposed to the engine through a new list
                                    // that wraps the rows themselves.
                                    engine2.LineRows = new BindingList<DataRow>();
                                    foreach (DataRow drwAdd in delivd.Tables[0].Rows)
                                        engine2.LineRows.Add(drwAdd);
                                    engine2.LineTable = delivd.Tables[1];
                                    // The first source row seeds PIEDS; DataRowMerge is also given
                                    // a six-column name array.
                                    Api.DataRowMerge(engine2.PIEDS, delivd.Tables[0].Rows[0], true, new string[] { StringTable.StringPool.GetString(4610), StringTable.StringPool.GetString(23601), StringTable.StringPool.GetString(26560), StringTable.StringPool.GetString(9782), StringTable.StringPool.GetString(33195), StringTable.StringPool.GetString(70131) });
                                    // One date is derived by AddDate from the PIEDS date and a
                                    // term value in the group row.
                                    engine2.PIEDS[StringTable.StringPool.GetString(60604)] = Api.AddDate(Convert.ToDateTime(engine2.PIEDS[StringTable.StringPool.GetString(33195)]), delivd.Tables[2].Rows[0][StringTable.StringPool.GetString(618181)].ToString());
                                    engine2.PIEDS[StringTable.StringPool.GetString(70291)] = Globals.UserIdValue;
                                    engine2.PIEDS[StringTable.StringPool.GetString(135691)] = 0;
                                    // When the group row's flag is false, this field is cleared
                                    // now and refilled after the loop with the joined values
                                    // collected from the source rows.
                                    if (!Convert.ToBoolean(delivd.Tables[2].Rows[0][StringTable.StringPool.GetString(618192)]))
                                        engine2.PIEDS[StringTable.StringPool.GetString(30407)] = "";
                                    // For each index from 1 to 9, three indexed fields are reset,
                                    // 27 fields in all.
                                    for (int iIndex = 1; iIndex <= 9; iIndex++)
                                    {
                                        string sIndex = iIndex.ToString();
                                        engine2.PIEDS[StringTable.StringPool.GetString(135736) + sIndex] = 0;
                                        engine2.PIEDS[StringTable.StringPool.GetString(135755) + sIndex] = 0;
                                        engine2.PIEDS[StringTable.StringPool.GetString(135774) + sIndex] = 0;
                                    }
                                    engine2.PIEDS[StringTable.StringPool.GetString(135789)] = 0;
                                    MercatorPayTerm.PayTerm.SetPiedToEmpty(engine2.PIEDS);
                                    engine2.PIEDS[StringTable.StringPool.GetString(135800)] = 0;
                                    // Each optional reset checks the shared engine's field list,
                                    // then writes a different pooled column name on engine2's
                                    // PIEDS.
                                    if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135817)))
                                        engine2.PIEDS[StringTable.StringPool.GetString(135828)] = 0;
                                    if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(138679)))
                                        engine2.PIEDS[StringTable.StringPool.GetString(258313)] = false;
                                    if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135839)))
                                        engine2.PIEDS[StringTable.StringPool.GetString(135854)] = 0;
                                    if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135869)))
                                        engine2.PIEDS[StringTable.StringPool.GetString(135884)] = 0;
                                    engine2.PIEDS[StringTable.StringPool.GetString(135899)] = "";
                                    engine2.PIEDS[StringTable.StringPool.GetString(135912)] = "";
                                    // The next number is taken from the destination sequence for
                                    // the PIEDS date and passed to SetStructuredCommunication.
                                    long idSave = _Divers.GetNextNumber(engine2.SEQUENC, Convert.ToDateTime(engine2.PIEDS[StringTable.StringPool.GetString(33195)]));
                                    engine2.SetStructuredCommunication(idSave);
                                    bool bChangeCurrencyRate = false;
                                    // Collects the distinct values of the pooled column across the
                                    // source rows. Only when they differ does ChangeCurrency
                                    // receive the group row's values, and the group row's rate is
                                    // copied into PIEDS.
                                    DataTable dtbl = new DataView(delivd.Tables[0], "", StringTable.StringPool.GetString(33167), DataViewRowState.CurrentRows).ToTable(true, StringTable.StringPool.GetString(33167));
                                    if (dtbl.Rows.Count > 1)
                                    {
                                        bool bRet = engine2.ChangeCurrency(delivd.Tables[2].Rows[0][StringTable.StringPool.GetString(33167)].ToString(), delivd.Tables[2].Rows[0][StringTable.StringPool.GetString(582873)].ToString());
                                        engine2.PIEDS[StringTable.StringPool.GetString(29513)] = delivd.Tables[2].Rows[0][StringTable.StringPool.GetString(29513)];
                                        bChangeCurrencyRate = true;
                                    }
                                    if (Math.Round(Convert.ToDouble(engine2.PIEDS[StringTable.StringPool.GetString(29513)]), 10) == 0)
                                        engine2.PIEDS[StringTable.StringPool.GetString(29513)] = 1;
                                    else
                                      if (engine2.IsSimplified)
                                        engine2.PIEDS[StringTable.StringPool.GetString(29513)] = 1.0 / Convert.ToDouble(engine2.PIEDS[StringTable.StringPool.GetString(29513)]);
                                    double ttcd = 0;
                                    double httc = 0;
                                    double ttcdNonAutoInstallment = 0;
                                    double httcNonAutoInstallment = 0;
                                    int npack1 = 0;
                                    int npack2 = 0;
                                    StringBuilder packs1 = new StringBuilder();
                                    StringBuilder packs2 = new StringBuilder();
                                    StringBuilder cclines = new StringBuilder();
                                    // For each source row: npack1 counts rows, two pairs of amount
                                    // columns are summed into ttcd and httc, and the two
                                    // installment sums grow only when AutoInstallmentAvaible is
                                    // set.
                                    foreach (DataRow drwDeliv in delivd.Tables[0].Rows)
                                    {
                                        npack1 = npack1 + 1;
                                        ttcd = ttcd + Convert.ToDouble(drwDeliv[StringTable.StringPool.GetString(258328)]) + Convert.ToDouble(drwDeliv[StringTable.StringPool.GetString(135933)]);
                                        httc = httc + Convert.ToDouble(drwDeliv[StringTable.StringPool.GetString(219573)]) + Convert.ToDouble(drwDeliv[StringTable.StringPool.GetString(135946)]);
                                        if (engine2.AutoInstallmentAvaible)
                                        {
                                            ttcdNonAutoInstallment += Convert.ToDouble(drwDeliv[StringTable.StringPool.GetString(121973)]);
                                            httcNonAutoInstallment += Convert.ToDouble(drwDeliv[StringTable.StringPool.GetString(121952)]);
                                        }
                                        // Each row adds one formatted entry whose last two values
                                        // are padded to 5 and 10 characters, so the key part of
                                        // every entry has the same width.
                                        packs1.AppendFormat(StringTable.StringPool.GetString(618209), drwDeliv[StringTable.StringPool.GetString(121882)], drwDeliv[StringTable.StringPool.GetString(9782)], drwDeliv[StringTable.StringPool.GetString(23601)].ToString().PadRight(5), drwDeliv[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10));
                                        if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(138824)))
                                            packs2.AppendFormat(StringTable.StringPool.GetString(618236), drwDeliv[StringTable.StringPool.GetString(121903)], drwDeliv[StringTable.StringPool.GetString(9782)], drwDeliv[StringTable.StringPool.GetString(4610)].ToString().PadRight(10), drwDeliv[StringTable.StringPool.GetString(23601)].ToString().PadRight(5), drwDeliv[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10));
                                        if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(308198)))
                                            npack2 = npack2 + Convert.ToInt32(drwDeliv[StringTable.StringPool.GetString(121920)]);
                                        if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(618269)))
                                            npack2 = npack2 + Convert.ToInt32(drwDeliv[StringTable.StringPool.GetString(618286)]);
                                        // Non-empty values are joined, and the pooled separator
                                        // goes before every entry except the first: values A and B
                                        // give A, then the separator, then B.
                                        if (Globals.ParamsMap[StringTable.StringPool.GetString(618303)] == StringTable.StringPool.GetString(1878))
                                            if (drwDeliv[StringTable.StringPool.GetString(30407)].ToString() != "")
                                                cclines.AppendFormat(StringTable.StringPool.GetString(618324), cclines.Length == 0 ? "" : StringTable.StringPool.GetString(30448), drwDeliv[StringTable.StringPool.GetString(30407)]);
                                        // Ungrouped runs without NoComment get one text line per
                                        // source document. Its formatted text is cut to the length
                                        // of the pooled line field.
                                        if (!askRet.GroupLines)
                                        {
                                            if (!askRet.NoComment)
                                            {
                                                int nIndex = engine2.AppendLine();
                                                engine2.LIGNES.Rows[nIndex][StringTable.StringPool.GetString(4546)] = Api.Left(string.Format(StringTable.StringPool.GetString(618337), drwDeliv[StringTable.StringPool.GetString(23601)], drwDeliv[StringTable.StringPool.GetString(26560)], Convert.ToDateTime(drwDeliv[StringTable.StringPool.GetString(33195)]).ToShortDateString(), typeVA == TypeVAEnum.Sale ? (Globals.ParamsMap[StringTable.StringPool.GetString(618374)] == StringTable.StringPool.GetString(1878) ? StringTable.StringPool.GetString(5243) + drwDeliv[StringTable.StringPool.GetString(70131)].ToString() : "") : "", drwDeliv[StringTable.StringPool.GetString(30407)]), engine.FieldListLignes[StringTable.StringPool.GetString(136311)].Length);
                                                if (engine.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(618395)))
                                                    engine2.LIGNES.Rows[nIndex][StringTable.StringPool.GetString(139253)] = drwDeliv[StringTable.StringPool.GetString(23601)].ToString().PadRight(5) + drwDeliv[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10);
                                            }
                                        }
                                        // Selects the lines belonging to this source row by three
                                        // key values; the two string keys are SQL-unquoted before
                                        // going into the filter.
                                        System.Data.DataRow[] drwsLines = delivd.Tables[1].Select(string.Format(StringTable.StringPool.GetString(233713), Api.UnquoteSql(drwDeliv[StringTable.StringPool.GetString(4610)].ToString()), Api.UnquoteSql(drwDeliv[StringTable.StringPool.GetString(23601)].ToString()), drwDeliv[StringTable.StringPool.GetString(26560)]));
                                        // When a line's pooled value already appears in the
                                        // engine's lines, replace_dl_id receives that line along
                                        // with all of this row's lines. This happens before any of
                                        // them are appended.
                                        foreach (DataRow drwLineDeliv in drwsLines)
                                            if (engine2.LIGNES.Select(string.Format(StringTable.StringPool.GetString(264822), drwLineDeliv[StringTable.StringPool.GetString(27911)].ToString())).Length > 0)
                                                engine2.replace_dl_id(drwLineDeliv, drwsLines);
                                        foreach (DataRow drwLineDeliv in drwsLines)
                                        {
                                            // When both amount columns exist and the line's flag
                                            // is set, the value moves into another column and its
                                            // old column is zeroed, on the source row before the
                                            // merge.
                                            if (columnAmountLine)
                                                if (Convert.ToBoolean(drwLineDeliv[StringTable.StringPool.GetString(150612)]))
                                                {
                                                    drwLineDeliv[StringTable.StringPool.GetString(539)] = drwLineDeliv[StringTable.StringPool.GetString(150629)];
                                                    drwLineDeliv[StringTable.StringPool.GetString(150629)] = 0;
                                                }
                                            // Each line is appended as a new engine row and filled
                                            // from the source line; three key columns are passed
                                            // to the merge.
                                            int nIndex = engine2.AppendLine();
                                            Api.DataRowMerge(engine2.LIGNES.Rows[nIndex], drwLineDeliv, true, new string[] { StringTable.StringPool.GetString(4610), StringTable.StringPool.GetString(23601), StringTable.StringPool.GetString(26560) });
                                            // When the source row's value differs from the
                                            // document's, the price is rescaled by the ratio of
                                            // the two rates: 10 × 2 / 4 gives 5, rounded to
                                            // NDecPu.
                                            if (drwDeliv[StringTable.StringPool.GetString(33167)].ToString() != engine2.PIEDS[StringTable.StringPool.GetString(33167)].ToString())
                                                engine2.LIGNES.Rows[nIndex][StringTable.StringPool.GetString(4628)] = Math.Round(Convert.ToDouble(drwLineDeliv[StringTable.StringPool.GetString(4628)]) * Convert.ToDouble(drwDeliv[StringTable.StringPool.GetString(29513)]) / Convert.ToDouble(engine2.PIEDS[StringTable.StringPool.GetString(29513)]), engine2.NDecPu);
                                            // A line with a non-empty value in the pooled column
                                            // has its text prefixed with the source date, but only
                                            // for ungrouped runs.
                                            if (askRet.DateAllLines)
                                                if (!askRet.GroupLines)
                                                    if (engine2.LIGNES.Rows[nIndex][StringTable.StringPool.GetString(4525)].ToString() != "")
                                                        engine2.LIGNES.Rows[nIndex][StringTable.StringPool.GetString(4546)] = string.Format(StringTable.StringPool.GetString(533162), Convert.ToDateTime(drwDeliv[StringTable.StringPool.GetString(33195)]).ToShortDateString(), engine2.LIGNES.Rows[nIndex][StringTable.StringPool.GetString(4546)]);
                                            if (!askRet.GroupLines)
                                                if (engine.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(618395)))
                                                    engine2.LIGNES.Rows[nIndex][StringTable.StringPool.GetString(139253)] = drwDeliv[StringTable.StringPool.GetString(23601)].ToString().PadRight(5) + drwDeliv[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10);

                                            // Removing the line is safe during this loop because
                                            // drwsLines is an array returned by Select, not the
                                            // Rows collection.
                                            delivd.Tables[1].Rows.Remove(drwLineDeliv);
                                        }
                                        // Runs after this row's lines have been removed from the
                                        // line table; the result is not checked.
                                        bool bRetL = engine2.RecomputeDocumentRow(drwDeliv, engine2.LineTable);
                                    }

                                    engine2.PIEDS[StringTable.StringPool.GetString(121920)] = npack1;
                                    engine2.PIEDS[StringTable.StringPool.GetString(121882)] = packs1.ToString();
                                    if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(138824)))
                                        engine2.PIEDS[StringTable.StringPool.GetString(121903)] = packs2.ToString();
                                    if (engine.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(618269)))
                                        engine2.PIEDS[StringTable.StringPool.GetString(618286)] = npack2;
                                    // The joined values are cut to the pooled footer field length.
                                    if (!Convert.ToBoolean(delivd.Tables[2].Rows[0][StringTable.StringPool.GetString(618192)]))
                                        engine2.PIEDS[StringTable.StringPool.GetString(30407)] = Api.Left(cclines.ToString(), engine.FieldListPieds[StringTable.StringPool.GetString(69911)].Length);
                                    // After a rate change, the ttcd sum is the base and the other
                                    // amount is derived by dividing by ConversionInput. Otherwise
                                    // the httc sum is the base and is multiplied: httc 100 with
                                    // ConversionInput 1.2 gives 120, rounded to DEC_DEV_B.
                                    if (bChangeCurrencyRate)
                                    {
                                        engine2.PIEDS[StringTable.StringPool.GetString(258328)] = Math.Round(ttcd, Globals.DEC_DEV_B);
                                        engine2.PIEDS[StringTable.StringPool.GetString(219573)] = Math.Round(ttcd / engine2.ConversionInput, engine2.NDec);
                                        if (engine2.AutoInstallmentAvaible)
                                        {
                                            engine2.PIEDS[StringTable.StringPool.GetString(121973)] = Math.Round(ttcdNonAutoInstallment, Globals.DEC_DEV_B);
                                            engine2.PIEDS[StringTable.StringPool.GetString(121952)] = Math.Round(ttcdNonAutoInstallment / engine2.ConversionInput, engine2.NDec);
                                        }
                                    }
                                    else
                                    {
                                        engine2.PIEDS[StringTable.StringPool.GetString(219573)] = Math.Round(httc, engine2.NDec);
                                        engine2.PIEDS[StringTable.StringPool.GetString(258328)] = Math.Round(httc * engine2.ConversionInput, Globals.DEC_DEV_B);
                                        if (engine2.AutoInstallmentAvaible)
                                        {
                                            engine2.PIEDS[StringTable.StringPool.GetString(121952)] = Math.Round(httcNonAutoInstallment, engine2.NDec);
                                            engine2.PIEDS[StringTable.StringPool.GetString(121973)] = Math.Round(httcNonAutoInstallment * engine2.ConversionInput, Globals.DEC_DEV_B);
                                        }
                                    }
                                    // With automatic installments, SetLineAmount receives the
                                    // non-installment amount just written.
                                    if (engine2.AutoInstallmentAvaible)
                                    {
                                        bool bRet = engine2.SetLineAmount(Convert.ToDouble(engine2.PIEDS[StringTable.StringPool.GetString(121952)]), true);
                                    }
                                    engine2.PIEDS[StringTable.StringPool.GetString(137131)] = Globals.ParamsMap[StringTable.StringPool.GetString(137152)] != StringTable.StringPool.GetString(1878);
                                    // These footer values are set after the first UpdateAmounts so
                                    // they read the recomputed amounts, and only when the
                                    // sequence's pooled value is non-zero.
                                    bool bRetUA = engine2.UpdateAmounts();
                                    if (Convert.ToInt32(engine2.SEQUENC[StringTable.StringPool.GetString(219554)]) != 0)
                                    {
                                        engine2.PIEDS[StringTable.StringPool.GetString(151250)] = Math.Round(Convert.ToDouble(engine2.PIEDS[StringTable.StringPool.GetString(135946)]), 5) != 0 ? engine2.PIEDS[StringTable.StringPool.GetString(135946)] : engine2.PIEDS[StringTable.StringPool.GetString(135933)];
                                        engine2.PIEDS[StringTable.StringPool.GetString(219594)] = engine2.SEQUENC[StringTable.StringPool.GetString(219554)];
                                    }
                                    // Grouping and dropping lines that match the quantity filter
                                    // both change the lines. The second UpdateAmounts brings the
                                    // totals back in line with what remains.
                                    if (askRet.GroupLines)
                                    {
                                        bool bGroup = engine2.Group();
                                    }
                                    // Removal is safe while iterating because Select returns an
                                    // array.
                                    if (askRet.WithoutQZero)
                                        foreach (DataRow drwLg in engine2.LIGNES.Select(string.Format(StringTable.StringPool.GetString(618414), engine2.quantityColumn)))
                                            engine2.LIGNES.Rows.Remove(drwLg);

                                    bool bRetUA2 = engine2.UpdateAmounts();

                                    // The LockCommand gets only the first placeholder replaced
                                    // with the suffix and takes the same two values as the per-row
                                    // query.
                                    if (!string.IsNullOrEmpty(updateBillingHeaderString))
                                    {
                                        engine2.LockCommand = new SqlCommand(updateBillingHeaderString.Replace(StringTable.StringPool.GetString(592519), StringTable.StringPool.GetString(592544) + connection.TempIdent));
                                        engine2.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(618101), delivery[StringTable.StringPool.GetString(360834)]).SqlDbType = SqlDbType.Char;
                                        engine2.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(618120), delivery[StringTable.StringPool.GetString(618137)]);
                                    }

                                    // A failed save shows the engine's last error with two pooled
                                    // substrings removed, even in silent mode. The row is then
                                    // skipped, uncounted.
                                    if (!engine2.Save())
                                    {
                                        Dialogs.Stop((typeVA == TypeVAEnum.Sale ? _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(30987), StringTable.StringPool.GetString(603242), StringTable.StringPool.GetString(603253)) : _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(30970), StringTable.StringPool.GetString(137173), StringTable.StringPool.GetString(137196))) + string.Format(StringTable.StringPool.GetString(137219), delivery[StringTable.StringPool.GetString(360834)], engine2.lastError != null ? engine2.lastError.Replace(StringTable.StringPool.GetString(29929), "").Replace(StringTable.StringPool.GetString(29950), "") : ""));
                                        continue;
                                    }
                                    // Saved numbers 1005, 1003 and 1007 give idMin 1003 and idMax
                                    // 1007, the range shown in the history afterwards.
                                    nb++;
                                    if (engine2.SavedNumber < idMin) idMin = engine2.SavedNumber;
                                    if (engine2.SavedNumber > idMax) idMax = engine2.SavedNumber;
                                }
                            }
                        }
                    }
                    // Progress and wait displays are cleared only after the loop finishes.
                    Progress.ProgressDestroy();
                    WaitStatic.WaitClear();
                }
            }

            // Silent runs skip the summary, the refresh and the history view.
            if (silent) return nb;
            // More than one saved document uses the plural message; 0 or 1 uses the other.
            if (nb > 1)
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(618475), StringTable.StringPool.GetString(618552), StringTable.StringPool.GetString(618629)), nb));
            else
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(618708), StringTable.StringPool.GetString(618783), StringTable.StringPool.GetString(618858)), nb));
            // With at least one save, open billing forms of the matching type are refreshed. The
            // history then opens, filtered by destination sequence and the idMin–idMax range. Its
            // flag is true when the sequence's pooled value is not 1 or the signature has the
            // Letter1-based field.
            if (nb >= 1)
            {
                RennoRio.Forms.Billing.BillingForm.RefreshOpenForms(typeVA == TypeVAEnum.Sale ? RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Sale : RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Purchase);
                string selectString = string.Format(StringTable.StringPool.GetString(603266), Api.UnquoteSql(askRet.SequencDest[StringTable.StringPool.GetString(23601)].ToString()), idMin, idMax, typeVA.ToString().ToLower());
                Globals.MainInstance.ShowHistAfterAutomaticProcedure(typeVA.ToString(), selectString, Convert.ToInt32(askRet.SequencDest[StringTable.StringPool.GetString(114931)]) != 1 || sig.FieldList.ContainsKey(sig.Letter1 + StringTable.StringPool.GetString(603426)), askRet.SequencDest[StringTable.StringPool.GetString(23601)].ToString());
            }
            return nb;
        }
    }
}
