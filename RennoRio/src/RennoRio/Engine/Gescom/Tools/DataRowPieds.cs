/*
 * Wraps one ADO.NET DataRow in typed properties, so callers read and write its columns by property
 * name instead of by column string and cast. Each getter looks up the cell by the column name held
 * in the matching DBN_ member and converts it with System.Convert to the property type. Each
 * setter writes the value straight back into that cell. Apart from the row, the wrapper keeps no
 * cached values, so two wrappers over the same row see each other's writes at once. Only ID_CLI,
 * ID_CLI_LIV and ID_FOU tolerate a table that lacks their column; every other property needs its
 * column to exist.
 */
using System;
using System.Data;

namespace RennoRio.Engine.Gescom.Tools
{
    public partial class DataRowPieds : _BaseClasses.MercatorDataRow
    {
        /// <summary>
        /// Passes dr to the base constructor. No column value is copied here: each property reads
        /// _dr on every access, so it always returns the cell as it is at the moment of the call.
        /// </summary>
        public DataRowPieds(DataRow dr) : base(dr) { }

        /// <summary>
        /// String getters call ToString on the cell. A DBNull cell therefore reads back as an empty
        /// string rather than null, and a number or date cell comes back in its default string
        /// form. A column name missing from the table throws ArgumentException from the DataRow
        /// indexer.
        /// </summary>
        public string ID { get { return _dr[DBN_ID].ToString(); } set { _dr[DBN_ID] = value; } }
        public string JOURNAL { get { return _dr[DBN_JOURNAL].ToString(); } set { _dr[DBN_JOURNAL] = value; } }
        /// <summary>
        /// Convert.ToInt64 accepts any numeric or numeric-string cell and rounds halves to even: a
        /// decimal 12.5 gives 12, while 13.5 gives 14. A DBNull cell throws InvalidCastException
        /// here, as it does in every other Convert-based getter in this class.
        /// </summary>
        public Int64 PIECE { get { return Convert.ToInt64(_dr[DBN_PIECE]); } set { _dr[DBN_PIECE] = value; } }
        /// <summary>
        /// These three columns are checked with Columns.Contains first. When the table has no such
        /// column, the getter returns null and the setter drops the value without error, so the
        /// same wrapper serves tables loaded with or without them. When the column exists but holds
        /// DBNull, the getter returns an empty string, so callers must test for both null and
        /// empty.
        /// </summary>
        public string ID_CLI { get { return _dr.Table.Columns.Contains(DBN_ID_CLI) ? _dr[DBN_ID_CLI].ToString() : null; } set { if (_dr.Table.Columns.Contains(DBN_ID_CLI)) _dr[DBN_ID_CLI] = value; } }
        public string ID_CLI_LIV { get { return _dr.Table.Columns.Contains(DBN_ID_CLI_LIV) ? _dr[DBN_ID_CLI_LIV].ToString() : null; } set { if (_dr.Table.Columns.Contains(DBN_ID_CLI_LIV)) _dr[DBN_ID_CLI_LIV] = value; } }
        public string ID_FOU { get { return _dr.Table.Columns.Contains(DBN_ID_FOU) ? _dr[DBN_ID_FOU].ToString() : null; } set { if (_dr.Table.Columns.Contains(DBN_ID_FOU)) _dr[DBN_ID_FOU] = value; } }

        /// <summary>
        /// Convert.ToInt32 rounds fractional values to even: 2.5 gives 2 and 3.5 gives 4. A value
        /// outside the Int32 range throws OverflowException.
        /// </summary>
        public int TYPE { get { return Convert.ToInt32(_dr[DBN_TYPE]); } set { _dr[DBN_TYPE] = value; } }
        /// <summary>
        /// A DateTime cell passes through unchanged. A string cell is parsed with the current
        /// culture, so the same text can give different dates on machines with different culture
        /// settings. HEURE below stays raw text and is not combined with DATE here.
        /// </summary>
        public DateTime DATE { get { return Convert.ToDateTime(_dr[DBN_DATE]); } set { _dr[DBN_DATE] = value; } }
        public string HEURE { get { return _dr[DBN_HEURE].ToString(); } set { _dr[DBN_HEURE] = value; } }
        public DateTime ECHEANCE { get { return Convert.ToDateTime(_dr[DBN_ECHEANCE]); } set { _dr[DBN_ECHEANCE] = value; } }

