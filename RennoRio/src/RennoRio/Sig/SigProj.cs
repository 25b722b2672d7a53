/*
 * Describes the project module on top of SigBase: captions in four languages that a customizer may
 * rewrite, an icon and shortcut, a query listing values that still reference a project, an upgrade
 * script, a full table creation script, and an extra search filter that depends on the form the
 * search is opened from. The SQL builders read global state (option flags, application kind,
 * accounting availability) on every call, so their output follows that state at the moment of the
 * call. Parameters @p1, @p2 and @p3 in the reference query are left for the caller to bind.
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
    public class SigProj : SigBase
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
        /// Passes the PROJ module tag, the connection and the control table straight to SigBase;
        /// nothing else is initialised here.
        /// </summary>
        public SigProj(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.PROJ, oConn, dt_ctl) { }
        #endregion


        #region propriétés
        /// <summary>
        /// A new dictionary is built on every read, so changes a customizer makes through
        /// ChangeCaptions apply only to the copy returned this time and never accumulate across
        /// reads; the ref parameter lets the customizer replace the dictionary outright.
        /// </summary>
        public override Dictionary<ApiLangues, string> Caption
        {
            get
            {
                // Dictionary.Add throws on a repeated key, so each language key may appear only
                // once here.
                Dictionary<ApiLangues, string> myCaption = new Dictionary<ApiLangues, string>();
                myCaption.Add(ApiLangues.F, "Projets");
                myCaption.Add(ApiLangues.E, "Projects");
                myCaption.Add(ApiLangues.S, "Projects");
                myCaption.Add(ApiLangues.N, "Project");

                // ********************
                // Customizing action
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
            get { return StringTable.Resources2.proj16; }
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


        #region ScanNo
        public override string RecordDeleteReqSql()
        {
            // Starts empty; every branch added below begins with UNION, so the branches can be
            // concatenated in any combination and only the first UNION needs removing.
            string source = "";

            // Option flags are plain substring tests on Globals.MercatorOptions. With #GESCOM#,
            // FACTV1 rows with ZtblIdUti = @p2 contribute their ProjIdSig; the inner join keeps
            // only rows whose ProjIdSig matches an existing PROJ1 row.
            if (Globals.MercatorOptions.IndexOf("#GESCOM#") > -1)
                source +=
              "   UNION" +
              "   SELECT fv.ProjIdSig FROM FACTV1 fv" +
              "      INNER JOIN PROJ1 p1 ON p1.IdSig = fv.ProjIdSig" + // <-- pour filtrer
              "   WHERE ProjIdSig > 0 AND fv.ZtblIdUti = @p2";

            // With #PROD#, a constant 0 is added whenever ACTI1 holds any row with a positive
            // ProjIdSig; the selected value is fixed, so only whether such a row exists matters.
            if (Globals.MercatorOptions.IndexOf("#PROD#") > -1)
                source +=
              "   UNION" +
              "   SELECT	0" +
              "   FROM ACTI1" +
              "   WHERE ProjIdSig > 0";

            // Same pattern as the #PROD# branch, applied to TMCHR2 when #TIMERS# is present.
            if (Globals.MercatorOptions.IndexOf("#TIMERS#") > -1)
                source +=
              "   UNION" +
              "   SELECT	0" +
              "   FROM TMCHR2" +
              "   WHERE ProjIdSig > 0";

            // This tail is always appended. Its first three branches take PROJ1 rows whose parent
            // (ProjIdSigTop) is a project owned by @p2 and return the child's ProjIdSig, the
            // parent id and the child id. The last branch reads PARAM2 in the ScanIdSig segment,
            // whose code is written into the text as a plain integer through the d0 format; @p3 =
            // 0 matches VfInt against @p2 itself, @p3 = 1 against the ids of projects owned by
            // @p2.
            source +=
            "  UNION" +
            "  SELECT ProjIdSig FROM PROJ1 WHERE ProjIdSigTop IN (SELECT p1.IdSig FROM PROJ1 p1 WHERE p1.ZtblIdUti = @p2)" +
            "  UNION" +
            "  SELECT ProjIdSigTop FROM PROJ1 WHERE ProjIdSigTop IN (SELECT p1.IdSig FROM PROJ1 p1 WHERE p1.ZtblIdUti = @p2)" +
            "  UNION" +
            "  SELECT IdSig FROM PROJ1 WHERE ProjIdSigTop IN (SELECT p1.IdSig FROM PROJ1 p1 WHERE p1.ZtblIdUti = @p2)" +
            "  UNION" +
            "  SELECT DISTINCT VfInt FROM PARAM2" +
            "     WHERE SgtCode = " + string.Format("{0:d0}", (int)MercatorApi.Api.PARAM.ScanIdSig) + "" +
            "       AND (" +
            "            (VfBln = @p1 AND VfInt = @p2 AND @p3 = 0)" +
            "            OR" +
            "            (VfBln = @p1 AND VfInt IN (SELECT p1.IdSig FROM PROJ1 p1 WHERE p1.ZtblIdUti = @p2) AND @p3 = 1)" +
            "           )";

            // TrimStart is needed so StartsWith can see the leading UNION. Example: with no option
            // flags the text begins "  UNION  SELECT ProjIdSig", becomes "UNION  SELECT ProjIdSig"
            // after trimming, and "  SELECT ProjIdSig" after Substring(5).
            source = source.TrimStart();
            // Substring(5) removes exactly the five letters of UNION; the whitespace left in front
            // of SELECT does no harm in SQL.
            if (source.StartsWith("UNION"))
                source = source.Substring(5);
            return source;
        }
        #endregion


        #region sPecific methodS


        /// <summary>
        /// Assembles the upgrade script in a fixed order: the PROJ1 accounting column, then the
        /// base class script, then conditional column drops and the PROJ2 changes. forMerge is only
        /// passed on to the base script.
        /// </summary>
        internal override string BuildScript(bool forMerge)
        {
            System.Text.StringBuilder myStringBuilder = new System.Text.StringBuilder();

            // Emitted ahead of the base script. Its COL_LENGTH guard is evaluated by SQL Server
            // when the script runs, so running the script again does not fail on a column that
            // already exists.
            if (Globals.MercatorComptaAvailable)
                myStringBuilder.AppendLine("IF COL_LENGTH('PROJ1', 'PROJ1ComptaAffect') IS NULL ALTER TABLE PROJ1 ADD PROJ1ComptaAffect TINYINT NOT NULL DEFAULT 0");
            myStringBuilder.AppendLine(base.BuildScript(forMerge));

            // The ZfieldExists checks run in C# while the script is being built, not when it
            // executes, so each DROP is included only if the pooled field existed at build time;
            // the table and field names come from the string pool.
            if (Globals.ApplicationKind != MercatorAppl.MFACT)
            {
                if (Api.ZfieldExists(StringTable.StringPool.GetString(131583), StringTable.StringPool.GetString(58315)))
                    myStringBuilder.AppendLine("ALTER TABLE PROJ1 DROP COLUMN PROJ1Cnx");
            }

            // Only for the MFACT and MFD kinds, a pooled statement is appended when the pooled
            // field exists; every other application kind skips it.
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                if (Api.ZfieldExists(StringTable.StringPool.GetString(625770), StringTable.StringPool.GetString(58315)))
                    myStringBuilder.AppendLine(StringTable.StringPool.GetString(2069796));
            }


            // With accounting present, the old ProjCta column is dropped only if it exists.
            // Zproj2AlcCta is then added if missing, with DEFAULT 0 NOT NULL so existing rows get 0.
            if (Globals.MercatorComptaAvailable)
            {
                // This existence test is made at build time, whereas the ADD on the next line is
                // guarded in SQL at execution time.
                if (Api.ZfieldExists(StringTable.StringPool.GetString(26611), StringTable.StringPool.GetString(58315)))
                    myStringBuilder.AppendLine("ALTER TABLE PROJ2 DROP COLUMN ProjCta");
                myStringBuilder.AppendLine("IF COL_LENGTH('PROJ2', 'Zproj2AlcCta') IS NULL ALTER TABLE PROJ2 ADD Zproj2AlcCta Numeric(4,0) DEFAULT 0 NOT NULL");
            }

            return myStringBuilder.ToString();
        }

        /// <summary>
        /// Empty override: the project module makes no changes to the form here.
        /// </summary>
        internal override void ApplyToForm(SigForm sigForm) { }


        /// <summary>
        /// Empty override: leaving a control triggers no project-specific handling.
        /// </summary>
        public override void AfterLeaveControl(SigForm sigForm, Control control) { }
        #endregion


        /// <summary>
        /// Returns either a SQL fragment beginning with " AND" for appending to a project search,
        /// or an empty string. The fragment refers to alias p1, so the enclosing query must name
        /// the project table p1.
        /// </summary>
        protected internal override string extraFilterByFormContext(Form formContext)
        {
            if (formContext != null)
            {
                // -1 means no category was found; only a value above 0 produces a filter. Category
                // 1 comes from a sale or a customer booking, category 2 from a purchase or a
                // supplier booking.
                int ItemCatcode = -1;

                if (formContext is BillingForm)
                {
                    BillingForm vForm = formContext as BillingForm;
                    // The two TypeVA tests are written independently, but TypeVA holds a single
                    // value, so at most one of them sets the category, and only when its pooled
                    // PIEDS field is not empty.
                    if (vForm.BillingEngine.TypeVA == TypeVAEnum.Sale)  // Une vente !
                    {
                        if (vForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(83528)].ToString() != "")
                            ItemCatcode = 1;
                    }
                    if (vForm.BillingEngine.TypeVA == TypeVAEnum.Purchase)  // Achat
                    {
                        if (vForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(83541)].ToString() != "")
                            ItemCatcode = 2;
                    }
                }
                else
                    if (formContext is BookingForm)
                    {
                        BookingForm vForm = formContext as BookingForm;
                        // Booking Type 1 with a customer row gives 1, and Type 2 with a supplier
                        // row gives 2; any other type, or a null row, leaves -1.
                        if (vForm.BookingEngine.Type == 1)
                            if (vForm.BookingEngine.CustomerRow != null)
                                ItemCatcode = 1;

                        if (vForm.BookingEngine.Type == 2)
                            if (vForm.BookingEngine.SupplierRow != null)
                                ItemCatcode = 2;
                    }

                // Example: a sale with the PIEDS field filled gives ItemCatcode 1, and the
                // fragment keeps only projects whose ProjCod has at least one TPROJ2 row with
                // TproCode = 1. The CROSS APPLY yields no row for codes without such a TPROJ2 row,
                // so those codes drop out of the IN list.
                if (ItemCatcode > 0)
                    return String.Format(@" AND (p1.ProjCod IN (SELECT ProjCod
			                                                    FROM PROJ1
			                                                    CROSS APPLY
			                                                    (SELECT 1 X1
			                                                    FROM TPROJ2 
			                                                    WHERE ProjCod = PROJ1.ProjCod AND TproCode = {0:d0}
			                                                    ) Xa
			                                                    ))", ItemCatcode);
            }
            // Reached for a null form, for other form types, and when no category was found.
            return "";
        }

        #region requêtes automatiques

        /// <summary>
        /// Full recreation script. If PROJ1 exists, rows are deleted and tables dropped with
        /// referencing tables before the ones they reference (PROJ2 and PROJT1 point at
        /// PROJ1.ProjCod, PROJT2 at PROJ3, PROJT3 at PROJ7), and then all ten tables are created.
        /// ProjCod is unique, which lets it serve as a foreign key target. The ZproNumSrceSc upper
        /// bound is ApiConst.CSA, concatenated in at run time. After GO, PROJT1 to PROJT3 are
        /// created again only if missing. Two Replace calls with pooled strings follow; the second
        /// turns one pooled string plus six copies of another into the first string alone.
        /// </summary>
        public override string CreateTableQuery { get { return (@"
/*
    Colonne :
                    Pour le stockage des Zlists (couleurs élaborée par Mercator) : 
                        Stocker une couleur 
                            Process : Utilisez la cellule à partir de Excel
                                    Montrez plutets la couleur de remplacement

/* */

