/*
 * Generates countermark documents from the sales documents of an origin sequence. It gets its
 * parameters from the caller or from a dialog, then selects candidate documents with a query built
 * from pooled text, the caller's where clause and the connection's TempIdent. It checks their VAT
 * rows and takes a session lock on the origin sequence. In interactive mode it lets the user
 * confirm the selection and can stop on rows found by a second query. It then reads the selected
 * footers and calls SaveCountermarks once per opened engine, and that call accumulates the count
 * and the id range by ref.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.ICustomizers;
using RennoRio.Sig;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Returns the count accumulated by SaveCountermarks, or 0 when a guard, a cancelled
        /// dialog, a failed query, an empty selection or a refused lock stops it early. With
        /// ignoreUiAndReturnResult set, askRet is required and the messages and dialogs guarded by
        /// that flag are skipped.
        /// </summary>
        internal static int GenerateCountermarks(GescomDialogs.GescomAskCountermarksGeneration.GescomAskCountermarksGenerationRet askRet, bool ignoreUiAndReturnResult)
        {
            // si pas module VENTES ou AVOIRS: RIEN
            if (Globals.NomSiteValue == StringTable.StringPool.GetString(23992) || (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(23985))) || (Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD))
                return 0;

            // This check comes before any dialog, so a silent caller without parameters fails at
            // once instead of being shown a window.
            if (ignoreUiAndReturnResult && askRet == null)
                throw new ApplicationException(StringTable.StringPool.GetString(590545));

            // The filter is rewritten only for caller-supplied parameters, because this runs
            // before the dialog; a dialog-built askRet keeps its filter as returned.
            if (askRet != null)
                askRet.whereFilter = string.Format(StringTable.StringPool.GetString(590638), Api.UnquoteSql(askRet.SequencOrig[StringTable.StringPool.GetString(23601)].ToString()), askRet.whereFilter);

            // Open billing forms must close first; if any refuses, nothing is generated.
            if (!_Divers.CloseAllFormsByType(typeof(RennoRio.Forms.Billing.BillingForm), StringTable.StringPool.GetString(113909)))
                return 0;

            if (askRet == null)
            {
                // Only the sale variant of the dialog is used here.
                using (GescomDialogs.GescomAskCountermarksGeneration frm = new GescomDialogs.GescomAskCountermarksGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale))
                {
                    DialogResult dlgRet = frm.ShowDialog(Globals.ScreenWindow);
                    if (frm.DialogResult != DialogResult.OK)
                        return 0;

                    askRet = frm.GenerationResult;
                }
            }

            int iRet = 0;
            long idMin = long.MaxValue; // on donne l'id min du premier doc créé, et le max du dernier doc créé
            // Starting at the extremes lets the first real id narrow the range; both values go by
            // ref to SaveCountermarks and later build the history filter.
            long idMax = long.MinValue;

            MercatorSqlConnection cnx = new MercatorSqlConnection(Globals.RepDataValue, true);

            try
            {
                // An early return here still reaches the finally block, which disposes the
                // connection.
                if (cnx.Connection == null)
                    return 0;
                // TempIdent must be set before any query text is built, since it is substituted
                // into the selection, the warning query and the footer query.
                cnx.TempIdent = Api.Ident();

                string querySel = StringTable.StringPool.GetString(590747) + askRet.WhereClause + StringTable.StringPool.GetString(591229);
                // The optional fragment depends on the same footer-field test that is later passed
                // to ValidateVatRows.
                querySel = querySel + StringTable.StringPool.GetString(591304) + (Globals.EngineBillingV.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(239974)) ? StringTable.StringPool.GetString(592050) : "") + StringTable.StringPool.GetString(592097);

                querySel = querySel.Replace(StringTable.StringPool.GetString(592519), StringTable.StringPool.GetString(592544) + cnx.TempIdent).Replace(StringTable.StringPool.GetString(592571), StringTable.StringPool.GetString(592598) + cnx.TempIdent);
                querySel += StringTable.StringPool.GetString(592627);

                // The customizer sees the query only after every substitution, so it can rewrite
                // the complete text.
                if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
                {
                    ICustomizers.IStringUpdater customizer = (ICustomizers.IStringUpdater)Globals.MainInstance.Customizer;
                        querySel = customizer.StringUpdate(querySel);
                }

                using (SqlCommand cmd = new SqlCommand(querySel, cnx.Connection))
                {
                    // A null DataSet means the query failed.
                    DataSet ds = Api.Zselect(Globals.RepDataValue, cmd);
                    if (ds == null)
                        return 0;

                    // An empty selection ends the run; the message appears only in interactive
                    // mode.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        if (!ignoreUiAndReturnResult)
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));

                        return 0;
                    }

                    // Trailing spaces are trimmed before the rows are validated and shown.
                    Api.TrimEndDataTable(ds.Tables[0]);

                    if (!ValidateVatRows(Globals.EngineBillingV.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(239974)), ds.Tables[0], RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale, ignoreUiAndReturnResult))
                        return 0;

                    // The lock key is formatted from the origin sequence; if it cannot be taken,
                    // the run stops with 0.
                    if (!AcquireSessionLock(cnx, string.Format(StringTable.StringPool.GetString(592722), askRet.SequencOrig[StringTable.StringPool.GetString(23601)])))
                        return 0;

                    #region paramétrage de la procédure

                    // In silent mode this whole block is skipped, so every selected row proceeds
                    // without confirmation or warning.
                    if (!ignoreUiAndReturnResult)
                    {
                        string title = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(592753), StringTable.StringPool.GetString(592800), StringTable.StringPool.GetString(592843)) + StringTable.StringPool.GetString(5243) + askRet.SequencOrig[StringTable.StringPool.GetString(23601)].ToString();

                        // The dialog receives the selection, the command and TempIdent; the same
                        // command object is reused for the footer query afterwards.
                        using (GescomAutomaticProceduresSelectDocs frm = new GescomAutomaticProceduresSelectDocs(GescomDialogs.AutomaticProceduresEnum.CountermarksGen, RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale, title, ds.Tables[0], cmd, cnx.TempIdent, false))
                        {
                            frm.ShowDialog(Globals.ScreenWindow);
                            if (frm.DialogResult != DialogResult.OK)
                                return 0;
                        }

                        // The last replacement injects TempIdent, as in the main selection.
                        string querySig = StringTable.StringPool.GetString(592892).Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 7), StringTable.StringPool.GetString(5503)).Replace(StringTable.StringPool.GetString(592519), StringTable.StringPool.GetString(592544) + cnx.TempIdent);

                        if (Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(131735)))
                            querySig += StringTable.StringPool.GetString(594560);

                        // Whether the supplier record has this field switches both the warning
                        // query variant and the message shown.
                        SigBase sigFou = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
                        if (sigFou.FieldList.ContainsKey(StringTable.StringPool.GetString(135959)))
                            querySig = querySig.Replace(StringTable.StringPool.GetString(594619), StringTable.StringPool.GetString(594678)).Replace(StringTable.StringPool.GetString(594822), StringTable.StringPool.GetString(594881));

                        DataSet dsSig = Api.Zselect(cnx, querySig);
                        if (dsSig == null)
                            return 0;

                        // When the warning query returns rows, the user chooses: OK continues,
                        // while cancel lists the rows and aborts with 0.
                        if (dsSig.Tables[0].Rows.Count > 0)
                        {
                            string msg;
                            if (sigFou.FieldList.ContainsKey(StringTable.StringPool.GetString(135959)))
                            {
                                msg = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(595826), StringTable.StringPool.GetString(596140), StringTable.StringPool.GetString(596494));
                            }
                            else
                            {
                                msg = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(594982), StringTable.StringPool.GetString(595230), StringTable.StringPool.GetString(595516));
                            }

                            if (!Dialogs.AnswerOkCancel(msg))
                            {
                                StringBuilder sb = new StringBuilder();
                                foreach (DataRow dr in dsSig.Tables[0].Rows)
                                {
                                    // The separator is prepended only once the builder holds text,
                                    // so two rows give the first entry alone, then separator plus
                                    // second entry.
                                    sb.AppendFormat(((sb.Length > 0 ? StringTable.StringPool.GetString(578408) : "") + StringTable.StringPool.GetString(578417)), Api.UnquoteSql(dr[StringTable.StringPool.GetString(4670)].ToString().TrimEnd()));
                                }

                                Globals.MainInstance.ShowSig(StringTable.StringPool.GetString(138199), string.Concat(StringTable.StringPool.GetString(596882), sb, StringTable.StringPool.GetString(596907)));
                                return 0;
                            }
                        }
                    }

                    // Parameters are cleared so the new text runs without those left by the
                    // earlier command.
                    cmd.CommandText = string.Format(StringTable.StringPool.GetString(596934), cnx.TempIdent);
                    cmd.Parameters.Clear();
                    DataSet dsPieds = Api.Zselect(cnx.Connection, cmd);
                    if (dsPieds == null)
                        return 0;

                    Api.TrimEndDataTable(dsPieds.Tables[0]);

                    #endregion

                    #region création des factures

                    // The progress bar is sized to the number of footers read.
                    Progress.ProgressCreate(dsPieds.Tables[0].Rows.Count);

                    foreach (DataRow dr in dsPieds.Tables[0].Rows)
                    {
                        Progress.ProgressIncrement(1);

                        // The wait text shows the sequence and the number of the document being
                        // processed.
                        string stOrder = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(597074), StringTable.StringPool.GetString(597097), StringTable.StringPool.GetString(597116)) + StringTable.StringPool.GetString(5243) + dr[StringTable.StringPool.GetString(23601)].ToString() + StringTable.StringPool.GetString(5243) + dr[StringTable.StringPool.GetString(26560)].ToString() + StringTable.StringPool.GetString(4518);
                        RennoRio.Wait.WaitStatic.WaitWindow(stOrder);

                        using (RennoRio.Engine.Gescom.BillingEngine eng = RennoRio.Engine.Gescom.BillingEngine.OpenEngine(RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale, Convert.ToInt32(dr[StringTable.StringPool.GetString(9782)]), dr[StringTable.StringPool.GetString(4610)].ToString(), dr[StringTable.StringPool.GetString(23601)].ToString(), Convert.ToInt64(dr[StringTable.StringPool.GetString(26560)]), true, RennoRio.Engine.Gescom.BillingEngine.ContextEnum.GenerateCountermarks))
                        {
                            if (eng.WorkingData == null)
                            {
                                if (!ignoreUiAndReturnResult)
                                    Dialogs.Stop(eng.lastError); // pas de break => le message sera affiché 1 fois par doc
                                continue;
                            }

                            // A zero minimum disables the threshold; otherwise a document whose
                            // footer amount is below it is skipped, e.g. a minimum of 100 skips an
                            // amount of 80.
                            if (askRet.Minimum != 0)
                            {
                                if (Convert.ToDouble(eng.PIEDS[StringTable.StringPool.GetString(113933)]) < askRet.Minimum)
                                    continue;
                            }

                            // A fresh copy of the destination sequence is taken on each pass,
                            // because it is passed by ref.
                            string inAndIn = askRet.SequencDest[StringTable.StringPool.GetString(23601)].ToString();

                            // The counters are passed by ref, so they accumulate across all
                            // footers.
                            eng.SaveCountermarks(cnx, ref inAndIn, ref idMin, ref idMax, ref iRet, true);
                        }
                    }

                    Progress.ProgressDestroy();
                    RennoRio.Wait.WaitStatic.WaitClear();
                    #endregion
                }
            }
            finally
            {
                // Disposal here covers every return inside the try block as well as normal
                // completion.
                if (cnx != null)
                    cnx.Dispose();
            }

            // Silent callers get the count without any message or view.
            if (ignoreUiAndReturnResult)
            {
                return iRet;
            }
            else
            {
                // Only a count above 1 takes the plural message; 0 and 1 both use the singular
                // one.
                if (iRet > 1)
                    Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(129872), StringTable.StringPool.GetString(129977), StringTable.StringPool.GetString(130102)), iRet));
                else
                    Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(130215), StringTable.StringPool.GetString(130316), StringTable.StringPool.GetString(130433)), iRet));

                // Forms are refreshed and the history is opened only when at least one document
                // was counted.
                if (iRet >= 1)
                {
                    SigBase sigFou = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);

                    Forms.Billing.BillingForm.RefreshOpenForms(Engine.Gescom.Billing.TypeVAPEnum.Purchase);
                    // The history filter combines the destination sequence with the lowest and
                    // highest ids gathered during the loop.
                    string filter = string.Format(StringTable.StringPool.GetString(130540), Api.UnquoteSql(askRet.SequencDest[StringTable.StringPool.GetString(23601)].ToString()), idMin, idMax);
                    // The flag is true when the destination sequence field is not 1 or the
                    // supplier record has the tested field.
                    Globals.MainInstance.ShowHistAfterAutomaticProcedure(StringTable.StringPool.GetString(12802), filter,
                        Convert.ToInt32(askRet.SequencDest[StringTable.StringPool.GetString(114931)]) != 1 || sigFou.FieldList.ContainsKey(StringTable.StringPool.GetString(597141)), askRet.SequencDest[StringTable.StringPool.GetString(23601)].ToString());
                }
                return iRet;
            }
        }
    }
}
