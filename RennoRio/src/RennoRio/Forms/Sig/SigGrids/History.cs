/*
 * A read-only history grid for the record open in its SigForm. FillWithData picks a SQL query by
 * the Sig module and the forSav flag, and builds it from pooled string fragments, HistoryLeftPanel
 * filter clauses, the current user's field and an optional customizer. It runs the query with a
 * row limit, adds derived columns, binds the table and rebuilds the columns. The first fill,
 * detected by a null DataSource, also wires the event handlers and the context-menu items. The
 * three display-mode items choose which table columns feed pu, valo and code, and a click on the
 * button column opens the matching document.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Dialogs2;
using MercatorApi;
using RennoRio.GridPro;
using RennoRio.Sig;
using RennoRio;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// Hidden from the designer toolbox. Besides the MovableGrid behaviour, the class serves
    /// IRefreshContent through RefreshContent and INextPrevProvider through NextPrev. Nothing is
    /// persisted: IsModified is always false and Write does no work.
    /// </summary>
    [ToolboxItem(false)]
    public  class History : RennoRio.MovableControls.MovableGrid, RennoRio.GridPro.IRefreshContent, INextPrevProvider
    {
        /// <summary>
        /// Static, so every History instance shares it. The first TACT fill loads it, and it is not
        /// reloaded while the process runs. The TACT branch reads its boolean columns to decide
        /// which sub-queries and per-index fragments to include.
        /// </summary>
        static DataRow _mercatorOptionsGetAllRow;

        /// <summary>
        /// Set only by the constructor. It selects the SAV query variants for CLI and FOU,
        /// suppresses the print-icon and lignimpr columns, and adds suffixes to the module tag and
        /// the grid preference name.
        /// </summary>
        internal bool isForSav;
        public History(bool forSav)
        {            
            isForSav=forSav;
        }

        /// <summary>
        /// Created lazily by menuCourbe_Click. While it exists and is visible, its
        /// BuildFilterClause output is appended to the CLI and FOU queries. Its checkBoxOri is read
        /// whenever it exists, even when hidden, and adds the rewritten second query.
        /// </summary>
        HistoryLeftPanel _hlp;

        /// <summary>
        /// The three display-mode items, which stay mutually exclusive. They are null until the
        /// first fill creates them, so every reader checks for null, and before they exist the
        /// defaults are pu_eval, valo_eval and code.
        /// </summary>
        ToolStripMenuItem _MenuAff_NV, _MenuAff_DEV, _MenuAff_EURO;
        /// <summary>
        /// Recomputed on each fill from whether the result table holds column 1667308. It enables
        /// the strike-out formatting and sends clicks to ShowBillingExistingWithOri instead of
        /// ShowBillingExisting.
        /// </summary>
        bool _hasValoLingette;

        string formatC4DEC = "@AR " + (Globals.DEC_EURO > 0 ? "9999999999" : "") + Api.Replicate(StringPool.GetString(4747), Globals.DEC_EURO);

        /// <summary>
        /// Decides whether a history grid should exist for this Sig. A forSav request is true only
        /// for CLI or FOU when the option is present and the module's field exists; any other
        /// module gives false in SAV.
        /// </summary>
        internal static bool IsVisibleFor(SigBase sig, bool forSav)
        {
            // A FOU history outside SAV is offered only when the application kind is MFACT or MFD.
            // In SAV mode this test is skipped and the SAV checks below decide.
            if (sig.Module== _SigEnum.FOU)
            {
                if (!forSav && Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD) return false;
            }
            // The current user's autori_userl flag and an application kind other than MNONE are
            // required in every mode.
            if (!Convert.ToBoolean(Globals.CurrentUser["autori_userl"]))
                return false;
            if (Globals.ApplicationKind == MercatorAppl.MNONE)
                return false;

            // Past the common checks, a non-SAV history is always shown for every module.
            if (!forSav) return true;

            // The SAV variant needs the same option for CLI and FOU, but each probes a different
            // table for its own field.
            if (sig.Module == _SigEnum.CLI)
            {
                if (Globals.MercatorOptions.Contains(StringPool.GetString(223737)))
                    return Api.ZfieldExists(StringPool.GetString(625755), "dum_comptao");
                else return false;
            }
            else if (sig.Module == _SigEnum.FOU)
            {
                if (Globals.MercatorOptions.Contains(StringPool.GetString(223737)))
                    return Api.ZfieldExists(StringPool.GetString(625740), "dum_comptaa");
                else return false;
            }
            else return false;
        }

        public bool ForSav { get { return isForSav; } }
        /// <summary>
        /// Rebuilds the grid in one pass: load the cached options for TACT, choose the price type
        /// and the compta fragment, assemble the module query, add the order, the alternate query
        /// and the tag, run it, add the derived columns, then bind and recreate the columns. An
        /// early return at any of the guards leaves the grid as it was.
        /// </summary>
        public override void FillWithData()
        {
            // Base-class hook, run before any query building.
            this.PreFillWithData();
            SigForm sigForm = (SigForm)this.Form;
            // Captured before the columns are rebuilt so that ApplyColumnLayout can restore the
            // same layout after all columns exist again.
            string currentLayout = this._grid.BuildColumnLayoutString();
                                
            if (sigForm.Sig.Module == _SigEnum.TACT)
            {
                // The select list is passw_thpva plus nine gestd_ columns for each of three
                // prefixes, 27 in all. For example, prefix "a" with i = 9 gives "gestd_aEUR9". The
                // comma test skips the separator only after that final column.
                if (_mercatorOptionsGetAllRow == null)
                {
                    string sqry = "SELECT passw_thpva,";
                    foreach (string s in new string[] { StringPool.GetString(625740), StringPool.GetString(625755), "a" })
                    {
                        for (int i = 1; i <= 9; i++)
                        {
                            sqry += String.Format("gestd_{0}{1}", s, ("EUR" + i.ToString()));
                            if (s != "a" || i < 9) sqry += ",";
                        }
                    }
                    DataSet dsOptions = Api.Zselect(Globals.RepData, sqry);
                    // If the options query fails, the fill is abandoned and the cache stays null,
                    // so the next TACT fill tries again.
                    if (dsOptions == null) return;
                    // Only the first row is kept, so the options query must return at least one
                    // row.
                    _mercatorOptionsGetAllRow = dsOptions.Tables[0].Rows[0];
                }
            }

            // Price type 6 needs both the natuopcomynv option and the parameter set to "O".
            // Otherwise it is 5. The number is spliced into the query text between fragments.
            int typePrix;
            if ((Globals.OptionsValue.IndexOf("natuopcomynv") > -1) && (Globals.ParamsMap.ContainsKey(StringPool.GetString(1701860)) && Globals.ParamsMap[StringPool.GetString(1701860)] == "O"))
                typePrix = 6;
            else typePrix = 5;

            // The fragment depends on which parameter is set. Because && binds tighter than ||,
            // the second branch reads as (parameter 731795 present and non-empty) or compta
            // available, and the application-kind restriction applies only to the first branch.
            string compta;
            if (Globals.Params.ContainsKey(StringPool.GetString(764033)) && Globals.Params[StringPool.GetString(764033)] != "" &&
                (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MCD))
                compta = StringPool.GetString(135800);
            else if (Globals.Params.ContainsKey(StringPool.GetString(731795)) && Globals.Params[StringPool.GetString(731795)] != ""
                || Globals.MercatorComptaAvailable)
                compta = StringPool.GetString(135828);
            else compta = StringPool.GetString(4747);

            // Stays empty when no module branch applies, in which case the method returns before
            // querying.
            string hsql = "";
            // The branch order matters. The SAV variants are tested first, so a SAV CLI history
            // never takes the CliLivInPiedsFlag variant that follows.
            if (sigForm.Sig.Module == _SigEnum.FOU && isForSav)
            {
                hsql = StringPool.GetString(1701877) + compta + StringPool.GetString(1702481) + typePrix.ToString() + StringPool.GetString(919458);
                // The panel filter is added only while the panel is visible. A hidden panel keeps
                // its controls but contributes no clause.
                if (this._hlp != null && this._hlp.Visible)
                    hsql += this._hlp.BuildFilterClause(HistoryLeftPanelType.A);
                // When the user's field is set, its value is concatenated directly into the query
                // text between two fragments.
                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                    hsql += StringPool.GetString(849004) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(1356353);
                // This closing fragment is one of those the checkBoxOri path later strips before
                // it builds the second query.
                hsql += StringPool.GetString(1702983);
            }
            else if (sigForm.Sig.Module == _SigEnum.CLI && isForSav)
            {
                hsql = StringPool.GetString(1703074) + compta + StringPool.GetString(1703694) + typePrix.ToString() + StringPool.GetString(919458);
                if (this._hlp != null && this._hlp.Visible)
                    hsql += this._hlp.BuildFilterClause(HistoryLeftPanelType.V);
                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                    hsql += StringPool.GetString(1704196) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(1356353);
                hsql += StringPool.GetString(1704265);
            }
            else if (Globals.CliLivInPiedsFlag && sigForm.Sig.Module == _SigEnum.CLI)
            {
                hsql = StringPool.GetString(1704356) + compta + StringPool.GetString(1704976);
                // Only under CliLivInLignesFlag does this CLI variant get the extra fragment
                // between its head and the price-type part.
                if (Globals.CliLivInLignesFlag)
                    hsql += StringPool.GetString(1705434);
                hsql += StringPool.GetString(1705588) + typePrix.ToString() + StringPool.GetString(919458);
                if (this._hlp != null && this._hlp.Visible)
                    hsql += this._hlp.BuildFilterClause(HistoryLeftPanelType.V);
                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                    hsql += StringPool.GetString(849004) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(1356353);
                hsql += StringPool.GetString(1702983);
            }
            else if (sigForm.Sig.Module == _SigEnum.CLI)
            {
                // A plain CLI history uses the same head and closing as the livraison-flag variant
                // but a different middle fragment.
                hsql = StringPool.GetString(1704356) + compta + StringPool.GetString(1705673) + typePrix.ToString() + StringPool.GetString(919458);
                if (this._hlp != null && this._hlp.Visible)
                    hsql += this._hlp.BuildFilterClause(HistoryLeftPanelType.V);
                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                    hsql += StringPool.GetString(849004) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(1356353);
                hsql += StringPool.GetString(1702983);
            }
            else if (sigForm.Sig.Module == _SigEnum.FOU)
            {
                // A plain FOU history shares its head and closing fragments with the SAV CLI query
                // and differs only in its middle fragment and filter type.
                hsql = StringPool.GetString(1703074) + compta + StringPool.GetString(1706151) + typePrix.ToString() + StringPool.GetString(919458);
                if (this._hlp != null && this._hlp.Visible)
                    hsql += this._hlp.BuildFilterClause(HistoryLeftPanelType.A);
                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                    hsql += StringPool.GetString(1704196) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(1356353);
                hsql += StringPool.GetString(1704265);
            }
            else if (sigForm.Sig.Module == _SigEnum.DEST)
            {
                // A DEST history is one sub-query, or two when ExtraFlagA is set under MFACT or
                // MFD.
                hsql = StringPool.GetString(1706629) + compta + StringPool.GetString(1707277);
                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                    hsql += StringPool.GetString(849004) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                hsql += StringPool.GetString(1707981);

                if (Globals.ExtraFlagA)
                {
                    if (Globals.MercatorAppl == MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD)
                    {
                        // To join a second sub-query, fragment 1708106 is removed from the first
                        // part, the joiner 1708229 is appended, and after the second part 1709612
                        // closes the combined text. The same joiner pattern is used by PROJ, TACT
                        // and XLEAD.
                        hsql = hsql.Replace(StringPool.GetString(1708106), "") + StringPool.GetString(1708229);
                        hsql += StringPool.GetString(1708260) + compta + StringPool.GetString(1708908);
                        if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                            hsql += StringPool.GetString(1704196) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(1356353);
                        hsql += StringPool.GetString(1709612);
                    }
                }
            } 
            else if (sigForm.Sig.Module == _SigEnum.PROJ)
            {               
                // A PROJ history may combine up to three sub-queries. This one is gated by
                // Globals.MercatorAppl, while IsVisibleFor tests Globals.ApplicationKind.
                if (Globals.MercatorAppl != MercatorAppl.MNONE)
                {                   
                    hsql = StringPool.GetString(1709744) + compta + StringPool.GetString(1710314);
                    if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                        hsql += StringPool.GetString(849004) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                    hsql += StringPool.GetString(1707981);
                }
                if (Globals.MercatorAppl == MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD)
                {
                    // The joiner is added only when an earlier part exists. For example, an MFACT
                    // setup produces a first part, the joiner and a second part.
                    if (hsql != "") hsql += StringPool.GetString(1708229);
                    hsql += StringPool.GetString(1711018) + compta + StringPool.GetString(1711588);
                    if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                        hsql += StringPool.GetString(1704196) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                    hsql += StringPool.GetString(1712292);
                }

                // The third part needs compta available and a specific field to exist. It uses its
                // own user-field fragment 1713647.
                if (Globals.MercatorComptaAvailable)
                {
                    if (Api.ZfieldExists(StringPool.GetString(26611), StringPool.GetString(58315)))
                    {
                        if (hsql != "") hsql += StringPool.GetString(1708229);
                        hsql += StringPool.GetString(1712417);
                        if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                            hsql += StringPool.GetString(1713647) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                        hsql += StringPool.GetString(1713716);
                    }
                }
                // The cleanup runs only when at least two parts were joined. A lone part keeps its
                // own trailing fragments and gets no 1709612.
                if (hsql.IndexOf(StringPool.GetString(1708229)) > -1)
                {
                    hsql = hsql.Replace(StringPool.GetString(1708106), "");
                    hsql = hsql.Replace(StringPool.GetString(1713843), "");
                    hsql = hsql.Replace(StringPool.GetString(1713966), "");
                    hsql += StringPool.GetString(1709612);
                }
            }
            else if (sigForm.Sig.Module == _SigEnum.TACT)
            {
                if (Globals.MercatorAppl != MercatorAppl.MNONE)
                {
                    // Each TACT part is gated by a boolean column of the cached options row, so
                    // that row must hold the columns named here.
                    if (Convert.ToBoolean(_mercatorOptionsGetAllRow[StringPool.GetString(1714091)]))
                    {
                        hsql = StringPool.GetString(1709744) + compta + StringPool.GetString(1714132);
                        // Indices 2 to 9 each add a fragment carrying the index when their option
                        // flag is set. With flags 2 and 5 on, exactly two fragments are added, one
                        // with "2" and one with "5".
                        for (int p = 2; p <= 9; p++)
                        {
                            if (Convert.ToBoolean(_mercatorOptionsGetAllRow[StringPool.GetString(1714568) + p.ToString()]))
                                hsql += StringPool.GetString(1714607) + p.ToString() + StringPool.GetString(1714648);
                        }
                        // Closes the list that the per-index fragments were appended to.
                        hsql += StringPool.GetString(16911);
                        if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                            hsql += StringPool.GetString(849004) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                        hsql += StringPool.GetString(1707981);
                    }
                }
                if (Globals.MercatorAppl == MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD)
                {
                    // The second TACT part follows the same pattern with its own option columns
                    // and fragments.
                    if (Convert.ToBoolean(_mercatorOptionsGetAllRow[StringPool.GetString(1714663)]))
                    {
                        if (hsql != "") hsql += StringPool.GetString(1708229);
                        hsql += StringPool.GetString(1711018) + compta + StringPool.GetString(1714704);
                        for (int q = 2; q <= 9; q++)
                        {
                            if (Convert.ToBoolean(_mercatorOptionsGetAllRow[StringPool.GetString(1715140) + q.ToString()]))
                                hsql += StringPool.GetString(1715179) + q.ToString() + StringPool.GetString(1714648);
                        }
                        hsql += StringPool.GetString(16911);
                        if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                            hsql += StringPool.GetString(1704196) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                        hsql += StringPool.GetString(1712292);
                    }
                }

                if (Globals.MercatorComptaAvailable)
                {
                    // The third part is gated only by compta availability and its option flag,
                    // with no field-existence check.
                    if (Convert.ToBoolean(_mercatorOptionsGetAllRow[StringPool.GetString(1715220)]))
                    {
                        if (hsql != "") hsql += StringPool.GetString(1708229);
                        hsql += StringPool.GetString(1715261);
                        for (int r = 2; r <= 9; r++)
                        {
                            if (Convert.ToBoolean(_mercatorOptionsGetAllRow[StringPool.GetString(1716219) + r.ToString()]))
                                hsql += StringPool.GetString(1716258) + r.ToString() + StringPool.GetString(1714648);
                        }
                        hsql += StringPool.GetString(16911);
                        if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                            hsql += StringPool.GetString(1713647) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                        hsql += StringPool.GetString(1716299);
                    }
                }
                // The same joiner cleanup as PROJ, except that the third removed fragment is
                // 1716424.
                if (hsql.IndexOf(StringPool.GetString(1708229)) > -1)
                {
                    hsql = hsql.Replace(StringPool.GetString(1708106), "");
                    hsql = hsql.Replace(StringPool.GetString(1713843), "");
                    hsql = hsql.Replace(StringPool.GetString(1716424), "");
                    hsql += StringPool.GetString(1709612);
                }
            }
            else if (sigForm.Sig.Module == _SigEnum.YPREST && Globals.ParamsMap.ContainsKey(StringPool.GetString(184262)))
            {
                hsql = StringPool.GetString(1716547) + compta + StringPool.GetString(1717151);

                // When the parameter equals the marker fragment a fixed clause is used. Any other
                // parameter value is embedded in the query between fragments.
                if (Globals.ParamsMap[StringPool.GetString(184262)] == StringPool.GetString(184283))
                    hsql += StringPool.GetString(1717571);
                else 
                    hsql += StringPool.GetString(1717616) + Globals.ParamsMap[StringPool.GetString(184262)] + StringPool.GetString(919458);

                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                    hsql += StringPool.GetString(849004) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                hsql += StringPool.GetString(1717653);
            }
            else if (sigForm.Sig.Module == _SigEnum.XLEAD)
            {
                if (Globals.MercatorAppl != MercatorAppl.MNONE)
                {
                    // Each XLEAD part appears only if the matching billing engine's FieldListPieds
                    // has the key, so none, one or both may be present.
                    if (Globals.EngineBillingV.FieldListPieds.ContainsKey(StringPool.GetString(842476)))
                    {
                        hsql = StringPool.GetString(1709744) + compta + StringPool.GetString(1717746);
                        if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                            hsql += StringPool.GetString(849004) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                        hsql += StringPool.GetString(1707981);
                    }
                }
                if (Globals.MercatorAppl == MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD)
                {
                    if (Globals.EngineBillingA.FieldListPieds.ContainsKey(StringPool.GetString(842476)))
                    {
                        if (hsql != "") hsql += StringPool.GetString(1708229);
                        hsql += StringPool.GetString(1711018) + compta + StringPool.GetString(1718180);
                        if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                            hsql += StringPool.GetString(1704196) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373);
                        hsql += StringPool.GetString(1712292);
                    }
                }
                // Here only two fragments are removed before closing, because XLEAD has no third
                // part.
                if (hsql.IndexOf(StringPool.GetString(1708229)) > -1)
                {
                    hsql = hsql.Replace(StringPool.GetString(1708106), "");
                    hsql = hsql.Replace(StringPool.GetString(1713843), "");
                    hsql += StringPool.GetString(1709612);
                }
            }
            // Nothing to show for this module and configuration, so the grid keeps its previous
            // content.
            if (hsql == "") return;

            // With a blank record id, everything from the first "ORDER BY" is replaced by a fixed
            // descending sort and String.Format is not applied. Otherwise {0} receives the id
            // passed through Api.UnquoteSql and {1} the language.
            if (sigForm.DataSourceRow[sigForm.Sig.Letter1 + "id"].ToString().Trim() == "")
                hsql = hsql.Substring(0, hsql.IndexOf("ORDER BY")) +
                    "ORDER BY date_detl DESC, sr1 DESC, sr2 DESC, typen_detl DESC, usern_detl DESC, natu_detl DESC";
            else
                hsql = String.Format(hsql, Api.UnquoteSql(sigForm.DataSourceRow[sigForm.Sig.Letter1 + "id"].ToString()), Globals.Langue);

            // Under the yclast( option, the bracketed c4pta tokens are turned into plain SQL text.
            if (Globals.OptionsValue.IndexOf("yclast(") > -1)
            {
                hsql = hsql.Replace("[AS] [c4pta]", "AS c4pta");
                hsql = hsql.Replace("[c4pta]>0", "c4pta>0");
            }

            if (this._hlp != null)
            {
                // The alternate query is added whenever the panel exists and the box is checked,
                // whether or not the panel is visible.
                if (this._hlp.checkBoxOri.Checked)
                {
                    // Removes every trailing fragment that a single part or a joined query may
                    // have ended with, so the text can be extended.
                    hsql = hsql.Replace(StringPool.GetString(1702983), "")
                        .Replace(StringPool.GetString(1704265), "")
                        .Replace(StringPool.GetString(1708106), "")
                        .Replace(StringPool.GetString(1713843), "")
                        .Replace(StringPool.GetString(1716424), "")
                        .Replace(StringPool.GetString(1709612), "");
                    // The copy is the cleaned query with eight fragment substitutions. It is
                    // appended after fragment 1720281 and closed with 1709612, so the final text
                    // is the original query followed by this variant.
                    string orig = hsql.ToString().Replace(StringPool.GetString(600215), StringPool.GetString(1660488))
                         .Replace(StringPool.GetString(1660513), StringPool.GetString(1660562))
                         .Replace(StringPool.GetString(1718844), StringPool.GetString(1718887))
                         .Replace(StringPool.GetString(600232), StringPool.GetString(1661708))
                         .Replace(StringPool.GetString(1718938), StringPool.GetString(1718981))
                         .Replace(StringPool.GetString(1660988), StringPool.GetString(1719032))
                         .Replace(StringPool.GetString(1719085), StringPool.GetString(1719351))
                         .Replace(StringPool.GetString(1719683), StringPool.GetString(1719949));
                    hsql += StringPool.GetString(1720281);
                    hsql += orig;
                    hsql += StringPool.GetString(1709612);
                }
            }

            // Appended after everything else. It carries the module name, plus a suffix in SAV
            // mode, through a format fragment.
            hsql += String.Format(StringPool.GetString(1720304), sigForm.Sig.Module + (isForSav ? StringPool.GetString(1720357) : ""));

            // A customizer that implements IStringUpdater gets the complete text last and may
            // replace it. It does not see the "SELECT TOP" prefix added below.
            RennoRio.ICustomizers.IStringUpdater iStringUpdater = sigForm.Sig.customizer as RennoRio.ICustomizers.IStringUpdater;
            if (iStringUpdater != null)
            {
                hsql = iStringUpdater.StringUpdate(hsql);
            }
            
            // Under DateMdyFlag the row limit is the text "100 percent"; otherwise the limit is
            // 1000 rows. The query text is expected to begin right after the "*".
            DataSet ds = Api.Zselect(Globals.RepData, "SELECT TOP "
                       + Api.Iif(Globals.DateMdyFlag, "100 percent", "1000") + " *"
                       + hsql);
                       
            // A failed query leaves the grid bound to its previous data.
            if (ds == null || ds.Tables.Count<1)
                return;

            // Suppression des espaces vides
            Api.TrimEndDataTable(ds.Tables[0], true);
            // Four columns derived on the client. The two strings hold fixed ParamsMap values
            // shared by all rows, and the two doubles hold the amounts converted by TAUX_EUR. They
            // are the data sources for the NV and EURO display modes.
            DataColumn dcIcone = ds.Tables[0].Columns.Add(StringPool.GetString(1239165),typeof(string));
            ds.Tables[0].Columns.Add(StringPool.GetString(1667215),typeof(string));
            DataColumn dcEu = ds.Tables[0].Columns.Add(StringPool.GetString(1667169),typeof(double));
            DataColumn dcEu2 = ds.Tables[0].Columns.Add(StringPool.GetString(1667192),typeof(double));
            
            foreach (DataRow row in ds.Tables[0].Rows)
            {                
                row[StringPool.GetString(1239165)] = Globals.ParamsMap[StringPool.GetString(182119)];
                row[StringPool.GetString(1667215)] = Globals.ParamsMap[StringPool.GetString(568036)];
                // Each amount is divided by TAUX_EUR and rounded to DEC_EURO decimals. For
                // example, 100 with a rate of 40.3399 and 2 decimals gives 2.48.
                row[StringPool.GetString(1667169)] = Math.Round(Convert.ToDouble(row[StringPool.GetString(113933)]) / Globals.TAUX_EUR, Globals.DEC_EURO);
                row[StringPool.GetString(1667192)] = Math.Round(Convert.ToDouble(row[StringPool.GetString(113975)]) / Globals.TAUX_EUR, Globals.DEC_EURO);
            }

            // Read before DataSource is assigned, so it is true only on the first fill. It guards
            // the one-time handler and menu wiring below, which would otherwise be added again on
            // every refresh.
            bool columnsCreation = (_grid.DataSource == null);
            
            this._grid.BlockCtrlArrows = true;
            // Turned off before binding so that only the columns added explicitly below appear.
            this._grid.AutoGenerateColumns = false;
            this._grid.AllowRupture = true;
            this._grid.DataSource = ds.Tables[0];
            this._grid.ReadOnly = true;
            this._grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // For PROJ the 114985 column is visible at the front with a "*" header. Other modules
            // add it hidden at the end, so the click handler and NextPrev can find it either way.
            if (sigForm.Sig.Module == _SigEnum.PROJ)
            {
                int w_idRupt = this._grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(114985), "*"));
                this._grid.Columns[StringPool.GetString(114985)].Width = 18;
                this._grid.Columns[StringPool.GetString(114985)].DataPropertyName = StringPool.GetString(114985);
            }

            // The print icon column exists only outside SAV, matching the lignimpr column added
            // later. Its image is supplied in CellFormatting, since the column has no
            // DataPropertyName.
            if (!isForSav)
            {
                DataGridViewImageColumn colVide = new DataGridViewImageColumn();
                colVide.Name = "gn0icocatimp";
                int w_idImpr = this._grid.Columns.Add(colVide);
                this._grid.Columns["gn0icocatimp"].Width = 18;
                this._grid.Columns["gn0icocatimp"].HeaderText = "";
                this._grid.Columns["gn0icocatimp"].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Iif_langue picks a header by Globals.Langue. Several columns pass the same fragment
            // for all three languages.
            int w_id0 = this._grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(
                    StringPool.GetString(937568), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(720935), StringPool.GetString(720935), StringPool.GetString(720935)) 
            ));
            this._grid.Columns[StringPool.GetString(937568)].Width = 95;
            this._grid.Columns[StringPool.GetString(937568)].DataPropertyName = StringPool.GetString(937568);
            int w_id1 = this._grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(
                    StringPool.GetString(23601), _Divers.Iif_langue(Globals.Langue, "T", StringPool.GetString(694330), StringPool.GetString(694330)) 
            ));
            this._grid.Columns[StringPool.GetString(23601)].Width = 50;
            this._grid.Columns[StringPool.GetString(23601)].DataPropertyName = StringPool.GetString(23601);
            int w_idpict = this._grid.Columns.Add(StringPool.GetString(26560), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(847154), StringPool.GetString(847154), "Description") 
            );
            this._grid.Columns[StringPool.GetString(26560)].Width = 75;
            this._grid.Columns[StringPool.GetString(26560)].DataPropertyName = StringPool.GetString(26560);
            this._grid.Columns[StringPool.GetString(26560)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            int w_idUnite = this._grid.Columns.Add("unite", _Divers.Iif_langue(Globals.Langue, StringPool.GetString(235054), "@MSGGN0000457U", StringPool.GetString(235054)) 
            );
            this._grid.Columns["unite"].Width = 68;
            this._grid.Columns["unite"].DataPropertyName = "unite";
            // The display format for unite depends on DateMdyFlag.
            this._grid.Columns["unite"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "#### @PRO", "0.0#" );
            // The cir column is added only when the query returned it, which depends on the branch
            // and fragments used.
            if (ds.Tables[0].Columns.Contains("cir"))
            {
                int w_idImmatri = this._grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(
                    "cir", _Divers.Iif_langue(Globals.Langue, "CIR/Immatri.", "@history immat", "CIR/Immatri.") 
                ));
                this._grid.Columns["cir"].Width = 129;
                this._grid.Columns["cir"].DataPropertyName = "cir";
            }
            int w_idqt = this._grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(
                StringPool.GetString(30407), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(848020), StringPool.GetString(848020), "Quantity") 
            ));
            this._grid.Columns[StringPool.GetString(30407)].Width = 149;
            this._grid.Columns[StringPool.GetString(30407)].DataPropertyName = StringPool.GetString(30407);
            this._grid.Columns.Add("pu", _Divers.Iif_langue(Globals.Langue, "PU ", "@history PU", "PU") 
            );
            this._grid.Columns["pu"].Width = 73;

            // pu, valo and code are bound to whichever mode is checked, so a refresh keeps the
            // user's choice. MenuAff_Click switches the same three bindings without querying
            // again.
            if (this._MenuAff_NV != null && this._MenuAff_NV.Checked)
                this._grid.Columns["pu"].DataPropertyName = StringPool.GetString(113933);
            else if (this._MenuAff_EURO != null && this._MenuAff_EURO.Checked)
                this._grid.Columns["pu"].DataPropertyName = StringPool.GetString(1667169);
            else
                this._grid.Columns["pu"].DataPropertyName = "pu_eval";
            this._grid.Columns["pu"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            this._grid.Columns.Add("valo", _Divers.Iif_langue(Globals.Langue, "Valo HT", "@history Val", "Valo HT") 
            );
            this._grid.Columns["valo"].Width = 73;
            if (this._MenuAff_NV != null && this._MenuAff_NV.Checked)
                this._grid.Columns["valo"].DataPropertyName = StringPool.GetString(113975);
            else if (this._MenuAff_EURO != null && this._MenuAff_EURO.Checked)
                this._grid.Columns["valo"].DataPropertyName = StringPool.GetString(1667192);
            else
                this._grid.Columns["valo"].DataPropertyName = "valo_eval";
            this._grid.Columns["valo"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            int w_codeIcon = this._grid.Columns.Add("code", "");
            this._grid.Columns["code"].Width = 32;
            if (this._MenuAff_NV != null && this._MenuAff_NV.Checked)
                this._grid.Columns["code"].DataPropertyName = StringPool.GetString(1239165);
            else if (this._MenuAff_EURO != null && this._MenuAff_EURO.Checked)
                this._grid.Columns["code"].DataPropertyName = StringPool.GetString(1667215);
            else
                this._grid.Columns["code"].DataPropertyName = "code";

            // The button column that triggers gridHistory_CellSuperClick. That handler acts only
            // when the row's ebg2use is not DBNull.
            DataGridViewHidableButtonXColumn w_clickCol = new DataGridViewHidableButtonXColumn();
            w_clickCol.Name = "colClickable";
            w_clickCol.Image = Resources2._catch;
            this._grid.Columns.Add(w_clickCol);
            this._grid.Columns["colClickable"].Width = 34;
            this._grid.Columns["colClickable"].HeaderText = "";
            // These hidden columns carry row values read by the formatting and click handlers:
            // italics flag, color index, decimal count, line key, typen and 9782.
            this._grid.Columns.Add(StringPool.GetString(135691), "");
            this._grid.Columns[StringPool.GetString(135691)].DataPropertyName = StringPool.GetString(135691);
            this._grid.Columns[StringPool.GetString(135691)].Visible = false;
            this._grid.Columns.Add(StringPool.GetString(1667238), "");
            this._grid.Columns[StringPool.GetString(1667238)].DataPropertyName = StringPool.GetString(1667238);
            this._grid.Columns[StringPool.GetString(1667238)].Visible = false;
            this._grid.Columns.Add(StringPool.GetString(26571), "");
            this._grid.Columns[StringPool.GetString(26571)].DataPropertyName = StringPool.GetString(26571);
            this._grid.Columns[StringPool.GetString(26571)].Visible = false;
            this._grid.Columns.Add("ebg2use", "");
            this._grid.Columns["ebg2use"].DataPropertyName = "ebg2use";
            this._grid.Columns["ebg2use"].Visible = false;
            this._grid.Columns.Add("typen", "");
            this._grid.Columns["typen"].DataPropertyName = "typen";
            this._grid.Columns["typen"].Visible = false;
            this._grid.Columns.Add(StringPool.GetString(9782), "");
            this._grid.Columns[StringPool.GetString(9782)].DataPropertyName = StringPool.GetString(9782);
            this._grid.Columns[StringPool.GetString(9782)].Visible = false;

            // The hidden 1667308 column and _hasValoLingette follow the result set, so both change
            // together on every fill.
            if (ds.Tables[0].Columns.Contains(StringPool.GetString(1667308)))
            {
                this._grid.Columns.Add(StringPool.GetString(1667308), "");
                this._grid.Columns[StringPool.GetString(1667308)].DataPropertyName = StringPool.GetString(1667308);
                this._grid.Columns[StringPool.GetString(1667308)].Visible = false;
                this._hasValoLingette = true;
            }
            else this._hasValoLingette = false;

            if (!isForSav)
            {
                this._grid.Columns.Add("lignimpr", "");
                this._grid.Columns["lignimpr"].DataPropertyName = "lignimpr";
                this._grid.Columns["lignimpr"].Visible = false;
            }

            if (sigForm.Sig.Module != _SigEnum.PROJ)
            {
                this._grid.Columns.Add(StringPool.GetString(114985), "");
                this._grid.Columns[StringPool.GetString(114985)].DataPropertyName = StringPool.GetString(114985);
                this._grid.Columns[StringPool.GetString(114985)].Visible = false;
            }


            // A new list on each fill, so sums are registered only once. pu and valo are summed at
            // breaks, and each also receives the code and 26571 columns.
            this._grid.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
            this._grid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(this._grid.Columns["pu"],
                RuptureCalculations.Sum, this._grid.Columns["code"],
                this._grid.Columns[StringPool.GetString(26571)]));
            this._grid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(this._grid.Columns["valo"],
                RuptureCalculations.Sum, this._grid.Columns["code"],
                this._grid.Columns[StringPool.GetString(26571)]));

            // Restores the layout captured at the start, now that every column has been created.
            this._grid.ApplyColumnLayout(currentLayout);
            OnAfterColumnsCreated();

            if (columnsCreation)
            {
                // The preference key combines the module name and, in SAV mode, the pooled suffix,
                // so each module and mode keeps separate grid preferences.
                this._grid.PrefUserName = "GrilleHistory" + Api.Proper(sigForm.Sig.Module.ToString())
                    +(isForSav ? StringPool.GetString(223737) : "");
                this._grid.CellFormatting += new DataGridViewCellFormattingEventHandler(gridHistory_CellFormatting);
                this._grid.CellSuperClick += new CellSuperClickHandler(gridHistory_CellSuperClick);
                this._grid.DataError += new DataGridViewDataErrorEventHandler(gridHistory_DataError);

                int indexItemSep = this._grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
                // DEV starts checked, which matches the default pu_eval, valo_eval and code
                // bindings used while the menus were null.
                this._MenuAff_DEV = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1671334), StringPool.GetString(1671369), StringPool.GetString(1671400)));
                this._MenuAff_DEV.Name = StringPool.GetString(1671431);
                this._MenuAff_DEV.Checked = true;
                this._MenuAff_DEV.Click += new EventHandler(MenuAff_Click);
                int indexItemDev = this._grid.ContextMenuStripGrid.Items.Add(this._MenuAff_DEV);

                this._MenuAff_NV = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232309), StringPool.GetString(1232336), StringPool.GetString(1232361)));
                this._MenuAff_NV.Name = StringPool.GetString(1671452);
                this._MenuAff_NV.Click += new EventHandler(MenuAff_Click);
                this._grid.ContextMenuStripGrid.Items.Add(this._MenuAff_NV);

                this._MenuAff_EURO = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232390), StringPool.GetString(1232427), StringPool.GetString(1232454)));
            	this._MenuAff_EURO.Name = StringPool.GetString(1671471);
            	this._MenuAff_EURO.Click += new EventHandler(MenuAff_Click);
                this._grid.ContextMenuStripGrid.Items.Add(this._MenuAff_EURO);

                // The panel toggle is offered for every module except PROJ, TACT and YPREST.
                if (sigForm.Sig.Module != _SigEnum.PROJ && sigForm.Sig.Module != _SigEnum.TACT 
                    && sigForm.Sig.Module != _SigEnum.YPREST)
                {
                    int indexItemSep2 = this._grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
                    ToolStripMenuItem menuExpan = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1720400), StringPool.GetString(1720431), StringPool.GetString(1720476)));
                    menuExpan.Name = StringPool.GetString(1720511);
                    menuExpan.Click += new System.EventHandler(this.menuCourbe_Click);
                    this._grid.ContextMenuStripGrid.Items.Add(menuExpan);
                }
            }
        }


        /// <summary>
        /// Makes the three display items behave as a radio group and rebinds the three columns. The
        /// derived columns already sit in the bound table, so no query is run.
        /// </summary>
        private void MenuAff_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem xThis = (ToolStripMenuItem)sender;
            // Clicking the checked item does nothing, so one mode always stays selected.
            if (xThis.Checked) return;

            if (xThis == this._MenuAff_DEV)
            {
                this._MenuAff_DEV.Checked = true;
                this._MenuAff_NV.Checked = false;
                this._MenuAff_EURO.Checked = false;
            }
            else if (xThis == this._MenuAff_NV)
            {
                this._MenuAff_DEV.Checked = false;
                this._MenuAff_NV.Checked = true;
                this._MenuAff_EURO.Checked = false;
            }
            else if (xThis == this._MenuAff_EURO)
            {
                this._MenuAff_DEV.Checked = false;
                this._MenuAff_NV.Checked = false;
                this._MenuAff_EURO.Checked = true;
            }
            else return;

            DataTable dt = (DataTable)_grid.DataSource;
            if (this._MenuAff_NV.Checked)
            {
                this._grid.Columns["pu"].DataPropertyName = StringPool.GetString(113933);
                this._grid.Columns["valo"].DataPropertyName = StringPool.GetString(113975);
                this._grid.Columns["code"].DataPropertyName = StringPool.GetString(1239165);
                return;
            }
            if (this._MenuAff_EURO.Checked)
            {
                this._grid.Columns["pu"].DataPropertyName = StringPool.GetString(1667169);
                this._grid.Columns["valo"].DataPropertyName = StringPool.GetString(1667192);
                this._grid.Columns["code"].DataPropertyName = StringPool.GetString(1667215);
                return;
            }
            this._grid.Columns["pu"].DataPropertyName = "pu_eval";
            this._grid.Columns["valo"].DataPropertyName = "valo_eval";
            this._grid.Columns["code"].DataPropertyName = "code";
        }

        /// <summary>
        /// Subscribing with an empty handler stops the DataGridView from showing its default error
        /// dialog when a cell value cannot be formatted or parsed.
        /// </summary>
        private void gridHistory_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            ;
        }

        /// <summary>
        /// Opens the document behind a history line when its button cell is clicked. The path
        /// depends on column 114985's value and the Selnora module checks: some paths call Main
        /// methods directly, others build a command string.
        /// </summary>
        private void gridHistory_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && _grid.Columns[e.ColumnIndex].Name == "colClickable"
                && e.RowIndex >= 0 && e.RowIndex < _grid.Rows.Count 
                && this._grid.Rows[e.RowIndex].Cells["ebg2use"].Value != DBNull.Value)
            {
                SigForm sigForm = (SigForm)this.Form;
                DataGridViewRow row = this._grid.Rows[e.RowIndex];
                // The name passed to the opened document is built from the form name and this
                // control's name between fragments.
                string formName = StringPool.GetString(773342) + this.Form.Name + StringPool.GetString(571275) + this.Name + StringPool.GetString(571278);
                string cmd = "";
                // Codes are padded to fixed widths after any rupture marker is stripped. For
                // example, ebg2use "12" becomes "12" followed by eight spaces, and a code "AB"
                // becomes "AB" followed by three spaces.
                if (!_grid.Columns.Contains(StringPool.GetString(114985)))
                    cmd = String.Format(StringPool.GetString(1668162), 
                        row.Cells["ebg2use"].Value.ToString().PadRight(10),
                        row.Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), 
                        row.Cells[StringPool.GetString(26560)].Value,
                        row.Cells["typen"].Value,
                        formName);
                else if (row.Cells[StringPool.GetString(114985)].Value.ToString() == "D")
                    cmd = String.Format(StringPool.GetString(1720536),
                    row.Cells["ebg2use"].Value.ToString().PadRight(10),
                    row.Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), 
                    row.Cells[StringPool.GetString(26560)].Value,
                    row.Cells["typen"].Value);
                else if (row.Cells[StringPool.GetString(114985)].Value.ToString() == StringPool.GetString(29574))
                {
                    // When the 60805 Selnora module is active, these rows open through
                    // Main.ShowBookingExisting with integer and long conversions of the cells.
                    // Otherwise a command is built with ebg2use trimmed rather than padded.
                    if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                    {
                        Main m = Globals.MainInstance;
                        int numvt = Convert.ToInt32(row.Cells[StringPool.GetString(9782)].Value);
                        int numlign = Convert.ToInt32(row.Cells["ebg2use"].Value);
                        string num = row.Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5);
                        long n = Convert.ToInt64(row.Cells[StringPool.GetString(26560)].Value);
                        string c = row.Cells["typen"].Value.ToString();
                        m.ShowBookingExisting(numvt, numlign, num, n, c, formName);
                    }
                    else
                    {
                        cmd = String.Format(StringPool.GetString(1621405),
                        row.Cells["ebg2use"].Value.ToString().TrimEnd() ,
                        row.Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                        row.Cells[StringPool.GetString(26560)].Value,
                        row.Cells["typen"].Value,
                        formName);
                    }
                }
                else if (_Divers.IsModuleSelnora(StringPool.GetString(811452)) && !_hasValoLingette)
                {
                    Main m = Globals.MainInstance;
                    string natuDetl = row.Cells[StringPool.GetString(114985)].Value.ToString();
                    int numvt = Convert.ToInt32(row.Cells[StringPool.GetString(9782)].Value);
                    string numcurs = row.Cells["ebg2use"].Value.ToString();
                    string code = row.Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5);
                    long valo = Convert.ToInt64(row.Cells[StringPool.GetString(26560)].Value);
                    string typen = row.Cells["typen"].Value.ToString();
                    m.ShowBillingExisting(natuDetl, numvt, numcurs, code, valo, typen, formName);
                }
                else if (_Divers.IsModuleSelnora(StringPool.GetString(811452)) && _hasValoLingette)
                {
                    Main m = Globals.MainInstance;
                    string natuDetl = row.Cells[StringPool.GetString(114985)].Value.ToString();
                    int numvt = Convert.ToInt32(row.Cells[StringPool.GetString(9782)].Value);
                    string numcurs = row.Cells["ebg2use"].Value.ToString();
                    string code = row.Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5);
                    long valo = Convert.ToInt64(row.Cells[StringPool.GetString(26560)].Value);
                    string typen = row.Cells["typen"].Value.ToString();
                    m.ShowBillingExistingWithOri(natuDetl, numvt, numcurs, code, valo, typen, formName
                        , Api.ConvertToBoolean(row.Cells[StringPool.GetString(1667308)].Value));
                }
                else
                {
                    cmd = String.Format(StringPool.GetString(1720619),
                        row.Cells["ebg2use"].Value.ToString().PadRight(10),
                        row.Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), 
                        row.Cells[StringPool.GetString(26560)].Value,
                        row.Cells["typen"].Value,
                        formName);
                }
                // Only the command branches set cmd. It is run only when Globals.TunnelInstance is
                // not null, and the branches that call Main leave it empty.
                if (cmd != "" && Globals.TunnelInstance != null)
                    _Divers.DoCmdWithOpenVfpForm(cmd);
            }
        }

        /// <summary>
        /// Runs for every painted cell and derives styling from hidden row values. It covers the
        /// amount format, the description colour and italics, the print icon, and strike-out for
        /// whole rows.
        /// </summary>
        private void gridHistory_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_grid.Columns[e.ColumnIndex].Name == "pu" || _grid.Columns[e.ColumnIndex].Name == "valo")
            {
                // In DEV mode the number of decimals comes from the row's 26571 value. With 3 it
                // is "@AR 9999999999" plus the fragment three times, and with 0 it is "@AR ". NV
                // uses Globals.PictBase, and EURO uses formatC4DEC.
                if (this._grid.Rows[e.RowIndex].Cells[StringPool.GetString(26571)].Value != DBNull.Value)
                {
                    if (this._MenuAff_NV != null && this._MenuAff_NV.Checked)
                        e.CellStyle.Format = Globals.PictBase;
                    else if (this._MenuAff_EURO != null && this._MenuAff_EURO.Checked)
                        e.CellStyle.Format = formatC4DEC;
                    else
                    {
                        int ct = Convert.ToInt32(this._grid.Rows[e.RowIndex].Cells[StringPool.GetString(26571)].Value);
                        e.CellStyle.Format = "@AR " + ((ct > 0) ? "9999999999" : "") + Api.Replicate(StringPool.GetString(4747), ct);
                    }
                }

            }
            if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(26560))
            {
                if (this._grid.Rows[e.RowIndex].Cells[StringPool.GetString(1667238)].Value != DBNull.Value)
                {
                    // Colour index 0 gives black, 7 orange, 8 grey and 9 green. Any other non-zero
                    // value gives red.
                    int inCIdx = Convert.ToInt32(this._grid.Rows[e.RowIndex].Cells[StringPool.GetString(1667238)].Value);
                    Color valeur = Color.Black;
                    if (inCIdx == 7)
                        valeur = Color.FromArgb(255, 128, 0);
                    else if (inCIdx == 8)
                        valeur = Color.FromArgb(128, 128, 128);
                    else if (inCIdx == 9)
                        valeur = Color.FromArgb(0, 128, 0);
                    else if (inCIdx != 0)
                        valeur = Color.FromArgb(255, 0, 0);
                    e.CellStyle.ForeColor = valeur;
                    // A positive 135691 value shows the description in italics. This is read only
                    // when the colour index is present.
                    int iTTcc = Convert.ToInt32(this._grid.Rows[e.RowIndex].Cells[StringPool.GetString(135691)].Value);
                    if (iTTcc > 0)
                        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Italic);
                }
            }

            // The image for the unbound print column comes from the row's lignimpr flag, with an
            // empty icon when the flag is null or false.
            if (_grid.Columns[e.ColumnIndex].Name == "gn0icocatimp")
            {
                if (this._grid.Rows[e.RowIndex].Cells["lignimpr"].Value != DBNull.Value
                    && Convert.ToBoolean(this._grid.Rows[e.RowIndex].Cells["lignimpr"].Value))
                    e.Value = Resources2.imprime;
                else
                    e.Value = Resources2.imprimevide;
            }

            // When the result has the 1667308 column, every cell of a row whose flag is true is
            // struck through.
            if (this._hasValoLingette)
            {
                if (Api.ConvertToBoolean(this._grid.Rows[e.RowIndex].Cells[StringPool.GetString(1667308)].Value))
                    e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
            }
        }

        /// <summary>
        /// The first click creates the panel and docks it left. The panel type is V for CLI, A for
        /// FOU, Both for other modules under MFD or MFACT, and V otherwise. Later clicks toggle its
        /// visibility, and the menu check mirrors it. No refill is done here.
        /// </summary>
        private void menuCourbe_Click(object sender, EventArgs e)
        {
            if (this._hlp == null)
            {
                SigForm sigForm = (SigForm)this.Form;
                // Module is read from SigData here, while FillWithData reads it from Sig.
                if (sigForm.SigData.Module == _SigEnum.CLI)
                {
                    this._hlp = new HistoryLeftPanel(HistoryLeftPanelType.V, this);
                }
                else if (sigForm.SigData.Module == _SigEnum.FOU)
                {
                    this._hlp = new HistoryLeftPanel(HistoryLeftPanelType.A, this);
                }
                else if (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MFACT)
                {
                    this._hlp = new HistoryLeftPanel(HistoryLeftPanelType.Both, this);
                }
                else
	            {
                     this._hlp = new HistoryLeftPanel(HistoryLeftPanelType.V, this);
	            }
                _hlp.Dock = DockStyle.Left;
                this.Controls.Add(_hlp);
            }
            else { this._hlp.Visible = !this._hlp.Visible; }
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            item.Checked = this._hlp.Visible;

        }

        /// <summary>
        /// A full requery and rebuild through FillWithData, with no state preserved.
        /// </summary>
        public void RefreshContent()
        {
            FillWithData();
        }

        /// <summary>
        /// Takes a snapshot keyed by the ebg2use, code, 26560 and typen column values, refills,
        /// then reapplies it, so rows can be matched by those values after the requery.
        /// </summary>
        internal void RefreshWithSnapshot()
        {
            this._grid.SnapshotTake(new string[] { "ebg2use", StringPool.GetString(23601), 
                StringPool.GetString(26560), "typen" });
            FillWithData();
            this._grid.SnapshotApply();
        }

        /// <summary>
        /// Nothing is editable, so the form never sees pending changes from this grid.
        /// </summary>
        public override bool IsModified
        {
            get    { return false; }
        }

        /// <summary>
        /// Nothing is saved, and reporting success keeps this grid from blocking the form's
        /// transaction.
        /// </summary>
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            return true;
        }
        /// <summary>
        /// This grid takes no part in the form's filtering. FilterPrepare does nothing and Filter
        /// returns an empty string.
        /// </summary>
        public override bool Filtrable { get { return false; } }
        public override void FilterPrepare() { ;}
        public override string Filter()
        {
            // ######## Aucun post traitement à faire dans la requete
            return "";
        }

        /// <summary>
        /// Delegates navigation to the grid and passes 114985 as the extra column when it exists.
        /// Without a grid it returns an empty string.
        /// </summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            if (this._grid != null)
                return this._grid.NextPrev(dir, columnNames, 
                    ((this._grid.Columns.Contains(StringPool.GetString(114985))) ? StringPool.GetString(114985) : ""));
            return "";
        }
    }
}
