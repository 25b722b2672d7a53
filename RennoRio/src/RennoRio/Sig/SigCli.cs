/*
 * Describes the customer (CLI) record type to the rest of the application. It provides localized
 * captions, the delete batch for dependent rows, computed field expressions, the SELECT fragments
 * and joins, the CREATE TABLE script and the account statement display. Most output depends at run
 * time on Globals.ApplicationKind, the semicolon-delimited option string, and whether given tables
 * or columns exist in the connected database. BuildScript puts its own columns on both sides of
 * the base script and then appends FROM and the joins, so the pieces must keep that order. The
 * statement code either reads Cpts directly or drives tunnel commands in a fixed start, check,
 * read, stop sequence.
 */
namespace RennoRio.Sig
{
    using System;
    using System.Windows.Forms;
    using System.Data;
    using DevComponents.DotNetBar;
    using MercatorApi;
    using RennoRio.Forms.Sig;
    using System.Text;
    using RennoRio;
    using RennoRio._Dialogs;
    using RennoRio.ICustomizers;
    using System.Drawing;
    using System.Collections.Generic;
    using Dialogs2;

    public class SigCli : SigBase
    {
        /// <summary>
        /// Backing field for ShortCutKey. It starts as Alt+N and can be replaced through the
        /// property setter.
        /// </summary>
        private eShortcut shortCutKey = eShortcut.AltN;
        
        /// <summary>
        /// Registers this signature under _SigEnum.CLI, passing the connection and control table
        /// straight to SigBase.
        /// </summary>
        public SigCli(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.CLI, oConn, dt_ctl)
        {

        }
        
        public override Dictionary<ApiLangues , string>  Caption      
        {
            get
            {
                // A new dictionary is built on every get, so a customizer's changes apply to that
                // call's result only and never carry over.
                var dic = new Dictionary<ApiLangues, string>();

                // Only the Portuguese caption differs between MREST and the other application
                // kinds.
                if (Globals.ApplicationKind == MercatorAppl.MREST)
                {
                    dic.Add(ApiLangues.F , "Clients");
                    dic.Add(ApiLangues.E , "Customers");
                    dic.Add(ApiLangues.P , "Fregueses");
                    dic.Add(ApiLangues.C , "Clients");
                }
                else
                {
                    dic.Add(ApiLangues.F, "Clients");
                    dic.Add(ApiLangues.E , "Customers");
                    dic.Add(ApiLangues.P , "Clientes");
                    dic.Add(ApiLangues.C , "Clients");
                }
                
                            // The customizer gets the dictionary by ref, so it may edit entries or
                            // swap in a whole new dictionary. Customizers that do not implement
                            // ISigCaptionsChanger leave the defaults.
                            if (customizer != null)
            {
                if (customizer is ISigCaptionsChanger)
                {
                    ((ISigCaptionsChanger)customizer).ChangeCaptions(ref dic);
                }
            }
                return dic;
            }      
        }

