/*
 * Chooses stock lots for the lines of a parent document engine, which must be a billing, transfer
 * or inventory engine, and records the resulting per-lot quantities in the database. The
 * constructor takes the line table from the parent engine and notes whether any line already
 * carries a lot. SelectLots prepares the candidate lots for one line and shows the lot dialog.
 * Complete walks every eligible line, asks for lots one article at a time, and splits a line into
 * one row per chosen lot. For billing and transfer documents, Complete then calls
 * UpdateLotAmounts, which sends one batch of statements tagged with the parent's lock identifier
 * and the session. The events let outside code observe the dialog and completion steps, and some
 * of them can cancel those steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio;
using RennoRio.Sig;
using RennoRio.Forms.Gescom;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Wait;
using RennoRio.GridPro;
using _Divers = RennoRio._Divers;
using System.Text;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigGrids;
namespace RennoRio.Engine.Gescom
{
    public partial class LotSubEngine
    {
        /// <summary>
        /// Document kind the lots are chosen for; it selects the branches taken in SelectLots,
        /// Complete, CopyMatchingColumns and UpdateLotAmounts.
        /// </summary>
        internal LotTypeEnumVADI LotTypeVadi;

        /// <summary>
        /// Counterpart of LotTypeVadi in the wider enum, which adds Production; it is read only by
        /// the threshold checks at the top of UpdateLotAmounts.
        /// </summary>
        internal LotTypeEnumVAPDI LotTypeVapdi;
        /// <summary>
        /// Parent engine whose line tables are read and modified; the constructor and Complete
        /// accept only BillingEngine, TransferEngine and InventoryEngine.
        /// </summary>
        IEngineGescom _parentEngine;

        /// <summary>
        /// Set by the constructor from the current lines, and set to true by Complete whenever a
        /// lot is written onto a line; Complete never sets it back to false.
        /// </summary>
        internal bool HasLots;

        /// <summary>
        /// Throws NotImplementedException for any parent engine other than the three handled types,
        /// so the object can't exist without a supported line table.
        /// </summary>
        public LotSubEngine(LotTypeEnumVADI type, IEngineGescom parentEngine)
        {
            LotTypeVadi = type;
            // The mapping goes by name, not by numeric value: Transfer is 2 in LotTypeEnumVADI but
            // 3 in LotTypeEnumVAPDI, and parsing "Transfer" still yields the VAPDI Transfer
            // member. This works because every VADI name also exists in VAPDI.
            LotTypeVapdi = (LotTypeEnumVAPDI)Enum.Parse(typeof(LotTypeEnumVAPDI), LotTypeVadi.ToString());

            if (parentEngine is BillingEngine)
            {
                // Proforma billing documents are handled as Production, so UpdateLotAmounts
                // applies the Production threshold to them instead of the Billing one.
                if (((BillingEngine)parentEngine).TypeVAP == Billing.TypeVAPEnum.Proforma)
                {
                    LotTypeVapdi = LotTypeEnumVAPDI.Production;
                }
            }

            _parentEngine = parentEngine;

            // Billing engines expose their lines as LIGNES, while transfer and inventory engines
            // expose them as LIGNES_D; Complete repeats this same dispatch.
            DataTable LIGNES;
            if (_parentEngine is BillingEngine)
            {
                BillingEngine billingEngine = (BillingEngine)_parentEngine;
                LIGNES = billingEngine.LIGNES;
            }
            else if (_parentEngine is TransferEngine)
            {
                TransferEngine transferEngine = (TransferEngine)_parentEngine;
                LIGNES = transferEngine.LIGNES_D;
            }
            else if (_parentEngine is InventoryEngine)
            {
                InventoryEngine inventoryEngine = (InventoryEngine)_parentEngine;
                LIGNES = inventoryEngine.LIGNES_D;
            }
            else
            {
                throw new NotImplementedException("Engine maître non géré");
            }

            // Only lines whose lot value is non-empty make the flag true.
            HasLots = LIGNES.Select("lot<>''").Length > 0;
        }

        public LotTypeEnumVADI TypeVADI { get { return LotTypeVadi; } }

        public LotTypeEnumVAPDI TypeVAPDI { get { return LotTypeVapdi; } }

        public IEngineGescom ParentEngine { get { return _parentEngine; } }

        /// <summary>
        /// This can turn from false to true during Complete, as soon as one lot is assigned.
        /// </summary>
        public bool LotsUsed { get { return HasLots; } }

        /// <summary>
        /// Returns a data set whose first table lists lots for this one line, or null when nothing
        /// was found or the user cancelled. A given transferLine wins first, then a rowSig that
        /// carries its own "lot" column; otherwise stock lots for the article and a resolved depot
        /// are queried and shown in GescomAskLot. numFlux is checked only against 3, in the billing
        /// and receipt credit-back step.
        /// </summary>
        internal DataSet SelectLots(DataRow row, DataRow rowSig, DataRow transferLine, string mainDepot, string mainBarcode, bool ignoreStockDatatable, int numFlux)
        {
            int nDecQte = Globals.N_DEC_Q;
            SigBase sigStock = _SigsStatic.SigByModule(_SigEnum.STOCK);
            // The previous lot is kept so that, further down, this line's own quantity can be
            // credited back on that lot before availability is shown.
            string initialLotValue = row["lot"].ToString();
            // The line loses its lot before any lookup, and it stays empty when the method returns
            // null, so the caller must write a lot back from the returned rows.
            row["lot"] = "";

            DataSet ds;
            if (transferLine != null)
            {
                // Clone copies only the schema and ImportRow then copies the values, so the result
                // is a separate one-row data set; no dialog is shown in this branch.
                ds = new DataSet();
                ds.Tables.Add(transferLine.Table.Clone());
                ds.Tables[0].ImportRow(transferLine);
            }
            else if (rowSig.Table.Columns.Contains("lot"))
            {
                // The line's identifier is passed as the "id" parameter of this lookup.
                ds = Api.Zselect(Globals.RepDataValue, @"sl_z_liens_he_lignes_art",
                    new MercatorSqlParam("id", row[StringTable.StringPool.GetString(27911)]),
                    new MercatorSqlParam("lot", rowSig["lot"], SqlDbType.Char)
                );

                // A missing or empty result returns null at once; in this branch the trim and the
                // dialog never run.
                if (ds == null || ds.Tables[0].Rows.Count == 0)
                {
                    return null;
                }

                Api.TrimEndDataTable(ds.Tables[0]);
            }
            else
            {
                // For billing and receipt the depot is, in order: the line's own depot, the "###"
                // marker when the strict-store parameter is "1", a depot asked from the user when
                // the line's depot is empty, or mainDepot when the table has no depot column.
                string depot = null;
                if (LotTypeVadi == LotTypeEnumVADI.Billing || LotTypeVadi == LotTypeEnumVADI.Receipt)
                {
                    if (row.Table.Columns.Contains("depot") && row["depot"].ToString() != "")
                    {
                        depot = row["depot"].ToString();
                    }
                    else if (Globals.ParamsMap.ContainsKey(@"ValDemandeStockEntrepotStricte") && Globals.ParamsMap[@"ValDemandeStockEntrepotStricte"] == "1"
                             && row.Table.Columns.Contains("depot") && row["depot"].ToString() == "")
                    {
                        // "###" is not a depot code; further down it switches the query text to
                        // its alternate form.
                        depot = "###";
                    }
                    else if (row.Table.Columns.Contains("depot") && row["depot"].ToString() == "")
                    {
                        // Only reached when the strict-store parameter is absent or not "1";
                        // closing the prompt without a choice returns null from SelectLots.
                        string text = _Divers.Iif_langue(Globals.Langue, "Entrez l'entrepôt d'où provient ", "Enter source store of ", "");
                        text += mainBarcode + StringTable.StringPool.GetString(263815);
                        RennoRio._Dialogs.DialogAskComboRet retd = Dialogs.AskDepot(text, mainDepot, false);
                        if (retd == null)
                        {
                            return null;
                        }
                        depot = retd.Id;
                    }
                    else
                    {
                        depot = mainDepot;
                    }
                }
                else if (LotTypeVadi == LotTypeEnumVADI.Transfer)
                {
                    // Transfers are rejected when source and destination are the same, except when
                    // both equal one particular string-pool value. The depot comes from the
                    // engine's MainDepot for this line, and an empty result stops with a message.
                    TransferEngine m = (TransferEngine)_parentEngine;
                    string src = m.PIEDS_D["codeEntSrc"].ToString();
                    string dst = m.PIEDS_D["codeEntDst"].ToString();
                    if (src == dst && src != StringTable.StringPool.GetString(1947))
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, @"Les éléments ne sont pas censés provenir de l'entrepôt de destination !",
                                                                        @"Items can't come from destination store.",
                                                                        @""));
                        return null;
                    }

                    depot = m.MainDepot(row);
                    if (string.IsNullOrEmpty(depot))
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, @"Impossible d'avoir l'entrepôt à modifier pour un transfert multi-entrepôts.",
                                                                        @"Can not get the depot modified for a multi-depot transfert.",
                                                                        @""));
                        return null;
                    }
                }
                else if (LotTypeVadi == LotTypeEnumVADI.Inventory)
                {
                    // Inventory takes the engine's depot for the line and, unlike transfer, does
                    // not check it for emptiness.
                    InventoryEngine m = (InventoryEngine)_parentEngine;
                    depot = m.MainDepot(row);
                }
                else
                {
                    // Any other lot type ends here with an exception.
                    throw new NotImplementedException();
                }

                // The query is built from string-pool fragments; two of them are added or left out
                // depending on parameter-map values. Complete builds the same text into sqlFrom
                // and sqlWhere.
                string from = StringTable.StringPool.GetString(298728)
                    + (Globals.ParamsMap[StringTable.StringPool.GetString(299026)] != "1" ? StringTable.StringPool.GetString(299047) : "")
                    + StringTable.StringPool.GetString(299072)
                    + (Globals.ParamsMap[StringTable.StringPool.GetString(299099)] == "1" ? StringTable.StringPool.GetString(299120) : "");
                string from2 = StringTable.StringPool.GetString(299133);

                // With the "###" marker, one fragment is removed from both parts and a second
                // fragment is swapped for a third, giving the alternate query.
                if (depot == @"###")
                {
                    from = from.Replace(StringTable.StringPool.GetString(299571), "").Replace(StringTable.StringPool.GetString(299622), StringTable.StringPool.GetString(299639));
                    from2 = from2.Replace(StringTable.StringPool.GetString(299571), "");
                }

                // The batch returns at least three tables: table 0 holds lot rows, table 1 per-lot
                // corrections and table 2 an optional traceability value. The code below reads
                // them by these positions.
                ds = Api.Zselect(Globals.RepDataValue, from + StringTable.StringPool.GetString(1835) + from2 + StringTable.StringPool.GetString(299769),
                                                new MercatorSqlParam("code", rowSig[StringTable.StringPool.GetString(4670)], SqlDbType.Char),
                                                new MercatorSqlParam("depot", depot, SqlDbType.Char));
                if (ds == null)
                {
                    return null;
                }

                Api.TrimEndDataSet(ds);

                string tracabilityValue = null;
                // Stays null when table 2 is empty; the dialog receives it either way.
                if (ds.Tables[2].Rows.Count > 0)
                {
                    tracabilityValue = ds.Tables[2].Rows[0]["tracabilityValue"].ToString();
                }

                // The scaling factor stays 1 unless the document is billing or receipt and the
                // stock sig defines the matching field. A stored factor that rounds to 0 at five
                // decimals, such as 0.000004, falls back to 1 so the quantities are not zeroed.
                // unityCoefField is null for other types and "" when its own field is missing.
                double factor = 1;
                string unityCoefField = null;
                if (LotTypeVadi == LotTypeEnumVADI.Billing && sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(299883)))
                {
                    factor = Convert.ToDouble(rowSig[StringTable.StringPool.GetString(299904)]);
                    if (Math.Round(factor, 5) == 0)
                    {
                        factor = 1;
                    }
                    unityCoefField = sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(299925)) ? rowSig[StringTable.StringPool.GetString(299944)].ToString() : "";
                }
                else if (LotTypeVadi == LotTypeEnumVADI.Receipt && sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(299963)))
                {
                    factor = Convert.ToDouble(rowSig[StringTable.StringPool.GetString(299984)]);
                    if (Math.Round(factor, 5) == 0)
                    {
                        factor = 1;
                    }
                    unityCoefField = sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(300005)) ? rowSig[StringTable.StringPool.GetString(300024)].ToString() : "";
                }

                // Each lot row is matched with its correction row in table 1 by code, depot and
                // lot, with the values escaped by UnquoteSql. qc and qp are reduced and qm
                // increased by the correction, then scaled and rounded. For example, qc 10,
                // correction 2, factor 0.5 and 2 decimals give (10 - 2) * 0.5 = 4.00. A lot with
                // no correction row is only scaled.
                foreach (DataRow drds in ds.Tables[0].Rows)
                {
                    DataRow[] rdl1 = ds.Tables[1].Select(string.Format(StringTable.StringPool.GetString(300043), Api.UnquoteSql(drds["code"].ToString()), Api.UnquoteSql(drds["depot"].ToString()), Api.UnquoteSql(drds["lot"].ToString())));
                    double cmoinsl, mmoinsl, pmoinsl;
                    if (rdl1.Length > 0)
                    {
                        cmoinsl = Convert.ToDouble(rdl1[0][StringTable.StringPool.GetString(300152)]);
                        mmoinsl = Convert.ToDouble(rdl1[0][StringTable.StringPool.GetString(300163)]);
                        pmoinsl = Convert.ToDouble(rdl1[0][StringTable.StringPool.GetString(300192)]);
                    }
                    else
                    {
                        cmoinsl = 0;
                        mmoinsl = 0;
                        pmoinsl = 0;
                    }

                    drds["qc"] = Math.Round((Convert.ToDouble(drds["qc"]) - cmoinsl) * factor, nDecQte);
                    drds["qm"] = Math.Round((Convert.ToDouble(drds["qm"]) + mmoinsl) * factor, nDecQte);
                    drds["qp"] = Math.Round((Convert.ToDouble(drds["qp"]) - pmoinsl) * factor, nDecQte);
                }
                // After the corrections, table 1 is dropped, so the traceability table moves to
                // index 1 in what the dialog and the caller receive.
                ds.Tables.RemoveAt(1);

                // The credit-back runs only for lines that take stock out (billing with a positive
                // quantity, receipt with a negative one) and only when the line had a lot before
                // this call.
                if ((LotTypeVadi == LotTypeEnumVADI.Billing && Math.Round(Convert.ToDouble(row["qte"]), nDecQte) > 0) ||
                    (LotTypeVadi == LotTypeEnumVADI.Receipt && Math.Round(Convert.ToDouble(row["qte"]), nDecQte) < 0))
                {
                    if (initialLotValue != "")
                    {
                        // With numFlux 3, billing subtracts the line quantity from qm and receipt
                        // subtracts it from qp. A receipt quantity is negative here, so qp
                        // actually rises; for example, qp 4 with qte -3 becomes 7.
                        if (LotTypeVadi == LotTypeEnumVADI.Billing && numFlux == 3)
                        {
                            foreach (DataRow drds in ds.Tables[0].Select(string.Format(StringTable.StringPool.GetString(300263), Api.UnquoteSql(initialLotValue))))
                            {
                                drds["qm"] = Convert.ToDouble(drds["qm"]) - Convert.ToDouble(row["qte"]);
                            }
                        }
                        else if (LotTypeVadi == LotTypeEnumVADI.Receipt && numFlux == 3)
                        {
                            foreach (DataRow drds in ds.Tables[0].Select(string.Format(StringTable.StringPool.GetString(300263), Api.UnquoteSql(initialLotValue))))
                            {
                                drds["qp"] = Convert.ToDouble(drds["qp"]) - Convert.ToDouble(row["qte"]);
                            }
                        }
                        else
                        {
                            // Otherwise qc rises by the absolute line quantity in both cases. For
                            // example, billing with qc 5 and qte 3 gives 8, and receipt with qc 5
                            // and qte -3 gives 5 - (-3) = 8.
                            foreach (DataRow drds in ds.Tables[0].Select(string.Format(StringTable.StringPool.GetString(300263), Api.UnquoteSql(initialLotValue))))
                            {
                                drds["qc"] = Convert.ToDouble(drds["qc"]) + (LotTypeVadi == LotTypeEnumVADI.Receipt ? -1 : 1) * Convert.ToDouble(row["qte"]);
                            }
                        }
                    }
                }

                // availableQty is computed after every adjustment above; for example, qc 8 and qm
                // 2 give 6.
                ds.Tables[0].Columns.Add("availableQty", typeof(double));
                foreach (DataRow drds in ds.Tables[0].Rows)
                {
                    drds["availableQty"] = Convert.ToDouble(drds["qc"]) - Convert.ToDouble(drds["qm"]);
                }

                // The dialog works on ds itself, and its rows are checked after it closes. Any
                // result other than OK, or a table left with no rows, returns null. The dialog is
                // disposed before ds is returned.
                using (GescomAskLot dlg = new GescomAskLot(LotTypeVadi, ds, Convert.ToDouble(row["qte"]), depot, tracabilityValue, rowSig, mainBarcode, unityCoefField, false, ignoreStockDatatable, _parentEngine))
                {
                    if (dlg.ShowDialog(Globals.ScreenWindow) != DialogResult.OK || ds.Tables[0].Rows.Count == 0)
                    {
                        return null;
                    }
                }
            }

            // In the transfer-line and lot-column branches the data set is returned without being
            // shown to the user.
            return ds;
        }

        /// <summary>
        /// Returns the first row of a follow-up query for the chosen history entry, or null when
        /// the lot has no entry in $pref$_docligne for this code, the browse form returns nothing,
        /// or the query yields no row.
        /// </summary>
        internal DataRow BrowseLotRow(string code, string lotValue)
        {
            // The lot value is escaped with UnquoteSql before it is placed inside the quoted
            // filter literal.
            if (MercatorController.xFunctions.xLookUpString(@"$pref$_docligne", StringTable.StringPool.GetString(23616), code, @"lot", string.Format(@"lot = '{0}'", Api.UnquoteSql(lotValue))).TrimEnd() != "")
            {
                string dialogTitle = @"Choix du lot historique";
                string txt = Globals.MainInstance.ShowSigBrowseForm(StringTable.StringPool.GetString(138199), dialogTitle, "", "", StringTable.StringPool.GetString(300595), StringTable.StringPool.GetString(300614) + code + StringTable.StringPool.GetString(300625) + lotValue);
                if (txt.TrimEnd() != "")
                {
                    // The && evaluates from left to right, so the cast to InventoryEngine runs
                    // only for inventory lots. The three optional fragments are added only when
                    // the document date equals DateTime.Today, and the text picked in the browse
                    // form is passed as the third parameter.
                    bool withLimit = LotTypeVadi == LotTypeEnumVADI.Inventory && Convert.ToDateTime(((InventoryEngine)_parentEngine).PIEDS_D["datedoc"]) == DateTime.Today;
                    string sql = string.Format(StringTable.StringPool.GetString(300656),
                                                    withLimit ? StringTable.StringPool.GetString(301300) : "",
                                                    withLimit ? StringTable.StringPool.GetString(301331) : "",
                                                    withLimit ? StringTable.StringPool.GetString(301372) : "");

                    DataSet ds = Api.Zselect(Globals.RepDataValue, sql,
                                                    new MercatorSqlParam(StringTable.StringPool.GetString(301405), code, SqlDbType.Char),
                                                    new MercatorSqlParam(StringTable.StringPool.GetString(4615), lotValue, SqlDbType.Char),
                                                    new MercatorSqlParam(StringTable.StringPool.GetString(301414), txt, SqlDbType.Char));
                    // A null result and an empty first table both fall through to the null return.
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        Api.TrimEndDataTable(ds.Tables[0]);
                        return ds.Tables[0].Rows[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false when a BeforeComplete or AfterComplete handler cancels, when the
        /// connection, bulk copy or any query fails, or when the dialog for one line ends neither
        /// with OK nor with No. Lines processed before such a failure keep the lots already written
        /// on them.
        /// </summary>
        public bool Complete()
        {
            // Handlers can stop completion here, before any line is touched.
            if (BeforeComplete != null)
            {
                CompleteEventArgs e = new CompleteEventArgs();

                BeforeComplete(this, e);

                if (e.Cancel)
                {
                    return false;
                }
            }
            // Column of the line that receives the chosen lot's link; billing documents use their
            // quantity column instead.
            string lotLink2sig = @"heLigneId";

            // secureTransfer is true only for billing documents of type 2 or above, and only when
            // both the global option and the sequence's gestionSecure flag are set; it is used
            // only in the skip rules of the main loop.
            bool secureTransfer = false;
            DataTable LIGNES; string ent; BillingEngine billingEngine = null; TransferEngine transferEngine = null; InventoryEngine inventoryEngine = null;

            if (_parentEngine is BillingEngine)
            {
                billingEngine = (BillingEngine)_parentEngine;
                lotLink2sig = billingEngine.quantityColumn;
                secureTransfer = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(142787)) && Convert.ToBoolean(billingEngine.SEQUENC["gestionSecure"]) && billingEngine.Type >= 2;
                LIGNES = billingEngine.LIGNES;
                ent = billingEngine.PIEDS["depot"].ToString();
            }
            else if (_parentEngine is TransferEngine)
            {
                transferEngine = (TransferEngine)_parentEngine;
                LIGNES = transferEngine.LIGNES_D;
                // For transfers the reference depot is the source, or the destination when the
                // source is empty; it is the fallback depot below and the depot passed to
                // UpdateLotAmounts.
                if (transferEngine.PIEDS_D["codeEntSrc"].ToString() == "")
                {
                    ent = transferEngine.PIEDS_D["codeEntDst"].ToString();
                }
                else
                {
                    ent = transferEngine.PIEDS_D["codeEntSrc"].ToString();
                }
            }
            else if (_parentEngine is InventoryEngine)
            {
                inventoryEngine = (InventoryEngine)_parentEngine;
                LIGNES = inventoryEngine.LIGNES_D;
                ent = inventoryEngine.PIEDS_D["depot"].ToString();
            }
            else
            {
                throw new NotImplementedException("Engine maître non géré");
            }

            int nDecQte = Globals.N_DEC_Q;

            // Lines whose quantity rounds to zero lose their lot, except on inventory documents.
            // For example, qte 0.0004 with three decimals rounds to 0 and is cleared.
            if (LotTypeVadi != LotTypeEnumVADI.Inventory)
            {
                foreach (DataRow dr in LIGNES.Rows)
                {
                    if (Math.Round(Convert.ToDouble(dr["qte"]), Globals.N_DEC_Q) == 0)
                    {
                        if (dr["lot"].ToString() != "")
                        {
                            dr["lot"] = "";
                        }
                    }
                }
            }

            // Select returns an array snapshot, so clearing lots inside the loop is allowed. The
            // article stored for the lot in $pref$_docligne must equal the line's own code ("code"
            // for transfer and inventory, "codeArt" otherwise); otherwise the lot is cleared, so a
            // lot that belongs to another article never stays on a line.
            foreach (DataRow row in LIGNES.Select(@"lot<>''"))
            {
                string t = MercatorController.xFunctions.xLookUpString(@"$pref$_docligne", @"lot", row["lot"], @"code").TrimEnd();

                if (LotTypeVadi == LotTypeEnumVADI.Transfer)
                {
                    if (t != row["code"].ToString())
                    {
                        row["lot"] = "";
                    }
                }

                if (LotTypeVadi == LotTypeEnumVADI.Inventory)
                {
                    if (t != row["code"].ToString())
                    {
                        row["lot"] = "";
                    }
                }

                if (LotTypeVadi != LotTypeEnumVADI.Transfer && LotTypeVadi != LotTypeEnumVADI.Inventory)
                {
                    if (t != row["codeArt"].ToString())
                    {
                        row["lot"] = "";
                    }
                }
            }

            SigStock sigStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
            string sqlSelect = StringTable.StringPool.GetString(301536);
            string sqlFrom = StringTable.StringPool.GetString(298728)
                + (Globals.ParamsMap[StringTable.StringPool.GetString(299026)] != "1" ? StringTable.StringPool.GetString(299047) : "")
                + StringTable.StringPool.GetString(299072)
                + (Globals.ParamsMap[StringTable.StringPool.GetString(299099)] == "1" ? StringTable.StringPool.GetString(299120) : "");
            string sqlWhere = StringTable.StringPool.GetString(299133);
            // Transfer and inventory lines carry the article in "code", while billing and receipt
            // lines carry it in "codeArt"; this rule is repeated in UpdateLotAmounts.
            string codeField = LotTypeVadi == LotTypeEnumVADI.Transfer || LotTypeVadi == LotTypeEnumVADI.Inventory ? "code" : "codeArt";

            // One connection carries the bulk copy, every per-article query and the final command.
            // Each early false return leaves through this using block, which disposes the
            // connection.
            using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (connection.Connection == null)
                {
                    return false;
                }

                // ToTable(true, ...) keeps each distinct code once, taken from the lines that
                // match the formatted filter, before they are bulk-copied to the server table
                // named by the string pool.
                DataTable codes = new DataView(LIGNES, string.Format(StringTable.StringPool.GetString(301637), codeField), "", DataViewRowState.CurrentRows).ToTable(true, new string[] { codeField });
                if (!Api.BulkDataTable(codes, StringTable.StringPool.GetString(301688), connection.Connection, null,
                                       LotTypeVadi == LotTypeEnumVADI.Transfer || LotTypeVadi == LotTypeEnumVADI.Inventory ? StringTable.StringPool.GetString(267723) : StringTable.StringPool.GetString(122413) + LotTypeVadi))
                {
                    return false;
                }

                // The codes returned here are the only ones for which lots are asked; other lines
                // are skipped further down.
                DataSet dsCodes = Api.Zselect(connection, string.Format(StringTable.StringPool.GetString(301719), codeField));
                if (dsCodes == null)
                {
                    return false;
                }
                Api.TrimEndDataTable(dsCodes.Tables[0]);

                // The sorted Select result is a snapshot, which allows rows to be inserted into
                // and removed from LIGNES inside this loop.
                foreach (DataRow dl in LIGNES.Select(string.Format(StringTable.StringPool.GetString(301637), codeField), StringTable.StringPool.GetString(102271)))
                {
                    // Four skip rules apply: a quantity that rounds to zero, a set flag column, a
                    // secure-transfer line with one field empty and a second flag set, and a code
                    // absent from dsCodes.
                    if (Math.Round(Convert.ToDouble(dl["qte"]), Globals.N_DEC_Q) == 0)
                    {
                        continue;
                    }
                    if (LIGNES.Columns.Contains(StringTable.StringPool.GetString(150612)) && Convert.ToBoolean(dl[StringTable.StringPool.GetString(150612)]))
                    {
                        continue;
                    }
                    if (secureTransfer && dl[StringTable.StringPool.GetString(151504)].ToString() == "" && Convert.ToBoolean(dl[StringTable.StringPool.GetString(151489)]))
                    {
                        continue;
                    }
                    if (dsCodes.Tables[0].Select(string.Format(StringTable.StringPool.GetString(239537), Api.UnquoteSql(dl[codeField].ToString()))).Length == 0)
                    {
                        continue;
                    }

                    // The depot is chosen as in SelectLots, except that no prompt is shown:
                    // billing and receipt lines fall back to the document depot ent.
                    string depot;
                    if (TypeVADI == LotTypeEnumVADI.Transfer)
                    {
                        depot = transferEngine.MainDepot(dl);
                    }
                    else if (TypeVADI == LotTypeEnumVADI.Inventory)
                    {
                        depot = inventoryEngine.MainDepot(dl);
                    }
                    else if (LIGNES.Columns.Contains("depot") && dl["depot"].ToString() != "")
                    {
                        depot = dl["depot"].ToString();
                    }
                    else if (Globals.ParamsMap.ContainsKey(@"ValDemandeStockEntrepotStricte") && Globals.ParamsMap[@"ValDemandeStockEntrepotStricte"] == "1"
                             && LIGNES.Columns.Contains("depot") && dl["depot"].ToString() == "")
                    {
                        depot = "###";
                    }
                    else
                    {
                        depot = ent;
                    }

                    string from, from2;
                    // The "###" rewrite is the same one SelectLots applies to its own query text.
                    if (depot == "###")
                    {
                        from = sqlFrom.Replace(StringTable.StringPool.GetString(299571), "").Replace(StringTable.StringPool.GetString(299622), StringTable.StringPool.GetString(299639));
                        from2 = sqlWhere.Replace(StringTable.StringPool.GetString(299571), "");
                    }
                    else
                    {
                        from = sqlFrom;
                        from2 = sqlWhere;
                    }

                    DataSet ds = Api.Zselect(connection, sqlSelect + StringTable.StringPool.GetString(1835) + from + StringTable.StringPool.GetString(1835) + from2 + StringTable.StringPool.GetString(299769),
                                                    new MercatorSqlParam("code", dl[codeField], SqlDbType.Char),
                                                    new MercatorSqlParam("depot", depot, SqlDbType.Char));
                    if (ds == null)
                    {
                        return false;
                    }

                    Api.TrimEndDataSet(ds);
                    // Rows[0] requires the sig table to hold a row. Removing that table shifts the
                    // rest to the SelectLots layout: 0 for lots, 1 for corrections and 2 for
                    // traceability.
                    DataRow rowSig = ds.Tables[0].Rows[0];
                    ds.Tables.RemoveAt(0);

                    string tracabilityValue = null;
                    if (ds.Tables[2].Rows.Count > 0)
                    {
                        tracabilityValue = ds.Tables[2].Rows[0]["tracabilityValue"].ToString();
                    }

                    // The factor and unityCoefField follow the same rules as in SelectLots; for
                    // example, a stored factor that rounds to 0 becomes 1.
                    double factor = 1;
                    string unityCoefField = null;
                    if (LotTypeVadi == LotTypeEnumVADI.Billing && sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(299883)))
                    {
                        factor = Convert.ToDouble(rowSig[StringTable.StringPool.GetString(299904)]);
                        if (Math.Round(factor, 5) == 0)
                        {
                            factor = 1;
                        }
                        unityCoefField = sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(299925)) ? rowSig[StringTable.StringPool.GetString(299944)].ToString() : "";
                    }
                    else if (LotTypeVadi == LotTypeEnumVADI.Receipt && sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(299963)))
                    {
                        factor = Convert.ToDouble(rowSig[StringTable.StringPool.GetString(299984)]);
                        if (Math.Round(factor, 5) == 0)
                        {
                            factor = 1;
                        }
                        unityCoefField = sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(300005)) ? rowSig[StringTable.StringPool.GetString(300024)].ToString() : "";
                    }

                    // Inventory skips the corrections, but table 1 is still dropped, so the dialog
                    // always sees the same layout.
                    if (LotTypeVadi == LotTypeEnumVADI.Billing || LotTypeVadi == LotTypeEnumVADI.Receipt || LotTypeVadi == LotTypeEnumVADI.Transfer)
                    {
                        foreach (DataRow drds in ds.Tables[0].Rows)
                        {
                            DataRow[] rdl1 = ds.Tables[1].Select(string.Format(StringTable.StringPool.GetString(301943), Api.UnquoteSql(drds["code"].ToString()), Api.UnquoteSql(drds["depot"].ToString()), Api.UnquoteSql(drds["lot"].ToString())));
                            double cmoinsl, mmoinsl, pmoinsl;
                            if (rdl1.Length > 0)
                            {
                                cmoinsl = Convert.ToDouble(rdl1[0][StringTable.StringPool.GetString(300152)]);
                                mmoinsl = Convert.ToDouble(rdl1[0][StringTable.StringPool.GetString(300163)]);
                                pmoinsl = Convert.ToDouble(rdl1[0][StringTable.StringPool.GetString(300192)]);
                            }
                            else
                            {
                                cmoinsl = 0;
                                mmoinsl = 0;
                                pmoinsl = 0;
                            }

                            drds["qc"] = Math.Round((Convert.ToDouble(drds["qc"]) - cmoinsl) * factor, nDecQte);
                            drds["qm"] = Math.Round((Convert.ToDouble(drds["qm"]) + mmoinsl) * factor, nDecQte);
                            drds["qp"] = Math.Round((Convert.ToDouble(drds["qp"]) - pmoinsl) * factor, nDecQte);
                        }
                    }
                    ds.Tables.RemoveAt(1);

                    // availableQty = qc - qm, for example 8 - 2 = 6.
                    ds.Tables[0].Columns.Add("availableQty", typeof(double));
                    foreach (DataRow drds in ds.Tables[0].Rows)
                    {
                        drds["availableQty"] = Convert.ToDouble(drds["qc"]) - Convert.ToDouble(drds["qm"]);
                    }

                    // Unlike SelectLots, the label comes from the sig's localized text, and the
                    // two flags are passed as true and false.
                    using (GescomAskLot dlg = new GescomAskLot(LotTypeVadi, ds, Convert.ToDouble(dl["qte"]), depot, tracabilityValue, rowSig, sigStock.ResolveLocalizedText(rowSig, Globals.Langue.ToString()), unityCoefField, true, false, _parentEngine))
                    {
                        dlg.ShowDialog(Globals.ScreenWindow);
                        // No drops the document line and moves on to the next article line.
                        if (dlg.DialogResult == DialogResult.No)
                        {
                            LIGNES.Rows.Remove(dl);
                            continue;
                        }
                        else if (dlg.DialogResult != DialogResult.OK || ds.Tables[0].Rows.Count == 0)
                        {
                            // Any other result, or a dialog that left no lot rows, ends Complete
                            // with false.
                            return false;
                        }
                    }

                    // The first chosen lot is written onto the original line. Each further lot
                    // goes into a copy of the line with a new identifier, inserted at the running
                    // index. For example, with the line at 4 and lots A, B and C, B is inserted at
                    // 4 and C at 5, and the original line carrying A ends at 6, after the copies.
                    bool first = true;
                    int index = -1;
                    foreach (DataRow lotRow in ds.Tables[0].Rows)
                    {
                        DataRow target;
                        if (first)
                        {
                            target = dl;
                            first = false;
                            index = Api.DataRowIndexInDataTable(target);
                        }
                        else
                        {
                            target = LIGNES.NewRow();
                            Api.DataRowMerge(target, dl);
                            target[StringTable.StringPool.GetString(27911)] = Api.Ident();
                            LIGNES.Rows.InsertAt(target, index);
                            index++;
                        }

                        // The optional flag column is set on every line that received a lot,
                        // whether original or copy.
                        if (LIGNES.Columns.Contains(StringTable.StringPool.GetString(210885)))
                        {
                            target[StringTable.StringPool.GetString(210885)] = true;
                        }
                        // For billing documents lotLink2sig is the engine's quantity column, so
                        // that column takes this value from the lot row.
                        target[lotLink2sig] = lotRow[StringTable.StringPool.GetString(210894)];
                        CopyMatchingColumns(ds, target, lotRow);
                        HasLots = true;
                    }
                }

                using (SqlCommand cmd = new SqlCommand(StringTable.StringPool.GetString(302052), connection.Connection))
                {
                    Api.SqlExec(cmd);
                }
            }

            // Amounts are sent after the connection block has closed. depot2 is null and type2 is
            // 0 when the billing engine has no companion footer row; inventory documents never
            // reach UpdateLotAmounts.
            if (billingEngine != null)
            {
                string depot2 = billingEngine.PIEDS2 == null || billingEngine.PIEDS2.Count <= 0 ? null : billingEngine.PIEDS2[0]["depot"].ToString();
                int type2 = billingEngine.PIEDS2 != null && billingEngine.PIEDS2.Count > 0 ? Convert.ToInt32(billingEngine.PIEDS2[0][StringTable.StringPool.GetString(9782)]) : 0;
                UpdateLotAmounts(billingEngine.LIGNES, billingEngine.PIEDS["depot"].ToString(), billingEngine.LIGNES2, depot2, billingEngine.Type, type2);
            }
            else if (transferEngine != null)
            {
                int type2 = transferEngine.PIEDS_D2 != null && transferEngine.PIEDS_D2.Count > 0 ? Convert.ToInt32(transferEngine.PIEDS_D2[0][StringTable.StringPool.GetString(9782)]) : 0;
                UpdateLotAmounts(transferEngine.LIGNES_D, ent, null, null, transferEngine.Type, type2);
            }

            // A cancel here returns false after the lines and lot amounts have already been
            // changed.
            if (AfterComplete != null)
            {
                CompleteEventArgs e = new CompleteEventArgs();
                AfterComplete(this, e);
                if (e.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies into the line each column of the lot table that the line also has, provided both
        /// columns are bool, DateTime, string or numeric. For transfer and inventory, qte is never
        /// overwritten; the comparison ignores case, so "Qte" is also skipped. An exception for one
        /// column skips only that column.
        /// </summary>
        internal void CopyMatchingColumns(DataSet ds, DataRow drl, DataRow drulOriginal)
        {
            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                if (LotTypeVadi == LotTypeEnumVADI.Transfer || LotTypeVadi == LotTypeEnumVADI.Inventory)
                {
                    if (dc.ColumnName.ToUpper() == @"QTE")
                    {
                        continue;
                    }
                }

                if (drl.Table.Columns.Contains(dc.ColumnName))
                {
                    DataColumn drlcol = drl.Table.Columns[dc.ColumnName];
                    if (drlcol.DataType == typeof(bool) && dc.DataType == typeof(bool) ||
                        drlcol.DataType == typeof(DateTime) && dc.DataType == typeof(DateTime) ||
                        drlcol.DataType == typeof(string) && dc.DataType == typeof(string) ||
                        Api.TypeIsNumeric(drlcol.DataType) && Api.TypeIsNumeric(dc.DataType))
                    {
                        try
                        {
                            Api.SmartReplace(drl, dc.ColumnName, drulOriginal[dc.ColumnName]);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the quantity q, rounded to the quantity decimals, fits within qc + ql
        /// - qs for this code, depot and lot. A missing qc or qs row counts as 0. For example, q 5
        /// with qc 4, ql 2 and qs 0 passes because 5 &lt;= 6, while q 7 makes the user confirm with
        /// OK/Cancel. A failed query returns false.
        /// </summary>
        internal bool CheckStockAvailable(string cd, double q, string code, string d, string lot, double ql)
        {
            int nDecQte = Globals.N_DEC_Q;
            string sql = StringTable.StringPool.GetString(302105);

            DataSet ds = Api.Zselect(Globals.RepDataValue, sql,
                                        new MercatorSqlParam("code", code, SqlDbType.Char),
                                        new MercatorSqlParam(StringTable.StringPool.GetString(4615), d, SqlDbType.Char),
                                        new MercatorSqlParam("lot", lot, SqlDbType.Char)
                                    );
            if (ds == null)
            {
                return false;
            }

            double dqc = ds.Tables[0].Rows.Count == 0 ? 0 : Convert.ToDouble(ds.Tables[0].Rows[0]["qc"]);
            double dqs = ds.Tables[1].Rows.Count == 0 ? 0 : Convert.ToDouble(ds.Tables[1].Rows[0]["qs"]);

            if (Math.Round(q, nDecQte) <= dqc + ql - dqs)
            {
                return true;
            }

            return Dialogs.AnswerOkCancel(cd + Environment.NewLine + _Divers.Iif_langue(Globals.Langue, @"Quantité supérieure au stock par lot",
                                @"quantity higher than the stock per lots",
                                @""));
        }

        /// <summary>
        /// Does nothing unless the option is present. It runs the same statement that opens the
        /// batch in UpdateLotAmounts, with the same lock identifier and session parameters.
        /// </summary>
        internal void ReleaseDocLock()
        {
            if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
            {
                using (SqlCommand cmd = new SqlCommand(StringTable.StringPool.GetString(152666)))
                {
                    cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), _parentEngine.DocLockIdent).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(152796), Globals.SessionIdValue).SqlDbType = SqlDbType.Char;
                    Api.SqlExec(Globals.RepDataValue, cmd);
                }
            }
        }

        /// <summary>
        /// Uses the caller's connection and transaction when they are given, so the lock can share
        /// the caller's transaction; without a connection it runs on its own against RepDataValue.
        /// Returns SqlExec's result.
        /// </summary>
        internal bool SetDocLock(string lockId, string lockType, SqlConnection connection, SqlTransaction transaction)
        {
            using (SqlCommand cmd = new SqlCommand(StringTable.StringPool.GetString(302647)))
            {
                if (connection != null)
                {
                    cmd.Connection = connection;
                }
                if (transaction != null)
                {
                    cmd.Transaction = transaction;
                }
                cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(302813), lockId).SqlDbType = SqlDbType.Char;
                cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(302828), lockType).SqlDbType = SqlDbType.Char;
                cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(152796), Globals.SessionIdValue).SqlDbType = SqlDbType.Char;
                if (connection == null)
                {
                    return Api.SqlExec(Globals.RepDataValue, cmd);
                }
                return Api.SqlExec(cmd);
            }
        }

        public void ShowLot(string art, string lot)
        {
            WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
            Globals.MainInstance.ShowSig(StringTable.StringPool.GetString(138199), art);
            // Only the topmost form is examined after ShowSig, and it must be a normal-mode
            // SigForm whose trimmed article code equals art.
            Form topForm = Globals.MainInstance.WonTopForm();
            if (topForm is SigForm)
            {
                SigForm sigForm = (SigForm)topForm;
                if (sigForm.Mode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Normal)
                {
                    if (sigForm.DataSourceRow[StringTable.StringPool.GetString(1989)].ToString().TrimEnd() == art)
                    {
                        List<Control> controls = sigForm.FindMovableControlsByType(typeof(Lots));
                        if (controls.Count > 0)
                        {
                            MovableStatic.SuperFocus((IMovableControl)controls[0]);
                            Lots lotsGrid = (Lots)controls[0];
                            // The grid's lot cells are compared with lot exactly, with no
                            // trimming; the first match becomes the current cell, and when nothing
                            // matches the grid keeps its current cell.
                            foreach (DataGridViewRow gridRow in lotsGrid._grid.Rows)
                            {
                                if (gridRow.Cells["lot"].Value != DBNull.Value && gridRow.Cells["lot"].Value.ToString() == lot)
                                {
                                    lotsGrid._grid.CurrentCell = gridRow.Cells[0];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            WaitStatic.WaitClear();
        }

        /// <summary>
        /// Totals quantities per (article, depot, lot) over the document lines, and over a
        /// companion table when one is given, then sends one statement per non-zero total, tagged
        /// with the lock identifier and session. Nothing is sent when docType exceeds the
        /// configured limit for the VAPDI type; for transfers that limit is 3 or 2 depending on a
        /// parameter.
        /// </summary>
        internal void UpdateLotAmounts(DataTable lignes, string depot, DataTable lignes2, string depot2, int docType, int docType2)
        {
            if (LotTypeVapdi == LotTypeEnumVAPDI.Billing && docType > Api.ValSafeInt(Globals.ParamsMap[StringTable.StringPool.GetString(214151)]))
            {
                return;
            }
            if (LotTypeVapdi == LotTypeEnumVAPDI.Receipt && docType > Api.ValSafeInt(Globals.ParamsMap[StringTable.StringPool.GetString(214130)]))
            {
                return;
            }
            if (LotTypeVapdi == LotTypeEnumVAPDI.Production && docType > Api.ValSafeInt(Globals.ParamsMap[StringTable.StringPool.GetString(214109)]))
            {
                return;
            }
            if (LotTypeVapdi == LotTypeEnumVAPDI.Transfer && docType > (Globals.Params[StringTable.StringPool.GetString(297880)] == "1" ? 3 : 2))
            {
                return;
            }

            int nDecQte = Globals.N_DEC_Q;
            // Keys are the three parts, each padded to 10 characters, for example "AB" + 8 spaces
            // + "D1" + 8 spaces + "L7" + 8 spaces. The slices further down read a part back
            // correctly only when it is at most 10 characters long, because PadRight never
            // shortens a value.
            Dictionary<string, double> alts = new Dictionary<string, double>();
            // Only stock-moving lines count: billing with a positive quantity, receipt with a
            // negative one, transfer lines with a source and a positive quantity, and transfer
            // lines with only a destination and a negative quantity. Each is added as an absolute
            // value, so billing lines of 2 and 3 on the same key give 5.
            foreach (DataRow rowtrans in lignes.Rows)
            {
                double qteTrans = Convert.ToDouble(rowtrans["qte"]);
                string c = rowtrans[LotTypeVadi == LotTypeEnumVADI.Transfer ? "code" : "codeArt"].ToString();
                if (c == "")
                {
                    continue;
                }
                string lot = rowtrans["lot"].ToString();
                if (lot == "")
                {
                    continue;
                }
                if (TypeVADI == LotTypeEnumVADI.Transfer && rowtrans["codeEntSrc"].ToString() != "" && Math.Round(qteTrans, nDecQte) <= 0)
                {
                    continue;
                }
                if (TypeVADI == LotTypeEnumVADI.Transfer && rowtrans["codeEntSrc"].ToString() == "" && rowtrans["codeEntDst"].ToString() != "" && Math.Round(qteTrans, nDecQte) >= 0)
                {
                    continue;
                }
                if (LotTypeVadi == LotTypeEnumVADI.Billing && Math.Round(qteTrans, nDecQte) <= 0)
                {
                    continue;
                }
                if (LotTypeVadi == LotTypeEnumVADI.Receipt && Math.Round(qteTrans, nDecQte) >= 0)
                {
                    continue;
                }

                // Transfer lines use their own destination or source. Billing and receipt lines
                // use their own depot, or else the document depot. Lines of any other type,
                // including inventory, and transfer lines with neither store, are dropped.
                string tDepot;
                if (TypeVADI == LotTypeEnumVADI.Transfer && rowtrans["codeEntSrc"].ToString() == "" && rowtrans["codeEntDst"].ToString() != "")
                {
                    tDepot = rowtrans["codeEntDst"].ToString();
                }
                else if (TypeVADI == LotTypeEnumVADI.Transfer && rowtrans["codeEntSrc"].ToString() != "")
                {
                    tDepot = rowtrans["codeEntSrc"].ToString();
                }
                else if ((LotTypeVadi == LotTypeEnumVADI.Billing || LotTypeVadi == LotTypeEnumVADI.Receipt) && lignes.Columns.Contains("depot") && rowtrans["depot"].ToString() != "")
                {
                    tDepot = rowtrans["depot"].ToString();
                }
                else if (LotTypeVadi != LotTypeEnumVADI.Billing && LotTypeVadi != LotTypeEnumVADI.Receipt)
                {
                    continue;
                }
                else
                {
                    tDepot = depot;
                }

                string key = c.PadRight(10) + tDepot.PadRight(10) + lot.PadRight(10);
                if (alts.ContainsKey(key))
                {
                    alts[key] += Math.Abs(qteTrans);
                }
                else
                {
                    alts.Add(key, Math.Abs(qteTrans));
                }
            }

            // Companion lines are skipped when their document type exceeds the billing or receipt
            // limit. Every companion line that is kept adds a negative amount: billing and sourced
            // transfer quantities are positive and get negated, while receipt and destination-only
            // quantities are already negative.
            if (lignes2 != null)
            {
                bool toFix = true;
                if (LotTypeVadi == LotTypeEnumVADI.Billing)
                {
                    if (docType2 > Api.ValSafeInt(Globals.ParamsMap[StringTable.StringPool.GetString(214151)]))
                    {
                        toFix = false;
                    }
                }
                if (LotTypeVadi == LotTypeEnumVADI.Receipt)
                {
                    if (docType2 > Api.ValSafeInt(Globals.ParamsMap[StringTable.StringPool.GetString(214130)]))
                    {
                        toFix = false;
                    }
                }
                if (toFix)
                {
                    foreach (DataRow drV in lignes2.Rows)
                    {
                        double colQte = Convert.ToDouble(drV["qte"]);

                        string c = drV[LotTypeVadi == LotTypeEnumVADI.Transfer ? "code" : "codeArt"].ToString();
                        if (c == "")
                        {
                            continue;
                        }
                        string lot = drV["lot"].ToString();
                        if (lot == "")
                        {
                            continue;
                        }
                        if (TypeVADI == LotTypeEnumVADI.Transfer)
                        {
                            if (drV["codeEntSrc"].ToString() != "" && Math.Round(colQte, nDecQte) <= 0)
                            {
                                continue;
                            }
                        }
                        if (TypeVADI == LotTypeEnumVADI.Transfer)
                        {
                            if (drV["codeEntSrc"].ToString() == "" && drV["codeEntDst"].ToString() != "")
                            {
                                if (Math.Round(colQte, nDecQte) >= 0)
                                {
                                    continue;
                                }
                            }
                        }
                        if (LotTypeVadi == LotTypeEnumVADI.Billing)
                        {
                            if (Math.Round(colQte, nDecQte) <= 0)
                            {
                                continue;
                            }
                        }
                        if (LotTypeVadi == LotTypeEnumVADI.Receipt)
                        {
                            if (Math.Round(colQte, nDecQte) >= 0)
                            {
                                continue;
                            }
                        }

                        string tDepot;
                        if (TypeVADI == LotTypeEnumVADI.Transfer && drV["codeEntSrc"].ToString() == "" && drV["codeEntDst"].ToString() != "")
                        {
                            tDepot = drV["codeEntDst"].ToString();
                        }
                        else if (TypeVADI == LotTypeEnumVADI.Transfer && drV["codeEntSrc"].ToString() != "")
                        {
                            tDepot = drV["codeEntSrc"].ToString();
                        }
                        else if ((LotTypeVadi == LotTypeEnumVADI.Billing || LotTypeVadi == LotTypeEnumVADI.Receipt) && lignes2.Columns.Contains("depot") && drV["depot"].ToString() != "")
                        {
                            tDepot = drV["depot"].ToString();
                        }
                        else if (LotTypeVadi != LotTypeEnumVADI.Billing && LotTypeVadi != LotTypeEnumVADI.Receipt)
                        {
                            continue;
                        }
                        else
                        {
                            tDepot = depot2;
                        }

                        // For example, a main billing total of 5 and a companion line of 2 on the
                        // same key give 5 + (-2) = 3; with a receipt, a main total of 3 and a
                        // companion line of -1 give 2.
                        string key = c.PadRight(10) + tDepot.PadRight(10) + lot.PadRight(10);
                        if (LotTypeVadi == LotTypeEnumVADI.Billing)
                        {
                            colQte = -colQte;
                        }
                        else if (TypeVADI == LotTypeEnumVADI.Transfer)
                        {
                            if (drV["codeEntSrc"].ToString() != "")
                            {
                                colQte = -colQte;
                            }
                        }
                        if (alts.ContainsKey(key))
                        {
                            alts[key] += colQte;
                        }
                        else
                        {
                            alts.Add(key, colQte);
                        }
                    }
                }
            }

            // The batch always begins with the statement that ReleaseDocLock also sends, so it
            // runs even when no total remains.
            StringBuilder sbBmqUpdate = new StringBuilder();
            sbBmqUpdate.AppendLine(StringTable.StringPool.GetString(152666));
            foreach (var x in alts)
            {
                // A total that rounds to zero, such as 5 and -5 on the same key, produces no
                // statement.
                if (Math.Round(x.Value, nDecQte) == 0)
                {
                    continue;
                }

                // Billing and receipt documents of type 3 each get their own template; every other
                // case, transfers included, uses the third one. The key parts are escaped with
                // UnquoteSql before they are formatted in.
                if (LotTypeVadi == LotTypeEnumVADI.Billing && docType == 3)
                {
                    sbBmqUpdate.AppendFormat(StringTable.StringPool.GetString(302843), Api.UnquoteSql(x.Key.Substring(0, 10)), Api.UnquoteSql(x.Key.Substring(10, 10)), Api.UnquoteSql(x.Key.Substring(20, 10)), x.Value);
                }
                else if (LotTypeVadi == LotTypeEnumVADI.Receipt && docType == 3)
                {
                    sbBmqUpdate.AppendFormat(StringTable.StringPool.GetString(303093), Api.UnquoteSql(x.Key.Substring(0, 10)), Api.UnquoteSql(x.Key.Substring(10, 10)), Api.UnquoteSql(x.Key.Substring(20, 10)), x.Value);
                }
                else
                {
                    sbBmqUpdate.AppendFormat(StringTable.StringPool.GetString(303343), Api.UnquoteSql(x.Key.Substring(0, 10)), Api.UnquoteSql(x.Key.Substring(10, 10)), Api.UnquoteSql(x.Key.Substring(20, 10)), x.Value);
                }
            }

            // The try/finally disposes the command whether or not SqlExec throws.
            SqlCommand cmd = new SqlCommand(sbBmqUpdate.ToString());
            try
            {
                cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), _parentEngine.DocLockIdent).SqlDbType = SqlDbType.Char;
                cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(152796), Globals.SessionIdValue).SqlDbType = SqlDbType.Char;
                Api.SqlExec(Globals.RepDataValue, cmd);
            }
            finally
            {
                if (cmd != null) ((IDisposable)cmd).Dispose();
            }
        }

        /// <summary>
        /// Raised only through RaiseAskLotLoaded, with the dialog instance; without subscribers the
        /// raise does nothing.
        /// </summary>
        public event AskLotLoadedEventHandler AskLotLoaded;

        internal void RaiseAskLotLoaded(GescomAskLot gescomAskLot)
        {
            if (AskLotLoaded != null)
            {
                AskLotLoaded(this, new AskLotLoadedEventArgs(gescomAskLot));
            }
        }

        public delegate void AskLotLoadedEventHandler(object sender, AskLotLoadedEventArgs e);

        /// <summary>
        /// The handler receives the caller's own args object, so the caller can read Cancel after
        /// the raise returns.
        /// </summary>
        public event AskLotBeforeOkEventHandler AskLotBeforeOk;

        internal void RaiseAskLotBeforeOk(AskLotBeforeOkEventArgs e)
        {
            if (AskLotBeforeOk != null)
            {
                AskLotBeforeOk(this, e);
            }
        }

        public delegate void AskLotBeforeOkEventHandler(object sender, AskLotBeforeOkEventArgs e);

        /// <summary>
        /// Works like AskLotBeforeOk: the caller builds the args and reads any Cancel a handler
        /// sets.
        /// </summary>
        public event AskLotAfterOkEventHandler AskLotAfterOk;
        internal void RaiseAskLotAfterOk(AskLotAfterOkEventArgs e)
        {
            if (AskLotAfterOk != null)
            {
                AskLotAfterOk(this, e);
            }
        }

        public delegate void AskLotAfterOkEventHandler(object sender, AskLotAfterOkEventArgs e);

        /// <summary>
        /// This event and AskLotAfterUpdateAmounts share one args type that carries only the
        /// dialog.
        /// </summary>
        public event AskLotUpdateAmountsEventHandler AskLotBeforeUpdateAmounts;

        internal void RaiseAskLotBeforeUpdateAmounts(GescomAskLot gescomAskLot)
        {
            if (AskLotBeforeUpdateAmounts != null)
            {
                AskLotBeforeUpdateAmounts(this, new AskLotUpdateAmountsEventArgs(gescomAskLot));
            }
        }

        public delegate void AskLotUpdateAmountsEventHandler(object sender, AskLotUpdateAmountsEventArgs e);

        public event AskLotUpdateAmountsEventHandler AskLotAfterUpdateAmounts;

        internal void RaiseAskLotAfterUpdateAmounts(GescomAskLot pGescomAskLot)
        {
            if (AskLotAfterUpdateAmounts != null)
            {
                AskLotAfterUpdateAmounts(this, new AskLotUpdateAmountsEventArgs(pGescomAskLot));
            }
        }

        /// <summary>
        /// Base args that expose the dialog; the before-OK and after-OK args extend it with a
        /// Cancel flag.
        /// </summary>
        public class AskLotLoadedEventArgs : EventArgs
        {
            private GescomAskLot _gescomAskLot;

            public AskLotLoadedEventArgs(GescomAskLot gescomAskLot)
            {
                _gescomAskLot = gescomAskLot;
            }

            public GescomAskLot GescomAskLot { get { return _gescomAskLot; } }
        }

        public class AskLotBeforeOkEventArgs : AskLotLoadedEventArgs
        {
            public bool Cancel;

            public AskLotBeforeOkEventArgs(GescomAskLot gescomAskLot) : base(gescomAskLot)
            { }
        }

        public class AskLotAfterOkEventArgs : AskLotLoadedEventArgs
        {
            public bool Cancel;

            public AskLotAfterOkEventArgs(GescomAskLot gescomAskLot) : base(gescomAskLot)
            { }
        }

        /// <summary>
        /// Separate from AskLotLoadedEventArgs and carries no Cancel flag, so amount-update
        /// handlers can't veto.
        /// </summary>
        public class AskLotUpdateAmountsEventArgs : EventArgs
        {
            private GescomAskLot _gescomAskLot;

            public AskLotUpdateAmountsEventArgs(GescomAskLot gescomAskLot)
            {
                _gescomAskLot = gescomAskLot;
            }

            public GescomAskLot GescomAskLot { get { return _gescomAskLot; } }
        }

        /// <summary>
        /// Values are fixed at construction and exposed read-only, so handlers see the quantities
        /// before and after the change together with the grid row index.
        /// </summary>
        public class QtyChangedEventArgs : EventArgs
        {
            double _qBeforeChange;
            double _qAfterChange;
            int _rowIndex;
            DataGridViewXPro _grid;
            QtyChangedMode _mode;

            public QtyChangedEventArgs(double qBeforeChange, double qAfterChange, int rowIndex, DataGridViewXPro grid, QtyChangedMode mode)
            {
                _qBeforeChange = qBeforeChange;
                _qAfterChange = qAfterChange;
                _rowIndex = rowIndex;
                _grid = grid;
                _mode = mode;
            }

            public double QBeforeChange { get { return _qBeforeChange; } }

            public double QAfterChange { get { return _qAfterChange; } }

            public int RowIndex { get { return _rowIndex; } }

            public DataGridViewXPro Grid { get { return _grid; } }

            public QtyChangedMode Mode { get { return _mode; } }
        }

        /// <summary>
        /// Raised through RaiseQtyChanged with a new args object for each change; Mode tells an
        /// edit in the grid apart from automatic distribution.
        /// </summary>
        public event QtyChangedEventHandler QtyChanged;

        internal void RaiseQtyChanged(double qBeforeChange, double qAfterChange, int rowIndex, DataGridViewXPro grid, QtyChangedMode mode)
        {
            if (QtyChanged != null)
            {
                QtyChanged(this, new QtyChangedEventArgs(qBeforeChange, qAfterChange, rowIndex, grid, mode));
            }
        }

        public delegate void QtyChangedEventHandler(object sender, QtyChangedEventArgs e);

        public enum QtyChangedMode { InGrid, AutoRepartition }

        /// <summary>
        /// The VADI and VAPDI members share names but not numeric values, which is why the
        /// constructor converts by name.
        /// </summary>
        public enum LotTypeEnumVADI { Billing, Receipt, Transfer, Inventory }

        public enum LotTypeEnumVAPDI { Billing, Receipt, Production, Transfer, Inventory }

        /// <summary>
        /// BeforeComplete handlers can cancel Complete before it touches any line.
        /// </summary>
        public event CompleteEventHandler BeforeComplete;

        /// <summary>
        /// AfterComplete handlers run after lines and amounts are written, so a cancel from them
        /// only changes the return value of Complete.
        /// </summary>
        public event CompleteEventHandler AfterComplete;

        /// <summary>
        /// A single Cancel flag shared by BeforeComplete and AfterComplete; Complete reads it right
        /// after the raise.
        /// </summary>
        public class CompleteEventArgs : EventArgs
        {
            public bool Cancel;
        }

        public delegate void CompleteEventHandler(object sender, CompleteEventArgs e);
    }
}
