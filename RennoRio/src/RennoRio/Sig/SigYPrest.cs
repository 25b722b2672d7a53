/*
 * Describes the booking record module to SigBase. The constructor ties it to _SigEnum.YPREST, and
 * the properties give captions, an icon, an empty default search clause and a stored shortcut.
 * RecordDeleteReqSql chains in-use checks on TMCHR2, FACTV1 and ACTI1, each matching ScanNo = @p2
 * and ZtblIdUti = @p1. It adds an optional stored fragment and a PARAM2 check, then strips any
 * leading UNION so the text is valid whichever blocks were skipped. CreateTableQuery returns a
 * drop-and-create script for the three YPREST tables. ApplyToForm and AfterLeaveControl are empty
 * hooks.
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
using RennoRio.ICustomizers;


namespace RennoRio.Sig
{
    /// <summary>
    /// Record module for bookings (YPREST1 to YPREST3).
    /// </summary>
    public class SigYprest : SigBase
    {
        #region variables privées
        /// <summary>
        /// Stored only for the base class.
        /// </summary>
        private eShortcut shortCutKey;
        #endregion


        #region ...structors
        /// <summary>
        /// Binds this module to _SigEnum.YPREST.
        /// </summary>
        public SigYprest(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.YPREST, oConn, dt_ctl) { }
        #endregion


        #region propriétés
        /// <summary>
        /// Rebuilt on each read, so a customizer edits only the returned copy.
        /// </summary>
        public override Dictionary<ApiLangues, string> Caption
        {
            get
            {
                // The four language keys are distinct, so Add never throws here. If the customizer
                // implements ISigCaptionsChanger, it can then change or add entries in this new
                // dictionary through ref.
                Dictionary<ApiLangues, string> myCaption = new Dictionary<ApiLangues, string>();
                myCaption.Add(ApiLangues.F, "Réservations");
                myCaption.Add(ApiLangues.E, "Bookings");
                myCaption.Add(ApiLangues.S, "Reserven");
                myCaption.Add(ApiLangues.N, "Reservering");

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
            get { return StringTable.Resources2.yprest16; }
        }
        /// <summary>
        /// Empty, so a booking search adds no default restriction.
        /// </summary>
        public override string SearchDefaultWhereClause
        {
            get { return ""; }
        }
        /// <summary>
        /// Plain read and write of the private field, with no validation.
        /// </summary>
        public override eShortcut ShortCutKey
        {
            get { return shortCutKey; }
            set { shortCutKey = value; }
        }
        #endregion


        #region ScanNo
        /// <summary>
        /// Every block returns one column, named C1 by the first block. UNION takes its column
        /// names from the first SELECT and needs the same column count in all of them.
        /// </summary>
        public override string RecordDeleteReqSql()
        {
            // Stays empty when TMCHR2 is missing. In that case the first block appended starts
            // with UNION, and the trim at the end removes it.
            string source = "";

            // The TMCHR2 test depends on the table existing, not on an option flag, so it is
            // skipped on databases without that table.
            if (MercatorApi.Api.ZtableExists("TMCHR2"))
                source +=
              "   SELECT 0 C1" +
              "   FROM TMCHR2" +
              "   WHERE ScanNo = @p2 AND ZtblIdUti = @p1";

            // Like the ACTI1 block below, this one compares ScanNo with @p2 and ZtblIdUti with
            // @p1, while the PARAM2 block compares @p1 with VfBln.
            if (Globals.MercatorOptions.IndexOf("#GESCOM#") > -1)
                source +=
              "   UNION" +
              "   SELECT 0 C1" +
              "   FROM FACTV1" +
              "   WHERE ScanNo = @p2 AND ZtblIdUti = @p1";

            if (Globals.MercatorOptions.IndexOf("#PROD#") > -1)
                source +=
              "   UNION" +
              "   SELECT 0 C1" +
              "   FROM ACTI1" +
              "   WHERE ScanNo = @p2 AND ZtblIdUti = @p1";

            // With timers enabled, a stored SQL fragment is appended as-is. It must begin with its
            // own UNION and return one column.
            if (Globals.MercatorOptions.IndexOf("#TIMERS#") > -1)
                source += StringTable.StringPool.GetString(2095756);

            // In mode @p3 = 1, the set is every YPREST1 row whose ZtblIdUti equals @p1.
            source +=
            "  UNION" +
            "  SELECT DISTINCT VfInt FROM PARAM2" +
            "     WHERE SgtCode = " + string.Format("{0:d0}", (int)MercatorApi.Api.PARAM.ScanIdSig) + "" +
            "       AND (" +
            "            (VfBln = @p1 AND VfInt = @p2 AND @p3 = 0)" +
            "            OR" +
            "            (VfBln = @p1 AND VfInt IN (SELECT p1.IdSig FROM YPREST1 p1 WHERE p1.ZtblIdUti = @p1) AND @p3 = 1)" +
            "           )";

            // For example, with no TMCHR2 table and only #PROD# set, the text starts "   UNION
            // SELECT 0 C1 FROM ACTI1". TrimStart leaves "UNION   SELECT", and Substring(5) removes
            // the UNION. Because the comparison ignores case, a leading lowercase union from the
            // stored fragment is also stripped.
            source = source.TrimStart();
            if (source.StartsWith("UNION", StringComparison.OrdinalIgnoreCase))
                source = source.Substring(5);
            return source;
        }
        #endregion


        #region sPecific methodS



        /// <summary>
        /// No booking-specific action on leaving a control.
        /// </summary>
        public override void AfterLeaveControl(SigForm sigForm, Control control) { }
        /// <summary>
        /// Bookings need no extra form setup.
        /// </summary>
        internal override void ApplyToForm(SigForm sigForm) { }
        #endregion


        #region requêtes automatiques

        /// <summary>
        /// Drops YPREST3, then YPREST2, then YPREST1 so the foreign keys never block a drop.
        /// YPREST3 only accepts Rowstate 2 or 4.
        /// </summary>
        public override string CreateTableQuery
        { get
            {
                // Running this script deletes all booking rows. YPREST3 has the key (YprestIdSig,
                // YprestLine), and YprestLine is a tinyint, so one booking can hold at most 256
                // lines, numbered 0 to 255. Each YPREST3 row must point to an existing YPREST2
                // row, which in turn must match a YPREST1 row. The text then goes through the same
                // two string-pool replacements as the other modules. The second collapses a prefix
                // followed by six copies of the first replacement back into the prefix alone.
                return @"
/* Suppression et création de la table* /
DROP TABLE YPREST3 DROP TABLE YPREST2 DROP TABLE YPREST1
/* */
CREATE TABLE [dbo].[YPREST1] (
    [IdSig]                     int                 NOT NULL,
    [YprestCode]                AlphaNum15          NOT NULL,
	[YprestTATheo]              OpenStr25           NOT NULL default '',
    [YprestReP]                 tinyint             NOT NULL DEFAULT 0,
    [YprestDS]                  tinyint             NOT NULL DEFAULT 0,
    [YprestVT]                  tinyint             NOT NULL DEFAULT 0,
    [YprestDsTxt]               openStr65           not null default '',
	[YprestDatTravT]            datetime            NOT NULL,
    [YprestIdSigRef]            int                 NOT NULL,
    [ZprestIdClnt]              int                 NOT NULL,
    [ZprestIdPers]              int                 NOT NULL,
    [ZprestIdPersRef]           int                 NOT NULL,
    [YprestChrono]              int                 NOT NULL DEFAULT 0,
    [YprestChronoIdrc]          int                 NOT NULL DEFAULT 0,

    CONSTRAINT [PK_YPREST1] PRIMARY KEY ([IdSig] ASC)
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[YPREST2] (
    [IdSig]                     int                 NOT NULL,
    [YprestCmd]                 tinyint             NOT NULL DEFAULT 0,
	[YprestTravTyp]             tinyint             NOT NULL DEFAULT 0,

    CONSTRAINT [PK_YPREST2] PRIMARY KEY ([IdSig] ASC),
    CONSTRAINT [FK_YPREST2_YPREST1] FOREIGN KEY ([IdSig]) REFERENCES [YPREST1]([IdSig]) 
) ON [DefaultFileGroup]


/* */
CREATE TABLE [dbo].[YPREST3] (
    [YprestIdSig]               int                 NOT NULL,
    [YprestLine]                tinyint             NOT NULL DEFAULT 0,
	[Yprest3Rowstate]           tinyint             NOT NULL DEFAULT 0,
    [AlctScanNo]                int                 NOT NULL DEFAULT 0,
    [YprestTypStk]              int                 NOT NULL DEFAULT 0,
    [YprestStkIdSig]            int                 NOT NULL DEFAULT 0,
    [YprestStkCpltNom]          OpenStr65           NOT NULL DEFAULT '',
    [Qy]                        int                 NOT NULL DEFAULT 0,
    [Cnvt]                      int                 NOT NULL DEFAULT 0,
    [TOT]                       float               NOT NULL DEFAULT 0,
    
    CONSTRAINT [PK_YPREST3] PRIMARY KEY ([YprestIdSig] ASC, [YprestLine] ASC),
    CONSTRAINT [CKF_YPREST3_Yprest3Rowstate] CHECK([Yprest3Rowstate] IN (2,4)),
    CONSTRAINT [FK_YPREST3_YPREST2] FOREIGN KEY ([YprestIdSig]) REFERENCES [YPREST2]([IdSig])
) ON [DefaultFileGroup]
/* */
GO ".Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));}
        } // CreateTableQuery


        #endregion

    }
}
