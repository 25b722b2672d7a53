/*
 * Turns selected waiting preparation documents of one account into new billing documents and
 * returns how many were saved. The options come from the caller or from a
 * GescomAskPreparationsOrdering dialog, and an open connection supplies a TempIdent that names the
 * per-run op_colv (op_colp for purchases) table. A first query lists the candidate documents,
 * which are validated, locked and, unless silent, picked in a selection grid. A second query reads
 * op_colv one group per row, and each group's headers, lines, totals and waiting rows are loaded
 * into a fresh BillingEngine and saved. The lowest and highest saved numbers feed the history view
 * shown at the end.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Gescom.GescomDialogs;
using TypeVAEnum = RennoRio.Engine.Gescom.Billing.TypeVAEnum;

namespace RennoRio.Forms.Gescom.GescomProcedures {
    public static partial class Procedures {
        #region PreparationsOrdering
        /// <summary>
        /// Returns the number of documents saved; every cancel, refusal or failed query before the
        /// loop returns 0. Sale throws at once, so the rest runs only for purchases; silent mode
        /// needs askRet and shows no selection grid or summary.
        /// </summary>
        public static int PreparationsOrdering(TypeVAEnum typeVA, GescomAskPreparationsOrdering.GescomAskPreparationsOrderingRet askRet, Boolean silent) {
            if (typeVA == TypeVAEnum.Sale) {
                throw new NotImplementedException();
            }
            // Silent mode cannot open the options dialog, so it needs options from the caller.
            if (silent && askRet == null) {
                throw new ApplicationException(@"PreparationsOrdering is silent while reques is null");
            }
            // Only caller-supplied options get this filter. In the format string, {0} is the
            // lower-cased type name (used in 't{0}' and attente{0}) and {1} is the quote-escaped
            // source AUXI_L.
            if (askRet != null) {
                askRet.whereClause = String.Format(@"AND (SELECT COUNT(DISTINCT dl_ref) FROM coord WHERE (sourcefile = 't{0}' AND op_no = dl_no AND (doutype = 0 OR doutype = 1 OR doutype = 24) AND (dl_ref != CONVERT(nchar(30), op_ref)))) = 0 AND (dl_no IN (SELECT op_no FROM attente{0})) {1}", typeVA.ToString().ToLower(), MercatorApi.Api.UnquoteSql(askRet.SequencOrig[@"AUXI_L"].ToString()), askRet.whereClause);
            }
            // Open billing forms of this type must close before documents are generated; if they
            // do not all close, nothing is done.
            if (_Divers.CloseAllFormsByType(typeof(RennoRio.Forms.Billing.BillingForm), typeVA.ToString()) == false) {
                return 0;
            }
            // Without options from the caller, the dialog supplies them; any result other than OK
            // cancels with 0.
            if (askRet == null) {
                using (GescomAskPreparationsOrdering askDialog = new GescomAskPreparationsOrdering(typeVA)) {
                    askDialog.ShowDialog(Globals.ScreenWindow);
                    if (askDialog.DialogResult != DialogResult.OK) {
                        return 0;
                    }
                    askRet = askDialog.result;
                }
            }
            RennoRio.Sig.SigBase sig;
            // The signaletic module is CLI for sales and FOU otherwise; its Letter1 later names
            // the attente.<letter>_no column and the <letter>_RESSOURCE field.
            sig = RennoRio.Sig._SigsStatic.SigByModule((typeVA == TypeVAEnum.Sale ? RennoRio.Sig._SigEnum.CLI : RennoRio.Sig._SigEnum.FOU));
            RennoRio.Engine.Gescom.Billing engine;
            if (typeVA == TypeVAEnum.Sale) {
                engine = Globals.EngineBillingV;
            } else {
                engine = Globals.EngineBillingA;
            }
            Boolean ptcEnabled;
            // Both line fields must exist before DL_PORTSAISFROM can be moved into DL_PORTSAIS for
            // lines flagged WithoutExpeCost.
            ptcEnabled = engine.FieldListLignes.ContainsKey(@"DL_POIDS") && engine.FieldListLignes.ContainsKey(@"DL_PORTSAIS");
            Int32 nbOk;
            nbOk = 0;
            // Sentinels: the first save replaces both. Saves numbered 105, 103 and 107 leave min
            // 103 and max 107, which are used only when nbOk is at least 1.
            Int64 minSavedNumber;
            minSavedNumber = Int64.MaxValue;
            Int64 maxSavedNumber;
            maxSavedNumber = Int64.MinValue;
            // One connection serves the whole run, so its TempIdent names the same op_colv table
            // in every query below.
            using (MercatorApi.MercatorSqlConnection connection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true)) {
                // A connection that failed to open ends the run with 0.
                if (connection.Connection == null) {
                    return 0;
                }
                // The ident is appended to op_colv, giving this run its own table name.
                connection.TempIdent = MercatorApi.Api.Ident();
                String sql;
                // The header column co_barfact comes from co_barfact or co_barcol, depending on
                // InvoiceAccounts. "WHERE 1 = 1" lets askRet.WhereClause start with AND.
                sql = @"
SELECT
	doc.*,
	attente.*" + (askRet.InvoiceAccounts ? @", commo.co_barfact AS co_barfact" : @", commo.co_barcol AS co_barfact") + @"
FROM
	attente" + String.Format(@"{0} AS attente
	JOIN doc{0} AS doc WITH (NOLOCK) ON doc.AUXI_L = attente.AUXI_L AND doc.NATTENTE = attente.NATTENTE", typeVA) + @"
	JOIN commo WITH (NOLOCK) ON doc.AUXI_L = commo.co_no
WHERE 1 = 1
" + askRet.WhereClause + @"
ORDER BY
	attente.op_ref,
	attente.op_no";
                // Extra sort keys are added only for footer fields this engine has; the DO_CAL key
                // follows the same rule.
                if (engine.FieldListPieds.ContainsKey(@"N_ESCOMPTE")) {
                    sql += @",
	doc.N_ESCOMPTE";
                }

                // The statement ends by dropping any leftover op_colv table of the same name.
                sql = sql + @"
" + (engine.FieldListPieds.ContainsKey(@"DO_CAL") ? @",
	doc.DO_CAL" : @"") + @"
;
IF OBJECT_ID('op_colv') IS NOT NULL
	DROP TABLE op_colv";
                // Only the name in OBJECT_ID('...') and after DROP TABLE is suffixed: with
                // TempIdent X they become op_colv_X.
                sql = sql.Replace(@"'op_colv", @"'op_colv_" + connection.TempIdent).Replace(@"TABLE op_colv", @"TABLE op_colv_" + connection.TempIdent);
                sql += @"
;";
                // The customizer sees the sales form of the SQL, with commo and op_colv, because
                // the purchase rewrite runs after it.
                if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater) {
                    RennoRio.ICustomizers.IStringUpdater cus = (RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer;
                    sql = cus.StringUpdate(sql);
                }

                // Order matters: the JOIN line goes first, then "commo.co_" becomes
                // "fourniss.fo_", then any remaining "commo". Replacing "commo" first would leave
                // the co_ prefixes unchanged. op_colv_X also becomes op_colp_X here.
                if (typeVA == TypeVAEnum.Purchase) {
                    sql = sql.Replace(@"JOIN commo WITH (NOLOCK) ON doc.AUXI_L = commo.co_no", @"JOIN fourniss WITH (NOLOCK) ON doc.AUXI_L = fourniss.fo_no").Replace(@"commo.co_", @"fourniss.fo_").Replace(@"commo", @"fourniss").Replace(@"op_colv", @"op_colp");
                }

                SqlCommand queryCommand;
                queryCommand = new SqlCommand(sql, connection.Connection);
                try {
                    // @THEIDENT is the source account, as char(10), for any filter in WhereClause
                    // that refers to it.
                    queryCommand.Parameters.Add(@"@THEIDENT", SqlDbType.Char, 10).Value = askRet.SequencOrig[@"AUXI_L"];
                    DataSet docs;
                    docs = MercatorApi.Api.Zselect(Globals.RepDataValue, queryCommand);
                    if (docs == null) {
                        return 0;
                    }
                    // No candidates: message 7 is shown unless silent, and 0 is returned.
                    if (docs.Tables[0].Rows.Count == 0) {
                        if (silent == false) {
                            Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                        }
                        return 0;
                    }
                    MercatorApi.Api.TrimEndDataTable(docs.Tables[0]);
                    // The first argument tells ValidateVatRows whether DO_CAL exists; a false
                    // result stops the run with 0.
                    if (ValidateVatRows(engine.FieldListPieds.ContainsKey(@"DO_CAL"), docs.Tables[0], typeVA, silent) == false) {
                        return 0;
                    }
                    // The lock is taken with a statement that targets the source account's attente
                    // rows; if it cannot be taken, the run stops with 0.
                    if (AcquireSessionLock(connection, String.Format(@"DELETE FROM attente WHERE (auxi_l='{0}')", MercatorApi.Api.UnquoteSql(askRet.SequencOrig[@"AUXI_L"].ToString()))) == false) {
                        return 0;
                    }
                    // Only interactive runs show the grid. It gets the same command and TempIdent
                    // whose op_colv table is read below; any result other than OK cancels with 0.
                    if (silent == false) {
                        String text;
                        text = _Divers.Iif_langue(Globals.Langue, @"Préparations à commander du compte", @"Preparations to order for account", @"Preparaciones a pedir de la cuenta") + @" " + askRet.SequencOrig[@"AUXI_L"].ToString();
                        if (askRet.GroupLines) {
                            text += _Divers.Iif_langue(Globals.Langue, @" (En double cliquant sur une ligne vous pouvez sélectionner et/ou désélectionner toutes les lignes avec la même référence)", @" (Double-click into grid to select and/or unselect all lines with the same reference)", @" (Clicando en una línea puede seleccionar y/o seleccionar la misma referencia en todas las líneas)");
                        }

                        using (GescomAutomaticProceduresSelectDocs fDocsSelect = new GescomAutomaticProceduresSelectDocs(AutomaticProceduresEnum.PrepOrdering, typeVA, text, docs.Tables[0], queryCommand, connection.TempIdent, false)) {
                            if (fDocsSelect.ShowDialog(Globals.ScreenWindow) != DialogResult.OK) {
                                return 0;
                            }
                        }
                    }

                    // These columns are appended to op_colv.* in the group query. Without supplier
                    // grouping, only fixed placeholders are added, so REFLIST and SUPREF exist
                    // either way.
                    StringBuilder moreColsAdd;
                    moreColsAdd = new StringBuilder();
                    if (askRet.GroupSupplier == false) {
                        moreColsAdd.Append(@",
	0.0 AS TOTALWEIGHT,
	'' AS REFLIST,
	'' AS SUPREF");
                    } else {
                        moreColsAdd.Append(@",
	op_colv.NFACTURE,
	op_colv.DO_REF,
	op_colv.DO_DATE,
	'' AS REFLIST,
	'' AS SUPREF");
                        // Every optional column depends on a footer field, option or parameter, so
                        // the query only names columns this installation has.
                        if (engine.FieldListPieds.ContainsKey(@"DO_POIDS")) {
                            moreColsAdd.Append(@",
	op_colv.DO_POIDS");
                        }

                        if (Globals.OptionsValue.Contains(@"DT_TYPO")) {
                            moreColsAdd.Append(@",
	(SELECT TOP 1 cu_one.DT_TYPO FROM cu_one WITH (NOLOCK) WHERE cu_one.FA_CODEFAMILLE = fiche.FAM_focus1) AS DT_TYPO");
                        }

                        // DL_NOCLIENT1 is always added here. The loop then adds DL_NOCLIENT<i> for
                        // each i from 1 to 9 whose DO_NOCLIENT<i> footer field exists.
                        if (Globals.ParamsMap[@"FA_REGROUPLIGNE"] == @"1") {
                            if (typeVA == TypeVAEnum.Sale) {
                                moreColsAdd.Append(@",
	op_colv.DO_COLIS,
	op_colv.DO_TARE");
                            }

                            moreColsAdd.Append(@",
	op_colv.DL_NOCLIENT1");
                            for (Int32 i = 1; i <= 9; i++) {
                                String ii;
                                ii = i.ToString();
                                if (engine.FieldListPieds.ContainsKey(@"DO_NOCLIENT" + ii)) {
                                    moreColsAdd.Append((@",
	op_colv.DL_NOCLIENT" + ii));
                                }

                            }

                        }

                        if (typeVA == TypeVAEnum.Sale) {
                            if (Globals.ParamsMap[@"FA_REGROUPLIGNE"] != @"1") {
                                if (engine.FieldListPieds.ContainsKey(@"DO_CODESOC")) {
                                    moreColsAdd.Append(@",
	op_colv.DO_CODESOC");
                                }

                            }

                        }

                        if (typeVA == TypeVAEnum.Sale) {
                            // FA_NOTETYPE is appended as a raw column expression, so its text must
                            // be valid SQL in this SELECT.
                            if (Globals.ParamsMap[@"FA_NOTETYPE"] != @"") {
                                moreColsAdd.Append(@",
	" + Globals.ParamsMap[@"FA_NOTETYPE"]);
                            }

                        }

                        if (typeVA == TypeVAEnum.Purchase) {
                            if (Globals.ParamsMap[@"FA_NOTETYPE"] != @"") {
                                moreColsAdd.Append(@",
	" + Globals.ParamsMap[@"FA_NOTETYPE"]);
                            }

                        }

                    }

                    // {0} is the TempIdent and {1} the extra columns. Each row of the result is
                    // one group (AUXI_L plus NSOUCHE) that becomes one generated document.
                    queryCommand.CommandText = String.Format(@"
SELECT
	op_colv.*{1}
FROM
	op_colv_{0} AS op_colv
	LEFT OUTER JOIN fiche WITH (NOLOCK) ON op_colv.AR_REF = fiche.AR_REF
	LEFT OUTER JOIN commo WITH (NOLOCK) ON op_colv.AUXI_L = commo.co_no
ORDER BY
	op_colv.op_ref,
	op_colv.op_no
", connection.TempIdent, moreColsAdd);
                    // The purchase rewrite also turns the op_colv. prefixes inside moreColsAdd
                    // into op_colp.
                    if (typeVA == TypeVAEnum.Purchase) {
                        queryCommand.CommandText = queryCommand.CommandText.Replace(@"commo", @"fourniss").Replace(@"op_colv", @"op_colp");
                    }

                    // The group query has no parameters, so the @THEIDENT set earlier is cleared.
                    queryCommand.Parameters.Clear();
                    DataSet genSql;
                    genSql = MercatorApi.Api.Zselect(connection.Connection, queryCommand);
                    if (genSql == null) {
                        return 0;
                    }
                    MercatorApi.Api.TrimEndDataTable(genSql.Tables[0]);
                    Boolean ptc;
                    // ptc adds a fifth result set holding the docligneframais rows.
                    ptc = typeVA == TypeVAEnum.Sale && engine.FieldListPieds.ContainsKey(@"DO_CODESOC");
                    Progress.ProgressCreate(genSql.Tables[0].Rows.Count);
                    // The progress bar counts groups, one step each, whether the group is saved or
                    // skipped.
                    foreach (DataRow auxiRow in genSql.Tables[0].Rows) {
                        Progress.ProgressIncrement(1);
                        RennoRio.Wait.WaitStatic.WaitWindow(MercatorController.xFunctions.xLibTypeDoc(typeVA.ToString(), 3, Globals.Langue) + @" " + auxiRow[@"AUXI_L"].ToString() + @"...");
                        // Result sets for one group: [0] source headers, [1] their lines sorted by
                        // DL_NO, [2] totals over the column list StrExtract takes from
                        // InsertPiedsSql between "(" and ")", [3] waiting rows whose <letter>_no
                        // is set, and [4] fees when ptc.
                        queryCommand.CommandText = String.Format(@"
SELECT
	doc.*
FROM
	{1}_{0} AS doccol
	JOIN doc{2} AS doc WITH (NOLOCK) ON doccol.op_no = doc.NFACTURE
WHERE
	doccol.AUXI_L = @THEIDENT
	AND doccol.NSOUCHE = @THENSOUCHE
ORDER BY
	doccol.op_ref,
	doccol.op_no;
--
SELECT
	docline.*
FROM
	{1}_{0} AS doccol
	JOIN lig{2} AS docline WITH (NOLOCK) ON doccol.op_no = docline.NFACTURE
WHERE
	doccol.AUXI_L = @THEIDENT
	AND doccol.NSOUCHE = @THENSOUCHE
ORDER BY
	docline.DL_NO;
--
SELECT
	{3}
FROM
	{1}_{0} AS doccol
	JOIN doc{2} AS doc WITH (NOLOCK) ON doccol.op_no = doc.NFACTURE
WHERE
	doccol.AUXI_L = @THEIDENT
	AND doccol.NSOUCHE = @THENSOUCHE;
--
SELECT
	attente.*
FROM
	{1}_{0} AS doccol
	JOIN attente{2} AS attente WITH (NOLOCK) ON doccol.op_no = attente.op_no
WHERE
	doccol.AUXI_L = @THEIDENT
	AND doccol.NSOUCHE = @THENSOUCHE
	AND attente.{4}_no IS NOT NULL;" + (ptc ? @"
--
SELECT
	frais.*
FROM
	{1}_{0} AS doccol
	JOIN docligneframais AS frais WITH (NOLOCK) ON doccol.op_no = frais.NFACTURE
WHERE
	doccol.AUXI_L = @THEIDENT
	AND doccol.NSOUCHE = @THENSOUCHE;" : @""), connection.TempIdent, (typeVA == TypeVAEnum.Sale ? @"op_colv" : @"op_colp"), typeVA.ToString().ToLower(), MercatorApi.Api.StrExtract(engine.InsertPiedsSql, @"(", @")"), sig.Letter1.ToLower());
                        queryCommand.Parameters.Clear();
                        queryCommand.Parameters.Add(@"@THEIDENT", System.Data.SqlDbType.Char, 10).Value = auxiRow[@"AUXI_L"];
                        // NSOUCHE is bound as binary(16), matching the group key column.
                        queryCommand.Parameters.Add(@"@THENSOUCHE", System.Data.SqlDbType.Binary, 16).Value = auxiRow[@"NSOUCHE"];
                        DataSet docSet;
                        docSet = MercatorApi.Api.Zselect(connection.Connection, queryCommand);
                        // A failed query or a TTC below Minimum skips the group silently and does
                        // not count it. A Minimum of 0 turns the threshold off; with Minimum 100,
                        // a group with TTC 80 is skipped.
                        if (docSet != null) {
                            if (askRet.Minimum == 0 || Convert.ToDouble(docSet.Tables[2].Rows[0][@"TTC"]) >= askRet.Minimum) {
                                // DeltaRow columns are removed from every table before the rows
                                // are merged into the engine.
                                foreach (DataTable t in docSet.Tables) {
                                    if (t.Columns.Contains(@"DeltaRow")) {
                                        t.Columns.Remove(t.Columns[@"DeltaRow"]);
                                    }

                                }

                                MercatorApi.Api.TrimEndDataSet(docSet);
                                RennoRio.Engine.Gescom.BillingEngine engineBilling;
                                // A new engine is created per group for the destination account;
                                // the finally block disposes it on every path, including continue.
                                engineBilling = RennoRio.Engine.Gescom.BillingEngine.CreateEngine(typeVA, 3, askRet.SequencDest[@"AUXI_L"].ToString(), RennoRio.Engine.Gescom.BillingEngine.ContextEnum.PreparationsOrdering);
                                try {
                                    if (engineBilling.WorkingData == null) {
                                        continue;
                                    }
                                    // The waiting rows replace any table of the same name in
                                    // WorkingData. A copy is added because a DataTable can belong
                                    // to only one DataSet.
                                    docSet.Tables[3].TableName = (typeVA == TypeVAEnum.Sale ? @"attente" : @"attcalc$");
                                    if (engineBilling.WorkingData.Tables.Contains(docSet.Tables[3].TableName)) {
                                        engineBilling.WorkingData.Tables.Remove(docSet.Tables[3].TableName);
                                    }

                                    engineBilling.WorkingData.Tables.Add(docSet.Tables[3].Copy());
                                    // DO_PTC takes POIDS_NET when it is empty or lines are
                                    // regrouped.
                                    if (ptc) {
                                        if (docSet.Tables[0].Rows[0][@"DO_PTC"].ToString() == @"" || Globals.ParamsMap[@"FA_REGROUPLIGNE"] == @"1") {
                                            docSet.Tables[0].Rows[0][@"DO_PTC"] = docSet.Tables[0].Rows[0][@"POIDS_NET"];
                                        }

                                        docSet.Tables[4].TableName = @"docligneframais";
                                        if (engineBilling.WorkingData.Tables.Contains(@"docligneframais")) {
                                            engineBilling.WorkingData.Tables.Remove(@"docligneframais");
                                        }

                                        engineBilling.WorkingData.Tables.Add(docSet.Tables[4].Copy());
                                        // Table 4 is removed before table 3; removing 3 first
                                        // would shift the fee table to index 3.
                                        docSet.Tables.RemoveAt(4);
                                        // With no fee rows, or when lines are regrouped, the fee
                                        // table is reduced to one row imported from
                                        // engineBilling.Client.
                                        if (engineBilling.WorkingData.Tables[@"docligneframais"].Rows.Count == 0 || Globals.ParamsMap[@"FA_REGROUPLIGNE"] == @"1") {
                                            engineBilling.WorkingData.Tables[@"docligneframais"].Rows.Clear();
                                            engineBilling.WorkingData.Tables[@"docligneframais"].ImportRow(engineBilling.Client);
                                        }

                                    }

                                    // After this, docSet holds exactly headers [0], lines [1] and
                                    // totals [2].
                                    docSet.Tables.RemoveAt(3);
                                    engineBilling.LineRows = new BindingList<DataRow>();
                                    foreach (DataRow r0 in docSet.Tables[0].Rows) {
                                        engineBilling.LineRows.Add(r0);
                                    }

                                    engineBilling.LineTable = docSet.Tables[1];
                                    // The footer starts from the first source header; the fields
                                    // below are reset so the new document does not inherit that
                                    // header's transport, payment, depot and totals values.
                                    MercatorApi.Api.DataRowMerge(engineBilling.PIEDS, docSet.Tables[0].Rows[0], true, new String[] {@"AUXI_S", @"AUXI_L", @"NATTENTE", @"DO_DOCUMENT", @"DO_DATE", @"NFACTURE"});
                                    engineBilling.PIEDS[@"N_CODEEXPED"] = Globals.UserIdValue;
                                    engineBilling.PIEDS[@"DO_PORT"] = 0;
                                    if (askRet.GroupSupplier) {
                                        engineBilling.PIEDS[@"DO_TRANSPORTEUR"] = @"";
                                    }

                                    for (Int32 i = 1; i <= 9; i++) {
                                        String ii;
                                        ii = i.ToString();
                                        engineBilling.PIEDS[@"DO_TIERSPAYEUR" + ii] = 0;
                                        engineBilling.PIEDS[@"DO_DEPOTORIG" + ii] = 0;
                                        engineBilling.PIEDS[@"DO_DEPOTDEST" + ii] = 0;
                                    }

                                    engineBilling.PIEDS[@"NCOMPTEA"] = 0;
                                    MercatorPayTerm.PayTerm.SetPiedToEmpty(engineBilling.PIEDS);
                                    engineBilling.PIEDS[@"N_ESCOMPTE"] = 0;
                                    if (engine.FieldListPieds.ContainsKey(@"DO_CAL")) {
                                        engineBilling.PIEDS[@"DO_CAL"] = 0;
                                    }

                                    if (engine.FieldListPieds.ContainsKey(@"AR_OFFRE")) {
                                        engineBilling.PIEDS[@"AR_OFFRE"] = false;
                                    }

                                    if (engine.FieldListPieds.ContainsKey(@"DO_POIDS")) {
                                        engineBilling.PIEDS[@"DO_POIDS"] = 0;
                                    }

                                    if (engine.FieldListPieds.ContainsKey(@"DO_VOLUME")) {
                                        engineBilling.PIEDS[@"DO_VOLUME"] = 0;
                                    }

                                    engineBilling.PIEDS[@"DO_HEURE"] = @"";
                                    engineBilling.PIEDS[@"DO_TYPETR"] = @"";
                                    Int64 webTicket;
                                    // The next number is taken from the destination sequence for
                                    // the footer date and used for the structured communication.
                                    webTicket = _Divers.GetNextNumber(engineBilling.SEQUENC, Convert.ToDateTime(engineBilling.PIEDS[@"DO_DATE"]));
                                    engineBilling.SetStructuredCommunication(webTicket);
                                    DataTable current;
                                    // Distinct currencies among the source headers. If there is
                                    // more than one, the document switches to the currency and
                                    // rate of the totals row.
                                    current = new DataView(docSet.Tables[0], @"", @"DO_DEVISE", DataViewRowState.CurrentRows).ToTable(true, new String[] {@"DO_DEVISE"});
                                    if (current.Rows.Count > 1) {
                                        Boolean rc1;
                                        rc1 = engineBilling.ChangeCurrency(docSet.Tables[2].Rows[0][@"DO_DEVISE"].ToString(), docSet.Tables[2].Rows[0][@"DO_TIERS"].ToString());
                                        engineBilling.PIEDS[@"DO_COTATION"] = docSet.Tables[2].Rows[0][@"DO_COTATION"];
                                    }

                                    // A rate that rounds to 0 at 10 decimals becomes 1. Otherwise
                                    // a simplified engine stores the inverse, so a rate of 4
                                    // becomes 0.25.
                                    if (System.Math.Round(Convert.ToDouble(engineBilling.PIEDS[@"DO_COTATION"]), 10) == 0) {
                                        engineBilling.PIEDS[@"DO_COTATION"] = 1;
                                    } else if (engineBilling.IsSimplified) {
                                        engineBilling.PIEDS[@"DO_COTATION"] = 1 / Convert.ToDouble(engineBilling.PIEDS[@"DO_COTATION"]);
                                    }

                                    Int32 nbLigne;
                                    nbLigne = 0;
                                    Int32 totalPoids;
                                    totalPoids = 0;
                                    StringBuilder refList;
                                    refList = new StringBuilder();
                                    StringBuilder supRef;
                                    supRef = new StringBuilder();
                                    StringBuilder typo;
                                    typo = new StringBuilder();
                                    // One pass per source header; nbLigne counts headers, and its
                                    // final value goes into DO_COLIS.
                                    foreach (DataRow olCommande in docSet.Tables[0].Rows) {
                                        nbLigne++;
                                        // Each entry starts with a comma, so the list begins with
                                        // ",". AUXI_L is padded right to 5 characters and NATTENTE
                                        // padded left to 10: "A1" and 42 give "A1   /        42".
                                        refList.AppendFormat(@",{0}/{1}:{2}/{3}", olCommande[@"REFLIST"], olCommande[@"DO_DOCUMENT"], olCommande[@"AUXI_L"].ToString().PadRight(5), olCommande[@"NATTENTE"].ToString().PadLeft(10));
                                        if (engine.FieldListPieds.ContainsKey(@"CUREF")) {
                                            supRef.AppendFormat(@",{0}/{1}:{2}/{3}/{4}", olCommande[@"SUPREF"], olCommande[@"DO_DOCUMENT"], olCommande[@"AUXI_S"].ToString().PadRight(10), olCommande[@"AUXI_L"].ToString().PadRight(5), olCommande[@"NATTENTE"].ToString().PadLeft(10));
                                        }

                                        // Adds the header's DO_COLIS when DO_POIDS exists, and the
                                        // footer's current DO_TOTALWEIGHT when that field exists.
                                        // Convert.ToInt32 rounds any fractional value.
                                        if (engine.FieldListPieds.ContainsKey(@"DO_POIDS")) {
                                            totalPoids += Convert.ToInt32(olCommande[@"DO_COLIS"]);
                                        }

                                        if (engine.FieldListPieds.ContainsKey(@"DO_TOTALWEIGHT")) {
                                            totalPoids += Convert.ToInt32(engineBilling.PIEDS[@"DO_TOTALWEIGHT"]);
                                        }

                                        // Non-empty carriers are joined with commas, for example
                                        // "T1,T2". They are written to DO_TRANSPORTEUR only under
                                        // supplier grouping, cut to the field length.
                                        if (Globals.ParamsMap[@"FA_UNIVERS"] == @"1") {
                                            if (olCommande[@"DO_TRANSPORTEUR"].ToString() != @"") {
                                                typo.AppendFormat(@"{0}{1}", (typo.Length == 0 ? "" : @","), olCommande[@"DO_TRANSPORTEUR"]);
                                            }
                                        }

                                        // Without line grouping, each source header gets a heading
                                        // line with account, waiting number, date and carrier, cut
                                        // to the DL_PSCONVERT length.
                                        if (askRet.GroupLines == false) {
                                            Int32 lineId;
                                            lineId = engineBilling.AppendLine();
                                            DataRow line;
                                            line = engineBilling.LIGNES.Rows[lineId];
                                            line[@"DL_PSCONVERT"] = MercatorApi.Api.Left(String.Format(@"{0} / {1} du {2} - {3}", olCommande[@"AUXI_L"], olCommande[@"NATTENTE"], Convert.ToDateTime(olCommande[@"DO_DATE"]).ToShortDateString(), olCommande[@"DO_TRANSPORTEUR"]), engine.FieldListLignes[@"DL_PSCONVERT"].Length);
                                        }

                                        DataRow[] olCommandeDl;
                                        // UnquoteSql escapes quotes so account values cannot break
                                        // the DataTable filter.
                                        olCommandeDl = docSet.Tables[1].Select(String.Format(@"AUXI_S = '{0}' AND AUXI_L = '{1}' AND NATTENTE = {2}", MercatorApi.Api.UnquoteSql(olCommande[@"AUXI_S"].ToString()), MercatorApi.Api.UnquoteSql(olCommande[@"AUXI_L"].ToString()), olCommande[@"NATTENTE"]));
                                        // Lines whose DL_ID already exists among the engine's
                                        // lines, for example from an earlier header, are passed to
                                        // replace_dl_id. This runs before any of this header's
                                        // lines are appended.
                                        foreach (DataRow dl in olCommandeDl) {
                                            if (engineBilling.LIGNES.Select(String.Format(@"DL_ID = '{0}'", dl[@"DL_ID"].ToString())).Length > 0) {
                                                engineBilling.replace_dl_id(dl, olCommandeDl);
                                            }

                                        }

                                        foreach (DataRow dl in olCommandeDl) {
                                            if (ptcEnabled) {
                                                if (Convert.ToBoolean(dl[@"WithoutExpeCost"])) {
                                                    dl[@"DL_PORTSAIS"] = dl[@"DL_PORTSAISFROM"];
                                                    dl[@"DL_PORTSAISFROM"] = 0;
                                                }

                                            }

                                            Int32 lineId;
                                            lineId = engineBilling.AppendLine();
                                            MercatorApi.Api.DataRowMerge(engineBilling.LIGNES.Rows[lineId], dl, true, new String[] {@"AUXI_S", @"AUXI_L", @"NATTENTE"});
                                            // In another currency, the gross price is converted:
                                            // price × header rate ÷ document rate, rounded to
                                            // NDecPu. A price of 10 at rate 2 into a document at
                                            // rate 4 gives 5.
                                            if (olCommande[@"DO_DEVISE"].ToString() != engineBilling.PIEDS[@"DO_DEVISE"].ToString()) {
                                                engineBilling.LIGNES.Rows[lineId][@"DL_PRIX_BRUT"] = Math.Round(Convert.ToDouble(dl[@"DL_PRIX_BRUT"]) * Convert.ToDouble(olCommande[@"DO_COTATION"]) / Convert.ToDouble(engineBilling.PIEDS[@"DO_COTATION"]), engineBilling.NDecPu);
                                            }

                                            // Iterating the array from Select allows removal from
                                            // the table. LineTable is this same table, so it loses
                                            // every line moved into the document.
                                            docSet.Tables[1].Rows.Remove(dl);
                                        }

                                        Boolean unused = engineBilling.RecomputeDocumentRow(olCommande, engineBilling.LineTable);
                                    }

                                    engineBilling.PIEDS[@"DO_COLIS"] = nbLigne;
                                    engineBilling.PIEDS[@"REFLIST"] = refList.ToString();
                                    if (engine.FieldListPieds.ContainsKey(@"CUREF")) {
                                        engineBilling.PIEDS[@"SUPREF"] = supRef.ToString();
                                    }

                                    if (engine.FieldListPieds.ContainsKey(@"DO_TOTALWEIGHT")) {
                                        engineBilling.PIEDS[@"DO_TOTALWEIGHT"] = totalPoids;
                                    }

                                    if (askRet.GroupSupplier) {
                                        engineBilling.PIEDS[@"DO_TRANSPORTEUR"] = MercatorApi.Api.Left(typo.ToString(), engine.FieldListPieds[@"DO_TRANSPORTEUR"].Length);
                                    }

                                    // Amounts are computed before grouping and computed again
                                    // after grouping and removing zero quantities, so the saved
                                    // totals match the final lines.
                                    Boolean unused2 = engineBilling.UpdateAmounts();
                                    engineBilling.PIEDS[@"PIED_NET_REMAINING"] = 0;
                                    engineBilling.PIEDS[@"DO_STATUT"] = 0;
                                    // TIME is true only when lines are not regrouped.
                                    engineBilling.PIEDS[@"TIME"] = (Globals.ParamsMap[@"FA_REGROUPLIGNE"] != @"1");
                                    if (askRet.GroupLines) {
                                        Boolean unused3 = engineBilling.Group();
                                    }

                                    // Lines whose quantity column is exactly 0 are removed when the
                                    // user asked to leave out zero quantities.
                                    if (askRet.WithoutQZero) {
                                        foreach (DataRow r0 in engineBilling.LIGNES.Select(String.Format(@"{0} = 0", engineBilling.quantityColumn))) {
                                            engineBilling.LIGNES.Rows.Remove(r0);
                                        }

                                    }

                                    Boolean unused4 = engineBilling.UpdateAmounts();
                                    // A failed save shows the account and lastError, with line
                                    // breaks removed, even in silent mode. The group is then
                                    // skipped and not counted.
                                    if (engineBilling.Save() == false) {
                                        Dialogs.Stop((typeVA == TypeVAEnum.Sale ? _Divers.Iif_langue(Globals.Langue, @"Impossible de générer la facture, la facture n'a pas été enregistrée.", @"Billing impossible, billing not saved.", @"Imposible de generar factura, factura no guardada.") : _Divers.Iif_langue(Globals.Langue, @"Impossible de générer l'achat, l'achat n'a pas été enregistré.", @"Purchase impossible, purchase not saved.", @"Imposible de generar compra, compra no guardada.")) + String.Format(@"
Client : {0}

{1}", auxiRow[@"AUXI_L"], (engineBilling.lastError != null ? engineBilling.lastError.Replace("\r", @"").Replace("\n", @"") : @"")));
                                        continue;
                                    }
                                    // Only saved documents count and move the numbering range.
                                    nbOk++;
                                    if (engineBilling.SavedNumber < minSavedNumber) {
                                        minSavedNumber = engineBilling.SavedNumber;
                                    }

                                    if (engineBilling.SavedNumber > maxSavedNumber) {
                                        maxSavedNumber = engineBilling.SavedNumber;
                                    }

                                } finally {
                                    if (engineBilling != null) {
                                        ((System.IDisposable)(engineBilling)).Dispose();
                                    }

                                }

                            }

                        }

                    }

                    // Progress and wait windows are cleared once all groups are processed.
                    Progress.ProgressDestroy();
                    RennoRio.Wait.WaitStatic.WaitClear();
                } finally {
                    if (queryCommand != null) {
                        ((System.IDisposable)(queryCommand)).Dispose();
                    }

                }

            }

            // Silent callers get only the count; they see no summary, form refresh or history.
            if (silent) {
                return nbOk;
            }

            // The summary is singular for 0 or 1 and plural above 1.
            if (nbOk > 1) {
                Dialogs.Stop(String.Format(_Divers.Iif_langue(Globals.Langue, @"{0} documents ont été générés.", @"{0} documents were generated.", @"{0} documentos se ha generado."), nbOk));
            } else {
                Dialogs.Stop(String.Format(_Divers.Iif_langue(Globals.Langue, @"{0} document a été généré.", @"{0} documents was generated.", @"{0} documents se ha generado."), nbOk));
            }

            // After at least one save, open billing forms refresh and history opens for the
            // destination account and the min-to-max numbering range.
            if (nbOk >= 1) {
                RennoRio.Forms.Billing.BillingForm.RefreshOpenForms((typeVA == TypeVAEnum.Sale ? RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Sale : RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Purchase));
                String reqName;
                reqName = String.Format(@"Documents générés depuis le placedliv N°{0} (de {1} à {2} inclus) de type : {3}", MercatorApi.Api.UnquoteSql(askRet.SequencDest[@"AUXI_L"].ToString()), minSavedNumber, maxSavedNumber, typeVA.ToString().ToLower());
                // The flag is true when the destination doctype is not 1 or the module has a
                // <letter>_RESSOURCE field.
                Globals.MainInstance.ShowHistAfterAutomaticProcedure(typeVA.ToString(), reqName, Convert.ToInt32(askRet.SequencDest[@"DO_DOCTYPE"]) != 1 || sig.FieldList.ContainsKey(sig.Letter1 + @"_RESSOURCE"), askRet.SequencDest[@"AUXI_L"].ToString());
            }

            return nbOk;
        }
        #endregion
    }
}
