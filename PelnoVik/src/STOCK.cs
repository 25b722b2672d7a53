/*
 * Gives typed read and write access to the columns of one System.Data.DataRow, which the
 * constructor hands to the Record base. Each property looks its column up by name on every access,
 * casts the stored object to the declared type, and writes assigned values straight back to the
 * row. Nothing is cached, validated or computed, so the row's table must have each named column
 * with a matching DataType and no DBNull in any column that is read. Conversion, events and
 * row-state tracking on write are left to DataRow. One group of five columns repeats for the
 * indices 1 through 32.
 */
using System;
using System.Data;

namespace PelnoVik
{
    /// <summary>
    /// STOCK declares no fields of its own. Each property goes back to the DataRow exposed by
    /// Record on every access, so this class holds no copy of any column that would need refreshing
    /// or flushing after the row changes.
    /// </summary>
    public class STOCK : Record
    {
        /// <summary>
        /// The constructor only forwards dataRow to the base and checks nothing itself. A column
        /// missing from the row's table therefore shows up only when its property is first read or
        /// written, as an ArgumentException from the DataRow name indexer. A row that has been
        /// deleted throws DeletedRowInaccessibleException on any read.
        /// </summary>
        public STOCK(DataRow dataRow) : base(dataRow) { }

        /// <summary>
        /// String getters use a reference cast, so a column holding DBNull.Value throws
        /// InvalidCastException instead of returning null or an empty string. A caller that must
        /// cope with missing values should test DataRow.IsNull("S_MODELE") before reading. The same
        /// applies to every string property in this class.
        /// </summary>
        public string S_MODELE
        {
            get { return (string)DataRow["S_MODELE"]; }
            // Assigning through the DataRow indexer raises the table's ColumnChanging and
            // ColumnChanged events. Outside BeginEdit it also moves an Unchanged row to Modified,
            // so any write here marks the row for a later update by whatever persists the table.
            set { DataRow["S_MODELE"] = value; }
        }
        /// <summary>
        /// S_CLE1, S_CLE2 and S_CLE3 are three separate string columns. Nothing here keeps them
        /// unique, ordered or different from one another, so the same text can be written to all
        /// three.
        /// </summary>
        public string S_CLE1
        {
            get { return (string)DataRow["S_CLE1"]; }
            set { DataRow["S_CLE1"] = value; }
        }
        public string S_CLE2
        {
            get { return (string)DataRow["S_CLE2"]; }
            set { DataRow["S_CLE2"] = value; }
        }
        public string S_CLE3
        {
            get { return (string)DataRow["S_CLE3"]; }
            set { DataRow["S_CLE3"] = value; }
        }
        /// <summary>
        /// S_ID is a plain string column as far as this class goes. The class does no duplicate
        /// check, so only a constraint defined on the DataTable itself, such as a UniqueConstraint,
        /// would reject a repeated value, with ConstraintException when constraints are enforced.
        /// </summary>
        public string S_ID
        {
            get { return (string)DataRow["S_ID"]; }
            set { DataRow["S_ID"] = value; }
        }
        /// <summary>
        /// S_MODELEN is independent of S_MODELE. Writing either one leaves the other as it was.
        /// </summary>
        public string S_MODELEN
        {
            get { return (string)DataRow["S_MODELEN"]; }
            set { DataRow["S_MODELEN"] = value; }
        }
        /// <summary>
        /// S_ID_RAYON, S_ID_FAMIL and S_ID_SSFAM are read and written independently. No lookup
        /// happens here, so a value naming no existing entry elsewhere is stored exactly as given.
        /// </summary>
        public string S_ID_RAYON
        {
            get { return (string)DataRow["S_ID_RAYON"]; }
            set { DataRow["S_ID_RAYON"] = value; }
        }
        public string S_ID_FAMIL
        {
            get { return (string)DataRow["S_ID_FAMIL"]; }
            set { DataRow["S_ID_FAMIL"] = value; }
        }
        public string S_ID_SSFAM
        {
            get { return (string)DataRow["S_ID_SSFAM"]; }
            set { DataRow["S_ID_SSFAM"] = value; }
        }
        /// <summary>
        /// Double getters unbox, and unboxing demands a boxed System.Double exactly. If the
        /// column's DataType is Decimal or Single, reading throws InvalidCastException even for a
        /// value such as 12.5. A Double column holding 12.5 returns 12.5. DBNull throws in every
        /// case.
        /// </summary>
        public double S_PRIX_HT
        {
            get { return (double)DataRow["S_PRIX_HT"]; }
            set { DataRow["S_PRIX_HT"] = value; }
        }
        /// <summary>
        /// S_PRIX_HT, S_PRIX_TI and S_TAUX_TVA are three stored columns, and none is computed from
        /// the others. Setting S_PRIX_HT to 100 leaves S_PRIX_TI and S_TAUX_TVA unchanged until a
        /// caller assigns them too.
        /// </summary>
        public double S_PRIX_TI
        {
            get { return (double)DataRow["S_PRIX_TI"]; }
            set { DataRow["S_PRIX_TI"] = value; }
        }
        public double S_TAUX_TVA
        {
            get { return (double)DataRow["S_TAUX_TVA"]; }
            set { DataRow["S_TAUX_TVA"] = value; }
        }
        /// <summary>
        /// S_POIDSNET and S_POIDSBRU are set independently, with no check between them. A net value
        /// of 12 with a gross value of 10 is stored as given, as is a negative value.
        /// </summary>
        public double S_POIDSNET
        {
            get { return (double)DataRow["S_POIDSNET"]; }
            set { DataRow["S_POIDSNET"] = value; }
        }
        public double S_POIDSBRU
        {
            get { return (double)DataRow["S_POIDSBRU"]; }
            set { DataRow["S_POIDSBRU"] = value; }
        }
        /// <summary>
        /// Unboxing to short requires the column to hold System.Int16. An Int32 column holding 3
        /// throws InvalidCastException here, even though 3 fits in a short. The short parameter of
        /// the setter limits callers to the range -32768 to 32767.
        /// </summary>
        public short S_COL_TARI
        {
            get { return (short)DataRow["S_COL_TARI"]; }
            set { DataRow["S_COL_TARI"] = value; }
        }
        /// <summary>
        /// S_DPA, S_PMPA and S_PRIX_REV are three independent doubles. Writing one does not
        /// recalculate the others or any price column.
        /// </summary>
        public double S_DPA
        {
            get { return (double)DataRow["S_DPA"]; }
            set { DataRow["S_DPA"] = value; }
        }
        public double S_PMPA
        {
            get { return (double)DataRow["S_PMPA"]; }
            set { DataRow["S_PMPA"] = value; }
        }
        public double S_PRIX_REV
        {
            get { return (double)DataRow["S_PRIX_REV"]; }
            set { DataRow["S_PRIX_REV"] = value; }
        }
        /// <summary>
        /// Boolean getters need a System.Boolean in the column. A numeric 0 or 1, or DBNull, makes
        /// the cast throw instead of mapping to false or true.
        /// </summary>
        public bool S_DISPO
        {
            get { return (bool)DataRow["S_DISPO"]; }
            set { DataRow["S_DISPO"] = value; }
        }
        /// <summary>
        /// S_STOCKMIN and S_STOCKMAX are written separately, and their order is never checked. A
        /// minimum of 10 with a maximum of 5 is kept exactly as set, and nothing here compares
        /// either one with S_QDISPO.
        /// </summary>
        public double S_STOCKMIN
        {
            get { return (double)DataRow["S_STOCKMIN"]; }
            set { DataRow["S_STOCKMIN"] = value; }
        }
        public double S_STOCKMAX
        {
            get { return (double)DataRow["S_STOCKMAX"]; }
            set { DataRow["S_STOCKMAX"] = value; }
        }
        /// <summary>
        /// S_CONDIT_V and S_CONDIT_A are plain stored doubles. A value of zero or below is written
        /// unchanged, and nothing here divides by them.
        /// </summary>
        public double S_CONDIT_V
        {
            get { return (double)DataRow["S_CONDIT_V"]; }
            set { DataRow["S_CONDIT_V"] = value; }
        }
        public double S_CONDIT_A
        {
            get { return (double)DataRow["S_CONDIT_A"]; }
            set { DataRow["S_CONDIT_A"] = value; }
        }
        /// <summary>
        /// S_SERIE is a flag column only. Changing it does not touch any other column of the row.
        /// </summary>
        public bool S_SERIE
        {
            get { return (bool)DataRow["S_SERIE"]; }
            set { DataRow["S_SERIE"] = value; }
        }
        /// <summary>
        /// DateTime getters require a System.DateTime in the column, so a row with no date (DBNull)
        /// must be checked with IsNull before reading. The value is returned as the column holds
        /// it; this code does no time-zone or Kind conversion.
        /// </summary>
        public DateTime S_CREATION
        {
            get { return (DateTime)DataRow["S_CREATION"]; }
            set { DataRow["S_CREATION"] = value; }
        }
        /// <summary>
        /// No other setter updates S_MODIF. Writing S_PRIX_HT, for instance, leaves S_MODIF as it
        /// was, so a caller that wants it current must assign it alongside its other changes.
        /// </summary>
        public DateTime S_MODIF
        {
            get { return (DateTime)DataRow["S_MODIF"]; }
            set { DataRow["S_MODIF"] = value; }
        }
        /// <summary>
        /// S_CAT1, S_CAT2 and S_CAT3 are separate string columns with no ordering or dependency
        /// between them here.
        /// </summary>
        public string S_CAT1
        {
            get { return (string)DataRow["S_CAT1"]; }
            set { DataRow["S_CAT1"] = value; }
        }
        public string S_CAT2
        {
            get { return (string)DataRow["S_CAT2"]; }
            set { DataRow["S_CAT2"] = value; }
        }
        public string S_CAT3
        {
            get { return (string)DataRow["S_CAT3"]; }
            set { DataRow["S_CAT3"] = value; }
        }
        /// <summary>
        /// From here to S_Q_32 the same five columns repeat for the indices 1 through 32:
        /// S_TARHT_n, S_TARTI_n and S_TAREM_n as doubles, S_ID_DV_n as a string, and S_Q_n as a
        /// double. The column-name literal inside each accessor, not the property name, decides
        /// which column is used. Adding a column to the group therefore means adding 32 accessors
        /// with matching literals.
        /// </summary>
        public double S_TARHT_1
        {
            get { return (double)DataRow["S_TARHT_1"]; }
            set { DataRow["S_TARHT_1"] = value; }
        }
        /// <summary>
        /// S_TARTI_n is stored, not derived. Writing S_TARHT_1 leaves S_TARTI_1 unchanged, and
        /// S_TAUX_TVA is not consulted by either accessor.
        /// </summary>
        public double S_TARTI_1
        {
            get { return (double)DataRow["S_TARTI_1"]; }
            set { DataRow["S_TARTI_1"] = value; }
        }
        /// <summary>
        /// S_ID_DV_n is the only string column in each numbered group. Like the other strings, it
        /// throws on DBNull, and nothing here ties its value to the numbers at the same index.
        /// </summary>
        public string S_ID_DV_1
        {
            get { return (string)DataRow["S_ID_DV_1"]; }
            set { DataRow["S_ID_DV_1"] = value; }
        }
        /// <summary>
        /// S_TAREM_n is an independent double. Setting it to 10 at index 1 changes neither
        /// S_TARHT_1 nor S_TARTI_1.
        /// </summary>
        public double S_TAREM_1
        {
            get { return (double)DataRow["S_TAREM_1"]; }
            set { DataRow["S_TAREM_1"] = value; }
        }
        /// <summary>
        /// No order is enforced across S_Q_1 through S_Q_32. For example, S_Q_1 = 10 with S_Q_2 = 5
        /// is stored as given, and nothing in this class picks an index from a quantity.
        /// </summary>
        public double S_Q_1
        {
            get { return (double)DataRow["S_Q_1"]; }
            set { DataRow["S_Q_1"] = value; }
        }
        /// <summary>
        /// Index 2 uses the suffix _2 in both the getter and the setter of each of its five
        /// accessors. The same one-index-per-group pattern holds through index 32.
        /// </summary>
        public double S_TARHT_2
        {
            get { return (double)DataRow["S_TARHT_2"]; }
            set { DataRow["S_TARHT_2"] = value; }
        }
        public double S_TARTI_2
        {
            get { return (double)DataRow["S_TARTI_2"]; }
            set { DataRow["S_TARTI_2"] = value; }
        }
        public string S_ID_DV_2
        {
            get { return (string)DataRow["S_ID_DV_2"]; }
            set { DataRow["S_ID_DV_2"] = value; }
        }
        public double S_TAREM_2
        {
            get { return (double)DataRow["S_TAREM_2"]; }
            set { DataRow["S_TAREM_2"] = value; }
        }
        public double S_Q_2
        {
            get { return (double)DataRow["S_Q_2"]; }
            set { DataRow["S_Q_2"] = value; }
        }
        public double S_TARHT_3
        {
            get { return (double)DataRow["S_TARHT_3"]; }
            set { DataRow["S_TARHT_3"] = value; }
        }
        public double S_TARTI_3
        {
            get { return (double)DataRow["S_TARTI_3"]; }
            set { DataRow["S_TARTI_3"] = value; }
        }
        public string S_ID_DV_3
        {
            get { return (string)DataRow["S_ID_DV_3"]; }
            set { DataRow["S_ID_DV_3"] = value; }
        }
        public double S_TAREM_3
        {
            get { return (double)DataRow["S_TAREM_3"]; }
            set { DataRow["S_TAREM_3"] = value; }
        }
        public double S_Q_3
        {
            get { return (double)DataRow["S_Q_3"]; }
            set { DataRow["S_Q_3"] = value; }
        }
        public double S_TARHT_4
        {
            get { return (double)DataRow["S_TARHT_4"]; }
            set { DataRow["S_TARHT_4"] = value; }
        }
        public double S_TARTI_4
        {
            get { return (double)DataRow["S_TARTI_4"]; }
            set { DataRow["S_TARTI_4"] = value; }
        }
        public string S_ID_DV_4
        {
            get { return (string)DataRow["S_ID_DV_4"]; }
            set { DataRow["S_ID_DV_4"] = value; }
        }
        public double S_TAREM_4
        {
            get { return (double)DataRow["S_TAREM_4"]; }
            set { DataRow["S_TAREM_4"] = value; }
        }
        public double S_Q_4
        {
            get { return (double)DataRow["S_Q_4"]; }
            set { DataRow["S_Q_4"] = value; }
        }
        public double S_TARHT_5
        {
            get { return (double)DataRow["S_TARHT_5"]; }
            set { DataRow["S_TARHT_5"] = value; }
        }
        public double S_TARTI_5
        {
            get { return (double)DataRow["S_TARTI_5"]; }
            set { DataRow["S_TARTI_5"] = value; }
        }
        public string S_ID_DV_5
        {
            get { return (string)DataRow["S_ID_DV_5"]; }
            set { DataRow["S_ID_DV_5"] = value; }
        }
        public double S_TAREM_5
        {
            get { return (double)DataRow["S_TAREM_5"]; }
            set { DataRow["S_TAREM_5"] = value; }
        }
        public double S_Q_5
        {
            get { return (double)DataRow["S_Q_5"]; }
            set { DataRow["S_Q_5"] = value; }
        }
        public double S_TARHT_6
        {
            get { return (double)DataRow["S_TARHT_6"]; }
            set { DataRow["S_TARHT_6"] = value; }
        }
        public double S_TARTI_6
        {
            get { return (double)DataRow["S_TARTI_6"]; }
            set { DataRow["S_TARTI_6"] = value; }
        }
        public string S_ID_DV_6
        {
            get { return (string)DataRow["S_ID_DV_6"]; }
            set { DataRow["S_ID_DV_6"] = value; }
        }
        public double S_TAREM_6
        {
            get { return (double)DataRow["S_TAREM_6"]; }
            set { DataRow["S_TAREM_6"] = value; }
        }
        public double S_Q_6
        {
            get { return (double)DataRow["S_Q_6"]; }
            set { DataRow["S_Q_6"] = value; }
        }
        public double S_TARHT_7
        {
            get { return (double)DataRow["S_TARHT_7"]; }
            set { DataRow["S_TARHT_7"] = value; }
        }
        public double S_TARTI_7
        {
            get { return (double)DataRow["S_TARTI_7"]; }
            set { DataRow["S_TARTI_7"] = value; }
        }
        public string S_ID_DV_7
        {
            get { return (string)DataRow["S_ID_DV_7"]; }
            set { DataRow["S_ID_DV_7"] = value; }
        }
        public double S_TAREM_7
        {
            get { return (double)DataRow["S_TAREM_7"]; }
            set { DataRow["S_TAREM_7"] = value; }
        }
        public double S_Q_7
        {
            get { return (double)DataRow["S_Q_7"]; }
            set { DataRow["S_Q_7"] = value; }
        }
        /// <summary>
        /// Index 8 follows the same pattern. Every getter in the group unboxes, so a Decimal or
        /// Int32 column at any index fails on read exactly as described for index 1.
        /// </summary>
        public double S_TARHT_8
        {
            get { return (double)DataRow["S_TARHT_8"]; }
            set { DataRow["S_TARHT_8"] = value; }
        }
        public double S_TARTI_8
        {
            get { return (double)DataRow["S_TARTI_8"]; }
            set { DataRow["S_TARTI_8"] = value; }
        }
        public string S_ID_DV_8
        {
            get { return (string)DataRow["S_ID_DV_8"]; }
            set { DataRow["S_ID_DV_8"] = value; }
        }
        public double S_TAREM_8
        {
            get { return (double)DataRow["S_TAREM_8"]; }
            set { DataRow["S_TAREM_8"] = value; }
        }
        public double S_Q_8
        {
            get { return (double)DataRow["S_Q_8"]; }
            set { DataRow["S_Q_8"] = value; }
        }
        public double S_TARHT_9
        {
            get { return (double)DataRow["S_TARHT_9"]; }
            set { DataRow["S_TARHT_9"] = value; }
        }
        public double S_TARTI_9
        {
            get { return (double)DataRow["S_TARTI_9"]; }
            set { DataRow["S_TARTI_9"] = value; }
        }
        public string S_ID_DV_9
        {
            get { return (string)DataRow["S_ID_DV_9"]; }
            set { DataRow["S_ID_DV_9"] = value; }
        }
        public double S_TAREM_9
        {
            get { return (double)DataRow["S_TAREM_9"]; }
            set { DataRow["S_TAREM_9"] = value; }
        }
        public double S_Q_9
        {
            get { return (double)DataRow["S_Q_9"]; }
            set { DataRow["S_Q_9"] = value; }
        }
        public double S_TARHT_10
        {
            get { return (double)DataRow["S_TARHT_10"]; }
            set { DataRow["S_TARHT_10"] = value; }
        }
        public double S_TARTI_10
        {
            get { return (double)DataRow["S_TARTI_10"]; }
            set { DataRow["S_TARTI_10"] = value; }
        }
        public string S_ID_DV_10
        {
            get { return (string)DataRow["S_ID_DV_10"]; }
            set { DataRow["S_ID_DV_10"] = value; }
        }
        public double S_TAREM_10
        {
            get { return (double)DataRow["S_TAREM_10"]; }
            set { DataRow["S_TAREM_10"] = value; }
        }
        public double S_Q_10
        {
            get { return (double)DataRow["S_Q_10"]; }
            set { DataRow["S_Q_10"] = value; }
        }
        public double S_TARHT_11
        {
            get { return (double)DataRow["S_TARHT_11"]; }
            set { DataRow["S_TARHT_11"] = value; }
        }
        public double S_TARTI_11
        {
            get { return (double)DataRow["S_TARTI_11"]; }
            set { DataRow["S_TARTI_11"] = value; }
        }
        public string S_ID_DV_11
        {
            get { return (string)DataRow["S_ID_DV_11"]; }
            set { DataRow["S_ID_DV_11"] = value; }
        }
        public double S_TAREM_11
        {
            get { return (double)DataRow["S_TAREM_11"]; }
            set { DataRow["S_TAREM_11"] = value; }
        }
        public double S_Q_11
        {
            get { return (double)DataRow["S_Q_11"]; }
            set { DataRow["S_Q_11"] = value; }
        }
        public double S_TARHT_12
        {
            get { return (double)DataRow["S_TARHT_12"]; }
            set { DataRow["S_TARHT_12"] = value; }
        }
        public double S_TARTI_12
        {
            get { return (double)DataRow["S_TARTI_12"]; }
            set { DataRow["S_TARTI_12"] = value; }
        }
        public string S_ID_DV_12
        {
            get { return (string)DataRow["S_ID_DV_12"]; }
            set { DataRow["S_ID_DV_12"] = value; }
        }
        public double S_TAREM_12
        {
            get { return (double)DataRow["S_TAREM_12"]; }
            set { DataRow["S_TAREM_12"] = value; }
        }
        public double S_Q_12
        {
            get { return (double)DataRow["S_Q_12"]; }
            set { DataRow["S_Q_12"] = value; }
        }
        public double S_TARHT_13
        {
            get { return (double)DataRow["S_TARHT_13"]; }
            set { DataRow["S_TARHT_13"] = value; }
        }
        public double S_TARTI_13
        {
            get { return (double)DataRow["S_TARTI_13"]; }
            set { DataRow["S_TARTI_13"] = value; }
        }
        public string S_ID_DV_13
        {
            get { return (string)DataRow["S_ID_DV_13"]; }
            set { DataRow["S_ID_DV_13"] = value; }
        }
        public double S_TAREM_13
        {
            get { return (double)DataRow["S_TAREM_13"]; }
            set { DataRow["S_TAREM_13"] = value; }
        }
        public double S_Q_13
        {
            get { return (double)DataRow["S_Q_13"]; }
            set { DataRow["S_Q_13"] = value; }
        }
        public double S_TARHT_14
        {
            get { return (double)DataRow["S_TARHT_14"]; }
            set { DataRow["S_TARHT_14"] = value; }
        }
        public double S_TARTI_14
        {
            get { return (double)DataRow["S_TARTI_14"]; }
            set { DataRow["S_TARTI_14"] = value; }
        }
        public string S_ID_DV_14
        {
            get { return (string)DataRow["S_ID_DV_14"]; }
            set { DataRow["S_ID_DV_14"] = value; }
        }
        public double S_TAREM_14
        {
            get { return (double)DataRow["S_TAREM_14"]; }
            set { DataRow["S_TAREM_14"] = value; }
        }
        public double S_Q_14
        {
            get { return (double)DataRow["S_Q_14"]; }
            set { DataRow["S_Q_14"] = value; }
        }
        public double S_TARHT_15
        {
            get { return (double)DataRow["S_TARHT_15"]; }
            set { DataRow["S_TARHT_15"] = value; }
        }
        public double S_TARTI_15
        {
            get { return (double)DataRow["S_TARTI_15"]; }
            set { DataRow["S_TARTI_15"] = value; }
        }
        public string S_ID_DV_15
        {
            get { return (string)DataRow["S_ID_DV_15"]; }
            set { DataRow["S_ID_DV_15"] = value; }
        }
        public double S_TAREM_15
        {
            get { return (double)DataRow["S_TAREM_15"]; }
            set { DataRow["S_TAREM_15"] = value; }
        }
        public double S_Q_15
        {
            get { return (double)DataRow["S_Q_15"]; }
            set { DataRow["S_Q_15"] = value; }
        }
        public double S_TARHT_16
        {
            get { return (double)DataRow["S_TARHT_16"]; }
            set { DataRow["S_TARHT_16"] = value; }
        }
        public double S_TARTI_16
        {
            get { return (double)DataRow["S_TARTI_16"]; }
            set { DataRow["S_TARTI_16"] = value; }
        }
        public string S_ID_DV_16
        {
            get { return (string)DataRow["S_ID_DV_16"]; }
            set { DataRow["S_ID_DV_16"] = value; }
        }
        public double S_TAREM_16
        {
            get { return (double)DataRow["S_TAREM_16"]; }
            set { DataRow["S_TAREM_16"] = value; }
        }
        public double S_Q_16
        {
            get { return (double)DataRow["S_Q_16"]; }
            set { DataRow["S_Q_16"] = value; }
        }
        /// <summary>
        /// Index 17 follows the same pattern. Each group is read column by column, so reading all
        /// five values of one index means five separate lookups by name on the row.
        /// </summary>
        public double S_TARHT_17
        {
            get { return (double)DataRow["S_TARHT_17"]; }
            set { DataRow["S_TARHT_17"] = value; }
        }
        public double S_TARTI_17
        {
            get { return (double)DataRow["S_TARTI_17"]; }
            set { DataRow["S_TARTI_17"] = value; }
        }
        public string S_ID_DV_17
        {
            get { return (string)DataRow["S_ID_DV_17"]; }
            set { DataRow["S_ID_DV_17"] = value; }
        }
        public double S_TAREM_17
        {
            get { return (double)DataRow["S_TAREM_17"]; }
            set { DataRow["S_TAREM_17"] = value; }
        }
        public double S_Q_17
        {
            get { return (double)DataRow["S_Q_17"]; }
            set { DataRow["S_Q_17"] = value; }
        }
        public double S_TARHT_18
        {
            get { return (double)DataRow["S_TARHT_18"]; }
            set { DataRow["S_TARHT_18"] = value; }
        }
        public double S_TARTI_18
        {
            get { return (double)DataRow["S_TARTI_18"]; }
            set { DataRow["S_TARTI_18"] = value; }
        }
        public string S_ID_DV_18
        {
            get { return (string)DataRow["S_ID_DV_18"]; }
            set { DataRow["S_ID_DV_18"] = value; }
        }
        public double S_TAREM_18
        {
            get { return (double)DataRow["S_TAREM_18"]; }
            set { DataRow["S_TAREM_18"] = value; }
        }
        public double S_Q_18
        {
            get { return (double)DataRow["S_Q_18"]; }
            set { DataRow["S_Q_18"] = value; }
        }
        public double S_TARHT_19
        {
            get { return (double)DataRow["S_TARHT_19"]; }
            set { DataRow["S_TARHT_19"] = value; }
        }
        public double S_TARTI_19
        {
            get { return (double)DataRow["S_TARTI_19"]; }
            set { DataRow["S_TARTI_19"] = value; }
        }
        public string S_ID_DV_19
        {
            get { return (string)DataRow["S_ID_DV_19"]; }
            set { DataRow["S_ID_DV_19"] = value; }
        }
        public double S_TAREM_19
        {
            get { return (double)DataRow["S_TAREM_19"]; }
            set { DataRow["S_TAREM_19"] = value; }
        }
        public double S_Q_19
        {
            get { return (double)DataRow["S_Q_19"]; }
            set { DataRow["S_Q_19"] = value; }
        }
        public double S_TARHT_20
        {
            get { return (double)DataRow["S_TARHT_20"]; }
            set { DataRow["S_TARHT_20"] = value; }
        }
        public double S_TARTI_20
        {
            get { return (double)DataRow["S_TARTI_20"]; }
            set { DataRow["S_TARTI_20"] = value; }
        }
        public string S_ID_DV_20
        {
            get { return (string)DataRow["S_ID_DV_20"]; }
            set { DataRow["S_ID_DV_20"] = value; }
        }
        public double S_TAREM_20
        {
            get { return (double)DataRow["S_TAREM_20"]; }
            set { DataRow["S_TAREM_20"] = value; }
        }
        public double S_Q_20
        {
            get { return (double)DataRow["S_Q_20"]; }
            set { DataRow["S_Q_20"] = value; }
        }
        public double S_TARHT_21
        {
            get { return (double)DataRow["S_TARHT_21"]; }
            set { DataRow["S_TARHT_21"] = value; }
        }
        public double S_TARTI_21
        {
            get { return (double)DataRow["S_TARTI_21"]; }
            set { DataRow["S_TARTI_21"] = value; }
        }
        public string S_ID_DV_21
        {
            get { return (string)DataRow["S_ID_DV_21"]; }
            set { DataRow["S_ID_DV_21"] = value; }
        }
        public double S_TAREM_21
        {
            get { return (double)DataRow["S_TAREM_21"]; }
            set { DataRow["S_TAREM_21"] = value; }
        }
        public double S_Q_21
        {
            get { return (double)DataRow["S_Q_21"]; }
            set { DataRow["S_Q_21"] = value; }
        }
        public double S_TARHT_22
        {
            get { return (double)DataRow["S_TARHT_22"]; }
            set { DataRow["S_TARHT_22"] = value; }
        }
        public double S_TARTI_22
        {
            get { return (double)DataRow["S_TARTI_22"]; }
            set { DataRow["S_TARTI_22"] = value; }
        }
        public string S_ID_DV_22
        {
            get { return (string)DataRow["S_ID_DV_22"]; }
            set { DataRow["S_ID_DV_22"] = value; }
        }
        public double S_TAREM_22
        {
            get { return (double)DataRow["S_TAREM_22"]; }
            set { DataRow["S_TAREM_22"] = value; }
        }
        public double S_Q_22
        {
            get { return (double)DataRow["S_Q_22"]; }
            set { DataRow["S_Q_22"] = value; }
        }
        public double S_TARHT_23
        {
            get { return (double)DataRow["S_TARHT_23"]; }
            set { DataRow["S_TARHT_23"] = value; }
        }
        public double S_TARTI_23
        {
            get { return (double)DataRow["S_TARTI_23"]; }
            set { DataRow["S_TARTI_23"] = value; }
        }
        public string S_ID_DV_23
        {
            get { return (string)DataRow["S_ID_DV_23"]; }
            set { DataRow["S_ID_DV_23"] = value; }
        }
        public double S_TAREM_23
        {
            get { return (double)DataRow["S_TAREM_23"]; }
            set { DataRow["S_TAREM_23"] = value; }
        }
        public double S_Q_23
        {
            get { return (double)DataRow["S_Q_23"]; }
            set { DataRow["S_Q_23"] = value; }
        }
        public double S_TARHT_24
        {
            get { return (double)DataRow["S_TARHT_24"]; }
            set { DataRow["S_TARHT_24"] = value; }
        }
        public double S_TARTI_24
        {
            get { return (double)DataRow["S_TARTI_24"]; }
            set { DataRow["S_TARTI_24"] = value; }
        }
        public string S_ID_DV_24
        {
            get { return (string)DataRow["S_ID_DV_24"]; }
            set { DataRow["S_ID_DV_24"] = value; }
        }
        public double S_TAREM_24
        {
            get { return (double)DataRow["S_TAREM_24"]; }
            set { DataRow["S_TAREM_24"] = value; }
        }
        public double S_Q_24
        {
            get { return (double)DataRow["S_Q_24"]; }
            set { DataRow["S_Q_24"] = value; }
        }
        public double S_TARHT_25
        {
            get { return (double)DataRow["S_TARHT_25"]; }
            set { DataRow["S_TARHT_25"] = value; }
        }
        public double S_TARTI_25
        {
            get { return (double)DataRow["S_TARTI_25"]; }
            set { DataRow["S_TARTI_25"] = value; }
        }
        public string S_ID_DV_25
        {
            get { return (string)DataRow["S_ID_DV_25"]; }
            set { DataRow["S_ID_DV_25"] = value; }
        }
        public double S_TAREM_25
        {
            get { return (double)DataRow["S_TAREM_25"]; }
            set { DataRow["S_TAREM_25"] = value; }
        }
        public double S_Q_25
        {
            get { return (double)DataRow["S_Q_25"]; }
            set { DataRow["S_Q_25"] = value; }
        }
        public double S_TARHT_26
        {
            get { return (double)DataRow["S_TARHT_26"]; }
            set { DataRow["S_TARHT_26"] = value; }
        }
        public double S_TARTI_26
        {
            get { return (double)DataRow["S_TARTI_26"]; }
            set { DataRow["S_TARTI_26"] = value; }
        }
        public string S_ID_DV_26
        {
            get { return (string)DataRow["S_ID_DV_26"]; }
            set { DataRow["S_ID_DV_26"] = value; }
        }
        public double S_TAREM_26
        {
            get { return (double)DataRow["S_TAREM_26"]; }
            set { DataRow["S_TAREM_26"] = value; }
        }
        public double S_Q_26
        {
            get { return (double)DataRow["S_Q_26"]; }
            set { DataRow["S_Q_26"] = value; }
        }
        public double S_TARHT_27
        {
            get { return (double)DataRow["S_TARHT_27"]; }
            set { DataRow["S_TARHT_27"] = value; }
        }
        public double S_TARTI_27
        {
            get { return (double)DataRow["S_TARTI_27"]; }
            set { DataRow["S_TARTI_27"] = value; }
        }
        public string S_ID_DV_27
        {
            get { return (string)DataRow["S_ID_DV_27"]; }
            set { DataRow["S_ID_DV_27"] = value; }
        }
        public double S_TAREM_27
        {
            get { return (double)DataRow["S_TAREM_27"]; }
            set { DataRow["S_TAREM_27"] = value; }
        }
        public double S_Q_27
        {
            get { return (double)DataRow["S_Q_27"]; }
            set { DataRow["S_Q_27"] = value; }
        }
        public double S_TARHT_28
        {
            get { return (double)DataRow["S_TARHT_28"]; }
            set { DataRow["S_TARHT_28"] = value; }
        }
        public double S_TARTI_28
        {
            get { return (double)DataRow["S_TARTI_28"]; }
            set { DataRow["S_TARTI_28"] = value; }
        }
        public string S_ID_DV_28
        {
            get { return (string)DataRow["S_ID_DV_28"]; }
            set { DataRow["S_ID_DV_28"] = value; }
        }
        public double S_TAREM_28
        {
            get { return (double)DataRow["S_TAREM_28"]; }
            set { DataRow["S_TAREM_28"] = value; }
        }
        public double S_Q_28
        {
            get { return (double)DataRow["S_Q_28"]; }
            set { DataRow["S_Q_28"] = value; }
        }
        public double S_TARHT_29
        {
            get { return (double)DataRow["S_TARHT_29"]; }
            set { DataRow["S_TARHT_29"] = value; }
        }
        public double S_TARTI_29
        {
            get { return (double)DataRow["S_TARTI_29"]; }
            set { DataRow["S_TARTI_29"] = value; }
        }
        public string S_ID_DV_29
        {
            get { return (string)DataRow["S_ID_DV_29"]; }
            set { DataRow["S_ID_DV_29"] = value; }
        }
        public double S_TAREM_29
        {
            get { return (double)DataRow["S_TAREM_29"]; }
            set { DataRow["S_TAREM_29"] = value; }
        }
        public double S_Q_29
        {
            get { return (double)DataRow["S_Q_29"]; }
            set { DataRow["S_Q_29"] = value; }
        }
        public double S_TARHT_30
        {
            get { return (double)DataRow["S_TARHT_30"]; }
            set { DataRow["S_TARHT_30"] = value; }
        }
        public double S_TARTI_30
        {
            get { return (double)DataRow["S_TARTI_30"]; }
            set { DataRow["S_TARTI_30"] = value; }
        }
        public string S_ID_DV_30
        {
            get { return (string)DataRow["S_ID_DV_30"]; }
            set { DataRow["S_ID_DV_30"] = value; }
        }
        public double S_TAREM_30
        {
            get { return (double)DataRow["S_TAREM_30"]; }
            set { DataRow["S_TAREM_30"] = value; }
        }
        public double S_Q_30
        {
            get { return (double)DataRow["S_Q_30"]; }
            set { DataRow["S_Q_30"] = value; }
        }
        public double S_TARHT_31
        {
            get { return (double)DataRow["S_TARHT_31"]; }
            set { DataRow["S_TARHT_31"] = value; }
        }
        public double S_TARTI_31
        {
            get { return (double)DataRow["S_TARTI_31"]; }
            set { DataRow["S_TARTI_31"] = value; }
        }
        public string S_ID_DV_31
        {
            get { return (string)DataRow["S_ID_DV_31"]; }
            set { DataRow["S_ID_DV_31"] = value; }
        }
        public double S_TAREM_31
        {
            get { return (double)DataRow["S_TAREM_31"]; }
            set { DataRow["S_TAREM_31"] = value; }
        }
        public double S_Q_31
        {
            get { return (double)DataRow["S_Q_31"]; }
            set { DataRow["S_Q_31"] = value; }
        }
        /// <summary>
        /// Index 32 is the last group, and the class offers no indexer or array over the 32 copies.
        /// Code that walks them must either name each property or index the DataRow with a built
        /// name. For example, "S_Q_" + 7 reaches the same column as S_Q_7.
        /// </summary>
        public double S_TARHT_32
        {
            get { return (double)DataRow["S_TARHT_32"]; }
            set { DataRow["S_TARHT_32"] = value; }
        }
        public double S_TARTI_32
        {
            get { return (double)DataRow["S_TARTI_32"]; }
            set { DataRow["S_TARTI_32"] = value; }
        }
        public string S_ID_DV_32
        {
            get { return (string)DataRow["S_ID_DV_32"]; }
            set { DataRow["S_ID_DV_32"] = value; }
        }
        public double S_TAREM_32
        {
            get { return (double)DataRow["S_TAREM_32"]; }
            set { DataRow["S_TAREM_32"] = value; }
        }
        /// <summary>
        /// S_Q_32 closes the repeated group. The columns after it are single columns again.
        /// </summary>
        public double S_Q_32
        {
            get { return (double)DataRow["S_Q_32"]; }
            set { DataRow["S_Q_32"] = value; }
        }
        /// <summary>
        /// S_Q_EGAL is a stored flag only. Reading it does not compare the S_Q_n values, and
        /// setting it does not change any of them.
        /// </summary>
        public bool S_Q_EGAL
        {
            get { return (bool)DataRow["S_Q_EGAL"]; }
            set { DataRow["S_Q_EGAL"] = value; }
        }
        /// <summary>
        /// S_SOMMEIL, S_DISPO and S_ACT are separate Boolean columns. This class applies no rule
        /// among them, so any combination of true and false can be written.
        /// </summary>
        public bool S_SOMMEIL
        {
            get { return (bool)DataRow["S_SOMMEIL"]; }
            set { DataRow["S_SOMMEIL"] = value; }
        }
        /// <summary>
        /// S_GAMTYP1 with S_GAMENUM1, and S_GAMTYP2 with S_GAMENUM2, form two pairs of string
        /// columns. Nothing here checks that a value in one column of a pair fits the other.
        /// </summary>
        public string S_GAMTYP1
        {
            get { return (string)DataRow["S_GAMTYP1"]; }
            set { DataRow["S_GAMTYP1"] = value; }
        }
        public string S_GAMENUM1
        {
            get { return (string)DataRow["S_GAMENUM1"]; }
            set { DataRow["S_GAMENUM1"] = value; }
        }
        public string S_GAMTYP2
        {
            get { return (string)DataRow["S_GAMTYP2"]; }
            set { DataRow["S_GAMTYP2"] = value; }
        }
        public string S_GAMENUM2
        {
            get { return (string)DataRow["S_GAMENUM2"]; }
            set { DataRow["S_GAMENUM2"] = value; }
        }
        /// <summary>
        /// S_COMPTEV and S_COMPTEA are strings stored as given, with no format or length check in
        /// this class. A column MaxLength set on the DataTable would still reject an over-long
        /// value on write.
        /// </summary>
        public string S_COMPTEV
        {
            get { return (string)DataRow["S_COMPTEV"]; }
            set { DataRow["S_COMPTEV"] = value; }
        }
        public string S_COMPTEA
        {
            get { return (string)DataRow["S_COMPTEA"]; }
            set { DataRow["S_COMPTEA"] = value; }
        }
        /// <summary>
        /// S_QDISPO is stored, not computed. Setting S_QV_1 or S_QA_1 leaves it unchanged, and it
        /// is never compared with S_STOCKMIN or S_STOCKMAX here.
        /// </summary>
        public double S_QDISPO
        {
            get { return (double)DataRow["S_QDISPO"]; }
            set { DataRow["S_QDISPO"] = value; }
        }
        /// <summary>
        /// S_QV_1, S_QV_2 and S_QV_3 are three independent doubles with no sum or ordering
        /// maintained between them.
        /// </summary>
        public double S_QV_1
        {
            get { return (double)DataRow["S_QV_1"]; }
            set { DataRow["S_QV_1"] = value; }
        }
        public double S_QV_2
        {
            get { return (double)DataRow["S_QV_2"]; }
            set { DataRow["S_QV_2"] = value; }
        }
        public double S_QV_3
        {
            get { return (double)DataRow["S_QV_3"]; }
            set { DataRow["S_QV_3"] = value; }
        }
        /// <summary>
        /// S_QA_1, S_QA_2 and S_QA_3 mirror the three S_QV_ columns in shape only. No accessor
        /// reads one set while writing the other.
        /// </summary>
        public double S_QA_1
        {
            get { return (double)DataRow["S_QA_1"]; }
            set { DataRow["S_QA_1"] = value; }
        }
        public double S_QA_2
        {
            get { return (double)DataRow["S_QA_2"]; }
            set { DataRow["S_QA_2"] = value; }
        }
        public double S_QA_3
        {
            get { return (double)DataRow["S_QA_3"]; }
            set { DataRow["S_QA_3"] = value; }
        }
        /// <summary>
        /// S_MEMO can hold text of any length the column allows. A DBNull memo throws on read like
        /// every other string here, so an empty memo must be stored as an empty string to be
        /// readable without an IsNull check.
        /// </summary>
        public string S_MEMO
        {
            get { return (string)DataRow["S_MEMO"]; }
            set { DataRow["S_MEMO"] = value; }
        }
        /// <summary>
        /// S_HORS_ESC and S_GENERIQ are independent flags that no other accessor consults.
        /// </summary>
        public bool S_HORS_ESC
        {
            get { return (bool)DataRow["S_HORS_ESC"]; }
            set { DataRow["S_HORS_ESC"] = value; }
        }
        public bool S_GENERIQ
        {
            get { return (bool)DataRow["S_GENERIQ"]; }
            set { DataRow["S_GENERIQ"] = value; }
        }
        /// <summary>
        /// S_CALCUL is a string and S_COEFF a double. Neither triggers a computation: setting
        /// S_COEFF to 1.5 leaves S_PRIX_HT, S_PRIX_TI and every S_TARHT_n as they were.
        /// </summary>
        public string S_CALCUL
        {
            get { return (string)DataRow["S_CALCUL"]; }
            set { DataRow["S_CALCUL"] = value; }
        }
        public double S_COEFF
        {
            get { return (double)DataRow["S_COEFF"]; }
            set { DataRow["S_COEFF"] = value; }
        }
        public string S_UNITE
        {
            get { return (string)DataRow["S_UNITE"]; }
            set { DataRow["S_UNITE"] = value; }
        }
        /// <summary>
        /// S_ETIQ unboxes to short, so it needs an Int16 column, just as S_COL_TARI does.
        /// </summary>
        public short S_ETIQ
        {
            get { return (short)DataRow["S_ETIQ"]; }
            set { DataRow["S_ETIQ"] = value; }
        }
        /// <summary>
        /// S_DERN_ACH, like S_CREATION and S_MODIF, is a DateTime that only changes when a caller
        /// assigns it directly. It throws on DBNull.
        /// </summary>
        public DateTime S_DERN_ACH
        {
            get { return (DateTime)DataRow["S_DERN_ACH"]; }
            set { DataRow["S_DERN_ACH"] = value; }
        }
        public string S_WARNING
        {
            get { return (string)DataRow["S_WARNING"]; }
            set { DataRow["S_WARNING"] = value; }
        }
        public string S_ID_USER2
        {
            get { return (string)DataRow["S_ID_USER2"]; }
            set { DataRow["S_ID_USER2"] = value; }
        }
        /// <summary>
        /// S_MODELE, S_MODELEN, S_MODELEE and S_MODELED are four separate string columns. Writing
        /// one never copies into the others.
        /// </summary>
        public string S_MODELEE
        {
            get { return (string)DataRow["S_MODELEE"]; }
            set { DataRow["S_MODELEE"] = value; }
        }
        public string S_MODELED
        {
            get { return (string)DataRow["S_MODELED"]; }
            set { DataRow["S_MODELED"] = value; }
        }
        /// <summary>
        /// S_NON_WEB and S_NON_EXPORT are separate flags. Setting one has no effect on the other or
        /// on any web text column.
        /// </summary>
        public bool S_NON_WEB
        {
            get { return (bool)DataRow["S_NON_WEB"]; }
            set { DataRow["S_NON_WEB"] = value; }
        }
        /// <summary>
        /// Binary getters cast the stored object to byte[]. A DBNull value throws
        /// InvalidCastException, and so does a column of another type such as string. An empty
        /// array is a valid stored value, distinct from DBNull, and this code places no limit on
        /// its length.
        /// </summary>
        public byte[] S_IMAGE1
        {
            get { return (byte[])DataRow["S_IMAGE1"]; }
            set { DataRow["S_IMAGE1"] = value; }
        }
        public byte[] S_IMAGE2
        {
            get { return (byte[])DataRow["S_IMAGE2"]; }
            set { DataRow["S_IMAGE2"] = value; }
        }
        /// <summary>
        /// S_IMAGE1, S_IMAGE2 and S_IMAGE3 are independent. S_TAG_IMAGE is a separate string
        /// column, and nothing here links it to any of the three arrays.
        /// </summary>
        public byte[] S_IMAGE3
        {
            get { return (byte[])DataRow["S_IMAGE3"]; }
            set { DataRow["S_IMAGE3"] = value; }
        }
        /// <summary>
        /// S_WEB_DESCR_F, S_WEB_DESCR_N and S_WEB_DESCR_E are three string columns kept apart.
        /// Writing one leaves the other two unchanged, so they can drift out of step.
        /// </summary>
        public string S_WEB_DESCR_F
        {
            get { return (string)DataRow["S_WEB_DESCR_F"]; }
            set { DataRow["S_WEB_DESCR_F"] = value; }
        }
        public string S_WEB_DESCR_N
        {
            get { return (string)DataRow["S_WEB_DESCR_N"]; }
            set { DataRow["S_WEB_DESCR_N"] = value; }
        }
        public string S_WEB_DESCR_E
        {
            get { return (string)DataRow["S_WEB_DESCR_E"]; }
            set { DataRow["S_WEB_DESCR_E"] = value; }
        }
        public bool S_TOP4
        {
            get { return (bool)DataRow["S_TOP4"]; }
            set { DataRow["S_TOP4"] = value; }
        }
        public string S_TAG_IMAGE
        {
            get { return (string)DataRow["S_TAG_IMAGE"]; }
            set { DataRow["S_TAG_IMAGE"] = value; }
        }
        /// <summary>
        /// S_DETAILS_F, S_DETAILS_N and S_DETAILS_E follow the same suffix pattern as the
        /// S_WEB_DESCR_ columns and are likewise written one at a time.
        /// </summary>
        public string S_DETAILS_F
        {
            get { return (string)DataRow["S_DETAILS_F"]; }
            set { DataRow["S_DETAILS_F"] = value; }
        }
        public string S_DETAILS_N
        {
            get { return (string)DataRow["S_DETAILS_N"]; }
            set { DataRow["S_DETAILS_N"] = value; }
        }
        public string S_DETAILS_E
        {
            get { return (string)DataRow["S_DETAILS_E"]; }
            set { DataRow["S_DETAILS_E"] = value; }
        }
        /// <summary>
        /// S_ID_ART301 is a plain string column. No lookup or format check is done on it in this
        /// class.
        /// </summary>
        public string S_ID_ART301
        {
            get { return (string)DataRow["S_ID_ART301"]; }
            set { DataRow["S_ID_ART301"] = value; }
        }
        public bool S_NON_EXPORT
        {
            get { return (bool)DataRow["S_NON_EXPORT"]; }
            set { DataRow["S_NON_EXPORT"] = value; }
        }
        /// <summary>
        /// S_DELAI_LIV_MIN and S_DELAI_LIV_MAX unbox to short and need Int16 columns. Their order
        /// is not checked, so a minimum of 5 with a maximum of 2 is stored as given.
        /// </summary>
        public short S_DELAI_LIV_MIN
        {
            get { return (short)DataRow["S_DELAI_LIV_MIN"]; }
            set { DataRow["S_DELAI_LIV_MIN"] = value; }
        }
        public short S_DELAI_LIV_MAX
        {
            get { return (short)DataRow["S_DELAI_LIV_MAX"]; }
            set { DataRow["S_DELAI_LIV_MAX"] = value; }
        }
        /// <summary>
        /// S_FRAI_LIV is a stored double with no sign check. A negative value is kept exactly as
        /// written.
        /// </summary>
        public double S_FRAI_LIV
        {
            get { return (double)DataRow["S_FRAI_LIV"]; }
            set { DataRow["S_FRAI_LIV"] = value; }
        }
        public string S_LIV_DETAIL
        {
            get { return (string)DataRow["S_LIV_DETAIL"]; }
            set { DataRow["S_LIV_DETAIL"] = value; }
        }
        /// <summary>
        /// S_WEB_SEARCH is a string stored as given. It is not rebuilt from the description or
        /// detail columns when those change.
        /// </summary>
        public string S_WEB_SEARCH
        {
            get { return (string)DataRow["S_WEB_SEARCH"]; }
            set { DataRow["S_WEB_SEARCH"] = value; }
        }
        /// <summary>
        /// S_GAMME_MAITRE is a flag column. It is not checked against S_GAMTYP1 or S_GAMTYP2, and
        /// setting it changes neither.
        /// </summary>
        public bool S_GAMME_MAITRE
        {
            get { return (bool)DataRow["S_GAMME_MAITRE"]; }
            set { DataRow["S_GAMME_MAITRE"] = value; }
        }
        public bool S_ACT
        {
            get { return (bool)DataRow["S_ACT"]; }
            set { DataRow["S_ACT"] = value; }
        }
        /// <summary>
        /// S_LETZSHOP_CAT and S_LETZSHOP_GENDER are two independent string columns, each stored
        /// exactly as written.
        /// </summary>
        public string S_LETZSHOP_CAT
        {
            get { return (string)DataRow["S_LETZSHOP_CAT"]; }
            set { DataRow["S_LETZSHOP_CAT"] = value; }
        }
        public string S_LETZSHOP_GENDER
        {
            get { return (string)DataRow["S_LETZSHOP_GENDER"]; }
            set { DataRow["S_LETZSHOP_GENDER"] = value; }
        }
        /// <summary>
        /// S_CAT1_MULTI is separate from S_CAT1. Writing either one leaves the other unchanged.
        /// </summary>
        public string S_CAT1_MULTI
        {
            get { return (string)DataRow["S_CAT1_MULTI"]; }
            set { DataRow["S_CAT1_MULTI"] = value; }
        }
        /// <summary>
        /// S_VATMOSS is the last accessor and follows the same pattern as all the others: a by-name
        /// lookup, a cast on read, and a direct write-back with no validation in this class.
        /// </summary>
        public string S_VATMOSS
        {
            get { return (string)DataRow["S_VATMOSS"]; }
            set { DataRow["S_VATMOSS"] = value; }
        }
    }
}
