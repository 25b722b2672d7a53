/*
 * Handles fixed-asset records held in the ESCPTA table: it supplies the form captions, icon,
 * delete guard and table definition, and it enables or locks form controls from each record's
 * SANS_AMORT flag. Each user action first saves the current SigForm through Write. It then gathers
 * input with Dialogs prompts and reads data through Api.Zselect. From there it either updates
 * ESCPTA inside one SqlTransaction, builds journal entries through BookingEngine, or hands the
 * data to Globals.TunnelInstance as a command. Disposal and sale share ImputeCurrent when the
 * IMMMMPU module is active. periodes_imm rebuilds the CPTGENSPERIODES table from
 * Globals.CptaComboPeriodes.
 */
using RennoRio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio._Dialogs;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigGrids;
using RennoRio.Wait;

namespace RennoRio.Sig
{
    /// <summary>
    /// Sig definition bound to module _SigEnum.IMM; the base class receives the module, connection
    /// and control table and this class overrides the IMM-specific members and adds the asset
    /// actions.
    /// </summary>
    public class SigImm : SigBase
    {
        /// <summary>
        /// Backing store for ShortCutKey; nothing here assigns it, so it holds default(eShortcut)
        /// until a caller sets the property.
        /// </summary>
        private eShortcut _ShortCutKey;

        /// <summary>
        /// Passes the fixed module _SigEnum.IMM to SigBase together with the caller's connection
        /// and control table; no IMM-specific state is set up here.
        /// </summary>
        public SigImm(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.IMM, oConn, dt_ctl)
        {
        }

        #region abstract override

        /// <summary>
        /// Builds a new four-language dictionary on every read, so a caller that edits the returned
        /// dictionary does not affect later reads; a customizer implementing ISigCaptionsChanger
        /// may rewrite the entries by reference before they are returned.
        /// </summary>
        public override Dictionary<ApiLangues, string> Caption
        {
            get
            {
                // Keys are ApiLangues values F, E, N and D; PeriodicBookings later reads
                // Caption[Globals.Langue], so each language the application can run in needs an
                // entry here or in the customizer.
                Dictionary<ApiLangues, string> dict = new Dictionary<ApiLangues, string>();
                dict.Add(ApiLangues.F, "Immobilisations");
                dict.Add(ApiLangues.E, "Fixed Assets");
                dict.Add(ApiLangues.N, "Vaste Activa");
                dict.Add(ApiLangues.D, "Anlagen");
                //---CUSTOMIZER
                if (customizer != null)
                    if (customizer is ICustomizers.ISigCaptionsChanger)
                        ((ICustomizers.ISigCaptionsChanger)customizer).ChangeCaptions(ref dict);
                //---CUSTOMIZER
                return dict;
            }
        }
        public override Image Image16
        {
            // Returns the 16-pixel IMM icon from the shared resource table.
            get { return StringTable.Resources2.imm16; }
        }

        public override string SearchDefaultWhereClause
        {
            // Returns an empty string rather than null, so callers can concatenate it without a
            // null check.
            get { return ""; }
        }

        public override eShortcut ShortCutKey
        {
            // Plain get/set over _ShortCutKey with no validation or change notification.
            get { return _ShortCutKey; }
            set { _ShortCutKey = value; }
        }

        public override string RecordDeleteReqSql()
        {
            string ret = "DELETE FROM ESCPTA WHERE N = @N";
            // IndexOf is a substring test over the whole options string, so the option name
            // matches wherever it appears, including inside a longer token.
            if (Globals.MercatorOptions.IndexOf("COMPTA") > -1)
            {
                // Guard text is appended before the terminating semicolon so that every condition
                // stays inside the same WHERE clause.
                ret += " AND N NOT IN (SELECT N FROM IMMNO)";
            }
            if (Globals.MercatorOptions.IndexOf("IMMOSSR") > -1)
            {
                ret += " AND N NOT IN (SELECT N FROM IMMLOTS)";
            }
            if (Globals.MercatorOptions.IndexOf("IMMMMCLASS") > -1)
            {
                // IMMMMPU is checked through its IMMNO column, unlike the two tables above, which
                // are checked through N.
                ret += " AND N NOT IN (SELECT IMMNO FROM IMMMMPU)";
            }
            // The semicolon is added only after all optional guards, whatever combination of
            // options is enabled.
            ret += ";";
            return ret;
        }

        #endregion

