/*
 * Sets up the shared Globals state for the Multi running part, follows user, language and style
 * changes, and loads the parameter map that the rest of the application reads through
 * Globals.ParamsMap. InitMulti records the application kind, options, version and data path.
 * ReadParams then fills ParamsMap through the tunnel's stored procedure and ends with
 * ComputePictureFormats, which derives numeric display masks from decimal counts. ChangeUser loads
 * the user row and rebuilds the debit/credit mask. The event handlers send stop, SQL error and
 * wait notifications to dialogs or the wait window, and each one marks its event handled.
 */
using DevComponents.Editors.DateTimeAdv;
using MercatorApi;
using MercatorController;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio._Dialogs;
using RennoRio.Sig;
using RennoRio.Wait;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

namespace RennoRio
{
    public partial class Main : IMainRennoRio, IDisposable
    {
        private void HandleDiversCheck(object sender, EventArgs e)
        {
            _Divers.IsThreeDThemeUsed();
        }

        /// <summary>
        /// Opens its own connection on Globals.RepDataValue and hands it to the overload. If the
        /// connection could not be opened (Connection is null), nothing is saved, and the using
        /// block disposes the connection in both cases.
        /// </summary>
        internal void SaveVatTable(TypeVAEnum N_TVA)
        {
            using (var conn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (conn.Connection == null)
                {
                    return;
                }
                SaveVatTable(N_TVA, conn);
            }
        }

        /// <summary>
        /// Overload for callers that already hold a connection. It runs ZSP_FRM_LIGNES for the
        /// given type through the tunnel and reads the resulting Z_EXEC_ZSP_FRM_LIGNES work table.
        /// It then writes that table as an XML string into the XD column of the CD_MODELE row whose
        /// ID is "CPTA_SAISIE" followed by the enum name.
        /// </summary>
        internal void SaveVatTable(TypeVAEnum N_TVA, MercatorSqlConnection conn)
        {
            Globals.TunnelInstance.DoCmd("EXEC ZSP_FRM_LIGNES @FR_DOC_TYPE =" + N_TVA);
            var DtToSave = Globals.TunnelInstance.DataTableFromXml("Z_EXEC_ZSP_FRM_LIGNES");
            if (DtToSave != null)
            {
                Api.TrimEndDataTable(DtToSave);
                // The table is renamed before it is serialized, because the XML string is built
                // from the table after this point.
                DtToSave.TableName = "CD_MODELE" + N_TVA.ToString();

                var cmdText = "";
                cmdText += "UPDATE CD_MODELE" + System.Environment.NewLine;
                cmdText += "   SET XD = @XD" + System.Environment.NewLine;
                cmdText += " WHERE ID = @ID";
                using (SqlCommand cmd = new SqlCommand(cmdText, conn.Connection))
                {
                    // ID is sent as Char, so the key is compared as fixed-length text; for a
                    // member named X the key is "CPTA_SAISIEX".
                    cmd.Parameters.AddWithValue("ID", "CPTA_SAISIE" + N_TVA.ToString()).SqlDbType = System.Data.SqlDbType.Char;
                    cmd.Parameters.AddWithValue("XD", Api.DataTableToXmlString(DtToSave)).SqlDbType = System.Data.SqlDbType.VarChar;

                    var R = Api.SqlExec(cmd);
                }
            }
            // The work table is dropped even when no DataTable could be read, so the next call
            // does not find a leftover table.
            Globals.TunnelInstance.DoCmd("DROP TABLE Z_EXEC_ZSP_FRM_LIGNES", true);
        }