        public int REGIME { get { return Convert.ToInt32(_dr[DBN_REGIME]); } set { _dr[DBN_REGIME] = value; } }

        /// <summary>
        /// The _PC, _FB and _DV columns are separate stored values, and nothing in this class
        /// derives one from another. A caller that changes one must keep the others consistent
        /// itself.
        /// </summary>
        public double RED_GEN_PC { get { return Convert.ToDouble(_dr[DBN_RED_GEN_PC]); } set { _dr[DBN_RED_GEN_PC] = value; } }
        public double RED_GEN_FB { get { return Convert.ToDouble(_dr[DBN_RED_GEN_FB]); } set { _dr[DBN_RED_GEN_FB] = value; } }
        public double RED_GEN_DV { get { return Convert.ToDouble(_dr[DBN_RED_GEN_DV]); } set { _dr[DBN_RED_GEN_DV] = value; } }

        public double ESCPTE_PC { get { return Convert.ToDouble(_dr[DBN_ESCPTE_PC]); } set { _dr[DBN_ESCPTE_PC] = value; } }
        public double ESCPTE_FB { get { return Convert.ToDouble(_dr[DBN_ESCPTE_FB]); } set { _dr[DBN_ESCPTE_FB] = value; } }
        public double ESCPTE_DV { get { return Convert.ToDouble(_dr[DBN_ESCPTE_DV]); } set { _dr[DBN_ESCPTE_DV] = value; } }

        /// <summary>
        /// Convert.ToBoolean maps a numeric cell to false for 0 and true for any other value. A
        /// string cell is accepted only as "True" or "False", in any case; text such as "1" throws
        /// FormatException.
        /// </summary>
        public bool ESC_DEDUIT { get { return Convert.ToBoolean(_dr[DBN_ESC_DEDUIT]); } set { _dr[DBN_ESC_DEDUIT] = value; } }

        public string ID_DEV { get { return _dr[DBN_ID_DEV].ToString(); } set { _dr[DBN_ID_DEV] = value; } }
        public double CONVERSION { get { return Convert.ToDouble(_dr[DBN_CONVERSION]); } set { _dr[DBN_CONVERSION] = value; } }

        public int TARIF { get { return Convert.ToInt32(_dr[DBN_TARIF]); } set { _dr[DBN_TARIF] = value; } }

