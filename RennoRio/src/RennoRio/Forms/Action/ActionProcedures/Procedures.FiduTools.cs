/*
 * Generates follow-up actions in bulk for a module's records: the user ticks parameter rows in a
 * selection dialog, and one action is created from a template for every pairing of a matching
 * module record with a ticked row. Both lists come from Api.Zselect, their combined count drives
 * the progress bar, and each ActionEngine gets due-date and periodicity fields chosen by the
 * parsed FiduActionTypes value before Save. Labels of the prepared actions are gathered in one
 * StringBuilder, which at the end feeds the history view opened through Globals.MainInstance.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Text;

using MercatorApi;

using RennoRio.Sig;
using RennoRio.Forms.Sig;
using RennoRio.Engine.Crm;

using Dialogs2;

namespace RennoRio.Forms.Action.ActionProcedures
{
    public static class Procedures
    {
        /// <summary>
        /// Runs the whole generation synchronously and returns without creating anything when a
        /// query yields null, the dialog is not confirmed, no row is ticked or no module record
        /// matches.
        /// </summary>
        public static void GenerateFidu(SigForm sigForm)
        {
            // Every row starts with MARK at zero so the dialog can set it; rows are limited to the
            // current language and to the form's module.
            DataSet dataSetsParams = Api.Zselect(Globals.RepDataValue
                , string.Format(
                    "SELECT FIDEDT.*, {0} AS C, CAST(0 AS BIT) AS 'MARK', FIDEDT, CLETABLE FROM DICEA " +
					"LEFT JOIN FIDEDT ON FIDEDT.CLETABLE=DICEA.CLETABLE " +
					"WHERE Langue='{0}' AND TYPEGENERE IN ('STOCK','VENTES','ACHATS','AFFAIRE','PROSPECT') AND TYPEGENERE='{1}' " +
					"ORDER BY CAST(0 AS BIT) DESC, LIBELLE"
                    , Globals.Langue
                    , sigForm.SigData.Module));

            if (dataSetsParams == null) return;
            Api.TrimEndDataTable(dataSetsParams.Tables[0]);

            DataRow[] dataRowsFiduTodo;

            using (RowSelectionDialog actionForm = new RowSelectionDialog(dataSetsParams.Tables[0]))
            {
                if (actionForm.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
                    return;

                // Read after OK while the table is still in scope: only rows whose MARK was set in
                // the dialog count, and an empty selection ends the run here.
                dataRowsFiduTodo = dataSetsParams.Tables[0].Select("MARK <> 0");
                if (dataRowsFiduTodo.Length == 0)
                    return;
            }

            string sp_index = sigForm.FilterCriteria;
            // With no filter the expression is a column named from Letter1 plus NONNOMME;
            // otherwise the filter text becomes a SQL string literal with apostrophes doubled and
            // the letter appended in brackets, so filter A'B with letter S gives 'A''B' +' (S)'.
            if (sp_index == "")
                sp_index = sigForm.SigData.Letter1 + "NONNOMME";
            else
                sp_index = "'" + sp_index.Replace("'", "''") + "' +' (" + sigForm.SigData.Letter1 + ")'";

            // Both result sets share one WHERE clause: the first returns a single row whose
            // COUNTROW is COUNT(*) OVER the whole filtered set, the second returns the records
            // themselves, so Tables[1] holds as many rows as COUNTROW reports.
            DataSet dataSet = Api.Zselect(Globals.RepDataValue
                , string.Format(
                    "SELECT TOP(1) UNITE, COUNT(*) OVER (PARTITION BY 1) AS [COUNTROW] FROM {0} " +
					"WHERE {0} IS NOT NULL AND {1} IS NOT NULL AND {0}<>'' AND {1}<>'' AND LTRIM(RTRIM({2}))<>'' " +
					"ORDER BY {2}; " +
					"SELECT * FROM {0} " +
					"WHERE {0} IS NOT NULL AND {1} IS NOT NULL AND {0}<>'' AND {1}<>'' AND LTRIM(RTRIM({2}))<>'' " +
					"ORDER BY {2}"
                    , sigForm.SigData.Module
                    , sp_index
                    , sigForm.SigData.Letter1.ToLower()));

            if (dataSet == null) return;
            Api.TrimEndDataSet(dataSet);

            // An empty first table means no record matched, so the user gets a localized stop
            // message instead of an empty run.
            int countUnite = dataSet.Tables[0].Rows.Count == 0 ? 0 : Convert.ToInt32(dataSet.Tables[0].Rows[0]["COUNTROW"]);
            if (countUnite == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }

            Multi multi = new Multi();
            StringBuilder myResults = new StringBuilder();
            // The total is ticked rows times matching records, matching one increment per inner
            // iteration, including pairs that are later skipped.
            Progress.ProgressCreate(dataRowsFiduTodo.Length * countUnite);

            foreach (DataRow dataRowSig in dataSet.Tables[1].Rows)
            {
                foreach (DataRow dataRowParams in dataRowsFiduTodo)
                {
                    Progress.ProgressIncrement(1);

                    FiduActionTypes mFiduTypGEN_VAR = FiduActionTypes._none;
                    try
                    {
                        // An unknown type name makes Enum.Parse throw; the empty catch leaves
                        // _none, which the next check reports before moving on to the next
                        // parameter row.
                        mFiduTypGEN_VAR = (FiduActionTypes)Enum.Parse(typeof(FiduActionTypes), dataRowParams[StringPool.GetString(1336752)].ToString());
                    }
                    catch { }
                    if (mFiduTypGEN_VAR == FiduActionTypes._none)
                    {
                        Dialogs.Stop("Erreur : type de prestation fiduciaire inconnu : " + dataRowParams[StringPool.GetString(1336752)].ToString() + " ! Traitement interrompu !");
                        continue;
                    }
                    // The template is chosen from the module plus the same column read from the
                    // record and from the parameter row; a null DataContent means nothing could be
                    // prepared and the pair is skipped.
                    using (ActionEngine engine = ActionEngine.CreateFromTemplate(sigForm.SigData.Module, dataRowSig[StringPool.GetString(4610)].ToString(), dataRowParams[StringPool.GetString(4610)].ToString(), null, ActionEngine.ContextEnum.GenerateFidu))
                    {
                        if (engine.DataContent == null)
                            continue;
                        // The first summary entry is prefixed by a bullet, every later one by a
                        // semicolon and a bullet.
                        myResults.Append((myResults.Length == 0 ? "•  " : "; •  ") + StringPool.GetString(1337848) + engine.ACTIONS[StringPool.GetString(4610)].ToString() + StringPool.GetString(69811));

                        // A value already supplied by the template is kept; only an empty field is
                        // filled from the parameter row.
                        if (engine.ACTIONS[StringPool.GetString(119808)].ToString() == "")
                            engine.ACTIONS[StringPool.GetString(119808)] = dataRowParams[StringPool.GetString(23616)].ToString();
                        engine.ACTIONS[StringPool.GetString(1336752)] = dataRowParams[StringPool.GetString(1336752)].ToString();
                        engine.ACTIONS[StringPool.GetString(1336797)] = dataRowSig[StringPool.GetString(1337877)].ToString();

                        if (mFiduTypGEN_VAR == FiduActionTypes.DECLAR_TVA || mFiduTypGEN_VAR == FiduActionTypes.LISTIN_CEE)
                        {
                            DateTime mDateEcheance;
                            // Until the 20th the reference month is the previous one, after it the
                            // current one; due dates below are built on the reference month's
                            // 20th.
                            if (DateTime.Today.Day <= 20)
                            {
                                mDateEcheance = DateTime.Today.AddMonths(-1);
                            }
                            else
                            {
                                mDateEcheance = DateTime.Today;
                            }
                            string typechad = multi.GetPeriodicity(Globals.MainDirectory, dataRowSig[StringPool.GetString(1337877)].ToString());
                            // A periodicity starting with .MA asks the user: button 1 sets the
                            // value tested by the quarterly branch below, button 2 the value
                            // tested by the one-month branch, and any other answer a third value.
                            if (typechad.StartsWith(".MA"))
                            {
                                switch (Dialogs.Answer2Buttons(_Divers.Iif_langue(Globals.Langue,
                                    "Société BENS=Trimestriel|Type"
                                    , "ENERGOA=Trimestriel|Type"
                                    , "BRTX=Trimestriel|Type")
                                    + typechad.Substring(4) + @"
Souhaitez-vous que l'action soit créée pour la date d'échéance de :",
                                        _Divers.Iif_langue(Globals.Langue, "TRIMESTRIE=Trismestriel : ", "%'EN=Quarterly : ", "Trimestriel : "), _Divers.Iif_langue(Globals.Langue, "ANNUE=A_nnuel : ", "YEARL=Annu_al : ", "A_nnuel : ")))
                                {
                                    case 1: typechad = StringPool.GetString(741726); break;
                                    case 2: typechad = StringPool.GetString(577152); break;
                                    default: typechad = StringPool.GetString(1149068); break;
                                }
                            }
                            if (typechad == StringPool.GetString(577152))
                            {
                                // One month after the reference 20th: on 10 February the reference
                                // is January, giving 20 February; on 25 February it gives 20
                                // March.
                                engine.ACTIONS[StringPool.GetString(118435)] = new DateTime(mDateEcheance.Year, mDateEcheance.Month, 20).AddMonths(1);
                                engine.ACTIONS[StringPool.GetString(1338103)] = StringPool.GetString(577152);
                            }
                            else if (typechad == StringPool.GetString(741726))
                            {
                                // Moves to the month after the quarter end: (3 - month % 3) % 3 is
                                // 2 for January, 1 for February and 0 for March, so every
                                // first-quarter reference month yields 20 April.
                                engine.ACTIONS[StringPool.GetString(118435)] = new DateTime(mDateEcheance.Year, mDateEcheance.Month, 20).AddMonths(1 + (3 - mDateEcheance.Month % 3) % 3);
                                engine.ACTIONS[StringPool.GetString(1338103)] = StringPool.GetString(741726);
                            }
                        }
                        else if (mFiduTypGEN_VAR == FiduActionTypes.LISTIN_TVA)
                        {
                            // Due on 31 March of this year from January to March, otherwise on 31
                            // March of the next year.
                            if (DateTime.Today.Month <= 3)
                            {
                                engine.ACTIONS[StringPool.GetString(118435)] = new DateTime(DateTime.Today.Year, 3, 31);
                            }
                            else
                            {
                                engine.ACTIONS[StringPool.GetString(118435)] = new DateTime(DateTime.Today.Year, 3, 31).AddYears(1);
                            }
                            engine.ACTIONS[StringPool.GetString(1338103)] = StringPool.GetString(12802);
                        }
                        else if (mFiduTypGEN_VAR == FiduActionTypes.FICHES_281)
                        {
                            // Same rule with 30 June: from July on the date rolls into the
                            // following year.
                            if (DateTime.Today.Month <= 6)
                            {
                                engine.ACTIONS[StringPool.GetString(118435)] = new DateTime(DateTime.Today.Year, 6, 30);
                            }
                            else
                            {
                                engine.ACTIONS[StringPool.GetString(118435)] = new DateTime(DateTime.Today.Year, 6, 30).AddYears(1);
                            }
                            engine.ACTIONS[StringPool.GetString(1338103)] = StringPool.GetString(12802);
                        }
                        else if (mFiduTypGEN_VAR == FiduActionTypes.INTRASTATV || mFiduTypGEN_VAR == FiduActionTypes.INTRASTATA)
                        {
                            DateTime mDateEcheance;
                            if (DateTime.Today.Day <= 20)
                            {
                                mDateEcheance = DateTime.Today.AddMonths(-1);
                            }
                            else
                            {
                                mDateEcheance = DateTime.Today;
                            }
                            // Same quarter-end arithmetic as the quarterly branch above but
                            // without asking: on 5 July the reference is June, giving 20 July.
                            engine.ACTIONS[StringPool.GetString(118435)] = new DateTime(mDateEcheance.Year, mDateEcheance.Month, 20).AddMonths(1 + (3 - mDateEcheance.Month % 3) % 3);
                            engine.ACTIONS[StringPool.GetString(1338103)] = StringPool.GetString(741726);
                        }
                        // A failed save shows the engine's error text with the record and
                        // parameter labels, and the loop carries on with the next pair.
                        if (!engine.Save())
                        {
                            string errmsg = dataRowSig[StringPool.GetString(4610)] + "\n" + dataRowParams[StringPool.GetString(23616)] + " = " + Api.Iif_langue(Globals.Langue, 5) + " : " + engine.LastErrorText;
                            Dialogs.Stop(errmsg);
                        }
                    }
                }
            }

            // The progress bar is closed before the history view opens, and that view is shown
            // only when at least one action was prepared.
            Progress.ProgressDestroy();
            if (myResults.Length != 0)
            {
                // The filter text is assembled from fixed fragments, the language, the module name
                // and its letter, with STOCK taking a fixed fragment where other modules use
                // module.letter, and it ends with the collected action summary.
                string atsk = StringPool.GetString(1338120) + Globals.Langue
                        + StringPool.GetString(1338225)
                        + (sigForm.SigData.Module == _SigEnum.STOCK ? StringPool.GetString(1338323) : sigForm.SigData.Module.ToString() + "." + sigForm.SigData.Letter1.ToLower() + StringPool.GetString(1338292))
                        + StringPool.GetString(1338378) + sigForm.SigData.Module.ToString()
                        + StringPool.GetString(1338658) + sigForm.SigData.Module.ToString()
                        + StringPool.GetString(1338719) + sigForm.SigData.Module.ToString() + "." + sigForm.SigData.Letter1
                        + StringPool.GetString(1338766) + myResults.ToString()
                        + StringPool.GetString(1338775);
                Globals.MainInstance.ShowHistActions(
                    StringPool.GetString(762950) + atsk + StringPool.GetString(762967)
                    , sigForm.SigData.Module.ToString());
            }
        }
    }
}