        /// <summary>
        /// Maps the "Norme" parameter to a pair of pooled strings. Each of the seven recognized
        /// values returns its own pair, and any other value throws an ApplicationException that
        /// includes the value found.
        /// </summary>
        private string[] GetLocaleOptions()
        {
            if (Globals.ParamsMap["Norme"] == StringTable.StringPool.GetString(731812))
            {
                return new string[] { StringTable.StringPool.GetString(805108), StringTable.StringPool.GetString(805125) };
            }
            if (Globals.ParamsMap["Norme"] == StringTable.StringPool.GetString(731819))
            {
                return new string[] { StringTable.StringPool.GetString(805132), StringTable.StringPool.GetString(805149) };
            }
            if (Globals.ParamsMap["Norme"] == StringTable.StringPool.GetString(731832))
            {
                return new string[] { StringTable.StringPool.GetString(805160), StringTable.StringPool.GetString(805177) };
            }
            if (Globals.ParamsMap["Norme"] == StringTable.StringPool.GetString(135817))
            {
                return new string[] { StringTable.StringPool.GetString(805194), StringTable.StringPool.GetString(805211) };
            }
            if (Globals.ParamsMap["Norme"] == StringTable.StringPool.GetString(805222))
            {
                return new string[] { StringTable.StringPool.GetString(805239), StringTable.StringPool.GetString(805256) };
            }
            if (Globals.ParamsMap["Norme"] == StringTable.StringPool.GetString(805273))
            {
                return new string[] { StringTable.StringPool.GetString(805288), StringTable.StringPool.GetString(805305) };
            }
            if (Globals.ParamsMap["Norme"] == StringTable.StringPool.GetString(805318))
            {
                return new string[] { StringTable.StringPool.GetString(805333), StringTable.StringPool.GetString(805350) };
            }
            throw new ApplicationException("Norme not supported " + Globals.ParamsMap["Norme"]);
        }

        /// <summary>
        /// Switches Globals to the Multi part: not hosted in VFP, SQL database and no tunnel. With
        /// no tunnel, ComputePictureFormats later takes either the Majuro branch or its defaults.
        /// If the application name cannot be parsed, the exception is swallowed and ApplicationKind
        /// keeps its previous value.
        /// </summary>
        public void InitMulti(string multiAppl, string multiOptions, int multiVersion, bool isMajuro, string rep_data)
        {
            Globals.HostedInVfpFlag = false;
            Globals.RunningPartValue = RunningPartEnum.Multi;
            Globals.TypeDbValue = TypeDbEnum.SQL;
            Globals.TunnelInstance = null;
            try
            {
                Globals.ApplicationKind = (MercatorAppl)Enum.Parse(typeof(MercatorAppl), multiAppl);
            }
            catch { }
            Globals.OptionsValue = multiOptions;
            Globals.VersionNumber = multiVersion;
            Globals.IsMajuroFlag = isMajuro;
            Globals.RepDataValue = rep_data;
        }

        /// <summary>
        /// Replaces the sig registry with an empty list and sets the running part back to Starter,
        /// which undoes the Multi state set by InitMulti.
        /// </summary>
        public void ReleaseMulti()
        {
            _SigsStatic.SigRegistry = new List<SigBase>();
            Globals.RunningPartValue = RunningPartEnum.Starter;
        }

        /// <summary>
        /// Marking the event handled before showing the message tells the raiser that the stop was
        /// dealt with here.
        /// </summary>
        private void OnStopRequested(object s, StopEventArgs e)
        {
            e.Handled = true;
            Dialogs.Stop(e.Message);
        }

