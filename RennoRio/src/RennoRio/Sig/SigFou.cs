/*
 * Defines the FOU kind of SIG record for SigBase, with CtrlF as its starting shortcut key. Besides
 * captions, icon, delete batch and create-table script, it sets two field entries on the list
 * returned by the base. It also extends the base upgrade script with pooled statements gated on
 * application kind, accounting availability and the live schema. A post-write step saves the form
 * and then issues a tunnel command. The create-table script grows by a second pooled script when a
 * global flag and accounting availability are both set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using DevComponents.DotNetBar;
using MercatorApi;

namespace RennoRio.Sig
{
    public class SigFou : SigBase
    {
        /// <summary>
        /// This kind starts with CtrlF bound; the ShortCutKey setter can still replace it.
        /// </summary>
        private eShortcut _shortcutKey = eShortcut.CtrlF;

        /// <summary>
        /// Tags the base with the FOU kind; the other arguments pass through unchanged.
        /// </summary>
        public SigFou(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.FOU, oConn, dt_ctl)
        {
        }

        public override Dictionary<ApiLangues, string> Caption
        {
            get 
            {
                // A fresh dictionary is built on each read, so customizer edits never carry over
                // to the next read.
                Dictionary<ApiLangues, string> retVal = new Dictionary<ApiLangues, string>();
                retVal.Add(ApiLangues.F, "SIG factures");
                retVal.Add(ApiLangues.N, "SIG facturen");
                retVal.Add(ApiLangues.E, "SIG bills");
                retVal.Add(ApiLangues.D, "SIG rechnungen");
                // Only an ISigCaptionsChanger customizer may change the captions. It receives the
                // dictionary by ref and can replace the instance that is returned.
                if (customizer != null)
                {
                    if (customizer is RennoRio.ICustomizers.ISigCaptionsChanger)
                    {
                        ((RennoRio.ICustomizers.ISigCaptionsChanger)customizer).ChangeCaptions(ref retVal);
                    }
                }
                return retVal;
            }
        }
        public override System.Drawing.Image Image16
        {
            get { return StringTable.Resources2.fou16; }
        }
        public override string SearchDefaultWhereClause
        {
            get
            {
                // No default search condition for this kind.
                return string.Empty;
            }
        }
        public override eShortcut ShortCutKey
        {
            get { return _shortcutKey; }
            set { _shortcutKey = value; }
        }
        public override string RecordDeleteReqSql()
        {
            string retVal = "";
            if (Globals.MercatorOptions.IndexOf("AE") > -1)
            {
                retVal = retVal + " Delete ORDINVLED from ORDINVLED inner join SIG on SIG.MON_F_N = ORDINVLED.MON_F where SIG.MON_N = @MON_N and ORDINVLED.INV_F = @INV_N" + Environment.NewLine ;
            }
            if (Globals.MercatorOptions.IndexOf("BJ") > -1)
            {
                retVal = retVal + " Delete BUILLED from BUILLED inner join SIG on SIG.MON_F_N = BUILLED.MON_F where SIG.MON_N = @MON_N and BUILLED.BUI_F = @BUI_N" + Environment.NewLine;
            }
            if (Globals.MercatorOptions.IndexOf("BZ") > -1)
            {
                retVal = retVal + " Delete SERLED from SERLED inner join SIG on SIG.MON_F_N = SERLED.MON_F where SIG.MON_N = @MON_N and SERLED.SERBATCH_F = @SERBATCH_N" + Environment.NewLine;
            }

            // Unconditional last statement; with no option codes set, the batch is this line
            // alone.
            retVal = retVal + " Delete SIG from SIG where MON_N = @MON_N" + Environment.NewLine;


            return retVal;
        }
        /// <summary>
        /// Empty override: no form changes for this kind.
        /// </summary>
        internal override void ApplyToForm(RennoRio.Forms.Sig.SigForm sigForm)
        {
        }

        /// <summary>
        /// Empty override: no per-control handling on leave.
        /// </summary>
        public override void AfterLeaveControl(RennoRio.Forms.Sig.SigForm sigForm, Control control)
        {
            
        }
        /// <summary>
        /// Saves and then signals only when every gate passes. The application kind must be neither
        /// MCD nor MFD, the SIGFACSAUVE parameter must be present and non-empty, Write must return
        /// true, and a tunnel instance must exist. If any gate fails, the method returns without
        /// sending anything.
        /// </summary>
        internal void RunPostWriteCommand(RennoRio.Forms.Sig.SigForm sigForm)
        {
            if (Globals.ApplicationKind != MercatorAppl.MCD)
            {
                if (Globals.ApplicationKind != MercatorAppl.MFD)
                {

                    // Presence is checked before the value is read, so a missing key is handled
                    // the same as an empty value.
                    if (Globals.Params.ContainsKey("SIGFACSAUVE") == true)
                    {
                        if (Globals.Params["SIGFACSAUVE"] != string.Empty)
                        {
                            // The form is written only after the kind and parameter checks pass. A
                            // false result stops here, so the command never follows a failed
                            // write.
                            if (this.Write(sigForm) == true)
                            {
                                // With no tunnel instance set, the write above has still happened;
                                // only the command is skipped.
                                if (Globals.TunnelInstance != null)
                                {
                                    Globals.TunnelInstance.DoCmd( "cmdSIGsaveAsFAC", true , true);
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Takes the entry list from the base, passing keepGenData through, then sets SIGMENTION to
        /// SIG.TXT and SIGMEMO to SIG.TXTLCP. Both are set after the base list is built, so the
        /// returned list carries these two values.
        /// </summary>
        internal override StringTable.EntryList LoadFields(bool keepGenData)
        {
            StringTable.EntryList retVal;
            retVal = base.LoadFields(keepGenData);
            retVal.SetValue("SIGMENTION", "SIG.TXT");
            retVal.SetValue("SIGMEMO", "SIG.TXTLCP");
            return retVal;
        }
        /// <summary>
        /// Extends the base upgrade script. An optional D_TXT line comes first, then the base
        /// output, then pooled statements in a fixed order. Some are gated on accounting
        /// availability, some on the application kind not being MTD, and some on a table or column
        /// already existing. Two pooled lines are appended unconditionally.
        /// </summary>
        internal override string BuildScript(bool forMerge)
        {
            StringBuilder retVal = new StringBuilder();

            if (Globals.MercatorComptaAvailable)
            {
                retVal.AppendLine("  add D_TXT text not null;");
            }
            retVal.AppendLine(base.BuildScript(forMerge));

            // Accounting-only pooled line, placed directly after the base output and before the
            // unconditional lines.
            if (Globals.MercatorComptaAvailable)
            {
                retVal.AppendLine(StringTable.StringPool.GetString(1956749));
            }
            retVal.AppendLine(StringTable.StringPool.GetString(1986242));
            // Both gates must hold: the kind is not MTD, and the pooled column is present in the
            // pooled table.
            if (Globals.ApplicationKind != MercatorAppl.MTD)
            {
                if (Api.ZfieldExists(StringTable.StringPool.GetString(625740), StringTable.StringPool.GetString(1986367)) == true)
                {
                    retVal.AppendLine(StringTable.StringPool.GetString(1986388));
                }
            }
            retVal.AppendLine(StringTable.StringPool.GetString(1986522));
            if (Globals.ApplicationKind != MercatorAppl.MTD)
            {
                retVal.AppendLine(StringTable.StringPool.GetString(1986686));
            }
            // Table and column probes query the database on each call, so the script reflects the
            // schema at the moment it is built.
            if (Api.ZtableExists(StringTable.StringPool.GetString(1986860)) == true)
            {
                retVal.AppendLine(StringTable.StringPool.GetString(1986877));
            }
            if (Api.ZfieldExists(StringTable.StringPool.GetString(684508), StringTable.StringPool.GetString(78922)) == true)
            {
                retVal.AppendLine(StringTable.StringPool.GetString(1987000));
            }
            if (Api.ZtableExists(StringTable.StringPool.GetString(1987136)) == true)
            {
                retVal.AppendLine(StringTable.StringPool.GetString(1987153));
            }
            return retVal.ToString();
        }
        /// <summary>
        /// DDL for a fresh SIG table, with the same columns, keys and indexes as SigDest's script.
        /// </summary>
        public override string CreateTableQuery
        {
            get
            {
                string retVal =
@"create table SIG (
MON_N       number(20)              not null,
VIN_F_N     number(20)              not null,
TIE_F_N     number(20)              not null,
TYP_F_N     number(20)              not null,
STA_F_N     number(20)              not null,
FIN_F_N     number(20)              not null,
ANA_F_N     number(20)              not null,
ANO_F_N     number(20)              not null,
DOS_F_N     number(20)              not null,
DEP       number(20)              not null,
CRE       number(20)              not null,
DOC_D       date                    not null,
DEL_D       date                    not null,
TXT         nvarchar(100) default '' not null,
ATT         nvarchar(100) default '' not null,
ATTPRS      nvarchar(100) default '' not null,
MAR         nvarchar( 15) default '' not null, 
REF         nvarchar(100) default '' not null,
NXTLAP_D    date                    not null,        
USR_F_N     number(20)              not null,
OUT_B       char(1)        default 'N' not null,
BLK_B       char(1)        default 'N' not null,
CRE_T       date                    not null,
LAS_T       date                    not null,
AFA_B       char(1)        default 'N' not null,
PLA_B       char(1)        default 'N' not null,
TVA_F_N     number(20)              not null,

DOC_O       number(20)              not null,
TXT_A       nvarchar(100)           not null,
TIECOD      nvarchar(100)           not null,
TIENAM      nvarchar(100)           not null,
TIEADR      nvarchar(100)           not null,
CLE_T       number(20)              not null,
CLE_B       char(1)                 not null,
APY_F_N     number(20)              not null,
COU_B       char(1)                 not null,
TXTLCP      nvarchar(100)           not null,
TIECOU      nvarchar(100)           not null,
NXTLAP_T    number(20)              not null,
NXTLAP_B    char(1)                 not null,
NXTLAP_TXT  nvarchar(250)           not null,     
COD_T       number(20)              not null,
USR_T       number(20)              not null,
EXP_T       number(20)              not null,
EXP_B       char(1)                 not null,
MSG_T       number(20)              not null,
SDF_D       date                    not null,
SDF_T       number(20)              not null,
SDF_B       char(1)                 not null,

[FOL_B] [char](1) default 'N' not null,
[FOL_D] date                 not null,
[FOL_T] [int] not null,

[CTP_B] [char](1) default 'N' not null,
[CTP_D] date                 not null,
[NXTLAP_LOO_B] [char](1) default 'N' not null,
[GFX_T] [int] not null,
[NXTLAP_LOO_D] date                 not null,
[NXTLAP_LOO_T] [int] not null,
LCK_F_N                 number(20)              not null,
CTN_B                   char(1)        not null,
CLO_B                   char(1)        not null,
D_TXT           nvarchar(100)       not null,
AVFAC_B                   char(1)        not null,

primary key (MON_N)
);

create constraint SIGFK foreign key(VIN_F_N) references VIN(N) on delete cascade ;
create constraint SIGFK1 foreign key(TIE_F_N) references TIE(N) on delete cascade ;
create constraint SIGFK2 foreign key(TYP_F_N) references TYP(N) on delete cascade ;
create constraint SIGFK3 foreign key(FIN_F_N) references FIN(N) on delete cascade ;
create constraint SIGFK5 foreign key(ANA_F_N) references ANA(N) on delete cascade ;
create constraint SIGFK6 foreign key(ANO_F_N) references ANA(N) on delete cascade ;
create constraint SIGFK7 foreign key(DOS_F_N) references DOS(N) on delete cascade ;
create constraint SIGFK8 foreign key(USR_F_N) references USR(N) on delete cascade ;
create constraint SIGFK9 foreign key(TVA_F_N) references TVA(N) on delete cascade ;
create constraint SIGFK10 foreign key(APY_F_N) references APY(N) on delete cascade ;

create index SIGVINID on SIG(VIN_F_N);
create index SIGTIEID on SIG(TIE_F_N);
create index SIGTYPID on SIG(TYP_F_N);
create index SIGFINID on SIG(FIN_F_N);
create index SIGANAID on SIG(ANA_F_N);
create index SIGDOSID on SIG(DOS_F_N);
create index SIGUSRID on SIG(USR_F_N);
create index SIGTVAID on SIG(TVA_F_N);

create index SIGENACRE on SIG(CRE, CRE_T);
create index SIGENACLE_T on SIG(CLE_T);
create index SIGENANXTLAP_T on SIG(NXTLAP_T);
create index SIGENACOD_T on SIG(COD_T);
create index SIGENABLK_B on SIG(BLK_B);
create index SIGENAEXPORT on SIG(EXP_B, SDF_T);
create index SIGENADEP on SIG(DEP);
create index SIGENAMSG_T on SIG(MSG_T);

";
                // The result is kept in retVal rather than returned at once, so the optional
                // script below can be appended after these replacements.
                retVal = retVal.Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
                    .Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));
                // Both the global flag and accounting availability are required; otherwise the
                // result holds only the SIG statements.
                if (Globals.IsVallavanFlag)
                {
                    if (Globals.MercatorComptaAvailable)
                    {
                        // The extra pooled script goes through the same two replacements, then a
                        // third swaps a pooled token for one of two pooled values. The choice
                        // depends on whether Globals.OptionsValue, not the options string used by
                        // RecordDeleteReqSql, contains a further pooled code. The script is joined
                        // after a CRLF.
                        retVal = retVal + "\r\n" + StringTable.StringPool.GetString(2000221)
                            .Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
                            .Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503))
                            .Replace(StringTable.StringPool.GetString(2002599), Globals.OptionsValue.Contains(StringTable.StringPool.GetString(986191)) ? StringTable.StringPool.GetString(81429) : StringTable.StringPool.GetString(4747));
                    }
                }
                return retVal;
            }
        }
    }
}
