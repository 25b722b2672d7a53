/*
 * Defines the DEST kind of SIG record for SigBase. It supplies captions, a 16-pixel icon, a
 * shortcut key, the SQL batch that deletes one record with its linked ledger rows, an upgrade
 * script built around the base script, and the full create-table script for SIG. Several members
 * read settings from Globals, such as option codes, application kind and accounting availability.
 * They also probe the live schema through Api.ZtableExists and Api.ZfieldExists, so their output
 * depends on the connected database at the moment of the call. Captions and scripts are rebuilt on
 * every read rather than cached.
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
    public class SigDest : SigBase
    {
        /// <summary>
        /// Backing store for ShortCutKey; it starts at the enum's default value, while SigFou
        /// starts at CtrlF.
        /// </summary>
        private eShortcut _shortcutKey;

        /// <summary>
        /// Tags the base with the DEST kind; the connection and dt_ctl are passed to SigBase
        /// unchanged.
        /// </summary>
        public SigDest(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.DEST, oConn, dt_ctl)
        {
        }

        public override Dictionary<ApiLangues, string> Caption
        {
            get
            {
                // A new dictionary is built on each read, so a customizer that edits it cannot
                // affect later reads.
                Dictionary<ApiLangues, string> retVal = new Dictionary<ApiLangues, string>();
                retVal.Add(ApiLangues.F, "SIG dépenses");
                retVal.Add(ApiLangues.N, "SIG beweging");
                retVal.Add(ApiLangues.E, "SIG Expenditure");
                retVal.Add(ApiLangues.D, "SIG Ausgabe");
                // A customizer is consulted only when it implements ISigCaptionsChanger. It gets
                // the dictionary by ref, so it may edit the entries or swap in another instance,
                // and whichever instance it leaves is returned.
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
            get { return StringTable.Resources2.dest16; }
        }
        public override string SearchDefaultWhereClause
        {
            get
            {
                // This kind supplies no default search condition.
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
            // The table check runs against the live database on every call, so the SIGLED delete
            // is emitted only where that table exists.
            if (Api.ZtableExists("SIGLED") == true)
            {
                // Each ledger delete joins back through SIG.MON_F_N filtered on SIG.MON_N. These
                // deletes must therefore run before the SIG row itself is removed; otherwise the
                // join matches nothing and the ledger rows remain.
                retVal = retVal + " Delete SIGLED t2 from SIGLED t2 inner join SIG t1 on t1.MON_F_N = t2.MON_N where t1.MON_N = @MON_N " + Environment.NewLine;
            }
            // Option codes are found by substring search in the options string. Example: with AE
            // and BZ present and BJ absent, the batch holds three statements, ORDINVLED, then
            // SERLED, then SIG.
            if (Globals.MercatorOptions.IndexOf("AE") > -1)
            {
                retVal = retVal + " Delete ORDINVLED from ORDINVLED inner join SIG on SIG.MON_F_N = ORDINVLED.MON_F where SIG.MON_N = @MON_N and ORDINVLED.INV_F = @INV_N" + Environment.NewLine;
            }
            if (Globals.MercatorOptions.IndexOf("BJ") > -1)
            {
                retVal = retVal + " Delete BUILLED from BUILLED inner join SIG on SIG.MON_F_N = BUILLED.MON_F where SIG.MON_N = @MON_N and BUILLED.BUI_F = @BUI_N" + Environment.NewLine;
            }
            if (Globals.MercatorOptions.IndexOf("BZ") > -1)
            {
                retVal = retVal + " Delete SERLED from SERLED inner join SIG on SIG.MON_F_N = SERLED.MON_F where SIG.MON_N = @MON_N and SERLED.SERBATCH_F = @SERBATCH_N" + Environment.NewLine;
            }

            // This statement is always appended last, so an empty options string still yields a
            // one-line batch that deletes the SIG row.
            retVal = retVal + " Delete SIG from SIG where MON_N = @MON_N" + Environment.NewLine;
            return retVal;
        }
        /// <summary>
        /// Wraps the base upgrade script. An optional add-column line comes first, then the base
        /// output, then index statements gated on application kind and on columns that already
        /// exist; forMerge is passed to the base unchanged.
        /// </summary>
        internal override string BuildScript(bool forMerge)
        {
            StringBuilder retVal = new StringBuilder();

            if (Globals.MercatorComptaAvailable)
            {
                // When accounting is available, the D_TXT addition precedes every line of the base
                // script.
                retVal.AppendLine("  add D_TXT text not null;");
            }
            retVal.AppendLine(base.BuildScript(forMerge));

            // The LBU_F_N index is never emitted for MTD. For other kinds it is emitted only when
            // SIG already has that column, because indexing a missing column would fail.
            if (Globals.ApplicationKind != MercatorAppl.MTD)
            {
                if (Api.ZfieldExists("LBU_F_N", "SIG") == true)
                {
                    retVal.AppendLine("  create index SIGLBUID on SIG(LBU_F_N);");
                }
            }
            // The IMM_F_N index applies only to MFACT and MFD, again only when the column exists.
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                if (Api.ZfieldExists("IMM_F_N", "SIG") == true)
                {
                    retVal.AppendLine("  create index SIGIMMID on SIG(IMM_F_N);");
                }
            }
            // Accounting-only tail: the CBS_F_N index is added when that column exists, followed
            // by one fixed pooled line that is appended whatever the column check finds.
            if (Globals.MercatorComptaAvailable)
            {
                if (Api.ZfieldExists("CBS_F_N", "SIG") == true)
                {
                    retVal.AppendLine("  create index SIGCBSID on SIG(CBS_F_N);");
                }
                retVal.AppendLine(StringTable.StringPool.GetString(1956749));
            }
            return retVal.ToString();
        }

        /// <summary>
        /// Empty override: this kind applies nothing to the form.
        /// </summary>
        internal override void ApplyToForm(RennoRio.Forms.Sig.SigForm sigForm)
        {
        }

        /// <summary>
        /// Empty override: leaving a control triggers no extra handling for this kind.
        /// </summary>
        public override void AfterLeaveControl(RennoRio.Forms.Sig.SigForm sigForm, Control control)
        {
            
        }
        /// <summary>
        /// Full DDL for a fresh SIG table. It declares the column list, a primary key on MON_N,
        /// foreign keys that cascade deletes from the referenced tables (ANA_F_N and ANO_F_N both
        /// point to ANA), and single- and multi-column indexes.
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
DOC_D       date             not null,
DEL_D       date             not null,
TXT         nvarchar(100) default '' not null,
ATT         nvarchar(100) default '' not null,
ATTPRS      nvarchar(100) default '' not null,
MAR         nvarchar( 15) default '' not null, 
REF         nvarchar(100) default '' not null,
NXTLAP_D    date             not null,        
USR_F_N     number(20)              not null,
OUT_B       char(1)      default 'N' not null,
BLK_B       char(1)      default 'N' not null,
CRE_T       date             not null,
LAS_T       date             not null,
AFA_B       char(1)      default 'N' not null,
PLA_B       char(1)      default 'N' not null,
TVA_F_N     number(20)              not null,

DOC_O       number(20)              not null,
TXT_A       nvarchar(100)       not null,
TIECOD      nvarchar(100)       not null,
TIENAM      nvarchar(100)       not null,
TIEADR      nvarchar(100)       not null,
CLE_T       number(20)          not null,
CLE_B       char(1)        not null,
APY_F_N     number(20)              not null,
COU_B       char(1)        not null,
TXTLCP      nvarchar(100)       not null,
TIECOU      nvarchar(100)       not null,
NXTLAP_T    number(20)              not null,
NXTLAP_B    char(1)                 not null,
NXTLAP_TXT  nvarchar(250)       not null,     
COD_T       number(20)          not null,
USR_T       number(20)          not null,
EXP_T       number(20)          not null,
EXP_B       char(1)                 not null,
MSG_T       number(20)          not null,
SDF_D       date                not null,
SDF_T       number(20)          not null,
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

                // The first Replace swaps every occurrence of one pooled string for another. The
                // second then collapses a pooled prefix followed by six repeats of that
                // replacement into the prefix alone. It must run second, since its pattern is made
                // of the first call's output.
                return retVal.Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
                    .Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));

            }
        }
    }
}