        public override Image Image16
        {
            get { return Resources2.cli16; }
        }
        public override string SearchDefaultWhereClause { get { return "";}}        
        public override eShortcut ShortCutKey {get{return shortCutKey;}set{shortCutKey = value;}}
        public override string RecordDeleteReqSql()
        {
            string str = "";
           
            if (Api.ZtableExists("ages"))
            {
                str += " DELETE FROM ages WHERE rcli_id = @id";            
            }
            
            // Flags are matched with both delimiting semicolons, so the options string must carry
            // them around each flag.
            if (Globals.MercatorOptions.IndexOf(";HOT;") > -1)
            {
                str += " DELETE FROM horas WHERE h_code_cli = @id";            
            }
            if (Globals.MercatorOptions.IndexOf (";OXY;") >- 1)
            {
                str += " DELETE FROM oxy_bon_inst WHERE oxyb_client_id = @id";            
            }
            if (Globals.MercatorOptions.IndexOf(";DRV;") > -1)
            {
                str += " DELETE FROM Chauffeurs WHERE Cli_Id = @id";
            }
            
            // Always appended, so the returned batch is never empty.
            str += " DELETE FROM in_email WHERE rcli_id = @id"; 
            return str;            
        }
        internal override void ApplyToForm(SigForm sigForm)
        {

        }
        public override void AfterLeaveControl(SigForm sigForm, Control control)
        {
        }
        /// <summary>
        /// Skipped for MCD and MFD, and when CamPDosSav is missing or empty. The record is written
        /// first, and nothing further runs unless Write succeeds.
        /// </summary>
        internal void LoadRecordFromParams(SigForm sigForm)
        {
            if (Globals.ApplicationKind != MercatorAppl.MCD && Globals.ApplicationKind != MercatorAppl.MFD)
            {
                if (Globals.Params.ContainsKey("CamPDosSav"))
                {
                    if (Globals.Params["CamPDosSav"] != "")
                    {
                        if (Write(sigForm))
                        {
                            if (Globals.TunnelInstance != null)
                            {                                
                                string expression = "Cm_ConstruireCodeDossier";
                                // The tunnel command runs after the write, so it works on the
                                // saved record.
                                Globals.TunnelInstance.DoCmd(expression, true, true);                                
                                
                                // Reads back the code from the Chauffeurs row of this customer
                                // that has Cli_IsChauffeur = 1, keyed by the form's current
                                // rcli_id.
                                DataSet repData = Api.Zselect(Globals.RepData,
                                    "SELECT xx_CodeDossier FROM Chauffeurs WHERE Cli_Id = @Cli_Id AND Cli_IsChauffeur = 1",
                                    new MercatorSqlParam("Cli_Id", sigForm.DataSourceRow["rcli_id"], SqlDbType.Char));


                                // A null DataSet ends the method here; otherwise the first table
                                // is handed to Read.
                                if (repData != null)
                                {
                                    
                                    SigForm form = Read(sigForm, repData.Tables[0]);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same gating and write step as LoadRecordFromParams, but it stops after the tunnel
        /// command and does not read anything back.
        /// </summary>
        internal void RunPostWriteCommand(SigForm sigForm)
        {
            if (Globals.ApplicationKind != MercatorAppl.MCD && Globals.ApplicationKind != MercatorAppl.MFD)
            {
                if (Globals.Params.ContainsKey("CamPDosSav"))
                {
                    if (Globals.Params["CamPDosSav"] != "")
                    {
                        if (Write(sigForm))
                        {
                            if (Globals.TunnelInstance != null)
                            {
                                string expression = "Cm_ConstruireCodeDossier";
                                Globals.TunnelInstance.DoCmd(expression, true, true);


                            }
                        }
                    }
                }
            }
        }
        
        internal override EntryList LoadFields(bool keepGenData)
        {
            // Starts from the base entries and replaces the SQL expressions of computed fields.
            var a = base.LoadFields(keepGenData);
            a.SetValue("rcli_langue", "ISNULL(rcli_langue,'')");
            // For rcli_cp_id 'SUI0' only a trailing space follows the name. Example: nom1 'DUPONT'
            // gives 'DUPONT ', while another postcode id with ad1 'RUE X' gives 'DUPONT RUE X'.
            a.SetValue("rcli_voiepublic", "RTRIM(ISNULL(rcli_nom1,''))+case rcli_cp_id when 'SUI0' then ' ' else ' '+ISNULL(rcli_ad1,'') end");
            // Counts how many of nom2 and nom3 are non-empty. With nom1 'A', nom2 'B', nom3 'C'
            // the result is 'A B|C'; with only nom3 'C' it is 'A C'; with neither it is 'A'.
            a.SetValue("rcli_nom_commercial", "RTRIM(ISNULL(rcli_nom1,''))+case iif(rcli_nom2 = '' ,0,1)+iif(rcli_nom3 = '' ,0,1) when 2 then ' '+ISNULL(rcli_nom2,'')+ISNULL('|'+rcli_nom3,'') else case iif(rcli_nom2 = '' ,0,1) when 1 then ' '+ISNULL(rcli_nom2,'') else case iif(rcli_nom3 = '' ,0,1) when 1 then ' '+ISNULL(rcli_nom3,'') else '' end end end");
            // Joins the title label and nom1 with '|'. The label column's suffix comes from
            // _Divers.Iif_langue for the current language.
            a.SetValue("rcli_civilite2", "RTRIM(ISNULL(ctle_lib" + _Divers.Iif_langue(Globals.Langue, "", "", "") + ",'')) + '|' +RTRIM(ISNULL(rcli_nom1,''))");
            // The admin field is a constant empty string.
            a.SetValue("admin",  "''");
            return a;
        }
        internal override SigEnumDictionary CreateSigDictionary()
        {
            var a = base.CreateSigDictionary();
            // Adds an ages entry keyed on rcli_id, alongside whatever entries the base dictionary
            // already has.
            a.Add("ages", new SigEnumItem("ages", "rcli_id", "ISNULL(rcli_nom1,'')", "ISNULL(ctle_lib,'')"));            
            return a;
        }

        internal override string BuildScript(bool forMerge)
        {
            // Every added column line begins with a comma, so each one continues a column list
            // rather than starting one.
            StringBuilder query = new StringBuilder();

            if (Globals.MercatorComptaAvailable)
            {
                // Placed before the base script, so this column comes ahead of the base columns.
                // It takes the latest horas date for the customer.
                query.AppendLine("       ,(select top 1 h_date from horas where h_code_cli = rcli_id order by h_date desc) AS RCLI_DT_LASTCOM               ");
            }

            query.AppendLine(base.BuildScript(forMerge));
            
                if (Globals.MercatorComptaAvailable)
            {
                // Sums H_TOTAL_TTC over every horas row of the customer, with 0 when there are
                // none.
                query.AppendLine("       ,ISNULL( (SELECT SUM(ISNULL(H_TOTAL_TTC,0)) FROM HORAS WHERE H_CODE_CLI=RCLI_ID ) ,0) AS RCLI_CA_ANNEE                                                                         ");
            }
            // Takes the first matching RIB_ID from RIBS, or '' when none exists.
            query.AppendLine("       ,ISNULL((SELECT TOP 1 RIB_ID FROM RIBS WHERE RCLI_ID=RIBS.c_id AND RIBS.f_id='CLI'),'') AS RCLI_RIB                      ");

            if (Globals.ApplicationKind != MercatorAppl.MERCATOR)
            {
                
                // The column check keeps the script valid on databases without SD_Aco.ACO_Id. The
                // scalar subquery must match at most one row per customer, because SQL Server
                // raises an error when such a subquery returns several.
                if (MercatorApi.Api.ZfieldExists("SD_Aco", "ACO_Id"))
                {                    
                    query.AppendLine("       ,ISNULL(( SELECT SD_Id FROM SD_Aco WHERE SD_Aco.rcli_id=CLIENTS.rcli_id AND SD_Aco.ACO_Id='LPA'),'') AS Lpa    ");
                    
                }                
            }
            
            
            // Only MFACT and MFD get the invoice columns, each guarded by a check that its FactsD
            // column exists.
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {

                if (MercatorApi.Api.ZfieldExists("FactsD", "FactD_Deja_Envoye"))
                {
                    query.AppendLine("       ,ISNULL( (SELECT COUNT(*)  FROM FACTSD WHERE FACTSD.RCLI_ID = CLIENTS.RCLI_ID AND FACTD_DEJA_ENVOYE = 1 ) ,0) AS RCLI_NbFactsApprouvees    ");
                }

                if (MercatorApi.Api.ZfieldExists("FactsD", "YnotesD_id"))
                {
                    query.AppendLine("       ,ISNULL( (SELECT SUM(ISNULL(FACTSD.TOT_Restant,0))  FROM FACTSD WHERE FACTSD.RCLI_ID = CLIENTS.RCLI_ID ) ,0)  AS RCLI_CA_DEVIS_RESTANT      ");
                }

            }
            // FROM must follow every column fragment, and only joins may come after it.
            query.AppendLine("FROM CLIENTS                                                                                                          ");
            // Same condition under which CreateTableQuery adds the SD_CLIENT table.
            if (Globals.ApplicationKind != MercatorAppl.MERCATOR)
            {
                query.AppendLine("     LEFT JOIN SD_CLIENT ON CLIENTS.rcli_id=SD_CLIENT.SDC_CODE                                                ");   
            }
                        
            // Each join is added only when its table or column is present, so the script follows
            // the schema actually installed.
            if (MercatorApi.Api.ZtableExists("compta_Clients_Rlg"))
            {
                query.AppendLine("     LEFT JOIN compta_clients_rlg ON CLIENTS.rcli_id=compta_clients_rlg.rcli_id    ");
            }
            if (MercatorApi.Api.ZfieldExists("CPTS_COM_REGLET", "rcli_id"))
            {
                query.AppendLine("     LEFT JOIN CPTS_COM_REGLET ON CLIENTS.rcli_ctp_id=CPTS_COM_REGLET.ctp_id and CPTS_COM_REGLET.cpt_ref_id = 'cli' ");
            }
            if (MercatorApi.Api.ZtableExists("METIER"))
            {
                query.AppendLine("     LEFT JOIN METIER ON CLIENTS.rcli_metier = METIER.MET_ID                         ");
            }
            if (MercatorApi.Api.ZtableExists("PA_MODE_DISTRIB"))
            {
                query.AppendLine("     LEFT JOIN PA_MODE_DISTRIB ON CLIENTS.rcli_modeDistrib_id = PA_MODE_DISTRIB.PA_ModeDistrib_id  ");
            }

            
            return query.ToString();
        }


        internal void RunStatement(RennoRio.MovableControls.Interfaces.IFormForMovableControls form)
        {
            // Passing a null account id makes the worker read rcli_id from the form's first data
            // row.
            RunStatement(form, null);
        }
        public void Statement(string c_id)
        {
            // Supplies the account id directly and passes no form.
            RunStatement(null , c_id);
        }
        private void RunStatement(RennoRio.MovableControls.Interfaces.IFormForMovableControls form,string accountId)
        {
            // Resolves the id from the form only when none was given. An empty id makes the method
            // do nothing.
            if (accountId == null)
            {
                accountId = form.DataSource.Rows[0]["rcli_id"].ToString();
            }

            if (accountId != "")
            {

                if (Globals.MercatorComptaAvailable)
                {
                    string userCode = "";
                    // In multi-folder mode the user picks an accounting folder; cancelling, which
                    // returns null, abandons the whole statement.
                    if (Globals.FlagSixtyOne)
                    {
                        DialogAskComboRet ask = Dialogs.AskComptaMultiDossier(true);
                        if (ask == null)
                        {
                            return;
                        }
                        string key = ask.Id;
                        // The chosen key is appended to AccountingAliasValue and parsed into a
                        // dictionary. CptsUser is read from it, or '' when absent.
                        IDictionary<string, string> dictionary = _Divers.ParamsToDico(Globals.AccountingAliasValue + key);
                        userCode = (dictionary.ContainsKey("CptsUser")) ? dictionary["CptsUser"] : "";
                    }
                    
                    // CPT_DATE goes through style 112 (yyyymmdd) text and back to datetime, which
                    // drops the time part.
                    string sql = @"SELECT Cpts.*, 
CONVERT(datetime,CONVERT(varchar,CPT_DATE,112),112) AS CPT_DATE ,
Cpts.Cpt_Lettrage_Code REGL_PIECE,
'{user}(wuser_i)' as wuser,
CPT_NUM_TVA as Cpt_NumTvaClient,
CPT_NB_JOR as Cpt_NbJour
FROM Cpts where Pe_Id = @Pe_Id";
                    if (!string.IsNullOrEmpty(userCode))
                    {
                        // Inserts the folder filter as a literal with single quotes doubled.
                        // Example: userCode AB gives "FROM Cpts where Cpt_Dosscode = 'AB' and
                        // Pe_Id = @Pe_Id".
                        sql = sql.Replace("FROM Cpts where", "FROM Cpts where Cpt_Dosscode = '" + userCode.Replace("'", "''") + "' and ");
                        sql = sql.Replace(" from cpts where", " from cpts where Cpt_Dosscode = '" + userCode.Replace("'", "''") + "' and ");                  
                    }
                    // The account id is passed as a CHAR(10) parameter.
                    DataSet dataSet = Api.Zselect(Globals.RepDataValue, sql, new MercatorSqlParam("@Pe_Id", accountId, SqlDbType.Char, 10));
                    if (dataSet == null)
                    {
                        return;
                    }
                    // Columns are made null-allowing and end-trimmed before the modal grid is
                    // shown. The grid is owned by Globals.iw and disposed by using.
                    Api.NullAllowDataTable(dataSet.Tables[0]);
                    Api.TrimEndDataTable(dataSet.Tables[0]);
                    using (RuptureGridForm formCptsExtr = new RuptureGridForm(dataSet.Tables[0]))
                    {
                        formCptsExtr.ShowDialog(Globals.iw);
                    }
                }
                else
                {
                    if (accountId != "")
                    {
                        if (Globals.TunnelInstance != null)
                        {
                            string exportDossCode = "";
                            // Without multi-folder mode exportDossCode stays empty, which leaves
                            // the first argument of the command blank.
                            if (Globals.FlagSixtyOne)
                            {
                                DialogAskComboRet ask = Dialogs.AskComptaMultiDossier(true);
                                if (ask == null)
                                {
                                    return;
                                }
                                exportDossCode = ask.Id;
                            }
                            // Message buffering is switched on before the tunnel work. It is
                            // turned off again only in OnStatementTimer, which is handed to a
                            // TimerOneShot on both exits below.
                            Dialogs.StopBufferMessages = true;
                            // Example: account C1 is padded to 'C1' plus eight spaces before
                            // Api.UnquoteFox. With folder 3 this gives
                            // Cm_StartExtratClient(3,'…').
                            string expression = string.Format("Cm_StartExtratClient({0},'{1}')", exportDossCode, Api.UnquoteFox(accountId.PadRight(10)));
                            Globals.TunnelInstance.DoCmd(expression, true);
                            // When the tunnel does not report the extract state, the method
                            // returns without reading data or sending the stop command.
                            if (!Globals.TunnelInstance.EvalBool("Cm_IsExtratClientState()"))
                            {
                                RennoRio._BaseClasses.TimerOneShot timerOneShot = new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnStatementTimer));
                                return;
                            }

                            // A null table just skips the grid; the stop command still runs
                            // afterwards.
                            DataTable dataTable = Globals.TunnelInstance.DataTableFromXml("ExtratClientXml()");
                            if (dataTable != null)
                            {
                                Api.NullAllowDataTable(dataTable);
                                using (RuptureGridForm formCptsExtr = new RuptureGridForm(dataTable))
                                {
                                    DialogResult dialogResult = formCptsExtr.ShowDialog(Globals.iw);
                                }
                            }
                            
                            // ShowDialog blocks, so the stop command is sent only after the user
                            // closes the grid.
                            expression = "Cm_StopExtratClient()";
                            Globals.TunnelInstance.DoCmd(expression, true);
                            RennoRio._BaseClasses.TimerOneShot timerOneShot2 = new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnStatementTimer));
                            return;
                        }
                    }
                    // Reached only when no tunnel instance exists, because the tunnel branch
                    // returns on every path.
                    if (accountId != "" && Globals.IsMajuroFlag)
                    {
                        
                        // Requires a non-empty accounting title and a version number of at least
                        // 830.
                        if (!string.IsNullOrEmpty(Globals.AccountingTitleValue) && Globals.VersionNumber >= 830)
                        {                            
                            // The id is padded to 10 characters. The form is passed through as
                            // given, and it is null when called via Statement.
                            DataTable dataTable2 = Globals.MainInstance.ExecInExternalAccounting("StatementPdf " + accountId.PadRight(10), form);
                            if (dataTable2 == null)
                            {
                                return;
                            }
                            Api.NullAllowDataTable(dataTable2);
                            using (RuptureGridForm formCptsExtr2 = new RuptureGridForm(dataTable2))
                            {
                                formCptsExtr2.ShowDialog(Globals.iw);
                            }
                            return;
                        }
                    }
                }
            }
        }
        private void OnStatementTimer(object sender, EventArgs e)
        {
            // Clears the buffering flag that RunStatement set before talking to the tunnel.
            Dialogs.StopBufferMessages = false;
        }
        public override string CreateTableQuery
        {
            get
            {
                // Creates CLIENTS with its primary key on RCLI_ID and four indexes. Later parts
                // are separated by GO lines, a batch separator that SQL Server client tools handle
                // rather than the server.
                string text = @"
CREATE TABLE CLIENTS(
 RCLI_ID CHAR(10) NOT NULL DEFAULT ('{TemporaryId}'),
RCLI_NOM1 CHAR(60) NOT NULL DEFAULT (''),
RCLI_NOM2 CHAR(60) NOT NULL DEFAULT (''),
RCLI_NOM3 CHAR(60) NOT NULL DEFAULT (''),
RCLI_CIVILITE CHAR(60) NOT NULL DEFAULT (''),
RCLI_AD1 CHAR(60) NOT NULL DEFAULT (''),
RCLI_AD2 CHAR(60) NOT NULL DEFAULT (''),
RCLI_AD3 CHAR(60) NOT NULL DEFAULT (''),
RCLI_AD4 CHAR(60) NOT NULL DEFAULT (''),
RCLI_CP_ID CHAR(10) NOT NULL DEFAULT (''),
RCLI_TELE1 CHAR(30) NOT NULL DEFAULT (''),
RCLI_TELE2 CHAR(30) NOT NULL DEFAULT (''),
RCLI_FAX CHAR(30) NOT NULL DEFAULT (''),
RCLI_NUM_TVA CHAR(30) NOT NULL DEFAULT (''),
RCLI_DISP_BLOQ BIT NOT NULL DEFAULT ((0)),
RCLI_PRIX CHAR(10) NOT NULL DEFAULT ('6'),
RCLI_CAT CHAR(10) NOT NULL DEFAULT (''),
RCLI_TERR_ID CHAR(10) NOT NULL DEFAULT (''),
RCLI_REP_ID CHAR(10) NOT NULL DEFAULT (''),
RCLI_POURC_REMISE DECIMAL(8,2) NOT NULL DEFAULT ((0.00)),
RCLI_COM1 CHAR(120) NOT NULL DEFAULT (''),
RCLI_COM2 CHAR(120) NOT NULL DEFAULT (''),
RCLI_COM3 CHAR(120) NOT NULL DEFAULT (''),
RCLI_CTP_ID CHAR(10) NOT NULL DEFAULT (''),
RCLI_CUM1 DECIMAL(15,2) NOT NULL DEFAULT ((0.00)),
RCLI_CUM2 DECIMAL(15,2) NOT NULL DEFAULT ((0.00)),
RCLI_DATE_CRE DATETIME NOT NULL DEFAULT (CONVERT(CHAR(10),GETDATE(),112)),
RCLI_ACTIF BIT NULL DEFAULT ((1)),
RCLI_DT_NAISS DATETIME NULL,
RCLI_RIB_1 CHAR(30) NULL DEFAULT (''),
RCLI_RIB_2 CHAR(30) NULL DEFAULT (''),
RCLI_RIB_3 CHAR(30) NULL DEFAULT (''),
RCLI_RIB_4 CHAR(30) NULL DEFAULT (''),
RCLI_CPT VARCHAR(8) NULL DEFAULT (''),
RCLI_PLAFOND DECIMAL(13,3) NULL DEFAULT ((0)),
RCLI_NATURE_JUR SMALLINT NULL DEFAULT (( 1 )),
RCLI_CA_NATURE CHAR(10) NULL DEFAULT (''),
RCLI_CTRL_CA BIT NULL DEFAULT ((0)),
RCLI_CTRL_CLIENT BIT NULL DEFAULT ((0)),
RCLI_NATURE_JUR_EXO SMALLINT NOT NULL DEFAULT ((0)),
RCLI_TYPE_TVA SMALLINT NOT NULL DEFAULT ((64)),
RCLI_RELCLI1 CHAR(10) NULL DEFAULT (''),
RCLI_RELCLI2 CHAR(10) NULL DEFAULT (''),
RCLI_CAT_COMMERC SMALLINT NULL DEFAULT ((0)),
RCLI_DT_DEBUT_ACT DATETIME NULL,
RCLI_DT_FIN_ACT DATETIME NULL,
RCLI_NUM_RC CHAR(10) NULL DEFAULT (''),
RCLI_NUM_CNIL CHAR(10) NULL DEFAULT (''),
RCLI_EFFECTIF SMALLINT NULL DEFAULT ((0)),
RCLI_ADH_FILM BIT NOT NULL DEFAULT ((0)),
RCLI_PR_REMISE DECIMAL(13,3) NOT NULL DEFAULT ((0)),
RCLI_PR_ECO DECIMAL(13,3) NULL DEFAULT ((0)),
RCLI_SIRET CHAR(20) NOT NULL DEFAULT (''),
RCLI_CLI_URGENT SMALLINT NULL DEFAULT ((0)),
RCLI_TEL_URGENT CHAR(30) NULL DEFAULT (''),
RCLI_BL_VOL_ID CHAR(10) NULL DEFAULT (''),
RCLI_FACT_VOL_ID CHAR(10) NULL DEFAULT (''),
RCLI_HS_ID CHAR(10) NULL DEFAULT (''),
RCLI_ANN_ID CHAR(10) NULL DEFAULT (''),
RCLI_SECULONET BIT NOT NULL DEFAULT ((0)),
RCLI_URL CHAR(80) NULL DEFAULT (''),
RCLI_CM_CODE CHAR(10) NULL DEFAULT (''),
RCLI_EMAIL CHAR(80) NULL DEFAULT (''),
RCLI_BAS_ID CHAR(10) NULL DEFAULT (''),
RCLI_MULTIPLE_LIVR BIT NOT NULL DEFAULT ((0)),
RCLI_FACT_MULTIPLE BIT NOT NULL DEFAULT ((0)),
RCLI_FACT_MULTIPLE_ID CHAR(10) NULL DEFAULT (''),
RCLI_CODE_EMPLOI INT NOT NULL DEFAULT ((0)),
RCLI_CAEU CHAR(30) NULL DEFAULT (''),
RCLI_CAP CHAR(30) NULL DEFAULT (''),
wuser_c CHAR(5) NULL DEFAULT (''),
wuser_i CHAR(5) NULL DEFAULT (''),
wreplrev TIMESTAMP NULL,
wdate_c DATETIME NULL DEFAULT (CONVERT(CHAR(10),GETDATE(),112)),
wdate_m DATETIME NULL,
RCLI_GLB BIT NULL DEFAULT ((0)),
RCLI_DEBCR CHAR(10) NULL DEFAULT (''),
RCLI_EMARKET CHAR(10) NULL DEFAULT (''),
RCLI_CHANNEL CHAR(10) NULL DEFAULT (''),
RCLI_MODELREG CHAR(10) NULL DEFAULT (''),
RCLI_FAMILLE CHAR(10) NULL DEFAULT (''),
SIC_ID CHAR(10) NOT NULL DEFAULT (''),
RCLI_IBAN CHAR(70) NULL DEFAULT (''),
RCLI_BIC CHAR(60) NULL DEFAULT (''),
RCLI_REGLEMENTATION CHAR(10) NULL DEFAULT (''),
RCLI_GROUP_TVA BIT NOT NULL DEFAULT ((0)),
RCLI_GROUP CHAR(10) NULL DEFAULT (''),
RCLI_CODEJ9 CHAR(30) NULL DEFAULT (''),
RCLI_ENVOIS_EMAIL BIT NOT NULL DEFAULT ((0)),
RCLI_OPTOUT_EMAIL BIT NULL DEFAULT ((0)),
RCLI_OPTOUT_EMAIL_DATE DATETIME NULL,
RCLI_NUMEROACH CHAR(12) NULL DEFAULT (''),
RCLI_TVA_INTRACOM CHAR(50) NULL DEFAULT (''),
RCLI_EMAIL_FACTURATION CHAR(80) NULL DEFAULT (''),
RCLI_MODEDISTRIB_ID CHAR(10) NULL DEFAULT (''),
RCLI_ORIGINECREATE CHAR(10) NULL DEFAULT (''),
RCLI_ORIGINECREATE_DATE DATETIME NULL,
RCLI_OPTIN_TELEPHONE BIT NULL DEFAULT ((0)), 
RCLI_OPTIN_COURRIER BIT NULL DEFAULT ((0)), 
RCLI_OPTIN_EMAIL BIT NULL DEFAULT ((0)), 
RCLI_OPTIN_EMAIL_DATE DATETIME NULL,
RCLI_OPTIN_SMS BIT NULL DEFAULT ((0)), 
RCLI_OPTIN_SMS_DATE DATETIME NULL ,
RCLI_FIELD1 CHAR(10) NULL ,
RCLI_FIELD2 CHAR(10) NULL ,
RCLI_FIELD3 CHAR(10) NULL ,
RCLI_IDHOTELNET CHAR(10) NULL ,
RCLI_NBRIDHOTELNET SMALLINT NULL DEFAULT ((0)),
RCLI_MAIL_AC BIT NULL DEFAULT ((0)) ,
RCLI_LANGUE CHAR(10) NULL DEFAULT ('' ),
RCLI_NOMPRENOM CHAR(60) NULL,
RCLI_DEVISE CHAR(10) NULL DEFAULT (''),
RCLI_CANAL CHAR(10) NULL DEFAULT (''),
RCLI_PAYS CHAR(120) NULL DEFAULT ('')
,CONSTRAINT PK_CLIENTS PRIMARY KEY (RCLI_ID) WITH (IGNORE_DUP_KEY=OFF) ON [PRIMARY]
) ON [PRIMARY]

CREATE INDEX CLI1 ON CLIENTS(RCLI_NOM1)

CREATE INDEX CLI2 ON CLIENTS(RCLI_NUM_TVA )

CREATE INDEX CLI3 ON CLIENTS (RCLI_PRIX)

CREATE INDEX CLI_CODETELEPHONE ON CLIENTS (RCLI_TELE1)
";
                // SD_CLIENT is created under the same condition that makes BuildScript join it.
                if (Globals.ApplicationKind != MercatorAppl.MERCATOR)
                {
                    text = text + "\r\n            GO\r\n            " + @"
CREATE TABLE SD_CLIENT
(
    SDC_CODE              CHAR(10)  NOT NULL DEFAULT    (''),
    SDC_IDSOUR            CHAR(10)  NULL     DEFAULT    (''),
    SDC_IDCONTRAT         CHAR(12)  NULL     DEFAULT    (''),
    SDC_DATECONTRAT       DATETIME  NULL     DEFAULT    (''),
    SDC_DATEMAINTENANCE   DATETIME  NULL     DEFAULT    (''),
    SDC_LASTINTERVENTION  DATETIME  NULL     DEFAULT    (''),
    SDC_RESULTINTERVENT   CHAR(10)  NULL     DEFAULT    (''),
    SDC_INTERVENTION      CHAR(10)  NULL     DEFAULT    (''),
    SDC_EXPEDIT           NUMERIC(15, 3)     NULL  DEFAULT    (0),
    SDC_LIVRAISON         NUMERIC(15, 3)     NULL  DEFAULT    (0),
    SDC_ATELIER           NUMERIC(15, 3)     NULL  DEFAULT    (0),
    SDC_DOMICILE          NUMERIC(15, 3)     NULL  DEFAULT    (0),
    SDC_INSTALLATION      NUMERIC(15, 3)     NULL  DEFAULT    (0)
)
GO
";
                }
                // The RIBS view is added only when both the Majuro flag and accounting
                // availability hold.
                if (Globals.IsMajuroFlag)
                {
                    if (Globals.MercatorComptaAvailable)
                    {
                        // With WSS in the options, "select TOP 1 " becomes "SELECT ", so the view
                        // returns every customer instead of one row.
                        text = text + "\r\n            GO\r\n            " + @"
CREATE VIEW RIBS
AS
select TOP 1 CLIENTS.rcli_id as c_id,'CLI' as f_id,rcli_rib_1 AS rib_1,rcli_rib_2 AS rib_2,rcli_rib_3 AS rib_3,rcli_rib_4 AS rib_4,rcli_iban,rcli_bic from CLIENTS
".Replace("select TOP 1 ", Globals.OptionsValue.Contains (";WSS;") ? "SELECT " :  "select TOP 1 ");
                    }
                }
                return text;
            }
        }
    }
}