IF OBJECT_ID('PROJ1', 'U') IS NOT NULL
BEGIN
  IF EXISTS (SELECT * FROM PROJ1)
  BEGIN
    DELETE FROM PROJT1;	DELETE FROM PROJT2;	DELETE FROM PROJT3;
    DELETE FROM PROJ2;	DELETE FROM PROJ3;	DELETE FROM PROJ4;
    DELETE FROM PROJ5;	DELETE FROM PROJ6;	DELETE FROM PROJ7;	DELETE FROM PROJ1;
  END

DROP TABLE PROJT1 	DROP TABLE PROJT2 	DROP TABLE PROJT3 	DROP TABLE PROJ2 	DROP TABLE PROJ3 	DROP TABLE PROJ4 	DROP TABLE PROJ5 	DROP TABLE PROJ6	DROP TABLE PROJ7	DROP TABLE PROJ1
END

CREATE TABLE [dbo].[PROJ1] (
    [IdSig]                     int                 NOT NULL,
    [ProjCod]                   AlphaNum15          NOT NULL,
    [ProjIntlCode]              AlphaNum15          NOT NULL DEFAULT '',
    [ProjNom]                   OpenStr35           NOT NULL,
    [ProjErpIdent]              AlphaNum5           NOT NULL DEFAULT '',
    [ZproStatus]                TinyInt             NOT NULL,
    [ProjIdSigTop]              Int                 NOT NULL DEFAULT 0,
        [ZproIndent]            TinyInt             NOT NULL DEFAULT 0,
    [ZproDpyAng]                TinyInt             NOT NULL DEFAULT 0,
    [ZtblIdUti]                  TinyInt            NOT NULL,
    [ZtblIdSte]                 TinyInt             NOT NULL,
    [ProjCpltNom]               OpenStr35           NOT NULL DEFAULT '',
    [ZproCdRbrqCsMn]            TinyInt             NOT NULL DEFAULT 0,
    [ZtblIdUtiResp]             TinyInt             NOT NULL DEFAULT 0,
    [ZproLientxt]            OpenStr255          NOT NULL DEFAULT '',
    [ZproNumTypSc]              TinyInt             NOT NULL DEFAULT 0,
    [ZproNumExrSc]              TinyInt             NOT NULL DEFAULT 0,
    [ZproNumSrceSc]             TinyInt             NOT NULL DEFAULT 0,
    [ZproNumSeqnSc]             Int                 NOT NULL DEFAULT 0,
    [ZproDtCre]                 DateTime            NOT NULL,
    [ZtblIdUtiCre]               TinyInt            NOT NULL DEFAULT 0,
    [ZproDtMod]                 DateTime            NOT NULL,
    [ZtblIdUtiMod]               TinyInt            NOT NULL,
    [ZproDT_]                   DateTime            NOT NULL,
    [ZtblIdUti_]                 TinyInt            NOT NULL DEFAULT 0,
    ------------
    [PROJ1ComptaAffect] TinyInt NOT NULL DEFAULT 0,



    CONSTRAINT [CKF_PROJT_IdSigTop] CHECK
    (
        ([ProjIdSigTop]>(0)) OR ([ProjIdSigTop]=(0))
    ),
    CONSTRAINT [CKF_PROJT_STATUS] CHECK([ZproStatus] IN (0,1,2,3,4,5)),
    CONSTRAINT [CKF_PROJT_CdRbrqCsMn] CHECK([ZproCdRbrqCsMn] IN (0,1,2,3,4,5)),
    CONSTRAINT [CKF_PROJT_TypSc] CHECK([ZproNumTypSc] IN (0,1,2,3,4,5)),
    CONSTRAINT [CKF_PROJT_NumExrSc] CHECK([ZproNumExrSc] IN (0,1,2,3,4,5)),
    CONSTRAINT [CKF_PROJT_NumSrceSc] CHECK([ZproNumSrceSc] BETWEEN 0 AND " + ApiConst.CSA + @"),

    CONSTRAINT [UQ_PROJ1_ProjCod] UNIQUE([ProjCod]),
    CONSTRAINT [PK_PROJ1] PRIMARY KEY([IdSig] ASC)
);
/* */
CREATE TABLE [dbo].[PROJ2] (
    [IdSig]                     int                 NOT NULL,
    [Zproj2IdCor]               AlphaNum15          NOT NULL DEFAULT '',
    [Zproj2SgtCode]             Int                 NOT NULL DEFAULT 0,
    [Zproj2Code]                AlphaNum15          NOT NULL DEFAULT '',
    [Zproj2Dsgn]                OpenStr65           NOT NULL DEFAULT '',
    [Zproj2Observ]              OpenStr255          NOT NULL DEFAULT '',
    [Zproj2DposX]               Int                 NOT NULL DEFAULT 0,
    [Zproj2DposY]               Int                 NOT NULL DEFAULT 0,
    [Zproj2Info]                OpenStr255          NOT NULL DEFAULT '',
    [Zproj2DimCde1]             AlphaNum15          NOT NULL DEFAULT '',
    [Zproj2DimLbl1]             OpenStr25           NOT NULL DEFAULT '',
    [Zproj2DimCde2]             AlphaNum25          NOT NULL DEFAULT '',
    [Zproj2DimLbl2]             OpenStr25           NOT NULL DEFAULT '',
    [Zproj2DimCde3]             AlphaNum25          NOT NULL DEFAULT '',
    [Zproj2DimLbl3]             OpenStr25           NOT NULL DEFAULT '',
    [Zproj2DimCde4]             AlphaNum25          NOT NULL DEFAULT '',
    [Zproj2DimLbl4]             OpenStr25           NOT NULL DEFAULT '',
    ------------
    [Zproj2AlcCta] NUMERIC(4) NOT NULL DEFAULT 0,




    CONSTRAINT [PK_PROJ2] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_PROJ2_PROJT1] FOREIGN KEY([Zproj2IdCor]) REFERENCES [PROJ1]([ProjCod]) 
) ON [DefaultFileGroup]

