/*
 * Merges the current billing document into another open billing form in Normal mode whose key
 * matches the target and whose currency, decimals, exchange rate, customer code and conversion
 * factor agree. After the user confirms and the currency, schedule and deduction checks pass, the
 * current lines are rekeyed to the target and repriced into the target's conversion and tariff
 * mode. The target engine's header totals and remark are adjusted by document type, and the lines
 * are imported into it. The target form then refreshes its grid, amounts and bound documents and
 * may complete serials and lots, and the current form is closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio.Forms.Billing;
using RennoRio.Interfaces;
using RennoRio.MovableControls;

#pragma warning disable 618

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        /// <summary>
        /// Returns false only when no merge was attempted: web mode, no form of its own, no
        /// matching form, or a declined first prompt. Every other exit returns true, including
        /// early stops after a message, so true means the request was handled, not that lines were
        /// merged.
        /// </summary>
        private bool MergeIntoOpenBillingForm(string targetKey)
        {
            // Holds the first open form that passes every filter; stays null when the search finds
            // none.
            BillingForm b = null;

            // In web mode the open-forms search is skipped and the caller carries on without
            // merging.
            if (Api.IsWeb) return false;
            // The current form is closed at the end of a merge, so without one there is nothing to
            // merge from.
            if (billingForm == null) return false;
            // Forms are scanned in Application.OpenForms order, and the first BillingForm passing
            // all filters is taken, so with several candidates the earliest one wins.
            foreach (Form c in Application.OpenForms)
                if (c is BillingForm)
                {
                    var e = (BillingForm) c;
                    // Only forms whose formMode is Normal are considered. Each engine must also have
                    // PIEDS2 rows, because [0] is read from both on the next lines.
                    if (e.formMode != Forms.Billing.BillingClasses.BillingFormMode.Normal) continue;
                    if (e.BillingEngine.PIEDS2 == null) continue;
                    if (PIEDS2 == null) continue;
                    // Source and target must be the same sale/purchase kind.
                    if (e.BillingEngine.typeVa != typeVa) continue;
                    // Currency code and its decimal count must match exactly.
                    if (e.BillingEngine.PIEDS2[0]["DEVISE"].ToString() !=
                        PIEDS2[0]["DEVISE"].ToString()) continue;
                    if (Convert.ToInt32(e.BillingEngine.PIEDS2[0]["DEC_DEV"]) !=
                        Convert.ToInt32(PIEDS2[0]["DEC_DEV"])) continue;
                    // Sales compare TAUX_DEVISE, other kinds TAUXFDEV, as text, so values such as
                    // "1.5" and "1.50" count as different.
                    if (typeVa == Billing.TypeVAEnum.Sale
                        ? e.BillingEngine.PIEDS2[0]["TAUX_DEVISE"].ToString() !=
                          PIEDS2[0]["TAUX_DEVISE"].ToString()
                        : e.BillingEngine.PIEDS2[0]["TAUXFDEV"].ToString() !=
                          PIEDS2[0]["TAUXFDEV"].ToString()) continue;
                    // Only the form whose header DL_NO equals targetKey qualifies.
                    if (e.BillingEngine.PIEDS["DL_NO"].ToString() != targetKey) continue;
                    if (e.BillingEngine.PIEDS["CUR_CODE"].ToString() != PIEDS["CUR_CODE"].ToString()) continue;
                    // Conversion factors are compared at 7 decimals: 1.23456781 against 1.23456784
                    // differ by 0.00000003, which rounds to 0, so they match.
                    if (Math.Round(e.BillingEngine.Conversion - Conversion, 7) != 0) continue;
                    b = e;
                    break;
                }

            if (b == null) return false;
            // A No answer returns false, so the caller proceeds as if no open form had matched.
            if (!Dialogs.AnswerYesNo(
                _Divers.Iif_langue(Globals.Langue,
                    "La quantité souhaitée est présente dans une facture ouverte pour le même client !",
                    "The requested quantity is available in an open invoice for the same customer !",
                    ""))) return false;
            // With the MercatorSideView option and lots present, a currency difference ends the
            // request with a message and returns true without merging.
            if (!Api.IsWeb)
                if (PIEDS["DEVISE"].ToString() != b.BillingEngine.PIEDS["DEVISE"].ToString())
                    if (Globals.MercatorOptions.Contains("MercatorSideView") && lotEngine.HasLots)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                            "Vous devez regrouper cette commande avec une autre ayant la même devise !", "", ""));
                        return true;
                    }

            // Same currency rule when IS_VENTE_CONSIGNATION is "xx_dms" and serials are present.
            if (!Api.IsWeb)
                if (PIEDS["DEVISE"].ToString() != b.BillingEngine.PIEDS["DEVISE"].ToString())
                    if (Globals.ParamsMap["IS_VENTE_CONSIGNATION"] == "xx_dms" && SerialEngine.HasSerials)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                            "Cette commande doit être regroupée avec des commandes ayant la même devise !", "", ""));
                        return true;
                    }

            // For sales with different CTX_N0 schedule conditions, the user must confirm. The
            // resulting invoice keeps the consolidated order's schedule, and a No answer returns
            // true without merging.
            if (typeVa == Billing.TypeVAEnum.Sale)
                if (Convert.ToInt32(PIEDS["CTX_N0"]) != Convert.ToInt32(b.BillingEngine.PIEDS["CTX_N0"]))
                    if (
                        !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                "Vous souhaitez regroupez cette commande avec une autre commande comportant des conditions l'échéancier différentes ?",
                                "", "") + "\r" +
                            _Divers.Iif_langue(Globals.Langue,
                                "Attention ! La facture résultante comportera les conditions d'échéancier de la commande consolidée.",
                                "", "")))
                        return true;
            // Deduction carried into the schedule totals below; stays 0 when no deduction is asked
            // for.
            var f = 0.0;
            if (Type == 3)
                if (PIEDS.Table.Columns.Contains("CR_MT"))
                {
                    var h = Convert.ToDouble(PIEDS["CR_MT"]);
                    // The question is asked only when the outstanding CR_MT is nonzero at NDec
                    // decimals.
                    if (Math.Round(h, NDec) != 0)
                    {
                        f = AskInstallment(AskingInstallmentEventArgs.AskingInstallmentEnum.Deduct,
                            _Divers.Iif_langue(Globals.Langue, "Déduction à imputer sur l'échéancier d'origine :",
                                "Deduction to be cleared over the original due date schedule:",
                                "") + "\r" + Api.Transform(h, DisplayFormat) + " ?", h, DisplayFormat);
                        // double.MinValue from AskInstallment signals a cancelled prompt.
                        if (f == double.MinValue) return true;
                        // With NDec = 2 and h = 100.00, f = 100.004 gives 0.004, which rounds to 0
                        // and is accepted, while f = 100.01 is refused.
                        if (Math.Round(f - h, NDec) > 0)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                "Le montant à déduire doit être inférieur ou égal au montant dù !", "",
                                ""));
                            return true;
                        }
                    }
                }

            // Header values of the current document are captured here for the remark, totals and
            // reference line built below.
            var i = Type;
            var l = PIEDS["DL_NO"].ToString();
 
            var m = PIEDS["cupboard_name"].ToString();
            var n = Convert.ToInt64(PIEDS["GP_NO"]);
            var p = Convert.ToDateTime(PIEDS["DATE_CMD"]);
            var q = PIEDS["DL_NO_ORIG"].ToString();
            var r = Convert.ToInt32(PIEDS["CTN_EXCLUDE"]);
            var s = Convert.ToDouble(PIEDS["DL_TOTEXEVAL"]);
            var t = Convert.ToDouble(PIEDS["CTRG_COST"]);
            var lb = PIEDS["DEVISE"].ToString();
            var x = Convert.ToDouble(PIEDS["DL_MTTAXE"]);
            var y = Convert.ToDouble(PIEDS["DL_TOTHTVAL"]);
            var @as = PIEDS["THE_REMARK"].ToString();
            string by = null;
            if (b.BillingEngine.PIEDS.Table.Columns.Contains("THE_REMARK"))
                by = PIEDS["THE_REMARK"].ToString();
            var cm = false;
            if (i == 3)
                if (PIEDS.Table.Columns.Contains("AUTO_INTAL"))
                    cm = Convert.ToBoolean(PIEDS["AUTO_INTAL"]);
            // Releases the document lock held through LotSubEngine, if any, before the lines move
            // to the target.
            if (LotSubEngine != null) LotSubEngine.ReleaseDocLock();
            foreach (DataRow ct in LIGNES.Rows)
                if (
                    b.BillingEngine.LIGNES.Select(string.Format("DL_NO = '{0}'", ct["USER_LOGIN"].ToString().Replace("'", "''")))
                        .Length > 0)
                    b.BillingEngine.replace_dl_id(ct, LIGNES.Select());
            // Each current line is re-pointed to the target document and its cupboard name, with
            // GP_NO reset to 0.
            foreach (DataRow dl in LIGNES.Rows)
            {
                dl["cupboard_name"] = b.BillingEngine.PIEDS["cupboard_name"];
                dl["DL_NO"] = targetKey;
                dl["GP_NO"] = 0;
                // DL_DATEBC takes the value of DL_DATEBESOIN.
                dl["DL_DATEBC"] = dl["DL_DATEBESOIN"];
                // For document types above 2 with consignment mode 3, the picking label is
                // cleared.
                if (i > 2)
                    if (Api.ValSafeInt(Globals.ParamsMap["IS_VENTE_CONSIGNATION"]) == 3)
                        dl["PICKING_ETQ"] = "";
                // The price is rescaled between conversion factors: DL_PRIX 10 with Conversion 2
                // and a target Conversion of 4 gives 10 × 2 / 4 = 5, rounded to the target's
                // NDecPu.
                dl["DL_PRIX"] =
                    Math.Round(
                        Convert.ToDouble(dl["DL_PRIX"])*Conversion/b.BillingEngine.Conversion,
                        b.BillingEngine.NDecPu);
                // TYPETARIF 6 marks the other tariff mode. Going from below 6 to 6 multiplies by 1
                // + VAT/100 (100 at 21% becomes 121), and going the other way divides (121 / 1.21
                // = 100). The continue only ends this row's handling.
                if (Convert.ToInt32(PIEDS["TYPETARIF"]) < 6)
                {
                    if (Convert.ToInt32(b.BillingEngine.PIEDS["TYPETARIF"]) == 6)
                    {
                        dl["DL_PRIX"] =
                            Math.Round(
                                Convert.ToDouble(dl["DL_PRIX"])*
                                (1 + Convert.ToDouble(dl["DL_TAUXTVA"])/100), b.BillingEngine.NDecPu);
                        continue;
                    }
                }
                else if (Convert.ToInt32(PIEDS["TYPETARIF"]) == 6)
                    if (Convert.ToInt32(b.BillingEngine.PIEDS["TYPETARIF"]) < 6)
                        dl["DL_PRIX"] =
                            Math.Round(
                                Convert.ToDouble(dl["DL_PRIX"])/
                                (1 + Convert.ToDouble(dl["DL_TAUXTVA"])/100), b.BillingEngine.NDecPu);
            }

            b.BillingEngine.PIEDS["THE_REMARK"] = b.BillingEngine.PIEDS["THE_REMARK"] +
                                                           i.ToString() +
                                                           l.PadRight(5) +
                                                           n.ToString().PadLeft(10) + " " + @as;
            // When THE_REMARK exists, a second entry adds the cupboard name padded to 10
            // characters between the type digit and the key.
            if (b.BillingEngine.PIEDS.Table.Columns.Contains("THE_REMARK"))
                b.BillingEngine.PIEDS["THE_REMARK"] = b.BillingEngine.PIEDS["THE_REMARK"] +
                                                               i.ToString() +
                                                               m.PadRight(10) +
                                                               l.PadRight(5) +
                                                               n.ToString().PadLeft(10) + " " + by;
            // The target's LIGNE_INDEX grows by one for each merge.
            b.BillingEngine.PIEDS["LIGNE_INDEX"] = Convert.ToInt32(b.BillingEngine.PIEDS["LIGNE_INDEX"]) + 1;
            // For type 3 without CTN_EXCLUDE, when the target has no CR_MT column, DL_TOTEXEVAL
            // plus any DL_MTTAXEV is added to DL_MTTAXE, and CTRG_COST plus any CTRG_COST_ORI is
            // added to DL_TOTHTVAL.
            if (i == 3 && r == 0 && !b.BillingEngine.PIEDS.Table.Columns.Contains("CR_MT"))
            {
                b.BillingEngine.PIEDS["DL_MTTAXE"] =
                    Math.Round(
                        Convert.ToDouble(b.BillingEngine.PIEDS["DL_MTTAXE"]) + s +
                        (PIEDS.Table.Columns.Contains("DL_MTTAXEV") ? Convert.ToDouble(PIEDS["DL_MTTAXEV"]) : 0),
                        Globals.DEC_DEV_B);
                b.BillingEngine.PIEDS["DL_TOTHTVAL"] =
                    Math.Round(
                        Convert.ToDouble(b.BillingEngine.PIEDS["DL_TOTHTVAL"]) + t +
                        (PIEDS.Table.Columns.Contains("CTRG_COST_ORI")
                            ? Convert.ToDouble(PIEDS["CTRG_COST_ORI"])
                            : 0), NDec);
                // The auto-installment base and amount are set to mirror the new totals.
                if (AutoInstallmentAvaible && cm)
                {
                    b.BillingEngine.PIEDS["AUTO_INTAL_BASE"] = b.BillingEngine.PIEDS["DL_MTTAXE"];
                    b.BillingEngine.PIEDS["AUTO_INTAL_MT"] = b.BillingEngine.PIEDS["DL_TOTHTVAL"];
                }
            }
            else if (i == 3 && b.BillingEngine.PIEDS.Table.Columns.Contains("CR_MT"))
            {
                // When the target has CR_MT, only the deduction is added: f = 50 with Conversion
                // 1.1 adds 55 to DL_MTTAXE and 50 to DL_TOTHTVAL.
                b.BillingEngine.PIEDS["DL_MTTAXE"] =
                    Math.Round(
                        Convert.ToDouble(b.BillingEngine.PIEDS["DL_MTTAXE"]) + f*Conversion,
                        Globals.DEC_DEV_B);
                b.BillingEngine.PIEDS["DL_TOTHTVAL"] =
                    Math.Round(Convert.ToDouble(b.BillingEngine.PIEDS["DL_TOTHTVAL"]) + f,
                        NDec);
                if (AutoInstallmentAvaible)
                    if (cm)
                    {
                        b.BillingEngine.PIEDS["AUTO_INTAL_BASE"] = b.BillingEngine.PIEDS["DL_MTTAXE"];
                        b.BillingEngine.PIEDS["AUTO_INTAL_MT"] = b.BillingEngine.PIEDS["DL_TOTHTVAL"];
                    }

                // The source schedule row is reduced by the deduction before it is handed to the
                // target: CR_MT 200 with f = 50 becomes 150, and CR_MTEV is recomputed as 150 ×
                // Conversion.
                if (PIEDS2 != null)
                {
                    PIEDS2[0]["CR_MT"] = Math.Round(Convert.ToDouble(PIEDS2[0]["CR_MT"]) - f, NDec);
                    PIEDS2[0]["CR_MTEV"] = Math.Round(Convert.ToDouble(PIEDS2[0]["CR_MT"])*Conversion,
                        Globals.DEC_DEV_B);
                }
            }
            else if (i == 2 && r == 0)
            {
                // For type 2 without exclusion, the source totals s + x and t + y are added to the
                // target's header totals.
                b.BillingEngine.PIEDS["DL_MTTAXE"] = Math.Round(
                    Convert.ToDouble(b.BillingEngine.PIEDS["DL_MTTAXE"]) +
                    s + x, Globals.DEC_DEV_B);
                b.BillingEngine.PIEDS["DL_TOTHTVAL"] = Math.Round(
                    Convert.ToDouble(b.BillingEngine.PIEDS["DL_TOTHTVAL"]) + t +
                    y, NDec);
                // Auto-installment base and amount are summed from both headers rather than
                // copied.
                if (AutoInstallmentAvaible)
                {
                    b.BillingEngine.PIEDS["AUTO_INTAL_BASE"] = Math.Round(
                        Convert.ToDouble(b.BillingEngine.PIEDS["AUTO_INTAL_BASE"]) +
                        Convert.ToDouble(PIEDS["AUTO_INTAL_BASE"]), Globals.DEC_DEV_B);
                    b.BillingEngine.PIEDS["AUTO_INTAL_MT"] = Math.Round(
                        Convert.ToDouble(b.BillingEngine.PIEDS["AUTO_INTAL_MT"]) +
                        Convert.ToDouble(PIEDS["AUTO_INTAL_MT"]), NDec);
                }
            }
            else if (i == 2 && r != 0)
            {
                // For type 2 with CTN_EXCLUDE set, the target's header totals are zeroed.
                b.BillingEngine.PIEDS["DL_MTTAXE"] = 0;
                b.BillingEngine.PIEDS["DL_TOTHTVAL"] = 0;
            }

            if (i == 3 || i == 2)
            {
                // For types 2 and 3, DL_TOTEXEVAL and CTRG_COST are cleared once they have been
                // used above.
                b.BillingEngine.PIEDS["DL_TOTEXEVAL"] = 0;
                b.BillingEngine.PIEDS["CTRG_COST"] = 0;
            }

            // A reference line is added when the GESCOM parameter for this typeVa contains the
            // type digit and GP_NO is positive. Contains is a text test, so a value of "23"
            // enables both types 2 and 3.
            if (
                Globals.ParamsMap["GESCOM" + typeVa.ToString()].Contains(i.ToString()) && n > 0)
            {
                // The new row is cleared through Api.DataRowResetContent before the source
                // identifiers are written into it.
                var dm = b.BillingEngine.LIGNES.NewRow();
                Api.DataRowResetContent(dm);
                dm["cupboard_name"] = PIEDS["cupboard_name"];
                dm["DL_NO"] = PIEDS["DL_NO"];
                dm["GP_NO"] = PIEDS["GP_NO"];
                dm["USER_LOGIN"] = Api.Ident();
                // The reference text is key, GP_NO, order date and original key, cut to the
                // configured DL_LIVREREFER length.
                dm["DL_LIVREREFER"] =
                    Api.Left(l + "-" + n + ' ' + p.ToShortDateString() + ' ' + q,
                        billing.FieldListLignes["DL_LIVREREFER"].Length);
                if (i == 3)
                    if (LIGNES.Columns.Contains("DL_ARTIC_COMMA_The_remark"))
                        dm["DL_ARTIC_COMMA_The_remark"] = l.PadRight(5) + n.ToString().PadLeft(10);
                if (i == 2)
                    if (LIGNES.Columns.Contains("DL_COMMA_ARTIC_The_remark"))
                        dm["DL_COMMA_ARTIC_The_remark"] = l.PadRight(5) + n.ToString().PadLeft(10);
                b.BillingEngine.LIGNES.Rows.Add(dm);
            }

            // Every source line is stamped with the padded key and GP_NO before import, so the
            // imported copies carry the text.
            if (i == 3)
                if (LIGNES.Columns.Contains("DL_ARTIC_COMMA_The_remark"))
                    foreach (DataRow dn in LIGNES.Rows)
                    {
                        dn["DL_ARTIC_COMMA_The_remark"] = l.PadRight(5) + n.ToString().PadLeft(10);
                    }

            if (i == 2)
                if (LIGNES.Columns.Contains("DL_COMMA_ARTIC_The_remark"))
                    foreach (var aaj in LIGNES.Rows)
                    {
                        var @do = (DataRow) aaj;
                        @do["DL_COMMA_ARTIC_The_remark"] = l.PadRight(5) + n.ToString().PadLeft(10);
                    }

            // Only the first source schedule row, already reduced by any deduction, is appended to
            // the target's PIEDS2.
            b.BillingEngine.PIEDS2.Add(PIEDS2[0]);
            // ImportRow copies each already rekeyed and repriced line into the target tables.
            foreach (DataRow dp in LIGNES.Rows)
            {
                b.BillingEngine.LIGNES.ImportRow(dp);
            }

            foreach (DataRow dq in LIGNES2.Rows)
            {
                b.BillingEngine.LIGNES2.ImportRow(dq);
            }

            // The grid is refreshed before UpdateAmounts recomputes the totals, and then every
            // bound-documents control on the target form reloads its content.
            if (b.LinesEditor != null) b.LinesEditor.RefreshGridData(null, null);
            var abg = b.BillingEngine.UpdateAmounts();
            foreach (var control in b.FindMovableControlsByType(typeof(BoundDocuments)))
            {
                var dr = (BoundDocuments) control;
                dr.UpdateContent();
            }

            // Outside web mode, the target completes serials when they are required, and completes
            // lots unless its SEQUENC flag marks them as already complete.
            if (!Api.IsWeb)
                if (b.BillingEngine.SerialsRequired)
                {
                    var abo = b.BillingEngine.SerialEngine.Complete();
                }

            if (!Api.IsWeb)
                if (b.BillingEngine.LotsRequired)
                    if (!Convert.ToBoolean(b.BillingEngine.SEQUENC["DISCONNECTED_.SEQUENCE..LOT_COMPLETE"]))
                    {
                        var abu = b.BillingEngine.lotEngine.Complete();
                    }

            // The after-transform event runs with the target form, then the source data set
            // accepts its changes and is blocked before its form closes.
            RaiseAfterTransform(TransformDirection.Up, true, b);
            dataSet.AcceptChanges();
            IsBlocked = true;
            ((Form) billingForm).Close();
            // For a type 1 target with auto-installment, the first line with zero DL_PU, DL_MTTAXE
            // and DL_TOTHTVAL is removed, and then the balance is validated.
            if (b.BillingEngine.Type == 1)
                if (AutoInstallmentAvaible)
                {
                    var ds = b.BillingEngine.LIGNES.Select("(DL_PU=0) AND (DL_MTTAXE=0) AND (DL_TOTHTVAL=0)");
                    if (ds.Length > 0) b.BillingEngine.LIGNES.Rows.Remove(ds[0]);
                    b.BillingEngine.ValidateBalance();
                }

            // Reaching this point means the lines were merged and the source form was closed.
            return true;
        }
    }
}
