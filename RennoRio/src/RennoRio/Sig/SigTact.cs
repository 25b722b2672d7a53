/*
 * Describes the task module on top of SigBase, following the same shape as the project module:
 * captions in four languages that a customizer may rewrite, an icon and shortcut, a query listing
 * values that still reference a task, a table creation script, and a search filter derived from
 * the form the search is opened from. The reference query is built from a fixed PARAM2 branch,
 * optional branches chosen by option flags, and fixed TACT1 and PARAM2 branches, with @p1 to @p3
 * left for the caller to bind. The search filter is produced only when a pooled parameter in
 * Globals.ParamsMap holds a pooled value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio;
using RennoRio.Engine;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Sig;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.ICustomizers;


namespace RennoRio.Sig
{
    public class SigTact : SigBase
    {
        #region variables privées
        /// <summary>
        /// Backing field for ShortCutKey; it holds the enum's default value until the setter
        /// assigns one.
        /// </summary>
        private eShortcut shortCutKey;
        #endregion


        #region ...structors
        /// <summary>
        /// Passes the TACT module tag, the connection and the control table straight to SigBase;
        /// nothing else is initialised here.
        /// </summary>
        public SigTact(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.TACT, oConn, dt_ctl) { }
        #endregion


        #region propriétés
        /// <summary>
        /// A new dictionary is built on every read, so a customizer's ChangeCaptions edits affect
        /// only the copy returned this time.
        /// </summary>
        public override Dictionary<ApiLangues, string> Caption
        {
            get
            {
                Dictionary<ApiLangues, string> myCaption = new Dictionary<ApiLangues, string>();
                myCaption.Add(ApiLangues.F, "Tâches");
                myCaption.Add(ApiLangues.E, "Tasks");
                myCaption.Add(ApiLangues.S, "Tâches");
                myCaption.Add(ApiLangues.N, "Task");

                // ********************
                // Mise en forme des captions
                // ********************
                if (customizer != null)
                    if (customizer is ISigCaptionsChanger)
                        ((ISigCaptionsChanger)customizer).ChangeCaptions(ref myCaption);
                // ********************

                return myCaption;
            }
        }

        public override Image Image16
        {
            get { return StringTable.Resources2.tact16; }
        }

        /// <summary>
        /// Returns an empty string, so this module supplies no default search condition.
        /// </summary>
        public override string SearchDefaultWhereClause
        {
            get { return ""; }
        }

        public override eShortcut ShortCutKey
        {
            get { return shortCutKey; }
            set { shortCutKey = value; }
        }
        #endregion


        #region RecordDelete
        public override string RecordDeleteReqSql()
        {
            string source =
              "    SELECT DISTINCT VfInt FROM PARAM2" +
              "       WHERE SgtCode = " + string.Format("{0:d0}", (int)MercatorApi.Api.PARAM.ScanIdSig) + "" +
              "         AND VfBln = @p1 AND VfInt = @p2";

            // With #PROD#, a constant 0 is added when ACTI1 has a row whose ScanNo equals @p2; in
            // this module @p2 is compared with ScanNo as well as with owner ids.
            if (Globals.MercatorOptions.IndexOf("#PROD#") > -1)
                source +=
              "   UNION" +
              "   SELECT	0" +
              "   FROM ACTI1" +
              "   WHERE ScanNo = @p2";

            // Same pattern as the #PROD# branch, applied to TMCHR2 when #TIMERS# is present.
            if (Globals.MercatorOptions.IndexOf("#TIMERS#") > -1)
                source +=
              "   UNION" +
              "   SELECT	0" +
              "   FROM TMCHR2" +
              "   WHERE ScanNo = @p2";

            // Always adds the TactTypMdl of TACT1 rows with ScanNo = @p2; rows whose TactTypMdl is
            // 0 are excluded and add nothing.
            source +=
            "  UNION" +
            "    SELECT p1.TactTypMdl FROM TACT1 p1   WHERE p1.ScanNo = @p2 AND p1.TactTypMdl > 0";


            // @p3 = 1 widens the PARAM2 match from @p2 itself to the ids of TACT1 rows whose
            // ZtblIdUti equals @p2.
            source +=
            "  UNION" +
            "  SELECT DISTINCT VfInt FROM PARAM2" +
            "     WHERE SgtCode = " + string.Format("{0:d0}", (int)MercatorApi.Api.PARAM.ScanIdSig) + "" +
            "       AND (" +
            "            (VfBln = @p1 AND VfInt = @p2 AND @p3 = 0)" +
            "            OR" +
            "            (VfBln = @p1 AND VfInt IN (SELECT p1.IdSig FROM TACT1 p1 WHERE p1.ZtblIdUti = @p2) AND @p3 = 1)" +
            "           )";

            return source;
        }
        #endregion


        #region sPecific methodS
        /// <summary>
        /// Empty override: the task module makes no changes to the form here.
        /// </summary>
        internal override void ApplyToForm(SigForm sigForm) { }


        /// <summary>
        /// Empty override: leaving a control triggers no task-specific handling.
        /// </summary>
        public override void AfterLeaveControl(SigForm sigForm, Control control) { }
        #endregion


        /// <summary>
        /// Drops TACT7 down to TACT1, the reverse of creation order, so TACT4 and TACT5, whose
        /// foreign keys point at TACT2, go before TACT2; then all seven tables are created. TACT3
        /// and TACT7 reference TUTI1 and TACT6 references PSGX1, so those tables must exist when
        /// this runs. The result goes through the same two pooled Replace calls used for the
        /// project script.
        /// </summary>
        public override string CreateTableQuery { get { return @"
--/* Suppression et création de la table* /
--ALTER TABLE TACT1 DROP CONSTRAINT FK_TACT1_PROJ1
DROP TABLE TACT7;
DROP TABLE TACT6;
DROP TABLE TACT5;
DROP TABLE TACT4;
DROP TABLE TACT3;
DROP TABLE TACT2;
DROP TABLE TACT1;


/* */
CREATE TABLE [dbo].[TACT1] (
    [IdSig]                     int                 NOT NULL,
    [ScanNo]                    int                 NOT NULL,
    [TactTypMdl]			    tinyint			    NOT NULL DEFAULT 0,
    [TactAfK]                   int                 NOT NULL DEFAULT 0,
    [TactCliLocalis]            varchar(17)         NOT NULL DEFAULT '',
    [TactCliLocalisReste]       varchar(17)         NOT NULL DEFAULT '',
    [TactCliLocalisAttd]        varchar(17)         NOT NULL DEFAULT '',


    CONSTRAINT [PK_TACT1] PRIMARY KEY([IdSig] ASC)
) ON [DefaultFileGroup]