        /// <summary>
        /// Totals are read and written exactly as stored. TOT_TTC_FB is not recomputed from
        /// TOT_BAS_FB and TOT_TVA_FB, so writing one total leaves the others unchanged.
        /// </summary>
        public double TOT_BAS_FB { get { return Convert.ToDouble(_dr[DBN_TOT_BAS_FB]); } set { _dr[DBN_TOT_BAS_FB] = value; } }
        public double TOT_TVA_FB { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_FB]); } set { _dr[DBN_TOT_TVA_FB] = value; } }
        public double TOT_TTC_FB { get { return Convert.ToDouble(_dr[DBN_TOT_TTC_FB]); } set { _dr[DBN_TOT_TTC_FB] = value; } }

        public double TOT_BAS_DV { get { return Convert.ToDouble(_dr[DBN_TOT_BAS_DV]); } set { _dr[DBN_TOT_BAS_DV] = value; } }
        public double TOT_TVA_DV { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_DV]); } set { _dr[DBN_TOT_TVA_DV] = value; } }
        public double TOT_TTC_DV { get { return Convert.ToDouble(_dr[DBN_TOT_TTC_DV]); } set { _dr[DBN_TOT_TTC_DV] = value; } }

        public double NET_FB { get { return Convert.ToDouble(_dr[DBN_NET_FB]); } set { _dr[DBN_NET_FB] = value; } }
        public double NET_DV { get { return Convert.ToDouble(_dr[DBN_NET_DV]); } set { _dr[DBN_NET_DV] = value; } }

        public double ACOMPTE_FB { get { return Convert.ToDouble(_dr[DBN_ACOMPTE_FB]); } set { _dr[DBN_ACOMPTE_FB] = value; } }
        public double ACOMPTE_DV { get { return Convert.ToDouble(_dr[DBN_ACOMPTE_DV]); } set { _dr[DBN_ACOMPTE_DV] = value; } }



        /// <summary>
        /// Nine numbered slots, each its own column and read independently. Nothing here ties
        /// TYP_PAIEMn to TOT_PAIEMn or sums the slots, so code that walks them must name each
        /// property in turn.
        /// </summary>
        public int TYP_PAIEM1 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM1]); } set { _dr[DBN_TYP_PAIEM1] = value; } }
        public int TYP_PAIEM2 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM2]); } set { _dr[DBN_TYP_PAIEM2] = value; } }
        public int TYP_PAIEM3 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM3]); } set { _dr[DBN_TYP_PAIEM3] = value; } }
        public int TYP_PAIEM4 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM4]); } set { _dr[DBN_TYP_PAIEM4] = value; } }
        public int TYP_PAIEM5 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM5]); } set { _dr[DBN_TYP_PAIEM5] = value; } }
        public int TYP_PAIEM6 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM6]); } set { _dr[DBN_TYP_PAIEM6] = value; } }
        public int TYP_PAIEM7 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM7]); } set { _dr[DBN_TYP_PAIEM7] = value; } }
        public int TYP_PAIEM8 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM8]); } set { _dr[DBN_TYP_PAIEM8] = value; } }
        public int TYP_PAIEM9 { get { return Convert.ToInt32(_dr[DBN_TYP_PAIEM9]); } set { _dr[DBN_TYP_PAIEM9] = value; } }


        /// <summary>
        /// Like the other amounts, these return the raw double with no rounding applied here. Sums
        /// of them can therefore carry floating-point error: 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        public double TOT_PAIEM1 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM1]); } set { _dr[DBN_TOT_PAIEM1] = value; } }
        public double TOT_PAIEM2 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM2]); } set { _dr[DBN_TOT_PAIEM2] = value; } }
        public double TOT_PAIEM3 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM3]); } set { _dr[DBN_TOT_PAIEM3] = value; } }
        public double TOT_PAIEM4 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM4]); } set { _dr[DBN_TOT_PAIEM4] = value; } }
        public double TOT_PAIEM5 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM5]); } set { _dr[DBN_TOT_PAIEM5] = value; } }
        public double TOT_PAIEM6 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM6]); } set { _dr[DBN_TOT_PAIEM6] = value; } }
        public double TOT_PAIEM7 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM7]); } set { _dr[DBN_TOT_PAIEM7] = value; } }
        public double TOT_PAIEM8 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM8]); } set { _dr[DBN_TOT_PAIEM8] = value; } }
        public double TOT_PAIEM9 { get { return Convert.ToDouble(_dr[DBN_TOT_PAIEM9]); } set { _dr[DBN_TOT_PAIEM9] = value; } }


        public double RENDU { get { return Convert.ToDouble(_dr[DBN_RENDU]); } set { _dr[DBN_RENDU] = value; } }
        public string REFERENCE { get { return _dr[DBN_REFERENCE].ToString(); } set { _dr[DBN_REFERENCE] = value; } }

        public string DO_REF { get { return _dr[DBN_DO_REF].ToString(); } set { _dr[DBN_DO_REF] = value; } }
        public string DO_COORD04 { get { return _dr[DBN_DO_COORD04].ToString(); } set { _dr[DBN_DO_COORD04] = value; } }


        public bool SERIE { get { return Convert.ToBoolean(_dr[DBN_SERIE]); } set { _dr[DBN_SERIE] = value; } }
        /// <summary>
        /// N_DEC and N_DEC_PU are stored counts only; no amount in this class is rounded with them.
        /// </summary>
        public int N_DEC { get { return Convert.ToInt32(_dr[DBN_N_DEC]); } set { _dr[DBN_N_DEC] = value; } }
        public int N_DEC_PU { get { return Convert.ToInt32(_dr[DBN_N_DEC_PU]); } set { _dr[DBN_N_DEC_PU] = value; } }
        public int N_LIGNES { get { return Convert.ToInt32(_dr[DBN_N_LIGNES]); } set { _dr[DBN_N_LIGNES] = value; } }
        public int N_LIGNES2 { get { return Convert.ToInt32(_dr[DBN_N_LIGNES2]); } set { _dr[DBN_N_LIGNES2] = value; } }

        public bool CENTRALISE { get { return Convert.ToBoolean(_dr[DBN_CENTRALISE]); } set { _dr[DBN_CENTRALISE] = value; } }
        /// <summary>
        /// Linked-piece references are plain strings and are not resolved into rows here. A DBNull
        /// cell reads back as an empty string.
        /// </summary>
        public string PIECE_LIEE { get { return _dr[DBN_PIECE_LIEE].ToString(); } set { _dr[DBN_PIECE_LIEE] = value; } }
        public string PIECE_LIE2 { get { return _dr[DBN_PIECE_LIE2].ToString(); } set { _dr[DBN_PIECE_LIE2] = value; } }

        public int NIVEAU_BO { get { return Convert.ToInt32(_dr[DBN_NIVEAU_BO]); } set { _dr[DBN_NIVEAU_BO] = value; } }
        public int MAESTRIA { get { return Convert.ToInt32(_dr[DBN_MAESTRIA]); } set { _dr[DBN_MAESTRIA] = value; } }
        public int CUBIC { get { return Convert.ToInt32(_dr[DBN_CUBIC]); } set { _dr[DBN_CUBIC] = value; } }


        public String ID_USER { get { return _dr[DBN_ID_USER].ToString(); } set { _dr[DBN_ID_USER] = value; } }
        public string ID_REP { get { return _dr[DBN_ID_REP].ToString(); } set { _dr[DBN_ID_REP] = value; } }




        public int CONDIT { get { return Convert.ToInt32(_dr[DBN_CONDIT]); } set { _dr[DBN_CONDIT] = value; } }
        /// <summary>
        /// The rate, base and amount columns for each of the nine slots share only the slot number.
        /// TOT_TVA_n is not derived from BASE_TVA_n and TAUX_TVA_n here, so all three must be
        /// written together to stay in step.
        /// </summary>
        public double TAUX_TVA_1 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_1]); } set { _dr[DBN_TAUX_TVA_1] = value; } }
        public double TAUX_TVA_2 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_2]); } set { _dr[DBN_TAUX_TVA_2] = value; } }
        public double TAUX_TVA_3 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_3]); } set { _dr[DBN_TAUX_TVA_3] = value; } }
        public double TAUX_TVA_4 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_4]); } set { _dr[DBN_TAUX_TVA_4] = value; } }
        public double TAUX_TVA_5 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_5]); } set { _dr[DBN_TAUX_TVA_5] = value; } }
        public double TAUX_TVA_6 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_6]); } set { _dr[DBN_TAUX_TVA_6] = value; } }
        public double TAUX_TVA_7 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_7]); } set { _dr[DBN_TAUX_TVA_7] = value; } }
        public double TAUX_TVA_8 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_8]); } set { _dr[DBN_TAUX_TVA_8] = value; } }
        public double TAUX_TVA_9 { get { return Convert.ToDouble(_dr[DBN_TAUX_TVA_9]); } set { _dr[DBN_TAUX_TVA_9] = value; } }
        public double BASE_TVA_1 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_1]); } set { _dr[DBN_BASE_TVA_1] = value; } }
        public double BASE_TVA_2 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_2]); } set { _dr[DBN_BASE_TVA_2] = value; } }
        public double BASE_TVA_3 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_3]); } set { _dr[DBN_BASE_TVA_3] = value; } }
        public double BASE_TVA_4 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_4]); } set { _dr[DBN_BASE_TVA_4] = value; } }
        public double BASE_TVA_5 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_5]); } set { _dr[DBN_BASE_TVA_5] = value; } }
        public double BASE_TVA_6 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_6]); } set { _dr[DBN_BASE_TVA_6] = value; } }
        public double BASE_TVA_7 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_7]); } set { _dr[DBN_BASE_TVA_7] = value; } }
        public double BASE_TVA_8 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_8]); } set { _dr[DBN_BASE_TVA_8] = value; } }
        public double BASE_TVA_9 { get { return Convert.ToDouble(_dr[DBN_BASE_TVA_9]); } set { _dr[DBN_BASE_TVA_9] = value; } }
        public double TOT_TVA_1 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_1]); } set { _dr[DBN_TOT_TVA_1] = value; } }
        public double TOT_TVA_2 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_2]); } set { _dr[DBN_TOT_TVA_2] = value; } }
        public double TOT_TVA_3 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_3]); } set { _dr[DBN_TOT_TVA_3] = value; } }
        public double TOT_TVA_4 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_4]); } set { _dr[DBN_TOT_TVA_4] = value; } }
        public double TOT_TVA_5 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_5]); } set { _dr[DBN_TOT_TVA_5] = value; } }
        public double TOT_TVA_6 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_6]); } set { _dr[DBN_TOT_TVA_6] = value; } }
        public double TOT_TVA_7 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_7]); } set { _dr[DBN_TOT_TVA_7] = value; } }
        public double TOT_TVA_8 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_8]); } set { _dr[DBN_TOT_TVA_8] = value; } }
        public double TOT_TVA_9 { get { return Convert.ToDouble(_dr[DBN_TOT_TVA_9]); } set { _dr[DBN_TOT_TVA_9] = value; } }



        public int N_LIEES { get { return Convert.ToInt32(_dr[DBN_N_LIEES]); } set { _dr[DBN_N_LIEES] = value; } }
        public double TOT_Q { get { return Convert.ToDouble(_dr[DBN_TOT_Q]); } set { _dr[DBN_TOT_Q] = value; } }


        /// <summary>
        /// The written value must be convertible to the column's data type; otherwise the DataRow
        /// indexer throws when the setter assigns it.
        /// </summary>
        public bool IMPRIME { get { return Convert.ToBoolean(_dr[DBN_IMPRIME]); } set { _dr[DBN_IMPRIME] = value; } }



        /// <summary>
        /// Subscription dates are held as strings and never parsed here, unlike DATE and ECHEANCE,
        /// so their format is whatever the row holds.
        /// </summary>
        public string ABO_DEBUT { get { return _dr[DBN_ABO_DEBUT].ToString(); } set { _dr[DBN_ABO_DEBUT] = value; } }
        public string ABO_FIN { get { return _dr[DBN_ABO_FIN].ToString(); } set { _dr[DBN_ABO_FIN] = value; } }
        public string ABO_DERN { get { return _dr[DBN_ABO_DERN].ToString(); } set { _dr[DBN_ABO_DERN] = value; } }
        /// <summary>
        /// ABO_PERIOD and ABO_TYPE follow the same Int32 conversion rules as TYPE, including
        /// round-half-to-even and an InvalidCastException on a DBNull cell.
        /// </summary>
        public Int32 ABO_PERIOD { get { return Convert.ToInt32(_dr[DBN_ABO_PERIOD]); } set { _dr[DBN_ABO_PERIOD] = value; } }
        public Int32 ABO_TYPE { get { return Convert.ToInt32(_dr[DBN_ABO_TYPE]); } set { _dr[DBN_ABO_TYPE] = value; } }
        public string ABO_PDEBUT { get { return _dr[DBN_ABO_PDEBUT].ToString(); } set { _dr[DBN_ABO_PDEBUT] = value; } }
        public string ABO_PFIN { get { return _dr[DBN_ABO_PFIN].ToString(); } set { _dr[DBN_ABO_PFIN] = value; } }



    }
}
