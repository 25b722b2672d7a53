/*
 * Gives typed, named access to the columns of one DataRow, which is handed to the constructor and
 * kept by the Record base. Every property passes straight through to the row. The getter looks the
 * column up by name and casts the boxed value to the property's type. The setter writes the value
 * back into the same row. Nothing is cached or validated here, so reads show the row's current
 * content and writes change the row, and through it the DataTable, at once. The table must contain
 * every named column with a matching storage type, because each cast is checked only when its
 * property is used.
 */
using System;
using System.Data;

namespace PelnoVik
{
    /// <summary>
    /// Adds no state of its own, since all data lives in the row. Two CLI objects built on the same
    /// DataRow therefore see each other's writes.
    /// </summary>
    public class CLI : Record
    {
        /// <summary>
        /// Passes the row to Record unchanged. The constructor neither checks the row's columns nor
        /// reads any value, so a missing column fails only when its property is first used.
        /// </summary>
        public
        CLI(DataRow dataRow)
            : base(dataRow)
        {
        }
        /// <summary>
        /// String properties cast with (string). A column holding DBNull makes the getter throw
        /// InvalidCastException rather than return null or an empty string, and the same holds for
        /// every string property below.
        /// </summary>
        public String C_NOM
        {
            // The string indexer looks the column up by name on each call. An unknown name throws
            // ArgumentException, here and in every other accessor.
            get { return (string)this.DataRow["C_NOM"]; }
            // Writing through the indexer marks an unchanged row as Modified, so the row is picked
            // up as a change by DataTable.GetChanges or a DataAdapter update.
            set { this.DataRow["C_NOM"] = value; }
        }
        public String C_CLE1
        {
            get { return (string)this.DataRow["C_CLE1"]; }
            set { this.DataRow["C_CLE1"] = value; }
        }
        public String C_CLE2
        {
            get { return (string)this.DataRow["C_CLE2"]; }
            set { this.DataRow["C_CLE2"] = value; }
        }
        public String C_CLE3
        {
            get { return (string)this.DataRow["C_CLE3"]; }
            set { this.DataRow["C_CLE3"] = value; }
        }
        public String C_ID
        {
            get { return (string)this.DataRow["C_ID"]; }
            set { this.DataRow["C_ID"] = value; }
        }
        /// <summary>
        /// An Int16 cast is an unboxing, and it succeeds only if the stored object is exactly a
        /// short. A column typed Int32 holding 3 throws InvalidCastException even though 3 fits in
        /// a short. C_TARIF, C_CONDIT and C_COPIES follow the same rule.
        /// </summary>
        public Int16 C_TYP_FORM
        {
            get { return (Int16)this.DataRow["C_TYP_FORM"]; }
            set { this.DataRow["C_TYP_FORM"] = value; }
        }
        public String C_QUALITE
        {
            get { return (string)this.DataRow["C_QUALITE"]; }
            set { this.DataRow["C_QUALITE"] = value; }
        }
        public String C_CONTACT
        {
            get { return (string)this.DataRow["C_CONTACT"]; }
            set { this.DataRow["C_CONTACT"] = value; }
        }
        public String C_ADRESSE
        {
            get { return (string)this.DataRow["C_ADRESSE"]; }
            set { this.DataRow["C_ADRESSE"] = value; }
        }
        public String C_ADRESSE2
        {
            get { return (string)this.DataRow["C_ADRESSE2"]; }
            set { this.DataRow["C_ADRESSE2"] = value; }
        }
        public String C_CODEP
        {
            get { return (string)this.DataRow["C_CODEP"]; }
            set { this.DataRow["C_CODEP"] = value; }
        }
        public String C_VILLE
        {
            get { return (string)this.DataRow["C_VILLE"]; }
            set { this.DataRow["C_VILLE"] = value; }
        }
        public String C_PAYS
        {
            get { return (string)this.DataRow["C_PAYS"]; }
            set { this.DataRow["C_PAYS"] = value; }
        }
        public String C_NUM_TEL
        {
            get { return (string)this.DataRow["C_NUM_TEL"]; }
            set { this.DataRow["C_NUM_TEL"] = value; }
        }
        public String C_NUM_FAX
        {
            get { return (string)this.DataRow["C_NUM_FAX"]; }
            set { this.DataRow["C_NUM_FAX"] = value; }
        }
        public String C_NUM_GSM
        {
            get { return (string)this.DataRow["C_NUM_GSM"]; }
            set { this.DataRow["C_NUM_GSM"] = value; }
        }
        public RegimesEnum C_REGIME
        {
            // Convert.ToInt32 accepts other numeric column types, unlike the direct casts
            // elsewhere. For example, a boxed short 2 or a decimal 2 both become int 2 before the
            // cast to RegimesEnum. No check is made that the number matches a defined member, so a
            // stored 7 comes back as (RegimesEnum)7. DBNull still throws InvalidCastException.
            get { return (RegimesEnum)Convert.ToInt32(this.DataRow["C_REGIME"]); }
            // Stores the enum value itself rather than an int and leaves any conversion to the
            // column's DataType to the DataRow. Reading the value back goes through
            // Convert.ToInt32 above.
            set { this.DataRow["C_REGIME"] = value; }
        }
        public String C_CAT1
        {
            get { return (string)this.DataRow["C_CAT1"]; }
            set { this.DataRow["C_CAT1"] = value; }
        }
        public String C_CAT2
        {
            get { return (string)this.DataRow["C_CAT2"]; }
            set { this.DataRow["C_CAT2"] = value; }
        }
        public String C_CAT3
        {
            get { return (string)this.DataRow["C_CAT3"]; }
            set { this.DataRow["C_CAT3"] = value; }
        }
        public Int16 C_TARIF
        {
            get { return (Int16)this.DataRow["C_TARIF"]; }
            set { this.DataRow["C_TARIF"] = value; }
        }
        public String C_ID_DEV
        {
            get { return (string)this.DataRow["C_ID_DEV"]; }
            set { this.DataRow["C_ID_DEV"] = value; }
        }
        public String C_NUM_TVA
        {
            get { return (string)this.DataRow["C_NUM_TVA"]; }
            set { this.DataRow["C_NUM_TVA"] = value; }
        }
        public String C_PAIEM
        {
            get { return (string)this.DataRow["C_PAIEM"]; }
            set { this.DataRow["C_PAIEM"] = value; }
        }
        /// <summary>
        /// DateTime getters unbox directly, so a date stored as DBNull throws. Callers that may
        /// meet empty dates have to test the row with IsNull before reading. This also applies to
        /// C_MODIF, C_CONFIRM and the C_FID_D columns.
        /// </summary>
        public DateTime C_CREATION
        {
            get { return (DateTime)this.DataRow["C_CREATION"]; }
            set { this.DataRow["C_CREATION"] = value; }
        }
        public DateTime C_MODIF
        {
            get { return (DateTime)this.DataRow["C_MODIF"]; }
            set { this.DataRow["C_MODIF"] = value; }
        }
        public String C_ID_REP
        {
            get { return (string)this.DataRow["C_ID_REP"]; }
            set { this.DataRow["C_ID_REP"] = value; }
        }
        public String C_COMMENT
        {
            get { return (string)this.DataRow["C_COMMENT"]; }
            set { this.DataRow["C_COMMENT"] = value; }
        }
        /// <summary>
        /// Boolean columns must store a bool. A column typed as an integer holding 0 or 1 fails the
        /// unboxing cast.
        /// </summary>
        public Boolean C_BLOQUE
        {
            get { return (Boolean)this.DataRow["C_BLOQUE"]; }
            set { this.DataRow["C_BLOQUE"] = value; }
        }
        public String C_LANGUE
        {
            get { return (string)this.DataRow["C_LANGUE"]; }
            set { this.DataRow["C_LANGUE"] = value; }
        }
        public Int16 C_CONDIT
        {
            get { return (Int16)this.DataRow["C_CONDIT"]; }
            set { this.DataRow["C_CONDIT"] = value; }
        }
        public String C_ID_MAGA
        {
            get { return (string)this.DataRow["C_ID_MAGA"]; }
            set { this.DataRow["C_ID_MAGA"] = value; }
        }
        /// <summary>
        /// Double unboxing requires a double column. A decimal or single column holding 5 throws
        /// instead of returning 5.0. C_ESCPTE, C_REMISE2, C_CREDIT, C_ENCOURS and the C_FID_V
        /// columns follow the same rule.
        /// </summary>
        public Double C_REMISE
        {
            get { return (Double)this.DataRow["C_REMISE"]; }
            set { this.DataRow["C_REMISE"] = value; }
        }
        public Double C_ESCPTE
        {
            get { return (Double)this.DataRow["C_ESCPTE"]; }
            set { this.DataRow["C_ESCPTE"] = value; }
        }
        public String C_FACT_NOM
        {
            get { return (string)this.DataRow["C_FACT_NOM"]; }
            set { this.DataRow["C_FACT_NOM"] = value; }
        }
        public String C_FACT_AD1
        {
            get { return (string)this.DataRow["C_FACT_AD1"]; }
            set { this.DataRow["C_FACT_AD1"] = value; }
        }
        public String C_FACT_AD2
        {
            get { return (string)this.DataRow["C_FACT_AD2"]; }
            set { this.DataRow["C_FACT_AD2"] = value; }
        }
        public String C_FACT_CP
        {
            get { return (string)this.DataRow["C_FACT_CP"]; }
            set { this.DataRow["C_FACT_CP"] = value; }
        }
        public String C_FACT_VIL
        {
            get { return (string)this.DataRow["C_FACT_VIL"]; }
            set { this.DataRow["C_FACT_VIL"] = value; }
        }
        public String C_FACT_PAY
        {
            get { return (string)this.DataRow["C_FACT_PAY"]; }
            set { this.DataRow["C_FACT_PAY"] = value; }
        }
        public String C_RAISON
        {
            get { return (string)this.DataRow["C_RAISON"]; }
            set { this.DataRow["C_RAISON"] = value; }
        }
        /// <summary>
        /// C_FID_D1 to C_FID_D10 are ten separate DateTime columns with identical accessors. No
        /// array or index ties them together, so code that needs the nth one has to pick the
        /// property by name.
        /// </summary>
        public DateTime C_FID_D1
        {
            get { return (DateTime)this.DataRow["C_FID_D1"]; }
            set { this.DataRow["C_FID_D1"] = value; }
        }
        public DateTime C_FID_D2
        {
            get { return (DateTime)this.DataRow["C_FID_D2"]; }
            set { this.DataRow["C_FID_D2"] = value; }
        }
        public DateTime C_FID_D3
        {
            get { return (DateTime)this.DataRow["C_FID_D3"]; }
            set { this.DataRow["C_FID_D3"] = value; }
        }
        public DateTime C_FID_D4
        {
            get { return (DateTime)this.DataRow["C_FID_D4"]; }
            set { this.DataRow["C_FID_D4"] = value; }
        }
        public DateTime C_FID_D5
        {
            get { return (DateTime)this.DataRow["C_FID_D5"]; }
            set { this.DataRow["C_FID_D5"] = value; }
        }
        public DateTime C_FID_D6
        {
            get { return (DateTime)this.DataRow["C_FID_D6"]; }
            set { this.DataRow["C_FID_D6"] = value; }
        }
        public DateTime C_FID_D7
        {
            get { return (DateTime)this.DataRow["C_FID_D7"]; }
            set { this.DataRow["C_FID_D7"] = value; }
        }
        public DateTime C_FID_D8
        {
            get { return (DateTime)this.DataRow["C_FID_D8"]; }
            set { this.DataRow["C_FID_D8"] = value; }
        }
        public DateTime C_FID_D9
        {
            get { return (DateTime)this.DataRow["C_FID_D9"]; }
            set { this.DataRow["C_FID_D9"] = value; }
        }
        public DateTime C_FID_D10
        {
            get { return (DateTime)this.DataRow["C_FID_D10"]; }
            set { this.DataRow["C_FID_D10"] = value; }
        }
        /// <summary>
        /// C_FID_V1 to C_FID_V10 are ten Double columns laid out like the dated set above. Nothing
        /// here links a V value to the D date with the same number.
        /// </summary>
        public Double C_FID_V1
        {
            get { return (Double)this.DataRow["C_FID_V1"]; }
            set { this.DataRow["C_FID_V1"] = value; }
        }
        public Double C_FID_V2
        {
            get { return (Double)this.DataRow["C_FID_V2"]; }
            set { this.DataRow["C_FID_V2"] = value; }
        }
        public Double C_FID_V3
        {
            get { return (Double)this.DataRow["C_FID_V3"]; }
            set { this.DataRow["C_FID_V3"] = value; }
        }
        public Double C_FID_V4
        {
            get { return (Double)this.DataRow["C_FID_V4"]; }
            set { this.DataRow["C_FID_V4"] = value; }
        }
        public Double C_FID_V5
        {
            get { return (Double)this.DataRow["C_FID_V5"]; }
            set { this.DataRow["C_FID_V5"] = value; }
        }
        public Double C_FID_V6
        {
            get { return (Double)this.DataRow["C_FID_V6"]; }
            set { this.DataRow["C_FID_V6"] = value; }
        }
        public Double C_FID_V7
        {
            get { return (Double)this.DataRow["C_FID_V7"]; }
            set { this.DataRow["C_FID_V7"] = value; }
        }
        public Double C_FID_V8
        {
            get { return (Double)this.DataRow["C_FID_V8"]; }
            set { this.DataRow["C_FID_V8"] = value; }
        }
        public Double C_FID_V9
        {
            get { return (Double)this.DataRow["C_FID_V9"]; }
            set { this.DataRow["C_FID_V9"] = value; }
        }
        public Double C_FID_V10
        {
            get { return (Double)this.DataRow["C_FID_V10"]; }
            set { this.DataRow["C_FID_V10"] = value; }
        }
        /// <summary>
        /// Values come back exactly as stored. Nothing here compares C_CREDIT with C_ENCOURS or
        /// keeps either one non-negative.
        /// </summary>
        public Double C_CREDIT
        {
            get { return (Double)this.DataRow["C_CREDIT"]; }
            set { this.DataRow["C_CREDIT"] = value; }
        }
        public Double C_ENCOURS
        {
            get { return (Double)this.DataRow["C_ENCOURS"]; }
            set { this.DataRow["C_ENCOURS"] = value; }
        }
        public String C_IDCOMPTA
        {
            get { return (string)this.DataRow["C_IDCOMPTA"]; }
            set { this.DataRow["C_IDCOMPTA"] = value; }
        }
        public String C_LIBRE1
        {
            get { return (string)this.DataRow["C_LIBRE1"]; }
            set { this.DataRow["C_LIBRE1"] = value; }
        }
        public Double C_REMISE2
        {
            get { return (Double)this.DataRow["C_REMISE2"]; }
            set { this.DataRow["C_REMISE2"] = value; }
        }
        public String C_CPTEBQE
        {
            get { return (string)this.DataRow["C_CPTEBQE"]; }
            set { this.DataRow["C_CPTEBQE"] = value; }
        }
        public String C_EMAIL
        {
            get { return (string)this.DataRow["C_EMAIL"]; }
            set { this.DataRow["C_EMAIL"] = value; }
        }
        public String C_URL
        {
            get { return (string)this.DataRow["C_URL"]; }
            set { this.DataRow["C_URL"] = value; }
        }
        public String C_MEMO
        {
            get { return (string)this.DataRow["C_MEMO"]; }
            set { this.DataRow["C_MEMO"] = value; }
        }
        public Boolean C_NON_TVA
        {
            get { return (Boolean)this.DataRow["C_NON_TVA"]; }
            set { this.DataRow["C_NON_TVA"] = value; }
        }
        public Boolean C_SOMMEIL
        {
            get { return (Boolean)this.DataRow["C_SOMMEIL"]; }
            set { this.DataRow["C_SOMMEIL"] = value; }
        }
        public String C_WARNING
        {
            get { return (string)this.DataRow["C_WARNING"]; }
            set { this.DataRow["C_WARNING"] = value; }
        }
        public Boolean C_FILES
        {
            get { return (Boolean)this.DataRow["C_FILES"]; }
            set { this.DataRow["C_FILES"] = value; }
        }
        /// <summary>
        /// Like C_TARIF, this property takes an Int16 in the setter and needs a short column for
        /// the getter.
        /// </summary>
        public Int16 C_COPIES
        {
            get { return (Int16)this.DataRow["C_COPIES"]; }
            set { this.DataRow["C_COPIES"] = value; }
        }
        public Boolean C_ESC_DED
        {
            get { return (Boolean)this.DataRow["C_ESC_DED"]; }
            set { this.DataRow["C_ESC_DED"] = value; }
        }
        /// <summary>
        /// Read and written as a plain string, with no transformation in either direction.
        /// </summary>
        public String C_PWD
        {
            get { return (string)this.DataRow["C_PWD"]; }
            set { this.DataRow["C_PWD"] = value; }
        }
        /// <summary>
        /// C_CONFIRM is separate from C_CREATION and C_MODIF, and none of these setters updates
        /// another. Keeping C_MODIF current is left to the caller.
        /// </summary>
        public DateTime C_CONFIRM
        {
            get { return (DateTime)this.DataRow["C_CONFIRM"]; }
            set { this.DataRow["C_CONFIRM"] = value; }
        }
        public String C_ISOPAYS
        {
            get { return (string)this.DataRow["C_ISOPAYS"]; }
            set { this.DataRow["C_ISOPAYS"] = value; }
        }
        public String C_COOKIE
        {
            get { return (string)this.DataRow["C_COOKIE"]; }
            set { this.DataRow["C_COOKIE"] = value; }
        }
        public Boolean C_ACT
        {
            get { return (Boolean)this.DataRow["C_ACT"]; }
            set { this.DataRow["C_ACT"] = value; }
        }
        /// <summary>
        /// Stored and returned unchanged. No comparison with other columns is made here.
        /// </summary>
        public String C_CHECK_MODIF
        {
            get { return (string)this.DataRow["C_CHECK_MODIF"]; }
            set { this.DataRow["C_CHECK_MODIF"] = value; }
        }
        public String C_EMAIL_WEB
        {
            get { return (string)this.DataRow["C_EMAIL_WEB"]; }
            set { this.DataRow["C_EMAIL_WEB"] = value; }
        }
        /// <summary>
        /// Last mapped column. A new table column needs a matching property written the same way,
        /// with a cast that fits the column's DataType.
        /// </summary>
        public String C_MOSS_CTRY
        {
            get { return (string)this.DataRow["C_MOSS_CTRY"]; }
            set { this.DataRow["C_MOSS_CTRY"] = value; }
        }
    }
}
