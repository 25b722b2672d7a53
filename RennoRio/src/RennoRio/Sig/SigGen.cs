/*
 * Implements the SIG content type tagged _SigEnum.GEN. It gives the SigBase machinery its
 * captions, icon, default search filter, delete script and field defaults, and it adds two
 * standalone operations. ChangePlan walks through confirmations and three pooled SQL checks, then
 * collects the rows to change. It builds one large SQL script from pooled fragments and from
 * table/field pairs found at run time, runs it in a transaction, moves per-record folders,
 * optionally runs a follow-up command, commits and forces a restart. LookupLuId maps a g_id to an
 * Luid in a BILAN table by trying shorter and shorter prefixes padded with zeros.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using DevComponents.DotNetBar;
using MercatorApi;
using MercatorTunnel;
using RennoRio.Forms.Sig;
using RennoRio.ICustomizers;
using RennoRio.Sig.SigDialogs;
using RennoRio.Wait;


namespace RennoRio.Sig
{
    /// <summary>
    /// SIG content class for _SigEnum.GEN; most behaviour comes from SigBase, and the overrides
    /// below supply the type-specific parts.
    /// </summary>
    public class SigGen : SigBase
    {
        #region Variables privées

        /// <summary>
        /// Backing store for ShortCutKey; it holds the eShortcut default until a caller sets it.
        /// </summary>
        private eShortcut _shortCutKey;

        #endregion

        #region Constructeur

        /// <summary>
        /// Tags the base with _SigEnum.GEN and passes the connection and control table to SigBase
        /// unchanged.
        /// </summary>
        public SigGen(MercatorApi.MercatorSqlConnection oConn, DataTable dt_ctl) : base(_SigEnum.GEN, oConn, dt_ctl) { }

        #endregion

        #region Proprietes

        /// <summary>
        /// Builds a new dictionary on every read, so a customizer's edits never carry over to the
        /// next read; the F, E, S and RU entries are filled before any customizer sees them.
        /// </summary>
        public override Dictionary<ApiLangues, string> Caption
        {
            get
            {
                Dictionary<ApiLangues, string> dic = new Dictionary<ApiLangues, string>();
                dic.Add(ApiLangues.F, @"S");
                dic.Add(ApiLangues.E, @"S");
                dic.Add(ApiLangues.S, @"S");
                dic.Add(ApiLangues.RU, @"С");
                //Lanceur de l'évènement ChangeCaption du Hook
                if (customizer != null)
                {
                    // Only a customizer implementing ISigCaptionsChanger can edit the captions; it
                    // gets the dictionary by ref, so it may change entries or replace the whole
                    // dictionary, and whatever dic then holds is returned.
                    if (customizer is ISigCaptionsChanger)
                        (customizer as ISigCaptionsChanger).ChangeCaptions(ref dic);
                }
                return dic;
            }
        }

        /// <summary>
        /// Icône associée au contenu sous la forme d'une image 16x16
        /// </summary>
        public override Image Image16 { get { return StringTable.Resources2.gen16; } }

        /// <summary>
        /// Reprise de la clause WHERE utilisée pour la recherche par defaut
        /// </summary>
        public override string SearchDefaultWhereClause { get { return "(elt_f like '%62%')"; } }

        /// <summary>
        /// Plain read/write over _shortCutKey with no validation.
        /// </summary>
        public override eShortcut ShortCutKey { get { return _shortCutKey; } set { _shortCutKey = value; } }
        #endregion

        #region Methodes publiques

        /// <summary>
        /// Builds a multi-statement SQL batch: optional flag resets followed by a final select.
        /// Options are matched as substrings of Globals.MercatorOptions (IndexOf &gt; -1), so
        /// options containing SIGOK and POSO yield two updates plus the select.
        /// </summary>
        public override string RecordDeleteReqSql()
        {
            string s = "";
            // Each reset touches only rows that are not deleted, not locked and whose elt_f is not
            // 'FF'.
            if (Globals.MercatorOptions.IndexOf("SIGOK") > -1) s += @"
--Si 'SIGOK'est dans les options, mise a jour SIGOK
Update RubSig Set elt_siginitok=0,elt_sigprepagok=0,elt_sigdispensok=0 WHERE elt_f!='FF' AND RecDelete=0 AND RecLock=0;
";
            if (Globals.MercatorOptions.IndexOf("COMPMED") > -1) s += @"
--Si 'COMPMED'est dans les options, mise a jour COMPMED
Update RubSig Set elt_sigComp=0 WHERE RecDelete=0 AND RecLock=0 AND elt_f!='FF';
";
            if (Globals.MercatorOptions.IndexOf("POSO") > -1) s += @"
--Si 'POSO'est dans les options, mise a jour POSO
Update RubSig Set elt_POSO=0 WHERE RecDelete=0 AND RecLock=0 AND elt_f!='FF';
";
            // The select is always appended last, so the batch's final result set is the list of
            // unlocked, deleted-marked standard rows; with no matching options it is the only
            // statement.
            s += @"
--Enregistrement a supprimer (objets SIG standards seulement)
Select * From RubSig WHERE RecDelete=1 AND RecLock=0 AND elt_f!='FF'";
            return s;
        }

        /// <summary>
        /// Empty override: no form setup is applied for this content type.
        /// </summary>
        internal override void ApplyToForm(SigForm oSigForm)
        {
        }
        public override void AfterLeaveControl(SigForm sigForm, Control control)
        {

        }
        /// <summary>
        /// Starts from the base values, then overwrites two entries with pooled strings;
        /// keepGenData is only passed through to the base.
        /// </summary>
        internal override StringTable.EntryList LoadFields(bool keepGenData)
        {
            StringTable.EntryList c = base.LoadFields(keepGenData);
            c.SetValue("elt_librecompl", StringTable.StringPool.GetString(2003110));
            c.SetValue("elt_sigcomm", StringTable.StringPool.GetString(2003320));
            return c;
        }

        #endregion

        /// <summary>
        /// Each failed check, null query result or user cancel returns before the transaction. The
        /// only write before the transaction is the pooled command run when the first check's
        /// dialog returns 2.
        /// </summary>
        public void ChangePlan()
        {
            //Verifier si un des formulaire est en modification présentement ou en attente de savgarde
            if (!CloseAllSigForms()) return;
            // Requires a cached tcrpgcod entry that is a string of exactly 10 characters; if it is
            // missing, not a string or another length, a stop message is shown and nothing runs.
            if (!_fieldList.ContainsKey("tcrpgcod") || _fieldList["tcrpgcod"].IsString == false || _fieldList["tcrpgcod"].Length != 10)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2003462), StringTable.StringPool.GetString(2003523), StringTable.StringPool.GetString(2003602)) + StringTable.StringPool.GetString(2003677));
                return;
            }

            // Two confirmations in a row; declining either one ends the method.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2003710), StringTable.StringPool.GetString(2003771), StringTable.StringPool.GetString(2003850)))) return;
            if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(677769), StringTable.StringPool.GetString(677848), StringTable.StringPool.GetString(677957)))) return;

            // A failed access check ends the method before any connection is opened.
            if (!_Divers.CheckAccess()) return;
            // Opened on Globals.RepDataValue; the using block disposes it on every return path
            // below.
            using (MercatorSqlConnection cn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // A null Connection is treated as no usable connection and ends the method.
                if (cn.Connection == null) return;
                string sql = StringTable.StringPool.GetString(2003927);
                // A null DataSet ends the method; the first table must then have at least one row,
                // because row 0 is read directly.
                DataSet ds = Api.Zselect(cn, sql);
                if (ds == null) return;
                // First check: when the flag column in row 0 is true, the user gets a stop message
                // and a three-button choice.
                if (Convert.ToBoolean(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(107352)]))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2004543), StringTable.StringPool.GetString(2004636), StringTable.StringPool.GetString(2004727)));
                    int choice = Dialogs.Answer3Buttons(
                        _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2004830), StringTable.StringPool.GetString(2004877), StringTable.StringPool.GetString(2004930)).Replace(StringTable.StringPool.GetString(10541), "")
                            + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2004973), StringTable.StringPool.GetString(2005042), StringTable.StringPool.GetString(2005115)),
                        _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(713245), StringTable.StringPool.GetString(2005190), StringTable.StringPool.GetString(722559)),
                        _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2005209), StringTable.StringPool.GetString(2005224), StringTable.StringPool.GetString(2005243)),
                        Api.Iif_langue(Globals.Langue, 1));
                    // Choice 3 quits; choice 1 opens the tcrp SIG with a pooled argument and
                    // quits; any other choice runs a pooled command on cn outside the later
                    // transaction and continues only if it succeeds.
                    if (choice == 3) return;
                    if (choice == 1)
                    {
                        Globals.MainInstance.ShowSig("tcrp", StringTable.StringPool.GetString(2005262));
                        return;
                    }
                    using (SqlCommand cmd = new SqlCommand(StringTable.StringPool.GetString(2005335)))
                    {
                        if (!Api.SqlExec(cn, cmd)) return;
                    }
                }

                // Taken from the second result set of the first query and trimmed; it stays null
                // when that table is empty, which later decides whether the follow-up command gets
                // a plan prefix.
                string plan = null;
                if (ds.Tables[1].Rows.Count > 0)
                    plan = ds.Tables[1].Rows[0][StringTable.StringPool.GetString(270815)].ToString().TrimEnd();

                // Second check: when its flag is true, Yes opens the tcrp SIG and quits, while No
                // lets the process continue.
                sql = StringTable.StringPool.GetString(2005428);
                ds = Api.Zselect(cn, sql);
                if (ds == null) return;
                if (Convert.ToBoolean(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(107352)]))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2005704), StringTable.StringPool.GetString(2005775), StringTable.StringPool.GetString(2005868)));
                    if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2004830), StringTable.StringPool.GetString(2004877), StringTable.StringPool.GetString(2004930))))
                    {
                        Globals.MainInstance.ShowSig("tcrp", StringTable.StringPool.GetString(2005969));
                        return;
                    }
                }

                // Third check: a true flag always ends the method. AskInt is bounded to 2..10 and
                // seeded from a count column; any answer other than int.MinValue opens the tcrp
                // SIG with that number embedded before returning.
                sql = StringTable.StringPool.GetString(2006062);
                ds = Api.Zselect(cn, sql);
                if (ds == null) return;
                if (Convert.ToBoolean(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(107352)]))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2006570), StringTable.StringPool.GetString(2006708), StringTable.StringPool.GetString(2006862)));
                    int resu = Convert.ToInt32(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(2007014)]);
                    resu = Dialogs.AskInt(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2004830), StringTable.StringPool.GetString(2004877), StringTable.StringPool.GetString(2004930)), resu, 2, 10);
                    if (resu != int.MinValue)
                    {
                        Globals.MainInstance.ShowSig("tcrp", StringTable.StringPool.GetString(2007031) + resu.ToString() + StringTable.StringPool.GetString(2007102));
                        return;
                    }
                    return;
                }

                // Rows to change. The confirmation dialog appears only when there are rows, and
                // closing it with anything but OK cancels. With no rows there is no dialog and the
                // script gets no group lines.
                sql = StringTable.StringPool.GetString(2007163);
                ds = Api.Zselect(cn, sql);
                if (ds == null) return;
                DataTable dtChanges = ds.Tables[0];
                if (dtChanges.Rows.Count > 0)
                {
                    Api.TrimEndDataTable(dtChanges);
                    using (SigAskChangePlanDoubl dlg = new SigAskChangePlanDoubl(dtChanges))
                    {
                        DialogResult dr = dlg.ShowDialog(Globals.ScreenWindow);
                        if (dlg.DialogResult != DialogResult.OK) return;
                    }
                }

                #region Preparer la requete SQL

                // The script is assembled in order: header fragments, table/field lines, parameter
                // lines, a middle block, group lines and a tail. The COMPMED checks here read
                // Globals.OptionsValue with the name in quotes, not Globals.MercatorOptions as in
                // RecordDeleteReqSql.
                StringBuilder s = new StringBuilder();
                s.AppendLine(StringTable.StringPool.GetString(2007685));
                if (Globals.OptionsValue.Contains("'COMPMED'"))
                    s.AppendLine(StringTable.StringPool.GetString(2007766));
                s.AppendLine(StringTable.StringPool.GetString(2007843));
                s.AppendLine(StringTable.StringPool.GetString(2007902));
                s.AppendLine(StringTable.StringPool.GetString(2007937));
                s.AppendLine(StringTable.StringPool.GetString(2008064));

                // dtV holds table/field pairs; this fixed list is extended below with rows from
                // every registered SIG.
                DataTable dtV = new DataTable();
                dtV.Columns.Add("NomTable", typeof(System.String));
                dtV.Columns.Add("NomChamp", typeof(System.String));
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26582), StringTable.StringPool.GetString(31973) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26582), StringTable.StringPool.GetString(32013) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26589), StringTable.StringPool.GetString(32310) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26589), StringTable.StringPool.GetString(32350) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(131583), StringTable.StringPool.GetString(546014) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(625770), StringTable.StringPool.GetString(553622) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(138199), StringTable.StringPool.GetString(984148) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(138199), StringTable.StringPool.GetString(984167) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26678), StringTable.StringPool.GetString(27813) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(2008116), StringTable.StringPool.GetString(27813) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(1167116), StringTable.StringPool.GetString(2008133) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(1167116), StringTable.StringPool.GetString(2008154) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(1167116), StringTable.StringPool.GetString(2008175) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26693), StringTable.StringPool.GetString(1608301) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26693), StringTable.StringPool.GetString(1608322) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26693), StringTable.StringPool.GetString(1608343) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26693), StringTable.StringPool.GetString(1608364) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26693), StringTable.StringPool.GetString(1608385) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26693), StringTable.StringPool.GetString(1607156) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(816155), StringTable.StringPool.GetString(27813) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(816155), StringTable.StringPool.GetString(2008196) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26611), StringTable.StringPool.GetString(1843156) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(26611), StringTable.StringPool.GetString(1843177) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(753460), StringTable.StringPool.GetString(988985) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(753460), StringTable.StringPool.GetString(989004) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(753460), StringTable.StringPool.GetString(989046) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(753460), StringTable.StringPool.GetString(989025) });
                dtV.Rows.Add(new string[] { StringTable.StringPool.GetString(753460), StringTable.StringPool.GetString(989067) });

                // Temporary Visible column: ZfieldExists fills it per row, a pooled filter over it
                // picks rows to drop, and it is then removed so dtV keeps only NomTable and
                // NomChamp.
                dtV.Columns.Add("Visible", typeof(System.Boolean));

                foreach (DataRow row in dtV.Rows)
                {
                    row["Visible"] = Api.ZfieldExists(row["NomTable"].ToString(), row["NomChamp"].ToString());
                }
                // Select returns an array snapshot, so removing rows inside this loop does not
                // disturb the enumeration.
                foreach (DataRow r in dtV.Select(StringTable.StringPool.GetString(2008222)))
                {
                    dtV.Rows.Remove(r);
                }
                dtV.Columns.Remove("Visible");

                // For each registered SigBase, placeholders in a pooled query template are
                // replaced by its Module and its Letter1 plus a pooled suffix. ImportRow copies
                // only columns whose names match dtV, so results must use NomTable and NomChamp. A
                // null DataSet ends the method before any write.
                string tri = StringTable.StringPool.GetString(2008237);
                foreach (SigBase sig in _SigsStatic.SigRegistry)
                {
                    ds = Api.Zselect(cn, tri.Replace(StringTable.StringPool.GetString(26582), sig.Module.ToString()).Replace(StringTable.StringPool.GetString(2008685), sig.Letter1 + StringTable.StringPool.GetString(115331)));
                    if (ds == null) return;
                    Api.TrimEndDataTable(ds.Tables[0]);
                    foreach (DataRow sigRow in ds.Tables[0].Rows)
                    {
                        dtV.ImportRow(sigRow);
                    }
                }

                // One formatted line per pair, in dtV order: the fixed pairs that survived the
                // filter come first, then the imported ones.
                foreach (DataRow r in dtV.Rows)
                {
                    s.AppendFormat(StringTable.StringPool.GetString(2008690), r["NomTable"], r["NomChamp"]);
                }

                // For each pooled parameter key, the value is padded to 10 characters and skipped
                // when blank. Otherwise tcrp maps that tcrpcod to its tcrpgcod. "AB" becomes "AB
                // "; a lookup returning "CD        " adds a line with both codes, while an equal
                // or empty result adds nothing.
                foreach (string module in new string[] {
                    StringTable.StringPool.GetString(274796),
                    StringTable.StringPool.GetString(274817),
                    StringTable.StringPool.GetString(1327460),
                    StringTable.StringPool.GetString(1327481),
                    StringTable.StringPool.GetString(1413655),
                    StringTable.StringPool.GetString(1413676),
                    StringTable.StringPool.GetString(375823),
                    StringTable.StringPool.GetString(375991),
                    StringTable.StringPool.GetString(1167524) })
                {
                    String pivcode = Globals.ParamsMap[module].PadRight(10);
                    if (pivcode != @"          ")
                    {
                        String piv = MercatorController.xFunctions.xLookUpString("tcrp", "tcrpcod", pivcode, "tcrpgcod");
                        if (piv != "")
                        {
                            if (pivcode != piv)
                            {
                                s.AppendLine(StringTable.StringPool.GetString(2008848) + pivcode + StringTable.StringPool.GetString(2008953) + piv + StringTable.StringPool.GetString(2008964));
                            }
                        }
                    }
                }

                // Globals.IsMajuro adds two extra lines between the fixed middle fragments.
                s.AppendLine(StringTable.StringPool.GetString(2008971));
                if (Globals.IsMajuro)
                {
                    s.AppendLine(StringTable.StringPool.GetString(2009255));
                    s.AppendLine(StringTable.StringPool.GetString(2009509));
                }
                s.AppendLine(StringTable.StringPool.GetString(2009643));

                // Distinct values of a pooled column form the groups. For each group, target comes
                // from the first row matched by one filter, and every row matched by a second
                // filter gets lines mapping its own value to target. COMPMED adds one more line
                // per change and four per group.
                DataTable dtGroups = new DataView(dtChanges).ToTable(true, new string[] { StringTable.StringPool.GetString(1830516) });
                foreach (DataRow group in dtGroups.Rows)
                {
                    DataRow[] firstRows = dtChanges.Select(string.Format(StringTable.StringPool.GetString(2010127), group[StringTable.StringPool.GetString(1830516)]));
                    string target = firstRows[0][StringTable.StringPool.GetString(71954)].ToString();
                    foreach (DataRow change in dtChanges.Select(string.Format(StringTable.StringPool.GetString(2010184), group[StringTable.StringPool.GetString(1830516)])))
                    {
                        s.AppendLine(StringTable.StringPool.GetString(2010241) + target + StringTable.StringPool.GetString(2010298) + change[StringTable.StringPool.GetString(71954)].ToString() + StringTable.StringPool.GetString(716892));
                        if (Globals.OptionsValue.Contains("'COMPMED'"))
                            s.AppendLine(StringTable.StringPool.GetString(2010331) + target + StringTable.StringPool.GetString(2010298) + change[StringTable.StringPool.GetString(71954)].ToString() + StringTable.StringPool.GetString(716892));
                        s.AppendLine(StringTable.StringPool.GetString(2010384) + change[StringTable.StringPool.GetString(71954)].ToString() + StringTable.StringPool.GetString(716892));
                    }
                    if (Globals.OptionsValue.Contains("'COMPMED'"))
                    {
                        s.AppendLine(StringTable.StringPool.GetString(2010441) + target + StringTable.StringPool.GetString(2010635));
                        s.AppendLine(StringTable.StringPool.GetString(2010686) + target + StringTable.StringPool.GetString(716892));
                        s.AppendLine(StringTable.StringPool.GetString(2010753));
                        s.AppendLine(StringTable.StringPool.GetString(2010971));
                    }
                }

                // Fixed tail; one line depends on COMPMED, and a blank line separates the two
                // blocks.
                s.AppendLine(StringTable.StringPool.GetString(2011038));
                s.AppendLine(StringTable.StringPool.GetString(2011135));
                s.AppendLine(StringTable.StringPool.GetString(2011232));
                s.AppendLine(StringTable.StringPool.GetString(2011329));
                s.AppendLine(StringTable.StringPool.GetString(2011428));
                if (Globals.OptionsValue.Contains("'COMPMED'"))
                    s.AppendLine(StringTable.StringPool.GetString(2011507));
                s.AppendLine(StringTable.StringPool.GetString(2011582));
                s.AppendLine(StringTable.StringPool.GetString(2011784));
                s.AppendLine();
                s.AppendLine(StringTable.StringPool.GetString(2011940));
                s.AppendLine(StringTable.StringPool.GetString(2011987));
                s.AppendLine(StringTable.StringPool.GetString(2012082));
                s.AppendLine(StringTable.StringPool.GetString(2012131));
                s.AppendLine(StringTable.StringPool.GetString(2012186));
                s.AppendLine(StringTable.StringPool.GetString(2012666));
                s.AppendLine(StringTable.StringPool.GetString(2013136));

                #endregion

                // The script and the optional follow-up share this transaction, and only t.Commit
                // keeps their changes. An exception skips Commit, and disposing the uncommitted
                // SqlTransaction in the finally block rolls it back.
                SqlTransaction t = cn.Connection.BeginTransaction();
                try
                {
                    SqlCommand cmd2 = new SqlCommand(s.ToString(), cn.Connection, t);
                    try
                    {
                        // The wait window is shown only while the script runs and is cleared
                        // before the result is checked.
                        RennoRio.Wait.WaitStatic.WaitWindow(MercatorApi.Api.Iif_langue(Globals.Langue, 6));
                        ds = MercatorApi.Api.Zselect(cn.Connection, cmd2);
                        RennoRio.Wait.WaitStatic.WaitClear();
                        // A null result rolls the transaction back and ends the method; a pooled
                        // message stays on screen during the rollback.
                        if (ds == null)
                        {
                            RennoRio.Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2013588), StringTable.StringPool.GetString(2013649), StringTable.StringPool.GetString(2013708)));
                            MercatorApi.Api.SafeRollback(t);
                            RennoRio.Wait.WaitStatic.WaitClear();
                            return;
                        }

                        // When a tunnel instance exists, the first result set becomes a new cursor
                        // and a command is sent built from pooled lines plus a value from the
                        // second result set's first row. The script must therefore return at least
                        // two result sets with that row present.
                        if (Globals.TunnelInstance != null)
                        {
                            bool resu = Globals.TunnelInstance.DataTableToNewCursor(ds.Tables[0], @"Résultat de l'opération");
                            StringBuilder s2 = new StringBuilder();
                            s2.AppendLine(StringTable.StringPool.GetString(2013776));
                            s2.AppendLine(StringTable.StringPool.GetString(2013881));
                            s2.AppendLine(StringTable.StringPool.GetString(2013942));
                            s2.AppendLine(StringTable.StringPool.GetString(2013979));
                            s2.AppendLine(StringTable.StringPool.GetString(2014024));
                            s2.AppendLine(StringTable.StringPool.GetString(2014059));
                            s2.AppendLine(StringTable.StringPool.GetString(2014076));
                            s2.AppendLine(StringTable.StringPool.GetString(2014111));
                            s2.AppendLine(StringTable.StringPool.GetString(2014210));
                            s2.AppendLine(StringTable.StringPool.GetString(2014340));
                            s2.AppendFormat(StringTable.StringPool.GetString(812308), ds.Tables[1].Rows[0][StringTable.StringPool.GetString(2014397)]);
                            s2.AppendLine(StringTable.StringPool.GetString(2014406));
                            s2.AppendLine(StringTable.StringPool.GetString(2014433));
                            Globals.TunnelInstance.DoCmd(s2.ToString(), true);
                        }

                        // For rows of the first result set matched by a pooled filter,
                        // FileViewFolder gives the old and new record folders. The folder is moved
                        // when only the old one exists and merged when both exist; nothing happens
                        // when the old one is missing. These file moves are outside the SQL
                        // transaction.
                        foreach (DataRow row in ds.Tables[0].Select(StringTable.StringPool.GetString(2014468)))
                        {
                            string oldFolder = FileViewFolder(row[StringTable.StringPool.GetString(71954)].ToString().TrimEnd());
                            string newFolder = FileViewFolder(row[StringTable.StringPool.GetString(1830516)].ToString().TrimEnd());
                            if (MercatorApi.Api.DirectoryExists(oldFolder) && (!(MercatorApi.Api.DirectoryExists(newFolder))))
                            {
                                bool resMove = MercatorApi.Api.MoveFolder(oldFolder, newFolder);
                            }
                            else if (MercatorApi.Api.DirectoryExists(oldFolder) && MercatorApi.Api.DirectoryExists(newFolder))
                            {
                                MercatorApi.Api.MergeFolder(oldFolder, newFolder);
                            }
                        }

                        // Optional follow-up; No goes straight to the commit. Yes reuses cmd2, on
                        // the same connection and transaction, with new text: a plan prefix when
                        // plan is non-empty, then a pooled fragment. A failure rolls back and
                        // returns.
                        if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2014497), StringTable.StringPool.GetString(2014582), StringTable.StringPool.GetString(2014655))))
                        {
                            if (!string.IsNullOrEmpty(plan))
                                cmd2.CommandText = StringTable.StringPool.GetString(2014738) + plan + StringTable.StringPool.GetString(5503);
                            else cmd2.CommandText = "";
                            cmd2.CommandText += StringTable.StringPool.GetString(2014803);
                            if (!MercatorApi.Api.SqlExec(cmd2))
                            {
                                RennoRio.Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2013588), StringTable.StringPool.GetString(2013649), StringTable.StringPool.GetString(2013708)));
                                MercatorApi.Api.SafeRollback(t);
                                RennoRio.Wait.WaitStatic.WaitClear();
                                return;
                            }
                            // Once the follow-up succeeds, tcrpgcod leaves _fieldList, so calling
                            // ChangePlan again on this instance stops at the first check until the
                            // entry is loaded again.
                            _fieldList.Remove("tcrpgcod");
                            if (Globals.TunnelInstance != null)
                            {
                                StringBuilder s3 = new StringBuilder();
                                s3.AppendLine(StringTable.StringPool.GetString(2014059));
                                s3.AppendLine(StringTable.StringPool.GetString(2014876));
                                s3.AppendLine(StringTable.StringPool.GetString(2014983));
                                s3.AppendLine(StringTable.StringPool.GetString(2015064));
                                Globals.TunnelInstance.DoCmd(s3.ToString(), true);
                            }
                        }
                        // Commit runs whether or not the follow-up was chosen, and the application
                        // is then forced to restart.
                        t.Commit();
                        _Divers.ForceRestart();
                    }
                    finally
                    {
                        // cmd2 is disposed even when an exception or an early return leaves the
                        // inner block.
                        if (cmd2 != null)
                            cmd2.Dispose();
                    }
                }
                finally
                {
                    if (t != null)
                        t.Dispose();
                }
            }
        }

        /// <summary>
        /// Takes a pooled template. The first Replace swaps every occurrence of one pooled token
        /// for another, and the second collapses a pooled marker followed by six copies of that
        /// replacement into the marker alone. The order matters because the second pattern can
        /// match text produced by the first.
        /// </summary>
        public override string CreateTableQuery
        {
            get
            {
                return StringTable.StringPool.GetString(2015093)
                    .Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
                    .Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));
            }
        }

        /// <summary>
        /// Passes no table, so BILAN.xml is reloaded from resources on every call; internal callers
        /// doing many lookups can load it once and pass it to LookupLuId.
        /// </summary>
        public string GetLuIdBilan(string g_id)
        {
            return LookupLuId(g_id, null);
        }

        /// <summary>
        /// Any ParamsMap["AF0000"] value other than exactly "5.2.16" throws before g_id is touched.
        /// </summary>
        internal string LookupLuId(string g_id, DataTable dtBilan)
        {
            //Verifier si c'est la bonne version du serveur SQL

            if (Globals.ParamsMap[@"AF0000"] != @"5.2.16")
            {
                throw (new System.ApplicationException(@"La version du serveur SQL n'est pas reconnue pour accomplir cette opération. Cette commande a été réalisée avec la version 5.2.14 du serveur SQL."));
            }

            // Trailing spaces are trimmed, then the value is right-padded with '0' to six
            // characters: "4512" becomes "451200". Longer input is not shortened here, and a null
            // g_id throws at TrimEnd.
            g_id = g_id.TrimEnd().PadRight(6, '0');

            // Without a supplied table, the first table of the BILAN.xml resource is used; if that
            // DataSet cannot be produced, the lookup returns null.
            if (dtBilan == null)
            {
                DataSet ds = Globals.MainResources.XmlToDataSet("BILAN.xml");
                if (ds == null) return null;
                dtBilan = ds.Tables[0];
            }
            //Selon la longueur du g_id originel (entre 2 et 6)
            for (int r = 6; r >= 2; r--)
            {
                // Each pass keeps the first r characters and zero-fills the rest: "451234" tries
                // 451234, 451230, 451200, 451000 and 450000. The first pattern with a match wins,
                // and the search stops at the two-character prefix.
                string newG_id = Api.Left(g_id, r) + Api.Replicate(@"0", 6 - r);
                // The candidate goes through Api.UnquoteSql before it is placed inside the quotes
                // of the DataTable filter expression.
                DataRow[] rows = dtBilan.Select(String.Format(@"g_id='{0}'", Api.UnquoteSql(newG_id)));
                // If several rows match, only the first row's Luid is returned; null is returned
                // when no prefix from six down to two characters matches.
                if (rows.Length > 0) return rows[0]["Luid"].ToString();
            }
            return null;
        }
    }
}