/* */
CREATE TABLE [dbo].[TACT2] (
    [IdSig]                     int                 NOT NULL,
    [TactRessType]              tinyint             NOT NULL DEFAULT 0,
    [TactRessId]               int                 NOT NULL DEFAULT 0,

    CONSTRAINT [PK_TACT2] PRIMARY KEY([IdSig] ASC)
) ON [DefaultFileGroup];
/* */

CREATE TABLE [dbo].[TACT3] (
    [IdSig]                     int                 NOT NULL,
    [TactAv]                    int                 NOT NULL DEFAULT 0,
    [TactBelVar]                tinyint             NOT NULL DEFAULT 0,

    CONSTRAINT [PK_TACT3] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_TACT3_TUTI] FOREIGN KEY([TactAv]) REFERENCES [TUTI1]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[TACT4] (
    [IdSig]                     int                 NOT NULL,
    [TactRessTyp]               int                 NOT NULL DEFAULT 0,
    [TactRessMdl]             int                 NOT NULL DEFAULT 0,
    [TactRessId]                int                 NOT NULL DEFAULT 0,
    [PeriodK]                   int                 NOT NULL DEFAULT 0,
    [Qy]                        NUMERIC(11,2)       NOT NULL DEFAULT 0,
    [Cnvt]                      NUMERIC(11)         NOT NULL DEFAULT 0,
    [PR]                        float               NOT NULL DEFAULT 0,
    [TOT]                       float               NOT NULL DEFAULT 0,
    [DeviseK]                   int                 NOT NULL DEFAULT 0,
    [MntTx]                     float               NOT NULL DEFAULT 0,
    [Dpy]                       tinyint             NOT NULL DEFAULT 0,

    CONSTRAINT [PK_TACT4] PRIMARY KEY ([IdSig] ASC),
    CONSTRAINT [FK_TACT4_RESS] FOREIGN KEY([TactRessTyp]) REFERENCES [TACT2]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[TACT5] (
    [IdSig]                     int                 NOT NULL,
    [TactAv]                    int                 NOT NULL DEFAULT 0,
    [TactMdlTyp]                int                 NOT NULL DEFAULT 0,
    [TactMdlId]                 int                 NOT NULL DEFAULT 0,
    [PeriodK]                   int                 NOT NULL DEFAULT 0,
    [Qy]                        NUMERIC(11,2)       NOT NULL DEFAULT 0,
    [Cnvt]                      NUMERIC(11)         NOT NULL DEFAULT 0,
    [PR]                        float               NOT NULL DEFAULT 0,
    [TOT]                       float               NOT NULL DEFAULT 0,
    [DeviseK]                   int                 NOT NULL DEFAULT 0,
    [MntTx]                     float               NOT NULL DEFAULT 0,
    [DpyTout]                   tinyint             NOT NULL DEFAULT 0,

    CONSTRAINT [PK_TACT5] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_TACT5_TactAv] FOREIGN KEY([TactAv]) REFERENCES [TACT2]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[TACT6] (
    [IdSig]                     int                 NOT NULL,
    [PsgxAfK]                   int                 NOT NULL DEFAULT 0,
    [Qy]                        NUMERIC(11)         NOT NULL DEFAULT 0,
    [MntDet]                    float               NOT NULL DEFAULT 0,
    [MntRem]                    float               NOT NULL DEFAULT 0,
    [MntSpl]                    tinyint             NOT NULL DEFAULT 0,
    [Dpy]                       tinyint             NOT NULL DEFAULT 0,

    CONSTRAINT [PK_TACT6] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_TACT6_PSGX] FOREIGN KEY([PsgxAfK]) REFERENCES [PSGX1]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[TACT7] (
    [IdSig]                     int                 NOT NULL,
    [TactAv]                    int                 NOT NULL DEFAULT 0,
    [TactAvBelVar]              tinyint             NOT NULL DEFAULT 0,
    [TactAvPrestK]              int                 NOT NULL DEFAULT 0,

    CONSTRAINT [PK_TACT7] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_TACT7_TUTI] FOREIGN KEY([TactAv]) REFERENCES [TUTI1]([IdSig])
) ON [DefaultFileGroup]
/*
    TactTypMdl      TinyInt NOT NULL DEFAULT 0, --Type : 0=Tâche ; 1=Activité
TACT2 -- Une tâche peut être réutilisée. 
	TactRessId de TACT1 = Ressources utilisées
		
	ZroTransUni   
	0 = Compris avec la ressource
	1 = Unitaire par animation
	2 = Unitaire pour tout l'atelier

------------------	
TactRessType	TactRessId	Zproj2Code	Zproj2Dsgn
0	    0	    TRA-EXT		Transport - Location 
1	    1	    TRA-ANIM	Transport - Animation
2	    2	    TRA-ARCH	Transport - Archives
3	    3	    ANIM		Animations 
4	    4	    SEM			Séminaire
5	    5	    FORM		Formation
6	    6	    VISI		Visites
7	    7	    LOC			Location
8	    8	    TDG		    Ateliers
9	    9	    TDP		    Ateliers
10	    10	    MRH		    Mise à disposition

15	    15	    PAE		    Pause
16	    16	    RE		    Repas


0	    0	    Transport exter.	TACT2.TactRessId <> 0 -> PSGX1
1	    1	    Transport anim.		TACT2.TactRessId <> 0 -> PSGX1
2	    2	    Trsport archiv		TACT2.TactRessId <> 0 -> PSGX1

3	    3	    Animations		    TACT2.TactRessId = 0 -> PPMC1
4	    4	    Séminaire		    TACT2.TactRessId = 0 -> PPMC1
5	    5	    formations		    TACT2.TactRessId = 0 -> PPMC1

6	    6	    Visites			    TACT2.TactRessId = 0 -> PPMC1
7	    7	    Location		    TACT2.TactRessId = 0 -> PPMC1
8	    8	    Ateliers guidé	    TACT2.TactRessId = 0 -> PPMC1

9	    9	    Ateliers libre	    TACT2.TactRessId = 0 -> PPMC1

10	    10	M.à dispo			    TACT2.TactRessId = 0 -> PPMC1

15	    15	    Pause			    
16	    16	    Repas			    

30	0		
32	2	Ressources Humaines



TACT3
Ressources 
Zpro3RessType	TactAv -- Zlist
1				= Transport et toutes autres location		PPSC
2				= Les animations							PPMC
3				= Les animations service payant				PPSC
4				= Cacher
5				= Ne fonctionne pas -- Cacher


--------------
TACT4 === Transport et toutes autres location
Une PPSC simple est utilisée (Avec transformation)
Les frais apparaissent toujours, ils ne sont jamais inclus dans la ressource

--------------
TACT5 === Les animations prix unitaire
Une PPMC simple et une PPMC virtuelle sont utilisées (Avec transformation)
Les frais de location apparaissent si l'utilisateur en choisi l'option (Option : UtiIniOptSup) si existe Ok
Les frais de location inclus dans la ressource
PPMC virtuelle attaccher ou non
attachée TactMdlTyp = 2/11/12 et TactMdlId = IdSig
non-attachée TactMdlTyp = 1/11/12 et TactMdlId = IdSig
	Si non-attachée, la ressource est calculée sous-forfait = TactMdlTyp=1
	Si non-attachée, la ressource est calculée au temps passé = TactMdlTyp=11
	Si non-attachée, la ressource est calculée forfait/temps passé = TactMdlTyp=12

Les PPMC virtuelles stockées dans PPMC2 sont des PPMC
	Elles peuvent être une assemblages d'autres PPMC virtuelles (PEUT ETRE IMPLEMENTE)



--------------
TACT6 === Les animations prix unitaire
Une PSGX


/* */
GO


".Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));}
        } // CreateTableQuery


        /// <summary>
        /// Returns a fragment built from a pooled format string, the linked module and an id, or an
        /// empty string. It is active only when Globals.ParamsMap holds the pooled key with the
        /// pooled value and a form is given; otherwise it returns empty without looking at the
        /// form.
        /// </summary>
        protected internal override string extraFilterByFormContext(Form formContext)
        {
            if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(2086476)))
            {
                if (Globals.ParamsMap[StringTable.StringPool.GetString(2086476)] == StringTable.StringPool.GetString(1878) && formContext != null)
                {
                    // _none and null mean nothing was found; both must be replaced before a filter
                    // is built.
                    _SigEnum linkedModule = _SigEnum._none;
                    string linkedIdSig = null;

                    if (formContext is BillingForm)
                    {
                        BillingForm billingForm = formContext as BillingForm;
                        // Priority for billing forms, where the first match wins: the record open
                        // in the action form when it is a customer or supplier with a non-empty
                        // IdSig, then the pooled PIEDS field for a sale, then the other pooled
                        // field for a purchase.
                        if (billingForm.actionForm != null
                            && (billingForm.actionForm.CurrentEngine.Module == _SigEnum.CLI || billingForm.actionForm.CurrentEngine.Module == _SigEnum.FOU)
                            && billingForm.actionForm.CurrentEngine.IdSig != "")
                        {
                            linkedModule = billingForm.actionForm.CurrentEngine.Module;
                            linkedIdSig = billingForm.actionForm.CurrentEngine.IdSig;
                        }
                        else if (billingForm.BillingEngine.TypeVA == TypeVAEnum.Sale
                            && billingForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(83528)].ToString() != "")
                        {
                            linkedModule = _SigEnum.CLI;
                            linkedIdSig = billingForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(83528)].ToString();
                        }
                        else if (billingForm.BillingEngine.TypeVA == TypeVAEnum.Purchase
                            && billingForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(83541)].ToString() != "")
                        {
                            linkedModule = _SigEnum.FOU;
                            linkedIdSig = billingForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(83541)].ToString();
                        }
                    }
                    else if (formContext is BookingForm)
                    {
                        BookingForm bookingForm = formContext as BookingForm;
                        // Booking Type 1 with a customer row links to CLI, and Type 2 with a
                        // supplier row links to FOU, with the id read from a pooled column of that
                        // row. A DBNull column converts to an empty string, which still passes the
                        // null test below.
                        if (bookingForm.BookingEngine.Type == 1 && bookingForm.BookingEngine.CustomerRow != null)
                        {
                            linkedModule = _SigEnum.CLI;
                            linkedIdSig = bookingForm.BookingEngine.CustomerRow[StringTable.StringPool.GetString(136201)].ToString();
                        }
                        else if (bookingForm.BookingEngine.Type == 2 && bookingForm.BookingEngine.SupplierRow != null)
                        {
                            linkedModule = _SigEnum.FOU;
                            linkedIdSig = bookingForm.BookingEngine.SupplierRow[StringTable.StringPool.GetString(151718)].ToString();
                        }
                    }

                    // The id goes through Api.UnquoteSql before it is placed in the format string.
                    // Billing paths only ever set non-empty ids, but a booking path can deliver an
                    // empty one here.
                    if (linkedModule != _SigEnum._none && linkedIdSig != null)
                        return String.Format(StringTable.StringPool.GetString(2086497), linkedModule, Api.UnquoteSql(linkedIdSig));
                }
            }
            // Reached when the parameter is missing or has another value, when the form is null,
            // or when no linked record was found.
            return "";
        }

    }
}
