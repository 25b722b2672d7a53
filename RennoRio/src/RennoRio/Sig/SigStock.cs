/*
 * Provides the stock-item record kind on top of SigBase and adds stock-specific behaviour.
 * Captions depend on the application kind and can be rewritten by a customizer. The delete SQL
 * batch and the generated script are built from resource fragments, with extra pieces added
 * according to which tables exist, which option flags are set or which application kind is
 * running. Both form actions, ChooseAndLoad and ResetDeviceAndReload, first save the form and stop
 * if that fails, then reload it through the lookup keyed by strg__inventcrit. ResolveLocalizedText
 * picks a row's display text through a fixed chain of fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Data;
using System.Data.SqlClient;
using RennoRio.Forms;
using MercatorController;
using MercatorApi;
using RennoRio.Forms.Sig;
using System.Drawing;
using RennoRio.Sig.Tools;
using System.Text;
using RennoRio.ICustomizers;

namespace RennoRio.Sig
{

    public partial class SigStock : SigBase
    {
        
        #region "Variables"

        /// <summary>
        /// Field descriptor maps, exposed read-only through the FieldList properties below; nothing
        /// here assigns them.
        /// </summary>
        internal Dictionary<string, FieldDescriptor> ArtfouFields;
        internal Dictionary<string, FieldDescriptor> ArtliensFields;
        internal Dictionary<string, FieldDescriptor> DispoFields;
        /// <summary>
        /// Starts false; GammesUsed has no setter, so only code inside this assembly can change it.
        /// </summary>
        internal bool GammesUsedFlag = false;

        string cachedQuery;
        #endregion

        #region "Properties"

        public Dictionary<string, FieldDescriptor> FieldListArtfou { get { return ArtfouFields; } }
        public Dictionary<string, FieldDescriptor> FieldListArtliens { get { return ArtliensFields; } }
        public Dictionary<string, FieldDescriptor> FieldListDispo { get { return DispoFields; } }
        
        public bool GammesUsed
        {
            get { return GammesUsedFlag; }
        }

        /// <summary>
        /// A new dictionary is built on every get, so a customizer's edits never carry over to the
        /// next read. MREST gets the shorter wording, and every other application kind gets the
        /// longer one.
        /// </summary>
        public override Dictionary<MercatorApi.ApiLangues, string> Caption
        {
            get
            {
                Dictionary<MercatorApi.ApiLangues, string> r = new Dictionary<MercatorApi.ApiLangues, string>();
                if (Globals.ApplicationKind == MercatorAppl.MREST) 
                {
                    r.Add(ApiLangues.F, "gestion des articles");
                    r.Add(ApiLangues.E, "items management");
                    r.Add(ApiLangues.D, "artikeln verwalten");
                    r.Add(ApiLangues.N, "beheer produkten");
                }
                else
                {
                    r.Add(ApiLangues.F, "gestion des articles et services");
                    r.Add(ApiLangues.E, "items and services management");
                    r.Add(ApiLangues.D, "artikeln und ripe verwalten");
                    r.Add(ApiLangues.N, "beheer produkten en diensten");
                }
                // The dictionary is passed by ref, so an ISigCaptionsChanger may edit the entries
                // or swap in a whole new dictionary, and whichever one it leaves is what gets
                // returned.
                if (customizer != null)
                {
                    if (customizer is ISigCaptionsChanger)
                    {
                        ((ISigCaptionsChanger)customizer).ChangeCaptions(ref r);
                    }
                }

                return  r;
            }
        }

        public override System.Drawing.Image Image16
        {
            get { return Dialogs2.Resources2.stock16; }
        }

        public override string SearchDefaultWhereClause
        {
            get { return ""; }
        }

        /// <summary>
        /// Defaults to Ctrl+A; unlike the other overrides in this class, the shortcut can be
        /// reassigned through the setter.
        /// </summary>
        private DevComponents.DotNetBar.eShortcut shortcutKeyValue = DevComponents.DotNetBar.eShortcut.CtrlA;
        public override DevComponents.DotNetBar.eShortcut ShortCutKey
        {
            get { return shortcutKeyValue; }
            set { shortcutKeyValue = value; }
        }

        #endregion

        #region "Instanciation"

        public SigStock(MercatorApi.MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.STOCK, oConn, dt_ctl)
        {

        }

        public override string RecordDeleteReqSql()
        {
            string r = LocalStrings.ResourceStrings.GetString(2141067);
            // These cleanups are added only when the named table exists in the database, so the
            // batch never refers to a missing table.
            if (Api.ZtableExists(LocalStrings.ResourceStrings.GetString(818611)))
            {
                r += LocalStrings.ResourceStrings.GetString(2141146);
            }
            if (Api.ZtableExists(LocalStrings.ResourceStrings.GetString(818240)))
            {
                r += LocalStrings.ResourceStrings.GetString(2141223);
            }
            // Option checks are case-sensitive substring matches on MercatorOptions. Any option
            // string that contains "hotel" anywhere also matches. Each literal starts with a space
            // so it stays separated from the previous statement.
            if (Globals.MercatorOptions.IndexOf("hotel") > -1)
            {
                r += " delete mhotextra where mhte_stock = @stock";
            }
            if (Globals.MercatorOptions.IndexOf("tms") > -1)
            {
                r += " delete mroommg where mrgm_stock = @stock";
            }
            if (Globals.MercatorOptions.IndexOf("dispo") > -1)
            {
                r += " delete dispog where sdis_struct = @stock";
            }
            // The closing fragment must stay last, after every conditional piece.
            r += LocalStrings.ResourceStrings.GetString(2141706);
            return r;
        }

        /// <summary>
        /// Left empty, so applying the record to a form adds nothing beyond what the caller does.
        /// </summary>
        internal override void ApplyToForm(RennoRio.Forms.Sig.SigForm sigForm)
        {
            
        }
        /// <summary>
        /// The form is saved first, so the dialog and the reload below work on persisted data. If
        /// Write reports failure, no dialog is shown.
        /// </summary>
        internal void ChooseAndLoad(RennoRio.Forms.Sig.SigForm sigForm)
        {
 
            if (!Write(sigForm))
            {
                return;
            }

            // The dialog receives this record object and the form's current filter.
            using (Dialogs2.FieldScriptDialog dlg = new Dialogs2.FieldScriptDialog(this, sigForm.Filter))
            {
                System.Windows.Forms.DialogResult r = dlg.ShowDialog();
                // Only an OK result leads to a reload. Cancelling leaves the already-saved form as
                // it is.
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // An empty or DBNull strg__inventcrit gives "" from ToString, which skips the
                    // lookup entirely.
                    if (sigForm.DataSourceRow["strg__inventcrit"].ToString() != "")
                    {
                        DataSet dss = MercatorApi.Api.Zselect(Globals.RepData, "sig_stock_generic_explor_getinvent",
                            new MercatorSqlParam("@id", sigForm.DataSourceRow["strg__inventcrit"], System.Data.SqlDbType.Char)
                            );
                        // A null DataSet is treated as a failed query and nothing is reloaded. On
                        // success, the first table is handed to Read.
                        if (dss != null)
                        {
                            SigForm f = Read(sigForm, dss.Tables[0]);
                        }
                    }


                }               
            }
            
        }
        /// <summary>
        /// Saves the form, asks for confirmation, runs the stored procedure with the current user,
        /// reports the affected-row count and then reloads the form. Declining the prompt or a
        /// failed Write stops before any database change.
        /// </summary>
        internal void ResetDeviceAndReload(RennoRio.Forms.Sig.SigForm sigForm)
        {
            if (!Write(sigForm))
            {
                return;
            }

            if (!Dialogs.AnswerYesNo(
                _Divers.Iif_langue(Globals.Langue, "Etes-vous certain de vouloir créer un critère d'inventaire",
                                                "Are you sure to want to create an inventory criterion",
                                                "Sind sie sicher Sie Inventar kritereum erstellen mochten, unter Verwendung dieser stocks as kriterium base"
                                )))
            {
                return;
            }
            string sql = "sig_stock_new_inventory_criterion";

            // Opens a separate connection for this single command instead of using the record's
            // own connection.
            SqlConnection oConnection = new MercatorSqlConnection(Globals.RepDataValue, true).Connection;

            if (oConnection == null)
            {
                return;
            }
            bool noerror = true;

            int r = 0;
            using (SqlCommand pCommande = new SqlCommand(sql, oConnection))
            {
                pCommande.CommandType = CommandType.StoredProcedure;
                // Uses the application-wide timeout, so a long-running procedure is cut off at
                // Globals.SqlTimeoutSeconds.
                pCommande.CommandTimeout = Globals.SqlTimeoutSeconds;
                pCommande.Parameters.AddWithValue("@user", Globals.DEC_DEV_B);
                try
                {
                    // ExecuteNonQuery returns the number of affected rows, or -1 if the procedure
                    // suppresses row counts. That number is appended to the completion message.
                    r = pCommande.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException Ex)
                {
                    // A SQL error is reported through Zstoperror and only clears noerror, so the
                    // connection cleanup below still runs.
                    MercatorApi.Api.Zstoperror("", pCommande, Ex);
                    noerror = false;
                }

            }

            // The connection is released after the using block has disposed the command, and
            // before any message is shown.
            oConnection.Close();
            oConnection.Dispose();
            if (noerror)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14) + ": " + _Divers.Iif_langue(Globals.Langue, "opération terminée", "operation terminated", "vorgetragen") + r.ToString());
            }

            // The reload happens only after success and repeats the same strg__inventcrit lookup
            // used by ChooseAndLoad.
            if (noerror)
            {
                if (sigForm.DataSourceRow["strg__inventcrit"].ToString() != "")
                {
                    DataSet dss = MercatorApi.Api.Zselect(Globals.RepData, "sig_stock_generic_explor_getinvent",
                        new MercatorSqlParam("@id", sigForm.DataSourceRow["strg__inventcrit"], System.Data.SqlDbType.Char)
                        );
                    if (dss != null)
                    {
                        SigForm f = Read(sigForm, dss.Tables[0]);
                    }
                }
            }
            
        }

        /// <summary>
        /// Starts from the base entry list and overrides some values, then appends messages. Each
        /// overridden value joins resource fragments around one of three language-specific
        /// fragments chosen by Iif_langue for Globals.Langue.
        /// </summary>
        internal override LocalStrings.EntryList LoadFields(bool keepGenData)
        {
            LocalStrings.EntryList l = base.LoadFields(keepGenData);

            l.SetValue(LocalStrings.ResourceStrings.GetString(978941),
                LocalStrings.ResourceStrings.GetString(2143991)
                + _Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(1831238), LocalStrings.ResourceStrings.GetString(1831263), LocalStrings.ResourceStrings.GetString(1831296))
                + LocalStrings.ResourceStrings.GetString(2144211));
            l.SetValue(LocalStrings.ResourceStrings.GetString(978973),
                LocalStrings.ResourceStrings.GetString(2144248)
                + _Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(1831238), LocalStrings.ResourceStrings.GetString(1831263), LocalStrings.ResourceStrings.GetString(1831296))
                + LocalStrings.ResourceStrings.GetString(2144530));
            l.SetValue(LocalStrings.ResourceStrings.GetString(979039),
                LocalStrings.ResourceStrings.GetString(2144567)
                + _Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(1831238), LocalStrings.ResourceStrings.GetString(1831263), LocalStrings.ResourceStrings.GetString(1831296))
                + LocalStrings.ResourceStrings.GetString(2144853));

            // Overrides two numbered families of entries with suffixes 1 through 9. For example,
            // with i = 3 the key ends in "3", and "3" is also spliced into the value at every
            // place si appears.
            for (int i = 1; i <= 9; i++)
            {
                string si = i.ToString();
                l.SetValue(LocalStrings.ResourceStrings.GetString(979146) + si,
                    LocalStrings.ResourceStrings.GetString(2144890) + si
                    + LocalStrings.ResourceStrings.GetString(2144917) + si
                    + LocalStrings.ResourceStrings.GetString(2145077)
                    + _Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(1831238), LocalStrings.ResourceStrings.GetString(1831263), LocalStrings.ResourceStrings.GetString(1831296))
                    + LocalStrings.ResourceStrings.GetString(979146) + si
                    + LocalStrings.ResourceStrings.GetString(2145108));
                l.SetValue(LocalStrings.ResourceStrings.GetString(979226) + si,
                    LocalStrings.ResourceStrings.GetString(2145125) + si
                    + LocalStrings.ResourceStrings.GetString(2145154) + si
                    + LocalStrings.ResourceStrings.GetString(2145318) + si
                    + LocalStrings.ResourceStrings.GetString(2145077)
                    + _Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(1831238), LocalStrings.ResourceStrings.GetString(1831263), LocalStrings.ResourceStrings.GetString(1831296))
                    + LocalStrings.ResourceStrings.GetString(979226) + si
                    + LocalStrings.ResourceStrings.GetString(2145108));
            }

            // Adds messages for the same keys whose values were set above. The keys must match
            // exactly, since both use the same resource string.
            l.Add(new LocalStrings.SigMessage(LocalStrings.ResourceStrings.GetString(978941), 0, 175,
                LocalStrings.ResourceStrings.GetString(1901688), LocalStrings.ResourceStrings.GetString(2145367), LocalStrings.ResourceStrings.GetString(1782778)));
            l.Add(new LocalStrings.SigMessage(LocalStrings.ResourceStrings.GetString(978973), 0, 175,
                LocalStrings.ResourceStrings.GetString(1901699), LocalStrings.ResourceStrings.GetString(2145565), LocalStrings.ResourceStrings.GetString(1782778)));
            l.Add(new LocalStrings.SigMessage(LocalStrings.ResourceStrings.GetString(979039), 0, 175,
                LocalStrings.ResourceStrings.GetString(1901731), LocalStrings.ResourceStrings.GetString(2145833), LocalStrings.ResourceStrings.GetString(1782778)));

            // Mirrors the numbered loop above so that every suffix 1 to 9 also gets its two
            // messages.
            for (int i = 1; i <= 9; i++)
            {
                string si = i.ToString();
                l.Add(new LocalStrings.SigMessage(LocalStrings.ResourceStrings.GetString(979146) + si, 0, 175,
                    LocalStrings.ResourceStrings.GetString(817071) + si,
                    LocalStrings.ResourceStrings.GetString(2146097) + si
                    + LocalStrings.ResourceStrings.GetString(2146120) + si
                    + LocalStrings.ResourceStrings.GetString(2146157) + si
                    + LocalStrings.ResourceStrings.GetString(2146208) + si
                    + LocalStrings.ResourceStrings.GetString(16911),
                    LocalStrings.ResourceStrings.GetString(1782778)));
                l.Add(new LocalStrings.SigMessage(LocalStrings.ResourceStrings.GetString(979226) + si, 0, 175,
                    LocalStrings.ResourceStrings.GetString(817084) + si,
                    LocalStrings.ResourceStrings.GetString(2146295) + si
                    + LocalStrings.ResourceStrings.GetString(2146320) + si
                    + LocalStrings.ResourceStrings.GetString(2146359) + si
                    + LocalStrings.ResourceStrings.GetString(2146412) + si
                    + LocalStrings.ResourceStrings.GetString(2145318) + si
                    + LocalStrings.ResourceStrings.GetString(16911),
                    LocalStrings.ResourceStrings.GetString(1782778)));
            }

            l.Add(new LocalStrings.SigMessage(LocalStrings.ResourceStrings.GetString(152082), 1, 175,
                LocalStrings.ResourceStrings.GetString(1897165), LocalStrings.ResourceStrings.GetString(2146503), LocalStrings.ResourceStrings.GetString(1782778)));

            return l;
        }       

        /// <summary>
        /// Overridden with no action, so leaving a control triggers nothing extra for this record
        /// kind.
        /// </summary>
        public override void AfterLeaveControl(SigForm sigForm, Control control)
        {
            
        }

        #endregion     

        /// <summary>
        /// The base script is placed between a header and a trailer. Moving base.BuildScript
        /// changes what surrounds it in the generated text. forMerge is passed only to the base.
        /// </summary>
        internal override string BuildScript(bool forMerge)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(LocalStrings.ResourceStrings.GetString(2146616));
            // Application kinds MFACT and MFD get extra lines at three points: the header, the
            // trailer and the closing section.
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                sb.AppendLine(LocalStrings.ResourceStrings.GetString(2146697));
            }
            sb.AppendLine(LocalStrings.ResourceStrings.GetString(2146778));
            sb.AppendLine(base.BuildScript(forMerge));
            sb.AppendLine(LocalStrings.ResourceStrings.GetString(2146859));
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                sb.AppendLine(LocalStrings.ResourceStrings.GetString(2146938));
            }
            sb.AppendLine(LocalStrings.ResourceStrings.GetString(2147017));
            sb.AppendLine(LocalStrings.ResourceStrings.GetString(2147096));
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                sb.AppendLine(LocalStrings.ResourceStrings.GetString(2147230));
            }
            // Closing lines are added only for tables that exist, checked one at a time.
            if (Api.ZtableExists(LocalStrings.ResourceStrings.GetString(691310)))
            {
                sb.AppendLine(LocalStrings.ResourceStrings.GetString(2147364));
            }
            if (Api.ZtableExists(LocalStrings.ResourceStrings.GetString(184176)))
            {
                sb.AppendLine(LocalStrings.ResourceStrings.GetString(2147481));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Extends the base dictionary with one entry that is always added and one that is added
        /// only when Globals.VersionNumber is 860 or higher. Each key is the same resource string
        /// as the item's first argument.
        /// </summary>
        internal override LocalStrings.SigEnumDictionary CreateSigDictionary()
        {
            LocalStrings.SigEnumDictionary d = base.CreateSigDictionary();
            d.Add(LocalStrings.ResourceStrings.GetString(818611),
                new LocalStrings.SigEnumItem(LocalStrings.ResourceStrings.GetString(818611), LocalStrings.ResourceStrings.GetString(137587),
                    LocalStrings.ResourceStrings.GetString(2147600), LocalStrings.ResourceStrings.GetString(981596)));
            if (Globals.VersionNumber >= 860)
            {
                d.Add(LocalStrings.ResourceStrings.GetString(818958),
                    new LocalStrings.SigEnumItem(LocalStrings.ResourceStrings.GetString(818958), LocalStrings.ResourceStrings.GetString(1843567),
                        LocalStrings.ResourceStrings.GetString(2147671), ""));
            }
            return d;
        }

        /// <summary>
        /// Converts the language enum to its name, for example ApiLangues.E becomes "E", and
        /// delegates to ResolveLocalizedText.
        /// </summary>
        public string GetModele(DataRow dr_stock, MercatorApi.ApiLangues langue)
        {
            return ResolveLocalizedText(dr_stock, langue.ToString());
        }

        /// <summary>
        /// Chooses the text in priority order. A dedicated column, if present, wins even when its
        /// value is empty. Next comes xDesign over another column when any numbered column is
        /// filled. Otherwise a language-suffixed column is used, with the plain base column as the
        /// last fallback.
        /// </summary>
        internal string ResolveLocalizedText(DataRow dr_stock, string langue)
        {
            string text;
            if (dr_stock.Table.Columns.Contains(LocalStrings.ResourceStrings.GetString(287954)))
            {
                text = dr_stock[LocalStrings.ResourceStrings.GetString(287954)].ToString();
            }
            else if (HasLocalizedColumns(dr_stock))
            {
                text = MercatorController.xFunctions.xDesign(dr_stock[LocalStrings.ResourceStrings.GetString(4670)].ToString(), langue);
            }
            else
            {
                string localizedColumn = LocalStrings.ResourceStrings.GetString(4593) + langue;
                // The suffixed column is used only when the language differs from the configured
                // default, the column exists and it is non-empty. For example, with default "F"
                // and langue "E" the base name plus "E" is tried. With langue "F" the base column
                // is read directly.
                if (langue != Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(27538)]
                    && dr_stock.Table.Columns.Contains(localizedColumn)
                    && dr_stock[localizedColumn].ToString() != "")
                {
                    text = dr_stock[localizedColumn].ToString();
                }
                else
                {
                    text = dr_stock[LocalStrings.ResourceStrings.GetString(4593)].ToString();
                }
            }
            return text;
        }

        /// <summary>
        /// Returns true as soon as a column named with a suffix from 1 to 9 exists in the row's
        /// table and holds a non-empty value. DBNull counts as empty. Returns false when none
        /// qualify.
        /// </summary>
        private bool HasLocalizedColumns(DataRow dr_stock)
        {
            for (int i = 1; i <= 9; i++)
            {
                string column = LocalStrings.ResourceStrings.GetString(628656) + i.ToString();
                if (dr_stock.Table.Columns.Contains(column) && dr_stock[column].ToString() != "")
                {
                    return true;
                }
            }
            return false;
        }

       }
}
