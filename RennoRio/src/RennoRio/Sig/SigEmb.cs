/*
 * Defines the EMB kind of SIG record for SigBase. It supplies captions, an icon, a shortcut key, a
 * record-delete batch and the create-table script, and leaves the upgrade script to the base
 * class. Its delete statements come from the string pool rather than inline text, and like SigFou
 * it has no SIGLED step. Captions and scripts are rebuilt on each read.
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
    public class SigEmb : SigBase
    {
        /// <summary>
        /// Backing store for ShortCutKey, starting at the enum's default value until a caller sets
        /// it.
        /// </summary>
        private eShortcut _shortcutKey;

        /// <summary>
        /// Tags the base with the EMB kind; the connection and dt_ctl pass through unchanged.
        /// </summary>
        public SigEmb(MercatorSqlConnection oConn, DataTable dt_ctl)
            : base(_SigEnum.EMB, oConn, dt_ctl)
        {
        }

        public override Dictionary<ApiLangues, string> Caption
        {
            get
            {
                // A fresh dictionary is built on each read, holding four entries keyed F, N, E and
                // D.
                Dictionary<ApiLangues, string> retVal = new Dictionary<ApiLangues, string>();
                retVal.Add(ApiLangues.F, "SIG dépenses");
                retVal.Add(ApiLangues.N, "SIG beweging");
                retVal.Add(ApiLangues.E, "SIG Expenditure");
                retVal.Add(ApiLangues.D, "SIG Ausgabe");
                // A customizer implementing ISigCaptionsChanger gets the dictionary by ref and may
                // edit or replace it before it is returned; any other customizer is ignored.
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
            get { return StringTable.Resources2.emb16; }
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

        /// <summary>
        /// Concatenates pooled statements: up to three gated by option codes AE, BJ and BZ, in that
        /// order, then one unconditional final statement. With none of those codes present, the
        /// result is that final statement alone.
        /// </summary>
        public override string RecordDeleteReqSql()
        {
            string retVal = "";
            // Substring test on the options string, evaluated anew on each call.
            if (Globals.MercatorOptions.IndexOf("AE") > -1)
            {
                retVal = retVal + StringTable.StringPool.GetString(1961821);
            }
            if (Globals.MercatorOptions.IndexOf("BJ") > -1)
            {
                retVal = retVal + StringTable.StringPool.GetString(1961957);
            }
            if (Globals.MercatorOptions.IndexOf("BZ") > -1)
            {
                retVal = retVal + StringTable.StringPool.GetString(1962093);
            }

            // Appended last whatever options are set.
            retVal = retVal + StringTable.StringPool.GetString(1962223);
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
        /// DDL for a fresh SIG table in this kind's layout. It has BAT_F_N, PAI_F_N and APA_F_N
        /// where SigDest has ANA_F_N, ANO_F_N and DOS_F_N. Four columns (VTVA_F_N, LCT_F_N, LDC_F_N
        /// and LRC_F_N) each cascade from TVA(N). SPED_F_N and PRIN_B are added, and there are no
        /// LCK_F_N, CTN_B, CLO_B, D_TXT or AVFAC_B columns.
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
BAT_F_N     number(20)              not null,
PAI_F_N     number(20)              not null,
APA_F_N     number(20)              not null,
DEP       number(20)              not null,
CRE       number(20)              not null,
DOC_D       date             not null,
DEL_D       date             not null,
TXT         nvarchar(100) default '' not null,
ATT         nvarchar(100) default '' not null,
MAR         nvarchar(15)  default '' not null, 
REF         nvarchar(100) default '' not null,
NXTLAP_D    date                    not null,        
USR_F_N     number(20)              not null,
OUT_B       char(1)      default 'N' not null,
BLK_B       char(1)      default 'N' not null,
CRE_T       date                    not null,
LAS_T       date                    not null,
VTVA_F_N    number(20)              not null,
LCT_F_N     number(20)              not null,
LDC_F_N     number(20)              not null,
LRC_F_N     number(20)              not null,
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
SPED_F_N    number(20)              not null,
PRIN_B      char(1)                 not null,

[FOL_B] [char](1) default 'N' not null,
[FOL_D] date                 not null,
[FOL_T] [int] not null,

[CTP_B] [char](1) default 'N' not null,
[CTP_D] date                 not null,
[NXTLAP_LOO_B] [char](1) default 'N' not null,
[GFX_T] [int] not null,
[NXTLAP_LOO_D] date                 not null,
[NXTLAP_LOO_T] [int] not null,

primary key (MON_N)
);

create constraint SIGFK foreign key(VIN_F_N) references VIN(N) on delete cascade ;
create constraint SIGFK1 foreign key(TIE_F_N) references TIE(N) on delete cascade ;
create constraint SIGFK2 foreign key(TYP_F_N) references TYP(N) on delete cascade ;
create constraint SIGFK3 foreign key(FIN_F_N) references FIN(N) on delete cascade ;
create constraint SIGFK7 foreign key(BAT_F_N) references BAT(N) on delete cascade ;
create constraint SIGFK13 foreign key(VTVA_F_N) references TVA(N) on delete cascade ;
create constraint SIGFK14 foreign key(LCT_F_N) references TVA(N) on delete cascade ;
create constraint SIGFK15 foreign key(LDC_F_N) references TVA(N) on delete cascade ;
create constraint SIGFK16 foreign key(LRC_F_N) references TVA(N) on delete cascade ;
create constraint SIGFK10 foreign key(APY_F_N) references APY(N) on delete cascade ;
create index SIGVINID on SIG(VIN_F_N);
create index SIGTIEID on SIG(TIE_F_N);
create index SIGTYPID on SIG(TYP_F_N);
create index SIGFINID on SIG(FIN_F_N);
create index SIGBATID on SIG(BAT_F_N);
create index SIGVTVAID on SIG(VTVA_F_N);

create index SIGENACRE on SIG(CRE, CRE_T);
create index SIGENACLE_T on SIG(CLE_T);
create index SIGENANXTLAP_T on SIG(NXTLAP_T);
create index SIGENACOD_T on SIG(COD_T);
create index SIGENABLK_B on SIG(BLK_B);
create index SIGENAEXPORT on SIG(EXP_B, SDF_T);
create index SIGENADEP on SIG(DEP);
create index SIGENAMSG_T on SIG(MSG_T);

";
                // Same two-step pooled replacement as the other kinds. The second pattern contains
                // the first call's replacement text, so the two calls must stay in this order.
                return retVal.Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
                    .Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));
            }
        }
    }
}