        /// <summary>
        /// Sets enabled and locked state on the open form from the current DataSourceRow. The flag
        /// starts as the negation of the row's SANS_AMORT. A linked record named by the closure
        /// column can then switch depreciation off. Eight control sources are enabled or disabled
        /// accordingly and the form is locked when depreciation is off. AfterLeaveControl then
        /// re-applies its rules, and the SANS_AMORT label gets a period suffix.
        /// </summary>
        internal override void ApplyToForm(SigForm sigForm)
        {
            // The closure value is read from a column named through StringTable.StringPool; an
            // empty value skips the linked-record lookup entirely.
            String closure = sigForm.DataSourceRow[StringTable.StringPool.GetString(773372)].ToString();
            // SANS_AMORT must hold a value Convert.ToBoolean accepts; true there means the asset
            // is handled without depreciation, so withDepreciation starts false.
            Boolean withDepreciation = !Convert.ToBoolean(sigForm.DataSourceRow["SANS_AMORT"]);
            if (closure != "")
            {
                // The lookup runs only while depreciation is still on, so a linked record can turn
                // depreciation off but never turn it back on for a row flagged SANS_AMORT.
                if (withDepreciation)
                {
                    // Query text is a pooled prefix plus the database name and a WHERE on X, with
                    // the closure bound to @X.
                    DataSet oRetDC = MercatorApi.Api.Zselect(Globals.RepData, StringTable.StringPool.GetString(153529) + Globals.DatabaseName + " WHERE X = @X", new MercatorSqlParam("X", closure));
                    // Only exactly one matching row overrides the flag; a null result, zero rows
                    // or several rows keep the row's own setting.
                    if (oRetDC != null)
                        if (oRetDC.Tables[0].Rows.Count == 1)
                            withDepreciation = !Convert.ToBoolean(oRetDC.Tables[0].Rows[0]["SANS_AMORT"]);
                }
            }
            // Control sources toggled together; the pooled entry is the one source with an extra
            // condition below, and every other source follows withDepreciation alone.
            List<String> sources = new List<String> { "0", "11", "2", "21", "12", StringTable.StringPool.GetString(1697712), "1", "71" };
            foreach (String source in sources)
            {
                // FindMovableControlsBySource may return several controls for one source, and all
                // of them are updated.
                List<Control> controls = sigForm.FindMovableControlsBySource(source);
                foreach (Control control in controls)
                {
                    if (source == StringTable.StringPool.GetString(1697712))
                    {
                        // This source is enabled only when depreciation is on and
                        // Globals.PeridocityImm is Monthly; with depreciation on but another
                        // periodicity it stays disabled.
                        control.Enabled = withDepreciation && Globals.PeridocityImm == PeriodicityEnum.Monthly;
                    }
                    else
                    {
                        control.Enabled = withDepreciation;
                    }
                }
            }
            // IsLocked mirrors withDepreciation and is set before AfterLeaveControl runs, because
            // that method reads IsLocked for source 1017.
            if (!withDepreciation)//SANS AMORTISSEMENTS
            {
                sigForm.IsLocked = true;
            }
            else
            {
                sigForm.IsLocked = false;
            }
            // Passing null as the control re-evaluates every rule in AfterLeaveControl rather than
            // one field.
            AfterLeaveControl(sigForm, null);
            List<Control> noDepreciationControls = sigForm.FindMovableControlsBySource("SANS_AMORT");
            foreach (Control noDepreciationControl in noDepreciationControls)
            {
                // The label text is reset on every call so that the period suffix below is never
                // appended twice when the form is re-applied.
                noDepreciationControl.Text = _Divers.Iif_langue(Globals.Langue, "Sans amortissements", "Without depreciation", "Nichts Abschreibung");
                // The suffix is added only when the row itself is flagged SANS_AMORT, not when
                // depreciation was switched off through the linked record.
                if (Convert.ToBoolean(sigForm.DataSourceRow["SANS_AMORT"]))
                {
                    if (sigForm.DataSourceRow["PERIODE_DE"].ToString() != "")
                    {
                        // Looks up the start period in Globals.PeriodesCptaImm with a pooled
                        // filter format around PERIODE_DE; the first match's LIB is appended after
                        // a pooled separator, and no match leaves the bare label.
                        DataRow[] periodRows = Globals.PeriodesCptaImm.Select(String.Format(StringTable.StringPool.GetString(72234), sigForm.DataSourceRow["PERIODE_DE"]));
                        if (periodRows.Length > 0)
                            noDepreciationControl.Text = noDepreciationControl.Text + StringTable.StringPool.GetString(5243) + periodRows[0]["LIB"].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies field-dependent enabling after the user leaves a field, and also when
        /// ApplyToForm calls it with a null control. Sources 1010, 1019 and 1009 follow the
        /// POSTES_ENREG count. Source 1017 follows a pooled column and the form lock.
        /// </summary>
        public override void AfterLeaveControl(SigForm sigForm, Control control)
        {
            // Nothing changes while the form's filter button is visible.
            if (((Control)sigForm.FilterButton).Visible)
                return;

            List<Control> controls = sigForm.FindMovableControlsBySource("1010");
            foreach (Control sourceControl in controls)
            {
                // POSTES_ENREG is converted to Int32 and must be numeric; 0 disables these
                // controls and any positive count such as 3 enables them.
                sourceControl.Enabled = Convert.ToInt32(sigForm.DataSourceRow["POSTES_ENREG"]) > 0;
            }
            controls = sigForm.FindMovableControlsBySource("1019");
            foreach (Control sourceControl in controls)
            {
                sourceControl.Enabled = Convert.ToInt32(sigForm.DataSourceRow["POSTES_ENREG"]) > 0;
            }
            controls = sigForm.FindMovableControlsBySource("1009");
            foreach (Control sourceControl in controls)
            {
                sourceControl.Enabled = Convert.ToInt32(sigForm.DataSourceRow["POSTES_ENREG"]) > 0;
            }
            controls = sigForm.FindMovableControlsBySource("1017");
            foreach (Control sourceControl in controls)
            {
                // Enabled only when the pooled column equals exactly 1 and the form is unlocked;
                // for example, a value of 1 on a record without depreciation still stays disabled
                // because ApplyToForm locked the form.
                sourceControl.Enabled = Convert.ToInt32(sigForm.DataSourceRow[StringTable.StringPool.GetString(1697712)]) == 1 && sigForm.IsLocked == false;
            }
        }

        /// <summary>
        /// Extends the base action dictionary with the CREATE_PURCHASES entry and its French,
        /// English and German labels.
        /// </summary>
        internal override StringTable.SigEnumDictionary CreateSigDictionary()
        {
            // Starts from the base dictionary so that every inherited action stays available
            // alongside the new one.
            var oRet = base.CreateSigDictionary();
            oRet.Add("CREATE_PURCHASES",
                new StringTable.SigEnumItem("CREATE_PURCHASES",
                    "Créer les immos depuis fact various",
                    "Create item from purchases",
                    "Erstellen immos von Kauf Sonstige"
                    ));
            return oRet;
        }
        /// <summary>
        /// Builds fixed-asset candidates from purchase invoice lines. It saves the current form
        /// when one is given, reuses an already open SigImmCreateForm if there is one, and asks for
        /// a date range. It then reads LNHFACT lines joined to FACTSA headers and opens a
        /// SigImmCreateForm over the trimmed result.
        /// </summary>
        public void CreateFromPurchases(SigForm sigForm)
        {
            // A failed save stops the whole action, so no purchase import starts from unsaved form
            // data; a null sigForm skips the save.
            if (sigForm != null)
                if (!Write(sigForm)) return;

            // Only one SigImmCreateForm is kept: an open one is brought to the front and no new
            // query runs.
            foreach (Form f in Application.OpenForms)
            {
                if (f is RennoRio.Forms.Sig.SigImmCreateForm)
                {
                    f.Activate();
                    return;
                }
            }

            DialogAskComboRet[] diaFacts = Dialogs.AskPeriods(_Divers.Iif_langue(Globals.Langue, "Période des fact. various", "Period of various purchases", "Zeitraum von Kauf verschiedenen"));
            // A null array means the user cancelled the period dialog.
            if (diaFacts == null) return;

            // Parameter key whose value picks the SIG_USER_PROP table variant joined below.
            String groupKey = StringTable.StringPool.GetString(2032597);
            // The table name suffix comes from Globals.ParamsMap[groupKey]: an empty value joins
            // plain SIG_USER_PROP, while a value such as ABC joins SIG_USER_PROP_ABC followed by a
            // pooled suffix. The LEFT OUTER JOIN keeps invoice lines that have no property row,
            // with PRECEPART then null.
            String oSql = String.Format("SELECT SIG_USER_PROP{0}.PRECEPART,FACTSA.CODE AS N_TIERS,LNHFACT.DESIGNC1,LNHFACT.GENCODE,LNHFACT.N_ANA1,LNHFACT.MONTANTTCD,FACTSA.PIECE AS N_PIECE,LNHFACT.PIECE AS N_LIGNE " +
                "FROM LNHFACT INNER JOIN FACTSA ON LNHFACT.NFACT = FACTSA.NFACT " +
                "LEFT OUTER JOIN SIG_USER_PROP{0} ON LNHFACT.N_ANA1=SIG_USER_PROP{0}.N_ANA " +
                "WHERE FACTSA.DATE BETWEEN @DATE_DEB AND @DATE_FIN", (Globals.ParamsMap[groupKey] == "" ? "" : "_" + Globals.ParamsMap[groupKey] + StringTable.StringPool.GetString(16911)));

            // The first dialog entry is the lower bound and the second the upper bound of the
            // BETWEEN, both sent as Char parameters.
            DataSet oRet = Api.Zselect(Globals.RepData, oSql, new MercatorSqlParam("DATE_DEB", diaFacts[0].Id, SqlDbType.Char), new MercatorSqlParam("DATE_FIN", diaFacts[1].Id, SqlDbType.Char));
            if (oRet == null) return;
            // An empty result shows a stop message and ends without opening the form.
            if (oRet.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            // Trailing spaces are trimmed from every value before the table is handed to the
            // creation form.
            Api.TrimEndDataSet(oRet);

            // The creation form receives the raw invoice-line table and the originating sigForm,
            // which may be null, and is shown modeless with Globals.iw as owner.
            SigImmCreateForm sigImm = new SigImmCreateForm(oRet.Tables[0], sigForm);
            sigImm.Show(Globals.iw);
        }

        /// <summary>
        /// Recomputes ACHATC for assets with IMM=1 and writes the new values in one transaction. It
        /// saves the form, runs a pre-check query and asks for the exercise and confirmation. Each
        /// selected asset is then updated, spread over periods when its NV_NBRX is 2, and the
        /// ImmData grids are refilled after a successful commit.
        /// </summary>
        public void Reevaluate(SigForm sigForm)
        {
            if (sigForm != null)
                if (!Write(sigForm)) return;

            // The current form filter is added as an AND clause with a pooled closing fragment; an
            // empty filter adds nothing.
            String oSql = "SELECT count(*) AS N FROM ESCPTA WHERE IMM=1" + (sigForm.FilterCriteria == "" ? "" : " AND " + sigForm.FilterCriteria + StringTable.StringPool.GetString(16911));
            DataSet oRet = Api.Zselect(Globals.RepData, oSql);
            if (oRet == null) { return; }

            // When the check query returns any row, every row's COMPTE value is listed in a stop
            // message and the method ends before the exercise prompt.
            if (oRet.Tables[0].Rows.Count > 0)
            {
                String message = _Divers.Iif_langue(Globals.Langue,
                    "Impossibles, des articles sont liés aux fiches immobilisations suivantes: ",
                    "Impossible. Some items are assigned to the next fixed assets: ",
                    "nicht möglich. Einige Gegenstände werden von den folgenden festen Vermögenswerte zugeordnet:");
                foreach (DataRow oRowDC in oRet.Tables[0].Rows)
                {
                    message += "\n" + oRowDC["COMPTE"].ToString();
                }
                Dialogs.Stop(message);
                return;
            }

            // A null answer means the user cancelled the exercise choice; NumericId and Lib of the
            // answer are used throughout the rest of the method.
            DialogAskComboRet exerciceRet = Dialogs.AskExercice(_Divers.Iif_langue(Globals.Langue,
                    "Réévaluer les immos selon les prix actuels",
                    "Re-evaluate the fixed assets prices",
                    "Um die Preise für Immobilien neu zu bewerten"
                    ));
            if (exerciceRet == null) return;

            // The confirmation wording depends on whether a filter is active; both versions end
            // with the chosen exercise label.
            if (sigForm.FilterCriteria == "")
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                    "Confirmez-vous cette opération ?",
                    "Are you sure to perform this?",
                    "Sind Sie sicher, dies durchführen?"
                    ) + "\n" + _Divers.Iif_langue(Globals.Langue,
                    "N° de compte immo: ", "Fixed asset nbr: ", "Fest um Nbr: ") + exerciceRet.Lib)) return;
            }
            else
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                    "Ceci réévaluera toutes les valeurs des fiches en cours.\nConfirmez-vous?",
                    "This will re-evaluate all fixed assets' values in progress.\nAre you sure to perform this?",
                    "Dies wird erneut auswerten alle fest Vermögenswerte der Werte bei bei laufenden.Sind Sie sicher dies durchzuführen?"
                    ) + "\n" + _Divers.Iif_langue(Globals.Langue,
                    "N° de compte immo: ", "Fixed asset nbr: ", "Fest um Nbr: ") + exerciceRet.Lib)) return;
            }

            String checkSql = "SELECT ACHATC,PERITES,RESEMPHT,ANAAPLLN1,NV_NBRX FROM V35IMMOS WHERE IMM = 1";
            if (sigForm.FilterCriteria == "")
            {
                checkSql = checkSql.Replace(" AND ANAAPLLN1 = @ANAAPLLN1 AND NV_NBRX = @NV_NBRX", "");
            }
            else
            {
                // With a filter, every '*' character in the query text is replaced by the filter
                // criteria.
                checkSql = checkSql.Replace("*", sigForm.FilterCriteria);
            }

            // The chosen exercise's NumericId is bound as a TinyInt @ANAAPLLN1 parameter.
            oRet = Api.Zselect(Globals.RepData, checkSql, new MercatorSqlParam("ANAAPLLN1", exerciceRet.NumericId, SqlDbType.TinyInt));
            if (oRet == null) return;
            // A true NV_NBRX in the first row stops the run with a message naming the exercise
            // label.
            if (Convert.ToBoolean(oRet.Tables[0].Rows[0]["NV_NBRX"])) { Dialogs.Stop(String.Format(_Divers.Iif_langue(Globals.Langue,
                "Les immos {0} sont liées à plusieurs N° de compte!\nVeuillez définir une seule période de valeur pour pouvoir réévaluer.",
                "The fixed assets {0} are linked to several account number!\nPlease set only one fixed asset value period and try again",
                "Soliede {0} sind mit mehreren Konto-Nummer verbunden! Bitte nur eine feste Vermögenswert Wert Zeitraum ausfüllen und versuchen Sie es erneut"
                ), exerciceRet.Lib)); return; }

            // Selects the assets to re-evaluate: IMM=1, positive ACHATC and SANS_AMORT=0. The view
            // supplies the rate, count and period fields used in the loop, and the LEFT OUTER JOIN
            // adds N_EQUIV, defaulting to an empty string when no property row exists.
            oSql = "SELECT V35IMMOS.COMPTE,V35IMMOS.LIBELLE,V35IMMOS.ANAAPLLN1,V35IMMOS.NV_NBRX,V35IMMOS.PERITES,V35IMMOS.RESEMPHT," +
            "V35IMMOS.N_PIECEN,V35IMMOS.ACHATDT,V35IMMOS.DECOMPTD,V35IMMOS.VALO_AL_DEV,V35IMMOS.ACHATC," +
            "V35IMMOS.AMORTSIT1,V35IMMOS.AMORTSIC1,V35IMMOS.NVAMORTSIT1," +
            "ISNULL(SIG_USER_PROP{0}.N_EQUIV,'') AS N_EQUIV " +
            "FROM V35IMMOS " +
            "LEFT OUTER JOIN SIG_USER_PROP{0} ON V35IMMOS.ANAAPLLN1=SIG_USER_PROP{0}.N_ANA " +
            "WHERE IMM = 1 AND ACHATC > 0 AND (AMORTSIT1>0 OR AMORTSIC1>0 OR ACHATC>0) " +
            "AND SANS_AMORT=0 AND ANAAPLLN1 = @ANAAPLLN1 AND NV_NBRX = @NV_NBRX";

            if (sigForm.FilterCriteria == "")
            {
                // Without a filter the exercise and NV_NBRX conditions are removed, so every
                // qualifying asset is processed.
                oSql = oSql.Replace(" AND ANAAPLLN1 = @ANAAPLLN1 AND NV_NBRX = @NV_NBRX", "");
            }
            else
            {
                oSql = oSql.Replace("*", sigForm.FilterCriteria);
            }

            oRet = Api.Zselect(Globals.RepData, oSql, new MercatorSqlParam("ANAAPLLN1", exerciceRet.NumericId, SqlDbType.TinyInt));
            if (oRet == null) return;
            // No qualifying asset shows a stop message before any connection or transaction is
            // opened.
            if (oRet.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            Api.TrimEndDataSet(oRet);

            // hasError is the single flag that decides between rollback and commit after the loop;
            // updatedCount counts assets whose first ACHATC update succeeded.
            Boolean hasError = false;
            Int32 updatedCount = 0;

            // The progress bar is sized to the number of selected assets and advanced once per
            // asset.
            Progress.ProgressCreate(oRet.Tables[0].Rows.Count);
            // A dedicated connection is opened for the transaction; a null Connection ends the
            // method.
            MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true);
            if (connection.Connection == null) return;

            // Every update below runs in this one transaction, so a failure on any asset rolls
            // back all assets already processed.
            SqlTransaction transaction = connection.Connection.BeginTransaction();
            try
            {
                // One SqlCommand is reused for every statement; its parameters are cleared before
                // each new CommandText so that no value from the previous statement is carried
                // over.
                using (SqlCommand command = new SqlCommand("", connection.Connection))
                {
                    command.CommandTimeout = Globals.SqlTimeoutSeconds;
                    // ADO.NET requires a command on a connection with a pending local transaction
                    // to be enlisted in it, otherwise execution throws.
                    command.Transaction = transaction;

                    foreach (DataRow oRowImmo in oRet.Tables[0].Rows)
                    {
                        Progress.ProgressIncrement(1);

                        String sql = "SELECT COEFF FROM BARAMORT WHERE ANAAPLLN1=@ANAAPLLN1 AND NV_NBRX=@NV_NBRX AND ANNEE=@ANNEE";
                        command.Parameters.Clear();
                        command.CommandText = sql;
                        // Reads the coefficient rows through the transaction's connection; a null
                        // result flags an error and leaves the loop.
                        DataSet coeffSet = Api.Zselect(connection.Connection, command,
                            new MercatorSqlParam("ANAAPLLN1", exerciceRet.NumericId, SqlDbType.TinyInt),
                            new MercatorSqlParam("N", oRowImmo["COMPTE"], SqlDbType.Char));

                        if (coeffSet == null)
                        {
                            hasError = true;
                            break;
                        }
                        // An asset with a coefficient row whose NV_NBRX is 0 is skipped without
                        // any update.
                        DataRow[] acRow = coeffSet.Tables[0].Select("NV_NBRX=0");
                        //Evaluer

                        if (acRow.Length > 0) { continue; }

                        Double purchaseValue = Convert.ToDouble(oRowImmo["ACHATC"]);
                        Double lossRate = Convert.ToDouble(oRowImmo["PERITES"]);
                        Double residualRate = Convert.ToDouble(oRowImmo["RESEMPHT"]);
                        Double valuation = Convert.ToDouble(oRowImmo["VALO_AL_DEV"]);

                        // DECOMPTD may be null; it then counts as 0 in the spread calculation
                        // below.
                        Int32 decompte = 0;

                        if (oRowImmo["DECOMPTD"] != System.DBNull.Value)
                            decompte = Convert.ToInt32(oRowImmo["DECOMPTD"]);
                        Int32 nvNbrx = Convert.ToInt32(oRowImmo["NV_NBRX"]);
                        // New value = purchase value × (loss rate + residual rate) / 100, rounded
                        // to Globals.DEC_DEV_C decimals. Example: ACHATC 10000, PERITES 5,
                        // RESEMPHT 15 gives 10000 × 20 / 100 = 2000.
                        Double evaluated = Math.Round(purchaseValue * (lossRate + residualRate) / 100, Globals.DEC_DEV_C);

                        // First writes the full evaluated amount; the spreading loop below may
                        // then overwrite ACHATC with per-period amounts.
                        sql = @"UPDATE ESCPTA SET ACHATC=@ACHATC WHERE N=@N AND NV_NBRX=@NV_NBRX";
                        command.CommandText = sql;
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("N", oRowImmo["COMPTE"]).SqlDbType = SqlDbType.Char;
                        SqlParameter oParamExercice = command.Parameters.AddWithValue("ANAAPLLN1", exerciceRet.NumericId);
                        SqlParameter oParamEvaluer = command.Parameters.AddWithValue("ACHATC", evaluated);

                        command.Parameters.AddWithValue("CPTEST", Globals.ParamsMap["CPTEST"]).SqlDbType = SqlDbType.Char;

                        // ZstoperrorString1 is set to the current account before each SqlExec in
                        // this loop, so it always matches the asset being written.
                        Api.ZstoperrorString1 = oRowImmo["COMPTE"].ToString();
                        // A failed update flags the error and leaves the asset loop; the rollback
                        // happens after the loop.
                        if (!Api.SqlExec(command))
                        {
                            hasError = true;
                            break;
                        }

                        updatedCount++;

                        Double spreadPercent;

                        // A VALO_AL_DEV of -1 derives the per-period percentage from the remaining
                        // periods: 100 / (DECOMPTD − exercise + 1). Example: DECOMPTD 5 and
                        // exercise 1 give 100 / 5 = 20 percent. A zero period count yields 0, and
                        // any other VALO_AL_DEV is used directly as the percentage.
                        if (valuation == -1)
                        {
                            spreadPercent = (decompte - exerciceRet.NumericId + 1) == 0 ? 0 : 100 / (decompte - exerciceRet.NumericId + 1);
                        }
                        else
                        {
                            spreadPercent = valuation;
                        }
                        // Spreading runs only for NV_NBRX 2 with a positive amount and percentage;
                        // NV_NBRX 3 is refused below, and other values keep the single update
                        // already made.
                        if (evaluated > 0.0 && nvNbrx == 2 && spreadPercent > 0)//Etalé sur les périodes
                        {
                            // The remaining amount starts at the full value and each period
                            // subtracts one share. The loop stops once the remainder falls to a
                            // tenth of a share or less. Example: 1000 at 30 percent gives shares
                            // of 300 and a threshold of 30, leaving 700, 400, 100 and then −200.
                            Double acum_valo_al_dev = evaluated;
                            Int32 per = 0;
                            while (acum_valo_al_dev > evaluated * spreadPercent / 100 / 10)
                            {
                                per++;
                                // The period key is the exercise plus the period offset, padded
                                // left to three characters and followed by three spaces; exercise
                                // 1 and offset 2 give "  3" plus three spaces.
                                DataRow[] row = Globals.PeriodesCptaImm.Select(String.Format(StringTable.StringPool.GetString(72234), (Convert.ToString(exerciceRet.NumericId + per).PadLeft(3) + "   ")));
                                // A missing period shows a message, flags the error and ends only
                                // the spreading loop; hasError then skips the final statement for
                                // this asset and forces the rollback.
                                if (row.Length == 0)
                                {
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                    "Les périodes pour ce compte ne couvrent plus l'imputation choisie.\nLa valeur de l'immo. n'est pas totalement étalée",
                                    "Periods for this account doesn't cover the imputation choosen.\nIn this case fixed asset total value is not exploited.",
                                    "Zeiträume für dieses Konto muss den Zuordnung.Im diesem Fall wählen die Verwendung nicht fest Asset erzeugen auf Kosten gesamt ein Wert."));
                                    hasError = true;
                                    break;
                                }
                                // Each period's share is rounded separately, so the rounding
                                // differences collect in the remainder.
                                var periodAmount = Math.Round(evaluated * spreadPercent / 100, Globals.DEC_DEV_C);
                                acum_valo_al_dev -= periodAmount;
                                // The last period absorbs the remainder, positive or negative, so
                                // the shares add up to the evaluated value; in the 1000 example
                                // the fourth period gets 300 − 200 = 100.
                                if (acum_valo_al_dev <= evaluated * spreadPercent / 100 / 10)
                                {
                                    periodAmount += acum_valo_al_dev;
                                }

                                sql = "UPDATE ESCPTA SET ACHATC=@ACHATC,VALO_AL_DEV=@VALO_AL_DEV,PERIODE_DE=@PERIODE_DE,SANS_AMORT=@SANS_AMORT WHERE N=@N AND NV_NBRX=@NV_NBRX";
                                command.Parameters.Clear();
                                command.CommandText = sql;

                                command.Parameters.AddWithValue("N", oRowImmo["COMPTE"]).SqlDbType = SqlDbType.Char;
                                oParamExercice = command.Parameters.AddWithValue("ANAAPLLN1", exerciceRet.NumericId);
                                oParamEvaluer = command.Parameters.AddWithValue("ACHATC", periodAmount);
                                // The period's COLUMN is used as a 1-based row position in
                                // Globals.PeriodesCptaImm, so a COLUMN of 3 reads the X of
                                // Rows[2].
                                command.Parameters.AddWithValue(StringTable.StringPool.GetString(108798), Globals.PeriodesCptaImm.Rows[Convert.ToInt32(row[0]["COLUMN"]) - 1]["X"]).SqlDbType = SqlDbType.Char;
                                command.Parameters.AddWithValue("CPTEST", Globals.ParamsMap["CPTEST"]).SqlDbType = SqlDbType.Char;

                                Api.ZstoperrorString1 = oRowImmo["COMPTE"].ToString();
                                if (!Api.SqlExec(command))
                                {
                                    hasError = true;
                                    break;
                                }
                            }
                        }
                        else if (evaluated > 0.0 && nvNbrx == 3 && spreadPercent > 0)//Récurrent
                        {
                            // NV_NBRX 3 shows a stop message and flags the error, which makes the
                            // whole run roll back.
                            Dialogs.Stop("Operation not supported in LIVE version.");
                            hasError = true;
                        }

                        // Once its updates succeed, each asset runs a final statement made of a
                        // pooled prefix, the database name and the asset number as @N.
                        if (!hasError)
                        {
                            command.Parameters.Clear();
                            command.CommandText = StringTable.StringPool.GetString(153529) + Globals.DatabaseName + ",@N";
                            command.Parameters.AddWithValue("N", oRowImmo["COMPTE"]).SqlDbType = SqlDbType.Char;
                            Api.ZstoperrorString1 = oRowImmo["COMPTE"].ToString();
                            if (!Api.SqlExec(command))
                            {
                                hasError = true;
                                break;
                            }
                        }
                    }
                }
                // hasError covers every failure path inside the loop; either the whole run is
                // rolled back or it is committed in one step.
                if (hasError)
                {
                    Api.SafeRollback(transaction);
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                        "Une erreur est survenue durant la réévaluation. Aucun changement n'a été appliqué.",
                        "An error occured while re-evaluation. No changes have been applied.",
                        "Bei den erneuten Beurteilung ist ein Fehler. Es wurden keine Änderungen werden angewendet."));
                }
                else
                {
                    // Commit makes all asset updates visible together; nothing is written before
                    // this point.
                    transaction.Commit();
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Opération terminée", "Operation Ok", "Vorgang Ok" + updatedCount.ToString() + StringTable.StringPool.GetString(4744)));
                }
            }
            finally
            {
                // The transaction is disposed even when an exception escapes the loop; the
                // connection is closed only after this block.
                if (transaction != null) ((IDisposable)transaction).Dispose();
            }

            Progress.ProgressDestroy();
            // Errors while closing or disposing the connection are swallowed because the work is
            // already committed or rolled back.
            try
            {
                connection.Connection.Close();
                connection.Connection.Dispose();
            }
            catch { }
            // After a successful commit, the ImmData grids on the form are refilled so they show
            // the re-evaluated values.
            if (!hasError)
            {
                List<Control> immDataControls = sigForm.FindMovableControlsByType(typeof(RennoRio.Forms.Sig.SigGrids.ImmData));
                foreach (Control immDataControl in immDataControls)
                {
                    ((RennoRio.Forms.Sig.SigGrids.ImmData)immDataControl).FillWithData();
                }
            }
        }

        /// <summary>
        /// Retourne le journal en cours de saisie s'il existe
        /// ou lance une fenêtre de demande de journal.
        /// </summary>
        /// <returns>Code journal ou "" si annulation par l'utilisateur</returns>
        private String AskJournalCode()
        {
            // The journal comes from Globals.ParamsMap["COURRIER"]. When that value is empty or
            // equals a pooled marker the user is asked. Any other value is padded and checked for
            // existence before it is used.
            String journal;
            if (Globals.ParamsMap["COURRIER"] == StringTable.StringPool.GetString(131040) || Globals.ParamsMap["COURRIER"] == "")
            {
                // The dialog is opened with AskPieceEnum.C, a length of 4, false and a pooled
                // value; a null answer is turned into the empty-string cancel result.
                DialogAskPieceRet oRetJ = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue, "Selectionnez un journal", "Choose journal", "Wählen Sie eine Zeitung"),
                            AskPieceEnum.C, 4, false, StringTable.StringPool.GetString(1327394));
                if (oRetJ == null) return "";
                journal = oRetJ.Journal;
            }
            else
            {
                // The stored code is padded to five characters, the width of the JOURNAL columns,
                // so "AB" becomes "AB   " both for the lookup and for the returned value.
                journal = Globals.ParamsMap["COURRIER"].PadRight(5);
                // A blank lookup result means no COURRIER row has that DC code; the user is told
                // and the empty-string cancel result is returned.
                if (MercatorController.xFunctions.xLookUpString("COURRIER", "DC", journal, "DC").Trim() == "")
                {
                    Dialogs.Stop(String.Format(_Divers.Iif_langue(Globals.Langue, "Le journal '{0}' n'existe pas. Opération annulée", "The journal '{0}' doesn't exist. Action cancelled", "Das Journal '{0}' nicht vorhanden ist. Aktion abgebrochen"), journal.Trim()));
                    return "";
                }
            }
            // Callers treat a code that trims to an empty string as a cancellation.
            return journal;
        }

        /// <summary>
        /// Generates the depreciation entries for a chosen period. It saves the form, optionally
        /// limits the selection to the form filter, checks that nothing in the period is already
        /// booked and asks for a journal. With the IMMMMPU module each header row becomes one
        /// BookingEngine entry, with analytic lines, inside one shared transaction, followed by
        /// DATEEVAL updates and a history view. Without the module both result tables are passed to
        /// Globals.TunnelInstance.
        /// </summary>
        public void PeriodicBookings(SigForm sigForm)
        {
            if (sigForm != null)
                if (!Write(sigForm)) return;

            // The restriction stays empty unless the user explicitly chooses to apply the active
            // filter.
            String filterClause = "";
            if (sigForm != null)
            {
                if (sigForm.FilterCriteria != "")
                {
                    string caption = Caption[Globals.Langue];
                    // The caption is lower-cased for every language except D before it is placed
                    // inside the question.
                    if (Globals.Langue != ApiLangues.D) caption = caption.ToLower();
                    Int32 answer = Dialogs.AnswerYesNoCancel(
                        String.Format(_Divers.Iif_langue(Globals.Langue,
                        "Faut-il limiter les OD de cet index de {0} à la sélection en cours ?",
                        "Do you want to restrict '{0}' system bookings by current filter?",
                        "Sie möchten '{0}' Systemsachverhalte von der aktuellen Filter einschränken?"), caption)
                        + "\n" + sigForm.FilterCriteria);
                    //1=yes 2=no 3=annuler
                    if (answer == 3) return;
                    // The clause starts with a newline and WHERE so that it can be inserted into
                    // the SQL texts below; the pooled suffix closes the filter expression.
                    if (answer == 1) filterClause = "\nWHERE " + sigForm.FilterCriteria + StringTable.StringPool.GetString(16911);
                }
            }

            DialogAskComboRet[] diaFacts = Dialogs.AskPeriods(_Divers.Iif_langue(Globals.Langue, "Période de l'amort. mouvement", "Period of depreciation movement", "Um Zeitraum der Abschreibung Bewegung"));
            if (diaFacts == null) return;

            // ROW_NUMBER over X_PIECEN numbers the movements 1, 2, 3… in voucher order and exposes
            // them as N_PIECE, with X_PIECEN repeated as N_PIECEN.
            String oSql = "SELECT ROW_NUMBER() OVER(ORDER BY X_PIECEN) AS N_PIECE,X_PIECEN AS N_PIECEN,* FROM V35STATS_IMMOS_MV" + filterClause + " ORDER BY X_PIECEN";

            DataSet oRetPer = Api.Zselect(Globals.RepData, oSql,
                new MercatorSqlParam("X_PER", diaFacts[0].Id, SqlDbType.Char));

            if (oRetPer == null) return;

            // Only the first row is checked; a true NV_NBRX asks whether to reset the default
            // account number, and Cancel stops the run.
            DataRow oRowPer = oRetPer.Tables[0].Rows[0];

            if (Convert.ToBoolean(oRowPer["NV_NBRX"]))
            {
                if (!Dialogs.AnswerOkCancel(String.Format(_Divers.Iif_langue(Globals.Langue,
                    "Cette période appartient à un exercice avec plusieurs N°AL.\nSouhaitez-vous purger l'AL par défaut ({0})?",
                    "This period is linked to several AL.\nDo you want to reset the default account number ({0})?",
                    "Dieser Zeitraum ist mit mehreren AL verknüpft.Möchten Sie den Standard-Kontonummer ({0}) zurücksetzen?"
                    ), diaFacts[0].Lib))) return;
            }
            // The final confirmation shows the period label, the voucher label and, when a filter
            // is active, a pooled label followed by the filter text.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                "Vous allez purger l'amortissement du mois/année",
                "You are going to reset the depreciation for the month",
                "Sie sind dabei, die Abschreibung für den Monat gehen zurückzusetzen"
                ) + diaFacts[0].Lib + _Divers.Iif_langue(Globals.Langue,
                "\nN° de pièce: ", "\nVoucher: ", "\nSchein: ") + diaFacts[1].Lib + StringTable.StringPool.GetString(254179)
                + (filterClause != "" ? "\n" + _Divers.Iif_langue(Globals.Langue,
                StringTable.StringPool.GetString(1655318), StringTable.StringPool.GetString(1655351), StringTable.StringPool.GetString(1654909))
                + StringTable.StringPool.GetString(5496) + sigForm.FilterCriteria : ""))) return;

            // The SQL comes from a pooled text, with one pooled fragment swapped for another and
            // each newline followed by six repetitions of that fragment collapsed to a bare
            // newline, the same clean-up used in CreateTableQuery.
            oSql = StringTable.StringPool.GetString(2039455).Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace("\n" + Api.Replicate(StringTable.StringPool.GetString(113282), 6), "\n");
            if (filterClause != "")
            {
                // With a restriction, the WHERE clause is inserted right after a pooled marker
                // fragment in that SQL text.
                oSql = oSql.Replace(StringTable.StringPool.GetString(2043217), StringTable.StringPool.GetString(2043217) + filterClause);
            }

            // The result is expected to hold the entry lines in Tables[0] and one row per entry in
            // Tables[1]; X_PER and X_EXE come from the two period answers.
            DataSet oRet = Api.Zselect(Globals.RepDataValue, oSql,
                new MercatorSqlParam("X_PER", diaFacts[0].Id, SqlDbType.Char),
                new MercatorSqlParam("X_EXE", diaFacts[1].Id, SqlDbType.Char));
            if (oRet == null) return;
            if (oRet.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }

            // An aggregate over Tables[0] built from pooled expression and filter strings; any
            // positive result means entries already exist and the run stops before a journal is
            // requested.
            Int32 alreadyBooked = Convert.ToInt32(oRet.Tables[0].Compute(StringTable.StringPool.GetString(2043244), StringTable.StringPool.GetString(2043271)));
            if (alreadyBooked > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2043310), StringTable.StringPool.GetString(2043385), StringTable.StringPool.GetString(2043470)));
                return;
            }

            // The journal is asked only after every check has passed, so cancelling it leaves
            // nothing written.
            String journal = AskJournalCode();
            if (journal.Trim() == "") return;

            // With the IMMMMPU module the entries are built here; without it the work is handed to
            // the Tunnel command at the end.
            if (_Divers.IsModuleSelnora("IMMMMPU"))
            {
                // Length of a pooled line field, used to cut ECR_COURRIER when filling N_TIERS.
                Int32 tiersLength = Globals.EngineCptaInstance.FieldListLignes[StringTable.StringPool.GetString(274489)].Length;
                Int32 bookingCount = 0;
                // Starting at the extremes lets the first saved entry set both bounds; they frame
                // the piece range shown in the history view.
                Int64 firstPiece = Int64.MaxValue;
                Int64 lastPiece = Int64.MinValue;
                Api.TrimEndDataSet(oRet);
                // The GEN sig is given to InsertAccount for every line so that accounts are
                // resolved against the general ledger.
                SigBase sigGen = _SigsStatic.SigByModule(_SigEnum.GEN);

                // The connection is disposed when the using block ends, which raises Disposing and
                // clears the BookingEngine dataset cache through OnConnectionDisposing.
                using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    if (connection.Connection == null) return;
                    connection.Disposing += new EventHandler(OnConnectionDisposing);
                    Progress.ProgressCreate(oRet.Tables[1].Rows.Count);
                    // All entries share this transaction; any failure calls AbortBooking, which
                    // rolls back every entry saved so far.
                    SqlTransaction transaction = connection.Connection.BeginTransaction();

                    try
                    {
                        foreach (DataRow oRowImmo in oRet.Tables[1].Rows)
                        {
                            Progress.ProgressIncrement(1);

                            // A new engine is opened per header row on the shared transaction, so
                            // each entry is built and saved separately while staying inside the
                            // one commit.
                            BookingEngine engine = BookingEngine.OpenBooking(4,
                                journal, false, "", BookingEngine.ContextEnum.ImmPeriodicBookings, transaction);

                            if (!String.IsNullOrEmpty(engine.errorMessage))
                            {
                                AbortBooking(transaction, connection.Connection);
                                Dialogs.Stop(engine.errorMessage);
                                return;
                            }

                            // Maps ECR_COMPTE to the N_ANA of lines without the pooled code; the
                            // second analytic pass uses it to attach lines, and two such lines
                            // with the same ECR_COMPTE in one entry would make Add throw.
                            var anaLines = new Dictionary<String, String>();

                            // The header's period must exist in Globals.CptaPeriodesTable, because
                            // [0] is taken without a length check; its LIB labels messages and its
                            // A column becomes the entry's JOURNAL.
                            DataRow periodRow = Globals.CptaPeriodesTable.Select(String.Format("DC = '{0}'", oRowImmo[StringTable.StringPool.GetString(70151)]))[0];
                            String periodLib = periodRow["LIB"].ToString();

                            engine.PIEDS_C[StringTable.StringPool.GetString(70151)] = oRowImmo[StringTable.StringPool.GetString(70151)];
                            engine.PIEDS_C["JOURNAL"] = periodRow["A"];

                            // Selects the lines of Tables[0] that belong to this header through a
                            // pooled filter format.
                            foreach (DataRow oRowLn in oRet.Tables[0].Select(String.Format(StringTable.StringPool.GetString(1758844), oRowImmo[StringTable.StringPool.GetString(70151)])))
                            {
                                String anaCode = oRowLn[StringTable.StringPool.GetString(1698322)].ToString();

                                // The wait window is updated only for lines that carry the pooled
                                // code.
                                if (anaCode != "")
                                {
                                    var lineLabel = _Divers.Iif_langue(Globals.Langue,
                                        "Analyse de la ligne n°", "Analyse of the line nbr ", "Analyse der Linie nbr ");
                                    String wait = periodLib + StringTable.StringPool.GetString(5243) + lineLabel + anaCode + "...";
                                    WaitStatic.WaitWindow(wait);
                                }

                                // AppendLine returns the index of the new row in LIGNES_C; every
                                // field below is written through that index.
                                Int32 AL = engine.AppendLine();

                                // Success is judged by engine.errorMessage rather than by the
                                // returned flag; a non-empty message aborts the whole run.
                                Boolean accountInserted = engine.InsertAccount(sigGen, oRowLn["ECR_COMPTE"].ToString(), engine.LIGNES_C.Rows[AL]);
                                if (!String.IsNullOrEmpty(engine.errorMessage))
                                {
                                    AbortBooking(transaction, connection.Connection);
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur:", "Error:", "Fehler:") + oRowLn["ECR_COMPTE"].ToString() + "\n" + engine.errorMessage);
                                    return;
                                }

                                // CREDIT always holds the absolute amount and SENS carries the
                                // sign: −150.5 gives CREDIT 150.5 with SENS D, while 0 or any
                                // positive amount gives SENS C.
                                engine.LIGNES_C.Rows[AL]["CREDIT"] = Math.Abs(Convert.ToDouble(oRowLn["ECR_MONTANTD"]));
                                engine.LIGNES_C.Rows[AL]["SENS"] = Math.Round(Convert.ToDouble(oRowLn["ECR_MONTANTD"]), Globals.DEC_DEV_C) < 0 ? "D" : "C";

                                // The counterpart code is cut to the line field's length so that
                                // longer ECR_COURRIER values fit.
                                engine.LIGNES_C.Rows[AL]["N_TIERS"] = MercatorApi.Api.Left(oRowLn["ECR_COURRIER"].ToString(), tiersLength);
                                engine.LIGNES_C.Rows[AL][StringTable.StringPool.GetString(1698322)] = anaCode;
                                // The engine-assigned N_ANA is copied back into the source row
                                // because the DATEEVAL update after saving writes this value.
                                oRowLn["N_ANA"] = engine.LIGNES_C.Rows[AL]["N_ANA"];

                                if (anaCode == "")
                                {
                                    anaLines.Add(oRowLn["ECR_COMPTE"].ToString(), engine.LIGNES_C.Rows[AL]["N_ANA"].ToString());
                                }

                                if (anaCode != "")
                                {
                                    // Analytic lines are built only when Globals.OptionsValue
                                    // contains "@A1:", and only for axes 1 to 9 that are
                                    // configured in ParamsMap and filled on the line.
                                    if (Globals.OptionsValue.Contains("@A1:"))
                                    {
                                        for (Int32 BBD = 1; BBD <= 9; BBD++)
                                        {
                                            if (Globals.ParamsMap["ANA" + BBD.ToString()] != "")
                                            {
                                                if (oRowLn["ANA" + BBD.ToString()].ToString() != "")
                                                {
                                                    // Each analytic line is tied to its parent line
                                                    // through the parent's N_ANA and copies the parent's
                                                    // amount and sign.
                                                    var aw = engine.AppendLineAna(BBD, engine.LIGNES_C.Rows[AL]["N_ANA"].ToString());

                                                    Boolean anaInserted = engine.InsertAnaFull(oRowLn["ANA" + BBD.ToString()].ToString(), engine.LIGNES_C_ANA.Rows[aw], BBD);
                                                    if (!String.IsNullOrEmpty(engine.errorMessage))
                                                    {
                                                        AbortBooking(transaction, connection.Connection);
                                                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur:", "Error:", "Fehler:") + oRowLn["ANA" + BBD.ToString()].ToString() + "\n" + engine.errorMessage);
                                                        return;
                                                    }
                                                    engine.LIGNES_C_ANA.Rows[aw]["CREDIT"] = Math.Abs(Convert.ToDouble(oRowLn["ECR_MONTANTD"]));
                                                    engine.LIGNES_C_ANA.Rows[aw]["SENS"] = Math.Round(Convert.ToDouble(oRowLn["ECR_MONTANTD"]), Globals.DEC_DEV_C) < 0 ? "D" : "C";
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A second analytic pass reads the asset's ESCPTA rows with NV_NBRX 0,
                            // grouped by analytic code and rates, and attaches them to the lines
                            // recorded in anaLines.
                            if (Globals.OptionsValue.Contains("@A1:"))
                            {
                                String sqlAna =
                                    @"SELECT ISNULL(CODEANAL,'') AS CODEANAL,SUM(ACHATC) AS C,RESEMPHT,PERITES 
                                FROM ESCPTA WHERE N=@N AND NV_NBRX=0 GROUP BY CODEANAL,RESEMPHT,PERITES";

                                if (filterClause != "")
                                {
                                    sqlAna = sqlAna.Replace(StringTable.StringPool.GetString(2044933), StringTable.StringPool.GetString(2044933) + filterClause);
                                }

                                // This command must be bound to the same transaction; on a
                                // connection with a pending local transaction, an unenlisted
                                // command throws.
                                using (SqlCommand oCmdLna = new SqlCommand(sqlAna, connection.Connection, transaction))
                                {
                                    DataSet oRetLna = Api.Zselect(connection.Connection, oCmdLna,
                                        new MercatorSqlParam(StringTable.StringPool.GetString(108798), oRowImmo[StringTable.StringPool.GetString(70151)], SqlDbType.Char));

                                    // A failed read aborts the run without a message of its own.
                                    if (oRetLna == null)
                                    {
                                        AbortBooking(transaction, connection.Connection);
                                        return;
                                    }
                                    Api.TrimDataTable(oRetLna.Tables[0]);

                                    for (Int32 i = 1; i <= 9; i++)
                                    {
                                        if (Globals.ParamsMap["ANA" + i.ToString()] == "") continue;

                                        foreach (DataRow oRowAna in oRetLna.Tables[0].Rows)
                                        {
                                            if (oRowAna["ANA" + i.ToString()].ToString() == "") continue;

                                            // Each grouped row's ECR_COMPTE must have been
                                            // recorded in anaLines during the first pass; a
                                            // missing key throws instead of returning an index.
                                            Int32 anaIndex = engine.AppendLineAna(i, anaLines[oRowAna["ECR_COMPTE"].ToString()]);

                                            Boolean anaInserted = engine.InsertAnaFull(oRowAna["ANA" + i.ToString()].ToString(), engine.LIGNES_C_ANA.Rows[anaIndex], i);
                                            if (!String.IsNullOrEmpty(engine.errorMessage))
                                            {
                                                AbortBooking(transaction, connection.Connection);
                                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur:", "Error:", "Fehler:") + oRowAna["ANA" + i.ToString()].ToString() + "\n" + engine.errorMessage);
                                                return;
                                            }
                                            engine.LIGNES_C_ANA.Rows[anaIndex]["CREDIT"] = Math.Abs(Convert.ToDouble(oRowAna["ECR_MONTANTD"]));
                                            engine.LIGNES_C_ANA.Rows[anaIndex]["SENS"] = Math.Round(Convert.ToDouble(oRowAna["ECR_MONTANTD"]), Globals.DEC_DEV_C) < 0 ? "D" : "C";
                                        }
                                    }
                                }
                            }

                            // Totals are recomputed after all lines exist and before validation.
                            Boolean amountsUpdated = engine.UpdateAmounts();

                            // Saves through the shared connection and transaction; a rejected
                            // entry rolls back everything, including entries saved for earlier
                            // headers.
                            if (!engine.ValidateAndSave(false, false, connection, transaction, false))
                            {
                                AbortBooking(transaction, connection.Connection);
                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de valeur écriture:", "Writing value error:", "Schreiben Wert Fehler:") + "\n" + periodLib + (String.IsNullOrEmpty(engine.errorMessage) ? "" : "\n" + engine.errorMessage));
                                return;
                            }

                            bookingCount++;

                            // Tracks the lowest and highest piece numbers so that the history
                            // query below covers every entry created in this run.
                            if (engine.LastPieceNumber < firstPiece)
                                firstPiece = engine.LastPieceNumber;
                            if (engine.LastPieceNumber > lastPiece)
                                lastPiece = engine.LastPieceNumber;

                            foreach (DataRow oRowLn in oRet.Tables[0].Select(String.Format(StringTable.StringPool.GetString(1758844), oRowImmo[StringTable.StringPool.GetString(70151)])))
                            {
                                // The same DATEEVAL value is written to both ECRITURESA and
                                // ECRITURES for the line identified by ANNEX, PIECEN and CONTINUE.
                                using (SqlCommand oCmdDateEval = new SqlCommand(
                                    "UPDATE ECRITURESA SET DATEEVAL = @DATEEVAL WHERE ANNEX=@A AND PIECEN=@P AND CONTINUE=@C "
                                    + "UPDATE ECRITURES SET DATEEVAL = @DATEEVAL WHERE ANNEX=@A AND PIECEN=@P AND CONTINUE=@C",
                                    connection.Connection, transaction))
                                {
                                    oCmdDateEval.Parameters.Clear();

                                    // ANNEX is the first three characters of the header's pooled
                                    // column, trimmed and sent as TinyInt; "  5   " becomes "5".
                                    oCmdDateEval.Parameters.AddWithValue("A", oRowImmo[StringTable.StringPool.GetString(70151)].ToString().Substring(0, 3).Trim()).SqlDbType = SqlDbType.TinyInt;
                                    oCmdDateEval.Parameters.AddWithValue("P", journal).SqlDbType = SqlDbType.Char;
                                    // CONTINUE is matched against the piece number the engine has
                                    // just assigned.
                                    oCmdDateEval.Parameters.AddWithValue("C", engine.LastPieceNumber);

                                    // DATEEVAL receives the N_ANA copied back into the source row
                                    // before saving.
                                    oCmdDateEval.Parameters.AddWithValue("DATEEVAL", oRowLn["N_ANA"]).SqlDbType = SqlDbType.Char;
                                    oCmdDateEval.Parameters.AddWithValue(StringTable.StringPool.GetString(1697629), oRowLn[StringTable.StringPool.GetString(1698322)]).SqlDbType = SqlDbType.Char;
                                    oCmdDateEval.Parameters.AddWithValue(StringTable.StringPool.GetString(1697644), oRowLn[StringTable.StringPool.GetString(1696848)]).SqlDbType = SqlDbType.Char;

                                    if (!Api.SqlExec(connection, oCmdDateEval))
                                    {
                                        AbortBooking(transaction, connection.Connection);
                                        return;
                                    }
                                }
                            }
                            // The engine is closed on the shared connection and transaction before
                            // the next header opens a new one.
                            engine.Close(connection, transaction);
                        }
                        // A single commit publishes every entry and DATEEVAL update of the run.
                        transaction.Commit();

                    }
                    finally
                    {
                        if (transaction != null) ((IDisposable)transaction).Dispose();
                    }
                    // The progress bar is removed and the connection closed only on the success
                    // path; failures are cleaned up inside AbortBooking.
                    Progress.ProgressDestroy();
                    connection.Connection.Close();
                }
                WaitStatic.WaitClear();

                // After a successful run, open IMM forms trigger a refill of the Ledger grids
                // found on sigForm, provided sigForm is in FormMode 0 with its filter button
                // hidden.
                foreach (Form openForm in Application.OpenForms)
                {
                    if (openForm is SigForm)
                    {
                        SigForm openSigForm = (SigForm)openForm;
                        if (openSigForm.SigData.Module == _SigEnum.IMM && (int)sigForm.FormMode == 0 && !((Control)sigForm.FilterButton).Visible)
                        {
                            List<Control> ledgerControls = sigForm.FindMovableControlsByType(typeof(RennoRio.Forms.Sig.SigGrids.Ledger));
                            foreach (Control ledgerControl in ledgerControls)
                            {
                                Ledger ledger = (Ledger)ledgerControl;
                                ledger.FillWithData();
                            }
                        }
                    }
                }

                // Reports the number of entries created between pooled message fragments.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1064103), StringTable.StringPool.GetString(1064166), StringTable.StringPool.GetString(1064229)) + bookingCount.ToString() + StringTable.StringPool.GetString(4744));

                // Shows the new entries in the history view, ordered by RECORDID; for pieces 120
                // to 124 the condition reads PIECE BETWEEN 120 AND 124, with the journal quoted in
                // double quotes.
                String histSql = "SELECT * FROM ECRITURES WHERE ECRITURES.JOURNAL=\"" + journal + "\" AND PIECE BETWEEN " + firstPiece.ToString() + " AND " + lastPiece.ToString() + " ORDER BY RECORDID";
                Globals.MainInstance.ShowHistWithReqSql("C", histSql, false);
                return;
            }

            // Without the IMMMMPU module, both result tables are copied into Tunnel cursors and a
            // pooled command formatted with the journal is queued through BeginInvoke.
            if (Globals.TunnelInstance != null)
            {
                Boolean linesCursorOk = Globals.TunnelInstance.DataTableToNewCursor(oRet.Tables[0], "TMP_IMMO_ECRITURES");
                Boolean headersCursorOk = Globals.TunnelInstance.DataTableToNewCursor(oRet.Tables[1], "TMP_IMMO_ECRITURESA");
                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd(String.Format(StringTable.StringPool.GetString(2046098), journal));
            }
        }

        /// <summary>
        /// Runs when the booking connection is disposed, so that cached BookingEngine data is not
        /// reused after the run.
        /// </summary>
        private void OnConnectionDisposing(object sender, EventArgs e)
        {
            BookingEngine.ClearDataSetCache();
        }

        /// <summary>
        /// Shared failure path for PeriodicBookings: it rolls back, closes the connection and
        /// clears the progress and wait UI. Callers return right after it, and their finally block
        /// and using statement still dispose the transaction and connection.
        /// </summary>
        private void AbortBooking(SqlTransaction transaction, SqlConnection connection)
        {
            Api.SafeRollback(transaction);
            connection.Close();
            Progress.ProgressDestroy();
            WaitStatic.WaitClear();
        }

        /// <summary>
        /// Starts the disposal of the current asset. Assets flagged SANS_AMORT are skipped
        /// silently. Processing requires a configured, existing CPTEDESAF account, a confirmation
        /// and a journal. With IMMMMPU it prepares an entry through ImputeCurrent with no sale
        /// price; otherwise it sends a Tunnel command.
        /// </summary>
        public void CurrentDesaffectation(SigForm sigForm)
        {
            if (sigForm != null)
                if (!Write(sigForm)) return;

            // The row is read directly here, so sigForm must be non-null even though the save
            // above tolerates null.
            if (Convert.ToBoolean(sigForm.DataSourceRow["SANS_AMORT"]))
            {
                return;
            }

            if (sigForm != null)
                if (!Write(sigForm)) return;

            // The disposal account must be set and found in COMPTES; it is padded to ten
            // characters for the lookup, so "6000" is looked up as "6000" followed by six spaces.
            if (Globals.ParamsMap["CPTEDESAF"] == "" || MercatorController.xFunctions.xLookUp("COMPTES", "N", Globals.ParamsMap["CPTEDESAF"].PadRight(10), "N").ToString().Trim() == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Le compte de désaffectation par défaut du dossier n'est pas renseigné.\nRenseignez l'identifiant d'un compte existant dans '{Fichier}/Paramètres/2. Comptabilité/E. Immobilisations', opération annulée.",
                    "Default account number for desaffectation is not set.\nPlease add an existing account in the field Account for desaffectation from '{File}/Parameters/2. Accounting/E. Fixed assets', action aborted.",
                    "Standard-Kontonummer Diskrepanz ist nicht vorausgefüllt. Bitte fügen Sie ein bestehendes Konto im Feld Konto für Diskrepanz von '{Datei} / Parameter / 2. Buchführung / E. Fixed Assets', Aktion abgebrochen."
                ));
                return;
            }

            // The confirmation names the asset's COMPTE between two pooled fragments; No cancels
            // before the journal is asked.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                    "Désaffecter l'immo.",
                    "Fixed asset depreciation.",
                    "Feste Vermögenswert Abschreibung."
                ) + StringTable.StringPool.GetString(722695) + sigForm.DataSourceRow["COMPTE"].ToString() + StringTable.StringPool.GetString(263815)))
                return;

            String journal = AskJournalCode();
            if (journal.Trim() == "") return;

            if (_Divers.IsModuleSelnora("IMMMMPU"))
            {
                // A sale price of 0 and isSale false make ImputeCurrent book the balance to
                // CPTEDESAF instead of the sale accounts.
                ImputeCurrent(sigForm, false, 0, journal);
            }
            else
            {
                if (Globals.TunnelInstance != null)
                {
                    // The row is scattered into Tunnel memory variables before the command is
                    // queued with the journal formatted into it.
                    Globals.TunnelInstance.ScatterMemVar(sigForm.DataSourceRow);
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    Globals.TunnelInstance.DoCmd(String.Format("REPLACE {0} WITH \"\",OK_IMMO WITH SAVE TO IMMO1.M", journal));
                }
            }
        }

        /// <summary>
        /// Starts the sale of the current asset. It requires three configured sale accounts that
        /// exist, a net price and a confirmation, then asks for a journal. With IMMMMPU it prepares
        /// an entry through ImputeCurrent, otherwise it runs the V35IMMCES Tunnel command.
        /// </summary>
        public void CurrentSales(SigForm sigForm)
        {
            if (sigForm != null)
                if (!Write(sigForm)) return;

            // Assets flagged SANS_AMORT are skipped without a message; sigForm must be non-null
            // here.
            if (Convert.ToBoolean(sigForm.DataSourceRow["SANS_AMORT"]))
            {
                return;
            }

            // CPTEVENT is also used by ImputeCurrent for a positive balance, so it must exist
            // before anything is built.
            if (Globals.ParamsMap["CPTEVENT"] == "" || MercatorController.xFunctions.xLookUp("COMPTES", "N", Globals.ParamsMap["CPTEVENT"].PadRight(10), "N").ToString().Trim() == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Le compte de cession par défaut du dossier n'est pas renseigné.\nRenseignez l'identifiant d'un compte existant dans '{Fichier}/Paramètres/2. Comptabilité/E. Immobilisations', opération annulée.",
                    "Default account number for sale is not set.\nPlease add an existing account in the field Account for Sale from '{File}/Parameters/2. Accounting/E. Fixed assets', action aborted.",
                    "Standard-Kontonummer für Sale ist nicht vorausgefüllt. Bitte fügen Sie ein bestehendes Konto im Feld Konto für den Verkauf von '{Datei} / Parameter / 2. Buchführung / E. Fixed Assets', Aktion abgebrochen."
                    ));
                return;
            }

            // CPTEVENTIN is also used by ImputeCurrent for a negative balance and is checked the
            // same way.
            if (Globals.ParamsMap["CPTEVENTIN"] == "" || MercatorController.xFunctions.xLookUp("COMPTES", "N", Globals.ParamsMap["CPTEVENTIN"].PadRight(10), "N").ToString().Trim() == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Le compte de réintégration de plus-value par défaut du dossier n'est pas renseigné.\nRenseignez l'identifiant d'un compte existant dans '{Fichier}/Paramètres/2. Comptabilité/E. Immobilisations', opération annulée.",
                    "Default account number for reintegration is not set.\nPlease add an existing account in the field Account for reintegration from '{File}/Parameters/2. Accounting/E. Fixed assets', action aborted.",
                    "Standardeinstellung Kontonummer für die Neugliederung ist nicht vorausgefüllt.Bitte fügen Sie ein bestehendes Konto im Feld Konto für die Neugliederung von '{Datei} / Parameter / 2. Buchhaltung / E. Anlagevermögen', Aktion abgebrochen."
                    ));
                return;
            }

            // Key of a third sale account, also used by ImputeCurrent for the sale-price line; it
            // is validated like the two accounts above.
            String saleAccountKey = StringTable.StringPool.GetString(2047390);
            if (Globals.ParamsMap[saleAccountKey] == "" || MercatorController.xFunctions.xLookUp("COMPTES", "N", Globals.ParamsMap[saleAccountKey].PadRight(10), "N").ToString().Trim() == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    StringTable.StringPool.GetString(2047411),
                    StringTable.StringPool.GetString(2047480),
                    StringTable.StringPool.GetString(2047549)
                    ));
                return;
            }

            String pricePrompt = _Divers.Iif_langue(Globals.Langue,
                "Vendre l'immo.",
                "Sale current fixed asset.",
                "Verkauf aktuell fest Vermögenswert."
                ) + StringTable.StringPool.GetString(722695) + sigForm.DataSourceRow["COMPTE"].ToString() + StringTable.StringPool.GetString(2047769) + Globals.ParamsMap[StringTable.StringPool.GetString(182119)] + StringTable.StringPool.GetString(16911);
            // The prompt offers 0 as default and uses Globals.PictCpta as the input format.
            Double netSalePrice = Dialogs.AskDouble(pricePrompt, 0, Globals.PictCpta);
            // Double.MinValue is the cancel result of AskDouble; any other value, including 0, is
            // accepted as the price.
            if (netSalePrice == Double.MinValue) return;

            // The confirmation repeats the asset and the price formatted with Globals.PictCpta, so
            // the user sees the value that will be booked.
            String confirmation = _Divers.Iif_langue(Globals.Langue,
                "Vendre l'immo.",
                "Sale fixed asset.",
                "Verkauf fest Vermögenswert.") + StringTable.StringPool.GetString(722695) + sigForm.DataSourceRow["COMPTE"].ToString() +
                _Divers.Iif_langue(Globals.Langue, "\nPrix de vente net: ", "\nNet sale price: ", "\nNetto-Veräußerungspreis: ") +
                Api.Transform(netSalePrice, Globals.PictCpta)
                + StringTable.StringPool.GetString(254179);

            if (!Dialogs.AnswerYesNo(confirmation)) return;

            String journal = AskJournalCode();
            if (journal.Trim() == "") return;

            if (_Divers.IsModuleSelnora("IMMMMPU"))
            {
                ImputeCurrent(sigForm, true, netSalePrice, journal);
            }
            else
            {
                if (Globals.TunnelInstance != null)
                {
                    Globals.TunnelInstance.ScatterMemVar(sigForm.DataSourceRow);
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    // The price and the journal are formatted into the V35IMMCES command text,
                    // with the journal in double quotes.
                    Globals.TunnelInstance.DoCmd(String.Format("V35IMMCES {0}, \"{1}\"", netSalePrice, journal));
                }
            }
        }

        /// <summary>
        /// Effectue le processus d'imputation par SQL des immos et dépôts en cours de saisie
        /// </summary>
        /// <param name="sigForm"></param>
        /// <param name="isSale">Type de sortie: Cession</param>
        /// <param name="netSalePrice">Net du produit de cession</param>
        /// <param name="journal">Journal choisi</param>
        private void ImputeCurrent(SigForm sigForm,
            Boolean isSale, Double netSalePrice, String journal)
        {
            // The prompt wording depends on isSale; the rest of the period choice is the same for
            // both exits.
            String periodPrompt;
            if (isSale)
            {
                periodPrompt = _Divers.Iif_langue(Globals.Langue,
                    "Selectionnez la période de l'opération de cession",
                    "Select the entry period",
                    "Wählen Sie den Zeitraum der Ausgang");
            }
            else
            {
                periodPrompt = _Divers.Iif_langue(Globals.Langue,
                    "Selectionnez la période de l'opération de désaffectation",
                    "Select the period for desaffectation",
                    "Wählen Sie den Zeitraum für die Verzerrung");
            }
            // Today's period among the periods without opening or closing ones becomes the
            // preselected default; when none matches, the dialog gets null and has no
            // preselection.
            String defaultPeriod = null;
            DataRow[] currentPeriods = Globals.CptaComboPeriodesNoOpeningNoClosing.Select(
                String.Format("DE <= {0} AND A >= {0}", MercatorApi.Api.DateTimeSelectString(System.DateTime.Today)));
            if (currentPeriods.Length > 0) defaultPeriod = currentPeriods[0]["X"].ToString();
            DialogAskComboRet periodRet = Dialogs.AskPeriod(periodPrompt, defaultPeriod, true);
            if (periodRet == null) return;

            // The asset key comes from a pooled column, trimmed at the end; an empty key or a
            // SANS_AMORT row ends the method without a message.
            String account = sigForm.DataSourceRow[StringTable.StringPool.GetString(773372)].ToString().TrimEnd();
            if (account == "" || Convert.ToBoolean(sigForm.DataSourceRow["SANS_AMORT"])) return;

            // The query text is picked by Globals.Langue like a user message: F gets the first
            // SELECT, E the second and D a pooled string. Both shown variants join IMMIMPUT to
            // IMMMMPU and CPTGENS and sort by POURCENT, but they key on different columns and
            // return different fields.
            String sRetFI = _Divers.Iif_langue(Globals.Langue,
                "SELECT IMMIMPUT.PERITES,IMMIMPUT.ACHATC,IMMIMPUT.VALO_AL_DEV,IMMIMPUT.PERIODE_DE,IMMMMPU.POURCENT," +
                "ISNULL(CPTGENS.LIB_1,'') AS LIB_1,ISNULL(CPTGENS.LIB_2,'') AS LIB_2,ISNULL(CPTGENS.LIB_3,'') AS LIB_3," +
                "ISNULL(CPTGENS.LIB_4,'') AS LIB_4,ISNULL(CPTGENS.LIB_5,'') AS LIB_5,ISNULL(CPTGENS.LIB_6,'') AS LIB_6," +
                "ISNULL(CPTGENS.LIB_7,'') AS LIB_7,ISNULL(CPTGENS.LIB_8,'') AS LIB_8,ISNULL(CPTGENS.LIB_9,'') AS LIB_9 " +
                "FROM IMMIMPUT INNER JOIN IMMMMPU ON IMMIMPUT.N=IMMMMPU.IMMNO AND IMMIMPUT.NV_NBRX=IMMMMPU.NV_NBRX " +
                "LEFT OUTER JOIN CPTGENS ON IMMIMPUT.ANAAPLLN1=CPTGENS.N WHERE IMMIMPUT.N=@N ORDER BY IMMMMPU.POURCENT",
                @"SELECT IMMIMPUT.LIB,IMMIMPUT.ACHAT,IMMIMPUT.VNC,IMMIMPUT.STARTN,IMMMMPU.POURCENT,
                ISNULL(CPTGENS.LIB_1,'') AS LIB_1,ISNULL(CPTGENS.LIB_2,'') AS LIB_2,ISNULL(CPTGENS.LIB_3,'') AS LIB_3,
                ISNULL(CPTGENS.LIB_4,'') AS LIB_4,ISNULL(CPTGENS.LIB_5,'') AS LIB_5,ISNULL(CPTGENS.LIB_6,'') AS LIB_6,
                ISNULL(CPTGENS.LIB_7,'') AS LIB_7,ISNULL(CPTGENS.LIB_8,'') AS LIB_8,ISNULL(CPTGENS.LIB_9,'') AS LIB_9
                FROM IMMIMPUT INNER JOIN IMMMMPU ON IMMIMPUT.NCA=IMMMMPU.IMMNO AND IMMIMPUT.NV_NBRX=IMMMMPU.NV_NBRX 
                LEFT OUTER JOIN CPTGENS ON IMMIMPUT.ANAAPLLN1=CPTGENS.N WHERE IMMIMPUT.NCA=@N ORDER BY IMMMMPU.POURCENT",
                StringTable.StringPool.GetString(2048947));
            // The chosen query is escaped with UnquoteSql and placed inside a pooled SQL template.
            String reqSql = String.Format(StringTable.StringPool.GetString(2049087), MercatorApi.Api.UnquoteSql(sRetFI));

            DataSet imputSet = Api.Zselect(Globals.RepDataValue, reqSql
                , new MercatorSqlParam("N", account, SqlDbType.Char)
                , new MercatorSqlParam(StringTable.StringPool.GetString(108798), periodRet.Id, SqlDbType.Char));
            // A failed query or an empty result ends silently, before any engine is opened.
            if (imputSet == null || imputSet.Tables[0].Rows.Count == 0) return;

            // Only the first row, the lowest POURCENT in the ordering above, drives every line of
            // the entry.
            DataRow drw4 = imputSet.Tables[0].Rows[0];
            // The engine is opened without a transaction; nothing is saved here, because the entry
            // is handed to a BookingForm for the user to complete.
            BookingEngine oEngBk = BookingEngine.Open(4, journal, false, "", BookingEngine.ContextEnum.ImmCurrentImput);

            if (isSale)
            {
                oEngBk.PIEDS_C["LIB"] = _Divers.Iif_langue(Globals.Langue,
                    "Cessions du compte ",
                    "Sales of account ",
                    "Umsatz Konto ") + account;
            }
            else
            {
                oEngBk.PIEDS_C["LIB"] = _Divers.Iif_langue(Globals.Langue,
                    "Désaffectation du compte ",
                    "Desaffectation of account ",
                    "Diskrepanz von Konto ") + account;
            }

            SigBase oSigGen = _SigsStatic.SigByModule(_SigEnum.GEN);
            String anaPrefix = "IMPUTATION_A";
            String anaSuffix1 = StringTable.StringPool.GetString(2051490);
            String anaSuffix2 = StringTable.StringPool.GetString(2051577);
            String tiersColumn = StringTable.StringPool.GetString(1698322);
            String otherAmountColumn = StringTable.StringPool.GetString(2051586);

            // AL is reused for each line appended below; each block appends its own line only when
            // its amount rounds to non-zero.
            Int32 AL;
            // Line for ACHATC on the IMPUTATION account: a positive or zero amount gives SENS C, a
            // negative one SENS D, and the absolute value goes to CREDIT.
            if (Math.Round(Convert.ToDouble(drw4["ACHATC"]), Globals.DEC_DEV_C) != 0)
            {
                AL = oEngBk.AppendLine();
                if (!oEngBk.InsertAccount(oSigGen, drw4["IMPUTATION"].ToString(), oEngBk.LIGNES_C.Rows[AL]))
                {
                    Dialogs.Stop(oEngBk.LastError);
                    oEngBk.Dispose();
                    return;
                }
                oEngBk.LIGNES_C.Rows[AL]["CREDIT"] = Math.Abs(Convert.ToDouble(drw4["ACHATC"]));
                oEngBk.LIGNES_C.Rows[AL]["SENS"] = Math.Round(Convert.ToDouble(drw4["ACHATC"]), Globals.DEC_DEV_C) >= 0 ? "C" : "D";
                oEngBk.LIGNES_C.Rows[AL][tiersColumn] = account;
                if (Globals.OptionsValue.Contains("@A1:"))
                {
                    for (Int32 BBD = 1; BBD <= 9; BBD++)
                    {
                        if (Globals.ParamsMap["ANA" + BBD.ToString()] != "")
                        {
                            // Analytic codes are read from columns named IMPUTATION_A + axis + a
                            // pooled suffix, and whitespace-only codes are skipped by the TrimEnd
                            // test.
                            if (drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString() != "")
                            {
                                if (drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString().TrimEnd() != "")
                                {
                                    Int32 AL0 = oEngBk.AppendLineAna(BBD, oEngBk.LIGNES_C.Rows[AL]["N_ANA"].ToString());
                                    if (!oEngBk.InsertAnaFull(drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString(), oEngBk.LIGNES_C_ANA.Rows[AL0], BBD))
                                    {
                                        Dialogs.Stop(oEngBk.LastError);
                                        oEngBk.Dispose();
                                        return;
                                    }
                                    // Analytic lines copy the parent's CREDIT and SENS, so their
                                    // totals match the general line.
                                    oEngBk.LIGNES_C_ANA.Rows[AL0]["CREDIT"] = oEngBk.LIGNES_C.Rows[AL]["CREDIT"];
                                    oEngBk.LIGNES_C_ANA.Rows[AL0]["SENS"] = oEngBk.LIGNES_C.Rows[AL]["SENS"];
                                }
                            }
                        }
                    }
                }
            }

            // Line for ACHAT + VNC on the NCA account with the opposite sign rule: a positive or
            // zero sum gives SENS D. Example: ACHAT 600 and VNC 100 give 700 debit.
            if (Math.Round(Convert.ToDouble(drw4["ACHAT"]) + Convert.ToDouble(drw4["VNC"]), Globals.DEC_DEV_C) != 0)
            {
                AL = oEngBk.AppendLine();
                if (!oEngBk.InsertAccount(oSigGen, drw4["NCA"].ToString(), oEngBk.LIGNES_C.Rows[AL]))
                {
                    Dialogs.Stop(oEngBk.LastError);
                    oEngBk.Dispose();
                    return;
                }
                oEngBk.LIGNES_C.Rows[AL]["CREDIT"] = Math.Abs(Convert.ToDouble(drw4["ACHAT"]) + Convert.ToDouble(drw4["VNC"]));
                oEngBk.LIGNES_C.Rows[AL]["SENS"] = Math.Round(Convert.ToDouble(drw4["ACHAT"]) + Convert.ToDouble(drw4["VNC"]), Globals.DEC_DEV_C) >= 0 ? "D" : "C";
                oEngBk.LIGNES_C.Rows[AL][tiersColumn] = account;
                if (Globals.OptionsValue.Contains("@A1:"))
                {
                    for (Int32 BBD = 1; BBD <= 9; BBD++)
                    {
                        if (Globals.ParamsMap["ANA" + BBD.ToString()] != "")
                        {
                            if (drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString() != "")
                            {
                                if (drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString().TrimEnd() != "")
                                {
                                    Int32 AL0 = oEngBk.AppendLineAna(BBD, oEngBk.LIGNES_C.Rows[AL]["N_ANA"].ToString());
                                    if (!oEngBk.InsertAnaFull(drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString(), oEngBk.LIGNES_C_ANA.Rows[AL0], BBD))
                                    {
                                        Dialogs.Stop(oEngBk.LastError);
                                        oEngBk.Dispose();
                                        return;
                                    }
                                    oEngBk.LIGNES_C_ANA.Rows[AL0]["CREDIT"] = oEngBk.LIGNES_C.Rows[AL]["CREDIT"];
                                    oEngBk.LIGNES_C_ANA.Rows[AL0]["SENS"] = oEngBk.LIGNES_C.Rows[AL]["SENS"];
                                }
                            }
                        }
                    }
                }
            }

            // Line for VNC on the row's CPTEDESAF column; its analytic codes use the second pooled
            // suffix, unlike the two lines above.
            if (Math.Round(Convert.ToDouble(drw4["VNC"]), Globals.DEC_DEV_C) != 0)
            {
                AL = oEngBk.AppendLine();
                if (!oEngBk.InsertAccount(oSigGen, drw4["CPTEDESAF"].ToString(), oEngBk.LIGNES_C.Rows[AL]))
                {
                    Dialogs.Stop(oEngBk.LastError);
                    oEngBk.Dispose();
                    return;
                }
                oEngBk.LIGNES_C.Rows[AL]["CREDIT"] = Math.Abs(Convert.ToDouble(drw4["VNC"]));
                oEngBk.LIGNES_C.Rows[AL]["SENS"] = Math.Round(Convert.ToDouble(drw4["VNC"]), Globals.DEC_DEV_C) >= 0 ? "C" : "D";
                oEngBk.LIGNES_C.Rows[AL][tiersColumn] = account;
                if (Globals.OptionsValue.Contains("@A1:"))
                {
                    for (Int32 BBD = 1; BBD <= 9; BBD++)
                    {
                        if (Globals.ParamsMap["ANA" + BBD.ToString()] != "")
                        {
                            if (drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString() != "")
                            {
                                if (drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString().TrimEnd() != "")
                                {
                                    Int32 AL0 = oEngBk.AppendLineAna(BBD, oEngBk.LIGNES_C.Rows[AL]["N_ANA"].ToString());
                                    if (!oEngBk.InsertAnaFull(drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString(), oEngBk.LIGNES_C_ANA.Rows[AL0], BBD))
                                    {
                                        Dialogs.Stop(oEngBk.LastError);
                                        oEngBk.Dispose();
                                        return;
                                    }
                                    oEngBk.LIGNES_C_ANA.Rows[AL0]["CREDIT"] = oEngBk.LIGNES_C.Rows[AL]["CREDIT"];
                                    oEngBk.LIGNES_C_ANA.Rows[AL0]["SENS"] = oEngBk.LIGNES_C.Rows[AL]["SENS"];
                                }
                            }
                        }
                    }
                }
            }

            // Line for a pooled amount column on a pooled account column, with a positive or zero
            // amount credited.
            if (Math.Round(Convert.ToDouble(drw4[otherAmountColumn]), Globals.DEC_DEV_C) != 0)
            {
                AL = oEngBk.AppendLine();
                if (!oEngBk.InsertAccount(oSigGen, drw4[StringTable.StringPool.GetString(2051601)].ToString(), oEngBk.LIGNES_C.Rows[AL]))
                {
                    Dialogs.Stop(oEngBk.LastError);
                    oEngBk.Dispose();
                    return;
                }
                oEngBk.LIGNES_C.Rows[AL]["CREDIT"] = Math.Abs(Convert.ToDouble(drw4[otherAmountColumn]));
                oEngBk.LIGNES_C.Rows[AL]["SENS"] = Math.Round(Convert.ToDouble(drw4[otherAmountColumn]), Globals.DEC_DEV_C) >= 0 ? "C" : "D";
                oEngBk.LIGNES_C.Rows[AL][tiersColumn] = account;
                if (Globals.OptionsValue.Contains("@A1:"))
                {
                    for (Int32 BBD = 1; BBD <= 9; BBD++)
                    {
                        if (Globals.ParamsMap["ANA" + BBD.ToString()] != "")
                        {
                            if (drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString() != "")
                            {
                                if (drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString().TrimEnd() != "")
                                {
                                    Int32 AL0 = oEngBk.AppendLineAna(BBD, oEngBk.LIGNES_C.Rows[AL]["N_ANA"].ToString());
                                    if (!oEngBk.InsertAnaFull(drw4[anaPrefix + BBD.ToString() + anaSuffix1].ToString(), oEngBk.LIGNES_C_ANA.Rows[AL0], BBD))
                                    {
                                        Dialogs.Stop(oEngBk.LastError);
                                        oEngBk.Dispose();
                                        return;
                                    }
                                    oEngBk.LIGNES_C_ANA.Rows[AL0]["CREDIT"] = oEngBk.LIGNES_C.Rows[AL]["CREDIT"];
                                    oEngBk.LIGNES_C_ANA.Rows[AL0]["SENS"] = oEngBk.LIGNES_C.Rows[AL]["SENS"];
                                }
                            }
                        }
                    }
                }
            }

            // Sale balance = ACHATC + other amount − ACHAT − net price. Example: 1000 + 0 − 600 −
            // 300 = 100 goes to CPTEVENT as a debit. With a price of 500 the result is −100, which
            // goes to CPTEVENTIN as a credit of 100.
            Double balance = Convert.ToDouble(drw4["ACHATC"]) + Convert.ToDouble(drw4[otherAmountColumn]) - Convert.ToDouble(drw4["ACHAT"]) - netSalePrice;
            if (isSale)
            {
                if (Math.Round(balance, Globals.DEC_DEV_C) != 0)
                {
                    AL = oEngBk.AppendLine();
                    // The account follows the rounded sign of the balance: below zero uses
                    // CPTEVENTIN, zero never gets here, and above zero uses CPTEVENT.
                    if (!oEngBk.InsertAccount(oSigGen, Math.Round(balance, Globals.DEC_DEV_C) < 0 ? Globals.ParamsMap["CPTEVENTIN"] : Globals.ParamsMap["CPTEVENT"], oEngBk.LIGNES_C.Rows[AL]))
                    {
                        Dialogs.Stop(oEngBk.LastError);
                        oEngBk.Dispose();
                        return;
                    }
                    oEngBk.LIGNES_C.Rows[AL]["CREDIT"] = Math.Abs(Math.Round(balance, Globals.DEC_DEV_C));
                    oEngBk.LIGNES_C.Rows[AL]["SENS"] = Math.Round(balance, Globals.DEC_DEV_C) >= 0 ? "D" : "C";
                    if (Globals.OptionsValue.Contains("@A1:"))
                    {
                        for (Int32 BBD = 1; BBD <= 9; BBD++)
                        {
                            if (Globals.ParamsMap["ANA" + BBD.ToString()] != "")
                            {
                                if (drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString() != "")
                                {
                                    if (drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString().TrimEnd() != "")
                                    {
                                        Int32 AL0 = oEngBk.AppendLineAna(BBD, oEngBk.LIGNES_C.Rows[AL]["N_ANA"].ToString());
                                        if (!oEngBk.InsertAnaFull(drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString(), oEngBk.LIGNES_C_ANA.Rows[AL0], BBD))
                                        {
                                            Dialogs.Stop(oEngBk.LastError);
                                            oEngBk.Dispose();
                                            return;
                                        }
                                        oEngBk.LIGNES_C_ANA.Rows[AL0]["CREDIT"] = oEngBk.LIGNES_C.Rows[AL]["CREDIT"];
                                        oEngBk.LIGNES_C_ANA.Rows[AL0]["SENS"] = oEngBk.LIGNES_C.Rows[AL]["SENS"];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (isSale)
            {
                // The net sale price is debited to the third sale account when it rounds to
                // non-zero; a negative price would be credited instead.
                if (Math.Round(netSalePrice, Globals.DEC_DEV_C) != 0)
                {
                    AL = oEngBk.AppendLine();
                    if (!oEngBk.InsertAccount(oSigGen, Globals.ParamsMap[StringTable.StringPool.GetString(2047390)], oEngBk.LIGNES_C.Rows[AL]))
                    {
                        Dialogs.Stop(oEngBk.LastError);
                        oEngBk.Dispose();
                        return;
                    }
                    oEngBk.LIGNES_C.Rows[AL]["CREDIT"] = Math.Abs(Math.Round(netSalePrice, Globals.DEC_DEV_C));
                    oEngBk.LIGNES_C.Rows[AL]["SENS"] = Math.Round(netSalePrice, Globals.DEC_DEV_C) >= 0 ? "D" : "C";
                }
            }

            // Disposal balance omits the price: ACHATC 1000 + other 200 − ACHAT 600 = 600, debited
            // to the CPTEDESAF parameter account.
            balance = Convert.ToDouble(drw4["ACHATC"]) + Convert.ToDouble(drw4[otherAmountColumn]) - Convert.ToDouble(drw4["ACHAT"]);
            if (!isSale)
            {
                if (Math.Round(balance, Globals.DEC_DEV_C) != 0)
                {
                    AL = oEngBk.AppendLine();
                    if (!oEngBk.InsertAccount(oSigGen, Globals.ParamsMap["CPTEDESAF"], oEngBk.LIGNES_C.Rows[AL]))
                    {
                        Dialogs.Stop(oEngBk.LastError);
                        oEngBk.Dispose();
                        return;
                    }
                    oEngBk.LIGNES_C.Rows[AL]["CREDIT"] = Math.Abs(Math.Round(balance, Globals.DEC_DEV_C));
                    oEngBk.LIGNES_C.Rows[AL]["SENS"] = Math.Round(balance, Globals.DEC_DEV_C) >= 0 ? "D" : "C";
                    if (Globals.OptionsValue.Contains("@A1:"))
                    {
                        for (Int32 BBD = 1; BBD <= 9; BBD++)
                        {
                            if (Globals.ParamsMap["ANA" + BBD.ToString()] != "")
                            {
                                if (drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString() != "")
                                {
                                    if (drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString().TrimEnd() != "")
                                    {
                                        Int32 AL0 = oEngBk.AppendLineAna(BBD, oEngBk.LIGNES_C.Rows[AL]["N_ANA"].ToString());
                                        if (!oEngBk.InsertAnaFull(drw4[anaPrefix + BBD.ToString() + anaSuffix2].ToString(), oEngBk.LIGNES_C_ANA.Rows[AL0], BBD))
                                        {
                                            Dialogs.Stop(oEngBk.LastError);
                                            oEngBk.Dispose();
                                            return;
                                        }
                                        oEngBk.LIGNES_C_ANA.Rows[AL0]["CREDIT"] = oEngBk.LIGNES_C.Rows[AL]["CREDIT"];
                                        oEngBk.LIGNES_C_ANA.Rows[AL0]["SENS"] = oEngBk.LIGNES_C.Rows[AL]["SENS"];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Totals are recomputed after the last line so the booking form opens with balanced
            // figures.
            Boolean amountsUpdated = oEngBk.UpdateAmounts();

            // Links the prepared entry to the asset key through the engine's idImmRealis.
            oEngBk.idImmRealis = account;
            // The form is modeless and owned by Globals.iw, so this method returns before the user
            // saves or discards the entry.
            BookingForm bookingForm = new BookingForm("Saisie en cours de " + journal, Forms.Booking.BookingClasses.BookingFormMode.Normal, oEngBk, "");
            bookingForm.Show(Globals.iw);
            // The analysis lines are rebuilt after Show, once the lines editor exists, and only
            // when analytics are on and the engine reports IsAnaSimplFlag.
            if (Globals.OptionsValue.Contains("@A1:") && oEngBk.IsAnaSimplFlag)
            { if (bookingForm.LinesEditor != null) bookingForm.LinesEditor.BuildAnalysisLines(); }
        }

        /// <summary>
        /// Convenience overload that opens its own connection; it returns false when no connection
        /// is available and otherwise returns the result of the main overload.
        /// </summary>
        public Boolean periodes_imm()
        {
            using (MercatorSqlConnection oConn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (oConn.Connection == null) return false;
                return periodes_imm(oConn);
            }
        }
        /// <summary>
        /// Rebuilds CPTGENSPERIODES from the periods whose X matches '___  %'. The periods of the
        /// highest exercise N are copied forward for every exercise up to 99. When IMMO_PER_FIN is
        /// set, periods of the IMMO_PER_DEB exercise are also copied backwards. The table is then
        /// truncated and refilled in batches, after which the main instance refreshes its exercise
        /// and asset settings.
        /// </summary>
        public Boolean periodes_imm(MercatorSqlConnection conn)
        {
            // Clone copies only the schema, so the working table starts empty and the global table
            // is never modified.
            DataTable CptaComboPeriodes = Globals.CptaComboPeriodes.Clone();
            foreach (DataRow row0 in Globals.CptaComboPeriodes.Select(String.Format("X LIKE '___  %'")))
            {
                CptaComboPeriodes.ImportRow(row0);
            }
            // num2 is the last existing exercise number; its periods serve as templates for the
            // later ones.
            Int32 num2 = Api.ConvertToInt32(CptaComboPeriodes.Compute("MAX(N)", ""));
            DataRow[] rows2 = CptaComboPeriodes.Select("N = " + num2.ToString());
            // When an EXE column exists, labels are built as EXE plus a separator plus the
            // year-shifted pooled column; otherwise the year in LIB itself is shifted.
            Boolean hasExe = Globals.CptaComboPeriodes.Columns.Contains("EXE");
            // Each template period is copied once for every exercise from num2+1 to 99. Example:
            // num2 4 and num3 7 give X = "  7" plus the last three characters of the template X,
            // with DE and A moved three years later.
            for (Int32 num3 = num2 + 1; num3 <= 99; num3++)
            {
                foreach (DataRow oRw1 in rows2)
                {
                    var newRow = CptaComboPeriodes.NewRow();
                    newRow["X"] = num3.ToString().PadLeft(3) + Api.Right(oRw1["X"].ToString(), 3);
                    if (!hasExe)
                    {
                        newRow["LIB"] = MercatorController.General.IncrYear(oRw1["LIB"].ToString(), num3 - num2);
                    }
                    else
                    {
                        newRow["LIB"] = oRw1["EXE"].ToString() + StringTable.StringPool.GetString(5243) + MercatorController.General.IncrYear(oRw1[StringTable.StringPool.GetString(352080)].ToString(), num3 - num2);
                    }
                    newRow["DE"] = Convert.ToDateTime(oRw1["DE"]).AddYears(num3 - num2);
                    newRow["A"] = Convert.ToDateTime(oRw1["A"]).AddYears(num3 - num2);
                    CptaComboPeriodes.Rows.Add(newRow);
                }
            }

            // num4 defaults to 1 when the key is missing; a present but non-numeric value makes
            // TryParse set it to 0.
            Int32 num4 = 1;
            if (Globals.ParamsMap.ContainsKey("IMMO_PER_DEB"))
            {
                Int32.TryParse(Globals.ParamsMap["IMMO_PER_DEB"], out num4);
            }
            // num5 is the number of earlier exercises to generate; 0 or an unparsable value skips
            // the backward copy.
            Int32 num5 = 0;
            if (Globals.ParamsMap.ContainsKey("IMMO_PER_FIN"))
            {
                Int32.TryParse(Globals.ParamsMap["IMMO_PER_FIN"], out num5);
            }
            if (num5 > 0)
            {
                // i runs from 0 down to −num5+1. Example: num5 3 and num4 1 give exercises "  0",
                // " -1" and " -2", whose dates move back 1, 2 and 3 years.
                for (Int32 i = 0; i >= (-num5 + 1); i--)
                {
                    // Templates for the backward copy are the periods of exercise num4, not of the
                    // last exercise.
                    DataRow[] rows4 = CptaComboPeriodes.Select("N = " + num4.ToString());
                    foreach (DataRow row3 in rows4)
                    {
                        var row5 = CptaComboPeriodes.NewRow();
                        row5["X"] = i.ToString().PadLeft(3) + Api.Right(row3["X"].ToString(), 3);
                        if (!hasExe)
                        {
                            row5["LIB"] = MercatorController.General.IncrYear(row3["LIB"].ToString(), i - num4);
                        }
                        else
                        {
                            row5["LIB"] = row3["EXE"].ToString() + StringTable.StringPool.GetString(5243) + MercatorController.General.IncrYear(row3[StringTable.StringPool.GetString(352080)].ToString(), i - num4);
                        }
                        row5["DE"] = Convert.ToDateTime(row3["DE"]).AddYears(i - num4);
                        row5["A"] = Convert.ToDateTime(row3["A"]).AddYears(i - num4);
                        CptaComboPeriodes.Rows.Add(row5);
                    }
                }
            }

            using (SqlCommand oCmdTruncate = new SqlCommand("", conn.Connection))
            {
                StringBuilder sqlInsert = new StringBuilder();
                // P counts statements in the current batch and starts at 1, so the first batch,
                // which also holds TRUNCATE, sends 99 inserts and later batches 100 each.
                Int32 P = 1;

                // IDENTITY_INSERT is switched on only when IsMajuroFlag is set, before the
                // truncate in the first batch.
                if (Globals.IsMajuroFlag) sqlInsert.Append("SET IDENTITY_INSERT CPTGENSPERIODES ON;");
                sqlInsert.AppendLine("TRUNCATE TABLE CPTGENSPERIODES");

                foreach (DataRow row7 in CptaComboPeriodes.Rows)
                {
                    // Each row becomes one statement from a pooled format, with LIB cut to 50
                    // characters and escaped with UnquoteSql and the dates converted with
                    // DateTimeSqlString.
                    sqlInsert.AppendFormat(StringTable.StringPool.GetString(2052029),
                        row7["X"],
                        Api.UnquoteSql(Api.Left(row7["LIB"].ToString(), 50)),
                        Api.DateTimeSqlString(Convert.ToDateTime(row7["DE"])),
                        Api.DateTimeSqlString(Convert.ToDateTime(row7["A"])));

                    P++;
                    if (P >= 100)
                    {
                        oCmdTruncate.CommandText = sqlInsert.ToString();
                        // A failed batch returns false at once, so the exercise refresh below is
                        // skipped; batches already sent stay executed.
                        if (!Api.SqlExec(oCmdTruncate)) return false;
                        sqlInsert = new StringBuilder();
                        P = 0;
                    }
                }
                // The last partial batch is sent so that rows after the final multiple of 100 are
                // written as well.
                if (sqlInsert.Length > 0)
                {
                    oCmdTruncate.CommandText = sqlInsert.ToString();
                    if (!Api.SqlExec(oCmdTruncate)) return false;
                }
            }
            // The exercise and period data and the asset parameters are refreshed on the same
            // connection only after the table has been fully rewritten.
            Globals.MainInstance.UpdateExPer(conn);
            Globals.MainInstance.AfterParamsChangeImmEx(conn);
            return true;
        }

        /// <summary>
        /// DDL for the ESCPTA table, in which every column has a default, for example SANS_AMORT 0
        /// and VALO_AL_DEV 1, so an insert that names only the key columns still gets complete
        /// rows.
        /// </summary>
        public override String CreateTableQuery
        {
            // The text goes through the same two Replace steps as the pooled SQL in
            // PeriodicBookings, swapping one pooled fragment and collapsing each newline followed
            // by six of them to a bare newline.
            get { return @"CREATE TABLE ESCPTA (
                            Interactive_TVA BIT DEFAULT 0,Interactive_TVA_Method INT DEFAULT 0,
                            CODETVA NVARCHAR(10) DEFAULT '',
                            CREERPAR NVARCHAR(10) DEFAULT '',CREERLE DATE DEFAULT CONVERT(DATE, GETDATE()),CREERA DATETIME DEFAULT CONVERT(DATETIME,GETDATE()),CSTMREF NVARCHAR(4) DEFAULT '',CSTMA DATETIME DEFAULT CONVERT(DATETIME,GETDATE()),CSTMT DATETIME DEFAULT CONVERT(DATETIME,GETDATE()),CSTME DATETIME DEFAULT CONVERT(DATETIME,GETDATE()),MODIFPAR NVARCHAR(10) DEFAULT '',MODIFLE DATE DEFAULT CONVERT(DATE, GETDATE()),MODIFA DATETIME DEFAULT CONVERT(DATETIME,GETDATE()),ORIGINE NVARCHAR(15) DEFAULT '',CSTM TINYINT DEFAULT 0,CSTMSL NVARCHAR(15) DEFAULT '',CSTMSN NVARCHAR(10) DEFAULT '',ABANDON BIT DEFAULT 0,COMPTE NVARCHAR(10) DEFAULT '',ACHAT FLOAT DEFAULT 0,ACHATC FLOAT DEFAULT 0,ACHATDT NVARCHAR(6) DEFAULT '',ACQUISIO INT DEFAULT 0,ADMISE BIT DEFAULT 0,AFFECTAT TINYINT DEFAULT 0,AMORT FLOAT DEFAULT 0,AMORTC FLOAT DEFAULT 0,AMORTCPT_A NVARCHAR(10) DEFAULT '',AMORTCPT_C NVARCHAR(10) DEFAULT '',AMORTD FLOAT DEFAULT 0,AMORTSIC1 FLOAT DEFAULT 0,AMORTSIC1I INT DEFAULT 0,AMORTSIT1 FLOAT DEFAULT 0,AMORTSIT1I INT DEFAULT 0,AMORTT FLOAT DEFAULT 0,ANAAPLLN1 TINYINT DEFAULT 0,APPLICABL TINYINT DEFAULT 0,ASSUJET TINYINT DEFAULT 0,BACQUISIO INT DEFAULT 0,BAMORTSYN INT DEFAULT 0,BCOMPTEIMM NVARCHAR(10) DEFAULT '',BCOMPTEC NVARCHAR(10) DEFAULT '',BDELARBRE NVARCHAR(12) DEFAULT '',BDESIGN NVARCHAR(15) DEFAULT '',BDUREEPRD NVARCHAR(3) DEFAULT '',BFINFOCT NVARCHAR(6) DEFAULT '',BFINJSN NVARCHAR(25) DEFAULT '',BOMSRF NVARCHAR(15) DEFAULT '',BOMSRFPSN1 NVARCHAR(3) DEFAULT '',BOMSRFPSN2 NVARCHAR(3) DEFAULT '',BOMSRFSYN NVARCHAR(3) DEFAULT '',BOMSRFU NVARCHAR(3) DEFAULT '',BPGM NVARCHAR(8) DEFAULT '',BREEMPLOI NVARCHAR(3) DEFAULT '',BRECUPER FLOAT DEFAULT 0,BSITENB NVARCHAR(5) DEFAULT '',BSTANDARD TINYINT DEFAULT 0,BTAUXAMORT FLOAT DEFAULT 0,BUSAGE NVARCHAR(2) DEFAULT '',BVALOMVT FLOAT DEFAULT 0,BVENTILA TINYINT DEFAULT 0,CATESSAI NVARCHAR(2) DEFAULT '',CATIMMO NVARCHAR(2) DEFAULT '',CESSIONA BIT DEFAULT 0,CLEREF NVARCHAR(5) DEFAULT '',CODEANAL NVARCHAR(3) DEFAULT '',COLLECTIF TINYINT DEFAULT 0,COMPTABC NVARCHAR(10) DEFAULT '',CONGELST BIT DEFAULT 0,CONTENTIEU NVARCHAR(4) DEFAULT '',CPTBIL NVARCHAR(2) DEFAULT '',CPTEDESAF NVARCHAR(10) DEFAULT '',CPTEVENT NVARCHAR(10) DEFAULT '',CPTEVENTIN NVARCHAR(10) DEFAULT '',CREDCRECAP BIT DEFAULT 0,CREDCREMOIS BIT DEFAULT 0,CREDCRESEM BIT DEFAULT 0,CRITACQUIS NVARCHAR(6) DEFAULT '',DECOMPTD INT DEFAULT 0,DERAB NVARCHAR(10) DEFAULT '',DESIGN NVARCHAR(24) DEFAULT '',DG_TIERS NVARCHAR(10) DEFAULT '',DINVEN NVARCHAR(5) DEFAULT '',DINVENREFCI NVARCHAR(3) DEFAULT '',DUREEGEN FLOAT DEFAULT 0,DUREEPRD TINYINT DEFAULT 0,DUREEUNIT NVARCHAR(3) DEFAULT '',DUREEUNITIN INT DEFAULT 0,FINFOCTN INT DEFAULT 0,FINJSN INT DEFAULT 0,GROUPE TINYINT DEFAULT 0,IFFACUCSTM TINYINT DEFAULT 0,IMM BIT DEFAULT 0,IMPUTATION NVARCHAR(10) DEFAULT '',INVENTAIRE TINYINT DEFAULT 0,INVREFCI NVARCHAR(4) DEFAULT '',JOURNAL NVARCHAR(5) DEFAULT '',LIB NVARCHAR(50) DEFAULT '',LIEU TINYINT DEFAULT 0,LIEUREFC NVARCHAR(5) DEFAULT '',LOCALIS NVARCHAR(10) DEFAULT '',LOTFACT NVARCHAR(30) DEFAULT '',MATIERE NVARCHAR(2) DEFAULT '',MRF NVARCHAR(15) DEFAULT '',MRFPSN1 NVARCHAR(3) DEFAULT '',MRFPSN2 NVARCHAR(3) DEFAULT '',MRFUNITE NVARCHAR(3) DEFAULT '',MRFVALEUR FLOAT DEFAULT 0,MRFVALEURN INT DEFAULT 0,NATASSURA NVARCHAR(2) DEFAULT '',NUM_AMORT TINYINT DEFAULT 0,N_PIECEN NVARCHAR(10) DEFAULT '',N_TIERS NVARCHAR(10) DEFAULT '',N_TIERSI NVARCHAR(10) DEFAULT '',N_TIERSIREF NVARCHAR(14) DEFAULT '',NV_NBRX INT DEFAULT 0,OBSOLETE BIT DEFAULT 0,OK_IMMO BIT DEFAULT 0,PERITES NVARCHAR(6) DEFAULT '',PIECE INT DEFAULT 0,PRT NVARCHAR(8) DEFAULT '',PRTSI FLOAT DEFAULT 0,PRTSN FLOAT DEFAULT 0,PRTST FLOAT DEFAULT 0,PRTSNI INT DEFAULT 0,PT NVARCHAR(8) DEFAULT '',PTS FLOAT DEFAULT 0,PTSI FLOAT DEFAULT 0,PTSN FLOAT DEFAULT 0,PTSNNEW FLOAT DEFAULT 0,PTST FLOAT DEFAULT 0,PTSNI INT DEFAULT 0,RABAIS FLOAT DEFAULT 0,RESEMPHT NVARCHAR(1) DEFAULT '',RESEMPHTIN INT DEFAULT 0,RESERVE BIT DEFAULT 0,SANS_AMORT BIT DEFAULT 0,SENS TINYINT DEFAULT 0,STOCKE TINYINT DEFAULT 0,VALO_AL_DEV TINYINT DEFAULT 1,VALO_AL_RBF TINYINT DEFAULT 0,VNC FLOAT DEFAULT 0,VNCI INT DEFAULT 0,ZONEBUDGT NVARCHAR(11) DEFAULT '',)
                            ".Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace("\n" + Api.Replicate(StringTable.StringPool.GetString(113282), 6), "\n"); }
        }


    }
}
