/*
 * Builds `ControlValidator` instances for several kinds of input: EAN13 codes, sig code lookups,
 * VAT rates and masked text. Each `Create*` method pairs an error message with a static handler
 * wrapped in a `ValidateValueEventHandler`, and places the error icon at the top right. The sig
 * path runs from `ValidateSigSearch` to `RunSigSearch`. `RunSigSearch` calls `GetSigModule` to
 * infer a module from the control's `Source` and form, and `BuildSigFilter` to compose a WHERE
 * fragment. It then tries an exact `xLookUp` and falls back to `sig.Search`. The chosen code is
 * written back to the control and to row 0 of the form's `DataSource`. The control's
 * `modifForValidator` flag gates the lookup, so an unedited field is not searched again.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing.Design;
using DevComponents.DotNetBar.Validator;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using System.Data;
using System.Data.SqlTypes;
using System.ComponentModel.Design;

using RennoRio._BaseClasses;
using RennoRio.Forms.Param;
using RennoRio.Forms.Action;
using RennoRio.Sig;
using RennoRio.MovableControls;
using RennoRio.Forms.Booking;
using MercatorController;

namespace RennoRio.Validators
{
    /// <summary>
    /// Implementation of a generalized validator to validate the data entered in different 
    /// controls. Generalized refers to the fact that this is a validator to validate the data  
    /// of any class derived from System.Windows.Forms.Control and not a type-specific validator 
    /// for a particular control. It consists of a shared method that returns an initialized 
    ///Validator object, and it also has the subroutines with the validation code. 
    /// </summary>
    public partial class ControlValidator
    {
        /// <summary>
        /// The error text is picked from three variants according to `Globals.Langue`.
        /// </summary>
        internal static ControlValidator CreateEan13Validator(System.Windows.Forms.Control ctrl)
        {
            string sErrorMessage = _Divers.Iif_langue(Globals.Langue, "EAN13 incorrect", "EAN13 incorrect", "EAN13 ungültig");
            return new ControlValidator(ctrl, sErrorMessage, new ValidateValueEventHandler(ValidateEan13), (int)ErrorIconAlignment.TopRight);
        }
        private static void ValidateEan13(object sender, ValidateValueEventArgs e)
        {
            // Trimming is written back into the control, so surrounding spaces are removed from
            // the field itself. Empty text counts as valid, which makes the field optional.
            e.ControlToValidate.Text = e.ControlToValidate.Text.Trim();
            e.IsValid = (e.ControlToValidate.Text == "" || Api.CheckEan13(e.ControlToValidate.Text));
        }

        /// <summary>
        /// The error message is empty because `ValidateSigSearch` never reports the value as
        /// invalid. An unmatched code is handled by clearing the field instead.
        /// </summary>
        internal static ControlValidator CreateSigSearchValidator(System.Windows.Forms.Control ctrl)
        {
            string sErrorMessage = "";
            return new ControlValidator(ctrl, sErrorMessage, new ValidateValueEventHandler(ValidateSigSearch), (int)ErrorIconAlignment.TopRight);
        }
        private static void ValidateSigSearch(object sender, ValidateValueEventArgs e)
        {
            // Always reported valid. `RunSigSearch` enforces the rule itself by emptying the field
            // and its bound column when no row is accepted.
            e.IsValid = true;
            RunSigSearch(e.ControlToValidate);
        }

        /// <summary>
        /// Acts only on a `MovableTextBox`. Any other control type is ignored.
        /// </summary>
        internal static void RunSigSearch(System.Windows.Forms.Control ctrl)
        {
            if (ctrl is MovableTextBox)
            {
                MovableTextBox mc = (MovableTextBox)ctrl;
                // Read-only boxes are never searched, so their text and bound value stay as
                // loaded.
                if (mc.ReadOnly) return ;
                if (ctrl.Text.Trim() != "")
                {
                    //Determination des criteres de recherche
                    RennoRio.Sig._SigEnum bSig = GetSigModule(ctrl);
                    // No module could be inferred from `Source`, so the field is not a sig lookup
                    // and its text is left untouched.
                    if (bSig == RennoRio.Sig._SigEnum._none)
                    {
                        return ;
                    }
                    else
                    {
                        // Skips the lookup unless the text changed since the last completed
                        // search. The flag is cleared near the end of the fallback path.
                        if (!mc.modifForValidator) return;
                        RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(bSig);
                        DataRow row = null;
                        // The filter is built once here for the exact lookup. The fallback search
                        // rebuilds it, which raises `onEvaluateFilterForTargetSig` again.
                        string filter_ = BuildSigFilter(sig, mc);

                        //SELECTION EXACTE
                        //CF XLOOKUP STANDARD !!!
                        object o = xFunctions.xLookUp(bSig.ToString(), bSig.ToString().Substring(0, 1) + "CODE", ctrl.Text.Trim(), bSig.ToString().Substring(0, 1) + "CODE", filter_);
                        // A lookup error is shown to the user, and the method stops with the text
                        // and bound value unchanged.
                        if (xFunctions.LastErrorXLookUp != "")
                        {
                            Dialogs.Stop(xFunctions.LastErrorXLookUp);
                            return;
                        }
                        else
                        {
                            // A non-empty result means the typed code exists exactly, so no search
                            // dialog is needed.
                            if (o.ToString().Trim() != "")
                            {
                                // Unless `isSuccessSearchNull` returns true, the full row is
                                // loaded so it can be handed to `onSuccessSearch`, which may
                                // cancel the choice.
                                if (!mc.isSuccessSearchNull())
                                {
                                    // The view name is built the same way as the lookup, e.g.
                                    // module CLI queries `ZVIEW_CLITAB WHERE CCODE=@CCODE`. The
                                    // code is passed as a Char parameter rather than spliced into
                                    // the SQL.
                                    DataSet ds = Api.Zselect(Globals.RepDataValue,
                                                    string.Format("SELECT TOP 1 * FROM ZVIEW_{0}TAB WHERE {1}CODE=@{1}CODE", bSig, bSig.ToString().Substring(0, 1)),
                                                    new MercatorSqlParam("@" + bSig.ToString().Substring(0, 1) + "CODE", o, SqlDbType.Char)
                                                    );
                                    // A null dataset or an empty table leaves `row` null.
                                    // `onSuccessSearch` is still raised, with a null row.
                                    if (ds!=null)
                                    {
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        // `Api.TrimEndDataTable` is applied to the table before
                                        // its first row is handed to handlers.
                                        Api.TrimEndDataTable(ds.Tables[0]);
                                        row = ds.Tables[0].Rows[0];
                                    }
                                    }

                                    BindableTextBoxTargetSig.SuccessSearchEventArgs o1 = new BindableTextBoxTargetSig.SuccessSearchEventArgs(bSig, row);
                                    mc.onSuccessSearch(o1);
                                    // A cancelled exact match is undone. Enter is blocked when the
                                    // validator stops on Enter, then the field and its bound
                                    // column in row 0 are both emptied.
                                    if (o1.Cancel)
                                    {
                                        if (mc.Validator != null) { if (mc.Validator.StopOnEnter) mc.blockEnterStop = true; }
                                        ctrl.Text = "";
                                        if (mc.Source != "") mc.Form.DataSource.Rows[0][mc.Source] = "";
                                        return;
                                    }
                                }
                                // An accepted exact match only refreshes the label. It returns
                                // before `modifForValidator` is cleared.
                                if (mc.labelTargetSig != null) mc.labelTargetSig.UpdateContent();
                                return;
                            }
                        }




                        // Fallback search on the typed text, with a freshly built filter and the
                        // owning form. A null row means nothing was selected.
                        row = sig.Search(ctrl.Text.Trim(), BuildSigFilter(sig, mc), ctrl.FindForm());
                        if (row != null)
                        {
                            RennoRio._BaseClasses.BindableTextBoxTargetSig.SuccessSearchEventArgs o2 = new RennoRio._BaseClasses.BindableTextBoxTargetSig.SuccessSearchEventArgs(bSig, row);
                            mc.onSuccessSearch(o2);
                            // A handler cancelling a found row makes it count as not found, so the
                            // field is cleared below. `onUnsuccessSearch` is not raised in that
                            // case.
                            if (o2.Cancel)
                            {
                                row = null;
                            }
                        }
                        else
                        {
                            mc.onUnsuccessSearch();
                        }
                        // No accepted row: the same clearing as a cancelled exact match, so an
                        // unmatched code never stays in the field or the data source.
                        if (row == null)
                        {
                            if (mc.Validator != null)
                            {
                                if (mc.Validator.StopOnEnter)
                                {
                                    mc.blockEnterStop = true;
                                }
                            }
                            ctrl.Text = "";
                            if (mc.Source != "") mc.Form.DataSource.Rows[0][mc.Source] = "";
                        }
                        else
                        {
                            // The typed text is replaced by the row's canonical code. Partial
                            // input thus becomes the code of the selected row, and the same value
                            // goes to the bound column.
                            ctrl.Text = row[sig.Letter1 + "CODE"].ToString();
                            if (mc.Source != "") mc.Form.DataSource.Rows[0][mc.Source] = row[sig.Letter1 + "CODE"].ToString();
                        }

                    }
                    // Reached only after the fallback search, so the label and the cleared flag
                    // reflect the final text.
                    if (mc.labelTargetSig != null) mc.labelTargetSig.UpdateContent();
                    //Fin Recherche
                    mc.modifForValidator = false;
                }
                else
                {
                    //pour initialiser le libellé
                    if (mc.labelTargetSig != null)
                    {
                        // Empty text blanks the label. If the field was edited,
                        // `onUnsuccessSearch` is raised; the flag is not cleared on this branch.
                        mc.labelTargetSig.UpdateContent("");
                    }
                    if (mc.modifForValidator)
                        mc.onUnsuccessSearch();
                }
            }
        }

        /// <summary>
        //   Filtre complementaire a la recherche pour SelectTarget
        //   Exemple: recherche d'une fournisseur (sigCode = "4000")
        //   : where GLG_IS_CUSTOMER=1 and GLG_IS_SUPPLIER=1
        /// </summary>
        private static string BuildSigFilter(RennoRio.Sig.SigBase sig, MovableTextBox bind)
        {
            // Fragments are joined with AND in a fixed order: the `GLG_IS_` flag taken from
            // `Source`, the subscriber's extra clause, the form-context filter, the currency rule,
            // then the MODIF rule. An empty result means no restriction.
            string retour;
            // The GEN module gets no `Source`-based flag. Later fragments may still be appended.
            if (sig.Module == _SigEnum.GEN)
            {
                retour = "";
            }
            else if (bind.Source.StartsWith("ANA") &&
                (bind.Source.Length == 9 && Api.IsNumeric(Api.Right(bind.Source, 1))))
            {
                // Example: `Source` "ANAxxxxx3" has length 9 and ends in a digit, so this yields
                // "GLG_IS_3=1".
                retour = "GLG_IS_" + Api.Right(bind.Source, 1) + "=1";
            }
            else if ((1 == 1 && (bind.Source.Length == 10 && bind.Source.StartsWith("RESTANA.")) &&
                    ((bind.Source.EndsWith("DE") || bind.Source.EndsWith("DC")) && Api.IsNumeric(bind.Source.Substring(5, 1)))))
            {
                retour = "GLG_IS_" + bind.Source.Substring(5, 1) + "=1";
            }
            else
            {
                retour = "";
            }

            // Raised before `complWhereForTargetSig` is read, so subscribers can set the clause
            // for this particular search.
            bind.onEvaluateFilterForTargetSig();
            // The extra clause is always parenthesised. With "GLG_IS_3=1" and a clause "X=1", the
            // result is "GLG_IS_3=1 AND (X=1)".
            if (!string.IsNullOrEmpty(bind.complWhereForTargetSig) && retour == "")
            {
                retour = "(" + bind.complWhereForTargetSig + ")";
            }
            else if (!string.IsNullOrEmpty(bind.complWhereForTargetSig))
            {
                if (retour != "")
                {
                    retour += " AND (" + bind.complWhereForTargetSig + ")";
                }
            }
            // The sig can add its own restriction depending on the form it is searched from. This
            // fragment is not parenthesised.
            string filter_ = sig.extraFilterByFormContext((Form)bind.Form);
            if (filter_ != "")
            {
                retour += (retour != "" ? " AND " : "") + filter_;
            }

            // When the sig has a Letter1+"CURCODE" field, booking and billing forms restrict
            // results to rows with no currency or with the document's currency. The document value
            // is passed through `Api.UnquoteSql`, and other forms add nothing.
            if ((sig.FieldList.ContainsKey(sig.Letter1 + "CURCODE")))
            {
                string currFilter = null;
                if (bind.Form is BookingForm)
                {
                    currFilter = ((BookingForm)bind.Form).BookingEngine.PIEDS_C["CURCODE"].ToString();
                }
                else if (bind.Form is RennoRio.Forms.Billing.BillingForm)
                {
                    currFilter = ((RennoRio.Forms.Billing.BillingForm)bind.Form).BillingEngine.PIEDS["CURCODE"].ToString();
                }
                if (currFilter != null)
                {
                    retour += (retour != "" ? " AND " : "") + string.Format("({0}CURCODE IS NULL OR {0}CURCODE = {1})", sig.Letter1, Api.UnquoteSql(currFilter));
                }
            }

            // The MODIF restriction is added only when that field exists and is boolean, keeping
            // rows with MODIF=1.
            if ((sig.FieldList.ContainsKey(sig.Letter1 + "MODIF")))
            {
                if ((sig.FieldList[sig.Letter1 + "MODIF"].IsBoolean))
                {
                    retour += (retour != "" ? " AND " : "") + string.Format("{0}MODIF=1", sig.Letter1);
                }
            }
            return retour;
        }

        /// <summary>
        /// Rules are tried in order and the first match wins, so moving a rule changes which module
        /// a `Source` maps to. Anything not matched, or a control that is not a `MovableTextBox`,
        /// gives `_none`.
        /// </summary>
        private static RennoRio.Sig._SigEnum GetSigModule(System.Windows.Forms.Control ctrl)
        {

            if (ctrl is MovableTextBox)
            {
                MovableTextBox mc = (MovableTextBox)ctrl;
                //Code sig from source (h_passts_jrn.n° pièce)
                if (mc.Form is RennoRio.Forms.Action.ActionForm)
                {
                    // On an action form, the ACTCODE field takes its module from the current
                    // engine's `SigInfo` when one is set. Otherwise the checks fall through to the
                    // generic rules.
                    RennoRio.Forms.Action.ActionForm frm = (RennoRio.Forms.Action.ActionForm)mc.Form;
                    if (mc.Source == "ACTCODE")
                    {
                        if ((frm.CurrentEngine != null && frm.CurrentEngine.SigInfo != null))
                        {
                            if (frm.CurrentEngine.SigInfo.Module != RennoRio.Sig._SigEnum._none)
                                return frm.CurrentEngine.SigInfo.Module;
                        }
                    }
                }


                //Code sig from code fixe
                if ((Globals.MercatorComptaAvailable))
                {
                    // These fixed `Source` names map to GEN, but only when
                    // `Globals.MercatorComptaAvailable` is set. Without that, they fall through to
                    // the later rules.
                    string[] general = { "ANCLIENT", "ANCLIINVO", "ANCLIPAYE", "ANCLITIER", "GLGCUSTOMER", "ANFOURNISS", "ANFOUINVO", "ANFOUPAYE", "GLGSUPPLIER", "PIECEFILTER", "PIECEDSTFILTER" };
                    if (Api.StringArrayContains(general, mc.Source))
                    {
                        return _SigEnum.GEN;
                    }
                    else if ((1 == 1 && (mc.Source.Length == 10 && mc.Source.StartsWith("RESTANA.")) &&
                        ((mc.Source.EndsWith("DE") || mc.Source.EndsWith("DC")))))
                    {
                        // A 10-character `Source` starting "RESTANA." and ending DE or DC maps to
                        // ANA, again only with accounting available.
                        return _SigEnum.ANA;
                    }
                }


                if (Globals.MercatorOptions.Contains("YPRESTA"))
                {
                    // The length check of 10 guarantees that `Substring(1, 8)` is in range.
                    if ((1 == 1 && (mc.Source.Length == 10 && (mc.Source.Substring(1, 8) == "PRESTA__"))))
                    {
                        return _SigEnum.YPREST;
                    }
                }

                if (1 == 1 && (mc.Source.Length >= 8))
                {
                    // Example: `Source` "XANA_ABC12" gives "ABC12". Trailing digits are stripped
                    // to "ABC", "_000" would become "0", and the result is returned only if
                    // `_SigEnum` defines that name.
                    if (mc.Source.Substring(1, 4) == "ANA_")
                    {
                        string toEval = mc.Source.Substring(5, mc.Source.Length - 5);
                        // The `toEval != ""` test stops the loop when the remainder was all
                        // digits, so `Substring` never runs on an empty string.
                        while (toEval != "" && Api.IsNumeric(toEval.Substring(toEval.Length - 1, 1))) //Les codes sigs de ce type sont numeriques
                        {
                            toEval = toEval.Substring(0, toEval.Length - 1);
                        }
                        toEval = toEval.Replace("_000", "0");
                        if (toEval != "")
                        {
                            if (Enum.IsDefined(typeof(_SigEnum), toEval))
                            {
                                return (_SigEnum)Enum.Parse(typeof(_SigEnum), toEval);
                            }
                        }
                    }
                }

                if (1 == 1 && (mc.Source.Length >= 6))
                {
                    // Same parsing for sources starting "ANA" directly. For example, "ANAXYZ7" is
                    // checked as "XYZ" after the trailing digit is removed.
                    if (mc.Source.Substring(0, 3) == "ANA")
                    {
                        string toEval = mc.Source.Substring(3, mc.Source.Length - 3);
                        while (toEval != "" && Api.IsNumeric(toEval.Substring(toEval.Length - 1, 1)))//Les codes sigs de ce type sont numeriques
                        {
                            toEval = toEval.Substring(0, toEval.Length - 1);
                        }
                        toEval = toEval.Replace("_000", "0");
                        if (toEval != "")
                        {
                            if (Enum.IsDefined(typeof(_SigEnum), toEval))
                            {
                                return (_SigEnum)Enum.Parse(typeof(_SigEnum), toEval);
                            }
                        }
                    }
                }

                // Fixed input-field names map to CLI or FOU whatever options are set.
                if ((mc.Source == "YEGLGCODE" || (mc.Source == "YEANCCODE" || mc.Source == "INPUTEANCCODE")))
                {
                    return _SigEnum.CLI;
                }
                else if ((mc.Source == "YEFNPCODE" || mc.Source == "INPUTEFNPCODE"))
                {
                    return _SigEnum.FOU;
                }
                // Stock-related names are recognised only with the SOFTWARESTOCK option. ANACODE
                // additionally requires SOFTWAREANALYSIS.
                if ((Globals.MercatorOptions.Contains("SOFTWARESTOCK")))
                {
                    if ((mc.Source == "YEPDTCODE"))
                    {
                        return _SigEnum.CLI;
                    }
                    else if ((mc.Source == "YEPDTCODFOU"))
                    {
                        return _SigEnum.FOU;
                    }
                    else if ((mc.Source == "INPUTSTOCKCODE"))
                    {
                        return _SigEnum.STOCK;
                    }
                    if ((Globals.MercatorOptions.Contains("SOFTWAREANALYSIS")))
                    {
                        if ((mc.Source == "ANACODE"))
                        {
                            return _SigEnum.DEST;
                        }
                    }
                }
            }
            return _SigEnum._none;

        }

        internal static ControlValidator CreateVatRateValidator(System.Windows.Forms.Control ctrl)
        {
            string sErrorMessage = _Divers.Iif_langue(Globals.Langue, "Pays moss incorrect", "Bad moss country", "MOSS-Land ungültig");
            return new ControlValidator(ctrl, sErrorMessage, new ValidateValueEventHandler(ValidateVatRate), (int)ErrorIconAlignment.TopRight);
        }
        /// <summary>
        /// A `MovableDoubleBox` is checked only after an edit, and the flag is then cleared, so
        /// revalidating an unchanged value passes.
        /// </summary>
        private static void ValidateVatRate(object sender, ValidateValueEventArgs e)
        {
            if (e.ControlToValidate is MovableDoubleBox)
            {
                MovableDoubleBox mc = (MovableDoubleBox)(e.ControlToValidate);
                if (mc.modifForValidator)
                {
                    e.IsValid = CheckTauxTva(mc.Value);
                    mc.modifForValidator = false;
                }
                else
                {
                    e.IsValid = true;
                }
            }
            else if (e.ControlToValidate is DoubleInputReadOnlyPro)
            {
                DoubleInputReadOnlyPro mc = (DoubleInputReadOnlyPro)e.ControlToValidate;
                if ((mc.FindForm() is RennoRio.Forms.Param.ParamVatCodesForm))
                {
                    RennoRio.Forms.Param.ParamVatCodesForm frm = (RennoRio.Forms.Param.ParamVatCodesForm)mc.FindForm();
                    // On the VAT codes form, a legislation value of 1 together with a chosen
                    // category accepts any rate without a table check.
                    if (frm.categoryComboBox != null && frm.comboLegislationSecond.SelectedValue != null)
                    {
                        if (System.Convert.ToInt16(frm.comboLegislationSecond.SelectedValue) == 1 && frm.categoryComboBox.SelectedValue != null && frm.categoryComboBox.SelectedValue.ToString() != "")
                        {
                            e.IsValid = true;
                            return;
                        }
                    }
                }
                // Outside that case, the read-only box is checked on every validation, since there
                // is no modification flag on this path.
                e.IsValid = CheckTauxTva(mc.Value);
            }
            else
            {
                e.IsValid = true;
            }
        }

        public static bool CheckTauxTva(double taux)
        {
            // Checks without a MOSS country, which on tables with TABC005 means only rows whose
            // TABC005 is null.
            return CheckTauxTva(taux, null);
        }
        /// <summary>
        /// Zero is always valid and negative rates never are. Positive rates must match a TABC002
        /// value in `Globals.VatRatesTable` through `Api.DataTableSelectDouble`, with 2 as its
        /// extra argument. For example, a rate of 21 with no country matches only rows whose
        /// TABC005 is null when that column exists.
        /// </summary>
        public static bool CheckTauxTva(double taux, string mossCtry)
        {
            bool isValid = false;
            if (taux == 0)
            {
                isValid = true;
            }
            else if (taux < 0)
            {
                isValid = false;
            }
            else
            {
                System.Data.DataRow[] dataRows;
                // A country is applied only if the table has TABC005. Otherwise it is ignored, and
                // all rows are searched.
                if (Globals.VatRatesTable.Columns.Contains("TABC005") && !string.IsNullOrEmpty(mossCtry))
                    dataRows = Api.DataTableSelectDouble(Globals.VatRatesTable, "TABC002", taux, 2, string.Format("TABC005 = {0}", Api.UnquoteSql(mossCtry)));
                else if (Globals.VatRatesTable.Columns.Contains("TABC005"))
                    dataRows = Api.DataTableSelectDouble(Globals.VatRatesTable, "TABC002", taux, 2, "TABC005 IS NULL");
                else
                    dataRows = Api.DataTableSelectDouble(Globals.VatRatesTable, "TABC002", taux, 2);
                isValid = (dataRows.Length > 0);
            }
            return isValid;
        }

        internal static ControlValidator CreateMaskedTextValidator(System.Windows.Forms.Control ctrl)
        {
            string sErrorMessage = _Divers.Iif_langue(Globals.Langue, "N° Iban incorrect", "Bad Iban code", "Bankverbindungsnummer ungültig");
            return new ControlValidator(ctrl, sErrorMessage, new ValidateValueEventHandler(ValidateMaskedText), (int)ErrorIconAlignment.TopRight);
        }
        private static void ValidateMaskedText(object sender, ValidateValueEventArgs e)
        {
            if (e.ControlToValidate is MaskedTextBoxAdv)
            {
                MaskedTextBoxAdv mc = (MaskedTextBoxAdv)(e.ControlToValidate);
                // A blank field or a single "0" is accepted as no value. Any other text goes to
                // `IsValidCode` untrimmed.
                if (mc.Text.Trim() == "0" || mc.Text.Trim() == "")
                {
                    e.IsValid = true;
                }
                else
                {
                    e.IsValid = IsValidCode(mc.Text);
                }
            }
            else
            {
                // Controls other than `MaskedTextBoxAdv` always pass.
                e.IsValid = true;
            }
        }
    }
}