        /// <summary>
        /// While Dialogs.StopBufferMessages is set, the event stays unhandled and nothing is shown.
        /// </summary>
        private void OnSqlError(object sender, ZstoperrorEventArgs e)
        {
            if (!Dialogs.StopBufferMessages)
            {
                e.Handled = true;
                // The wait window is cleared first so that it does not stay up behind the modal
                // error dialog.
                WaitStatic.WaitClear();

                // The message must contain both marker strings. The text between them is
                // extracted, its "dbo.z_dico_" prefix is replaced, and only a stop message is
                // shown in place of the error dialogs.
                if ((e.Exception != null) && (e.Exception.Message.Contains(StringTable.StringPool.GetString(29929))))
                {
                    if (e.Exception.Message.Contains(StringTable.StringPool.GetString(29950)))
                    {
                        var table = MercatorApi.Api.StrExtract(e.Exception.Message, StringTable.StringPool.GetString(29929), StringTable.StringPool.GetString(29950));
                        table = table.Replace("dbo.z_dico_", StringTable.StringPool.GetString(1312));
                        Dialogs.Stop(table);
                        return;
                    }
                }

                // The summary dialog is modal to Globals.iw. The details dialog, which also
                // receives the exception and the command, opens only when the user answers Yes.
                using (var withBlock = new DialogSqlError(e.Title, e.ExceptionMsg, e.SmartMsg, e.LocalMsg))
                {
                    DialogResult R = withBlock.ShowDialog(Globals.iw);
                    if (withBlock.DialogResult == DialogResult.Yes)
                    {
                        using (var withBlock1 = new DialogSqlErrorDetails(e.Title, e.ExceptionMsg, e.SmartMsg, e.LocalMsg, e.Exception, e.Command))
                        {
                            withBlock1.ShowDialog(Globals.iw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both wait events are marked handled and forwarded to WaitStatic, which shows or clears
        /// the wait window.
        /// </summary>
        private void OnWaitMessage(object sender, WaitMessageEventArgs e)
        {
            e.Handled = true;
            WaitStatic.WaitWindow(e.Message);
        }

        private void OnWaitClear(object sender, WaitClearEventArgs e)
        {
            e.Handled = true;
            WaitStatic.WaitClear();
        }

        /// <summary>
        /// DateMdyFlag is turned on only for the code "F"; every other language code turns it off.
        /// </summary>
        public void ChangeLangue(string langue)
        {
            Language = MercatorApi.Api.ApiLangueParse(langue);
            Globals.DateMdyFlag = (langue == "F");
        }

        public void ChangeStyle(string style, bool is3D)
        {
            Style = style;
            Theme3D = is3D;
        }

        /// <summary>
        /// Language has to be set before the culture line, because CultureFromLangue receives the
        /// parsed Language together with date_mdy.
        /// </summary>
        public void ChangeUser(string id_user, string langue, bool date_mdy)
        {
            Globals.DateMdyFlag = date_mdy;
            Language = MercatorApi.Api.ApiLangueParse(langue);
            Globals.UserIdValue = id_user;
            DateTimeInput.CurrentCulture = _Divers.CultureFromLangue(Language, date_mdy);
            MonthCalendarItem.TodayText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(805427), StringTable.StringPool.GetString(805438), StringTable.StringPool.GetString(805453));

            // The decimal count comes from NDEC_PV and defaults to 2 when the key is absent;
            // int.Parse throws on a non-numeric value. With 2, " -  " in CptaBasePict becomes
            // "9.99"; with 0 or less it becomes "9". The two sign placeholders are then replaced.
            int N_Montant = (Globals.ParamsMap.ContainsKey("NDEC_PV") ? int.Parse(Globals.ParamsMap["NDEC_PV"]) : 2);
            Globals.PictCptaDC = Globals.CptaBasePict.Replace(" -  ", "9" + (N_Montant <= 0 ? "" : "." + MercatorApi.Api.Replicate("9", N_Montant)))
                .Replace("?asModeComptable", Globals.DebitSign).Replace("?pasModeComptable", Globals.CreditSign);

            DataSet ds;
            // The user row is loaded only for version 740 or later on SQL, and the first row of
            // the first table becomes CurrentUserRow. A null DataSet shows a stop message instead.
            if (Globals.VersionNumber >= 740 && Globals.TypeDbValue == TypeDbEnum.SQL)
            {
                ds = MercatorApi.Api.Zselect(Globals.RepDataValue, StringTable.StringPool.GetString(805476), new MercatorSqlParam(StringTable.StringPool.GetString(117803), id_user, SqlDbType.Char));
                if (ds != null)
                {
                    MercatorApi.Api.TrimEndDataTable(ds.Tables[0], false, new string[] { StringTable.StringPool.GetString(33219) });
                    Globals.CurrentUserRow = ds.Tables[0].Rows[0];
                    // With the default application kind, the first flag is set false and the
                    // second true. When the options lack the marker string, the values are
                    // reversed. Otherwise both flags keep the values read from the row.
                    if (Globals.ApplicationKind == default(MercatorAppl))
                    {
                        Globals.CurrentUser[StringTable.StringPool.GetString(739792)] = false;
                        Globals.CurrentUser[StringTable.StringPool.GetString(739805)] = true;
                    }
                    else if (Globals.OptionsValue.IndexOf(StringTable.StringPool.GetString(60805)) == -1)
                    {
                        Globals.CurrentUser[StringTable.StringPool.GetString(739792)] = true;
                        Globals.CurrentUser[StringTable.StringPool.GetString(739805)] = false;
                    }
                }
                else
                {
                    Dialogs.Stop(StringTable.StringPool.GetString(805569));
                }
            }

            // ExtraClause is cleared on every registered sig, so no clause set before the user
            // change remains.
            foreach (SigBase sig in _SigsStatic.SigRegistry)
            {
                sig.ExtraClause = "";
            }
        }

        /// <summary>
        /// Versions 1 to 739 return at once. Version 0 or lower, or 740 and above, go on to read
        /// parameters; for example, 730 returns and 0 proceeds.
        /// </summary>
        public void ReadParams()
        {
            if (Globals.VersionNumber < 740)
            {
                if (Globals.VersionNumber > 0)
                    return;
            }

            string Filtre_Params = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(805638));

            var cmdText = "";
            // The filter string is spliced directly into the EXEC text. The procedure fills
            // Z_XSP_PARAMS_SELECT, which is read back as a DataTable and dropped right after.
            cmdText += "" + "EXEC MercatorControllerSql.XSP_PARAMS_SELECT @PM_ITEM=N'ALL', @PM_VAL=null, @PM_DEFAUT=null, @WHERE_PARAMS=" + Filtre_Params + System.Environment.NewLine;
            cmdText += "SELECT *" + System.Environment.NewLine;
            cmdText += "  FROM Z_XSP_PARAMS_SELECT" + System.Environment.NewLine;

            Globals.TunnelInstance.DoCmd(cmdText, true);

            var dtParams = Globals.TunnelInstance.DataTableFromXml("Z_XSP_PARAMS_SELECT");
            Globals.TunnelInstance.DoCmd("DROP TABLE Z_XSP_PARAMS_SELECT");

            // A fresh map replaces the old one, so keys from an earlier read do not survive.
            Globals.ParamsMap = new SmartDictionary<string, string>(StringTable.StringPool.GetString(274783));

            foreach (DataRow RowP in dtParams.Rows)
            {
                UpdateParams(RowP["PM_ITEM"].ToString(), RowP["PM_VAL"].ToString());
            }

            // These three values are added after the table rows. ComputePictureFormats runs last
            // because it reads ParamsMap, including the key added just before it.
            UpdateParams("@TITREGESCOM", Globals.TunnelInstance.EvalString("MercatorControllerSql.F_NOM_PAS_TRADUIT @IDD='@TITREGESCOM'"));
            UpdateParams("LND", Globals.TunnelInstance.EvalString("MercatorControllerSql.F_NOM_PAS_TRADUIT @IDD ='LANGUE_NATIONALE'"));
            UpdateParams(StringTable.StringPool.GetString(806154), Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(806173)));
            ComputePictureFormats();
        }

        /// <summary>
        /// The decimal counts default to 2. With a tunnel they come from XF_STOCK_PARAMS_SQL.
        /// Without a tunnel but with the Majuro flag they come from ParamsMap, with the shown
        /// defaults. Otherwise they stay at 2 and FiscalYearOffset is not touched.
        /// </summary>
        internal void ComputePictureFormats()
        {
            int N_Montant = 2;
            int N_TVA = 2;

            if (Globals.TunnelInstance != null)
            {
                Globals.FiscalYearOffset = Globals.TunnelInstance.EvalInt("MercatorControllerSql.XF_STOCK_PARAMS_SQL ('N_INT')");
                N_Montant = Globals.TunnelInstance.EvalInt("MercatorControllerSql.XF_STOCK_PARAMS_SQL ('NDEC_PV')");
                N_TVA = Globals.TunnelInstance.EvalInt("MercatorControllerSql.XF_STOCK_PARAMS_SQL ('NDEC_TVA_VALEUR')");
            }
            else if (Globals.IsMajuroFlag)
            {
                Globals.FiscalYearOffset = (Globals.ParamsMap.ContainsKey("N_INT") ? Api.ValSafeInt(Globals.ParamsMap["N_INT"]) : 0);
                N_Montant = (Globals.ParamsMap.ContainsKey("NDEC_PV") ? Api.ValSafeInt(Globals.ParamsMap["NDEC_PV"]) : 2);
                N_TVA = (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(806154)) ? Api.ValSafeInt(Globals.ParamsMap[StringTable.StringPool.GetString(806154)]) : 2);
            }

            // NDEC_PV is written back so that ChangeUser, which reads it later, uses the same
            // count.
            UpdateParams("NDEC_PV", N_Montant.ToString());
            int N_DEC_Q = Globals.N_DEC_Q;
            // Every mask is eleven nines plus an optional fraction. For example, N_DEC_Q = 3 gives
            // "99999999999.999", and 0 or less gives no decimal point.
            Globals.PictQ = "99999999999" + (N_DEC_Q <= 0 ? "" : "." + MercatorApi.Api.Replicate("9", N_DEC_Q));
            // PictP is recomputed only when NDEC_PAIEMENT exists; otherwise it keeps its previous
            // value.
            if (Globals.ParamsMap.ContainsKey("NDEC_PAIEMENT"))
            {
                int N_DEC_P = Globals.N_DEC_P;
                Globals.PictP = "99999999999" + (N_DEC_P <= 0 ? "" : "." + MercatorApi.Api.Replicate("9", N_DEC_P));
            }
            Globals.PictBase = "99999999999" + (N_TVA <= 0 ? "" : "." + MercatorApi.Api.Replicate("9", N_TVA));
            Globals.PictCpta = "99999999999" + (N_Montant <= 0 ? "" : "." + MercatorApi.Api.Replicate("9", N_Montant));
            Globals.PictCptaDC = Globals.CptaBasePict.Replace(" -  ", "9" + (N_Montant <= 0 ? "" : "." + MercatorApi.Api.Replicate("9", N_Montant)))
                .Replace("?asModeComptable", Globals.DebitSign).Replace("?pasModeComptable", Globals.CreditSign);

            // For each _SigEnum name, the parameter CODE_ plus the name's first letter is
            // upper-cased if it exists. Names that share a first letter touch the same key.
            foreach (string str in Enum.GetNames(typeof(_SigEnum)))
            {
                if (Globals.ParamsMap.ContainsKey("CODE_" + str.Substring(0, 1)))
                    Globals.ParamsMap["CODE_" + str.Substring(0, 1)] = Globals.ParamsMap["CODE_" + str.Substring(0, 1)].ToUpper();
            }

            // CPTAPLAN receives a default only when Compta is available and no value was loaded.
            if (Globals.MercatorComptaAvailable)
            {
                if (!Globals.ParamsMap.ContainsKey("CPTAPLAN"))
                    UpdateParams("CPTAPLAN", StringTable.StringPool.GetString(10951));
            }
        }

        /// <summary>
        /// Hashes the prefix, LOGIN and suffix together with today's date, formatted with the
        /// invariant culture, so the hash changes each day. It then passes the parameter and
        /// identification maps to General.UpdateParams. The casts throw InvalidCastException if
        /// either map is not a SmartDictionary.
        /// </summary>
        internal void UpdateHashedParams()
        {
            string prefix = StringTable.StringPool.GetString(752176);
            string login = Globals.ParamsMap["LOGIN"];
            string suffix = StringTable.StringPool.GetString(2532);
            string hash = Api.Xsha1(prefix + login + suffix + DateTime.Today.ToString(StringTable.StringPool.GetString(752199), DateTimeFormatInfo.InvariantInfo));
            SmartDictionary<string, string> dicParam = (SmartDictionary<string, string>)Globals.ParamsMap;
            SmartDictionary<string, string> dicDefault = (SmartDictionary<string, string>)Globals.ParamIdentifMap;
            General.UpdateParams(ref dicParam, ref dicDefault, hash);
        }
    }
}
