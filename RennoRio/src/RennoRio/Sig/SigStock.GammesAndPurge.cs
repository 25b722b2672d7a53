/*
 * Runs a stock lookup by scanned code and two pallet maintenance actions. SearchGammesInternal
 * builds a SQL batch once from the fields in _fieldList and caches it in cachedQuery. It then runs
 * the batch for the key, loads the axis choice lists from dbo.vTaxe, and passes everything to a
 * modal SigBrowseStockGammesForm whose quantities it returns. ClearDatabase and PurgeOldStock both
 * ask the user to confirm before deleting rows: the first empties mercator..saitemsc0 inside a
 * transaction, the second removes batch lines tied to open stock movements of all or the selected
 * pallet items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Sig;

namespace RennoRio.Sig
{
    public partial class SigStock : SigBase
    {

        /// <summary>
        /// Opens the browse form in lookup mode, passing forUpdate as false.
        /// </summary>
        public Dictionary<string, double> SearchGammes(string key, Form formContext)
        {
            return SearchGammesInternal(key, formContext, false);
        }
        /// <summary>
        /// Returns null when the lookup is switched off, nothing is found or a query fails, and an
        /// empty dictionary when the form closes without OK. Otherwise it returns the form's
        /// quantities; forUpdate is only passed on to the form.
        /// </summary>
        internal Dictionary<string, double> SearchGammesInternal(string key, Form formContext, bool forUpdate)
        {
            // cachedQuery has three states: null means not built yet, an empty string means an
            // earlier call found no usable axis, and any other value is the batch to reuse.
            if (cachedQuery == "")
                return null;

            if (cachedQuery == null)
            {
                // The batch text depends only on _fieldList, the language and the current user's
                // group, so it is built on the first call and reused for every later key.
                StringBuilder sb = new StringBuilder("declare @p1279 bit\r\n");
                if (_fieldList.ContainsKey("code_barre" + Globals.Langue))
                    sb.AppendLine(string.Format("select @p1279 = isnull(@code_barre{0},0)", Globals.Langue));
                else
                    sb.AppendLine("select @p1279 = 0");

                bool ok = false;
                for (int i=1; i <= 9; i++)
                {
                    if (_fieldList.ContainsKey("axe" + i.ToString()))
                    {
                        if (_fieldList.ContainsKey("lib_axe" + i.ToString()))
                        {
                            // An axis counts only when both axe{i} and lib_axe{i} are fields; the
                            // selects are appended one after another, so the last axis present
                            // sets @p1279.
                            sb.AppendFormat("select @p1279 = isnull(@axe{0},0)", i);
                            ok = true;
                        }
                    }
                }

                // With no axis pair there is nothing to browse, so the empty string is cached and
                // every later call returns null at once.
                if (!ok)
                {
                    cachedQuery = "";
                    return null;
                }
                sb.AppendLine("select top 1 @p1279");
                // When the flag is 0, the key is first resolved as a barcode through
                // dbo.barrecode, limited to the user's group when one is set, with single quotes
                // doubled.
                sb.AppendLine("if (@p1279 = 0) select @barcode = dbo.DD(code_article) from dbo.barrecode where barcode = @code" + Api.Iif(Globals.CurrentUser["codeGroupe"].ToString() == "", "", " and groupe = '" + Globals.CurrentUser["codeGroupe"].ToString().Replace("'", "''") + "'") + ";");
                // Reads at most three rows with positive stock from dbo.vStockGammes, matching the
                // resolved barcode or, failing that, the raw key; in "LBC" document mode an L is
                // inserted before the Reference alias.
                sb.AppendFormat("select top 3 {1} [Reference], description{0}, CodeEncode, Stock, Conditionnement, Gamme, Document, DateDocument, code_article, CodeCouleur, CodeTaille from dbo.vStockGammes where CodeEncode = isnull(@barcode,@code) and stock > 0", Globals.Langue, Api.Iif(Globals.ParamsMap["DocumentMode"] == "LBC", "L", ""));
                cachedQuery = sb.ToString();
            }

            // Only @code is bound, as a Char parameter holding the key.
            DataSet ds = Api.Zselect(Globals.RepDataValue, cachedQuery,
                                                                new MercatorSqlParam("code", key, SqlDbType.Char));


            if (ds == null)
                return null;
            if (ds.Tables[0].Rows.Count == 0)
                return null;

            Api.TrimEndDataSet(ds);

            StringBuilder sbf = new StringBuilder();
            // Scans axes 3 to 9, unlike the 1 to 9 used when the query is built.
            for (int i = 3; i <= 9; i++)
            {
                if (_fieldList.ContainsKey("lib_axe" + i.ToString()))
                {
                    if (_fieldList.ContainsKey("axe" + i.ToString()))
                    {
                        // Adds one vTaxe select per axis whose value in the first row is not
                        // blank. For example, axis 4 with value X gives "select * from dbo.vTaxe
                        // where N_Axe = 4 and UPPER(code_axe_choix) = '…' order by libelle;", with
                        // X passed through Api.UnquoteFox.
                        if (ds.Tables[0].Rows[0]["axe" + i.ToString()].ToString().Trim() != "")
                        {
                            sbf.AppendFormat("select * from dbo.vTaxe where N_Axe = {0} and UPPER(code_axe_choix) = '{1}' order by libelle;", i, Api.UnquoteFox(ds.Tables[0].Rows[0]["axe" + i.ToString()].ToString()));
                        }
                    }
                }
            }

            DataSet dsf = null;
            // When no axis has a value, dsf stays null and the form receives null.
            if (sbf.Length > 0)
            {
                dsf = Api.Zselect(Globals.RepDataValue, sbf.ToString());
                if (dsf == null)
                    return null;

                Api.TrimEndDataSet(dsf);
            }


            // The form receives the first row of the first table, the second and third result
            // tables, and the axis lists; it is disposed when the using block ends.
            using (SigBrowseStockGammesForm f = new SigBrowseStockGammesForm(ds.Tables[0].Rows[0], formContext, ds.Tables[1], ds.Tables[2], dsf, forUpdate))
            {
                f.ShowDialog(Globals.ScreenWindow);
                if (f.DialogResult != DialogResult.OK)
                    return new Dictionary<string, double>();

                return f.quantities;
            }
        }


        /// <summary>
        /// Two confirmations are required before the database is touched.
        /// </summary>
        internal void ClearDatabase()
        {
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez-vous supprimer les affectations à des palettes ?", "Would you delete affectations on pallets?", "Do you wish to delete pallet allocations?")))
                return;
            if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Cette opération est irréversible et effectue un reset des palettes.\nConfirmez-vous ou annulez-vous l'opération?",
                                                                                "This operation is irreversible and does a palllet reset.\nPlease confirm or cancel your choice?",
                                                                                "This process is irreversible and resets pallets.\nWould you wish to confirm or cancel the operation?")))
                return;

            using (MercatorSqlConnection cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // A missing connection ends the method without any message.
                if (cnx.Connection == null)
                    return;

                using (SqlTransaction tran = cnx.Connection.BeginTransaction())
                {
                    // The success message is shown only after the commit; a failed delete is
                    // rolled back.
                    using (SqlCommand cmd = new SqlCommand("delete from mercator..saitemsc0", cnx.Connection, tran))
                    {
                        if (Api.SqlExec(cmd))
                        {
                            tran.Commit();
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les affectations ont été supprimées!", "Allocations have been deleted!1", "Affectations deleted!"));
                        }
                        else
                            Api.SafeRollback(tran);
                    }
                }
            }
        }

        /// <summary>
        /// Refuses to run unless the hasclosedinventory lookup finds the current depot code.
        /// </summary>
        internal void PurgeOldStock()
        {
            if (MercatorController.xFunctions.xLookUpString("hasclosedinventory", "CodeDepot", Globals.ParamsMap["codeDepot"], "CodeDepot").TrimEnd() == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Dépôt non compatible avec les stocks par palettes!", "Location not compatible with pallets stock!", "Location not compatible with pallet inventory!"));
                return;
            }
            // The date prompt defaults to one year before today; a null result means the user
            // cancelled.
            DateTime[] d = Dialogs.AskDate(_Divers.Iif_langue(Globals.Langue, "Date à créer", "Date to generate in", "Date to generate in"), DateTime.Today.AddYears(-1));
            if (d == null)
                return;

            // An empty table name means all pallets; otherwise the name picks the message wording
            // and restricts the items.
            string filterTable = SelectFilter();
            string msg = string.Format(_Divers.Iif_langue(Globals.Langue, "{0}Confirmez-vous le mouvement de ces palettes à la date du {1}?",
                                                                            "{0}Confirm movement of these palletes on date {1}?",
                                                                             "{0}Confirm inventory of these pallets at date {1}?"),
                                        filterTable == "" ? _Divers.Iif_langue(Globals.Langue, "Toutes les palettes.\n", "All pallets.\n", "All pallets.\n") :
                                                                             _Divers.Iif_langue(Globals.Langue, "Palettes sélectionnées.\n", "Selected pallets.\n", "Selected pallets.\n"),
                                        d[0].ToShortDateString())
                            + "\n" + _Divers.Iif_langue(Globals.Langue, "Les lignes des lots seront effacés!", "Batch lines will be deleted!", "Batch lines will be deleted!");


            if (!Dialogs.AnswerYesNo(msg))
                return;

            string itemFilter;
            // With a filter, only items whose itemCode appears in that table under mercator.. are
            // kept.
            if (filterTable == "")
                itemFilter = "";
            else
                itemFilter = "where itemCode in (select itemCode from mercator.." + filterTable + ")";
            // Deletes mercator..salotlign lines whose stock movement in SAMOUVTSTOCK refers to a
            // kept item of dbo.SAITEMSC0 and has soucheouverte = 'O'; no transaction is used.
            string deleteSql = string.Format(@"delete from mercator..salotlign where mouvstock in (
select mouvstock from mercator..SAMOUVTSTOCK where referenceitemcode in
(
select itemcode from dbo.SAITEMSC0 {0}
)
and soucheouverte = 'O')", itemFilter, Globals.DatabaseName);

            using (MercatorSqlConnection cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (cnx.Connection == null)
                    return;
                using (SqlCommand cmd = new SqlCommand(deleteSql, cnx.Connection))
                {
                    // Binds the date as @dod in yyyyMMdd form with the invariant culture, so the
                    // text does not depend on regional settings.
                    cmd.Parameters.AddWithValue("@dod", d[0].ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo)).SqlDbType = SqlDbType.Char;
                    // Success shows message 14 from Api.Iif_langue; a failure shows nothing here.
                    if (Api.SqlExec(cmd))
                        Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
                }
            }
        }
    }
}
