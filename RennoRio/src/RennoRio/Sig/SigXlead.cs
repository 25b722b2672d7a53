/*
 * Describes the prospect record module to the shared SigBase machinery. The constructor ties it to
 * _SigEnum.XLEAD, and the properties supply captions, an icon, an empty default search clause and
 * a stored shortcut. RecordDeleteReqSql builds a UNION of in-use checks from the installed
 * options. Each check is keyed on @p2 and switches between one prospect (@p3 = 0) and every
 * prospect whose ZtblIdUti equals @p2 (@p3 = 1). CreateTableQuery returns a drop-and-create script
 * for XLEAD1 and XLEAD2. The only state this class keeps is the shortcut field, and its members
 * need no particular call order.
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
    /// Record module for prospects (XLEAD1, XLEAD2).
    /// </summary>
    public class SigXlead : SigBase
    {
        #region variables privées
        /// <summary>
        /// Stored only for the base class.
        /// </summary>
        private eShortcut shortCutKey;
        #endregion


        #region ...structors
        /// <summary>
        /// Binds this module to _SigEnum.XLEAD.
        /// </summary>
        public SigXlead(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.XLEAD, oConn, dt_ctl) { }
        #endregion


        #region propriétés

        /// <summary>
        /// A fresh caption dictionary is built on each read, so customizer changes never persist
        /// between calls.
        /// </summary>
        public override Dictionary<ApiLangues, string> Caption
        {
            get
            {
                // F, E, S and N are four distinct keys, so none of these Add calls can throw for a
                // duplicate key. A language added later must use a key not already present.
                Dictionary<ApiLangues, string> myCaption = new Dictionary<ApiLangues, string>();
                myCaption.Add(ApiLangues.F, "Prospects");
                myCaption.Add(ApiLangues.E, "Prospects");
                myCaption.Add(ApiLangues.S, "Prospekte");
                myCaption.Add(ApiLangues.N, "Prospect");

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
            get { return StringTable.Resources2.xlead16; }
        }
        /// <summary>
        /// An empty string means a prospect search adds no default restriction.
        /// </summary>
        public override string SearchDefaultWhereClause
        {
            get { return ""; }
        }
        /// <summary>
        /// Plain read and write of the private field, with no validation and no check against other
        /// modules.
        /// </summary>
        public override eShortcut ShortCutKey
        {
            get { return shortCutKey; }
            set { shortCutKey = value; }
        }
        #endregion


        #region RecordDelete
        public override string RecordDeleteReqSql()
        {
            // Starts empty, so the first block appended decides whether the text begins with
            // SELECT or with UNION.
            string source = "";

            // Returns 0 for any invoice row of this prospect (@p3 = 0) or of the prospects
            // belonging to @p2 (@p3 = 1).
            if (Globals.MercatorOptions.IndexOf("#GESCOM#") > -1)
                source +=
              "   SELECT	0" +
              "   FROM FACTV1" +
              "   WHERE (LedIdSig = @p2 AND @p3 = 0)" +
              "      OR (LedIdSig IN (SELECT IdSig FROM XLEAD1 WHERE ZtblIdUti = @p2) AND @p3 = 1)";

            // Any ACTI1 or TMCHR2 row linked to the prospect(s) being deleted returns a row.
            if (Globals.MercatorOptions.IndexOf("#PROD#") > -1)
                source +=
              "   UNION" +
              "   SELECT	0" +
              "   FROM ACTI1" +
              "   WHERE (EntIdSigLia = @p2 AND @p3 = 0)" +
              "      OR (EntIdSigLia IN (SELECT IdSig FROM XLEAD1 WHERE ZtblIdUti = @p2) AND @p3 = 1)";

            // Every block yields exactly one column, because UNION needs equal column counts. The
            // PARAM2 block below returns VfInt, and the others return the constant 0.
            if (Globals.MercatorOptions.IndexOf("#TIMERS#") > -1)
                source +=
              "   UNION" +
              "   SELECT	0" +
              "   FROM TMCHR2" +
              "   WHERE (EntIdSigLia = @p2 AND @p3 = 0)" +
              "      OR (EntIdSigLia IN (SELECT IdSig FROM XLEAD1 WHERE ZtblIdUti = @p2) AND @p3 = 1)";

            // Appended in every case, so the result is never empty, even with all options off. The
            // SgtCode literal is the integer value of PARAM.ScanIdSig, formatted with d0 so it has
            // no group separators.
            source +=
            "  UNION" +
            "  SELECT DISTINCT VfInt FROM PARAM2" +
            "     WHERE SgtCode = " + string.Format("{0:d0}", (int)MercatorApi.Api.PARAM.ScanIdSig) + "" +
            "       AND (" +
            "            (VfBln = @p1 AND VfInt = @p2 AND @p3 = 0)" +
            "            OR" +
            "            (VfBln = @p1 AND VfInt IN (SELECT IdSig FROM XLEAD1 WHERE ZtblIdUti = @p2) AND @p3 = 1)" +
            "           )";

            // TrimStart removes the blanks before a leading UNION so that StartsWith can see it,
            // and Substring(5) drops exactly those five letters. For example, with no options set,
            // the text begins "  UNION  SELECT DISTINCT VfInt" and ends up starting with a plain
            // SELECT. With #GESCOM# set, it already starts with SELECT and is left unchanged.
            source = source.TrimStart();
            if (source.StartsWith("UNION"))
                source = source.Substring(5);

            return source;
        }
        #endregion


        #region sPecific methodS
        /// <summary>
        /// No prospect-specific form setup.
        /// </summary>
        internal override void ApplyToForm(SigForm sigForm) { }


        /// <summary>
        /// Leaving a control triggers no prospect-specific action.
        /// </summary>
        public override void AfterLeaveControl(SigForm sigForm, Control control) { }
        #endregion


        #region requêtes automatiques

        /// <summary>
        /// Drops XLEAD2 before XLEAD1 because XLEAD2 references it, then recreates both. Existing
        /// prospect data is lost.
        /// </summary>
        public override string CreateTableQuery
        { get
            {
                // Running this script removes every prospect row. The text then passes through two
                // string-pool replacements. The second one collapses a prefix followed by six
                // copies of the first replacement back into the prefix alone.
                return @"
/* Requête lancée depuis Microsoft SQL Server Management studio */
DROP TABLE XLEAD2
DROP TABLE XLEAD1
/* */
CREATE TABLE [dbo].[XLEAD1] (
    [IdSig]                     int                 NOT NULL,
    [XleadCod]                  AlphaNum15          NOT NULL,
    [XleadNomCplt]              OpenStr65           NOT NULL DEFAULT '',
    [XleadTop]                  AlphaNum1          NOT NULL DEFAULT '',  
    [ZtblIdUti]                  TinyInt            NOT NULL,

    CONSTRAINT [PK_XLEAD1] PRIMARY KEY([IdSig] ASC)
) ON [DefaultFileGroup]
/* */
CREATE TABLE [dbo].[XLEAD2] (
    [IdSig]                 INT         NOT NULL,
    /* NOT NULL */
    [XleadSigCli]             int         NOT NULL DEFAULT 0,
    [XleadSigFou]             int         NOT NULL DEFAULT 0,

    CONSTRAINT [PK_XLEAD2] PRIMARY KEY([IdSig] ASC),
    CONSTRAINT [FK_XLEAD2_XLEAD1] FOREIGN KEY([IdSig]) REFERENCES [XLEAD1]([IdSig]) 
) ON [DefaultFileGroup]
/* */
GO ".Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));}
        } // CreateTableQuery


        #endregion

    }
}