/* */
CREATE TABLE [dbo].[PROJ3] (
    [IdSig]                     int                 NOT NULL,
    [Zproj3RessType]            tinyint             NOT NULL DEFAULT 0,
    [ZtblIdUti]                  TinyInt            NOT NULL DEFAULT 0,
    [Zproj3IdCor]               AlphaNum15          NOT NULL DEFAULT '',
    [Zproj3Info]                OpenStr255          NOT NULL DEFAULT '',

    CONSTRAINT [PK_PROJ3] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_PROJ3_TUTI1] FOREIGN KEY([ZtblIdUti]) REFERENCES [TUTI1]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[PROJ4] (
    [IdSig]                     int                 NOT NULL,
    [ZproIndent]                tinyint             NOT NULL DEFAULT 0,
    [ScanNo]                    int                 NOT NULL DEFAULT 0,
    [TchProjType]               int                 NOT NULL DEFAULT 0,
    [IdSigRef]                  int                 NOT NULL DEFAULT 0,
    [ObjCde]                    int                 NOT NULL DEFAULT 0,
    [PpscAfK]                   int                 NOT NULL DEFAULT 0,
    [PeriodK]                   int                 NOT NULL DEFAULT 0,
    [Qy]                        NUMERIC(11)         NOT NULL DEFAULT 0,
    [Cnvt]                      NUMERIC(11)         NOT NULL DEFAULT 0,
    [PR]                        float               NOT NULL DEFAULT 0,
    [TOT]                       float               NOT NULL DEFAULT 0,
    [DeviseK]                   int                 NOT NULL DEFAULT 0,
    [MntTx]                     float               NOT NULL DEFAULT 0,
    [Dpy]                       tinyint             NOT NULL DEFAULT 0,

    CONSTRAINT [PK_PROJ4] PRIMARY KEY ([IdSig] ASC),
    CONSTRAINT [FK_PROJ4_PPSC] FOREIGN KEY([PpscAfK]) REFERENCES [PPSC1]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[PROJ5] (
    [IdSig]                     int                 NOT NULL,
    [TchAv]                     int                 NOT NULL DEFAULT 0,
    [PpmcAfK]                   int                 NOT NULL DEFAULT 0,
    [PeriodK]                   int                 NOT NULL DEFAULT 0,
    [Qy]                        NUMERIC(11)         NOT NULL DEFAULT 0,
    [Cnvt]                      NUMERIC(11)         NOT NULL DEFAULT 0,
    [PR]                        float               NOT NULL DEFAULT 0,
    [TOT]                       float               NOT NULL DEFAULT 0,
    [DeviseK]                   int                 NOT NULL DEFAULT 0,
    [MntTx]                     float               NOT NULL DEFAULT 0,
    [DpyTout]                   tinyint             NOT NULL DEFAULT 0,

    CONSTRAINT [PK_PROJ5] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_PROJ5_PPMC] FOREIGN KEY([PpmcAfK]) REFERENCES [PPMC1]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[PROJ6] (
    [IdSig]                     int                 NOT NULL,
    [PsgxAfK]                   int                 NOT NULL DEFAULT 0,
    [Qy]                        NUMERIC(11)         NOT NULL DEFAULT 0,
    [MntDet]                    float               NOT NULL DEFAULT 0,
    [MntRem]                    float               NOT NULL DEFAULT 0,
    [MntSpl]                    tinyint             NOT NULL DEFAULT 0,
    [Dpy]                       tinyint             NOT NULL DEFAULT 0,

    CONSTRAINT [PK_PROJ6] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_PROJ6_PSGX] FOREIGN KEY([PsgxAfK]) REFERENCES [PSGX1]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[PROJ7] (
    [IdSig]                     int                 NOT NULL,
    [ZtblIdUti]                 tinyint             NOT NULL DEFAULT 0,
    [Zproj7BelVar]              tinyint             NOT NULL DEFAULT 0,
    [Zproj7Info]                OpenStr255          NOT NULL DEFAULT '',

    CONSTRAINT [PK_PROJ7] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_PROJ7_TUTI] FOREIGN KEY([ZtblIdUti]) REFERENCES [TUTI1]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[PROJT1] (
    [PROJ1Cod]                  AlphaNum15          NOT NULL,
    [Zlang]                     AlphaNum7           NOT NULL,
    [ProjCpltNom]               OpenStr65           NOT NULL,
    [Zproj2Dsgn]                OpenStr255          NOT NULL,
    [Zproj2Observ]              OpenStr255          NOT NULL,
    [Zproj2Info]                OpenStr255          NOT NULL,
    [Zproj2DimLbl1]             OpenStr25           NOT NULL,
    [Zproj2DimLbl2]             OpenStr25           NOT NULL,
    [Zproj2DimLbl3]             OpenStr25           NOT NULL,
    [Zproj2DimLbl4]             OpenStr25           NOT NULL,

    CONSTRAINT [PK_PROJT1] PRIMARY KEY([PROJ1Cod] ASC, [Zlang] DESC),
    CONSTRAINT [FK_PROJT1_PROJ1] FOREIGN KEY([PROJ1Cod]) REFERENCES [PROJ1]([ProjCod])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[PROJT2] (
    [IdSig]                     int                 NOT NULL,
    [Zlang]                     AlphaNum7           NOT NULL,
    [Zproj3Info]                OpenStr255          NOT NULL,

    CONSTRAINT [PK_PROJT2] PRIMARY KEY([IdSig] ASC, [Zlang] DESC),
    CONSTRAINT [FK_PROJT2_PROJ3] FOREIGN KEY([IdSig]) REFERENCES [PROJ3]([IdSig])
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[PROJT3] (
    [IdSig]                     int                 NOT NULL,
    [Zlang]                     AlphaNum7           NOT NULL,
    [Zproj7Info]                OpenStr255          NOT NULL,

    CONSTRAINT [PK_PROJT3] PRIMARY KEY([IdSig] ASC, [Zlang] DESC),
    CONSTRAINT [FK_PROJT3_PROJ7] FOREIGN KEY([IdSig]) REFERENCES [PROJ7]([IdSig])
) ON [DefaultFileGroup]
/*


PROJ2 -- Un projet peut être réutilisé. 
	Zproj2IdCor de PROJ2 = Ressources utilisées + Informations
	zproj3IdCor de PROJ3 = Info sur la ressource
	Le virtuel d'une ressource n'est utilisée dans une ressource car l'info n'est pas stockée dans PROJ3
	De cette manière = information non accessible par l'utilisateur
	Zproj2IdCor
	1   Enseignement
	2   Séminaires
	3   Chantier Copie
	4   Chantier Restauration

	Un projet parent peut réunir des projets liés (catégorie d'activité)
	ProjIdSigTop de PROJ1 = Projet parent de la catégorie

	ZtblIdSte utilisé dans PROJtp2 -> PROJ2 indique le projet utilisé dans la ressource
		
	ZroTransUni   
	0 = Compris avec la ressource
	1 = Unitaire par animation
	2 = Unitaire pour tout l'atelier

------------------	
IdSig SgtCode	Zproj2Code	Zproj2Dsgn
100		0	TRA-EXT		Transport - Location 
101		1	TRA-ANIM	Transport - Animation
102		2	TRA-ARCH	Transport - Archives

103		3	ANIM		Animations 
104		4	SEM			Séminaire
105		5	FORM		Formation

106		6	VISI		Visites
107		7	LOC			Location
108		8	Td			Ateliers

200		0	Transport exter.	PROJ4.PPSC1 <> 0 -> PSGX1
201		1	Transport anim.		ZtblIdSte, PROJ4.PPSC1 <> 0 -> PSGX1
202		2	Trsport archiv		ZtblIdSte, PROJ4.PPSC1 <> 0 -> PSGX1

203		3	Animations		ZtblIdSte, PROJ4.PPSC1 = 0 -> PPMC1
204		4	Séminaire		ZtblIdSte, PROJ4.PPSC1 = 0 -> PPMC1
205		5	formations		ZtblIdSte, PROJ4.PPSC1 = 0 -> PPMC1

206		6	Visites			ZtblIdSte, PROJ4.PPSC1 = 0 -> PPMC1
207		7	Location		ZtblIdSte, PROJ4.PPSC1 = 0 -> PPMC1
208		8	Ateliers		ZtblIdSte, PROJ4.PPSC1 = 0 -> PPMC1

150		0
152		2	Ressources Humaines



PROJ3
Ressources 
Zproj3RessType	Zproj3IdCor -- Zlist
1				= Transport et toutes autres location		PPSC
2				= Les animations							PPMC
3				= Les animations service payant				PPSC
4				= Cacher
5				= Ne fonctionne pas -- Cacher


--------------
PROJ4 === Transport et toutes autres location
Une PPSC simple est utilisée (Avec transformation)
Les frais apparaissent toujours, ils ne sont jamais inclus dans la ressource

--------------
PROJ5 === Les animations prix unitaire
Une PPMC simple et une PPMC virtuelle sont utilisées (Avec transformation)
Les frais de location apparaissent si l'utilisateur en choisi l'option (Option : UtiIniOptSup) si existe Ok
Les frais de location inclus dans la ressource

Les PPMC virtuelles stockées dans PPMC2 sont des PPMC
	Elles peuvent être une assemblages d'autres PPMC virtuelles (PEUT ETRE IMPLEMENTE)




--------------
PROJ6 === Les animations prix unitaire
Une PSGX


/* */
GO


IF OBJECT_ID('PROJT1', 'U') IS NULL
CREATE TABLE [dbo].[PROJT1] (
    [PROJ1Cod]                  VARCHAR (15)   NOT NULL,
    [Zlang]                     VARCHAR (7)    NOT NULL,
    [ProjCpltNom]               NVARCHAR (65)  NOT NULL,
    [Zproj2Dsgn]                NVARCHAR (255) NOT NULL,
    [Zproj2Observ]              NVARCHAR (255) NOT NULL,
    [Zproj2Info]                NVARCHAR (255) NOT NULL,
    [Zproj2DimLbl1]             NVARCHAR (25)  NOT NULL,
    [Zproj2DimLbl2]             NVARCHAR (25)  NOT NULL,
    [Zproj2DimLbl3]             NVARCHAR (25)  NOT NULL,
    [Zproj2DimLbl4]             NVARCHAR (25)  NOT NULL,

    CONSTRAINT [PK_PROJT1] PRIMARY KEY ([PROJ1Cod] ASC, [Zlang] DESC),
    CONSTRAINT [FK_PROJT1_PROJ1] FOREIGN KEY ([PROJ1Cod]) REFERENCES [PROJ1] ([ProjCod])
) ON [DefaultFileGroup]
GO
IF OBJECT_ID('PROJT2', 'U') IS NULL
CREATE TABLE [dbo].[PROJT2] (
    [IdSig]                     int            NOT NULL,
    [Zlang]                     VARCHAR (7)    NOT NULL,
    [Zproj3Info]                NVARCHAR (255) NOT NULL,

    CONSTRAINT [PK_PROJT2] PRIMARY KEY ([IdSig] ASC, [Zlang] DESC),
    CONSTRAINT [FK_PROJT2_PROJ3] FOREIGN KEY ([IdSig]) REFERENCES [PROJ3] ([IdSig])
) ON [DefaultFileGroup]
GO
IF OBJECT_ID('PROJT3', 'U') IS NULL
CREATE TABLE [dbo].[PROJT3] (
    [IdSig]                     int            NOT NULL,
    [Zlang]                     VARCHAR (7)    NOT NULL,
    [Zproj7Info]                NVARCHAR (255) NOT NULL,

    CONSTRAINT [PK_PROJT3] PRIMARY KEY ([IdSig] ASC, [Zlang] DESC),
    CONSTRAINT [FK_PROJT3_PROJ7] FOREIGN KEY ([IdSig]) REFERENCES [PROJ7] ([IdSig])
) ON [DefaultFileGroup]
GO/* */


            ").Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));}
        } // CreateTableQuery


        #endregion

    }
}
