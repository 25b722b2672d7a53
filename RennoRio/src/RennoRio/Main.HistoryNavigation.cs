/*
 * Connects calls coming through IMainRennoRio to the history windows: each opener builds SQL from
 * pooled string fragments and caller-supplied clauses, loads a DataTable, and shows the matching
 * HistForm-family window only when the table is not null. Navigation and refresh members search
 * Application.OpenForms for an open IUniqueGridContent with a given UniqueId, or look at the
 * topmost HistForm, and act on the first match only. The booking searches show a criteria dialog
 * and then a results grid, returning the selection summary, or "" when cancelled, empty or failed.
 * State is read from Globals and the open-forms list.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;

using MercatorApi;
using MercatorController;


using Dialogs2;
using RennoRio.GridPro;
using RennoRio.Forms.Action;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Hist.HistDialogs;
using RennoRio.Forms.Param;
using RennoRio.Forms.Sig;

using RennoRio.Sig;
using _SigEnum = RennoRio.Sig._SigEnum;

namespace RennoRio {
    /// <summary>
    /// Classe RennoRio.Main qui est équivalent a la classe Main de torlevik5 
    /// pour les méthodes appellées par MercatorController
    /// </summary>
    public partial class Main : IMainRennoRio, IDisposable {

        #region RennoRio.Main calljs

        // Cette méthode s'occupe de gerer la liaison entre torlevik et rennoRio pour l'ouverture des formulaires hist
        public void ShowHistActions(string reqSqlandDialog, string sModule) {
            // Enum.Parse is case sensitive and throws ArgumentException when sModule names no
            // _SigEnum member.
            _SigEnum module = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            string nameSpace = StringPool.GetString(762927);
            Object selectionDialog = null;
            // The selection dialog is built by reflection from a namespace plus a type suffix; the
            // same object is handed to the loader and to the form.
            selectionDialog = _Divers.InstanciateObjectWithReflection(nameSpace, nameSpace + StringPool.GetString(762832));

            // reqSqlandDialog packs several parts, each read with Api.StrExtract between a start
            // marker and an end marker.
            string whereClause = Api.StrExtract(reqSqlandDialog, StringPool.GetString(762950), StringPool.GetString(762967));
            string whereClauseDialog = Api.StrExtract(reqSqlandDialog, StringPool.GetString(762986), StringPool.GetString(763003));
            // An empty extract may mean the marker is present with nothing after it, or absent;
            // only the absent case turns into null, so a present-but-empty dialog clause stays "".
            if (whereClauseDialog == "") {
                if (!reqSqlandDialog.Contains(StringPool.GetString(762986))) whereClauseDialog = null;
            }
            // The order-by part is taken only when both of its markers are present, with trailing
            // spaces trimmed; otherwise the form gets null.
            string orderByClause = reqSqlandDialog.Contains(StringPool.GetString(28124)) && reqSqlandDialog.Contains(StringPool.GetString(28133)) ? Api.StrExtract(reqSqlandDialog, StringPool.GetString(28124), StringPool.GetString(28133)).TrimEnd() : null;
            // whereClause goes by ref, so the value later handed to the form is whatever
            // LoadActionsTable left in it; a null table means no window is opened.
            DataTable histActionsDataTable = HistActionsForm.LoadActionsTable(ref whereClause, selectionDialog);
            if (histActionsDataTable != null) {
                HistActionsForm hist = new HistActionsForm(histActionsDataTable, module, whereClauseDialog, selectionDialog, whereClause, null, orderByClause);
                hist.Show(Globals.ScreenWindow);
            }
        }

        /// <summary>
        /// Typed overload: the query is assembled here from fragments instead of being unpacked
        /// from one marked-up string.
        /// </summary>
        public void ShowHistActions(string whereClause, _SigEnum module, SigForm sigForm, string id_to_be_selected) {
            string nameSpace = StringPool.GetString(762927);
            Object selectionDialog = null;
            selectionDialog = _Divers.InstanciateObjectWithReflection(nameSpace, nameSpace + StringPool.GetString(762832));
            string reqSql = StringPool.GetString(763022);
            // STOCK is the only module given its own middle fragment; every other module shares
            // the second one.
            if (module == _SigEnum.STOCK) { reqSql += StringPool.GetString(763200); } else { reqSql += StringPool.GetString(763251); }
            reqSql += StringPool.GetString(763296);
            // Placeholders: {0} lower-case language, {1} module name, {2} its first letter, so
            // STOCK gives "STOCK" and "S". whereClause is appended after Format, so braces inside
            // it are never read as format items.
            reqSql = string.Format(reqSql, Globals.Langue.ToString().ToLower(), module, ((_SigEnum)module).ToString().Substring(0, 1)) + StringPool.GetString(763716) + whereClause;
            // reqSql is passed by ref and may be rewritten before the form receives it.
            DataTable histActionsDataTable = HistActionsForm.LoadActionsTable(ref reqSql, selectionDialog);
            if (histActionsDataTable != null) {
                // id_to_be_selected takes the last argument, the slot the other overload fills
                // with the order-by clause, and sigForm is passed on to the form.
                HistActionsForm hist = new HistActionsForm(histActionsDataTable, module, null, selectionDialog, reqSql, sigForm, id_to_be_selected);
                hist.Show(Globals.ScreenWindow);
            }
        }

        /// <summary>
        /// Both dialogs open with zero amounts, empty currency and sign and a false flag; the
        /// results window is modeless and owned by Globals.iw.
        /// </summary>
        public void ShowHistSearchBookings() {
            using (HistAskSearchBooking ask = new HistAskSearchBooking(0.0, 0.0, "", "", false)) {
                // The outcome is read from ask.DialogResult once the modal dialog closes.
                DialogResult resDlg = ask.ShowDialog(Globals.iw);
                if (ask.DialogResult == DialogResult.OK) {
                    // The query is the dialog's whereClause, run on Globals.RepData; a null
                    // DataSet ends the call silently.
                    DataSet dataSet = Api.Zselect(Globals.RepData, ask.whereClause);
                    if (dataSet != null) {
                        // With zero rows a localized message chosen by index is shown and nothing
                        // opens.
                        if (dataSet.Tables[0].Rows.Count == 0) {
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                            return;
                        }
                        // Api.TrimEndDataTable is applied to the table before it is displayed.
                        Api.TrimEndDataTable(dataSet.Tables[0]);
                        // hasConfirmedSelection is copied from the dialog's replaceMarkers; this
                        // form is not in the using block and stays open after ask is disposed.
                        HistSearchBooking hist = new HistSearchBooking(dataSet.Tables[0], ask.whereClause, false) {
                            hasConfirmedSelection = ask.replaceMarkers
                        };
                        hist.Show(Globals.iw);
                    }
                }
            }
        }

        /// <summary>
        /// Same chain as ShowHistSearchBookings but both steps are modal: the amounts, currency and
        /// sign prefill the criteria dialog, and the results form's selectionSummary is returned on
        /// OK.
        /// </summary>
        public string SearchBookingsFromBooking(double montant1, double montant2, string devise, string signe) {
            using (HistAskSearchBooking ask = new HistAskSearchBooking(montant1, montant2, devise, signe, true)) {
                DialogResult resDlg = ask.ShowDialog(Globals.iw);
                if (ask.DialogResult == DialogResult.OK) {
                    DataSet dataSet = Api.Zselect(Globals.RepData, ask.whereClause);
                    if (dataSet != null) {
                        if (dataSet.Tables[0].Rows.Count == 0) {
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                            return "";
                        }
                        Api.TrimEndDataTable(dataSet.Tables[0]);
                        // The using block disposes the results form even on the early return
                        // inside it.
                        using (HistSearchBooking hist = new HistSearchBooking(dataSet.Tables[0], ask.whereClause, true)) {
                            hist.hasConfirmedSelection = ask.replaceMarkers;
                            DialogResult resDlg2 = hist.ShowDialog(Globals.iw);
                            if (hist.DialogResult == DialogResult.OK) {
                                return hist.selectionSummary;
                            }
                        }
                    }
                }
            }
            // Reached on cancel of either dialog or a null DataSet.
            return "";
        }

        /// <summary>
        /// Skips the criteria dialog: the caller supplies the complete query and the flag that
        /// becomes hasConfirmedSelection.
        /// </summary>
        public string SearchBookingsFromRechercheRapide(string reqSql, bool lignes_c_conversion_exists) {
            // A null DataSet and an empty first table both return "", the second also showing the
            // no-row message.
            DataSet dataSet = Api.Zselect(Globals.RepData, reqSql);
            if (dataSet == null) return "";
            if (dataSet.Tables[0].Rows.Count == 0) {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return "";
            }
            Api.TrimEndDataTable(dataSet.Tables[0]);
            using (HistSearchBooking hist = new HistSearchBooking(dataSet.Tables[0], reqSql, true)) {
                hist.hasConfirmedSelection = lignes_c_conversion_exists;
                DialogResult resDlg = hist.ShowDialog(Globals.iw);
                if (hist.DialogResult == DialogResult.OK) {
                    return hist.selectionSummary;
                }
            }
            return "";
        }

        /// <summary>
        /// sdir must name a NextPrevDir member or Enum.Parse throws.
        /// </summary>
        public string HistNexPrev(string uniqueId, string sdir, string keyFields) {
            NextPrevDir dir = (NextPrevDir)Enum.Parse(typeof(NextPrevDir), sdir);
            return FindNextPrevInOpenForm(uniqueId, dir, keyFields);
        }
        /// <summary>
        /// retourne la possibilité ou pas de passer au record suivant ou précedent selon le param dir	
        /// </summary>
        /// <param name="uniqueId"> generalement un numdoc</param>
        /// <param name="dir"> NEXT/PREV</param>
        /// <param name="keyFields">séparées par des | pour isoler des enregistrements de type numeric ou string</param>
        internal string FindNextPrevInOpenForm(string uniqueId, NextPrevDir dir, string keyFields) {
            bool unusedBool;
            // The other-form flag is discarded for callers that only need the result string.
            return FindNextPrevInOpenForm(uniqueId, dir, keyFields, out unusedBool);
        }
        /// <summary>
        /// retourne la possibilité ou pas de passer au record suivant ou précedent selon le param dir	
        /// </summary>
        /// <param name="uniqueId"> generalement un numdoc</param>
        /// <param name="dir"> NEXT/PREV</param>
        /// <param name="keyFields">séparées par des | pour isoler des enregistrements de type numeric ou string</param>
        internal string FindNextPrevInOpenForm(string uniqueId, NextPrevDir dir, string keyFields, out bool isOtherFormPotentialNextPrevForFormId) {
            // Set before the loop so it is false whenever no form matches.
            isOtherFormPotentialNextPrevForFormId = false;
            // Only the first open form in Application.OpenForms whose UniqueId equals uniqueId is
            // used; with none, "" is returned.
            foreach (Form frm in Application.OpenForms) {
                if (frm is IUniqueGridContent) {
                    IUniqueGridContent histForm = (IUniqueGridContent)frm;
                    if (histForm.UniqueId == uniqueId) {
                        // True only when the matching form is a
                        // GescomAutomaticProceduresSelectDocs.
                        isOtherFormPotentialNextPrevForFormId = (histForm is GescomAutomaticProceduresSelectDocs);
                        // keyFields must not be null once a form matches; "123|ABC" splits into
                        // two keys, and "" gives one empty key.
                        string[] keys = keyFields.Split('|');
                        return histForm.NextPrev(dir, keys);
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Only the first matching form is refreshed; an unknown id does nothing.
        /// </summary>
        public void HistRefresh(string uniqueId) {
            foreach (Form frm in Application.OpenForms) {
                if (frm is IUniqueGridContent) {
                    IUniqueGridContent histForm = (IUniqueGridContent)frm;
                    if (histForm.UniqueId == uniqueId) {
                        histForm.RefreshContent();
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Unlike HistRefresh this looks at HistForm only, matched on formType rather than
        /// UniqueId, and refreshes just the first one found.
        /// </summary>
        public void HistRefreshByType(string typeVAPC) {
            HistFormTypes type_vapc = (HistFormTypes)Enum.Parse(typeof(HistFormTypes), typeVAPC);
            foreach (Form frm in Application.OpenForms) {
                if (frm is HistForm) {
                    HistForm histForm = (HistForm)frm;
                    if (histForm.formType == type_vapc) {
                        histForm.RefreshContent();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the top form is a HistForm, the tunnel exists and EnsureCursor
        /// succeeds.
        /// </summary>
        public bool HistToCursor() {
            bool ret = false;
            Form frm = _Divers.GetTopForm();
            if (frm != null && Globals.TunnelInstance != null) {
                HistForm histForm = frm as HistForm;
                if (histForm != null) {
                    if (histForm.EnsureCursor()) {
                        string commandTemplate = "";
                        commandTemplate += StringPool.GetString(763731);
                        commandTemplate += StringPool.GetString(763766);
                        commandTemplate += StringPool.GetString(763805);
                        commandTemplate += StringPool.GetString(763822);
                        HistFormTypes formtype = histForm.formType;
                        // The command template is four fragments; {0} becomes a prefix, the
                        // lower-case form type and a suffix, {1} the form's cursor name.
                        Globals.TunnelInstance.DoCmd(string.Format(commandTemplate, StringPool.GetString(735030) + formtype.ToString().ToLower() + StringPool.GetString(763917), histForm.cursorName));
                        ret = true; // Pour avertir le cross-appli que ca a marché
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the top HistForm's columnVariant once its cursor is ensured; 0 covers both no
        /// form and no cursor.
        /// </summary>
        public int HistTypeDoc() {
            Form frm = _Divers.GetTopForm();
            if (frm != null) {
                HistForm histForm = frm as HistForm;
                if (histForm != null) {
                    if (histForm.EnsureCursor()) {
                        return histForm.columnVariant;
                    }
                }
            }
            return 0;
        }

        public void HistDicoC(string reqSql) {
            // Both the namespace and the type name come from fixed pool entries, unlike the
            // openers above.
            Object objSelDialog = _Divers.InstanciateObjectWithReflection(StringPool.GetString(762815), StringPool.GetString(763926));
            // reqSql is passed by ref, so the form receives the loader's possibly changed query.
            DataTable r = HistForm.LoadData(HistFormTypes.C, ref reqSql, objSelDialog);
            if (r != null) {
                HistForm hist = new HistForm(r, HistFormTypes.C, null, objSelDialog, reqSql);
                hist.Show(Globals.ScreenWindow);
            }
        }

        #endregion

        #region RennoRio.Main callvba
        // Interface MercatorController.IMainRennoRio

        public void ShowHistAfterAutomaticProcedure(string type_VAP, string whereClause, string journal) {
            // Printing is turned off only when the looked-up value is exactly 1; 0 or any other
            // value gives performPrint true.
            ShowHistAfterAutomaticProcedure(type_VAP, whereClause, !(xFunctions.xLookUpInt("register",
                "u0_delay_2", journal, "action_ref_print_dest_header") == 1), journal);
        }

        public void ShowHistAfterAutomaticProcedure(string type_VAP, string whereClause, bool performPrint, string journal) {
            // This value is refused with NotSupportedException; it is the one CloseAllForms maps
            // to BookingForm.
            if (type_VAP == StringPool.GetString(29574)) throw new NotSupportedException(StringPool.GetString(763965));
            // One type maps to a fixed recordset name; every other type uses its own lower-case
            // text.
            string recordset2 = type_VAP == StringPool.GetString(23982) ? StringPool.GetString(764030) : type_VAP.ToLower();
            string detailsOrNoDetails;
            // && binds before ||, so the second branch is taken whenever the compta flag is set,
            // even if its parameter is missing or empty.
            if (Globals.Params.ContainsKey(StringPool.GetString(764033)) && Globals.Params[StringPool.GetString(764033)] != ""
                && (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MCD)) {
                detailsOrNoDetails = StringPool.GetString(764054);
            } else if (Globals.Params.ContainsKey(StringPool.GetString(731795)) && Globals.Params[StringPool.GetString(731795)] != "" || Globals.MercatorComptaAvailable) {
                detailsOrNoDetails = StringPool.GetString(764091);
            } else {
                detailsOrNoDetails = StringPool.GetString(4747);
            }
            // Braces in whereClause are doubled because it becomes part of the format string;
            // "{a}" turns into "{{a}}" and Format restores "{a}" instead of throwing
            // FormatException.
            string requeteDeReference = StringPool.GetString(764122) + detailsOrNoDetails + StringPool.GetString(764566) + whereClause.Replace("{", "{{").Replace("}", "}}") + StringPool.GetString(764998);
            // Five arguments: the recordset name, its upper-case form, then three values that each
            // switch on whether type_VAP equals one given value.
            string stringSql = string.Format(requeteDeReference, recordset2, recordset2.ToUpper(), type_VAP == StringPool.GetString(113909) ? StringPool.GetString(26582) : StringPool.GetString(26589), type_VAP == StringPool.GetString(113909) ? StringPool.GetString(171931) : StringPool.GetString(171924), type_VAP == StringPool.GetString(113909) ? StringPool.GetString(266700) : StringPool.GetString(266697));
            if (!string.IsNullOrEmpty(journal)) {
                // journal is padded to at least five characters ("AB" becomes "AB   ", longer
                // values are kept whole) before Api.UnquoteSql, and the language follows.
                stringSql += StringPool.GetString(1835) + string.Format(StringPool.GetString(765029), Api.UnquoteSql(journal.PadRight(5)), Globals.Langue);
            }
            // The fourth argument is always true here and the last is null.
            ShowHistCore(type_VAP, stringSql, performPrint, true, null);
        }

        public void ShowHistByJournal(string type_vapc, string journal) {
            ShowHistByJournal(type_vapc, journal, null);
        }

        public void ShowHistByJournal(string type_vapc, string journal, string complSql) {
            // If the parameter exists but does not parse, TryParse sets dt to DateTime.MinValue,
            // not to the 1900 default.
            DateTime dt = new DateTime(1900, 1, 1);
            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(586532)))
                DateTime.TryParse(Globals.ParamsMap[StringPool.GetString(586532)], out dt);

            string stringSql = null;

            // complSql is not brace-escaped in this branch because it is a Format argument, not
            // part of the format string.
            if (type_vapc == StringPool.GetString(29574)) {
                stringSql = StringPool.GetString(765134) +
                    string.Format(StringPool.GetString(765916), Api.UnquoteSql(journal), Api.DateTimeSqlString(dt), !string.IsNullOrEmpty(complSql) ? StringPool.GetString(256766) + complSql + StringPool.GetString(16911) : "") + StringPool.GetString(766033);
            } else if (type_vapc == StringPool.GetString(113909) || type_vapc == StringPool.GetString(12802) || type_vapc == StringPool.GetString(23982)) {
                string recordset2 = type_vapc == StringPool.GetString(23982) ? StringPool.GetString(764030) : type_vapc.ToLower();
                string detailsOrNoDetails;
                if (Globals.Params.ContainsKey(StringPool.GetString(764033)) && Globals.Params[StringPool.GetString(764033)] != ""
                    && (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MCD)) {
                    detailsOrNoDetails = StringPool.GetString(764054);
                } else if (Globals.Params.ContainsKey(StringPool.GetString(731795)) && Globals.Params[StringPool.GetString(731795)] != "" || Globals.MercatorComptaAvailable) {
                    detailsOrNoDetails = StringPool.GetString(764091);
                } else {
                    detailsOrNoDetails = StringPool.GetString(4747);
                }
                // originFields is spliced into queryBase, which is formatted again, so complSql
                // braces are doubled here to survive that second pass.
                string originFields = string.Format(StringPool.GetString(766122), Api.UnquoteSql(journal), Api.DateTimeSqlString(dt), !string.IsNullOrEmpty(complSql) ? StringPool.GetString(256766) + complSql.Replace("{", "{{").Replace("}", "}}") + StringPool.GetString(16911) : "", recordset2);
                string queryBase = StringPool.GetString(764122) + detailsOrNoDetails + StringPool.GetString(766233) + originFields + StringPool.GetString(766665);
                // {1} and {2} receive the same choice; {3} gets a different pair.
                stringSql = string.Format(queryBase, recordset2, type_vapc == StringPool.GetString(113909) ? StringPool.GetString(171931) : StringPool.GetString(171924), type_vapc == StringPool.GetString(113909) ? StringPool.GetString(171931) : StringPool.GetString(171924), type_vapc == StringPool.GetString(113909) ? StringPool.GetString(266700) : StringPool.GetString(266697));
            }
            // journal must be non-null here, since PadRight is called on it with no guard, unlike
            // in ShowHistAfterAutomaticProcedure.
            if (stringSql != null) {
                stringSql += StringPool.GetString(1835) + string.Format(StringPool.GetString(765029), Api.UnquoteSql(journal.PadRight(5)), Globals.Langue);
                // Goes through Globals.MainInstance rather than this instance, with the last flag
                // false.
                Globals.MainInstance.ShowHistWithReqSql(type_vapc, stringSql, false);
            }
        }

        public int CurrentSpId {
            // Exposes the global value as is; nothing here sets it.
            get { return Globals.SpIdValue; }
        }

        public void IsDotNetForm() {
            foreach (Form f in Application.OpenForms) {
                if (f is ParamIsSelnoraForm) {
                    // The first open ParamIsSelnoraForm is only brought to front, through the
                    // interop tools when they exist. A new instance is created only when none is
                    // open.
                    if (ComInteropSharedThead.Tools.Instance != null) {
                        ComInteropSharedThead.Tools.Instance.ActivateForm(f);
                    } else {
                        f.Activate();
                    }
                    return;
                }
            }
            // sinon :
            ParamIsSelnoraForm frm = new ParamIsSelnoraForm(true);
            // A new instance is shown with no owner window.
            frm.Show();
        }

        /// <summary>
        /// Returns the result of closing all forms of the chosen type; BillingForm is the only case
        /// that also passes the type text on.
        /// </summary>
        public bool CloseAllForms(string type_va) {
            Type t;
            string hfType = null;
            if (type_va == StringPool.GetString(29574)) {
                t = typeof(BookingForm);
            } else if (type_va == StringPool.GetString(113909) || type_va == StringPool.GetString(12802)) {
                t = typeof(BillingForm);
                hfType = type_va;
            } else {
                // Every type_va that matches neither test targets ActionForm.
                t = typeof(ActionForm); // default
            }
            // When the flag is set the call goes through Invoke on the thread main form, so forms
            // are closed on the thread that owns it; Invoke waits and returns the delegate's
            // result, converted to bool.
            if (Globals.HostedInVfpFlag) {
                object result = RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(new Main.CloseAllFormsDelegate(_Divers.CloseAllFormsByType), t, hfType);
                return Convert.ToBoolean(result);
            }
            return _Divers.CloseAllFormsByType(t, hfType);
        }
        #endregion

    }
}
