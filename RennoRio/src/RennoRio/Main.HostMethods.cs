/*
 * Implements the public members of the partial Main class that the host calls through
 * IMainRennoRio, to push state into this library and read information back from it. Most methods
 * are thin adapters: they store a passed object or value in static fields on Globals, read a
 * parameter map with a fallback, or forward to Dialogs, _Divers, reporting or billing helpers. The
 * database methods come in pairs. The parameterless overload opens a connection on
 * Globals.RepDataValue, skips the work when its Connection is null, disposes it afterwards, and
 * calls the overload that takes a connection. Several members rely on earlier calls having filled
 * Globals, such as ParamsMap, ParamPosMap or StarterMainFormInstance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using MercatorApi;
using MercatorController;
using MercatorTunnel;

using RennoRio._BaseClasses;
using RennoRio._Dialogs;
using RennoRio.ComInteropSharedThead;
using RennoRio.Delegates;

using RennoRio.Sig;

using static RennoRio.Engine.Gescom.Billing;

using RennoRio.Forms.Billing;

using RennoRio.Engine.Gescom;

using RennoRio.Reporting;

using RennoRio.Forms.Billing.BillingDialogs;

using DevComponents.DotNetBar;

namespace RennoRio
{
    public partial class Main : MercatorController.IMainRennoRio, System.IDisposable
    {
        #region methodes publiques (appelees par rennoRio)

        /// <summary>
        /// Accepts a customizer only when sha1 equals a hash recomputed here from a fixed prefix,
        /// the current database name and today's date. A value computed on another day or for
        /// another database is ignored without any error. When it matches, the target picks the
        /// slot: a SigBase receives the customizer on its own field, one of four known string keys
        /// sets the matching field on this Main, and a Main instance sets Customizer.
        /// </summary>
        public void UpdateCustomizer(object objectToUpdate, object customizer, string sha1)
        {
            string cSha1Parm = sha1;
            string aStra = "0e669e8b88de04335be6b103f972ca2d";
            string cSecret = Globals.DatabaseNameValue;
            // DateTime.Today with the invariant format info makes the expected hash change at
            // local midnight, whatever the current culture is.
            string cSha1 = Api.Xsha1(aStra + cSecret + "-" + DateTime.Today.ToString(StringTable.StringPool.GetString(358052), System.Globalization.DateTimeFormatInfo.InvariantInfo));
            if (cSha1Parm == cSha1)
            {
                if (objectToUpdate is SigBase)
                {
                    ((SigBase)objectToUpdate).customizer = customizer;
                    return;
                }
                // Each string key is tested in turn and returns once matched; an unknown string
                // falls through to the Main test, which fails, so nothing is stored.
                if (objectToUpdate is string)
                {
                    if (objectToUpdate.ToString() == "CustomizerElementSig")
                    {
                        elementSigCustomizer = customizer;
                        return;
                    }
                }
                if (objectToUpdate is string)
                {
                    if (objectToUpdate.ToString() == "CustomizerSha1")
                    {
                        sha1Customizer = customizer;
                        return;
                    }
                }
                if (objectToUpdate is string)
                {
                    if (objectToUpdate.ToString() == "CustomizerDispos")
                    {
                        disposCustomizer = customizer;
                        return;
                    }
                }
                if (objectToUpdate is string)
                {
                    if (objectToUpdate.ToString() == "CustomizerDownloadYX")
                    {
                        downloadYXCustomizer = customizer;
                        return;
                    }
                }
                if (objectToUpdate is Main)
                {
                    Customizer = customizer;
                }
            }
        }

        /// <summary>
        /// When the connection cannot be opened, the period tables in Globals keep their previous
        /// contents.
        /// </summary>
        public void UpdateExPer()
        {
            using (MercatorApi.MercatorSqlConnection conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (conn.Connection != null)
                    UpdateExPer(conn);
            }
        }

        /// <summary>
        /// Version conn de UpdateExPer
        /// </summary>
        /// <param name="conn"></param>
        public void UpdateExPer(MercatorApi.MercatorSqlConnection conn)
        {
            // The two statements yield two result tables in one DataSet: table 0 from
            // PERIODECLOSES and table 1 from LOTEXPER. The assignments below depend on that order.
            DataSet inDs = Api.Zselect(conn,
                  "Select * from PERIODECLOSES; Select * from LOTEXPER"
                  );
            // A null result leaves every Globals table unchanged.
            if (inDs == null)
                return;
            Api.TrimEndDataSet(inDs);
            Globals.CptaExercicesTable = inDs.Tables[0];
            Globals.CptaPeriodesTable = inDs.Tables[1];

            // The accounting engine, if it already exists, gets the same DataTable instances as
            // Globals rather than separate tables, so both see the same rows.
            if (Globals.EngineCptaInstance != null)
            {
                Globals.EngineCptaInstance.lignesSourceTable = inDs.Tables[0];
                Globals.EngineCptaInstance.lignesAnaSourceTable = inDs.Tables[1];
            }


            // DataTable.Clone copies only the schema, which gives an empty table with the same
            // columns; rows are then imported one by one.
            Globals.CptaPeriodesNoOpenTable = Globals.CptaPeriodesTable.Clone();

            foreach (DataRow row in Globals.CptaPeriodesTable.Rows)
            {
                // A period row is kept only when DATE_DEB and DATE_FIN differ; a row whose start
                // and end are the same date is left out of CptaPeriodesNoOpenTable.
                if (Convert.ToDateTime(row["DATE_DEB"]) != Convert.ToDateTime(row["DATE_FIN"]))
                    Globals.CptaPeriodesNoOpenTable.ImportRow(row);
            }
        }

        public void AfterParamsChangeImmEx()
        {
            using (MercatorApi.MercatorSqlConnection conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (conn.Connection != null)
                    AfterParamsChangeImmEx(conn);
            }
        }

        /// <summary>
        /// Version conn de AfterParamsChangeImmEx
        /// </summary>
        /// <param name="conn"></param>
        public void AfterParamsChangeImmEx(MercatorApi.MercatorSqlConnection conn)
        {
            // The MODULE value comes from the VENTE_LOT parameter, or from a pooled string when
            // that key is absent. It is concatenated into the SQL text as is, so it must already
            // be a valid SQL literal, like the quoted 'XXX' default used below.
            string module = Globals.ParamsMap.ContainsKey("VENTE_LOT") ? Globals.ParamsMap["VENTE_LOT"] : StringTable.StringPool.GetString(4747);
            // Tables[1] is read further down, so the assembled batch has to return at least two
            // result sets.
            DataSet ds = Api.Zselect(conn,
                "select * from TYPE_DE_MVTS where MODULE="
                + module
                + StringTable.StringPool.GetString(1283)
                + (Globals.ParamsMap.ContainsKey("MELANGE_MODULE_VENTE_LOT") ? Globals.ParamsMap["MELANGE_MODULE_VENTE_LOT"] : "'XXX'"));
            if (ds == null)
                return;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (Convert.ToBoolean(row["VENTE"]))
                {
                    // For sale rows, PERIODE is split around a dash. For example, "2024-1" becomes
                    // IncrYear("01/01/2024", -1), and the first two characters of that result are
                    // then dropped. Int32.Parse throws if the text after the dash is not an
                    // integer.
                    string s = row["PERIODE"].ToString();
                    s = General.IncrYear("01/01/" + Api.StrExtract(s, "", "-"), -(Int32.Parse(Api.StrExtract(s, "-", ""))));
                    row["PERIODE"] = s.Substring(2, s.Length - 2);
                }
            } // FIN BOUCLE FOR EACH
            // Both tables are replaced by reference; code still holding the old tables keeps
            // seeing the old rows.
            Globals.ImmExercicesTable = ds.Tables[0];
            Globals.ImmPeriodesTable = ds.Tables[1];
        }

        public void UpdataJobsId(string jobsId)
        {
            Globals.JobsIdValue = jobsId;
        }

        /// <summary>
        /// Appele les scripts apres la maj des tables DPA et PMPA
        /// </summary>
        /// <param name="reqSql">Requete SQL d'application</param>
        /// <returns>succes ou echec de l'update</returns>
        public bool ScriptsAfterMajDpaPmpa(String reqSql)
        {
            // The cast requires the registry to return a SigStock for the STOCK module; otherwise
            // an InvalidCastException occurs before any connection is opened.
            SigStock sigStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
            MercatorSqlConnection conn = new MercatorSqlConnection(Globals.RepDataValue, true);
            // Returns false without running any script when no connection could be opened.
            if (conn.Connection == null)
                return false;
            int ignoreNbre = 0;
            bool ret = sigStock.ScriptsApplyToSomeRecords(reqSql,
                    conn,
                    null,
                    false,
                    false,
                    ref ignoreNbre);
            // Closes and disposes the underlying connection once the scripts have run, before the
            // result is returned.
            conn.Connection.Close();
            conn.Connection.Dispose();
            return ret;
        }

        /// <summary>
        /// When FlagSixtyOne is set, the user first chooses a company in a multi-dossier dialog.
        /// Cancelling (null) aborts; otherwise its Id is passed to the export form. Without the
        /// flag, an empty company is passed.
        /// </summary>
        public void ShowRis()
        {
            string company = "";
            if (Globals.FlagSixtyOne)
            {
                DialogAskComboRet askcombo = Dialogs.AskComptaMultiDossier(true);
                if (askcombo == null)
                    return;
                company = askcombo.Id;
            }
            Globals.MainInstance.ShowExternalForm("", "BrwExportRIS", "RIS_DA", company);
        }

        public void ShowUsers()
        {
            // Sends the script close command through the tunnel first, then runs
            // OpenParamUsersForm through Invoke on the main form so the form is created on that
            // form's thread.
            Globals.TunnelInstance.DoCmd("SCRIPT CLOSE", true);

            GenericDelegateVoidNoParam av = new GenericDelegateVoidNoParam(OpenParamUsersForm);

            Tools.ThreadMainForm.Invoke(av);

        }

        private void OpenParamUsersForm()
        {
            // Ferme runs before the users form is created; the form is shown modeless, owned by
            // Globals.ScreenWindow.
            Ferme();
            Forms.Param.ParamUsersForm form = new Forms.Param.ParamUsersForm(false);
            form.Show(Globals.ScreenWindow);
        }

        /// <summary>
        /// Stores the fixed moment, then re-initialises dependent state and writes a certification
        /// log entry carrying t.
        /// </summary>
        public void MomentFixedSet(DateTime t)
        {
            Globals.MomentFixedValue = t;
            _Divers.MomentFixedInitEx();
            _Divers.WriteCertifLog(t);
        }

        public void MomentFixedClear()
        {
            this.ResetMomentFixed(false);
        }

        /// <summary>
        /// DateTime.MinValue serves as the "no fixed moment" value. With noRefresh true, only the
        /// value is reset and the init and log calls are skipped.
        /// </summary>
        private void ResetMomentFixed(bool noRefresh)
        {
            Globals.MomentFixedValue = DateTime.MinValue;
            if (!noRefresh)
            {
                _Divers.MomentFixedInitEx();
                _Divers.WriteCertifLog();
            }
        }

        public void PassPrirotra(RennoRio.Interfaces.IPrirotra prirotra)
        {
            Globals.PrirotraInstance = prirotra;
        }

        /// <summary>
        /// Besides storing the instance, wraps the starter form's window handle so that the dialogs
        /// and forms in this file can use Globals.ScreenWindow as their owner.
        /// </summary>
        public void PassStarterMainForm(RennoRio.Interfaces.IStarterMainForm starterMainForm)
        {
            Globals.StarterMainFormInstance = starterMainForm;
            Globals.ScreenWindow = new WindowWrapper(starterMainForm.Handle);
        }

        /// <summary>
        /// The three handlers are stored globally exactly as given, nulls included, for later use
        /// by base forms.
        /// </summary>
        public void PassEventHandlersForBaseForm(EventHandler eventHandlerLoad,
                PaintEventHandler eventHandlerPaint,
                FormClosedEventHandler eventHandlerClosed)
        {
            Globals.GenericEventHandlerValue = eventHandlerLoad;
            Globals.PaintHandler = eventHandlerPaint;
            Globals.FormClosedHandler = eventHandlerClosed;
        }

        /// <summary>
        /// Returns an empty string instead of throwing when the key is absent.
        /// </summary>
        public string get_idt_ecdf_id()
        {
            if (Globals.ParamIdentifMap.ContainsKey("idt_ecdf_id"))
            {
                return Globals.ParamIdentifMap["idt_ecdf_id"];
            }
            else
            {
                return "";
            }
        }


        /// <summary>
        /// The first registration of a key wins; later calls for the same key are ignored, as are
        /// empty commands and text that parses to Keys.None. The map is created on first use.
        /// </summary>
        public void PlaceTouche(string touche, string cmd)
        {
            if (Globals.KeysStringMap == null)
                Globals.KeysStringMap = new Dictionary<Keys, string>();
            Keys k = _Divers.ParseKeys(touche);
            if (k != Keys.None)
            {
                if (cmd != "" && !Globals.KeysStringMap.ContainsKey(k))
                    Globals.KeysStringMap.Add(k, cmd);
            }
        }

        /// <summary>
        /// A null menuElement clears and drops the whole map, whatever key is passed. Otherwise
        /// each key is added only once, and the shortcut is then appended to the element's
        /// Shortcuts collection. A repeated key therefore adds nothing to either collection.
        /// </summary>
        public void PlaceTouchesMajuro(eShortcut key, MenuElement menuElement)
        {
            if (menuElement == null)
            {
                if (Globals.TouchesMajuroMap != null)
                    Globals.TouchesMajuroMap.Clear();
                Globals.TouchesMajuroMap = null;
                return;
            }
            if (key == eShortcut.None)
                return;

            if (Globals.TouchesMajuroMap == null)
                Globals.TouchesMajuroMap = new Dictionary<eShortcut, MenuElement>();

            if (Globals.TouchesMajuroMap.ContainsKey(key))
                return;

            Globals.TouchesMajuroMap.Add(key, menuElement);
            int result = menuElement.Shortcuts.Add(key);

        }

        /// <summary>
        /// int.TryParse sets its out value to 0 on failure, and 0 is then replaced by 9999. The
        /// effect is that a missing, unreadable or zero count in the first field means 9999.
        /// </summary>
        public void get_N_USERS(string options, out int N_USERS_GESCOM, out int N_USERS_COMPTA)
        {
            N_USERS_GESCOM = 9999;
            string s1 = Api.StrExtract(";" + options + ";", ";", ";");
            bool ok = int.TryParse(s1, out N_USERS_GESCOM);
            if (N_USERS_GESCOM == 0)
                N_USERS_GESCOM = 9999;

            N_USERS_COMPTA = 9999;
            // The compta count is read only when ";COMPTA" appears in options. Without it the
            // count is 0, not 9999; with it, an unreadable or zero number again becomes 9999.
            if (options.Contains(";COMPTA"))
            {
                string s2 = Api.StrExtract(options + ";", ";COMPTA", ";");
                ok = int.TryParse(s2, out N_USERS_COMPTA);
                if (N_USERS_COMPTA == 0)
                {
                    N_USERS_COMPTA = 9999;
                    return;
                }
            }
            else
                N_USERS_COMPTA = 0;
        }

        /// <summary>
        /// Returns false while no sale billing engine exists; otherwise it looks the key up in that
        /// engine's FieldListPieds.
        /// </summary>
        public bool PiedvContains(string s)
        {
            if (Globals.EngineBillingV != null)
                return Globals.EngineBillingV.FieldListPieds.ContainsKey(s);
            else
                return false;
        }

        public string SmartCardName
        {
            get
            {
                // Empty string when the parameter is not set.
                if (!Globals.ParamPosMap.ContainsKey("SMARTCARD_NAME"))
                    return "";
                return Globals.ParamPosMap["SMARTCARD_NAME"];
            }
        }

        public string GetStringLF()
        {
            string s;
            // Falls back to a bare newline when STRING_LF is absent or empty; otherwise the stored
            // expression is evaluated by Pos.Evaluate and its result is returned.
            if (!Globals.ParamPosMap.ContainsKey("STRING_LF") || Globals.ParamPosMap["STRING_LF"] == "")
                s = "\n";
            else
                s = MercatorPos.Pos.Evaluate(Globals.ParamPosMap["STRING_LF"]);
            return s;
        }

        /// <summary>
        /// Shows the ticket dialog modally, owned by the screen window, and returns true only for
        /// OK. The using block disposes the dialog after it closes.
        /// </summary>
        public bool CzamTicket(string ticket1, string ticket2, int nbre_tickets, string PRINT_CZAM)
        {
            using (BillingCzamTicket syncTicket = new BillingCzamTicket(ticket1, ticket2, nbre_tickets, PRINT_CZAM))
            {
                DialogResult result = syncTicket.ShowDialog(Globals.ScreenWindow);
                return syncTicket.DialogResult == DialogResult.OK;
            }
        }

        public bool CzamManaged
        {
            get
            {
                // C# string equality is ordinal and case-sensitive, so only the exact text CZAM_UI
                // counts.
                return Globals.CZAM_TPORT == "CZAM_UI";
            }
        }

        public void PayTermReport(DataTable dt, Dictionary<string, object> dicoParams, string repx)
        {
            DataSet dataset = new DataSet();
            // DataSet.Tables.Add throws if dt already belongs to another DataSet, so the caller
            // must pass a table that is not attached to one.
            dataset.Tables.Add(dt);

            // When PRINT_NO_PREVIEW is present, whatever its value, the layout file is overwritten
            // in place with the result of EditLayout and no report is run. Otherwise the report
            // runs with both a preview output and a print output.
            if (Globals.ParamsMap.ContainsKey("PRINT_NO_PREVIEW"))
            {
                // Iif_langue picks one of the two names from Globals.Langue, with an empty string
                // as the fallback.
                string s = Reporting.ReportingStatic.Reporting.EditLayout(
                        _Divers.Iif_langue(Globals.Langue, "BasFrance", "BasLuxembourg", ""),
                        Api.FileToStr(Globals.MainDirectory + repx),
                        dataset,
                        dicoParams);
                Api.StrToFile(s, Globals.MainDirectory + repx);
            }
            else
            {
                List<OutputDescriptor> outputs = new List<OutputDescriptor>();
                outputs.Add(new OutputDescriptorPreview());
                outputs.Add(new OutputDescriptorPrint());
                Reporting.ReportingStatic.Reporting.RunReport(
                        _Divers.Iif_langue(Globals.Langue, "BasFrance", "BasLuxembourg", ""),
                        Globals.MainDir + repx,
                        dataset,
                        outputs,
                        dicoParams);
            }
        }

        public MercatorVirtualUI.VirtualUI VirtualUI
        {
            get
            {
                return Globals.VirtualUI;
            }
        }

        public Form StarterMainForm
        {
            get
            {
                // The cast throws InvalidCastException if the stored starter object is not a Form.
                return (Form)Globals.StarterMainForm;
            }
        }

        /// <summary>
        /// Returns the PIEDS row only when the active reporting form is a BillingForm that has an
        /// engine; every other case returns null.
        /// </summary>
        public DataRow PiedsFromReportingFormActive()
        {
            if (Reporting.ReportingStatic.ActiveFormInstance != null)
            {
                if (Reporting.ReportingStatic.ActiveFormInstance is Forms.Billing.BillingForm)
                {
                    BillingForm bf = (BillingForm)Reporting.ReportingStatic.ActiveFormInstance;
                    if (bf.BillingEngine != null)
                        return bf.BillingEngine.PIEDS;
                }
            }
            return null;
        }

        public string GetSha1Licence()
        {
            // User name, site name and application kind are concatenated in this order, with no
            // separator, before hashing; changing any of them changes the result.
            return Api.Xsha1(Globals.NomUtilValue + Globals.NomSiteValue + Globals.ApplicationKind.ToString());
        }


        /// <summary>
        /// Builds update text for ACTIVITES from two fixed statements joined by a carriage return.
        /// It then applies a pooled-string replacement and collapses a line break followed by four
        /// repeats of a pooled string into a bare line break.
        /// </summary>
        public string GetReqSqlUpdateSequenc(string DER_DEPDEP)
        {
            string s3 = ""
                        + "update ACTIVITES "
                        + "set COMPTE=REPLACE(COMPTE,'******','')";
            string s1 = ""
                        + "    update ACTIVITES "
                        + "    set COMPTE= "
                        + "    case "
                        + "        when DER_DEPDEP in ('FR') then '653010' +'10'+'3010'"
                        + "        else '653020' + '20'+'3020' "
                        + "    end ";
            string s4 = (s3 + "\r" + s1)
                            .Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
                            .Replace("\n" + Api.Replicate(StringTable.StringPool.GetString(113282), 4), "\n");
            // When DER_DEPDEP is null, the value comes from ParamsMap under one of two pooled keys
            // chosen by NomSiteValue. The indexer throws KeyNotFoundException if that key is
            // absent.
            string s2 = (DER_DEPDEP == null)
                            ? Globals.ParamsMap[Globals.NomSiteValue == "LUXEMBOURG"
                                    ? StringTable.StringPool.GetString(769467)
                                    : StringTable.StringPool.GetString(769446)]
                            : DER_DEPDEP;
            // Every occurrence of the literal 10' ' is replaced by s2; whether one exists depends
            // on the replacements above.
            s4 = s4.Replace("10' '", s2);
            if (Globals.MercatorNomSite == "LUXEMBOURG")
            {
                s4 = "/*65302931021088*/"
                    + s4.Replace("/*SEQUENC*/", "PARQ 65302931021088");
            }

            return s4;
        }

        /// <summary>
        /// Blocks the calling thread for seconds × 1000 ms (seconds = 2 gives 2000 ms) and returns
        /// start and end lines, each with a timestamp and the managed thread id.
        /// </summary>
        public string BlockThread(int seconds)
        {
            string ms = string.Format("Starting Block thread {0} in {1}\n", DateTime.Now, Thread.CurrentThread.ManagedThreadId);
            System.Threading.Thread.Sleep(seconds * 1000);
            ms += string.Format("Ending   Block thread {0} in {1}\n", DateTime.Now, Thread.CurrentThread.ManagedThreadId);
            return ms;
        }

        public bool IsCzamEnabled()
        {
            // False when no payment terminal object exists.
            if (Globals.PayTerm != null)
                return Globals.PayTerm.Enabled;
            else
                return false;
        }

        public bool AnswerYesNo(string Message)
        {
            return Dialogs.AnswerYesNo(Message);
        }

        public bool AnswerOkCancel(string Message)
        {
            return Dialogs.AnswerOkCancel(Message);
        }

        public string AskString(string Message, string defaultValue)
        {
            return Dialogs.AskString(Message, defaultValue);
        }

        public string ThreadInfo()
        {
            return string.Format("Thread msg {0} in {1}", DateTime.Now, Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Does nothing if the file does not exist. Otherwise the file's SHA-1 is turned into
        /// upper-case hex without dashes by BitConverter and compared with a fixed list. The file
        /// is overwritten only when it matches one entry.
        /// </summary>
        public void ReplaceLogo(string fullPath)
        {
            if (!System.IO.File.Exists(fullPath))
                return;

            string checkSum;
            using (var stream = File.OpenRead(fullPath))
            {
                SHA1Managed sha = new SHA1Managed();
                byte[] hash = sha.ComputeHash(stream);
                checkSum = BitConverter.ToString(hash).Replace("-", String.Empty);
            }

            if (Api.StringArrayContains(new string[] { 
                "BAF4416CD93A92E75088B9DB24CAE94C674BF9A5",
                "22A6BAD9738E5910B26F3A1B20B4A0037369C5D6",
                "1E8F286A38F16357E1F0BBBD0C7AE54FF90D540C",
                "F48F3E19F8E46B9A54F1BE6D286CBFFC794EC334",
                "1275028EEA9BC3CB5A215D01CCC34FA534C6081D",
                "67B950A303E860F31B5FD107F57F55AFB8DFEE1D",
                "4D36E96E366D8DBB54714ECAA568ABD8CAE81945"
            }
            , checkSum))
            {
                // The embedded logo resource is decoded into an Image and saved to the same path;
                // a save failure is swallowed, so the method still returns normally.
                using (Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Resources.Ui_Resources.MainLogoSelnoraV10.png"))
                {
                    var image = Image.FromStream(source);
                    try
                    {
                        image.Save(fullPath);
                    }
                    catch
                    {
                    }
                }

            }
        }

        /// <summary>
        /// Opens the cash drawer. A login in OpenCashDrawer mode is required unless the topmost
        /// form is a BillingForm in Sortie mode whose engine has a Sale type; in that case the
        /// drawer opens directly. A failed login returns without opening it.
        /// </summary>
        public void Tiroir()
        {
            bool bypass = true;
            Form wonTopForm = Globals.Main.WonTopForm();
            if (wonTopForm != null)
            {
                if (wonTopForm is BillingForm)
                {
                    var fs = (BillingForm)wonTopForm;
                    bypass =
                        fs.Mode != Forms.Billing.BillingClasses.BillingFormMode.Sortie
                        || fs.BillingEngine.TypeVA != TypeVAEnum.Sale;
                }
            }

            if (bypass == true)
            {
                if (!Login(LoginModeEnum.OpenCashDrawer))
                    return;
            }

            string s = RennoRio.Forms.Billing.BillingObjects.Payments.OpenCashDrawer();
        }

        /// <summary>
        /// typeVADI must name a LotTypeEnumVADI member exactly, since Enum.Parse is case-sensitive
        /// and throws ArgumentException otherwise. Trailing spaces are trimmed from the article and
        /// the lot before the lookup.
        /// </summary>
        public void ShowLot(string typeVADI, string art, string lot)
        {
            LotSubEngine engine = new LotSubEngine((LotSubEngine.LotTypeEnumVADI)Enum.Parse(typeof(LotSubEngine.LotTypeEnumVADI), typeVADI), null);
            engine.ShowLot(art.TrimEnd(), lot.TrimEnd());
        }

        public void ShowLogErrors(StringBuilder sbErr)
        {
            _Divers.OpenTextAsFile(sbErr);
        }

        /// <summary>
        /// Calls the main customizer only when one is set and it implements IExec. The assembly
        /// resolve hook is installed just before that call and removed just after it.
        /// </summary>
        public void OnMainExec(RennoRio.ICustomizers.ExecAction execAction)
        {
            object cCustomizer = Customizer;
            if (cCustomizer == null)
                return;
            if (cCustomizer is RennoRio.ICustomizers.IExec)
            {
                var customizer = (RennoRio.ICustomizers.IExec)cCustomizer;
                _Divers.AssemblyResolveSet();
                customizer.Main(execAction);
                _Divers.AssemblyResolveRemove();
            }

        }

        public bool AreModifTagsInOptionsInSelnora()
        {
            // Returns Globals.StarterFlag unchanged.
            return Globals.StarterFlag;
        }

        public void ProcessMercatorMessageInStarterMainForm(string s)
        {
            // The message is forwarded only after PassStarterMainForm has stored an instance;
            // before that it is dropped.
            if (Globals.StarterMainFormInstance != null)
                Globals.StarterMainFormInstance.ProcessTorlevikMessage(s);
        }

        #endregion


    }
}
